// Stand-in for Unity Analytics (UnityEngine.Analytics): no service is reached; each custom event is printed as one
// "[analytics] <name> key=value ..." line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult
	{
		Ok
	}

	public static class Analytics
	{
		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			IEnumerable<string> pairs = eventData == null ? Enumerable.Empty<string>()
				: eventData.Select(p => p.Key + "=" + Convert.ToString(p.Value, CultureInfo.InvariantCulture));
			Console.WriteLine(string.Join(" ", new[] { "[analytics] " + customEventName }.Concat(pairs)));
			return AnalyticsResult.Ok;
		}
	}
}
