/// <summary>
/// A mission scene: its scene name (e.g. Mission_Truck_City) and the vehicle it is played with.
/// </summary>
public class MissionSceneData {
    public string id;
    public MissionVehicleId vehicle;
}
