/*
 * Base for a mission location. It reports the first collision through onLocationReached and lets
 * derived locations override skin setup, arrival, driving and mission start. Both callbacks start
 * as empty delegates, so invoking them with no listener does nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MissionLocation : MonoBehaviour {
    public string id;

    public MissionTypeId type;

    public SceneryElement scenery;
    public CameraNode cameraNode;
    public CameraNode celebrationCameraNode;

    public Action onLocationReached = () => { };
    public Action onMissionFinished = () => { };

    protected State _state;

    protected enum State {
        None = 0,
        LocationReached = 1
    }

    public virtual bool missionActive {
        get { return false; }
    }

    public virtual void SetUpCharacterSkins(List<CharacterSkinData> characterSkinIds) {
    }

    public virtual void OnArrivedAtMissionLocation() {
    }

    public virtual void StartDrive() {
    }

    /// <summary>
    /// Without an override, the mission finishes at once, before any duration passes.
    /// </summary>
    public virtual void StartMission(float missionDuration) {
        // needs to be overridden in derived classes
        onMissionFinished();
    }

    public void OnCollision() {
        // The state guard makes only the first collision count.
        if (_state == State.None) {
            Debug.LogFormat("[MissionLocation::OnCollision] Reached location id={0}", id);
            onLocationReached.Invoke();
            _state = State.LocationReached;
        }
    }

    public virtual MissionLocationData ToData() {
        return new MissionLocationData {
            id = id,
            type = type
        };
    }
}
