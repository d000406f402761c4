using System.Collections;
using UnityEngine;
using Spine.Unity;

/// <summary>
/// A rescued cat in the house: it walks between two points, turning at each end.
/// The art faces left; walking right flips it.
/// </summary>
public class CatController : MonoBehaviour {

    private const int SPINE_DEFAULT_TRACK = 0;

    public enum IdleState {
        Move
    }

    public SkeletonAnimation skeletonAnimation;
    public CharacterMovementPosition boundLeft;
    public CharacterMovementPosition boundRight;
    public float walkingSpeed = 1.5f;

    public void SetSkin(string skinId) {
        skeletonAnimation.skeleton.SetSkin(skeletonAnimation.skeleton.data.FindSkin(skinId));
        skeletonAnimation.skeleton.SetToSetupPose();
    }

    public void SetIdleState(IdleState state) {
        StopAllCoroutines();
        StartCoroutine(Wander());
    }

    /// <summary>
    /// Walks to the bound farther away and turns back, until the state changes.
    /// </summary>
    private IEnumerator Wander() {
        skeletonAnimation.state.SetAnimation(SPINE_DEFAULT_TRACK, "walk", true);
        while (true) {
            float x = transform.position.x;
            float targetX = (x - boundLeft.x) < (boundRight.x - x) ? boundRight.x : boundLeft.x;
            float direction = targetX > x ? 1f : -1f;

            skeletonAnimation.skeleton.FlipX = direction > 0;
            while ((targetX - transform.position.x) * direction > 0) {
                var position = transform.position;
                position.x += direction * walkingSpeed * Time.deltaTime;
                // The last step stops on the bound instead of passing it.
                if ((targetX - position.x) * direction < 0) {
                    position.x = targetX;
                }
                transform.position = position;
                yield return null;
            }
        }
    }
}
