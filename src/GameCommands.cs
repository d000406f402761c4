using System.Collections.Generic;
using strange.extensions.command.impl;
using UnityEngine;

/// <summary>
/// Writes the user state to the saved prefs.
/// </summary>
public class SaveUserStateCommand : Command {
    [Inject]
    public UserState userState { get; set; }

    public override void Execute() {
        userState.Save();
    }
}

/// <summary>
/// Starts the store connection.
/// </summary>
public class InitPurchasesCommand : Command {
    [Inject]
    public PurchaseService purchaseService { get; set; }

    public override void Execute() {
        purchaseService.Init();
    }
}

/// <summary>
/// Records purchase.packageToAdd as bought and saves.
/// </summary>
public class PurchaseAddPackageCommand : Command {
    [Inject]
    public Purchase purchase { get; set; }
    [Inject]
    public UserState userState { get; set; }

    public override void Execute() {
        if (!userState.purchases.boughtPackages.Contains(purchase.packageToAdd.id)) {
            userState.purchases.boughtPackages.Add(purchase.packageToAdd.id);
        }
        userState.Save();
    }
}

/// <summary>
/// Unlocks the rooms of every owned package: bought, or unlocked by a bought one.
/// </summary>
public class PurchaseUnlockPurchasesCommand : Command {
    [Inject]
    public Configuration configuration { get; set; }
    [Inject]
    public UserState userState { get; set; }

    public override void Execute() {
        List<string> owned = new List<string>(userState.purchases.boughtPackages);
        foreach (Configuration.Purchase.Package package in configuration.purchases.packages) {
            if (userState.purchases.boughtPackages.Contains(package.id)) {
                owned.AddRange(package.unlockedPackages);
            }
        }
        foreach (Configuration.Purchase.Package package in configuration.purchases.packages) {
            if (!owned.Contains(package.id)) {
                continue;
            }
            foreach (string roomId in package.unlockedRooms) {
                configuration.hiddenObject.rooms[roomId].unlocked = true;
            }
        }
    }
}

/// <summary>
/// The transition has no art of its own: it runs the waiting continue action at once.
/// </summary>
public class UITransitionShowCommand : Command {
    [Inject]
    public UIState uiState { get; set; }

    public override void Execute() {
        Debug.Log("[UITransitionShowCommand::Execute] Transition shown");
        uiState.continueAction();
    }
}
