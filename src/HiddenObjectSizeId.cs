/// <summary>
/// The two sizes of hidden object, Small and Large.
/// </summary>
public enum HiddenObjectSizeId {
    Small,
    Large
}
