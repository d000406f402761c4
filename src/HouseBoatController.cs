/// <summary>
/// The boat in the house.
/// </summary>
public class HouseBoatController : HouseVehicleController {
}
