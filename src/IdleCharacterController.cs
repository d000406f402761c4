using UnityEngine;

/// <summary>
/// Keeps a house character idling until the alert calls StopIdleAnimation.
/// </summary>
public class IdleCharacterController : MonoBehaviour {

    public CharacterSpineController spineCharacterController;
    public CharacterSpineController.Direction direction = CharacterSpineController.Direction.Left;

    private bool _stopped;

    private void Start() {
        // The alert may have stopped the idling before this first frame.
        if (!_stopped) {
            spineCharacterController.SetState(CharacterSpineController.State.Idle, direction);
        }
    }

    public void StopIdleAnimation() {
        _stopped = true;
    }
}
