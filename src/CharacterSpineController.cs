/*
 * Lets the character controllers play a state on a Spine character by name. SetState first sets
 * the horizontal flip from the direction, then starts the state's clip on track 0. Looping states
 * replace whatever was playing. One-shot gestures and mask throws queue a loop behind themselves.
 * SetSkin hands skin data to SpineSkineUtils, and the skeleton must be assigned before either
 * method is called.
 */
using UnityEngine;
using Spine.Unity;

/// <summary>
/// Maps character states to Spine animations on a single track and faces the skeleton by
/// direction. The art faces left; Right flips it.
/// </summary>
public class CharacterSpineController : MonoBehaviour {

    /// <summary>
    /// Every clip goes to this one track, so each SetAnimation replaces the clip that was playing
    /// before.
    /// </summary>
    private const int SPINE_DEFAULT_TRACK = 0;

    public enum State {
        Idle,
        Run,
        Panic,
        Jump,
        Slide,
        Climb,
        Walk,
        Wave,
        Cheer,
        Ask,
        Shocked,
        Tickle,
        RunMask,
        StandMask,
        StandMaskOff,
        ThrowMask,
        TakeMaskOff,
        ShootWater
    }

    public enum Direction {
        Left,
        Right
    }

    public SkeletonAnimation skeletonAnimation;

    public void SetSkin(CharacterSkinData data) {
        SpineSkineUtils.SetStaffSkin(skeletonAnimation, data);
    }

    public void SetState(State state, Direction direction) {
        // The flip is applied before the switch, so a call only changes facing even when the
        // state's clip is already playing.
        skeletonAnimation.skeleton.FlipX = direction == Direction.Right;

        switch (state) {
            case State.Idle:
                SetAnimation("idle", true);
                break;
            case State.Run:
                SetAnimation("run", true);
                break;
            case State.Panic:
                SetAnimation("panic", true);
                break;
            // The jump is followed by an explicit next state, so nothing is queued after it.
            case State.Jump:
                SetAnimation("jump", false);
                break;
            case State.Slide:
                SetAnimation("slide", true);
                break;
            case State.Climb:
                SetAnimation("climb", true);
                break;
            case State.Walk:
                SetAnimation("walk", true);
                break;
            // Gestures play once and then fall back to the idle loop.
            case State.Wave:
                SetAnimation("wave", false);
                AddAnimation("idle", true);
                break;
            case State.Cheer:
                SetAnimation("cheer", false);
                AddAnimation("idle", true);
                break;
            case State.Ask:
                SetAnimation("ask", false);
                AddAnimation("idle", true);
                break;
            case State.Shocked:
                SetAnimation("shocked", false);
                AddAnimation("idle", true);
                break;
            case State.Tickle:
                SetAnimation("tickle", false);
                AddAnimation("idle", true);
                break;
            case State.RunMask:
                SetAnimation("run-mask", true);
                break;
            case State.StandMask:
                SetAnimation("stand-mask", true);
                break;
            case State.StandMaskOff:
                SetAnimation("stand-mask-off", true);
                break;
            // Once the mask is off the character stands without it.
            case State.ThrowMask:
                SetAnimation("throw-mask", false);
                AddAnimation("stand-mask-off", true);
                break;
            case State.TakeMaskOff:
                SetAnimation("take-mask-off", false);
                AddAnimation("stand-mask-off", true);
                break;
            case State.ShootWater:
                SetAnimation("shoot-water", true);
                break;
        }
    }

    /// <summary>
    /// Spine's SetAnimation discards any entries queued on the track, so a new state also cancels a
    /// pending fall-back loop.
    /// </summary>
    private void SetAnimation(string id, bool loop) {
        skeletonAnimation.state.SetAnimation(SPINE_DEFAULT_TRACK, id, loop);
    }

    /// <summary>
    /// This queues a clip behind the track's current one. With the default delay of 0, the queued
    /// loop takes over once the one-shot clip ends.
    /// </summary>
    private void AddAnimation(string id, bool loop, float delay = 0f) {
        skeletonAnimation.state.AddAnimation(SPINE_DEFAULT_TRACK, id, loop, delay);
    }
}
