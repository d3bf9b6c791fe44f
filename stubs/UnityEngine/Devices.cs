// Stand-in for the Unity engine: saved settings, input, time, the log, sound, animation and sprites,
// all plain: the host sets input, and sounds and animation states are only kept to be read.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, float> saved = new Dictionary<string, float>();

		public static float GetFloat(string key)
		{
			saved.TryGetValue(key, out float value);
			return value;
		}

		public static void SetFloat(string key, float value) { saved[key] = value; }
	}

	public static class Input
	{
		// Set by the host: whether a key is held, the axes and the buttons held.
		public static bool anyKey;
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static readonly HashSet<string> buttons = new HashSet<string>();

		// True in the frame in which a key is first held.
		public static bool anyKeyDown { get; internal set; }

		public static float GetAxis(string axisName)
		{
			axes.TryGetValue(axisName, out float value);
			return value;
		}

		public static bool GetButton(string buttonName) { return buttons.Contains(buttonName); }
	}

	public static class Time
	{
		// The clock is kept in double so that frames at a tiny timeScale still advance it.
		internal static double clock;
		public static float timeScale = 1;
		public static float fixedDeltaTime = 0.02f;
		public static float deltaTime { get; internal set; }
		public static float time { get { return (float)clock; } }
	}

	public static class Debug
	{
		public static void Log(object message) { System.Console.WriteLine(message); }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	// A named blank placeholder for a sound.
	public class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	public class AudioSource : Component
	{
		public float volume = 1;
		// What PlayOneShot played, for the host to read.
		public readonly List<(AudioClip clip, float volumeScale)> played = new List<(AudioClip clip, float volumeScale)>();

		public void PlayOneShot(AudioClip clip, float volumeScale) { played.Add((clip, volumeScale)); }
	}

	public class Animator : Component
	{
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		// The state last played, for the host to read.
		public string state { get; private set; }

		public void Play(string stateName) { state = stateName; }

		public bool GetBool(string name)
		{
			bools.TryGetValue(name, out bool value);
			return value;
		}

		public void SetBool(string name, bool value) { bools[name] = value; }
	}

	public class SpriteRenderer : Component
	{
		public Color color = Color.white;
		public int sortingOrder;
	}
}
