/// <summary>
/// Which skins dress a Spine character: the figure, its uniform and helmet, and the region (boss).
/// </summary>
public class CharacterSkinData {
    public string character;
    public CharacterUniformId uniform;
    public CharacterHelmetId helmet;
    public LocalizationRegionId region;
}
