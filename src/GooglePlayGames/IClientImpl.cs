using System;
using UnityEngine;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Events;
using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames.BasicApi.Nearby;
using GooglePlayGames.BasicApi.SavedGame;
using GooglePlayGames.BasicApi.Quests;

namespace GooglePlayGames
{
    /// <summary>
    /// Hooks into the platform that the play-games client relies on.
    /// </summary>
    internal interface IClientImpl
    {
        /// <summary>
        /// Builds the native settings the game-services client starts with.
        /// </summary>
        PlatformConfiguration CreatePlatformConfiguration();

        /// <summary>Creates (or retrieves) a token client associated with the given playerId, and
        /// optionally resets its state to default.</summary>
        /// <param name="playerId">
        /// Identifies the player we are getting/resetting a token client for.
        /// </param>
        /// <param name="reset">
        /// Whether it should reset the client to a default state.
        /// </param>
        TokenClient CreateTokenClient(string playerId, bool reset);

        /// <summary>
        /// Retrieves the player stats where <paramref name="apiClientPtr"/> is a pointer to a
        /// GameServices API client.
        /// </summary>
        void GetPlayerStats(
            IntPtr apiClientPtr, Action<CommonStatusCodes, PlayerStats> callback);
    }

    /// <summary>
    /// Reports progress on the achievement with the given id. The callback gets true on success and
    /// false on failure.
    /// </summary>
    internal delegate void ReportProgress(string id, double progress, Action<bool> callback);
}
