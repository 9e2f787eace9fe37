/*
 * Green variant of the base player that chooses which Rewired player and stick drive it, then
 * supplies its own layer masks for stabilization.
 */
using UnityEngine.EventSystems;

public class GE_GreenPlayer : GE_PlayerBase
{
    private bool _onePlayerKeyboardToggle;

    public GE_GreenPlayer() : base()
    {
    }

    public override void init()
    {
        base.init();
    }

    public override void setupController(int numControllersActive)
    {
        // Player 3 on the left stick is the default, changed only in four-player games.
        int playerId = 3;
        controlStick = CONTROLSTICK.left;
        switch (GE_Engine.instance.currentGameType)
        {
            case GAMETYPE.fourP:
                if (Rewired.ReInput.controllers.joystickCount == 3)
                {
                    playerId = 1;
                    controlStick = CONTROLSTICK.left;
                }
                if (Rewired.ReInput.controllers.joystickCount == 2)
                {
                    playerId = 1;
                    controlStick = CONTROLSTICK.right;
                    _requireRightTrigger = false;
                }
                // The checks run in order, so a later match overrides an earlier one. With one
                // active controller or fewer, player 0 on the right stick with the trigger
                // required always wins. Two joysticks otherwise give player 1 on the right stick.
                if (numControllersActive <= 1)
                {
                    playerId = 0;
                    _requireRightTrigger = true;
                    controlStick = CONTROLSTICK.right;
                }
                break;
        }
        _rewiredPlayer = Rewired.ReInput.players.GetPlayer(playerId);
        SetUserId();
    }

    protected override UnityEngine.LayerMask getStabalizationMaskInverse()
    {
        return UnityEngine.LayerMask.GetMask(new string[] { "playerGreen" });
    }

    protected override UnityEngine.LayerMask getStabalizationMask()
    {
        // This lists every other colour's layers and excludes green's own.
        return UnityEngine.LayerMask.GetMask(new string[] { "solid", "player", "playerRed", "playerYellow", "playerBlue","redOnly","blueOnly","yellowOnly"});
    }
}
