using System.Collections.Generic;

/// <summary>
/// A mission location as the mission model remembers it; options hold per-location extras such as
/// "catSkin".
/// </summary>
public class MissionLocationData {
    public string id;
    public MissionTypeId type;
    public Dictionary<string, string> options = new Dictionary<string, string>();
}
