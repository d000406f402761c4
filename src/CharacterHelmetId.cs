/// <summary>
/// The helmet tiers, from no helmet through Default to Bronze, Silver and Gold.
/// </summary>
public enum CharacterHelmetId {
    None,
    Default,
    Bronze,
    Silver,
    Gold
}
