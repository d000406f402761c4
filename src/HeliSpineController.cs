/*
 * Maps a helicopter state onto Spine animations on track 0. Looping states repeat and the others
 * play once. RopeDown and Start also queue a looping follow-up, so the one-shot runs on into
 * rope-water or fly. None, and any value outside the listed cases, leaves the current animation
 * untouched.
 */
using UnityEngine;
using Spine.Unity;

public class HeliSpineController : MonoBehaviour
{
    private const int SPINE_DEFAULT_TRACK = 0;

    public enum State 
    {
        None,
        Fly,
        HopIn,
        HopInPilot,
        RopeDown,
        RopeWater,
        Stand,
        StandPilot,
        Start,
        Celebrate
    }

    public SkeletonAnimation skeletonAnimation;

    public void SetSkin(CharacterSkinData skinData)
    {
        // Reinitializes the skeleton with overwrite before applying the helicopter skin, so
        // repeated calls start from a freshly built skeleton.
        skeletonAnimation.Initialize(true);
        SpineSkineUtils.SetHelicopterSkin(skeletonAnimation, skinData);
    }

    public void SetState(State newState)
    {
        switch(newState)
        {
            case State.Fly:
                SetAnimation("fly", true);
                break;
            
            case State.HopIn:
                SetAnimation("hop-in", false);
                break;
            
            case State.HopInPilot:
                SetAnimation("hop-in-pilot", false);
                break;
            
            case State.RopeDown:
                // SetAnimation replaces whatever is playing; AddAnimation then queues rope-water
                // to loop after rope-down.
                SetAnimation("rope-down", false);
                AddAnimation("rope-water", true);
                break;
            
            case State.RopeWater:
                SetAnimation("rope-water", true);
                break;
            
            case State.Stand:
                SetAnimation("stand", false);
                break;
            
            case State.StandPilot:
                SetAnimation("stand-pilot", false);
                break;
            
            case State.Start:
                SetAnimation("start", false);
                AddAnimation("fly", true);
                break;
            
            case State.Celebrate:
                SetAnimation("celebrate", true);
                break;
            
            case State.None:
            default:
                return;
        }
    }

    private void SetAnimation(string id, bool loop)
    {
        skeletonAnimation.state.SetAnimation(SPINE_DEFAULT_TRACK, id, loop);
    }

    /// <summary>
    /// The default delay of 0 queues the animation after the current entry on the same track.
    /// </summary>
    private void AddAnimation(string id, bool loop, float delay = 0f) 
    {
        skeletonAnimation.state.AddAnimation(SPINE_DEFAULT_TRACK, id, loop, delay);
    }
}
