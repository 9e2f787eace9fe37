/*
 * Draws one roster slot: a player label with an underline, a 2x2 grid of colour blocks, a join
 * prompt made of a controller button and the text JOIN, and a crown icon for the primary user.
 * SetState chooses which of these are shown for the connection state, then SetupPlayerColours
 * colours the blocks from the game mode, the number of active users and this slot's index. SetUser
 * only stores the id; it has to be set before SetState(Joined), because the joined branch reads
 * the display name and the crown check from userId.
 */
using UnityEngine;
public class UIO_PlayerRosterItem : MGObjectContainer
{
    public RosterItemState state;
    public int index;
    /// <summary>
    /// Never assigned in this file, so bgSprite gets the default Color of all zero components.
    /// </summary>
    Color color;
    public int userId;

    public MGUIObject bgSprite;
    public MGUIObject[] colourSprites;
    MGUIObject underlineSprite;
    MGTextField playerLabel;
    MGTextField joinLabel;
    MGBaseObject joinButton;
    MGTextField nameTitleText;
    MGBaseObject leaderSprite;

    /// <summary>
    /// Builds all children once; the background is hidden at the end and only SetState and
    /// SetupPlayerColours toggle the rest.
    /// </summary>
    public void Initialise(int _index)
    {
        index = _index;

        bgSprite = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare, new Vector3());
        bgSprite.setColor(color);
        bgSprite.transform.SetParent(transform);
        bgSprite.sx = 500;
        bgSprite.sy = 75;

        playerLabel = createText("PLAYER " + index, DSAssets.FS_H6, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIDarkerGrey, DSAssets.FontLink.BlenderMedium);
        playerLabel.transform.SetParent(transform);
        playerLabel.LPZ();
        playerLabel.lx = -bgSprite.w2 + 25;
        playerLabel.ly = 10;

        underlineSprite = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare, new Vector3());
        underlineSprite.name = "underline";
        underlineSprite.setColor(DSColors.UILightGrey);
        underlineSprite.transform.SetParent(transform);
        underlineSprite.LPZ();
        underlineSprite.lx = -200;
        underlineSprite.ly = -15;
        underlineSprite.lz = -1;
        underlineSprite.sy = 7.5f;
        underlineSprite.sx = 50;

        // The four blocks form a 2x2 grid left of the label, offset by one or two times w across
        // and sy/2 up or down: red top-left, blue top-right, yellow bottom-right, green
        // bottom-left. The colour layouts below rely on this, since indices 0 and 1 are the top
        // row and 2 and 3 the bottom.
        colourSprites = new MGUIObject[4];
        for (int i = 0; i < 4; i++)
        {
            colourSprites[i] = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare, new Vector3());
            colourSprites[i].name = "colour block " + i;
            colourSprites[i].transform.SetParent(transform);
            colourSprites[i].s = 20;

            switch (i)
            {
                case 0:
                    colourSprites[i].setColor(DSColors.Red);
                    colourSprites[i].lx = playerLabel.lx - colourSprites[i].w * 2;
                    colourSprites[i].ly = colourSprites[i].sy / 2;
                    break;
                case 1:
                    colourSprites[i].setColor(DSColors.Blue);
                    colourSprites[i].lx = playerLabel.lx - colourSprites[i].w;
                    colourSprites[i].ly = colourSprites[i].sy / 2;
                    break;
                case 2:
                    colourSprites[i].setColor(DSColors.Yellow);
                    colourSprites[i].lx = playerLabel.lx - colourSprites[i].w;
                    colourSprites[i].ly = -colourSprites[i].sy / 2;
                    break;
                case 3:
                    colourSprites[i].setColor(DSColors.Green);
                    colourSprites[i].lx = playerLabel.lx - colourSprites[i].w * 2;
                    colourSprites[i].ly = -colourSprites[i].sy / 2;
                    break;
            }
        }

        string joinButtonKey = "gControllerButtonXboxA";
        joinButton = createSprite(joinButtonKey);
        joinButton.transform.SetParent(transform);
        joinButton.s = 0.5f;
        joinButton.LPZ();
        // The join button sits left of the label, in the same area as the colour grid. The two are
        // never shown together, because non-joined states hide the blocks.
        joinButton.lx = playerLabel.lx - joinButton.w;

        joinLabel = createText("JOIN", DSAssets.FS_H6, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIDarkerGrey, DSAssets.FontLink.BlenderMedium);
        joinLabel.transform.SetParent(transform);
        joinLabel.LPZ();
        // Same position as playerLabel; SetState shows only one of the two at a time.
        joinLabel.lx = -bgSprite.w2 + 25;
        joinLabel.ly = 10;

        leaderSprite = createSprite("gCrownIcon");
        leaderSprite.transform.SetParent(transform);
        leaderSprite.s = 0.68f;
        leaderSprite.LPZ();
        // The crown goes just left of the red block.
        leaderSprite.lx = colourSprites[0].lx - colourSprites[0].w2 - leaderSprite.w2;

        bgSprite.gameObject.SetActive(false);
    }

    public void SetState(RosterItemState _state, int gameMode = 0)
    {
        state = _state;
        switch (state)
        {
            case RosterItemState.Disconnected:
                underlineSprite.gameObject.SetActive(false);
                playerLabel.gameObject.SetActive(false);
                joinButton.gameObject.SetActive(false);
                joinLabel.gameObject.SetActive(false);
                leaderSprite.gameObject.SetActive(false);
                break;
            // Connected and SignedIn look the same: underline, button and JOIN prompt, with no
            // name or crown.
            case RosterItemState.Connected:
            case RosterItemState.SignedIn:
                underlineSprite.gameObject.SetActive(true);
                playerLabel.gameObject.SetActive(false);
                joinLabel.gameObject.SetActive(true);
                leaderSprite.gameObject.SetActive(false);
                joinButton.gameObject.SetActive(true);
                joinLabel.setString("JOIN");
                break;
            case RosterItemState.Joined:

                string playerName = UserDataManager.GetUserDisplayName(userId);
                // An empty display name is shown as DISCONNECTED, although the slot stays in the
                // Joined state.
                if (playerName == string.Empty)
                {
                    playerName = "DISCONNECTED";
                }

                underlineSprite.gameObject.SetActive(true);
                playerLabel.gameObject.SetActive(true);
                joinButton.gameObject.SetActive(false);
                joinLabel.gameObject.SetActive(false);
                playerLabel.setString(playerName);
                // Only the slot whose userId equals the primary user id shows the crown.
                leaderSprite.gameObject.SetActive(userId == UserDataManager.primaryUserId);


                break;
        }

        SetupPlayerColours(gameMode);
    }

    /// <summary>
    /// Call after state is set; it reads state to decide whether blocks appear at all.
    /// </summary>
    public void SetupPlayerColours(int gameMode = 0)
    {
        // None, Disconnected, Connected and SignedIn all hide the blocks and stop here, so among
        // these only Joined reaches the layouts below.
        if (state == RosterItemState.None || state == RosterItemState.Disconnected || state == RosterItemState.Connected || state == RosterItemState.SignedIn)
        {
            foreach (MGUIObject sprite in colourSprites)
            {
                sprite.gameObject.SetActive(false);
            }
            return;
        }

        // Counts active users, not controllers; this count picks the colour split below.
        int joystickCount = UserDataManager.GetActiveUserIds().Count;        
        switch (gameMode)
        {
            // Mode 1: one user gets red on the top row and blue on the bottom. Two users get solid
            // red and solid blue. With three or more, slots 0 and 1 are red and blue and the rest
            // dark grey. A slot whose index matches no branch is shown with the colours it already
            // had.
            case 1: // 2P VS
                bgSprite.gameObject.SetActive(false);
                foreach (MGUIObject sprite in colourSprites)
                {
                    sprite.gameObject.SetActive(true);
                }

                if (joystickCount == 1)
                {
                    if (index == 0)
                    {
                        colourSprites[0].setColor(DSColors.Red);
                        colourSprites[1].setColor(DSColors.Red);
                        colourSprites[2].setColor(DSColors.Blue);
                        colourSprites[3].setColor(DSColors.Blue);
                    }
                }
                else if (joystickCount == 2)
                {
                    if (index == 0)
                    {
                        foreach (MGUIObject sprite in colourSprites)
                        {
                            sprite.setColor(DSColors.Red);
                        }
                    }
                    else if (index == 1)
                    {
                        foreach (MGUIObject sprite in colourSprites)
                        {
                            sprite.setColor(DSColors.Blue);
                        }
                    }
                }
                else
                {
                    if (index == 0)
                    {
                        foreach (MGUIObject sprite in colourSprites)
                        {
                            sprite.setColor(DSColors.Red);
                        }
                    }
                    else if (index == 1)
                    {
                        foreach (MGUIObject sprite in colourSprites)
                        {
                            sprite.setColor(DSColors.Blue);
                        }
                    }
                    else
                    {
                        foreach (MGUIObject sprite in colourSprites)
                        {
                            sprite.setColor(DSColors.UIDarkGrey);
                        }
                    }
                }
                break;
            // Mode 2 spreads the four colours over the users. One user owns all four. Two users
            // split red/blue and yellow/green by rows. Three give slot 0 red over blue, slot 1
            // green and slot 2 yellow. Four give one solid colour each.
            case 2: // multiplayer
                bgSprite.gameObject.SetActive(false);
                foreach (MGUIObject sprite in colourSprites)
                {
                    sprite.gameObject.SetActive(true);
                }

                if (joystickCount == 1)
                {
                    if (index == 0)
                    {
                        colourSprites[0].setColor(DSColors.Red);
                        colourSprites[1].setColor(DSColors.Blue);
                        colourSprites[2].setColor(DSColors.Yellow);
                        colourSprites[3].setColor(DSColors.Green);
                    }
                }
                else if (joystickCount == 2)
                {
                    if (index == 0)
                    {
                        colourSprites[0].setColor(DSColors.Red);
                        colourSprites[1].setColor(DSColors.Red);
                        colourSprites[2].setColor(DSColors.Blue);
                        colourSprites[3].setColor(DSColors.Blue);
                    }
                    else if (index == 1)
                    {
                        colourSprites[0].setColor(DSColors.Yellow);
                        colourSprites[1].setColor(DSColors.Yellow);
                        colourSprites[2].setColor(DSColors.Green);
                        colourSprites[3].setColor(DSColors.Green);
                    }
                }
                else if(joystickCount > 2) // 3, 4 players
                {
                    if (index == 0)
                    {
                        colourSprites[0].setColor(DSColors.Red);
                        colourSprites[1].setColor(DSColors.Red);
                        // With four users, slot 0 keeps only red, because blue goes to slot 1.
                        if (joystickCount == 3)
                        {
                            colourSprites[2].setColor(DSColors.Blue);
                            colourSprites[3].setColor(DSColors.Blue);
                        }
                        else
                        {
                            colourSprites[2].setColor(DSColors.Red);
                            colourSprites[3].setColor(DSColors.Red);
                        }

                    }
                    else if (index == 1)
                    {
                        // With three users, slot 1 takes green, since blue is already on slot 0's
                        // bottom row.
                        if (joystickCount == 3)
                        {
                            colourSprites[0].setColor(DSColors.Green);
                            colourSprites[1].setColor(DSColors.Green);
                            colourSprites[2].setColor(DSColors.Green);
                            colourSprites[3].setColor(DSColors.Green);
                        }
                        else
                        {
                            colourSprites[0].setColor(DSColors.Blue);
                            colourSprites[1].setColor(DSColors.Blue);
                            colourSprites[2].setColor(DSColors.Blue);
                            colourSprites[3].setColor(DSColors.Blue);
                        }
                    }
                    else if (index == 2)
                    {
                        colourSprites[0].setColor(DSColors.Yellow);
                        colourSprites[1].setColor(DSColors.Yellow);
                        colourSprites[2].setColor(DSColors.Yellow);
                        colourSprites[3].setColor(DSColors.Yellow);
                    }
                    else if (index == 3)
                    {
                        colourSprites[0].setColor(DSColors.Green);
                        colourSprites[1].setColor(DSColors.Green);
                        colourSprites[2].setColor(DSColors.Green);
                        colourSprites[3].setColor(DSColors.Green);
                    }
                }
                break;
            // Any other mode, including 0, shows all four blocks in light grey.
            default:
                for (int i = 0; i < colourSprites.Length; i++)
                {
                    colourSprites[i].gameObject.SetActive(true);
                    colourSprites[i].setColor(DSColors.UILightGrey);
                }
                break;
        }
    }

    /// <summary>
    /// Only stores the id; nothing updates on screen until SetState(Joined) runs again.
    /// </summary>
    public void SetUser(int _userId)
    {
        userId = _userId;
    }

}
