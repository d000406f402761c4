/*
 * Mediates the credits view. On registration it configures the view with the localized uniform and
 * region, starts its animations, and registers the view's back handler under a fixed key, which
 * OnDestroy removes again.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

public class CreditsMediator : EventMediator {
    [Inject]
    public CreditsView view { get; set; }

    [Inject]
    public Localization localization { get; set; }

    [Inject]
    public UIState uiState { get; set; }

    /// <summary>
    /// The add and remove calls must use this same key for the handler to be unregistered.
    /// </summary>
    const string BACK_BUTTON_ACTION_ID = "credits";

    public override void OnRegister() {
        base.OnRegister();

        Setup();

        view.StartAnimations();

        uiState.AddBackButtonAction(BACK_BUTTON_ACTION_ID, view.OnBack);
    }

    void OnDestroy() {
        uiState.RemoveBackButtonAction(BACK_BUTTON_ACTION_ID);
    }

    void Setup() {
        view.Setup(new CharacterSkinData() {
            uniform = localization.uniformId,
            region = localization.regionId,
        });
    }
}
