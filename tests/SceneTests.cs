/*
 * Tests the small scene scripts one at a time: music that outlives a scene load, the music switch
 * and volume, player portraits, the firewall, Follow, the health drop, Introduction, PlayAttack,
 * Restart, the two sound players and dk. Each test builds only the objects a script needs, sets
 * the PlayerPrefs keys it reads, runs a few frames and checks positions, activeSelf, volumes,
 * animator states, played clips or console output.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class SceneTests : Level
{
	[Fact]
	public void DestroyOnLandKeepsTheMusicThroughASceneLoadUntilItIsSwitchedOff()
	{
		// With musicPlaying at 1 the song survives Host.LoadScene; setting it to 0 destroys the
		// song within two frames.
		PlayerPrefs.SetFloat("musicPlaying", 1);
		GameObject song = Make();
		song.AddComponent<DestroyOnLand>();
		Host.LoadScene();
		Run(0.1f);
		Assert.True(song != null);
		PlayerPrefs.SetFloat("musicPlaying", 0);
		Run(0.04f);
		Assert.True(song == null);
	}

	[Theory]
	[InlineData(0, true)]
	[InlineData(1, false)]
	public void MusicControllerSwitchesTheMusicOnOnlyWhileItIsOff(float playing, bool switchedOn)
	{
		// The song is switched on only when musicPlaying is 0, and musicPlaying is 1 afterwards
		// either way.
		PlayerPrefs.SetFloat("musicPlaying", playing);
		GameObject song = Make();
		song.SetActive(false);
		Make().AddComponent<MusicController>().music = song;
		Run(0.04f);
		Assert.Equal(switchedOn, song.activeSelf);
		Assert.Equal(1, PlayerPrefs.GetFloat("musicPlaying"));
	}

	[Fact]
	public void MusicVolumeFollowsTheSavedSettingEveryFrame()
	{
		PlayerPrefs.SetFloat("music", 0.5f);
		GameObject song = Make();
		AudioSource source = song.AddComponent<AudioSource>();
		song.AddComponent<Music>();
		Run(0.04f);
		Assert.Equal(0.5f, source.volume);
		PlayerPrefs.SetFloat("music", 0.2f);
		// The volume is read again each frame, so the change to 0.2 shows after one frame.
		Run(0.02f);
		Assert.Equal(0.2f, source.volume);
	}

	[Theory]
	[InlineData(2, 1, -4, 4)]
	[InlineData(2, 2, 4.01f, 0)]
	[InlineData(1, 1, 0, 0)]
	public void PortraitsArePlacedByPlayersAndFirstPlayer(float players, float firstPlayer, float x1, float x2)
	{
		// Two players with player 1 first leave the faces at -4 and 4; player 2 first moves face 1
		// to 4.01 and face 2 to 0; one player puts both at 0.
		PlayerPrefs.SetFloat("players", players);
		PlayerPrefs.SetFloat("firstPlayer", firstPlayer);
		GameObject face1 = Make("Untagged", -4);
		face1.AddComponent<Face1>();
		GameObject face2 = Make("Untagged", 4);
		face2.AddComponent<Face2>();
		Run(0.02f);
		Assert.Equal(x1, face1.transform.position.x);
		Assert.Equal(x2, face2.transform.position.x);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void FirewallDamagesAHeroEnteringItAndPushesItLeft(bool knockleft)
	{
		GameObject hero = Hero(1, 0);
		GameObject fire = Make("Untagged", 3);
		Animator animator = fire.AddComponent<Animator>();
		Firewall firewall = fire.AddComponent<Firewall>();
		firewall.damage = 10;
		firewall.knockleft = knockleft;
		Box(fire, 1, true);
		Run(0.04f);
		// The hero is outside the trigger at x 3 until moved onto it; it then loses 10 and hears
		// shortleft only when knockleft is set.
		hero.transform.position = new Vector3(3, 0, 0);
		Run(0.04f);
		Assert.Equal(90, HealthOf(hero));
		Assert.Equal(knockleft, HeardBy(hero).Contains("shortleft"));
		// Fade is sent directly and sets FADE at once, with no frame run.
		fire.SendMessage("Fade");
		Assert.Equal("FADE", animator.state);
	}

	[Fact]
	public void FollowCopiesItsTargetsPosition()
	{
		// The follower takes z as well as x and y from its target.
		GameObject target = Make("Untagged", 3, 2);
		GameObject follower = Make();
		follower.AddComponent<Follow>().target = target.transform;
		Run(0.02f);
		target.transform.position = new Vector3(5, 1, 2);
		Run(0.02f);
		Assert.True(follower.transform.position == new Vector3(5, 1, 2));
	}

	[Fact]
	public void HealthDropPowersUpTheHeroTouchingItAndGoes()
	{
		GameObject hero = Hero(1, 0);
		GameObject drop = Make("Untagged", 3);
		drop.AddComponent<HealthDrop>();
		Box(drop, 1, true);
		Run(0.04f);
		Assert.True(drop != null);
		// On entering the trigger the hero hears healthPowerup and the drop is destroyed.
		hero.transform.position = new Vector3(3, 0, 0);
		Run(0.04f);
		Assert.Contains("healthPowerup", HeardBy(hero));
		Assert.True(drop == null);
	}

	[Theory]
	[InlineData(false, 9)]
	[InlineData(true, 8)]
	public void IntroductionKeepsLeftOfTheCamera(bool powerup, float x)
	{
		// With the camera at x 10 the introduction sits 1 unit left of it, or 2 with powerup.
		Camera(10);
		Introduction introduction = Make().AddComponent<Introduction>();
		introduction.powerup = powerup;
		Run(0.04f);
		Assert.Equal(x, introduction.transform.position.x);
	}

	[Fact]
	public void PlayAttackPlaysTheAttackAtStart()
	{
		GameObject attacker = Make();
		Animator animator = attacker.AddComponent<Animator>();
		attacker.AddComponent<PlayAttack>();
		Run(0.02f);
		Assert.Equal("ATTACK1", animator.state);
	}

	[Fact]
	public void RestartLogsOnceNoInputCameForResetTime()
	{
		StringWriter log = new StringWriter();
		TextWriter console = System.Console.Out;
		// Console output goes to log so the test can read what Restart writes; the old writer is
		// restored before the last assert.
		System.Console.SetOut(log);
		Restart restart = Make().AddComponent<Restart>();
		restart.resetTime = 1;
		Run(0.8f);
		// One frame of Vertical input at 0.8 seconds and anyKey from 1.62; no message by 2.42
		// seconds, one by 2.72.
		Input.axes["Vertical"] = 1;
		Run(0.02f);
		Input.axes.Clear();
		Run(0.8f);
		Input.anyKey = true;
		Run(0.8f);
		Assert.DoesNotContain("No input detected", log.ToString());
		Run(0.3f);
		System.Console.SetOut(console);
		Assert.Contains("No input detected", log.ToString());
	}

	[Fact]
	public void SfxPlaysEachEffectAtTheSavedVolume()
	{
		// Each message plays one clip at the saved volume of 0.5: Death gives Death1 and Swing one
		// of the Swing clips.
		PlayerPrefs.SetFloat("SFX", 0.5f);
		AudioSource source = Sfx();
		Run(0.02f);
		source.SendMessage("Death");
		source.SendMessage("Swing");
		Assert.Equal("Death1", Played(source)[0]);
		Assert.StartsWith("Swing", Played(source)[1]);
		Assert.All(source.played, p => Assert.Equal(0.5f, p.volumeScale));
	}

	[Theory]
	[InlineData(1)]
	[InlineData(2)]
	[InlineData(3)]
	public void SfxVariantPicksTheClip(int variant)
	{
		SFX sfx = Sfx().GetComponent<SFX>();
		// random3 is set by hand, so the clips are fixed: variant 3 gives Reload3, Swing3, Hit4
		// and Block3, Hit being one above the others.
		sfx.random3 = variant;
		sfx.Reload();
		sfx.Swing();
		sfx.Hit();
		sfx.Block();
		Assert.Equal(new[] { "Reload" + variant, "Swing" + variant, "Hit" + (variant + 1), "Block" + variant }, Played(sfx.GetComponent<AudioSource>()));
	}

	[Fact]
	public void Sfx2PlaysMenuSoundsAtTheSavedVolume()
	{
		// Click, Enter and Error each play their first clip at 0.3.
		PlayerPrefs.SetFloat("SFX", 0.3f);
		AudioSource source = Sfx();
		Run(0.02f);
		source.SendMessage("Click");
		source.SendMessage("Enter");
		source.SendMessage("Error");
		Assert.Equal(new[] { "Click1", "Enter1", "Error1" }, Played(source));
		Assert.All(source.played, p => Assert.Equal(0.3f, p.volumeScale));
	}

	[Fact]
	public void DkIsPlacedRightOfThePauseMenu()
	{
		// The Pause object at x 7 places dk 5 units to its right, at 12.
		Make("Pause", 7);
		dk placed = Make().AddComponent<dk>();
		Run(0.02f);
		Assert.Equal(12, placed.transform.position.x);
	}
}
