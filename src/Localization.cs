using System.Collections.Generic;

/// <summary>
/// The region and uniform that follow from the current language.
/// </summary>
public class Localization {
    static readonly List<string> asianLanguages = new List<string> { "zh", "ja", "ko", "th" };

    public CharacterUniformId uniformId = CharacterUniformId.Uniform1;
    public LocalizationRegionId regionId = LocalizationRegionId.World;

    /// <summary>
    /// Asia for zh, ja, ko and th, else World; Asia wears Uniform3, European-sound languages
    /// Uniform2, the rest Uniform1.
    /// </summary>
    public void SetLanguage(string languageCode) {
        regionId = asianLanguages.Contains(languageCode) ? LocalizationRegionId.Asia : LocalizationRegionId.World;
        if (regionId == LocalizationRegionId.Asia) {
            uniformId = CharacterUniformId.Uniform3;
        } else if (AudioIdHelper.UseEuropeanSound(languageCode)) {
            uniformId = CharacterUniformId.Uniform2;
        } else {
            uniformId = CharacterUniformId.Uniform1;
        }
    }
}
