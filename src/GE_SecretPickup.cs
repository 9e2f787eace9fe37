/*
 * Hovering secret pickup. Update bobs and spins its hover object. OnCollection runs once: it plays
 * sounds, records the find for each playing user who had not yet found this room's secret, bumps
 * their count, unlocks count-based achievements, gives the collector a decal, shows a banner and
 * hides the pickup.
 */
using System;
using UnityEngine;
public class GE_SecretPickup : GE_BaseLevelObject
{
    private float _hoverSin;
    public MGBaseObject dispenserModel;
    public MGBaseObject hoverObj;
    private bool collected;
    public override void roomLink()
    {
        base.roomLink();
        _finalGeo = dispenserModel;
    }
    public override void Update()
    {
        base.Update();
        _hoverSin += MGTime.deltaTime;
        // Bobs between local heights 0.48 and 0.88.
        hoverObj.ly = Mathf.Sin(_hoverSin) * 0.2f + 0.68f;
        hoverObj.transform.Rotate(new Vector3(0.1f, 0.1f, 0.1f));
    }
    public void OnCollection(GE_PlayerBase player)
    {
        if (collected)
        {
            return;
        }
        Debug.Log("FOUND SECRET ITEM");
        MGSoundManager.instance.playSoundByName(UnitySheetsData.Sound.pickup, -1, 1f);
        MGSoundManager.instance.PlayVoice(UnitySheetsData.Sound.DS_find_hidden, -1);
        foreach (int userId in GE_Settings.GetPlayingUsers(GE_Engine.instance.currentGameType))
        {
            // Keyed by room name, so repeat collections in a room already recorded leave a user's
            // count unchanged.
            if (UserDataManager.GetInt(userId, "foundSecret_" + parentRoom.humanReadableRoomName, 0) == 0)
            {
                UserDataManager.SetInt(userId, "foundSecret_" + parentRoom.humanReadableRoomName, 1, ValueSetMode.Overwrite);
                int secretsFound = UserDataManager.GetInt(userId, "secretsFound", 0);
                secretsFound++;
                UserDataManager.SetInt(userId, "secretsFound", secretsFound, ValueSetMode.Overwrite);
                if (userId == player.userId)
                {
                    // The collector gets the last decal index available for their user and colour.
                    player.SetDecal(DSAssets.instance.botDecalsLink.Count(player.userId, player.interactionColor) - 1);
                }
                // Thresholds of 1, 5 and 10 are checked for each user whose count just rose.
                if (secretsFound >= 1)
                {
                    CALVAVEX_ScoresAndAchievements.UnlockAchievement(UnitySheetsData.Achievement.hiddenItem_1);
                }
                if (secretsFound >= 5)
                {
                    CALVAVEX_ScoresAndAchievements.UnlockAchievement(UnitySheetsData.Achievement.hiddenItem_5);
                }
                if (secretsFound >= 10)
                {
                    CALVAVEX_ScoresAndAchievements.UnlockAchievement(UnitySheetsData.Achievement.hiddenItem_10);
                }
            }
        }
        UIO_NotificationBanner banner = UI_MenuSystem.instance.getCurrentScreen().createObj<UIO_NotificationBanner>("Banner");
        banner.SetUp(UIO_NotificationBanner.NotificationBannerType.SECRET, string.Empty);
        collected = true;
        hoverObj.gameObject.SetActive(false);
    }
}
