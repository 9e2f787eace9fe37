/*
 * Red player that binds to Rewired player 0; its stabalization mask covers solid, player and the
 * other colors' layers, with its own red layer as the inverse.
 */
using UnityEngine;

public class GE_RedPlayer : GE_PlayerBase
{
	public override void init ()
	{
		base.init ();
	}

	public override void setupController (int numControllersActive)
	{	
		base.setupController (numControllersActive);

		_rewiredPlayer = Rewired.ReInput.players.GetPlayer(0);
		SetUserId();
		// Only four-player games with fewer than two controllers set _blockByLeftTrigger.
		if (GE_Engine.instance.currentGameType == GAMETYPE.fourP && numControllersActive < 2) {
			_blockByLeftTrigger = true;
		}
	}
	
	protected override LayerMask getStabalizationMaskInverse ()
	{
		return LayerMask.GetMask(new string[]{ "playerRed" });
	}
	
	protected override LayerMask getStabalizationMask ()
	{
		return LayerMask.GetMask (new string[]{
			"solid",
			"player",
			"playerGreen",
			"playerYellow",
			"playerBlue",
			"greenOnly",
			"blueOnly",
			"yellowOnly"
		});
	}
	
	public override void Update ()
	{
		base.Update ();
	}
}
