/*
 * Provides the video settings menu. Before building, it seeds saved full-screen and resolution
 * keys when they are unset or out of range, and always overwrites quality and anti-aliasing with
 * the live values. It then builds a selector stack of four toggle rows, each editing a TEMP_ key,
 * and an APPLY button. APPLY copies the TEMP_ values into the real keys, saves them to file and
 * applies them to Unity's screen and quality settings; a frame later it recalculates the viewport
 * and reloads the screen. RestoreDefaults, reached from a button prompt or Left Control, puts the
 * rows and TEMP_ keys back to the saved values. Full screen is stored with 0 meaning YES.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;
using System;

public class UI_Screen_Graphics : UI_Screen_DeathSquared_Base
{
    private MGTextField _mainTitle;

    private UIO_SelectorStack _options;

    private int prevFullScreen;
    private int prevRes;
    private int prevQuality;
    private int prevAA;

    public override void init ()
    {
        base.init ();

        screenName = "VIDEO AND GRAPHICS";
    }

    protected override void createScreenArrangement ()
    {
        if (UserDataManager.SettingsData.GetInt ("gfxFullScreen", -1) == -1)
        {
            // -1 marks an unset key; stores 0 when currently full screen, matching "YES" at index
            // 0 of the toggle.
            UserDataManager.SettingsData.SetInt ("gfxFullScreen", Screen.fullScreen == true ? 0 : 1);
        }

        // Also reseeds when the saved index no longer fits the current resolution list.
        if (UserDataManager.SettingsData.GetInt ("gfxRes", -1) == -1 || UserDataManager.SettingsData.GetInt ("gfxRes", -1) >= Screen.resolutions.Length)
        {
            UserDataManager.SettingsData.SetInt ("gfxRes", GetCurrentResolutionIndex ());
        }

        // Quality and anti-aliasing are re-read from the live settings every time the screen is
        // built.
        UserDataManager.SettingsData.SetInt ("gfxQuality", QualitySettings.GetQualityLevel ());
        UserDataManager.SettingsData.SetInt ("gfxAA", GetCurrentAA ());

        base.createScreenArrangement ();

        createSelectionBar ();
        createNumControllersDisplay ();

        UI_MenuSystem.ButtonPrompts.CreateButtonPrompts (new int[] { 0, 1, 3 }, new string[] { "SELECT", "BACK", "RESTORE DEFAULTS" }, false);

        UI_MenuSystem.ButtonPrompts.RegisterAction (1, BackClicked);
        UI_MenuSystem.ButtonPrompts.RegisterAction (2, RestoreDefaults);

        SetLineHeight (MGUIScreenBase.GetScaled (150));

        _options = createObj<UIO_SelectorStack> ("options stack");
        // First row sits half a line below the header.
        _options.yAnchor = MGUIScreenBase.topBorder - MGUIScreenBase.headerHeight - MGUIScreenBase.lineHeight / 2;

        string[] resDisplay = new string[Screen.resolutions.Length];
        for (int i = 0; i < resDisplay.Length; i++)
        {
            resDisplay[i] = Screen.resolutions[i].ToString ().ToUpper ();
        }

        string[] qualityDisplay = new string[QualitySettings.names.Length];
        for (int i = 0; i < qualityDisplay.Length; i++)
        {
            qualityDisplay[i] = QualitySettings.names[i].ToUpper ();
        }

        // Each row gets its label, the TEMP_ key it writes, its choices and a starting index read
        // from the saved key.
        _options.addToSelectionList ("FULL SCREEN", "TEMP_gfxFullScreen", new string[] { "YES", "NO" }, UIO_SelectorStackItem.StackItemType.Toggle, null, 0, -1, -1, UserDataManager.SettingsData.GetInt ("gfxFullScreen", 0), true);
        _options.addToSelectionList ("RESOLUTION", "TEMP_gfxRes", resDisplay, UIO_SelectorStackItem.StackItemType.Toggle, null, 0, -1, -1, UserDataManager.SettingsData.GetInt ("gfxRes", 0), true);
        _options.addToSelectionList ("QUALITY", "TEMP_gfxQuality", qualityDisplay, UIO_SelectorStackItem.StackItemType.Toggle, null, 0, -1, -1, UserDataManager.SettingsData.GetInt ("gfxQuality", 0), true);
        _options.addToSelectionList ("ANTI-ALIASING", "TEMP_gfxAA", new string[] { "OFF", "2X", "4X", "8X" }, UIO_SelectorStackItem.StackItemType.Toggle, null, 0, -1, -1, UserDataManager.SettingsData.GetInt ("gfxAA", 0), true);

        // Seeds the TEMP_ keys from the rows, so pressing APPLY without edits writes the same
        // values back.
        UserDataManager.SettingsData.SetInt ("TEMP_gfxFullScreen", _options.getItemByName ("FULL SCREEN", false).currentCycleIndex);
        UserDataManager.SettingsData.SetInt ("TEMP_gfxRes", _options.getItemByName ("RESOLUTION", false).currentCycleIndex);
        UserDataManager.SettingsData.SetInt ("TEMP_gfxQuality", _options.getItemByName ("QUALITY", false).currentCycleIndex);
        UserDataManager.SettingsData.SetInt ("TEMP_gfxAA", _options.getItemByName ("ANTI-ALIASING", false).currentCycleIndex);

        _options.addToSelectionList ("APPLY", "gfxApply", new string[] { "" }, UIO_SelectorStackItem.StackItemType.Button, ApplySettings);

        _options.addPositionOffsetAnimation (new Vector3 (DSAssets.DSAnimationValues.G_HorizontalOffset_B, 0, 0), DSAssets.DSAnimationValues.G_EaseDuration_C, 0f, DSAssets.DSCurves.easeOutLong);

        _options.selectionID = "ANTI-ALIASING";
    }

    public override void Update ()
    {
        base.Update ();

        if (Input.GetKeyDown (KeyCode.LeftControl))
        {
            RestoreDefaults ();
        }
    }

    protected override void handleCircle ()
    {
        base.handleCircle ();
        UI_MenuSystem.instance.openUIScreen<UI_Screen_Settings> ();
    }

    /// <summary>
    /// Reverts rows and TEMP_ keys to the last applied values in the real keys, discarding
    /// unapplied edits; it does not load factory values.
    /// </summary>
    protected void RestoreDefaults ()
    {
        _options.getItemByName ("FULL SCREEN", false).SetCycleIndex (UserDataManager.SettingsData.GetInt ("gfxFullScreen", 0));
        _options.getItemByName ("RESOLUTION", false).SetCycleIndex (UserDataManager.SettingsData.GetInt ("gfxRes", 0));
        _options.getItemByName ("QUALITY", false).SetCycleIndex (UserDataManager.SettingsData.GetInt ("gfxQuality", 0));
        _options.getItemByName ("ANTI-ALIASING", false).SetCycleIndex (UserDataManager.SettingsData.GetInt ("gfxAA", 0));

        UserDataManager.SettingsData.SetInt ("TEMP_gfxFullScreen", UserDataManager.SettingsData.GetInt ("gfxFullScreen", 0));
        UserDataManager.SettingsData.SetInt ("TEMP_gfxRes", UserDataManager.SettingsData.GetInt ("gfxRes", 0));
        UserDataManager.SettingsData.SetInt ("TEMP_gfxQuality", UserDataManager.SettingsData.GetInt ("gfxQuality", 0));
        UserDataManager.SettingsData.SetInt ("TEMP_gfxAA", UserDataManager.SettingsData.GetInt ("gfxAA", 0));
    }

    protected void ApplySettings (MGUIInteraction uii)
    {
        StartCoroutine (ApplySettingsRoutine ());
    }

    private IEnumerator ApplySettingsRoutine ()
    {
        UserDataManager.SettingsData.SetInt ("gfxFullScreen", UserDataManager.SettingsData.GetInt ("TEMP_gfxFullScreen", 0));
        UserDataManager.SettingsData.SetInt ("gfxRes", UserDataManager.SettingsData.GetInt ("TEMP_gfxRes", 0));
        UserDataManager.SettingsData.SetInt ("gfxQuality", UserDataManager.SettingsData.GetInt ("TEMP_gfxQuality", 0));
        UserDataManager.SettingsData.SetInt ("gfxAA", UserDataManager.SettingsData.GetInt ("TEMP_gfxAA", 0));

        // Saved to file before anything is applied to the screen.
        UserDataManager.SettingsData.SaveToFile ();

        int fullScreen = UserDataManager.SettingsData.GetInt ("gfxFullScreen", 0);
        int res = UserDataManager.SettingsData.GetInt ("gfxRes", 0);

        // A stored 0 means full screen, so the third argument is true only for "YES".
        Screen.SetResolution(Screen.resolutions[res].width, Screen.resolutions[res].height, fullScreen == 0);

        QualitySettings.SetQualityLevel (UserDataManager.SettingsData.GetInt ("gfxQuality", 0));

        // Maps toggle index to sample count: 0 is off, then 2, 4 and 8; any other value leaves
        // anti-aliasing unchanged.
        switch (UserDataManager.SettingsData.GetInt ("gfxAA", 0))
        {
            case 0:
                QualitySettings.antiAliasing = 0;
                break;
            case 1:
                QualitySettings.antiAliasing = 2;
                break;
            case 2:
                QualitySettings.antiAliasing = 4;
                break;
            case 3:
                QualitySettings.antiAliasing = 8;
                break;

        }

        // Waits one frame so the resolution change can take effect before the viewport is
        // recalculated and the screen reloaded.
        yield return 0;

        UI_MenuSystem.instance.RecalculateScreenViewport ();
        UI_MenuSystem.instance.ReloadCurrentUIScreen ();
        StartCoroutine (UI_MenuSystem.instance.RefreshVignetteRoutine ());
    }

    private int GetCurrentResolutionIndex ()
    {
        // Takes the last entry of Screen.resolutions rather than matching the live resolution; an
        // empty list gives -1.
        return Screen.resolutions.Length - 1;
    }

    private int GetCurrentAA ()
    {
        // Inverse of the mapping in ApplySettingsRoutine; any sample count not in the table reads
        // as index 0 (OFF).
        int currentAA = QualitySettings.antiAliasing;

        switch (currentAA)
        {
            case 0:
                return 0;
            case 2:
                return 1;
            case 4:
                return 2;
            case 8:
                return 3;
        }

        return 0;
    }
}
