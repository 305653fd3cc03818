using Xunit;

public class AchievementTests : SceneTest
{
	[Fact]
	public void ProgressIsStoredOnceStatsArrive()
	{
		Run("frames 2", "call AchievementManager UpdateAchievementProgress PhotoAlbum 0.55");
		Assert.Equal(0.55f, AchievementManager.GetAchievementProgress(AchievementManager.Achievement.PhotoAlbum), 3);
		Assert.NotEqual("", AchievementManager.GetID());
	}
}
