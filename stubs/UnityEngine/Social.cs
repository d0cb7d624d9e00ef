// Stand-in for the Unity engine's Social API and its local platform: one signed-in local user and
// in-memory leaderboards, as Unity offers where no social service is active.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms {
    public interface IUserProfile {
        string userName { get; }
        string id { get; }
    }

    /// <summary>
    /// Unity's ILocalUser also has authenticated, friends and underage, but this stub declares only
    /// Authenticate.
    /// </summary>
    public interface ILocalUser : IUserProfile {
        void Authenticate(Action<bool> callback);
    }

    public interface IScore {
        string userID { get; }
        long value { get; }
    }

    /// <summary>
    /// Unity's ILeaderboard also has members such as userScope, range, timeScope, loading,
    /// localUserScore and title, but this stub keeps only id, scores and LoadScores.
    /// </summary>
    public interface ILeaderboard {
        string id { get; set; }
        IScore[] scores { get; }
        void LoadScores(Action<bool> callback);
    }
}

namespace UnityEngine {
    public static class Social {
        private class LocalUser : ILocalUser {
            public string userName { get { return Environment.UserName; } }
            public string id { get { return "local"; } }
            public bool authenticated { get; set; }

            public void Authenticate(Action<bool> callback) {
                authenticated = true;
                callback(true);
            }
        }

        private class Score : IScore {
            public string userID { get; set; }
            public long value { get; set; }
        }

        private class Board : ILeaderboard {
            public string id { get; set; }
            public IScore[] scores { get; private set; } = new IScore[0];

            public void LoadScores(Action<bool> callback) {
                bool known = boards.TryGetValue(id ?? "", out Dictionary<string, long> board);
                if (known) scores = board.OrderByDescending(s => s.Value).Select(s => new Score { userID = s.Key, value = s.Value }).ToArray();
                callback(known);
            }
        }

        private static LocalUser user = new LocalUser();
        private static readonly Dictionary<string, Dictionary<string, long>> boards = new Dictionary<string, Dictionary<string, long>>();

        public static ILocalUser localUser { get { return user; } }

        public static ILeaderboard CreateLeaderboard() { return new Board(); }

        public static void ReportScore(long score, string board, Action<bool> callback) {
            if (!user.authenticated || board == null) {
                callback(false);
                return;
            }
            if (!boards.ContainsKey(board)) boards[board] = new Dictionary<string, long>();
            boards[board].TryGetValue(user.id, out long best);
            boards[board][user.id] = Math.Max(best, score);
            callback(true);
        }

        public static void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback) {
            callback(userIDs.Contains(user.id) ? new IUserProfile[] { user } : new IUserProfile[0]);
        }

        internal static void Reset() {
            user = new LocalUser();
            boards.Clear();
        }
    }
}
