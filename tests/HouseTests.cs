/*
 * Boots into the house scene and drives it with taps, swipes, button presses and engine time. It
 * checks the camera position and zoom, the staff and cat skins, and the alert sequence that boards
 * the crew and loads a mission scene. The helpers read live scene state: the camera transform, a
 * Spine skeleton's skin attachment names or current track-0 animation, and how many seat children
 * of a vehicle are active. Some tests set model values on the home screen before pressing Start,
 * so the house shows them once it loads.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The camera, the staff and cats, and the alert in 05_House.
/// </summary>
public class HouseTests : GameTest {

    private static Vector3 CameraPosition() {
        return Camera.main.transform.position;
    }

    /// <summary>
    /// Lists the attachment names in the skeleton's current skin; this is how the tests see
    /// uniforms, helmets and cat skins.
    /// </summary>
    private static List<string> SkinOf(string spine) {
        return Player.Find<Spine.Unity.SkeletonAnimation>(spine).skeleton.Skin.Attachments.Values.Select(a => a.Name).ToList();
    }

    /// <summary>
    /// Counts active children directly under the vehicle object; each boarded crew member shows as
    /// one active seat.
    /// </summary>
    private static int SeatsTaken(string vehicle) {
        int taken = 0;
        foreach (Transform seat in Player.Find(vehicle).transform) {
            taken += seat.gameObject.activeSelf ? 1 : 0;
        }
        return taken;
    }

    private static string AnimationOf(string spine) {
        // Reads the animation playing on track 0 only.
        return Player.Find<Spine.Unity.SkeletonAnimation>(spine).state.GetCurrent(0).Animation.Name;
    }

    [Fact]
    public void CameraMovesBetweenNodesAndDragsWhileZoomedOut() {
        BootToHouse();
        Assert.Equal(new Vector3(0f, 2f, 0f), CameraPosition());
        Assert.Equal(10f, Camera.main.orthographicSize);

        // Tapping a room node moves the camera there and zooms in to size 4 within 1.5 seconds;
        // the kitchen node sits at (-10, 4, 0).
        Player.Tap("Touch_kitchen");
        Engine.Run(1.5f);
        Assert.Equal(new Vector3(-10f, 4f, 0f), CameraPosition());
        Assert.Equal(4f, Camera.main.orthographicSize);
        Assert.Contains("OnZoomIn", log.ToString());

        // A 300-pixel swipe to the left moves the camera right, from x = -10 to the node at x = 0.
        Player.Swipe(CameraPosition() + new Vector3(0f, -2f, 0f), new Vector2(-300f, 0f));
        Engine.Run(1.5f);
        Assert.Equal(new Vector3(0f, 4f, 0f), CameraPosition());

        // The drag checks below run after zooming back out to size 10.
        Player.Press("Overview");
        Engine.Run(1.5f);
        Assert.Contains("OnZoomOut", log.ToString());
        Assert.Equal(10f, Camera.main.orthographicSize);

        // A finger drawn up pulls the camera down, and it glides on to its lower limit.
        Vector2 finger = Scenes.ScreenPoint(new Vector3(5f, -2f, 0f));
        Input.BeginTouch(0, finger);
        Engine.Tick();
        // The finger moves 81 pixels over three ticks. The camera is read while between its start
        // of 2 and its limit of -2, then given a second to finish gliding.
        for (int i = 1; i <= 3; i++) {
            Input.MoveTouch(0, finger + new Vector2(0f, 27f * i));
            Engine.Tick();
        }
        float dragged = CameraPosition().y;
        Assert.True(dragged < 2f && dragged > -2f);
        Player.Release();
        Engine.Run(1f);
        Assert.Equal(-2f, CameraPosition().y);

        // An open popup locks the moves; closing it unlocks them.
        Get<UIState>().AddActivePopup();
        // While a popup counts as active the tap is ignored and the size stays 10; after
        // RemoveActivePopup the same tap reaches the gym node at (0, 4, 0).
        Player.Tap("Touch_gym");
        Engine.Run(1.5f);
        Assert.Equal(10f, Camera.main.orthographicSize);
        Get<UIState>().RemoveActivePopup();
        Player.Tap("Touch_gym");
        Engine.Run(1.5f);
        Assert.Equal(new Vector3(0f, 4f, 0f), CameraPosition());
    }

    [Fact]
    public void StaffWearRoomSkinUniformAndHelmetAndTheRescuedCatShows() {
        SaveUser(user => user.AddProgressMarker("tuth0f"));
        Application.systemLanguage = SystemLanguage.German;
        BootToHome();
        Mission mission = Get<Mission>();
        // The mission model is set on the home screen before Start, so the house loads with a
        // rescued cat of skin cat2 and a gym at upgrade level 1.
        mission.lastMissionType = MissionTypeId.RescueCat;
        mission.lastRescuedCatSkinId = "cat2";
        Get<UserState>().collections.Add(new UserState.Collection { id = "gym", upgradeLevel = 1 });
        Player.Press("Start");
        Engine.Run(1f);

        // Sorted by name, the gym staff's skin holds the bronze helmet for level 1 next to uniform
        // and figure parts. The kitchen staff, with no collection added, wears helmet-u2.
        Assert.Equal(new[] { "breast-female-u2", "figure4", "figure4", "helmet-bronze", "uniform2" }, SkinOf("Spine_gym").OrderBy(n => n));
        Assert.Contains("helmet-u2", SkinOf("Spine_kitchen"));
        Assert.Equal("idle", AnimationOf("Spine_kitchen"));

        // The new level is applied by dispatching HOUSE_UPDATE_STAFF_SKIN through the first
        // context's dispatcher, after which level 3 shows the gold helmet.
        Get<UserState>().collections[0].upgradeLevel = 3;
        strange.extensions.context.impl.MVCSContext.firstContext.dispatcher.Dispatch(EventId.HOUSE_UPDATE_STAFF_SKIN);
        Assert.Contains("helmet-gold", SkinOf("Spine_gym"));

        // Of the two cat slots exactly one is active, and it wears the cat2 skin set before Start.
        List<GameObject> cats = new[] { "Cat0", "Cat1" }.Select(Player.Find).Where(cat => cat.activeSelf).ToList();
        Assert.Single(cats);
        Assert.Contains("cat2", cats[0].GetComponent<Spine.Unity.SkeletonAnimation>().skeleton.Skin.Attachments.Values.Select(a => a.Name));
    }

    [Fact]
    public void ThePhoneStartsTheAlertAndTheBoardedCrewLeavesForTheMission() {
        BootToHouse();
        House house = Get<House>();
        Engine.Run(4f);
        Player.Tap("Staff_kitchen");
        Assert.False(Player.Find("Staff_kitchen").activeSelf);

        // The boss tap answers the phone, and the alert follows within ten seconds. By then three
        // crew count as busy, only the kitchen's alert light is on, and the kitchen staff play
        // panic.
        Player.Tap("BossTouch");
        Assert.Equal(House.State.AlertAnsweringPhone, house.state);
        Assert.True(Player.WaitFor(() => house.state == House.State.Alert, 10f));
        Assert.Equal("Mission_Truck_City", Get<Mission>().selectedScene.id);
        Assert.Equal(3, house.amountCharactersBusy);
        Assert.True(Player.Find("AlertLight_kitchen").activeSelf);
        Assert.False(Player.Find("AlertLight_boat").activeSelf);
        Assert.Equal("panic", AnimationOf("Spine_kitchen"));

        // After two taps each on the kitchen and gym staff the busy count is still 3. It only
        // drops to 0 once the truck's own staff has also been tapped and all three have boarded.
        foreach (string room in new[] { "kitchen", "gym" }) {
            Player.Tap("Staff_" + room);
            Player.Tap("Staff_" + room);
        }
        Assert.Equal(3, house.amountCharactersBusy);
        Player.Tap("Staff_truck");
        Assert.True(Player.WaitFor(() => house.state == House.State.ReadyForMissionLaunch, 20f));
        Assert.Equal(0, house.amountCharactersBusy);
        Assert.Equal(3, SeatsTaken("HouseTruck"));
        Assert.Contains("[AudioService::PlayEffect] Playing TruckDoorClose", log.ToString());
        // The launch then loads the mission scene and unloads the house within ten more seconds.
        Assert.True(Player.WaitFor(() => Player.IsLoaded("Mission_Truck_City") && !Player.IsLoaded("05_House"), 10f));
    }

    [Theory]
    [InlineData(MissionVehicleId.Boat, "HouseBoat", "boat")]
    [InlineData(MissionVehicleId.Helicopter, "HouseHelicopter", "helicopter")]
    public void CrewBoardsTheSelectedVehicle(MissionVehicleId vehicle, string vehicleObject, string room) {
        // Each case unlocks the vehicle's room, locks the truck room and offers a single mission
        // scene using that vehicle, so the alert can only pick it.
        SaveUser(user => user.AddProgressMarker("tuth0f"));
        BootToHome();
        Configuration configuration = Get<Configuration>();
        configuration.hiddenObject.rooms[room].unlocked = true;
        configuration.hiddenObject.rooms["truck"].unlocked = false;
        configuration.mission.scenes = new List<MissionSceneData> { new MissionSceneData { id = "Mission_Other", vehicle = vehicle } };
        Player.Press("Start");
        Engine.Run(5f);
        Player.Tap("BossTouch");
        Assert.True(Player.WaitFor(() => Get<House>().state == House.State.Alert, 10f));
        Engine.Run(1f);
        // One tap each on the kitchen, gym and vehicle-room staff fills three seats of the chosen
        // vehicle, and the truck's alert light stays off.
        foreach (string staff in new[] { "kitchen", "gym", room }) {
            Player.Tap("Staff_" + staff);
        }
        Assert.True(Player.WaitFor(() => Get<House>().state == House.State.ReadyForMissionLaunch, 20f));
        Assert.Equal(3, SeatsTaken(vehicleObject));
        Assert.False(Player.Find("AlertLight_truck").activeSelf);
    }

    [Fact]
    public void AlertCharacterFinishesAtOnceWithoutExactlyOneRouteAndIgnoresTapsOutsidePanic() {
        // The object is inactive while the controller's fields are filled in, so they are set
        // before Unity wakes the components on SetActive(true).
        GameObject go = Scenes.Inactive("Character");
        AlertCharacterController controller = go.AddComponent<AlertCharacterController>();
        controller.touchTrigger = Scenes.Obj("Trigger", go);
        AlertVehicleCharacterController route = go.AddComponent<AlertVehicleCharacterController>();
        // Boat has two routes and Truck none, and MoveToVehicle finishes at once for both, so only
        // exactly one matching entry counts as a route.
        controller.vehicleController = new List<AlertCharacterController.VehicleCharacterControllerData> {
            new AlertCharacterController.VehicleCharacterControllerData { vehicle = MissionVehicleId.Boat, controller = route },
            new AlertCharacterController.VehicleCharacterControllerData { vehicle = MissionVehicleId.Boat, controller = route },
        };
        go.SetActive(true);
        int touched = 0;
        controller.onTouched += () => touched++;
        // Outside the panic state a touch does not raise onTouched, either before or after the
        // moves.
        controller.OnTouched();
        Assert.Equal(0, touched);

        int finished = 0;
        controller.MoveToVehicle(MissionVehicleId.Truck, () => finished++);
        controller.MoveToVehicle(MissionVehicleId.Boat, () => finished++);
        Assert.Equal(2, finished);
        controller.OnTouched();
        Assert.Equal(0, touched);
    }

    [Fact]
    public void CameraLocksCountAndMovesNeedExactlyOneConnection() {
        BootToHouse();
        CameraControllerHouseView view = Player.Find<CameraControllerHouseView>("CameraController");
        // Locks are counted, so two locks and one unlock still leave input locked. The count does
        // not go below zero: after three unlocks, a single lock still locks.
        view.LockInput();
        view.LockInput();
        view.UnlockInput();
        Assert.True(view.inputLocked);
        view.UnlockInput();
        view.UnlockInput();
        view.LockInput();
        Assert.True(view.inputLocked);
        view.UnlockInput();

        // The start node has no connections, and a direction given twice matches nothing either.
        view.MoveToDirection(CameraNode.Connection.Direction.Left, 0f);
        Engine.Run(0.5f);
        Assert.Equal(new Vector3(0f, 2f, 0f), CameraPosition());
        Player.Tap("Touch_boat");
        Engine.Run(1.5f);
        CameraNode boat = Player.Find<CameraNode>("Node_boat");
        boat.connections.Add(new CameraNode.Connection { direction = CameraNode.Connection.Direction.Right, node = boat });
        boat.connections.Add(new CameraNode.Connection { direction = CameraNode.Connection.Direction.Right, node = boat });
        // The boat node puts the camera at (-10, 0, 0), and the doubled Right connection leaves it
        // there.
        view.MoveToDirection(CameraNode.Connection.Direction.Right, 0f);
        Engine.Run(0.5f);
        Assert.Equal(new Vector3(-10f, 0f, 0f), CameraPosition());

        // Swipes: the dominant axis wins, inverted; an exact diagonal moves nowhere.
        Player.Swipe(CameraPosition() + new Vector3(0f, -2f, 0f), new Vector2(200f, 200f));
        Engine.Run(1.5f);
        Assert.Equal(new Vector3(-10f, 0f, 0f), CameraPosition());
        Player.Swipe(CameraPosition() + new Vector3(0f, -2f, 0f), new Vector2(30f, -200f));
        Engine.Run(1.5f);
        Assert.Equal(new Vector3(-10f, 4f, 0f), CameraPosition());
    }
}
