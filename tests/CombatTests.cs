// Jobs 9, 10, 11 and 17 (enemy waves, combat, seeders, colours) and the rules they rest on: the arrival spots per
// mode, BaseRandomer's blocks, FindPathInRoad and its cache, decay and regeneration.
using System;
using System.Collections.Generic;
using System.Linq;
using Base;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class CombatTests
	{
		static Tile T(int i, int j)
		{
			return TileLogic.instance.GetTile(i, j);
		}

		static IEnumerable<Tile> Tiles()
		{
			return TileLogic.instance.tiles.SelectMany(column => column);
		}

		static bool Adjacent(Tile a, Tile b)
		{
			return Math.Abs(a.posX - b.posX) + Math.Abs(a.posY - b.posY) == 1;
		}

		static string[] BuildOn(Tile t, string structure)
		{
			return new[] { "tap " + t.posX + " " + t.posY, "wait 0.3", "click " + structure, "wait 0.3", "click " + structure, "wait 0.5" };
		}

		static void Build(Session s, int i, int j, string structure)
		{
			s.Run(BuildOn(T(i, j), structure));
			Assert.Equal(Enum.Parse<TileType>(structure), T(i, j).type);
		}

		// A new game in the mode on the seed's map (Hard: Normal marked as won), past the intro, with roots and a water
		// extractor below the centre; in Easy and Normal the tutorial's other two builds; then roots left of the centre
		// when five structures are wanted.
		static Session Start(string mode, int seed, bool five)
		{
			Session s = new Session();
			UnityEngine.Random.InitState(seed);
			s.Run("wait 15", "click SelectLanguage:en");
			if (mode == "Hard")
			{
				Session.MarkWon(false, true);
			}
			s.Run("click ConfirmNewGame", "click SelectGameMode" + mode, "click SelectGameModeAndPlay", "wait 5", "click IntroContinueButton", "wait 1");
			Build(s, 10, 9, "ROOTS");
			Build(s, 10, 8, "WATER_EXTRACTOR");
			if (mode != "Hard")
			{
				Build(s, 11, 10, "ROOTS");
				Build(s, 12, 10, "NUTRIENT_EXTRACTOR");
			}
			if (five)
			{
				Build(s, 9, 10, "ROOTS");
			}
			return s;
		}

		// Grows roots over empty road tiles from the connected network to the nearest open seed spot and builds the
		// seeder there, waiting for resources and starting over where enemies break the way.
		static void RootsToSeeder(Session s)
		{
			for (int attempt = 0; attempt < 20; attempt++)
			{
				Dictionary<Tile, Tile> from = Tiles().Where(t => t.connectedToSeeder).ToDictionary(t => t, t => (Tile)null);
				Queue<Tile> queue = new Queue<Tile>(from.Keys);
				Tile spot = null;
				while (spot == null && queue.Count > 0)
				{
					Tile t = queue.Dequeue();
					foreach (Tile n in new[] { T(t.posX + 1, t.posY), T(t.posX - 1, t.posY), T(t.posX, t.posY + 1), T(t.posX, t.posY - 1) })
					{
						if (n != null && n.gameObject.activeSelf && !from.ContainsKey(n) && (n.type == TileType.EMPTY || n.type == TileType.SEEDER_AVAILABLE))
						{
							from[n] = t;
							queue.Enqueue(n);
							spot = spot ?? (n.type == TileType.SEEDER_AVAILABLE ? n : null);
						}
					}
				}
				List<Tile> path = new List<Tile>();
				for (Tile c = spot; !c.connectedToSeeder; c = from[c])
				{
					path.Insert(0, c);
				}
				foreach (Tile c in path)
				{
					TileType type = c == spot ? TileType.SEEDER : TileType.ROOTS;
					for (int k = 0; k < 60 && c.CanBuild(type) == 1; k++)
					{
						s.Run("wait 1");
					}
					s.Run(BuildOn(c, type.ToString()));
					if (c.type != type)
					{
						break;
					}
					if (c == spot)
					{
						return;
					}
				}
			}
			throw new InvalidOperationException("no seeder built");
		}

		// Runs frames in steps until the condition holds (at most the given seconds); returns what they printed.
		static string WaitFor(Session s, Func<bool> condition, float seconds, float step = 0.5f)
		{
			string printed = "";
			for (float t = 0; t < seconds && !condition(); t += step)
			{
				printed += s.Run("wait " + step.ToString(System.Globalization.CultureInfo.InvariantCulture));
			}
			Assert.True(condition());
			return printed;
		}

		// Builds the structure on the connected tile nearest the centre where it may stand, once it can be paid.
		static void BuildNearCentre(Session s, TileType type)
		{
			Tile centre = TileLogic.instance.centerTile;
			Tile t = Tiles().Where(c => c.CanBuild(type) > 0).OrderBy(c => Math.Abs(c.posX - centre.posX) + Math.Abs(c.posY - centre.posY)).First();
			WaitFor(s, () => t.CanBuild(type) == 2, 20);
			s.Run(BuildOn(t, type.ToString()));
			Assert.Equal(type, t.type);
		}

		static Tile Corner(int number)
		{
			int last = LevelLogic.instance.config.tilesX - 1;
			return new[] { T(0, 0), T(0, last), T(last, 0), T(last, last) }[number];
		}

		static Tile Midpoint(int number)
		{
			int last = LevelLogic.instance.config.tilesX - 1;
			Tile c = TileLogic.instance.centerTile;
			return new[] { T(0, c.posY), T(last, c.posY), T(c.posX, 0), T(c.posX, last) }[number];
		}

		[Fact]
		public void Job09_EnemyWaves()
		{
			using (Session s = Start("Normal", 3, false))
			{
				LevelLogic level = LevelLogic.instance;
				Assert.Equal(level.config.enemy_arrivesNormal, level.arriveList);
				// Four structures: no spawn bar, no spawn time.
				string screen = s.Run("wait 5", "show");
				Assert.DoesNotContain("SpawnBar", screen);
				Assert.Equal(0f, level.spawnTime);

				Build(s, 9, 10, "ROOTS");
				screen = s.Run("wait 15", "show");
				Assert.Contains("Canvas/SpawnPanel/SpawnBar/Fill", screen);
				Assert.Equal(level.spawnTime / 45f, UILogic.instance.spawnPanel.spawnTime.percent, 2);

				string printed = WaitFor(s, () => level.darkkBarracksSpawned == 1, 40, 1f / 30);
				float spawnedAt = level.gameTime;
				Assert.Contains("[analytics] SpawnDarkBarracks GameMode=NORMAL", printed);
				Assert.InRange(level.spawnTime, 45f, 45.1f);
				screen = s.Run("wait 1", "show");
				Tile dark = Corner(level.arriveOrder[0]);
				Assert.Equal(TileType.DARK_BARRACKS, dark.type);
				Assert.True(dark.darkBarracks.expands);
				// A road of neighbouring road tiles leads from it to the centre.
				int steps = 0;
				for (Tile c = dark; c != TileLogic.instance.centerTile; steps++)
				{
					Tile next = c.nextTileTo[TileLogic.instance.centerTile];
					Assert.True(Adjacent(c, next) && next.inRoad && next.gameObject.activeSelf);
					c = next;
				}
				Assert.InRange(steps, 10, 40);
				Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType<DarkTrail>());
				Assert.Same(dark, UILogic.instance.notificationPanel.enemyMarkers[0].tile);
				Assert.Contains("EnemyMarker(Clone)/Count \"1\"", screen);
				// Just beyond both view edges, diagonally, it still shows.
				Camera cam = Camera.main;
				UILogic.instance.cameraLogic.ZoomCamera(UILogic.instance.cameraLogic.zoomMin, 0f);
				Vector3 d = dark.transform.position, centre = TileLogic.instance.centerTile.transform.position;
				Vector2 to = new Vector2(d.x - (d.x >= centre.x ? 1 : -1) * (cam.orthographicSize * cam.aspect + 0.5f), d.y - (d.y >= centre.y ? 1 : -1) * (cam.orthographicSize + 0.5f));
				UILogic.instance.cameraLogic.MoveCamera(to, 0f);
				Assert.Equal(to, (Vector2)cam.transform.position);
				Assert.Contains("EnemyMarker(Clone)/Count \"1\"", s.Run("wait 0.1", "show"));
				// The tutorial is at step 5: no warning yet.
				Assert.DoesNotContain("WarningPanel", screen);

				// Protectors hold the centre while the waves go on.
				s.Run("click ContinueButton");
				Build(s, 9, 9, "PROTECTOR");
				Build(s, 11, 11, "PROTECTOR");
				Build(s, 11, 9, "PROTECTOR");
				float firstHeavy = 0;
				bool soldierFirst = false;
				WaitFor(s, () =>
				{
					if (firstHeavy == 0 && UnityEngine.Object.FindObjectsOfType<DarkHeavy>().Length > 0)
					{
						firstHeavy = level.gameTime;
					}
					soldierFirst |= firstHeavy == 0 && UnityEngine.Object.FindObjectsOfType<DarkSoldier>().Length > 0;
					return level.darkkBarracksSpawned == 2;
				}, 60, 0.25f);
				Assert.True(soldierFirst);
				// Soldiers first; every 4th unit is a heavy, 4 cycles of 7 s after the arrival.
				float fourth = level.config.darkBarracks_heavyInterval * level.config.darkBarracks_cycle;
				Assert.InRange(firstHeavy - spawnedAt, fourth, fourth + 0.5f);
				// Outside Easy it expands onto a road tile next to it after 40 s; the marker counts both.
				Assert.Equal(2, Tiles().Count(t => t.type == TileType.DARK_BARRACKS && t != Corner(level.arriveOrder[1]) && Math.Max(Math.Abs(t.posX - dark.posX), Math.Abs(t.posY - dark.posY)) <= 1));

				// The second arrival comes when the spawn time passes 45 + 45, with the warning from step 6 on.
				Assert.InRange(level.spawnTime, 90f, 90.3f);
				screen = s.Run("wait 0.5", "show");
				Assert.Equal(TileType.DARK_BARRACKS, Corner(level.arriveOrder[1]).type);
				Assert.Contains("Canvas/WarningPanel/WarningText", screen);
				Assert.DoesNotContain("WarningPanel", s.Run("wait 4", "show"));
				Assert.Equal(2, UILogic.instance.notificationPanel.enemyMarkers[0].count);
			}
		}

		// Waits for the first dark barracks, closes the enemy panel and rings the centre with three protectors.
		static void DefendFirstArrival(Session s)
		{
			WaitFor(s, () => LevelLogic.instance.darkkBarracksSpawned == 1, 70, 1);
			s.Run("click ContinueButton");
			Build(s, 9, 9, "PROTECTOR");
			Build(s, 11, 11, "PROTECTOR");
			Build(s, 11, 9, "PROTECTOR");
		}

		[Fact]
		public void Job10_Combat()
		{
			using (Session s = Start("Easy", 1, true))
			{
				LevelLogic level = LevelLogic.instance;
				DefendFirstArrival(s);
				float range = level.config.protector_range * UILogic.instance.config.tileSizeX;
				bool shot = false, latched = false, reused = false;
				HashSet<DarkSoldier> pooled = new HashSet<DarkSoldier>();
				List<DarkSoldier> seen = new List<DarkSoldier>();
				WaitFor(s, () =>
				{
					foreach (Bullet b in UnityEngine.Object.FindObjectsOfType<Bullet>())
					{
						Tile p = b.parent as Tile;
						if (p != null && b.target != null)
						{
							Assert.Equal(TileType.PROTECTOR, p.type);
							Assert.InRange(Utility.Distance(p.bulletTarget.transform.position, b.target.bulletTarget.transform.position), 0, range + 1);
							shot = true;
						}
					}
					seen.AddRange(UnityEngine.Object.FindObjectsOfType<DarkSoldier>().Except(seen));
					reused |= seen.Any(u => u.gameObject.activeSelf && pooled.Contains(u));
					pooled.UnionWith(seen.Where(u => !u.gameObject.activeSelf));
					foreach (DarkHeavy h in UnityEngine.Object.FindObjectsOfType<DarkHeavy>())
					{
						latched |= h.target != null && h.target.blockedBy == h;
					}
					return shot && latched && reused;
				}, 150, 0.25f);

				// Damage to a friendly tile off screen raises an alert marker.
				s.Run("hold Z 3", "hold A 4", "hold S 4");
				Tile hit = Tiles().First(t => t.tag == "Friendly" && t.type != TileType.PROTECTOR && !Utility.InCamera(t.transform.position));
				hit.TakeDamage(1, null);
				s.Run("wait 0.5");
				Assert.Contains(UnityEngine.Object.FindObjectsOfType<AlertMarker>(), a => a.tile == hit && a.image.enabled);

				// Barracks (unlocked by two seeders) send soldiers along the roads to fight.
				s.Run("wait 10", "click ContinueButton");
				RootsToSeeder(s);
				RootsToSeeder(s);
				WaitFor(s, () => level.unlockedStructures.barracks, 10);
				s.Run("click ContinueButton");
				BuildNearCentre(s, TileType.BARRACKS);
				BuildNearCentre(s, TileType.BARRACKS);
				Soldier soldier = null;
				WaitFor(s, () => (soldier = UnityEngine.Object.FindObjectOfType<Soldier>()) != null, level.config.barracks_cycle + 1);
				HashSet<Tile> walked = new HashSet<Tile>();
				WaitFor(s, () =>
				{
					if (soldier.alive)
					{
						Assert.True(soldier.standingTile.inRoad);
						walked.Add(soldier.standingTile);
					}
					// Only soldiers shoot at dark barracks.
					return walked.Count >= 5 && Tiles().Any(t => t.type == TileType.DARK_BARRACKS && t.health < t.maxHealth);
				}, 90);
			}
		}

		[Fact]
		public void Job11_Seeders()
		{
			using (Session s = Start("Easy", 3, true))
			{
				LevelLogic level = LevelLogic.instance;
				DefendFirstArrival(s);
				WaitFor(s, () => UILogic.instance.tutorialPanel.objectivePanel.activeSelf, 10);
				s.Run("click ContinueButton");
				Assert.Equal(7, UILogic.instance.tutorialPanel.step);

				// A seed spot off the network opens no menu.
				Tile away = Tiles().First(t => t.type == TileType.SEEDER_AVAILABLE && t.gameObject.activeSelf && !t.IsConnected());
				Assert.Contains("no active button SEEDER", s.Run("tap " + away.posX + " " + away.posY, "wait 0.3", "click SEEDER"));

				// From step 7 an arrow shows over each open seed spot every 60 s, and fades out by itself.
				List<GameObject> arrows = UILogic.instance.seederReminderPanel.arrows;
				s.Run("wait 55");
				Assert.DoesNotContain(arrows, a => a.activeSelf);
				WaitFor(s, () => arrows.Any(a => a.activeSelf), 6, 0.1f);
				List<Tile> spots = Tiles().Where(t => t.type == TileType.SEEDER_AVAILABLE).ToList();
				Assert.Equal(spots.Count, arrows.Count(a => a.activeSelf));
				Assert.All(spots, t => Assert.Contains(arrows, a => a.activeSelf && a.transform.position == t.transform.position));
				WaitFor(s, () => !arrows.Any(a => a.activeSelf), 10);

				// The first seeder's blast: enemy units die, damaged friendly tiles heal, dark barracks pause.
				RootsToSeeder(s);
				Assert.NotNull(UnityEngine.Object.FindObjectOfType<SeederBlast>());
				List<Unit> enemies = UnityEngine.Object.FindObjectsOfType<Unit>().Where(u => u.tag == "Enemy" && u.alive).ToList();
				Assert.NotEmpty(enemies);
				Tile water = T(10, 8);
				water.TakeDamage(20, null);
				DarkBarracks dark = Tiles().First(t => t.type == TileType.DARK_BARRACKS).darkBarracks;
				float darkTime = dark.time;
				s.Run("wait 2.6");
				Assert.DoesNotContain(enemies, u => u.alive);
				Assert.Equal(water.maxHealth, water.health);
				Assert.Equal(darkTime, dark.time);
				Assert.False(level.unlockedStructures.barracks);

				// The second seeder (barracks_seedersNeeded): blasts on the other seeder and the centre, then barracks unlock.
				Assert.Equal(2, level.config.barracks_seedersNeeded);
				RootsToSeeder(s);
				s.Run("wait 2.5");
				Assert.False(level.unlockedStructures.barracks);
				Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<SeederBlast>().Count(b => !b.kill));
				string screen = s.Run("wait 1", "show");
				Assert.True(level.unlockedStructures.barracks);
				Assert.Contains("Canvas/TutorialPanel/UnlockPanel/Text", screen);
				Tile empty = Tiles().First(t => t.type == TileType.EMPTY && t.IsConnected() && Utility.InCamera(t.transform.position));
				screen = s.Run("click ContinueButton", "tap " + empty.posX + " " + empty.posY, "wait 0.3", "show");
				Assert.Contains("Canvas/BuildMenu/BARRACKS [button] [image originalSprite.BARRACKS]", screen);
			}
		}

		static bool Near(Color a, Color b, float tolerance)
		{
			return Math.Abs(a.r - b.r) <= tolerance && Math.Abs(a.g - b.g) <= tolerance && Math.Abs(a.b - b.b) <= tolerance;
		}

		[Fact]
		public void Job17_Colours()
		{
			using (Session s = Start("Normal", 4, true))
			{
				LevelLogic level = LevelLogic.instance;
				ColorLogic colors = ColorLogic.instance;
				ConfigColors[] presets = Enumerable.Range(1, 4).Select(n => Host.GameData.LoadColors(n)).ToArray();
				Assert.Equal(1, colors.GetColorNumber());
				Assert.True(Near(presets[0].backgroundColor, Camera.main.backgroundColor, 0.001f));

				// A dark barracks (0 - 1 = -1): toward the second preset over 90 s, the background and the tiles alike.
				WaitFor(s, () => level.darkkBarracksSpawned == 1, 60, 1f / 30);
				float arrival = level.gameTime;
				Assert.Equal(-1f, level.GetWinFactor());
				s.Run("wait 36");
				Assert.Equal(2, colors.GetColorNumber());
				Assert.True(Near(Color.Lerp(presets[0].backgroundColor, presets[1].backgroundColor, 0.4f), Camera.main.backgroundColor, 0.005f));
				Color grass = Color.Lerp(presets[0].grassColor, presets[1].grassColor, 0.4f);
				Assert.True(Near(grass, colors.configColor.grassColor, 0.005f));
				Color terrain = TileLogic.instance.centerTile.terrainLayer.GetComponent<SpriteRenderer>().color;
				Assert.Contains(colors.grassRange.Concat(colors.desertRange), c => Near(c, terrain, 0.005f));

				// It expands (-2): toward the third preset; protectors bring it back to the second (-1), then the first (1).
				WaitFor(s, () => level.GetWinFactor() == -2f, 10);
				s.Run("wait 0.1");
				Assert.Equal(3, colors.GetColorNumber());
				// The new blend starts from the colours shown, without a jump.
				Color from = Camera.main.backgroundColor;
				Assert.True(Near(Color.Lerp(presets[0].backgroundColor, presets[1].backgroundColor, (level.gameTime - arrival) / 90f), from, 0.005f));
				s.Run("wait 9");
				Assert.True(Near(Color.Lerp(from, presets[2].backgroundColor, 0.1f), Camera.main.backgroundColor, 0.005f));
				s.Run("click ContinueButton");
				BuildNearCentre(s, TileType.PROTECTOR);
				Assert.Equal(2, colors.GetColorNumber());
				BuildNearCentre(s, TileType.PROTECTOR);
				Assert.Equal(0f, level.GetWinFactor());
				Assert.Equal(1, colors.GetColorNumber());
				// The bounds: -4 still gives the third preset, below it the fourth.
				foreach (int n in new[] { 3, 4 })
				{
					level.constructed.darkBarracks = level.constructed.protectors + n + 1;
					colors.changed = true;
					s.Run("wait 0.1");
					Assert.Equal(n, colors.GetColorNumber());
				}
			}
		}

		static void AssertBlocks(IList<int> draws)
		{
			for (int b = 0; b + 4 <= draws.Count; b += 4)
			{
				Assert.Equal(new[] { 0, 1, 2, 3 }, draws.Skip(b).Take(4).OrderBy(n => n));
			}
		}

		[Fact]
		public void Rule_ArrivalSpotsPerMode()
		{
			using (Session s = Start("Hard", 6, false))
			{
				LevelLogic level = LevelLogic.instance;
				Assert.Equal(level.config.enemy_arrivesHard, level.arriveList);
				// The eight arrival draws are two blocks of a BaseRandomer(4).
				Assert.Equal(8, level.arriveOrder.Count);
				AssertBlocks(level.arriveOrder);
				List<Tile> reserved = TileLogic.instance.reservedTile;
				Assert.Equal(4, reserved.Count);
				Assert.All(reserved, t => Assert.True(t.type == TileType.RESERVED && !t.inRoad));

				level.arriveOrder = Enumerable.Range(0, 12).Select(n => (n * 3 + 1) % 4).ToList();
				// Easy and Normal: corners, then edge midpoints; no expansion in Easy.
				level.gameMode = GameMode.EASY;
				for (int k = 0; k < 8; k++)
				{
					level.darkkBarracksSpawned = k;
					DarkBarracks dark = TileLogic.instance.GenerateDarkBarracksTile();
					int n = level.arriveOrder[k];
					Assert.Same(k < 4 ? Corner(n) : Midpoint(n), dark.parentTile);
					Assert.False(dark.expands);
				}
				// Hard: the reserved tiles (cleared and joined to the road), then midpoints, then corners.
				level.gameMode = GameMode.HARD;
				for (int k = 0; k < 12; k++)
				{
					level.darkkBarracksSpawned = k;
					DarkBarracks dark = TileLogic.instance.GenerateDarkBarracksTile();
					int n = level.arriveOrder[k];
					Assert.Same(k < 4 ? reserved[n] : k < 8 ? Midpoint(n) : Corner(n), dark.parentTile);
					Assert.Equal(TileType.DARK_BARRACKS, dark.parentTile.type);
					Assert.True(dark.expands && dark.parentTile.inRoad);
					Assert.True(dark.parentTile.nextTileTo.ContainsKey(TileLogic.instance.centerTile));
				}
			}
		}

		[Fact]
		public void Rule_BaseRandomerBlocks()
		{
			UnityEngine.Random.InitState(11);
			BaseRandomer randomer = new BaseRandomer(4);
			List<int> draws = Enumerable.Range(0, 200).Select(n => randomer.GetRandomDivision()).ToList();
			AssertBlocks(draws);
			// The blocks are shuffled, not one fixed order.
			Assert.True(Enumerable.Range(0, 50).Select(b => string.Join(",", draws.Skip(b * 4).Take(4))).Distinct().Count() > 10);
		}

		[Fact]
		public void Rule_FindPathInRoadAndItsCache()
		{
			using (Session s = new Session())
			{
				UnityEngine.Random.InitState(8);
				s.NewGame("Easy");
				TileLogic logic = TileLogic.instance;
				Tile centre = logic.centerTile;
				List<Tile> road = Tiles().Where(t => t.inRoad).OrderByDescending(t => Math.Abs(t.posX - centre.posX) + Math.Abs(t.posY - centre.posY)).ToList();
				// From a road tile off the cached core road the search meets cached tiles; each stored step is a
				// neighbouring road tile up to the centre.
				Tile from = road.First(t => !t.nextTileTo.ContainsKey(centre) && logic.FindPathInRoad(t, centre, new List<Tile>()) == t);
				int steps = 0;
				for (Tile c = from; c != centre; steps++)
				{
					Tile next = c.nextTileTo[centre];
					Assert.True(Adjacent(c, next) && next.inRoad, "step " + steps);
					c = next;
				}
				// A cache hit returns the tile searched from, not its next hop.
				Assert.Same(from, logic.FindPathInRoad(from, centre, new List<Tile>()));

				// A failed search is cached as impossible and answered from the cache.
				Tile to = null;
				Tile stuck = road.First(t => (to = road.FirstOrDefault(u => logic.FindPathInRoad(t, u, new List<Tile>()) == logic.impossible)) != null);
				Assert.Same(logic.impossible, stuck.nextTileTo[to]);
				Assert.Same(logic.impossible, logic.FindPathInRoad(stuck, to, new List<Tile>()));
				// A tile off the road gives null, and nothing is cached.
				Tile off = Tiles().First(t => !t.inRoad);
				Assert.Null(logic.FindPathInRoad(from, off, new List<Tile>()));
				Assert.False(from.nextTileTo.ContainsKey(off));
			}
		}

		[Fact]
		public void Rule_DecayAndRegeneration()
		{
			// Hard with two structures: no arrivals, no tutorial.
			using (Session s = Start("Hard", 5, false))
			{
				Tile water = T(10, 8);
				Tile altar = Tiles().First(t => t.type == TileType.ALTAR);
				altar.TakeDamage(10, null);
				// Connected: a hit stops healing for regeneration_wait (5 s), which starts again on each hit, then
				// regeneration_amount (0.1) of the max comes back every regeneration_cycle (1 s).
				water.TakeDamage(12, null);
				s.Run("wait 3");
				water.TakeDamage(6, null);
				s.Run("wait 5.5");
				Assert.Equal(42f, water.health, 3);
				s.Run("wait 1");
				Assert.Equal(48f, water.health, 3);
				s.Run("wait 3");
				Assert.Equal(60f, water.health, 3);

				// Cut off from the centre (its roots lost): decay_amount (0.1) of the max every decay_cycle (2 s).
				T(10, 9).TakeDamage(1, null);
				Assert.False(water.connectedToSeeder);
				s.Run("wait 1.9");
				Assert.Equal(60f, water.health, 3);
				s.Run("wait 0.2");
				Assert.Equal(54f, water.health, 3);
				s.Run("wait 2");
				Assert.Equal(48f, water.health, 3);
				// Altars neither heal nor decay.
				Assert.Equal(altar.maxHealth - 10, altar.health);

				// Hard shows no seed reminders, though the tutorial is at step 7.
				Assert.Equal(7, UILogic.instance.tutorialPanel.step);
				for (int k = 0; k < 120; k++)
				{
					Assert.DoesNotContain(UILogic.instance.seederReminderPanel.arrows, a => a.activeSelf);
					s.Run("wait 0.5");
				}
			}
		}
	}
}
