// Stand-in for the Unity engine's camera and physics: an orthographic camera with the screen conversions, raycasts against
// box colliders, and 2D trigger contacts between box colliders where one side has a rigidbody.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's camera and physics with orthographic screen conversions, box-only raycasts
	/// and 2D trigger entry events.
	/// </summary>
	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5;
		public float nearClipPlane = 0.3f;

		/// <summary>
		/// The enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main
		{
			get
			{
				foreach (Object o in Engine.FindComponents(typeof(Camera)))
				{
					if (((Camera)o).CompareTag("MainCamera"))
					{
						return (Camera)o;
					}
				}
				return null;
			}
		}

		public Rect pixelRect { get { return new Rect(0, 0, Screen.width, Screen.height); } }
		public float pixelWidth { get { return Screen.width; } }
		public float pixelHeight { get { return Screen.height; } }

		/// <summary>
		/// World units per screen pixel.
		/// </summary>
		private float UnitsPerPixel { get { return 2f * orthographicSize / Screen.height; } }

		/// <summary>
		/// The conversion is always orthographic and ignores the orthographic flag, unlike Unity,
		/// which applies a perspective projection when that flag is false.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float k = UnitsPerPixel;
			Vector3 local = new Vector3((p.x - Screen.width / 2f) * k, (p.y - Screen.height / 2f) * k, p.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float k = UnitsPerPixel;
			return new Vector3(local.x / k + Screen.width / 2f, local.y / k + Screen.height / 2f, local.z);
		}

		public Ray ScreenPointToRay(Vector3 p)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane)), transform.forward);
		}
	}

	[Serializable]
	public struct LayerMask
	{
		public int value;

		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Collider collider { get; set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		public Bounds bounds
		{
			get
			{
				Bounds b = new Bounds(transform.TransformPoint(center), Vector3.zero);
				for (int i = 0; i < 8; i++)
				{
					Vector3 corner = new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, (i & 4) == 0 ? -0.5f : 0.5f);
					b.Encapsulate(transform.TransformPoint(center + Vector3.Scale(corner, size)));
				}
				return b;
			}
		}

		/// <summary>
		/// The distance along the ray to the box, in the box's own space; negative when missed.
		/// </summary>
		internal float Intersect(Ray ray, out Vector3 hitPoint)
		{
			hitPoint = Vector3.zero;
			Matrix4x4 toLocal = transform.worldToLocalMatrix;
			Vector3 o = toLocal.MultiplyPoint3x4(ray.origin), d = toLocal.MultiplyVector(ray.direction);
			Vector3 min = center - size * 0.5f, max = center + size * 0.5f;
			// tMin starts at zero, so a ray that begins inside a box hits it at its origin, unlike
			// Unity, where raycasts do not detect colliders that contain the ray's origin.
			float tMin = 0, tMax = float.PositiveInfinity;
			for (int a = 0; a < 3; a++)
			{
				if (Math.Abs(d[a]) < 1e-9f)
				{
					if (o[a] < min[a] || o[a] > max[a])
					{
						return -1;
					}
					continue;
				}
				float t1 = (min[a] - o[a]) / d[a], t2 = (max[a] - o[a]) / d[a];
				tMin = Math.Max(tMin, Math.Min(t1, t2));
				tMax = Math.Min(tMax, Math.Max(t1, t2));
				if (tMin > tMax)
				{
					return -1;
				}
			}
			hitPoint = transform.TransformPoint(o + d * tMin);
			return tMin;
		}
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
		public bool useGravity = true;
	}

	public static class Physics
	{
		/// <summary>
		/// The nearest enabled box collider on an active object of the mask's layers.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			float best = float.PositiveInfinity;
			// Only box colliders are tested here, unlike Unity, which raycasts against every 3D
			// collider type.
			foreach (Object o in Engine.FindComponents(typeof(BoxCollider)))
			{
				BoxCollider box = (BoxCollider)o;
				if (!box.enabled || (layerMask & (1 << box.gameObject.layer)) == 0)
				{
					continue;
				}
				Vector3 p;
				if (box.Intersect(ray, out p) < 0)
				{
					continue;
				}
				float dist = Vector3.Distance(ray.origin, p);
				if (dist <= distance && dist < best)
				{
					best = dist;
					hitInfo = new RaycastHit { point = p, collider = box };
				}
			}
			return hitInfo.collider != null;
		}
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;

		internal virtual Bounds WorldBounds { get { return new Bounds(transform.position, Vector3.zero); } }

		public Rigidbody2D attachedRigidbody { get { return gameObject.GetComponentInParent<Rigidbody2D>(); } }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 center = Vector2.zero;
		public Vector2 size = Vector2.one;

		internal override Bounds WorldBounds
		{
			get
			{
				Bounds b = new Bounds(transform.TransformPoint(center), Vector3.zero);
				for (int i = 0; i < 4; i++)
				{
					Vector3 corner = new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, 0);
					b.Encapsulate(transform.TransformPoint((Vector3)center + Vector3.Scale(corner, size)));
				}
				return b;
			}
		}
	}

	public class Rigidbody2D : Component
	{
		public bool isKinematic;
	}

	/// <summary>
	/// Trigger contacts: OnTriggerEnter2D once when two overlapping boxes begin to touch, one side with a rigidbody.
	/// </summary>
	public static class Physics2D
	{
		private static HashSet<KeyValuePair<Collider2D, Collider2D>> _contacts = new HashSet<KeyValuePair<Collider2D, Collider2D>>();

		/// <summary>
		/// Only OnTriggerEnter2D is sent, unlike Unity, which also sends OnTriggerStay2D and
		/// OnTriggerExit2D.
		/// </summary>
		internal static void Step()
		{
			List<Collider2D> colliders = new List<Collider2D>();
			foreach (Object o in Engine.FindComponents(typeof(Collider2D)))
			{
				colliders.Add((Collider2D)o);
			}
			Bounds[] bounds = colliders.ConvertAll(c => c.WorldBounds).ToArray();
			Rigidbody2D[] bodies = colliders.ConvertAll(c => c.attachedRigidbody).ToArray();
			HashSet<KeyValuePair<Collider2D, Collider2D>> now = new HashSet<KeyValuePair<Collider2D, Collider2D>>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider2D a = colliders[i], b = colliders[j];
					Rigidbody2D ra = bodies[i], rb = bodies[j];
					if ((!a.isTrigger && !b.isTrigger) || (ra == null && rb == null) || (ra != null && ra == rb) || !Overlap(bounds[i], bounds[j]))
					{
						continue;
					}
					KeyValuePair<Collider2D, Collider2D> pair = new KeyValuePair<Collider2D, Collider2D>(a, b);
					now.Add(pair);
					if (!_contacts.Contains(pair))
					{
						Enter(a, b);
						Enter(b, a);
					}
				}
			}
			_contacts = now;
		}

		private static bool Overlap(Bounds a, Bounds b)
		{
			// Rotated boxes are compared through their axis-aligned enclosing bounds, unlike
			// Unity, which tests their true rotated shapes.
			return a.min.x <= b.max.x && a.max.x >= b.min.x && a.min.y <= b.max.y && a.max.y >= b.min.y;
		}

		/// <summary>
		/// The collider's object hears of the other collider, and so does its rigidbody's object.
		/// </summary>
		private static void Enter(Collider2D self, Collider2D other)
		{
			if (self.destroyed || other.destroyed)
			{
				return;
			}
			Engine.SendMessage(self.gameObject, "OnTriggerEnter2D", other);
			Rigidbody2D body = self.attachedRigidbody;
			if (body != null && body.gameObject != self.gameObject)
			{
				Engine.SendMessage(body.gameObject, "OnTriggerEnter2D", other);
			}
		}

		internal static void Reset()
		{
			_contacts.Clear();
		}
	}
}
