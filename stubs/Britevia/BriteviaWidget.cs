// Stands in for the Britevia UI framework's widget base: a rectangle on the UI camera with a colour; nothing is drawn.
using UnityEngine;

public class BriteviaWidget : MonoBehaviour
{
	public enum AnchorType { Center, Left, Right, Top, Bottom }

	public Vector2 Size = new Vector2(100, 100);
	public AnchorType Anchor = AnchorType.Center;
	public Color EnabledColor = Color.white;

	// The colour the widget's renderer shows.
	public Color RendererColor = Color.white;

	public void SetRendererColor(Color color)
	{
		RendererColor = color;
	}
}
