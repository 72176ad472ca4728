/*
 * Goes on pieces of an equipment model's art. Instantiate clones this object, with its children,
 * under a parent and applies the Euler rotation, position and scale stored for the card type. Big
 * and Small cards can opt out through their use flags, which makes Instantiate return null and
 * create nothing. MainMenu has no opt-out flag, so it always builds.
 */
using UnityEngine;


public class ItemCardTransform : MonoBehaviour
{
	public bool mainMenuOverride 			= false;
	
	public bool useForSmallCard				= true;
	public Vector3 smallRotation 			= Vector3.zero;
	public Vector3 smallPosition 			= Vector3.zero;
	public Vector3 smallScale 				= Vector3.one;
	
	public bool useForBigCard				= true;
	public Vector3 bigRotation 				= Vector3.zero;
	public Vector3 bigPosition 				= Vector3.zero;
	public Vector3 bigScale 				= Vector3.one;
	
	public Vector3 mainMenuRotation 		= Vector3.zero;
	public Vector3 mainMenuPosition 		= Vector3.zero;
	public Vector3 mainMenuScale 			= Vector3.one;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public GameObject Instantiate(Transform position, BaseEquipmentCard.CardType cardType)
	{
		// The opt-out is checked before cloning, so a skipped piece leaves no object behind.
		switch(cardType)
		{
		case BaseEquipmentCard.CardType.Big:
			if(!useForBigCard)
				return null;
			break;
			
		case BaseEquipmentCard.CardType.Small:
			if(!useForSmallCard)
				return null;
			break;
		}
		
		GameObject childObj = PaperDollUtility.InstantiateChild(gameObject, position, false);

		// Values are local to the given parent, and rotations are Euler angles in degrees.
		switch(cardType)
		{
		case BaseEquipmentCard.CardType.Big:
			childObj.transform.localRotation	= Quaternion.Euler(bigRotation);
			childObj.transform.localPosition	= bigPosition;
			childObj.transform.localScale		= bigScale;
			break;
			
		case BaseEquipmentCard.CardType.Small:
			childObj.transform.localRotation	= Quaternion.Euler(smallRotation);
			childObj.transform.localPosition	= smallPosition;
			childObj.transform.localScale		= smallScale;
			break;
			
		case BaseEquipmentCard.CardType.MainMenu:
			childObj.transform.localRotation	= Quaternion.Euler(mainMenuRotation);
			childObj.transform.localPosition	= mainMenuPosition;
			childObj.transform.localScale		= mainMenuScale;
			break;
		}
		
		return childObj;
	}
}
