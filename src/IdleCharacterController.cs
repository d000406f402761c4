using System.Collections;
using UnityEngine;

/// <summary>
/// Keeps a house character idling, with a wave or a tickle now and then, until the alert calls
/// StopIdleAnimation.
/// </summary>
public class IdleCharacterController : MonoBehaviour {

    public CharacterSpineController spineCharacterController;
    public CharacterSpineController.Direction direction = CharacterSpineController.Direction.Left;
    public float minPause = 4f;
    public float maxPause = 8f;

    private bool _stopped;

    private void Start() {
        // The alert may have stopped the idling before this first frame.
        if (_stopped) {
            return;
        }
        spineCharacterController.SetState(CharacterSpineController.State.Idle, direction);
        StartCoroutine(IdleLoop());
    }

    private IEnumerator IdleLoop() {
        while (true) {
            yield return new WaitForSeconds(Random.Range(minPause, maxPause));
            // Both gestures return to the idle loop on their own.
            var gesture = Random.Range(0, 2) == 0 ? CharacterSpineController.State.Wave : CharacterSpineController.State.Tickle;
            spineCharacterController.SetState(gesture, direction);
        }
    }

    public void StopIdleAnimation() {
        _stopped = true;
        StopAllCoroutines();
    }
}
