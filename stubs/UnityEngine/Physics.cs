// Stand-in for the game engine (UnityEngine): box colliders and raycasts. A collider's box is the
// world-aligned box around its transformed corners; trigger and collision messages are sent by the
// frame loop (Engine.RunPhysics) for colliders of objects with a Rigidbody.
using System;

namespace UnityEngine
{
	public abstract class Collider : Component
	{
		[SerializeField] private bool m_Enabled = true;
		public bool isTrigger;

		public bool enabled
		{
			get { return m_Enabled; }
		}

		public abstract Bounds bounds { get; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
		[NonSerialized] private long m_Stamp = -1;
		[NonSerialized] private Vector3 m_CachedCenter;
		[NonSerialized] private Vector3 m_CachedSize;
		[NonSerialized] private Bounds m_Cached;

		/// <summary>
		/// Cached until this transform or one above it, the center or the size changes.
		/// </summary>
		public override Bounds bounds
		{
			get
			{
				long stamp = transform.HierarchyVersion;
				if (stamp != m_Stamp || center != m_CachedCenter || size != m_CachedSize)
				{
					m_Stamp = stamp;
					m_CachedCenter = center;
					m_CachedSize = size;
					Vector3 half = size * 0.5f;
					Bounds b = new Bounds(transform.TransformPoint(center - half), Vector3.zero);
					for (int i = 1; i < 8; i++)
					{
						Vector3 corner = new Vector3((i & 1) == 0 ? -half.x : half.x, (i & 2) == 0 ? -half.y : half.y, (i & 4) == 0 ? -half.z : half.z);
						b.Encapsulate(transform.TransformPoint(center + corner));
					}
					m_Cached = b;
				}
				return m_Cached;
			}
		}
	}

	/// <summary>
	/// Marks a moving body: its colliders get trigger and collision messages. No forces are
	/// simulated.
	/// </summary>
	public class Rigidbody : Component
	{
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public float distance { get; internal set; }
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
	}

	public class Collision
	{
		public Collision(Collider other)
		{
			collider = other;
		}

		public Collider collider { get; private set; }

		public GameObject gameObject
		{
			get { return collider.gameObject; }
		}
	}

	public static class Physics
	{
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = -1)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
		}

		/// <summary>
		/// The nearest enabled, non-trigger collider of an active object on a layer in the mask. A
		/// collider whose box holds the ray's origin is not hit.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = -1)
		{
			hitInfo = default(RaycastHit);
			float nearest = maxDistance;
			bool found = false;
			Vector3 o = ray.origin;
			Vector3 d = ray.direction;
			foreach (Collider c in Engine.colliders)
			{
				if (c.m_Destroyed || !c.enabled || c.isTrigger || (layerMask & (1 << c.gameObject.layer)) == 0
					|| !c.gameObject.activeInHierarchy)
				{
					continue;
				}
				Bounds b = c.bounds;
				Vector3 min = b.min;
				Vector3 max = b.max;
				if (o.x >= min.x && o.x <= max.x && o.y >= min.y && o.y <= max.y && o.z >= min.z && o.z <= max.z)
				{
					continue;
				}
				float enter = 0f;
				float exit = nearest;
				int axis = -1;
				bool miss = false;
				for (int i = 0; i < 3 && !miss; i++)
				{
					float oi = i == 0 ? o.x : i == 1 ? o.y : o.z;
					float di = i == 0 ? d.x : i == 1 ? d.y : d.z;
					float lo = i == 0 ? min.x : i == 1 ? min.y : min.z;
					float hi = i == 0 ? max.x : i == 1 ? max.y : max.z;
					if (Mathf.Abs(di) < 1e-8f)
					{
						miss = oi < lo || oi > hi;
						continue;
					}
					float t1 = (lo - oi) / di;
					float t2 = (hi - oi) / di;
					if (t1 > t2)
					{
						float swap = t1;
						t1 = t2;
						t2 = swap;
					}
					if (t1 > enter)
					{
						enter = t1;
						axis = i;
					}
					exit = Mathf.Min(exit, t2);
					miss = enter > exit;
				}
				if (miss || axis < 0 || enter > nearest)
				{
					continue;
				}
				nearest = enter;
				found = true;
				Vector3 normal = Vector3.zero;
				if (axis == 0) normal.x = d.x > 0 ? -1 : 1;
				if (axis == 1) normal.y = d.y > 0 ? -1 : 1;
				if (axis == 2) normal.z = d.z > 0 ? -1 : 1;
				hitInfo = new RaycastHit { collider = c, distance = enter, point = o + d * enter, normal = normal };
			}
			return found;
		}
	}
}
