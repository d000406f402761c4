/// <summary>
/// One package as the shop popup shows it.
/// </summary>
public class IAPPackageData {
    public string id;
    public string price;
    public bool purchased;
}
