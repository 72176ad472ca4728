/*
 * Defines data records for cinematics and fatalities, and a base enemy brain whose overridable
 * hooks steer the enemy's combat decisions. The brain builds the controller's move list either
 * from a chosen personality or from every standard move in the master list, then sizes a per-move
 * results table. SetMovePersonalityType must run before InitializeEnemyController for the
 * personality to shape the list. Each resolved enemy move adds to hero success and enemy
 * exhaustion, scaled by the move's multipliers. Those two meters are compared with table
 * thresholds to decide breaks and attack openings, and are zeroed by
 * ResetExhaustionAndSuccessOnBreak. Most other virtual methods return fixed defaults that a
 * subclass replaces.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Serializable settings for one cinematic: camera start pose, whether it can be skipped, the
/// enemy's clip names, optional hero and camera clip lists that replace the defaults when
/// non-empty, and objects to spawn during it.
/// </summary>
[Serializable]
public class CinematicInfo
{
    public Vector3 cameraStartingPositionOverride = Vector3.zero;
    public Quaternion cameraStartingOrientationOverride = Quaternion.identity;
    public bool skippable = true;

    public List<string> enemyAnims;

    public List<string> heroAnimsOverride;

    public List<string> cameraAnimsOverride;

    public List<CinematicObjectsToSpawn> objectsToSpawn;

    public bool moveCameraToEnemy;

    public string[] additionalHeroAnimsToLoad;

    public CinematicInfo()
    {
    }

    /// <summary>
    /// A null list and an empty list both count as no override, so the field can be left unset in
    /// serialized data.
    /// </summary>
    public bool OverrideHeroAnims()
    {
        return heroAnimsOverride != null && heroAnimsOverride.Count > 0;
    }

    public bool OverrideCameraAnims()
    {
        return cameraAnimsOverride != null && cameraAnimsOverride.Count > 0;
    }
}

/// <summary>
/// Ties one cinematic to the enemy types it may be played against and to the name of a scene marker
/// object.
/// </summary>
[Serializable]
public class FatalityEntry
{
    public CinematicInfo cinematicInfo;
    public List<EEnemyType> validEnemyTypes = new List<EEnemyType>();

    public string fatalityMarkerName = string.Empty;

    public FatalityEntry()
    {
    }

    /// <summary>
    /// Linear scan of validEnemyTypes; an empty list matches no type, so such an entry is never
    /// valid.
    /// </summary>
    public bool IsValid(EEnemyType enemyType)
    {
        foreach (EEnemyType type in validEnemyTypes)
        {
            if (type == enemyType)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Looks the marker up by name on every call and falls back to the object named
    /// "defaultFatalityMarker". GameObject.Find sees only active objects, and this returns null
    /// when neither object is found, so callers must check.
    /// </summary>
    public GameObject GetMarkerForFatality()
    {
        GameObject m = GameObject.Find(fatalityMarkerName);

        if (m == null)
        {
            m = GameObject.Find("defaultFatalityMarker");
        }

        return m;
    }
}

/// <summary>
/// Default enemy AI: holds the controller it drives, the two combat meters and a per-move results
/// tally, and exposes virtual hooks whose base implementations are the fallbacks a subclass
/// replaces.
/// </summary>
public class EnemyBrainBase
{
    /// <summary>
    /// Must be assigned before InitializeEnemyController or any hook that reads the move list,
    /// effects container or FSM, because they dereference it without a check.
    /// </summary>
    public EnemyController mController;
    
    /// <summary>
    /// In this class the meters change in EnemyMoveResolved, OnHeroDoesRiposte and OnHeroDoesStab,
    /// and they are zeroed together by ResetExhaustionAndSuccessOnBreak.
    /// IsExhaustedOrSuccessHighEnoughForBreak compares them with table thresholds.
    /// </summary>
    public float mHeroSucess = 0.0f;
    public float mEnemyExhaustion = 0.0f;

    /// <summary>
    /// Probability from 0 to 1 that generateCombo picks a premade combo; it is replaced by the
    /// personality's chanceToCombo when a personality is loaded.
    /// </summary>
    protected float mChanceToCombo = 0.2f;

    /// <summary>
    /// Overwritten with the personality's attackAnimSpeed; the default move list leaves it at its
    /// current value.
    /// </summary>
    public float mAttackSpeed = 1.0f;
    /// <summary>
    /// Rows are master-list move IDs and columns are (int)EnemyAttackResults values; each cell
    /// counts how often that move resolved with that result. It is null until
    /// InitializeMoveResultsContainer runs.
    /// </summary>
    private int[,] moveResults;

    /// <summary>
    /// The COUNT value stands for no personality chosen, which makes InitializeEnemyController use
    /// the default move list.
    /// </summary>
    protected EEnemyMovePersonalityTypes personality = EEnemyMovePersonalityTypes.ENEMY_MOVE_PERSONALITY_TYPE_COUNT;

    public EnemyBrainBase()
    {
    }

    /// <summary>
    /// Replaces any earlier array, so calling it again discards all counts. The second dimension of
    /// 9 is indexed by (int)result in EnemyMoveResolved.
    /// </summary>
    public void InitializeMoveResultsContainer()
    {
        //create empty container for move results
        int numEntries = mController.moveList.masterMoveList.moveList.Length; //need to fit all moves in master table, not just those that are in enemies move list

        moveResults = new int[numEntries, 9];
    }

    public virtual void OnEnemyMoveStart(EnemyMove move)
    {
    }

    
    /// <summary>
    /// Ignores a null move and the COUNT sentinel, which is not a real outcome. Otherwise it
    /// reports the result to the fatality tracker, tallies it, and adds table values scaled by the
    /// move's multipliers to both meters. Example: if the table gives 2 for HeroSuccessForBlocked
    /// and the move's successMultipler is 1.5, a block raises mHeroSucess by 3.
    /// </summary>
    public virtual void EnemyMoveResolved(EnemyAttackResults result, EnemyMove move)
    {
        if (move == null || result == EnemyAttackResults.ENEMY_ATTACK_RESULT_COUNT)
            return;

        CombatManager.Get().mFatalityTracker.OnMoveResolution(result);

        // An ID of -1 skips the tally, but the meters below still change.
        int moveID = mController.moveList.masterMoveList.GetMoveIDFromMove(move);
        if (moveID != -1 && moveID < moveResults.Length)
            moveResults[moveID, (int)result] += 1;

        mHeroSucess += HeroSuccessBasedOnAttackResolution(result) * move.successMultipler;

        mEnemyExhaustion += ExhaustionBasedOnAttackResolution(result) * move.exhaustionMultiplier;

        // Landed hits also trigger effects, keyed by the ID the enemy's move list gives for the
        // move's animation name.
        if (result == EnemyAttackResults.AttackLanded)
        {
            mController.effectsContainer.OnAttackLand(mController.moveList.GetMoveIDFromName(move.animName));
        }
    }

    /// <summary>
    /// A premade combo needs a non-empty combo list and a roll at or below mChanceToCombo. With the
    /// default 0.2, about one call in five takes that branch when combos exist, and the rest build
    /// a three-move combo from single moves.
    /// </summary>
    public virtual EnemyMoveCombo generateCombo()
    {
        if (mController.moveList.combos != null && mController.moveList.combos.Count > 0 && UnityEngine.Random.value <= mChanceToCombo)
        {
            bool useStaticInsteadOfIncrement = true;
            return mController.moveList.generateComboFromPremade(useStaticInsteadOfIncrement);
        }
        else
        {
            return mController.moveList.generateComboFromMoves(3); // generate 3 random moves
        }
    }

    public virtual float GetAttackSpeedScalarForMove(EnemyMove move)
    {
        return 1.0f;
    }

    /// <summary>
    /// Returns false and keeps the stored personality for the COUNT sentinel, for a missing master
    /// list, or for a type the personality container has no entry for (checked only while
    /// RequirePersonalityToBeInList holds, which is the default). It only records the choice; call
    /// it before InitializeEnemyController so the choice shapes the move list.
    /// </summary>
    public bool SetMovePersonalityType(EEnemyMovePersonalityTypes personality)
    {
        if (personality != EEnemyMovePersonalityTypes.ENEMY_MOVE_PERSONALITY_TYPE_COUNT && mController.masterMoveList != null)
        {
            if (!RequirePersonalityToBeInList() || mController.masterMoveList.movePersonalityContainer.HasPersonalityEntry(personality))
            {
                this.personality = personality;
                return(true);

            }
        }
        return(false);
    }

    /// <summary>
    /// Builds a fresh move list that shares the controller's master list. Only personality move IDs
    /// whose master entry exists and is Standard are kept, while combo IDs are copied without
    /// checks. A null personality or master list returns early and leaves the previous move list
    /// and tuning untouched.
    /// </summary>
    private void InitializeMoveListFromPersonality(EnemyMovePersonality personality)
    {
        if (personality == null || mController.masterMoveList == null)
        {
            return;
        }

        mController.moveList = new EnemyMoveList();
        mController.moveList.masterMoveList = mController.masterMoveList;

        //moves:
        mController.moveList.moves = new List<int>();
        for (int i = 0; i < personality.standardMoves.Count; ++i)
        {
            // Each ID indexes the master array directly, so an ID outside its bounds throws here.
            int moveID = personality.standardMoves[i];
            EnemyMove move = mController.masterMoveList.moveList[moveID];

            if (move == null)
            {
                continue;
            }

            if (move.moveType == EEnemyMoveTypes.Standard)
            {
                mController.moveList.moves.Add(personality.standardMoves[i]);
            }
        }

        //combos:
        mController.moveList.combos = new List<int>();
        for (int i = 0; i < personality.combos.Count; ++i)
        {
            mController.moveList.combos.Add(personality.combos[i]);
        }

        // Tuning comes from the personality only on this path; the default path keeps the current
        // values.
        mChanceToCombo = personality.chanceToCombo;
        mAttackSpeed = personality.attackAnimSpeed;
    }

    /// <summary>
    /// Fallback list: every non-null Standard move in the master list and every premade combo, each
    /// stored by its index. mChanceToCombo and mAttackSpeed are not changed.
    /// </summary>
    private void InitializeMoveListFromDefault()
    {
        if (mController.masterMoveList == null)
        {
            return;
        }

        mController.moveList = new EnemyMoveList();
        mController.moveList.masterMoveList = mController.masterMoveList;

        mController.moveList.moves = new List<int>();
        for (int i = 0; i < mController.masterMoveList.moveList.Length; ++i)
        {
            EnemyMove move = mController.masterMoveList.moveList[i];
            if (move == null)
            {
                continue;
            }

            if (move.moveType == EEnemyMoveTypes.Standard)
            {
                mController.moveList.moves.Add(i);
            }
        }

        mController.moveList.combos = new List<int>();
        for (int i = 0; i < mController.masterMoveList.premadeCombos.Length; ++i)
        {
            mController.moveList.combos.Add(i);
        }
    }

    /// <summary>
    /// Takes the personality path unless UseDefaultMoveList is overridden to return true or no
    /// personality was set. If the container returns no personality for the type, the helper
    /// returns early rather than falling back to the default list. The results container is built
    /// last because its size is read through mController.moveList, which the first step replaces.
    /// </summary>
    public void InitializeEnemyController()
    {
        //initialize move list:
        if (!UseDefaultMoveList() && personality != EEnemyMovePersonalityTypes.ENEMY_MOVE_PERSONALITY_TYPE_COUNT)
        {
            InitializeMoveListFromPersonality(mController.masterMoveList.movePersonalityContainer.GetPersonalityFromType(personality));
        }
        else
        {
            InitializeMoveListFromDefault();
        }

        //initialize moveResults container
        InitializeMoveResultsContainer();
    }

    public EEnemyMovePersonalityTypes GetPersonalityType()
    {
        return personality;
    }

    public virtual void Start()
    {
    }
    public virtual void Update()
    {
    }

    public virtual void OnDestroy()
    {
    }

    /// <summary>
    /// Routes any message containing "EffectContainer" to the effects container and logs a warning
    /// for anything else; a null message throws on Contains.
    /// </summary>
    public virtual void PassMessageToBrain(string message)
    {
        if (message.Contains("EffectContainer") == true)
        {
            mController.effectsContainer.HandleRequest(message);
        }
        else
        {
            Debug.LogWarning("PassMessageToBrain: " + message + " not recognized.");
        }
    }

    public virtual void FadeIn(float time)
    {
    }

    public virtual void FadeOut(float time)
    {
    }

    public virtual bool RequirePersonalityToBeInList()
    {
        return true;
    }

    public virtual bool UseDefaultMoveList()
    {
        return false;
    }

    public virtual void SetPaused(bool paused)
    {
    }

    //Fatality controls:

    public virtual bool AreFatalitiesAllowed()
    {
        return true;
    }

    public virtual bool IsFatalityTypeAllowed(FatalityObjectiveType fatalityType)
    {
        return true;
    }

    /// <summary>
    /// Maps each outcome to its exhaustion value from the combat numbers table; any other result,
    /// including the COUNT sentinel, adds nothing.
    /// </summary>
    public virtual float ExhaustionBasedOnAttackResolution(EnemyAttackResults result)
    {
        switch (result)
        {
            case EnemyAttackResults.AttackLanded:
                return CombatNumbersTable.instance.GetValue(ECombatNumber.EnemyExhaustionForAttackLanded);
            case EnemyAttackResults.Dodged:
                return CombatNumbersTable.instance.GetValue(ECombatNumber.EnemyExhaustionForDodged);
            case EnemyAttackResults.PerfectDodge:
                return CombatNumbersTable.instance.GetValue(ECombatNumber.EnemyExhaustionForPerfectDodge);
            case EnemyAttackResults.Blocked:
                return CombatNumbersTable.instance.GetValue(ECombatNumber.EnemyExhaustionForBlocked);
            case EnemyAttackResults.PerfectBlock:
                return CombatNumbersTable.instance.GetValue(ECombatNumber.EnemyExhaustionForPerfectBlock);
            case EnemyAttackResults.Parried:
                return CombatNumbersTable.instance.GetValue(ECombatNumber.EnemyExhaustionForParried);
            case EnemyAttackResults.PerfectParry:
                return CombatNumbersTable.instance.GetValue(ECombatNumber.EnemyExhaustionForPerfectParry);
            default:
                return 0.0f;
        }
    }

    /// <summary>
    /// Same mapping as ExhaustionBasedOnAttackResolution but for hero success; EnemyMoveResolved
    /// multiplies the value by the move's successMultipler.
    /// </summary>
    public virtual float HeroSuccessBasedOnAttackResolution(EnemyAttackResults result)
    {
        switch (result)
        {
            case EnemyAttackResults.AttackLanded:
                return CombatNumbersTable.instance.GetValue(ECombatNumber.HeroSuccessForAttackLanded);
            case EnemyAttackResults.Dodged:
                return CombatNumbersTable.instance.GetValue(ECombatNumber.HeroSuccessForDodged);
            case EnemyAttackResults.PerfectDodge:
                return CombatNumbersTable.instance.GetValue(ECombatNumber.HeroSuccessForPerfectDodge);
            case EnemyAttackResults.Blocked:
                return CombatNumbersTable.instance.GetValue(ECombatNumber.HeroSuccessForBlocked);
            case EnemyAttackResults.PerfectBlock:
                return CombatNumbersTable.instance.GetValue(ECombatNumber.HeroSuccessForPerfectBlock);
            case EnemyAttackResults.Parried:
                return CombatNumbersTable.instance.GetValue(ECombatNumber.HeroSuccessForParried);
            case EnemyAttackResults.PerfectParry:
                return CombatNumbersTable.instance.GetValue(ECombatNumber.HeroSuccessForPerfectParry);
            default:
                return 0.0f;
        }
    }

    /// <summary>
    /// Flat bonus from the table, not scaled by any move multiplier.
    /// </summary>
    public virtual void OnHeroDoesRiposte()
    {
        mHeroSucess += CombatNumbersTable.instance.GetValue(ECombatNumber.HeroSuccessForRiposteHit);
    }

    public virtual void OnHeroAttacksAttackOpening()
    {
    }

    /// <summary>
    /// Like a riposte, a stab adds a flat table value.
    /// </summary>
    public virtual void OnHeroDoesStab()
    {
        mHeroSucess += CombatNumbersTable.instance.GetValue(ECombatNumber.HeroSuccessForStabHit);
    }

    /// <summary>
    /// Zeroes both meters so the next break or opening decision starts from nothing.
    /// </summary>
    public virtual void ResetExhaustionAndSuccessOnBreak()
    {
        mHeroSucess = 0.0f;
        mEnemyExhaustion = 0.0f;
    }

    /// <summary>
    /// With the base defaults, a finished combo returns to Attack, idle leads to Attack and a break
    /// ends in Idle.
    /// </summary>
    public virtual int GoToStateAfterComboFinished()
    {
        return EnemyStateID.Attack;
    }

    public virtual void OnAttackFinished()
    {
    }

    public virtual bool DodgeIncommingAttackOnIdle()
    {
        return false;
    }

    public virtual void OnDidIdleDodge()
    {
    }

    /// <summary>
    /// A single move always opens a riposte; within a combo only the last move does.
    /// </summary>
    public virtual bool DoRiposteOpeningOnPerfectDodge(bool isCombo, bool isLastInCombo)
    {
        if (isCombo)
        {
            return isLastInCombo;
        }
        else
        {
            return true;
        }
    }

    public virtual bool GoToBreakOnStandardDodge()
    {
        return false;
    }

    public virtual string GoToBreakOnStandardDodgeAnim()
    {
        return null;
    }

    public virtual string GetDodgeRecoverAnim()
    {
        return string.Empty;
    }

    public virtual string GetHeroRecoilAnimNameOnDodgeOverride(string enemyAttackAnimName, EHeroDodgeDirection direction)
    {
        return string.Empty;
    }

    /// <summary>
    /// Same single-or-last-in-combo rule as DoRiposteOpeningOnPerfectDodge.
    /// </summary>
    public virtual bool DoStabOpeningOnPerfectBlock(bool isCombo, bool isLastInCombo)
    {
        if (isCombo)
        {
            return isLastInCombo;
        }
        else
        {
            return true;
        }
    }

    public virtual bool DoRecoilAnimOnBlock()
    {
        return false;
    }

    public virtual bool GoToBreakOnStandardBlock()
    {
        return false;
    }

    public virtual string GoToBreakOnStandardBlockAnim()
    {
        return null;
    }

    /// <summary>
    /// Same single-or-last-in-combo rule as DoRiposteOpeningOnPerfectDodge.
    /// </summary>
    public virtual bool DoRiposteOpeningOnPerfectParry(bool isCombo, bool isLastInCombo)
    {
        if (isCombo)
        {
            return isLastInCombo;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Single moves never clash, since IsDoingComboMove must be true as well.
    /// </summary>
    public virtual bool DoesParryCauseClash()
    {
        //only clash on the last move of a combo
        if (mController.enemyFSM.getAttackState().IsDoingComboMove() && !mController.enemyFSM.getAttackState().IsMoreLeftInAttackList())
        {
            return true;
        }
        return false;
    }
    public virtual string ParriedAnimOverride()
    {
        return null;
    }
    public virtual bool GoToBreakOnStandardParry()
    {
        return false;
    }

    public virtual string GoToBreakOnStandardParryAnim()
    {
        return null;
    }
    public virtual string StabRecoilAnimOverride(bool goingToBreak)
    {
        return null;
    }

    public virtual bool IsWaitingToDodgeStab()
    {
        return false;
    }

    public virtual void StartWaitingToDodgeStab()
    {
    }

    public virtual bool IsTimeToDodgeStab()
    {
        return false;
    }

    public virtual void DoStabDodge()
    {
    }

    public virtual void OnDodgeStab()
    {
    }
    
    public virtual string OpeningAttackedRecoilAnimOverride(bool goingToBreak)
    {
        return null;
    }

    /// <summary>
    /// The three opening-hit checks and DoAttackOpeningOnMoveResolution all rely on the shared
    /// meter test, so overriding IsExhaustedOrSuccessHighEnoughForBreak changes all four at once.
    /// </summary>
    public virtual bool GoToBreakIfDodgeOpeningHit()
    {
        return IsExhaustedOrSuccessHighEnoughForBreak();
    }

    public virtual bool GoToBreakIfParryOpeningHit()
    {
        return IsExhaustedOrSuccessHighEnoughForBreak();
    }

    public virtual bool GoToBreakIfBlockOpeningHit()
    {
        return IsExhaustedOrSuccessHighEnoughForBreak();
    }

    /// <summary>
    /// Mid-combo moves never give an opening, whatever the meters show; only a single move or the
    /// last combo move reaches the meter test.
    /// </summary>
    public virtual bool DoAttackOpeningOnMoveResolution()
    {
        if (mController.enemyFSM.getAttackState().IsDoingComboMove() && mController.enemyFSM.getAttackState().IsMoreLeftInAttackList())
        {
            return false;
        }
        return IsExhaustedOrSuccessHighEnoughForBreak();
    }

    /// <summary>
    /// Uses strict comparisons, and either meter alone is enough. Example: with an exhaustion
    /// threshold of 10, exhaustion 10 gives false and 10.5 gives true.
    /// </summary>
    public virtual bool IsExhaustedOrSuccessHighEnoughForBreak()
    {
        if (mEnemyExhaustion > CombatNumbersTable.instance.GetValue(ECombatNumber.EnemyExhaustionForAttackOpening) ||
            mHeroSucess > CombatNumbersTable.instance.GetValue(ECombatNumber.HeroSuccessForAttackOpening))
        {
            return true;
        }
        return false;
    }

    public virtual bool OnHeroAttackingAttackOpeningWillBeDodged()
    {
        return false;
    }

    public virtual bool OnHeroAttackingDodgeOpeningWillBeDodged()
    {
        return false;
    }

    public virtual bool OnHeroAttackingParryOpeningWillBeDodged()
    {
        return false;
    }

    public virtual bool OnHeroAttackingBlockOpeningWillBeDodged()
    {
        return false;
    }

    public virtual string GetDodgeAnim(bool forStab = false)
    {
        return string.Empty;
    }

    public virtual bool DoScratchesMissEnemy()
    {
        return false;
    }

    public virtual int JumpToFrameOnQueuedOpeningHit()
    {
        return -1;
    }

    public virtual string UseQueuedOpeningAnim()
    {
        return null;
    }

    public virtual bool LineUpRecoilAnimOnQueuedOpening()
    {
        return false;
    }

    public virtual int GoToStateAfterBreak()
    {
        return EnemyStateID.Idle;
    }

    public virtual void OnEnterBreakState()
    {
    }

    public virtual float GetDefaultBreakLength()
    {
        return CombatNumbersTable.instance.GetValue(ECombatNumber.BreakLengthOnDefault);
    }

    /// <summary>
    /// Only the last resolution in the list decides the length. An empty list, or an outcome with
    /// no case, uses GetDefaultBreakLength, and a null list throws on Count.
    /// </summary>
    public virtual float GetBreakLengthBasedOnResolutions(List<EnemyAttackResults> resolutions)
    {
        if (resolutions.Count == 0)
        {
            return GetDefaultBreakLength();
        }

        switch (resolutions[resolutions.Count - 1])
        {
            case EnemyAttackResults.AttackLanded:
                return CombatNumbersTable.instance.GetValue(ECombatNumber.BreakLengthOnAttackLanded);
            case EnemyAttackResults.Blocked:
                return CombatNumbersTable.instance.GetValue(ECombatNumber.BreakLengthOnBlocked);
            case EnemyAttackResults.PerfectBlock:
                return CombatNumbersTable.instance.GetValue(ECombatNumber.BreakLengthOnPerfectBlock);
            case EnemyAttackResults.Parried:
                return CombatNumbersTable.instance.GetValue(ECombatNumber.BreakLengthOnParried);
            case EnemyAttackResults.Dodged:
                return CombatNumbersTable.instance.GetValue(ECombatNumber.BreakLengthOnDodged);
            case EnemyAttackResults.PerfectDodge:
                return CombatNumbersTable.instance.GetValue(ECombatNumber.BreakLengthOnPerfectDodge);
            case EnemyAttackResults.PerfectParry:
                return CombatNumbersTable.instance.GetValue(ECombatNumber.BreakLengthOnPerfectParry);
            default:
                return GetDefaultBreakLength();
        }
    }

    public virtual bool RequireBreakIntroFromAttackState()
    {
        return true;
    }

    public virtual bool AllowFlourishAnims()
    {
        return true;
    }

    public virtual bool CancelBreak()
    {
        return false;
    }

    public virtual int GoToStateAfterBreakCanceled()
    {
        return EnemyStateID.NONE;
    }

    public virtual bool ForcePlayingBreakToIdleOnExitBreak()
    {
        return false;
    }

    public virtual string OverrideBreakRecoilAnims(EHeroAttackDirections direction)
    {
        return null;
    }

    public virtual string GetBreakIdleAnimName()
    {
        return "break_idle";
    }

    public virtual string BreakToIdleAnim()
    {
        return "break_to_idle";
    }

    public virtual string BreakFlourishToIdleAnim()
    {
        return "break_recoil_to_idle";
    }

    public virtual bool WaitForEnemyToGoOutOfRangeForAttackNowPrompt()
    {
        return false;
    }

    /// <summary>
    /// A new random value from 1 to 3 is drawn on each call.
    /// </summary>
    public virtual float GetTimeToIdle()
    {
        return UnityEngine.Random.Range(1.0f, 3.0f);
    }

    public virtual int GoToStateAfterIdle()
    {
        return EnemyStateID.Attack;
    }

    public virtual bool BlockIncomingPlayerAttacksOnIdle()
    {
        return true;
    }

    public virtual string GetIdleAnimName()
    {
        return "idle";
    }

    public virtual bool PlayIdleOnNonIdleAnimFinished()
    {
        return true;
    }

    public virtual bool ShouldNotAttackWhileIdle()
    {
        return false;
    }

    public virtual string GetSpecialIdleExitAnimName()
    {
        return string.Empty;
    }

    public virtual bool ShouldTauntPlayer()
    {
        return false;
    }

    public virtual string GetTauntAnimName()
    {
        return string.Empty;
    }

    public virtual float GetTauntDelay()
    {
        return 0.0f;
    }

    public virtual bool ParryIncomingPlayerAttacksOnIdle()
    {
        return false;
    }

    public virtual string GetParryAnim()
    {
        return string.Empty;
    }

    public virtual void OnDidIdleParry()
    {
    }

    public virtual bool IsParryingHeroAttack()
    {
        return false;
    }

    public virtual void OnFinishedParryingHeroAttack()
    {
    }

    public virtual void OnFinishedAnimInIdle()
    {
    }

    public virtual void OnRageUsed()
    {
    }

    public virtual string GetRageStartRecoilAnim()
    {
        return "recoil_down";
    }

    public virtual bool RewardRageOnStandardDodge()
    {
        return true;
    }

    public virtual bool RewardRageOnPerfectDodge()
    {
        return true;
    }

    public virtual bool RewardRageOnStandardBlock()
    {
        return true;
    }
    public virtual bool RewardRageOnPerfectBlock()
    {
        return true;
    }

    public virtual bool RewardRageOnStandardParry()
    {
        return true;
    }

    public virtual bool RewardRageOnPerfectParry()
    {
        return true;
    }

    public virtual bool RewardRageOnPlayerDamaged()
    {
        return true;
    }

    public virtual bool RewardRageOnRevive()
    {
        return true;
    }

    /// <summary>
    /// Both mitigation hooks pass damage through unchanged by default.
    /// </summary>
    public virtual int DamageToEnemyMitigation(int rawDmg)
    {
        return rawDmg;
    }

    public virtual int DamageToHeroMitigation(int rawDmg)
    {
        return rawDmg;
    }

    public virtual bool DoHeroShieldDamageOnStandardBlock()
    {
        return true;
    }

    public virtual bool DoHeroShieldDamageOnPerfectBlock()
    {
        return true;
    }

    public virtual bool GoToBreakWhenPlayerRevives()
    {
        return false;
    }

    public virtual string GoToBreakAnimOnRevive()
    {
        return null;
    }

    public virtual void OnFightTimerUpdate(float currentTime)
    {
    }

    public virtual void OnHeroTakesDamage(float playerHPFraction)
    {
    }

    public virtual void OnEnemyTakesDamage(float enemyHPFraction, int damageDone)
    {
    }

    public virtual void OnEnemyStateChange(int previousState, int nextState)
    {
    }

    public virtual void BeginGhostDodgeSlowdown(float timeScale)
    {
    }

    public virtual void EndGhostDodgeSlowdown()
    {
    }

    public virtual void OnAnimDoneCallback(string animName)
    {
    }

    public virtual bool GoToReviveScreenOnHeroDeathCinematicFinished()
    {
        return true;
    }

    public virtual string GetReactReviveAnim()
    {
        return "react_revive";
    }

    public virtual string GetReviveFollowupAnimName()
    {
        return string.Empty;
    }

    public virtual int GetVictoryAnimIndex()
    {
        return -1;
    }

    public virtual string GetVictoryIdleAnimName()
    {
        return "idle";
    }
}
