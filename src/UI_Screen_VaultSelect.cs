/*
 * Vault menu offering two entries that open the level select for two-player or four-player
 * experiments. An entry is live only when the completion count stored for its mode reaches its
 * threshold, or when the UnlockAllLevels flag is nonzero. Otherwise it is added with no handler
 * and shows a red rollover message. The handlers check the same conditions again before opening.
 * Circle returns to mode select, and the select button opens settings with this screen recorded as
 * the one to return to.
 */
using UnityEngine;
using Rewired;

public class UI_Screen_VaultSelect : UI_Screen_DeathSquared_Base
{
	private UIO_SelectorStack _options;

	public override void init()
	{
		base.init();
		screenName = "VAULT";
	}

	protected override void createScreenArrangement()
	{
		base.createScreenArrangement();
		
		UI_MenuSystem.ButtonPrompts.CreateButtonPrompts(new int[]{0,1,4}, new string[]{"SELECT", "BACK", "SETTINGS"}, false);
		UI_MenuSystem.ButtonPrompts.RegisterAction(1, this.BackClicked);
		UI_MenuSystem.ButtonPrompts.RegisterAction(2, this.SettingsClicked);
		
		createNumControllersDisplay();
		SetLineHeight(GetScaled(200f));
		createSelectionBar();

		string storyTitle = "2 PLAYER EXPERIMENTS";
		string partyTitle = "4 PLAYER EXPERIMENTS";

		_options = createObj<UIO_SelectorStack>("MODE SELECT STACK");
		_options.lineHeight = GetScaled(100f);
		_options.gap = GetScaled(65f);
		_options.yAnchor = -73f + topBorder - headerHeight - _options.lineHeight/2f;
		_options.fontSizeOverride = DSAssets.FS_H2;
		_options.fontOverride = DSAssets.FontLink.BlenderMedium;
		// Any nonzero stored value unlocks both entries regardless of progress.
		bool debugUnlock = (UserDataManager.PrimaryUser.GetInt ("UnlockAllLevels", 0) != 0);
		if(UserDataManager.PrimaryUser.GetInt("levelsCompleteStory", 0) >= 80 || debugUnlock )
		{
			_options.addToSelectionList(storyTitle, "story", new string[]{""}, UIO_SelectorStackItem.StackItemType.Button,handleStory);
		}else
		{
			// With no handler, choosing the locked entry does nothing. Its label is cleared and
			// the first cycle value is shown as the rollover text.
			_options.addToSelectionList(storyTitle, "story", new string[]{"COMPLETE ALL STORY LEVELS", ""}, UIO_SelectorStackItem.StackItemType.Button);
			_options.getItemByName(storyTitle).showTextRollover = true;
			_options.getItemByName(storyTitle).showArrow = false;
			_options.getItemByName(storyTitle).changeLabelTo("");
			_options.getItemByName(storyTitle).SetRolloverDetails(DSAssets.FS_B1,DSAssets.FontLink.BlenderMedium,DSColors.UIRed,3f*(GetGridLine(5)-GetGridLine(4)),0);
		}
		
		if(UserDataManager.PrimaryUser.GetInt("levelsCompleteParty", 0) >= 40 || debugUnlock)
		{
			_options.addToSelectionList(partyTitle, "party", new string[]{""}, UIO_SelectorStackItem.StackItemType.Button, handleParty);
		}else
		{
			_options.addToSelectionList(partyTitle, "party", new string[]{"COMPLETE ALL PARTY LEVELS", ""}, UIO_SelectorStackItem.StackItemType.Button);
			_options.getItemByName(partyTitle).showTextRollover = true;
			_options.getItemByName(partyTitle).showArrow = false;
			_options.getItemByName(partyTitle).changeLabelTo("");
			_options.getItemByName(partyTitle).SetRolloverDetails(DSAssets.FS_B1,DSAssets.FontLink.BlenderMedium,DSColors.UIRed,3f*(GetGridLine(5)-GetGridLine(4)),0);
		}

		_options.addPositionOffsetAnimation(new Vector3(DSAssets.DSAnimationValues.G_HorizontalOffset_B, 0, 0),
		                                    DSAssets.DSAnimationValues.G_EaseDuration_C,
		                                    0,
		                                    DSAssets.DSCurves.easeOutLong);
	}

	private void handleStory(MGUIInteraction obj)
	{
		// Same unlock test as when the list was built, checked again at the moment of selection.
		if(UserDataManager.PrimaryUser.GetInt("levelsCompleteStory", 0) >= 80 || UserDataManager.PrimaryUser.GetInt ("UnlockAllLevels", 0) != 0)
		{
			UI_MenuSystem.ButtonPrompts.HideButtonPrompts();
			UI_MenuSystem.instance.openUIScreen<UI_Screen_LevelSelect>("2pExperiments");
		}
	}
	
	private void handleParty(MGUIInteraction obj)
	{
		bool bHasController = false;
		// Counts only joysticks known to Rewired; keyboard and mouse do not count.
		if (ReInput.controllers.joystickCount > 0)
		{
			bHasController = true;
		}

		if(bHasController)
		{
			if(UserDataManager.PrimaryUser.GetInt("levelsCompleteParty", 0) >= 40 || UserDataManager.PrimaryUser.GetInt ("UnlockAllLevels", 0) != 0)
			{
				UI_MenuSystem.ButtonPrompts.HideButtonPrompts();
				UI_MenuSystem.instance.openUIScreen<UI_Screen_LevelSelect>("4pExperiments");
			}
		}else
		{
			// Without a joystick the four-player selection does not proceed, and the screen is
			// closed and opened again.
			closeScreen();
			openScreen();
		}
	}

	protected override void handleCircle()
	{
		base.handleCircle();
		UI_MenuSystem.instance.openUIScreen<UI_Screen_ModeSelect>("");
	}
	
	protected override void handleSelectButton()
	{
		// Set before opening so that Settings' circle handler returns here instead of to its
		// mode-select default.
		UI_Screen_Settings.previousScreen = this;
		UI_MenuSystem.instance.openUIScreen<UI_Screen_Settings>("");
	}

}
