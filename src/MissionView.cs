/*
 * Scene view for a mission run. It sizes the camera for the screen's aspect, exposes the scene's
 * locations as data and forwards skin, drive and mission calls to the one location chosen through
 * SetLocation. A timer coroutine signals when to finish spawning scenery with that location. On
 * arrival it relays onLocationReached, moves the camera to the location's node and starts the
 * location's mission 3 s later. When the mission finishes, it moves to the celebration node. Exit
 * replaces this scene with the house scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(AspectRatioWidthScaler))]
public class MissionView : strange.extensions.mediation.impl.View {
    private const float CAMERA_ZOOM_OUT_DURATION = 2f;

    public MissionLocationsController locations;
    public SceneryElementSpawner mainSpawner;
    public SceneryElementSpawner foregroundSpawner;
    public Camera mainCamera;

    public event Action onStart = () => { };
    public event Action onTimerFinished = () => { };
    public event Action onLocationReached = () => { };
    public event Action onHomeButtonPressed = () => { };
    public virtual event Action onMissionFinished = () => { };

    private MissionLocation _selectedLocation;
    private float _missionDuration;
    private AspectRatioWidthScaler _cameraWidthScaler;


    protected override void Awake() {
        base.Awake();
        _cameraWidthScaler = GetComponent<AspectRatioWidthScaler>();
        _cameraWidthScaler.UpdateCameraSizeScaleFactor();
        // MoveCamera multiplies node sizes by the same factor, so zoom levels stay consistent with
        // this initial scaling.
        mainCamera.orthographicSize *= _cameraWidthScaler.cameraSizeScaleFactor;
    }


    protected override void Start() {
        base.Start();
        onStart();
    }

    public List<MissionLocationData> GetLocations() {
        return locations.locations.Select(arg => arg.ToData()).ToList();
    }

    public void SetLocation(MissionLocationData locationData) {
        var matchingLocations = locations.locations.FindAll(obj => obj.id == locationData.id);
        // Exactly one location must carry the id; otherwise nothing is selected and the reached
        // handler is not hooked.
        if (matchingLocations.Count != 1) {
            Debug.LogErrorFormat("[MissionView::FinishSpawningWithLocation] Failed to find location with id={0}", locationData.id);
        } else {
            _selectedLocation = matchingLocations[0];
            _selectedLocation.onLocationReached += OnLocationReached;
        }
    }

    public void FinishSpawningWithSelectedLocation() {
        mainSpawner.FinishWith(_selectedLocation.scenery);
        foregroundSpawner.Finish();
    }

    public void SetUpCharacterSkins(List<CharacterSkinData> skinData) {
        _selectedLocation.SetUpCharacterSkins(skinData);
    }

    public void StartDrive() {
        _selectedLocation.StartDrive();
    }

    public void StartTimer(float duration) {
        StartCoroutine(Timer(duration));
    }

    public void ClearTimer() {
        StopCoroutine("Timer");
    }

    /// <summary>
    /// Waits the given number of seconds, then raises onTimerFinished once.
    /// </summary>
    IEnumerator Timer(float duration) {
        yield return new WaitForSeconds(duration);
        onTimerFinished();
    }

    private void OnLocationReached() {
        Debug.Log("[MissionView::OnLocationReached] Target location reached");
        _selectedLocation.onLocationReached -= OnLocationReached;
        // The mediator responds by calling StartMission, so the camera move is scheduled before
        // OnArrivedAtMissionLocation runs.
        onLocationReached();
        _selectedLocation.OnArrivedAtMissionLocation();
    }

    public void StartMission(float missionDuration) {
        _missionDuration = missionDuration;
        mainCamera.GetComponent<ObjectFollower>().x = false;
        MoveCamera(_selectedLocation.cameraNode, CAMERA_ZOOM_OUT_DURATION);
        // Invoke uses the method name. The extra second lets the 2 s camera move finish before the
        // mission starts, 3 s in all.
        Invoke("OnCameraZoomedOut", CAMERA_ZOOM_OUT_DURATION + 1);
    }

    private void MoveCamera(CameraNode node, float duration) {
        mainCamera.DOOrthoSize(node.cameraSize * _cameraWidthScaler.cameraSizeScaleFactor, duration).SetEase(Ease.Linear);
        mainCamera.transform.DOMoveX(node.x, duration).SetEase(Ease.Linear);
        mainCamera.transform.DOMoveY(node.y, duration).SetEase(Ease.Linear);
    }

    private void OnCameraZoomedOut() {
        // Subscribing just before StartMission also catches a base location that finishes inside
        // that call.
        _selectedLocation.onMissionFinished += OnMissionFinished;
        _selectedLocation.StartMission(_missionDuration);
    }

    private void OnMissionFinished() {
        _selectedLocation.onMissionFinished -= OnMissionFinished;
        MoveCamera(_selectedLocation.celebrationCameraNode, CAMERA_ZOOM_OUT_DURATION);
        onMissionFinished();
    }

    public void OnHome() {
        onHomeButtonPressed();
    }

    public void Exit() {
        SceneManager.LoadSceneAsync("05_House", LoadSceneMode.Additive);
        var operation = SceneManager.UnloadSceneAsync(gameObject.scene.name);
        // Unused assets are released only after this scene has unloaded, when nothing in it still
        // refers to them.
        operation.completed += obj => Resources.UnloadUnusedAssets();
    }
}
