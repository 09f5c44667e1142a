// Stand-in for the Unity engine (UnityEngine.Random): one shared System.Random, reseeded by InitState.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random generator = new System.Random();

		/// <summary>
		/// Reseeds the generator, so the following values repeat for the same seed.
		/// </summary>
		public static void InitState(int seed)
		{
			generator = new System.Random(seed);
		}

		/// <summary>
		/// A float in [0, 1], both ends included.
		/// </summary>
		public static float value
		{
			get { return (float)(generator.Next(0, int.MaxValue) / (double)(int.MaxValue - 1)); }
		}

		/// <summary>
		/// An int in [min, max): the upper bound is excluded. min when both are equal; when min > max, an int in
		/// (max, min].
		/// </summary>
		public static int Range(int min, int max)
		{
			if (min < max)
			{
				return generator.Next(min, max);
			}
			if (min == max)
			{
				return min;
			}
			return generator.Next(max + 1, min + 1);
		}
	}
}
