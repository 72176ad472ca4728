using System;
using System.Collections.Generic;
using UnityEngine;

public class Behemoth2BrainData : MonoBehaviour
{
	[Serializable]
	public class Behemoth2BreakableCombos
	{
		public int comboId = 0;
		public int moveId = 0;
	}
	[Serializable]
	public class BehemothCamOverrides
	{
		public int moveID = 0;
		public string CameraOverride = string.Empty;
	}
	
	//Store a list of Health thresholds that decide when to advance to the next round.
	public float[] mHPFractionToAdvanceStage = null;
	//Store a list of the animations to go through when the stage is to tranision.
	public string[] mStageTransitionAnims = null;
	/// <summary>
	/// Each entry pairs a combo ID with a move ID; both default to 0.
	/// </summary>
	public List<Behemoth2BreakableCombos> mBreakableCombos = new List<Behemoth2BreakableCombos>();
	/// <summary>
	/// Each entry pairs a move ID with the name of a camera override, which defaults to empty.
	/// </summary>
	public List<BehemothCamOverrides> mCameraOverrides = new List<BehemothCamOverrides>();
	/// <summary>
	/// Defaults to three stages unless set in the inspector.
	/// </summary>
	public int mStageCount = 3;
	
	//Store a set of effects.
	public GameObject mGunBone = null;
	public GameObject mGunChargeFX = null;
	public GameObject mGunFireFX = null;
	public GameObject mGunGroundFX = null;
	public GameObject mOrbFX = null;
	public GameObject[] mOrbBones = null;
	public GameObject mOrbHitsFX = null;
}
