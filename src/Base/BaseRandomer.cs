using UnityEngine;


namespace Base
{
	/// <summary>
	/// Picks among n divisions (0 to n-1) so that every division comes once before any repeats.
	/// </summary>
	public class BaseRandomer
	{
		int divisions;
		int[] bag;
		int drawn;
		int next;

		public BaseRandomer(int divisions)
		{
			this.divisions = divisions;
			bag = new int[divisions];
			drawn = divisions;
		}

		/// <summary>
		/// Each block of n draws is a random order of 0 to n-1, so no value repeats inside a block.
		/// </summary>
		public int GetRandomDivision()
		{
			if(drawn >= divisions)
			{
				for(int i = 0; i < divisions; i++)
					bag[i] = i;

				for(int i = divisions - 1; i > 0; i--)
				{
					int j = Random.Range(0, i + 1);
					int swap = bag[i];
					bag[i] = bag[j];
					bag[j] = swap;
				}

				drawn = 0;
			}

			return bag[drawn++];
		}

		/// <summary>
		/// 0, 1, ..., n-1 in turn, then again from 0.
		/// </summary>
		public int GetOrderedDivision()
		{
			int value = next;
			next = (next + 1) % divisions;
			return value;
		}
	}
}
