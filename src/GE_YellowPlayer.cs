/*
 * Yellow player whose Rewired player index depends on game type and controller count; its masks
 * are built from its own yellow layer and the other colors' layers.
 */
using UnityEngine;

public class GE_YellowPlayer : GE_PlayerBase
{
	public override void init ()
	{
		base.init ();
	}

	public override void setupController (int numControllersActive)
	{
		// Defaults to 2, and only four-player games change it. Exactly two controllers give 1
		// without the left trigger, and one or none give 0 with it required.
		int controllerId = 2;
		switch(GE_Engine.instance.currentGameType)
		{
		case GAMETYPE.fourP:
			if(numControllersActive == 2)
			{
				_requireLeftTrigger = false;
				controllerId = 1;
			}
			if(numControllersActive <= 1)
			{
				_requireLeftTrigger = true;
				controllerId = 0;
			}
			break;
		}
		_rewiredPlayer = Rewired.ReInput.players.GetPlayer(controllerId);
		SetUserId();
	}

	protected override LayerMask getStabalizationMaskInverse ()
	{
		return LayerMask.GetMask(new string[]{ "playerYellow" });
	}

	protected override LayerMask getStabalizationMask ()
	{
		return LayerMask.GetMask (new string[]{
			"solid",
			"player",
			"playerRed",
			"playerGreen",
			"playerBlue",
			"redOnly",
			"blueOnly",
			"greenOnly"
		});
	}
}
