/*
 * Keeps achievement progress in step between locally saved prefs and the Steam user stats service.
 * Initialize registers a callback and asks Steam for the current user's stats. When that callback
 * reports success, each achievement is reconciled in whichever direction is behind, and the cached
 * ID switches from its default to the Steam ID. Until then, progress updates and resets do
 * nothing. Local progress is stored under the achievement name joined to ID with an underscore.
 */
using UnityEngine;
using Steamworks;

public class SteamAchievementIntegration : IAchievementIntegration
{
    string m_ID = "DEV";
    public string ID
    {
        get
        {
            return m_ID;
        }
    }

    AchievementManager.AchievementInfo[] m_Achievements;

    Callback<UserStatsReceived_t> m_UserStatsReceived;

    /// <summary>
    /// Set only by UserStatsReceived. It gates Reset, UpdateAchievementProgress and GetID, so
    /// nothing is written to Steam before the stats request succeeds.
    /// </summary>
    bool m_UserDataReceived = false;

    #region IAchievementIntegration override

    void IAchievementIntegration.Initialize()
    {
        if (SteamManager.Initialized)
        {
            Debug.Log("Steam Universe: " + SteamUtils.GetConnectedUniverse().ToString());

            // The Callback is kept in a field so the registration stays referenced.
            // UserStatsReceived runs later, once RequestCurrentStats is answered, not inside this
            // call.
            m_UserStatsReceived = Callback<UserStatsReceived_t>.Create(UserStatsReceived);
            SteamUserStats.RequestCurrentStats();
        }
    }

    void IAchievementIntegration.ShutDown()
    {
        if (SteamManager.Initialized)
        {
            SteamUserStats.SetStat("TIME PLAYED", SteamUtils.GetSecondsSinceAppActive());
            m_UserStatsReceived = null;
        }
    }

    void IAchievementIntegration.Reset()
    {
        if (m_UserDataReceived)
        {
            // Passing true also clears achievements, and StoreStats then sends the reset to Steam.
            SteamUserStats.ResetAllStats(true);
            SteamUserStats.StoreStats();
        }
    }

    void IAchievementIntegration.UpdateAchievementProgress(string achievement, float progress)
    {
        if (SteamManager.Initialized && m_UserDataReceived)
        {
            string identifier = achievement + "_" + ID;
            float curProgress = 0.0f;
            if (PreviewLabs.PlayerPrefs.SystemHasKey(identifier))
            {
                curProgress = PreviewLabs.PlayerPrefs.SystemGetFloat(identifier);
            }

            Debug.LogError("Achievement: " + achievement + " Current Progress: " + curProgress + " New Progress: " + progress);
            //  before updating with steamapis, make sure that we are not going backwards in progress
            bool updateProcess = (progress >= 0.01f && curProgress < 0.01f) ||
                                 (progress >= 0.50f && curProgress < 0.50f) ||
                                 (progress >= 0.90f && curProgress < 0.90f);

            // A progress notice is sent only when progress crosses 1%, 50% or 90% upward from the
            // stored value. Example: stored 0.40 and new 0.55 crosses 0.50, so Steam gets 55 of
            // 100. Stored 0.55 and new 0.60 crosses nothing, so no notice is sent.
            if (updateProcess)
            {
                SteamUserStats.IndicateAchievementProgress(achievement, (uint)(progress * 100.0f), 100);
            }

            // The stat mirrors progress scaled to the achievement's maximum count. Example:
            // progress 0.5 with a max of 20 sets the stat to 10. Achievements with no stat name
            // skip SetStat.
            float curStat = progress * AchievementManager.m_This.m_AchievementPercentageList.GetMaxCount(achievement);
            
            string statName = AchievementManager.m_This.m_AchievementPercentageList.GetStatName(achievement);

            if (!string.IsNullOrEmpty(statName))
            {
                SteamUserStats.SetStat(statName, curStat);
            }

            // The stored value is replaced in every case, so the next call's threshold test
            // compares against this progress.
            PreviewLabs.PlayerPrefs.SystemSetFloat(identifier, progress);
            PreviewLabs.PlayerPrefs.Flush();
        }
    }

    void IAchievementIntegration.UnlockAchievement(string achievement)
    {
        if (SteamManager.Initialized)
        {
            // Unlocks and uploads at once; unlike progress updates, this does not wait for the
            // stats request to succeed.
            SteamUserStats.SetAchievement(achievement);
            SteamUserStats.StoreStats();
        }
    }

    float IAchievementIntegration.GetAchievementProgress(string achievement)
    {
        if (SteamManager.Initialized)
        {
            string identifier = achievement + "_" + ID;

            float curProgress = 0.0f;

            // The key uses the current ID, which stays at its default until stats are received.
            curProgress = PreviewLabs.PlayerPrefs.SystemGetFloat(identifier);

            return curProgress;
        }

        return 0.0f;
    }

    void IAchievementIntegration.Update()
    {
        
    }

    void IAchievementIntegration.ShowAchievementPage()
    {
        SteamFriends.ActivateGameOverlay("Achievements");
    }

    string IAchievementIntegration.GetID()
    {
        if (SteamManager.Initialized && m_UserDataReceived)
        {
            return ID;
        }
        return string.Empty;
    }

    bool IAchievementIntegration.IsLoggedIn()
    {
        return true;
    }

    void IAchievementIntegration.LogIn()
    {
    }

    void IAchievementIntegration.LogOut()
    {
    }

    #endregion // IAchievementIntegration override

    void UserStatsReceived(UserStatsReceived_t pCallback)
    {
        if (pCallback.m_eResult == EResult.k_EResultOK)
        {
            m_UserDataReceived = true;

            // cache off the steam id, the key that local progress is kept under
            m_ID = SteamUser.GetSteamID().ToString();

            // One entry per Achievement enum value below NUM, each rebuilt from its enum index
            // with empty text fields.
            m_Achievements = new AchievementManager.AchievementInfo[(int)AchievementManager.Achievement.NUM];

            int index = 0;
            while (index < m_Achievements.Length)
            {
                m_Achievements[index] = new AchievementManager.AchievementInfo(
                                            (AchievementManager.Achievement)index,
                                            string.Empty,
                                            string.Empty,
                                            string.Empty);

                AchievementManager.AchievementInfo curInfo = m_Achievements[index];

                float completion = 0.0f;
                // A higher value from Steam overwrites the local percent and is saved, with
                // completion marked at 1.0 or above. A lower value sends the local progress to
                // Steam and unlocks the achievement at 1.0 or above. Equal values change nothing.
                SteamUserStats.GetAchievementAchievedPercent(curInfo.m_Identifier, out completion);
                if (completion > curInfo.m_CompletionPercent)
                {
                    Debug.Log("Updating an achievement ( " + curInfo.m_Title + " ) locally that is more updated on steam");

                    curInfo.m_CompletionPercent = completion;
                    if (completion >= 1.0f)
                    {
                        curInfo.m_Completed = true;
                    }

                    curInfo.Save();
                    PreviewLabs.PlayerPrefs.Flush();
                }
                else if (completion < curInfo.m_CompletionPercent)
                {
                    Debug.Log("Updating an achievement ( " + curInfo.m_Title + " ) on steam that is more updated locally");

                    SteamUserStats.IndicateAchievementProgress(curInfo.m_Identifier, (uint)(curInfo.m_CompletionPercent * 100.0f), 100);

                    // if it's 100%, then unlock the achievement
                    if (curInfo.m_CompletionPercent >= 1.0f)
                    {
                        SteamUserStats.SetAchievement(curInfo.m_Identifier);
                    }
                }

                ++index;
            }

        }
        else
        {
            // A failed request leaves the flag false, so progress updates keep doing nothing until
            // a later successful callback.
            m_UserDataReceived = false;
        }

        Debug.Log("Steam Stats Request: " + pCallback.m_eResult.ToString());
    }
}
