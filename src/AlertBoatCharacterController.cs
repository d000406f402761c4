/*
 * Animates a character from where it stands into the boat as one DOTween sequence, then reports
 * completion. When jumpOffPosition is set, the character first runs to it, jumps to jumpToPosition
 * and slides down to poleEndPosition. In every case it then runs right to enterBoatPosition. The
 * last step hands the character to the boat and hides its Spine object only if shouldEnter is
 * true, but onFinished is called either way.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class AlertBoatCharacterController : AlertVehicleCharacterController {

    private const float RUNNING_SPEED = 10f;

    public GameObject characterContainer;
    public CharacterSpineController spineCharacterController;
    public CharacterMovementPosition jumpOffPosition;
    public CharacterMovementPosition jumpToPosition;
    public CharacterMovementPosition poleEndPosition;
    public CharacterMovementPosition enterBoatPosition;
    public HouseBoatController boat;

    public override void MoveToVehicle(Action onFinished, bool shouldEnter = true) {
        Sequence sequence = DOTween.Sequence();

        // Where the final run is measured from. The pole end replaces it when the jump-and-slide
        // branch runs, so the last leg's duration matches the distance actually covered.
        Vector3 startPosition = characterContainer.transform.position;

        if (jumpOffPosition != null) {
            Vector3 jumpOffPos = jumpOffPosition.transform.position;
            // This runs immediately rather than as a sequence callback, because the run tween is
            // the sequence's first step.
            spineCharacterController.SetState(CharacterSpineController.State.Run, AnimationUtils.GetDirection(characterContainer.transform.position.x, jumpOffPos.x));
            sequence.Append(characterContainer.transform.DOMove(jumpOffPos,
                AnimationUtils.GetDuration(characterContainer.transform.position.x, jumpOffPos.x, RUNNING_SPEED)).
                SetEase(Ease.Linear));

            Vector3 jumpToPos = jumpToPosition.transform.position;
            sequence.AppendCallback(() => {
                spineCharacterController.SetState(CharacterSpineController.State.Jump,
                    AnimationUtils.GetDirection(jumpOffPos.x, jumpToPos.x));
            });
            // Jump power 5 with one hop, lasting twice the run time for the same horizontal
            // distance.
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
            // The slide is timed by vertical distance, since the pole is descended rather than
            // crossed.
            sequence.Append(characterContainer.transform.DOMove(poleEndPos,
                AnimationUtils.GetDuration(jumpToPos.y, poleEndPos.y, RUNNING_SPEED)).
                SetEase(Ease.Linear));
        }

        sequence.AppendCallback(() => {
            spineCharacterController.SetState(CharacterSpineController.State.Run, CharacterSpineController.Direction.Right);
        });

        Vector3 boatPos = enterBoatPosition.transform.position;

        sequence.Append(characterContainer.transform.DOMove(boatPos,
                AnimationUtils.GetDuration(startPosition.x, boatPos.x, RUNNING_SPEED)).
            SetEase(Ease.Linear));

        sequence.AppendCallback(() => {
            if (shouldEnter) {
                boat.CharacterEnters();
                spineCharacterController.gameObject.SetActive(false);
            }
            onFinished.Invoke();
        });

        sequence.Play();
    }
}
