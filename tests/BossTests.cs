/*
 * Tests the MechBoss and StoneGolem scripts on one shared build: a boss with 300 GolemHealth, a
 * trigger scanner child and up to four targets, facing heroes placed by Level. Boss<T> fills
 * either type through dynamic binding and reflection, so each theory runs the same scene for both.
 * Tests then advance 0.02-second frames and read the animator state, the boss's x, the clips on
 * the SFX source and the heroes' health and messages.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BossTests : Level
{
	/// <summary>
	/// Set in the constructor, which runs after Level's constructor has cleared the scene, so
	/// Played lists only this test's clips.
	/// </summary>
	readonly AudioSource sfx;

	public BossTests() { sfx = Sfx(); }

	// A boss at x 10 with its GolemHealth, its BossScanner child three units wide, and targets at the
	// given x, the third and fourth two units off the lane.
	static dynamic Boss<T>(float speed, params float[] targets) where T : MonoBehaviour, new()
	{
		GameObject owner = Make("Boss", 10);
		owner.AddComponent<Animator>();
		Box(owner);
		GolemHealth health = owner.AddComponent<GolemHealth>();
		health.boss = true;
		health.health = 300;
		// dynamic lets the same assignments reach fields of MechBoss or StoneGolem; a field the
		// type lacks fails only at run time.
		dynamic boss = owner.AddComponent<T>();
		boss.idleBoss = Make();
		boss.boss2 = owner;
		boss.boss = owner.transform;
		boss.speed = speed;
		boss.smashTime = 1;
		boss.damage = 10;
		boss.range = 2;
		GameObject scanner = Make("Untagged", 10);
		scanner.transform.parent = owner.transform;
		boss.targetScript = scanner.AddComponent<BossScanner>();
		// Box gives a depth of 1; a depth of 4 spans z from -2 to 2, so heroes at z -1 fall
		// inside, while x spans 8.5 to 11.5.
		Box(scanner, 3, true).size = new Vector3(3, 3, 4);
		for (int i = 0; i < targets.Length; i++)
			typeof(T).GetField("target" + (i + 1)).SetValue(boss, Make("Untagged", targets[i], i < 2 ? 0 : 2).transform);
		return boss;
	}

	static string State(dynamic boss) { return ((Animator)boss.animator).state; }
	static float X(dynamic boss) { return ((Transform)boss.transform).position.x; }

	[Fact]
	public void MechBossFiresSmashesAndCirclesBack()
	{
		Hero(1, -20);
		dynamic boss = Boss<MechBoss>(2, 10, 6, 4, 8);
		Run(0.1f);
		Assert.Equal("RANGED", State(boss));
		Run(2.5f);
		// At 2.6 seconds the mech is still at its start; at speed 2 it then covers the 4 units to
		// target2 by 5.2 seconds.
		Assert.Equal(10, X(boss));
		Run(2.6f);
		Assert.Equal(6, X(boss), 3);
		Assert.Equal("ATTACK2", State(boss));
		Run(0.4f);
		Assert.Equal(new[] { "Smash1" }, Played(sfx));
		Run(1.4f);
		Assert.InRange(X(boss), 4.8f, 5.2f);
		Run(2.8f);
		Assert.Equal(10, X(boss), 3);
		Assert.Equal("RANGED", State(boss));
	}

	[Fact]
	public void StoneGolemWaitsSmashesAndWalksBack()
	{
		Hero(1, -20);
		dynamic boss = Boss<StoneGolem>(2, 10, 6);
		Run(0.9f);
		// The golem stands idle at its start for at least 0.9 seconds, then reaches x 6 by 3.1
		// seconds.
		Assert.Equal(10, X(boss));
		Assert.Equal("IDLE", State(boss));
		Run(2.2f);
		Assert.Equal(6, X(boss), 3);
		Assert.Equal("ATTACK2", State(boss));
		Run(0.5f);
		Assert.Equal(new[] { "Smash1" }, Played(sfx));
		Run(3.5f);
		Assert.Equal(10, X(boss), 3);
	}

	[Theory]
	[InlineData(true, 6, 2, 7, 1.5f)]
	[InlineData(false, 3.5f, 3, 4, 2.5f)]
	public void BossSpeedsUpAtAHalfAndAThirdOfItsHealth(bool mech, float halfSpeed, float halfSmash, float thirdSpeed, float thirdSmash)
	{
		Hero(1, -20);
		// Health 300 halves at 150: 151 leaves speed 2, 150 sets halfSpeed and halfSmash (mech 6
		// and 2, golem 3.5 and 3), and 100 sets the third values.
		dynamic boss = mech ? Boss<MechBoss>(2, 20, 20, 20, 20) : Boss<StoneGolem>(2, 20, 20);
		GolemHealth health = ((GameObject)boss.gameObject).GetComponent<GolemHealth>();
		Run(0.04f);
		health.health = 151;
		Run(0.02f);
		Assert.Equal(2, boss.speed);
		health.health = 150;
		Run(0.02f);
		Assert.Equal(halfSpeed, boss.speed);
		Assert.Equal(halfSmash, boss.smashTime);
		health.health = 100;
		Run(0.02f);
		Assert.Equal(thirdSpeed, boss.speed);
		Assert.Equal(thirdSmash, boss.smashTime);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void BossSwingsAtAHeroItsScannerSees(bool mech)
	{
		// At x 5 the hero's box, 4.5 to 5.5, misses the scanner; moved to 8.5 its box, 8 to 9,
		// overlaps it, so player reads 1.
		GameObject hero = Hero(1, 5, -1);
		dynamic boss = mech ? Boss<MechBoss>(0, 20, 20, 20, 20) : Boss<StoneGolem>(0, 20, 20);
		Run(0.5f);
		Assert.Equal(0, boss.targetScript.player);
		Assert.Equal(100, HealthOf(hero));
		hero.transform.position = new Vector3(8.5f, 0, -1);
		Run(0.1f);
		Assert.Equal(1, boss.targetScript.player);
		Assert.Equal("ATTACK1", State(boss));
		Assert.StartsWith("Swing", Played(sfx).Single());
		// The swing takes the boss's damage of 10 from the hero's 100.
		Assert.Equal(90, HealthOf(hero));
		Assert.Contains("farleft", HeardBy(hero));
		hero.transform.position = new Vector3(5, 0, -1);
		Run(0.1f);
		Assert.Equal(0, boss.targetScript.player);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void BossRaysPassLayerEightAndHitTheHeroInItsLane(bool mech)
	{
		// The layer-8 box at x 9.2 sits between the boss at 10 and the hero at 8.5; the hero still
		// loses 10, so the ray must pass that layer.
		GameObject hero = Hero(1, 8.5f);
		GameObject excluded = Make("Untagged", 9.2f);
		excluded.layer = 8;
		Box(excluded, 0.2f);
		if (mech) Boss<MechBoss>(0, 20, 20, 20, 20); else Boss<StoneGolem>(0, 20, 20);
		Run(0.1f);
		Assert.Equal(90, HealthOf(hero));
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void BossBreaksTheShieldOfTheHeroItsParentNames(bool mech)
	{
		Coop();
		Hero(1, -20).GetComponent<Shield>().shieldOn = true;
		GameObject hero2 = Hero(2, 8.5f, -1);
		hero2.GetComponent<Shield>().shieldOn = true;
		// This Shield-tagged box lies between the boss and hero2 and is hero2's child, so the hit
		// lands on the shield of its parent.
		GameObject shield = Make("Shield", 9.1f, -1);
		Box(shield, 0.2f);
		shield.transform.parent = hero2.transform;
		dynamic boss = mech ? Boss<MechBoss>(0, 20, 20, 20, 20) : Boss<StoneGolem>(0, 20, 20);
		Run(0.1f);
		Assert.False(hero2.GetComponent<Shield>().shieldOn);
		// FindWithTag("Player") finds hero 1, whose shield stays up, since Hero tags player 2 as
		// Player2.
		Assert.True(GameObject.FindWithTag("Player").GetComponent<Shield>().shieldOn);
		Assert.Equal(100, HealthOf(hero2));
		Assert.Contains("knockleft", HeardBy(hero2));
		Assert.Contains(Played(sfx), c => c.StartsWith("Block"));
	}
}
