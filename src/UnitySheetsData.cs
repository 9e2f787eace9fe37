/*
 * Exposes one shared, pre-filled instance of each spreadsheet table as a static field.
 */
using UnityEngine;
using UnitySheetsDataTypes;

// This class is used to get the data rows.
public class UnitySheetsData {
	public static SheetAchievement Achievement = new SheetAchievement();
	public static SheetStoryScripting StoryScripting = new SheetStoryScripting();
	public static SheetSound Sound = new SheetSound();
	public static SheetLevel Level = new SheetLevel();
	public static SheetCutscene Cutscene = new SheetCutscene();
	public static SheetEmail Email = new SheetEmail();
	public static SheetIntroCopy IntroCopy = new SheetIntroCopy();
	public static SheetCredits Credits = new SheetCredits();
	public static SheetGameStatus GameStatus = new SheetGameStatus();
	public static SheetPlayerReview PlayerReview = new SheetPlayerReview();

	/// <summary>
	/// C# runs the field initializers before this body, and runs both before any static member is
	/// first used. So each sheet here has its rows filled by the time code reads a UnitySheetsData
	/// field.
	/// </summary>
	static UnitySheetsData() {
		Achievement.Init();
		StoryScripting.Init();
		Sound.Init();
		Level.Init();
		Cutscene.Init();
		Email.Init();
		IntroCopy.Init();
		Credits.Init();
		GameStatus.Init();
		PlayerReview.Init();
	}
}
