// Stand-in for the Unity engine: the host side that the engine itself would be. It runs frames, loads
// and clears the scene, and keeps prefabs out of it; the example and tests drive it.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Host
	{
		internal class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public string name;
			public double until;
			public int frame;
			public bool done;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<GameObject> doomed = new List<GameObject>();
		internal static readonly HashSet<MonoBehaviour> awoken = new HashSet<MonoBehaviour>();
		internal static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
		internal static readonly List<Routine> routines = new List<Routine>();
		static int frame;
		static bool keyHeld;

		// One frame of dt real seconds: Start for behaviours that have not started, FixedUpdate,
		// physics, Update, coroutines; destroyed objects leave last.
		public static void Frame(float dt)
		{
			frame++;
			Input.anyKeyDown = Input.anyKey && !keyHeld;
			keyHeld = Input.anyKey;
			Time.deltaTime = dt * Time.timeScale;
			Time.clock += Time.deltaTime;
			foreach (MonoBehaviour behaviour in Behaviours())
				if (behaviour.gameObject.activeInHierarchy && started.Add(behaviour)) behaviour.Call("Start", null);
			Send("FixedUpdate");
			Physics.Step();
			Send("Update");
			foreach (Routine routine in routines.ToArray())
				if (!routine.done && routine.frame < frame && Time.clock >= routine.until) Step(routine);
			routines.RemoveAll(r => r.done);
			foreach (GameObject gone in doomed.ToArray()) Remove(gone);
			doomed.Clear();
		}

		// Loads another scene: every object leaves but those kept by DontDestroyOnLoad.
		public static void LoadScene()
		{
			foreach (GameObject gone in objects.Where(o => !o.kept && o.transform.parent == null).ToArray()) Remove(gone);
		}

		// Empties the scene and resets time, input, saved settings and physics.
		public static void Clear()
		{
			foreach (GameObject gone in objects.ToArray()) Remove(gone);
			doomed.Clear();
			awoken.Clear();
			started.Clear();
			routines.Clear();
			PlayerPrefs.saved.Clear();
			Input.anyKey = keyHeld = false;
			Input.axes.Clear();
			Input.buttons.Clear();
			Time.timeScale = 1;
			Time.clock = 0;
			Physics.contacts.Clear();
			Physics.ignored.Clear();
		}

		// Takes the object out of the scene, to be a prefab for Instantiate.
		public static GameObject Prefab(GameObject prefab)
		{
			objects.Remove(prefab);
			return prefab;
		}

		internal static IEnumerable<GameObject> Live() { return objects.Where(o => o.activeInHierarchy).ToArray(); }

		static MonoBehaviour[] Behaviours() { return Live().SelectMany(o => o.GetComponents<MonoBehaviour>()).ToArray(); }

		static void Send(string message)
		{
			foreach (MonoBehaviour behaviour in Behaviours())
				if (behaviour.gameObject.activeInHierarchy && started.Contains(behaviour)) behaviour.Call(message, null);
		}

		// Runs the coroutine at once up to its first yield.
		internal static void Run(MonoBehaviour owner, IEnumerator body, string name)
		{
			Routine routine = new Routine { owner = owner, body = body, name = name };
			routines.Add(routine);
			Step(routine);
		}

		static void Step(Routine routine)
		{
			if (!routine.body.MoveNext())
			{
				routine.done = true;
				return;
			}
			routine.frame = frame;
			routine.until = Time.clock + (routine.body.Current is WaitForSeconds wait ? wait.seconds : 0);
		}

		// Coroutines of inactive or destroyed objects stop.
		internal static void Prune()
		{
			foreach (Routine routine in routines)
				if (!routine.owner.gameObject.activeInHierarchy) routine.done = true;
		}

		static void Remove(GameObject gone)
		{
			objects.Remove(gone);
			gone.destroyed = true;
			foreach (Component component in gone.components) component.destroyed = true;
			foreach (Transform child in gone.transform.children.ToArray()) Remove(child.gameObject);
			Prune();
		}
	}
}
