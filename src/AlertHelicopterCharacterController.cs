/*
 * Animates a character into the helicopter as one DOTween sequence. It always runs to
 * jumpOffPosition, may jump to jumpToPosition and climb to climbEnd, then runs left to
 * helicopterPosition, idles and enters. Each optional leg is skipped when its position is null,
 * and the final run starts from wherever the last leg ended. Every target position is read when
 * the sequence is built, not when each step plays. onFinished is called after the last step
 * whether or not shouldEnter is true.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class AlertHelicopterCharacterController : AlertVehicleCharacterController {

    private const float RUNNING_SPEED = 10f;
    private const float CLIMBING_SPEED = 8f;

    public GameObject characterContainer;
    public CharacterSpineController spineCharacterController;
    public CharacterMovementPosition jumpOffPosition;
    public CharacterMovementPosition jumpToPosition;
    public CharacterMovementPosition climbEnd;
    public CharacterMovementPosition helicopterPosition;
    public HouseHelicopterController helicopter;

    public override void MoveToVehicle(Action onFinished, bool shouldEnter = true) {
        Sequence sequence = DOTween.Sequence();

        Vector3 startPosition = characterContainer.transform.position;

        Vector3 jumpOffPos = jumpOffPosition.transform.position;
        spineCharacterController.SetState(CharacterSpineController.State.Run, AnimationUtils.GetDirection(characterContainer.transform.position.x, jumpOffPos.x));
        sequence.Append(characterContainer.transform.DOMove(jumpOffPos,
            AnimationUtils.GetDuration(characterContainer.transform.position.x, jumpOffPos.x, RUNNING_SPEED)).
            SetEase(Ease.Linear));

        // Tracks where the character will be after the legs appended so far. Both the climb
        // duration and the final run's start depend on it.
        Vector3 effectiveEndPositionUntilNow = jumpOffPos;

        if (jumpToPosition != null) {
            Vector3 jumpToPos = jumpToPosition.transform.position;
            sequence.AppendCallback(() => {
                spineCharacterController.SetState(CharacterSpineController.State.Jump,
                    AnimationUtils.GetDirection(jumpOffPos.x, jumpToPos.x));
            });
            // Jump power 3 with one hop, timed like a run over the same horizontal distance; the
            // boat and truck jumps take twice as long.
            sequence.Append(characterContainer.transform.DOJump(jumpToPos, 3, 1,
                AnimationUtils.GetDuration(jumpOffPos.x, jumpToPos.x, RUNNING_SPEED)).
                SetEase(Ease.Linear));
            effectiveEndPositionUntilNow = jumpToPos;
        }
        startPosition = effectiveEndPositionUntilNow;

        if (climbEnd != null) {
            Vector3 climbEndPos = climbEnd.transform.position;

            // The final run starts where the last step ended: the climb's end when there is one.
            startPosition = climbEndPos;

            sequence.AppendCallback(() => {
                spineCharacterController.SetState(CharacterSpineController.State.Climb,
                    CharacterSpineController.Direction.Left);
            });

            // Climb time uses vertical distance at CLIMBING_SPEED. With no jump, it is measured
            // from the jump-off point.
            sequence.Append(characterContainer.transform.DOMove(climbEndPos,
                AnimationUtils.GetDuration(effectiveEndPositionUntilNow.y, climbEndPos.y, CLIMBING_SPEED)).
                SetEase(Ease.Linear));
        }

        sequence.AppendCallback(() => {
            spineCharacterController.SetState(CharacterSpineController.State.Run, CharacterSpineController.Direction.Left);
        });

        Vector3 helicopterPos = helicopterPosition.transform.position;

        sequence.Append(characterContainer.transform.DOMove(helicopterPos,
                AnimationUtils.GetDuration(startPosition.x, helicopterPos.x, RUNNING_SPEED)).
            SetEase(Ease.Linear));

        sequence.AppendCallback(() => {
            spineCharacterController.SetState(CharacterSpineController.State.Idle, CharacterSpineController.Direction.Left);
        });
        sequence.AppendCallback(() => {
            if (shouldEnter) {
                helicopter.CharacterEnters();
                spineCharacterController.gameObject.SetActive(false);
            }
            onFinished.Invoke();
        });

        sequence.Play();
    }
}
