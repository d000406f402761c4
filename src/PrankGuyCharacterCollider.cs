using UnityEngine;

/// <summary>
/// Marks the tap area of a room's prank character; AlertCharacterController switches its object off
/// when the alert starts.
/// </summary>
public class PrankGuyCharacterCollider : MonoBehaviour {
}
