// Stand-in for the Play Games plug-in's sign-in setup: Social calls stay on the engine's local platform.
using UnityEngine;

namespace GooglePlayGames.BasicApi {
    public class PlayGamesClientConfiguration {
        public class Builder {
            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
        }
    }
}

namespace GooglePlayGames {
    using GooglePlayGames.BasicApi;

    public static class PlayGamesPlatform {
        public static bool DebugLogEnabled;

        // The configuration has no settings to apply.
        public static void InitializeInstance(PlayGamesClientConfiguration config) { }

        public static void Activate() {
            if (DebugLogEnabled) Debug.Log("Play Games active");
        }
    }
}
