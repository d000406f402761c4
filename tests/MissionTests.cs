/*
 * Runs the mission scenes by loading a mission additively the way the house hands over. It then
 * checks the drive, the choice of location, the hose and fires, the heli flight and the scenery
 * over engine time. finished is set by a MISSION_FINISHED listener that LoadMission adds, so only
 * tests that call LoadMission can wait on it. Other tests build single components by hand, filling
 * fields before activation, to check one rule such as how progress spreads over fires or how long
 * each mission type lasts.
 */
using System.Linq;
using System.Reflection;
using Spine.Unity;
using strange.extensions.context.impl;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The truck fire mission, the heli fire mission and the mission scenery.
public class MissionTests : GameTest {

    /// <summary>
    /// Starts false in every test, since xUnit makes a new class instance per test method.
    /// </summary>
    private bool finished;

    // Switches to the mission scene the way the house does, with the mission model set first.
    private MissionView LoadMission(string sceneId, string from, System.Action<Mission> before = null) {
        Mission mission = Get<Mission>();
        // selectedScene is found by id in the configuration and must be set before the load. The
        // optional callback runs after that, so it can adjust the model as well.
        mission.selectedScene = Get<Configuration>().mission.scenes.Find(s => s.id == sceneId);
        before?.Invoke(mission);
        // The listener is added before loading so that a finish during any later tick is seen.
        MVCSContext.firstContext.dispatcher.AddListener(EventId.MISSION_FINISHED, () => finished = true);
        // The new scene loads additively while the old one unloads; two ticks let both complete
        // before Mission is looked up.
        SceneManager.LoadSceneAsync(sceneId, LoadSceneMode.Additive);
        SceneManager.UnloadSceneAsync(from);
        Engine.Tick();
        Engine.Tick();
        return Player.Find<MissionView>("Mission");
    }

    private static string Animation(SkeletonAnimation skeleton) {
        return skeleton.state.GetCurrent(0).Animation.Name;
    }

    [Fact]
    public void TruckMissionDrivesPutsOutTheFiresAndGoesHome() {
        BootToHome();
        Mission mission = Get<Mission>();
        // One city location is marked recent beforehand. The mission picks city_shop and appends
        // it, so both ids end up recent.
        LoadMission("Mission_Truck_City", "04_Home", m => m.recentLocations.Add(new MissionLocationData { id = "city_house" }));
        Assert.Equal(new[] { "city_house", "city_shop" }, mission.recentLocationIds);
        Assert.False(Player.Find("HomeButton").activeSelf);
        Assert.True(Get<UserState>().HasProgressMarker("tutm0h"));

        Transform truck = Player.Find("Truck").transform;
        GameObject location = Player.Find("Location_city_shop");
        // The location only appears between 1.9 and 3.1 seconds of driving, while the truck is
        // still coming in from the left of x = -3.
        Engine.Run(1.9f);
        Assert.True(truck.position.x < -3f);
        Assert.False(location.activeSelf);
        Engine.Run(1.2f);
        Assert.True(location.activeSelf);
        Assert.False(Player.Find("Location_city_house").activeSelf);

        HoseController hose = Player.Find<HoseController>("Hose");
        // Arrival is detected by the hose container showing, within 30 seconds. At that point the
        // camera is at size 6 and the lead staff stands in the ladder basket.
        Assert.True(Player.WaitFor(() => hose.container.activeSelf, 30f));
        Assert.Equal(6f, Camera.main.orthographicSize, 3);
        Assert.True(Player.Find("BossCharacter").activeSelf);
        Assert.Equal(Player.Find("LadderBasket").transform.position, Player.Find<FireMissionStaffController>("StaffLead").characterContainer.transform.position);

        // Only active fires count; next is the burning fire closest to the first one.
        var burning = location.GetComponent<FireMissionLocation>().fires.Where(f => f.gameObject.activeSelf).ToList();
        LocationFireView first = burning[0];
        LocationFireView next = burning.Skip(1).OrderBy(f => Vector3.Distance(f.transform.position, first.transform.position)).First();
        // A held touch works on one fire at a time: the first fire's progress rises and its flame
        // shrinks, while the others stay at 0.
        Player.Hold(first.transform.position);
        Engine.Run(0.5f);
        Assert.True(first.progress > 0f && first.fire.transform.localScale.x < 1f);
        Assert.All(burning.Skip(1), f => Assert.Equal(0f, f.progress));
        // Just 0.2 seconds after the first flame goes out, the nearest remaining fire has
        // progress, so the hose moves on while the finger stays put.
        Assert.True(Player.WaitFor(() => !first.fire.activeSelf, 5f));
        Engine.Run(0.2f);
        Assert.True(next.progress > 0f);
        // The finger is held until MISSION_FINISHED, after which every flame is off. Four seconds
        // later the boss plays megaphone-happy.
        Assert.True(Player.WaitFor(() => finished, 10f));
        Player.Release();
        Assert.All(burning, f => Assert.False(f.fire.activeSelf));
        Engine.Run(4f);
        Assert.Equal("megaphone-happy", Animation(Player.Find<SkeletonAnimation>("BossCharacter")));

        // The house button is hidden on the first mission: the back key leads home.
        Player.Back();
        Assert.True(Player.WaitFor(() => Player.IsLoaded("05_House") && !Player.IsLoaded("Mission_Truck_City"), 5f));
    }

    [Fact]
    public void WhenEveryLocationIsExcludedThisScenesOnesComeBackAndOtherScenesStayRecent() {
        BootToHome();
        Mission mission = Get<Mission>();
        // The saved state is an extinguish-fire mission whose recent list holds one location from
        // another scene and one from this scene.
        LoadMission("Mission_Truck_City", "04_Home", m => {
            m.lastMissionType = MissionTypeId.ExtinguishFire;
            m.recentLocations.Add(new MissionLocationData { id = "countryside_farm" });
            m.recentLocations.Add(new MissionLocationData { id = "city_house" });
        });
        // Afterwards the list has two entries: the other scene's farm stays first, and the second
        // is one of this scene's two locations, so this scene's earlier entry does not stay next
        // to the new pick.
        Assert.Equal(2, mission.recentLocations.Count);
        Assert.Equal("countryside_farm", mission.recentLocationIds[0]);
        Assert.Contains(mission.recentLocationIds[1], new[] { "city_house", "city_shop" });
    }

    [Fact]
    public void HeliMissionFliesFastWhileTouchedAndPutsOutTheFires() {
        BootToHouse();
        // The heli scene is entered from the house, and countryside_forest ends up as the only
        // recent location.
        LoadMission("Mission_Heli_Countryside", "05_House", m => m.lastMissionType = MissionTypeId.HeliFireFighting);
        Assert.Equal("countryside_forest", Get<Mission>().recentLocationIds.Single());
        AudioService audio = Get<AudioService>();
        MissionHeliController heli = Player.Find<MissionHeliController>("Heli");
        Transform container = heli.container.transform;

        Engine.Run(0.5f);
        // Holding 2 units above HeliTouch starts the fire loop sound. After 1.5 seconds to reach
        // speed, the container moves 4 units left in half a second, a pace of 8 per second.
        Player.Hold(Player.Find("HeliTouch").transform.position + new Vector3(0f, 2f, 0f));
        Assert.Contains(AudioId.Berlin_Fire_Loop1, audio.playingLoops);
        Engine.Run(1.5f);
        float x = container.position.x;
        Engine.Run(0.5f);
        Assert.Equal(-4f, container.position.x - x, 1);
        // A finger drawn across the screen is no swipe for the house camera, gone with its scene.
        Input.MoveTouch(0, Scenes.ScreenPoint(container.position));
        // Releasing stops the loop and leaves the follower's y at 1.5. The slower pace is 1 unit
        // left per quarter second, 4 per second.
        Player.Release();
        Assert.DoesNotContain(AudioId.Berlin_Fire_Loop1, audio.playingLoops);
        Assert.Equal(1.5f, heli.touchFollower.position.y, 3);
        Engine.Run(1.5f);
        x = container.position.x;
        Engine.Run(0.25f);
        Assert.Equal(-1f, container.position.x - x, 1);

        SkeletonAnimation spine = heli.spine.skeletonAnimation;
        HoseController hose = Player.Find<HoseController>("Hose");
        // The rope goes down once the heli is over the location's mission position, and the hose
        // container shows between 1.4 and 1.6 seconds later.
        Assert.True(Player.WaitFor(() => Animation(spine) == "rope-down", 20f));
        FireHeliMissionLocation location = Player.Find<FireHeliMissionLocation>("Location_countryside_forest");
        Assert.Equal(location.missionPosition.transform.position, container.position);
        Engine.Run(1.4f);
        Assert.False(hose.container.activeSelf);
        Engine.Run(0.2f);
        Assert.True(hose.container.activeSelf);

        // One held point on an active fire is enough to finish them all. Afterwards the hose is
        // hidden, the burning loop is stopped, the heli spine celebrates and the log holds no
        // error.
        Player.Hold(location.fires.First(f => f.gameObject.activeSelf).transform.position);
        Assert.True(Player.WaitFor(() => finished, 10f));
        Player.Release();
        Assert.All(location.fires, f => Assert.False(f.fire.activeSelf));
        Assert.False(hose.container.activeSelf);
        Assert.DoesNotContain(AudioId.FireBurning, audio.playingLoops);
        Assert.Equal("celebrate", Animation(spine));
        Assert.DoesNotContain("[Error]", log.ToString());
    }

    [Fact]
    public void ScenerySplineMeshesAndTheSpawnerFinishingWithTheLocation() {
        BootToHome();
        MissionView view = LoadMission("Mission_Truck_City", "04_Home");
        SceneryElementSpawner spawner = view.mainSpawner;
        // Sorted left to right, each element's mesh has two vertices per sample and its width
        // equals its spline's x span. Each element starts exactly where the previous one ends.
        var laid = spawner.GetComponentsInChildren<SceneryElement>().OrderBy(e => e.transform.position.x).ToList();
        Assert.True(laid.Count > 1);
        for (int i = 0; i < laid.Count; i++) {
            SplineToMeshGenerator generator = laid[i].GetComponent<SplineToMeshGenerator>();
            Assert.Equal(2 * generator.samples, generator.mesh.vertexCount);
            Assert.Equal(generator.spline.points.Last().x - generator.spline.points[0].x, laid[i].width, 3);
            if (i > 0) {
                Assert.Equal(laid[i - 1].transform.position.x + laid[i - 1].width, laid[i].transform.position.x, 3);
            }
        }

        // After 3.2 seconds one location is active, and its right edge (x plus scenery width)
        // meets the leftmost laid element. Two more seconds leave that leftmost x unchanged.
        Engine.Run(3.2f);
        MissionLocation location = view.locations.locations.Single(l => l.gameObject.activeSelf);
        float leftEdge = spawner.GetComponentsInChildren<SceneryElement>().Min(e => e.transform.position.x);
        Assert.Equal(leftEdge, location.transform.position.x + location.scenery.width, 3);
        Engine.Run(2f);
        Assert.Equal(leftEdge, spawner.GetComponentsInChildren<SceneryElement>().Min(e => e.transform.position.x), 3);

        // The hills lag behind the camera by their follow factor.
        Assert.Equal(-30f + 0.7f * Camera.main.transform.position.x, Player.Find("Hills").transform.position.x, 2);

        // The periscope's loop ends where it began: lowered by its offset.
        PeriscopeMissionDecoration periscope = new GameObject("Periscope").AddComponent<PeriscopeMissionDecoration>();
        periscope.yOffset = 1f;
        periscope.movementDuration = 1f;
        periscope.idleDuration = 1f;
        Engine.Run(2.95f);
        Assert.Equal(-1f, periscope.transform.localPosition.y, 1);
    }

    [Fact]
    public void SetProgressSplitsOverTheFiresAndMovesToTheNearestUnfinished() {
        // The hose needs a TouchFollower, and each fire gets its flame and smoke while its object
        // is inactive, so they exist when it activates.
        HoseController hose = new GameObject("Hose").AddComponent<HoseController>();
        hose.follower = new GameObject("Follower").AddComponent<TouchFollower>();
        var fires = new LocationFireView[3];
        for (int i = 0; i < fires.Length; i++) {
            GameObject go = new GameObject("Fire" + i);
            go.SetActive(false);
            // Fires sit at x = 0, 2 and 4, so the nearest to fire 0 is fire 1.
            go.transform.position = new Vector3(2f * i, 0f, 0f);
            fires[i] = go.AddComponent<LocationFireView>();
            fires[i].fire = new GameObject("Flame");
            fires[i].smoke = go.AddComponent<ParticleSystem>();
            go.SetActive(true);
        }
        GameObject root = new GameObject("Location");
        root.SetActive(false);
        FireMissionLocation location = root.AddComponent<FireMissionLocation>();
        location.characters = root.AddComponent<FireMissionCharacterController>();
        location.hose = hose;
        location.fires = fires;
        location.amountFiresActiveMin = 3;
        root.SetActive(true);

        // With three fires, each gains progress at three times the total's rate from the total at
        // which the hose reached it. A total of 0.1 gives fire 0 progress 0.3 and flame scale
        // 0.79, and fire 0 is out by 0.4. From there, 0.5 gives fire 1 progress 0.3 and fire 2
        // nothing.
        location.SetProgress(0.1f);
        Assert.Equal(0.3f, fires[0].progress, 4);
        Assert.Equal(0.79f, fires[0].fire.transform.localScale.x, 4);
        Assert.Equal(0f, fires[1].progress);
        location.SetProgress(0.4f);
        Assert.False(fires[0].fire.activeSelf);
        location.SetProgress(0.5f);
        Assert.Equal(0.3f, fires[1].progress, 4);
        Assert.Equal(0f, fires[2].progress);
    }

    [Fact]
    public void MissionDurationPerType() {
        MissionMediator mediator = new GameObject("Mission").AddComponent<MissionMediator>();
        mediator.configuration = new Configuration();
        Configuration.Mission config = mediator.configuration.mission;
        config.fireFightDuration = 1f;
        config.catRescueDuration = 2f;
        config.heliFireFightDuration = 3f;
        config.boatFireFightDuration = 4f;
        // GetMissionDuration is private, so it is reached by reflection. Each type reads its own
        // duration, the tree variant shares the heli one, and the undefined value 99 gives 0.
        MethodInfo duration = typeof(MissionMediator).GetMethod("GetMissionDuration", BindingFlags.Instance | BindingFlags.NonPublic);
        MissionTypeId[] types = { MissionTypeId.ExtinguishFire, MissionTypeId.RescueCat, MissionTypeId.HeliFireFighting,
            MissionTypeId.HeliFireFightingTree, MissionTypeId.BoatFireFighting, (MissionTypeId)99 };
        Assert.Equal(new[] { 1f, 2f, 3f, 3f, 4f, 0f }, types.Select(t => (float)duration.Invoke(mediator, new object[] { t })));
    }

    [Fact]
    public void HoseDefaultWaterKeepsItsSpeedAndAngle() {
        BootToHome();
        LoadMission("Mission_Truck_City", "04_Home");
        HoseController hose = Player.Find<HoseController>("Hose");
        ParticleSystem water = hose.waterParticleSystem;
        // A finger on the upper left corner of the touch area: speed 16, angle 20 there.
        hose.follower.position = hose.interpolation.upLeft.transform.position;
        // StartDefaultWater applies fixed values, speed 10 and angle 30, wherever the finger is;
        // only StartWater uses the values interpolated at the follower.
        hose.StartDefaultWater();
        Engine.Tick();
        Assert.Equal(10f, water.main.startSpeed.constant);
        Assert.Equal(30f, water.transform.eulerAngles.x, 3);
        hose.StartWater();
        Engine.Tick();
        Assert.Equal(16f, water.main.startSpeed.constant, 1);
        Assert.Equal(20f, water.transform.eulerAngles.x, 1);
    }

    [Fact]
    public void BoatBossPaddlesInAndCelebrates() {
        GameObject container = new GameObject("BossCharacter");
        SkeletonAnimation skeleton = container.AddComponent<SkeletonAnimation>();
        // The boss skeleton loads the boss data asset, and after the first tick its container is
        // hidden until Celebrate.
        skeleton.skeletonDataAsset = Scenes.Skeleton("boss");
        BoatMissionBossController boss = new GameObject("Boss").AddComponent<BoatMissionBossController>();
        boss.characterContainer = container;
        boss.skeletonAnimation = skeleton;
        boss.finalPosition = new GameObject("Final");
        boss.finalPosition.transform.position = new Vector3(5f, 0f, 0f);
        Engine.Tick();
        Assert.False(container.activeSelf);

        // Celebrate shows the container flipped and paddling, and it reaches finalPosition at x =
        // 5 within 3.1 seconds. One of the two happy animations then plays.
        boss.Celebrate();
        Assert.True(container.activeSelf && skeleton.skeleton.FlipX);
        Assert.Equal("paddle", Animation(skeleton));
        Engine.Run(3.1f);
        Assert.Equal(5f, container.transform.position.x, 3);
        Assert.Contains(Animation(skeleton), new[] { "happy", "megaphone-happy" });
    }
}
