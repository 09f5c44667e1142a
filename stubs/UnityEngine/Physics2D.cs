// Stand-in for the Unity engine (UnityEngine.Physics2D, UnityEngine.RaycastHit2D): point and ray queries over the 2D
// colliders; there is no simulation.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Result of a 2D query; converts to true when something was hit.
	/// </summary>
	public struct RaycastHit2D
	{
		Collider2D colliderValue;
		float distanceValue;

		internal RaycastHit2D(Collider2D collider, float distance)
		{
			colliderValue = collider;
			distanceValue = distance;
		}

		/// <summary>
		/// The hit collider's transform, or null when nothing was hit.
		/// </summary>
		public Transform transform
		{
			get { return colliderValue != null ? colliderValue.transform : null; }
		}

		public float distance
		{
			get { return distanceValue; }
		}

		public static implicit operator bool(RaycastHit2D hit)
		{
			return hit.colliderValue != null;
		}
	}

	/// <summary>
	/// Queries see the enabled 2D colliders on active GameObjects whose layer is in the mask. A zero direction (also an
	/// orthographic camera ray taken as 2D, whose direction is along z) is a point test at the origin. Among hits at the
	/// same distance - every hit of a point test - the one nearest the camera (smallest transform.position.z) comes
	/// first, then the earliest made.
	/// </summary>
	public static class Physics2D
	{
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
		{
			return Raycast(origin, direction, float.PositiveInfinity, DefaultRaycastLayers);
		}

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			List<RaycastHit2D> hits = Query(origin, direction, distance, layerMask);
			return hits.Count > 0 ? hits[0] : new RaycastHit2D();
		}

		static List<RaycastHit2D> Query(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			bool pointTest = direction.sqrMagnitude < 1e-12f;
			Vector2 dir = pointTest ? Vector2.zero : direction.normalized;
			List<RaycastHit2D> hits = new List<RaycastHit2D>();
			List<float> depths = new List<float>();
			List<int> orders = new List<int>();
			List<Collider2D> live = Collider2D.Live();
			for (int i = 0; i < live.Count; i++)
			{
				Collider2D c = live[i];
				if (!c.isActiveAndEnabled || (layerMask & (1 << c.gameObject.layer)) == 0)
				{
					continue;
				}
				if (pointTest)
				{
					if (c.ContainsPoint(origin))
					{
						hits.Add(new RaycastHit2D(c, 0f));
						depths.Add(c.transform.position.z);
						orders.Add(i);
					}
					continue;
				}
				float t;
				if (c.RayEntry(origin, dir, out t) && t <= distance)
				{
					hits.Add(new RaycastHit2D(c, t));
					depths.Add(c.transform.position.z);
					orders.Add(i);
				}
			}
			if (hits.Count > 1)
			{
				int[] index = new int[hits.Count];
				for (int i = 0; i < index.Length; i++)
				{
					index[i] = i;
				}
				Array.Sort(index, (a, b) =>
				{
					int byDistance = hits[a].distance.CompareTo(hits[b].distance);
					if (byDistance != 0)
					{
						return byDistance;
					}
					int byDepth = depths[a].CompareTo(depths[b]);
					return byDepth != 0 ? byDepth : orders[a].CompareTo(orders[b]);
				});
				List<RaycastHit2D> sorted = new List<RaycastHit2D>(hits.Count);
				foreach (int i in index)
				{
					sorted.Add(hits[i]);
				}
				hits = sorted;
			}
			return hits;
		}
	}
}
