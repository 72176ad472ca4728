// Stands in for the Britevia UI framework's meter widget: keeps its fill, 0 to 1; nothing is drawn.
public class BriteviaMeter : BriteviaWidget
{
	public float Value = 0.0f;
}
