/*
 * Shows a white backdrop for two seconds, then opens the main menu.
 */
using Rewired;
using UnityEngine;

public class UI_Screen_Loading : UI_Screen_DeathSquared_Base
{
	public override void init()
	{
		screenName = "LOADING...";

		base.init();
	}

	protected override void createScreenArrangement()
	{
		base.createScreenArrangement();

		MGUIObject bkg = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
		bkg.s = 10000;
		bkg.z = 100;
		bkg.setColor(Color.white);
	}
		
	private MGBaseObject _calvavexLogo;

	public override void Update()
	{
		base.Update();

		// The countdown runs once; clamping it to zero stops the check, so the main menu is opened
		// only once.
		if(timeToExit > 0)
		{
			timeToExit -= MGTime.deltaTime;

			if(timeToExit <= 0)
			{
				timeToExit = 0;
				UI_MenuSystem.instance.openUIScreen<UI_Screen_MainMenu>();
			}
		}
	}

	private float timeToExit = 2;
}
