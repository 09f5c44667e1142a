// Stand-in for Unity's local social platform (UnityEngine.SocialPlatforms): signs in a local user, keeps the reported
// achievements and scores for the run and prints each call as one "[social]" line. No service is reached.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine.SocialPlatforms
{
	public class LocalPlatform : ISocialPlatform, ILocalUser
	{
		private readonly Dictionary<string, double> progress = new Dictionary<string, double>();
		private readonly Dictionary<string, long> scores = new Dictionary<string, long>();

		public bool authenticated { get; private set; }

		public ILocalUser localUser
		{
			get { return this; }
		}

		protected virtual string platformName
		{
			get { return "Local"; }
		}

		public void Authenticate(Action<bool> callback)
		{
			authenticated = true;
			Print("signed in");
			if (callback != null)
				callback(true);
		}

		public void ReportProgress(string achievementID, double value, Action<bool> callback)
		{
			progress[achievementID] = value;
			Print("ReportProgress " + achievementID + " " + value.ToString(CultureInfo.InvariantCulture));
			if (callback != null)
				callback(authenticated);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			long best;
			if (!scores.TryGetValue(board, out best) || score > best)
				scores[board] = score;
			Print("ReportScore " + board + " " + score);
			if (callback != null)
				callback(authenticated);
		}

		public void ShowAchievementsUI()
		{
			Print("achievements: " + Join(progress.Select(p => p.Key + "=" + p.Value.ToString(CultureInfo.InvariantCulture))));
		}

		public void ShowLeaderboardUI()
		{
			Print("leaderboards: " + Join(scores.Select(s => s.Key + "=" + s.Value)));
		}

		private static string Join(IEnumerable<string> items)
		{
			string text = string.Join(", ", items);
			return text.Length == 0 ? "(none)" : text;
		}

		private void Print(string line)
		{
			Console.WriteLine("[social] " + platformName + " " + line);
		}
	}
}
