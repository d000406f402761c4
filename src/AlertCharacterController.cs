/*
 * Drives one house character. It panics by running in a loop between runningPositions, can be
 * touched only while running, and on request hands off to the per-vehicle controller that walks it
 * into a vehicle. State only moves from None to Running to MovingToVehicle, so StartRunningAround
 * works once and touches are ignored once the character heads for a vehicle. touchTrigger is
 * active only during the Running phase.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class AlertCharacterController : MonoBehaviour {

    enum State {
        None,
        Running,
        MovingToVehicle
    }

    private const float RUNNING_SPEED = 10f;

    [Serializable]
    public class VehicleCharacterControllerData {
        public MissionVehicleId vehicle;
        public AlertVehicleCharacterController controller;
    }

    public event Action onTouched = () => {
    };

    public GameObject characterContainer;
    public CharacterSpineController spineCharacterController;
    public IdleCharacterController idleCharacterController;
    public PrankGuyCharacterCollider prankCharacterCollider;
    public List<VehicleCharacterControllerData> vehicleController;
    public GameObject[] runningPositions;

    public GameObject touchTrigger;

    private State _state;
    private int _currentRunningPositionIndex;

    private Tweener _currentTween;

    private void Awake() {
        touchTrigger.SetActive(false);
    }

    public void MoveToVehicle(MissionVehicleId vehicleId, Action onFinished) {
        // The count must be exactly one, so zero matches and duplicate entries for a vehicle are
        // both rejected.
        List<VehicleCharacterControllerData> found = vehicleController.FindAll(obj => obj.vehicle == vehicleId);
        if (found.Count != 1) {
            Debug.LogErrorFormat("[AlertCharacterController::MoveToVehicle] Could not find controller for id={0}", vehicleId);
            // softlock prevention
            onFinished.Invoke();
            return;
        }
        if (_currentTween != null) {
            // Killing the loop tween keeps its OnComplete from firing. Otherwise that callback
            // would schedule the next leg and pull the character off the vehicle path.
            _currentTween.Kill();
        }
        _state = State.MovingToVehicle;
        found[0].controller.MoveToVehicle(onFinished);

        touchTrigger.SetActive(false);
    }

    public void StartRunningAround() {
        if (_state != State.None) {
            return;
        }
        idleCharacterController.StopIdleAnimation();
        prankCharacterCollider.gameObject.SetActive(false);
        touchTrigger.SetActive(true);

        // The first leg targets index 0, which matches the field's initial value, so
        // ContinueRunning then moves on to index 1.
        RunTo(runningPositions[0].transform.position);

        _state = State.Running;
    }

    private void RunTo(Vector3 endPosition) {
        float duration = AnimationUtils.GetDuration(characterContainer.transform.position.x, endPosition.x, RUNNING_SPEED);

        _currentTween =
            characterContainer.transform.DOMove(endPosition, duration).SetEase(Ease.Linear).OnComplete(() => {
                // Cleared before ContinueRunning so the field only ever holds the leg that is
                // currently running.
                _currentTween = null;
                ContinueRunning();
            });
        spineCharacterController.SetState(CharacterSpineController.State.Panic,
            AnimationUtils.GetDirection(characterContainer.transform.position.x, endPosition.x));
    }

    private void ContinueRunning() {
        _currentRunningPositionIndex++;
        // Wraps back to the start: with three positions the legs go 0, 1, 2, 0, 1 and so on.
        _currentRunningPositionIndex = _currentRunningPositionIndex >= runningPositions.Length ? 0 : _currentRunningPositionIndex;
        RunTo(runningPositions[_currentRunningPositionIndex].transform.position);
    }

    public void OnTouched() {
        if (AcceptTouchInput()) {
            onTouched.Invoke();
        }
    }

    private bool AcceptTouchInput() {
        return _state == State.Running;
    }
}
