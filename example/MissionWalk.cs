// The player's walk through the truck mission, from the moment it is loaded: drive, reach the
// location, hold the hose on the fires until the mission is finished, watch the celebration and go
// home. Each step shows in the log; every wait has a time limit.
using System.Linq;
using strange.extensions.context.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;

public static class MissionWalk {

    /// <summary>
    /// Mission_Truck_City: taps the truck to speed up, waits for the location and the crew, puts
    /// the fires out with the hose and goes home.
    /// </summary>
    public static void Truck() {
        Transform truck = Player.Find("Truck").transform;
        Engine.Run(1f);
        Log(string.Format("The truck drives (x={0:0.0})", truck.position.x));
        Log("Holds the truck to speed it up");
        Player.Hold(Player.Find("TruckTouch").transform.position);
        Engine.Run(1f);
        Player.Release();
        Log(string.Format("Lets go of the truck (x={0:0.0})", truck.position.x));
        Play(() => {
            Transform lead = Player.Find<FireMissionStaffController>("StaffLead").characterContainer.transform;
            Expect(() => Player.Find("BossCharacter").activeSelf, 10f, "The boss hops off and runs ahead with the megaphone");
            Expect(() => lead.gameObject.activeSelf, 10f, "The ladder is up: the lead climbs to the basket");
            Expect(() => lead.position == Player.Find("LadderBasket").transform.position, 10f, "The lead is in the basket");
        });
    }

    private static void Play(System.Action crew) {
        MissionView view = Player.Find<MissionView>("Mission");
        bool finished = false;
        EmptyCallback onFinished = () => finished = true;
        IEventDispatcher dispatcher = MVCSContext.firstContext.dispatcher;
        dispatcher.AddListener(EventId.MISSION_FINISHED, onFinished);

        MissionLocation location = null;
        if (!Expect(() => (location = view.locations.locations.Find(l => l.gameObject.activeInHierarchy)) != null, 10f, "The location comes into sight")) {
            return;
        }
        Log("It is " + location.id);
        float size = location.cameraNode.cameraSize;
        Expect(() => Mathf.Abs(Camera.main.orthographicSize - size) < 0.01f, 20f, "The camera zooms out to the location (size " + size + ")");
        crew();
        HoseController hose = Player.Find<HoseController>("Hose");
        if (!Expect(() => hose.container.activeSelf, 40f, "The hose is ready")) {
            return;
        }

        LocationFireView[] fires = ((FireMissionLocation)location).fires;
        float limit = Time.time + 30f;
        while (!finished && Time.time < limit) {
            LocationFireView fire = fires.FirstOrDefault(f => f.gameObject.activeSelf && f.fire.activeSelf);
            if (fire == null) {
                break;
            }
            Log("Holds the hose on " + fire.name);
            Player.Hold(fire.transform.position);
            Engine.Run(0.5f);
            Log(string.Format("{0} shrinks (progress {1:0.00})", fire.name, fire.progress));
            Expect(() => !fire.fire.activeSelf || finished, 10f, fire.name + " is out");
            Player.Release();
        }
        if (!Expect(() => finished, 5f, "MISSION_FINISHED: every fire is out")) {
            return;
        }
        dispatcher.RemoveListener(EventId.MISSION_FINISHED, onFinished);
        Engine.Run(4f);
        Log("The crew celebrates");
        Player.Press("HomeButton");
    }

    /// <summary>
    /// Waits for what the player should see next and says whether it came.
    /// </summary>
    private static bool Expect(System.Func<bool> condition, float seconds, string text) {
        bool seen = Player.WaitFor(condition, seconds);
        Log(seen ? text : "Did not see: " + text);
        return seen;
    }

    private static void Log(string text) {
        Debug.Log("[Walk] " + text);
    }
}
