/*
 * Drives a rig object that carries the scene's main camera. It reparents that camera under a joint
 * inside the rig, so clips played by the sibling TaggedAnimPlayer move it, and it parks the rig at
 * a pose derived from the hero's transform plus an offset. Hero combat events are mapped from
 * enums to clip names, with boss variants chosen by useBossAlternates, and each clip they start
 * clears the cinematic flag. Cinematic clips are queued and advanced one at a time from the
 * player's done callback, except that a clip whose name contains "loot_01" hands control to
 * scavenging. LateUpdate applies an FOV override or restores the FOV captured in Start.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(TaggedAnimPlayer))]
public class CameraController : MonoBehaviour 
{
	private GameObject cameraGameObject;
	/// <summary>
	/// Stays null if the joint path is not found under the rig, yet ChildCameraGameObject
	/// dereferences it in Start.
	/// </summary>
	private GameObject cameraJoint;
	public TaggedAnimPlayer animPlayer;
	
	/// <summary>
	/// Written by SetDefaultInfo, restored by ResetForScavenge and returned by the two getters.
	/// </summary>
	private Vector3 mDefaultPosition = Vector3.zero;
	private Quaternion mDefaultOrientation = Quaternion.identity;
	/// <summary>
	/// Captured in Start; LateUpdate puts it back whenever UseFOV is false.
	/// </summary>
	private float mDefaultFOV;
	
	/// <summary>
	/// Blend times passed to PlayAnim: this one for actions and action finishes, the next for hit
	/// and block recoils, the last for idle.
	/// </summary>
	public float defaultBlendSpeed = 0.2f;
	public float recoilBlendSpeed = 0.1f;
	public float idleBlendSpeed = 0.3f;
	
	public Vector3 offsetFromPlayer = Vector3.zero;
	public Vector3 rotationOffset = Vector3.zero;
	
    public Vector3 bossOffsetFromPlayer = Vector3.zero;
    public Vector3 bossRotationOffset = Vector3.zero;
    
	public GameObject bloodSplatterEffect;
	private GameObject mBloodSplatterObject;
	
	/// <summary>
	/// Assigned in Awake, so if several controllers exist, Get returns the last one that woke.
	/// </summary>
	private static CameraController mInstance = null;
	/// <summary>
	/// Stays false until a hero is found; Update retries SetDefaultInfo every frame until then.
	/// </summary>
	private bool defaultPoseSet = false;
	
	//FOV Stuff
	public float FOVOverride = 0.0f;
	/// <summary>
	/// With UseFOV true but FOVOverride at 0, the camera keeps whatever FOV it currently has.
	/// </summary>
	public bool UseFOV = false;
	
	//animation stuff
	private float mAnimSpeed = 1.0f;
	
	/// <summary>
	/// When true, the five hero-event handlers with a lockout check return early;
	/// OnHeroPerfectActionAnim and the cinematic calls ignore it.
	/// </summary>
	public bool actionAnimLockout = false;
	
	private bool mUseBossAlternates = false;
	
	/// <summary>
	/// Pending cinematic clip names; the front entry is played and then removed.
	/// </summary>
	private List<string> mCinematicAnims = new List<string>();
	
	private bool paused = false;
	/// <summary>
	/// animDoneCallback advances the queue only while this is true; every combat clip sets it
	/// false.
	/// </summary>
	private bool playingCinematic = false;
	
	/// <summary>
	/// The setter stores the speed for later PlayAnim calls and also retimes the clip already
	/// playing.
	/// </summary>
	public float animSpeed
	{
		get
		{
			return mAnimSpeed;
		}
		set
		{
			UpdateAnimSpeed(value);
		}
	}
	
	/// <summary>
	/// The setter recomputes the default pose from the other offset pair and snaps the rig to it at
	/// once.
	/// </summary>
	public bool useBossAlternates
	{
		get
		{
			return mUseBossAlternates;
		}
		set
		{
			mUseBossAlternates = value;
			SetDefaultInfo();
		}
	}
			    
	//Awake is called when the script is being loaded
	void Awake()
	{
		mInstance = this;
		GetChildObjects();
	}
		
	//Use this for initialization
	void Start() 
	{
		GetAnimPlayer();
        ChildCameraGameObject();
		// The FOV is read after Awake has located the camera and after it has been reparented.
		mDefaultFOV = cameraGameObject.camera.fov;
        SetDefaultInfo();
	}
	
    /// <summary>
    /// Example: hero at the origin turned 90° about Y with offsetFromPlayer (0,2,-3) gives position
    /// (-3,2,0), because the offset is rotated into the hero's frame first. If no hero is found,
    /// the rig is still moved to the stored pose, which starts at the origin with identity
    /// rotation.
    /// </summary>
    private void SetDefaultInfo()
    {
        GameObject hero = CombatManager.Get().hero.gameObject;
        if (hero != null)
        {
            defaultPoseSet = true;
			if (useBossAlternates)
			{
	            mDefaultPosition = hero.transform.position + (hero.transform.rotation * bossOffsetFromPlayer);
	            mDefaultOrientation = hero.transform.rotation * Quaternion.Euler(bossRotationOffset);
			}
			else
			{
	            mDefaultPosition = hero.transform.position + (hero.transform.rotation * offsetFromPlayer);
	            mDefaultOrientation = hero.transform.rotation * Quaternion.Euler(rotationOffset);
			}
        }
        gameObject.transform.position = mDefaultPosition;
        gameObject.transform.rotation = mDefaultOrientation;
    }
	
	public void PlayScavangeIntro()
	{
		PlayCinematicAnimation("loot_01");
	}
	
	public void ResetForScavenge()
	{
		gameObject.transform.position = mDefaultPosition;
        gameObject.transform.rotation = mDefaultOrientation;
		PlayCinematicAnimation("loot_01");
		// Puts playback at the end of the loot clip, so the rig shows its final framing instead of
		// playing it through.
		animPlayer.currAnimNormalizedTime = 1.0f;
	}
	
	public void RemoveScavangingCameraPanner()
	{
		ScavengingCameraPanner panner = gameObject.GetComponent<ScavengingCameraPanner>();
		if(panner != null)
		{
			GameObject.Destroy(panner);
		}
	}
	
	public void DisableScavengingCameraInput()
	{
		ScavengingCameraPanner panner = gameObject.GetComponent<ScavengingCameraPanner>();
		if(panner != null)
		{
			panner.allowInput = false;
		}
	}
	
	private void GetAnimPlayer()
	{
		animPlayer = gameObject.GetComponent<TaggedAnimPlayer>();
		// Without this hookup, queued cinematic clips never advance and the loot hand-off never
		// runs.
		animPlayer.animDoneCallback = animDoneCallback;
	}
	
	//Updates the relationship with the main camera we are attached to
	private void GetChildObjects()
	{
		// If the path is missing, cameraJoint keeps its previous value.
		Transform newCameraJoint = gameObject.transform.FindChild("camera/camera:nurbsCircle1/camera:transform1/camera:camera_joint");
		if(newCameraJoint != null)
		{
			cameraJoint = newCameraJoint.gameObject;
		}
		cameraGameObject = GameObject.Find("Main Camera");
		if(cameraGameObject == null)
		{
			cameraGameObject = Camera.main.gameObject;
		}
	}
	
	// Update is called once per frame
	void Update() 
	{
		if(!defaultPoseSet)
		{
			SetDefaultInfo();
		}
	}
	
	void LateUpdate()
	{
        if(UseFOV)
        {
            if(FOVOverride != 0.0f)
            {
                cameraGameObject.camera.fov = FOVOverride;
            }
        }
        else
        {
            if(cameraGameObject.camera.fov != mDefaultFOV)
            {
                cameraGameObject.camera.fov = mDefaultFOV;
            }
        }
	}
	
    public void SetPaused(bool paused)
    {
        // The player is touched only when the state actually changes.
        if(paused != this.paused)
        {
            this.paused = paused;
            if(animPlayer != null)
            {
                animPlayer.paused = paused;
            }
        }
    }
    
	//This is required to make sure local rotations are retained with our anims
	private void ChildCameraGameObject()
	{
		// Zeroing the local transform makes the camera sit exactly on the joint, so the joint's
		// animated motion becomes the camera's motion.
		cameraGameObject.transform.parent = cameraJoint.transform;
		cameraGameObject.transform.localPosition = Vector3.zero;
		cameraGameObject.transform.localRotation = Quaternion.identity;
	}
	
	public static CameraController Get()
	{
		return mInstance;
	}
	
	public void TriggerCinematicState(CinematicInfo cinematic)
	{
		// Appends to whatever is already queued, whereas the string[] overload clears the queue
		// first.
		if(cinematic != null && cinematic.cameraAnimsOverride != null && cinematic.cameraAnimsOverride.Count > 0)
		{
			foreach(string anim in cinematic.cameraAnimsOverride)
			{
				mCinematicAnims.Add(anim);
			}
			// The flag is set only if some queued entry actually started playing.
			if(PlayNextCinematicAnim())
			{
				playingCinematic = true;
			}
		}
	}
	
	private bool PlayNextCinematicAnim()
	{
		if(mCinematicAnims.Count > 0)
		{
			string firstAnim = mCinematicAnims[0];
			// An entry is played only if it is non-empty and the player returns a clip for that
			// name.
			if(firstAnim != null && firstAnim.Length > 0 && animPlayer[firstAnim] != null)
			{
				animPlayer.PlayAnim(firstAnim, 0.0f);
				mCinematicAnims.RemoveAt(0);
				return true;
			}
			// An entry with no clip is passed over so the rest still play.
			mCinematicAnims.RemoveAt(0);
			// The recursion ends once the list is empty, returning false.
			return PlayNextCinematicAnim();
		}
		return false;
	}
	
	public void PlayCinematicAnimation(string animName)
	{
		if(animName != null && animName != string.Empty)
		{
			animPlayer.PlayAnim(animName, 0.0f);
			playingCinematic = true;
			// Reapplies the stored pause state so a newly started clip respects it; the other
			// overloads do not do this.
			animPlayer.paused = paused;
		}
	}
	
	public void PlayCinematicAnimation(string animName, float speed, float blend)
	{
		if(animName != null && animName != string.Empty)
		{
			animPlayer.PlayAnim(animName, blend, speed);
			playingCinematic = true;
		}
	}
	
	public void PlayCinematicAnimation(string[] animNames)
	{
		// Null and empty names are dropped before queuing.
		mCinematicAnims.Clear();
		foreach(string anim in animNames)
		{
			if(anim != null && anim != string.Empty)
			{
				mCinematicAnims.Add(anim);
			}
		}
		if(PlayNextCinematicAnim())
		{
			playingCinematic = true;
		}
	}
	
	void animDoneCallback(string animName)
	{
		if(playingCinematic)
		{
			// Any clip name containing "loot_01" adds a ScavengingCameraPanner to the rig and
			// starts scavenging if a grab manager exists; the queue is not advanced in this case.
			if(animName.Contains("loot_01"))
			{
				Get().gameObject.AddComponent<ScavengingCameraPanner>();
				if(ScavengeGrabManager.Exists())
				{
					ScavengeGrabManager.Get().StartScavenge();
				}
			}
			else
			{
				// When the queue is empty, nothing new plays and playingCinematic stays true.
				PlayNextCinematicAnim();
			}
		}
	}
	
	public Vector3 GetDefaultPosition()
	{	
		return mDefaultPosition;
	}
	
	public Quaternion GetDefaultOrientation()
	{	
		return mDefaultOrientation;
	}
	
	// Blood Splatter
	public void SpawnBloodSplatter()
	{
		// Only one splatter exists at a time; any previous one is destroyed first.
		DestroyBloodSplatterObject();
		
		mBloodSplatterObject = Instantiate(bloodSplatterEffect) as GameObject;
		// Parented to the camera with a zeroed local transform so the effect stays fixed in view.
		mBloodSplatterObject.transform.parent = cameraGameObject.transform;
		mBloodSplatterObject.transform.localPosition = Vector3.zero;
		mBloodSplatterObject.transform.localRotation = Quaternion.identity;
	}
	
	public void DestroyBloodSplatterObject()
	{
		if(mBloodSplatterObject != null)
		{
			GameObject.Destroy(mBloodSplatterObject);
			mBloodSplatterObject = null;
		}
	}
	
	//Animation Stuff
	private void  UpdateAnimSpeed(float newAnimSpeed) 
	{
		mAnimSpeed = newAnimSpeed;
		animPlayer.currAnimSpeed = newAnimSpeed;
	}
	
	// Hero Action
	public void OnHeroAction(HeroActionsEnum action, bool isEnder = false)
	{
		if(actionAnimLockout)
		{
			return;
		}
		string anim = null;
		if(useBossAlternates)
		{
			anim = GetAnimFromPlayerActionBoss(action);
		}
		else
		{
			anim = GetAnimFromPlayerAction(action);
		}
		if(isEnder && anim != null)
		{
			// Example: eHA_SwipeUp outside boss mode becomes "b_to_t_ender"; the player must have
			// a clip with that name.
			anim += "_ender";
		}
		if(anim != null && anim.Length > 0)
		{	
			animPlayer.PlayAnim(anim, defaultBlendSpeed, mAnimSpeed);
			playingCinematic = false;
		}
	}
	
	public void OnHeroPerfectActionAnim(string anim)
	{
		if(anim != null && anim.Length > 0)
		{
			animPlayer.PlayAnim(anim, 0.0f, mAnimSpeed);
			playingCinematic = false;
		}
	}
	
	public void OnHeroActionFinish(HeroActionsEnum action)
	{
		if(actionAnimLockout)
		{
			return;
		}
		string anim = null;
		if(useBossAlternates)
		{
			anim = GetAnimFromFinishedPlayerActionBoss(action);
		}
		else
		{
			anim = GetAnimFromFinishedPlayerAction(action);
		}
		if(anim != null && anim.Length > 0)
		{	
			animPlayer.PlayAnim(anim, defaultBlendSpeed, mAnimSpeed);
			playingCinematic = false;
		}
	}
	
	// Hero Recoil
    public void OnHeroRecoil(EEnemyAttackDirections attack, string recoilAnimName)
    {
		if(actionAnimLockout)
		{
			return;
		}
		string anim = null;
        if(!string.IsNullOrEmpty(recoilAnimName))
		{
			anim = recoilAnimName;
		}
		else if(useBossAlternates)
		{
			anim = GetAnimFromEnemyAttackBoss(attack);
		}
		else
		{
			anim = GetAnimFromEnemyAttack(attack);
		}
        if(anim != null && anim.Length > 0)
		{
			animPlayer.PlayAnim(anim, recoilBlendSpeed, mAnimSpeed);
			playingCinematic = false;
		}
    }
	
	// Hero Block Recoil
	public void OnHeroBlockRecoil()
	{
		if(actionAnimLockout)
		{
			return;
		}
		string anim = null;
		if(useBossAlternates)
		{
			anim = GetAnimFromPlayerBlockBoss();
		}
		else
		{
			anim = GetAnimFromPlayerBlock();
		}
	    if(anim != null && anim.Length > 0)
		{
			animPlayer.PlayAnim(anim, recoilBlendSpeed, mAnimSpeed);
			playingCinematic = false;
		}
	}
	
	// Default Idle
	public void OnHeroIdle()
	{
		if(actionAnimLockout)
		{
			return;
		}
		
		if(animPlayer.IsPlaying("idle"))
		{
			return;
		}
		
		if(playingCinematic)
		{
			// Coming out of a cinematic, idle cuts in with no blend and uses the two-argument
			// PlayAnim, so mAnimSpeed is not passed.
			animPlayer.PlayAnim("idle", 0.0f);
		}
		else
		{
			animPlayer.PlayAnim("idle", idleBlendSpeed, mAnimSpeed);
		}
		playingCinematic = false;
		
		// Half of the time idle starts at its midpoint, presumably to vary where the loop begins.
		if(Random.value >= 0.5f)
		{
			animPlayer.currAnimNormalizedTime = 0.5f;
		}
	}
	
	// From Finished Player Action
	private string GetAnimFromFinishedPlayerAction(HeroActionsEnum action)
	{
		switch(action)
		{
			case HeroActionsEnum.eHA_DodgeLeft:			return "dodge_left_recover";
			case HeroActionsEnum.eHA_DodgeRight:		return "dodge_right_recover";
			case HeroActionsEnum.eHA_Block:				return "block_end";
			default: return null;
		}
	}
	
	// From Enemy Attack
	private string GetAnimFromEnemyAttack(EEnemyAttackDirections attack)
	{
		switch(attack)
		{
			case EEnemyAttackDirections.Down:			return "recoil_down";
			// Recoil names are mirrored against the attack side: an attack from Left plays
			// "recoil_right".
			case EEnemyAttackDirections.Left:			return "recoil_right";
			case EEnemyAttackDirections.Right:			return "recoil_left";
			case EEnemyAttackDirections.Up:				return "recoil_up";
			default: return null;
		}
	}
	
	// From Player Action
	private string GetAnimFromPlayerAction(HeroActionsEnum action)
	{
		switch(action)
		{
			case HeroActionsEnum.eHA_DodgeLeft:			return "dodge_left";
			case HeroActionsEnum.eHA_DodgeRight:		return "dodge_right";
			case HeroActionsEnum.eHA_Block:				return "block_start";
			case HeroActionsEnum.eHA_SwipeUp:			return "b_to_t";
			// Outside boss mode, diagonal swipes fall back to the horizontal sweep on the same
			// side; boss mode has its own diagonal clips.
			case HeroActionsEnum.eHA_SwipeUpLeft:		return "r_to_l";
			case HeroActionsEnum.eHA_SwipeLeft:			return "r_to_l";
			case HeroActionsEnum.eHA_SwipeDownLeft:		return "r_to_l";
			case HeroActionsEnum.eHA_SwipeDown:			return "t_to_b";
			case HeroActionsEnum.eHA_SwipeDownRight:	return "l_to_r";
			case HeroActionsEnum.eHA_SwipeRight:		return "l_to_r";
			case HeroActionsEnum.eHA_SwipeUpRight:		return "l_to_r";
			default: return null;
		}
	}
	
	// From Player Block
	private string GetAnimFromPlayerBlock()
	{
		return "block_recoil";
	}
	
	//BOSS ANIMS
	
	// Boss: From Finished Player Action
	private string GetAnimFromFinishedPlayerActionBoss(HeroActionsEnum action)
	{
		switch(action)
		{
			case HeroActionsEnum.eHA_DodgeLeft:			return "dodge_left_recover_b";
			case HeroActionsEnum.eHA_DodgeRight:		return "dodge_right_recover_b";
			// Falls back to the normal mapping, so Block still returns "block_end".
			default: return GetAnimFromFinishedPlayerAction(action);
		}
	}
	
	// Boss: From Enemy Attack
	private string GetAnimFromEnemyAttackBoss(EEnemyAttackDirections attack)
	{
		switch(attack)
		{
			case EEnemyAttackDirections.Left:			return "recoil_right_b";
			case EEnemyAttackDirections.Right:			return "recoil_left_b";
            // A Down attack in boss mode may play a dodge recoil instead of "recoil_down".
            case EEnemyAttackDirections.Down:           return GetDodgeRecoilIfApplicable();
			default: return GetAnimFromEnemyAttack(attack);
		}
	}
    
    private string GetDodgeRecoilIfApplicable()
    {
        // Reuses the hero recoil state's clip name only if it is one of the two boss dodge
        // recoils; otherwise it returns "recoil_down".
        string checkLastDodge = CombatManager.Get().hero.heroFSM.getRecoilState().GetRecoilAnimName();
        if(checkLastDodge == "dodge_right_recoil_b")
        {
            return "dodge_right_recoil_b";
        }
        else if(checkLastDodge == "dodge_left_recoil_b")
        {
            return "dodge_left_recoil_b";
        }
        return GetAnimFromEnemyAttack(EEnemyAttackDirections.Down);
    }
	
	// Boss: From Player Action
	private string GetAnimFromPlayerActionBoss(HeroActionsEnum action)
	{
		switch(action)
		{
			case HeroActionsEnum.eHA_DodgeLeft:			return "dodge_left_b";
			case HeroActionsEnum.eHA_DodgeRight:		return "dodge_right_b";
			
			case HeroActionsEnum.eHA_SwipeUp:			return "b_to_t_b";
			case HeroActionsEnum.eHA_SwipeUpLeft:		return "br_to_tl_b";
			case HeroActionsEnum.eHA_SwipeLeft:			return "r_to_l_b";
			case HeroActionsEnum.eHA_SwipeDownLeft:		return "tr_to_bl_b";
			case HeroActionsEnum.eHA_SwipeDown:			return "t_to_b_b";
			case HeroActionsEnum.eHA_SwipeDownRight:	return "tl_to_br_b";
			case HeroActionsEnum.eHA_SwipeRight:		return "l_to_r_b";
			case HeroActionsEnum.eHA_SwipeUpRight:		return "bl_to_tr_b";
			// Block is not overridden here, so it returns "block_start".
			default: return GetAnimFromPlayerAction(action);
		}
	}
	
	// Boss: From Player Block
	private string GetAnimFromPlayerBlockBoss()
	{	
		// Reuses the hero block state's current clip when it is one of the three boss block
		// recoils; otherwise it returns "block_recoil".
		string currentAnim = CombatManager.Get().hero.heroFSM.getBlockState().GetCurrentBlockAnim();
		if(currentAnim == "block_recoil_b")
		{
			return "block_recoil_b";
		}
		else if(currentAnim == "block_recoil_left_b")
		{
			return "block_recoil_left_b";
		}
		else if(currentAnim == "block_recoil_right_b")
		{
			return "block_recoil_right_b";
		}
		
		return GetAnimFromPlayerBlock();
	}
}
