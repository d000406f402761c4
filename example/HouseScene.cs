// Scene content of 05_House, built as its scene file would: the camera with its nodes, the rooms
// with their staff and alert routes, the boss, the cats, the vehicles and the hidden objects.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes {

    /// <summary>
    /// GROUND is the y used for the vehicles, the pole ends, the cats and the boss's outside spot.
    /// ROOF is the y of the helicopter, its seat positions and the climb ends.
    /// </summary>
    private const float GROUND = -4f;
    private const float ROOF = 8f;

    /// <summary>
    /// This class bundles the three vehicle controllers so that every room's routes and the boss's
    /// routes point at the same instances. boatObject is the boat's GameObject, which HouseView
    /// uses as boatContainer.
    /// </summary>
    private class HouseVehicles {
        public HouseTruckController truck;
        public HouseBoatController boat;
        public HouseHelicopterController helicopter;
        public GameObject boatObject;
    }

    private static void BuildHouse() {
        Framework();

        // The house view first, so the rooms it unlocks are unlocked before the rooms register.
        GameObject houseObject = Inactive("House");
        HouseView house = houseObject.With<HouseView>();

        // The truck sits at x -20 and the boat at x 20, both on GROUND. The helicopter sits at x 4
        // on ROOF. The seat positions in Routes use these same coordinates.
        HouseVehicles vehicles = new HouseVehicles {
            truck = Vehicle<HouseTruckController>("HouseTruck", -20f, GROUND),
            boat = Vehicle<HouseBoatController>("HouseBoat", 20f, GROUND),
            helicopter = Vehicle<HouseHelicopterController>("HouseHelicopter", 4f, ROOF),
        };
        vehicles.boatObject = vehicles.boat.gameObject;

        // This must run before Room, because Room reads roomNodes[id]. An id that is missing from
        // the dictionary throws KeyNotFoundException.
        CameraControllerHouseView cameraController = HouseCamera(out Dictionary<string, CameraNode> roomNodes);

        // Each room's coordinates repeat its camera node from HouseCamera. The top row at y 4
        // holds the kitchen, the gym and the truck room. The lower row at y 0 holds the boat room
        // under the kitchen and the helicopter room under the truck room.
        Room("kitchen", -10f, 4f, vehicles, cameraController, roomNodes);
        Room("gym", 0f, 4f, vehicles, cameraController, roomNodes);
        Room("truck", 10f, 4f, vehicles, cameraController, roomNodes);
        Room("boat", -10f, 0f, vehicles, cameraController, roomNodes);
        Room("helicopter", 10f, 0f, vehicles, cameraController, roomNodes);

        // The pan, the cup and the apple lie around the kitchen at x -10. The dumbbell, the ball
        // and the towel lie around the gym at x 0.
        HiddenObject("pan", -12f, 3f);
        HiddenObject("cup", -8f, 5f);
        HiddenObject("apple", -9f, 3f);
        HiddenObject("dumbbell", -2f, 3f);
        HiddenObject("ball", 2f, 5f);
        HiddenObject("towel", 1f, 3f);

        // The boss is built after the rooms and receives the house view so that his touch also
        // reaches house.OnBossTouched. His jump target at (20, GROUND) is the boat's own spot.
        house.boss = Boss(houseObject, vehicles, house);
        house.boatJumpOffPosition = Position("BossBoatJumpOff", houseObject, 14f, 0f);
        house.boatJumpToPosition = Position("BossBoatJumpTo", houseObject, 20f, GROUND);
        house.boatContainer = vehicles.boatObject;
        // House is activated only after boss, jump positions and boatContainer are assigned.
        houseObject.SetActive(true);

        GameObject cats = Inactive("Cats");
        List<CatController> catControllers = new List<CatController>();
        for (int i = 0; i < 2; i++) {
            // Cat0 stands at x -4 and Cat1 at x 4. Each cat's left and right bounds lie 2 units on
            // either side of it, as siblings under Cats rather than as children of the cat.
            GameObject cat = Obj("Cat" + i, cats, -4f + 8f * i, GROUND);
            catControllers.Add(cat.With<CatController>(controller => {
                controller.skeletonAnimation = cat.With<Spine.Unity.SkeletonAnimation>(s => s.skeletonDataAsset = Skeleton("cat"));
                controller.boundLeft = Position("CatLeft" + i, cats, -6f + 8f * i, GROUND);
                controller.boundRight = Position("CatRight" + i, cats, -2f + 8f * i, GROUND);
            }));
        }
        // HouseCatsView receives the array after both cats exist, and only then is Cats activated.
        cats.With<HouseCatsView>(view => view.cats = catControllers.ToArray());
        cats.SetActive(true);

        Album();
    }

    /// <summary>
    /// The vehicle is built at (x, y) with six children, Seat0 to Seat5, which become
    /// seatedCharacters. It stays inactive until the controller holds the seats.
    /// </summary>
    private static T Vehicle<T>(string name, float x, float y) where T : HouseVehicleController {
        GameObject vehicle = Inactive(name, null, x, y);
        GameObject[] seats = new GameObject[6];
        for (int i = 0; i < seats.Length; i++) {
            seats[i] = Obj("Seat" + i, vehicle);
        }
        T controller = vehicle.With<T>(v => v.seatedCharacters = seats);
        vehicle.SetActive(true);
        return controller;
    }

    private static CharacterMovementPosition Position(string name, GameObject parent, float x, float y) {
        return Obj(name, parent, x, y).With<CharacterMovementPosition>();
    }

    /// <summary>
    /// connections starts as an empty list so that Connect can append to it.
    /// </summary>
    private static CameraNode Node(string name, GameObject parent, float x, float y, float size) {
        CameraNode node = Obj(name, parent, x, y).With<CameraNode>();
        node.cameraSize = size;
        node.connections = new List<CameraNode.Connection>();
        return node;
    }

    /// <summary>
    /// Each call adds a link in one direction only. HouseCamera therefore adds every link twice,
    /// once from each end.
    /// </summary>
    private static void Connect(CameraNode from, CameraNode.Connection.Direction direction, CameraNode to) {
        from.connections.Add(new CameraNode.Connection { direction = direction, node = to });
    }

    /// <summary>
    /// The camera rig: start, overview and alert nodes, one node per room joined by direction, the
    /// drag area and the swipe controller.
    /// </summary>
    private static CameraControllerHouseView HouseCamera(out Dictionary<string, CameraNode> roomNodes) {
        // The dictionary keys match the ids passed to Room. Each room node has size 4 at its
        // room's coordinates.
        GameObject nodes = Obj("CameraNodes");
        roomNodes = new Dictionary<string, CameraNode> {
            { "kitchen", Node("Node_kitchen", nodes, -10f, 4f, 4f) },
            { "gym", Node("Node_gym", nodes, 0f, 4f, 4f) },
            { "truck", Node("Node_truck", nodes, 10f, 4f, 4f) },
            { "boat", Node("Node_boat", nodes, -10f, 0f, 4f) },
            { "helicopter", Node("Node_helicopter", nodes, 10f, 0f, 4f) },
        };
        CameraNode.Connection.Direction left = CameraNode.Connection.Direction.Left;
        CameraNode.Connection.Direction right = CameraNode.Connection.Direction.Right;
        // The top row is joined left and right: kitchen ↔ gym ↔ truck. Down and Up join kitchen ↔
        // boat and truck ↔ helicopter. The gym has no Down link, and the boat and helicopter rooms
        // have no Left or Right link.
        Connect(roomNodes["kitchen"], right, roomNodes["gym"]);
        Connect(roomNodes["gym"], left, roomNodes["kitchen"]);
        Connect(roomNodes["gym"], right, roomNodes["truck"]);
        Connect(roomNodes["truck"], left, roomNodes["gym"]);
        Connect(roomNodes["kitchen"], CameraNode.Connection.Direction.Down, roomNodes["boat"]);
        Connect(roomNodes["boat"], CameraNode.Connection.Direction.Up, roomNodes["kitchen"]);
        Connect(roomNodes["truck"], CameraNode.Connection.Direction.Down, roomNodes["helicopter"]);
        Connect(roomNodes["helicopter"], CameraNode.Connection.Direction.Up, roomNodes["truck"]);

        GameObject rig = Inactive("CameraController");
        rig.With<AspectRatioWidthScaler>();
        CameraControllerHouseView view = rig.With<CameraControllerHouseView>();
        // The main camera is created with 10f, the same size the start and overview nodes use.
        view.mainCamera = MainCamera(null, 10f);
        // The start and overview nodes both sit at (0, 2) with size 10. The alert node sits at (0,
        // 0) with size 4, like a room node.
        view.startingNode = Node("Node_start", nodes, 0f, 2f, 10f);
        view.overviewNode = Node("Node_overview", nodes, 0f, 2f, 10f);
        view.alertNode = Node("Node_alert", nodes, 0f, 0f, 4f);
        // cameraNodes holds only the five room nodes. The start, overview and alert nodes are
        // reached through their own fields.
        view.cameraNodes = new List<CameraNode>(roomNodes.Values);
        // The view's vertical camera range runs from -2 to 6.
        view.cameraYMin = -2f;
        view.cameraYMax = 6f;

        GameObject dragArea = Inactive("DragArea", null, 0f, 2f, 1f);
        // The drag box is 80 by 40 and centred on (0, 2). The follower's catchAll is set before
        // the area is activated.
        dragArea.With<BoxCollider2D>(box => box.size = new Vector2(80f, 40f));
        view.touchFollower = dragArea.With<TouchFollower>(follower => follower.catchAll = true);
        dragArea.SetActive(true);

        // The swipe object is created active, and its controller points at the same camera view.
        Obj("Swipe").With<SwipeControllerHouse>(swipe => swipe.cameraController = view);
        // The Overview button hangs on the rig and calls MoveToOverviewNode through a lambda.
        NewButton("Overview", rig, () => view.MoveToOverviewNode());
        rig.SetActive(true);
        return view;
    }

    /// <summary>
    /// A room: its node to tap, its staff character dressed by CharacterSetupView, and the alert
    /// routes to each vehicle.
    /// </summary>
    private static void Room(string id, float x, float y, HouseVehicles vehicles, CameraControllerHouseView cameraController, Dictionary<string, CameraNode> roomNodes) {
        GameObject room = Inactive("Room_" + id);
        room.With<RoomId>(roomId => roomId.id = id);

        // The tap strip is 8 wide and 1 high, one unit below the room's centre; for the kitchen
        // that is (-10, 3). Touchable gets an empty action. The camera reaction comes from adding
        // TouchableCameraNode to the same object and subscribing its OnTouched to that object's
        // TouchTrigger.
        TouchableCameraNode touchable = Touchable("Touch_" + id, room, x, y - 1f, 8f, 1f, () => { }).gameObject.With<TouchableCameraNode>();
        touchable.cameraController = cameraController;
        touchable.cameraNode = roomNodes[id];
        touchable.GetComponent<TouchTrigger>().onTouchEvent.AddListener(touchable.OnTouched);

        // The container sits at the room's centre, and the Spine child under it carries both
        // CharacterSpineController and its SkeletonAnimation.
        GameObject container = Obj("Character_" + id, room, x, y);
        CharacterSpineController spine = Obj("Spine_" + id, container).With<CharacterSpineController>();
        spine.skeletonAnimation = spine.gameObject.With<Spine.Unity.SkeletonAnimation>(s => s.skeletonDataAsset = Skeleton("staff"));
        room.With<CharacterSetupView>(view => view.spineController = spine);

        // AlertCharacterController, IdleCharacterController, CharacterSetupView and AlertView all
        // sit on the room object and share one spine controller.
        AlertCharacterController alert = room.With<AlertCharacterController>();
        alert.characterContainer = container;
        alert.spineCharacterController = spine;
        alert.idleCharacterController = room.With<IdleCharacterController>(idle => idle.spineCharacterController = spine);
        alert.prankCharacterCollider = Obj("Prank_" + id, room, x, y).With<PrankGuyCharacterCollider>();
        // The two running positions lie 3 units on each side of the centre; for the kitchen they
        // are x -13 and x -7.
        alert.runningPositions = new[] { Obj("RunA_" + id, room, x - 3f, y), Obj("RunB_" + id, room, x + 3f, y) };
        // The staff touch area is 1.5 by 2 and sits at the container's own position.
        alert.touchTrigger = Touchable("Staff_" + id, container, 0f, 0f, 1.5f, 2f, alert.OnTouched).gameObject;
        // With pole true, this room's truck and boat routes include the pole positions.
        alert.vehicleController = Routes(id, room, container, spine, x, y, vehicles, true);

        room.With<AlertView>(view => {
            view.characterController = alert;
            // The alert light hangs 1.5 above the room's centre, and its SpriteRenderer is the
            // alertImage.
            view.alertLight = Obj("AlertLight_" + id, room, x, y + 1.5f).With<AlertLight>(light => light.alertImage = light.gameObject.With<SpriteRenderer>());
        });
        room.SetActive(true);
    }

    /// <summary>
    /// The three routes out of a room: down the pole to the truck or the boat, up the ladder to the
    /// helicopter. The boss has no pole: he runs straight to the truck or the boat.
    /// </summary>
    private static List<AlertCharacterController.VehicleCharacterControllerData> Routes(string id, GameObject parent, GameObject container, CharacterSpineController spine, float x, float y, HouseVehicles vehicles, bool pole) {
        // The x values are fixed, so every room shares the same columns and only y changes. The
        // truck pole is at -14/-15 and the seat at -20. For the kitchen (y 4) the route runs (-14,
        // 4) → (-15, 5) → (-15, GROUND) → (-20, GROUND). With pole false the three pole fields
        // stay unassigned.
        AlertTruckCharacterController truck = parent.With<AlertTruckCharacterController>(route => {
            route.characterContainer = container;
            route.spineCharacterController = spine;
            if (pole) {
                route.jumpOffPosition = Position("TruckJumpOff_" + id, parent, -14f, y);
                route.jumpToPosition = Position("TruckJumpTo_" + id, parent, -15f, y + 1f);
                route.poleEndPosition = Position("TruckPoleEnd_" + id, parent, -15f, GROUND);
            }
            route.fireTruckPosition = Position("TruckSeat_" + id, parent, -20f, GROUND);
            route.truckController = vehicles.truck;
        });
        // This mirrors the truck route on the right-hand side: pole at 14/15 and seat at x 20, the
        // boat's spot.
        AlertBoatCharacterController boat = parent.With<AlertBoatCharacterController>(route => {
            route.characterContainer = container;
            route.spineCharacterController = spine;
            if (pole) {
                route.jumpOffPosition = Position("BoatJumpOff_" + id, parent, 14f, y);
                route.jumpToPosition = Position("BoatJumpTo_" + id, parent, 15f, y + 1f);
                route.poleEndPosition = Position("BoatPoleEnd_" + id, parent, 15f, GROUND);
            }
            route.enterBoatPosition = Position("BoatSeat_" + id, parent, 20f, GROUND);
            route.boat = vehicles.boat;
        });
        // The helicopter route is always built in full, whatever pole says: jump off at (12, y),
        // climb to (12, ROOF), then the seat at (4, ROOF).
        AlertHelicopterCharacterController helicopter = parent.With<AlertHelicopterCharacterController>(route => {
            route.characterContainer = container;
            route.spineCharacterController = spine;
            route.jumpOffPosition = Position("HeliJumpOff_" + id, parent, 12f, y);
            route.climbEnd = Position("HeliClimbEnd_" + id, parent, 12f, ROOF);
            route.helicopterPosition = Position("HeliSeat_" + id, parent, 4f, ROOF);
            route.helicopter = vehicles.helicopter;
        });
        // Each controller is paired with its MissionVehicleId in the order Truck, Boat,
        // Helicopter.
        return new List<AlertCharacterController.VehicleCharacterControllerData> {
            new AlertCharacterController.VehicleCharacterControllerData { vehicle = MissionVehicleId.Truck, controller = truck },
            new AlertCharacterController.VehicleCharacterControllerData { vehicle = MissionVehicleId.Boat, controller = boat },
            new AlertCharacterController.VehicleCharacterControllerData { vehicle = MissionVehicleId.Helicopter, controller = helicopter },
        };
    }

    /// <summary>
    /// The boss at his desk with the phone; his touch trigger tickles him and answers the phone.
    /// </summary>
    private static BossCharacterController Boss(GameObject parent, HouseVehicles vehicles, HouseView house) {
        GameObject bossObject = Inactive("Boss", parent);
        // The skeleton and the CharacterSpineController sit together on the container. The boss
        // controller also keeps the skeleton itself.
        GameObject container = Obj("BossCharacter", bossObject, 0f, 0f);
        Spine.Unity.SkeletonAnimation skeleton = container.With<Spine.Unity.SkeletonAnimation>(s => s.skeletonDataAsset = Skeleton("boss"));
        CharacterSpineController spine = container.With<CharacterSpineController>(c => c.skeletonAnimation = skeleton);
        BossCharacterController boss = bossObject.With<BossCharacterController>();
        boss.characterContainer = container;
        boss.spineCharacterController = spine;
        boss.skeletonAnimation = skeleton;
        boss.outsidePosition = Obj("BossOutside", bossObject, -30f, GROUND);
        // The empty-desk object is created inactive, and the boss controller keeps it as
        // replacementObjects.
        boss.replacementObjects = Inactive("EmptyDesk", bossObject, 0f, 0f);
        // One TouchTrigger gets two listeners: boss.OnTouched through Touchable, and
        // house.OnBossTouched added directly.
        boss.touchTrigger = Touchable("BossTouch", container, 0f, 0f, 1.5f, 2f, boss.OnTouched).gameObject;
        boss.touchTrigger.GetComponent<TouchTrigger>().onTouchEvent.AddListener(house.OnBossTouched);
        // With pole false, the truck and boat routes lack pole positions. The id "boss" gives
        // names such as TruckSeat_boss.
        boss.vehicleController = Routes("boss", bossObject, container, spine, 0f, 0f, vehicles, false);
        bossObject.SetActive(true);
        return boss;
    }

    private static void HiddenObject(string itemId, float x, float y) {
        // The item root sits at the origin, and its touch area of 0.6 by 0.6 is placed at (x, y)
        // under it. A touch calls view.OnTouched.
        GameObject item = Inactive("Hidden_" + itemId, null, 0f, 0f, -1f);
        HiddenObjectView view = item.With<HiddenObjectView>(hidden => hidden.itemId = itemId);
        Touchable("HiddenTouch_" + itemId, item, x, y, 0.6f, 0.6f, view.OnTouched);
        item.SetActive(true);
    }
}
