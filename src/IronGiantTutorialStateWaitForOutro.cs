/// <summary>
/// On entry it locks all four hero input kinds, marks the combat tutorial complete and saves
/// locally and to the cloud. Update waits until the enemy is out of its attack state and the hero
/// is idle, then moves to Outro.
/// </summary>
public class IronGiantTutorialStateWaitForOutro : IronGiantTutorialState
{
	public IronGiantTutorialStateWaitForOutro(IronGiantTutorialFSM parent) : base(parent, (int)IronGiantTutorialStateEnum.WaitForOutro)
	{
	}

	public override void OnEnter(int previousState)
	{
		HeroInput heroInput = CombatManager.Get().hero.heroInput;
		heroInput.attackLockout = true;
		heroInput.dodgeLockout = true;
		heroInput.rageLockout = true;
		heroInput.blockLockout = true;
		// InitialGameSetup.Start reads this flag to skip the tutorial on later starts; it is set
		// before the save call.
		ApplicationSettings.instance.CombatTutorialComplete = true;
		SaveManager.Save(GlobalData.kSaveName, SaveTarget.Local | SaveTarget.Cloud);
	}

	public override int Update()
	{
		if (parentBrain.mController.enemyFSM.GetCurrentStateID() != EnemyStateID.Attack && CombatManager.Get().hero.heroFSM.GetCurrentStateID() == HeroStateID.Idle)
		{
			return (int)IronGiantTutorialStateEnum.Outro;
		}
		// -1 keeps this state until both conditions hold.
		return -1;
	}
}
