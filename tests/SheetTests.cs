/*
 * Checks generated sheet data: level playlists, rating tiers, sound file lookups, cutscene
 * voiceover links and unknown ids. All of it is read from static tables without booting the game.
 */
using System;
using System.Collections.Generic;

public class SheetTests
{
	[Fact]
	public void PlaylistKeepsSheetOrder()
	{
		List<DLevel> twoP = DLevel.GetLevelPlaylist("twoP");
		Assert.Equal("twoPlayer_01_circles", twoP[0].prefabName);
		Assert.Equal("twoPlayer_02_justStandOnTheCircles", twoP[1].prefabName);
		// Entry 3 is 01b, which comes after 02, so order follows the sheet rather than the prefab
		// names. The playlist index restarts at 0 in each playlist.
		Assert.Equal("twoPlayer_01b_DecalSelect", twoP[3].prefabName);
		Assert.Equal(3, twoP[3].GetPlaylistIndex());
		Assert.All(twoP, l => Assert.Equal("twoP", l.playlist));
		Assert.Equal(0, DLevel.GetLevelPlaylist("fourP")[0].GetPlaylistIndex());
	}

	[Fact]
	public void RatingFollowsTiers()
	{
		DLevel level = DLevel.GetLevelPlaylist("twoP")[0];
		// A higher count gives a lower rating, from 4 at 0 down to 0 at 12.
		Assert.Equal(4, level.GetPlayerRating(0));
		Assert.Equal(3, level.GetPlayerRating(2));
		Assert.Equal(2, level.GetPlayerRating(5));
		Assert.Equal(1, level.GetPlayerRating(8));
		Assert.Equal(0, level.GetPlayerRating(12));
	}

	[Fact]
	public void SoundRowPicksAFile()
	{
		DSound sound = UnitySheetsData.Sound.finalStoryVO;
		Assert.Contains(sound.GetRandomSound(), sound.files);
		// Index and file lookups round-trip, and GetSoundOfFile maps a file back to the row that
		// owns it.
		Assert.Equal(2, sound.GetIndexOfFileName(sound.GetSoundAtIndex(2)));
		Assert.Same(sound, DSound.GetSoundOfFile(sound.files[1]));
		Assert.Same(UnitySheetsData.Sound.DS_midLevel, DSound.GetSoundOfFile(UnitySheetsData.Sound.DS_midLevel.GetRandomSound()));
	}

	[Fact]
	public void CutscenesFindTheirVoiceovers()
	{
		foreach (DCutscene cutscene in UnitySheetsData.Cutscene) Assert.NotNull(UnitySheetsData.Sound[cutscene.voiceoverSoundId]);
	}

	[Fact]
	public void UnknownIdGivesNull()
	{
		// Indexing by an unknown id returns null rather than throwing.
		Assert.Null(UnitySheetsData.Sound["nope"]);
		Assert.Null(UnitySheetsData.Cutscene["nope"]);
	}
}
