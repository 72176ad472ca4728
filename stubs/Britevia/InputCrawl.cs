// Stands in for the Britevia UI framework's input event: the object a tap is routed to.
using UnityEngine;

public class InputCrawl
{
	public readonly GameObject target;

	public InputCrawl(GameObject target)
	{
		this.target = target;
	}
}
