// Test helper: plays the program as it joins itself (the host's Runner and scene builders) on a fresh data folder,
// capturing what it prints.
using System;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	public sealed class Session : IDisposable
	{
		private readonly TextWriter console = Console.Out;
		private readonly StringWriter output = new StringWriter();
		private readonly bool ownsData;
		public readonly string DataPath;
		public Runner Runner;

		/// <summary>
		/// Starts the program with the given options (as on the command line, without --data) on a new data folder,
		/// or on the given one.
		/// </summary>
		public Session(string dataPath = null, params string[] args)
		{
			ownsData = dataPath == null;
			DataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
			Console.SetOut(output);
			// Each test plays the same map whatever ran before it; a test may reseed for another one.
			UnityEngine.Random.InitState(0);
			Start(args);
		}

		/// <summary>
		/// Starts the program again on the same data folder, as a restart would.
		/// </summary>
		public void Start(params string[] args)
		{
			HostOptions options = HostOptions.Parse(args);
			options.DataPath = DataPath;
			Runner = new Runner();
			Runner.Start(options);
		}

		/// <summary>
		/// Runs the commands and returns what they printed.
		/// </summary>
		public string Run(params string[] commands)
		{
			int from = output.GetStringBuilder().Length;
			foreach (string command in commands)
			{
				Runner.Run(command);
			}
			return output.GetStringBuilder().ToString(from, output.GetStringBuilder().Length - from);
		}

		public string Show()
		{
			return Run("show");
		}

		/// <summary>
		/// Starts a new game in the given mode from a fresh start: language, new game, mode, play.
		/// </summary>
		public string NewGame(string mode = "Easy")
		{
			return Run("wait 15", "click SelectLanguage:en", "click ConfirmNewGame", "click SelectGameMode" + mode,
				"click SelectGameModeAndPlay", "wait 5");
		}

		/// <summary>
		/// Saves the settings as if Easy and Normal had (or had not) been won before.
		/// </summary>
		public static void MarkWon(bool easy, bool normal)
		{
			SaveData.SettingsData settings = SaveData.GetSettingsData();
			settings.easyCompleted = easy;
			settings.normalCompleted = normal;
			SaveData.SaveSettingsData(settings);
		}

		public void Dispose()
		{
			Console.SetOut(console);
			EngineHost.Reset();
			if (ownsData && Directory.Exists(DataPath))
			{
				Directory.Delete(DataPath, true);
			}
		}
	}
}
