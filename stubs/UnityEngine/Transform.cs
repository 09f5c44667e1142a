// Stand-in for the Unity engine (UnityEngine.Transform, UnityEngine.RectTransform): position and scale hierarchy without rotation maths; nothing is drawn.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		internal Vector3 localPositionValue = new Vector3(0f, 0f, 0f);
		internal Vector3 localScaleValue = new Vector3(1f, 1f, 1f);

		protected Transform()
		{
		}

		public Vector3 localPosition
		{
			get { return localPositionValue; }
			set { localPositionValue = value; }
		}

		public Vector3 localScale
		{
			get { return localScaleValue; }
			set { localScaleValue = value; }
		}

		/// <summary>
		/// World position is the parent's world position plus parent lossyScale times
		/// localPosition, with no rotation, where Unity also turns the offset by the parents'
		/// rotations; a parent at (2, 0, 0) with lossyScale (2, 2, 2) and localPosition (1, 1, 0)
		/// gives (4, 2, 0).
		/// </summary>
		public Vector3 position
		{
			get
			{
				if (ReferenceEquals(parentTransform, null))
				{
					return localPositionValue;
				}
				Vector3 pp = parentTransform.position;
				Vector3 ps = parentTransform.lossyScale;
				Vector3 lp = localPositionValue;
				return new Vector3(pp.x + ps.x * lp.x, pp.y + ps.y * lp.y, pp.z + ps.z * lp.z);
			}
			set
			{
				if (ReferenceEquals(parentTransform, null))
				{
					localPositionValue = value;
					return;
				}
				Vector3 pp = parentTransform.position;
				Vector3 ps = parentTransform.lossyScale;
				localPositionValue = new Vector3(Divide(value.x - pp.x, ps.x), Divide(value.y - pp.y, ps.y), Divide(value.z - pp.z, ps.z));
			}
		}

		public Vector3 lossyScale
		{
			get
			{
				if (ReferenceEquals(parentTransform, null))
				{
					return localScaleValue;
				}
				Vector3 ps = parentTransform.lossyScale;
				Vector3 ls = localScaleValue;
				return new Vector3(ps.x * ls.x, ps.y * ls.y, ps.z * ls.z);
			}
		}

		static float Divide(float a, float b)
		{
			return b == 0f ? 0f : a / b;
		}

		// ---- hierarchy ----

		public Transform parent
		{
			get { return parentTransform; }
			set { SetParent(value, true); }
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while (!ReferenceEquals(t.parentTransform, null))
				{
					t = t.parentTransform;
				}
				return t;
			}
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public void SetParent(Transform newParent)
		{
			SetParent(newParent, true);
		}

		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			if (ReferenceEquals(newParent, parentTransform))
			{
				return;
			}
			for (Transform t = newParent; !ReferenceEquals(t, null); t = t.parentTransform)
			{
				if (ReferenceEquals(t, this))
				{
					Debug.LogError("SetParent: cannot parent " + name + " under itself or one of its children");
					return;
				}
			}
			Vector3 worldPosition = position;
			Vector3 worldScale = lossyScale;
			DetachQuiet();
			if (!ReferenceEquals(newParent, null))
			{
				parentTransform = newParent;
				newParent.children.Add(this);
			}
			if (worldPositionStays)
			{
				position = worldPosition;
				if (ReferenceEquals(newParent, null))
				{
					localScaleValue = worldScale;
				}
				else
				{
					Vector3 ps = newParent.lossyScale;
					localScaleValue = new Vector3(Divide(worldScale.x, ps.x), Divide(worldScale.y, ps.y), Divide(worldScale.z, ps.z));
				}
			}
			bool parentActive = ReferenceEquals(parentTransform, null) || parentTransform.owner.activeCached;
			EngineHost.UpdateActiveState(owner, parentActive);
		}

		// Removes this transform from its parent's children, without any message.
		internal void DetachQuiet()
		{
			if (!ReferenceEquals(parentTransform, null))
			{
				parentTransform.children.Remove(this);
				parentTransform = null;
			}
		}

		// Sets the parent without keeping world values and without any message (cloner).
		internal void AttachQuiet(Transform newParent)
		{
			DetachQuiet();
			parentTransform = newParent;
			newParent.children.Add(this);
		}

		public Transform GetChild(int index)
		{
			if (index < 0 || index >= children.Count)
			{
				throw new UnityException("Transform child out of bounds");
			}
			return children[index];
		}

		// Finds a child by name, or by a path "a/b/c" of names below this transform (inactive ones too).
		public Transform Find(string n)
		{
			if (n == null)
			{
				return null;
			}
			Transform current = this;
			foreach (string part in n.Split('/'))
			{
				if (part.Length == 0)
				{
					continue;
				}
				Transform next = null;
				foreach (Transform child in current.children)
				{
					if (child.name == part)
					{
						next = child;
						break;
					}
				}
				if (ReferenceEquals(next, null))
				{
					return null;
				}
				current = next;
			}
			return current;
		}

		/// <summary>
		/// Enumerates a copy of the children made at the start, so reparenting inside a foreach
		/// skips or repeats no child, unlike Unity, whose enumerator reads the live children by
		/// index.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			return children.ToArray().GetEnumerator();
		}
	}

	public sealed class RectTransform : Transform
	{
		internal Vector2 sizeDeltaValue = new Vector2(100f, 100f);

		RectTransform()
		{
		}

		public Vector2 sizeDelta
		{
			get { return sizeDeltaValue; }
			set { sizeDeltaValue = value; }
		}

		// Anchors and pivot are centred in this stand-in: the rect is centred on the local origin.
		public Rect rect
		{
			get { return new Rect(-sizeDeltaValue.x * 0.5f, -sizeDeltaValue.y * 0.5f, sizeDeltaValue.x, sizeDeltaValue.y); }
		}

		public Vector2 anchoredPosition
		{
			get { return new Vector2(localPositionValue.x, localPositionValue.y); }
			set { localPositionValue = new Vector3(value.x, value.y, localPositionValue.z); }
		}
	}
}
