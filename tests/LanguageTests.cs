using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The device's language picks the texts, the alarm sound and the uniform.
/// </summary>
public class LanguageTests : GameTest {

    [Fact]
    public void SystemLanguageSetsTextsAlarmAndUniform() {
        Application.systemLanguage = SystemLanguage.German;
        BootToHome();
        Assert.Equal("de", Language.GetCurrent());
        Assert.Equal("Los", Language.GetText("home_start"));
        Assert.Equal("3 Sterne", Language.GetText("stars", new Dictionary<string, string> { { "count", "3" } }));
        Assert.Equal("", Language.GetText("no_such_key"));
        Assert.Equal(CharacterUniformId.Uniform2, Get<Localization>().uniformId);
        Assert.True(Player.Find("StaffUniform2").activeSelf);
        Assert.False(Player.Find("StaffUniform1").activeSelf);

        SceneManager.LoadSceneAsync("09_Credits", LoadSceneMode.Additive);
        Engine.Run(0.5f);
        Assert.Equal("Weiter", Player.Find("Next").GetComponentInChildren<Text>().text);

        // The helicopter's alarm, started by a touch in flight, is the European one.
        Get<Mission>().selectedScene = Get<Configuration>().mission.scenes.Find(scene => scene.id == "Mission_Heli_Countryside");
        SceneManager.LoadSceneAsync("Mission_Heli_Countryside", LoadSceneMode.Additive);
        Engine.Run(0.5f);
        Player.Find<MissionHeliController>("Heli").OnTouch();
        Assert.Contains(AudioId.Hamburg_Fire_Loop1, Get<AudioService>().playingLoops);

        // A supported language without a table of its own reads the English one.
        Engine.Reset();
        Singleton.ResetAll();
        Application.systemLanguage = SystemLanguage.French;
        BootToHome();
        Assert.Equal("fr", Language.GetCurrent());
        Assert.Equal("Start", Language.GetText("home_start"));
        Assert.Equal(CharacterUniformId.Uniform2, Get<Localization>().uniformId);
    }
}
