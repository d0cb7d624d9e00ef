// Stand-in for the Steamworks.NET leaderboard and friends API: in-memory boards, the local user only.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Steamworks {
    public struct SteamLeaderboard_t { public ulong m_SteamLeaderboard; }
    public struct SteamLeaderboardEntries_t { public ulong m_SteamLeaderboardEntries; }
    public struct CSteamID { public ulong m_SteamID; }
    public struct LeaderboardFindResult_t { public SteamLeaderboard_t m_hSteamLeaderboard; public byte m_bLeaderboardFound; }
    public struct LeaderboardScoreUploaded_t { public byte m_bSuccess; }
    public struct LeaderboardScoresDownloaded_t { public SteamLeaderboardEntries_t m_hSteamLeaderboardEntries; }
    public struct LeaderboardEntry_t { public CSteamID m_steamIDUser; public int m_nScore; }
    public enum ELeaderboardDataRequest { k_ELeaderboardDataRequestGlobal }
    public enum ELeaderboardUploadScoreMethod { k_ELeaderboardUploadScoreMethodKeepBest }

    public static class SteamUserStats {
        private static readonly Dictionary<string, ulong> handles = new();
        private static readonly Dictionary<ulong, Dictionary<ulong, int>> boards = new();
        private static readonly Dictionary<ulong, LeaderboardEntry_t[]> downloads = new();

        internal static void Clear() { handles.Clear(); boards.Clear(); downloads.Clear(); }

        // Creates the board on first use; an empty name is not found.
        public static SteamAPICall_t FindLeaderboard(string name) {
            var result = new LeaderboardFindResult_t();
            // In Steamworks, FindLeaderboard reports an unknown name as not found; creating a
            // board is FindOrCreateLeaderboard's job.
            if (!string.IsNullOrEmpty(name)) {
                if (!handles.TryGetValue(name, out ulong h)) {
                    handles[name] = h = (ulong)handles.Count + 1;
                    boards[h] = new();
                }
                result.m_hSteamLeaderboard.m_SteamLeaderboard = h;
                result.m_bLeaderboardFound = 1;
            }
            return SteamAPI.Post(result, false);
        }

        // KeepBest, the only method: a lower score leaves the stored one.
        public static SteamAPICall_t UploadLeaderboardScore(SteamLeaderboard_t board, ELeaderboardUploadScoreMethod method, int score, int[] details, int detailsCount) {
            bool known = boards.TryGetValue(board.m_SteamLeaderboard, out var scores);
            ulong me = SteamFriends.LocalUser.m_SteamID;
            if (known && (!scores.TryGetValue(me, out int best) || score > best)) scores[me] = score;
            // Only m_bSuccess is reported and details are never stored; Steamworks also reports
            // the new score, the rank and whether the score changed.
            return SteamAPI.Post(new LeaderboardScoreUploaded_t { m_bSuccess = (byte)(known ? 1 : 0) }, false);
        }

        // Ranks start..end, 1-based, best first, snapshot now; unknown board: IO failure.
        public static SteamAPICall_t DownloadLeaderboardEntries(SteamLeaderboard_t board, ELeaderboardDataRequest request, int start, int end) {
            if (!boards.TryGetValue(board.m_SteamLeaderboard, out var scores))
                return SteamAPI.Post(new LeaderboardScoresDownloaded_t(), true);
            ulong h = (ulong)downloads.Count + 1;
            downloads[h] = scores.OrderByDescending(s => s.Value).Skip(start - 1).Take(end - start + 1)
                .Select(s => new LeaderboardEntry_t { m_steamIDUser = new CSteamID { m_SteamID = s.Key }, m_nScore = s.Value }).ToArray();
            var result = new LeaderboardScoresDownloaded_t();
            result.m_hSteamLeaderboardEntries.m_SteamLeaderboardEntries = h;
            return SteamAPI.Post(result, false);
        }

        /// <summary>
        /// details stays unfilled here; Steamworks copies the entry's detail values into it.
        /// </summary>
        public static bool GetDownloadedLeaderboardEntry(SteamLeaderboardEntries_t entries, int index, out LeaderboardEntry_t entry, int[] details, int detailsMax) {
            downloads.TryGetValue(entries.m_SteamLeaderboardEntries, out var got);
            bool has = got != null && index >= 0 && index < got.Length;
            entry = has ? got[index] : default;
            return has;
        }
    }

    public static class SteamFriends {
        internal static readonly CSteamID LocalUser = new CSteamID { m_SteamID = 1 };

        public static string GetFriendPersonaName(CSteamID id) {
            // Only the local user has a name here, the operating system's user name; Steamworks
            // returns the Steam persona name.
            return id.m_SteamID == LocalUser.m_SteamID ? Environment.UserName : "";
        }
    }
}
