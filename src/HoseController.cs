/*
 * Controls a water hose particle system. StartWater sprays and then, each frame, aims by reading
 * start speed and pitch from an Interpolation2D at the follower's position. StartDefaultWater
 * sprays with a fixed speed and angle instead. Both start paths raise onWaterStarted and StopWater
 * raises onWaterStopped, which is how the fire location counts spraying time; each path also
 * starts or stops the spray sound loop.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public class HoseController : MonoBehaviour
{
    public float defaultSpeed;
    public float defaultAngle;

    public Interpolation2D interpolation;
    public TouchFollower follower;
    public ParticleSystem waterParticleSystem;

    public GameObject container;

    /// <summary>
    /// Both events start with an empty handler, so they can be raised with no subscribers.
    /// </summary>
    public event Action onWaterStarted = () => {};
    public event Action onWaterStopped = () => {};

    private bool _shouldFollow;

    /// <summary>
    /// The distance from a world point to the follower's position; the fire location uses it to
    /// choose which fire the spray reaches.
    /// </summary>
    public float TouchDistanceTo(float x, float y)
    {
        var p = new Vector2(x, y);

        return (p - follower.position).magnitude;
    }

    public void StartWater()
    {
        StartWater(true);
    }

    public void StartDefaultWater()
    {
        SetParticleSystemParameters(defaultSpeed, defaultAngle);
        StartWater(false);
    }

    private void StartWater(bool shouldFollow)
    {
        Debug.Log("[HoseController::StartWater] Starting water");
        waterParticleSystem.Play();
        _shouldFollow = shouldFollow;
        onWaterStarted();
        
        Singleton.Get<AudioService>().PlayLoop(AudioId.WaterHoseSpraying);
    }

    public void StopWater()
    {
        Debug.Log("[HoseController::StopWater] Stopping water");
        waterParticleSystem.Stop();
        _shouldFollow = false;
        onWaterStopped();
        
        Singleton.Get<AudioService>().StopLoop(AudioId.WaterHoseSpraying);
    }

    public void SetActive(bool setActive)
    {
        container.SetActive(setActive);
    }

    void Update()
    {
        // Follows only while following is on and the follower has a position.
        if (_shouldFollow && (follower.position.x != 0f || follower.position.y != 0f))
        {
            // Value 0 of each corner gives the start speed and value 1 gives the pitch angle.
            var speed = interpolation.GetValue(
                follower.position.x, follower.position.y, 0);
            var angle = interpolation.GetValue(
                follower.position.x, follower.position.y, 1);
                
            SetParticleSystemParameters(speed, angle);
        }
    }

    /// <summary>
    /// Start speed is set through the main module. Pitch is set by replacing only the x Euler
    /// angle, keeping y and z.
    /// </summary>
    private void SetParticleSystemParameters(float speed, float angle)
    {
        var main = waterParticleSystem.main;
        main.startSpeed = speed;
        var angles = waterParticleSystem.transform.eulerAngles;
        angles.x = angle;
        waterParticleSystem.transform.eulerAngles = angles;
    }
}
