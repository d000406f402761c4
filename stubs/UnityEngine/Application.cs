// Stand-in for the Unity engine's Application, SystemLanguage, Handheld and AudioListener (no device).
namespace UnityEngine {
    public static class Application {
        public static SystemLanguage systemLanguage = SystemLanguage.English;   // set by the host

        // Stand-in only: true once the game asked to quit.
        public static bool quitRequested;

        public static void Quit() {
            quitRequested = true;
            Debug.Log("[Application] Quit requested");
        }

        internal static void Reset() {
            systemLanguage = SystemLanguage.English;
            quitRequested = false;
            AudioListener.volume = 1f;
        }
    }

    public enum SystemLanguage {
        Afrikaans = 0,
        Arabic = 1,
        Basque = 2,
        Belarusian = 3,
        Bulgarian = 4,
        Catalan = 5,
        Chinese = 6,
        Czech = 7,
        Danish = 8,
        Dutch = 9,
        English = 10,
        Estonian = 11,
        Faroese = 12,
        Finnish = 13,
        French = 14,
        German = 15,
        Greek = 16,
        Hebrew = 17,
        Hungarian = 18,
        Icelandic = 19,
        Indonesian = 20,
        Italian = 21,
        Japanese = 22,
        Korean = 23,
        Latvian = 24,
        Lithuanian = 25,
        Norwegian = 26,
        Polish = 27,
        Portuguese = 28,
        Romanian = 29,
        Russian = 30,
        SerboCroatian = 31,
        Slovak = 32,
        Slovenian = 33,
        Spanish = 34,
        Swedish = 35,
        Thai = 36,
        Turkish = 37,
        Ukrainian = 38,
        Vietnamese = 39,
        ChineseSimplified = 40,
        Unknown = 42
    }

    public enum FullScreenMovieControlMode {
        CancelOnInput
    }

    public static class Handheld {
        // No video output here: logs the call and returns at once, as after the movie.
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode) {
            Debug.Log("[Handheld] PlayFullScreenMovie " + path + " (" + controlMode + ")");
            return true;
        }
    }

    public static class AudioListener {
        public static float volume = 1f;
    }
}
