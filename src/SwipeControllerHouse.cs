/*
 * Turns Lean Touch swipes into camera moves along node connections, then ignores further swipes
 * for 0.2 s.
 */
using UnityEngine;
using System.Collections;

public class SwipeControllerHouse : MonoBehaviour {

	public CameraControllerHouseView cameraController;

	bool _blockInput;
	public float cameraPanDuration = 1;

	protected virtual void OnEnable() {
		Lean.Touch.LeanTouch.OnFingerSwipe += OnFingerSwipe;
	}

	protected virtual void OnDisable() {
		Lean.Touch.LeanTouch.OnFingerSwipe -= OnFingerSwipe;
	}

	public void OnFingerSwipe(Lean.Touch.LeanFinger finger) {
		if(_blockInput) {
			return;
		}

		var swipeScreenDelta = finger.SwipeScreenDelta;

		// The dominant axis wins and the mapping is inverted: a leftward swipe moves Right, a
		// downward screen swipe moves Up. An exact diagonal matches no branch.
		if (swipeScreenDelta.x < -Mathf.Abs(swipeScreenDelta.y)) {
			cameraController.MoveToDirection(CameraNode.Connection.Direction.Right, cameraPanDuration);
		} else if (swipeScreenDelta.x > Mathf.Abs(swipeScreenDelta.y)) {
			cameraController.MoveToDirection(CameraNode.Connection.Direction.Left, cameraPanDuration);
		} else if (swipeScreenDelta.y < -Mathf.Abs(swipeScreenDelta.x)) {
			cameraController.MoveToDirection(CameraNode.Connection.Direction.Up, cameraPanDuration);
		} else if (swipeScreenDelta.y > Mathf.Abs(swipeScreenDelta.x)) {
			cameraController.MoveToDirection(CameraNode.Connection.Direction.Down, cameraPanDuration);
		}

		// The block applies even when no direction matched.
		StartCoroutine(BlockInput(0.2f));
	}

	IEnumerator BlockInput (float duration) {
		_blockInput = true;
		yield return new WaitForSeconds(duration);
		_blockInput = false;
	}

	void OnDestroy () {
		StopAllCoroutines();
	}

}
