/*
 * Checks the helpers around a fight without playing one out. The speed-up test loads a fight,
 * presses the cutscene button by touch and compares animation speeds. The texture test reads the
 * enemy's materials after loading. The animation test loads a scene that spawns characters with no
 * controllers or combat manager. The destroyer test builds DestroyerScript objects in an empty
 * world and counts frames until each one disappears.
 */
using System;
using UnityEngine;
using Xunit;

// The fight's helpers: the cutscene speed-up, the difficulty textures, the animation overrider, the destroyer.
public class FightHelperTests
{
	[Fact]
	public void HoldingTheSpeedUpButtonPlaysTheIntroFaster()
	{
		Fight.Load();
		CombatCinematicManager cinematics = Fight.Combat.mCinematicManager;
		Assert.Equal(GameObject.Find("SpeedupButton").GetComponent<BriteviaButton>(), cinematics.mSpeedupButton);
		EnemyCardMenu.instance.OnContinue();
		Engine.Run(1);
		// The speed-up button becomes active one frame after continuing from the enemy card, once
		// the intro cinematic has begun.
		Assert.True(cinematics.mSpeedupCutsceneObject.active);

		Vector2 p = Fight.OnScreen(cinematics.mSpeedupButton.gameObject);
		Engine.Touch(p, TouchPhase.Began);
		Engine.Frame();
		// A held touch needs the began frame plus a stationary frame before the speed-up applies.
		Engine.Touch(p, TouchPhase.Stationary);
		Engine.Frame();
		Assert.Equal(cinematics.mSpeedupScale, Fight.Enemy.animPlayer.currAnimSpeed);
		Assert.Equal(cinematics.mSpeedupScale, CameraController.Get().animPlayer.currAnimSpeed);
		Engine.Run(2);
		// The speed-up covers the enemy's and the camera's animations, while the hero's speed
		// stays at 1.0.
		Assert.Equal(1.0f, Fight.Hero.animPlayer.currAnimSpeed);
		Fight.RunUntil(() => Fight.Combat.mCurrentCombatState == CombatStateEnum.Combat);
		// The button is hidden again once the fight has reached combat.
		Assert.False(cinematics.mSpeedupCutsceneObject.active);
	}

	[Fact]
	public void TheEnemyWearsTheTexturesOfItsPersonality()
	{
		Fight.Load(EEnemyType.Doctor_Easy);
		// Doctor_Easy loads the easy body and mask textures on the named child renderers.
		Assert.Equal("Doctor_Body_Easy", Fight.Enemy.transform.Find("Body").renderer.material.GetTexture("_MainTex").name);
		Assert.Equal("Doctor_Mask_Easy", Fight.Enemy.transform.Find("Mask").renderer.material.GetTexture("_MainTex").name);
	}

	[Fact]
	public void TheAnimationOverriderPlaysACharactersClipsInTurnWithoutTheFight()
	{
		Game.Boot();
		Application.LoadLevel("AnimationTest");
		Engine.Run(1);
		GameObject doctor = GameObject.Find("Doctor(Clone)");
		// The animation test scene spawns characters without their controllers and never starts a
		// combat manager.
		Assert.Null(doctor.GetComponent<EnemyController>());
		Assert.Null(GameObject.Find("Hero_Normal(Clone)").GetComponent<HeroController>());
		Assert.False(CombatManager.IsInitialized());
		TaggedAnimPlayer player = doctor.GetComponent<TaggedAnimPlayer>();
		Assert.Equal("idle", player.currAnim);
		// The result is not asserted here, so the check on the next line reports it if the clip
		// never changes within 60 frames.
		Engine.RunUntil(() => player.currAnim != "idle", 60);
		Assert.Equal("intro", player.currAnim);
	}

	/// <summary>
	/// Runs the setup on the new DestroyerScript straight after AddComponent, so its fields are set
	/// before the script's first frame.
	/// </summary>
	static GameObject Destroyer(string name, Action<DestroyerScript> setup)
	{
		GameObject go = new GameObject(name);
		setup(go.AddComponent<DestroyerScript>());
		return go;
	}

	[Fact]
	public void TheDestroyerRemovesItsObjectAfterItsTimeWithoutChildrenOnTheWrongDeviceOrScreenAndWhenItsParticlesEnd()
	{
		// Game.Open gives an empty world with no boot. Quality level 0 makes the device count as
		// low-end, as the lowEnd and highEnd checks expect.
		Game.Open();
		QualitySettings.SetQualityLevel(0);
		GameObject timed = Destroyer("timed", d => d.m_destroyTimeBomb = 1.0f);
		GameObject childless = Destroyer("childless", d => d.m_destroyIfNoChildren = true);
		GameObject child = new GameObject("child");
		child.transform.parent = childless.transform;
		GameObject lowEnd = Destroyer("lowEnd", d => d.m_destroyOnLowEndDevice = true);
		GameObject highEnd = Destroyer("highEnd", d => d.m_destroyOnHighEndDevice = true);
		GameObject fourByThree = Destroyer("fourByThree", d => d.m_destoryIfNot_AspectRatio = DestroyerScript.EAspectRatio.FourByThree);
		GameObject threeByTwo = Destroyer("threeByTwo", d => d.m_destoryIfNot_AspectRatio = DestroyerScript.EAspectRatio.ThreeByTwo);
		GameObject particles = new GameObject("particles");
		particles.AddComponent<ParticleSystem>().duration = 2.0f;
		particles.AddComponent<DestroyerScript>().m_particlesAutoDestroy = true;

		Engine.Run(2);
		// Destroyed Unity objects compare false. The low-end object and the 3:2 object go within
		// two frames, so the test screen counts as 4:3.
		Assert.False(lowEnd);
		Assert.False(threeByTwo);
		Assert.True(highEnd && fourByThree && timed && childless && particles);
		// Once its only child is gone, the childless destroyer removes itself within two frames.
		UnityEngine.Object.Destroy(child);
		Engine.Run(2);
		Assert.False(childless);
		Engine.Run(30);
		Assert.False(timed);
		// After 34 frames the 1-second timer has run out, but the 2-second particle system is
		// still alive; 30 more frames end it.
		Assert.True(particles);
		Engine.Run(30);
		Assert.False(particles);
	}
}
