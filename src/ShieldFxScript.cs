/*
 * Spawns the block or perfect-block effect prefab at this object's current position and rotation
 * when asked; an unset prefab makes the call do nothing.
 */
using UnityEngine;

public class ShieldFxScript : MonoBehaviour {
	
	public GameObject m_blockFx;
	public GameObject m_perfectBlockFx;
	
	// ---------------------------------------------------------------------------
	void Start () {
		
	}
	
	// ---------------------------------------------------------------------------
	void Update () {
		
	}
	
	public void PlayBlockFx(){
		if(m_blockFx)
			Instantiate(m_blockFx, transform.position, transform.rotation);
	}
	
	public void PlayPerfectBlockFx(){
		if(m_perfectBlockFx)
			Instantiate(m_perfectBlockFx, transform.position, transform.rotation);
	}
}
