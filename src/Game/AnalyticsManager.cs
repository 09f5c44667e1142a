/*
 * Sends gameplay telemetry as Unity Analytics custom events. Each static method follows the same
 * pattern: it reads the saved settings counters, builds a new string-to-object dictionary of event
 * fields, and passes it with a fixed event name to Analytics.CustomEvent. Every method except
 * StartGame also reads the live level state from LevelLogic.instance, so those events report
 * whatever the level holds at the moment of the call. Every method catches any exception and only
 * logs its message, so a failed report never reaches the caller.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
namespace Game
{
    public class AnalyticsManager
    {
        /// <summary>
        /// Reads no LevelLogic state: the mode and first-game flag come from the caller, and the
        /// only other fields are the three saved counters.
        /// </summary>
        public static void StartGame(GameMode gameMode, bool firstGame)
        {
            try
            {
                // Settings are read again for every event, so the GamesStarted, GamesWon and
                // GamesLost totals are whatever was last saved before this call; every event ends
                // with these same three counters.
                var settingsData = SaveData.GetSettingsData();
                var name = "StartGame";
                var parameters = new Dictionary<string, object>();
                // Enum values are sent as their names through ToString, not as integers.
                parameters.Add("GameMode", gameMode.ToString());
                parameters.Add("FirstGame", firstGame);
                parameters.Add("GamesStarted", settingsData.gamesStarted);
                parameters.Add("GamesWon", settingsData.gamesWon);
                parameters.Add("GamesLost", settingsData.gamesLost);
                // Keys within each dictionary are distinct. Dictionary.Add would throw on a
                // repeated key, the catch below would swallow that exception, and the whole event
                // would be dropped.
                Analytics.CustomEvent(name, parameters);
            }
            catch (Exception ex)
            {
                // Only the message is logged and the event is lost, but the exception goes no
                // further and the game keeps running.
                Debug.Log(ex.Message);
            }
        }

        /// <summary>
        /// Takes no arguments; the mode, seeder and barracks counts, time and win factor are all
        /// read from the current LevelLogic instance.
        /// </summary>
        public static void LostGame()
        {
            try
            {
                var settingsData = SaveData.GetSettingsData();
                var name = "LostGame";
                var parameters = new Dictionary<string, object>();
                parameters.Add("GameMode", LevelLogic.instance.gameMode.ToString());
                parameters.Add("MaxSeeders", LevelLogic.instance.maxSeeders);
                parameters.Add("DarkBarracksSpawned", LevelLogic.instance.darkkBarracksSpawned);
                parameters.Add("Time", LevelLogic.instance.gameTime);
                parameters.Add("WinFactor", LevelLogic.instance.GetWinFactor());
                parameters.Add("GamesStarted", settingsData.gamesStarted);
                parameters.Add("GamesWon", settingsData.gamesWon);
                parameters.Add("GamesLost", settingsData.gamesLost);
                Analytics.CustomEvent(name, parameters);
            }
            catch (Exception ex)
            {
                Debug.Log(ex.Message);
            }
        }

        /// <summary>
        /// The caller supplies the score and the first-win flag. Altars, elapsed time and lost
        /// structures come from the level's constructed and endStats data, so the event records
        /// whatever those hold when this runs.
        /// </summary>
        public static void WinGame(int score, bool firstWin)
        {
            try
            {
                var settingsData = SaveData.GetSettingsData();
                var name = "WinGame";
                var parameters = new Dictionary<string, object>();
                parameters.Add("GameMode", LevelLogic.instance.gameMode.ToString());
                parameters.Add("FirstWin", firstWin);
                parameters.Add("AltarsProtected", LevelLogic.instance.constructed.altars);
                parameters.Add("Time", LevelLogic.instance.gameTime);
                parameters.Add("TreesLost", LevelLogic.instance.endStats.structuresLosts);
                parameters.Add("Score", score);
                parameters.Add("WinFactor", LevelLogic.instance.GetWinFactor());
                parameters.Add("GamesStarted", settingsData.gamesStarted);
                parameters.Add("GamesWon", settingsData.gamesWon);
                parameters.Add("GamesLost", settingsData.gamesLost);
                Analytics.CustomEvent(name, parameters);
            }
            catch (Exception ex)
            {
                Debug.Log(ex.Message);
            }
        }

        /// <summary>
        /// Sends the same field set as SpawnDarkBarracks and ExitGame, differing only in the event
        /// name.
        /// </summary>
        public static void BuildSeeder()
        {
            try
            {
                var settingsData = SaveData.GetSettingsData();
                var name = "BuildSeeder";
                var parameters = new Dictionary<string, object>();
                parameters.Add("GameMode", LevelLogic.instance.gameMode.ToString());
                parameters.Add("MaxSeeders", LevelLogic.instance.maxSeeders);
                parameters.Add("DarkBarracksSpawned", LevelLogic.instance.darkkBarracksSpawned);
                parameters.Add("Time", LevelLogic.instance.gameTime);
                parameters.Add("AltarsProtected", LevelLogic.instance.constructed.altars);
                parameters.Add("WinFactor", LevelLogic.instance.GetWinFactor());
                parameters.Add("GamesStarted", settingsData.gamesStarted);
                parameters.Add("GamesWon", settingsData.gamesWon);
                parameters.Add("GamesLost", settingsData.gamesLost);
                Analytics.CustomEvent(name, parameters);
            }
            catch (Exception ex)
            {
                Debug.Log(ex.Message);
            }
        }

        public static void SpawnDarkBarracks()
        {
            try
            {
                var settingsData = SaveData.GetSettingsData();
                var name = "SpawnDarkBarracks";
                var parameters = new Dictionary<string, object>();
                parameters.Add("GameMode", LevelLogic.instance.gameMode.ToString());
                parameters.Add("MaxSeeders", LevelLogic.instance.maxSeeders);
                parameters.Add("DarkBarracksSpawned", LevelLogic.instance.darkkBarracksSpawned);
                parameters.Add("Time", LevelLogic.instance.gameTime);
                parameters.Add("AltarsProtected", LevelLogic.instance.constructed.altars);
                parameters.Add("WinFactor", LevelLogic.instance.GetWinFactor());
                parameters.Add("GamesStarted", settingsData.gamesStarted);
                parameters.Add("GamesWon", settingsData.gamesWon);
                parameters.Add("GamesLost", settingsData.gamesLost);
                Analytics.CustomEvent(name, parameters);
            }
            catch (Exception ex)
            {
                Debug.Log(ex.Message);
            }
        }

        /// <summary>
        /// NewGameMode is read from LevelLogic while OldGameMode comes from the argument. The level
        /// must therefore already be switched to the new mode when this is called, or both fields
        /// show the same mode.
        /// </summary>
        public static void RestartGame(GameMode oldGameMode)
        {
            try
            {
                var settingsData = SaveData.GetSettingsData();
                var name = "RestartGame";
                var parameters = new Dictionary<string, object>();
                parameters.Add("NewGameMode", LevelLogic.instance.gameMode.ToString());
                parameters.Add("OldGameMode", oldGameMode.ToString());
                parameters.Add("MaxSeeders", LevelLogic.instance.maxSeeders);
                parameters.Add("DarkBarracksSpawned", LevelLogic.instance.darkkBarracksSpawned);
                parameters.Add("Time", LevelLogic.instance.gameTime);
                parameters.Add("AltarsProtected", LevelLogic.instance.constructed.altars);
                parameters.Add("WinFactor", LevelLogic.instance.GetWinFactor());
                parameters.Add("GamesStarted", settingsData.gamesStarted);
                parameters.Add("GamesWon", settingsData.gamesWon);
                parameters.Add("GamesLost", settingsData.gamesLost);
                Analytics.CustomEvent(name, parameters);
            }
            catch (Exception ex)
            {
                Debug.Log(ex.Message);
            }
        }

        /// <summary>
        /// Records the level state at the moment of exit, with the same fields as BuildSeeder.
        /// </summary>
        public static void ExitGame()
        {
            try
            {
                var settingsData = SaveData.GetSettingsData();
                var name = "ExitGame";
                var parameters = new Dictionary<string, object>();
                parameters.Add("GameMode", LevelLogic.instance.gameMode.ToString());
                parameters.Add("MaxSeeders", LevelLogic.instance.maxSeeders);
                parameters.Add("DarkBarracksSpawned", LevelLogic.instance.darkkBarracksSpawned);
                parameters.Add("Time", LevelLogic.instance.gameTime);
                parameters.Add("AltarsProtected", LevelLogic.instance.constructed.altars);
                parameters.Add("WinFactor", LevelLogic.instance.GetWinFactor());
                parameters.Add("GamesStarted", settingsData.gamesStarted);
                parameters.Add("GamesWon", settingsData.gamesWon);
                parameters.Add("GamesLost", settingsData.gamesLost);
                Analytics.CustomEvent(name, parameters);
            }
            catch (Exception ex)
            {
                Debug.Log(ex.Message);
            }
        }
    }
}
