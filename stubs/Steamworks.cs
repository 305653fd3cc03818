/*
 * Stands in for the Steam client and its API (Steamworks.NET): one fixed local user, signed in for
 * as long as the stand-in runs. The user's stats and achievements are kept for real and StoreStats
 * writes them to a file (SteamUserStats.FileName) that a later run starts from. Answers such as
 * RequestCurrentStats' come later: SteamAPI.RunCallbacks, which the host calls once at the start of
 * each frame, hands them to the callbacks made with Callback<T>.Create. SteamAPI.Shutdown ends this
 * run: it forgets the callbacks, the waiting answers and the loaded stats.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Steamworks
{
	public enum EResult { k_EResultOK = 1 }

	public enum EUniverse { k_EUniversePublic = 1 }

	public struct UserStatsReceived_t
	{
		public EResult m_eResult;
	}

	public static class SteamAPI
	{
		internal static List<object> s_Callbacks = new List<object>();
		static List<Action> s_Waiting = new List<Action>();

		internal static void Post<T>(T answer)
		{
			s_Waiting.Add(() =>
			{
				foreach (Callback<T> callback in s_Callbacks.OfType<Callback<T>>().ToList())
					callback.m_Func(answer);
			});
		}

		public static void RunCallbacks()
		{
			List<Action> due = s_Waiting;
			s_Waiting = new List<Action>();
			foreach (Action deliver in due)
				deliver();
		}

		public static void Shutdown()
		{
			s_Callbacks.Clear();
			s_Waiting.Clear();
			// Setting the place again forgets the loaded stats.
			SteamUserStats.FileName = SteamUserStats.FileName;
		}
	}

	public sealed class Callback<T>
	{
		public delegate void DispatchDelegate(T param);
		internal DispatchDelegate m_Func;

		public static Callback<T> Create(DispatchDelegate func)
		{
			Callback<T> callback = new Callback<T> { m_Func = func };
			SteamAPI.s_Callbacks.Add(callback);
			return callback;
		}
	}

	public static class SteamManager
	{
		public static bool Initialized { get { return true; } }
	}

	public static class SteamUtils
	{
		static Stopwatch s_Active = Stopwatch.StartNew();

		public static EUniverse GetConnectedUniverse() { return EUniverse.k_EUniversePublic; }

		public static uint GetSecondsSinceAppActive() { return (uint)s_Active.Elapsed.TotalSeconds; }
	}

	public static class SteamUser
	{
		public static ulong GetSteamID() { return 76561197960265729; }
	}

	public static class SteamFriends
	{
		public static void ActivateGameOverlay(string pchDialog)
		{
			Console.WriteLine("Steam overlay opens: " + pchDialog);
		}
	}

	public static class SteamUserStats
	{
		static string s_FileName = "steam.stats";
		static Dictionary<string, float> s_Stats;
		// Each achievement's progress, 0 to 1, and the unlocked ones.
		static Dictionary<string, float> s_Achievements;
		static HashSet<string> s_Unlocked;

		// Setting it forgets the loaded stats, so the next call reads the file at that place.
		public static string FileName
		{
			get { return s_FileName; }
			set { s_FileName = value; s_Stats = null; }
		}

		static void Load()
		{
			if (s_Stats != null)
				return;
			s_Stats = new Dictionary<string, float>();
			s_Achievements = new Dictionary<string, float>();
			s_Unlocked = new HashSet<string>();
			if (!File.Exists(s_FileName))
				return;
			foreach (string line in File.ReadAllLines(s_FileName))
			{
				string[] f = line.Split('\t');
				if (f[0] == "unlocked")
					s_Unlocked.Add(f[1]);
				else
					(f[0] == "stat" ? s_Stats : s_Achievements)[f[1]] = float.Parse(f[2], CultureInfo.InvariantCulture);
			}
		}

		public static bool RequestCurrentStats()
		{
			SteamAPI.Post(new UserStatsReceived_t { m_eResult = EResult.k_EResultOK });
			return true;
		}

		public static bool SetStat(string pchName, float fData)
		{
			Load();
			s_Stats[pchName] = fData;
			return true;
		}

		public static bool IndicateAchievementProgress(string pchName, uint nCurProgress, uint nMaxProgress)
		{
			Load();
			if (s_Unlocked.Contains(pchName))
				return false;
			s_Achievements[pchName] = (float)nCurProgress / nMaxProgress;
			return true;
		}

		public static bool SetAchievement(string pchName)
		{
			Load();
			s_Unlocked.Add(pchName);
			return true;
		}

		public static bool GetAchievementAchievedPercent(string pchName, out float pflPercent)
		{
			Load();
			if (s_Unlocked.Contains(pchName))
			{
				pflPercent = 1f;
				return true;
			}
			return s_Achievements.TryGetValue(pchName, out pflPercent);
		}

		public static bool ResetAllStats(bool bAchievementsToo)
		{
			Load();
			s_Stats.Clear();
			if (bAchievementsToo)
			{
				s_Achievements.Clear();
				s_Unlocked.Clear();
			}
			return true;
		}

		public static bool StoreStats()
		{
			Load();
			File.WriteAllLines(s_FileName,
				s_Stats.Select(p => "stat\t" + p.Key + "\t" + p.Value.ToString("R", CultureInfo.InvariantCulture)).Concat(
				s_Achievements.Select(p => "achievement\t" + p.Key + "\t" + p.Value.ToString("R", CultureInfo.InvariantCulture))).Concat(
				s_Unlocked.Select(name => "unlocked\t" + name)));
			return true;
		}
	}
}
