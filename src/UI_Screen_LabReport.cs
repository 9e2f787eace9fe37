/*
 * Builds and animates the end-of-room report screen: a panel that sweeps open, diagonal stripes
 * that fade in, then headings, room number and name, room time, a continue prompt, and per-player
 * death counts with verdict strings. createScreenArrangement lays out the panel and stripes,
 * registers their animations and then sets each to its starting state. Update fades the stripes
 * and, once the screen timer passes the report delay plus half the panel's ease duration, builds
 * the results a single time. CreateHeadings must run before the other builders, because they
 * parent to _testResults and align to _testVerdictTitle.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Death Squared End level report.
/// </summary>
public class UI_Screen_LabReport : UI_Screen_DeathSquared_Base
{
    /// <summary>
    /// Invisible plane kept at the panel's size and position, 20 units further along z, and
    /// animated with the same timing as _bigFrame.
    /// </summary>
    private MGUIObject _maskFrame;
    private MGUIObject _bigFrame;

    private MGTextField _testResultsTitle;
    private MGTextField _verdictTitle;
    private MGBaseObject _vTracking;
    private MGTextField _testVerdictTitle;

    /// <summary>
    /// Height of the report panel, which is the full vertical span minus scaled margins of 230 at
    /// the bottom and 100 at the top.
    /// </summary>
    private float _frameHeight;

    /// <summary>
    /// Guards CreateResults so the results are built once per arrangement; it is reset whenever the
    /// screen is arranged again.
    /// </summary>
    private bool _spawnedContents = false;

    /// <summary>
    /// Parallel lists, one entry per stripe: the stripe object, its colour and its fade progress
    /// from 0 up to a ceiling of 0.99.
    /// </summary>
    List<MGUIObject> _bgStripes = new List<MGUIObject>();
    List<Color> _stripeColors = new List<Color>();
    List<float> _stripeVals = new List<float>();
    /// <summary>
    /// Replaced in createScreenArrangement by UIYellow with zero alpha, which is the colour each
    /// stripe starts with.
    /// </summary>
    Color _transparentYellow = new Color(0.0f, 0.0f, 0.0f, 0.0f);
    /// <summary>
    /// Starting point of the per-frame stripe blend toward UIYellow in Update.
    /// </summary>
    Color _transparentWhite = new Color(1.0f, 1.0f, 1.0f, 0.0f);

    /// <summary>
    /// When false, CreateHeadings blanks the verdict heading and hides its underline; the verdict
    /// rows are still built.
    /// </summary>
    bool _showVerdict = true;

    /// <summary>
    /// Root of the report contents: most headings and left-side elements are parented to it, so its
    /// offset animation moves them together.
    /// </summary>
    MGTextField _testResults;

    private MGTextField redDeaths;
    private MGTextField blueDeaths;
    private MGTextField greenDeaths;
    private MGTextField yellowDeaths;
    private float[] deathCounterLerpValues;

    public override void init()
    {
        base.init();
        screenName = "//HIDE";
        useLivingHold = false;
    }

    protected override void createScreenArrangement()
    {
        base.createScreenArrangement();
        _spawnedContents = false;

        // Takes the RGB of UIYellow with alpha 0 so new stripes start invisible in the stripe
        // colour.
        _transparentYellow = new Color(DSColors.UIYellow.r, DSColors.UIYellow.g, DSColors.UIYellow.b, 0.0f);

        _maskFrame = createObj<MGUIObject>(DSAssets.UIPrefabs.MaskingPlane);
        _bigFrame = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
        // Width spans twice rightBorder minus twice the left grid line.
        _bigFrame.sx = (rightBorder * 2.0f) - (gridLineLeft * 2.0f);
        MGMeshUtil.setMeshColor(_bigFrame, Color.white * 0.95f);
        // Example: with scaled margins, the bottom edge lands at topBorder - 100 - height =
        // -topBorder + 230, so the panel sits 100 below the top and 230 above minus topBorder.
        _frameHeight = (MGUIScreenBase.topBorder * 2.0f) - GetScaled(230f) - GetScaled(100f);
        
        _bigFrame.sy = _frameHeight;
        // Centres the panel so its top edge is 100 scaled units below topBorder.
        _bigFrame.y = MGUIScreenBase.topBorder - GetScaled(100f) - _frameHeight * 0.5f;
        _maskFrame.y = _bigFrame.y;
        _maskFrame.sx = _bigFrame.sx;
        _maskFrame.sy = _bigFrame.sy;
        _maskFrame.z = _bigFrame.z + 20.0f;

        // Centre minus half width, i.e. the panel's left edge; the sweep starts there with zero
        // width.
        float rightX = _bigFrame.x - _bigFrame.w2;
        float rightY = _bigFrame.y;
        // The first position and scale match the state set just below (left edge, zero width); the
        // second are the laid-out values, so the panel grows open after LR_ReportDelay.
        _bigFrame.addAnimationStep(new Vector3(rightX, rightY, 0.0f), _bigFrame.transform.position, null, null, new Vector3(0, _bigFrame.sy, 0.0f), _bigFrame.transform.localScale, null, null, DSAssets.DSAnimationValues.G_EaseDuration_B, DSAssets.DSAnimationValues.LR_ReportDelay, DSAssets.DSCurves.LR_BackgroundEaseOut);
        _maskFrame.addAnimationStep(new Vector3(rightX, rightY, 0.0f), _maskFrame.transform.position, null, null, new Vector3(0, _bigFrame.sy, 0.0f), _maskFrame.transform.localScale, null, null, DSAssets.DSAnimationValues.G_EaseDuration_B, DSAssets.DSAnimationValues.LR_ReportDelay, DSAssets.DSCurves.LR_BackgroundEaseOut);

        // Parks both objects at the starting state named by the animation's first vectors; the
        // layout values above are kept only in the animation step.
        _bigFrame.x = rightX;
        _bigFrame.sx = 0.0f;
        _maskFrame.x = rightX;
        _maskFrame.sx = 0.0f;
        
        // Clearing first keeps the three parallel lists the same length on every rearrangement.
        _bgStripes.Clear();
        _stripeColors.Clear();
        _stripeVals.Clear();
        for (int i = 0; i < 24; i++)
        {
            MGUIObject stripe = createObj<MGUIObject>(DSAssets.UIPrefabs.Line45);
            _bgStripes.Add(stripe);
            _stripeColors.Add(DSColors.UIYellow);
            _stripeVals.Add(0.0f);
            MGMeshUtil.setMeshColor(stripe, _transparentYellow);
            // Scales by the ratio of twice topBorder to the stripe's current height, so each
            // stripe is as tall as the full vertical span.
            stripe.s = (MGUIScreenBase.topBorder * 2.0f) / stripe.h;
            // Stripes are spaced by their width plus 228 units, starting 740 units right of
            // leftBorder minus one stripe width; stripe i sits at that start plus i·(w + 228).
            stripe.x = MGUIScreenBase.leftBorder - stripe.w + ((stripe.w + 228.0f) * i) + 740.0f;
            stripe.z = 50.0f;
            // Each stripe slides left by LR_StripeDistance from its laid-out x, with no delay.
            stripe.addAnimationStep(new Vector3(stripe.x - DSAssets.DSAnimationValues.LR_StripeDistance, stripe.y), null, null, null, null, null, null, null, DSAssets.DSAnimationValues.LR_StripeDuration, null, DSAssets.DSCurves.easeOutLong);
        }

        base.createScreenArrangement();
    }

    protected override void handleX(int userId = -1)
    {
        // The press is passed to the base circle handler before the gameplay screen is opened and
        // the next room loaded.
        base.handleCircle();
        UI_MenuSystem.instance.openUIScreen<UI_Screen_Gameplay>(string.Empty);
        GE_Engine.instance.loadNextRoom();
    }
    
    public override void Update()
    {
        base.Update();

        for (int i = 0; i < _bgStripes.Count; i++)
        {
            // Stripes only start fading once the screen timer passes 0.06.
            float fadeInTime = 0.06f;

            if (fadeInTime < _screenTimer)
            {
                if (_stripeVals[i] < 1.0f)
                {
                    // Moves the value 10% of the remaining gap toward 1 each frame, unscaled by
                    // frame time: 0, 0.1, 0.19, 0.271 and so on, i.e. 1 - 0.9^n after n frames,
                    // passing 0.99 after about 44 frames.
                    _stripeVals[i] += (1.0f - _stripeVals[i]) * 0.1f;
                    if (_stripeVals[i] > 0.99f)
                    {
                        // Clamped at 0.99, so the value stays below 1; each later frame raises it
                        // above 0.99 and this clamp pulls it back, leaving it fixed at 0.99.
                        _stripeVals[i] = 0.99f;
                    }
                }

                // Linear blend from transparent white (v = 0) toward UIYellow (v = 1); at 0.99 the
                // stripe is almost fully UIYellow.
                MGMeshUtil.setMeshColor(_bgStripes[i], _transparentWhite + (DSColors.UIYellow - _transparentWhite) * _stripeVals[i]);
            }
        }

        // Results appear halfway through the panel's open animation, which starts after
        // LR_ReportDelay; the flag stops them from being built again on later frames.
        if(_screenTimer > (DSAssets.DSAnimationValues.LR_ReportDelay + DSAssets.DSAnimationValues.G_EaseDuration_B * 0.5f) && !_spawnedContents)
        {
            deathCounterLerpValues = null;
            CreateResults();
            _spawnedContents = true;
        }

    }

    private void CreateResults()
    {
        // Order matters: the later builders parent to _testResults and read _testVerdictTitle,
        // both created by CreateHeadings.
        CreateHeadings();
        CreateLeftSideElements();
        CreateDeathCountsAndVerdicts();
    }

    private void CreateHeadings()
    {
        _testResults = createText("TEST RESULTS", DSAssets.FS_H4, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIDarkerGrey, DSAssets.instance.fontLink.BlenderMedium, 0);
        _testResults.x = leftBorder + GetGridLine(1.0f);
        _testResults.y = MGUIScreenBase.topBorder - GetScaled(177.0f);
        _testResults.z = -280.0f;

        MGUIObject lineUndrTR = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
        lineUndrTR.setColor(DSColors.UIDarkGrey);
        lineUndrTR.sx = GetScaled(180.0f);
        lineUndrTR.sy = 5.0f;
        // Offsets by half its own width so the underline's left edge sits at the left-aligned
        // heading's x.
        lineUndrTR.x = _testResults.x + lineUndrTR.w2;
        // Puts the underline 10 scaled units below the bottom edge of the heading text.
        lineUndrTR.y = _testResults.y - _testResults.h2 - lineUndrTR.h2 - GetScaled(10.0f);
        lineUndrTR.z = -280.0f;
        lineUndrTR.transform.SetParent(_testResults.transform);

        MGTextField deathsTitle = createText("DEATHS", DSAssets.FS_H4, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIDarkerGrey, DSAssets.instance.fontLink.BlenderMedium, 0);
        deathsTitle.x = leftBorder + GetGridLine(3.5f);
        deathsTitle.y = MGUIScreenBase.topBorder - GetScaled(177.0f);
        deathsTitle.z = -280.0f;
        deathsTitle.transform.SetParent(_testResults.transform);

        MGUIObject lineUndrDeaths = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
        lineUndrDeaths.setColor(DSColors.UIDarkGrey);
        lineUndrDeaths.sx = GetScaled(180.0f);
        lineUndrDeaths.sy = 5.0f;
        lineUndrDeaths.x = deathsTitle.x + lineUndrDeaths.w2;
        lineUndrDeaths.y = deathsTitle.y - deathsTitle.h2 - lineUndrDeaths.h2 - GetScaled(10.0f);
        lineUndrDeaths.z = -280.0f;
        lineUndrDeaths.transform.SetParent(_testResults.transform);

        _testVerdictTitle = createText("TEST VERDICT", DSAssets.FS_H4, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIDarkerGrey, DSAssets.instance.fontLink.BlenderMedium, 0);
        _testVerdictTitle.x = leftBorder + GetGridLine(4.5f) + GetScaled(50.0f);
        _testVerdictTitle.y = MGUIScreenBase.topBorder - GetScaled(177.0f);
        _testVerdictTitle.z = -280.0f;
        _testVerdictTitle.transform.SetParent(_testResults.transform);

        MGUIObject lineUndrVerd = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
        lineUndrVerd.setColor(DSColors.UIDarkGrey);
        lineUndrVerd.sx = GetScaled(180.0f);
        lineUndrVerd.sy = 5.0f;
        lineUndrVerd.x = _testVerdictTitle.x + lineUndrVerd.w2;
        lineUndrVerd.y = _testVerdictTitle.y - _testVerdictTitle.h2 - lineUndrVerd.h2 - GetScaled(10.0f);
        lineUndrVerd.z = -280.0f;
        lineUndrVerd.transform.SetParent(_testResults.transform);

        // Hides the verdict heading and its underline but keeps the objects, so later code that
        // reads _testVerdictTitle's position still works.
        if (_showVerdict != true)
        {
            _testVerdictTitle.setString(string.Empty);
            lineUndrVerd.gameObject.SetActive(false);
        }
    }

    private void CreateLeftSideElements()
    {
        _vTracking = createObj("vTracking");
        _vTracking.transform.parent = this.transform;
        // The final parent is _testResults; the earlier assignment to this screen's transform is
        // replaced straight away.
        _vTracking.transform.SetParent(_testResults.transform);
        _testResultsTitle = createText(string.Empty, DSAssets.FS_B2, MGTextField.hAlign.center, MGTextField.vAlign.center, _transparent);
        _testResultsTitle.x = _maskFrame.x - _maskFrame.w2 + _testResultsTitle.w2 + 150f;
        _testResultsTitle.transform.parent = _vTracking.transform;
        // As with _vTracking, only this last SetParent holds, so the empty titles move with
        // _testResults.
        _testResultsTitle.transform.SetParent(_testResults.transform);

        _verdictTitle = createText(string.Empty, DSAssets.FS_B2, MGTextField.hAlign.center, MGTextField.vAlign.center, _transparent);
        _verdictTitle.x = _verdictTitle.w2 + _maskFrame.x + 100f;
        _verdictTitle.transform.parent = _vTracking.transform;
        _verdictTitle.transform.SetParent(_testResults.transform);

        // Pads rooms 0 to 9 with a leading zero, e.g. room 7 shows "07" and room 12 shows "12".
        string levelNumber = GE_Engine.instance.roomNum > 9 ? GE_Engine.instance.roomNum.ToString() : "0" + GE_Engine.instance.roomNum.ToString();
        MGTextField roomNum = createText(levelNumber, DSAssets.FS_G4, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIDarkerGrey);
        roomNum.x = leftBorder + GetGridLine(1.0f);
        roomNum.y = MGUIScreenBase.topBorder - GetScaled(315.0f);
        roomNum.transform.SetParent(_testResults.transform);

        string roomName = GE_Engine.instance.currentRoom.level.displayName.ToUpper();
        MGTextField levelName = createText(roomName, DSAssets.FS_H4, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIDarkerGrey, DSAssets.FontLink.BlenderMedium, 30.0f);
        // Places the name 20 scaled units right of the room number's right end (x plus full
        // width).
        levelName.x = roomNum.x + roomNum.w + GetScaled(20.0f);
        levelName.y = roomNum.y;
        levelName.z = -280.0f;
        levelName.transform.SetParent(_testResults.transform);

        MGUIObject testCompBG = createSprite("gRectOutline");
        testCompBG.x = leftBorder + GetGridLine(1.0f) + testCompBG.w2;
        testCompBG.y = roomNum.y - roomNum.h2 - GetScaled(75.0f);
        testCompBG.z = -2.0f;
        testCompBG.transform.SetParent(_testResults.transform);

        MGTextField testCompleteTitle = createText("TEST COMPLETE", DSAssets.FS_H4, MGTextField.hAlign.center, MGTextField.vAlign.center, DSColors.UIDarkGrey, DSAssets.FontLink.BlenderMedium);
        testCompleteTitle.x = testCompBG.x;
        testCompleteTitle.y = testCompBG.y;
        testCompleteTitle.z = testCompBG.z - 50.0f;
        // Parented to the outline rather than _testResults, so it follows the outline's flicker
        // scale animation below.
        testCompleteTitle.transform.SetParent(testCompBG.transform);

        MGUIObject timer = createSprite("gTimeIcon");
        timer.s = 1.5f;
        timer.x = roomNum.x + timer.w2;
        timer.y = testCompBG.y - testCompBG.h2 - GetScaled(100.0f);
        timer.transform.SetParent(_testResults.transform);

        // The face button sprite and the CONTINUE label are not parented to _testResults, so the
        // heading slide does not move them.
        MGUIObject faceButton = createSprite(UIO_ButtonPrompts.GetPlatformFaceButton(0));
        faceButton.x = leftBorder + GetGridLine(1.0f) + faceButton.w2;
        faceButton.y = timer.y - timer.h2 - GetScaled(125.0f);
        faceButton.s = 0.75f;
        MGTextField faceButtonX = createText("CONTINUE", DSAssets.FS_H5, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIDarkerGrey, DSAssets.FontLink.BlenderMedium);
        faceButtonX.y = faceButton.y;
        // Left edge of the label goes 20 scaled units past the button sprite's right edge.
        faceButtonX.lx = faceButton.x+faceButton.w2+GetScaled(20.0f);

        MGTextField timerString = createText(MGTools.buildFullTimeCodeFromSeconds(GE_Engine.instance.roomTime), DSAssets.FS_H3, MGTextField.hAlign.center, MGTextField.vAlign.center, DSColors.UIDarkGrey, DSAssets.FontLink.BlenderMedium);
        // Centred two timer-icon widths to the right of the icon.
        timerString.x = timer.x + timer.w * 2.0f;
        timerString.y = timer.y;
        timerString.transform.SetParent(_testResults.transform);

        // Slides _testResults and every child parented to it by LR_HeadingOffset along x.
        _testResults.addPositionOffsetAnimation(new Vector3(DSAssets.DSAnimationValues.LR_HeadingOffset, 0.0f, 0.0f), DSAssets.DSAnimationValues.LR_HeadingDuration, null, DSAssets.DSCurves.easeOutLong);

        testCompBG.addScaleAnimation(new Vector3(0, 0, 0), DSAssets.DSAnimationValues.G_EaseDuration_C, null, DSAssets.DSCurves.flicker);
    }

    private void CreateDeathCountsAndVerdicts()
    {
        bool is4P = GE_Engine.instance.currentGameType == GAMETYPE.fourP;
        string redParticipation = string.Empty;
        string blueParticipation = string.Empty;
        string greenParticipation = string.Empty;
        string yellowParticipation = string.Empty;

        // Index 0 is red and 1 is blue; indices 2 (yellow) and 3 (green) are read only in
        // four-player games, so the other modes leave those strings empty.
        string[] verdicts = DPlayerReview.GetDisplayStrings(GE_Engine.instance.GetPlayerRatings());

        redParticipation = verdicts[0];
        blueParticipation = verdicts[1];
        
        if (is4P)
        {
            yellowParticipation = verdicts[2];
            greenParticipation = verdicts[3];
        }

        MGUIObject redDeathBG = createSprite("gSkullLarge");
        redDeathBG.s = 0.4f;
        redDeathBG.setColor(Color.white);
        // This x is overwritten at the next step by the icon's column; only y and z from this
        // block carry through.
        redDeathBG.x = leftBorder + GetGridLine(5.0f) + redDeathBG.w2;
        redDeathBG.y = topBorder - GetScaled(200f) - GetScaled(90.0f) - redDeathBG.h2;
        redDeathBG.z -= 180.0f;
        

        MGUIObject redPlayerIco = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
        redPlayerIco.setColor(DSColors.Red);
        // The coloured square is scaled directly to 75 scaled units and copies the skull's
        // position before taking its own x column.
        redPlayerIco.s = GetScaled(75f);
        redPlayerIco.transform.position = redDeathBG.transform.position;
        redPlayerIco.z = redDeathBG.z + 2.0f;
        redPlayerIco.x = leftBorder + GetGridLine(3.5f) + redPlayerIco.w2;
        redDeathBG.x = redPlayerIco.x;
        redPlayerIco.transform.SetParent(redDeathBG.transform);

        redDeaths = createText(GE_Engine.instance.redDeathsInLevel.ToString(), DSAssets.FS_H05, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.Red, DSAssets.FontLink.BlenderMedium);
        // Count text starts two thirds of the icon's half width right of the icon's centre.
        redDeaths.x = redPlayerIco.x + redPlayerIco.w2 / 1.5f;
        redDeaths.y = redPlayerIco.y;
        redDeaths.z = redPlayerIco.z;
        redDeaths.transform.SetParent(redDeathBG.transform);

        // Animates from LR_HeadingOffset right of the row's laid-out position back to it, after
        // LR_InitialDelay plus one LR_DeathDelay; children move with it.
        redDeathBG.addAnimationStep(new Vector3(redDeathBG.x + DSAssets.DSAnimationValues.LR_HeadingOffset, redDeathBG.y, redDeathBG.z),
            new Vector3(redDeathBG.x, redDeathBG.y, redDeathBG.z),
            DSAssets.DSAnimationValues.LR_HeadingDuration, DSAssets.DSAnimationValues.LR_InitialDelay + DSAssets.DSAnimationValues.LR_DeathDelay, DSAssets.DSCurves.easeOutLong);
        // Parks the row far off to the side until its delayed animation places it; its x is still
        // used by the later rows' pin calls.
        redDeathBG.x = -100000.0f;

        MGTextField redVerdict = createText(redParticipation, DSAssets.FS_H4, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIDarkGrey, DSAssets.FontLink.BlenderMedium);
        // Verdicts start at the left edge of the verdict heading, which needs CreateHeadings to
        // have run first.
        redVerdict.x = _testVerdictTitle.x - _testVerdictTitle.w2;
        redVerdict.y = redDeaths.y;
        redVerdict.z = redDeaths.z -10.0f;
        redVerdict.addAnimationStep(new Vector3(leftBorder + GetGridLine(5.0f) + DSAssets.DSAnimationValues.LR_HeadingOffset, redVerdict.y, redVerdict.z),
            new Vector3(redVerdict.x, redVerdict.y, redVerdict.z),
            DSAssets.DSAnimationValues.LR_HeadingDuration, DSAssets.DSAnimationValues.LR_InitialDelay + DSAssets.DSAnimationValues.LR_DeathDelay, DSAssets.DSCurves.easeOutLong);
        redVerdict.x = -100000.0f;
        
        MGUIObject blueDeathBG = createSprite("gSkullLarge");
        blueDeathBG.s = 0.4f;
        blueDeathBG.setColor(Color.white);
        // Stacks the blue row one skull half-height plus 75 scaled units below red; whatever x pin
        // and align give is replaced at the column assignment below.
        pin(blueDeathBG, redDeathBG, 0.0f, -(blueDeathBG.h2 + GetScaled(75.0f)));
        align(blueDeathBG, redDeathBG, OBJ_ALIGN.left, true);
        blueDeathBG.z -= 180.0f;

        MGUIObject bluePlayerIco = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
        bluePlayerIco.setColor(DSColors.Blue);
        bluePlayerIco.s = GetScaled(75f);
        bluePlayerIco.transform.position = blueDeathBG.transform.position;
        // Every row's icon takes its z from the red skull, so all icons share one depth.
        bluePlayerIco.z = redDeathBG.z + 2.0f;
        bluePlayerIco.x = leftBorder + GetGridLine(3.5f) + bluePlayerIco.w2;
        blueDeathBG.x = bluePlayerIco.x;
        bluePlayerIco.transform.SetParent(blueDeathBG.transform);
        
        blueDeaths = createText(GE_Engine.instance.blueDeathsInLevel.ToString(), DSAssets.FS_H05, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.Blue, DSAssets.FontLink.BlenderMedium);
        blueDeaths.x = bluePlayerIco.x + bluePlayerIco.w2 / 1.5f;
        blueDeaths.y = bluePlayerIco.y;
        blueDeaths.z = bluePlayerIco.z;
        blueDeaths.transform.SetParent(blueDeathBG.transform);

        MGTextField blueVerdict = createText(blueParticipation, DSAssets.FS_H4, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIDarkGrey, DSAssets.FontLink.BlenderMedium);
        blueVerdict.x = _testVerdictTitle.x - _testVerdictTitle.w2;
        blueVerdict.y = blueDeaths.y;
        blueVerdict.z = blueDeaths.z - 10.0f;
        // Blue uses two LR_DeathDelay steps, and yellow and green use three and four, so rows
        // cascade in from top to bottom.
        blueVerdict.addAnimationStep(new Vector3(leftBorder + GetGridLine(5.0f) + DSAssets.DSAnimationValues.LR_HeadingOffset, blueVerdict.y, blueVerdict.z),
            new Vector3(blueVerdict.x, blueVerdict.y, blueVerdict.z),
            DSAssets.DSAnimationValues.LR_HeadingDuration, DSAssets.DSAnimationValues.LR_InitialDelay + DSAssets.DSAnimationValues.LR_DeathDelay * 2.0f, DSAssets.DSCurves.easeOutLong);
        blueVerdict.x = -100000.0f;

        blueDeathBG.addAnimationStep(new Vector3(blueDeathBG.x + DSAssets.DSAnimationValues.LR_HeadingOffset, blueDeathBG.y, blueDeathBG.z),
            new Vector3(blueDeathBG.x, blueDeathBG.y, blueDeathBG.z),
            DSAssets.DSAnimationValues.LR_HeadingDuration, DSAssets.DSAnimationValues.LR_InitialDelay + DSAssets.DSAnimationValues.LR_DeathDelay * 2.0f, DSAssets.DSCurves.easeOutLong);
        blueDeathBG.x = -100000.0f;

        // Yellow and green rows are built only in four-player games; their count fields stay unset
        // otherwise.
        if (is4P)
        {
            MGUIObject yellowDeathBG = createSprite("gSkullLarge");
            yellowDeathBG.s = 0.4f;
            yellowDeathBG.setColor(Color.white);
            // Row spacing below blue uses blue's half-height, like the green row that follows.
            pin(yellowDeathBG, blueDeathBG, 0.0f, -(blueDeathBG.h2 + GetScaled(75.0f)));
            yellowDeathBG.z -= 180.0f;

            MGUIObject yellowPlayerIco = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
            yellowPlayerIco.setColor(DSColors.Yellow);
            yellowPlayerIco.s = GetScaled(75f);
            yellowPlayerIco.transform.position = yellowDeathBG.transform.position;
            yellowPlayerIco.z = redDeathBG.z + 2.0f;
            yellowPlayerIco.x = leftBorder + GetGridLine(3.5f) + yellowPlayerIco.w2;
            yellowDeathBG.x = yellowPlayerIco.x;
            yellowPlayerIco.transform.SetParent(yellowDeathBG.transform);

            yellowDeaths = createText(GE_Engine.instance.yellowDeathsInLevel.ToString(), DSAssets.FS_H05, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.Yellow, DSAssets.FontLink.BlenderMedium);
            yellowDeaths.x = yellowPlayerIco.x + yellowPlayerIco.w2 / 1.5f;
            yellowDeaths.y = yellowPlayerIco.y;
            yellowDeaths.z = yellowPlayerIco.z;
            yellowDeaths.transform.SetParent(yellowDeathBG.transform);

            MGTextField yellowVerdict = createText(yellowParticipation, DSAssets.FS_H4, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIDarkGrey, DSAssets.FontLink.BlenderMedium);
            yellowVerdict.x = _testVerdictTitle.x - _testVerdictTitle.w2;
            yellowVerdict.y = yellowDeaths.y;
            yellowVerdict.z = yellowDeaths.z - 10.0f;
            yellowVerdict.addAnimationStep(new Vector3(leftBorder + GetGridLine(5.0f) + DSAssets.DSAnimationValues.LR_HeadingOffset, yellowVerdict.y, yellowVerdict.z),
            new Vector3(yellowVerdict.x, yellowVerdict.y, yellowVerdict.z),
            DSAssets.DSAnimationValues.LR_HeadingDuration, DSAssets.DSAnimationValues.LR_InitialDelay + DSAssets.DSAnimationValues.LR_DeathDelay * 3.0f, DSAssets.DSCurves.easeOutLong);
            yellowVerdict.x = -100000.0f;

            yellowDeathBG.addAnimationStep(new Vector3(yellowDeathBG.x + DSAssets.DSAnimationValues.LR_HeadingOffset, yellowDeathBG.y, yellowDeathBG.z),
            new Vector3(yellowDeathBG.x, yellowDeathBG.y, yellowDeathBG.z),
            DSAssets.DSAnimationValues.LR_HeadingDuration, DSAssets.DSAnimationValues.LR_InitialDelay + DSAssets.DSAnimationValues.LR_DeathDelay * 3.0f, DSAssets.DSCurves.easeOutLong);
            yellowDeathBG.x = -100000.0f;

            MGUIObject greenDeathBG = createSprite("gSkullLarge");
            greenDeathBG.s = 0.4f;
            greenDeathBG.setColor(Color.white);
            // Stacks green below yellow with the same gap as the rows above, then left-aligns it
            // to yellow before its x is set to the icon column.
            pin(greenDeathBG, yellowDeathBG, 0.0f, -(blueDeathBG.h2 + GetScaled(75.0f)));
            align(greenDeathBG, yellowDeathBG, OBJ_ALIGN.left, true);
            greenDeathBG.z -= 180.0f;
            
            MGUIObject greenPlayerIco = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
            greenPlayerIco.setColor(DSColors.Green);
            greenPlayerIco.s = GetScaled(75f);
            greenPlayerIco.transform.position = greenDeathBG.transform.position;
            greenPlayerIco.z = redDeathBG.z + 2.0f;
            greenPlayerIco.x = leftBorder + GetGridLine(3.5f) + greenPlayerIco.w2;
            greenDeathBG.x = greenPlayerIco.x;
            greenPlayerIco.transform.SetParent(greenDeathBG.transform);

            greenDeaths = createText(GE_Engine.instance.greenDeathsInLevel.ToString(), DSAssets.FS_H05, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.Green, DSAssets.FontLink.BlenderMedium);
            greenDeaths.x = greenPlayerIco.x + greenPlayerIco.w2 / 1.5f;
            greenDeaths.y = greenPlayerIco.y;
            greenDeaths.z = greenPlayerIco.z;
            greenDeaths.transform.SetParent(greenDeathBG.transform);

            MGTextField greenVerdict = createText(greenParticipation, DSAssets.FS_H4, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIDarkGrey, DSAssets.FontLink.BlenderMedium);
            greenVerdict.x = _testVerdictTitle.x - _testVerdictTitle.w2;
            greenVerdict.y = greenDeaths.y;
            greenVerdict.z = greenDeaths.z - 10.0f;
            greenVerdict.addAnimationStep(new Vector3(leftBorder + GetGridLine(5.0f) + DSAssets.DSAnimationValues.LR_HeadingOffset, greenVerdict.y, greenVerdict.z),
            new Vector3(greenVerdict.x, greenVerdict.y, greenVerdict.z),
            DSAssets.DSAnimationValues.LR_HeadingDuration, DSAssets.DSAnimationValues.LR_InitialDelay + DSAssets.DSAnimationValues.LR_DeathDelay * 4.0f, DSAssets.DSCurves.easeOutLong);
            greenVerdict.x = -100000.0f;

            // Green is the last row, arriving after LR_InitialDelay plus four LR_DeathDelay steps.
            greenDeathBG.addAnimationStep(new Vector3(greenDeathBG.x + DSAssets.DSAnimationValues.LR_HeadingOffset, greenDeathBG.y, greenDeathBG.z),
            new Vector3(greenDeathBG.x, greenDeathBG.y, greenDeathBG.z),
            DSAssets.DSAnimationValues.LR_HeadingDuration, DSAssets.DSAnimationValues.LR_InitialDelay + DSAssets.DSAnimationValues.LR_DeathDelay * 4.0f, DSAssets.DSCurves.easeOutLong);
            greenDeathBG.x = -100000.0f;
        }
    }
}
