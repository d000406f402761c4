using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The credits roll, opened over the running game as the settings screen opens it.
/// </summary>
public class CreditsTests : GameTest {

    static readonly string[] Team = {
        "Ben Carter", "Tom Hale", "Lukas Wendt", "Jonas Reiter", "Paul Becker",
        "Nico Faber", "Jan Keller", "Lena Hartig", "Mia Sommer",
    };

    [Fact]
    public void CreditsRollLoopsSkipsOnNextAndGoBackToSettings() {
        BootToHome();
        SceneManager.LoadSceneAsync("09_Credits", LoadSceneMode.Additive);
        Engine.Run(1f);
        Text name = Player.Find<Text>("MemberName");
        Assert.Equal("Ben Carter", name.text);
        Assert.Equal("Driver Engineer", Player.Find<Text>("MemberPosition").text);
        Assert.True(Player.Find("StaffGuySpine").activeSelf);
        Assert.Equal(-4f, Player.Find("LabelPanel").transform.localPosition.y, 3);

        // Each intro runs into its outro, whose end shows the next member; the ninth wraps to the first.
        List<string> shown = new List<string> { name.text };
        for (int frame = 0; frame < 60 * 60 && shown.Count < 10; frame++) {
            Engine.Tick();
            if (name.text != shown[shown.Count - 1]) {
                shown.Add(name.text);
            }
        }
        Assert.Equal(new List<string>(Team) { Team[0] }, shown);

        // Next while the first member runs in: the outro starts at once (1.2 s back to the left), once.
        Engine.Run(0.5f);
        Player.Press("Next");
        Player.Press("Next");
        Engine.Run(1.3f);
        Assert.Equal("Tom Hale", name.text);
        Engine.Run(2f);
        Assert.Equal("Tom Hale", name.text);

        Player.Press("Back");
        Engine.Run(0.5f);
        Assert.True(Player.IsLoaded("08_Settings"));
        Assert.False(Player.IsLoaded("09_Credits"));
        Engine.Run(12f);
        Assert.Empty(Engine.errors);
    }
}
