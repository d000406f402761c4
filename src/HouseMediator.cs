/*
 * Drives the house scene from the phone ringing to the mission. On register it resets the house
 * model and unlocks the extra rooms. It then dresses the boss and starts a timer that rings the
 * phone. A touch while the phone rings answers it. Once answered, a mission is picked among the
 * unlocked rooms and the boss heads for its vehicle. Every state change goes through SetState and
 * HOUSE_STATE_UPDATED. When that event reports ReadyForMissionLaunch, the boss follows the vehicle
 * and the scene switch is handed to the UI transition.
 */
using System.Collections;
using System.Collections.Generic;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;

/// <summary>
/// Runs the house alert: the phone rings, the boss answers, a mission is picked, and once every
/// busy character has boarded the boss follows and the mission scene opens.
/// </summary>
public class HouseMediator : EventMediator {

    [Inject]
    public HouseView view { get; set; }
    [Inject]
    public House house { get; set; }
    [Inject]
    public Mission mission { get; set; }
    [Inject]
    public Configuration configuration { get; set; }
    [Inject]
    public Localization localization { get; set; }
    [Inject]
    public UIState uiState { get; set; }

    /// <summary>
    /// This is true only between the ring and the first touch after it.
    /// </summary>
    private bool _phoneRinging;

    public override void OnRegister() {
        base.OnRegister();

        // These values are reset each time the view registers, so a new visit starts Idle with no
        // busy characters.
        uiState.currentScene = "05_House";
        house.state = House.State.Idle;
        house.amountCharactersBusy = 0;
        // Every id in extraUnlockedRooms must be a key of configuration.hiddenObject.rooms.
        foreach (string roomId in house.extraUnlockedRooms) {
            configuration.hiddenObject.rooms[roomId].unlocked = true;
        }

        view.boss.SetSkin(new CharacterSkinData() {
            uniform = localization.uniformId,
            region = localization.regionId,
        });
        view.onBossTouched += OnBossTouched;
        dispatcher.AddListener(EventId.HOUSE_STATE_UPDATED, OnHouseStateUpdated);
        StartCoroutine(RingPhone());
    }

    private void OnDestroy() {
        view.onBossTouched -= OnBossTouched;
        dispatcher.RemoveListener(EventId.HOUSE_STATE_UPDATED, OnHouseStateUpdated);
    }

    private IEnumerator RingPhone() {
        yield return new WaitForSeconds(view.phoneRingDelay);
        Debug.Log("[HouseMediator::RingPhone] The phone rings");
        _phoneRinging = true;
        view.boss.RingPhone();
    }

    private void OnBossTouched() {
        // Touches before the ring, and every touch after the first answer, are ignored. Clearing
        // the flag first keeps a second tap from answering again.
        if (!_phoneRinging) {
            return;
        }
        _phoneRinging = false;
        SetState(House.State.AlertAnsweringPhone);
        view.boss.AnswerPhone(OnPhoneAnswered);
    }

    /// <summary>
    /// Only missions whose vehicle's room is unlocked can be picked.
    /// </summary>
    private void OnPhoneAnswered() {
        List<MissionSceneData> scenes = configuration.mission.scenes.FindAll(scene =>
            configuration.hiddenObject.rooms[scene.vehicle.GetRoomId()].unlocked);
        // Random.Range with int arguments excludes the upper bound, so the index runs from 0 to
        // Count - 1.
        mission.selectedScene = scenes[Random.Range(0, scenes.Count)];
        Debug.LogFormat("[HouseMediator::OnPhoneAnswered] Alert for mission={0}", mission.selectedScene.id);
        SetState(House.State.Alert);
        // The callback is empty because the launch is driven by HOUSE_STATE_UPDATED, not by the
        // boss arriving.
        view.boss.MoveToVehicle(mission.selectedScene.vehicle, () => {
        });
    }

    private void OnHouseStateUpdated(IEvent payload) {
        // Every other state, including those this mediator sets itself, is ignored here.
        if (house.state != House.State.ReadyForMissionLaunch) {
            return;
        }
        Debug.LogFormat("[HouseMediator::OnHouseStateUpdated] Everybody is aboard, the boss follows the {0}", mission.selectedScene.vehicle);
        // For the boat, FollowBoat calls LaunchMission itself once done. For the truck and the
        // helicopter, the boss follows the truck and the launch waits followDuration.
        if (mission.selectedScene.vehicle == MissionVehicleId.Boat) {
            view.boss.FollowBoat(view.boatJumpOffPosition, view.boatJumpToPosition, view.boatContainer, LaunchMission);
        } else {
            view.boss.FollowTruck();
            StartCoroutine(LaunchMissionLater());
        }
    }

    private IEnumerator LaunchMissionLater() {
        yield return new WaitForSeconds(view.followDuration);
        LaunchMission();
    }

    private void LaunchMission() {
        // The scene switch is stored as continueAction and run through the transition that
        // UI_TRANSITION_SHOW starts.
        uiState.continueAction = () => {
            view.SwitchToScene(mission.selectedScene.id);
        };
        dispatcher.Dispatch(EventId.UI_TRANSITION_SHOW);
    }

    private void SetState(House.State state) {
        // The model is updated before the dispatch so that listeners read the new state.
        house.state = state;
        dispatcher.Dispatch(EventId.HOUSE_STATE_UPDATED);
    }
}
