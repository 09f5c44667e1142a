using UnityEngine;


namespace Base
{
	/// <summary>
	/// Small static helpers.
	/// </summary>
	public static class BaseQuick
	{
		/// <summary>
		/// A wait to yield in a coroutine: in game time when scaled is true (it stops while the game
		/// is paused), in real time when false.
		/// </summary>
		public static object WaitTime(float seconds, bool scaled)
		{
			if(scaled)
				return new WaitForSeconds(seconds);

			return new WaitForSecondsRealtime(seconds);
		}

		/// <summary>
		/// Formats a duration as a clock: the shown units are joined by ':' and each has two
		/// digits, the largest one holding whatever does not fit the units below it. For example
		/// 125 s with only minutes shown gives "02:05", and 3725 s gives "62:05"; with hours too it
		/// gives "01:02:05". Seconds are always shown. With labels each unit gets its letter
		/// instead: "02m 05s".
		/// </summary>
		public static string SecondsToTimeString(int seconds, bool showDays, bool showHours, bool showMinutes, bool labels)
		{
			int[] sizes = { 86400, 3600, 60, 1 };
			bool[] shown = { showDays, showHours, showMinutes, true };
			string[] letters = { "d", "h", "m", "s" };

			int rest = Mathf.Max(0, seconds);
			string text = string.Empty;

			for(int i = 0; i < sizes.Length; i++)
			{
				if(shown[i])
				{
					int value = rest / sizes[i];
					rest -= value * sizes[i];

					if(text.Length > 0)
						text += labels ? " " : ":";

					text += value.ToString("00") + (labels ? letters[i] : string.Empty);
				}
			}

			return text;
		}
	}
}
