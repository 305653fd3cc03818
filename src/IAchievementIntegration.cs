/*
 * A service that keeps the game's achievements: AchievementManager hands its calls to one of these.
 */
public interface IAchievementIntegration
{
	void Initialize();
	void ShutDown();
	void Reset();
	void UpdateAchievementProgress(string achievement, float progress);
	void UnlockAchievement(string achievement);
	float GetAchievementProgress(string achievement);
	void Update();
	void ShowAchievementPage();
	string GetID();
	bool IsLoggedIn();
	void LogIn();
	void LogOut();
}
