/*
 * Builds a scrolling text popup from a localized string and takes exclusive input while it exists.
 * Start looks up LocalizedStrings plus Text, splits the result on newlines and adds one autosized
 * BriteviaText per line to ScrollList. Each line is trimmed, has the Tapjoy app id and game
 * version substituted for their placeholders, and is sized to the list's iconSize. The exclusive
 * input container registered in Start is removed in OnDestroy.
 */
using UnityEngine;

[AddComponentMenu("Menus/PopupText")]
public class TextPopup : MonoBehaviour
{

    public string Text;
    public BriteviaScrollList ScrollList;
    public float GlyphScale = 1.0f;
    public BriteviaText.Alignment TextAllignment;
    public BriteviaWidget.AnchorType HorizontalAnchorType;
    public BriteviaWidget.AnchorType VerticleAnchorType;
    public string FontName; //if empty then the default Game UI system font is selected

    private string LocalizedDisplayString;

    // Use this for initialization
    void Start()
    {
        if (Text != null)
        {
            LocalizedDisplayString = StringUtils.GetStringFromStringRef("LocalizedStrings." + Text);
        }

        if (LocalizedDisplayString != null && ScrollList != null)
        {
            // Example: "A\n B" yields two elements, "A" and "B"; an empty line between two others
            // still yields an empty text element.
            string[] subStrings = LocalizedDisplayString.Split('\n');
            foreach (string subString in subStrings)
            {

                //for each newline split blurb, create a text element
                GameObject displayStringObj = new GameObject();
                BriteviaText displayStringText = displayStringObj.AddComponent<BriteviaText>();
                // Localize is turned off because the string was already localized above.
                displayStringText.Localize = false;
                displayStringText.Autosize = true;
                if (!string.IsNullOrEmpty(FontName))
                {
                    displayStringText.FontName = FontName;
                }
                displayStringText.Justification = this.TextAllignment;

                displayStringText.HorizontalAnchor = HorizontalAnchorType;
                displayStringText.VerticalAnchor = VerticleAnchorType;

                string newText = subString.Trim();

                if (newText.Contains("%%TAPJOY_ID%%"))
                {
                    newText = newText.Replace("%%TAPJOY_ID%%", GeneralConfig.TapJoyAppID);
                }
                if (newText.Contains("%%GAME_VERSION%%"))
                {
                    newText = newText.Replace("%%GAME_VERSION%%", GeneralConfig.Version);
                }

                displayStringText.Text = newText;
                displayStringText.GlyphScale = this.GlyphScale;

                displayStringText.Size = new Vector2(ScrollList.iconSize.x, ScrollList.iconSize.y);
                ScrollList.AddObject(displayStringObj);
            }
        }
        // Registered even when no text element was built.
        SingletonMonoBehaviour<InputManager>.Instance.AddExclusiveInputContainer( gameObject , 0 , BriteviaState_MetadataSchema.InputLayerType.Exclusive );
    }

    void OnDestroy()
    {
        SingletonMonoBehaviour<InputManager>.Instance.RemoveExclusiveInputContainer( gameObject , 0 );
    }
}
