/*
 * Checks the game's start from boot through Home and into the next scene, reading which scenes are
 * loaded after the harness advances time. Engine.Tick advances a single frame and Engine.Run a
 * number of seconds. SaveUser stores a user before BootToHome, so Home is checked both for a new
 * player and for one past the tutorial.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Boot and Home, through the game's own start in 01_Init.
/// </summary>
public class StartTests : GameTest {

    [Fact]
    public void BootShowsTheLogoThenHome() {
        Scenes.Boot();
        // A single frame is enough for 02_FoxIntro to load; one more second swaps it for 01_Init
        // and 04_Home.
        Engine.Tick();
        Assert.True(Player.IsLoaded("02_FoxIntro"));
        Engine.Run(1f);
        Assert.True(Player.IsLoaded("01_Init"));
        Assert.True(Player.IsLoaded("04_Home"));
        Assert.False(Player.IsLoaded("02_FoxIntro"));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void GameIntroHandsOverToHomeAfterFourSecondsOrOnSkip() {
        BootToHome();
        SceneManager.UnloadSceneAsync("04_Home");
        SceneManager.LoadSceneAsync("03_GameIntro", LoadSceneMode.Additive);
        // 3.5 seconds is still short of the four-second hand-over, so Home is absent; the next
        // second brings the total to 4.5.
        Engine.Run(3.5f);
        Assert.False(Player.IsLoaded("04_Home"));
        Engine.Run(1f);
        Assert.True(Player.IsLoaded("04_Home"));
        Assert.False(Player.IsLoaded("03_GameIntro"));

        SceneManager.UnloadSceneAsync("04_Home");
        SceneManager.LoadSceneAsync("03_GameIntro", LoadSceneMode.Additive);
        // Pressing Skip after 0.5 seconds brings Home within another 0.5, well before four
        // seconds.
        Engine.Run(0.5f);
        Player.Press("Skip");
        Engine.Run(0.5f);
        Assert.True(Player.IsLoaded("04_Home"));
        Assert.False(Player.IsLoaded("03_GameIntro"));
    }

    [Fact]
    public void ALoneSceneIsSentToInit() {
        // A Single load replaces every scene; the game then adds 01_Init beside Home, giving
        // exactly two scenes.
        SceneManager.LoadScene("04_Home", LoadSceneMode.Single);
        Engine.Run(1f);
        Assert.True(Player.IsLoaded("01_Init"));
        Assert.True(Player.IsLoaded("04_Home"));
        Assert.Equal(2, SceneManager.sceneCount);
    }

    [Fact]
    public void StartOpensTheHouseWithTheVehicleRoomsForAPlayerPastTheTutorial() {
        SaveUser(user => {
            // The marker "tuth0f" places the saved player past the tutorial.
            user.AddProgressMarker("tuth0f");
            user.enableVideoAds = true;
        });
        BootToHome();
        Assert.Equal(AudioId.MusicHouse01, Get<AudioService>().currentMusic);
        Assert.Contains(AudioId.FireBurningStart, Get<AudioService>().playingLoops);
        Assert.True(Player.Find("Shop").activeSelf);

        // Both taps land before the switch; the second is ignored.
        HomeView home = Player.Find<HomeView>("Home");
        // Calling both handlers directly lands the two taps in the same frame, before the scene
        // switch.
        home.OnStart();
        home.OnSettings();
        Engine.Run(1f);
        Assert.True(Player.IsLoaded("05_House"));
        Assert.False(Player.IsLoaded("04_Home"));
        Assert.False(Player.IsLoaded("08_Settings"));
        // The list holds the vehicle rooms in this exact order.
        Assert.Equal(new List<string> { "boat", "truck", "helicopter" }, Get<House>().extraUnlockedRooms);
        Assert.True(Get<Configuration>().hiddenObject.rooms["boat"].unlocked);
        // Leaving Home stops the fire loop that Home started.
        Assert.DoesNotContain(AudioId.FireBurningStart, Get<AudioService>().playingLoops);
    }

    [Fact]
    public void HomeButtonsForANewPlayer() {
        BootToHome();
        // For a new player Shop and Rewards are hidden, and pressing them opens neither panel.
        Assert.False(Player.Find("Shop").activeSelf);
        Assert.False(Player.Find("Rewards").activeSelf);
        Player.Press("Shop");
        Player.Press("Rewards");
        Assert.False(Player.Find("ShopContent").activeSelf);
        Assert.False(Player.Find("Content").activeSelf);
        Assert.True(Player.Find("StaffUniform1").activeSelf);
        Assert.False(Player.Find("StaffUniform2").activeSelf);

        Player.Press("ParentArea");
        Assert.True(Player.Find("ParentArea").activeSelf);

        // Back on Home requests that the application quit.
        Player.Back();
        Assert.True(Application.quitRequested);

        Player.Press("Settings");
        Engine.Run(1f);
        Assert.True(Player.IsLoaded("08_Settings"));
        Assert.False(Player.IsLoaded("04_Home"));
    }

    [Fact]
    public void StartOpensTheTutorialHouseForANewPlayer() {
        BootToHome();
        Player.Press("Start");
        Engine.Run(1f);
        Assert.True(Player.IsLoaded("Tutorial_House"));
        // The tutorial house adds no extra rooms.
        Assert.Empty(Get<House>().extraUnlockedRooms);
    }
}
