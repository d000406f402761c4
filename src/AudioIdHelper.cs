using System.Collections.Generic;

public static class AudioIdHelper {
    /// <summary>
    /// The supported languages spoken mainly in Europe get the European alarm sound.
    /// </summary>
    static readonly List<string> europeanLanguages = new List<string> { "de", "es", "fr", "it", "nl", "pt", "sv" };

    public static bool UseEuropeanSound(string language) {
        return europeanLanguages.Contains(language);
    }
}
