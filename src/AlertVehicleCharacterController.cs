/*
 * Fallback vehicle controller that finishes at once without moving the character.
 */
using System;
using UnityEngine;

public class AlertVehicleCharacterController : MonoBehaviour {

    public virtual void MoveToVehicle(Action onFinished, bool shouldEnter = true) {
        onFinished.Invoke();
    }
}
