// Stands in for the Britevia UI framework's scroll list: its items laid out in a row under it, one icon size plus
// spacing apart and moved by the offset; items outside its Size are clipped. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class BriteviaScrollList : BriteviaWidget
{
	public enum SelectionSnap { Instant_Center }

	public class ScrollMotion
	{
		public bool Disable;
	}

	public Vector2 iconSize = new Vector2(100, 100);
	public Vector2 iconSpacing = Vector2.zero;
	public ScrollMotion scrollMotion = new ScrollMotion();

	readonly List<BriteviaItemCatalog.Item> m_items = new List<BriteviaItemCatalog.Item>();
	Vector2 m_offset = Vector2.zero;

	public List<BriteviaItemCatalog.Item> Items { get { return m_items; } }
	public int ItemCount { get { return m_items.Count; } }
	public Vector2 Offset { get { return m_offset; } }

	public BriteviaItemCatalog.Item GetItem(int index)
	{
		return m_items[index];
	}

	public BriteviaItemCatalog.Item AddObject(GameObject obj)
	{
		obj.transform.parent = transform;
		BriteviaItemCatalog.Item item = new BriteviaItemCatalog.Item(obj);
		m_items.Add(item);
		Reframe();
		return item;
	}

	public void Clear()
	{
		foreach (BriteviaItemCatalog.Item item in m_items)
		{
			if (item.gameObject != null) Destroy(item.gameObject);
		}
		m_items.Clear();
	}

	public void SetOffset(Vector2 offset)
	{
		m_offset = offset;
		Reframe();
	}

	public void SnapTo(int index, SelectionSnap snap)
	{
		SetOffset(new Vector2(-index * (iconSize.x + iconSpacing.x), m_offset.y));
		Debug.Log("Britevia: " + name + " snapped to item " + index);
	}

	public void Reframe()
	{
		for (int i = 0; i < m_items.Count; i++)
		{
			BriteviaItemCatalog.Item item = m_items[i];
			if (item.gameObject == null) continue;
			float x = i * (iconSize.x + iconSpacing.x) + m_offset.x;
			item.gameObject.transform.localPosition = new Vector3(x, m_offset.y, 0);
			item.SetClipped(Mathf.Abs(x) > (Size.x + iconSize.x) / 2);
		}
	}
}
