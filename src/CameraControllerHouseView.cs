/*
 * Controls the house's orthographic camera. It tweens between CameraNode targets for position and
 * size, and while zoomed out lets the player drag vertically, with a short momentum glide after
 * release. A state machine in Update uses distance to tell a touch from a drag. Node moves
 * requested while zoomed out wait 0.1 s, so a touch that turns into a drag cancels them. Input is
 * gated by a counted lock, and changes made through UpdateState fire onZoomIn or onZoomOut for the
 * mediator.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

[RequireComponent(typeof(AspectRatioWidthScaler))]
public class CameraControllerHouseView : View {

	public Camera mainCamera;
	public List<CameraNode> cameraNodes;
	public CameraNode startingNode = null;
	public CameraNode overviewNode = null;
	public CameraNode alertNode = null;

	public TouchFollower touchFollower;

	public float cameraYMin;
	public float cameraYMax;

	Vector2 _dragStart;
	float _distance;
	/// <summary>
	/// Vertical speed per second from the last dragging frame; it seeds the momentum glide.
	/// </summary>
	public float _speed = 0;
	float _currentSpeedDampeningTime = 0;

	public System.Action onZoomIn = () => { };
	public System.Action onZoomOut = () => { };

	public float dragThresholdDistance = 0.05f;
	/// <summary>
	/// Length of the momentum glide in seconds; the speed falls linearly to zero over this time.
	/// </summary>
	public float speedDampeningTime = 0.5f;

	public State _state;
	public enum State {
		None,
		ZoomedOut,
		ZoomedIn,
		PossiblyDragging,
		Dragging,
		DraggingKinetic,
		Zooming,
	}

	CameraNode _currentNode;
	AspectRatioWidthScaler _scaleToWidth;

	/// <summary>
	/// Counted, so nested LockInput calls need as many UnlockInput calls before input returns.
	/// </summary>
	int _acceptingInputLock = 0;

	public bool inputLocked { get { return _acceptingInputLock > 0; }}

	protected override void Awake () {
		base.Awake();

		_scaleToWidth = GetComponent<AspectRatioWidthScaler>();
	}

	protected override void Start () {
		base.Start();

		// Specifically invoke here to ensure that we apply zoom correctly.
		_scaleToWidth.UpdateCameraSizeScaleFactor();

		// The zero duration makes this a snap. startingNode is excluded from the ZoomedIn switch,
		// so the state is set to ZoomedOut here directly, without firing onZoomOut.
		MoveToNode(startingNode, 0, () => {
			_state = State.ZoomedOut;
		});
	}

	public void LockInput () {
		_acceptingInputLock++;
		UnityEngine.Debug.LogFormat("[CameraControllerHouseView::LockInput] Locking input lockCount(post)={0}", _acceptingInputLock);
	}

	public void UnlockInput () {
		_acceptingInputLock--;
		_acceptingInputLock = System.Math.Max(0, _acceptingInputLock);
		UnityEngine.Debug.LogFormat("[CameraControllerHouseView::Unlocking] Unlocking input lockCount(post)={0}", _acceptingInputLock);
	}

	public void MoveToOverviewNode (float duration = 1) {
		Singleton.Get<AudioService>().PlayEffect(AudioId.UIButtonClickedStandard);
		RequestToMoveToNode(overviewNode, duration, () => {
			UpdateState(State.ZoomedOut);
		});
	}

	public void MoveToAlertNode () {
		RequestToMoveToNode(alertNode, 1, () => {
			UpdateState(State.ZoomedIn);
		});
	}

	public void MoveToNode (int index, float duration, System.Action onSuccess) {
		// Invalid indexes log and return without calling onSuccess.
		if(index < 0 || index >= cameraNodes.Count) {
			UnityEngine.Debug.LogWarningFormat("[CameraControllerHouse::MoveToNode] Index out of range {0} >= {1}", index, cameraNodes.Count);
			return;
		}

		CameraNode node = cameraNodes[index];
		RequestToMoveToNode(node, duration, () => {
			onSuccess();
			if(node != startingNode) {
				UpdateState(State.ZoomedIn);
			}
		});
	}

	public void MoveToDirection (CameraNode.Connection.Direction direction, float duration) {
		// Exactly one connection must match. None or several log a warning and leave the camera
		// where it is. _currentNode is first set by the move in Start.
		List<CameraNode.Connection> result = _currentNode.connections.FindAll(obj => {
			return (obj.direction == direction);
		});
		if(result.Count == 1) {
			RequestToMoveToNode(result[0].node, duration, () => { });
		} else {
			UnityEngine.Debug.LogWarningFormat("[CameraControllerHouse::MoveToDirection] Could not find connection for direction {0}", direction);
		}
	}

	public void RequestToMoveToNode (CameraNode node, float duration, System.Action onSuccess) {
		// Requests are dropped during a drag or while locked. From ZoomedOut or PossiblyDragging
		// they are delayed; from any other state they are applied at once.
		if(_state == State.Dragging) {
			return;
		}
		if(inputLocked) {
			UnityEngine.Debug.LogFormat("[CameraControllerHouseView::RequestToMoveToNode] Input is locked lockCount={0}", _acceptingInputLock);
			return;
		}

		if(_state == State.ZoomedOut || _state == State.PossiblyDragging) {
			StartCoroutine(DecideIfMoveToNode(node, duration, onSuccess));
		} else {
			MoveToNode(node, duration, onSuccess);
		}
	}

	IEnumerator DecideIfMoveToNode (CameraNode node, float duration, System.Action onSuccess) {
		// The 0.1 s wait lets Update promote a touch to Dragging; if that happened, the move is
		// dropped and onSuccess never runs.
		yield return new WaitForSeconds(0.1f);

		if(_state != State.Dragging) {
			MoveToNode(node, duration, onSuccess);
		}
	}

	public void MoveToNode (CameraNode node, float duration, System.Action onSuccess) {
		if(duration > 0) {
			// Running tweens on the camera and its transform are killed first, so an earlier move
			// can't fight the new one.
			mainCamera.DOKill();
			mainCamera.transform.DOKill();
			mainCamera.transform.DOMove(node.transform.position, duration).SetEase(Ease.InOutCubic);
			// Node size is scaled by the aspect factor: size 5 with factor 1.2 gives orthographic
			// size 6.
			mainCamera.DOOrthoSize(node.cameraSize * _scaleToWidth.cameraSizeScaleFactor, duration).SetEase(Ease.InOutCubic);
		} else {
			mainCamera.transform.position = node.transform.position;
			mainCamera.orthographicSize = node.cameraSize * _scaleToWidth.cameraSizeScaleFactor;
		}

		// The node, the ZoomedIn state and onSuccess all take effect when the tween starts, not
		// when it ends.
		_currentNode = node;
		if(node != startingNode) {
			UpdateState(State.ZoomedIn);
		}

		onSuccess();
	}

	public void UpdateState (State newState) {
		// Repeated states are ignored, so the callbacks fire only on real changes; any state other
		// than ZoomedOut counts as zoomed in.
		if(newState == _state) {
			return;
		}

		if(newState == State.ZoomedOut) {
			onZoomOut();
		} else {
			onZoomIn();
		}

		_state = newState;
	}

	void Update () {
		// Only ZoomedOut accepts a new drag; the first touch records the start point.
		if(_state == State.ZoomedOut && touchFollower.isTouched) {
			_state = State.PossiblyDragging;
			_dragStart = touchFollower.position;
		} else if(_state == State.PossiblyDragging) {
			if(touchFollower.isTouched) {
				_distance = (_dragStart - touchFollower.position).magnitude;

				// A drag starts only once the finger moves past the threshold (0.05 by default).
				// The start point is reset so the camera doesn't jump by that distance.
				if(_distance > dragThresholdDistance) {
					_state = State.Dragging;
					_dragStart = touchFollower.position;
				}
			} else {
				_state = State.ZoomedOut;
			}
		} else if(_state == State.Dragging) {
			if(touchFollower.isTouched) {
				// Only vertical motion pans the camera, opposite to the finger, and the result is
				// clamped to cameraYMin through cameraYMax.
				_distance = touchFollower.position.y - _dragStart.y;
				_speed = _distance / Time.deltaTime;

				Vector3 position = mainCamera.transform.position;
				position.y -= _distance;
				position.y = Mathf.Min(Mathf.Max(position.y, cameraYMin), cameraYMax);
				mainCamera.transform.position = position;

				// This puts the follower's y back to the previous start y, and the new start is
				// taken from it, so each frame's delta counts only fresh motion.
				touchFollower.position.y = touchFollower.position.y - _distance;
				_dragStart = touchFollower.position;
			} else {
				// Releasing the finger starts the glide at the last frame's speed.
				_state = State.DraggingKinetic;
				_currentSpeedDampeningTime = 0;
			}
		} else if(_state == State.DraggingKinetic) {
			if(touchFollower.isTouched) {
				_state = State.PossiblyDragging;
				_dragStart = touchFollower.position;
			} else {
				_currentSpeedDampeningTime += Time.deltaTime;

				if(_currentSpeedDampeningTime < speedDampeningTime) {
					float t = _currentSpeedDampeningTime / speedDampeningTime;
					// With the default 0.5 s and a speed of 4, the glide moves at 2 per second at
					// 0.25 s.
					float speed = _speed * (1 - t);

					Vector3 position = mainCamera.transform.position;
					position.y -= speed * Time.deltaTime;
					position.y = Mathf.Min(Mathf.Max(position.y, cameraYMin), cameraYMax);
					mainCamera.transform.position = position;
				} else {
					_speed = 0;
					_state = State.ZoomedOut;
				}
			}
		}
	}

}
