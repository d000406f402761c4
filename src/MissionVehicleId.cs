public enum MissionVehicleId {
    Truck,
    Boat,
    Helicopter
}

/// <summary>
/// Each vehicle stands in its own room of the house; these are that room's ids in the configuration.
/// </summary>
public static class MissionVehicleIdExtensions {
    const string TRUCK_ROOM_ID = "truck";
    const string BOAT_ROOM_ID = "boat";
    const string HELICOPTER_ROOM_ID = "helicopter";

    public static string GetRoomId(this MissionVehicleId vehicleId) {
        switch (vehicleId) {
            case MissionVehicleId.Boat:
                return BOAT_ROOM_ID;
            case MissionVehicleId.Helicopter:
                return HELICOPTER_ROOM_ID;
            default:
                return TRUCK_ROOM_ID;
        }
    }
}
