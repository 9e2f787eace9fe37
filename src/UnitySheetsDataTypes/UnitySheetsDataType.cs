/*
 * Defines three data tables (cutscenes, emails and intro text) whose rows are fixed in code, plus
 * a credits row type. Each row class derives from a base type and copies its constructor arguments
 * into that type's fields. Each Sheet class owns a private row array that its Init method replaces
 * with the real rows, so callers construct a sheet, call Init once, then read it. After that, rows
 * can be read by position, by key through a linear scan, through a nested enumerator, at random,
 * or through named properties tied to fixed positions in the Init array.
 */
using System;
using System.Collections;

namespace UnitySheetsDataTypes
{
	/// <summary>
	/// One cutscene row; the parameterless constructor assigns nothing, so every inherited field
	/// keeps whatever default the base type gives it.
	/// </summary>
	public class Cutscene : DCutscene
	{
		public Cutscene(){

		}
		
		/// <summary>
		/// Copies each argument into the inherited field of the same name, in the same order as the
		/// sheet's labels; the two float arrays are stored as references, so later changes to an
		/// array passed in show through this row.
		/// </summary>
		public Cutscene(string id, string voiceoverSoundId, bool includeSideBar, string part1Title, float part1Duration, string part1Column1, string part1Column2, float[] part1TimeGap, string part2Title, float part2Duration, string part2Column1, string part2Column2, float[] part2TimeGap){
			this.id = id;
			this.voiceoverSoundId = voiceoverSoundId;
			this.includeSideBar = includeSideBar;
			this.part1Title = part1Title;
			this.part1Duration = part1Duration;
			this.part1Column1 = part1Column1;
			this.part1Column2 = part1Column2;
			this.part1TimeGap = part1TimeGap;
			this.part2Title = part2Title;
			this.part2Duration = part2Duration;
			this.part2Column1 = part2Column1;
			this.part2Column2 = part2Column2;
			this.part2TimeGap = part2TimeGap;
		}
	}

	/// <summary>
	/// Table of cutscene rows: Init supplies the rows, and every lookup, the enumerator and the
	/// named properties read the private _rows array.
	/// </summary>
	public class SheetCutscene : IEnumerable
	{
		/// <summary>
		/// Fixed timestamp set when the sheet is constructed; nothing in this class changes or
		/// reads it.
		/// </summary>
		public DateTime updated = new DateTime(2017,03,20,4,22,23);
		/// <summary>
		/// Thirteen column labels, one per Cutscene constructor parameter and in the same order;
		/// some carry a type prefix and some do not, so code that parses them must handle both
		/// forms.
		/// </summary>
		public string[] labels = new string[] { "id", "voiceoverSoundId", "bool includeSideBar", "string part1Title", "float part1Duration", "string part1Column1", "string part1Column2", "float[] part1TimeGap", "string part2Title", "float part2Duration", "string part2Column1", "string part2Column2", "float[] part2TimeGap" };
		/// <summary>
		/// Placeholder of ten null slots until Init runs; before then Length already reports 10,
		/// the int indexer and named properties return null, and the string lookups dereference a
		/// null row and throw NullReferenceException.
		/// </summary>
		Cutscene[] _rows = new Cutscene[10];
		
		public SheetCutscene()
		{
			
		}
		
		/// <summary>
		/// Replaces _rows with a new array instead of filling the placeholder, so an array taken
		/// earlier from ToArray still refers to the old null slots; calling Init again rebuilds
		/// every row object.
		/// </summary>
		public void Init()
		{
			// Ten rows whose order fixes the positions the named properties read, so inserting or
			// reordering rows here shifts what those properties return; one row uses a voiceover
			// id that differs from its row id, while the others repeat their id.
			_rows = new Cutscene[] { 
                new Cutscene("cutscene_Intro","cutscene_Intro",true,"INITIALIZING...",8F,"","",new float[] { },"LOADING EMPLOYEE DETAILS",1.5F,"// Name |DANIEL MORROW\n// Position |TESTING TECHNICIAN\n// Employee ranking |#8634\n// Cubicle location |VAX SHAFT LEVEL 1\n\n[-- INITIATING --]\n[-- ROBOTICS ARTIFICIAL INTELLIGENCE TEST --]\n[-- [#538632] --]\n\n|SYSTEM DOWNLOADING\n  & head -20 /var/log/boot.log\n|// DOWNLOADING D2 HAZARDS\n    [e4rat-preload] Open\n    [e4rat-preload] 6693 files scanned\n|// PRE-LOADING TEST PARAMETERS\n    [e4rat-preload] BASIC CONTROL ","[//// ....]\n[Level One]\n[//// ....]\n[//// ....]\n\n[#538632]",new float[] { 0.1F, 0.1F, 0.1F, 0.1F, 0.1F, 0.5F, 0.5F, 0.5F, 0.1F, 0.1F, 0.1F, 0.1F, 0.1F, 0.1F, 0.1F, 0.1F, 0.1F }),new Cutscene("cutscene_whatsitlike","cutscene_whatsitlike",false,"LOADING TEST 09",6F,"STUFF","",new float[] { },"TEST 09 : \'GREETINGS\'",6F,"// Name |DANIEL MORROW\n// Position |TESTING TECHNICIAN\n// Employee ranking |#8634\n// Cubicle location |VAX SHAFT LEVEL 1\n|SYSTEM DOWNLOADING\n  & head -20 /var/log/boot.log\n|// DOWNLOADING D2 HAZARDS\n    [e4rat-preload] Open\n    [e4rat-preload] 816 files scanned\n\n|// PRE-LOADING TEST PARAMETERS\n    [e4rat-preload] STACKING FUNCTIONALITY ","[//// ....]\n[Level One]\n[//// ....]\n[//// ....]",new float[] { 0.1F, 0.1F, 0.1F, 0.1F, 0.5F, 0.1F, 0.1F, 0.1F, 0.1F, 0F, 0.5F, 0.1F, 0.1F }),new Cutscene("cutscene_pressthebluebutton","cutscene_pressthebluebutton",false,"LOADING TEST 18",2F,"STUFF","",new float[] { },"TEST 18 : \'TOW THE LINE\'",10F,"** ERROR 420 DETECTED ** \nFLUCTUATIONS AUTONOMOUS CONTROL MATRIX\nRESET A.I. QUANTUM DETERMINATION LEVELS\n\n// Name |DANIEL MORROW\n// Position |TESTING TECHNICIAN\n// Employee ranking |#8634\n// Cubicle location |VAX SHAFT LEVEL 1\n|SYSTEM DOWNLOADING\n  & head -20 /var/log/boot.log\n|// DOWNLOADING D2 HAZARDS\n    [e4rat-preload] Open\n    [e4rat-preload] 420 files scanned\n\n|// PRE-LOADING TEST PARAMETERS\n    [e4rat-preload] DEATH SPIKES\n\n","[WARNING]\n[ALERT]\n[TIP]\n\n[//// ....]\n[Level One]\n[//// ....]\n[//// ....]\n\n\n\n\n\n",new float[] { 0.2F, 0.2F, 0.2F, 0.1F, 0.1F, 0.1F, 0.1F, 0.1F, 0.1F, 0F, 0.5F, 0.1F, 0.1F, 0.5F, 0.1F, 0.1F, 0.1F, 0.1F, 0.1F, 0.1F }),new Cutscene("cutscene_makeitpast24","cutscene_makeitpast24",false,"LOADING TEST 24",3F,"STUFF","",new float[] { },"TEST 24 : \'CUBE COMPANION\'",2F,"// Name |DANIEL MORROW\n// Position |TESTING TECHNICIAN\n// Employee ranking |#8634\n// Cubicle location |VAX SHAFT LEVEL 1\n|SYSTEM DOWNLOADING\n  & head -20 /var/log/boot.log\n|// DOWNLOADING D2 HAZARDS\n    [e4rat-preload] Open\n    [e4rat-preload] 816 files scanned\n\n|// PRE-LOADING TEST PARAMETERS\n    [e4rat-preload] DEATH LASERS\n    [e4rat-preload] PUSH BLOCK FUNCTIONALITY ","[//// ....]\n[Level One]\n\n\n\n-0.7738135\n\n\n\n\n\nZAPPY-ZAP\nPUSHY-PUSH",new float[] { 0.1F, 0.1F, 0.1F, 0.1F, 0.5F, 0.1F, 0.1F, 0.1F, 0.1F, 0F, 0.5F, 0.1F, 0.1F }),new Cutscene("cutscene_level25","cutscene_level25",false,"LOADING TEST 25",3F,"STUFF","",new float[] { },"TEST 25 : \'CATCH & RELEASE\'",2F,"// Name |DANIEL MORROW\n// Position |TESTING TECHNICIAN\n// Employee ranking |#8634\n// Cubicle location |VAX SHAFT LEVEL 1\n|SYSTEM DOWNLOADING\n  & head -20 /var/log/boot.log\n|// DOWNLOADING D2 HAZARDS\n    [e4rat-preload] Open\n    [e4rat-preload] 311 files scanned\n\n|// PRE-LOADING TEST PARAMETERS\n    [e4rat-preload] DEATH LASERS\n    [e4rat-preload] PUSH BLOCK FUNCTIONALITY ","[//// ....]\n[Level One]",new float[] { 0.1F, 0.1F, 0.1F, 0.1F, 0.5F, 0.1F, 0.1F, 0.1F, 0.1F, 0F, 0.5F, 0.1F, 0.1F, 0.1F, 0.1F }),new Cutscene("cutscene_janitorbots","cutscene_janitorbots",false,"LOADING TEST 34",3F,"STUFF","",new float[] { },"TEST 34 : \'LOCKED AWAY\'",2F,"// Name |DANIEL MORROW\n// Position |TESTING TECHNICIAN\n// Employee ranking |#8634\n// Cubicle location |VAX SHAFT LEVEL 1\n|SYSTEM DOWNLOADING\n  & head -20 /var/log/boot.log\n|// DOWNLOADING D2 HAZARDS\n    [e4rat-preload] Open\n    [e4rat-preload] 9855 files scanned\n\n|// PRE-LOADING TEST PARAMETERS\n    [e4rat-preload] DEATH LASERS\n    [e4rat-preload] TRIP WIRE FUNCTIONALITY","[//// ....]\n[Level One]\n-4556",new float[] { 0.1F, 0.1F, 0.1F, 0.1F, 0.5F, 0.1F, 0.1F, 0.1F, 0.1F, 0F, 0.5F, 0.1F, 0.1F }),new Cutscene("cutscene_pressingbuttons","DS_pressing_buttons",false,"LOADING TEST 38",5F,"STUFF","",new float[] { },"",15F,"**  LIE DETECTED **\n\n// Name |DANIEL MORROW\n// Position |TESTING TECHNICIAN\n// Employee ranking |#8634\n// Cubicle location |VAX SHAFT LEVEL 1\n|SYSTEM DOWNLOADING\n  & head -20 /var/log/boot.log\n|// DOWNLOADING D2 HAZARDS\n    [e4rat-preload] Open\n    [e4rat-preload] 187 files scanned\n\n** SYSTEM WARNING **\nUNLOCKING SUPPLEMENTARY TESTING \nPROTOCOLS \n\nPLEASE PROCEED WITH CAUTION.\n\n|// PRE-LOADING TEST PARAMETERS\n    [e4rat-preload] DEATH LASERS\n    [e4rat-preload] TRIP WIRE FUNCTIONALITY\n\n","\n\n[//// ....]\n[Level One]\n\n\n\n\n\n\n\n\n[//SYSTEM ALERT]\n[//SPAWN OVERLOAD]\n[//CAUTION]\n",new float[] { 0.5F, 0.1F, 0.1F, 0.1F, 0.1F, 0.1F, 0.1F, 0.1F, 0.1F, 0.1F, 0.1F, 0.1F, 0.1F, 0.1F, 0.1F, 0.1F, 0.1F, 0.1F, 0.1F, 0.1F, 0.1F, 0.1F, 0.1F }),new Cutscene("cutscene_skiplunch","cutscene_skiplunch",false,"LOADING TEST 38",5F,"STUFF","",new float[] { },"TEST 38 : \'TEST 6 FINAL V3 APPROVEDX\'",5F,"// Name |DANIEL MORROW\n// Position |TESTING TECHNICIAN\n// Employee ranking |#8634\n// Cubicle location |VAX SHAFT LEVEL 1\n|SYSTEM DOWNLOADING\n  & head -20 /var/log/boot.log\n|// DOWNLOADING D2 HAZARDS\n    [e4rat-preload] Open\n    [e4rat-preload] 116 files scanned\n\n|// PRE-LOADING TEST PARAMETERS\n    [e4rat-preload] DEATH LASERS ","[//// ....]\n[Level One]\n\n\n\n\n\n\nZAP ZAP \nZAP PEW!",new float[] { 0.1F, 0.1F, 0.1F, 0.1F, 0.5F, 0.1F, 0.1F, 0.1F, 0.1F, 0F, 0.5F, 0.1F }),new Cutscene("cutscene_celebrationMode","cutscene_celebrationMode",false,"LOADING TEST 66",5F,"STUFF","",new float[] { },"TEST 66 : \'SAVED OVER\'",5F,"// Name |DANIEL MORROW\n// Position |TESTING TECHNICIAN\n// Employee ranking |#8634\n// Cubicle location |VAX SHAFT LEVEL 1\n|SYSTEM DOWNLOADING\n  & head -20 /var/log/boot.log\n|// DOWNLOADING D2 HAZARDS\n    [e4rat-preload] Open\n    [e4rat-preload] 1001 files scanned\n\n|// PRE-LOADING TEST PARAMETERS\n    [e4rat-preload] DEATH SPIKES\n    [e4rat-preload] TRIP WIRE FUNCTIONALITY","[//// ....]\n[Level One]",new float[] { 0.1F, 0.1F, 0.1F, 0.1F, 0.5F, 0.1F, 0.1F, 0.1F, 0.1F, 0F, 0.5F, 0.1F, 0.1F }),new Cutscene("cutscene_dont_erase_them","cutscene_dont_erase_them",false,"LOADING TEST 72",5F,"STUFF","",new float[] { },"TEST 72 : \'FERRIS WHEEL\'",5F,"// Name |DANIEL MORROW\n// Position |TESTING TECHNICIAN\n// Employee ranking |#8634\n// Cubicle location |VAX SHAFT LEVEL 1\n|SYSTEM DOWNLOADING\n  & head -20 /var/log/boot.log\n|// DOWNLOADING D2 HAZARDS\n    [e4rat-preload] Open\n    [e4rat-preload] 777 files scanned\n\n|// PRE-LOADING TEST PARAMETERS\n    [e4rat-preload] DEATH SPIKES\n    [e4rat-preload] DEATH LASERS \n    [e4rat-preload] TRIP WIRE FUNCTIONALITY\n    [e4rat-preload] PUSH BLOCK FUNCTIONALITY","[//// ....]\n[Level One]",new float[] { 0.1F, 0.1F, 0.1F, 0.1F, 0.5F, 0.1F, 0.1F, 0.1F, 0.1F, 0F, 0.5F, 0.1F, 0.1F, 0.1F, 0.1F }),
            };
		}
		
		#region IEnumerable implementation
		/// <summary>
		/// Each call builds a new enumerator with its own position, so separate foreach loops over
		/// the same sheet do not disturb each other.
		/// </summary>
		public IEnumerator GetEnumerator ()
		{
			return new SheetEnumerator(this);
		}
		#endregion
		
		/// <summary>
		/// Walks the owning sheet's rows by index and reads t._rows on every step, so if Init swaps
		/// the array mid-walk, the remaining steps read the new array.
		/// </summary>
		class SheetEnumerator : IEnumerator 
		{
			SheetCutscene t;
			/// <summary>
			/// Starts one before the first row, so Current is only valid after the first MoveNext
			/// returns true.
			/// </summary>
			int idx = -1;
			public SheetEnumerator(SheetCutscene t)
			{
				this.t = t;
			}
			
			/// <summary>
			/// Advances only while a later row exists: with ten rows it returns true ten times (idx
			/// 0 through 9) and then false, leaving idx at 9; with zero rows the first call returns
			/// false.
			/// </summary>
			public bool MoveNext()
			{
				if(idx < t._rows.Length - 1)
				{
					idx++;
					return true;
				}
				else
					return false;
			}
			
			/// <summary>
			/// Puts the position back before the first row, so the next MoveNext starts again at
			/// index 0.
			/// </summary>
			public void Reset()
			{
				idx = -1;
			}
			
			/// <summary>
			/// Returns the row at the current position without bounds checks of its own; read
			/// before the first MoveNext, idx is -1 and the array access throws
			/// IndexOutOfRangeException.
			/// </summary>
			public object Current
			{
				get
				{
					return t._rows[idx];
				}
			}
		}
		
		#region Langauge Helpers
		/// <summary>
		/// Size of the current array, which is 10 both before and after Init for this sheet.
		/// </summary>
		public int Length
		{
			get
			{
				return _rows.Length;
			}
		}
		
		/// <summary>
		/// Direct array access: an index outside 0 to Length-1 throws IndexOutOfRangeException
		/// instead of returning null.
		/// </summary>
		public Cutscene this[int index]
		{
			get { return _rows[index]; }
		}
		
		/// <summary>
		/// Scans rows in order and returns the first whose id equals the argument under string
		/// equality (ordinal and case-sensitive), so a duplicate id later in the array is never
		/// reached; returns null when no row matches.
		/// </summary>
		public Cutscene this[string id]
		{
			get
			{
				for(int i = 0; i < _rows.Length; i++)
				{
					if(_rows[i].id == id)
						return _rows[i];
				}
				return null;
			}
		}
		
		/// <summary>Tests if the provided string is a valid unique column identifer.</summary>
		public bool ContainsKey(string key)
		{
			// Same scan and comparison as the string indexer, so ContainsKey(x) is true exactly
			// when this[x] returns a row.
			for(int i = 0; i < _rows.Length; i++)
			{
				if(_rows[i].id == key)
					return true;
			}
			
			return false;
		}

		/// <summary>
		/// Returns the sheet's own array, not a copy; assigning into it changes what every lookup
		/// and named property sees.
		/// </summary>
		public Cutscene[] ToArray(){ return _rows; }

		/// <summary>
		/// UnityEngine.Random.Range with int arguments excludes its upper bound, so with ten rows
		/// the index falls in 0 through 9 and each row has the same chance.
		/// </summary>
		public Cutscene Random(){ return _rows [UnityEngine.Random.Range(0, _rows.Length)]; }
		#endregion

		/// <summary>
		/// Each named property returns the row at a fixed index that matches the row's position in
		/// Init, for example cutscene_Intro reads _rows[0] and cutscene_dont_erase_them reads
		/// _rows[9].
		/// </summary>
		public Cutscene cutscene_Intro
        {
			get
			{
				return _rows[0];
			}
		}
		public Cutscene cutscene_whatsitlike
        {
			get
			{
				return _rows[1];
			}
		}
		public Cutscene cutscene_pressthebluebutton
        {
			get
			{
				return _rows[2];
			}
		}
		public Cutscene cutscene_makeitpast24
        {
			get
			{
				return _rows[3];
			}
		}
		public Cutscene cutscene_level25
        {
			get
			{
				return _rows[4];
			}
		}
		public Cutscene cutscene_janitorbots
        {
			get
			{
				return _rows[5];
			}
		}
		public Cutscene cutscene_pressingbuttons
        {
			get
			{
				return _rows[6];
			}
		}
		public Cutscene cutscene_skiplunch
        {
			get
			{
				return _rows[7];
			}
		}
		public Cutscene cutscene_celebrationMode
        {
			get
			{
				return _rows[8];
			}
		}
		public Cutscene cutscene_dont_erase_them
        {
			get
			{
				return _rows[9];
			}
		}
	}

	/// <summary>
	/// One email row; the parameterless constructor leaves all inherited fields at their base
	/// defaults.
	/// </summary>
	public class Email : DEmail
	{
		public Email(){

		}
		
		/// <summary>
		/// Copies the eight arguments into inherited fields in label order; date and
		/// specialBuildFlag are plain strings, and duration is the only number.
		/// </summary>
		public Email(string id, string subject, string sender, string date, string body, string soundId, float duration, string specialBuildFlag){
			this.id = id;
			this.subject = subject;
			this.sender = sender;
			this.date = date;
			this.body = body;
			this.soundId = soundId;
			this.duration = duration;
			this.specialBuildFlag = specialBuildFlag;
		}
	}

	/// <summary>
	/// Table of email rows built the same way as the cutscene table: Init sets the rows, lookups
	/// scan by id, and the named properties read fixed positions.
	/// </summary>
	public class SheetEmail : IEnumerable
	{
		public DateTime updated = new DateTime(2017,03,20,4,22,23);
		/// <summary>
		/// Eight labels matching the Email constructor parameters in order; only the last carries a
		/// type prefix.
		/// </summary>
		public string[] labels = new string[] { "id", "subject", "sender", "date", "body", "soundId", "duration", "string specialBuildFlag" };
		/// <summary>
		/// Ten null slots until Init runs, with the same consequences as in the cutscene table.
		/// </summary>
		Email[] _rows = new Email[10];
		
		public SheetEmail()
		{
			
		}
		
		public void Init()
		{
			// Ten rows; the first five pass an empty specialBuildFlag and the last five pass a
			// two-letter value, and any code that sorts rows on that field depends on this order.
			_rows = new Email[] { 
                new Email("email_lunchTheft","Lunch Theft Crackdown","OmniCorp Management","12:00 Hrs","It’s come to our attention that there has been a recent spate of lunch thefts from the breakroom. In response, we have authorised OmniCorp Security officers to conduct thorough searches and taser any offenders. Consider this your first and final warning.","DS_email_lunchtheft",18F,""),new Email("email_karaoke","Karaoke Tuesday","OmniCorp Human Resources","09:01 Hrs","Hey guys, it’s your favourite day of the week tomorrow!!!! Please gather at 8.30am in front of Building C to sing the company anthem. As always, attendance is mandatory. Don’t forget to smile!","DS_email_karaoke",18F,""),new Email("email_volunteers","Enthusiastic Volunteers Needed","OmniCorp Research Department","12:15 Hrs","Hi everyone, we are ready for a second round of testing the Amplified Microwave Cannon. We’re pretty sure we’ve ironed out all the kinks from last time, so we shouldn’t see a repeat of the Palmerson incident (don't forget to send him a get well card, by the way). Let us know if you'd like to get involved!","DS_email_volunteers",18F,""),new Email("email_relations","Human/Computer Relations","OmniCorp I.T. Department","22:32 Hrs","Attention Testing Technicians - please stop falling in love with your A.I. assistants. This week alone we have had to completely reformat five testing stations, as well as fire the offending employees. We don’t care if testing is a lonely job, don’t get too attached!   ","DS_email_relations",18F,""),new Email("email_picnic","Company Picnic","OmniCorp Human Resources","08:00 Hrs","Attention all employees - this is an official reminder that the annual OmniCorp employee picnic is next Wednesday, held in underground carpark 88J. Attendance is mandatory. Please bring a dish to share.","DS_email_picnic",18F,""),new Email("email_kindaFunny","Kinda Funny Visiting Today","OmniCorp Management","08:00 Hrs","We have arranged a visit for the good folks at Kinda Funny today, so you MUST be on your best behaviour. That means no drinking or eating at your testing station, no making eye contact with any of them and ABSOLUTELY EVERYONE must wear a shirt AND pants (yes Davidson, we are referring to you). Failure to do so will result in your contract being terminated.","DS_email_kindaFunny",25F,"KF"),new Email("email_destructoid","Destructoid Visiting Today","OmniCorp Management","08:00 Hrs","We have arranged a visit for the esteemed JT Marlowe from Destructoid today, so you MUST be on your best behaviour. That means no drinking or eating at your testing station, everyone must wear a shirt AND pants, and ABSOLUTELY NO setting fires to the break room (yes Davidson, we are referring to you). Failure to do so will result in your contract being terminated.","DS_email_destructoid",28F,"DT"),new Email("email_polygon","Polygon Visiting Today","OmniCorp Management","08:00 Hrs","We have arranged a visit for the esteemed Henry Foster from Polygon today, so you MUST be on your best behaviour. That means no drinking or eating at your testing station, everyone must wear pants AND a shirt, and ABSOLUTELY NO setting fires to the break room (yes Davidson, we are referring to you). Failure to do so will result in your contract being terminated.","DS_email_polygon",30F,"PG"),new Email("email_yt","Game Streamers Visiting Today","OmniCorp Management","08:00 Hrs","We have arranged a visit for a number of popular game streamers today, so you MUST be on your best behaviour. That means wearing pants AND a shirt, no drinking or eating at your testing station and ABSOLUTELY NO setting the break room on fire (yes Davidson, we are referring to you). Failure to do so will result in your contract being terminated.","DS_email_yt",30F,"YT"),new Email("email_journalists","Game Journalists Visiting Today","OmniCorp Management","08:00 Hrs","We have arranged a visit for a number of respected gaming journalists today, so you MUST be on your best behaviour. That means wearing pants AND a shirt, no drinking or eating at your testing station and ABSOLUTELY NO setting the break room on fire (yes Davidson, we are referring to you). Failure to do so will result in your contract being terminated.","DS_email_journalists",30F,"GJ"),
            };
		}
		
		#region IEnumerable implementation
		public IEnumerator GetEnumerator ()
		{
			return new SheetEnumerator(this);
		}
		#endregion
		
		/// <summary>
		/// Same index walk as the cutscene enumerator, starting at -1 and reading the live array.
		/// </summary>
		class SheetEnumerator : IEnumerator 
		{
			SheetEmail t;
			int idx = -1;
			public SheetEnumerator(SheetEmail t)
			{
				this.t = t;
			}
			
			public bool MoveNext()
			{
				// Returns true while a later row exists; with ten rows that is ten times.
				if(idx < t._rows.Length - 1)
				{
					idx++;
					return true;
				}
				else
					return false;
			}
			
			public void Reset()
			{
				idx = -1;
			}
			
			public object Current
			{
				get
				{
					return t._rows[idx];
				}
			}
		}
		
		#region Langauge Helpers
		public int Length
		{
			get
			{
				return _rows.Length;
			}
		}
		
		public Email this[int index]
		{
			get { return _rows[index]; }
		}
		
		/// <summary>
		/// First-match linear scan on id, returning null when nothing matches; its cost grows with
		/// the number of rows, but ten rows make that negligible.
		/// </summary>
		public Email this[string id]
		{
			get
			{
				for(int i = 0; i < _rows.Length; i++)
				{
					if(_rows[i].id == id)
						return _rows[i];
				}
				return null;
			}
		}
		
		/// <summary>Tests if the provided string is a valid unique column identifer.</summary>
		public bool ContainsKey(string key)
		{
			// Matches the string indexer: true exactly when some row's id equals key.
			for(int i = 0; i < _rows.Length; i++)
			{
				if(_rows[i].id == key)
					return true;
			}
			
			return false;
		}

		/// <summary>
		/// Exposes the internal array directly, so changes made through it reach every other
		/// accessor.
		/// </summary>
		public Email[] ToArray(){ return _rows; }

		/// <summary>
		/// Upper bound is exclusive, so any of the ten rows can be returned with equal chance.
		/// </summary>
		public Email Random(){ return _rows [UnityEngine.Random.Range(0, _rows.Length)]; }
		#endregion

		/// <summary>
		/// Index 0 through 9 here follow the order of rows in Init, so keep both in step when
		/// editing either.
		/// </summary>
		public Email email_lunchTheft
        {
			get
			{
				return _rows[0];
			}
		}
		public Email email_karaoke
        {
			get
			{
				return _rows[1];
			}
		}
		public Email email_volunteers
        {
			get
			{
				return _rows[2];
			}
		}
		public Email email_relations
        {
			get
			{
				return _rows[3];
			}
		}
		public Email email_picnic
        {
			get
			{
				return _rows[4];
			}
		}
		public Email email_kindaFunny
        {
			get
			{
				return _rows[5];
			}
		}
		public Email email_destructoid
        {
			get
			{
				return _rows[6];
			}
		}
		public Email email_polygon
        {
			get
			{
				return _rows[7];
			}
		}
		public Email email_yt
        {
			get
			{
				return _rows[8];
			}
		}
		public Email email_journalists
        {
			get
			{
				return _rows[9];
			}
		}
	}

	/// <summary>
	/// One intro text row, keyed by item rather than by an id field.
	/// </summary>
	public class IntroCopy : DIntroCopy
	{
		public IntroCopy(){

		}
		
		/// <summary>
		/// Stores the four arguments in label order; the timeGap array is kept by reference.
		/// </summary>
		public IntroCopy(string item, string copy1, string copy2, float[] timeGap){
			this.item = item;
			this.copy1 = copy1;
			this.copy2 = copy2;
			this.timeGap = timeGap;
		}
	}

	/// <summary>
	/// Table of intro text rows with the same Init, enumeration and lookup pattern as the other two
	/// sheets, but with lookups keyed on item.
	/// </summary>
	public class SheetIntroCopy : IEnumerable
	{
		public DateTime updated = new DateTime(2017,03,20,4,22,23);
		/// <summary>
		/// Four labels matching the IntroCopy constructor parameters in order.
		/// </summary>
		public string[] labels = new string[] { "item", "string copy1", "string copy2", "float[] timeGap" };
		/// <summary>
		/// Four null slots until Init runs, so Length is 4 both before and after Init.
		/// </summary>
		IntroCopy[] _rows = new IntroCopy[4];
		
		public SheetIntroCopy()
		{
			
		}
		
		public void Init()
		{
			// Four rows; the last passes an empty timeGap array, while the third passes ten
			// entries.
			_rows = new IntroCopy[] { 
                new IntroCopy("heading_omnicorp_os_title","OMNICORP D2 OS V0.0.2.8BC","",new float[] { }),new IntroCopy("employee_heading_loadingDetails","LOADING EMPLOYEE DETAILS","",new float[] { }),new IntroCopy("employeeDetails_data_CommandPrompt","// Name |DANIEL MORROW\n// Position |TESTING TECHNICIAN\n// Employee ranking |#8634\n// Cubicle location |VAX SHAFT LEVEL 1\n|SYSTEM DOWNLOADING\n  & head -20 /var/log/boot.log\n|// DOWNLOADING D2 HAZARDS\n    [e4rat-preload] Open\n    [e4rat-preload] 6693 files scanned\n|// PRE-LOADING TEST PARAMETERS","[//// ....]\n[Class 1]\n-4556",new float[] { 0.1F, 0.1F, 0.1F, 2F, 0.1F, 0.1F, 0.1F, 0.1F, 0.1F, 2F }),new IntroCopy("employeeDetails_data_ScanningData","Weight\nBMI\nHair Colour\nBlood Type\nAllergies\nMyers-Briggs\nProductivity\nHR Infringements\nHrs since last error\nHealth Ranking\nAddictions\nLast Nightmare\nChildhood Crush\nCredit Score\nSiblings\nLast Kiss\nFavourite Restaurant\nLast haircut\nFavourite Movie","152\n14.6%\nBrown\n0-\nBees\nESTP\n25%\n14\n2\nB-\nGummy Worms\n34hrs ago\nWendy Peffercorn\nC-\n2\n21876 hrs ago\nGalaxy Grill\n1306 hrs ago\nTed 5",new float[] { }),
			};
		}
		
		#region IEnumerable implementation
		public IEnumerator GetEnumerator ()
		{
			return new SheetEnumerator(this);
		}
		#endregion
		
		/// <summary>
		/// Same index walk as the other enumerators, starting before the first row.
		/// </summary>
		class SheetEnumerator : IEnumerator 
		{
			SheetIntroCopy t;
			int idx = -1;
			public SheetEnumerator(SheetIntroCopy t)
			{
				this.t = t;
			}
			
			public bool MoveNext()
			{
				if(idx < t._rows.Length - 1)
				{
					idx++;
					return true;
				}
				else
					return false;
			}
			
			public void Reset()
			{
				idx = -1;
			}
			
			public object Current
			{
				get
				{
					return t._rows[idx];
				}
			}
		}
		
		#region Langauge Helpers
		public int Length
		{
			get
			{
				return _rows.Length;
			}
		}
		
		public IntroCopy this[int index]
		{
			get { return _rows[index]; }
		}
		
		/// <summary>
		/// The parameter is called id, but rows are matched on their item field; the first equal
		/// item is returned, or null when none matches.
		/// </summary>
		public IntroCopy this[string id]
		{
			get
			{
				for(int i = 0; i < _rows.Length; i++)
				{
					if(_rows[i].item == id)
						return _rows[i];
				}
				return null;
			}
		}
		
		/// <summary>Tests if the provided string is a valid unique column identifer.</summary>
		public bool ContainsKey(string key)
		{
			// Compares against item as well, so it agrees with the string indexer.
			for(int i = 0; i < _rows.Length; i++)
			{
				if(_rows[i].item == key)
					return true;
			}
			
			return false;
		}

		public IntroCopy[] ToArray(){ return _rows; }

		/// <summary>
		/// Picks any of the four rows with equal chance, since the upper bound is exclusive.
		/// </summary>
		public IntroCopy Random(){ return _rows [UnityEngine.Random.Range(0, _rows.Length)]; }
		#endregion

		/// <summary>
		/// Fixed positions 0 through 3 that match the row order in Init.
		/// </summary>
		public IntroCopy heading_omnicorp_os_title
        {
			get
			{
				return _rows[0];
			}
		}
		public IntroCopy employee_heading_loadingDetails
        {
			get
			{
				return _rows[1];
			}
		}
		public IntroCopy employeeDetails_data_CommandPrompt
        {
			get
			{
				return _rows[2];
			}
		}
		public IntroCopy employeeDetails_data_ScanningData
        {
			get
			{
				return _rows[3];
			}
		}
	}

	/// <summary>
	/// One credits row; the parameterless constructor leaves all inherited fields at their base
	/// defaults.
	/// </summary>
	public class Credits : DCredits
	{
		public Credits(){

		}
		
		/// <summary>
		/// Copies the seven arguments into the inherited fields; creditType uses the enum nested in
		/// DCredits, and platformExclusive is stored as a plain string.
		/// </summary>
		public Credits(string id, DCredits.eCreditType creditType, bool endGameCreditsOnly, string role, string name, string quote, string platformExclusive){
			this.id = id;
			this.creditType = creditType;
			this.endGameCreditsOnly = endGameCreditsOnly;
			this.role = role;
			this.name = name;
			this.quote = quote;
			this.platformExclusive = platformExclusive;
		}
	}
}
