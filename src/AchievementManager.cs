/*
 * The scene's achievements. It creates the Steam integration, initialises it at start, updates it
 * each frame and shuts it down when destroyed; its static calls hand on to it. The scene sets, per
 * achievement, the maximum count and the stat name that progress is mirrored to.
 */
using System.Collections.Generic;
using UnityEngine;

public class AchievementManager : MonoBehaviour
{
	public enum Achievement
	{
		FirstPhoto,
		PhotoAlbum,
		RockThrower,
		WalkTogether,
		NUM
	}

	[System.Serializable]
	public class AchievementPercentage
	{
		public Achievement m_Achievement;
		public float m_MaxCount;
		public string m_StatName;
	}

	[System.Serializable]
	public class AchievementPercentageList
	{
		public List<AchievementPercentage> m_Entries = new List<AchievementPercentage>();

		AchievementPercentage Find(string name)
		{
			return m_Entries.Find(entry => entry.m_Achievement.ToString() == name);
		}

		public float GetMaxCount(string name)
		{
			AchievementPercentage entry = Find(name);
			return entry == null ? 0f : entry.m_MaxCount;
		}

		// An unlisted achievement has no stat.
		public string GetStatName(string name)
		{
			AchievementPercentage entry = Find(name);
			return entry == null ? null : entry.m_StatName;
		}
	}

	// One achievement's local state, kept in the preferences store under its name, an underscore
	// and the integration's current ID.
	public class AchievementInfo
	{
		public string m_Identifier;
		public string m_Title;
		public string m_Description;
		public string m_Icon;
		public float m_CompletionPercent;
		public bool m_Completed;
		string m_Key;

		public AchievementInfo(Achievement achievement, string title, string description, string icon)
		{
			m_Identifier = achievement.ToString();
			m_Title = title;
			m_Description = description;
			m_Icon = icon;
			m_Key = m_Identifier + "_" + m_This.m_Integration.GetID();
			m_CompletionPercent = PreviewLabs.PlayerPrefs.SystemGetFloat(m_Key);
			m_Completed = m_CompletionPercent >= 1f;
		}

		public void Save()
		{
			PreviewLabs.PlayerPrefs.SystemSetFloat(m_Key, m_CompletionPercent);
		}
	}

	public static AchievementManager m_This;
	public AchievementPercentageList m_AchievementPercentageList = new AchievementPercentageList();
	IAchievementIntegration m_Integration;

	void Awake()
	{
		m_This = this;
		m_Integration = new SteamAchievementIntegration();
	}

	void Start()
	{
		m_Integration.Initialize();
	}

	void Update()
	{
		m_Integration.Update();
	}

	void OnDestroy()
	{
		m_Integration.ShutDown();
	}

	public static void UpdateAchievementProgress(Achievement achievement, float progress)
	{
		m_This.m_Integration.UpdateAchievementProgress(achievement.ToString(), progress);
	}

	public static void UnlockAchievement(Achievement achievement)
	{
		m_This.m_Integration.UnlockAchievement(achievement.ToString());
	}

	public static float GetAchievementProgress(Achievement achievement)
	{
		return m_This.m_Integration.GetAchievementProgress(achievement.ToString());
	}

	public static void ResetAchievements()
	{
		m_This.m_Integration.Reset();
	}

	public static void ShowAchievementPage()
	{
		m_This.m_Integration.ShowAchievementPage();
	}

	public static string GetID()
	{
		return m_This.m_Integration.GetID();
	}
}
