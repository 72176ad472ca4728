// Stands in for the Britevia UI framework's tweener: each time its object is shown it tweens it in over its time
// (nothing moves here), telling the object's scripts OnTweenerStart, then OnTweenerDone.
using UnityEngine;

public class BriteviaTweener : MonoBehaviour
{
	public float time = 0.5f;

	float m_elapsed = -1f;

	void OnEnable()
	{
		m_elapsed = -1f;
	}

	void Update()
	{
		if (m_elapsed < 0f)
		{
			m_elapsed = 0f;
			SendMessage("OnTweenerStart", SendMessageOptions.DontRequireReceiver);
			return;
		}
		if (m_elapsed >= time) return;
		m_elapsed += Time.deltaTime;
		if (m_elapsed >= time) SendMessage("OnTweenerDone", SendMessageOptions.DontRequireReceiver);
	}
}
