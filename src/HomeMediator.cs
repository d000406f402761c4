/*
 * Mediates the home screen. On registration it subscribes to the view's buttons, starts the fire
 * loop and house music, hides the scene transition, shows tutorial-locked items only once the
 * tutorial progress marker exists, dresses characters in the localized uniform and maps the back
 * button to quitting. Start picks the tutorial or house scene, records extra unlocked rooms for
 * the house, and defers the scene switch to uiState.continueAction while showing the transition.
 * _acceptingInput blocks a second start or settings press after the first; rewards and IAP do not
 * check it.
 */
using System.Collections.Generic;

public class HomeMediator : strange.extensions.mediation.impl.EventMediator {
    private const string BACK_BUTTON_ACTION_ID = "home";

    [Inject]
    public HomeView view { get; set; }
    [Inject]
    public UserState userState { get; set; }
    [Inject]
    public AudioService audioService { get; set; }
    [Inject]
    public UIState uiState { get; set; }
    [Inject]
    public Localization localization { get; set; }
    [Inject]
    public House house { get; set; }

    private bool _acceptingInput;

    public override void OnRegister() {
        base.OnRegister();

        uiState.currentScene = "04_Home";
        view.onOpenRewards += OnOpenRewards;
        view.onOpenIAP += OnOpenIAP;
        view.onStart += OnStart;
        view.onSettings += OnSettings;
        view.onParentArea += OnParentArea;

        audioService.PlayLoop(AudioId.FireBurningStart);
        dispatcher.Dispatch(EventId.UI_TRANSITION_HIDE);

        _acceptingInput = true;
        view.SetTutorialLockedItems(!userState.HasProgressMarker("tuth0f"));
        view.SetUniforms(localization.uniformId);
        audioService.PlayMusic(AudioId.MusicHouse01);

        uiState.AddBackButtonAction(BACK_BUTTON_ACTION_ID, view.LeaveApplication);
    }

    private void OnDestroy() {
        view.onOpenRewards -= OnOpenRewards;
        view.onOpenIAP -= OnOpenIAP;
        view.onStart -= OnStart;
        view.onSettings -= OnSettings;

        audioService.StopLoop(AudioId.FireBurningStart);
        uiState.RemoveBackButtonAction(BACK_BUTTON_ACTION_ID);
    }

    private void OnOpenRewards() {
        audioService.PlayEffect(AudioId.UIButtonClickedStandard);
        dispatcher.Dispatch(EventId.OPEN_COLLECTION_POPUP);
    }

    private void OnOpenIAP() {
        audioService.PlayEffect(AudioId.UIButtonClickedStandard);
        dispatcher.Dispatch(EventId.OPEN_IAP_POPUP);
    }

    private void OnSettings() {
        if (!_acceptingInput) {
            return;
        }
        audioService.PlayEffect(AudioId.UIButtonClickedStandard);
        // Cleared before switching so a second press during the scene load is ignored.
        _acceptingInput = false;
        view.SwitchToScene("08_Settings");
    }

    private void OnParentArea() {
        if (!_acceptingInput) {
            return;
        }
        dispatcher.Dispatch(UIEventId.UI_SCREENS_SHOW, new List<UIScreenId> { UIScreenId.ParentArea });
    }

    private void OnStart() {
        if (!_acceptingInput) {
            return;
        }

        audioService.PlayEffect(AudioId.UIButtonClickedStandard);
        _acceptingInput = false;

        bool startTutorial = !userState.HasProgressMarker("tuth0f");

        string targetScene = startTutorial ? "Tutorial_House" : "05_House";

        if (!startTutorial) {
            SetUpAdditionalUnlockedRooms();
        }

        // The scene switch is stored rather than run here, so it happens only when
        // uiState.continueAction is invoked.
        uiState.continueAction = () => {
            view.SwitchToScene(targetScene);
        };
        dispatcher.Dispatch(EventId.UI_TRANSITION_SHOW);
    }

    private void SetUpAdditionalUnlockedRooms() {
        // Cleared first so rooms from an earlier start do not carry over.
        house.extraUnlockedRooms.Clear();

        if (userState.enableVideoAds || userState.enableSelectVehicle) {
            List<MissionVehicleId> unlockedVehicles = userState.GetUnlockedVehicles();
            // Video ads take precedence and unlock all three vehicle rooms. Otherwise, with
            // vehicle selection on, only the user's unlocked vehicles count. For example, ads off,
            // selection on and unlocked [Boat] adds just the boat's room; with both off, none are
            // added.
            List<MissionVehicleId> vehiclesToUnlock =
                userState.enableVideoAds ?
                    new List<MissionVehicleId> { MissionVehicleId.Boat, MissionVehicleId.Truck, MissionVehicleId.Helicopter } :
                    unlockedVehicles;

            foreach (MissionVehicleId missionVehicleId in vehiclesToUnlock) {
                house.extraUnlockedRooms.Add(missionVehicleId.GetRoomId());
            }
        }
    }
}
