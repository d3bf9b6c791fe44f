/*
 * Tests EnemyAI and EnmBullet with enemies and bullets built here and heroes from Level. Enemy
 * sets twoplayerMulti to 2, which the coop tests see doubling speed and damage, and gives right
 * and left scales that tests compare with localScale to read facing. The Camera1 made in the
 * constructor is the one whose bossEnabled the ranged test switches. Checks read positions, hero
 * health, Heard messages and played clips after 0.02-second frames.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests : Level
{
	readonly AudioSource sfx;
	readonly Camera1 camera;

	public EnemyTests()
	{
		sfx = Sfx();
		camera = Camera();
	}

	/// <summary>
	/// Each enemy gets a box of width 1; speed 0 makes it stand still.
	/// </summary>
	static EnemyAI Enemy(float x, float speed = 2)
	{
		GameObject enemy = Make("Enemy", x);
		enemy.AddComponent<Animator>();
		Box(enemy);
		EnemyAI ai = enemy.AddComponent<EnemyAI>();
		ai.speed = speed;
		ai.damage = 10;
		ai.twoplayerMulti = 2;
		ai.animWait = 0.2f;
		ai.right = new Vector3(1, 1, 1);
		ai.left = new Vector3(-1, 1, 1);
		return ai;
	}

	[Fact]
	public void EnemyChasesStopsAtMinDistAndStrikesTheHero()
	{
		GameObject hero = Hero(1, 0);
		EnemyAI enemy = Enemy(5);
		Run(0.5f);
		// At speed 2 for 0.5 seconds the enemy from x 5 has gone about 1 unit toward the hero at
		// 0, facing left.
		Assert.InRange(enemy.transform.position.x, 3, 4.5f);
		Assert.True(enemy.transform.localScale == enemy.left);
		Run(3);
		// It stops at about x 1.5, to one decimal, strikes once for 10 and knocks the hero left.
		Assert.Equal(1.5f, enemy.transform.position.x, 1);
		Assert.Equal(90, HealthOf(hero));
		Assert.Contains("knockleft", HeardBy(hero));
		Assert.Contains(enemy.GetComponent<Animator>().state, new[] { "ATTACK1", "ATTACK2" });
		Assert.StartsWith("Swing", Played(sfx).Single());
	}

	[Theory]
	[InlineData(true, 100)]
	[InlineData(false, 90)]
	public void EnemyIsBlockedOnlyByAShieldFacingIt(bool facingRight, float health)
	{
		GameObject hero = Hero(1, 0);
		Shield shield = hero.GetComponent<Shield>();
		shield.shieldOn = true;
		shield.facingRight = facingRight;
		// Facing right faces this enemy, so the shield takes the blow and a Block clip plays;
		// facing left, the hero loses 10.
		Enemy(1.5f);
		Run(1.5f);
		Assert.Equal(health, HealthOf(hero));
		Assert.Equal(facingRight, Played(sfx).Any(c => c.StartsWith("Block")));
		Assert.Contains("knockleft", HeardBy(hero));
	}

	[Fact]
	public void EnemyFlashPutsOffTheNextStrike()
	{
		Hero(1, 0);
		EnemyAI enemy = Enemy(1.5f);
		// The enemy starts within reach; after the Flash at 1.8 seconds only one strike has
		// sounded by 3.3 seconds, and a second comes by 4.3.
		Run(1.8f);
		enemy.SendMessage("Flash");
		Run(1.5f);
		Assert.Single(Played(sfx));
		Run(1);
		Assert.Equal(2, Played(sfx).Count);
	}

	[Fact]
	public void EnemyInCoopScalesWhileBothHeroesLiveAndThenTakesTheSurvivor()
	{
		Coop();
		GameObject hero1 = Hero(1, 0);
		GameObject hero2 = Hero(2, 0, 1);
		// With both heroes alive, speed 2 becomes 4 and damage 10 becomes 20; once hero 1 has no
		// health, both return and the enemy turns to hero 2.
		EnemyAI enemy = Enemy(8);
		Run(0.04f);
		Assert.Equal(4, enemy.speed);
		Assert.Equal(20, enemy.damage);
		hero1.GetComponent<PlayerHeath>().health = 0;
		Run(0.04f);
		Assert.Equal(2, enemy.speed);
		Assert.Equal(10, enemy.damage);
		Assert.True(enemy.target == hero2.transform);
	}

	[Fact]
	public void EnemyInCoopTargetsTheNearerHeroEachFrame()
	{
		Coop();
		GameObject hero1 = Hero(1, 5);
		GameObject hero2 = Hero(2, 2);
		// From x 10: distances 5 against 8 pick hero 1, 8 against 5 pick hero 2, 4.9 against 4.5
		// keep hero 2, and 220 against 230 switch back to hero 1.
		EnemyAI enemy = Enemy(10, 0);
		Run(0.04f);
		Assert.True(enemy.target == hero1.transform);
		hero1.transform.position = new Vector3(2, 0, 0);
		hero2.transform.position = new Vector3(5, 0, 0);
		Run(0.04f);
		Assert.True(enemy.target == hero2.transform);
		hero1.transform.position = new Vector3(5.1f, 0, 0);
		hero2.transform.position = new Vector3(5.5f, 0, 0);
		Run(0.04f);
		Assert.True(enemy.target == hero2.transform);
		hero1.transform.position = new Vector3(230, 0, 0);
		hero2.transform.position = new Vector3(240, 0, 0);
		Run(0.04f);
		Assert.True(enemy.target == hero1.transform);
	}

	[Fact]
	public void EnemyCrowdedByTwoOthersStopsUntilTheyLeave()
	{
		Hero(1, 0);
		EnemyAI enemy = Enemy(5);
		// Two still enemies 0.3 and 0.6 units to its right pin the moving one at x 5; once sent
		// far off, it walks toward the hero.
		EnemyAI other1 = Enemy(5.3f, 0);
		EnemyAI other2 = Enemy(5.6f, 0);
		Run(0.5f);
		Assert.Equal(5, enemy.transform.position.x);
		other1.transform.position = new Vector3(50, 0, 0);
		other2.transform.position = new Vector3(60, 0, 0);
		Run(0.5f);
		Assert.True(enemy.transform.position.x < 5);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void RangedEnemyShootsWithinEightUnitsUnlessMadeDuringTheBoss(bool bossEnabled)
	{
		camera.bossEnabled = bossEnabled;
		Hero(1, 0);
		GameObject bullet = Make("Bullet");
		bullet.AddComponent<Rigidbody>();
		Box(bullet, 0.3f);
		// Nine units off, nothing is fired in a second; at x 8 a leftward bullet appears within
		// 0.7 seconds, unless bossEnabled was set before the enemy was made.
		EnemyAI enemy = Enemy(9, 0);
		enemy.rangedPercentage = 1;
		enemy.shootForce = 25000;
		enemy.bulletPrefab = Host.Prefab(bullet).transform;
		enemy.myMuzzle = enemy.transform;
		Run(1);
		Assert.True(GameObject.FindWithTag("Bullet") == null);
		enemy.transform.position = new Vector3(8, 0, 0);
		Run(0.7f);
		GameObject fired = GameObject.FindWithTag("Bullet");
		Assert.Equal(bossEnabled, fired == null);
		if (!bossEnabled) Assert.True(fired.GetComponent<Rigidbody>().velocity.x < 0);
	}

	// A bullet at x 2 flying left at 5 units a second.
	static EnmBullet Bullet()
	{
		GameObject bullet = Make("Untagged", 2);
		EnmBullet shot = bullet.AddComponent<EnmBullet>();
		shot.projectile = bullet.transform;
		shot.damage = 10;
		shot.right = new Vector3(1, 1, 1);
		shot.left = new Vector3(-1, 1, 1);
		bullet.AddComponent<Rigidbody>().velocity = new Vector3(-5, 0, 0);
		Box(bullet, 0.3f);
		return shot;
	}

	[Fact]
	public void BulletFacesItsTravelAndDamagesTheHeroItHits()
	{
		GameObject hero = Hero(1, 0);
		EnmBullet shot = Bullet();
		Run(0.1f);
		// After 0.1 seconds the scale matches left, as the velocity is negative.
		Assert.True(shot.transform.localScale == shot.left);
		Run(0.3f);
		// From x 2 at 5 units a second the bullet reaches the hero by 0.4 seconds, takes 10 and is
		// destroyed.
		Assert.Equal(90, HealthOf(hero));
		Assert.True(shot == null);
	}

	[Theory]
	[InlineData("Shield", true)]
	[InlineData("Enemy", false)]
	public void BulletHittingAnythingElseGoesAndAShieldBlocks(string tag, bool blocked)
	{
		// The object at x 0 records BlockNoise through Heard; only the Shield tag gets it, but the
		// bullet goes either way.
		GameObject thing = Make(tag);
		thing.AddComponent<Heard>();
		Box(thing);
		EnmBullet shot = Bullet();
		Run(0.4f);
		Assert.True(shot == null);
		Assert.Equal(blocked, HeardBy(thing).Contains("BlockNoise"));
	}

	[Fact]
	public void BulletThatHitsNothingGoesAfterItsTimer()
	{
		EnmBullet shot = Bullet();
		// Without a hit the bullet survives 3.9 seconds and is gone by 4.1.
		Run(3.9f);
		Assert.True(shot != null);
		Run(0.2f);
		Assert.True(shot == null);
	}
}
