/*
 * Serializable pair of a resource amount set and an integer size; resources starts as a new empty
 * instance rather than null.
 */
using System;
namespace Game {
	[Serializable]
	public class ResourceRing {
		public MapResources resources = new MapResources();
		public int size;
	}
}
