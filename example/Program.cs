// The start: plays the host's part. It saves the settings, builds one level in code as the scene
// file would, and runs it at 50 frames a second, walking the heroes toward the End wall and striking
// what is in reach, as the heroes' own scripts (not part of this code) would. It prints what happens.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds the level from plain objects whose fields are filled in after AddComponent. The
/// component's Awake therefore runs before those fields are set, and Start runs in the first
/// Host.Frame, after they are all set.
/// </summary>
public static class Program
{
	/// <summary>
	/// Seconds of real play, raised by 0.02 each frame whatever the time scale is. It paces strikes
	/// and stamps reports, unlike Time.time, which slows or stops with timeScale.
	/// </summary>
	static float clock;
	/// <summary>
	/// The last value printed under each report name, so Report prints a line only when a value
	/// changes.
	/// </summary>
	static readonly Dictionary<string, object> seen = new Dictionary<string, object>();

	public static void Main(string[] args)
	{
		PlayerPrefs.SetFloat("players", 2);
		PlayerPrefs.SetFloat("firstPlayer", 1);
		PlayerPrefs.SetFloat("music", 1);
		PlayerPrefs.SetFloat("SFX", 1);
		PlayerPrefs.SetFloat("levelsUnlocked", 1);
		// Each argument is key=value and overrides a default above; for example players=1
		// firstPlayer=2 plays Player 2 alone.
		foreach (string[] pair in args.Select(a => a.Split('=')))
			PlayerPrefs.SetFloat(pair[0], float.Parse(pair[1]));
		bool coop = PlayerPrefs.GetFloat("players") == 2;
		float first = PlayerPrefs.GetFloat("firstPlayer");

		GameObject sfx = Make("SFX", "SFX", 0, 0, 0);
		AudioSource speaker = sfx.AddComponent<AudioSource>();
		// Fills every public AudioClip field with a blank clip named after the field, so the
		// speaker's played list shows which sound fired.
		Clips(sfx.AddComponent<SFX>());
		Clips(sfx.AddComponent<SFX2>());

		List<GameObject> heroes = new List<GameObject>();
		// In co-op both heroes are added, so heroes[0], which the camera follows, is Player 1.
		if (coop || first == 1) heroes.Add(Hero<PlayerHeath, Shield, Attack>("Player", 0, 20, 30, 15));
		if (coop || first == 2) heroes.Add(Hero<PlayerHeath2, Shield2, Attack2>("Player2", 1.2f, 12, 25, 15));
		GameObject camera = Make("Camera", "MainCamera", 0, 0, 0);
		Camera1 camera1 = camera.AddComponent<Camera1>();
		camera.AddComponent<Follow>().target = heroes[0].transform;

		GameObject pauseMenu = Make("Pause menu", "Pause", 0, 5, 0);
		Pause pause = pauseMenu.AddComponent<Pause>();
		GameObject blackCircle = Make("Black circle", "Untagged", 0, 0, 0);
		blackCircle.SetActive(false);
		Make("dk", "Untagged", 0, 5, 0).AddComponent<dk>();

		GameObject bullet = Make("Bullet", "Bullet", 0, 0, 0);
		EnmBullet shot = bullet.AddComponent<EnmBullet>();
		shot.projectile = bullet.transform;
		shot.damage = 10;
		shot.right = new Vector3(1, 1, 1);
		shot.left = new Vector3(-1, 1, 1);
		bullet.AddComponent<Rigidbody>();
		bullet.AddComponent<BoxCollider>().size = new Vector3(0.3f, 0.3f, 0.3f);
		// Taken out of the scene so the template neither updates nor collides. Instantiate copies
		// it and points the copy's projectile field at the copy's own transform.
		Host.Prefab(bullet);
		// One blank prefab for each public GameObject field of HitDamage, keyed by field name;
		// Enemy writes each into the matching field.
		Dictionary<string, GameObject> numbers = typeof(HitDamage).GetFields().Where(f => f.FieldType == typeof(GameObject))
			.ToDictionary(f => f.Name, f => Host.Prefab(new GameObject("number " + f.Name)));

		List<GameObject> enemies = new List<GameObject>
		{
			Enemy("Enemy 1", 9, 0, 0, null, numbers),
			Enemy("Enemy 2", 11, 1, 0, null, numbers),
			Enemy("Ranged enemy", 20, 0.5f, 1, bullet.transform, numbers),
		};
		EnemyIntro intro = enemies[0].AddComponent<EnemyIntro>();
		intro.currentLevel = 1;
		intro.distance = 6;
		intro.time = 1;
		intro.blackCircle = blackCircle;
		intro.targetScript = pause;

		// The trigger spans z from -1 to 2, so it covers both heroes' boxes (z 0 and 1.2, each 1
		// deep) as they walk through x 14.
		GameObject fire = Make("Firewall", "Untagged", 14, 0, 0.5f);
		fire.AddComponent<Animator>();
		fire.AddComponent<Firewall>().damage = 10;
		Trigger(fire);
		GameObject drop = Make("Health drop", "Untagged", 16, 0, 0.5f);
		drop.AddComponent<HealthDrop>();
		Trigger(drop);

		GameObject boss = Make("Mech boss", "Boss", 33, 0, 0.5f);
		boss.AddComponent<Animator>();
		boss.AddComponent<BoxCollider>().size = new Vector3(1, 3, 2);
		GolemHealth golem = boss.AddComponent<GolemHealth>();
		golem.boss = true;
		golem.health = 160;
		golem.expAmount = 50;
		MechBoss mech = boss.AddComponent<MechBoss>();
		mech.idleBoss = Make("Idle boss", "Untagged", 33, 0, 0.5f);
		mech.boss2 = boss;
		mech.boss = boss.transform;
		mech.speed = 2;
		mech.smashTime = 2;
		mech.damage = 8;
		mech.animWait = 0.4f;
		mech.range = 2;
		mech.target1 = Make("target1", "Untagged", 32, 0, 0.5f).transform;
		mech.target2 = Make("target2", "Untagged", 30.5f, 0, 0.5f).transform;
		mech.target3 = Make("target3", "Untagged", 34, 0, 1.5f).transform;
		mech.target4 = Make("target4", "Untagged", 33, 0, -0.5f).transform;
		GameObject scanner = Make("Boss scanner", "Untagged", 33, 0, 0.5f);
		scanner.transform.parent = boss.transform;
		mech.targetScript = scanner.AddComponent<BossScanner>();
		Trigger(scanner).size = new Vector3(6, 3, 4);
		// Its Awake calls already ran while it was active. Deactivating it also hides the scanner
		// child, and the boss waits here until something reactivates it.
		boss.SetActive(false);
		GameObject bar = Make("Boss bar", "Untagged", 0, 4, 0);
		bar.SetActive(false);

		// Heroes stop walking at this x minus closetowall.
		GameObject wall = Make("End wall", "Respawn", 30, 0, 0);
		EndWall end = wall.AddComponent<EndWall>();
		end.delay = false;
		end.camera1 = camera;
		end.targetScript = camera1;
		end.boss = boss;
		end.bossbar = bar;

		GameObject levelMusic = Song("Level music");
		GameObject bossMusic = Song("Boss music");
		GameObject bossMusic2 = Song("Boss music 2");
		BossMusic music = Make("Music", "Untagged", 0, 0, 0).AddComponent<BossMusic>();
		music.levelMusic = levelMusic;
		music.bossMusic = bossMusic;
		music.bossMusic2 = bossMusic2;
		GameObject menuMusic = Song("Menu music");
		// LoadScene at the end removes this object unless something marks it with
		// DontDestroyOnLoad.
		menuMusic.AddComponent<DestroyOnLand>();
		Make("Music controller", "Untagged", 0, 0, 0).AddComponent<MusicController>().music = menuMusic;

		GameObject face1 = Make("Face1", "Untagged", -4, 4, 0);
		face1.AddComponent<Face1>();
		GameObject face2 = Make("Face2", "Untagged", 4, 4, 0);
		face2.AddComponent<Face2>();
		Make("Introduction", "Untagged", 0, 0, 0).AddComponent<Introduction>();
		Make("Restart", "Untagged", 0, 0, 0).AddComponent<Restart>();

		float nextStrike = 0, bossDown = 0;
		int sounds = 0;
		// Runs at most 7500 frames (150 seconds of clock), and ends 3 seconds after the boss is
		// first seen dead.
		for (int frame = 0; frame < 50 * 150 && (bossDown == 0 || clock < bossDown + 3); frame++)
		{
			// Sent on the second frame, after every Start has run. With no receiver, SendMessage
			// logs an error.
			if (frame == 1) sfx.SendMessage("Click");
			// At most one strike per second of clock, and none while time is slowed or stopped.
			bool strike = clock >= nextStrike && Time.timeScale == 1;
			if (strike) nextStrike = clock + 1;
			// Host turns a held key into anyKeyDown only on its first frame. Isolated strike
			// frames each count as a press, and the slowed-time hold counts once.
			Input.anyKey = strike || intro.waited && Time.timeScale < 1;
			// Inactive or removed objects drop out before GetComponent. GolemHealth derives from
			// Health, so the boss is found too.
			List<GameObject> foes = enemies.Append(boss).Where(e => e.activeInHierarchy && !e.GetComponent<Health>().dead).ToList();
			foreach (GameObject hero in heroes.Where(h => h.GetComponent<PlayerHeath>().health > 0))
			{
				bool p2 = hero.tag == "Player2";
				GameObject near = foes.OrderBy(e => Vector3.Distance(e.transform.position, hero.transform.position)).FirstOrDefault();
				float distance = near == null ? 100 : Vector3.Distance(near.transform.position, hero.transform.position);
				// With no foe nearby, distance is 100 and the hero walks 3 units per scaled
				// second. A hero halts once a foe is within 2.5 but hits only under 2, so the foe
				// must close the last half unit itself.
				if (distance > 2.5f && hero.transform.position.x < wall.transform.position.x - end.closetowall)
					hero.transform.position += Vector3.right * 3 * Time.deltaTime;
				if (strike && distance < 2)
				{
					// The 0 is converted to whatever number type the receiver takes. Foes without
					// the method are skipped quietly.
					near.SendMessage(p2 ? "LightDamage2" : "LightDamage", 0, SendMessageOptions.DontRequireReceiver);
					near.SendMessage(p2 ? "HitDamage12" : "HitDamage1", null, SendMessageOptions.DontRequireReceiver);
					near.SendMessage("Flash", null, SendMessageOptions.DontRequireReceiver);
				}
			}

			// Advances game time by 0.02 times timeScale, so a paused game runs frames without
			// moving time.
			Host.Frame(0.02f);
			clock += 0.02f;

			Report("time scale", Time.timeScale);
			Report("black circle shown", blackCircle.activeSelf);
			Report("portraits at x", face1.transform.position.x + " and " + face2.transform.position.x);
			foreach (GameObject hero in heroes)
				Report(hero.tag + " health", hero.GetComponent<PlayerHeath>().health);
			foreach (GameObject enemy in enemies)
			{
				EnemyAI ai = enemy.GetComponent<EnemyAI>();
				// A removed enemy compares equal to null through Object's ==, and reads "removed".
				Report(enemy.name, enemy == null ? "removed" : enemy.tag + ", health " + enemy.GetComponent<Health>().health
					+ ", at x " + Math.Round(enemy.transform.position.x) + ", after " + ai.target.tag);
			}
			// Finds only active objects in the scene, so the prefab never counts and only fired
			// copies do.
			Report("bullet", GameObject.FindWithTag("Bullet") == null ? "none" : "flying");
			Report("health drop", drop == null ? "taken" : "waiting");
			// The index carries over between frames, so each played sound is reported once.
			for (; sounds < speaker.played.Count; sounds++)
				Report("sound " + sounds, speaker.played[sounds].clip.name + " at volume " + speaker.played[sounds].volumeScale);
			Report("music", levelMusic.activeSelf ? "level" : bossMusic.activeSelf ? "boss" : bossMusic2.activeSelf ? "boss 2" : "none");
			Report("boss fight", end.bossEnabled);
			Report("boss bar shown", bar.activeSelf);
			if (boss.activeSelf)
				Report("boss", "health " + golem.health + ", speed " + mech.speed + ", heroes in view " + mech.targetScript.player
					+ (golem.dead ? ", dead" : ""));
			if (golem.dead && bossDown == 0) bossDown = clock;
		}
		Host.LoadScene();
		Console.WriteLine($"Scene loaded: menu music kept {menuMusic != null}, End wall kept {wall != null}");
	}

	static void Report(string what, object value)
	{
		// Boxed numbers and strings compare by value here, so an unchanged float is not printed
		// again.
		if (seen.TryGetValue(what, out object last) && Equals(last, value)) return;
		seen[what] = value;
		// The clock is right-aligned in six places with two decimals, for example "[  1.00 s]".
		Console.WriteLine($"[{clock,6:F2} s] {what}: {value}");
	}

	static GameObject Make(string name, string tag, float x, float y, float z)
	{
		GameObject made = new GameObject(name) { tag = tag };
		made.transform.position = new Vector3(x, y, z);
		return made;
	}

	/// <summary>
	/// Returns the box so a caller can resize it, as the boss scanner does to 6 by 3 by 4 (x 30 to
	/// 36).
	/// </summary>
	static BoxCollider Trigger(GameObject trigger)
	{
		BoxCollider box = trigger.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = new Vector3(1, 3, 3);
		return box;
	}

	// A blank placeholder for each sound the component plays.
	static void Clips(MonoBehaviour player)
	{
		// Only public fields are filled; private clip fields stay null.
		foreach (FieldInfo field in player.GetType().GetFields().Where(f => f.FieldType == typeof(AudioClip)))
			field.SetValue(player, new AudioClip(field.Name));
	}

	static GameObject Song(string name)
	{
		GameObject song = Make(name, "Untagged", 0, 0, 0);
		// Inactive before its components are added, so Music's Awake waits until the song is
		// switched on.
		song.SetActive(false);
		song.AddComponent<AudioSource>();
		song.AddComponent<Music>();
		return song;
	}

	/// <summary>
	/// The type parameters give Player 2 its own subclasses. The three floats are its light, strong
	/// and pistol hit values.
	/// </summary>
	static GameObject Hero<THealth, TShield, TAttack>(string tag, float z, float light, float strong, float pistol)
		where THealth : PlayerHeath, new() where TShield : Shield, new() where TAttack : Attack, new()
	{
		GameObject hero = Make(tag, tag, 0, 0, z);
		hero.AddComponent<THealth>();
		hero.AddComponent<TShield>();
		TAttack attack = hero.AddComponent<TAttack>();
		attack.LightHit = light;
		attack.StrongHit = strong;
		attack.PistolHit = pistol;
		hero.AddComponent<BoxCollider>().size = new Vector3(1, 3, 1);
		// The shield is down: its collider is off until the hero raises it.
		GameObject shield = Make(tag + " shield", "Shield", 0.6f, 0, z);
		shield.transform.parent = hero.transform;
		shield.AddComponent<BoxCollider>().enabled = false;
		return hero;
	}

	static GameObject Enemy(string name, float x, float z, float ranged, Transform bullet, Dictionary<string, GameObject> numbers)
	{
		// Tagged Enemy; hits from the example loop arrive as messages.
		GameObject enemy = Make(name, "Enemy", x, 0, z);
		enemy.AddComponent<Animator>();
		enemy.AddComponent<SpriteRenderer>();
		enemy.AddComponent<BoxCollider>().size = new Vector3(1, 3, 1);
		// Awake has already run by now, before health and the other fields are set.
		Health health = enemy.AddComponent<Health>();
		health.health = 60;
		health.expAmount = 10;
		health.knockDistance = 0.5f;
		HitDamage hits = enemy.AddComponent<HitDamage>();
		foreach (KeyValuePair<string, GameObject> number in numbers)
			typeof(HitDamage).GetField(number.Key).SetValue(hits, number.Value);
		EnemyAI ai = enemy.AddComponent<EnemyAI>();
		ai.speed = 2;
		ai.twoplayerMulti = 1.5f;
		ai.damage = 5;
		ai.animWait = 0.3f;
		ai.right = new Vector3(1, 1, 1);
		ai.left = new Vector3(-1, 1, 1);
		ai.rangedPercentage = ranged;
		ai.shootForce = 25000;
		ai.bulletPrefab = bullet;
		// The muzzle is the enemy's own transform, so shots start at its position.
		ai.myMuzzle = enemy.transform;
		return enemy;
	}
}
