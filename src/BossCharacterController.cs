/*
 * Drives a boss character through a sequence of Spine animations: sitting idle, being tickled, a
 * ringing phone, answering it, hopping off to a vehicle controller, then running off screen or
 * jumping onto a boat. A private State value decides which public calls take effect. The tickle
 * and yelling coroutines poll that value, so they stop once another call changes it. Most clips
 * are queued on track 0 with AddAnimation; SetAnimation is used where the current clip must be
 * replaced at once. Timed steps use coroutines or DOTween sequences.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using DG.Tweening;

public class BossCharacterController : MonoBehaviour {

	private const int SPINE_DEFAULT_TRACK = 0;
	/// <summary>
	/// Passed to AnimationUtils.GetDuration together with the horizontal distance to time the runs
	/// in FollowTruck and FollowBoat.
	/// </summary>
	private const float RUNNING_SPEED = 10;

	// region: Components

	public GameObject characterContainer;
	public CharacterSpineController spineCharacterController;
	public SkeletonAnimation skeletonAnimation;

	public GameObject outsidePosition;
	public GameObject replacementObjects;
	public GameObject touchTrigger;

	/// <summary>
	/// Searched by vehicle id in MoveToVehicle; exactly one entry must match an id, or the move is
	/// abandoned.
	/// </summary>
	public List<AlertCharacterController.VehicleCharacterControllerData> vehicleController;

	// region: Properties

	private State _state;
	private enum State {
		None,
		Idle,
		PhoneIsRinging,
		AnsweringPhone,
		MovingToVehicle,
		WaitingAtVehicle,
		FollowingVehicle,
		Tickling,
	}

	// region: Boss Actions

	public void SetSkin (CharacterSkinData data) {
		skeletonAnimation.Initialize(true);
		SpineSkineUtils.SetBossSkin(skeletonAnimation, data);
	}

	void Start () {
		_state = State.Idle;
		// Queued rather than set, so the looping idle follows whatever clip is already on track 0.
		skeletonAnimation.state.AddAnimation(SPINE_DEFAULT_TRACK, "sit-idle", true, 0);
	}

	public void OnTouched () {
		// Touches are ignored in every state but Idle, so a tickle can't restart itself or
		// interrupt the phone sequence.
		if(_state == State.Idle) {
			StartCoroutine(Tickling());
		}
	}

	IEnumerator Tickling () {
		_state = State.Tickling;
		skeletonAnimation.state.AddAnimation(SPINE_DEFAULT_TRACK, "sit-tickle", false, 0);

		yield return new WaitForSeconds(4);

		// Idle returns only if nothing, such as RingPhone, changed the state during the four
		// seconds.
		if(_state == State.Tickling) {
			_state = State.Idle;
			skeletonAnimation.state.AddAnimation(SPINE_DEFAULT_TRACK, "sit-idle", true, 0);
		}
	}

	public void RingPhone () {
		// Set unconditionally, even mid-tickle, which makes the pending Tickling check fail so it
		// won't restore the idle loop.
		_state = State.PhoneIsRinging;
		skeletonAnimation.state.AddAnimation(SPINE_DEFAULT_TRACK, "sit-ring", true, 0);
	}

	public void AnswerPhone (System.Action onFinished) {
		// Only a ringing phone can be answered; in any other state the call is ignored and
		// onFinished is never invoked.
		if(_state != State.PhoneIsRinging) {
			return;
		}

		_state = State.AnsweringPhone;
		// Touches stay off for the rest of the sequence; nothing in this class turns the trigger
		// back on.
		touchTrigger.SetActive(false);

		Singleton.Get<AudioService>().PlayEffect(AudioId.TelephonePickUp);
		// SetAnimation replaces the ringing loop at once, and its one-shot track entry supplies
		// the Complete event that stops the call audio and reports back.
		var trackEntry = skeletonAnimation.state.SetAnimation(SPINE_DEFAULT_TRACK, "sit-talk", false);

		Singleton.Get<AudioService>().PlayLoop(AudioId.BossAnsweringPhone);

		trackEntry.Complete += (entry) => {
			Singleton.Get<AudioService>().StopLoop(AudioId.BossAnsweringPhone);
			onFinished();
		};
	}

	public void MoveToVehicle (MissionVehicleId vehicleId, System.Action onFinished) {
		_state = State.MovingToVehicle;

		// FindAll is used so duplicates are caught too: zero or several matches log an error and
		// call onFinished at once, leaving the state at MovingToVehicle.
		List<AlertCharacterController.VehicleCharacterControllerData> result = vehicleController.FindAll(obj => {
			return (obj.vehicle == vehicleId);
		});
		if(result.Count != 1) {
			UnityEngine.Debug.LogErrorFormat("[BossCharacterController::MoveToVehicle] Could not find controller for id={0}", vehicleId);
			onFinished();
			return;
		}

		var sequence = DOTween.Sequence();
		sequence.AppendCallback(() => {
			skeletonAnimation.state.SetAnimation(SPINE_DEFAULT_TRACK, "sit-hop-off", false);
		});

		// The wait is read from the skeleton data so it matches the clip; a 0.8 s hop-off gives a
		// 0.8 s interval before the hand-off.
		var animationDuration = skeletonAnimation.skeletonDataAsset.GetSkeletonData(true).FindAnimation("sit-hop-off").duration;
		sequence.AppendInterval(animationDuration);

		sequence.AppendCallback(() => {
			replacementObjects.SetActive(true);

			var controller = result[0].controller;
			controller.MoveToVehicle(() => {
				// The state must become WaitingAtVehicle before WaitAndYell, because its loop runs
				// only while that state holds.
				_state = State.WaitingAtVehicle;
				WaitAndYell();
				onFinished();
			}, false);
		});
	}

	/// <summary>
	/// Wraps a SetState call as a TweenCallback so it can be appended to a DOTween sequence.
	/// </summary>
	TweenCallback GetSetSpineStateCallback (CharacterSpineController.State state, CharacterSpineController.Direction direction) {
		return () => {
			spineCharacterController.SetState(state, direction);
		};
	}

	void WaitAndYell () {
		skeletonAnimation.state.AddAnimation(SPINE_DEFAULT_TRACK, "alarm-stand", false, 0);
		StartCoroutine(WaitAndYellLoop());
	}

	IEnumerator WaitAndYellLoop () {
		// The state is checked only after each pause, so a change made by FollowTruck, FollowBoat
		// or ResetState ends the loop at the next wake-up.
		while(_state == State.WaitingAtVehicle) {
			// Integer Range excludes the upper bound, so 0, 1 or 2 pick watch, yell or growl with
			// equal odds.
			var random = UnityEngine.Random.Range(0, 3);
			var waitAnimation = "alarm-watch";
			if(random == 1) {
				waitAnimation = "alarm-yell";
			} else if(random == 2) {
				waitAnimation = "alarm-growl";
			}

			skeletonAnimation.state.AddAnimation(SPINE_DEFAULT_TRACK, waitAnimation, false, 0);
			// Each one-shot reaction is followed by a looping stand that holds through the pause.
			skeletonAnimation.state.AddAnimation(SPINE_DEFAULT_TRACK, "alarm-stand", true, 0);

			// Integer Range gives a pause of 5, 6 or 7 seconds.
			var pause = UnityEngine.Random.Range(5, 8);
			yield return new WaitForSeconds(pause);
		}
	}

	public void FollowTruck () {
		_state = State.FollowingVehicle;

		Vector3 outsidePosition = this.outsidePosition.transform.position;
		characterContainer.transform.DOMove(
			outsidePosition,
			AnimationUtils.GetDuration(
				characterContainer.transform.position.x,
				outsidePosition.x,
				RUNNING_SPEED,
				delay: 0.2f
			)
		).SetEase(Ease.Linear);

		// Direction is taken from the start and target x before the tween has moved the container.
		spineCharacterController.SetState(
			CharacterSpineController.State.Run,
			AnimationUtils.GetDirection(
				characterContainer.transform.position.x,
				outsidePosition.x
			)
		);
	}

	/// <summary>
	/// Runs to jumpOff, jumps to jumpTo, then reparents the character under boatContainer so it
	/// rides along, starts paddling and calls onBoatReached.
	/// </summary>
	public void FollowBoat (CharacterMovementPosition jumpOff, CharacterMovementPosition jumpTo, GameObject boatContainer, System.Action onBoatReached) {
		_state = State.FollowingVehicle;

		Sequence sequence = DOTween.Sequence();

		var jumpOffPos = jumpOff.transform.position;

		spineCharacterController.SetState(
			CharacterSpineController.State.Run,
			AnimationUtils.GetDirection(
				characterContainer.transform.position.x,
				jumpOffPos.x
			)
		);
		sequence.Append(
			characterContainer.transform.DOMove(
				jumpOffPos,
				AnimationUtils.GetDuration(
					characterContainer.transform.position.x,
					jumpOffPos.x,
					RUNNING_SPEED,
					delay: 0.2f
				)
			).SetEase(Ease.Linear)
		);

		var jumpToPos = jumpTo.transform.position;

		sequence.AppendCallback(() => {
			spineCharacterController.SetState(
				CharacterSpineController.State.Jump,
				AnimationUtils.GetDirection(
					jumpOffPos.x,
					jumpToPos.x
				)
			);
		});

		// A single jump of power 4 lasting half a second.
		sequence.Append(
			characterContainer.transform.DOJump(
				jumpToPos,
				4,
				1,
				0.5f
			)
		).SetEase(Ease.Linear);

		sequence.AppendCallback(() => {
			// SetParent keeps the world position by default, so the character stays where it
			// landed and from then on moves with the boat.
			characterContainer.transform.SetParent(boatContainer.transform);
			skeletonAnimation.state.SetAnimation(SPINE_DEFAULT_TRACK, "paddle-fast", true);
			onBoatReached();
		});

		sequence.Play();
	}

	public void ResetState () {
		// With State.None both OnTouched and AnswerPhone ignore input until RingPhone sets a new
		// state.
		StopAllCoroutines();
		_state = State.None;
	}

}
