using strange.extensions.context.impl;
using UnityEngine;

/// <summary>
/// The game's root in 01_Init: starts the game's context and sends the back key to the newest back
/// action.
/// </summary>
public class GameContextView : ContextView {

    private void Awake() {
        context = new GameContext(this).Start();
    }

    private void Update() {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            context.injectionBinder.GetInstance<UIState>().RunBackButtonAction();
        }
    }
}
