/*
 * Connects the house camera view to the global event dispatcher. View zoom callbacks are forwarded
 * as HOUSE_ZOOM_IN and HOUSE_ZOOM_OUT events, while house-state and popup-status events steer the
 * camera and its input lock. Listeners are added in OnRegister and removed in OnDestroy.
 */
using strange.extensions.mediation.impl;

public class CameraControllerHouseMediator : EventMediator {

	// region: State

	[Inject]
	public CameraControllerHouseView view { get; set; }
	[Inject]
	public House house { get; set; }
	[Inject]
	public Mission mission { get; set; }
	[Inject]
	public UIState uiState { get; set; }

	// region: Setup

	public override void OnRegister () {
		base.OnRegister();

		// region: View events

		view.onZoomIn += OnZoomIn;
		view.onZoomOut += OnZoomOut;

		// region: Global events

		dispatcher.AddListener(EventId.HOUSE_STATE_UPDATED, OnHouseStateUpdated);
		dispatcher.AddListener(EventId.UI_POPUP_STATUS_CHANGED, OnPopupStatusChanged);
	}

	// region: Event listeners

	void OnDestroy () {

		// region: View events

		view.onZoomIn -= OnZoomIn;
		view.onZoomOut -= OnZoomOut;

		// region: Global events

		dispatcher.RemoveListener(EventId.HOUSE_STATE_UPDATED, OnHouseStateUpdated);
		dispatcher.RemoveListener(EventId.UI_POPUP_STATUS_CHANGED, OnPopupStatusChanged);
	}

	// region: View events

	void OnZoomIn () {
		UnityEngine.Debug.Log("[CameraControllerHouseMediator::OnZoomIn] Zooming in");
		dispatcher.Dispatch(EventId.HOUSE_ZOOM_IN);
	}

	void OnZoomOut () {
		UnityEngine.Debug.Log("[CameraControllerHouseMediator::OnZoomOut] Zooming out");
		dispatcher.Dispatch(EventId.HOUSE_ZOOM_OUT);
	}

	void OnHouseStateUpdated (strange.extensions.dispatcher.eventdispatcher.api.IEvent payload) {
		// Answering the phone pans to the alert node; a full alert zooms out and adds one to the
		// view's counted input lock.
		if(house.state == House.State.AlertAnsweringPhone) {
			view.MoveToAlertNode();
		} else if(house.state == House.State.Alert) {
			view.UpdateState(CameraControllerHouseView.State.ZoomedOut);
			view.LockInput();
		}
	}

	void OnPopupStatusChanged (strange.extensions.dispatcher.eventdispatcher.api.IEvent payload) {
		// Locks only when a popup opens on an unlocked view, and unlocks only when popups close on
		// a locked one, so repeated events don't stack locks.
		if(uiState.popupActive && !view.inputLocked) {
			view.LockInput();
		} else if(view.inputLocked && !uiState.popupActive) {
			view.UnlockInput();
		}
	}

}
