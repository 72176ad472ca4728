/*
 * Builds the gauntlet tier pages in a scroll list and remembers the last viewed page in a static
 * index that outlives this object. Awake may move that index one tier forward and stretch the
 * scroll tween when the first pending gauntlet unlock is a virus return. Start then creates one
 * page per tier, sets up only the current page (and the page just left, when auto-scrolling), and
 * snaps to the current page. The tween callbacks hide the other pages while the tween runs, then
 * re-enable and set them up, and put back the tween time that Awake changed.
 */
using UnityEngine;
using System.Collections.Generic;

public class GauntletSelectScript : MonoBehaviour 
{
    /// <summary>
    /// Static, so the page survives this object being destroyed and is where the next instance
    /// opens; SetCurrentPage writes it and Awake may advance it.
    /// </summary>
    private static int lastPageViewed = 0;

    public BriteviaScrollList scrollList;
	public GameObject mapPrefab;
    /// <summary>
    /// Set only by Awake; it makes Start also set up the page just left, and makes OnTweenerDone
    /// restore the tween time.
    /// </summary>
    private bool autoScrollToNextMap = false;
    private float previousTweenerTime = 0.0f;

    public List<GameObject> pageIndicators = new List<GameObject>();
    private bool closeLoadingScreenOnCacheFinish = true;
    private int numTiers = 4;

    void Awake()
    {
        if (this.scrollList == null || this.mapPrefab == null)
            return;

        if (PlayerStats.instance.GauntletUnlocks.Count > 0)
        {
            GauntletUnlockEffect unlockEffect = PlayerStats.instance.GauntletUnlocks[0];
            // Advances only when the current tier is not the last (index below 3 with four tiers)
            // and its PlaythroughNum entry is exactly 1; the bound keeps lastPageViewed a valid
            // page index after the increment.
            if (unlockEffect != null
                && unlockEffect.Effect == GauntletUnlockEffect.EEffectType.VirusReturn
                && lastPageViewed < numTiers - 1
                && (PlayerStats.instance.PlaythroughNum[lastPageViewed] == 1))
            {
                this.autoScrollToNextMap = true;
                lastPageViewed++;

                BriteviaTweener scrollListTweener = this.gameObject.GetComponent<BriteviaTweener>();
                if (scrollListTweener != null)
                {
                    this.previousTweenerTime = scrollListTweener.time;
                    // Multiplying the tween time by 5 makes the scroll take five times as long;
                    // the old value is kept so OnTweenerDone can put it back.
                    scrollListTweener.time = scrollListTweener.time * 5.0f;
                }
            }
        }
    }

    void Start()
    {
        if (this.scrollList == null || this.mapPrefab == null)
            return;

        for (int mapIndex = 0; mapIndex < numTiers; mapIndex++)
        {
            GameObject mapItem = Instantiate(this.mapPrefab) as GameObject;
            
            GauntletSelectTierScript tierScript = mapItem.GetComponent<GauntletSelectTierScript>();
            if (tierScript)
            {
                // Example: lastPageViewed advanced from 1 to 2 with auto-scroll on sets up tiers 1
                // and 2 and deactivates tiers 0 and 3; those get SetupMap later in OnTweenerDone.
                if (lastPageViewed == mapIndex || (this.autoScrollToNextMap && mapIndex == lastPageViewed - 1))
                    tierScript.SetupMap(mapIndex);
                else
                    mapItem.SetActiveRecursively(false);
            }

            scrollList.AddObject(mapItem);
		}
		
		scrollList.Reframe();
		
        // Snapping is skipped for page 0; any other page is centred instantly.
        if (this.scrollList != null && lastPageViewed != 0)
        {
            if (this.autoScrollToNextMap)
                this.scrollList.SnapTo(lastPageViewed, BriteviaScrollList.SelectionSnap.Instant_Center);
            else
                this.scrollList.SnapTo(lastPageViewed, BriteviaScrollList.SelectionSnap.Instant_Center);
        }
    }

    public void SetCurrentPage(int index)
    {
        lastPageViewed = index;

        // Highlight the correct indicator.
        for (int i = 0; i < this.pageIndicators.Count; i++)
        {
            GameObject indicator = this.pageIndicators[i];
            if (indicator == null)
                continue;

            bool isactive = index == i;
            Transform fullIndicator = indicator.transform.FindChild("SPRITE_dot_full");
            if (fullIndicator != null)
                fullIndicator.gameObject.SetActiveRecursively(isactive);
        }
    }

	void Update () {
        // closeLoadingScreenOnCacheFinish makes the loading screen close once, on the first frame
        // the enemy class cache reports done.
        if (EnemyDatabase.instance.doneCachingClasses && closeLoadingScreenOnCacheFinish)
        {
            closeLoadingScreenOnCacheFinish = false;
            LoadingScreen.instance.Close();
        }

        if (ConsumableSelectMenuScript.sConsumabelMenuOpen)
            return;

        if (LoadingScreen.instance.IsOpen())
            return;
	}

    public void OnTweenerStart()
    {
        // Deactivates every page except the current one, so only the current page is visible while
        // the tween runs.
        for (int i = 0; i < this.scrollList.ItemCount; ++i)
        {
            if (lastPageViewed != i)
                this.scrollList.Items[i].gameObject.SetActiveRecursively(false);
        }
    }

    public void OnTweenerDone()
    {
        GauntletCard.loadingGauntletSelectMenu = false;

        for (int i = 0; i < this.scrollList.ItemCount; ++i)
        {
            // Pages left inactive in Start are re-enabled and set up here, after the tween, while
            // the current page is told its slide-in has finished.
            if (lastPageViewed != i)
            {
                this.scrollList.Items[i].gameObject.SetActiveRecursively(true);

                GauntletSelectTierScript tierScript = this.scrollList.Items[i].gameObject.GetComponentInChildren<GauntletSelectTierScript>();
                if (tierScript != null)
                    tierScript.SetupMap(i);
            }
            else
            {
                GauntletSelectTierScript tierScript = this.scrollList.Items[i].gameObject.GetComponentInChildren<GauntletSelectTierScript>();
                if (tierScript != null)
                    tierScript.OnMapSlideInFinished();
            }
        }

        // Restores only when Awake stretched the time; otherwise previousTweenerTime still holds
        // 0.
        BriteviaTweener scrollListTweener = this.gameObject.GetComponent<BriteviaTweener>();
        if (scrollListTweener != null && this.autoScrollToNextMap)
            scrollListTweener.time = this.previousTweenerTime;
    }
}
