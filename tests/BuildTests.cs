// Jobs 5-8 (new game by mode, tutorial, build, resources) and the rules they rest on: CanBuild and the unlocks.
using System.Linq;
using Xunit;

namespace Game.Tests
{
	public class BuildTests
	{
		static Tile T(int i, int j)
		{
			return TileLogic.instance.GetTile(i, j);
		}

		/// <summary>
		/// The `show` line of the UI object whose path ends with the given name, or null.
		/// </summary>
		static string Line(string screen, string name)
		{
			return screen.Split('\n').Select(l => l.TrimEnd('\r')).FirstOrDefault(l => l.StartsWith("  Canvas/") &&
				(l.Contains("/" + name + " ") || l.EndsWith("/" + name)));
		}

		/// <summary>
		/// Taps the tile and clicks the structure twice (select, then build).
		/// </summary>
		static string[] BuildOn(int i, int j, string structure)
		{
			return new[] { "tap " + i + " " + j, "wait 0.3", "click " + structure, "wait 0.3", "click " + structure, "wait 0.5" };
		}

		[Fact]
		public void Job05_NewGameByMode()
		{
			using (Session s = new Session())
			{
				UnityEngine.Random.InitState(5);
				string screen = s.Run("wait 15", "click SelectLanguage:en", "click ConfirmNewGame", "wait 1", "show");
				Assert.NotNull(Line(screen, "ModeTitle"));
				Assert.Null(Line(screen, "ConfirmText"));
				ConfigLevel config = LevelLogic.instance.config;
				foreach (var mode in new[] { ("Easy", config.bonus_timeEasy), ("Normal", config.bonus_timeNormal) })
				{
					screen = s.Run("click SelectGameMode" + mode.Item1, "wait 1", "show");
					Assert.Contains("within " + mode.Item2 + " minutes", Line(screen, "Objective3"));
					Assert.NotNull(Line(screen, "SelectGameModeAndPlay"));
				}
				// Hard is locked until Normal has been won: the locked text, no select button, a click on Play does nothing.
				screen = s.Run("click SelectGameModeHard", "wait 1", "show");
				Assert.NotNull(Line(screen, "GameModeLockedText"));
				Assert.Null(Line(screen, "SelectGameModeAndPlay"));
				Assert.Null(Line(screen, "Objective3"));
				Assert.Contains("no active button", s.Run("click SelectGameModeAndPlay", "wait 1"));
				Assert.False(LevelLogic.instance.gameStarted);

				screen = s.Run("click SelectGameModeNormal", "click SelectGameModeAndPlay", "wait 5", "show");
				Assert.Equal(TileType.SAGE, T(10, 10).type);
				Assert.Equal(GameMode.NORMAL, LevelLogic.instance.gameMode);
				Assert.True(LevelLogic.instance.gameStarted);
				Assert.Equal(UILogic.instance.cameraLogic.zoomMin, UnityEngine.Camera.main.orthographicSize, 2);
				Assert.NotNull(Line(screen, "IntroContinueButton"));
				Assert.Contains("[analytics] StartGame GameMode=NORMAL", screen);

				// A running game: the confirm panel; No stays, Yes goes on and the abandoned game counts as lost.
				screen = s.Run("click IntroContinueButton", "click PauseButton", "click SaveQuitButton", "click ConfirmNewGame", "wait 1", "show");
				Assert.NotNull(Line(screen, "ConfirmText"));
				Assert.Null(Line(screen, "ModeTitle"));
				screen = s.Run("click Confirm:false", "wait 1", "show");
				Assert.Null(Line(screen, "ConfirmText"));
				Assert.Null(Line(screen, "ModeTitle"));
				Assert.NotNull(Line(screen, "FirstMenuPanel/ContinueButton"));
				Assert.Equal(0, SaveData.GetSettingsData().gamesLost);
				screen = s.Run("click ConfirmNewGame", "click Confirm:true", "wait 1", "show");
				Assert.NotNull(Line(screen, "ModeTitle"));
				screen = s.Run("click SelectGameModeEasy", "click SelectGameModeAndPlay", "wait 8");
				Assert.Contains("[analytics] RestartGame NewGameMode=EASY OldGameMode=NORMAL", screen);
				Assert.Equal(1, SaveData.GetSettingsData().gamesLost);
				Assert.Equal(GameMode.EASY, LevelLogic.instance.gameMode);
				Assert.Equal(TileType.SAGE, T(10, 10).type);

				// A loaded game asks too; once Normal has been won, Hard shows its objectives and can be played.
				Session.MarkWon(false, true);
				s.Start();
				screen = s.Run("wait 15", "click ConfirmNewGame", "wait 1", "show");
				Assert.True(LevelLogic.instance.loaded);
				Assert.NotNull(Line(screen, "ConfirmText"));
				screen = s.Run("click Confirm:true", "click SelectGameModeHard", "wait 1", "show");
				Assert.Null(Line(screen, "GameModeLockedText"));
				Assert.Contains("within " + config.bonus_timeHard + " minutes", Line(screen, "Objective3"));
				s.Run("click SelectGameModeAndPlay", "wait 8");
				Assert.Equal(GameMode.HARD, LevelLogic.instance.gameMode);
				Assert.Equal(2, SaveData.GetSettingsData().gamesLost);
				Assert.True(LevelLogic.instance.gameStarted);
				// A winner's game outside Easy goes from the intro straight to the last tutorial step.
				s.Run("click IntroContinueButton", "wait 1");
				Assert.Equal(7, UILogic.instance.tutorialPanel.step);
			}
		}

		[Fact]
		public void Job06_Tutorial()
		{
			using (Session s = new Session())
			{
				UnityEngine.Random.InitState(6);
				string screen = s.Run("wait 15", "click SelectLanguage:en", "click ConfirmNewGame", "click SelectGameModeEasy",
					"click SelectGameModeAndPlay", "wait 5", "show");
				TutorialPanelLogic tutorial = UILogic.instance.tutorialPanel;
				LevelLogic.UnlockedStructures unlocked = LevelLogic.instance.unlockedStructures;
				Assert.Equal(0, tutorial.step);
				Assert.NotNull(Line(screen, "IntroContinueButton"));
				Assert.Null(Line(screen, "HideTutorial"));

				// Step 1: roots below the centre; only that tile answers.
				screen = s.Run("click IntroContinueButton", "wait 1", "tap 9 10", "wait 0.5", "show");
				Assert.Equal(1, tutorial.step);
				Assert.NotNull(Line(screen, "Roots1Panel/Text"));
				Assert.NotNull(Line(screen, "TileArrow"));
				Assert.Null(Line(screen, "BuildMenu/ROOTS"));
				Assert.False(unlocked.waterExtractor);
				screen = s.Run("tap 10 9", "wait 0.5", "show");
				Assert.NotNull(Line(screen, "Roots2Panel/Text"));
				Assert.NotNull(Line(screen, "RootArrow"));
				screen = s.Run("click ROOTS", "wait 0.5", "show");
				Assert.NotNull(Line(screen, "Roots3Panel/Text"));
				Assert.Null(Line(screen, "Click/Title"));

				// Step 2: the water extractor two below.
				screen = s.Run("click ROOTS", "wait 1", "show");
				Assert.Equal(2, tutorial.step);
				Assert.NotNull(Line(screen, "WaterPanel/Text"));
				Assert.True(unlocked.waterExtractor);
				Assert.False(unlocked.nutrientsExtractor);
				screen = s.Run("tap 10 8", "wait 0.5", "show");
				Assert.NotNull(Line(screen, "WaterArrow"));

				// Step 3: roots right of the centre, then nutrients two right; step 4: collect.
				screen = s.Run("click WATER_EXTRACTOR", "wait 0.3", "click WATER_EXTRACTOR", "wait 1", "show");
				Assert.Equal(3, tutorial.step);
				Assert.NotNull(Line(screen, "NutrientsPanel/Text"));
				Assert.True(unlocked.nutrientsExtractor);
				s.Run(BuildOn(11, 10, "ROOTS"));
				screen = s.Run(BuildOn(12, 10, "NUTRIENT_EXTRACTOR").Append("show").ToArray());
				Assert.Equal(4, tutorial.step);
				Assert.NotNull(Line(screen, "CollectPanel/Text"));
				Assert.False(unlocked.protector);

				// Step 5: the enemy, after the first dark barracks (a fifth structure starts the schedule).
				s.Run(BuildOn(9, 10, "ROOTS"));
				screen = s.Run("wait " + (LevelLogic.instance.arriveList[0] + 2), "show");
				Assert.Equal(1, LevelLogic.instance.darkkBarracksSpawned);
				Assert.Equal(5, tutorial.step);
				Assert.NotNull(Line(screen, "EnemyPanel/ContinueButton"));
				Assert.True(unlocked.protector);

				// Step 6: the objective, 8 s after the first protector, with arrows at the seed spots.
				s.Run("click ContinueButton", "wait 0.5");
				s.Run(BuildOn(9, 11, "PROTECTOR"));
				Assert.Equal(TileType.PROTECTOR, T(9, 11).type);
				screen = s.Run("wait 9", "show");
				Assert.Equal(6, tutorial.step);
				Assert.NotNull(Line(screen, "ObjectivePanel/ContinueButton"));
				Assert.NotNull(Line(screen, "ObjectiveArrow_0"));
				Assert.True(unlocked.seeders);

				// Step 7: unlock, once seeders have unlocked the barracks; step 8 ends it.
				screen = s.Run("click ContinueButton", "wait 20", "show");
				Assert.Equal(7, tutorial.step);
				Assert.Null(Line(screen, "UnlockPanel/Text"));
				ResourceLogic.instance.availableResources.water = 20;
				ResourceLogic.instance.availableResources.nutrients = 20;
				foreach (Tile spot in TileLogic.instance.tiles.SelectMany(row => row).Where(t => t.type == TileType.SEEDER_AVAILABLE)
					.Take(LevelLogic.instance.config.barracks_seedersNeeded).ToList())
				{
					Assert.True(spot.Build(TileType.SEEDER));
				}
				screen = s.Run("wait 8", "show");
				Assert.True(unlocked.barracks);
				Assert.NotNull(Line(screen, "UnlockPanel/ContinueButton"));
				screen = s.Run("click ContinueButton", "wait 1", "show");
				Assert.Equal(8, tutorial.step);
				Assert.False(tutorial.gameObject.activeSelf);
				Assert.Null(Line(screen, "TutorialPanel/"));

				// A player who has won before may skip: HideTutorial on the intro jumps to step 7 and unlocks.
				Session.MarkWon(true, false);
				screen = s.Run("click PauseButton", "click SaveQuitButton", "click ConfirmNewGame", "click Confirm:true",
					"click SelectGameModeEasy", "click SelectGameModeAndPlay", "wait 10", "show");
				unlocked = LevelLogic.instance.unlockedStructures;
				Assert.Equal(0, tutorial.step);
				Assert.NotNull(Line(screen, "IntroPanel/HideTutorial"));
				screen = s.Run("click HideTutorial", "wait 1", "show");
				Assert.Equal(7, tutorial.step);
				Assert.Null(Line(screen, "IntroPanel"));
				Assert.NotNull(Line(screen, "PauseButton"));
				Assert.True(unlocked.waterExtractor && unlocked.nutrientsExtractor && unlocked.protector && unlocked.seeders);
				Assert.False(unlocked.barracks);
			}
		}

		[Fact]
		public void Job07_Build()
		{
			using (Session s = new Session())
			{
				UnityEngine.Random.InitState(7);
				s.Run("wait 15", "click SelectLanguage:en");
				Session.MarkWon(true, false);
				s.Run("click ConfirmNewGame", "click SelectGameModeEasy", "click SelectGameModeAndPlay", "wait 5", "click HideTutorial", "wait 1");
				BuildMenu menu = UILogic.instance.buildMenu;

				// The menu over a connected, selectable tile; locked structures show the locked sprite.
				string screen = s.Run("tap 10 9", "wait 0.5", "show");
				Assert.Same(T(10, 9), menu.currentTile);
				Assert.Contains("[image lockedSprite]", Line(screen, "BuildMenu/BARRACKS"));
				Assert.Contains("[image originalSprite.ROOTS]", Line(screen, "BuildMenu/ROOTS"));
				Assert.Contains("[image originalDisabledSprite.SEEDER]", Line(screen, "BuildMenu/SEEDER"));
				Assert.Null(Line(screen, "Click/Title"));
				// A locked structure ignores the click; a structure that can't go here shows and flashes its requirement.
				s.Run("click BARRACKS", "wait 0.3");
				Assert.Null(menu.selectedButton);
				screen = s.Run("click SEEDER", "wait 0.3", "show");
				Assert.Contains("\"Seeder\"", Line(screen, "Click/Title"));
				Assert.Contains("[image disabledCheckSprite]", Line(screen, "BuildMenu/SEEDER"));
				Assert.DoesNotContain("alpha", Line(screen, "Click/Requirement"));
				screen = s.Run("click SEEDER", "wait 0.2", "show");
				Assert.Contains("alpha=", Line(screen, "Click/Requirement"));
				// Another structure shown during that flash, then clicked again during its fade-in: once both end, the
				// line is back at its own alpha.
				screen = s.Run("click WATER_EXTRACTOR", "click WATER_EXTRACTOR", "wait 1", "show");
				Assert.Contains("\"Water extractor\"", Line(screen, "Click/Title"));
				Assert.DoesNotContain("alpha", Line(screen, "Click/Requirement"));
				Assert.Equal(TileType.EMPTY, T(10, 9).type);
				// First click selects (description with its costs), the second builds.
				screen = s.Run("click PROTECTOR", "wait 0.3", "show");
				Assert.Contains("[image checkSprite]", Line(screen, "BuildMenu/PROTECTOR"));
				Assert.Contains("\"-2\"", Line(screen, "Click/CostSeeds"));
				Assert.Contains("\"-4\"", Line(screen, "Click/CostWater"));
				Assert.Null(Line(screen, "Click/Requirement"));
				screen = s.Run("click PROTECTOR", "wait 0.5", "show");
				Assert.Equal(TileType.PROTECTOR, T(10, 9).type);
				Assert.Null(Line(screen, "BuildMenu/ROOTS"));
				// Short of water and nutrients: those costs flash, the seeds cost does not, nothing is built.
				screen = s.Run("tap 9 10", "wait 0.3", "click PROTECTOR", "wait 0.3", "click PROTECTOR", "wait 0.2", "show");
				Assert.Equal(1, T(9, 10).CanBuild(TileType.PROTECTOR));
				Assert.Contains("alpha=", Line(screen, "Click/CostWater"));
				Assert.Contains("alpha=", Line(screen, "Click/CostNutrients"));
				Assert.DoesNotContain("alpha", Line(screen, "Click/CostSeeds"));
				Assert.Null(Line(screen, "Click/Requirement"));
				Assert.Equal(0f, menu.descriptionPanel.costWaterText.color.g);
				Assert.Equal(1f, menu.descriptionPanel.costSeedsText.color.g);
				Assert.Equal(TileType.EMPTY, T(9, 10).type);

				// Another tile moves the menu, the same tile, a tile that can't be built or the BackPlane closes it.
				s.Run("tap 11 10", "wait 0.5");
				Assert.Same(T(11, 10), menu.currentTile);
				s.Run("tap 11 10", "wait 0.5");
				Assert.False(menu.gameObject.activeSelf);
				s.Run("tap 10 10", "wait 0.5");
				Assert.False(menu.gameObject.activeSelf);
				s.Run("tap 9 10", "wait 0.5", "tap 10 10", "wait 0.5");
				Assert.False(menu.gameObject.activeSelf);
				s.Run("tap 9 10", "wait 0.5", "tap -3 10", "wait 0.5");
				Assert.False(menu.gameObject.activeSelf);

				// A tile near the screen edge: the camera nudges so that the menu fits.
				s.Run("hold S 2", "wait 1");
				float y = UnityEngine.Camera.main.transform.position.y;
				s.Run("tap 10 11", "wait 2");
				Assert.Same(T(10, 11), menu.currentTile);
				Assert.True(UnityEngine.Camera.main.transform.position.y > y + 0.5f);
				UnityEngine.Vector3 p = UnityEngine.Camera.main.WorldToScreenPoint(T(10, 11).transform.position);
				Assert.True(p.y + 130f <= UnityEngine.Screen.height + 1f);
			}
		}

		[Fact]
		public void Job08_Resources()
		{
			using (Session s = new Session())
			{
				UnityEngine.Random.InitState(8);
				s.NewGame("Easy");
				ResourceLogic resources = ResourceLogic.instance;
				ResourcePanelLogic panel = UILogic.instance.resourcePanel;
				ConfigLevel config = LevelLogic.instance.config;
				string screen = s.Run("click IntroContinueButton", "wait 0.5", "show");
				Assert.Contains("\"" + resources.availableResources.seeds + "\"", Line(screen, "SeedsCount"));
				Assert.Contains("\"" + resources.availableResources.water + "\"", Line(screen, "WaterCount"));
				Assert.Equal(resources.resourceTime.seeds / config.seeder_cycle, panel.progressSeed.percent, 3);
				Assert.Equal(resources.resourceTime.nutrients / config.nutrientsExtractor_cycle, panel.progressNutrients.percent, 3);

				// Building spends the cost.
				float seeds = resources.availableResources.seeds;
				s.Run("tap 10 9", "wait 0.1", "click ROOTS", "click ROOTS", "wait 0.1");
				Assert.Equal(TileType.ROOTS, T(10, 9).type);
				Assert.Equal(seeds - config.roots_cost.seeds, resources.availableResources.seeds);
				float water = resources.availableResources.water, nutrients = resources.availableResources.nutrients;
				seeds = resources.availableResources.seeds;
				s.Run("tap 10 8", "wait 0.1", "click WATER_EXTRACTOR", "click WATER_EXTRACTOR", "wait 0.1");
				Assert.Equal(TileType.WATER_EXTRACTOR, T(10, 8).type);
				Assert.Equal(seeds - config.waterExtractor_cost.seeds, resources.availableResources.seeds);
				Assert.Equal(nutrients - config.waterExtractor_cost.nutrients, resources.availableResources.nutrients);

				// Each cycle adds its amount; the extractor doubles the water rate.
				water = resources.availableResources.water;
				nutrients = resources.availableResources.nutrients;
				screen = s.Run("wait 24", "show");
				Assert.InRange(resources.availableResources.water, water + 11, water + 13);
				Assert.InRange(resources.availableResources.nutrients, nutrients + 5, nutrients + 7);
				Assert.Contains("\"" + resources.availableResources.water + "\"", Line(screen, "WaterCount"));
				Assert.Contains("\"" + resources.availableResources.nutrients + "\"", Line(screen, "NutrientsCount"));

				// Growth stops at the maxima.
				screen = s.Run("wait 200", "show");
				Assert.Equal(config.resources_max.seeds, resources.availableResources.seeds);
				Assert.Equal(config.resources_max.water, resources.availableResources.water);
				Assert.Contains("\"" + config.resources_max.nutrients + "\"", Line(screen, "NutrientsCount"));
			}
		}

		[Fact]
		public void CanBuild_AnswersAndStepUnlocks()
		{
			using (Session s = new Session())
			{
				UnityEngine.Random.InitState(9);
				s.NewGame("Easy");
				Tile below = T(10, 9), water = T(10, 8), nutrients = T(8, 10);
				// A connected empty tile takes roots, protectors and barracks (2 when affordable, 1 when short), nothing else.
				Assert.Equal(2, below.CanBuild(TileType.ROOTS));
				Assert.Equal(2, below.CanBuild(TileType.PROTECTOR));
				Assert.Equal(1, below.CanBuild(TileType.BARRACKS));
				Assert.Equal(0, below.CanBuild(TileType.WATER_EXTRACTOR));
				Assert.Equal(0, below.CanBuild(TileType.SEEDER));
				// A resource spot takes only its own extractor, and only once connected.
				Assert.Equal(0, water.CanBuild(TileType.WATER_EXTRACTOR));
				Assert.True(below.Build(TileType.ROOTS));
				Assert.Equal(2, water.CanBuild(TileType.WATER_EXTRACTOR));
				Assert.Equal(0, water.CanBuild(TileType.NUTRIENT_EXTRACTOR));
				Assert.Equal(0, water.CanBuild(TileType.ROOTS));
				Assert.Equal(0, nutrients.CanBuild(TileType.NUTRIENT_EXTRACTOR));
				Assert.True(T(9, 10).Build(TileType.ROOTS));
				Assert.Equal(2, nutrients.CanBuild(TileType.NUTRIENT_EXTRACTOR));
				Tile seed = TileLogic.instance.tiles.SelectMany(row => row).First(t => t.type == TileType.SEEDER_AVAILABLE);
				Assert.Equal(0, seed.CanBuild(TileType.SEEDER));
				T(seed.posX + (seed.posX < 10 ? 1 : -1), seed.posY).connectedToSeeder = true;
				Assert.Equal(2, seed.CanBuild(TileType.SEEDER));
				Assert.Equal(0, seed.CanBuild(TileType.ROOTS));
				// An exact balance is enough, one short is not.
				ResourceLogic.instance.availableResources.nutrients = LevelLogic.instance.config.seeder_cost.nutrients;
				Assert.Equal(2, seed.CanBuild(TileType.SEEDER));
				ResourceLogic.instance.availableResources.nutrients -= 1;
				Assert.Equal(1, seed.CanBuild(TileType.SEEDER));
				// Built and unconnected tiles take nothing.
				Assert.Equal(0, below.CanBuild(TileType.ROOTS));
				Assert.Equal(0, T(10, 10).CanBuild(TileType.PROTECTOR));
				Assert.Equal(0, T(0, 10).CanBuild(TileType.ROOTS));

				// Tutorial steps unlock: 2 water, 3 nutrients, 5 protector, 6 seeders; barracks never by step.
				TutorialPanelLogic tutorial = UILogic.instance.tutorialPanel;
				string[] expected = { "R", "R", "RW", "RWN", "RWN", "RWNP", "RWNPS", "RWNPS", "RWNPS" };
				for (int step = 0; step <= 8; step++)
				{
					LevelLogic.UnlockedStructures u = LevelLogic.instance.unlockedStructures = new LevelLogic.UnlockedStructures();
					tutorial.step = step;
					tutorial.UnlockStructures();
					Assert.Equal(expected[step], (u.roots ? "R" : "") + (u.waterExtractor ? "W" : "") + (u.nutrientsExtractor ? "N" : "")
						+ (u.protector ? "P" : "") + (u.seeders ? "S" : "") + (u.barracks ? "B" : ""));
				}
			}
		}
	}
}
