/*
 * Shows an equipment card next to a preview of the same item one upgrade level higher. Start waits
 * for the card's model, then builds the upgraded preview. After that, Update uses an animation
 * curve to switch which of the two cards renders, and it spawns an upgrade effect as the curve
 * falls back below 0.99.
 */
using UnityEngine;
using System.Collections;

public class EquipmentUpgradePopupScript : MonoBehaviour {
	public BaseEquipmentCard card;
	public BaseEquipmentCard upgradedCard;
	public GameObject partialUpgradeFx;
	public GameObject levelupUpgradeFx;
	bool shouldFx = false;

	public ParticleSystem m_salvagedColoredSteamParticles = null;

	public AnimationCurve animCurve;

	// Use this for initialization
	IEnumerator Start () {	
		// Setup waits for the original card's 3D model to load, and only then builds the preview.
		while( !card.Is3dModelLoaded() ) { yield return null; }
	
		// The upgrade is applied to a clone, so card keeps the current equipment while
		// upgradedCard previews the next level.
		EquipmentInstance upgradedEquipment = card.Equipment.Clone() as EquipmentInstance;
		upgradedEquipment.Upgrade( true );
		upgradedCard.SetupCard( upgradedEquipment );
		if (m_salvagedColoredSteamParticles != null)
		{
			m_salvagedColoredSteamParticles.startColor = upgradedCard.Equipment.RarityColor();
		}
		PaperDollUtility.EnableRenderer( upgradedCard.transform, false );
		upgradedCard.SetupStats();


		yield return new WaitForSeconds( 0.5f );
	
	}
	
	// Update is called once per frame
	void Update () {
		if( card != null && card.Equipment != null && animCurve != null ) {
			// The curve is sampled at Time.time, which counts seconds since the game started, so
			// its keys must use that time base.
			float v = animCurve.Evaluate( Time.time );
			
			if( v < 0.99f ) {
				// shouldFx is set only while the curve is at or above 0.99. The effect therefore
				// spawns once each time the curve drops back below that value.
				if( shouldFx ) {
					shouldFx = false;
					
					if( upgradedCard.Equipment.GetMaxUpgradeLevel() == upgradedCard.Equipment.UpgradeLevel && levelupUpgradeFx != null ) {
						PaperDollUtility.InstantiateChild( levelupUpgradeFx, upgradedCard.transform, false );	
					} 
					else if( partialUpgradeFx != null ) {
						PaperDollUtility.InstantiateChild( partialUpgradeFx, upgradedCard.transform, false );	
					}
				}			
			
				PaperDollUtility.EnableRenderer( upgradedCard.transform, false );
				PaperDollUtility.EnableRenderer( card.transform, true );
			} else {
				shouldFx = true;
				
				PaperDollUtility.EnableRenderer( upgradedCard.transform, true );
				PaperDollUtility.EnableRenderer( card.transform, false );
			}
		}
	}
}
