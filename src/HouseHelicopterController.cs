/// <summary>
/// The house's helicopter, taking all of its behaviour from HouseVehicleController.
/// </summary>
public class HouseHelicopterController : HouseVehicleController {
}
