/*
 * Destroys its game object when configured conditions hold: after a timer, on low-end or high-end
 * quality settings, on a screen aspect ratio other than the chosen one, once it has no children,
 * or once its particle systems have all stopped.
 */
using UnityEngine;

public class DestroyerScript : MonoBehaviour 
{
	public enum EAspectRatio
	{
		Any = 0,
		FourByThree,
		ThreeByTwo,
	}
	
	public bool 			m_destroyIfNoChildren = false;
	public bool				m_destroyOnLowEndDevice = false;
	public bool				m_destroyOnHighEndDevice = false;
	public EAspectRatio 	m_destoryIfNot_AspectRatio;
	
	public float			m_destroyTimeBomb = 0f;

	public bool				m_particlesAutoDestroy = false;
	private ParticleSystem[]	mParticleSystems = null;
	
	void Start () 
	{
		bool kill = false;
		
		if( m_destroyTimeBomb > 0f )
			Destroy( this.gameObject, m_destroyTimeBomb );
		
		EPortableQualitySetting pqs = PortableQualitySettings.GetQuality();
		bool isLowEnd = pqs < EPortableQualitySetting.Medium;
		
		if ( m_destroyOnLowEndDevice && isLowEnd )
		{
			kill = true;
		}
		
		if ( m_destroyOnHighEndDevice && !isLowEnd )
		{
			kill = true;
		}
		
		float screenAspectRatio = (float)Screen.width/(float)Screen.height;
		float aspectRatio = 0f;
		
		switch(m_destoryIfNot_AspectRatio)
		{
			case EAspectRatio.Any:				break;
			case EAspectRatio.FourByThree :		aspectRatio = 4f / 3f;	break;
			case EAspectRatio.ThreeByTwo :		aspectRatio = 3f / 2f;	break;
		}
		
		// Mathf.Approximately allows only a tiny tolerance, so 1024x768 (1.333) passes FourByThree
		// while 1136x640 (1.775) is destroyed.
		if ( m_destoryIfNot_AspectRatio != EAspectRatio.Any && !Mathf.Approximately(screenAspectRatio, aspectRatio) )
		{
			kill = true;	
		}
		
		if ( kill )
		{
			Destroy( this.gameObject );
		}
		
		if ( m_particlesAutoDestroy )
		{
			mParticleSystems = gameObject.GetComponentsInChildren<ParticleSystem>();
			
			// With auto-destroy on and no particle systems to wait for, the object is removed at
			// once.
			if ( mParticleSystems == null || mParticleSystems.Length == 0 )
			{
				Destroy( this.gameObject );	
			}
		}
	}
	
	void Update ()
	{
		if ( m_destroyIfNoChildren )
		{
			if ( transform.childCount < 1 )
				Destroy( this.gameObject );
		}
		
		if ( m_particlesAutoDestroy )
		{
			// Any live system returns early; the object is destroyed only when every system is
			// null or no longer alive.
			foreach( ParticleSystem system in mParticleSystems )
			{
				if ( system != null && system.IsAlive() )
				{
					return;	
				}
			}
			
			Destroy( this.gameObject );
		}
	}
}
