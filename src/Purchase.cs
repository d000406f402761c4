/// <summary>
/// The package that PURCHASE_ADD_PACKAGE records as bought.
/// </summary>
public class Purchase {
    public Configuration.Purchase.Package packageToAdd;
}
