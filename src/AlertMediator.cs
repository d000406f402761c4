/*
 * Runs the alert sequence for one room's character and counts it in the house's busy total. When
 * the house state updates to Alert, an idle character panics and increments amountCharactersBusy.
 * A touch while panicking sends it to the mission's selected vehicle, and arrival decrements the
 * count. The last character to arrive sets the house to ReadyForMissionLaunch and rebroadcasts the
 * update, which no mediator acts on because the state is no longer Alert. Characters in locked
 * rooms start as Locked and never join.
 */
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;

public class AlertMediator : EventMediator {

    private enum State {
        Idle,
        Panic,
        MovingToVehicle,
        EnteringTruck,
        InVehicle,
        Locked
    }

    [Inject]
    public AlertView view { get; set; }

    [Inject]
    public House house { get; set; }
    [Inject]
    public Configuration configuration { get; set; }
    [Inject]
    public Mission mission { get; set; }

    private State _state;

    public override void OnRegister() {
        dispatcher.AddListener(EventId.HOUSE_STATE_UPDATED, OnHouseStateUpdate);
        view.onCharacterTouched += OnCharacterTouched;
        if (!configuration.hiddenObject.rooms[view.roomId].unlocked) {
            _state = State.Locked;
        }
        base.OnRegister();
    }

    private void OnDestroy() {
        dispatcher.RemoveListener(EventId.HOUSE_STATE_UPDATED, OnHouseStateUpdate);
        view.onCharacterTouched -= OnCharacterTouched;
    }

    private void OnHouseStateUpdate(IEvent payload) {
        if (_state == State.Idle && house.state == House.State.Alert) {
            _state = State.Panic;
            view.StartAlert();
            house.amountCharactersBusy++;
        }
    }

    private void OnCharacterTouched(string roomId) {
        // Guarding on Panic means repeat touches during the move are ignored.
        if (_state == State.Panic) {
            _state = State.MovingToVehicle;
            view.MoveToVehicleAndEnter(mission.selectedScene.vehicle, OnTruckBoarded);
        }
    }

    private void OnTruckBoarded() {
        if (_state == State.MovingToVehicle) {
            _state = State.InVehicle;
            UpdateBusyState();
        }
    }

    private void UpdateBusyState() {
        house.amountCharactersBusy--;
        if (house.amountCharactersBusy == 0) {
            house.state = House.State.ReadyForMissionLaunch;
            dispatcher.Dispatch(EventId.HOUSE_STATE_UPDATED);
        }
    }
}
