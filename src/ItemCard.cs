/*
 * Base for item cards. It holds the name and type text fields, the anchor for a 3D model and the
 * loaded model, which subclasses create and may animate by overriding Update3dModel.
 * Is3dModelLoaded reports whether that model exists.
 */
using UnityEngine;

public class ItemCard : MonoBehaviour
{
	public BriteviaText				m_itemName;
	public BriteviaText				m_itemType;
	
	public Transform[]			m_disappearingObjects;
	
	public Transform			m_3dModelPosition;
	protected GameObject		m_3dModel;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	protected virtual void Update ()
	{
	}
	
	public bool Is3dModelLoaded()
	{
		return (m_3dModel != null);
	}

	protected virtual void Update3dModel()
	{
		if( m_3dModel == null )
			return;
		
		// Sets an absolute angle from time rather than adding to it: 25 degrees per second since
		// level load, so after 2 seconds the angle is 50 degrees.
		m_3dModel.transform.localRotation	= Quaternion.Euler(new Vector3(0, 0, 25 * Time.timeSinceLevelLoad));
	}

	protected void UnLoad3DModel()
	{
		if( m_3dModel != null )
			DestroyImmediate(m_3dModel);
	}

	protected void SetItemName(string name)
	{
		// A missing name field only logs a warning, so setup continues.
		if( m_itemName != null )
			m_itemName.Text 		= name;
		else
			Debug.LogWarning("ItemCard::SetItemName failed because no ItemName was provided for " + gameObject.name);
	}
	
	protected void SetItemType(string type, string baseStat)
	{
		if( m_itemType )
			m_itemType.Text 			= type + " " + baseStat;
	}


	public void SetDisappearingObjectsAlpha(float alpha)
	{
		// Applies the same alpha to each assigned entry and skips empty ones.
		foreach(Transform t in m_disappearingObjects)
		{
			if( t != null )
			{
				PaperDollUtility.MaterialColorAlpha(t, alpha);
			}
		}
	}
}
