/*
 * Achievements through AchievementManager as the example joins it: progress, unlock, reset and
 * the page once the stats arrive; the 1/50/90% notice rule; the reconcile with Steam in both
 * directions; and nothing done before the stats arrive.
 */
using System.IO;
using System.Linq;
using Steamworks;
using Xunit;
using A = AchievementManager.Achievement;

public class AchievementTests : SceneTest
{
	/// <summary>
	/// Reads the percent SteamUserStats reports for the achievement under its enum name; whether
	/// the call succeeded is ignored.
	/// </summary>
	static float Steam(A achievement)
	{
		float percent;
		SteamUserStats.GetAchievementAchievedPercent(achievement.ToString(), out percent);
		return percent;
	}

	[Fact]
	public void ProgressUnlockResetAndPageOnceStatsArrive()
	{
		Run("call AchievementManager UpdateAchievementProgress PhotoAlbum 0.55");
		// Run drives the same call as a console command; the 3 compares to three decimal places.
		Assert.Equal(0.55f, AchievementManager.GetAchievementProgress(A.PhotoAlbum), 3);
		Assert.Equal(SteamUser.GetSteamID().ToString(), AchievementManager.GetID());
		Run("call AchievementManager UnlockAchievement FirstPhoto");
		Assert.Contains("unlocked\tFirstPhoto", File.ReadAllText(SteamUserStats.FileName));
		Run("call AchievementManager ResetAchievements");
		// After the reset Steam reports 0 for FirstPhoto, and the save file no longer names it.
		Assert.Equal(0f, Steam(A.FirstPhoto));
		Assert.DoesNotContain("FirstPhoto", File.ReadAllText(SteamUserStats.FileName));
		Run("call AchievementManager ShowAchievementPage");
		// The page is checked only through the text captured in m_Out.
		Assert.Contains("Achievements", m_Out.ToString());
	}

	[Fact]
	public void NoticeOnlyWhenCrossingOneFiftyOrNinetyPercentAndStatScaled()
	{
		AchievementManager.UpdateAchievementProgress(A.PhotoAlbum, 0.4f);
		Assert.Equal(0.4f, Steam(A.PhotoAlbum), 3);
		// Going from 0.4 to 0.45 leaves Steam at 0.4, while 0.55 and 0.95 are each sent.
		AchievementManager.UpdateAchievementProgress(A.PhotoAlbum, 0.45f);
		Assert.Equal(0.4f, Steam(A.PhotoAlbum), 3);
		AchievementManager.UpdateAchievementProgress(A.PhotoAlbum, 0.55f);
		Assert.Equal(0.55f, Steam(A.PhotoAlbum), 3);
		AchievementManager.UpdateAchievementProgress(A.PhotoAlbum, 0.95f);
		Assert.Equal(0.95f, Steam(A.PhotoAlbum), 3);
		AchievementManager.UpdateAchievementProgress(A.RockThrower, 0.5f);
		SteamUserStats.StoreStats();
		// RockThrower's progress adds no stat line; only PHOTOS is written, with 19 after
		// PhotoAlbum's 0.95.
		Assert.Equal(new[] { "stat\tPHOTOS\t19" }, File.ReadAllLines(SteamUserStats.FileName).Where(l => l.StartsWith("stat")));
	}

	[Fact]
	public void ReconcileSavesSteamsLeadLocallyAndSendsTheLocalLead()
	{
		string id = SteamUser.GetSteamID().ToString();
		// Local progress is kept under name_steamID: FirstPhoto at 0.3 with nothing on Steam, and
		// RockThrower complete.
		PreviewLabs.PlayerPrefs.SystemSetFloat("FirstPhoto_" + id, 0.3f);
		PreviewLabs.PlayerPrefs.SystemSetFloat("RockThrower_" + id, 1f);
		PreviewLabs.PlayerPrefs.Flush();
		// Steam leads on PhotoAlbum with 70 of 100, which the next run must take locally as 0.7.
		SteamUserStats.IndicateAchievementProgress("PhotoAlbum", 70, 100);
		SteamUserStats.StoreStats();
		NextRun();
		// Stats arrive on the second frame of a new run, as the last test shows, so two frames are
		// needed before the reconcile can be seen.
		Run("frames 2");
		Assert.Equal(0.7f, AchievementManager.GetAchievementProgress(A.PhotoAlbum), 3);
		Assert.Equal(0.3f, Steam(A.FirstPhoto), 3);
		// Writes Steam's state to the file, as in the test above, so the local RockThrower
		// completion can be found there.
		SteamUserStats.StoreStats();
		Assert.Contains("unlocked\tRockThrower", File.ReadAllText(SteamUserStats.FileName));
	}

	[Fact]
	public void NothingIsDoneBeforeTheStatsArrive()
	{
		// Steam already holds FirstPhoto, so a reset that ran too early would clear it.
		SteamUserStats.SetAchievement("FirstPhoto");
		SteamUserStats.StoreStats();
		NextRun();
		Run("frames 1");
		AchievementManager.UpdateAchievementProgress(A.PhotoAlbum, 0.5f);
		AchievementManager.ResetAchievements();
		// One frame in, the stats have not arrived: the ID is still empty, and the progress and
		// reset calls left Steam untouched.
		Assert.Equal("", AchievementManager.GetID());
		Assert.Equal(0f, Steam(A.PhotoAlbum));
		Assert.Equal(1f, Steam(A.FirstPhoto));
		Run("frames 1");
		Assert.NotEqual("", AchievementManager.GetID());
	}
}
