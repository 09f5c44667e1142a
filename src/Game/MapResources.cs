/*
 * Serializable holder for float amounts of seeds, water and nutrients.
 */
using System;
namespace Game {
	[Serializable]
	public class MapResources {
		public float seeds;
		public float water;
		public float nutrients;
	}
}
