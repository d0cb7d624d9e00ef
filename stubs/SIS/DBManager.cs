// Stand-in for the shop plug-in's local database (DBManager) and its SimpleJSON values, in memory.
using System.Collections.Generic;
using SIS.SimpleJSON;

namespace SIS.SimpleJSON {
    public class JSONNode {
        public int AsInt { get; protected set; }
    }

    public class JSONData : JSONNode {
        public JSONData(int value) { AsInt = value; }
    }
}

namespace SIS {
    public static class DBManager {
        private static readonly Dictionary<string, JSONNode> playerData = new();
        private static readonly Dictionary<string, int> purchases = new();

        public static JSONNode GetPlayerData(string key) {
            return playerData.TryGetValue(key, out JSONNode value) ? value : null;
        }

        public static void SetPlayerData(string key, JSONNode value) { playerData[key] = value; }

        public static void IncreaseVirtualPurchase(string id, int amount) { purchases[id] = GetPurchase(id) + amount; }

        public static int GetPurchase(string id) {
            return purchases.TryGetValue(id, out int count) ? count : 0;
        }

        public static void ClearAll() {
            playerData.Clear();
            purchases.Clear();
        }
    }
}
