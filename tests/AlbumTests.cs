/*
 * Drives the album popup through a booted game with a seeded save, by pressing buttons, tapping
 * hidden objects and advancing engine time. It then checks which collection items show as
 * collected, the badge toggles, the saved user state and the audio log. ShownItems reads whatever
 * room the album shows at that moment, so each assertion depends on the arrows or taps that came
 * before it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The album (CollectionsPopupView) and the hidden objects that fill it.
/// </summary>
public class AlbumTests : GameTest {

    /// <summary>
    /// Splits the shown row by IsActive: true gives the collected icons and false the missing ones.
    /// Both come by icon name in child order, which is why the expected lists are compared in
    /// order.
    /// </summary>
    private static List<string> ShownItems(bool active) {
        return Player.Find("Row1").GetComponentsInChildren<CollectionItem>()
            .Where(item => item.IsActive == active).Select(item => item.icon.name).ToList();
    }

    [Fact]
    public void RewardsOpensTheAlbumOnTheFirstRoomAndItsArrowsWrap() {
        // The kitchen save holds cup at upgrade level 2, so opening on the kitchen shows one
        // collected item, two missing ones, and two badges on.
        BootPastTutorial(user => user.collections.Add(new UserState.Collection { id = "kitchen", collectedItems = { "cup" }, upgradeLevel = 2 }));
        UIState uiState = Get<UIState>();

        Player.Press("Rewards");
        Assert.True(Player.Find("Content").activeSelf);
        Assert.True(uiState.popupActive);
        Assert.Equal(new List<string> { "cup" }, ShownItems(true));
        Assert.Equal(new List<string> { "pan", "apple" }, ShownItems(false));
        // Silver turns bronze on with it, and gold stays off.
        Assert.True(Player.Find<Toggle>("SilverBadge").isOn);
        Assert.True(Player.Find<Toggle>("BronzeBadge").isOn);
        Assert.False(Player.Find<Toggle>("GoldBadge").isOn);

        // Each arrow press gets a second of engine time before the row is read. Right leads to the
        // gym, which the save leaves empty, so all three of its items are missing and bronze goes
        // off.
        Player.Press("ArrowRight");
        Engine.Run(1f);
        Assert.Equal(new List<string> { "dumbbell", "ball", "towel" }, ShownItems(false));
        Assert.False(Player.Find<Toggle>("BronzeBadge").isOn);
        // A second right arrow after the gym returns to the kitchen's cup, and left from the
        // kitchen lands on the gym's towel again, so the rooms wrap both ways.
        Player.Press("ArrowRight");
        Engine.Run(1f);
        Assert.Contains("cup", ShownItems(true));
        Player.Press("ArrowLeft");
        Engine.Run(1f);
        Assert.Contains("towel", ShownItems(false));

        // Close must clear popupActive in UIState as well as hide Content.
        Player.Press("Close");
        Assert.False(Player.Find("Content").activeSelf);
        Assert.False(uiState.popupActive);

        // The back key while the album is open closes it, and the game does not quit.
        Player.Press("Rewards");
        Player.Back();
        Assert.False(Player.Find("Content").activeSelf);
        Assert.False(Application.quitRequested);
    }

    [Fact]
    public void FoundObjectsFillTheirRoomsCollectionUntilItLevelsUp() {
        // The gym is seeded one short of complete with dumbbell and ball, so the towel found later
        // completes it.
        BootToHouse(user => user.collections.Add(new UserState.Collection { id = "gym", collectedItems = { "dumbbell", "ball" } }));
        UserState userState = Get<UserState>();

        // The pan lies on the kitchen's node: the tap reaches the pan alone, and the camera stays.
        Player.Tap("HiddenTouch_pan");
        // The find is written to PlayerPrefs under userState at once. The album opens on the
        // kitchen with the new pan highlighted and currentItem pointing at its room.
        Engine.Run(0.5f);
        Assert.Equal(new Vector3(0f, 2f, 0f), Camera.main.transform.position);
        Assert.Equal(new List<string> { "pan" }, userState.collections.Find(c => c.id == "kitchen").collectedItems);
        Assert.Contains("\"pan\"", PlayerPrefs.GetString("userState"));
        Assert.True(Player.Find("Content").activeSelf);
        Assert.Equal(new List<string> { "pan" }, ShownItems(true));
        Assert.True(Player.Find("Row1").GetComponentsInChildren<CollectionItem>().First(item => item.icon.name == "pan").highlight.activeSelf);
        Assert.Equal("kitchen", Get<HiddenObjects>().currentItem.roomId);
        Assert.Contains("[AudioService::PlayEffect] Playing UICollectionSuccess", log.ToString());
        Player.Press("Close");

        // The last missing item completes the gym: the badge rises and the staff gets the bronze helmet.
        Player.Tap("HiddenTouch_towel");
        // The level-up happens on the tap itself, before any engine time. The gym's level becomes
        // 1, its collected list empties for the next round, and the helmet follows the new level.
        UserState.Collection gym = userState.collections.Find(c => c.id == "gym");
        Assert.Equal(1, gym.upgradeLevel);
        Assert.Empty(gym.collectedItems);
        Assert.Equal(CharacterHelmetId.Bronze, gym.GetHelmetId());
        // The completion sound, the badge and the row only update after three seconds. The row
        // then shows all three items as collected even though the saved list is already empty.
        Engine.Run(3f);
        Assert.Contains("[AudioService::PlayEffect] Playing UICollectionComplete", log.ToString());
        Assert.True(Player.Find<Toggle>("BronzeBadge").isOn);
        Assert.Equal(new List<string> { "dumbbell", "ball", "towel" }, ShownItems(true));
        // The gym staff's Spine skin in the house now carries the bronze helmet attachment.
        Assert.Contains("helmet-bronze", Player.Find<Spine.Unity.SkeletonAnimation>("Spine_gym").skeleton.Skin.Attachments.Values.Select(attachment => attachment.Name));
    }
}
