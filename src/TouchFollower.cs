/*
 * Each frame while exactly one touch is beginning or moving, converts it to world space through
 * the main camera and stores it if it lands on this object's Collider2D. isTouched reflects the
 * touch state only, not whether the touch hit.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A collider component which collects and provides a position
/// on the object where a touch occures.
/// </summary>
public class TouchFollower : MonoBehaviour {

	public bool isTouched { get; private set; }

	private Collider2D _collider;

	/// <summary>
	/// Holds the last touch that hit the collider; touches elsewhere leave it unchanged.
	/// </summary>
	public Vector2 position;
	public bool catchAll = false;

	void Awake() {
		_collider = GetComponent<Collider2D>();
		if (_collider == null) {
			Debug.LogWarningFormat ("[TouchTrigger] Collider2D missing on object {0}", gameObject.name);
		}
	}

	void Update () {
		if (IsTouched ()) {
			Vector3 touchPosition = GetTouchPosition ();

			Vector3 worldPos = Camera.main.ScreenToWorldPoint (touchPosition);
			Vector2 touchPos = new Vector2 (worldPos.x, worldPos.y);

			if (OverlapsWithCollider(touchPos)) {
				position = touchPos;
			}

			isTouched = true;
		} else {
			isTouched = false;
		}
	}

	bool OverlapsWithCollider(Vector2 touchPos) {
		bool overlaps = false;
		if (catchAll == false) {
			// OverlapPoint returns a single collider, so a point shared with another collider may
			// not match here; catchAll checks every overlapping collider instead.
			overlaps = _collider == Physics2D.OverlapPoint (touchPos);
		} else {
			List<Collider2D> colliders = new List<Collider2D> (Physics2D.OverlapPointAll (touchPos));
			overlaps = colliders.Contains (_collider);
		}

		return overlaps;
	}

	Vector3 GetTouchPosition () {
		return Input.GetTouch (0).position;
	}

	bool IsTouched () {
		// searching for a touch on this collider
		return Input.touchCount == 1 
			&& (Input.GetTouch (0).phase == TouchPhase.Began
			|| Input.GetTouch (0).phase == TouchPhase.Moved);
	}

}
