using System.Collections.Generic;
using UnityEngine;

public class HeroInput
{
	/// <summary>
	/// Swipes that arrive while two attacks are waiting are dropped, not kept for later.
	/// </summary>
	public const int kMaxQueuedAttacks = 2;

	// How far a finger must travel to swipe, in parts of the screen's height.
	public const float kSwipeDistance = 0.06f;

	public int tapCount = 0;
	public bool rageButtonTriggered = false;

	// With it one touch gives one attack at most; without it a long drag gives one attack for every swipe's length.
	public bool requireFingerLiftOnAttacks = true;

	public bool attackLockout = false;
	public bool blockLockout = false;
	public bool dodgeLockout = false;
	public bool rageLockout = false;

	private List<HeroActionsEnum> mAttackQueue = new List<HeroActionsEnum>();

	// Attacks are ignored after a hit or a finisher until the next touch begins or the hero state lifts it.
	private bool mWaitForActionLockout = false;

	private OnTouchHitTypeEnum mTouchType = OnTouchHitTypeEnum.NoButtonHit;
	private Vector2 mSwipeStart;
	private bool mSwipeUsed;

	private bool mStabDetectorHit;

	private int mLastFrameRead = -1;

	public void Update()
	{
		// Update may be called more than once in a frame; reading touches once keeps one swipe
		// from being queued twice.
		if (mLastFrameRead == Time.frameCount)
		{
			return;
		}
		mLastFrameRead = Time.frameCount;

		// With every finger lifted the held button is cleared, so block and dodge requests end
		// even if no Ended phase was seen.
		if (Input.touchCount == 0)
		{
			mTouchType = OnTouchHitTypeEnum.NoButtonHit;
			return;
		}
		// All fingers share one held button and one swipe start, so each new touch replaces what
		// the one before set.
		foreach (Touch touch in Input.touches)
		{
			ReadTouch(touch);
		}
	}

	private void ReadTouch(Touch touch)
	{
		if (touch.phase == TouchPhase.Began)
		{
			mTouchType = GetHudButtonAt(touch.position);
			// A lockout keeps a new touch of its kind from counting; one already held goes on.
			if (mTouchType == OnTouchHitTypeEnum.BlockButton && blockLockout || (mTouchType == OnTouchHitTypeEnum.DodgeLeftButton || mTouchType == OnTouchHitTypeEnum.DodgeRightButton) && dodgeLockout)
			{
				mTouchType = OnTouchHitTypeEnum.HitMiscHud;
			}
			mSwipeStart = touch.position;
			mSwipeUsed = false;
			mWaitForActionLockout = false;

			if (mTouchType == OnTouchHitTypeEnum.NoButtonHit)
			{
				tapCount++;
			}
			else if (mTouchType == OnTouchHitTypeEnum.RageButton && !rageLockout)
			{
				rageButtonTriggered = true;
			}
			return;
		}

		// Only touches that began off the HUD can swipe, and each counts once unless lifts aren't
		// required.
		if (mTouchType == OnTouchHitTypeEnum.NoButtonHit && !mSwipeUsed)
		{
			Vector2 swipe = touch.position - mSwipeStart;
			// On a 1080-pixel-high screen this needs 0.06 × 1080 = 64.8 pixels of travel.
			if (swipe.magnitude >= kSwipeDistance * Screen.height)
			{
				QueueAttack(GetSwipeAction(swipe));
				mSwipeUsed = requireFingerLiftOnAttacks;
				// Measuring the next swipe from here makes a long drag give one attack per swipe's
				// length.
				mSwipeStart = touch.position;
			}
		}

		if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
		{
			mTouchType = OnTouchHitTypeEnum.NoButtonHit;
		}
	}

	private void QueueAttack(HeroActionsEnum action)
	{
		if (!attackLockout && !mWaitForActionLockout && mAttackQueue.Count < kMaxQueuedAttacks)
		{
			mAttackQueue.Add(action);
		}
	}

	// The swipe's direction to the nearest of the eight (screen y points up).
	public static HeroActionsEnum GetSwipeAction(Vector2 swipe)
	{
		float angle = Mathf.Atan2(swipe.y, swipe.x) * Mathf.Rad2Deg;
		// Atan2 gives -180 to 180 degrees; a swipe at -100° gives round(-2.22) = -2, and (-2 + 8)
		// % 8 = 6, SwipeDown. Both -180° and 180° land in sector 4.
		int sector = (Mathf.RoundToInt(angle / 45.0f) + 8) % 8;
		// The order must run counterclockwise from right to match the sectors.
		HeroActionsEnum[] bySector = { HeroActionsEnum.eHA_SwipeRight, HeroActionsEnum.eHA_SwipeUpRight, HeroActionsEnum.eHA_SwipeUp, HeroActionsEnum.eHA_SwipeUpLeft,
			HeroActionsEnum.eHA_SwipeLeft, HeroActionsEnum.eHA_SwipeDownLeft, HeroActionsEnum.eHA_SwipeDown, HeroActionsEnum.eHA_SwipeDownRight };
		return bySector[sector];
	}

	private OnTouchHitTypeEnum GetHudButtonAt(Vector2 position)
	{
		// Without a HUD every touch counts as open screen and can swipe.
		if (!HUDVisible.Exists())
		{
			return OnTouchHitTypeEnum.NoButtonHit;
		}
		HUDVisible.HudIconsEnum icon = HUDVisible.instance.GetButtonAt(position);
		switch (icon)
		{
			case HUDVisible.HudIconsEnum.Left_Dodge_Button: return OnTouchHitTypeEnum.DodgeLeftButton;
			case HUDVisible.HudIconsEnum.Right_Dodge_Button: return OnTouchHitTypeEnum.DodgeRightButton;
			case HUDVisible.HudIconsEnum.Block_Button: return OnTouchHitTypeEnum.BlockButton;
			case HUDVisible.HudIconsEnum.Rage_button: return OnTouchHitTypeEnum.RageButton;
			// HUD_ICON_COUNT is treated as open screen, not as a HUD hit.
			case HUDVisible.HudIconsEnum.HUD_ICON_COUNT: return OnTouchHitTypeEnum.NoButtonHit;
			default: return OnTouchHitTypeEnum.HitMiscHud;
		}
	}

	public HeroActionsEnum GetCurrentAttackInput()
	{
		// This only peeks; the attack stays queued until PopCurrentAttackInput.
		return mAttackQueue.Count > 0 ? mAttackQueue[0] : HeroActionsEnum.eHA_NoInput;
	}

	public void PopCurrentAttackInput()
	{
		if (mAttackQueue.Count > 0)
		{
			mAttackQueue.RemoveAt(0);
		}
	}

	public void ClearAttackInput()
	{
		mAttackQueue.Clear();
	}

	public void ClearAttacksAndWaitForActionLockout()
	{
		mAttackQueue.Clear();
		mWaitForActionLockout = true;
	}

	public void UnlockAttackWaitForActionLockout()
	{
		mWaitForActionLockout = false;
	}

	public bool IsDodgeRequested()
	{
		return (mTouchType == OnTouchHitTypeEnum.DodgeLeftButton || mTouchType == OnTouchHitTypeEnum.DodgeRightButton);
	}

	public bool IsBlockRequested()
	{
		return mTouchType == OnTouchHitTypeEnum.BlockButton;
	}

	// What the finger being held pressed.
	public OnTouchHitTypeEnum GetTouchInputType()
	{
		return mTouchType;
	}

	// A new stab prompt: taps on earlier ones no longer count.
	public void RegisterStabDetector(HeroStabDetector detector)
	{
		mStabDetectorHit = false;
	}

	public void OnStabDetectorHit()
	{
		mStabDetectorHit = true;
	}

	// Whether the stab prompt was tapped since it was last asked.
	public bool WasStabDetectorHit()
	{
		// Reading clears the flag, so each tap answers only one check.
		bool hit = mStabDetectorHit;
		mStabDetectorHit = false;
		return hit;
	}
}
