// Stand-in for the Google Play Games plugin's PlayGamesPlatform: a sign-in service is not rebuilt. Activate makes it
// the active Social platform, which signs in, keeps what was reported for the run and prints each call.
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : LocalPlatform
	{
		private static PlayGamesPlatform instance;

		protected override string platformName
		{
			get { return "PlayGames"; }
		}

		public static void InitializeInstance(PlayGamesClientConfiguration configuration)
		{
			if (instance == null)
				instance = new PlayGamesPlatform();
		}

		public static PlayGamesPlatform Activate()
		{
			if (instance == null)
				instance = new PlayGamesPlatform();
			Social.Active = instance;
			return instance;
		}
	}
}
