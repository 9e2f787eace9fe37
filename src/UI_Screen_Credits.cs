/*
 * Builds the credits screen: a selection bar, a single BACK prompt, a controller-count display,
 * and a heading with a side bar. Below the heading, four columns of names fade and slide in on
 * staggered delays, and a bottom divider is added. The heading slides in from an offset while
 * fading from transparent to grey. Each time the screen is arranged it unlocks the credits
 * achievement, and the circle button returns to the settings screen.
 */
using UnityEngine;
using Rewired;

public class UI_Screen_Credits : UI_Screen_DeathSquared_Base
{
    UIO_SelectorStack _options;

    // ------------------------------------

    public UI_Screen_Credits() : base()
    { }

    public override void init()
    {
        base.init();

        screenName = "CREDITS";
    }

    // ------------------------------------

    protected override void createScreenArrangement()
    {
        base.createScreenArrangement();

        createSelectionBar();

        // The two arrays are paired by position: button index 1 gets the label BACK.
        UI_MenuSystem.ButtonPrompts.CreateButtonPrompts(new int[] { 1 }, new string[] { "BACK" }, false);

         createNumControllersDisplay();

        MGTextField heading = createText("CREATED BY CALVAVEX, AN OMNICORP SUBSIDIARY", DSAssets.FS_H2, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIMediumGrey, DSAssets.FontLink.BlenderMedium);
        heading.x = MGUIScreenBase.leftBorder + MGUIScreenBase.leftPadding;
        heading.y = _screenTitleBar.y - MGUIScreenBase.GetScaled(130);

        MGUIObject heading_Bar = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
        heading_Bar.setColor(DSColors.UIMediumGrey);
        heading_Bar.sx = MGUIScreenBase.GetScaled(180);
        heading_Bar.sy = 65;
        heading_Bar.sz = 1;
        heading_Bar.y = heading.y + MGUIScreenBase.GetScaled(2);
        heading_Bar.z = -280;
        heading_Bar.x = heading.x + heading.w + heading_Bar.w2 + MGUIScreenBase.GetScaled(13);
        // Parenting to the heading makes the bar follow the heading's slide-in animation.
        heading_Bar.transform.SetParent(heading.transform);

        // The first name in each column sits 150 scaled units below the heading, and each
        // following name is 72 scaled units lower.
        float credits_TextY = heading.y - MGUIScreenBase.GetScaled(150);

        float TEXT_Y_OffSET = MGUIScreenBase.GetScaled(72);
        
              
        CreateCreditsRow(0, MGUIScreenBase.leftBorder + MGUIScreenBase.leftPadding, credits_TextY, TEXT_Y_OffSET, heading.transform, "Avery Quinn", "Morgan Blake", "Jordan Ellis", "Casey Lorne");

        // Columns move right by one grid line each, plus an extra 125 scaled units for each column
        // after the second. The index argument also staggers each column's start time.
        CreateCreditsRow(1, MGUIScreenBase.leftBorder + MGUIScreenBase.leftPadding + MGUIScreenBase.GetGridLine(1), credits_TextY, TEXT_Y_OffSET, heading.transform, "Riley Dunmore", "Sam Porter", "Alex Varga", "Noor Kassim");

        CreateCreditsRow(2, MGUIScreenBase.leftBorder + MGUIScreenBase.leftPadding + MGUIScreenBase.GetGridLine(2) + MGUIScreenBase.GetScaled(125), credits_TextY, TEXT_Y_OffSET, heading.transform, "Priya Anand", "Marco Dellon", "Jamie Torvald", "Evan Marsh");

        CreateCreditsRow(3, MGUIScreenBase.leftBorder + MGUIScreenBase.leftPadding + MGUIScreenBase.GetGridLine(3) + MGUIScreenBase.GetScaled(250), credits_TextY, TEXT_Y_OffSET, heading.transform, "Lena Ortiz", "Quill Runner", "Drew Hartley", "Kai Bennett");

        // Thin divider near the bottom edge, parented to the heading so it moves with it.
        MGUIObject sideBackground = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
        sideBackground.setColor(DSColors.UIMediumGrey);
        sideBackground.sx = MGUIScreenBase.GetScaled(180);
        sideBackground.sy = 7;
        sideBackground.sz = 1;
        sideBackground.x = MGUIScreenBase.leftBorder + MGUIScreenBase.leftPadding + sideBackground.w2;
        sideBackground.y = MGUIScreenBase.bottomBorder + MGUIScreenBase.GetScaled(120);
        sideBackground.z = -280;
        sideBackground.transform.SetParent(heading.transform);

        // Slides from G_HorizontalOffset_C to the resting x at the same height while fading from
        // transparent to medium grey, with no delay.
        heading.addAnimationStep
        (
            new Vector3(DSAssets.DSAnimationValues.G_HorizontalOffset_C, _screenTitleBar.y - MGUIScreenBase.GetScaled(130), 0),
            new Vector3(MGUIScreenBase.leftBorder + MGUIScreenBase.leftPadding, _screenTitleBar.y - MGUIScreenBase.GetScaled(130), 0), null, null,
            null, null,
            Color.white * 0f, DSColors.UIMediumGrey,
            DSAssets.DSAnimationValues.G_EaseDuration_C, 0f, DSAssets.DSCurves.easeOutLong
        );

        // Runs on every arrangement of this screen, not just the first.
        CALVAVEX_ScoresAndAchievements.UnlockAchievement(UnitySheetsData.Achievement.viewcredits); // Achievement
    }

    /// <summary>
    /// Creates one vertical column of names. Each name is spacingY below the previous one and
    /// starts transparent, offset right by G_HorizontalOffset_B. Its delay is index times
    /// G_EaseDuration_A plus 0.15 s per name, so column 2's third name waits 2A + 0.3 s.
    /// </summary>
    private void CreateCreditsRow(int index, float leftX, float topY, float spacingY, Transform parent, params string[] names)
    {
        for (int i = 0; i < names.Length; i++)
        {
            MGTextField heading = createText(names[i], DSAssets.FS_B1, MGTextField.hAlign.left, MGTextField.vAlign.center, Color.white * 0f, DSAssets.FontLink.BlenderMedium);
            heading.x = leftX;
            heading.y = topY - (spacingY * i);
            heading.addAnimationStep
            (
                new Vector3(leftX + DSAssets.DSAnimationValues.G_HorizontalOffset_B, topY - (spacingY * i), 0),
                new Vector3(leftX, topY - (spacingY * i), 0), null, null,
                null, null,
                Color.white * 0f, DSColors.UIMediumGrey,
                DSAssets.DSAnimationValues.G_EaseDuration_A, (index * DSAssets.DSAnimationValues.G_EaseDuration_A) + (i *  0.15f), DSAssets.DSCurves.easeOutLong
            );
        }
    }

    // ------------------------------------

    protected override void handleCircle()
    {
        // Runs the base circle handling first, then opens the settings screen.
        base.handleCircle();

        UI_MenuSystem.instance.openUIScreen<UI_Screen_Settings>("");
    }
}
