/*
 * Stores per-user settings and progress in UserDataManager under string keys, and unlocks
 * achievements when counters cross thresholds. Most progress writers find the affected users
 * through GetPlayingUsers and then update each of them in turn. Level completion starts in
 * setLevelTime, which routes a first clear to the story, party or vault counter, and those
 * counters unlock milestone achievements. The session death count is a static field that lives
 * only in memory; addDeathsTotal increments it and resetSession clears it.
 */
using System;
using System.Text;
using System.Collections.Generic;
using Rewired;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class GE_Settings
{
	#region Deaths

	// Deaths this session
	private static int _sessionDeaths = 0;
	/// <summary>
	/// This is not persisted. It rises once per addDeathsTotal call, however many players are
	/// updated.
	/// </summary>
	public static int deathsInSession { get { return _sessionDeaths; } }
	
	// Total Deaths
	public static int totalDeaths
	{
		get
		{
			// Only the primary user's count is read here, while addDeathsTotal writes the count of
			// every playing user.
			return UserDataManager.PrimaryUser.GetInt("totalDeaths", 0);
		}
	}
	
	public static void resetSession()
	{
		_sessionDeaths = 0;
	}

	#endregion

	public static float narrationVol
	{
		get
		{
			return UserDataManager.PrimaryUser.GetFloat("narrationVol", 1.0f);
		}
		set
		{
			UserDataManager.PrimaryUser.SetFloat( "narrationVol" , value );				
		}
	}

	public static bool DS4SFX
	{
		get
		{
			int ds4SFX = UserDataManager.PrimaryUser.GetInt("ds4SFX", 1);
			// The value is stored as an int, and any nonzero value reads as true. A missing key
			// defaults to 1, so the option reads as on.
			return ds4SFX == 0 ? false: true;
		}
	}

	public static bool controllerVibration
	{
		get
		{
          // With no primary user yet, vibration reports as enabled instead of reading a null user.
          if (UserDataManager.PrimaryUser == null)
			  return true;

		  int controllerVibration = UserDataManager.PrimaryUser.GetInt("controllerVibration", 1);
		  return controllerVibration == 0 ? false : true;		
		}
		
	}

	public static void setDecalChoice( INTERACTION_COLOR inColor, int val )
	{
		// The key joins the prefix with the enum's name, and getDecalChoice reads the same key.
		// Unlike the getter, this method does not check for a null primary user.
		UserDataManager.PrimaryUser.SetInt( "decalChoice_"+inColor , val );
	}
	
	public static int getDecalChoice( INTERACTION_COLOR inColor )
	{
	  if (UserDataManager.PrimaryUser != null)
	    return UserDataManager.PrimaryUser.GetInt( "decalChoice_"+inColor , -1 );

	  // -1 is returned both when no choice is stored and when there is no primary user.
	  return -1;
	}
	
	public static void setLevelTime( DLevel level, int inTime, GAMETYPE gameType )
	{
		List<int> userIds = GetPlayingUsers( gameType );
		foreach ( int userId in userIds )
		{
			
			// If user clears the level, check to see if this is a first, if so, increment the story/party/vault count
			if ( inTime > 0 && getLevelTime( level.prefabName, userId ) == 0 )
			{
				if ( level.playlist == "twoP" )
				{
					addLevelCompleteStory( userId );
				}
				else if ( level.playlist == "fourP" )
				{
					addLevelCompleteParty( userId );
				}				
				else
				{
					addLevelCompleteVault( userId );	
				}
			}
	
			// First time clearing this level
			if ( getLevelTime( level.prefabName, userId ) <= 0 )
			{
				UserDataManager.SetInt( userId, "levelTime_"+level.prefabName, inTime, ValueSetMode.Overwrite);
			}
			else
			{
				UserDataManager.SetInt( userId, "levelTime_"+level.prefabName, inTime, ValueSetMode.Minimum);
			}
			
			//Update Playlist progress
			UserDataManager.SetInt( userId, "playListHighestLevelCompleted_"+level.playlist, level.GetPlaylistIndex(), ValueSetMode.Maximum);
		}		
	}
	
	
	
	public static int getLevelTime( string inLevelName, int userId)
	{
		return UserDataManager.GetInt( userId, "levelTime_"+inLevelName, 0);
	}
	
	public static int GetFurthestLevelCompleted( string playlist, int userId )
	{
		List<DLevel> list = DLevel.GetLevelPlaylist(playlist);
		// The method returns the index of the first level without a stored time. For example, if
		// indexes 0 and 1 have times and index 2 does not, it returns 2. Only an exact 0 counts as
		// not done here, while setLevelTime also treats negative values as unset.
		for (int i = 0; i < list.Count; i++)
		{
			if ( getLevelTime(list[i].prefabName, userId) == 0)
			{
				return i;
			}
		}

		// Every level has a time here, so the last index is returned. An empty playlist gives -1.
		return list.Count - 1;
	}

	public static void setNumDeaths( string inLevelName, INTERACTION_COLOR inColor, GAMETYPE gameType, int inNumDeaths )
	{
		// The users come from the engine's current game type, not from the gameType argument.
		List<int> userIds = GetPlayingUsers( GE_Engine.instance.currentGameType );
		foreach (int userId in userIds)
		{
			// The key adds "_" and the color to the level-time prefix, so it stays separate from
			// the level's time key. Overwrite mode stores the latest count, not a running sum.
			UserDataManager.SetInt( userId, "levelTime_"+inLevelName+"_"+inColor , inNumDeaths, ValueSetMode.Overwrite);	
		}
	}
	
	public static int getNumDeaths( string inLevelName, INTERACTION_COLOR inColor, int userId )
	{
		return UserDataManager.GetInt( userId, "levelTime_"+inLevelName+"_"+inColor, 0);
	}

	public static void addDeathsTotal(GAMETYPE gameType, int userId)
	{
		List<int> userIds = GetPlayingUsers( GE_Engine.instance.currentGameType );
		foreach (int id in userIds )
		{
			int newTotal = UserDataManager.GetInt( id, "totalDeaths" , 0);
			newTotal += 1;
			UserDataManager.SetInt( id, "totalDeaths" , newTotal, ValueSetMode.Overwrite );
		
			// Game types other than twoP and fourP update only the overall total.
			switch (gameType)
			{
				case GAMETYPE.twoP:
					addDeathsStory(id);
					break;

				case GAMETYPE.fourP:
					addDeathsParty(id);
					break;
			}
	
			// The checks are independent and are not guarded by earlier unlocks. For example, a
			// total of 300 issues the 250, 100 and 10 unlock calls again on every later death.
			if (newTotal >= 999f)
				CALVAVEX_ScoresAndAchievements.UnlockAchievement( UnitySheetsData.Achievement.deaths_999 );
			
			if (newTotal >= 250f)
				CALVAVEX_ScoresAndAchievements.UnlockAchievement( UnitySheetsData.Achievement.deaths_250 );
			
			if (newTotal >= 100f)
				CALVAVEX_ScoresAndAchievements.UnlockAchievement( UnitySheetsData.Achievement.deaths_100 );
			
			if (newTotal >= 10f)
				CALVAVEX_ScoresAndAchievements.UnlockAchievement( UnitySheetsData.Achievement.deaths_10 );
		}
		_sessionDeaths++;
	}
	
	public static void addDeathsStory(int userId)
	{
		int newTotal = UserDataManager.GetInt( userId, "deathsStory" , 0);
		newTotal += 1;
		UserDataManager.SetInt( userId, "deathsStory" , newTotal, ValueSetMode.Overwrite );	
	}
	
	public static void addDeathsParty(int userId)
	{
		int newTotal = UserDataManager.GetInt( userId, "deathsParty" , 0);
		newTotal += 1;
		UserDataManager.SetInt( userId, "deathsParty" , newTotal, ValueSetMode.Overwrite );
	}
	
	public static void addLevelCompleteStory(int userId)
	{
		// The counter only advances while the engine's current list is "twoP", even when
		// setLevelTime routed a twoP playlist here.
		if ( GE_Engine.CurrentLevelList != "twoP" ) return;
		
		int newTotal = UserDataManager.GetInt( userId, "levelsCompleteStory" , 0);
		newTotal += 1;
		UserDataManager.SetInt( userId, "levelsCompleteStory" , newTotal, ValueSetMode.Overwrite );
		
		Debug.Log("ADD LEVEL COMPLETE STORY: " + newTotal);
		if (newTotal >=1 )
		{
			CALVAVEX_ScoresAndAchievements.UnlockAchievement( UnitySheetsData.Achievement.story_1 );
		}
		
		if (newTotal >= 10)
		{
			CALVAVEX_ScoresAndAchievements.UnlockAchievement( UnitySheetsData.Achievement.story_10 );	
		}
		if ( newTotal >= 20 )
		{
			CALVAVEX_ScoresAndAchievements.UnlockAchievement( UnitySheetsData.Achievement.story_20 );
		}
		if ( newTotal >= 40 )
		{
			CALVAVEX_ScoresAndAchievements.UnlockAchievement( UnitySheetsData.Achievement.story_40 );
		}
		if ( newTotal >= 60 )
		{
			CALVAVEX_ScoresAndAchievements.UnlockAchievement( UnitySheetsData.Achievement.story_60 );
		}
		// Thresholds are 1, 10, 20, 40, 60 and 80, and reaching 80 unlocks complete_story.
		if ( newTotal >= 80 )
		{
			CALVAVEX_ScoresAndAchievements.UnlockAchievement( UnitySheetsData.Achievement.complete_story );
		}
	}
	
	public static void addLevelCompleteParty(int userId)
	{
		// This uses the same list gate as the story counter, with thresholds of 1, 10 and 40.
		if ( GE_Engine.CurrentLevelList != "fourP" ) return;
		
		int newTotal = UserDataManager.GetInt( userId, "levelsCompleteParty" , 0);
		newTotal += 1;
		UserDataManager.SetInt( userId, "levelsCompleteParty" , newTotal, ValueSetMode.Overwrite );
		
		Debug.Log("ADD LEVEL COMPLETE PARTY: " + newTotal);
		if (newTotal >=1 )
		{
			CALVAVEX_ScoresAndAchievements.UnlockAchievement( UnitySheetsData.Achievement.party_1 );
		}
		
		if (newTotal >= 10)
		{
			CALVAVEX_ScoresAndAchievements.UnlockAchievement( UnitySheetsData.Achievement.party_10 );	
		}
		
		if ( newTotal >= 40 )
		{
			CALVAVEX_ScoresAndAchievements.UnlockAchievement( UnitySheetsData.Achievement.complete_party );
		}
	}
	
	public static void addLevelCompleteVault(int userId)
	{
		// The vault counter has no list check and unlocks no achievements.
		int newTotal = UserDataManager.GetInt( userId, "levelsCompleteVault" , 0);
		newTotal += 1;
		UserDataManager.SetInt( userId, "levelsCompleteVault" , newTotal, ValueSetMode.Overwrite );
		
		Debug.Log("ADD LEVEL COMPLETE VAULT: " + newTotal);
		
	}
	
	#region Perfect Levels
	
	public static void IncrementPerfectLevels( string levelName )
	{
		List<int> userIds = GetPlayingUsers( GE_Engine.instance.currentGameType );
		foreach (int userId in userIds)
		{
			string previousLevels = UserDataManager.GetString(userId, "perfectStreakLevels", string.Empty);
			int streakNum = UserDataManager.GetInt(userId, "perfectLevelStreak" , 0);
			
			// Not found in already found levels, add new one
			if ( !previousLevels.Contains(levelName) || ( streakNum == 0) )
			{
				streakNum++;
				UserDataManager.SetString(userId, "perfectStreakLevels", previousLevels + levelName);
				UserDataManager.SetInt( userId, "perfectLevelStreak" , streakNum , ValueSetMode.Overwrite);
				
				// Each threshold is tested on its own, so a streak of 9 issues all three unlock
				// calls.
				if ( streakNum >= 9 )
				{
					CALVAVEX_ScoresAndAchievements.UnlockAchievement( UnitySheetsData.Achievement.perfect_9 );	
				}
				if (streakNum >= 6 )
				{
					CALVAVEX_ScoresAndAchievements.UnlockAchievement( UnitySheetsData.Achievement.perfect_6 );
				}
				if (streakNum >= 3 )
				{
					CALVAVEX_ScoresAndAchievements.UnlockAchievement( UnitySheetsData.Achievement.perfect_3 );
				}
			}
			
		}
	}

	public static void ResetPerfectLevelStreaks()
	{
		List<int> userIds = GetPlayingUsers( GE_Engine.instance.currentGameType );
		foreach ( int userId in userIds )
		{			
			ResetPerfectLevelStreakForUser( userId );
		}
	}

	public static void ResetPerfectLevelStreakForUser( int userId )
	{
		// The name string and the count are cleared together, so the next perfect level starts the
		// streak again at 1.
		UserDataManager.SetString(userId, "perfectStreakLevels", string.Empty);
		UserDataManager.SetInt( userId, "perfectLevelStreak" , 0 , ValueSetMode.Overwrite);
	}

	#endregion
	
	#region UTILITY FUNCTIONS
	
	public static List<int> GetPlayingUsers( GAMETYPE gametype )
	{
		List<int> active = UserDataManager.GetActiveUserIds();
		List<int> playing = new List<int>();
		
		for ( int i = 0; i < active.Count; i++ )
		{
			// The method filters by position in the active list, so twoP keeps only the first two
			// entries. Any game type other than twoP or fourP returns an empty list, and the
			// per-user writers then change nothing.
			if ( gametype == GAMETYPE.twoP)
			{
				if ( i <= 1 )
				{					
					playing.Add(active[i]);
				}
			}
			else if ( gametype == GAMETYPE.fourP)
			{
				playing.Add(active[i]);		
			}
		}
		
		return playing;		
	}

	public static float GetGameProgress( int userId )
	{
		UserData user = UserDataManager.GetUser(userId);
		// Vault completions are not included in this sum.
		int levelsCompleted = user.GetInt("levelsCompleteStory" , 0) + user.GetInt ("levelsCompleteParty", 0);
		Debug.Log("LEVELS COMPLETED: " + levelsCompleted + " / 120");
		// The combined count is scaled against 120, so 30 completed levels gives 25. The counters
		// are not capped, so the result can go above 100.
		return  ((float)levelsCompleted / 120f) * 100f;
	}
	
	#endregion 

}
