using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// What the player has done, kept as JSON in the saved prefs.
/// </summary>
public class UserState {
    private const string PREFS_KEY = "userState";

    /// <summary>
    /// A room's hidden object collection: the items found in the current round and how often it
    /// was completed (0 to 3).
    /// </summary>
    public class Collection {
        public string id;
        public List<string> collectedItems = new List<string>();
        public int upgradeLevel;

        /// <summary>
        /// Level 0 wears the default helmet, 1 bronze, 2 silver and 3 gold.
        /// </summary>
        public CharacterHelmetId GetHelmetId() {
            switch (upgradeLevel) {
                case 1:
                    return CharacterHelmetId.Bronze;
                case 2:
                    return CharacterHelmetId.Silver;
                case 3:
                    return CharacterHelmetId.Gold;
                default:
                    return CharacterHelmetId.Default;
            }
        }
    }

    public class Purchases {
        public List<string> boughtPackages = new List<string>();
    }

    public List<Collection> collections = new List<Collection>();
    /// <summary>
    /// Markers of tutorial steps done, e.g. "tuth0f" (house tutorial) and "tutm0h" (first mission).
    /// </summary>
    public List<string> progressMarkers = new List<string>();
    public bool enableVideoAds;
    public bool enableSelectVehicle;
    /// <summary>
    /// Vehicle names (MissionVehicleId) the player may select.
    /// </summary>
    public List<string> unlockedVehicles = new List<string>();
    public Purchases purchases = new Purchases();

    /// <summary>
    /// The saved state, or a new one when nothing was saved yet.
    /// </summary>
    public static UserState Load() {
        if (!PlayerPrefs.HasKey(PREFS_KEY)) {
            return new UserState();
        }
        return JsonMapper.ToObject<UserState>(PlayerPrefs.GetString(PREFS_KEY));
    }

    public void Save() {
        PlayerPrefs.SetString(PREFS_KEY, JsonMapper.ToJson(this));
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 0 for a room without a collection yet.
    /// </summary>
    public int GetCollectionUpgradeLevel(string roomId) {
        Collection collection = collections.Find(obj => obj.id == roomId);
        return collection == null ? 0 : collection.upgradeLevel;
    }

    public bool HasProgressMarker(string marker) {
        return progressMarkers.Contains(marker);
    }

    public void AddProgressMarker(string marker) {
        if (!progressMarkers.Contains(marker)) {
            progressMarkers.Add(marker);
        }
    }

    public List<MissionVehicleId> GetUnlockedVehicles() {
        return unlockedVehicles.ConvertAll(name => (MissionVehicleId)Enum.Parse(typeof(MissionVehicleId), name));
    }
}
