/*
 * Marks a world position for character movement, exposes its coordinates and draws an editor icon
 * there.
 */
using UnityEngine;

public class CharacterMovementPosition : MonoBehaviour {

	// region: Properties

	public float x { get { return transform.position.x; } }
	public float y { get { return transform.position.y; } }
	public float z { get { return transform.position.z; } }

	void OnDrawGizmos () {
		Gizmos.DrawIcon(transform.position, "CharacterMovementPositionIcon.png", true);
	}

}
