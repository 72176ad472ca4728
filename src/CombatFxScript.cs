/*
 * Drives two combat effects on a character: an open-attack look that swaps body mesh shaders and
 * pulses their rim glow, and a finisher effect made through PaperDollUtility with the main
 * camera's transform. Start saves each mesh's shader for EndOpenAttackFx to restore, and Update
 * pulses the glow only between BeginOpenAttackFx and EndOpenAttackFx.
 */
using UnityEngine;

public class CombatFxScript : MonoBehaviour {
	
	public GameObject m_shieldJoint;
	public GameObject m_stabJoint;
	
	// FINISHER
	public GameObject m_finisherFxPrefab;
	private GameObject m_finisherFxInstance;
	
	// OPEN ATTACK
	public Shader m_openAttackShader;
	public SkinnedMeshRenderer[] m_bodyMeshes;
	private Shader[] m_bodyMeshShaders;
	private bool m_isOpenAttack = false;
	private float m_timeOpenAttack = 0f;
	/// <summary>
	/// Keys 3 at time 0 and 0.5 at 0.25 with PingPong after the last key, so rim power sweeps 3 to
	/// 0.5 and back every half second.
	/// </summary>
	AnimationCurve m_attackOpenPulse = new AnimationCurve();
	
	#region unity methods
	//-------------------------------------------------------------------------------
	void Start () {
		
		if(m_bodyMeshes.Length>0){
			m_bodyMeshShaders = new Shader[m_bodyMeshes.Length];
			for(int i=0; i<m_bodyMeshes.Length; ++i)
				m_bodyMeshShaders[i] = m_bodyMeshes[i].sharedMaterial.shader;
			
			m_attackOpenPulse.AddKey(0f, 3f); // extra glowy
			m_attackOpenPulse.AddKey(0.25f, 0.5f);
			m_attackOpenPulse.postWrapMode = WrapMode.PingPong;
		}
	}
	
	//-------------------------------------------------------------------------------
	void Update () {
		
		if(m_isOpenAttack){
			// Dividing by timeScale undoes slow motion: at timeScale 0.5 a 0.01 s frame adds 0.02,
			// so the pulse keeps real-time speed.
			m_timeOpenAttack += Time.deltaTime / Time.timeScale;
			for(int i=0; i<m_bodyMeshes.Length; ++i){
				// Writes go to sharedMaterial, so every renderer using that material pulses too.
				m_bodyMeshes[i].sharedMaterial.SetFloat("_RimPower", m_attackOpenPulse.Evaluate(m_timeOpenAttack));
				m_bodyMeshes[i].sharedMaterial.SetFloat("_Alpha", 1f);
				m_bodyMeshes[i].sharedMaterial.SetColor("_RimColor", Color.white);
			}
		}
	}
	#endregion unity methods
	
	public void BeginOpenAttackFx(){
		m_isOpenAttack = true;
		for(int i=0; i<m_bodyMeshes.Length; ++i)
			m_bodyMeshes[i].sharedMaterial.shader = m_openAttackShader;
	}
	public void EndOpenAttackFx(){
		m_isOpenAttack = false;
		for(int i=0; i<m_bodyMeshes.Length; ++i)
			m_bodyMeshes[i].sharedMaterial.shader = m_bodyMeshShaders[i];
	}
	
	public void BeginFinisherFx(){
		if(m_finisherFxInstance==null)
			m_finisherFxInstance = PaperDollUtility.InstantiateChild(m_finisherFxPrefab, Camera.main.transform, false);
	}
	public void EndFinisherFx(){
		Destroy(m_finisherFxInstance);
	}
	
}
