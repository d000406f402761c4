/*
 * Moves one crew member along scripted paths with DOTween sequences, switching its Spine state
 * between legs. The three paths go from the truck to the ladder basket, from the truck to the
 * house door, and from the door out to a spot where it celebrates. Start hides the container and
 * each path shows it again; the house run hides it once more on arrival. State changes sit in
 * callbacks between legs, so each one happens exactly when the previous leg ends.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class FireMissionStaffController : MonoBehaviour
{
    public GameObject characterContainer;
    public CharacterSpineController spineCharacterController;

    public GameObject truckStartPosition;
    public GameObject truckGroundPosition;
    public GameObject truckBackPosition;
    public GameObject truckCornerPosition;
    public GameObject truckLadderBasketPosition;

    void Start()
    {
        characterContainer.SetActive(false);
    }

    public void SetSkin(CharacterSkinData data)
    {
        spineCharacterController.SetSkin(data);
    }

    public void HoppOffAndRunToLadder(System.Action onDestinationReached)
    {
        characterContainer.SetActive(true);

        var startPosition = truckStartPosition.transform.position;
        var truckGroundPos = truckGroundPosition.transform.position;
        var truckBackPos = truckBackPosition.transform.position;
        var truckCornerPos = truckCornerPosition.transform.position;
        var truckLadderBasketPos = truckLadderBasketPosition.transform.position;

        // Snaps to the truck start so the run begins at the same spot wherever the character was
        // before.
        characterContainer.transform.position = startPosition;
        spineCharacterController.SetState(CharacterSpineController.State.StandMask, CharacterSpineController.Direction.Left);

        var sequence = DOTween.Sequence();
        // A short 0.2 s hop down to the ground.
        sequence.Append(characterContainer.transform
            .DOMove(truckGroundPos, 0.2f)
            .SetEase(Ease.InOutCirc));
        sequence.AppendCallback(GetSetSpineStateCallback(
            CharacterSpineController.State.Run,
            AnimationUtils.GetDirection(truckGroundPos.x, truckBackPos.x)));
        // The duration is computed while the sequence is built, when the container still sits at
        // the start position. It is measured up to the corner's x, although this leg ends at the
        // back position.
        sequence.Append(characterContainer.transform
            .DOMove(truckBackPos, AnimationUtils.GetDuration(
                characterContainer.transform.position.x, truckCornerPos.x, 10f, 0.2f))
            .SetEase(Ease.Linear));
        // The character climbs to the corner in 1 s, then walks to the basket in 2 s.
        sequence.AppendCallback(GetSetSpineStateCallback(
            CharacterSpineController.State.Climb,
            CharacterSpineController.Direction.Left));
        sequence.Append(characterContainer.transform
            .DOMove(truckCornerPos, 1f)
            .SetEase(Ease.Linear));
        sequence.AppendCallback(GetSetSpineStateCallback(
            CharacterSpineController.State.Walk,
            CharacterSpineController.Direction.Left));
        sequence.Append(characterContainer.transform
            .DOMove(truckLadderBasketPos, 2f)
            .SetEase(Ease.Linear));
        // The spraying state is set before the caller is told, so the hose appears with the
        // character already in pose.
        sequence.AppendCallback(GetSetSpineStateCallback(
            CharacterSpineController.State.ShootWater,
            CharacterSpineController.Direction.Left));
        sequence.AppendCallback(() =>
        {
            onDestinationReached();
        });
        sequence.Play();
    }

    public void HoppOffAndRunToHouse(CharacterMovementPosition doorPosition)
    {
        characterContainer.SetActive(true);
        
        var startPosition = truckStartPosition.transform.position;
        var truckGroundPos = truckGroundPosition.transform.position;
        
        var doorPos = doorPosition.transform.position;

        characterContainer.transform.position = startPosition;
        spineCharacterController.SetState(CharacterSpineController.State.StandMask, CharacterSpineController.Direction.Left);

        var sequence = DOTween.Sequence();
        sequence.Append(characterContainer.transform
            .DOMove(truckGroundPos, 0.2f)
            .SetEase(Ease.InOutCirc));
        // Faces toward the door, based on the ground and door x values.
        sequence.AppendCallback(GetSetSpineStateCallback(
            CharacterSpineController.State.RunMask,
            AnimationUtils.GetDirection(truckGroundPos.x, doorPos.x)));
        sequence.Append(characterContainer.transform
            .DOMove(doorPos, AnimationUtils.GetDuration(
                characterContainer.transform.position.x, doorPos.x, 10f, 0.2f))
            .SetEase(Ease.Linear));
        // Hidden on arrival as if entering the house; LeaveHouseAndCelebrate shows it again at the
        // door.
        sequence.AppendCallback(() =>
        {
            characterContainer.SetActive(false);
        });
        sequence.Play();
    }

    public void LeaveHouseAndCelebrate(CharacterMovementPosition doorPosition, Vector3 endPosition)
    {
        characterContainer.transform.position = doorPosition.transform.position;
        characterContainer.SetActive(true);

        // The direction is kept and reused for taking the mask off, so the character keeps facing
        // the way it ran.
        var direction = AnimationUtils.GetDirection(doorPosition.transform.position.x, endPosition.x);
        spineCharacterController.SetState(CharacterSpineController.State.RunMask, direction);

        var sequence = DOTween.Sequence();
        sequence.Append(characterContainer.transform
            .DOMove(endPosition, AnimationUtils.GetDuration(
                characterContainer.transform.position.x, endPosition.x, 5f, 0.2f))
            .SetEase(Ease.Linear));
        sequence.AppendCallback(GetSetSpineStateCallback(
            CharacterSpineController.State.TakeMaskOff,
            direction));
        // Waits 2 s after the mask comes off before the celebration loop starts.
        sequence.AppendInterval(2f);
        sequence.AppendCallback(() => { _shouldCelebrate = true; StartCoroutine(Celebrate()); });
        sequence.Play();
    }

    private bool _shouldCelebrate;
    /// <summary>
    /// Each round waits 0.1 to 0.5 s, throws the mask for 3.5 s, then stands mask-off for 0.5 to
    /// 1.5 s. The random waits keep the crew out of step. The loop runs while _shouldCelebrate is
    /// true.
    /// </summary>
    private IEnumerator Celebrate()
    {
        while (_shouldCelebrate)
        {
            yield return new WaitForSeconds(Random.Range(0.1f, 0.5f));

            // Facing is always Left here, whichever way the run ended.
            spineCharacterController.SetState(CharacterSpineController.State.ThrowMask, CharacterSpineController.Direction.Left);
            yield return new WaitForSeconds(3.5f);
            
            spineCharacterController.SetState(CharacterSpineController.State.StandMaskOff, CharacterSpineController.Direction.Left);
            yield return new WaitForSeconds(Random.Range(0.5f, 1.5f));
        }
    }

    /// <summary>
    /// Returns a callback that captures state and direction, so each queued step applies its own
    /// pair when the sequence reaches it.
    /// </summary>
    private TweenCallback GetSetSpineStateCallback(CharacterSpineController.State state, CharacterSpineController.Direction direction)
    {
        return () => {
            spineCharacterController.SetState(state, direction);
        };
    }

}
