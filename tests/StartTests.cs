public class StartTests
{
	[Fact]
	public void StartOpensStartupThenLanding()
	{
		GameFixture.Boot();
		Assert.IsType<UI_Screen_Startup>(GameFixture.Screen);
		GameFixture.Frames(330);
		Assert.IsType<UI_Screen_Landing>(GameFixture.Screen);
		Assert.Equal(0, UnityEngine.StandIn.exceptionCount);
	}
}

/// <summary>
/// Values containing ;, = and : must survive a save and a restart. Slot 0 can also be read directly
/// from player prefs.
/// </summary>
public class SaveTests
{
	[Fact]
	public void SavedUserDataIsReadBackAfterRestart()
	{
		GameFixture.Boot();
		UserDataManager.PrimaryUser.SetInt("levelsCompleteStory", 7);
		UserDataManager.PrimaryUser.SetString("note:1", "a;b=c");
		UserDataManager.SaveUserData(0);
		GameFixture.Restart();
		Assert.Equal(7, UserDataManager.PrimaryUser.GetInt("levelsCompleteStory"));
		Assert.Equal("a;b=c", UserDataManager.PrimaryUser.GetString("note:1"));
		Assert.Equal(7, UserData.LoadFromPlayerPrefs(0).GetInt("levelsCompleteStory"));
	}
}
