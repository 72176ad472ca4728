// Stands in for the Britevia UI framework's sprite widget: keeps its colour; nothing is drawn.
public class BriteviaSprite : BriteviaWidget
{
}
