/*
 * Checks small standalone scripts in a bare scene: BasicAnimPlayer's parenting, clip queue and
 * self-destruction, blood_squirt's spawn on trigger, HierarchyTraversalUtil.SearchHierarchy, and
 * the ranges of the random-curve helpers.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ScriptTests
{
	/// <summary>
	/// Receives the Hit animation event and records the clip name each event carries.
	/// </summary>
	class EventCounter : MonoBehaviour
	{
		public List<string> events = new List<string>();
		void Hit(string what) { events.Add(what); }
	}

	/// <summary>
	/// Builds a clip with one Hit event at half its length, carrying the clip's name, so a 0.5
	/// second clip fires its event at 0.25 seconds.
	/// </summary>
	static AnimationClip Clip(string name, float length)
	{
		AnimationClip clip = new AnimationClip();
		clip.name = name;
		clip.length = length;
		AnimationEvent hit = new AnimationEvent();
		hit.time = length / 2;
		hit.functionName = "Hit";
		hit.stringParameter = name;
		clip.AddEvent(hit);
		return clip;
	}

	[Fact]
	public void BasicAnimPlayerPlaysThenQueuesThenDestroysItself()
	{
		Game.Open();
		GameObject bone = new GameObject("Bone");
		bone.transform.position = new Vector3(1, 2, 3);
		GameObject fx = new GameObject("Fx");
		// The object stays inactive while its components are configured, so the player starts only
		// once its fields are set.
		fx.active = false;
		Animation animation = fx.AddComponent<Animation>();
		animation.AddClip(Clip("intro", 0.5f), "intro");
		animation.AddClip(Clip("loop", 0.5f), "loop");
		EventCounter counter = fx.AddComponent<EventCounter>();
		BasicAnimPlayer player = fx.AddComponent<BasicAnimPlayer>();
		player.objectToParentTo = "Bone";
		player.animsToPlay = new List<string> { "intro", "loop" };
		player.destroyOnAnimsFinished = true;
		fx.active = true;

		// After two frames the effect sits under Bone at Bone's position (1, 2, 3) with intro
		// playing. Twenty-five frames later both clips have fired their events in order and loop
		// is playing. Twenty more frames and the object is gone, which Unity's == null reports for
		// destroyed objects.
		Engine.Run(2);
		Assert.Same(bone.transform, fx.transform.parent);
		Assert.Equal(new Vector3(1, 2, 3), fx.transform.position);
		Assert.True(animation.IsPlaying("intro"));
		Engine.Run(25);
		Assert.Equal(new List<string> { "intro", "loop" }, counter.events);
		Assert.True(animation.IsPlaying("loop"));
		Engine.Run(20);
		Assert.True(fx == null);
	}

	[Fact]
	public void BloodSquirtSpawnsItsPrefabOnTrigger()
	{
		Game.Open();
		GameObject splat = new GameObject("BloodSplat");
		blood_squirt squirt = new GameObject("Squirt").AddComponent<blood_squirt>();
		squirt.prefab = splat;
		squirt.OnTriggerEnter(null);
		Assert.NotNull(GameObject.Find("BloodSplat(Clone)"));
	}

	[Fact]
	public void SearchHierarchyFindsEachNameBelowTheObject()
	{
		Game.Open();
		GameObject root = new GameObject("Hero");
		GameObject arm = new GameObject("Arm");
		arm.transform.parent = root.transform;
		GameObject hand = new GameObject("Hand");
		hand.transform.parent = arm.transform;
		// A second Hand outside the hierarchy must not be returned. Results follow the order of
		// the names, a missing name gives null, and the root itself counts as a match.
		new GameObject("Hand");
		GameObject[] found = HierarchyTraversalUtil.SearchHierarchy(new string[] { "Hand", "Foot", "Hero" }, root);
		Assert.Same(hand, found[0]);
		Assert.Null(found[1]);
		Assert.Same(root, found[2]);
	}

	[Fact]
	public void RandomCurvesStayInTheirRanges()
	{
		UnityEngine.Random random = new UnityEngine.Random();
		// Fifty draws of each helper, since a single draw in range would prove little.
		for(int i = 0; i < 50; ++i)
		{
			Assert.InRange(random.RandomCurve(3, 10), 0, 9);
			Assert.InRange(random.RandomCurveWeighted(10f, 20f, 40f), 10f, 40f);
			Assert.InRange(random.RandomCurveWeighted(10, 20, 40, 0.5f), 10, 40);
		}
	}
}
