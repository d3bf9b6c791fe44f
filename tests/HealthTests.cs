/*
 * Tests Health, GolemHealth and HitDamage against heroes from Level. Enemy builds a Health, or a
 * GolemHealth for a boss, with 40 health, 10 exp and a knockback of 1; tests send the damage
 * messages heroes would send, whose amounts come from the hero's Attack values. Deaths are checked
 * through animator state, tag, collider, sorting order, exp reaching heroes and removal; HitDamage
 * through the number objects it makes and its sprite colour.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HealthTests : Level
{
	static Health Enemy(float x, bool boss = false)
	{
		GameObject enemy = Make(boss ? "Boss" : "Enemy", x);
		enemy.AddComponent<Animator>();
		enemy.AddComponent<SpriteRenderer>();
		Box(enemy);
		Health health = boss ? enemy.AddComponent<GolemHealth>() : enemy.AddComponent<Health>();
		health.boss = boss;
		health.health = 40;
		health.expAmount = 10;
		health.knockDistance = 1;
		return health;
	}

	[Fact]
	public void HealthTakesTheHerosHitsDiesAndIsRemoved()
	{
		AudioSource sfx = Sfx();
		GameObject hero = Hero(1, 0);
		Health enemy = Enemy(2);
		Animator animator = enemy.GetComponent<Animator>();
		Run(0.04f);
		// Hero 1's LightHit of 20 takes 40 to 20, and the enemy at x 2 is knocked away from the
		// hero at 0 to x 3.
		enemy.SendMessage("LightDamage", 5);
		Assert.Equal(20, enemy.health);
		Assert.Equal("DAMAGE", animator.state);
		Assert.Equal(3, enemy.transform.position.x);
		// PistolHit 15 leaves 5, and StrongHit 30 then kills it at -25.
		enemy.SendMessage("PistolDamage", 5);
		Assert.Equal(5, enemy.health);
		Assert.StartsWith("Hit", Played(sfx).Single());
		enemy.SendMessage("StrongDamage", 5);
		Run(0.3f);
		Assert.Equal("DEATH", animator.state);
		Assert.Equal("Dead", enemy.tag);
		Assert.False(enemy.GetComponent<BoxCollider>().enabled);
		Assert.Equal(10, hero.GetComponent<Heard>().exp);
		// A hit after death leaves health at -25.
		enemy.SendMessage("LightDamage", 5);
		Assert.Equal(-25, enemy.health);
		Run(0.5f);
		// By 0.8 seconds after the fatal hit the sorting order is 1; the body is still there at
		// 10.6 seconds and gone by 10.8.
		Assert.Equal(1, enemy.GetComponent<SpriteRenderer>().sortingOrder);
		Run(9.8f);
		Assert.True(enemy != null);
		Run(0.2f);
		Assert.True(enemy == null);
	}

	[Fact]
	public void HealthInCoopRewardsTheKillerOrEveryHeroForABoss()
	{
		Coop();
		GameObject hero1 = Hero(1, 0);
		GameObject hero2 = Hero(2, 0, 1);
		Health enemy = Enemy(2);
		Health boss = Enemy(5, true);
		Run(0.04f);
		// In coop the plain enemy's exp rises from 10 to 15 and the boss's health from 40 to 60,
		// both by half.
		Assert.Equal(15, enemy.expAmount);
		Assert.Equal(60, boss.health);
		hero2.GetComponent<PlayerHeath>().health = 0;
		hero2.GetComponent<Attack>().LightHit = 50;
		Run(0.04f);
		enemy.SendMessage("LightDamage2", 0);
		Assert.Equal(30, enemy.health);
		enemy.health = 0;
		boss.health = 0;
		Run(0.3f);
		// Hero 1 gets the boss's 10; hero 2, whose LightDamage2 hit the plain enemy, gets that 15
		// plus the boss's 10, 25 in all.
		Assert.Equal(10, hero1.GetComponent<Heard>().exp);
		Assert.Equal(25, hero2.GetComponent<Heard>().exp);
	}

	// An enemy with a number object for each value, tagged Number and named after the field.
	static HitDamage Numbers()
	{
		GameObject enemy = Make("Enemy", 0, 2);
		enemy.AddComponent<SpriteRenderer>();
		HitDamage hits = enemy.AddComponent<HitDamage>();
		foreach (var field in typeof(HitDamage).GetFields().Where(f => f.FieldType == typeof(GameObject)))
			field.SetValue(hits, Host.Prefab(new GameObject(field.Name) { tag = "Number" }));
		return hits;
	}

	[Fact]
	public void HitDamageShowsTheHitsNumberAndFlashes()
	{
		Hero(1, 0);
		HitDamage hits = Numbers();
		Run(0.04f);
		// The number appears between 0.06 and 0.12 seconds later; twenty matches hero 1's
		// LightHit, and it sits at z 3.5 for an enemy at z 2.
		hits.SendMessage("HitDamage1");
		Run(0.06f);
		Assert.True(GameObject.FindWithTag("Number") == null);
		Run(0.06f);
		GameObject number = GameObject.FindWithTag("Number");
		Assert.Equal("twenty", number.name);
		Assert.Equal(3.5f, number.transform.position.z);
		hits.SendMessage("Flash");
		// Flash tints the sprite, which is white again by 0.24 seconds.
		Run(0.1f);
		Assert.NotEqual(Color.white, hits.spriteRenderer.color);
		Run(0.14f);
		Assert.Equal(Color.white, hits.spriteRenderer.color);
	}

	[Fact]
	public void HitDamageOutsideOneToThirtyNineKeepsThePreviousNumber()
	{
		Coop();
		Hero(1, 0);
		GameObject hero2 = Hero(2, 0, 1);
		HitDamage hits = Numbers();
		Run(0.04f);
		hits.SendMessage("HitDamage22");
		Assert.Equal("fifteen", hits.hitDamage.name);
		// With hero 2's LightHit at 0.5, outside 1 to 39, HitDamage12 leaves fifteen in place.
		hero2.GetComponent<Attack>().LightHit = 0.5f;
		Run(0.04f);
		hits.SendMessage("HitDamage12");
		Assert.Equal("fifteen", hits.hitDamage.name);
	}
}
