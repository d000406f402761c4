/*
 * Connects a room's alert light and character to its mediator, tagging character touches with the
 * room id read from the RoomId component.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(RoomId))]
public class AlertView : strange.extensions.mediation.impl.View {

    public event Action<string> onCharacterTouched = (string a) => {
    };
    public AlertLight alertLight;
    public AlertCharacterController characterController;

    public string roomId { get; private set; }

    protected override void Awake() {
        // The light stays hidden until StartAlert.
        alertLight.gameObject.SetActive(false);
        // Set before base.Awake so the id is already available if the mediator registers during
        // that call.
        roomId = GetComponent<RoomId>().id;
        characterController.onTouched += OnCharacterControllerTouched;
        base.Awake();
    }

    public void StartAlert() {
        alertLight.gameObject.SetActive(true);
        characterController.StartRunningAround();
    }

    public void MoveToVehicleAndEnter(MissionVehicleId vehicleId, Action onFinished) {
        characterController.MoveToVehicle(vehicleId, onFinished);
    }

    public void OnCharacterControllerTouched() {
        onCharacterTouched(roomId);
    }
}
