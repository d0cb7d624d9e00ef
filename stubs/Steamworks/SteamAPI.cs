// Stand-in for the Steamworks.NET client: call results queued in memory, delivered by RunCallbacks.
using System;
using System.Collections.Generic;

namespace Steamworks {
    public struct SteamAPICall_t { public ulong m_SteamAPICall; }

    public static class SteamAPI {
        private static readonly List<(ulong call, object result, bool ioFailure)> pending = new();
        internal static readonly Dictionary<ulong, Action<object, bool>> handlers = new();
        private static ulong lastCall;

        public static bool Init() { return true; }

        // Clears boards and pending calls, for tests.
        public static void Shutdown() {
            pending.Clear();
            handlers.Clear();
            lastCall = 0;
            SteamUserStats.Clear();
        }

        // In call order; results posted meanwhile wait for the next run.
        public static void RunCallbacks() {
            foreach (var p in pending.ToArray()) {
                if (!handlers.Remove(p.call, out Action<object, bool> handler)) continue;
                pending.Remove(p);
                handler(p.result, p.ioFailure);
            }
        }

        internal static SteamAPICall_t Post(object result, bool ioFailure) {
            pending.Add((++lastCall, result, ioFailure));
            return new SteamAPICall_t { m_SteamAPICall = lastCall };
        }
    }

    public class CallResult<T> {
        public delegate void APIDispatchDelegate(T param, bool bIOFailure);

        public void Set(SteamAPICall_t call, APIDispatchDelegate func) {
            SteamAPI.handlers[call.m_SteamAPICall] = (r, failed) => func((T)r, failed);
        }
    }
}
