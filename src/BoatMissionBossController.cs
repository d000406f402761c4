/*
 * Hides the boss until Celebrate is called. Celebrate then shows the boss paddling toward a final
 * spot and, once there, keeps switching between two happy animations at random intervals in a loop
 * that never ends. The Spine animations all go to track 0, so each new one replaces the last.
 */
using DG.Tweening;
using System;
using System.Collections;
using UnityEngine;
using Spine.Unity;
using Random = UnityEngine.Random;

public class BoatMissionBossController : MonoBehaviour
{
    private const int SPINE_DEFAULT_TRACK = 0;
    private const float MOVEMENT_DURATION = 3f;

    public GameObject characterContainer;
    public SkeletonAnimation skeletonAnimation;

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

    public void Celebrate()
    {
        // Mirrors the skeleton horizontally, so the boss faces the other way for the whole paddle
        // and celebration.
        skeletonAnimation.skeleton.FlipX = true;

        characterContainer.SetActive(true);

        var sequence = DOTween.Sequence();

        skeletonAnimation.state.SetAnimation(SPINE_DEFAULT_TRACK, "paddle", true);

        // Only x is tweened, over 3 seconds with ease-out, so y and z stay where the container
        // already is. The celebration loop starts only after this move ends.
        sequence.Append(characterContainer.transform.DOMoveX(finalPosition.transform.position.x, MOVEMENT_DURATION).SetEase(Ease.OutQuad));
        sequence.AppendCallback(() => {
            StartCoroutine(RunCelebration());
        });
        sequence.Play();
    }

    private IEnumerator RunCelebration()
    {
        while (true)
        {
            var randomWaitToNextAnimation = Random.Range(2f, 5f);

            // The int overload excludes 2, so rand is 0 or 1 and each animation is picked about
            // half the time.
            var rand = Random.Range(0, 2);

            string megaphoneAnimationId;

            switch (rand)
            {
                case 1:
                    megaphoneAnimationId = "megaphone-happy";
                    break;
                default:
                    megaphoneAnimationId = "happy";
                    break;
            }

            skeletonAnimation.state.SetAnimation(SPINE_DEFAULT_TRACK, megaphoneAnimationId, true);

            yield return new WaitForSeconds(randomWaitToNextAnimation);
        }
    }
}
