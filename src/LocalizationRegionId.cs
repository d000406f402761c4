/// <summary>
/// Two localization regions; World, with value zero, is the enum's default.
/// </summary>
public enum LocalizationRegionId {
    World,
    Asia
}
