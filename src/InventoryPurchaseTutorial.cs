/*
 * Walks the player through buying a weapon, then a shield, then pressing play, as a state machine
 * driven by callbacks from the menus. The public On* hooks check mCurrentState and route to the
 * handler for the active step. Each step draws highlight "bumps" that are tracked in
 * mCurrentBumpObjects and cleared before the next step begins. InputBlocker is switched on while a
 * menu is still moving in and off once it settles, and the equipment scroll list is frozen during
 * each purchase. Finishing saves a completion flag and destroys the tutorial.
 */
using UnityEngine;
using System.Collections.Generic;

public class InventoryPurchaseTutorial : MonoBehaviour
{
    [System.Serializable]
    public class BumpLayout
    {
        [System.Serializable]
        public class BackdropInfo
        {
            public Vector3 Position = Vector3.zero;
            public Vector2 Dimensions = Vector3.zero;
        }
        public List<BackdropInfo> Backdrops = new List<BackdropInfo>();
        public BriteviaWidget.AnchorType anchorType;
        public GameObject bumpPrefab;
    }

    public BumpLayout ForceIntoWeaponMenuBump = new BumpLayout();
    public BumpLayout WeaponSelectOutline = new BumpLayout();
     public BumpLayout BackToInventoryOutline = new BumpLayout();
    public BumpLayout ForceIntoShieldsMenuBump = new BumpLayout();
    public BumpLayout ShieldSelectOutline = new BumpLayout();
    public BumpLayout GoToPlayBump = new BumpLayout();
    public Color BackdropColor = default(Color);

    public GameObject InputBlocker;

    private enum TutorialState
    {
        ForceIntoWeaponMenu,
        HighlightWeaponToBuy,
        ForceBackToInventoryFromWeapon,

        ForceIntoShieldMenu,
        HighlightShieldToBuy,
        ForceBackToInventoryFromShield,

        HighlightGoToPlay,
        TUTORIAL_STATE_COUNT,
    }

    /// <summary>
    /// Starts at the count value so no step is active until Start picks one.
    /// </summary>
    TutorialState mCurrentState = TutorialState.TUTORIAL_STATE_COUNT;

    // singleton accessor
    private static InventoryPurchaseTutorial mInstance = null;
    public static InventoryPurchaseTutorial Get()
    {
        return mInstance;
    }

    void OnDestroy()
    {
        if (mInstance == this)
        {
            mInstance = null;
        }
    }

    public static bool Exists()
    {
        return mInstance != null;
    }

    /// <summary>
    /// Keeps the first instance as the singleton and destroys any later duplicate. Deactivating the
    /// whole hierarchy and then reactivating only the root leaves every child object hidden while
    /// this script keeps running.
    /// </summary>
    void Awake()
    {
        if (mInstance != this)
        {
            if (mInstance != null)
            {
                GameObject.Destroy(this.gameObject);
            }
            else
            {
                mInstance = this;
            }
        }

        this.gameObject.SetActiveRecursively(false);
        this.gameObject.active = true;
    }

    // Use this for initialization
    void Start()
    {
        Analytics.instance.LogCustomEvent("Dashboard_InventoryTutorialStepCompleted", "InventoryTutorialStarted", 0, 0);
        // A player still on the default weapon starts directly at the weapon highlight, skipping
        // the forced-menu bump; a player with extra weapons but only the default shield starts at
        // the shield menu; with neither, the state stays at the count value and no step runs.
        if (IsCurrentWeaponDefault())
        {
            BeginHighlightWeaponToBuy();
        }
        else if (IsCurrentShieldDefault())
        {
            BeginForceIntoShieldsMenu();
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    void BeginForceIntoWeaponMenu()
    {
        CreateBumpFromInfo(ForceIntoWeaponMenuBump);
        mCurrentState = TutorialState.ForceIntoWeaponMenu;
    }

    void EndForIntoWeaponMenu()
    {
        ClearCurrentBump();
        BeginHighlightWeaponToBuy();
    }

    /// <summary>
    /// Input stays blocked until the equipment menu reports that it has been built.
    /// </summary>
    void BeginHighlightWeaponToBuy()
    {
        mCurrentState = TutorialState.HighlightWeaponToBuy;
        InputBlocker.active = true;
    }

    /// <summary>
    /// The list frozen during a purchase, kept so the purchase handler can unfreeze it.
    /// </summary>
    BriteviaScrollList scrollListToClamp;
    void OnWeaponMenuCreated(EquipmentSelectMenuScript equipScript)
    {
        // The fixed offset and the disabled scrolling hold the list in place so the item to buy
        // stays under the WeaponSelectOutline bump.
        equipScript.m_scrollList.SetOffset(new Vector2(0, 101));
        scrollListToClamp = equipScript.m_scrollList;
        scrollListToClamp.scrollMotion.Disable = true;
        InputBlocker.active = false;

        CreateBumpFromInfo( WeaponSelectOutline );
    }

    void OnWeaponSelectMenuFinishesTween()
    {
    }

    /// <summary>
    /// Uses the list stored when the menu was built, so the build callback must come first. The
    /// flow then moves straight to the shield menu without the back-to-inventory step.
    /// </summary>
    void OnWeaponPurchasedAndEquipped()
    {
        scrollListToClamp.scrollMotion.Disable = false;
        scrollListToClamp = null;

        ClearCurrentBump();
        BeginForceIntoShieldsMenu();
        Analytics.instance.LogCustomEvent("Dashboard_InventoryTutorialStepCompleted", "WeaponPurchaseCompleted", 1, 0);
    }

    /// <summary>
    /// Which return state is chosen depends on whether the weapon or the shield was being bought;
    /// from any other state only the bump is drawn.
    /// </summary>
    void BeginForceBackToInventory()
    {
        CreateBumpFromInfo(BackToInventoryOutline);

        if (mCurrentState == TutorialState.HighlightWeaponToBuy)
        {
            mCurrentState = TutorialState.ForceBackToInventoryFromWeapon;
        }
        else if (mCurrentState == TutorialState.HighlightShieldToBuy)
        {
            mCurrentState = TutorialState.ForceBackToInventoryFromShield;
        }
    }

    /// <summary>
    /// Blocks input until the inventory's move tween reports completion through
    /// OnITweenMoveFinishes.
    /// </summary>
    void OnForcedBackToInventory()
    {
        ClearCurrentBump();
        InputBlocker.active = true;
    }

    void OnInventoryITweenFinishes()
    {
        InputBlocker.active = false;
        if (mCurrentState == TutorialState.ForceBackToInventoryFromWeapon)
        {
            BeginForceIntoShieldsMenu();
        }
        else if (mCurrentState == TutorialState.ForceBackToInventoryFromShield)
        {
            ShowWrapUpTutorial();
        }
    }

    void BeginForceIntoShieldsMenu()
    {
        mCurrentState = TutorialState.ForceIntoShieldMenu;
        CreateBumpFromInfo(ForceIntoShieldsMenuBump);
    }

    void EndForceIntoShieldsMenu()
    {
        ClearCurrentBump();
        BeginHighlightShieldToBuy();
        Analytics.instance.LogCustomEvent("Dashboard_InventoryTutorialStepCompleted", "GoToShieldMenuCompleted", 2, 0);
    }

    void BeginHighlightShieldToBuy()
    {
        mCurrentState = TutorialState.HighlightShieldToBuy;
        InputBlocker.active = true;
    }

    void OnShieldsMenuPopulated(EquipmentSelectMenuScript equipScript)
    {
        equipScript.m_scrollList.SetOffset(new Vector2(0, 90));
        scrollListToClamp = equipScript.m_scrollList;
        scrollListToClamp.scrollMotion.Disable = true;
    }

    private bool tweenHitOnce = true;
    /// <summary>
    /// While tweenHitOnce is true, which is its starting value, every call shows the outline; when
    /// it is false, one call is swallowed and the flag is set back to true.
    /// </summary>
    void OnShieldMenuITweenFinishes()
    {
        if (!tweenHitOnce)
        {
            tweenHitOnce = true;
            return;
        }
        InputBlocker.active = false;
        CreateBumpFromInfo( ShieldSelectOutline );
    }

    void OnShieldPurchasedAndEquipped()
    {
        scrollListToClamp.scrollMotion.Disable = false;
        scrollListToClamp = null;

        ClearCurrentBump();
        ShowWrapUpTutorial();
        Analytics.instance.LogCustomEvent("Dashboard_InventoryTutorialStepCompleted", "PurchaseShieldCompleted", 3, 0);
    }

    void ShowWrapUpTutorial()
    {
        mCurrentState = TutorialState.HighlightGoToPlay;
        CreateBumpFromInfo(GoToPlayBump);
    }

    /// <summary>
    /// Destroying the object also clears the singleton through OnDestroy.
    /// </summary>
    public void OnPlayButtonPressed()
    {
        ClearCurrentBump();
        Debug.Log("save InventoryPurchaseTutorialComplete true");
        ApplicationSettings.instance.InventoryPurchaseTutorialComplete = true;
        Analytics.instance.LogCustomEvent("Dashboard_InventoryTutorialStepCompleted", "GoToGauntletCompleted", 4, 0);
        GameObject.Destroy(this.gameObject);
    }

    public void OnWeaponsMenuSelected()
    {
        if (mCurrentState == TutorialState.ForceIntoWeaponMenu)
        {
            EndForIntoWeaponMenu();
        }
    }

    public void OnShieldMenuSelected()
    {
        if (mCurrentState == TutorialState.ForceIntoShieldMenu)
        {
            EndForceIntoShieldsMenu();
        }
    }

    public void OnEquipmentSelectMenuBuildFinishes(EquipmentSelectMenuScript equipScript)
    {
        if (mCurrentState == TutorialState.HighlightWeaponToBuy)
        {
            OnWeaponMenuCreated(equipScript);
        }
        else if (mCurrentState == TutorialState.HighlightShieldToBuy)
        {
            OnShieldsMenuPopulated(equipScript);
        }
    }

    public void OnEquipmentPurchasedAndEquipped()
    {
        if (mCurrentState == TutorialState.HighlightWeaponToBuy)
        {
            OnWeaponPurchasedAndEquipped();
        }
        else if (mCurrentState == TutorialState.HighlightShieldToBuy)
        {
            OnShieldPurchasedAndEquipped();
        }
    }

    /// <summary>
    /// If the flag is unset and the player owns more than one weapon and more than one shield, the
    /// flag is set here so later checks return false at once.
    /// </summary>
    public static bool DoesTutorialNeedToBeDone()
    {
        if(!ApplicationSettings.instance.InventoryPurchaseTutorialComplete)
        {
            if (IsCurrentWeaponDefault() || IsCurrentShieldDefault())
            {
                return true;
            }
            else
            {
                Debug.Log("save InventoryPurchaseTutorialComplete false");
                ApplicationSettings.instance.InventoryPurchaseTutorialComplete = true;
                return false;
            }
        }
        return false;
    }

    public void OnBriteviaAction( string action )
    {
        // The gauntlet action counts only in the final step, but the inventory action is handled
        // in every state.
        if (action == "MENU_GAUNTLETSELECT" && mCurrentState == TutorialState.HighlightGoToPlay)
        {
            OnPlayButtonPressed();
        }
        else if (action == "MENU_INVENTORY")
        {
            OnForcedBackToInventory();
        }
    }


    public void OnITweenMoveFinishes()
    {
        if (mCurrentState == TutorialState.HighlightWeaponToBuy)
        {
            OnWeaponSelectMenuFinishesTween();
        }
        else if (mCurrentState == TutorialState.ForceBackToInventoryFromWeapon || mCurrentState == TutorialState.ForceBackToInventoryFromShield)
        {
            OnInventoryITweenFinishes();
        }
        else if(mCurrentState == TutorialState.HighlightShieldToBuy)
        {
            OnShieldMenuITweenFinishes();
        }
    }

    /// <summary>
    /// Every non-null backdrop becomes a button whose enabled, selected and pressed colours all
    /// equal BackdropColor, so touching it changes nothing on screen. Each one is parented under
    /// the tutorial and recorded, so ClearCurrentBump or destroying the tutorial removes it. The
    /// prefab is optional.
    /// </summary>
    void CreateBumpFromInfo(BumpLayout info)
    {
        foreach (BumpLayout.BackdropInfo back in info.Backdrops)
        {
            if (back != null)
            {
                GameObject toCreate = new GameObject();
                BriteviaButton button = toCreate.AddComponent<BriteviaButton>();
                button.Size = back.Dimensions;
                button.EnabledColor = BackdropColor;
                button.SelectedColor = BackdropColor;
                button.PressedColor = BackdropColor;

                toCreate.transform.position = back.Position;
                toCreate.transform.parent = this.gameObject.transform;
                button.Anchor = info.anchorType;
                mCurrentBumpObjects.Add(toCreate);
            }
        }

        if (info.bumpPrefab != null)
        {
            GameObject createdPrefab = GameObject.Instantiate(info.bumpPrefab) as GameObject;
            createdPrefab.transform.parent = this.transform;
            mCurrentBumpObjects.Add(createdPrefab);
        }
    }

    List<GameObject> mCurrentBumpObjects = new List<GameObject>();
    void ClearCurrentBump()
    {
        foreach (GameObject obj in mCurrentBumpObjects)
        {
            // Skips entries that are already destroyed or missing.
            if (obj != null)
            {
                GameObject.Destroy(obj);
            }
        }
        mCurrentBumpObjects.Clear();
    }

    /// <summary>
    /// One owned weapon or none counts as default: one gives true, two give false.
    /// IsCurrentShieldDefault applies the same rule to shields.
    /// </summary>
    static bool IsCurrentWeaponDefault()
    {
        List<EquipmentInstance> list = PlayerInventory.instance.GetEquipmentOfType(EItemType.eIT_WeaponBase);
        if (list.Count > 1)
        {
            return false;
        }
        return true;
    }

    static bool IsCurrentShieldDefault()
    {
        List<EquipmentInstance> list = PlayerInventory.instance.GetEquipmentOfType(EItemType.eIT_Shield);
        if (list.Count > 1)
        {
            return false;
        }
        return true;
    }
}
