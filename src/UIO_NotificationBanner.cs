/*
 * Shows a dark banner with hazard strips at both ends, slides it down from above the top border to
 * y = 600, then back up before destroying itself. SetUp builds it for one of two types: SECRET
 * shows an alert line, a headline and the player's secret count, while STORYEVENT shows only the
 * uppercased event name. A SECRET banner returns by itself after holding still for three seconds.
 * A STORYEVENT banner stays until SetReturning is called. The static Instance points at the most
 * recently set-up banner and is cleared when a banner finishes leaving.
 */
using UnityEngine;

public class UIO_NotificationBanner : MGUIObject
{
    public enum NotificationBannerType
    {
        STORYEVENT,
        SECRET
    };

    /// <summary>
    /// Assigned in SetUp, not on creation, and set back to null only when a banner finishes its
    /// exit.
    /// </summary>
    static UIO_NotificationBanner instance = null;
    public static UIO_NotificationBanner Instance { get { return instance; } }

    private NotificationBannerType bannerType;

    private MGUIObject bannerBG;

    private bool returning = false;

    /// <summary>
    /// Seconds spent resting at the target height, counted only for SECRET banners.
    /// </summary>
    private float stillTime = 0;

    /// <summary>
    /// Update reads bannerBG, so SetUp has to run before the first Update.
    /// </summary>
    public void SetUp (NotificationBannerType bannerType, string eventName = "")
    {
        instance = this;

        this.bannerType = bannerType;

        // BG box
        bannerBG = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare, new Vector3());
        bannerBG.setColor(new Color(0,0,0,0.8f));
        bannerBG.sx = 1500;
        bannerBG.sy = 100;
        bannerBG.lz = -100;
        bannerBG.lx = 0;
        
        MGUIObject leftStrip = createSprite<MGUIObject>("gDangerStrip");
        leftStrip.transform.SetParent(bannerBG.transform);
        leftStrip.sy = 0.0145f;
        leftStrip.sx = 0.001f;
        leftStrip.y = bannerBG.y;
        leftStrip.x = bannerBG.x - bannerBG.w2 - MGUIScreenBase.GetScaled(65f);
        MGUIObject rightStrip = createSprite<MGUIObject>("gDangerStrip");
        rightStrip.transform.SetParent(bannerBG.transform);
        rightStrip.sy = 0.0145f;
        rightStrip.sx = 0.001f;
        rightStrip.y = bannerBG.y;
        rightStrip.x = bannerBG.x + bannerBG.w2 + MGUIScreenBase.GetScaled(65f);

        if (bannerType == NotificationBannerType.SECRET)
        {
            // TITLE
            MGTextField titleText = createText("// SYSTEM ALERT", DSAssets.FS_H5, MGTextField.hAlign.right, MGTextField.vAlign.center, DSColors.UIMediumDarkGrey, DSAssets.FontLink.BlenderMedium);
            titleText.transform.SetParent(bannerBG.transform);
            titleText.LPZ();
            titleText.x = bannerBG.x + bannerBG.w2 - 20;
            titleText.y = bannerBG.y;
            titleText.lz = 0;

            // TITLE
            MGTextField secretText = createText("SECRET FOUND", DSAssets.FS_H3, MGTextField.hAlign.left, MGTextField.vAlign.center, Color.white, DSAssets.FontLink.BlenderHeavy);
            secretText.transform.SetParent(bannerBG.transform);
            secretText.LPZ();
            secretText.x = bannerBG.x - bannerBG.w2 + 20;

            // TITLE
            int secretsFound = 0;
            if (UserDataManager.PrimaryUser != null)
            {
                // Falls back to 0 when there is no primary user; the total in the text is the
                // fixed string "10".
                secretsFound = UserDataManager.PrimaryUser.GetInt("secretsFound", 0);      
            }
            MGTextField secretText2 = createText(string.Format("{0} OF {1} DISCOVERED", secretsFound, "10"), DSAssets.FS_H6, MGTextField.hAlign.left, MGTextField.vAlign.top, Color.white, DSAssets.FontLink.BlenderMedium);
            secretText2.LPZ();
            secretText2.transform.SetParent(bannerBG.transform);
            // Places the count just right of the headline and shifts it vertically so it lines up
            // against the bottom of the headline.
            secretText2.x = secretText.x + secretText.rendererWidth * 2 + MGUIScreenBase.GetScaled(0.005f);
            secretText2.ly = secretText.ly - secretText.h2 + secretText2.h2 / 2;
            secretText2.lz = 0;
        }
        else
        {
            // TITLE
            MGTextField nameText = createText(eventName.ToUpper(), DSAssets.FS_H3, MGTextField.hAlign.left, MGTextField.vAlign.center, Color.white, DSAssets.FontLink.BlenderHeavy);
            nameText.transform.SetParent(bannerBG.transform);
            nameText.LPZ();
            nameText.x = bannerBG.x - bannerBG.w2 + 20;
        }

        // start off screen
        bannerBG.y = MGUIScreenBase.topBorder + bannerBG.h2;
    }

    public override void Update()
    {
        base.Update();

        if(!returning)
        {
		    // Moves at most 300 * deltaTime per frame, e.g. 5 units at 60 frames a second.
		    bannerBG.y = Mathf.MoveTowards(bannerBG.y, 600f, MGTime.deltaTime * 300f);

            if (bannerType == NotificationBannerType.SECRET)
            {                
                // The 0.1 tolerance counts the banner as arrived; the hold timer only advances
                // there.
                if (Mathf.Abs(bannerBG.y - 600f) < 0.1f)
                {
                    stillTime += MGTime.deltaTime;
                    if (stillTime > 3)
                    {
                        returning = true;
                    }
                }
            }     
        }

        if (returning)
        {
            // Returning overrides the descent, so SetReturning can pull the banner back even
            // mid-slide.
            float yDest = MGUIScreenBase.topBorder + bannerBG.h2;
            bannerBG.y = Mathf.MoveTowards(bannerBG.y, yDest, MGTime.deltaTime * 300f);

            if (Mathf.Abs(bannerBG.y - yDest) < 0.1f)
            {
                // Clears the static reference before destroying, so Instance never points at a
                // destroyed banner.
                instance = null;
                destruct();
            }
        }
    }

    public void SetReturning()
    {
        returning = true;
    }
}
