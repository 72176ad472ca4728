/*
 * Runs a duelist that switches off hero blocking and fights mainly by parrying the player while
 * idle and then countering. Each idle parry picks a counterattack name from the hero's attack
 * direction and forces one idle attack, which generateCombo turns into a one-move combo. Dodging
 * or parrying its attacks raises attackAvoidedCount. That count holds back idle attacks and, when
 * it reaches a threshold that rises as health falls, gives the player an attack opening. A
 * seven-second idle timer after each parry resets the count and taunts.
 */
using UnityEngine;


public class DoctorBrain : EnemyBrainBase 
{
	/// <summary>
	/// attackAvoidedCount counts avoided attacks since the last hit, opening or timer expiry.
	/// </summary>
	private int attackAvoidedCount = 0;
	public int attackCountNeededForOpening = 3;
	
	/// <summary>
	/// Seconds left after an idle parry, counted down only while the enemy is Idle.
	/// </summary>
	private float playerAttackDelay = 0f;
	
	/// <summary>
	/// A one-shot permission for a single idle attack, consumed by ShouldNotAttackWhileIdle.
	/// </summary>
	private bool forceIdleAttack = false;
	
	/// <summary>
	/// The queued counterattack animation name, cleared once generateCombo uses it.
	/// </summary>
	private string nextAttackName = string.Empty;
	
	private bool parryingHeroAttack = false;
	
	private bool shouldTauntPlayer = true;
	public float minTauntDelay = 4.0f;
	public float maxTauntDelay = 12.0f;
	
	public override void Start()
	{
		if (CombatManager.Get().hero != null)
		{
			CombatManager.Get().hero.canBlock = false;	
		}
	}
	
	public override void Update()
	{
		// The threshold only rises. Example: 50 of 100 HP gives 0.5, so 4; 30 HP gives 5. No
		// branch sets it back to 3.
		float healthFraction = (float)EnemyStats.instance.Health / (float)EnemyStats.instance.MaxHealth;
		if (healthFraction <= 0.33f)
		{
			attackCountNeededForOpening = 5;
		}
		else if (healthFraction <= 0.66f)
		{
			attackCountNeededForOpening = 4;
		}
		
		// When the timer runs out, the count resets and a taunt plays.
		if(playerAttackDelay > 0f && mController.enemyFSM.GetCurrentStateID() == EnemyStateID.Idle)
		{
			playerAttackDelay -= Time.deltaTime;
			if(playerAttackDelay <= 0)
			{
				playerAttackDelay = 0;
				attackAvoidedCount = 0;
				mController.enemyFSM.getIdleState().DoTaunt();
			}
		}
		base.Update();
	}
	
	public override bool ShouldNotAttackWhileIdle()
	{
		if (forceIdleAttack)
		{
			forceIdleAttack = false;
			return false;	
		}
		
		// Without the one-shot permission, idle attacks are held back while any avoided attack is
		// counted.
		return attackAvoidedCount > 0;
	}
	
	public override bool IsFatalityTypeAllowed(FatalityObjectiveType fatalityType)
	{
		if (fatalityType == FatalityObjectiveType.BlockCount || fatalityType == FatalityObjectiveType.PerfectBlockCount)
		{
			return false;	
		}
		
		return true;
	}
	
	public override float GetTimeToIdle()
	{
		return 0f;	
	}
	
	public override bool DoRiposteOpeningOnPerfectDodge(bool isCombo, bool isLastInCombo)
	{
		return false;	
	}
	
	public override bool DoRiposteOpeningOnPerfectParry(bool isCombo, bool isLastInCombo)
	{
		return false;	
	}
	
	public override bool DoAttackOpeningOnMoveResolution()
	{
		// Needs exact equality, and the count is reset so each opening is granted once.
		if (attackAvoidedCount == attackCountNeededForOpening)
		{
			attackAvoidedCount = 0;
			return true;
		}
		
		return false;
	}
	
	public override void EnemyMoveResolved(EnemyAttackResults result, EnemyMove move)
	{
		if (result == EnemyAttackResults.AttackLanded)
		{
			attackAvoidedCount = 0;
		}
		else if (result == EnemyAttackResults.Dodged || result == EnemyAttackResults.PerfectDodge ||
				 result == EnemyAttackResults.Parried || result == EnemyAttackResults.PerfectParry)
		{
			attackAvoidedCount++;
		}
		
		base.EnemyMoveResolved(result, move);
	}    
	
	public override bool IsExhaustedOrSuccessHighEnoughForBreak()
	{
		return false;	
	}
	
	public override int GoToStateAfterComboFinished()
	{
		return EnemyStateID.Idle;	
	}
	
	public override bool ShouldTauntPlayer()
	{
		// Taunts only when no avoided attacks are counted.
		return attackAvoidedCount == 0;
	}
	
	public override string GetTauntAnimName()
	{
		return "taunt";	
	}
	
	public override float GetTauntDelay()
	{
		return Random.Range(minTauntDelay, maxTauntDelay);	
	}
	
	public override bool BlockIncomingPlayerAttacksOnIdle() { return false; }
	public override bool ParryIncomingPlayerAttacksOnIdle()
	{
		// Returns false while a parry is under way, so no second idle parry starts until
		// OnFinishedParryingHeroAttack clears the flag.
		if (parryingHeroAttack)
		{
			return false;	
		}
		
		return true;	
	}
	
	public override bool IsParryingHeroAttack()
	{
		return parryingHeroAttack;	
	}
	
	public override void OnFinishedParryingHeroAttack()
	{
		parryingHeroAttack = false;	
	}
	
	public override string GetParryAnim()
	{
		// Each parry animation is named for the reverse sweep of the hero's direction; for
		// example, Down gives "parry_t_to_b".
		EHeroAttackDirections dir = CombatManager.Get().GetHeroAttackDirection();
		switch (dir)
		{
			case EHeroAttackDirections.Down:
				return "parry_t_to_b";	
			case EHeroAttackDirections.DownLeft:
				return "parry_tr_to_bl";	
			case EHeroAttackDirections.DownRight:
				return "parry_tl_to_br";	
			case EHeroAttackDirections.Left:
				return "parry_r_to_l";	
			case EHeroAttackDirections.Right:
				return "parry_l_to_r";	
			case EHeroAttackDirections.Up:
				return "parry_b_to_t";	
			case EHeroAttackDirections.UpLeft:
				return "parry_bl_to_tr";	
			case EHeroAttackDirections.UpRight:
				return "parry_br_to_tl";	
		}
		
		// Any direction not listed gets an empty name.
		return string.Empty;
	}
	
	public override EnemyMoveCombo generateCombo()
	{
		if (string.IsNullOrEmpty(nextAttackName))
		{
			return null;	
		}
		
		// An unknown name gives an ID below zero, and no combo is built.
		int moveID = mController.masterMoveList.GetMoveIDFromAnimName(nextAttackName);
		
		if (moveID > -1)
		{
			EnemyMoveCombo newCombo = new EnemyMoveCombo();
			newCombo.moveList.Add(mController.moveList.masterMoveList.moveList[moveID]);
			nextAttackName = string.Empty;
			
			return newCombo;
		}
		
		return null;
	}
	
	public override void OnDidIdleParry()
	{
		// Starts the idle timer, permits one idle attack and marks the parry as in progress before
		// the counter is chosen.
		playerAttackDelay = 7f;
		forceIdleAttack = true;
		parryingHeroAttack = true;
		
		EHeroAttackDirections dir = CombatManager.Get().GetHeroAttackDirection();
		// The float range is 0 to 1, so each of the two options has about an even chance.
		bool kickOrPunch = Random.Range(0f, 1f) < 0.5f;
		
		mController.enemyFSM.getIdleState().DoingParry();
		// A direction not listed leaves nextAttackName unchanged.
		switch (dir)
		{
			case EHeroAttackDirections.Down:
				if (kickOrPunch)
				{
					nextAttackName = "attack_kick";
				}
				else
				{
					nextAttackName = "attack_b_to_t";	
				}
				break;
			case EHeroAttackDirections.DownLeft:
				if (kickOrPunch)
				{
					nextAttackName = "attack_shieldbash";	
				}
				else
				{
					nextAttackName = "attack_bl_to_tr";	
				}
				break;
			case EHeroAttackDirections.DownRight:
				if (kickOrPunch)
				{
					nextAttackName = "attack_r_to_l";	
				}
				else
				{
					nextAttackName = "attack_punch_02";	
				}
				break;
			case EHeroAttackDirections.Left:
				if (kickOrPunch)
				{
					nextAttackName = "attack_br_to_tl";	
				}
				else
				{
					nextAttackName = "attack_punch";	
				}
				break;
			case EHeroAttackDirections.Right:
				if (kickOrPunch)
				{
					nextAttackName = "attack_tr_to_bl";	
				}
				else
				{
					nextAttackName = "attack_punch";	
				}
				break;
			case EHeroAttackDirections.Up:
				if (kickOrPunch)
				{
					nextAttackName = "attack_l_to_r";	
				}
				else
				{
					nextAttackName = "attack_t_to_b";	
				}
				break;
			case EHeroAttackDirections.UpLeft:
				if (kickOrPunch)
				{
					nextAttackName = "attack_tl_to_br";	
				}
				else
				{
					nextAttackName = "attack_tr_to_bl";	
				}
				break;
			case EHeroAttackDirections.UpRight:
				if (kickOrPunch)
				{
					nextAttackName = "attack_punch";	
				}
				else
				{
					nextAttackName = "attack_br_to_tl";	
				}
				break;
		}
	}
}
