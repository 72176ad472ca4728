/*
 * Shows at most one new-equipment tutorial overlay at a time and destroys itself when none
 * applies. Start and each press of the tutorial's button call NextTutorial, which hides all eight
 * overlays and then walks a fixed order: weapon, shield, trinket, shoulders, torso, legs, boots,
 * arms. It shows the first overlay whose completion flag in ApplicationSettings is still false and
 * whose equipment type PlayerInventory reports as new. The flag is set as the overlay is shown, so
 * each later call moves on to the next eligible one.
 */
using UnityEngine;

public class MenuTutorialNewItemScript : MonoBehaviour
{
    /// <summary>
    /// One overlay per tutorial; NextTutorial hides all of them at the start of each call and then
    /// shows at most one.
    /// </summary>
    public GameObject m_tutorialArms;
    public GameObject m_tutorialBoots;
    public GameObject m_tutorialLegs;
    public GameObject m_tutorialShield;
    public GameObject m_tutorialShoulders;
    public GameObject m_tutorialTorso;
    public GameObject m_tutorialTrinket;
    public GameObject m_tutorialWeapon;

    // Use this for initialization
    void Start ()
    {
        NextTutorial();
    }
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    /// <summary>
    /// Each branch sets its flag before showing its overlay, so a later call skips that branch, and
    /// the chain ends in Destroy once no branch has both an unset flag and new equipment of its
    /// type.
    /// </summary>
    void NextTutorial()
    {        
        // Hide all before showing the next one.
        PaperDollUtility.SetActiveAndRenderer(m_tutorialArms, false);
        PaperDollUtility.SetActiveAndRenderer(m_tutorialBoots, false);
        PaperDollUtility.SetActiveAndRenderer(m_tutorialLegs, false);
        PaperDollUtility.SetActiveAndRenderer(m_tutorialShield, false);
        PaperDollUtility.SetActiveAndRenderer(m_tutorialShoulders, false);
        PaperDollUtility.SetActiveAndRenderer(m_tutorialTorso, false);
        PaperDollUtility.SetActiveAndRenderer(m_tutorialTrinket, false);
        PaperDollUtility.SetActiveAndRenderer(m_tutorialWeapon, false);

        // Go through the tutorial sequence
        // until a tutorial fires, or destroy this
        // gameobject.
        if (!ApplicationSettings.instance.Tutorial_Inventory_NewWeaponComplete && PlayerInventory.instance.IsNewEquipment(EItemType.eIT_WeaponBase))
        {
            ApplicationSettings.instance.Tutorial_Inventory_NewWeaponComplete = true;

            PaperDollUtility.SetActiveAndRenderer(m_tutorialWeapon, true);
        }
        else if (!ApplicationSettings.instance.Tutorial_Inventory_NewShieldComplete && PlayerInventory.instance.IsNewEquipment(EItemType.eIT_Shield))
        {
            ApplicationSettings.instance.Tutorial_Inventory_NewShieldComplete = true;

            PaperDollUtility.SetActiveAndRenderer(m_tutorialShield, true);
        }
        else if(!ApplicationSettings.instance.Tutorial_Inventory_NewTrinketComplete && PlayerInventory.instance.IsNewEquipment(EItemType.eIT_Trinket))
        {
            ApplicationSettings.instance.Tutorial_Inventory_NewTrinketComplete = true;

            PaperDollUtility.SetActiveAndRenderer(m_tutorialTrinket, true);
        }
        else if(!ApplicationSettings.instance.Tutorial_Inventory_NewShouldersComplete && PlayerInventory.instance.IsNewEquipment(EItemType.eIT_Armor))
        {
            ApplicationSettings.instance.Tutorial_Inventory_NewShouldersComplete = true;

            PaperDollUtility.SetActiveAndRenderer(m_tutorialShoulders, true);
        }
        else if(!ApplicationSettings.instance.Tutorial_Inventory_NewTorsoComplete && PlayerInventory.instance.IsNewEquipment(EItemType.eIT_Armor))
        {
            ApplicationSettings.instance.Tutorial_Inventory_NewTorsoComplete = true;

            PaperDollUtility.SetActiveAndRenderer(m_tutorialTorso, true);
        }
        else if(!ApplicationSettings.instance.Tutorial_Inventory_NewLegsComplete && PlayerInventory.instance.IsNewEquipment(EItemType.eIT_Armor))
        {
            ApplicationSettings.instance.Tutorial_Inventory_NewLegsComplete = true;

            PaperDollUtility.SetActiveAndRenderer(m_tutorialLegs, true);
        }
        else if(!ApplicationSettings.instance.Tutorial_Inventory_NewBootsComplete && PlayerInventory.instance.IsNewEquipment(EItemType.eIT_Armor))
        {
            ApplicationSettings.instance.Tutorial_Inventory_NewBootsComplete = true;

            PaperDollUtility.SetActiveAndRenderer(m_tutorialBoots, true);
        }
        else if(!ApplicationSettings.instance.Tutorial_Inventory_NewArmsComplete && PlayerInventory.instance.IsNewEquipment(EItemType.eIT_Armor))
        {
            ApplicationSettings.instance.Tutorial_Inventory_NewArmsComplete = true;

            PaperDollUtility.SetActiveAndRenderer(m_tutorialArms, true);
        }
        else
        {
            // Reached when every flag is set or no matching new equipment is reported; removing
            // the object ends the sequence.
            Destroy(gameObject);
        }
    }

    // This is for when the -> button is pressed
    // when the tutorial menu fades in.
    public void OnTutorialButtonReleased()
    {
        NextTutorial();
    }
}
