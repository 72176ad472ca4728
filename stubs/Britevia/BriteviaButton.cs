// Stands in for the Britevia UI framework's button: a tap that reaches it (InputRouter) sends its onPress
// message, with onPressArg, to its Handler object (its own object when none is set), and its onPressAction as a
// Britevia action from the button; nothing is drawn.
using UnityEngine;

public class BriteviaButton : BriteviaWidget, IInputHandler
{
	public bool Enabled = true;
	public Color SelectedColor = Color.white;
	public Color PressedColor = Color.white;

	public GameObject Handler;
	public string onPress;
	public BriteviaSendMessageSupport.Argument onPressArg;
	public string onPressAction;

	// The player's tap on this button, routed as the input system routes it.
	public InputRouter.InputResponse Press()
	{
		return InputRouter.Route(new InputCrawl(gameObject));
	}

	public void HandleInput(InputCrawl inputCrawl, out InputRouter.InputResponse response)
	{
		response = InputRouter.InputResponse.Unhandled;
		if (Enabled && !string.IsNullOrEmpty(onPressAction))
		{
			BriteviaActionSender.SendBriteviaAction(onPressAction, gameObject);
			response = InputRouter.InputResponse.Handled;
		}
		if (!Enabled || string.IsNullOrEmpty(onPress))
		{
			return;
		}
		GameObject target = Handler != null ? Handler : gameObject;
		if (onPressArg != null && onPressArg.Value != null)
		{
			target.SendMessage(onPress, onPressArg.Value);
		}
		else
		{
			target.SendMessage(onPress);
		}
		response = InputRouter.InputResponse.Handled;
	}
}
