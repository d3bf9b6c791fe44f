// Builds small scenes of the scripts on the engine stand-in, as the example does, and runs frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// xUnit makes a new instance for each test, so this constructor resets the static Host and
/// PlayerPrefs every time; the assembly attribute stops parallel tests from sharing them.
/// </summary>
public abstract class Level
{
	protected Level()
	{
		Host.Clear();
		// Defaults of one player, player 1 first and full effects volume, which tests may change
		// afterwards.
		PlayerPrefs.SetFloat("players", 1);
		PlayerPrefs.SetFloat("firstPlayer", 1);
		PlayerPrefs.SetFloat("SFX", 1);
	}

	protected static void Coop() { PlayerPrefs.SetFloat("players", 2); }

	protected static void Run(float seconds)
	{
		// Seconds become whole 0.02-second frames, rounded: Run(0.1f) runs 5 frames and Run(3)
		// runs 150.
		for (int i = 0; i < Math.Round(seconds / 0.02f); i++) Host.Frame(0.02f);
	}

	protected static GameObject Make(string tag = "Untagged", float x = 0, float z = 0)
	{
		GameObject made = new GameObject(tag) { tag = tag };
		made.transform.position = new Vector3(x, 0, z);
		return made;
	}

	protected static BoxCollider Box(GameObject owner, float width = 1, bool trigger = false)
	{
		BoxCollider box = owner.AddComponent<BoxCollider>();
		// Every box is 3 high and 1 deep; only the width varies.
		box.size = new Vector3(width, 3, 1);
		box.isTrigger = trigger;
		return box;
	}

	protected static GameObject Hero(int player, float x, float z = 0)
	{
		GameObject hero = Make(player == 1 ? "Player" : "Player2", x, z);
		Attack attack;
		if (player == 1)
		{
			hero.AddComponent<PlayerHeath>();
			hero.AddComponent<Shield>();
			attack = hero.AddComponent<Attack>();
		}
		else
		{
			hero.AddComponent<PlayerHeath2>();
			hero.AddComponent<Shield2>();
			attack = hero.AddComponent<Attack2>();
		}
		// Integer division halves player 2's hits to LightHit 10 and StrongHit 15, against 20 and
		// 30 for player 1; PistolHit is 15 for both.
		attack.LightHit = 20 / player;
		attack.StrongHit = 30 / player;
		attack.PistolHit = 15;
		hero.AddComponent<Heard>();
		Box(hero);
		return hero;
	}

	protected static float HealthOf(GameObject hero) { return hero.GetComponent<PlayerHeath>().health; }
	protected static List<string> HeardBy(GameObject hero) { return hero.GetComponent<Heard>().messages; }

	// The SFX object, with a blank clip named after each field.
	protected static AudioSource Sfx()
	{
		GameObject sfx = Make("SFX");
		foreach (MonoBehaviour player in new MonoBehaviour[] { sfx.AddComponent<SFX>(), sfx.AddComponent<SFX2>() })
			foreach (FieldInfo field in player.GetType().GetFields().Where(f => f.FieldType == typeof(AudioClip)))
				field.SetValue(player, new AudioClip(field.Name));
		return sfx.AddComponent<AudioSource>();
	}

	/// <summary>
	/// Clip names in the order they were played.
	/// </summary>
	protected static List<string> Played(AudioSource source) { return source.played.Select(p => p.clip.name).ToList(); }

	protected static Camera1 Camera(float x = 0) { return Make("MainCamera", x).AddComponent<Camera1>(); }
}

// Records the messages that heroes' and other scripts, not part of this code, would receive.
public class Heard : MonoBehaviour
{
	/// <summary>
	/// Messages are kept in order of arrival; gainExp adds to exp instead.
	/// </summary>
	public readonly List<string> messages = new List<string>();
	public float exp;
	public void pause() { messages.Add("pause"); }
	public void resume() { messages.Add("resume"); }
	public void knockleft() { messages.Add("knockleft"); }
	public void knockright() { messages.Add("knockright"); }
	public void farleft() { messages.Add("farleft"); }
	public void shortleft() { messages.Add("shortleft"); }
	public void healthPowerup() { messages.Add("healthPowerup"); }
	/// <summary>
	/// The damage argument is not recorded.
	/// </summary>
	public void BlockNoise(float damage) { messages.Add("BlockNoise"); }
	public void gainExp(float amount) { exp += amount; }
}
