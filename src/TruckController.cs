using System;
using DG.Tweening;
using UnityEngine;
using Spine.Unity;

/// <summary>
/// The mission truck: drives the container sideways at a tweened speed (touch speeds it up while
/// touch input is accepted), then lets the boss and the crew off and raises the ladder.
/// </summary>
public class TruckController : MonoBehaviour {
    private const int SPINE_DEFAULT_TRACK = 0;
    private const float CHANGE_SPEED_DURATION = 1.5f;

    public enum Speed {
        Zero,
        Slow,
        Fast
    }

    public SkeletonAnimation skeletonAnimation;

    public GameObject container;
    public GameObject ladder;

    /// <summary>
    /// Speeds are negative, so the truck drives toward negative x like the helicopter.
    /// </summary>
    public float speedSlow = -4;
    public float speedFast = -8;

    public float ladderAngle = 40f;
    public float ladderDuration = 2f;

    public bool acceptingTouchInput = true;

    private Speed _speed = Speed.Zero;
    private float _currentSpeed;
    private Tween _speedTween;

    public void SetSkin(CharacterSkinData data) {
        skeletonAnimation.Initialize(true);
        SpineSkineUtils.SetTruckSkin(skeletonAnimation, data);
    }

    /// <summary>
    /// The truck stands still once the speed tween reaches zero.
    /// </summary>
    public void SetSpeed(Speed speed) {
        _speed = speed;

        float target = 0;
        if (speed == Speed.Slow) {
            target = speedSlow;
        } else if (speed == Speed.Fast) {
            target = speedFast;
        }

        if (speed == Speed.Fast) {
            Singleton.Get<AudioService>().PlayLoop(GetAlarmAudioId());
        } else {
            Singleton.Get<AudioService>().StopLoop(GetAlarmAudioId());
        }

        if (speed != Speed.Zero) {
            SetAnimation("drive", true);
        }

        if (_speedTween != null) {
            _speedTween.Kill();
        }
        _speedTween = DOTween
            .To(() => _currentSpeed, x => _currentSpeed = x, target, CHANGE_SPEED_DURATION)
            .SetEase(Ease.Linear)
            .OnComplete(() => {
                _speedTween = null;
                if (_speed == Speed.Zero) {
                    SetAnimation("stand", true);
                }
            });
    }

    public void OnTouch() {
        if (acceptingTouchInput && _speed == Speed.Slow) {
            SetSpeed(Speed.Fast);
        }
    }

    public void OnTouchRelease() {
        if (acceptingTouchInput && _speed == Speed.Fast) {
            SetSpeed(Speed.Slow);
        }
    }

    public void HoppOffBoss() {
        SetAnimation("hop-off-boss", false);
    }

    /// <summary>
    /// Queued, so the boss's hop-off finishes first.
    /// </summary>
    public void IdleWithDriver() {
        skeletonAnimation.state.AddAnimation(SPINE_DEFAULT_TRACK, "idle-driver", true, 0f);
    }

    /// <summary>
    /// Raises the ladder; onFinished runs once it is up.
    /// </summary>
    public void MoveLadder(Action onFinished) {
        var angles = ladder.transform.eulerAngles;
        angles.z = ladderAngle;
        ladder.transform.DORotate(angles, ladderDuration)
            .SetEase(Ease.InOutQuad)
            .OnComplete(() => onFinished());
    }

    /// <summary>
    /// The driver gets off; the empty truck stands.
    /// </summary>
    public void HoppOff() {
        SetAnimation("hop-off", false);
        skeletonAnimation.state.AddAnimation(SPINE_DEFAULT_TRACK, "idle", true, 0f);
    }

    private AudioId GetAlarmAudioId() {
        return AudioIdHelper.UseEuropeanSound(Language.Instance().currentLanguage) ? AudioId.Hamburg_Fire_Loop1 : AudioId.Berlin_Fire_Loop1;
    }

    private void SetAnimation(string id, bool loop) {
        skeletonAnimation.state.SetAnimation(SPINE_DEFAULT_TRACK, id, loop);
    }

    private void Update() {
        if (_currentSpeed != 0) {
            var position = container.transform.position;
            position.x += Time.deltaTime * _currentSpeed;
            container.transform.position = position;
        }
    }
}
