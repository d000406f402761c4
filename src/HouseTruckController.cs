/// <summary>
/// Subclasses HouseVehicleController without adding or overriding any members.
/// </summary>
public class HouseTruckController : HouseVehicleController {
}
