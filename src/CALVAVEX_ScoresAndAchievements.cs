// Achievements: the platform's achievement service is not here; an unlock is recorded once in the primary user's save data, saved at once and logged.
using UnityEngine;

public static class CALVAVEX_ScoresAndAchievements
{
	public static void UnlockAchievement(Achievement inAchievement)
	{
		if (UserDataManager.PrimaryUser.GetInt("achievement_" + inAchievement.id, 0) == 1) return;

		UserDataManager.PrimaryUser.SetInt("achievement_" + inAchievement.id, 1);
		UserDataManager.SaveUserData(UserDataManager.primaryUserId);
		Debug.Log("ACHIEVEMENT UNLOCKED: " + inAchievement.id);
	}

	public static void ShowAchievements()
	{
		foreach (Achievement achievement in UnitySheetsData.Achievement.ToArray())
		{
			if (UserDataManager.PrimaryUser.GetInt("achievement_" + achievement.id, 0) == 1)
			{
				Debug.Log("ACHIEVEMENT: " + achievement.id);
			}
		}
	}
}
