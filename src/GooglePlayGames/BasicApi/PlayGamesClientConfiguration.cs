using System.Linq;
using UnityEngine;
using GooglePlayGames.BasicApi.Multiplayer;

namespace GooglePlayGames.BasicApi {
    /// <summary>
    /// The values are set explicitly and start at 1. Keep them as they are.
    /// </summary>
    public enum LeaderboardCollection {
        Public = 1,
        Social = 2
    }

    public enum LeaderboardTimeSpan {
        Daily = 1,
        Weekly = 2,
        AllTime = 3
    }

    /// <summary>
    /// Defines the way that data will be fetched.
    /// </summary>
    /// <remarks>
    /// When fetching data, if set to ReadCacheOrNetwork, locally cached data will be returned
    /// if it exists. Otherwise, data will be loaded from the server. If set to ReadNetwork, the
    /// local cache will be bypassed or ignored and the data will be fetched from the server.
    /// </remarks>
    public enum DataSource {
        /// <summary>Load data from cache if available or from server if not.</summary>
        ReadCacheOrNetwork,
        
        /// <summary>Load data only from server.</summary>
        ReadNetworkOnly
    }

    /// <summary>
    /// TopScores starts from the top of the leaderboard. PlayerCentered starts around the player's
    /// own rank.
    /// </summary>
    public enum LeaderboardStart {
        TopScores = 1,
        PlayerCentered = 2
    }
}

namespace GooglePlayGames.BasicApi.Multiplayer {
    /// <summary>
    /// When shouldAutoLaunch is true, the match should open straight away.
    /// </summary>
    public delegate void MatchDelegate(TurnBasedMatch match, bool shouldAutoLaunch);
}
