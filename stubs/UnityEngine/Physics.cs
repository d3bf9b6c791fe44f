// Stand-in for the Unity engine: box colliders, rigidbodies without gravity, raycasts and the
// trigger and collision messages. Boxes are axis-aligned: nothing in the scripts turns an object.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = new Vector3(1, 1, 1);

		// The box's lower and upper corners, scaled by the object's scale around its position.
		internal Vector3 Low { get { return Middle - Half; } }
		internal Vector3 High { get { return Middle + Half; } }
		Vector3 Middle { get { Vector3 s = transform.localScale; return transform.position + new Vector3(center.x * s.x, center.y * s.y, center.z * s.z); } }
		Vector3 Half { get { Vector3 s = transform.localScale; return new Vector3(System.Math.Abs(size.x * s.x), System.Math.Abs(size.y * s.y), System.Math.Abs(size.z * s.z)) / 2; } }

		internal bool Contains(Vector3 point)
		{
			Vector3 low = Low, high = High;
			return Enumerable.Range(0, 3).All(i => low[i] <= point[i] && point[i] <= high[i]);
		}

		internal bool Overlaps(BoxCollider other)
		{
			Vector3 low = Low, high = High, otherLow = other.Low, otherHigh = other.High;
			return Enumerable.Range(0, 3).All(i => low[i] < otherHigh[i] && otherLow[i] < high[i]);
		}

		// The distance along the unit direction at which the ray enters the box, or -1.
		internal float Entry(Vector3 origin, Vector3 direction)
		{
			Vector3 low = Low, high = High;
			float near = 0, far = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				if (direction[i] == 0)
				{
					if (origin[i] < low[i] || origin[i] > high[i]) return -1;
					continue;
				}
				float a = (low[i] - origin[i]) / direction[i], b = (high[i] - origin[i]) / direction[i];
				near = System.Math.Max(near, System.Math.Min(a, b));
				far = System.Math.Min(far, System.Math.Max(a, b));
			}
			return near <= far ? near : -1;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1;

		// A force applied over one physics step of 0.02 seconds.
		public void AddForce(Vector3 force) { velocity += force / mass * 0.02f; }
	}

	public class Collision
	{
		public Collider collider;
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics
	{
		internal static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
		internal static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();

		static BoxCollider[] Boxes() { return Host.Live().SelectMany(o => o.GetComponents<BoxCollider>()).Where(c => c.enabled).ToArray(); }

		// The nearest enabled collider on a layer in layerMask that the ray enters within
		// maxDistance; one that holds the origin is not hit.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask = ~0)
		{
			hitInfo = new RaycastHit();
			direction = direction / direction.magnitude;
			foreach (BoxCollider box in Boxes().Where(b => (layerMask >> b.gameObject.layer & 1) != 0))
			{
				float distance = box.Contains(origin) ? -1 : box.Entry(origin, direction);
				if (distance >= 0 && distance <= maxDistance)
				{
					maxDistance = distance;
					hitInfo.collider = box;
				}
			}
			return hitInfo.collider != null;
		}

		// Every enabled collider within radius of the position.
		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			return Boxes().Where(box => Vector3.Distance(position, new Vector3(
				System.Math.Clamp(position.x, box.Low.x, box.High.x),
				System.Math.Clamp(position.y, box.Low.y, box.High.y),
				System.Math.Clamp(position.z, box.Low.z, box.High.z))) <= radius).ToArray<Collider>();
		}

		public static void IgnoreCollision(Collider collider1, Collider collider2) { ignored.Add((collider1, collider2)); }

		static bool Has(HashSet<(Collider, Collider)> pairs, Collider a, Collider b) { return pairs.Contains((a, b)) || pairs.Contains((b, a)); }

		// Moves rigidbodies, then sends OnTriggerEnter or OnCollisionEnter for each new overlap and
		// OnTriggerExit for each trigger overlap that ended.
		internal static void Step()
		{
			foreach (Rigidbody body in Host.Live().SelectMany(o => o.GetComponents<Rigidbody>()))
				body.transform.position += body.velocity * Time.deltaTime;
			BoxCollider[] boxes = Boxes();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < boxes.Length; i++)
				for (int j = i + 1; j < boxes.Length; j++)
					if (boxes[i].gameObject != boxes[j].gameObject && !Has(ignored, boxes[i], boxes[j]) && boxes[i].Overlaps(boxes[j]))
						now.Add((boxes[i], boxes[j]));
			foreach ((Collider a, Collider b) in now)
				if (!Has(contacts, a, b))
				{
					if (a.isTrigger || b.isTrigger) Touch(a, b, "OnTriggerEnter");
					else if (a.GetComponent<Rigidbody>() != null || b.GetComponent<Rigidbody>() != null)
					{
						a.SendMessage("OnCollisionEnter", new Collision { collider = b }, SendMessageOptions.DontRequireReceiver);
						b.SendMessage("OnCollisionEnter", new Collision { collider = a }, SendMessageOptions.DontRequireReceiver);
					}
				}
			foreach ((Collider a, Collider b) in contacts)
				if (!Has(now, a, b) && (a.isTrigger || b.isTrigger)) Touch(a, b, "OnTriggerExit");
			contacts = now;
		}

		static void Touch(Collider a, Collider b, string message)
		{
			a.SendMessage(message, b, SendMessageOptions.DontRequireReceiver);
			b.SendMessage(message, a, SendMessageOptions.DontRequireReceiver);
		}
	}
}
