using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The debug screen over the running game.
/// </summary>
public class DebugTests : GameTest {

    [Fact]
    public void DebugScreenClearsSavedPrefsAndShowsItsListsByDate() {
        SaveUser(state => state.AddProgressMarker("tuth0f"));
        BootToHome();
        Assert.True(Get<UserState>().HasProgressMarker("tuth0f"));
        SceneManager.LoadSceneAsync("Debug", LoadSceneMode.Additive);
        Engine.Run(0.5f);

        // END_DATE is 2017-09-04: after it the first list stays and the second is hidden.
        bool afterEndDate = DateTime.Today > new DateTime(2017, 9, 4);
        Assert.Equal(afterEndDate, Player.Find("Regular").activeSelf);
        Assert.Equal(!afterEndDate, Player.Find("Special").activeSelf);

        Player.Press("ClearPrefs");
        // What the next start reads: no saved state, so a new user without the marker.
        Assert.False(PlayerPrefs.HasKey("userState"));
        Assert.False(UserState.Load().HasProgressMarker("tuth0f"));

        SoundManager.SetVolume(0.25f);
        Assert.Equal(0.25f, AudioListener.volume);
    }
}
