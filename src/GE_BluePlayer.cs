/*
 * Decides which Rewired player and which stick drive the blue character, based on game type and
 * how many controllers are active. setupController picks the player id and stick and then calls
 * SetUserId. When exactly one joystick is connected, Update checks for input from one of two
 * players on alternate frames and switches the mapping whenever that input is found. The
 * stabilization masks split the physics layers into the blue player's own layer and everything
 * else it can rest on.
 */
using UnityEngine;
using Rewired;

public class GE_BluePlayer : GE_PlayerBase 
{


	public override void init()
	{
		base.init();

    }

    public override void setupController(int numControllersActive)
    {
        // Defaults apply to any game type other than twoP and fourP: Rewired player 1 on the left
        // stick.
        int playerId = 1;
        controlStick = CONTROLSTICK.left;
		switch (GE_Engine.instance.currentGameType)
		{
			case GAMETYPE.twoP:
				// Exactly one active controller means Blue shares player 0 and takes its right
				// stick. Zero, or two or more, gives Blue player 1 on the left stick. For example,
				// setupController(1) yields player 0 and the right stick, and setupController(0)
				// yields player 1 and the left stick.
				if (numControllersActive < 2 && numControllersActive > 0)
				{
					playerId = 0;
					controlStick = CONTROLSTICK.right;
				}
				else
				{
					playerId = 1;
					controlStick = CONTROLSTICK.left;
				}
				break;
			case GAMETYPE.fourP:
				// Fewer than four joysticks and at least one active controller moves Blue onto
				// player 0's right stick. Otherwise the player 1 and left stick defaults stay.
				if (ReInput.controllers.joystickCount < 4 && numControllersActive > 0)
				{
					playerId = 0;
					controlStick = CONTROLSTICK.right;
				}
				// Set for zero or one active controller. Nothing here clears it again.
				if (numControllersActive < 2)
				{
					_blockByRightTrigger = true;
				}
				break;
		}


        // _rewiredPlayer has to be assigned before SetUserId runs, and Update reads it as well.
        _rewiredPlayer = ReInput.players.GetPlayer(playerId);

        SetUserId();
        


    }


    protected override LayerMask getStabalizationMaskInverse()
    {
        return LayerMask.GetMask(new string[]{"playerBlue"});
    }
    protected override LayerMask getStabalizationMask()
    {
        return LayerMask.GetMask(new string[] { "solid", "player", "playerRed", "playerYellow", "playerGreen", "redOnly", "greenOnly", "yellowOnly"});
    }

    public override void Update()
    {
        base.Update();

        // Runs only while a player is assigned and exactly one joystick is connected.
        if (_rewiredPlayer != null && ReInput.controllers.joystickCount == 1)
        {
            // The toggle flips every frame, so the two branches take turns. One frame looks at
            // player 1's movement and the next looks at player 0's alternate axes.
            if (!_onePlayerKeyboardToggle)
            {
                _onePlayerKeyboardToggle = true;

                // A movement axis beyond 0.5 in either direction hands Blue to player 1 on the
                // left stick.
                if (ReInput.players.GetPlayer(1) != null && (Mathf.Abs(ReInput.players.GetPlayer(1).GetAxis("Move Horizontal")) > 0.5f || Mathf.Abs(ReInput.players.GetPlayer(1).GetAxis("Move Vertical")) > 0.5f))
                {
                    

					setupController(0);
                }
            }
            else
            {
                _onePlayerKeyboardToggle = false;

                // Alternate-axis input beyond 0.5 moves Blue back onto player 0's right stick.
                if (ReInput.players.GetPlayer(1) != null && (Mathf.Abs(ReInput.players.GetPlayer(0).GetAxis("Alt Horizontal")) > 0.5f || Mathf.Abs(ReInput.players.GetPlayer(0).GetAxis("Alt Vertical")) > 0.5f))
                {
					setupController(1);
                }

            
            }
        }
      
    }

    /// <summary>
    /// Picks which of the two input checks in Update runs on the current frame.
    /// </summary>
    private bool _onePlayerKeyboardToggle = false;

}
