using UnityEngine;

public static class PaperDollUtility
{
	// Depth first through the descendants of root (not root itself): the first whose name contains the text.
	public static Transform FindDescendantContainingName(Transform root, string text)
	{
		foreach(Transform child in root)
		{
			if(child.name.Contains(text))
			{
				return child;
			}
			Transform found = FindDescendantContainingName(child, text);
			if(found != null)
			{
				return found;
			}
		}
		return null;
	}
}
