// Jobs 15 (victory), 16 (defeat), 18 (social), 19 (analytics) and 20 (AI player), then the rules
// they rest on: the victory score and the saved best score and bonus marks, the AI's dark barracks after a load and
// its protector spot.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;

namespace Game.Tests
{
	public class EndTests
	{
		/// <summary>
		/// The `show` line of the UI object whose path ends with the given name, or null.
		/// </summary>
		static string Line(string screen, string path)
		{
			return screen.Split('\n').FirstOrDefault(l => l.StartsWith("  Canvas/") && l.Trim().Split(' ')[0].EndsWith(path));
		}

		static string Analytics(string output, string name)
		{
			return output.Split('\n').FirstOrDefault(l => l.StartsWith("[analytics] " + name + " "));
		}

		/// <summary>
		/// What the action printed, when it is run outside a host command.
		/// </summary>
		static string Printed(Action action)
		{
			TextWriter session = Console.Out;
			StringWriter output = new StringWriter();
			Console.SetOut(output);
			try
			{
				action();
			}
			finally
			{
				Console.SetOut(session);
			}
			return output.ToString();
		}

		/// <summary>
		/// The saved dark barracks that stand, in spawn order, as tile positions i * 100 + j.
		/// </summary>
		static int[] Standing()
		{
			var tiles = SaveData.GetTilesData();
			if (tiles == null)
			{
				return new int[0];
			}
			return SaveData.GetLevelData().enemyMarkerData.OrderBy(m => m.id)
				.Where(m => tiles.Any(t => t.posX == m.tilePosX && t.posY == m.tilePosY && t.type == TileType.DARK_BARRACKS))
				.Select(m => m.tilePosX * 100 + m.tilePosY).ToArray();
		}

		static bool Won
		{
			get { return UILogic.instance.victoryPanel.gameObject.activeSelf; }
		}

		/// <summary>
		/// Starts an AI game on a fixed map and arrival order, with Normal won before when the mode is Hard.
		/// </summary>
		static Session AiGame(int seed, string mode, params string[] args)
		{
			string printed;
			return AiGame(seed, mode, out printed, args);
		}

		static Session AiGame(int seed, string mode, out string printed, params string[] args)
		{
			Session s = new Session(null, new[] { "--ai" }.Concat(args).ToArray());
			UnityEngine.Random.InitState(seed);
			s.Run("wait 15", "click SelectLanguage:en");
			if (mode == "Hard")
			{
				Session.MarkWon(false, true);
			}
			printed = s.Run("click ConfirmNewGame", "click SelectGameMode" + mode, "click SelectGameModeAndPlay", "wait 1");
			return s;
		}

		/// <summary>
		/// Plays an AI game a second at a time until the victory panel shows; returns what was printed.
		/// </summary>
		static string PlayToVictory(Session s)
		{
			StringBuilder printed = new StringBuilder();
			for (int i = 0; i < 400 && !Won; i++)
			{
				printed.Append(s.Run("wait 1"));
				// A dark barracks that falls while others are still to come is no victory.
				Assert.True(!Won || LevelLogic.instance.darkkBarracksSpawned == LevelLogic.instance.arriveList.Count);
			}
			Assert.True(Won);
			Assert.Equal(0, LevelLogic.instance.constructed.darkBarracks);
			Assert.DoesNotContain("Exception", printed.ToString());
			// The AI built a protector against each dark barracks it was handed, in that order.
			global::Protector[] protectors = AiProtectors();
			Assert.Equal(LevelLogic.instance.ai.darkBarracksTiles, protectors.Select(p => p.darkBarracks));
			Assert.All(protectors, p => Assert.True(p.built));
			return printed.ToString();
		}

		/// <summary>
		/// The AI's protectors, paired in order with the dark barracks it was handed.
		/// </summary>
		static global::Protector[] AiProtectors()
		{
			global::Protector[] all = (global::Protector[])typeof(AI).GetField("protectors", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(LevelLogic.instance.ai);
			return all.Where(p => p != null).ToArray();
		}

		[Fact]
		public void Job15_Victory()
		{
			using (Session s = AiGame(2, "Normal", "--platform", "IPhonePlayer"))
			{
				Social.Active = new LocalPlatform();
				s.Run("key P", "wait 1", "click PausePanel/ContinueButton");
				Assert.True(File.Exists(Path.Combine(s.DataPath, "Level.dat")));
				PlayToVictory(s);
				Assert.Equal(3, LevelLogic.instance.darkkBarracksSpawned);
				Assert.False(File.Exists(Path.Combine(s.DataPath, "Level.dat")));

				// The lines come one by one, two seconds apart, after the win sound (7.5 s after the last dark barracks fell,
				// which was within the last second).
				string[] lines = { "GameTime", "BaseScoreValue", "BonusTimeValue", "AltarValue", "LostTreesValue", "HighScoreValue", "VictoryPanel/ContinueButton" };
				float[] shownAt = new float[lines.Length];
				string printed = "", screen = "";
				for (float t = 0.5f; t <= 20f; t += 0.5f)
				{
					if (t == 10f)
					{
						Assert.Contains("no active button VictoryPanel/ContinueButton", s.Run("click VictoryPanel/ContinueButton"));
					}
					printed += s.Run("wait 0.5");
					screen = s.Show();
					for (int i = 0; i < lines.Length; i++)
					{
						if (shownAt[i] == 0 && Line(screen, lines[i]) != null)
						{
							shownAt[i] = t;
						}
					}
				}
				Assert.InRange(shownAt[0], 6.5f, 8f);
				for (int i = 1; i < lines.Length; i++)
				{
					Assert.Equal(2f, shownAt[i] - shownAt[i - 1]);
				}

				int time = Mathf.FloorToInt(LevelLogic.instance.gameTime);
				int bonus = Math.Max(0, 10 * 60 - time);
				int altars = LevelLogic.instance.constructed.altars;
				int lost = LevelLogic.instance.endStats.structuresLosts;
				int total = Math.Max(0, 1000 + bonus * 2 + altars * 250 - lost * 20);
				Assert.Contains(string.Format("\"Game time: {0:00}:{1:00}\"", time / 60, time % 60), Line(screen, "GameTime"));
				Assert.Contains("\"1000\"", Line(screen, "BaseScoreValue"));
				Assert.Contains("\"" + bonus + " X 2\"", Line(screen, "BonusTimeValue"));
				Assert.Contains("\"" + altars + " X 250\"", Line(screen, "AltarValue"));
				Assert.Contains("\"" + lost + " X 20\"", Line(screen, "LostTreesValue"));
				Assert.Contains("\"" + total + "\"", Line(screen, "TotalScoreValue"));
				Assert.Contains("\"" + total + "\"", Line(screen, "HighScoreValue"));
				Assert.NotNull(Line(screen, "NewHighScore"));
				Assert.Contains("\"Hard mode unlocked!\"", Line(screen, "HardUnlocked"));

				SaveData.SettingsData settings = SaveData.GetSettingsData();
				Assert.True(settings.normalCompleted);
				Assert.Equal(total, settings.normalBestScore);
				Assert.Equal(altars == 4, settings.normalBonus1);
				Assert.Equal(time < 600, settings.normalBonus2);
				Assert.Equal(1, settings.gamesWon);
				Assert.StartsWith("[analytics] WinGame GameMode=NORMAL FirstWin=True AltarsProtected=" + altars + " Time=", Analytics(printed, "WinGame"));
				Assert.Contains(" TreesLost=" + lost + " Score=" + total + " WinFactor=", Analytics(printed, "WinGame"));
				Assert.EndsWith(" GamesStarted=1 GamesWon=1 GamesLost=0", Analytics(printed, "WinGame").TrimEnd());
				Assert.Contains("[social] Local ReportProgress Warrior_Complete 100", printed);
				Assert.Equal(altars == 4, printed.Contains("[social] Local ReportProgress Warrior_Altars 100"));
				Assert.Equal(bonus > 0, printed.Contains("[social] Local ReportProgress Warrior_Time 100"));
				Assert.Contains("[social] Local ReportScore Warriof_LB " + total, printed);

				// Continue opens the mode menu for a new game, where Hard can now be played.
				string menu = s.Run("click VictoryPanel/ContinueButton", "wait 15", "click SelectGameModeHard", "wait 1", "show");
				Assert.Contains("\"CHOOSE A MODE\"", Line(menu, "ModeTitle"));
				Assert.NotNull(Line(menu, "SelectGameModeAndPlay"));
				Assert.Contains("StartGame GameMode=HARD", s.Run("click SelectGameModeAndPlay", "wait 1"));
			}
		}

		[Fact]
		public void Job16_Defeat()
		{
			using (Session s = new Session())
			{
				s.NewGame();
				Assert.Contains("no active button DefeatPanel/ContinueButton", s.Run("click IntroContinueButton", "wait 1", "click DefeatPanel/ContinueButton"));
				s.Run("key P", "wait 1", "click PausePanel/ContinueButton", "wait 1");
				Assert.True(File.Exists(Path.Combine(s.DataPath, "Level.dat")));

				// The sage falls to damage like any tile.
				Tile sage = TileLogic.instance.GetTile(10, 10);
				sage.TakeDamage(sage.maxHealth - 1, null);
				Assert.False(UILogic.instance.defeatPanel.gameObject.activeSelf);
				string printed = s.Run("wait 1") + Printed(() => sage.TakeDamage(1, null)) + s.Run("wait 2");
				string screen = s.Show();
				Assert.Equal(TileType.EMPTY, sage.type);
				Assert.Contains("\"DEFEAT\"", Line(screen, "DefeatPanel/Title"));
				Assert.Contains("\"The sage has fallen.\"", Line(screen, "DefeatPanel/Text"));
				Assert.NotNull(Line(screen, "DefeatPanel/ContinueButton"));
				Assert.False(LevelLogic.instance.gameStarted);
				Assert.Equal(1, SaveData.GetSettingsData().gamesLost);
				Assert.False(File.Exists(Path.Combine(s.DataPath, "Level.dat")));
				Assert.False(SaveData.IsLevelSaved());
				Assert.Matches(@"^\[analytics\] LostGame GameMode=EASY MaxSeeders=0 DarkBarracksSpawned=0 Time=[0-9.]+ WinFactor=0 GamesStarted=1 GamesWon=0 GamesLost=1\s*$", Analytics(printed, "LostGame"));

				string menu = s.Run("click DefeatPanel/ContinueButton", "wait 15", "show");
				Assert.Contains("\"CHOOSE A MODE\"", Line(menu, "ModeTitle"));
				Assert.Null(Line(menu, "DefeatPanel/Title"));
				Assert.Contains("StartGame GameMode=NORMAL FirstGame=False GamesStarted=2 GamesWon=0 GamesLost=1", s.Run("click SelectGameModeNormal", "click SelectGameModeAndPlay", "wait 1"));
			}
		}

		[Fact]
		public void Job18_Social()
		{
			// On a desktop platform the buttons sign nobody in and show nothing.
			using (Session desktop = new Session())
			{
				Social.Active = new LocalPlatform();
				Assert.DoesNotContain("[social]", desktop.Run("wait 15", "click SelectLanguage:en", "click ShowAchievements", "click ShowLeaderBoard", "wait 1"));
			}
			using (Session s = new Session(null, "--ai", "--platform", "Android"))
			{
				UnityEngine.Random.InitState(2);
				string before = s.Run("wait 15", "click SelectLanguage:en", "click ShowAchievements", "wait 1", "click ShowLeaderBoard", "wait 1");
				Assert.Contains("[social] PlayGames signed in\n", before);
				Assert.Contains("[social] PlayGames achievements: (none)\n", before);
				Assert.Contains("[social] PlayGames leaderboards: (none)\n", before);

				s.Run("click ConfirmNewGame", "click SelectGameModeEasy", "click SelectGameModeAndPlay");
				PlayToVictory(s);
				string printed = s.Run("wait 20");
				int total = int.Parse(Line(s.Show(), "TotalScoreValue").Split('"')[1]);
				Assert.Contains("[social] PlayGames ReportProgress ACHIEVEMENT_APPRENTICE_WIN_ID 100\n", printed);
				Assert.Contains("[social] PlayGames ReportScore LEADERBOARD_APPRENTICE_ID " + total + "\n", printed);
				Assert.DoesNotContain("signed in", printed);

				string shown = s.Run("click VictoryPanel/ContinueButton", "wait 15", "click ShowFirstMenu:true", "wait 1", "click ShowAchievements", "click ShowLeaderBoard", "wait 1");
				Assert.Contains("[social] PlayGames achievements: ACHIEVEMENT_APPRENTICE_WIN_ID=100", shown);
				Assert.Contains("[social] PlayGames leaderboards: LEADERBOARD_APPRENTICE_ID=" + total + "\n", shown);
			}
		}

		[Fact]
		public void Job19_Analytics()
		{
			const string Totals = @" GamesStarted=\d+ GamesWon=\d+ GamesLost=\d+\s*$";
			const string State = @" MaxSeeders=\d+ DarkBarracksSpawned=\d+ Time=[0-9.]+ AltarsProtected=\d WinFactor=-?\d+";
			using (Session s = new Session())
			{
				// Exit before any game sends nothing.
				Assert.DoesNotContain("[analytics]", s.Run("wait 15", "click SelectLanguage:en", "click Exit", "wait 1"));
			}
			string printed;
			using (Session s = AiGame(2, "Easy", out printed))
			{
				while (Analytics(printed, "SpawnDarkBarracks") == null && LevelLogic.instance.gameTime < 200)
				{
					string second = s.Run("wait 1");
					printed += second;
					if (Analytics(second, "BuildSeeder") != null)
					{
						Assert.Matches("^\\[analytics\\] BuildSeeder GameMode=EASY" + State + Totals, Analytics(second, "BuildSeeder"));
						Assert.Contains(" MaxSeeders=" + LevelLogic.instance.maxSeeders + " ", second);
					}
				}
				Assert.Matches("^\\[analytics\\] StartGame GameMode=EASY FirstGame=True GamesStarted=1 GamesWon=0 GamesLost=0\\s*$", Analytics(printed, "StartGame"));
				Assert.Contains(" MaxSeeders=1 ", Analytics(printed, "BuildSeeder"));
				Assert.Matches("^\\[analytics\\] SpawnDarkBarracks GameMode=EASY" + State + Totals, Analytics(printed, "SpawnDarkBarracks"));
				Assert.Contains(" DarkBarracksSpawned=1 ", Analytics(printed, "SpawnDarkBarracks"));

				printed = s.Run("key P", "wait 1", "click SaveQuitButton", "wait 1", "click ConfirmNewGame", "click Confirm:true", "wait 1",
					"click SelectGameModeNormal", "click SelectGameModeAndPlay", "wait 1");
				Assert.Matches("^\\[analytics\\] RestartGame NewGameMode=NORMAL OldGameMode=EASY" + State + " GamesStarted=1 GamesWon=0 GamesLost=1\\s*$", Analytics(printed, "RestartGame"));
				Assert.Contains(" DarkBarracksSpawned=1 ", Analytics(printed, "RestartGame"));
				Assert.Matches("^\\[analytics\\] StartGame GameMode=NORMAL FirstGame=False GamesStarted=2 GamesWon=0 GamesLost=1\\s*$", Analytics(printed, "StartGame"));

				printed = s.Run("wait 10", "key P", "wait 1", "click SaveQuitButton", "wait 1", "click Exit", "wait 1");
				Assert.Matches("^\\[analytics\\] ExitGame GameMode=NORMAL" + State + " GamesStarted=2 GamesWon=0 GamesLost=1\\s*$", Analytics(printed, "ExitGame"));
				Assert.True(Application.quitRequested);
			}
		}

		[Fact]
		public void Job20_AiPlayer()
		{
			using (Session s = AiGame(1, "Hard"))
			{
				Assert.False(UILogic.instance.tutorialPanel.gameObject.activeSelf);
				PlayToVictory(s);
				Tile[] tiles = TileLogic.instance.tiles.SelectMany(column => column).ToArray();
				foreach (TileType built in new[] { TileType.ROOTS, TileType.WATER_EXTRACTOR, TileType.NUTRIENT_EXTRACTOR, TileType.SEEDER, TileType.PROTECTOR, TileType.BARRACKS })
				{
					Assert.Contains(tiles, t => t.type == built);
				}
				// A protector against each of the four dark barracks, and barracks grown from them.
				Assert.Equal(4, AiProtectors().Length);
				Assert.Contains(AiProtectors(), p => p.expandedAttack > 0);
			}
		}

		[Fact]
		public void Rules_VictoryScore()
		{
			using (Session s = new Session())
			{
				s.NewGame();
				s.Run("click IntroContinueButton", "wait 1");
				// After an earlier win with a best score and both marks, one over the bonus time with an altar lost: no bonus
				// rather than a negative one, the total clamped at zero, the best score and the marks kept.
				SaveData.SettingsData settings = SaveData.GetSettingsData();
				settings.easyCompleted = settings.easyBonus1 = settings.easyBonus2 = true;
				settings.easyBestScore = 2720;
				settings.gamesWon = 1;
				SaveData.SaveSettingsData(settings);
				LevelLogic.instance.gameTime = 500f;
				LevelLogic.instance.constructed.altars = 3;
				LevelLogic.instance.endStats.structuresLosts = 200;
				UILogic.instance.victoryPanel.Show(true);
				string printed = s.Run("wait 20");
				string screen = s.Show();
				Assert.Contains("\"0 X 2\"", Line(screen, "BonusTimeValue"));
				Assert.Contains("\"3 X 250\"", Line(screen, "AltarValue"));
				Assert.Contains("\"200 X 20\"", Line(screen, "LostTreesValue"));
				Assert.Contains("\"0\"", Line(screen, "TotalScoreValue"));
				Assert.Contains("\"2720\"", Line(screen, "HighScoreValue"));
				Assert.Null(Line(screen, "NewHighScore"));
				Assert.Contains(" FirstWin=False AltarsProtected=3 Time=500 TreesLost=200 Score=0 ", Analytics(printed, "WinGame"));
				settings = SaveData.GetSettingsData();
				Assert.Equal(2720, settings.easyBestScore);
				Assert.True(settings.easyBonus1 && settings.easyBonus2);
				Assert.Equal(2, settings.gamesWon);
			}
		}

		[Fact]
		public void Rules_AiAfterLoad()
		{
			using (Session s = AiGame(14, "Hard"))
			{
				// Saved while a dark barracks has fallen and two stand (a pause saves unless a seeder blast is on).
				int[] standingAt = null;
				for (int i = 0; i < 300 && !Won && standingAt == null; i++)
				{
					s.Run("wait 1");
					if (UILogic.instance.notificationPanel.enemyMarkers.Count(m => m.tile.darkBarracks == null) > 0)
					{
						s.Run("key P", "wait 1");
						standingAt = Standing();
						if (standingAt.Length < 2 || standingAt.Length == SaveData.GetLevelData().enemyMarkerData.Count)
						{
							standingAt = null;
							s.Run("click PausePanel/ContinueButton");
						}
					}
				}
				Assert.NotNull(standingAt);

				s.Start("--ai");
				s.Run("wait 15", "click ContinueButton");
				Assert.Equal(standingAt, LevelLogic.instance.ai.darkBarracksTiles.Select(d => d.parentTile.posX * 100 + d.parentTile.posY));
				PlayToVictory(s);
			}
		}

		[Fact]
		public void Rule_AiProtectorSpot()
		{
			using (Session s = new Session())
			{
				s.NewGame();
				// Around a corner's preset spot only the cell one further out is an open road: the protector takes it.
				int d = LevelLogic.instance.config.altar_distanceFromCorner - 1;
				for (int i = d - 1; i <= d + 1; i++)
				{
					for (int j = d - 1; j <= d + 1; j++)
					{
						TileLogic.instance.GetTile(i, j).inRoad = false;
					}
				}
				Tile open = TileLogic.instance.GetTile(d + 1, d);
				open.gameObject.SetActive(true);
				open.type = TileType.EMPTY;
				open.inRoad = true;
				DarkBarracks db = TileLogic.instance.GetTile(0, 0).gameObject.AddComponent<DarkBarracks>();
				db.parentTile = TileLogic.instance.GetTile(0, 0);
				ArrayPosition spot = new global::Protector(db).ActualPosition;
				Assert.Equal((d + 1, d), (spot.i, spot.j));
			}
		}
	}
}
