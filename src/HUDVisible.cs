using UnityEngine;

public class HUDVisible : MonoBehaviour
{
	public enum HudIconsEnum
	{
		Left_Dodge_Button,
		Right_Dodge_Button,
		Block_Button,
		Rage_button,
		Pause_Button,
		Gun_Button,
		HUD_ICON_COUNT
	}

	public static HUDVisible instance = null;

	public GameObject cameraObject;

	// The buttons in HudIconsEnum order; a HUD may lack some.
	public GameObject[] hudIcons = new GameObject[(int)HudIconsEnum.HUD_ICON_COUNT];

	public Color rageUnusableColor = Color.gray;

	private bool mCombatButtonsUsable = true;
	private bool mPauseButtonWanted = true;
	private bool mPauseButtonAllowed = true;
	private bool mRageButtonUsable = true;

	public static bool Exists()
	{
		return instance != null;
	}

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	void Update()
	{
		// While the hero is raging, the button's look is left alone. Otherwise it follows, every
		// frame, whether rage has reached the activation minimum.
		if (PlayerStats.Exists() && CombatManager.Get() != null && !CombatManager.Get().IsHeroInRageState())
		{
			UpdateRageButtonUsable(PlayerStats.instance.Rage >= PlayerStats.instance.MinimumRageToActivate(), false);
		}
	}

	private GameObject GetButton(HudIconsEnum icon)
	{
		// An array shorter than HUD_ICON_COUNT gives null for the missing slots instead of
		// throwing, so callers treat those buttons as absent.
		return (int)icon < hudIcons.Length ? hudIcons[(int)icon] : null;
	}

	public void SetButtonVisible(HudIconsEnum icon, bool visible)
	{
		if (icon == HudIconsEnum.Pause_Button)
		{
			// The caller's wish is kept even while the override hides the button, so lifting the
			// override can show it again.
			mPauseButtonWanted = visible;
			visible = visible && mPauseButtonAllowed;
		}
		GameObject button = GetButton(icon);
		if (button != null)
		{
			button.SetActiveRecursively(visible);
		}
	}

	public bool IsButtonVisible(HudIconsEnum icon)
	{
		GameObject button = GetButton(icon);
		return button != null && button.active;
	}

	public bool isPauseButtonVisible()
	{
		return IsButtonVisible(HudIconsEnum.Pause_Button);
	}

	// While a menu over the fight holds it off, the pause button stays hidden whatever the fight asks.
	public void SetPauseButtonVisibleOverride(bool allowed)
	{
		mPauseButtonAllowed = allowed;
		SetButtonVisible(HudIconsEnum.Pause_Button, mPauseButtonWanted);
	}

	public void SetCombatButtonsUsable(bool usable)
	{
		mCombatButtonsUsable = usable;
	}

	// Lights the rage button or greys it out; force sets its colour even when its state is unchanged.
	public void UpdateRageButtonUsable(bool usable, bool force)
	{
		// This skips repeated colour writes. The cached flag starts true, so a first call with
		// true changes nothing unless forced.
		if (usable == mRageButtonUsable && !force)
		{
			return;
		}
		mRageButtonUsable = usable;
		GameObject button = GetButton(HudIconsEnum.Rage_button);
		BriteviaSprite sprite = button != null ? button.GetComponent<BriteviaSprite>() : null;
		if (sprite != null)
		{
			sprite.SetRendererColor(usable ? sprite.EnabledColor : rageUnusableColor);
		}
	}

	// The shown button under a screen point, seen through the HUD's camera; HUD_ICON_COUNT for none.
	public HudIconsEnum GetButtonAt(Vector2 screenPosition)
	{
		// While combat buttons are unusable, every point reports none, the same as a miss.
		if (mCombatButtonsUsable && cameraObject != null)
		{
			Ray ray = cameraObject.camera.ScreenPointToRay(screenPosition);
			RaycastHit hit;
			// If colliders overlap, the first hit in enum order wins.
			for (int i = 0; i < hudIcons.Length; ++i)
			{
				if (hudIcons[i] != null && hudIcons[i].active && hudIcons[i].collider != null && hudIcons[i].collider.Raycast(ray, out hit, 10000.0f))
				{
					return (HudIconsEnum)i;
				}
			}
		}
		return HudIconsEnum.HUD_ICON_COUNT;
	}
}
