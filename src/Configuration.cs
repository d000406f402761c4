using System.Collections.Generic;

/// <summary>
/// The game's configuration, read by ConfigService from Resources/Config/configuration.json.
/// </summary>
public class Configuration {

    public class HiddenObject {
        public class Item {
            public HiddenObjectSizeId size;
        }

        /// <summary>
        /// Room id -> room.
        /// </summary>
        public Dictionary<string, RoomData> rooms = new Dictionary<string, RoomData>();
        /// <summary>
        /// Room id -> the ids of the items hidden in that room.
        /// </summary>
        public Dictionary<string, List<string>> collections = new Dictionary<string, List<string>>();
        /// <summary>
        /// Item id -> item.
        /// </summary>
        public Dictionary<string, Item> items = new Dictionary<string, Item>();
    }

    public class Purchase {
        public class Package {
            public string id;
            /// <summary>
            /// Packages that buying this one makes owned as well.
            /// </summary>
            public List<string> unlockedPackages = new List<string>();
            public List<string> unlockedRooms = new List<string>();
        }

        public List<Package> packages = new List<Package>();
    }

    /// <summary>
    /// Durations in seconds.
    /// </summary>
    public class Mission {
        public float missionTravelTimeoutMin;
        public float missionTravelTimeoutMax;
        public float fireFightDuration;
        public float catRescueDuration;
        public float heliFireFightDuration;
        public float boatFireFightDuration;
        public List<MissionSceneData> scenes = new List<MissionSceneData>();
    }

    public HiddenObject hiddenObject = new HiddenObject();
    public Purchase purchases = new Purchase();
    public Mission mission = new Mission();
}
