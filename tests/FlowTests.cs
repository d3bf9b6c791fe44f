/*
 * Tests EndWall starting the boss fight, BossMusic swapping tracks when it does, and EnemyIntro
 * freezing time for an introduction. Wall builds the wall with its camera and inactive boss and
 * bar, Intro builds a level-2 introduction with a Pause script, and heroes from Level are moved
 * with Walk. PlayerPrefs keys set beforehand choose the player count, the first player, unlocked
 * levels and whether an introduction was seen; tests read activeSelf, bossEnabled and
 * Time.timeScale.
 */
using UnityEngine;
using Xunit;

public class FlowTests : Level
{
	// The End wall at x 10 with the camera, and the inactive boss and bar it shows.
	static EndWall Wall(bool delay = false)
	{
		EndWall wall = Make("Respawn", 10).AddComponent<EndWall>();
		wall.delay = delay;
		wall.targetScript = Camera();
		wall.camera1 = wall.targetScript.gameObject;
		wall.boss = Make();
		wall.boss.SetActive(false);
		wall.bossbar = Make();
		wall.bossbar.SetActive(false);
		return wall;
	}

	/// <summary>
	/// The position is set directly, so the hero jumps rather than crossing the space between.
	/// </summary>
	static void Walk(GameObject hero, float x) { hero.transform.position = new Vector3(x, 0, 0); }

	[Fact]
	public void EndWallStartsTheBossAtOnceAndTheBarTwoSecondsLater()
	{
		EndWall wall = Wall();
		GameObject hero = Hero(1, 8.5f);
		Run(0.1f);
		// At x 8.5 the wall stays off; at x 9 it starts within two frames, setting bossEnabled on
		// wall and camera and showing the boss while the bar waits.
		Assert.False(wall.bossEnabled);
		Walk(hero, 9);
		Run(0.04f);
		Assert.True(wall.bossEnabled);
		Assert.True(wall.targetScript.bossEnabled);
		Assert.True(wall.boss.activeSelf);
		Assert.False(wall.bossbar.activeSelf);
		Run(2);
		Assert.True(wall.bossbar.activeSelf);
	}

	[Fact]
	public void EndWallWithDelayShowsBossAndBarAfterFiveSeconds()
	{
		EndWall wall = Wall(true);
		Hero(1, 9);
		// With delay, bossEnabled is set at once but the boss and bar appear between 4.9 and 5.1
		// seconds.
		Run(4.9f);
		Assert.True(wall.bossEnabled);
		Assert.False(wall.boss.activeSelf);
		Run(0.2f);
		Assert.True(wall.boss.activeSelf);
		Assert.True(wall.bossbar.activeSelf);
	}

	[Fact]
	public void EndWallInCoopWaitsForBothHeroesOrTheSurvivor()
	{
		Coop();
		EndWall wall = Wall();
		GameObject hero1 = Hero(1, 9);
		GameObject hero2 = Hero(2, 0);
		Run(0.1f);
		// Hero 1 alone at the wall is not enough; hero 2 arriving starts the boss.
		Assert.False(wall.bossEnabled);
		Walk(hero2, 9);
		Run(0.04f);
		Assert.True(wall.bossEnabled);

		// A second scene in the same test, rebuilt for coop, where hero 1 is dead so hero 2 alone
		// at x 9 starts the boss.
		Host.Clear();
		Coop();
		wall = Wall();
		Hero(1, 0).GetComponent<PlayerHeath>().health = 0;
		Hero(2, 9);
		Run(0.1f);
		Assert.True(wall.bossEnabled);
	}

	[Theory]
	[InlineData(1)]
	[InlineData(2)]
	public void EndWallInSinglePlayRunsOnOnceTheOnlyHeroDies(int player)
	{
		// firstPlayer chooses which hero plays; with that hero dead at x 0 the boss stays off.
		PlayerPrefs.SetFloat("firstPlayer", player);
		EndWall wall = Wall();
		Hero(player, 0).GetComponent<PlayerHeath>().health = 0;
		Run(0.1f);
		Assert.False(wall.bossEnabled);
	}

	[Fact]
	public void EndWallHoldsWhileTheCameraDetects()
	{
		EndWall wall = Wall();
		// While the camera reports detected, a hero at the wall does not start the boss.
		wall.targetScript.detected = true;
		Hero(1, 9);
		Run(0.1f);
		Assert.False(wall.bossEnabled);
		wall.targetScript.detected = false;
		Run(0.04f);
		Assert.True(wall.bossEnabled);
	}

	[Fact]
	public void BossMusicTakesOverFromTheLevelMusicWithTheBoss()
	{
		EndWall wall = Wall();
		GameObject hero = Hero(1, 0);
		BossMusic music = Make().AddComponent<BossMusic>();
		music.levelMusic = Make();
		music.bossMusic = Make();
		music.bossMusic2 = Make();
		music.bossMusic2.SetActive(false);
		music.nonlooping = true;
		Run(0.1f);
		Assert.True(music.levelMusic.activeSelf);
		Assert.False(music.bossMusic.activeSelf);
		Walk(hero, 9);
		Run(0.1f);
		Assert.False(music.levelMusic.activeSelf);
		Assert.True(music.bossMusic.activeSelf);
		// One slow frame of two seconds.
		Host.Frame(2);
		Run(55.5f);
		// bossMusic2 is still off after the slow frame and 55.5 more seconds, then on half a
		// second later, with bossMusic off and staying off.
		Assert.False(music.bossMusic2.activeSelf);
		Run(0.5f);
		Assert.True(music.bossMusic2.activeSelf);
		Assert.False(music.bossMusic.activeSelf);
		Run(1);
		Assert.False(music.bossMusic.activeSelf);
	}

	// An enemy at x 10 whose introduction shows for level 2 within 5 units, waiting 1 real second.
	static EnemyIntro Intro()
	{
		PlayerPrefs.SetFloat("levelsUnlocked", 2);
		EnemyIntro intro = Make("Untagged", 10).AddComponent<EnemyIntro>();
		intro.currentLevel = 2;
		intro.distance = 5;
		intro.time = 1;
		intro.blackCircle = Make();
		intro.blackCircle.SetActive(false);
		intro.targetScript = Make("Pause").AddComponent<Pause>();
		return intro;
	}

	[Fact]
	public void EnemyIntroStopsTimeUntilAKeyAfterItHasWaited()
	{
		EnemyIntro intro = Intro();
		GameObject hero = Hero(1, 4);
		// At x 4, 6 units away, time runs on; at x 5, exactly the distance, time nearly stops, the
		// circle shows, EI saves level 2 and the hero hears pause.
		Run(0.1f);
		Assert.Equal(1, Time.timeScale);
		Walk(hero, 5);
		Run(0.04f);
		Assert.Equal(0.0000001f, Time.timeScale);
		Assert.True(intro.blackCircle.activeSelf);
		Assert.Equal(2, PlayerPrefs.GetFloat("EI"));
		Assert.Contains("pause", HeardBy(hero));
		// Once the 1-second wait has passed, any key resumes time, hides the circle and sends
		// resume.
		Run(1.1f);
		Input.anyKey = true;
		Run(0.04f);
		Assert.Equal(1, Time.timeScale);
		Assert.False(intro.blackCircle.activeSelf);
		Assert.Contains("resume", HeardBy(hero));
	}

	[Fact]
	public void EnemyIntroIgnoresAKeyTooSoonOrWithThePauseMenuOpenButTakesRoll2()
	{
		EnemyIntro intro = Intro();
		Hero(1, 5);
		Run(0.1f);
		// A key 0.1 seconds in is ignored; with the pause menu open time stays frozen even after
		// waited is set; then Roll2 alone resumes.
		Input.anyKey = true;
		Run(0.5f);
		Assert.Equal(0.0000001f, Time.timeScale);
		intro.targetScript.paused = true;
		Run(1);
		Assert.True(intro.waited);
		Assert.Equal(0.0000001f, Time.timeScale);
		intro.targetScript.paused = false;
		Input.anyKey = false;
		Input.buttons.Add("Roll2");
		Run(0.04f);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void EnemyIntroShowsNoMoreOnceSavedForTheLevel()
	{
		Intro();
		// With EI already 2, a hero at the distance leaves time at 1.
		PlayerPrefs.SetFloat("EI", 2);
		Hero(1, 5);
		Run(0.1f);
		Assert.Equal(1, Time.timeScale);
	}
}
