// Stand-in for Steamworks.NET (the Steam client): the user's stats and achievements kept in SteamUserStats.json in the data folder, callbacks queued and delivered on SteamAPI.RunCallbacks.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;

namespace Steamworks {
	public static class SteamAPI {
		public static bool clientRunning = false;

		internal static bool initialized;
		internal static readonly List<Action<object>> callbacks = new List<Action<object>>();
		static readonly Queue<object> pending = new Queue<object>();

		public static bool RestartAppIfNecessary(AppId_t ownAppID) { return false; }

		public static bool Init() {
			initialized = clientRunning;
			return initialized;
		}

		public static void Shutdown() {
			initialized = false;
			pending.Clear();
			callbacks.Clear();
		}

		public static void RunCallbacks() {
			while (pending.Count > 0) {
				object result = pending.Dequeue();
				foreach (Action<object> callback in callbacks.ToArray()) {
					callback(result);
				}
			}
		}

		internal static bool Queue(object result) {
			if (initialized) {
				pending.Enqueue(result);
			}
			return initialized;
		}
	}

	public static class SteamUtils {
		// The running game's id, as the client reports it: any id that is not Invalid.
		public static AppId_t GetAppID() { return new AppId_t(1); }
	}

	public static class SteamClient {
		// Steam sends warnings only to a game launched with -debug_steamapi, which this client never is.
		public static void SetWarningMessageHook(SteamAPIWarningMessageHook_t function) {}
	}

	public static class SteamUserStats {
		public static readonly Dictionary<string, int> stats = new Dictionary<string, int>();
		public static readonly HashSet<string> achievements = new HashSet<string>();
		static readonly List<string> unstored = new List<string>();

		// What the Steam servers keep of the user between launches: written by StoreStats, read by RequestCurrentStats.
		class Stored { public Dictionary<string, int> stats { get; set; } public HashSet<string> achievements { get; set; } }
		static string StoredFile { get { return Path.Combine(UnityEngine.Application.persistentDataPath, "SteamUserStats.json"); } }

		static ulong GameID { get { return (ulong)new CGameID(SteamUtils.GetAppID()); } }

		public static bool RequestCurrentStats() {
			if (SteamAPI.initialized) {
				stats.Clear();
				achievements.Clear();
				if (File.Exists(StoredFile)) {
					Stored stored = JsonSerializer.Deserialize<Stored>(File.ReadAllText(StoredFile));
					foreach (KeyValuePair<string, int> stat in stored.stats) {
						stats[stat.Key] = stat.Value;
					}
					achievements.UnionWith(stored.achievements);
				}
			}
			return SteamAPI.Queue(new UserStatsReceived_t { m_nGameID = GameID, m_eResult = EResult.k_EResultOK });
		}

		public static bool SetStat(string pchName, int nData) {
			if (SteamAPI.initialized) {
				stats[pchName] = nData;
			}
			return SteamAPI.initialized;
		}

		public static bool GetStat(string pchName, out int pData) {
			stats.TryGetValue(pchName, out pData);
			return SteamAPI.initialized;
		}

		public static bool SetAchievement(string pchName) {
			if (SteamAPI.initialized && achievements.Add(pchName)) {
				unstored.Add(pchName);
			}
			return SteamAPI.initialized;
		}

		public static bool GetAchievement(string pchName, out bool pbAchieved) {
			pbAchieved = achievements.Contains(pchName);
			return SteamAPI.initialized;
		}

		public static bool StoreStats() {
			if (!SteamAPI.Queue(new UserStatsStored_t { m_nGameID = GameID, m_eResult = EResult.k_EResultOK })) {
				return false;
			}
			File.WriteAllText(StoredFile, JsonSerializer.Serialize(new Stored { stats = stats, achievements = achievements }));
			foreach (string name in unstored) {
				SteamAPI.Queue(new UserAchievementStored_t { m_nGameID = GameID, m_rgchAchievementName = name });
			}
			unstored.Clear();
			return true;
		}
	}

	public struct AppId_t {
		public static readonly AppId_t Invalid = new AppId_t(0);
		internal readonly uint m_AppId;
		internal AppId_t(uint value) { m_AppId = value; }
	}

	public struct CGameID {
		readonly ulong m_GameID;
		public CGameID(AppId_t nAppID) { m_GameID = nAppID.m_AppId; }
		public static explicit operator ulong(CGameID that) { return that.m_GameID; }
	}

	public struct UserStatsReceived_t {
		public ulong m_nGameID;
		public EResult m_eResult;
	}

	public struct UserStatsStored_t {
		public ulong m_nGameID;
		public EResult m_eResult;
	}

	public struct UserAchievementStored_t {
		public ulong m_nGameID;
		public string m_rgchAchievementName;
		public uint m_nCurProgress;
		public uint m_nMaxProgress;
	}

	public sealed class Callback<T> {
		public delegate void DispatchDelegate(T param);

		Callback() {}

		public static Callback<T> Create(DispatchDelegate func) {
			SteamAPI.callbacks.Add(result => {
				if (result is T) {
					func((T)result);
				}
			});
			return new Callback<T>();
		}
	}

	public enum EResult {
		k_EResultOK = 1,
		k_EResultInvalidParam = 8,
	}

	public delegate void SteamAPIWarningMessageHook_t(int nSeverity, StringBuilder pchDebugText);
}
