/// <summary>
/// The truck in the house.
/// </summary>
public class HouseTruckController : HouseVehicleController {
}
