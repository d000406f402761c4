/*
 * Runs a fire mission at one location. Awake lights a random subset of fires,
 * OnArrivedAtMissionLocation subscribes to the hose's water events, and StartMission starts the
 * crew and sets the duration. The mission timer advances only in frames where water flows, and
 * each step of overall progress goes to the unfinished fire nearest the hose follower. When the
 * timer reaches the duration, OnMissionFinished unhooks the hose, puts out the fires, makes the
 * crew celebrate and raises onMissionFinished.
 */
using System.Collections.Generic;
using System.Linq;
using DorteTro.Shared.Extensions;
using UnityEngine;
using UnityEngine.UI;

public class FireMissionLocation : MissionLocation
{
    public CharacterMovementPosition doorPosition;
    public CharacterMovementPosition boundLeft;
    public CharacterMovementPosition boundRight;

    public int amountFiresActiveMin = 2;
    public int amountFiresActiveMax = 5;

    public LocationFireView[] fires;

    public FireMissionCharacterController characters;
    public TruckController truck;
    public HoseController hose;

    private List<LocationFireView> _activeFires = new List<LocationFireView>();

    private bool _hoseActive = false;

    private float _missionDuration;
    private float _currentMissionDuration;
    private float _lastProgress;

    void Awake()
    {
        // Gives the character controller the door and bound positions it uses for its run and
        // celebration paths.
        characters.fireMissionLocation = this;
        
        _activeFires.Clear();
        var fireIndices = new List<int>();
        for (int j = 0; j < fires.Length; j++)
        {
            fireIndices.Add(j);
        }

        // Shuffling the indices and keeping a prefix picks a random subset with no repeats.
        ListExtensions.Shuffle(fireIndices);

        // The int Range excludes its upper bound, hence the + 1: with the defaults 2..5 fires burn.
        // It assumes amountFiresActiveMin is no larger than fires.Length, or GetRange fails.
        var amountFires = Random.Range(amountFiresActiveMin, System.Math.Min(amountFiresActiveMax, fires.Length) + 1);
        fireIndices = fireIndices.GetRange(0, amountFires);

        for (int j = 0; j < fires.Length; j++)
        {
            var locationFire = fires[j];
            var containsIndex = fireIndices.Contains(j);
            if (containsIndex)
            {
                _activeFires.Add(locationFire);
            }
            // Fires outside the subset are hidden and never enter _activeFires, so only the chosen
            // ones receive progress.
            locationFire.gameObject.SetActive(containsIndex);
        }
    }
    
    void Update()
    {
        // Time counts only while the hose sprays, so stopping the water pauses the mission. With a
        // 10 s duration, 4 s of spraying gives progress 0.4, and it stays there until water flows
        // again.
        if (_hoseActive)
        {
            _currentMissionDuration = _currentMissionDuration + Time.deltaTime;
            if (_currentMissionDuration < _missionDuration)
            {
                SetProgress(_currentMissionDuration / _missionDuration);
            }
            else
            {
                OnMissionFinished();
            }
        }
    }

    public override void SetUpCharacterSkins(List<CharacterSkinData> data)
    {
        characters.SetUpCharacters(data);
    }

    public override void StartDrive()
    {
        truck.SetSpeed(TruckController.Speed.Slow);
    }

    public override void OnArrivedAtMissionLocation()
    {
        hose.onWaterStarted += OnWaterStarted;
        hose.onWaterStopped += OnWaterStopped;
        // Touch driving is turned off and the truck is stopped while the crew works.
        truck.acceptingTouchInput = false;
        truck.SetSpeed(TruckController.Speed.Zero);
        
        Singleton.Get<AudioService>().PlayLoop(AudioId.FireBurning);
    }

    public override void StartMission(float missionDuration)
    {
        characters.StartMission();
        
        _missionDuration = missionDuration;
        _currentMissionDuration = 0;
    }

    /// <summary>
    /// Turns overall progress into progress on one fire. The change since the last call is
    /// multiplied by the number of active fires and added to the nearest unfinished fire. With 4
    /// fires, going from 0.20 to 0.25 adds 0.2 to that fire, so together the fires need the full
    /// duration. At least one fire must be active; if every fire is done, the first one keeps
    /// receiving progress.
    /// </summary>
    public void SetProgress(float progress)
    {
        var relativeProgress = progress - _lastProgress;

        var closestFireDistance = float.MaxValue;
        var closestFireIndex = 0;
        for (var i = 0; i < _activeFires.Count; i++)
        {
            var fire = _activeFires[i];
            var hoseTouchDistance = hose.TouchDistanceTo(fire.transform.position.x, fire.transform.position.y);
            if (fire.progress < 1 && hoseTouchDistance < closestFireDistance)
            {
                    closestFireDistance = hoseTouchDistance;
                    closestFireIndex = i;
            }
        }

        var activeFire = _activeFires[closestFireIndex];
        var newFireProgress = activeFire.progress + relativeProgress * _activeFires.Count;
        activeFire.SetProgress(newFireProgress);
        // A fire goes out as soon as its own progress reaches 1, even before the overall timer
        // ends.
        if (newFireProgress >= 1)
        {
            activeFire.Extinguish();
        }
        _lastProgress = progress;
    }

    private void OnWaterStarted()
    {
        _hoseActive = true;
    }

    private void OnWaterStopped()
    {
        _hoseActive = false;
    }

    public void OnMissionFinished()
    {
        // Clearing the flag first stops Update from calling this method again in later frames.
        _hoseActive = false;
        hose.onWaterStarted -= OnWaterStarted;
        hose.onWaterStopped -= OnWaterStopped;
        
        Singleton.Get<AudioService>().StopLoop(AudioId.FireBurning);

        // Every fire in the array is put out, including those whose progress never reached 1.
        foreach (var locationFireView in fires)
        {
            locationFireView.Extinguish();
        }

        characters.OnMissionFinished();

        onMissionFinished.Invoke();
    }
}
