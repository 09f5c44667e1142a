// Stand-in for the Unity engine (UnityEngine.Ray): an origin and a unit direction.
using System;

namespace UnityEngine
{
	[Serializable]
	public struct Ray
	{
		Vector3 originValue;
		Vector3 directionValue;

		/// <summary>
		/// The direction is stored normalized.
		/// </summary>
		public Ray(Vector3 origin, Vector3 direction)
		{
			originValue = origin;
			directionValue = direction.normalized;
		}

		public Vector3 origin
		{
			get { return originValue; }
		}

		public Vector3 direction
		{
			get { return directionValue; }
		}

		public override string ToString()
		{
			return "Origin: " + originValue.ToString() + ", Dir: " + directionValue.ToString();
		}
	}
}
