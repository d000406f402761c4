using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// Loads the configuration and answers the lookups the game makes in it.
/// </summary>
public class ConfigService {
    private const string CONFIGURATION_PATH = "Config/configuration";

    public Configuration configuration;

    /// <summary>
    /// LitJson turns only numbers into enums; the configuration names them, so names are parsed here.
    /// </summary>
    static ConfigService() {
        JsonMapper.RegisterImporter<string, MissionVehicleId>(name => (MissionVehicleId)Enum.Parse(typeof(MissionVehicleId), name));
        JsonMapper.RegisterImporter<string, HiddenObjectSizeId>(name => (HiddenObjectSizeId)Enum.Parse(typeof(HiddenObjectSizeId), name));
    }

    public Configuration Load() {
        TextAsset asset = Resources.Load<TextAsset>(CONFIGURATION_PATH);
        configuration = JsonMapper.ToObject<Configuration>(asset.text);
        return configuration;
    }

    public Dictionary<string, RoomData> GetRooms() {
        return configuration.hiddenObject.rooms;
    }

    public List<Configuration.Purchase.Package> GetPurchasePackages() {
        return configuration.purchases.packages;
    }
}
