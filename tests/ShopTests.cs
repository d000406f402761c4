/*
 * Drives the shop popup through the test harness: each test boots to Home, presses UI objects by
 * name, advances the engine clock and then checks user state, saved preferences, room unlocks and
 * the captured log. StoreClient.answerPaid switches the fake store between failing and paid
 * answers, so it must be set before the press it should affect. Count measures repeated buys,
 * restores and scene loads by counting literal occurrences in the log.
 */
using System.Text.RegularExpressions;
using Store;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The shop popup, purchases and the fake buy button.
/// </summary>
public class ShopTests : GameTest {

    private int Count(string text) {
        // Regex.Escape makes the brackets and colons in log lines match literally; without it
        // "[Host] Scene loaded: 04_Home" would be read as a character class.
        return Regex.Matches(log.ToString(), Regex.Escape(text)).Count;
    }

    [Fact]
    public void UnpaidAnswersShowTheFailureAndPaidOnesUnlockAndReload() {
        BootPastTutorial();
        Player.Press("Shop");
        Assert.True(Player.Find("ShopContent").activeSelf);
        Assert.Equal("-,--", Player.Find<Text>("Price_city_pack").text);
        Assert.True(Player.Find("Buy_city_pack").activeSelf);
        Assert.False(Player.Find("Owned_full_pack").activeSelf);

        // The loop counter equals the expected running total, so an extra log line on any press or
        // restore fails the first round.
        for (int i = 1; i <= 2; i++) {
            Player.Press("Buy_city_pack");
            Assert.True(Player.Find("Failure").activeSelf);
            Assert.Equal(i, Count("Buying id=city_pack"));
            Player.Find<Button>("Restore").onClick.Invoke();
            // Restore is invoked directly, and the test advances one frame before checking the
            // failure popup and the log.
            Engine.Tick();
            Assert.True(Player.Find("Failure").activeSelf);
            Assert.Equal(i, Count("[PurchaseService::RestorePurchases] Restoring"));
        }
        Assert.Empty(Get<UserState>().purchases.boughtPackages);

        StoreClient.answerPaid = true;
        Player.Press("Buy_city_pack");
        Assert.Equal(new[] { "city_pack" }, Get<UserState>().purchases.boughtPackages);
        Assert.Contains("city_pack", PlayerPrefs.GetString("userState"));
        // Buying city_pack unlocks the boat room but leaves the helicopter room locked.
        Assert.True(Get<Configuration>().hiddenObject.rooms["boat"].unlocked);
        Assert.False(Get<Configuration>().hiddenObject.rooms["helicopter"].unlocked);
        Assert.False(Player.Find("Restore").activeSelf);
        // The reloaded shop starts the store, which reports the bought product as owned again.
        Get<UserState>().purchases.boughtPackages.Clear();
        // One second lets the reload that follows the paid answer finish: two Home loads means the
        // boot load plus one reload, and two scenes means nothing was stacked on top.
        Engine.Run(1f);
        Assert.Equal(2, Count("[Host] Scene loaded: 04_Home"));
        Assert.Equal(2, SceneManager.sceneCount);
        Assert.Contains("OnPurchaseInit city_pack", log.ToString());
        Assert.True(Player.Find("Owned_city_pack").activeSelf);
    }

    [Fact]
    public void PaidRestoreRecordsEveryPackageAndReloadsOnce() {
        BootPastTutorial();
        StoreClient.answerPaid = true;
        // Each paid purchase reloads Home, so Shop is pressed again on every round.
        foreach (string id in new[] { "city_pack", "full_pack" }) {
            Player.Press("Shop");
            Player.Press("Buy_" + id);
            Engine.Run(1f);
        }
        Player.Press("Shop");
        // Clearing the list leaves the restore as the only source of the two ids checked below.
        Get<UserState>().purchases.boughtPackages.Clear();
        Player.Find<Button>("Restore").onClick.Invoke();
        Engine.Tick();
        Assert.Equal(new[] { "city_pack", "full_pack" }, Get<UserState>().purchases.boughtPackages);
        Assert.True(Get<Configuration>().hiddenObject.rooms["helicopter"].unlocked);
        Engine.Run(1f);
        // Four Home loads are the boot, two purchase reloads and a single reload for the restore,
        // although the restore records two packages.
        Assert.Equal(4, Count("[Host] Scene loaded: 04_Home"));
        Assert.Equal(2, SceneManager.sceneCount);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void PackagesUnlockedByABoughtOneShowAsOwned() {
        // The callback edits the saved user before boot; only full_pack is owned, yet city_pack
        // must also show as owned.
        BootPastTutorial(user => user.purchases.boughtPackages.Add("full_pack"));
        Assert.True(Get<Configuration>().hiddenObject.rooms["helicopter"].unlocked);
        Player.Press("Shop");
        Assert.True(Player.Find("Owned_full_pack").activeSelf);
        Assert.True(Player.Find("Owned_city_pack").activeSelf);
        Assert.False(Player.Find("Buy_city_pack").activeSelf);
    }

    [Fact]
    public void PaidUnknownAndDuplicateProductsAreNotRecorded() {
        BootToHome();
        Configuration configuration = Get<Configuration>();
        // Appends a second copy of the first configured package entry.
        configuration.purchases.packages.Add(configuration.purchases.packages[0]);
        StoreClient.answerPaid = true;
        // Each paid answer reloads Home through the transition.
        foreach (string id in new[] { "unknown_pack", "city_pack" }) {
            // Dispatching BUY_PACK straight to the popup's dispatcher allows an id that has no
            // button.
            Player.Find<IAPPopupView>("ShopPopup").dispatcher.Dispatch("BUY_PACK", id);
            Engine.Run(1f);
        }
        Assert.Empty(Get<UserState>().purchases.boughtPackages);
    }

    [Fact]
    public void FakeBuyButtonHidesOnItsEvent() {
        BootToHome();
        Player.Press("FakeBuyButton");
        // Pressing the button hides the FakeBuy object.
        Assert.False(Player.Find("FakeBuy").activeSelf);
    }
}
