/*
 * Splash screen that hides the title bar, button prompts and players and shows a logo. More than
 * five seconds after it opens, once DSAssets reports it is initialised, it opens the landing
 * screen; openedScreen makes this happen only once.
 */
using UnityEngine;

public class UI_Screen_Startup : UI_Screen_DeathSquared_Base
{
	private float timer;
	private bool openedScreen;

	public override void init(){
		base.init();
		playForwardSound = false;
	}

	protected override void createScreenArrangement(){
		base.createScreenArrangement();
		openedScreen = false;
		UI_MenuSystem.ButtonPrompts.HideButtonPrompts();
		_screenTitleBar.gameObject.SetActive(false);
		UI_MenuSystem.instance.ToggleUIPlayersVisible(false);

		MGUIObject logo = createSprite("gCALVAVEX_Logo");
	}
	public override bool handleUp(int tID, Vector3 tPosition)
	{
		base.handleUp(tID, tPosition);
		// Returns false whatever the base handler returned.
		return false;
	}

	protected override void handleX(int userId = -1)
	{
		base.handleX(-1);
	}

	public override void Update()
	{
		base.Update();

		timer+=MGTime.deltaTime;
		if(!openedScreen && timer > 5f)
		{
			if(DSAssets.isInitialised)
			{
				openedScreen = true;
				UI_MenuSystem.instance.openUIScreen<UI_Screen_Landing>("");
			}

		}
	}
}
