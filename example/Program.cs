// Starts the game in the engine stand-in and walks it like a player: boot, Home, the house alert,
// the truck mission and back to the house. Every step shows in the log.
using strange.extensions.context.impl;
using UnityEngine;

public static class Program {

    public static int Main() {
        // A player past the house tutorial and the first mission: Start opens the house, and the
        // mission shows its home button.
        UserState user = new UserState();
        user.AddProgressMarker("tuth0f");
        user.AddProgressMarker("tutm0h");
        user.Save();

        Scenes.Boot();
        Step("Home, the logo scene unloaded", Player.WaitFor(() => Player.IsLoaded("04_Home") && !Player.IsLoaded("02_FoxIntro"), 10f));
        Debug.LogFormat("[Walk] Home shows the staff in {0}", MVCSContext.firstContext.injectionBinder.GetInstance<Localization>().uniformId);

        Player.Press("Start");
        Step("House", Player.WaitFor(() => Player.IsLoaded("05_House") && !Player.IsLoaded("04_Home"), 5f));

        House house = MVCSContext.firstContext.injectionBinder.GetInstance<House>();
        Engine.Run(4f);
        Player.Tap("BossTouch");
        Step("Alert", Player.WaitFor(() => house.state == House.State.Alert, 10f));

        Engine.Run(1f);
        foreach (string room in new[] { "kitchen", "gym", "truck" }) {
            Debug.LogFormat("[Walk] The {0} light flashes and its staff panics: {1}", room, Player.Find("AlertLight_" + room).activeSelf);
            Player.Tap("Staff_" + room);
        }
        Step("Crew aboard the truck", Player.WaitFor(() => house.state == House.State.ReadyForMissionLaunch, 20f));
        Step("Mission", Player.WaitFor(() => Player.IsLoaded("Mission_Truck_City") && !Player.IsLoaded("05_House"), 30f));

        MissionWalk.Truck();
        Step("Back home", Player.WaitFor(() => Player.IsLoaded("05_House") && !Player.IsLoaded("Mission_Truck_City"), 10f));
        return Engine.errors.Count == 0 ? 0 : 1;
    }

    private static void Step(string name, bool reached) {
        Debug.Log(reached ? "[Walk] Reached " + name : "[Walk] Did not reach " + name);
        if (!reached) {
            System.Environment.Exit(1);
        }
    }
}
