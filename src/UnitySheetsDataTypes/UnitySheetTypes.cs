/*
 * Holds fixed spreadsheet tables as C# data: row types whose constructors copy one value per
 * column, and Sheet classes that keep the rows in a private array. Each Sheet's Init replaces a
 * placeholder array of nulls with the literal rows, so Init must run before lookups;
 * UnitySheetsData's static constructor does that for its sheets. Rows are then reached by
 * position, by a key string through a linear scan, by a named property bound to a fixed position,
 * by Random, or by foreach through a nested enumerator that reads the live array.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnitySheetsDataTypes {

	/// <summary>
	/// Row type for the achievement table. Its constructor copies the three column values into
	/// members inherited from DAchievement, in the same order as the labels array of
	/// SheetAchievement.
	/// </summary>
	public class Achievement : DAchievement { public Achievement () { } public Achievement ( string id , int PSTrophyPackIndex , bool isHidden  ) {
// Each parameter has the same name as its member, so this. is what makes the assignment reach the
// member rather than the parameter.
this.id = id; this.PSTrophyPackIndex = PSTrophyPackIndex; this.isHidden = isHidden;  } };
	/// <summary>
	/// Table of 26 achievement rows. The field initializer leaves an array of 26 nulls, so before
	/// Init every positional or named lookup returns null and the string lookup throws. Only Init
	/// puts real rows in place.
	/// </summary>
	public class SheetAchievement : IEnumerable { private Achievement[] _rows = new Achievement[26];
/// <summary>
/// Fixed timestamp set by the initializer, the same value in each sheet of this file; Init leaves
/// it unchanged.
/// </summary>
public DateTime updated = new DateTime(2017, 3, 20, 4, 22, 23);
/// <summary>
/// labels names the columns in constructor order, one entry per parameter. Init assigns a new array
/// on each call, so calling it again discards changes made through the array ToArray returned and
/// restores the literal values. Rows 0 to 24 carry PSTrophyPackIndex equal to their index plus one,
/// so row 4 carries 5.
/// </summary>
public string[] labels = new string[] { "string id", "PSTrophyPackIndex", "bool isHidden" }; public void Init () { _rows = new Achievement[] {
	new Achievement ( "deaths_10" , 1 , true  ),
	new Achievement ( "deaths_100" , 2 , true  ),
	new Achievement ( "deaths_250" , 3 , true  ),
	new Achievement ( "deaths_999" , 4 , true  ),
	new Achievement ( "story_1" , 5 , false  ),
	new Achievement ( "story_10" , 6 , false  ),
	new Achievement ( "story_20" , 7 , false  ),
	new Achievement ( "story_40" , 8 , false  ),
	new Achievement ( "story_60" , 9 , false  ),
	new Achievement ( "complete_story" , 10 , false  ),
	new Achievement ( "party_1" , 11 , false  ),
	new Achievement ( "party_10" , 12 , false  ),
	new Achievement ( "complete_party" , 13 , false  ),
	new Achievement ( "perfect_3" , 14 , false  ),
	new Achievement ( "perfect_6" , 15 , false  ),
	new Achievement ( "perfect_9" , 16 , false  ),
	new Achievement ( "deathlevel_50" , 17 , true  ),
	new Achievement ( "skipintro" , 18 , true  ),
	new Achievement ( "hiddenItem_1" , 19 , false  ),
	new Achievement ( "hiddenItem_5" , 20 , false  ),
	new Achievement ( "hiddenItem_10" , 21 , false  ),
	new Achievement ( "danceparty" , 22 , true  ),
	new Achievement ( "alldead" , 23 , true  ),
	new Achievement ( "viewcredits" , 24 , true  ),
	new Achievement ( "skinbot" , 25 , true  ),
	new Achievement ( "platinum" , 0 , false  ),
};
}
		/// <summary>
		/// Yields each row in array order. Because the interface is the non-generic IEnumerable,
		/// foreach hands out object, and a typed loop variable casts each item.
		/// </summary>
		public IEnumerator GetEnumerator() { return new SheetEnumerator(this); }
		/// <summary>
		/// Reports the array's length, which is 26 both before and after Init because the
		/// placeholder and the literal list have the same size.
		/// </summary>
		public int Length { get { return _rows.Length; } }
		/// <summary>
		/// Direct array access: an index outside 0 to 25 throws IndexOutOfRangeException rather
		/// than returning null.
		/// </summary>
		public Achievement this[int index] { get { return _rows[index]; } }
		/// <summary>
		/// Scans rows from 0 and returns the first whose id equals the key under ordinal,
		/// case-sensitive comparison, or null when none matches, so "Deaths_10" finds nothing. Cost
		/// grows with row count. Before Init, _rows[0] is null, and reading its id throws
		/// NullReferenceException.
		/// </summary>
		public Achievement this[string id] { get { for ( int i = 0; i < _rows.Length; i++ ) { if ( _rows[i].id == id ) { return _rows[i]; } }   return null; } }
		/// <summary>
		/// Uses the same scan and comparison as the string indexer but reports only whether a match
		/// exists. Checking it first lets callers tell a missing key apart from the null the
		/// indexer returns.
		/// </summary>
		public bool ContainsKey(string key) { for ( int i = 0; i < _rows.Length; i++ ) { if ( _rows[i].id == key ) { return true; } } return false; }
		/// <summary>
		/// Returns the live internal array, not a copy. Writing an element through it changes what
		/// the indexers, named properties and enumerator return until Init runs again.
		/// </summary>
		public Achievement[] ToArray() { return _rows; }
		/// <summary>
		/// Random.Range with int bounds excludes the upper bound, so the result is one of indices 0
		/// to Length-1 with equal chance, here 1 in 26.
		/// </summary>
		public Achievement Random() { return _rows[UnityEngine.Random.Range(0, _rows.Length)]; }
		/// <summary>
		/// Each named property returns a fixed position, not a search by id: deaths_10 is always
		/// _rows[0]. Reordering or inserting rows in Init without updating these indices makes a
		/// property return a different row than its name.
		/// </summary>
		public Achievement deaths_10 { get { return _rows[0]; } }
		public Achievement deaths_100 { get { return _rows[1]; } }
		public Achievement deaths_250 { get { return _rows[2]; } }
		public Achievement deaths_999 { get { return _rows[3]; } }
		public Achievement story_1 { get { return _rows[4]; } }
		public Achievement story_10 { get { return _rows[5]; } }
		public Achievement story_20 { get { return _rows[6]; } }
		public Achievement story_40 { get { return _rows[7]; } }
		public Achievement story_60 { get { return _rows[8]; } }
		public Achievement complete_story { get { return _rows[9]; } }
		public Achievement party_1 { get { return _rows[10]; } }
		public Achievement party_10 { get { return _rows[11]; } }
		public Achievement complete_party { get { return _rows[12]; } }
		public Achievement perfect_3 { get { return _rows[13]; } }
		public Achievement perfect_6 { get { return _rows[14]; } }
		public Achievement perfect_9 { get { return _rows[15]; } }
		public Achievement deathlevel_50 { get { return _rows[16]; } }
		public Achievement skipintro { get { return _rows[17]; } }
		public Achievement hiddenItem_1 { get { return _rows[18]; } }
		public Achievement hiddenItem_5 { get { return _rows[19]; } }
		public Achievement hiddenItem_10 { get { return _rows[20]; } }
		public Achievement danceparty { get { return _rows[21]; } }
		public Achievement alldead { get { return _rows[22]; } }
		public Achievement viewcredits { get { return _rows[23]; } }
		public Achievement skinbot { get { return _rows[24]; } }
		/// <summary>
		/// platinum is the last row, index 25, and the only one here whose PSTrophyPackIndex is 0.
		/// </summary>
		public Achievement platinum { get { return _rows[25]; } }
		/// <summary>
		/// A private nested class can read the sheet's private _rows directly. It holds a reference
		/// to the sheet rather than to an array, so each call sees whatever array Init last
		/// installed.
		/// </summary>
		private class SheetEnumerator : IEnumerator {
			/// <summary>
			/// Because it takes the sheet and not its rows, enumerating a sheet before Init yields
			/// 26 nulls.
			/// </summary>
			private SheetAchievement t; private int idx = -1; public SheetEnumerator(SheetAchievement t) { this.t = t; }
			/// <summary>
			/// idx starts at -1, so the first MoveNext moves to 0. With 26 rows it returns true 26
			/// times and stops once idx reaches 25. Later calls keep returning false until Reset
			/// puts idx back to -1.
			/// </summary>
			public bool MoveNext() { if ( idx < t._rows.Length-1 ) { idx++; return true; } return false; } public void Reset() { idx = -1; }
			/// <summary>
			/// Reading Current before the first MoveNext uses index -1 and throws
			/// IndexOutOfRangeException.
			/// </summary>
			public object Current { get { return t._rows[idx]; } }
		} };
	/// <summary>
	/// Row type for story events, keyed by eventID rather than id. The constructor copies six
	/// values into members inherited from DStoryScripting.
	/// </summary>
	public class StoryScripting : DStoryScripting { public StoryScripting () { } public StoryScripting ( string eventID , string levelPrefabName , float eventDelay , bool playOnce , bool restartEventOnDeath , bool instantApplyOnReset  ) {
this.eventID = eventID; this.levelPrefabName = levelPrefabName; this.eventDelay = eventDelay; this.playOnce = playOnce; this.restartEventOnDeath = restartEventOnDeath; this.instantApplyOnReset = instantApplyOnReset;  } };
	/// <summary>
	/// Ten-row table with the same placeholder, Init and lookup pattern as SheetAchievement, keyed
	/// on eventID.
	/// </summary>
	public class SheetStoryScripting : IEnumerable { private StoryScripting[] _rows = new StoryScripting[10];
public DateTime updated = new DateTime(2017, 3, 20, 4, 22, 23);
/// <summary>
/// Row 0 is the only one with a non-zero eventDelay, 31.5, and the only one with
/// instantApplyOnReset true. Row 2 alone has restartEventOnDeath true, and row 3 alone has playOnce
/// true. Rows 3 to 9 all pass the same levelPrefabName string.
/// </summary>
public string[] labels = new string[] { "string eventID", "levelPrefabName", "float eventDelay", "bool playOnce", "bool restartEventOnDeath", "bool instantApplyOnReset" }; public void Init () { _rows = new StoryScripting[] {
	new StoryScripting ( "reverseControls" , "twoPlayer_38_friendboats" , 31.5f , false , false , true  ),
	new StoryScripting ( "megaSpawn" , "twoPlayer_39_valley" , 0 , false , false , false  ),
	new StoryScripting ( "finalDoor" , "twoPlayer_80_bigDay" , 0 , false , true , false  ),
	new StoryScripting ( "deathCountdownReal" , "//" , 0 , true , false , false  ),
	new StoryScripting ( "deathCountdownFake" , "//" , 0 , false , false , false  ),
	new StoryScripting ( "stealthMode" , "//" , 0 , false , false , false  ),
	new StoryScripting ( "laserHatTest" , "//" , 0 , false , false , false  ),
	new StoryScripting ( "jumpOffEdgeCommand" , "//" , 0 , false , false , false  ),
	new StoryScripting ( "laserOverload" , "//" , 0 , false , false , false  ),
	new StoryScripting ( "reassignControls" , "//" , 0 , false , false , false  ),
};
}
		public IEnumerator GetEnumerator() { return new SheetEnumerator(this); }
		public int Length { get { return _rows.Length; } }
		public StoryScripting this[int index] { get { return _rows[index]; } }
		/// <summary>
		/// Compares eventID, so StoryScripting["megaSpawn"] returns row 1, the same object as the
		/// megaSpawn property.
		/// </summary>
		public StoryScripting this[string id] { get { for ( int i = 0; i < _rows.Length; i++ ) { if ( _rows[i].eventID == id ) { return _rows[i]; } }   return null; } }
		public bool ContainsKey(string key) { for ( int i = 0; i < _rows.Length; i++ ) { if ( _rows[i].eventID == key ) { return true; } } return false; }
		/// <summary>
		/// Hands back the array itself, so sorting it or replacing an element changes which row
		/// each named property below returns.
		/// </summary>
		public StoryScripting[] ToArray() { return _rows; }
		public StoryScripting Random() { return _rows[UnityEngine.Random.Range(0, _rows.Length)]; }
		/// <summary>
		/// reverseControls through reassignControls map to indices 0 to 9 in Init order, one
		/// property per row.
		/// </summary>
		public StoryScripting reverseControls { get { return _rows[0]; } }
		public StoryScripting megaSpawn { get { return _rows[1]; } }
		public StoryScripting finalDoor { get { return _rows[2]; } }
		public StoryScripting deathCountdownReal { get { return _rows[3]; } }
		public StoryScripting deathCountdownFake { get { return _rows[4]; } }
		public StoryScripting stealthMode { get { return _rows[5]; } }
		public StoryScripting laserHatTest { get { return _rows[6]; } }
		public StoryScripting jumpOffEdgeCommand { get { return _rows[7]; } }
		public StoryScripting laserOverload { get { return _rows[8]; } }
		public StoryScripting reassignControls { get { return _rows[9]; } }
		private class SheetEnumerator : IEnumerator {
			/// <summary>
			/// Same enumerator as in SheetAchievement, bound to this sheet; with 10 rows MoveNext
			/// returns true 10 times.
			/// </summary>
			private SheetStoryScripting t; private int idx = -1; public SheetEnumerator(SheetStoryScripting t) { this.t = t; }
			public bool MoveNext() { if ( idx < t._rows.Length-1 ) { idx++; return true; } return false; } public void Reset() { idx = -1; }
			public object Current { get { return t._rows[idx]; } }
		} };
	/// <summary>
	/// Row type for sounds. The constructor assigns nine column values, including the files and
	/// alternateFiles string arrays, to members inherited from DSound.
	/// </summary>
	public class Sound : DSound { public Sound () { } public Sound ( string id , bool isVO , float volume , bool playOnController , bool stopIfVoicePlaying , string[] files , string[] alternateFiles , bool nonRepeatPlay , bool refillPool  ) {
this.id = id; this.isVO = isVO; this.volume = volume; this.playOnController = playOnController; this.stopIfVoicePlaying = stopIfVoicePlaying; this.files = files; this.alternateFiles = alternateFiles; this.nonRepeatPlay = nonRepeatPlay; this.refillPool = refillPool;  } };
	/// <summary>
	/// 93-row table keyed on id. Rows 0 to 19 have isVO false, and rows 20 to 92 have it true.
	/// </summary>
	public class SheetSound : IEnumerable { private Sound[] _rows = new Sound[93];
public DateTime updated = new DateTime(2017, 3, 20, 4, 22, 23);
/// <summary>
/// Most rows list a single file named like the id. Row 20, finalStoryVO, lists four files and row
/// 22 lists three, so code reading files gets arrays of varying length.
/// </summary>
public string[] labels = new string[] { "string id", "bool isVO", "float volume", "bool playOnController", "bool stopIfVoicePlaying", "string[] files", "string[] alternateFiles", "bool nonRepeatPlay", "bool refillPool" }; public void Init () { _rows = new Sound[] {
	new Sound ( "botVoice" , false , 1 , false , false , new string[] { "botVoice" } , new string[] { } , false , false  ),
	new Sound ( "death" , false , 1 , false , false , new string[] { "death" } , new string[] { } , false , false  ),
	new Sound ( "explosion" , false , 1 , false , false , new string[] { "explosion" } , new string[] { } , false , false  ),
	new Sound ( "hydraulicOff" , false , 1 , false , false , new string[] { "hydraulicOff" } , new string[] { } , false , false  ),
	new Sound ( "hydraulicOn" , false , 1 , false , false , new string[] { "hydraulicOn" } , new string[] { } , false , false  ),
	new Sound ( "laser_activate" , false , 1 , false , false , new string[] { "laser_activate" } , new string[] { } , false , false  ),
	new Sound ( "laser_deactivate" , false , 1 , false , false , new string[] { "laser_deactivate" } , new string[] { } , false , false  ),
	new Sound ( "lightOff" , false , 1 , false , false , new string[] { "lightOff" } , new string[] { } , false , false  ),
	new Sound ( "lightOn" , false , 1 , false , false , new string[] { "lightOn" } , new string[] { } , false , false  ),
	new Sound ( "newLevel" , false , 1 , false , false , new string[] { "newLevel" } , new string[] { } , false , false  ),
	new Sound ( "pickup" , false , 1 , false , false , new string[] { "pickup" } , new string[] { } , false , false  ),
	new Sound ( "pressurePlate" , false , 1 , false , false , new string[] { "pressurePlate" } , new string[] { } , false , false  ),
	new Sound ( "selfDestructBeep" , false , 1 , false , false , new string[] { "selfDestructBeep" } , new string[] { } , false , false  ),
	new Sound ( "start" , false , 1 , false , false , new string[] { "start" } , new string[] { } , false , false  ),
	new Sound ( "teleport" , false , 1 , false , false , new string[] { "teleport" } , new string[] { } , false , false  ),
	new Sound ( "trapDown" , false , 1 , false , false , new string[] { "trapDown" } , new string[] { } , false , false  ),
	new Sound ( "trapUp" , false , 1 , false , false , new string[] { "trapUp" } , new string[] { } , false , false  ),
	new Sound ( "tripWire" , false , 1 , false , false , new string[] { "tripWire" } , new string[] { } , false , false  ),
	new Sound ( "ui_scroll" , false , 1 , false , false , new string[] { "ui_scroll" } , new string[] { } , false , false  ),
	new Sound ( "win" , false , 1 , false , false , new string[] { "win" } , new string[] { } , false , false  ),
	new Sound ( "finalStoryVO" , true , 1 , false , false , new string[] { "finalStoryVO_01" , "finalStoryVO_02" , "finalStoryVO_03" , "finalStoryVO_04" } , new string[] { } , false , false  ),
	new Sound ( "DS_diedAtStartOfLevel" , true , 1 , false , false , new string[] { "DS_diedAtStartOfLevel" } , new string[] { } , false , false  ),
	new Sound ( "DS_discover_decals" , true , 1 , false , false , new string[] { "DS_discover_decals_01" , "DS_discover_decals_02" , "DS_discover_decals_03" } , new string[] { } , false , false  ),
	new Sound ( "DS_find_hidden" , true , 1 , false , false , new string[] { "DS_find_hidden" } , new string[] { } , false , false  ),
	new Sound ( "DS_inactivity_blue" , true , 1 , false , false , new string[] { "DS_inactivity_blue" } , new string[] { } , false , false  ),
	new Sound ( "DS_inactivity_red" , true , 1 , false , false , new string[] { "DS_inactivity_red" } , new string[] { } , false , false  ),
	new Sound ( "DS_inactivity_redandblue" , true , 1 , false , false , new string[] { "DS_inactivity_redandblue" } , new string[] { } , false , false  ),
	new Sound ( "DS_interrupt_death" , true , 1 , false , false , new string[] { "DS_interrupt_death" } , new string[] { } , false , false  ),
	new Sound ( "DS_interrupt_success" , true , 1 , false , false , new string[] { "DS_interrupt_success" } , new string[] { } , false , false  ),
	new Sound ( "DS_messing_reverse_off" , true , 1 , false , false , new string[] { "DS_messing_reverse_off" } , new string[] { } , false , false  ),
	new Sound ( "DS_midLevel" , true , 1 , false , false , new string[] { "DS_midLevel" } , new string[] { } , false , false  ),
	new Sound ( "DS_random_start" , true , 1 , false , false , new string[] { "DS_random_start" } , new string[] { } , false , false  ),
	new Sound ( "DS_reactions_bad" , true , 1 , false , false , new string[] { "DS_reactions_bad" } , new string[] { } , false , false  ),
	new Sound ( "DS_reactions_good" , true , 1 , false , false , new string[] { "DS_reactions_good" } , new string[] { } , false , false  ),
	new Sound ( "DS_tooManyDeaths" , true , 1 , false , false , new string[] { "DS_tooManyDeaths" } , new string[] { } , false , false  ),
	new Sound ( "DS_getToTheCircles" , true , 1 , false , false , new string[] { "DS_getToTheCircles" } , new string[] { } , false , false  ),
	new Sound ( "randomVO_05_coffee" , true , 1 , false , false , new string[] { "randomVO_05_coffee" } , new string[] { } , false , false  ),
	new Sound ( "DS_banter_bathroom" , true , 1 , false , false , new string[] { "DS_banter_bathroom" } , new string[] { } , false , false  ),
	new Sound ( "DS_discover_lasers" , true , 1 , false , false , new string[] { "DS_discover_lasers" } , new string[] { } , false , false  ),
	new Sound ( "randomVO_13_primedirectives" , true , 1 , false , false , new string[] { "randomVO_13_primedirectives" } , new string[] { } , false , false  ),
	new Sound ( "DS_banter_drunk" , true , 1 , false , false , new string[] { "DS_banter_drunk" } , new string[] { } , false , false  ),
	new Sound ( "DS_discover_spikes" , true , 1 , false , false , new string[] { "DS_discover_spikes" } , new string[] { } , false , false  ),
	new Sound ( "DS_banter_Iris" , true , 1 , false , false , new string[] { "DS_banter_Iris" } , new string[] { } , false , false  ),
	new Sound ( "DS_banter_whatsthepoint" , true , 1 , false , false , new string[] { "DS_banter_whatsthepoint" } , new string[] { } , false , false  ),
	new Sound ( "DS_discover_ghostbox" , true , 1 , false , false , new string[] { "DS_discover_ghostbox" } , new string[] { } , false , false  ),
	new Sound ( "DS_knockknock_A" , true , 1 , false , false , new string[] { "DS_knockknock_A" } , new string[] { } , false , false  ),
	new Sound ( "DS_knockknock_B" , true , 1 , false , false , new string[] { "DS_knockknock_B" } , new string[] { } , false , false  ),
	new Sound ( "DS_otherjobs" , true , 1 , false , false , new string[] { "DS_otherjobs" } , new string[] { } , false , false  ),
	new Sound ( "DS_number" , true , 1 , false , false , new string[] { "DS_number" } , new string[] { } , false , false  ),
	new Sound ( "DS_banter_OSjoke1" , true , 1 , false , false , new string[] { "DS_banter_OSjoke1" } , new string[] { } , false , false  ),
	new Sound ( "DS_cafe" , true , 1 , false , false , new string[] { "DS_cafe" } , new string[] { } , false , false  ),
	new Sound ( "DS_memes" , true , 1 , false , false , new string[] { "DS_memes" } , new string[] { } , false , false  ),
	new Sound ( "DS_banter_OSjoke2" , true , 1 , false , false , new string[] { "DS_banter_OSjoke2" } , new string[] { } , false , false  ),
	new Sound ( "DS_pressing_buttons" , true , 1 , false , false , new string[] { "DS_pressing_buttons" } , new string[] { } , false , false  ),
	new Sound ( "DS_messing_disable" , true , 1 , false , false , new string[] { "DS_messing_disable" } , new string[] { } , false , false  ),
	new Sound ( "DS_banter_OSjoke3" , true , 1 , false , false , new string[] { "DS_banter_OSjoke3" } , new string[] { } , false , false  ),
	new Sound ( "DS_humming" , true , 1 , false , false , new string[] { "DS_humming" } , new string[] { } , false , false  ),
	new Sound ( "DS_banter_OSjoke4" , true , 1 , false , false , new string[] { "DS_banter_OSjoke4" } , new string[] { } , false , false  ),
	new Sound ( "DS_banter_OSjoke5" , true , 1 , false , false , new string[] { "DS_banter_OSjoke5" } , new string[] { } , false , false  ),
	new Sound ( "DS_endVO_savethem01" , true , 1 , false , false , new string[] { "DS_endVO_savethem01" } , new string[] { } , false , false  ),
	new Sound ( "DS_endVO_savethem02" , true , 1 , false , false , new string[] { "DS_endVO_savethem02" } , new string[] { } , false , false  ),
	new Sound ( "DS_endVO_savethem03" , true , 1 , false , false , new string[] { "DS_endVO_savethem03" } , new string[] { } , false , false  ),
	new Sound ( "DS_endVO_savethem04" , true , 1 , false , false , new string[] { "DS_endVO_savethem04" } , new string[] { } , false , false  ),
	new Sound ( "DS_endVO_savethem05" , true , 1 , false , false , new string[] { "DS_endVO_savethem05" } , new string[] { } , false , false  ),
	new Sound ( "DS_endVO_savethem06" , true , 1 , false , false , new string[] { "DS_endVO_savethem06" } , new string[] { } , false , false  ),
	new Sound ( "DS_endVO_savethem07" , true , 1 , false , false , new string[] { "DS_endVO_savethem07" } , new string[] { } , false , false  ),
	new Sound ( "DS_email_lunchtheft" , true , 1 , false , false , new string[] { "DS_email_lunchtheft" } , new string[] { } , false , false  ),
	new Sound ( "DS_email_karaoke" , true , 1 , false , false , new string[] { "DS_email_karaoke" } , new string[] { } , false , false  ),
	new Sound ( "DS_email_volunteers" , true , 1 , false , false , new string[] { "DS_email_volunteers" } , new string[] { } , false , false  ),
	new Sound ( "DS_email_relations" , true , 1 , false , false , new string[] { "DS_email_relations" } , new string[] { } , false , false  ),
	new Sound ( "DS_email_picnic" , true , 1 , false , false , new string[] { "DS_email_picnic" } , new string[] { } , false , false  ),
	new Sound ( "DS_email_kindaFunny" , true , 1 , false , false , new string[] { "DS_email_kindaFunny" } , new string[] { } , false , false  ),
	new Sound ( "DS_email_destructoid" , true , 1 , false , false , new string[] { "DS_email_destructoid" } , new string[] { } , false , false  ),
	new Sound ( "DS_email_polygon" , true , 1 , false , false , new string[] { "DS_email_polygon" } , new string[] { } , false , false  ),
	new Sound ( "DS_email_yt" , true , 1 , false , false , new string[] { "DS_email_yt" } , new string[] { } , false , false  ),
	new Sound ( "DS_email_journalists" , true , 1 , false , false , new string[] { "DS_email_journalists" } , new string[] { } , false , false  ),
	new Sound ( "cutscene_Intro" , true , 1 , false , false , new string[] { "cutscene_Intro" } , new string[] { } , false , false  ),
	new Sound ( "cutscene_whatsitlike" , true , 1 , false , false , new string[] { "cutscene_whatsitlike" } , new string[] { } , false , false  ),
	new Sound ( "cutscene_pressthebluebutton" , true , 1 , false , false , new string[] { "cutscene_pressthebluebutton" } , new string[] { } , false , false  ),
	new Sound ( "cutscene_makeitpast24" , true , 1 , false , false , new string[] { "cutscene_makeitpast24" } , new string[] { } , false , false  ),
	new Sound ( "cutscene_level25" , true , 1 , false , false , new string[] { "cutscene_level25" } , new string[] { } , false , false  ),
	new Sound ( "cutscene_janitorbots" , true , 1 , false , false , new string[] { "cutscene_janitorbots" } , new string[] { } , false , false  ),
	new Sound ( "cutscene_skiplunch" , true , 1 , false , false , new string[] { "cutscene_skiplunch" } , new string[] { } , false , false  ),
	new Sound ( "cutscene_celebrationMode" , true , 1 , false , false , new string[] { "cutscene_celebrationMode" } , new string[] { } , false , false  ),
	new Sound ( "cutscene_dont_erase_them" , true , 1 , false , false , new string[] { "cutscene_dont_erase_them" } , new string[] { } , false , false  ),
	new Sound ( "DS_messing_multispawn" , true , 1 , false , false , new string[] { "DS_messing_multispawn" } , new string[] { } , false , false  ),
	new Sound ( "DS_sound_check" , true , 1 , false , false , new string[] { "DS_sound_check" } , new string[] { } , false , false  ),
	new Sound ( "DS_dancing" , true , 1 , false , false , new string[] { "DS_dancing" } , new string[] { } , false , false  ),
	new Sound ( "DS_carryMe" , true , 1 , false , false , new string[] { "DS_carryMe" } , new string[] { } , false , false  ),
	new Sound ( "DS_explode" , true , 1 , false , false , new string[] { "DS_explode" } , new string[] { } , false , false  ),
	new Sound ( "DS_killSelf" , true , 1 , false , false , new string[] { "DS_killSelf" } , new string[] { } , false , false  ),
	new Sound ( "DS_pushblock" , true , 1 , false , false , new string[] { "DS_pushblock" } , new string[] { } , false , false  ),
	new Sound ( "DS_teleport" , true , 1 , false , false , new string[] { "DS_teleport" } , new string[] { } , false , false  ),
};
}
		public IEnumerator GetEnumerator() { return new SheetEnumerator(this); }
		public int Length { get { return _rows.Length; } }
		public Sound this[int index] { get { return _rows[index]; } }
		/// <summary>
		/// Some ids differ only by a prefix, such as teleport and DS_teleport, so the exact match
		/// matters: ["teleport"] returns row 14, never row 92.
		/// </summary>
		public Sound this[string id] { get { for ( int i = 0; i < _rows.Length; i++ ) { if ( _rows[i].id == id ) { return _rows[i]; } }   return null; } }
		public bool ContainsKey(string key) { for ( int i = 0; i < _rows.Length; i++ ) { if ( _rows[i].id == key ) { return true; } } return false; }
		public Sound[] ToArray() { return _rows; }
		/// <summary>
		/// Picks among all 93 rows, voice and effect rows alike, each with a chance of 1 in 93.
		/// </summary>
		public Sound Random() { return _rows[UnityEngine.Random.Range(0, _rows.Length)]; }
		/// <summary>
		/// Named properties cover indices 0 to 86 only. Rows 87 to 92, DS_dancing through
		/// DS_teleport, are reachable by index, by id, by enumeration or by Random.
		/// </summary>
		public Sound botVoice { get { return _rows[0]; } }
		public Sound death { get { return _rows[1]; } }
		public Sound explosion { get { return _rows[2]; } }
		public Sound hydraulicOff { get { return _rows[3]; } }
		public Sound hydraulicOn { get { return _rows[4]; } }
		public Sound laser_activate { get { return _rows[5]; } }
		public Sound laser_deactivate { get { return _rows[6]; } }
		public Sound lightOff { get { return _rows[7]; } }
		public Sound lightOn { get { return _rows[8]; } }
		public Sound newLevel { get { return _rows[9]; } }
		public Sound pickup { get { return _rows[10]; } }
		public Sound pressurePlate { get { return _rows[11]; } }
		public Sound selfDestructBeep { get { return _rows[12]; } }
		public Sound start { get { return _rows[13]; } }
		public Sound teleport { get { return _rows[14]; } }
		public Sound trapDown { get { return _rows[15]; } }
		public Sound trapUp { get { return _rows[16]; } }
		public Sound tripWire { get { return _rows[17]; } }
		public Sound ui_scroll { get { return _rows[18]; } }
		public Sound win { get { return _rows[19]; } }
		public Sound finalStoryVO { get { return _rows[20]; } }
		public Sound DS_diedAtStartOfLevel { get { return _rows[21]; } }
		public Sound DS_discover_decals { get { return _rows[22]; } }
		public Sound DS_find_hidden { get { return _rows[23]; } }
		public Sound DS_inactivity_blue { get { return _rows[24]; } }
		public Sound DS_inactivity_red { get { return _rows[25]; } }
		public Sound DS_inactivity_redandblue { get { return _rows[26]; } }
		public Sound DS_interrupt_death { get { return _rows[27]; } }
		public Sound DS_interrupt_success { get { return _rows[28]; } }
		public Sound DS_messing_reverse_off { get { return _rows[29]; } }
		public Sound DS_midLevel { get { return _rows[30]; } }
		public Sound DS_random_start { get { return _rows[31]; } }
		public Sound DS_reactions_bad { get { return _rows[32]; } }
		public Sound DS_reactions_good { get { return _rows[33]; } }
		public Sound DS_tooManyDeaths { get { return _rows[34]; } }
		public Sound DS_getToTheCircles { get { return _rows[35]; } }
		public Sound randomVO_05_coffee { get { return _rows[36]; } }
		public Sound DS_banter_bathroom { get { return _rows[37]; } }
		public Sound DS_discover_lasers { get { return _rows[38]; } }
		public Sound randomVO_13_primedirectives { get { return _rows[39]; } }
		public Sound DS_banter_drunk { get { return _rows[40]; } }
		public Sound DS_discover_spikes { get { return _rows[41]; } }
		public Sound DS_banter_Iris { get { return _rows[42]; } }
		public Sound DS_banter_whatsthepoint { get { return _rows[43]; } }
		public Sound DS_discover_ghostbox { get { return _rows[44]; } }
		public Sound DS_knockknock_A { get { return _rows[45]; } }
		public Sound DS_knockknock_B { get { return _rows[46]; } }
		public Sound DS_otherjobs { get { return _rows[47]; } }
		public Sound DS_number { get { return _rows[48]; } }
		public Sound DS_banter_OSjoke1 { get { return _rows[49]; } }
		public Sound DS_cafe { get { return _rows[50]; } }
		public Sound DS_memes { get { return _rows[51]; } }
		public Sound DS_banter_OSjoke2 { get { return _rows[52]; } }
		public Sound DS_pressing_buttons { get { return _rows[53]; } }
		public Sound DS_messing_disable { get { return _rows[54]; } }
		public Sound DS_banter_OSjoke3 { get { return _rows[55]; } }
		public Sound DS_humming { get { return _rows[56]; } }
		public Sound DS_banter_OSjoke4 { get { return _rows[57]; } }
		public Sound DS_banter_OSjoke5 { get { return _rows[58]; } }
		public Sound DS_endVO_savethem01 { get { return _rows[59]; } }
		public Sound DS_endVO_savethem02 { get { return _rows[60]; } }
		public Sound DS_endVO_savethem03 { get { return _rows[61]; } }
		public Sound DS_endVO_savethem04 { get { return _rows[62]; } }
		public Sound DS_endVO_savethem05 { get { return _rows[63]; } }
		public Sound DS_endVO_savethem06 { get { return _rows[64]; } }
		public Sound DS_endVO_savethem07 { get { return _rows[65]; } }
		public Sound DS_email_lunchtheft { get { return _rows[66]; } }
		public Sound DS_email_karaoke { get { return _rows[67]; } }
		public Sound DS_email_volunteers { get { return _rows[68]; } }
		public Sound DS_email_relations { get { return _rows[69]; } }
		public Sound DS_email_picnic { get { return _rows[70]; } }
		public Sound DS_email_kindaFunny { get { return _rows[71]; } }
		public Sound DS_email_destructoid { get { return _rows[72]; } }
		public Sound DS_email_polygon { get { return _rows[73]; } }
		public Sound DS_email_yt { get { return _rows[74]; } }
		public Sound DS_email_journalists { get { return _rows[75]; } }
		public Sound cutscene_Intro { get { return _rows[76]; } }
		public Sound cutscene_whatsitlike { get { return _rows[77]; } }
		public Sound cutscene_pressthebluebutton { get { return _rows[78]; } }
		public Sound cutscene_makeitpast24 { get { return _rows[79]; } }
		public Sound cutscene_level25 { get { return _rows[80]; } }
		public Sound cutscene_janitorbots { get { return _rows[81]; } }
		public Sound cutscene_skiplunch { get { return _rows[82]; } }
		public Sound cutscene_celebrationMode { get { return _rows[83]; } }
		public Sound cutscene_dont_erase_them { get { return _rows[84]; } }
		public Sound DS_messing_multispawn { get { return _rows[85]; } }
		/// <summary>
		/// DS_sound_check, at index 86, is the last position with a named property.
		/// </summary>
		public Sound DS_sound_check { get { return _rows[86]; } }
		private class SheetEnumerator : IEnumerator {
			private SheetSound t; private int idx = -1; public SheetEnumerator(SheetSound t) { this.t = t; }
			/// <summary>
			/// With 93 rows this returns true 93 times, walking past rows 87 to 92 as well.
			/// </summary>
			public bool MoveNext() { if ( idx < t._rows.Length-1 ) { idx++; return true; } return false; } public void Reset() { idx = -1; }
			public object Current { get { return t._rows[idx]; } }
		} };
	/// <summary>
	/// Eight-row credits table whose rows are Credits objects built with a DCredits.eCreditType
	/// value as the second column.
	/// </summary>
	public class SheetCredits : IEnumerable { private Credits[] _rows = new Credits[8];
public DateTime updated = new DateTime(2017, 3, 20, 4, 22, 23);
/// <summary>
/// Row 0 alone has creditType Image and endGameCreditsOnly true; rows 1 to 4 are Normal, and rows 5
/// to 7 are Licence. Several text columns receive empty strings rather than null, so a blank cell
/// shows up as length zero, not as null.
/// </summary>
public string[] labels = new string[] { "string id", "DCredits.eCreditType creditType", "bool endGameCreditsOnly", "string role", "string name", "string quote", "string platformExclusive" }; public void Init () { _rows = new Credits[] {
	new Credits ( "logo" , DCredits.eCreditType.Image , true , "" , "gCALVAVEX_Logo" , "gMainLogo" , ""  ),
	new Credits ( "design" , DCredits.eCreditType.Normal , false , "DESIGN" , "CALVAVEX" , "" , ""  ),
	new Credits ( "programming" , DCredits.eCreditType.Normal , false , "PROGRAMMING" , "CALVAVEX" , "" , ""  ),
	new Credits ( "art" , DCredits.eCreditType.Normal , false , "ART" , "CALVAVEX" , "" , ""  ),
	new Credits ( "audio" , DCredits.eCreditType.Normal , false , "AUDIO" , "CALVAVEX" , "" , ""  ),
	new Credits ( "licences" , DCredits.eCreditType.Licence , false , "LICENCES" , "red" , "" , ""  ),
	new Credits ( "licence_rewired" , DCredits.eCreditType.Licence , false , "REWIRED" , "" , "Input handling by Rewired." , ""  ),
	new Credits ( "licence_textmeshpro" , DCredits.eCreditType.Licence , false , "TEXTMESH PRO" , "" , "Text rendering by TextMesh Pro." , ""  ),
};
}
		public IEnumerator GetEnumerator() { return new SheetEnumerator(this); }
		public int Length { get { return _rows.Length; } }
		public Credits this[int index] { get { return _rows[index]; } }
		/// <summary>
		/// Lookup by id: ["art"] returns row 3, and ["Art"] returns null.
		/// </summary>
		public Credits this[string id] { get { for ( int i = 0; i < _rows.Length; i++ ) { if ( _rows[i].id == id ) { return _rows[i]; } }   return null; } }
		public bool ContainsKey(string key) { for ( int i = 0; i < _rows.Length; i++ ) { if ( _rows[i].id == key ) { return true; } } return false; }
		public Credits[] ToArray() { return _rows; }
		public Credits Random() { return _rows[UnityEngine.Random.Range(0, _rows.Length)]; }
		/// <summary>
		/// The eight properties follow Init order, with logo at 0 and the last at 7.
		/// </summary>
		public Credits logo { get { return _rows[0]; } }
		public Credits design { get { return _rows[1]; } }
		public Credits programming { get { return _rows[2]; } }
		public Credits art { get { return _rows[3]; } }
		public Credits audio { get { return _rows[4]; } }
		public Credits licences { get { return _rows[5]; } }
		public Credits licence_rewired { get { return _rows[6]; } }
		public Credits licence_textmeshpro { get { return _rows[7]; } }
		private class SheetEnumerator : IEnumerator {
			private SheetCredits t; private int idx = -1; public SheetEnumerator(SheetCredits t) { this.t = t; }
			public bool MoveNext() { if ( idx < t._rows.Length-1 ) { idx++; return true; } return false; } public void Reset() { idx = -1; }
			public object Current { get { return t._rows[idx]; } }
		} };
	/// <summary>
	/// Unlike the other row types with constructors here, GameStatus has no base type and declares
	/// its own two public fields. The parameterless constructor leaves both null.
	/// </summary>
	public class GameStatus { public string id; public string displayString; public GameStatus () { } public GameStatus ( string id , string displayString  ) {
this.id = id; this.displayString = displayString;  } };
	/// <summary>
	/// Two-row table mapping a result id to its displayString.
	/// </summary>
	public class SheetGameStatus : IEnumerable { private GameStatus[] _rows = new GameStatus[2];
public DateTime updated = new DateTime(2017, 3, 20, 4, 22, 23);
/// <summary>
/// fail is row 0 and complete is row 1, so GameStatus["complete"].displayString yields the second
/// row's text.
/// </summary>
public string[] labels = new string[] { "string id", "string displayString" }; public void Init () { _rows = new GameStatus[] {
	new GameStatus ( "fail" , "TEST TERMINATED"  ),
	new GameStatus ( "complete" , "TEST COMPLETE"  ),
};
}
		public IEnumerator GetEnumerator() { return new SheetEnumerator(this); }
		public int Length { get { return _rows.Length; } }
		public GameStatus this[int index] { get { return _rows[index]; } }
		/// <summary>
		/// Any id other than "fail" or "complete" returns null, so reading displayString straight
		/// off the result throws NullReferenceException for an unknown id.
		/// </summary>
		public GameStatus this[string id] { get { for ( int i = 0; i < _rows.Length; i++ ) { if ( _rows[i].id == id ) { return _rows[i]; } }   return null; } }
		public bool ContainsKey(string key) { for ( int i = 0; i < _rows.Length; i++ ) { if ( _rows[i].id == key ) { return true; } } return false; }
		public GameStatus[] ToArray() { return _rows; }
		/// <summary>
		/// Random.Range(0, 2) returns 0 or 1, so each status comes back half the time.
		/// </summary>
		public GameStatus Random() { return _rows[UnityEngine.Random.Range(0, _rows.Length)]; }
		public GameStatus fail { get { return _rows[0]; } }
		public GameStatus complete { get { return _rows[1]; } }
		private class SheetEnumerator : IEnumerator {
			private SheetGameStatus t; private int idx = -1; public SheetEnumerator(SheetGameStatus t) { this.t = t; }
			/// <summary>
			/// With two rows, idx goes from -1 to 0 (true), then 0 to 1 (true); then 1 &lt; 1 fails
			/// and MoveNext returns false.
			/// </summary>
			public bool MoveNext() { if ( idx < t._rows.Length-1 ) { idx++; return true; } return false; } public void Reset() { idx = -1; }
			public object Current { get { return t._rows[idx]; } }
		} };
	/// <summary>
	/// Row type for player ratings. The constructor sets id and displayString on members inherited
	/// from DPlayerReview.
	/// </summary>
	public class PlayerReview : DPlayerReview { public PlayerReview () { } public PlayerReview ( string id , string displayString  ) {
this.id = id; this.displayString = displayString;  } };
	/// <summary>
	/// Five-row table whose ids rating_0 to rating_4 sit at matching indices.
	/// </summary>
	public class SheetPlayerReview : IEnumerable { private PlayerReview[] _rows = new PlayerReview[5];
public DateTime updated = new DateTime(2017, 3, 20, 4, 22, 23);
/// <summary>
/// Index and id suffix agree, so a score n from 0 to 4 can use either PlayerReview[n] or
/// PlayerReview["rating_" + n]. For n = 3 both give the row whose displayString is SATISFACTORY. A
/// score of 5 throws from the int indexer but returns null from the string one.
/// </summary>
public string[] labels = new string[] { "string id", "string displayString" }; public void Init () { _rows = new PlayerReview[] {
	new PlayerReview ( "rating_0" , "UNACCEPTABLE"  ),
	new PlayerReview ( "rating_1" , "POOR"  ),
	new PlayerReview ( "rating_2" , "ADEQUATE"  ),
	new PlayerReview ( "rating_3" , "SATISFACTORY"  ),
	new PlayerReview ( "rating_4" , "FLAWLESS"  ),
};
}
		public IEnumerator GetEnumerator() { return new SheetEnumerator(this); }
		public int Length { get { return _rows.Length; } }
		public PlayerReview this[int index] { get { return _rows[index]; } }
		public PlayerReview this[string id] { get { for ( int i = 0; i < _rows.Length; i++ ) { if ( _rows[i].id == id ) { return _rows[i]; } }   return null; } }
		public bool ContainsKey(string key) { for ( int i = 0; i < _rows.Length; i++ ) { if ( _rows[i].id == key ) { return true; } } return false; }
		public PlayerReview[] ToArray() { return _rows; }
		/// <summary>
		/// Uniform over the five ratings, with a chance of 1 in 5 each.
		/// </summary>
		public PlayerReview Random() { return _rows[UnityEngine.Random.Range(0, _rows.Length)]; }
		public PlayerReview rating_0 { get { return _rows[0]; } }
		public PlayerReview rating_1 { get { return _rows[1]; } }
		public PlayerReview rating_2 { get { return _rows[2]; } }
		public PlayerReview rating_3 { get { return _rows[3]; } }
		/// <summary>
		/// rating_4, at index 4, is the last row; there is no index 5.
		/// </summary>
		public PlayerReview rating_4 { get { return _rows[4]; } }
		private class SheetEnumerator : IEnumerator {
			private SheetPlayerReview t; private int idx = -1; public SheetEnumerator(SheetPlayerReview t) { this.t = t; }
			/// <summary>
			/// Current reads the array at call time. After MoveNext returns false, idx stays at 4,
			/// so Current still returns the last row.
			/// </summary>
			public bool MoveNext() { if ( idx < t._rows.Length-1 ) { idx++; return true; } return false; } public void Reset() { idx = -1; }
			public object Current { get { return t._rows[idx]; } }
		} };
}
