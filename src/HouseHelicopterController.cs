/// <summary>
/// The helicopter in the house.
/// </summary>
public class HouseHelicopterController : HouseVehicleController {
}
