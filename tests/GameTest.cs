using System;
using System.IO;
using strange.extensions.context.impl;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: a fresh engine and game state, and the game started the way the player's
/// device starts it.
/// </summary>
public abstract class GameTest : IDisposable {

    /// <summary>
    /// What the game printed: its log, sounds included.
    /// </summary>
    protected readonly StringWriter log = new StringWriter();

    protected GameTest() {
        Console.SetOut(log);
        Engine.Reset();
        Singleton.ResetAll();
        Scenes.Install();
    }

    public void Dispose() {
        Engine.Reset();
    }

    /// <summary>
    /// Boots from 01_Init and waits until Home is up.
    /// </summary>
    protected void BootToHome() {
        Scenes.Boot();
        Engine.Run(1f);
        Assert.True(Player.IsLoaded("04_Home"));
    }

    /// <summary>
    /// Boots a player past the house tutorial: Home shows all its buttons.
    /// </summary>
    protected void BootPastTutorial(Action<UserState> change = null) {
        SaveUser(user => {
            user.AddProgressMarker("tuth0f");
            change?.Invoke(user);
        });
        BootToHome();
    }

    /// <summary>
    /// Boots a player past the house tutorial and presses Start: the house opens.
    /// </summary>
    protected void BootToHouse(Action<UserState> change = null) {
        BootPastTutorial(change);
        Player.Press("Start");
        Engine.Run(1f);
        Assert.True(Player.IsLoaded("05_House"));
    }

    /// <summary>
    /// Saves a user state before the start, as an earlier session would have.
    /// </summary>
    protected static void SaveUser(Action<UserState> change) {
        UserState state = new UserState();
        change(state);
        state.Save();
    }

    /// <summary>
    /// What the game's context holds under that type.
    /// </summary>
    protected static T Get<T>() {
        return MVCSContext.firstContext.injectionBinder.GetInstance<T>();
    }
}
