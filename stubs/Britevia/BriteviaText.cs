// Stands in for the Britevia UI framework's text widget: keeps its text and settings; nothing is drawn.
public class BriteviaText : BriteviaWidget
{
	public enum Alignment { Left, Center, Right }

	public string Text = "";
	public string TaggedStringReference = "";
	public bool Localize = true;
	public bool Autosize = false;
	public float GlyphScale = 1.0f;
	public string FontName = "";
	public Alignment Justification = Alignment.Center;
	public AnchorType HorizontalAnchor = AnchorType.Center;
	public AnchorType VerticalAnchor = AnchorType.Center;
}
