/*
 * Holds a fixed table of level records, one Level per row, and serves it by position, by display
 * name, by named property, at random and through a non-generic enumerator. The table starts as 157
 * empty slots and holds data only after Init assigns the literal array of rows. Every accessor
 * reads the shared _rows field, so all of them see whichever array is current at the moment of the
 * call. The string indexer and ContainsKey scan rows in order and read each row's displayName,
 * while each named property returns a hard-wired position through the integer indexer. Because of
 * that, the row order in Init and the property indices must be kept in step.
 */
using System;
using System.Collections;

namespace UnitySheetsDataTypes {
	/// <summary>
	/// Implements only the non-generic IEnumerable, so items arrive typed as object; a foreach with
	/// an explicit Level loop variable casts each one, while var yields object. The nested
	/// SheetEnumerator walks _rows from index 0 to the last slot.
	/// </summary>
	public class SheetLevel : IEnumerable
	{
		/// <summary>
		/// A constant timestamp assigned when the instance is constructed; no member of this class
		/// writes to it, so it stays the same for every instance and is not touched by Init.
		/// </summary>
		public DateTime updated = new DateTime(2017, 3, 20, 4, 22, 23);
		
		/// <summary>
		/// Column headings in the same order as the ten positional arguments each Level receives in
		/// Init: display name, prefab name, playlist, console flag, show flags, par total deaths,
		/// death rating tiers, voiceover sound id, vo type and cutscene id. Several entries carry a
		/// type prefix such as "int[] deathRatingTiers" and are stored exactly as written, so code
		/// matching on these strings must include the prefix.
		/// </summary>
		public string[] labels = new string[] {"displayName","prefabName","playlist","string consoleFlag","string[] showFlags","int parTotalDeaths","int[] deathRatingTiers","voiceoverSoundId","voType","cutsceneId"};
		/// <summary>
		/// Starts as 157 null slots, so Length already reports 157 before Init runs, and the
		/// integer indexer and named properties return null until then. Init swaps in a new array
		/// rather than filling this one. The string indexer and ContainsKey read displayName on
		/// each slot, so Init must run before either of them; otherwise the first null row raises
		/// NullReferenceException.
		/// </summary>
		private Level[] _rows = new Level[157];

		/// <summary>
		/// Replaces _rows with a newly built array of 157 rows in a fixed order. Calling it again
		/// builds fresh Level objects, so references obtained earlier keep pointing at the old
		/// rows. Rows are grouped by playlist: "twoP" at 0 to 79, one "twoP_show" row at 80, one
		/// "fourP_show" row at 81, "fourP" at 82 to 121, "2pExperiments" at 122 to 131,
		/// "4pExperiments" at 132 to 146, and "Countdown" at 147 to 156. Every lookup by position
		/// depends on this order.
		/// </summary>
		public void Init()
		{
			// Each row passes its values positionally in the order of labels. For example, the
			// first row gives displayName "Circles", prefab "twoPlayer_01_circles", playlist
			// "twoP", an empty console flag, two show flags, par total deaths 2 and tiers 3, 6, 9.
			// Display names are not unique: "Harvest" appears at 80 and 131, and "Theme Park" at
			// 81 and 143, with identical prefab names but different playlists. Show-flag arrays
			// may be empty, and the Countdown rows use 0 for par deaths and an empty tier array.
			this._rows = new Level[]{
			new Level("Circles","twoPlayer_01_circles","twoP",string.Empty,new string[]{"PAX","RTX"},2,new int[]{3,6,9},"DS_getToTheCircles",UnitySheetsDataTypes.DLevel.eVoType.START,"cutscene_Intro"),
			new Level("Just Stand on the Circles","twoPlayer_02_justStandOnTheCircles","twoP",string.Empty,new string[]{"PAX"},2,new int[]{3,6,9},"randomVO_05_coffee",UnitySheetsDataTypes.DLevel.eVoType.START,string.Empty),
			new Level("It's Not About Timing","twoPlayer_03_itsNotAboutTiming","twoP",string.Empty,new string[]{"PAX","RTX"},5,new int[]{3,6,9},"DS_banter_bathroom",UnitySheetsDataTypes.DLevel.eVoType.START,string.Empty),
			new Level("Personality Routine","twoPlayer_01b_DecalSelect","twoP",string.Empty,new string[]{},5,new int[]{3,6,9},"DS_discover_decals",UnitySheetsDataTypes.DLevel.eVoType.DECAL_SELECT,string.Empty),
			new Level("Laser Trainer","twoPlayer_04_laserTrainer","twoP",string.Empty,new string[]{"PAX","RTX"},5,new int[]{3,6,9},"DS_discover_lasers",UnitySheetsDataTypes.DLevel.eVoType.START,string.Empty),
			new Level("Compass","twoPlayer_05_compass","twoP",string.Empty,new string[]{"PAX","RTX"},5,new int[]{3,6,9},"randomVO_13_primedirectives",UnitySheetsDataTypes.DLevel.eVoType.START,string.Empty),
			new Level("Sumo","twoPlayer_06_sumo","twoP",string.Empty,new string[]{"PAX"},5,new int[]{3,6,9},"DS_banter_drunk",UnitySheetsDataTypes.DLevel.eVoType.START,string.Empty),
			new Level("Catch A Ride","twoPlayer_07_catchARide","twoP",string.Empty,new string[]{"PAX","RTX"},5,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NONE,string.Empty),
			new Level("Greetings","twoPlayer_08_greetings","twoP",string.Empty,new string[]{"PAX"},5,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.START,"cutscene_whatsitlike"),
			new Level("Placement","twoPlayer_09_placement","twoP",string.Empty,new string[]{"PAX"},5,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NONE,string.Empty),
			new Level("Drop Pike","twoPlayer_10_dropPike","twoP",string.Empty,new string[]{"PAX","RTX"},5,new int[]{3,6,9},"DS_discover_spikes",UnitySheetsDataTypes.DLevel.eVoType.TRIGGER_SPIKES,string.Empty),
			new Level("Ant Farm","twoPlayer_11_antFarm","twoP",string.Empty,new string[]{"PAX"},5,new int[]{3,6,9},"DS_banter_Iris",UnitySheetsDataTypes.DLevel.eVoType.START,string.Empty),
			new Level("Rewind","twoPlayer_12_rewind","twoP",string.Empty,new string[]{"PAX"},5,new int[]{3,6,9},"DS_banter_whatsthepoint",UnitySheetsDataTypes.DLevel.eVoType.START,string.Empty),
			new Level("Girders","twoPlayer_13_girders","twoP",string.Empty,new string[]{"PAX"},5,new int[]{3,6,9},"DS_discover_ghostbox",UnitySheetsDataTypes.DLevel.eVoType.START,string.Empty),
			new Level("Orbital","twoPlayer_14_orbital","twoP",string.Empty,new string[]{"PAX"},5,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.EMAIL,"email_lunchTheft"),
			new Level("Prisoner","twoPlayer_15_prisoner","twoP",string.Empty,new string[]{"PAX"},5,new int[]{3,6,9},"DS_knockknock_A",UnitySheetsDataTypes.DLevel.eVoType.START,string.Empty),
			new Level("Gondalah","twoPlayer_16_gondalah","twoP",string.Empty,new string[]{},5,new int[]{3,6,9},"DS_knockknock_B",UnitySheetsDataTypes.DLevel.eVoType.START,string.Empty),
			new Level("Tow The Line","twoPlayer_17_towTheLine","twoP",string.Empty,new string[]{},5,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.STORY,"cutscene_pressthebluebutton"),
			new Level("The Ascent","twoPlayer_18_theAscent","twoP",string.Empty,new string[]{"PAX"},5,new int[]{3,6,9},"DS_otherjobs",UnitySheetsDataTypes.DLevel.eVoType.START,string.Empty),
			new Level("Ring","twoPlayer_19_ring","twoP",string.Empty,new string[]{},5,new int[]{3,6,9},"DS_number",UnitySheetsDataTypes.DLevel.eVoType.START,string.Empty),
			new Level("Interrupt","twoPlayer_20_interupt","twoP",string.Empty,new string[]{"PAX","RTX"},5,new int[]{3,6,9},"DS_banter_OSjoke1",UnitySheetsDataTypes.DLevel.eVoType.START,string.Empty),
			new Level("Intersection","twoPlayer_21_intersection","twoP",string.Empty,new string[]{},5,new int[]{3,6,9},"DS_cafe",UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Crescent Path","twoPlayer_22_crescentPath","twoP",string.Empty,new string[]{},5,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.EMAIL,"email_volunteers"),
			new Level("Cube Companion","twoPlayer_23_cubeCompanion","twoP",string.Empty,new string[]{"PAX"},5,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.STORY,"cutscene_makeitpast24"),
			new Level("Catch And Release","twoPlayer_24_catchAndRelease","twoP",string.Empty,new string[]{},5,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.STORY,"cutscene_level25"),
			new Level("River","twoPlayer_25_river","twoP",string.Empty,new string[]{},10,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Laser Tail","twoPlayer_26_laserTail","twoP",string.Empty,new string[]{},10,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Eight Track","twoPlayer_27_eightTrack","twoP",string.Empty,new string[]{},10,new int[]{3,6,9},"DS_memes",UnitySheetsDataTypes.DLevel.eVoType.START,string.Empty),
			new Level("The Ferry","twoPlayer_28_theFerry","twoP",string.Empty,new string[]{},10,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Trip Zero","twoPlayer_29_tripZero","twoP",string.Empty,new string[]{},10,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("TripOne","twoPlayer_30_tripOne","twoP",string.Empty,new string[]{},10,new int[]{3,6,9},"DS_banter_OSjoke2",UnitySheetsDataTypes.DLevel.eVoType.START,string.Empty),
			new Level("Below","twoPlayer_31_below","twoP",string.Empty,new string[]{"PAX"},10,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NONE,string.Empty),
			new Level("Rail Block","twoPlayer_32_railBlock","twoP",string.Empty,new string[]{},10,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Locked Away","twoPlayer_33_lockedAway","twoP",string.Empty,new string[]{},10,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.STORY,"cutscene_janitorbots"),
			new Level("Third Time Lucky","twoPlayer_34_thirdTimeLucky","twoP",string.Empty,new string[]{},10,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Ukodus","twoPlayer_35_ukodus","twoP",string.Empty,new string[]{},10,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Up And Under","twoPlayer_36_upAndUnder","twoP",string.Empty,new string[]{},10,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Test 6 Final V3 ApprovedX","twoPlayer_37_test6FinalV3ApprovedX","twoP",string.Empty,new string[]{},10,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.START,"cutscene_skiplunch"),
			new Level("Friendboats","twoPlayer_38_friendboats","twoP",string.Empty,new string[]{},10,new int[]{3,6,9},"DS_pressing_buttons",UnitySheetsDataTypes.DLevel.eVoType.START,string.Empty),
			new Level("Valley","twoPlayer_39_valley","twoP",string.Empty,new string[]{},10,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NONE,string.Empty),
			new Level("Two Way Street","twoPlayer_40_twoWayStreet","twoP",string.Empty,new string[]{},10,new int[]{3,6,9},"DS_messing_disable",UnitySheetsDataTypes.DLevel.eVoType.START,string.Empty),
			new Level("Untangle","twoPlayer_41_untangle","twoP",string.Empty,new string[]{},10,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Spun About","twoPlayer_42_spunAbout","twoP",string.Empty,new string[]{},10,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Dense","twoPlayer_43_dense","twoP",string.Empty,new string[]{},10,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.EMAIL,"email_relations"),
			new Level("Drop Bridge","twoPlayer_44_dropBridge","twoP",string.Empty,new string[]{},10,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Cargo","twoPlayer_45_cargo","twoP",string.Empty,new string[]{},10,new int[]{3,6,9},"DS_banter_OSjoke3",UnitySheetsDataTypes.DLevel.eVoType.START,string.Empty),
			new Level("Linage","twoPlayer_46_linage","twoP",string.Empty,new string[]{},10,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Block Head","twoPlayer_47_blockHead","twoP",string.Empty,new string[]{"PAX"},10,new int[]{3,6,9},"DS_humming",UnitySheetsDataTypes.DLevel.eVoType.START,string.Empty),
			new Level("Double Rise","twoPlayer_48_doubleRise","twoP",string.Empty,new string[]{},10,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Snake","twoPlayer_49_snake","twoP",string.Empty,new string[]{},10,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.EMAIL,"email_karaoke"),
			new Level("Config B","twoPlayer_50_configB","twoP",string.Empty,new string[]{},10,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Moving Parts","twoPlayer_51_movingParts","twoP",string.Empty,new string[]{},10,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Square Drop","twoPlayer_52_squareDrop","twoP",string.Empty,new string[]{"PAX"},10,new int[]{3,6,9},"DS_banter_OSjoke4",UnitySheetsDataTypes.DLevel.eVoType.START,string.Empty),
			new Level("Loopback","twoPlayer_53_loopback","twoP",string.Empty,new string[]{},10,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Quad Squad","twoPlayer_54_quadSqaud","twoP",string.Empty,new string[]{},10,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Train","twoPlayer_55_train","twoP",string.Empty,new string[]{},10,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Slalom","twoPlayer_56_slalom","twoP",string.Empty,new string[]{},10,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Break","twoPlayer_57_break","twoP",string.Empty,new string[]{},10,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Mezzanine","twoPlayer_71_mezzanine","twoP",string.Empty,new string[]{},10,new int[]{3,6,9},"DS_banter_OSjoke5",UnitySheetsDataTypes.DLevel.eVoType.START,string.Empty),
			new Level("Odd Couple","twoPlayer_60_oddCouple","twoP",string.Empty,new string[]{},10,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Formation","twoPlayer_61_formation","twoP",string.Empty,new string[]{},10,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Recycle","twoPlayer_62_recycle","twoP",string.Empty,new string[]{},10,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Off","twoPlayer_63_off","twoP",string.Empty,new string[]{},10,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.EMAIL,"email_picnic"),
			new Level("Laser Hats","twoPlayer_64_laserHats","twoP",string.Empty,new string[]{"PAX","RTX"},10,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Balance","twoPlayer_65_balance","twoP",string.Empty,new string[]{},10,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Saved Over","twoPlayer_65_savedOver","twoP",string.Empty,new string[]{},10,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.STORY,"cutscene_celebrationMode"),
			new Level("Huddle","twoPlayer_67_huddle","twoP",string.Empty,new string[]{},10,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Grim Ceiling","twoPlayer_68_grimCeiling","twoP",string.Empty,new string[]{"RTX"},10,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Crossed Paths","twoPlayer_69_crossedPaths","twoP",string.Empty,new string[]{},10,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Missteps","twoPlayer_70_missteps","twoP",string.Empty,new string[]{},10,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("So Desu Ka","twoPlayer_59_soDesuKa","twoP",string.Empty,new string[]{},10,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Ferris Wheel","twoPlayer_72_ferrisWheel","twoP",string.Empty,new string[]{},10,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.STORY,"cutscene_dont_erase_them"),
			new Level("Red X","twoPlayer_73_redCentre","twoP",string.Empty,new string[]{"RTX"},10,new int[]{3,6,9},"DS_endVO_savethem01",UnitySheetsDataTypes.DLevel.eVoType.START,string.Empty),
			new Level("Star Gate","twoPlayer_74_stargate","twoP",string.Empty,new string[]{},10,new int[]{3,6,9},"DS_endVO_savethem02",UnitySheetsDataTypes.DLevel.eVoType.START,string.Empty),
			new Level("Fault Be Hothead","twoPlayer_75_faultBeHothead","twoP",string.Empty,new string[]{},10,new int[]{3,6,9},"DS_endVO_savethem03",UnitySheetsDataTypes.DLevel.eVoType.START,string.Empty),
			new Level("Arise","twoPlayer_76_arise","twoP",string.Empty,new string[]{},10,new int[]{3,6,9},"DS_endVO_savethem04",UnitySheetsDataTypes.DLevel.eVoType.START,string.Empty),
			new Level("Low Road","twoPlayer_77_lowRoad","twoP",string.Empty,new string[]{"RTX"},10,new int[]{3,6,9},"DS_endVO_savethem05",UnitySheetsDataTypes.DLevel.eVoType.START,string.Empty),
			new Level("Rafted Hothead","twoPlayer_78_raftedHothead","twoP",string.Empty,new string[]{},10,new int[]{3,6,9},"DS_endVO_savethem06",UnitySheetsDataTypes.DLevel.eVoType.START,string.Empty),
			new Level("Descent","twoPlayer_79_descent","twoP",string.Empty,new string[]{"RTX"},10,new int[]{3,6,9},"DS_endVO_savethem07",UnitySheetsDataTypes.DLevel.eVoType.START,string.Empty),
			new Level("Big Day","twoPlayer_80_bigDay","twoP",string.Empty,new string[]{},10,new int[]{3,6,9},"finalStoryVO",UnitySheetsDataTypes.DLevel.eVoType.FINALLEVEL,string.Empty),
			new Level("Harvest","twoPlayer_v10_harvest","twoP_show",string.Empty,new string[]{"PAX"},10,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Theme Park","fourPlayer_v12_themePark","fourP_show",string.Empty,new string[]{"PAX"},10,new int[]{3,6,11},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Intro","fourPlayer_01_intro","fourP",string.Empty,new string[]{"PAX","RTX"},2,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Welcome","fourPlayer_02_welcome","fourP",string.Empty,new string[]{"PAX","RTX"},5,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Totem","fourPlayer_03_totem","fourP",string.Empty,new string[]{"PAX","RTX"},5,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Vortex","fourPlayer_04_vortex","fourP",string.Empty,new string[]{"PAX"},5,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Labrynth Lite","fourPlayer_05_labrynthLite","fourP",string.Empty,new string[]{"PAX"},5,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("The Complex","fourPlayer_06_theComplex","fourP",string.Empty,new string[]{"PAX"},5,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("The Switch","fourPlayer_07_theSwitch","fourP",string.Empty,new string[]{"PAX"},5,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Gridlock","fourPlayer_08_gridlock","fourP",string.Empty,new string[]{"PAX"},5,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Duck","fourPlayer_09_duck","fourP",string.Empty,new string[]{"PAX","RTX"},5,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Hold The Door","fourPlayer_10_holdTheDoor","fourP",string.Empty,new string[]{"PAX"},5,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Labrynth Max","fourPlayer_12_labrynthMax","fourP",string.Empty,new string[]{"PAX"},5,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Hammer","fourPlayer_13_hammer","fourP",string.Empty,new string[]{"PAX","RTX"},10,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("It's A Trap","fourPlayer_14_itsATrap","fourP",string.Empty,new string[]{"PAX","RTX"},10,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Redrum","fourPlayer_15_redrum","fourP",string.Empty,new string[]{"PAX"},10,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Laser Tag","fourPlayer_16_laserTag","fourP",string.Empty,new string[]{"PAX"},10,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("The Shield","fourPlayer_17_theShield","fourP",string.Empty,new string[]{},10,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("One by One","fourPlayer_18_oneByOne","fourP",string.Empty,new string[]{"PAX","RTX"},10,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Quad Laser","fourPlayer_11_quadLaser","fourP",string.Empty,new string[]{"PAX"},10,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Christmas","fourPlayer_19_christmas","fourP",string.Empty,new string[]{"PAX"},10,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Round The World","fourPlayer_20_roundTheWorld","fourP",string.Empty,new string[]{"PAX"},10,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Termites","fourPlayer_21_termites","fourP",string.Empty,new string[]{},10,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Queen Of Clubs","fourPlayer_22_queenOfClubs","fourP",string.Empty,new string[]{},10,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Playing The Organ","fourPlayer_23_PlayingTheOrgan","fourP",string.Empty,new string[]{"PAX"},10,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Trapaction","fourPlayer_24_trapaction","fourP",string.Empty,new string[]{},10,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Jump Gates","fourPlayer_25_jumpGates","fourP",string.Empty,new string[]{"PAX","RTX"},5,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Question Time","fourPlayer_26_questionTime","fourP",string.Empty,new string[]{},10,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Hike","fourPlayer_27_hike","fourP",string.Empty,new string[]{},10,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("The Wall","fourPlayer_28_theWall","fourP",string.Empty,new string[]{},10,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Hat Party","fourPlayer_29_hatParty","fourP",string.Empty,new string[]{},10,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Guardians","fourPlayer_30_guardians","fourP",string.Empty,new string[]{"RTX"},10,new int[]{3,6,10},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Overkill","fourPlayer_31_overkill","fourP",string.Empty,new string[]{},10,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Second Floor","fourPlayer_32_secondFloor","fourP",string.Empty,new string[]{},10,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Marked","fourPlayer_33_marked","fourP",string.Empty,new string[]{},10,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Rogue Twin","fourPlayer_34_rogueTwin","fourP",string.Empty,new string[]{},10,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("High Ground","fourPlayer_35_highGround","fourP",string.Empty,new string[]{},10,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Laser Party","fourPlayer_36_laserParty","fourP",string.Empty,new string[]{},10,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Radar","fourPlayer_38_radar","fourP",string.Empty,new string[]{"PAX"},10,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("MailBox","fourPlayer_37_mailBox","fourP",string.Empty,new string[]{},10,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Knot","fourPlayer_39_knot","fourP",string.Empty,new string[]{},10,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Tower One","fourPlayer_40_towerOne","fourP",string.Empty,new string[]{"RTX"},10,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("High Noon","twoPlayer_v01_highnoon","2pExperiments",string.Empty,new string[]{"PAX"},10,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Brain Buttons","twoPlayer_v02_brainButtons","2pExperiments",string.Empty,new string[]{"PAX"},10,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Infinity","twoPlayer_v03_infinity","2pExperiments",string.Empty,new string[]{"PAX"},10,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Village","twoPlayer_v04_village","2pExperiments",string.Empty,new string[]{"PAX"},10,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Doom Cake","twoPlayer_v05_doomCake","2pExperiments",string.Empty,new string[]{"PAX"},10,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Bon Voyage","twoPlayer_v06_bonVoyage","2pExperiments","PS4",new string[]{"PAX"},10,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Duoverse","twoPlayer_v07_duoverse","2pExperiments",string.Empty,new string[]{"PAX"},10,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Underside","twoPlayer_v08_underside","2pExperiments","PS4",new string[]{"PAX"},10,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Bodyguard Bodyguard","twoPlayer_v09_turtle","2pExperiments","XBO",new string[]{"PAX"},10,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Harvest","twoPlayer_v10_harvest","2pExperiments","XBO",new string[]{"PAX"},10,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Bare Depth Gig","fourPlayer_v01_bareDepthGig","4pExperiments",string.Empty,new string[]{"PAX"},10,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Restack","fourPlayer_v02_restack","4pExperiments","PS4",new string[]{"PAX"},10,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Thick And Thin","fourPlayer_v03_thickAndThin","4pExperiments",string.Empty,new string[]{"PAX"},10,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("A Platinum Flour","fourPlayer_v04_aPlatinumFlour","4pExperiments","XBO",new string[]{"PAX"},10,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Islands","fourPlayer_v05_islands","4pExperiments",string.Empty,new string[]{"PAX"},10,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Clothesline","fourPlayer_v06_clothesline","4pExperiments",string.Empty,new string[]{"PAX"},10,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Sweep","fourPlayer_v07_sweep","4pExperiments","XBO",new string[]{"PAX"},10,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Cross Roads","fourPlayer_v08_crossRoads","4pExperiments",string.Empty,new string[]{"PAX"},10,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Revolve","fourPlayer_v09_revolve","4pExperiments","PS4",new string[]{"PAX"},10,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Science Cake","fourPlayer_v10_scienceCake","4pExperiments",string.Empty,new string[]{"PAX"},10,new int[]{3,6,9},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Outreach","fourPlayer_v11_outreach","4pExperiments",string.Empty,new string[]{"PAX"},10,new int[]{3,6,10},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Theme Park","fourPlayer_v12_themePark","4pExperiments",string.Empty,new string[]{"PAX"},10,new int[]{3,6,11},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Drafty","fourPlayer_v13_drafty","4pExperiments","XBO",new string[]{"PAX"},10,new int[]{3,6,12},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Hold The Floor","fourPlayer_v14_holdTheFloor","4pExperiments","PS4",new string[]{"PAX"},10,new int[]{3,6,13},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Wheel Of Doom","fourPlayer_v15_wheelOfDoom","4pExperiments",string.Empty,new string[]{"PAX"},10,new int[]{3,6,14},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Countdown_10","Countdown_10","Countdown",string.Empty,new string[]{},0,new int[]{},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Countdown_9","Countdown_9","Countdown",string.Empty,new string[]{},0,new int[]{},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Countdown_8","Countdown_8","Countdown",string.Empty,new string[]{},0,new int[]{},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Countdown_7","Countdown_7","Countdown",string.Empty,new string[]{},0,new int[]{},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Countdown_6","Countdown_6","Countdown",string.Empty,new string[]{},0,new int[]{},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Countdown_5","Countdown_5","Countdown",string.Empty,new string[]{},0,new int[]{},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Countdown_4","Countdown_4","Countdown",string.Empty,new string[]{},0,new int[]{},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Countdown_3","Countdown_3","Countdown",string.Empty,new string[]{},0,new int[]{},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Countdown_2","Countdown_2","Countdown",string.Empty,new string[]{},0,new int[]{},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty),
			new Level("Countdown_1","Countdown_1","Countdown",string.Empty,new string[]{},0,new int[]{},string.Empty,UnitySheetsDataTypes.DLevel.eVoType.NULL,string.Empty)
			};
		}
		/// <summary>
		/// Returns a new SheetEnumerator bound to this sheet on each call, so separate loops keep
		/// separate positions and can be nested over the same sheet without interfering.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			// The enumerator holds the sheet itself rather than a snapshot of _rows, so it reads
			// whichever array is current at each step; an Init during a loop switches it to the
			// new rows at the same index.
			return new SheetEnumerator(this);
		}

		/// <summary>
		/// Reports the size of the current array. It is 157 both before and after Init, because the
		/// placeholder array has the same size as the populated one, so Length alone cannot tell
		/// whether rows are loaded.
		/// </summary>
		public int Length {
			// Reads the field each time, so it follows any later reassignment of _rows by Init.
			get { return _rows.Length; }
		}

		/// <summary>
		/// Plain array access with no range check of its own: an index outside 0 to Length - 1
		/// throws IndexOutOfRangeException, and before Init every valid index returns null. Every
		/// named property below is routed through here.
		/// </summary>
		public Level this [int index] {get {return _rows[index];}}
		/// <summary>
		/// Linear scan that compares displayName with ==, which is ordinal and case-sensitive for
		/// strings, and returns the first match or null when nothing matches. Because of the
		/// duplicate names, this["Harvest"] always returns the "twoP_show" row at 80 and never the
		/// one at 131; reach the later row through Harvest01 or this[131]. A lookup costs up to 157
		/// comparisons, and a miss always pays all of them.
		/// </summary>
		public Level this [string id]
		{
			get { for (int i = 0; i < _rows.Length; i++){ if (_rows[i].displayName == id) { return _rows[i]; } } return null; }
		}
		/// <summary>
		/// Uses the same scan and the same match rule as the string indexer but returns a bool.
		/// ContainsKey("Theme Park") is true through position 81 alone, and a name that differs
		/// only in case, such as "circles", returns false.
		/// </summary>
		public bool ContainsKey(string key)
		{
			// Stops at the first match, so a repeated display name does not change the answer, and
			// a miss returns false only after every row has been checked.
			for (int i = 0; i < _rows.Length; i++) { if (_rows[i].displayName == key) { return true; } } return false;
		}
		/// <summary>
		/// Returns the internal array itself, not a copy. Assigning into it changes what the
		/// indexers, the named properties, Random and the enumerator return. A later Init replaces
		/// _rows, and after that the caller's array no longer reflects the sheet.
		/// </summary>
		public Level[] ToArray()
		{
			return _rows;
		}
        /// <summary>
        /// Picks one row from the whole table with equal weight per position, including the show,
        /// experiment and countdown rows. Because "Harvest" and "Theme Park" each fill two slots, a
        /// caller comparing display names gets those names twice as often as any other.
        /// </summary>
        public Level Random()
        {
            // UnityEngine.Random.Range with int arguments excludes its upper bound, so with 157
            // rows the index runs from 0 to 156 and stays inside the array. Before Init the chosen
            // slot is null.
            return _rows[UnityEngine.Random.Range(0, _rows.Length)];
        }
		
		/// <summary>
		/// Named shortcuts to fixed positions. Each index must match the row order in Init, so
		/// inserting, removing or reordering a row shifts every property after it. The names follow
		/// the display names with spaces and punctuation removed; for example "It's Not About
		/// Timing" becomes ItsNotAboutTiming at index 2.
		/// </summary>
		public Level Circles {get{ return this[0]; }}
		public Level JustStandOnTheCircles {get{ return this[1]; }}
		public Level ItsNotAboutTiming {get{ return this[2]; }}
		public Level PersonalityRoutine {get{ return this[3]; }}
		public Level LaserTrainer {get{ return this[4]; }}
		public Level Compass {get{ return this[5]; }}
		public Level Sumo {get{ return this[6]; }}
		public Level CatchARide {get{ return this[7]; }}
		public Level Greetings {get{ return this[8]; }}
		public Level Placement {get{ return this[9]; }}
		public Level DropPike {get{ return this[10]; }}
		public Level AntFarm {get{ return this[11]; }}
		public Level Rewind {get{ return this[12]; }}
		public Level Girders {get{ return this[13]; }}
		public Level Orbital {get{ return this[14]; }}
		public Level Prisoner {get{ return this[15]; }}
		public Level Gondalah {get{ return this[16]; }}
		public Level TowTheLine {get{ return this[17]; }}
		public Level TheAscent {get{ return this[18]; }}
		public Level Ring {get{ return this[19]; }}
		public Level Interrupt {get{ return this[20]; }}
		public Level Intersection {get{ return this[21]; }}
		public Level CrescentPath {get{ return this[22]; }}
		public Level CubeCompanion {get{ return this[23]; }}
		public Level CatchAndRelease {get{ return this[24]; }}
		public Level River {get{ return this[25]; }}
		public Level LaserTail {get{ return this[26]; }}
		public Level EightTrack {get{ return this[27]; }}
		public Level TheFerry {get{ return this[28]; }}
		public Level TripZero {get{ return this[29]; }}
		public Level TripOne {get{ return this[30]; }}
		public Level Below {get{ return this[31]; }}
		public Level RailBlock {get{ return this[32]; }}
		public Level LockedAway {get{ return this[33]; }}
		public Level ThirdTimeLucky {get{ return this[34]; }}
		public Level Ukodus {get{ return this[35]; }}
		public Level UpAndUnder {get{ return this[36]; }}
		/// <summary>
		/// Follows the same rule as the other properties: it is the display name with spaces
		/// removed, and it points at row 37.
		/// </summary>
		public Level Test6FinalV3ApprovedX {get{ return this[37]; }}
		public Level Friendboats {get{ return this[38]; }}
		public Level Valley {get{ return this[39]; }}
		public Level TwoWayStreet {get{ return this[40]; }}
		public Level Untangle {get{ return this[41]; }}
		public Level SpunAbout {get{ return this[42]; }}
		public Level Dense {get{ return this[43]; }}
		public Level DropBridge {get{ return this[44]; }}
		public Level Cargo {get{ return this[45]; }}
		public Level Linage {get{ return this[46]; }}
		public Level BlockHead {get{ return this[47]; }}
		public Level DoubleRise {get{ return this[48]; }}
		public Level Snake {get{ return this[49]; }}
		public Level ConfigB {get{ return this[50]; }}
		public Level MovingParts {get{ return this[51]; }}
		public Level SquareDrop {get{ return this[52]; }}
		public Level Loopback {get{ return this[53]; }}
		public Level QuadSquad {get{ return this[54]; }}
		public Level Train {get{ return this[55]; }}
		public Level Slalom {get{ return this[56]; }}
		public Level Break {get{ return this[57]; }}
		/// <summary>
		/// Positions follow the row order, not the number inside the prefab name: index 58 holds
		/// "twoPlayer_71_mezzanine", and index 70 holds "twoPlayer_59_soDesuKa".
		/// </summary>
		public Level Mezzanine {get{ return this[58]; }}
		public Level OddCouple {get{ return this[59]; }}
		public Level Formation {get{ return this[60]; }}
		public Level Recycle {get{ return this[61]; }}
		public Level Off {get{ return this[62]; }}
		public Level LaserHats {get{ return this[63]; }}
		public Level Balance {get{ return this[64]; }}
		public Level SavedOver {get{ return this[65]; }}
		public Level Huddle {get{ return this[66]; }}
		public Level GrimCeiling {get{ return this[67]; }}
		public Level CrossedPaths {get{ return this[68]; }}
		public Level Missteps {get{ return this[69]; }}
		public Level SoDesuKa {get{ return this[70]; }}
		public Level FerrisWheel {get{ return this[71]; }}
		public Level RedX {get{ return this[72]; }}
		public Level StarGate {get{ return this[73]; }}
		public Level FaultBeHothead {get{ return this[74]; }}
		public Level Arise {get{ return this[75]; }}
		public Level LowRoad {get{ return this[76]; }}
		public Level RaftedHothead {get{ return this[77]; }}
		public Level Descent {get{ return this[78]; }}
		/// <summary>
		/// The last "twoP" row at index 79, and the only row whose vo type is FINALLEVEL.
		/// </summary>
		public Level BigDay {get{ return this[79]; }}
		/// <summary>
		/// Resolves to position 80, the "twoP_show" copy, which is also the row the string indexer
		/// returns for "Harvest".
		/// </summary>
		public Level Harvest {get{ return this[80]; }}
		/// <summary>
		/// Resolves to position 81, the "fourP_show" copy with tiers 3, 6, 11, which is also the
		/// row the string indexer returns for "Theme Park".
		/// </summary>
		public Level ThemePark {get{ return this[81]; }}
		/// <summary>
		/// First row of the "fourP" block, which runs from here at 82 through TowerOne at 121.
		/// </summary>
		public Level Intro {get{ return this[82]; }}
		public Level Welcome {get{ return this[83]; }}
		public Level Totem {get{ return this[84]; }}
		public Level Vortex {get{ return this[85]; }}
		public Level LabrynthLite {get{ return this[86]; }}
		public Level TheComplex {get{ return this[87]; }}
		public Level TheSwitch {get{ return this[88]; }}
		public Level Gridlock {get{ return this[89]; }}
		public Level Duck {get{ return this[90]; }}
		public Level HoldTheDoor {get{ return this[91]; }}
		public Level LabrynthMax {get{ return this[92]; }}
		public Level Hammer {get{ return this[93]; }}
		public Level ItsATrap {get{ return this[94]; }}
		public Level Redrum {get{ return this[95]; }}
		public Level LaserTag {get{ return this[96]; }}
		public Level TheShield {get{ return this[97]; }}
		public Level OneByOne {get{ return this[98]; }}
		public Level QuadLaser {get{ return this[99]; }}
		public Level Christmas {get{ return this[100]; }}
		public Level RoundTheWorld {get{ return this[101]; }}
		public Level Termites {get{ return this[102]; }}
		public Level QueenOfClubs {get{ return this[103]; }}
		public Level PlayingTheOrgan {get{ return this[104]; }}
		public Level Trapaction {get{ return this[105]; }}
		public Level JumpGates {get{ return this[106]; }}
		public Level QuestionTime {get{ return this[107]; }}
		public Level Hike {get{ return this[108]; }}
		public Level TheWall {get{ return this[109]; }}
		public Level HatParty {get{ return this[110]; }}
		public Level Guardians {get{ return this[111]; }}
		public Level Overkill {get{ return this[112]; }}
		public Level SecondFloor {get{ return this[113]; }}
		public Level Marked {get{ return this[114]; }}
		public Level RogueTwin {get{ return this[115]; }}
		public Level HighGround {get{ return this[116]; }}
		public Level LaserParty {get{ return this[117]; }}
		public Level Radar {get{ return this[118]; }}
		public Level MailBox {get{ return this[119]; }}
		public Level Knot {get{ return this[120]; }}
		public Level TowerOne {get{ return this[121]; }}
		/// <summary>
		/// First row of the "2pExperiments" block, which runs from 122 through Harvest01 at 131.
		/// </summary>
		public Level HighNoon {get{ return this[122]; }}
		public Level BrainButtons {get{ return this[123]; }}
		public Level Infinity {get{ return this[124]; }}
		public Level Village {get{ return this[125]; }}
		public Level DoomCake {get{ return this[126]; }}
		public Level BonVoyage {get{ return this[127]; }}
		public Level Duoverse {get{ return this[128]; }}
		public Level Underside {get{ return this[129]; }}
		public Level BodyguardBodyguard {get{ return this[130]; }}
		/// <summary>
		/// The suffix keeps this property distinct from Harvest. It reaches the "2pExperiments" row
		/// at 131 with a non-empty console flag, a row that a lookup by display name never returns.
		/// </summary>
		public Level Harvest01 {get{ return this[131]; }}
		/// <summary>
		/// First row of the "4pExperiments" block, which runs from 132 through WheelOfDoom at 146.
		/// </summary>
		public Level BareDepthGig {get{ return this[132]; }}
		public Level Restack {get{ return this[133]; }}
		public Level ThickAndThin {get{ return this[134]; }}
		public Level APlatinumFlour {get{ return this[135]; }}
		public Level Islands {get{ return this[136]; }}
		public Level Clothesline {get{ return this[137]; }}
		public Level Sweep {get{ return this[138]; }}
		public Level CrossRoads {get{ return this[139]; }}
		public Level Revolve {get{ return this[140]; }}
		public Level ScienceCake {get{ return this[141]; }}
		public Level Outreach {get{ return this[142]; }}
		/// <summary>
		/// Position 143, the "4pExperiments" copy. The string indexer returns position 81 for the
		/// same display name, so only this property or this[143] reaches this row.
		/// </summary>
		public Level ThemePark01 {get{ return this[143]; }}
		public Level Drafty {get{ return this[144]; }}
		public Level HoldTheFloor {get{ return this[145]; }}
		public Level WheelOfDoom {get{ return this[146]; }}
		/// <summary>
		/// The countdown rows run in descending name order from here at 147 to Countdown_1 at 156.
		/// Their property names match their display names exactly. They carry zero par deaths and
		/// an empty deathRatingTiers array, so callers that index into the tiers must check its
		/// length for these rows.
		/// </summary>
		public Level Countdown_10 {get{ return this[147]; }}
		public Level Countdown_9 {get{ return this[148]; }}
		public Level Countdown_8 {get{ return this[149]; }}
		public Level Countdown_7 {get{ return this[150]; }}
		public Level Countdown_6 {get{ return this[151]; }}
		public Level Countdown_5 {get{ return this[152]; }}
		public Level Countdown_4 {get{ return this[153]; }}
		public Level Countdown_3 {get{ return this[154]; }}
		public Level Countdown_2 {get{ return this[155]; }}
		/// <summary>
		/// Final slot, index 156, which equals Length - 1. A new row added after it needs its own
		/// property at 157.
		/// </summary>
		public Level Countdown_1 {get{ return this[156]; }}
		/// <summary>
		/// Private cursor over a sheet's rows that follows the IEnumerator protocol. It starts
		/// before the first row, MoveNext steps forward one row at a time, and Reset returns it to
		/// the start.
		/// </summary>
		private class SheetEnumerator : System.Collections.IEnumerator
		{
			/// <summary>
			/// Keeps the sheet rather than its array, so Current reads t._rows on every access and
			/// follows a later Init.
			/// </summary>
			private SheetLevel t;
			/// <summary>
			/// The value -1 means the cursor is before the first row. Reading Current in this state
			/// indexes -1 and throws IndexOutOfRangeException, so MoveNext must succeed first.
			/// </summary>
			int idx = -1;
			/// <summary>
			/// The sheet passed in is not checked; with a null sheet the first MoveNext throws
			/// NullReferenceException.
			/// </summary>
			public SheetEnumerator(SheetLevel t)
			{
				this.t = t;
			}
			
			/// <summary>
			/// Advances only while idx is below the last index. With 157 rows, the first call moves
			/// idx from -1 to 0 and the 157th call reaches 156. The 158th call returns false and
			/// leaves idx at 156. For an empty array, Length - 1 is -1, so the first call returns
			/// false at once.
			/// </summary>
			public bool MoveNext()
			{
				// The bound is read from t._rows on every call, so the walk adapts if Init
				// replaces the array with one of a different size.
				if (idx < t._rows.Length-1){idx++;return true;}
				return false;
			}
			
			/// <summary>
			/// Rewinds the cursor so the next MoveNext lands on row 0 again, which lets the same
			/// enumerator replay the whole table.
			/// </summary>
			public void Reset()
			{
				// Sets the same starting value as the field initialiser, so a reset enumerator
				// behaves exactly like a fresh one.
				idx = -1;
			}
			
			/// <summary>
			/// Returns the row at the current position typed as object. Before Init that row is
			/// null, and a foreach with a Level loop variable passes the null through the cast
			/// unchanged.
			/// </summary>
			public object Current{
				// Indexes the live array at the time of the read, so the result follows any
				// reassignment of _rows.
				get { return t._rows[idx]; }
			}
		}
	}
}
