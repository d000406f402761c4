using UnityEngine;

/// <summary>
/// Facing and timing helpers for character moves.
/// </summary>
public static class AnimationUtils {

    /// <summary>
    /// Left when the move goes toward smaller x, else Right.
    /// </summary>
    public static CharacterSpineController.Direction GetDirection(float fromX, float toX) {
        return toX < fromX ? CharacterSpineController.Direction.Left : CharacterSpineController.Direction.Right;
    }

    /// <summary>
    /// Time to cover the gap at the given speed (units per second), plus the delay.
    /// </summary>
    public static float GetDuration(float from, float to, float speed = 10f, float delay = 0f) {
        return Mathf.Abs(to - from) / speed + delay;
    }
}
