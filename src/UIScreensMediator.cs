/*
 * Listens on the injected dispatcher for UI_SCREENS_SHOW from registration until destruction, and
 * passes each event's screen list straight to the injected view's Show.
 */
using System.Collections.Generic;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;

/// <summary>
/// Shows the screens that UI_SCREENS_SHOW lists.
/// </summary>
public class UIScreensMediator : EventMediator {

    [Inject]
    public UIScreensView view { get; set; }

    public override void OnRegister() {
        base.OnRegister();
        dispatcher.AddListener(UIEventId.UI_SCREENS_SHOW, OnScreensShow);
    }

    private void OnDestroy() {
        dispatcher.RemoveListener(UIEventId.UI_SCREENS_SHOW, OnScreensShow);
    }

    private void OnScreensShow(IEvent payload) {
        // The payload data must be a List<UIScreenId>; any other type throws InvalidCastException
        // here.
        view.Show((List<UIScreenId>)payload.data);
    }
}
