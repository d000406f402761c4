/*
 * Connects the mission view to game state and configuration. On registration it picks a location,
 * preferring ones not used recently and not of the last mission's type, and starts a random travel
 * timer. When the timer ends, the view spawns that location, and reaching it starts the mission
 * with a duration chosen by type. Finishing dispatches MISSION_FINISHED, and the home or back
 * button stores an exit to run after the UI transition. OnDestroy removes every view subscription
 * and the back button action that OnRegister added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DorteTro.Shared.Extensions;
using UnityEngine;

using strange.extensions.mediation.impl;

public class MissionMediator : EventMediator {
    private const string BACK_BUTTON_ACTION_ID = "mission";
    
    [Inject]
    public MissionView view { get; set; }

    [Inject]
    public Mission mission { get; set; }

    [Inject]
    public Configuration configuration { get; set; }

    [Inject]
    public ConfigService configurationService { get; set; }

    [Inject]
    public AudioService audioService { get; set; }
    
    [Inject]
    public Localization localization { get; set; }

    [Inject]
    public UIState uiState { get; set; }
    

    private MissionLocationData _selectedLocation;

    public override void OnRegister() {
        base.OnRegister();

        view.onStart += OnStart;
        view.onTimerFinished += OnTimerFinished;
        view.onLocationReached += OnLocationReached;
        view.onMissionFinished += OnMissionFinished;
        view.onHomeButtonPressed += OnHomeButtonPressed;

        SelectLocation();
        InitializeTimer();

        uiState.AddBackButtonAction(BACK_BUTTON_ACTION_ID, OnHomeButtonPressed);
    }

    private void OnDestroy() {
        view.ClearTimer();

        view.onStart -= OnStart;
        view.onTimerFinished -= OnTimerFinished;
        view.onLocationReached -= OnLocationReached;
        view.onMissionFinished -= OnMissionFinished;
        view.onHomeButtonPressed -= OnHomeButtonPressed;
        
        uiState.RemoveBackButtonAction(BACK_BUTTON_ACTION_ID);
    }

    private void SelectLocation() {
        var locations = view.GetLocations();
        var recentIds = mission.recentLocationIds;
        // A location is available only if it is neither in the recent list nor of the last
        // mission's type.
        var availableLocations = locations.FindAll(obj => !recentIds.Contains(obj.id) && obj.type != mission.lastMissionType);
        // When every location is excluded, the recent entries for this scene's locations are
        // dropped so the cycle restarts, and all locations become eligible, the last type
        // included.
        if (availableLocations.Count == 0) {
            var ids = locations.Select(obj => obj.id);
            var recentLocationsToRemove = mission.recentLocations.FindAll(obj => ids.Contains(obj.id));
            foreach (var recentLocation in recentLocationsToRemove) {
                mission.recentLocations.Remove(recentLocation);
            }
            availableLocations = locations;
        }

        ListExtensions.Shuffle(availableLocations);

        // The list is still empty only when the scene has no locations at all; then nothing is
        // selected.
        if (availableLocations.Count == 0) {
            Debug.LogError("[MissionMediator::SelectLocation] Failed to select location. Available locations count is zero.");
        } else {
            _selectedLocation = availableLocations[0];
            // Recording the pick here keeps it out of the next selection.
            mission.recentLocations.Add(_selectedLocation);
            mission.lastMissionType = _selectedLocation.type;
            // A cat rescue also stores the cat skin taken from the location's options under the
            // key catSkin.
            if (_selectedLocation.type == MissionTypeId.RescueCat) {
                mission.lastRescuedCatSkinId = _selectedLocation.options["catSkin"];
            }
            view.SetLocation(_selectedLocation);
            Debug.LogFormat("[MissionMediator::SelectLocation] Selected location id={0}, type={1}", _selectedLocation.id, _selectedLocation.type);
        }
    }

    private void OnStart() {
        SetUpCharacters();
        view.StartDrive();
        dispatcher.Dispatch(EventId.UI_TRANSITION_HIDE);
    }

    private void SetUpCharacters() {
        var skinData = new List<CharacterSkinData>();
        foreach (var room in configurationService.GetRooms().Values) {
            // Only unlocked rooms with a character skin are included, and all of them share the
            // localized uniform.
            if (room.unlocked && !string.IsNullOrEmpty(room.characterSkin)) {
                skinData.Add(new CharacterSkinData() {
                    character = room.characterSkin,
                    uniform = localization.uniformId
                });
            }
        }
        view.SetUpCharacterSkins(skinData);
    }

    private void InitializeTimer() {
        // When this random travel time elapses, OnTimerFinished has the view spawn the selected
        // location.
        var duration = UnityEngine.Random.Range(configuration.mission.missionTravelTimeoutMin,
            configuration.mission.missionTravelTimeoutMax);
        Debug.LogFormat("[MissionMediator::InitializeTimer] Starting timer with duration={0}", duration);
        view.StartTimer(duration);
    }

    private void OnLocationReached() {
        // Runs once the spawned location's collision has been passed up through the view.
        view.StartMission(GetMissionDuration(_selectedLocation.type));
    }

    private float GetMissionDuration(MissionTypeId missionType) {
        switch (missionType) {
            case MissionTypeId.ExtinguishFire : return configuration.mission.fireFightDuration;
            case MissionTypeId.RescueCat: return configuration.mission.catRescueDuration;
            case MissionTypeId.HeliFireFighting : 
            case MissionTypeId.HeliFireFightingTree: return configuration.mission.heliFireFightDuration;
            case MissionTypeId.BoatFireFighting : return configuration.mission.boatFireFightDuration;
        }
        // Mission types not listed get a duration of 0.
        return 0;
    }

    private void OnTimerFinished() {
        Debug.Log("[MissionMediator::OnTimerFinished] Spawning mission location");   
        view.FinishSpawningWithSelectedLocation();
    }

    private void OnMissionFinished() {
        Debug.Log("[MissionMediator::OnMissionFinished] Mission finished");
        dispatcher.Dispatch(EventId.MISSION_FINISHED);
    }

    private void OnHomeButtonPressed() {
        // The back action and this handler are removed first, so a second press cannot store
        // another exit.
        uiState.RemoveBackButtonAction(BACK_BUTTON_ACTION_ID);
        view.onHomeButtonPressed -= OnHomeButtonPressed;
        
        Debug.Log("[MissionMediator::OnHomeButtonPressed] OnHomeButtonPressed");
        // The exit is stored on uiState rather than run now; it stops loops and music and then
        // leaves the scene.
        uiState.continueAction = () => {
            audioService.StopAllLoops();
            audioService.StopMusic();
            view.Exit();
        };
        dispatcher.Dispatch(EventId.UI_TRANSITION_SHOW);
    }
}
