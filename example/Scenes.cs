// The two scenes of the game, built in code as the engine would load them: the splash scene and "Level".
using System.Collections.Generic;
using Base;
using Game;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// Scene builders. EngineHost.LoadScene runs a builder and then wakes its objects root by root in creation order,
	/// so the Level's roots are made in the order their Awakes need.
	/// </summary>
	public static class Scenes
	{
		public const string SplashName = "Splash";
		public const string LevelName = "Level";

		/// <summary>
		/// Whether the Level's AI component starts enabled (--ai); it is disabled otherwise.
		/// </summary>
		public static bool AiEnabled;

		/// <summary>
		/// Registers both scenes with the engine, the splash scene first.
		/// </summary>
		public static void Register()
		{
			EngineHost.RegisterScene(SplashName, BuildSplash);
			EngineHost.RegisterScene(LevelName, BuildLevel);
		}

		/// <summary>
		/// Camera, SplashLogic (which loads "Level") and the StateManager that survives the load.
		/// </summary>
		public static void BuildSplash()
		{
			GameObject camera = SceneKit.Node("Camera", null, 0f, 0f, -10f);
			camera.AddComponent<Camera>().orthographic = true;
			SceneKit.Node("Splash", null).AddComponent<SplashLogic>();
			Singleton<StateManager>("StateManager");
		}

		/// <summary>
		/// The level: managers, world objects, the UI canvas, the camera, the logic objects and the tile grid.
		/// </summary>
		public static void BuildLevel()
		{
			ConfigLevel level = GameData.LoadConfigLevel();
			ConfigUI ui = GameData.LoadConfigUI();
			ConfigColors[] colors = { GameData.LoadColors(1), GameData.LoadColors(2), GameData.LoadColors(3), GameData.LoadColors(4) };
			SceneKit.Captions = GameData.LoadCaptions();
			int seedSpots = SeedSpots(level);

			// Prefabs live under an inactive root: they never wake, and a clone (a new root) does.
			Transform prefabs = SceneKit.Hidden(new GameObject("Prefabs")).transform;

			// Base singletons first (the StateManager comes over from the splash scene).
			Singleton<StateManager>("StateManager");
			Singleton<SoundManager>("SoundManager");
			Singleton<InputManager>("InputManager");
			Singleton<SocialManager>("SocialManager");

			// BackPlane behind every tile (larger z): a point on a tile hits the tile.
			GameObject backPlaneObject = SceneKit.Node("BackPlane", null, 0f, 0f, 500f);
			BackPlane backPlane = backPlaneObject.AddComponent<BackPlane>();
			backPlaneObject.AddComponent<BoxCollider2D>().size = new Vector2(1f, 1f);
			backPlaneObject.AddComponent<SpriteRenderer>().sprite = Sprite.Create("backPlane");

			// Not under Particles: ParticleLogic.Init destroys its children.
			GameObject stars = SceneKit.Particles("Stars", null, true, 5f).gameObject;

			SeederReminderLogic reminder = SceneKit.Node("SeederReminder", null).AddComponent<SeederReminderLogic>();
			reminder.arrows = new List<GameObject>();
			for (int i = 0; i < seedSpots; i++)
			{
				SpriteRenderer arrow = SceneKit.SpriteNode("ReminderArrow_" + i, reminder.transform, "reminderArrow");
				arrow.gameObject.AddComponent<BaseTransition2D>();
				reminder.arrows.Add(SceneKit.Hidden(arrow.gameObject));
			}

			// AI before LevelLogic.Awake reads it; disabled as in a player's build unless --ai.
			GameObject levelObject = SceneKit.Node("Level", null);
			LevelLogic levelLogic = levelObject.AddComponent<LevelLogic>();
			levelLogic.config = level;
			levelLogic.timeScale = 1f;
			levelObject.AddComponent<AI>().enabled = AiEnabled;

			UILogic uiLogic = LevelUi.Build(ui, prefabs, seedSpots);
			uiLogic.seederReminderPanel = reminder;

			// The camera wakes after UILogic (whose Awake finds it through Camera.main) and before the logic below.
			float width = level.tilesX * ui.tileSizeX;
			float height = level.tilesY * ui.tileSizeY;
			GameObject cameraObject = SceneKit.Node("Main Camera", null, width / 2f, height / 2f, -10f);
			cameraObject.tag = "MainCamera";
			Camera camera = cameraObject.AddComponent<Camera>();
			camera.orthographic = true;
			camera.orthographicSize = height / 2f;
			camera.farClipPlane = 2000f;
			camera.backgroundColor = colors[0].backgroundColor;
			cameraObject.AddComponent<AudioListener>();
			LevelCameraLogic cameraLogic = cameraObject.AddComponent<LevelCameraLogic>();
			cameraLogic.canMove = true;
			cameraLogic.canZoom = true;
			cameraLogic.boundX = true;
			cameraLogic.boundY = true;
			cameraLogic.boundZoom = true;
			cameraLogic.canSwipe = false;
			cameraLogic.followX = false;
			cameraLogic.followY = false;
			cameraLogic.players = new BasePlayer2D[0];

			ColorLogic colorLogic = SceneKit.Node("Colors", null).AddComponent<ColorLogic>();
			colorLogic.oneColor = false;
			colorLogic.colorRange = 5;
			for (int i = 0; i < 4; i++)
			{
				SceneKit.SetField(colorLogic, "configColor" + (i + 1), colors[i]);
			}

			TextLogic textLogic = SceneKit.Node("Texts", null).AddComponent<TextLogic>();
			textLogic.currentLanguage = TextLanguage.EN;
			GameData.FillTexts(textLogic, GameData.LoadTexts());

			SceneKit.Node("Resources", null).AddComponent<ResourceLogic>();

			UnitLogic unitLogic = SceneKit.Node("Units", null).AddComponent<UnitLogic>();
			unitLogic.prefabSoldier = UnitPrefab<Soldier>("Soldier", "Friendly", prefabs, ui);
			unitLogic.prefabDarkSoldier = UnitPrefab<DarkSoldier>("DarkSoldier", "Enemy", prefabs, ui);
			unitLogic.prefabDarkHeavy = UnitPrefab<DarkHeavy>("DarkHeavy", "Enemy", prefabs, ui);
			unitLogic.prefabSoldierBullet = BulletPrefab("SoldierBullet", prefabs);
			unitLogic.prefabDarkSoldierBullet = BulletPrefab("DarkSoldierBullet", prefabs);
			unitLogic.prefabProtectorBullet = BulletPrefab("ProtectorBullet", prefabs);

			ParticleLogic particleLogic = SceneKit.Node("Particles", null).AddComponent<ParticleLogic>();
			particleLogic.blast = EffectPrefab("Blast", prefabs, false, 1.5f);
			particleLogic.treeBirth = EffectPrefab("TreeBirth", prefabs, false, 1f);
			particleLogic.treeDeath = EffectPrefab("TreeDeath", prefabs, false, 1f);
			particleLogic.darkTreeBirth = EffectPrefab("DarkTreeBirth", prefabs, false, 1f);
			particleLogic.darkTreeDeath = EffectPrefab("DarkTreeDeath", prefabs, false, 1f);
			particleLogic.dust = EffectPrefab("Dust", prefabs, true, 2f);
			particleLogic.win = SceneKit.Particles("Win", prefabs, false, 3f).gameObject;
			particleLogic.lose = SceneKit.Particles("Lose", prefabs, false, 3f).gameObject;
			particleLogic.winLight = SceneKit.Particles("WinLight", prefabs, true, 3f).gameObject;
			ParticleSystem smoke = SceneKit.Particles("Smoke", prefabs, true, 3f);
			DarkTrail trail = smoke.gameObject.AddComponent<DarkTrail>();
			trail.ps = smoke;
			trail.speed = 4f;
			particleLogic.smoke = smoke.gameObject;
			particleLogic.stars = stars;

			GameObject tilesObject = SceneKit.Node("Tiles", null);
			TileLogic tileLogic = tilesObject.AddComponent<TileLogic>();
			tilesObject.AddComponent<MapGenerator>();
			tileLogic.prefabTile = TilePrefab(prefabs, ui);
			tileLogic.backPlane = backPlane;
			tileLogic.reservedTile = new List<Tile>();
		}

		/// <summary>
		/// The most SEEDER_AVAILABLE tiles a map can hold: the rounded seed counts of the rings. The objective and reminder
		/// arrows are made this many.
		/// </summary>
		public static int SeedSpots(ConfigLevel level)
		{
			int count = 0;
			foreach (ResourceRing ring in level.tiles_ringsResources)
			{
				count += Mathf.RoundToInt(ring.resources.seeds);
			}
			return count;
		}

		/// <summary>
		/// The world position of tile (i, j) by the level's layout (TileLogic.GenerateTileMap).
		/// </summary>
		public static Vector2 TilePosition(ConfigLevel level, ConfigUI ui, float i, float j)
		{
			float x = ui.tileSizeX / 2f + ui.tileXStartOffset * j + i * ui.tileXStepOffset;
			float y = level.tilesY * ui.tileSizeY / 2f + ui.tileYStartOffset * i + j * ui.tileYStepOffset;
			return new Vector2(x, y);
		}

		/// <summary>
		/// An object with T unless one already exists (carried over from an earlier scene).
		/// </summary>
		static void Singleton<T>(string name) where T : Component
		{
			if (Object.FindObjectOfType<T>() == null)
			{
				SceneKit.Node(name, null).AddComponent<T>();
			}
		}

		/// <summary>
		/// The tile: the root (Tile, a collider that covers its cell of the layout) and active layer children.
		/// </summary>
		static GameObject TilePrefab(Transform prefabs, ConfigUI ui)
		{
			GameObject root = SceneKit.Node("Tile", prefabs);
			Tile tile = root.AddComponent<Tile>();

			// The cell spanned by the steps to the neighbours (i+1, j) and (i, j+1): a diamond for the diagonal layout.
			Vector2 stepI = new Vector2(ui.tileXStepOffset, ui.tileYStartOffset);
			Vector2 stepJ = new Vector2(ui.tileXStartOffset, ui.tileYStepOffset);
			Vector2 a = (stepI + stepJ) / 2f;
			Vector2 b = (stepI - stepJ) / 2f;
			root.AddComponent<PolygonCollider2D>().points = new Vector2[] { a, b, -a, -b };

			SpriteRenderer terrain = SceneKit.SpriteNode("Terrain", root.transform, "terrain");
			terrain.sortingOrder = -1;
			tile.terrainLayer = terrain.gameObject.AddComponent<LayerTerrain>();

			SpriteRenderer resources = SceneKit.SpriteNode("Resources", root.transform, null);
			tile.resourcesLayer = resources.gameObject.AddComponent<LayerResource>();
			SceneKit.Placeholders(tile.resourcesLayer, "waterResources", "nutrientsResources", "seedsResources");

			SpriteRenderer trunk = SceneKit.SpriteNode("Trunk", root.transform, "trunk");
			trunk.gameObject.AddComponent<Animator>();
			tile.trunkLayer = trunk.gameObject.AddComponent<LayerTrunk>();
			SceneKit.Placeholders(tile.trunkLayer, "trunkAnimator");

			SpriteRenderer structure = SceneKit.SpriteNode("Structure", root.transform, "structure");
			structure.gameObject.AddComponent<Animator>();
			tile.structureLayer = structure.gameObject.AddComponent<LayerStructure>();
			SceneKit.Placeholders(tile.structureLayer, "protectorAnimator", "barracksAnimator", "darkBarracksAnimator",
				"seederAnimator", "sageAnimator", "altarAnimator", "waterExtractorAnimator", "nutrientsExtractorAnimator");

			tile.rootLayer = new List<LayerRoot>();
			foreach (RootSide side in new RootSide[] { RootSide.LEFT, RootSide.RIGHT, RootSide.TOP, RootSide.BOTTOM, RootSide.CENTER })
			{
				SpriteRenderer sr = SceneKit.SpriteNode("Root_" + side, root.transform, "root" + side);
				sr.gameObject.AddComponent<Animator>();
				LayerRoot layer = sr.gameObject.AddComponent<LayerRoot>();
				layer.side = side;
				SceneKit.Placeholders(layer, "rootAnimator");
				tile.rootLayer.Add(layer);
			}

			tile.bulletTarget = SceneKit.Node("BulletTarget", root.transform, 0f, 0.25f * ui.tileSizeY, 0f);
			return root;
		}

		/// <summary>
		/// A unit: T, a sprite and an Animator on the root, its BulletTarget child; no collider.
		/// </summary>
		static GameObject UnitPrefab<T>(string name, string tag, Transform prefabs, ConfigUI ui) where T : Game.Unit
		{
			GameObject root = SceneKit.Node(name, prefabs, 0f, 0f, -1f);
			root.tag = tag;
			root.AddComponent<SpriteRenderer>().sprite = Sprite.Create(char.ToLowerInvariant(name[0]) + name.Substring(1));
			Animator animator = root.AddComponent<Animator>();
			animator.runtimeAnimatorController = SceneKit.Controller(char.ToLowerInvariant(name[0]) + name.Substring(1) + "Animator");
			T unit = root.AddComponent<T>();
			unit.bulletTarget = SceneKit.Node("BulletTarget", root.transform, 0f, 0.2f * ui.tileSizeY, 0f);
			return root;
		}

		static GameObject BulletPrefab(string name, Transform prefabs)
		{
			GameObject root = SceneKit.Node(name, prefabs, 0f, 0f, -2f);
			root.AddComponent<SpriteRenderer>().sprite = Sprite.Create("bullet");
			root.AddComponent<Game.Bullet>();
			return root;
		}

		/// <summary>
		/// A pooled particle effect: ParticleController over the root's ParticleSystem.
		/// </summary>
		static GameObject EffectPrefab(string name, Transform prefabs, bool loop, float duration)
		{
			ParticleSystem ps = SceneKit.Particles(name, prefabs, loop, duration);
			ParticleController controller = ps.gameObject.AddComponent<ParticleController>();
			controller.ps = ps;
			controller.pool = true;
			return ps.gameObject;
		}
	}
}
