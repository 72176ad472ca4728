// Stands in for the Britevia UI framework's tweener: keeps the time its tweens take.
using UnityEngine;

public class BriteviaTweener : MonoBehaviour
{
	public float time = 0.5f;
}
