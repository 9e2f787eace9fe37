/*
 * Builds a standby intro screen and then runs a timed sequence that ends by opening the connected
 * command-prompt screen. createScreenArrangement places a backdrop, a heading text, three bars and
 * a hidden logo sprite, then starts ScreenAnimation as a coroutine. The coroutine queues entry
 * animations, waits, sets _playIntroLogoAnimation, and Update reads that flag every frame to show
 * and play the logo or to hide and rewind it. After a further wait it slides the title, heading
 * and logo by one shared distance, hides them halfway through, and opens the next screen. The
 * circle button stops that coroutine and opens the main menu instead.
 */
using System.Collections;
using UnityEngine;

// ------------------------------------
// SCREEN: Logo
// ------------------------------------

public class UI_Screen_CommandPrompt_Standby : UI_Screen_DeathSquared_Base
{
    /// <summary>
    /// These elements are created in createScreenArrangement and then read by ScreenAnimation, so
    /// the coroutine must only start once all of them exist.
    /// </summary>
    MGTextField _headingText;
    MGUIObject _whiteBar;
    MGUIObject _headingBar;
    MGUIObject _bottomBar;
    MGUIObject _logoSprite;
    /// <summary>
    /// Written by the coroutine and polled in Update, which turns it into the logo's visibility and
    /// playback state each frame.
    /// </summary>
    bool _playIntroLogoAnimation = false;
    /// <summary>
    /// Keeps the running coroutine so that handleCircle can stop this exact instance.
    /// </summary>
    IEnumerator _screenAnimation;

    // ------------------------------------

    public UI_Screen_CommandPrompt_Standby() : base()
    { }

    public override void init()
    {
        base.init();

        screenName = "STANDBY";
    }

    // ------------------------------------

    protected override void createScreenArrangement()
    {
        base.createScreenArrangement();

        UI_MenuSystem.instance.hideVignette();
        createTitle(DSColors.UIDarkGrey, DSColors.UIMediumGrey, false);

        // Full-screen backdrop: the huge scale covers the view, and z 1000 places it away from the
        // other elements, which are given negative z values.
        MGUIObject square = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare, null);
        square.setColor(DSColors.UIBackgroundGrey);
        square.s = 1000000;
        square.z = 1000;

        _headingText = createText((string)UnitySheetsData.IntroCopy.heading_omnicorp_os_title, DSAssets.FS_H2, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIMediumGrey, DSAssets.FontLink.BlenderMedium);
        _headingText.x = MGUIScreenBase.leftBorder + MGUIScreenBase.leftPadding;
        // The heading sits 130 scaled units below the title bar created by the base class.
        _headingText.y = _screenTitleBar.y - MGUIScreenBase.GetScaled(130);

        _whiteBar = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
        _whiteBar.setColor(DSColors.UIBackgroundGrey);
        _whiteBar.sy = 65;
        _whiteBar.sz = 1;
        // The bar's centre is placed just right of the heading: text x plus text width plus w2
        // plus 11 scaled units. w2 is read here, before sx is assigned below, so the offset uses
        // the bar's size at this point.
        _whiteBar.x = _headingText.x + _headingText.w + _whiteBar.w2 + MGUIScreenBase.GetScaled(11);
        _whiteBar.y = _headingText.y + MGUIScreenBase.GetScaled(2);
        _whiteBar.z = -370;
        // The white bar is 120 scaled units wider than the heading text. ScreenAnimation grows it
        // from zero to this width.
        _whiteBar.sx = _headingText.w + MGUIScreenBase.GetScaled(120f);

        _headingBar = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
        _headingBar.setColor(DSColors.UIMediumGrey);
        _headingBar.sx = MGUIScreenBase.GetScaled(180);
        _headingBar.sy = 65;
        _headingBar.sz = 1;
        _headingBar.x = _headingText.x + _headingText.w + _headingBar.w2 + MGUIScreenBase.GetScaled(13);
        _headingBar.y = _headingText.y + MGUIScreenBase.GetScaled(2);
        _headingBar.z = -320;

        _bottomBar = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
        _bottomBar.setColor(DSColors.UIMediumGrey);
        _bottomBar.sx = MGUIScreenBase.geoSquareScale * (MGUIScreenBase.leftBorder + MGUIScreenBase.GetGridLine(7));
        _bottomBar.sy = MGUIScreenBase.GetScaled(4);
        _bottomBar.sz = 1;
        _bottomBar.x = 0;
        _bottomBar.y = MGUIScreenBase.bottomBorder + MGUIScreenBase.GetScaled(150);
        _bottomBar.z = -280;

        _logoSprite = createSprite("introLogoLarge");
        _logoSprite.s = MGUIScreenBase.GetScaled(1);
        _logoSprite.y = MGUIScreenBase.GetScaled(-60);
        // Kept inactive until Update sees _playIntroLogoAnimation set.
        _logoSprite.gameObject.SetActive(false);

        StartCoroutine(_screenAnimation = ScreenAnimation());
    }

    IEnumerator ScreenAnimation()
    {
        // Screen Elements
        _headingText.addAnimationStep
        (
            new Vector3(0, 0, 0),
            new Vector3(_headingText.x, _headingText.y, _headingText.z), null, null,
            null, null, null, null,
            0.01f, DSAssets.DSAnimationValues.C_WhiteBarDelay * 1, DSAssets.DSCurves.C_HeaderBarScale
        );
        _headingText.x = 1000000;

        float leftXWhite = MGUIScreenBase.leftBorder + MGUIScreenBase.leftPadding - 10;
        // Widens the white bar from zero to its full sx. Collapsing sx to 0 afterwards makes the
        // bar start empty.
        _whiteBar.addAnimationStep
        (
            null, null, null, null,
            new Vector3(0, _whiteBar.sy, 0), new Vector3(_whiteBar.sx, _whiteBar.sy, 0),
            null, null,
            DSAssets.DSAnimationValues.G_EaseDuration_C, DSAssets.DSAnimationValues.C_WhiteBarDelay, DSAssets.DSCurves.C_WhiteBar
        );
        _whiteBar.addAnimationStep
        (
            new Vector3(leftXWhite, _whiteBar.y, 0f),
            new Vector3(leftXWhite / 2, _whiteBar.y, 0f), null, null,
            null, null, null, null,
            DSAssets.DSAnimationValues.G_EaseDuration_C, DSAssets.DSAnimationValues.C_WhiteBarDelay, DSAssets.DSCurves.C_WhiteBar
        );
        _whiteBar.sx = 0;

        float leftX = MGUIScreenBase.leftBorder + MGUIScreenBase.leftPadding;
        // Bar width needed to reach the left edge. For example, leftX = -900 and geoSquareScale =
        // 0.01 give a target sx of 9.
        float scale = MGUIScreenBase.geoSquareScale * (-leftX * 1f);
        _headingBar.addAnimationStep
        (
            null, null, null, null,
            new Vector3(0, _headingBar.sy, 0), new Vector3(scale, _headingBar.sy, 0),
            null, null,
            DSAssets.DSAnimationValues.G_EaseDuration_C, null, DSAssets.DSCurves.C_HeaderBarMovement
        );

        _headingBar.addAnimationStep
        (
            new Vector3(leftX, _headingBar.y, 0),
            new Vector3(0, _headingBar.y, 0), null, null,
            null, null, null, null,
            DSAssets.DSAnimationValues.G_EaseDuration_C, null, DSAssets.DSCurves.C_HeaderBarScale
        );

        _bottomBar.addAnimationStep
        (
            new Vector3(MGUIScreenBase.leftBorder + MGUIScreenBase.GetGridLine(7), _bottomBar.y, 0), null, null, null,
            new Vector3(0, _bottomBar.sy, 0), null,
            null, null,
            DSAssets.DSAnimationValues.G_EaseDuration_C, null, DSAssets.DSCurves.easeOutLong
        );

        // Lets the entry animations run for 1.5 seconds before the logo appears.
        yield return new WaitForSeconds(1.5f);

        _playIntroLogoAnimation = true;

        // The logo plays for 2 seconds before the closing sequence begins.
        yield return new WaitForSeconds(2f);

        // -----------------
        float animationCloseDuration = DSAssets.DSAnimationValues.G_EaseDuration_C * 0.25f;
        // Horizontal shift that brings the title's x minus w2 to leftX. The same shift is applied
        // to the heading text and logo so the three move together. For example, leftX -900, title
        // x -200 and w2 150 give -850.
        float movementDistance = leftX - _screenTitle.w2 - _screenTitle.x;
        // Fraction of the close animation that passes before the elements are hidden.
        float whenToHideLogo = 0.5f;

        _screenTitle.addAnimationStep
        (
            null,
            new Vector3(_screenTitle.x + movementDistance, _screenTitle.y, _screenTitle.z), null, null,
            null, null,
            null, null,
            animationCloseDuration, null, DSAssets.DSCurves.C_HeaderBarScale
        );

        _screenTitleBar.addAnimationStep
        (
            null,
            new Vector3(leftX, _screenTitleBar.y, _screenTitleBar.z), null, null,
            null, new Vector3(0, _screenTitleBar.sy, 0),
            null, null,
            animationCloseDuration, null, DSAssets.DSCurves.C_HeaderBarScale
        );

        _bottomBar.addAnimationStep
        (
            null,
            new Vector3(MGUIScreenBase.leftBorder + MGUIScreenBase.leftPadding, _bottomBar.y, 0), null, null,
            null, new Vector3(0, _bottomBar.sy, 0),
            null, null,
            animationCloseDuration, null, DSAssets.DSCurves.easeOutLong
        );

        _headingText.addAnimationStep
        (
            null,
            new Vector3(_headingText.x + movementDistance, _headingText.y, _headingText.z), null, null,
            null, null,
            null, null,
            animationCloseDuration, null, DSAssets.DSCurves.C_HeaderBarScale
        );

        _logoSprite.addAnimationStep
        (
            null,
            new Vector3(_logoSprite.x + movementDistance, _logoSprite.y, _logoSprite.z), null, null,
            null, null,
            null, null,
            animationCloseDuration, null, DSAssets.DSCurves.C_HeaderBarScale
        );

        // The two waits add up to exactly animationCloseDuration. The elements are hidden at the
        // midpoint, and the next screen opens at the end.
        yield return new WaitForSeconds(animationCloseDuration * whenToHideLogo);
        
        // Clearing the flag also makes Update rewind the logo to frame 0.
        _playIntroLogoAnimation = false;
        _logoSprite.gameObject.SetActive(false);
        _headingText.gameObject.SetActive(false);
        _screenTitle.gameObject.SetActive(false);

        yield return new WaitForSeconds(animationCloseDuration * (1f - whenToHideLogo));

        UI_MenuSystem.instance.openUIScreen<UI_Screen_CommandPrompt_Connected>("");
        yield return null;
    }

    protected override void handleCircle()
    {
        // Stopping the coroutine prevents it from later opening the connected screen on top of the
        // main menu.
        StopCoroutine(_screenAnimation);

        UI_MenuSystem.instance.openUIScreen<UI_Screen_MainMenu>("");
    }

    public override void Update()
    {
        base.Update();

        // This runs every frame while the flag is set. It plays the logo once, at a framerate of
        // 0.5, without looping.
        if (_playIntroLogoAnimation)
        {
            _logoSprite.gameObject.SetActive(true);
            _logoSprite.sprite.framerate = 0.50f;
            _logoSprite.sprite.loopAnimation = false;
        }
        else
        {
            _logoSprite.gameObject.SetActive(false);
            // Rewinding while hidden means any later showing starts from the first frame.
            _logoSprite.sprite.setCurrentFrame(0);
        }
    }

    protected override void updateOutro()
    {
        base.updateOutro();

        // The screen closes as soon as the base outro work has run, with no outro animation of its
        // own.
        setState(SCREEN_STATE.closed);
    }
}
