using UnityEngine;

public class HeroEnemyAnimationOverrider : Debug_AnimationOverrider
{
private void Awake()
{
	// We need this to work without CombatManager, so remove everything else.
	HeroController heroController = gameObject.GetComponent<HeroController>();
	EnemyController enemyController = gameObject.GetComponent<EnemyController>();
	// The null checks let this run on objects that carry only one controller, or neither.
	if ( heroController != null ) Destroy( heroController );
	if ( enemyController != null ) Destroy( enemyController );
}


public override void Start()
{
	// Cleared before base.Start, so the callbacks are already null while the base setup runs.
	StripCallbacks();
	base.Start();
}


// Remove callbacks that may rely on CombatManager, which we don't initialize.
private void StripCallbacks()
{
	TaggedAnimPlayer animPlayer = gameObject.GetComponent<TaggedAnimPlayer>();
	if ( animPlayer != null )
	{
		animPlayer.animStartedCallback = null;
		animPlayer.animDoneCallback = null;
	}
}
}
