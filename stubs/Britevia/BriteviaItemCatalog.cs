// Stands in for the Britevia UI framework's item catalog: the items of a list, told when the list's frame clips them.
using System;
using UnityEngine;

public static class BriteviaItemCatalog
{
	public class Item
	{
		public readonly GameObject gameObject;
		public event Action<Item> OnClipped;
		public event Action<Item> OnUnClipped;
		internal bool clipped;

		public Item(GameObject gameObject)
		{
			this.gameObject = gameObject;
		}

		internal void SetClipped(bool value)
		{
			if (value == clipped) return;
			clipped = value;
			Action<Item> handler = value ? OnClipped : OnUnClipped;
			if (handler != null) handler(this);
		}
	}
}
