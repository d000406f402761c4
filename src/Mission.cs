using System.Collections.Generic;

/// <summary>
/// The mission picked in the house and what earlier missions left behind.
/// </summary>
public class Mission {
    public MissionSceneData selectedScene;
    public List<MissionLocationData> recentLocations = new List<MissionLocationData>();
    /// <summary>
    /// Null until the first mission picked a location.
    /// </summary>
    public MissionTypeId? lastMissionType;
    public string lastRescuedCatSkinId;

    public List<string> recentLocationIds {
        get { return recentLocations.ConvertAll(location => location.id); }
    }
}
