/*
 * Row classes for the game's data tables, read through UnitySheetsData. DLevel, DSound and
 * DPlayerReview add lookups that scan the loaded tables UnitySheetsData.Level, Sound and
 * PlayerReview.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnitySheetsDataTypes {
	public class DLevel
	{
		public enum eVoType { NULL, NONE, START, STORY, EMAIL, DECAL_SELECT, TRIGGER_SPIKES, FINALLEVEL, END }

		public string displayName;
		public string prefabName;
		public string playlist;
		public string consoleFlag;
		public string[] showFlags;
		public int parTotalDeaths;
		public int[] deathRatingTiers;
		public string voiceoverSoundId;
		public eVoType voType;
		public string cutsceneId;

		/// <summary>
		/// Each call builds a new list in table order; a playlist that no row names gives an empty
		/// list.
		/// </summary>
		public static List<DLevel> GetLevelPlaylist(string playlist)
		{
			List<DLevel> list = new List<DLevel>();
			foreach (DLevel level in UnitySheetsData.Level) {
				if (level.playlist == playlist) list.Add(level);
			}
			return list;
		}

		public int GetPlaylistIndex()
		{
			// DLevel keeps default reference equality, so this is -1 unless this exact row object
			// is in the table.
			return GetLevelPlaylist(playlist).IndexOf(this);
		}

		/// <summary>
		/// Zero deaths gives 4; otherwise the tiers are upper bounds checked in order. With tiers
		/// {3, 6, 10}, 2 deaths gives 3, 5 gives 2, 9 gives 1 and 10 gives 0. At least three tiers
		/// are needed unless deaths is 0.
		/// </summary>
		public int GetPlayerRating(int deaths)
		{
			if (deaths == 0) return 4;
			if (deaths < deathRatingTiers[0]) return 3;
			if (deaths < deathRatingTiers[1]) return 2;
			if (deaths < deathRatingTiers[2]) return 1;
			return 0;
		}

		public GE_DeathRoom GetDeathRoom()
		{
			// Null when no resource of that name and type can be loaded.
			return Resources.Load(prefabName, typeof(GE_DeathRoom)) as GE_DeathRoom;
		}
	}

	public class DSound
	{
		public string id;
		public bool isVO;
		public float volume;
		public bool playOnController;
		public bool stopIfVoicePlaying;
		public string[] files;
		public string[] alternateFiles;
		public bool nonRepeatPlay;
		public bool refillPool;

		public string GetRandomSound()
		{
			// The int overload of Range excludes its upper end, so any index of files can come
			// out; files must not be empty.
			return files[UnityEngine.Random.Range(0, files.Length)];
		}

		public string GetSoundAtIndex(int i)
		{
			return files[i];
		}

		public int GetIndexOfFileName(string name)
		{
			return Array.IndexOf(files, name);
		}

		public static DSound GetSoundOfFile(string file)
		{
			// The first sound whose files contain the name wins; null if none does.
			foreach (DSound sound in UnitySheetsData.Sound) {
				if (Array.IndexOf(sound.files, file) >= 0) return sound;
			}
			return null;
		}
	}

	public class DCutscene
	{
		public string id;
		public string voiceoverSoundId;
		public bool includeSideBar;
		public string part1Title;
		public float part1Duration;
		public string part1Column1;
		public string part1Column2;
		public float[] part1TimeGap;
		public string part2Title;
		public float part2Duration;
		public string part2Column1;
		public string part2Column2;
		public float[] part2TimeGap;
	}

	public class DEmail
	{
		public string id;
		public string subject;
		public string sender;
		public string date;
		public string body;
		public string soundId;
		public float duration;
		public string specialBuildFlag;
	}

	public class DAchievement
	{
		public string id;
		public int PSTrophyPackIndex;
		public bool isHidden;
	}

	public class DStoryScripting
	{
		public string eventID;
		public string levelPrefabName;
		public float eventDelay;
		public bool playOnce;
		public bool restartEventOnDeath;
		public bool instantApplyOnReset;
	}

	public class DIntroCopy
	{
		public string item;
		public string copy1;
		public string copy2;
		public float[] timeGap;

		public static explicit operator string(DIntroCopy introCopy)
		{
			return introCopy.copy1;
		}
	}

	public class DCredits
	{
		public enum eCreditType { Normal, Image, Licence }

		public string id;
		public eCreditType creditType;
		public bool endGameCreditsOnly;
		public string role;
		public string name;
		public string quote;
		public string platformExclusive;
	}

	public class DPlayerReview
	{
		public string id;
		public string displayString;

		public static string[] GetDisplayStrings(int[] ratings)
		{
			string[] strings = new string[ratings.Length];
			for (int i = 0; i < ratings.Length; i++) {
				// Each rating is a row index into PlayerReview, so ratings in GetPlayerRating's
				// range of 0 to 4 need at least five rows.
				strings[i] = UnitySheetsData.PlayerReview[ratings[i]].displayString;
			}
			return strings;
		}
	}
}
