/*
 * Keeps a singleton roster of four player slots anchored at the top-right of the screen. Each
 * refresh marks slots for active users as Joined and the rest as Disconnected, then lines the
 * joined slots up leftward from a fixed x.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIO_PlayerRoster : MGObjectContainer {

    private static UIO_PlayerRoster instance = null;
    public static UIO_PlayerRoster Instance { get { return instance; } }

    public List<UIO_PlayerRosterItem> items;
    private MGBaseObject container;

    private int currentGameMode;
    void Awake()
    {
        instance = this;
        Initialise();
    }

    public void Initialise()
    {
        items = new List<UIO_PlayerRosterItem>();

        container = UI_MenuSystem.instance.createObj<MGBaseObject>("Items");
        container.transform.SetParent(transform);

        // start is never changed, so all four items begin at the same local height and only their
        // x differs.
        float start = 0;

        for (int rosterIndex = 0; rosterIndex < 4; rosterIndex++)
        {
            UIO_PlayerRosterItem item = UI_MenuSystem.instance.createObj<UIO_PlayerRosterItem>("Roster Item " + rosterIndex);
            item.Initialise(rosterIndex);
            item.transform.SetParent(container.transform);
            item.LPZ();
            item.ly = start;
            items.Add(item);
        }

        container.lx = MGUIScreenBase.rightBorder;
        container.ly = MGUIScreenBase.topBorder - 100;
        container.lz = -500;

        // -1 keeps the stored mode, which is still 0 at this point.
        RefreshRoster(-1);
    }

    public void RefreshRoster(int gameMode = -1)
    {
        List<int> userIds = UserDataManager.GetActiveUserIds();

        // Passing -1 reuses the last mode, so callers can refresh the user list without knowing
        // the mode.
        if (gameMode != -1)
        {
            currentGameMode = gameMode;
        }

        int itemCount = 0;
		for (int i=0; i < items.Count; i++)
        {
            if (i < userIds.Count)
            {
                items[i].SetUser(userIds[i]);
                items[i].SetState(RosterItemState.Joined, currentGameMode);
                itemCount++;
            }
            else
            {
                items[i].SetState(RosterItemState.Disconnected, currentGameMode);
            }
        }

        // set roster positions.
        float xPos = 1400;
        // Places itemCount + 1 slots from right to left, 400 apart, capped at four. With two
        // users: items[2] at 1400, items[1] at 1000 and items[0] at 600, each minus half its
        // background's w2.
        itemCount = Mathf.Min(itemCount, 3);
        for (int i = itemCount; i >= 0; i--)
        {
            items[i].x = xPos - items[i].bgSprite.w2;
            xPos -= 400;
        }
    }

    /// <summary>
    /// SetState is called without a mode here, so colour blocks fall back to the default grey
    /// layout for a joined slot.
    /// </summary>
    public void SetItemState(int index, RosterItemState state)
    {
        items[index].SetState(state);
    }

    public void SetItemUserId(int index, int userId)
    {
        items[index].SetUser(userId);
    }

    /// <summary>
    /// The default gameMode is 0, not -1, so showing the roster without a mode replaces the stored
    /// mode with 0.
    /// </summary>
    public void ToggleRosterVisible(bool visible, int gameMode = 0)
    {
        container.gameObject.SetActive(visible);
        if (visible)
        {
            RefreshRoster(gameMode);
        }
    }

    public override void destruct()
    {
        Debug.Log("ROSTER DESTRUCT");
        base.destruct();
    }
}
