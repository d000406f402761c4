/*
 * Animates a character into the fire truck as one DOTween sequence, then calls onFinished whether
 * or not it entered. If jumpOffPosition is set, the character runs there, jumps to jumpToPosition
 * and slides down to poleEndPosition with a sound. It then always runs left to fireTruckPosition.
 * On entering, the truck is told, the Spine object is hidden and a door sound plays.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class AlertTruckCharacterController : AlertVehicleCharacterController {

    private const float RUNNING_SPEED = 10f;

    public GameObject characterContainer;
    public CharacterSpineController spineCharacterController;
    public CharacterMovementPosition jumpOffPosition;
    public CharacterMovementPosition jumpToPosition;
    public CharacterMovementPosition poleEndPosition;
    public CharacterMovementPosition fireTruckPosition;
    public HouseTruckController truckController;

    public override void MoveToVehicle(Action onFinished, bool shouldEnter = true) {
        Sequence sequence = DOTween.Sequence();

        // Start of the final run. The pole end replaces it when the slide branch runs, so that
        // leg's duration only covers the distance from where the character actually is.
        Vector3 startPosition = characterContainer.transform.position;

        if (jumpOffPosition != null) {
            Vector3 jumpOffPos = jumpOffPosition.transform.position;
            spineCharacterController.SetState(CharacterSpineController.State.Run, AnimationUtils.GetDirection(characterContainer.transform.position.x, jumpOffPos.x));
            sequence.Append(characterContainer.transform.DOMove(jumpOffPos,
                AnimationUtils.GetDuration(characterContainer.transform.position.x, jumpOffPos.x, RUNNING_SPEED)).
                SetEase(Ease.Linear));

            // jumpToPosition and poleEndPosition are read only in this branch, so they are needed
            // only when jumpOffPosition is set.
            Vector3 jumpToPos = jumpToPosition.transform.position;
            sequence.AppendCallback(() => {
                spineCharacterController.SetState(CharacterSpineController.State.Jump,
                    AnimationUtils.GetDirection(jumpOffPos.x, jumpToPos.x));
            });
            // Jump power 5 with one hop, lasting twice the run time over the same horizontal span.
            sequence.Append(characterContainer.transform.DOJump(jumpToPos, 5, 1,
                AnimationUtils.GetDuration(jumpOffPos.x, jumpToPos.x, RUNNING_SPEED) * 2).
                SetEase(Ease.Linear));

            Vector3 poleEndPos = poleEndPosition.transform.position;
            startPosition = poleEndPos;
            sequence.AppendCallback(() => {
                spineCharacterController.SetState(CharacterSpineController.State.Slide,
                    AnimationUtils.GetDirection(jumpOffPos.x, jumpToPos.x));
            });
            sequence.AppendCallback(() => {
                Singleton.Get<AudioService>().PlayEffect(AudioId.StaffSlidesDown);
            });
            // Slide time comes from the vertical drop, not from horizontal distance.
            sequence.Append(characterContainer.transform.DOMove(poleEndPos,
                AnimationUtils.GetDuration(jumpToPos.y, poleEndPos.y, RUNNING_SPEED)).
                SetEase(Ease.Linear));
        }

        // Added as a callback so it takes effect after the slide, or first of all when there is no
        // jump-off leg.
        sequence.AppendCallback(() => {
            spineCharacterController.SetState(CharacterSpineController.State.Run, CharacterSpineController.Direction.Left);
        });

        Vector3 truckSeatPos = fireTruckPosition.transform.position;

        sequence.Append(characterContainer.transform.DOMove(truckSeatPos,
                AnimationUtils.GetDuration(startPosition.x, truckSeatPos.x, RUNNING_SPEED)).
            SetEase(Ease.Linear));
        
        sequence.AppendCallback(() => {
            if (shouldEnter) {
                truckController.CharacterEnters();
                spineCharacterController.gameObject.SetActive(false);
                Singleton.Get<AudioService>().PlayEffect(AudioId.TruckDoorClose);
            }
            onFinished.Invoke();
        });

        sequence.Play();
    }
}
