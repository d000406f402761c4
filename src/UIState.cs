using System;
using System.Collections.Generic;
using strange.extensions.dispatcher.eventdispatcher.api;

/// <summary>
/// The current scene, the action waiting for the transition, open popups and the back key actions.
/// </summary>
public class UIState {

    [Inject]
    public IEventDispatcher dispatcher { get; set; }

    public string currentScene;
    /// <summary>
    /// Run by UI_TRANSITION_SHOW once the transition covers the screen.
    /// </summary>
    public Action continueAction;

    private int _activePopups;
    private readonly List<KeyValuePair<string, Action>> _backButtonActions = new List<KeyValuePair<string, Action>>();

    public bool popupActive {
        get { return _activePopups > 0; }
    }

    public void AddActivePopup() {
        _activePopups++;
        dispatcher.Dispatch(EventId.UI_POPUP_STATUS_CHANGED);
    }

    public void RemoveActivePopup() {
        _activePopups--;
        dispatcher.Dispatch(EventId.UI_POPUP_STATUS_CHANGED);
    }

    /// <summary>
    /// Re-adding an id replaces its action and makes it the newest.
    /// </summary>
    public void AddBackButtonAction(string id, Action action) {
        RemoveBackButtonAction(id);
        _backButtonActions.Add(new KeyValuePair<string, Action>(id, action));
    }

    public void RemoveBackButtonAction(string id) {
        _backButtonActions.RemoveAll(entry => entry.Key == id);
    }

    /// <summary>
    /// The back key: runs the newest action; the action removes itself if it should run only once.
    /// </summary>
    public void RunBackButtonAction() {
        if (_backButtonActions.Count == 0) {
            return;
        }
        _backButtonActions[_backButtonActions.Count - 1].Value();
    }
}
