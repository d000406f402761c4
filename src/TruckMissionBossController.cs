/*
 * Plays the truck-mission boss. MoveToFinalPosition shows the boss at the hop-off spot, runs it to
 * the final spot, then pulls out a megaphone and starts a yelling loop. The run uses the
 * CharacterSpineController, while the megaphone animations go straight to track 0 of the
 * SkeletonAnimation. Celebrate ends the loop at its next check and queues a looping happy
 * animation.
 */
using DG.Tweening;
using System;
using System.Collections;
using Spine.Unity;
using UnityEngine;
using Random = UnityEngine.Random;

public class TruckMissionBossController : MonoBehaviour
{
    private const int SPINE_DEFAULT_TRACK = 0;

    public GameObject characterContainer;
    public CharacterSpineController spineCharacterController;

    public SkeletonAnimation skeletonAnimation;

    public GameObject hopOffPosition;
    public GameObject finalPosition;

    void Start()
    {
        characterContainer.SetActive(false);
    }

    public void SetSkin(CharacterSkinData data)
    {
        skeletonAnimation.Initialize(true);
        SpineSkineUtils.SetBossSkin(skeletonAnimation, data);
    }

    public void MoveToFinalPosition()
    {
        characterContainer.SetActive(true);
        // The position is set before the direction and duration are worked out, so both are
        // measured from the hop-off spot.
        characterContainer.transform.position = hopOffPosition.transform.position;

        var sequence = DOTween.Sequence();

        var finalPos = finalPosition.transform.position;

        spineCharacterController.SetState(
            CharacterSpineController.State.Run,
            AnimationUtils.GetDirection(characterContainer.transform.position.x, finalPos.x));

        sequence.Append(characterContainer.transform.DOMove(
                finalPos,
                AnimationUtils.GetDuration(characterContainer.transform.position.x, finalPos.x, 10f, 0.2f))
            .SetEase(Ease.Linear));
        sequence.AppendCallback(ShoutInMegaphone);
    }

    private void ShoutInMegaphone()
    {
        // Queued rather than set, so the pull plays after whatever is already on track 0.
        skeletonAnimation.state.AddAnimation(SPINE_DEFAULT_TRACK, "megaphone-pull", false, 0f);

        _shouldYell = true;
        StartCoroutine(YellInMegaphoneLoop());
    }

    private bool _shouldYell;
    private IEnumerator YellInMegaphoneLoop()
    {
        // Each pass starts the screaming sound, plays yell or growl once, stops the sound when
        // that animation completes, then queues a looping stand pose.
        while (_shouldYell)
        {
            Singleton.Get<AudioService>().PlayLoop(AudioId.BossScreaming);

            var megaphoneAnimation = RandomUtils.TrueOrFalse() ? "megaphone-yell" : "megaphone-growl";
            skeletonAnimation.state.SetAnimation(SPINE_DEFAULT_TRACK, megaphoneAnimation, false).Complete += (entry) =>
            {
                Singleton.Get<AudioService>().StopLoop(AudioId.BossScreaming);
            };

            skeletonAnimation.state.AddAnimation(SPINE_DEFAULT_TRACK, "megaphone-stand", true, 0f);

            // The int overload excludes 6, so the pause is 4 or 5 seconds.
            var pause = Random.Range(4, 6);
            yield return new WaitForSeconds(pause);
        }
    }

    public void Celebrate()
    {
        // The loop sees the cleared flag only after its current pause. The happy animation is
        // queued behind what is playing rather than cutting it off.
        _shouldYell = false;
        skeletonAnimation.state.AddAnimation(SPINE_DEFAULT_TRACK, "megaphone-happy", true, 0f);
    }
}
