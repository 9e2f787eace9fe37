using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnitySheetsDataTypes {

	public class Achievement : DAchievement { public Achievement () { } public Achievement ( string id , int PSTrophyPackIndex , bool isHidden  ) {
this.id = id; this.PSTrophyPackIndex = PSTrophyPackIndex; this.isHidden = isHidden;  } };
	public class SheetAchievement : IEnumerable { private Achievement[] _rows = new Achievement[26];
public DateTime updated = new DateTime(2017, 3, 20, 4, 22, 23);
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
		public IEnumerator GetEnumerator() { return new SheetEnumerator(this); }
		public int Length { get { return _rows.Length; } }
		public Achievement this[int index] { get { return _rows[index]; } }
		public Achievement this[string id] { get { for ( int i = 0; i < _rows.Length; i++ ) { if ( _rows[i].id == id ) { return _rows[i]; } }   return null; } }
		public bool ContainsKey(string key) { for ( int i = 0; i < _rows.Length; i++ ) { if ( _rows[i].id == key ) { return true; } } return false; }
		public Achievement[] ToArray() { return _rows; }
		public Achievement Random() { return _rows[UnityEngine.Random.Range(0, _rows.Length)]; }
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
		public Achievement platinum { get { return _rows[25]; } }
		private class SheetEnumerator : IEnumerator {
			private SheetAchievement t; private int idx = -1; public SheetEnumerator(SheetAchievement t) { this.t = t; }
			public bool MoveNext() { if ( idx < t._rows.Length-1 ) { idx++; return true; } return false; } public void Reset() { idx = -1; }
			public object Current { get { return t._rows[idx]; } }
		} };
	public class StoryScripting : DStoryScripting { public StoryScripting () { } public StoryScripting ( string eventID , string levelPrefabName , float eventDelay , bool playOnce , bool restartEventOnDeath , bool instantApplyOnReset  ) {
this.eventID = eventID; this.levelPrefabName = levelPrefabName; this.eventDelay = eventDelay; this.playOnce = playOnce; this.restartEventOnDeath = restartEventOnDeath; this.instantApplyOnReset = instantApplyOnReset;  } };
	public class SheetStoryScripting : IEnumerable { private StoryScripting[] _rows = new StoryScripting[10];
public DateTime updated = new DateTime(2017, 3, 20, 4, 22, 23);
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
		public StoryScripting this[string id] { get { for ( int i = 0; i < _rows.Length; i++ ) { if ( _rows[i].eventID == id ) { return _rows[i]; } }   return null; } }
		public bool ContainsKey(string key) { for ( int i = 0; i < _rows.Length; i++ ) { if ( _rows[i].eventID == key ) { return true; } } return false; }
		public StoryScripting[] ToArray() { return _rows; }
		public StoryScripting Random() { return _rows[UnityEngine.Random.Range(0, _rows.Length)]; }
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
			private SheetStoryScripting t; private int idx = -1; public SheetEnumerator(SheetStoryScripting t) { this.t = t; }
			public bool MoveNext() { if ( idx < t._rows.Length-1 ) { idx++; return true; } return false; } public void Reset() { idx = -1; }
			public object Current { get { return t._rows[idx]; } }
		} };
	public class Sound : DSound { public Sound () { } public Sound ( string id , bool isVO , float volume , bool playOnController , bool stopIfVoicePlaying , string[] files , string[] alternateFiles , bool nonRepeatPlay , bool refillPool  ) {
this.id = id; this.isVO = isVO; this.volume = volume; this.playOnController = playOnController; this.stopIfVoicePlaying = stopIfVoicePlaying; this.files = files; this.alternateFiles = alternateFiles; this.nonRepeatPlay = nonRepeatPlay; this.refillPool = refillPool;  } };
}
