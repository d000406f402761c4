// Scene content of the mission scenes Mission_Truck_City and Mission_Heli_Countryside, built as
// their scene files would: the vehicle and its crew, the locations with their fires and camera
// nodes, the hose, the scenery spawners with spline meshes, parallax, clouds, fish, periscope and
// the home button.
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes {

    // Heights are kept apart so that only the vehicles reach the arrival triggers (the stand-in
    // has no physics layers): the ground lies near y -4, the truck's trigger at -3.6..-3.0, the
    // truck scene's hills above -2.5; the heli's trigger at -1.5..4.5, its hills below -2.

    private static void BuildTruckMission() {
        Framework();
        GameObject missionObject = Inactive("Mission");
        MissionView view = missionObject.With<MissionView>();

        Camera camera = MissionCamera(new[] { -1.5f, -0.5f, -2f, -1f }, new[] { -0.5f, 0.5f, 0f });
        ObjectFollower follower = camera.GetComponent<ObjectFollower>();

        // The truck drives toward negative x; tapping it speeds it up.
        GameObject truckObject = Inactive("Truck", null, 0f, -2.5f);
        SkeletonAnimation truckSkeleton = truckObject.With<SkeletonAnimation>(s => s.skeletonDataAsset = Skeleton("truck"));
        TruckController truck = truckObject.With<TruckController>(t => {
            t.skeletonAnimation = truckSkeleton;
            t.container = truckObject;
            t.ladder = Obj("Ladder", truckObject, 0.5f, 1f);
        });
        Touchable("TruckTouch", truckObject, 0f, 0f, 4f, 2f, truck.OnTouch, truck.OnTouchRelease);
        // The hose at the ladder basket; its touch area covers every fire spot wherever the truck
        // stops, 3 (slow) to 6 (fast) units past the arrival trigger.
        HoseController hose = MissionHose(truckObject, -1f, 3.5f, new Vector2(-3.5f, 0f), new Vector2(12f, 6f));
        truckObject.SetActive(true);
        follower.target = truckObject;
        follower.offset = new Vector3(-4f, 0f, 0f);

        // The crew: the boss, the lead who climbs to the basket, and the staff cloned from a prefab.
        GameObject crewObject = Inactive("Crew");
        FireMissionCharacterController crew = crewObject.With<FireMissionCharacterController>();
        crew.truck = truck;
        crew.hose = hose;
        crew.staffRoot = Obj("StaffRoot", crewObject);
        crew.boss = MissionBoss(crewObject, truckObject);
        GameObject[] truckSpots = {
            Obj("StaffStart", truckObject, 1f, 0.5f),
            Obj("StaffGround", truckObject, 1.5f, -0.6f),
            Obj("TruckBack", truckObject, 2.5f, -0.6f),
            Obj("TruckCorner", truckObject, 2.5f, 1.2f),
            Obj("LadderBasket", truckObject, -1f, 3.5f),
        };
        crew.staffLead = MissionStaff("StaffLead", crewObject, truckSpots);
        crew.staffLead.gameObject.SetActive(true);
        crew.staffPrefab = MissionStaff("StaffTemplate", crewObject, truckSpots).gameObject;
        crewObject.SetActive(true);

        view.locations = missionObject.With<MissionLocationsController>(controller => controller.locations = new List<MissionLocation> {
            TruckLocation("city_house", new[] { -4f, -3.9f, -4f, -4.1f, -4f }, crew, truck, hose),
            TruckLocation("city_shop", new[] { -4f, -4.1f, -3.9f, -4f, -4f }, crew, truck, hose),
        });

        GameObject prefabs = Inactive("Prefabs");
        SceneryElement street = MissionGround("Street", prefabs, 20f, new[] { -4f, -4.1f, -3.9f, -4f }, new Color(0.5f, 0.5f, 0.5f, 1f));
        SceneryElement harbour = MissionGround("Harbour", prefabs, 16f, new[] { -4.2f, -4.3f, -4.2f }, new Color(0.2f, 0.4f, 0.9f, 1f));
        Obj("Fish", harbour.gameObject, 10f, -5f).With<FishMissionDecoration>(fish => {
            fish.xDistance = 3f;
            fish.yDistance = 2f;
            fish.movementDuration = 2f;
            fish.idleDuration = 1f;
        });
        Obj("Periscope", harbour.gameObject, 5f, -4.5f).With<PeriscopeMissionDecoration>(periscope => {
            periscope.yOffset = 1f;
            periscope.movementDuration = 1.5f;
            periscope.idleDuration = 2f;
        });
        SceneryElement lamppost = Obj("Lamppost", prefabs).With<SceneryElement>(element => element.width = 7f);

        view.mainSpawner = MissionSpawner("MainSpawner", camera, street, street, harbour);
        view.foregroundSpawner = MissionSpawner("ForegroundSpawner", camera, lamppost);
        view.mainCamera = camera;
        MissionHud(view);
        missionObject.SetActive(true);
    }

    private static void BuildHeliMission() {
        Framework();
        GameObject missionObject = Inactive("Mission");
        MissionView view = missionObject.With<MissionView>();

        Camera camera = MissionCamera(new[] { -3.2f, -2.4f, -3f, -2.5f }, new[] { -2.2f, -2f, -2.4f });
        ObjectFollower follower = camera.GetComponent<ObjectFollower>();

        GameObject heliObject = Inactive("Heli");
        MissionHeliController heli = heliObject.With<MissionHeliController>();
        GameObject container = Obj("HeliContainer", heliObject, 0f, 1.5f);
        container.With<BoxCollider2D>(box => box.size = new Vector2(4f, 2f));
        GameObject hoover = Obj("Hoover", container);
        SkeletonAnimation heliSkeleton = hoover.With<SkeletonAnimation>(s => s.skeletonDataAsset = Skeleton("helicopter"));
        heli.spine = hoover.With<HeliSpineController>(spine => spine.skeletonAnimation = heliSkeleton);
        heli.container = container;
        heli.hooverContainer = hoover;
        heli.hooverDistance = 0.5f;
        // The heli's column, in front of its body: a touch there flies fast and steers the height.
        TouchTrigger touch = Touchable("HeliTouch", container, 0f, 0f, 4f, 14f, heli.OnTouch, heli.OnTouchRelease);
        touch.transform.localPosition = new Vector3(0f, 0f, -1f);
        heli.touchTrigger = touch.gameObject;
        heli.touchFollower = touch.gameObject.With<TouchFollower>(f => f.catchAll = true);
        heli.speedSlow = -4f;
        heli.speedFast = -8f;
        heli.cameraOffsetSlow = -6f;
        heli.cameraOffsetFast = -8f;
        heli.objectFollower = follower;
        heli.movementLimitTop = MissionSpot("HeliLimitTop", null, 0f, 3f);
        heli.movementLimitBottom = MissionSpot("HeliLimitBottom", null, 0f, 0f);
        // The hose hangs below the heli; its touch area covers the fires under the mission position.
        HoseController hose = MissionHose(container, 0f, -1f, new Vector2(0f, -3f), new Vector2(12f, 5f));
        heliObject.SetActive(true);
        follower.target = container;

        view.locations = missionObject.With<MissionLocationsController>(controller => controller.locations = new List<MissionLocation> {
            HeliLocation("countryside_farm", MissionTypeId.HeliFireFighting, new[] { -3.2f, -3.4f, -3.2f, -3.4f, -3.2f }, heli, hose),
            HeliLocation("countryside_forest", MissionTypeId.HeliFireFightingTree, new[] { -1.5f, -1f, -1.5f, -1f }, heli, hose),
        });

        GameObject prefabs = Inactive("Prefabs");
        SceneryElement meadow = MissionGround("Meadow", prefabs, 24f, new[] { -4f, -3.8f, -4.2f, -4f }, new Color(0.3f, 0.7f, 0.2f, 1f));
        SceneryElement lake = MissionGround("Lake", prefabs, 18f, new[] { -4.2f, -4.3f, -4.2f }, new Color(0.2f, 0.4f, 0.9f, 1f));
        Obj("Fish", lake.gameObject, 9f, -5f).With<FishMissionDecoration>(fish => {
            fish.xDistance = 3f;
            fish.yDistance = 2f;
            fish.movementDuration = 2f;
            fish.idleDuration = 1.5f;
        });
        SceneryElement bush = Obj("Bush", prefabs).With<SceneryElement>(element => element.width = 9f);

        view.mainSpawner = MissionSpawner("MainSpawner", camera, meadow, meadow, lake);
        view.foregroundSpawner = MissionSpawner("ForegroundSpawner", camera, bush);
        view.mainCamera = camera;
        MissionHud(view);
        missionObject.SetActive(true);
    }

    /// <summary>
    /// A truck fire location: its own ground (the scenery element the spawner finishes with), the
    /// arrival trigger, four fires, the door, the celebration bounds and the camera nodes. Hidden
    /// until the spawner places it.
    /// </summary>
    private static FireMissionLocation TruckLocation(string id, float[] ground, FireMissionCharacterController crew, TruckController truck, HoseController hose) {
        GameObject root = Inactive("Location_" + id);
        MissionMesh(root, 20f, ground, new Color(0.5f, 0.5f, 0.5f, 1f));
        Obj("Building", root, 8.5f, 0f);
        FireMissionLocation location = root.With<FireMissionLocation>(l => {
            l.id = id;
            l.type = MissionTypeId.ExtinguishFire;
            l.scenery = root.GetComponent<SceneryElement>();
            l.cameraNode = MissionNode("CameraNode", root, 9f, 0.5f, 6f);
            l.celebrationCameraNode = MissionNode("CelebrationNode", root, 9f, 0f, 5.5f);
            l.doorPosition = MissionSpot("Door", root, 8.5f, -3.4f);
            l.boundLeft = MissionSpot("BoundLeft", root, 4f, -3.4f);
            l.boundRight = MissionSpot("BoundRight", root, 13f, -3.4f);
            l.fires = new[] {
                MissionFire("Fire1", root, 5.5f, -1.5f),
                MissionFire("Fire2", root, 8.5f, 0.5f),
                MissionFire("Fire3", root, 11.5f, -1.5f),
                MissionFire("Fire4", root, 8.5f, 2.5f),
            };
            l.characters = crew;
            l.truck = truck;
            l.hose = hose;
        });
        MissionArrival(root, 15f, -3.3f, 0.6f, location);
        return location;
    }

    /// <summary>
    /// A heli fire location: ground, arrival trigger, fires (on the ground or in the tree tops),
    /// the heli's mission position and the camera nodes. Hidden until the spawner places it.
    /// </summary>
    private static FireHeliMissionLocation HeliLocation(string id, MissionTypeId type, float[] fireHeights, MissionHeliController heli, HoseController hose) {
        GameObject root = Inactive("Location_" + id);
        MissionMesh(root, 22f, new[] { -4f, -3.9f, -4.1f, -4f }, new Color(0.3f, 0.7f, 0.2f, 1f));
        List<LocationFireView> fires = new List<LocationFireView>();
        for (int i = 0; i < fireHeights.Length; i++) {
            fires.Add(MissionFire("Fire" + (i + 1), root, 6f + 8f * i / (fireHeights.Length - 1), fireHeights[i]));
        }
        FireHeliMissionLocation location = root.With<FireHeliMissionLocation>(l => {
            l.id = id;
            l.type = type;
            l.scenery = root.GetComponent<SceneryElement>();
            l.cameraNode = MissionNode("CameraNode", root, 10f, 0f, 6f);
            l.celebrationCameraNode = MissionNode("CelebrationNode", root, 10f, 0.5f, 5.5f);
            l.fires = fires.ToArray();
            l.heli = heli;
            l.hose = hose;
            l.missionPosition = MissionSpot("HeliMissionPosition", root, 10f, 2.5f);
        });
        MissionArrival(root, 16f, 1.5f, 6f, location);
        return location;
    }

    /// <summary>
    /// The main camera following the vehicle on x, with the parallax planes: the sky with its clouds
    /// moves with the camera, the hills (a spline mesh with a farther sub mesh) lag behind.
    /// </summary>
    private static Camera MissionCamera(float[] hills, float[] farHills) {
        Camera camera = MainCamera(null, 5f);
        camera.gameObject.With<ObjectFollower>(f => f.x = true);

        GameObject sky = Obj("Sky");
        sky.With<ParallaxScrollingPlane>(plane => plane.followFactor = 1f);
        BoxCollider cloudArea = Obj("CloudArea", sky, 0f, 3.5f).With<BoxCollider>(box => box.size = new Vector3(30f, 2f, 1f));
        for (int i = 1; i <= 3; i++) {
            Obj("Cloud" + i, sky).With<CloudMover>(cloud => cloud.start = cloudArea);
        }

        GameObject hillsObject = Obj("Hills", null, -30f, 0f);
        ParallaxScrollingPlane hillsPlane = hillsObject.With<ParallaxScrollingPlane>(plane => plane.followFactor = 0.7f);
        SplineToMeshGenerator farMesh = MissionMesh(Obj("FarHills", hillsObject), 60f, farHills, new Color(0.6f, 0.7f, 0.8f, 1f), false);
        SplineToMeshGenerator hillsMesh = MissionMesh(hillsObject, 60f, hills, new Color(0.4f, 0.6f, 0.4f, 1f), false);
        hillsMesh.subMeshes = new[] { farMesh };
        hillsMesh.GenerateMesh();

        GameObject parallax = Inactive("Parallax", camera.gameObject);
        parallax.With<ParallaxScrollingRoot>(root => root.planes = new[] { sky.GetComponent<ParallaxScrollingPlane>(), hillsPlane });
        parallax.SetActive(true);
        return camera;
    }

    /// <summary>
    /// The hose: water and touch area in a container shown when the crew is ready. The touch area
    /// starts and stops the water, follows the finger, and maps it to speed and angle through its
    /// four corners (placed on the collider's bounds, as the editor's SetFromCollider2D does).
    /// </summary>
    private static HoseController MissionHose(GameObject parent, float x, float y, Vector2 areaCentre, Vector2 areaSize) {
        GameObject hoseObject = Inactive("Hose", parent, x, y);
        HoseController hose = hoseObject.With<HoseController>(h => {
            h.defaultSpeed = 10f;
            h.defaultAngle = 30f;
        });
        hose.container = Inactive("HoseContainer", hoseObject);
        hose.waterParticleSystem = Obj("Water", hose.container).With<ParticleSystem>();
        // In front of the vehicle's own touch area, which it overlaps.
        GameObject area = Obj("HoseTouchArea", hose.container, areaCentre.x, areaCentre.y, -2f);
        area.With<BoxCollider2D>(box => box.size = areaSize);
        hose.follower = area.With<TouchFollower>(f => f.catchAll = true);
        area.With<TouchTrigger>(trigger => {
            trigger.onTouchEvent = new UnityEvent();
            trigger.onTouchReleasedEvent = new UnityEvent();
            trigger.onTouchEvent.AddListener(hose.StartWater);
            trigger.onTouchReleasedEvent.AddListener(hose.StopWater);
        });
        hose.interpolation = area.With<Interpolation2D>(interpolation => {
            interpolation.upLeft = HoseCorner("UpLeft", area, 16f, 20f);
            interpolation.upRight = HoseCorner("UpRight", area, 8f, 50f);
            interpolation.downLeft = HoseCorner("DownLeft", area, 14f, -10f);
            interpolation.downRight = HoseCorner("DownRight", area, 6f, 10f);
            interpolation.SetFromCollider2D();
        });
        hoseObject.SetActive(true);
        return hose;
    }

    private static Interpolation2DPosition HoseCorner(string name, GameObject parent, float speed, float angle) {
        return Obj(name, parent).With<Interpolation2DPosition>(corner => corner.values = new[] { speed, angle });
    }

    private static TruckMissionBossController MissionBoss(GameObject parent, GameObject truckObject) {
        GameObject bossObject = Inactive("Boss", parent);
        GameObject character = Obj("BossCharacter", bossObject);
        SkeletonAnimation skeleton = character.With<SkeletonAnimation>(s => s.skeletonDataAsset = Skeleton("boss"));
        TruckMissionBossController boss = bossObject.With<TruckMissionBossController>(b => {
            b.characterContainer = character;
            b.skeletonAnimation = skeleton;
            b.spineCharacterController = character.With<CharacterSpineController>(c => c.skeletonAnimation = skeleton);
            b.hopOffPosition = Obj("BossHopOff", truckObject, -1.5f, -0.6f);
            b.finalPosition = Obj("BossFinal", truckObject, -4.5f, -0.6f);
        });
        bossObject.SetActive(true);
        return boss;
    }

    /// <summary>
    /// A crew member (left inactive): the spots on the truck are start, ground, back, corner and
    /// ladder basket.
    /// </summary>
    private static FireMissionStaffController MissionStaff(string name, GameObject parent, GameObject[] truckSpots) {
        GameObject staffObject = Inactive(name, parent);
        GameObject character = Obj("Character", staffObject);
        SkeletonAnimation skeleton = character.With<SkeletonAnimation>(s => s.skeletonDataAsset = Skeleton("staff"));
        return staffObject.With<FireMissionStaffController>(staff => {
            staff.characterContainer = character;
            staff.spineCharacterController = character.With<CharacterSpineController>(c => c.skeletonAnimation = skeleton);
            staff.truckStartPosition = truckSpots[0];
            staff.truckGroundPosition = truckSpots[1];
            staff.truckBackPosition = truckSpots[2];
            staff.truckCornerPosition = truckSpots[3];
            staff.truckLadderBasketPosition = truckSpots[4];
        });
    }

    private static LocationFireView MissionFire(string name, GameObject parent, float x, float y) {
        GameObject fireObject = Inactive(name, parent, x, y);
        fireObject.With<LocationFireView>(fire => {
            fire.fire = Obj("Flame", fireObject);
            fire.smoke = Obj("Smoke", fireObject, 0f, 1f).With<ParticleSystem>();
        });
        fireObject.SetActive(true);
        return fireObject.GetComponent<LocationFireView>();
    }

    /// <summary>
    /// The trigger a vehicle runs into when it reaches the location.
    /// </summary>
    private static void MissionArrival(GameObject location, float x, float y, float height, MissionLocation target) {
        GameObject arrival = Obj("Arrival", location, x, y);
        arrival.With<BoxCollider2D>(box => {
            box.size = new Vector2(1f, height);
            box.isTrigger = true;
        });
        arrival.With<Collision2DTrigger>(trigger => {
            trigger.onCollision = new UnityEvent();
            trigger.onCollisionExit = new UnityEvent();
            trigger.onCollision.AddListener(target.OnCollision);
        });
    }

    /// <summary>
    /// A scenery prefab whose ground is a spline mesh; the mesh sets the element's width.
    /// </summary>
    private static SceneryElement MissionGround(string name, GameObject parent, float width, float[] heights, Color color) {
        GameObject ground = Obj(name, parent);
        MissionMesh(ground, width, heights, color);
        return ground.GetComponent<SceneryElement>();
    }

    /// <summary>
    /// A SplineToMeshGenerator over a BezierSpline through the given heights, spread over the width,
    /// baked as the editor does; a scenery element (if asked) gets its width from it.
    /// </summary>
    private static SplineToMeshGenerator MissionMesh(GameObject go, float width, float[] heights, Color color, bool scenery = true) {
        if (scenery) {
            go.With<SceneryElement>();
        }
        int curves = heights.Length - 1;
        Vector3[] points = new Vector3[curves * 3 + 1];
        for (int i = 0; i < points.Length; i++) {
            int anchor = (i + 1) / 3;
            points[i] = new Vector3(width * i / (points.Length - 1), heights[anchor], 0f);
        }
        BezierSpline spline = go.With<BezierSpline>(s => s.points = points);
        SplineToMeshGenerator generator = go.With<SplineToMeshGenerator>(g => {
            g.samples = 20;
            g.yBase = 6f;
            g.yBaseIsOffset = true;
            g.spline = spline;
            g.color = color;
        });
        generator.GenerateMesh();
        return generator;
    }

    private static SceneryElementSpawner MissionSpawner(string name, Camera camera, params SceneryElement[] prefabs) {
        GameObject spawnerObject = Inactive(name, null, 10f, 0f);
        SceneryElementSpawner spawner = spawnerObject.With<SceneryElementSpawner>(s => {
            s.prefabs = prefabs;
            s.viewCamera = camera;
        });
        spawnerObject.SetActive(true);
        return spawner;
    }

    private static CharacterMovementPosition MissionSpot(string name, GameObject parent, float x, float y) {
        return Obj(name, parent, x, y).With<CharacterMovementPosition>();
    }

    private static CameraNode MissionNode(string name, GameObject parent, float x, float y, float size) {
        return Obj(name, parent, x, y).With<CameraNode>(node => node.cameraSize = size);
    }

    /// <summary>
    /// The home button, hidden on the first mission by the tutorial view.
    /// </summary>
    private static void MissionHud(MissionView view) {
        GameObject hud = Obj("HUD");
        Button home = NewButton("HomeButton", hud, view.OnHome);
        GameObject tutorial = Inactive("HouseButtonTutorial", hud);
        tutorial.With<TutorialHideHouseButtonView>(t => t.houseButton = home.gameObject);
        tutorial.SetActive(true);
    }
}
