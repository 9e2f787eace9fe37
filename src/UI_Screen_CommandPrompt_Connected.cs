/*
 * Looks up a cutscene record, then plays its two parts through the base screen's time sections:
 * part 1 is shown at once, the part2 label swaps in the second part, and the end label finishes.
 * Within a part, Update adds frame time to a timer and revealLines turns whole time gaps into
 * shown lines, rebuilding both column texts whenever the count grows. Finishing hands control back
 * to the engine during a game and otherwise opens the main menu; handleX stops the voice-over and
 * finishes early.
 */
using UnityEngine;

// ------------------------------------
// SCREEN: Cutscene (customInputVal: the cutscene id)
// ------------------------------------

public class UI_Screen_CommandPrompt_Connected : UI_Screen_DeathSquared_Base
{
    DCutscene _cutscene;
    MGTextField _headingText;
    MGUIObject _headingBar;
    MGTextField _column1Text;
    MGTextField _column2Text;
    string[] _column1Lines;
    string[] _column2Lines;
    float[] _timeGaps;
    /// <summary>
    /// Lines revealed so far in the current part; both columns show this many, each bounded by its
    /// own length.
    /// </summary>
    int _linesShown;
    /// <summary>
    /// Time carried toward the next line; revealLines subtracts each gap it spends.
    /// </summary>
    float _lineTimer;

    // ------------------------------------

    public UI_Screen_CommandPrompt_Connected() : base()
    { }

    public override void init()
    {
        base.init();

        screenName = "CONNECTED";
    }

    // ------------------------------------

    protected override void createScreenArrangement()
    {
        base.createScreenArrangement();

        _cutscene = UnitySheetsData.Cutscene[customInputVal];
        // Unknown ids fall back to the intro cutscene.
        if (_cutscene == null) _cutscene = UnitySheetsData.Cutscene.cutscene_Intro;

        UI_MenuSystem.instance.hideVignette();
        UI_MenuSystem.ButtonPrompts.HideButtonPrompts();
        createTitle(DSColors.UIDarkGrey, DSColors.UIMediumGrey, false);

        MGUIObject square = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
        square.setColor(DSColors.UIBackgroundGrey);
        square.s = 1000000;
        square.z = 1000;

        _headingText = createText(" ", DSAssets.FS_H2, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIMediumGrey, DSAssets.FontLink.BlenderMedium);
        _headingText.x = MGUIScreenBase.leftBorder + MGUIScreenBase.leftPadding;
        _headingText.y = _screenTitleBar.y - MGUIScreenBase.GetScaled(130);

        _headingBar = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
        _headingBar.setColor(DSColors.UIMediumGrey);
        _headingBar.sx = MGUIScreenBase.GetScaled(180);
        _headingBar.sy = 65;
        _headingBar.sz = 1;
        _headingBar.y = _headingText.y + MGUIScreenBase.GetScaled(2);
        _headingBar.z = -320;

        _column1Text = createText(" ", DSAssets.FS_B1, MGTextField.hAlign.left, MGTextField.vAlign.top, DSColors.UIMediumGrey, DSAssets.FontLink.BlenderMedium);
        _column1Text.x = _headingText.x;
        _column1Text.y = _headingText.y - MGUIScreenBase.GetScaled(100);

        _column2Text = createText(" ", DSAssets.FS_B1, MGTextField.hAlign.left, MGTextField.vAlign.top, DSColors.UIMediumGrey, DSAssets.FontLink.BlenderMedium);
        _column2Text.x = MGUIScreenBase.leftBorder + MGUIScreenBase.GetGridLine(5);
        _column2Text.y = _column1Text.y;

        if (_cutscene.includeSideBar)
        {
            MGUIObject sideBar = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
            sideBar.setColor(DSColors.UIMediumGrey);
            sideBar.sx = MGUIScreenBase.GetScaled(4);
            sideBar.sy = MGUIScreenBase.height;
            sideBar.sz = 1;
            sideBar.x = MGUIScreenBase.leftBorder + MGUIScreenBase.leftPadding - MGUIScreenBase.GetScaled(40);
            sideBar.z = -280;
        }

        // each part lasts while its lines appear, then its duration
        clearTimeSections();
        // With gaps {0.5, 1, 1} over three lines and a duration of 4, part 1 lasts 2.5 + 4 = 6.5.
        addTimeSection("part1", revealTime(_cutscene.part1Column1, _cutscene.part1Column2, _cutscene.part1TimeGap) + _cutscene.part1Duration);
        addTimeSection("part2", revealTime(_cutscene.part2Column1, _cutscene.part2Column2, _cutscene.part2TimeGap) + _cutscene.part2Duration);
        // Part 1 is shown at once, so its section and its text start together.
        showPart(_cutscene.part1Title, _cutscene.part1Column1, _cutscene.part1Column2, _cutscene.part1TimeGap);

        // The voice-over plays only when the cutscene names one.
        if (!string.IsNullOrEmpty(_cutscene.voiceoverSoundId))
        {
            MGSoundManager.instance.PlayVoice(_cutscene.voiceoverSoundId);
        }
    }

    float timeGap(float[] inTimeGaps, int index)
    {
        // Lines beyond the gap list wait 0, so they appear together with the line before them.
        return index < inTimeGaps.Length ? inTimeGaps[index] : 0f;
    }

    float revealTime(string inColumn1, string inColumn2, float[] inTimeGaps)
    {
        float time = 0f;
        // The longer column sets the count; an empty column still splits into one line.
        int numLines = Mathf.Max(inColumn1.Split('\n').Length, inColumn2.Split('\n').Length);
        for (int i = 0; i < numLines; i++) time += timeGap(inTimeGaps, i);
        return time;
    }

    void showPart(string inTitle, string inColumn1, string inColumn2, float[] inTimeGaps)
    {
        _headingText.setString(inTitle);
        _headingBar.x = _headingText.x + _headingText.w + _headingBar.w2 + MGUIScreenBase.GetScaled(13);

        _column1Lines = inColumn1.Split('\n');
        _column2Lines = inColumn2.Split('\n');
        _timeGaps = inTimeGaps;
        // Reset per part, so part 2 starts with no lines and a zero timer.
        _linesShown = 0;
        _lineTimer = 0f;
        _column1Text.setString(string.Empty);
        _column2Text.setString(string.Empty);
        // Called at once so that a first gap of 0 shows the first line immediately.
        revealLines();
    }

    // the lines appear one by one, each after its time gap
    void revealLines()
    {
        int numLines = Mathf.Max(_column1Lines.Length, _column2Lines.Length);
        int linesBefore = _linesShown;
        // Several lines can come in one frame, and leftover time carries over: with gaps {0.5, 1}
        // and 1.6 on the timer, two lines show and 0.1 remains.
        while (_linesShown < numLines && _lineTimer >= timeGap(_timeGaps, _linesShown))
        {
            _lineTimer -= timeGap(_timeGaps, _linesShown);
            _linesShown++;
        }

        // Skipping unchanged counts avoids rebuilding both texts every frame.
        if (_linesShown != linesBefore)
        {
            _column1Text.setString(columnText(_column1Lines));
            _column2Text.setString(columnText(_column2Lines));
        }
    }

    // text after a '|' is highlighted
    string columnText(string[] inLines)
    {
        string text = string.Empty;
        for (int i = 0; i < _linesShown && i < inLines.Length; i++)
        {
            string line = inLines[i];
            // Only the first '|' splits: "Link|OK" becomes "Link" followed by "OK" wrapped in the
            // light grey colour tag.
            int split = line.IndexOf('|');
            if (split >= 0)
            {
                line = line.Substring(0, split) + "<color=#" + DSColors.UILightGrey.ColorToHex_24bit() + ">" + line.Substring(split + 1) + "</color>";
            }
            text += (i > 0 ? "\n" : string.Empty) + line;
        }
        return text;
    }

    protected override void handleTimeSectionLabelChange(string inNewLabel)
    {
        // Other labels, including part1, change nothing.
        if (inNewLabel == "part2")
        {
            showPart(_cutscene.part2Title, _cutscene.part2Column1, _cutscene.part2Column2, _cutscene.part2TimeGap);
        }
        else if (inNewLabel == "end")
        {
            finish();
        }
    }

    // a game's cutscene leads into its room; with no game running (Standby's intro) it ends where Standby's back goes
    void finish()
    {
        // During a game the engine decides what follows; otherwise the main menu opens with empty
        // custom input.
        if (AppMain.instance.currentState == MAINSTATE.game) GE_Engine.instance.OnCutsceneFinished();
        else UI_MenuSystem.instance.openUIScreen<UI_Screen_MainMenu>("");
    }

    protected override void handleX(int userId = -1)
    {
        // A skip cuts the voice-over; a natural finish leaves it playing.
        MGSoundManager.instance.StopVoice();
        finish();
    }

    public override void Update()
    {
        base.Update();
        // While the screen is not open, the timer does not advance.
        if (!isOpen) return;

        _lineTimer += MGTime.deltaTime;
        revealLines();
    }
}
