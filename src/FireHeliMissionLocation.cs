/*
 * Runs a helicopter firefighting mission. On load it shows a random subset of the fire objects. On
 * arrival it hooks the hose's water events, blocks helicopter input, parks the helicopter and
 * starts the burning sound. StartMission resets the clock and turns on the hose after 1.5 s. From
 * then on, Update advances time only while water flows and feeds the overall progress into
 * SetProgress, which spends it on the fire nearest the hose. When the time runs out,
 * OnMissionFinished unhooks and stops the hose, puts out the fires and raises onMissionFinished.
 */
using System;
using System.Collections.Generic;
using DorteTro.Shared.Extensions;
using UnityEngine;

public class FireHeliMissionLocation : MissionLocation {
    public LocationFireView[] fires;
    public MissionHeliController heli;
    public HoseController hose;
    public int amountFiresActiveMin = 2;
    public int amountFiresActiveMax = 5;
    public CharacterMovementPosition missionPosition;

    private List<LocationFireView> _activeFires = new List<LocationFireView>();
    private bool _hoseActive;
    private float _missionDuration;
    private float _currentMissionDuration;
    private float _lastProgress;

    private void Awake() {
        _activeFires.Clear();

        var activeFireIndices = new List<int>();
        for (var i = 0; i < fires.Length; i++) {
            activeFireIndices.Add(i);
        }
        activeFireIndices.Shuffle();

        // Integer Random.Range excludes its upper bound, so with 6 fires and the defaults 2 and 5
        // the count is 2, 3 or 4.
        var amountFiresActive = UnityEngine.Random.Range(amountFiresActiveMin, Math.Min(amountFiresActiveMax, fires.Length));
        // Keeping the first entries of the shuffled index list decides which fires burn.
        activeFireIndices = activeFireIndices.GetRange(0, amountFiresActive);

        for (var i = 0; i < fires.Length; i++) {
            var fire = fires[i];
            var active = activeFireIndices.Contains(i);
            if (active) {
                _activeFires.Add(fire);
            }
            // Unchosen fires are hidden and left out of _activeFires, which is the only list
            // SetProgress works on.
            fire.gameObject.SetActive(active);
        }

        heli.missionPosition = missionPosition;
    }

    private void Update() {
        if (_hoseActive) {
            // Time counts only while water flows, so stopping the hose pauses the mission.
            _currentMissionDuration += Time.deltaTime;
            if (_currentMissionDuration < _missionDuration) {
                SetProgress(_currentMissionDuration / _missionDuration);
            }
            else {
                OnMissionFinished();
            }
        }
    }

    /// <summary>
    /// Only the first entry's uniform and region reach the helicopter; its character is not copied.
    /// </summary>
    public override void SetUpCharacterSkins(List<CharacterSkinData> skinData) {
        if (skinData.Count > 0) {
            heli.SetSkin(new CharacterSkinData() {
                uniform = skinData[0].uniform,
                region = skinData[0].region
            });
        }
    }

    public override void OnArrivedAtMissionLocation() {
        hose.onWaterStarted += OnWaterStarted;
        hose.onWaterStopped += OnWaterStopped;

        heli.acceptingInput = false;
        heli.MoveToMissionPosition();
        Singleton.Get<AudioService>().PlayLoop(AudioId.FireBurning);
    }

    public override void StartMission(float missionDuration) {
        heli.StartMission();
        _missionDuration = missionDuration;
        _currentMissionDuration = 0;
        // Invoke finds ActivateHose by its name, so renaming that method stops the hose from
        // appearing.
        Invoke("ActivateHose", 1.5f);
    }

    private void ActivateHose() {
        hose.SetActive(true);
    }

    public void SetProgress(float progress) {
        // Progress arrives as a running total from 0 to 1, and only the change since the previous
        // call is spent.
        var addedProgress = progress - _lastProgress;

        // find the closest, unfinished fire
        var minDistance = float.MaxValue;
        // If every fire is already done, the index stays 0 and the first fire receives the
        // progress.
        var activeFireIndex = 0;
        for (var i = 0; i < _activeFires.Count; i++) {
            var fire = _activeFires[i];
            var distance = hose.TouchDistanceTo(fire.transform.position.x, fire.transform.position.y);
            if (fire.progress < 1 && distance < minDistance) {
                minDistance = distance;
                activeFireIndex = i;
            }
        }

        var activeFire = _activeFires[activeFireIndex];
        // The change is scaled by the fire count so that the whole mission is enough to cover
        // every fire once. For example, with 3 fires, overall progress going from 0.30 to 0.31
        // adds 0.03 to the nearest fire.
        var targetProgress = activeFire.progress + addedProgress * _activeFires.Count;
        activeFire.SetProgress(targetProgress);

        if (targetProgress >= 1) {
            activeFire.Extinguish();
        }

        _lastProgress = progress;
    }

    private void OnWaterStarted() {
        _hoseActive = true;
    }

    private void OnWaterStopped() {
        _hoseActive = false;
    }

    public void OnMissionFinished() {
        _hoseActive = false;

        hose.onWaterStarted -= OnWaterStarted;
        hose.onWaterStopped -= OnWaterStopped;

        hose.StopWater();
        hose.SetActive(false);
        Singleton.Get<AudioService>().StopLoop(AudioId.FireBurning);

        // Goes over all fires, hidden ones too, so none is left burning whatever progress was
        // reached.
        foreach (var fire in fires) {
            fire.Extinguish();
        }
        
        heli.Celebrate();
        onMissionFinished();
    }
}
