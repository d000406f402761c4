/*
 * Flies the helicopter through the approach and parks it for the mission. While moving, Update
 * scrolls the container sideways at a tweened speed and eases it vertically toward the touch
 * position between two limits. Touching switches to fast flight with tilt, camera offset and
 * sirens, and releasing returns to slow flight; both act only in the Flying state.
 * MoveToMissionPosition brakes to zero, stops that movement and tweens the container to the
 * mission spot. Hover, rotation, speed and camera offset each run on one stored tween, and
 * rotation, speed and camera offset kill their old tween before starting a new one.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class MissionHeliController : MonoBehaviour {
    private const float CHANGE_SPEED_DURATION = 1.5f;
    private const float STOP_FAST_DURATION = 1.0f;
    private const float CHANGE_CAMERA_OFFSET_DURATION = 2f;
    private const float Y_MOVEMENT_SPEED = 1;

    public HeliSpineController spine;

    public GameObject container;
    public GameObject hooverContainer;

    public GameObject touchTrigger;

    public float speedSlow = -4;
    public float speedFast = -8;

    public float cameraOffsetSlow = -6;
    public float cameraOffsetFast;

    public ObjectFollower objectFollower;
    public CharacterMovementPosition movementLimitTop;
    public CharacterMovementPosition movementLimitBottom;
    public float hooverDistance = 2;
    public TouchFollower touchFollower;

    public CharacterMovementPosition missionPosition;

    /// <summary>
    /// Switching the touch trigger object off stops touches reaching the helicopter; the property
    /// has no getter.
    /// </summary>
    public bool acceptingInput {
        set {
            touchTrigger.SetActive(value);
        }
    }

    public enum State {
        None = 0,
        Flying = 1,
        MovingToMissionPosition = 2,
        Mission = 3,
        Celebrating = 4
    }

    private State _state;
    private Sequence _hoverSequence;

    private Tween _rotationTween;
    private Tween _speedTween;
    private Tween _cameraOffsetTween;

    private float _currentSpeed;

    private bool _isMoving;

    private void Start() {
        var hooverPosition = hooverContainer.transform.localPosition;
        // The hover starts lowered by half its distance and yoyos to +hooverDistance/2.
        hooverPosition.y = -0.5f * hooverDistance;
        hooverContainer.transform.localPosition = hooverPosition;

        _hoverSequence = DOTween.Sequence();
        _hoverSequence.Append(hooverContainer.transform.DOLocalMoveY(0.5f * hooverDistance, CHANGE_SPEED_DURATION).SetEase(Ease.InOutSine));
        _hoverSequence.SetLoops(-1, LoopType.Yoyo);
        // The hover stays paused until FlySlow plays it, which Fly does at the end of Start.
        _hoverSequence.Pause();

        objectFollower.offset.x = cameraOffsetSlow;
        
        Fly();
    }

    public void SetSkin(CharacterSkinData skinData) {
        spine.SetSkin(skinData);
    }

    public void Fly() {
        _state = State.Flying;
        FlySlow();
        spine.SetState(HeliSpineController.State.Fly);
    }

    public void Celebrate() {
        _state = State.Celebrating;
        spine.SetState(HeliSpineController.State.Celebrate);
    }

    public void MoveToMissionPosition() {
        // Braking time grows with the square of the current share of fast speed. At speedSlow -4
        // with speedFast -8 the ratio is 0.5 and the stop takes 0.25 s; at full fast speed it
        // takes 1 s.
        var ratio = _currentSpeed / speedFast;
        var duration = ratio * ratio * STOP_FAST_DURATION;
        
        _state = State.MovingToMissionPosition;
        spine.SetState(HeliSpineController.State.Fly);
        TweenRotation(0, duration);
        TweenSpeed(0, duration, delegate {
            // Update's drift stops here, so the DOMove below is the only thing moving the
            // container.
            _isMoving = false;
            container.transform.DOMove(missionPosition.transform.position, CHANGE_CAMERA_OFFSET_DURATION)
                .OnComplete(delegate {
                    _state = State.Mission;
                })
                .SetEase(Ease.InOutQuad);
        });
        Singleton.Get<AudioService>().StopLoop(AudioId.HelicopterAccelerate);
    }

    public void StartMission() {
        spine.SetState(HeliSpineController.State.RopeDown);
    }

    public void OnTouch() {
        if (_state == State.Flying) {
            FlyFast();
        }
    }

    public void OnTouchRelease() {
        if (_state == State.Flying) {
            FlySlow();
            // Resetting the target to halfway between the limits makes the helicopter drift back
            // to the middle height.
            touchFollower.position = (movementLimitTop.transform.position + movementLimitBottom.transform.position) * 0.5f;
        }
    }

    private void FlySlow() {
        _isMoving = true;

        _hoverSequence.Play();

        TweenRotation(0, CHANGE_SPEED_DURATION);
        TweenCameraOffset(cameraOffsetSlow);
        TweenSpeed(speedSlow, CHANGE_SPEED_DURATION, delegate {});
        Singleton.Get<AudioService>().StopLoop(AudioId.HelicopterAccelerate);
        Singleton.Get<AudioService>().StopLoop(GetAlarmAudioId());
    }

    private void FlyFast() {
        _isMoving = true;

        TweenRotation(10, CHANGE_SPEED_DURATION);
        TweenCameraOffset(cameraOffsetFast);
        TweenSpeed(speedFast, CHANGE_SPEED_DURATION, delegate { });
        Singleton.Get<AudioService>().PlayLoop(AudioId.HelicopterAccelerate);
        Singleton.Get<AudioService>().PlayLoop(GetAlarmAudioId());
    }
    
    private AudioId GetAlarmAudioId() {
        // The alarm loop depends on the current language, so FlySlow stops the loop FlyFast
        // started only while the language is unchanged.
        return AudioIdHelper.UseEuropeanSound(Language.Instance().currentLanguage) ? AudioId.Hamburg_Fire_Loop1 : AudioId.Berlin_Fire_Loop1;
    }

    private void TweenRotation(float targetRotation, float duration = CHANGE_CAMERA_OFFSET_DURATION) {
        if (_rotationTween != null) {
            _rotationTween.Kill();
        }

        // Only z is replaced, so the container keeps its other angles.
        var targetEulerAngles = container.transform.eulerAngles;
        targetEulerAngles.z = targetRotation;
        _rotationTween = container.transform.DORotate(targetEulerAngles, duration)
            .SetEase(Ease.InOutQuad)
            .OnComplete(delegate {
                _rotationTween = null;
            });
    }

    private void TweenCameraOffset(float offset) {
        if (_cameraOffsetTween != null) {
            _cameraOffsetTween.Kill();
        }

        _cameraOffsetTween = DOTween
            .To(()=> objectFollower.offset.x, x=> objectFollower.offset.x = x, offset, CHANGE_CAMERA_OFFSET_DURATION)
            .SetEase(Ease.InOutQuad);
    }

    private void TweenSpeed(float target, float duration, Action onFinished) {
        // Killing the previous tween drops its pending onFinished, so only the most recent
        // TweenSpeed callback can run.
        if (_speedTween != null) {
            _speedTween.Kill();
        }
        
        _speedTween = DOTween
            .To(() => _currentSpeed, (x) => _currentSpeed = x, target, duration)
            .SetEase(Ease.Linear)
            .OnComplete(delegate { onFinished(); });
    }

    private void Update() {
        if (_isMoving) {
            var position = container.transform.position;
            // Speeds are negative by default, so the helicopter moves toward lower x.
            position.x += Time.deltaTime * _currentSpeed;

            var yTarget = touchFollower.position.y;
            yTarget = Math.Max(yTarget, movementLimitBottom.y);
            yTarget = Math.Min(yTarget, movementLimitTop.y);
            // Each frame closes a share of the gap rather than a fixed step. With a gap of 2 and a
            // 0.02 s frame it moves 0.04, slowing as it nears the target.
            position.y += Time.deltaTime * Y_MOVEMENT_SPEED * (yTarget - position.y);
            container.transform.position = position;
        }
    }
}
