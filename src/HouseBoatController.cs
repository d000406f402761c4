/// <summary>
/// The house's boat, taking all of its behaviour from HouseVehicleController.
/// </summary>
public class HouseBoatController : HouseVehicleController {
}
