// Jobs 12 (camera), 13 (pause), 14 (save and load) and 22 (base player and follow camera), and the rules
// they rest on (save round trip, transitions, the pause panel's time string, camera bounds).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Base;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class PlayTests
	{
		// Plays the tutorial from the intro to step 4 on its fixed tiles: roots below the centre, the water extractor
		// two below, roots right of the centre and the nutrients extractor two right.
		static readonly string[] Tutorial =
		{
			"click IntroContinueButton", "wait 1",
			"tap 10 9", "wait 0.5", "click ROOTS", "click ROOTS", "wait 3",
			"tap 10 8", "wait 0.5", "click WATER_EXTRACTOR", "click WATER_EXTRACTOR", "wait 3",
			"tap 11 10", "wait 0.5", "click ROOTS", "click ROOTS", "wait 3",
			"tap 12 10", "wait 0.5", "click NUTRIENT_EXTRACTOR", "click NUTRIENT_EXTRACTOR", "wait 3",
		};

		static LevelCameraLogic Cam
		{
			get { return UILogic.instance.cameraLogic; }
		}

		static Vector3 CamPos
		{
			get { return Cam.transform.position; }
		}

		static float Size
		{
			get { return Cam.cam.orthographicSize; }
		}

		/// <summary>
		/// The `show` line of the UI object whose path ends with the given name, or null.
		/// </summary>
		static string Line(string screen, string path)
		{
			return screen.Split('\n').FirstOrDefault(l => l.StartsWith("  Canvas/") && l.Trim().Split(' ')[0].EndsWith(path));
		}

		static string Map(string screen)
		{
			int from = screen.IndexOf("MAP ", StringComparison.Ordinal);
			return screen.Substring(from, screen.IndexOf("UNITS", from, StringComparison.Ordinal) - from);
		}

		[Fact]
		public void Job12_Camera()
		{
			using Session s = new Session();
			s.NewGame();
			// The intro panel blocks keys, wheel, drag and pinch.
			Vector3 p = CamPos;
			float size = Size;
			s.Run("hold D 1", "hold Z 1", "wheel -1", "drag 640 360 300 200", "pinch -150", "wait 0.5");
			Assert.Equal(p, CamPos);
			Assert.Equal(size, Size);
			Assert.False(Cam.canDrag || Cam.canWheel || Cam.canPinch);

			s.Run(Tutorial);
			Assert.Equal(4, UILogic.instance.tutorialPanel.step);
			s.Run("hold X 3", "wait 0.5");
			Assert.Equal(Cam.zoomMax, Size, 3);
			s.Run("hold Z 3", "wait 0.5");
			Assert.Equal(Cam.zoomMin, Size, 3);

			foreach ((string key, int dx, int dy) in new[] { ("D", 1, 0), ("RightArrow", 1, 0), ("A", -1, 0), ("LeftArrow", -1, 0),
				("W", 0, 1), ("UpArrow", 0, 1), ("S", 0, -1), ("DownArrow", 0, -1) })
			{
				p = CamPos;
				s.Run("hold " + key + " 0.5", "wait 0.3");
				Assert.True(Math.Sign(CamPos.x - p.x) == dx && Math.Sign(CamPos.y - p.y) == dy, key + " moved the camera to " + CamPos);
			}

			// Dragging moves the camera by the world distance the pointer moved, the other way.
			p = CamPos;
			float unit = 2f * Size / Screen.height;
			s.Run("drag 640 360 300 200", "wait 0.2");
			Assert.Equal(p.x + 340 * unit, CamPos.x, 2);
			Assert.Equal(p.y + 160 * unit, CamPos.y, 2);

			// One wheel event zooms one step at most.
			s.Run("wheel -5", "wait 0.5");
			Assert.Equal(Cam.zoomMin + Cam.zoomStep, Size, 3);
			s.Run("wheel 1", "wait 0.5");
			Assert.Equal(Cam.zoomMin, Size, 3);
			s.Run("pinch -150", "wait 0.2");
			Assert.Equal(Cam.zoomMin + 150f / Screen.height * Cam.pinchStep, Size, 3);
			s.Run("pinch 150", "wait 0.2");
			Assert.Equal(Cam.zoomMin, Size, 3);

			// The main menu (pause, save and quit) blocks them too.
			s.Run("click PauseButton", "wait 0.5", "click SaveQuitButton", "wait 2");
			p = CamPos;
			size = Size;
			s.Run("hold A 1", "hold X 1", "wheel 1", "drag 640 360 300 200", "pinch 150", "wait 0.5");
			Assert.Equal(p, CamPos);
			Assert.Equal(size, Size);
		}

		[Fact]
		public void Job13_Pause()
		{
			using Session s = new Session();
			s.NewGame();
			s.Run("click IntroContinueButton", "wait 20");
			foreach (string open in new[] { "key P", "key Escape", "click PauseButton" })
			{
				string screen = s.Run(open, "wait 1", "show");
				Assert.True(StateManager.instance.paused, open);
				Assert.Equal(0f, Time.timeScale);
				Assert.Contains("\"Build seeders to unlock the barracks.\"", Line(screen, "PausePanel/Objective"));
				Assert.Contains("\"Bonus: keep all four altars.\"", Line(screen, "PausePanel/BonusObjective1"));
				Assert.Contains("\"Bonus: win within 8 minutes.\"", Line(screen, "PausePanel/BonusObjective2"));
				int t = Mathf.FloorToInt(LevelLogic.instance.gameTime);
				Assert.Contains(string.Format("\"Game time: {0:00}:{1:00}\"", t / 60, t % 60), Line(screen, "PausePanel/GameTime"));
				Assert.Contains("\"Sound on\"", Line(screen, "PausePanel/SoundButton"));
				Assert.Null(Line(screen, "Canvas/PauseButton"));
				float gameTime = LevelLogic.instance.gameTime;
				s.Run("wait 2");
				Assert.Equal(gameTime, LevelLogic.instance.gameTime);

				screen = s.Run(open == "key Escape" ? "key Escape" : "click ContinueButton", "wait 1", "show");
				Assert.False(StateManager.instance.paused, open);
				Assert.Null(Line(screen, "PausePanel/Title"));
				Assert.NotNull(Line(screen, "Canvas/PauseButton"));
				s.Run("wait 1");
				Assert.True(LevelLogic.instance.gameTime > gameTime);
			}

			// The sound state, then save and quit to the main menu, whose ContinueButton resumes the game.
			string menu = s.Run("click PauseButton", "wait 1", "click SoundButton", "wait 0.5", "show");
			Assert.Contains("\"Sound off\"", Line(menu, "PausePanel/SoundButton"));
			menu = s.Run("click SaveQuitButton", "wait 2", "show");
			Assert.Null(Line(menu, "PausePanel/Title"));
			Assert.NotNull(Line(menu, "FirstMenuPanel/ContinueButton"));
			Assert.True(StateManager.instance.paused);
			string game = s.Run("click ContinueButton", "wait 2", "show");
			Assert.False(StateManager.instance.paused);
			Assert.Null(Line(game, "FirstMenuPanel/ContinueButton"));
			Assert.NotNull(Line(game, "Canvas/PauseButton"));
			Assert.True(LevelLogic.instance.gameStarted);
		}

		[Fact]
		public void Job14_SaveAndLoad()
		{
			using Session s = new Session();
			s.NewGame("Normal");
			s.Run(Tutorial);
			s.Run("wait 20");
			// Autosaved after 30 s of play, without a pause.
			Assert.InRange(SaveData.GetLevelData().gameTime, 30f, 35f);
			s.Run("key P", "wait 0.5");
			float gameTime = LevelLogic.instance.gameTime;
			Assert.Equal(gameTime, SaveData.GetLevelData().gameTime);

			s.Start("--editor");
			string menu = s.Run("wait 15", "show");
			Assert.NotNull(Line(menu, "FirstMenuPanel/ContinueButton"));
			Assert.True(LevelLogic.instance.loaded);
			Assert.Equal(GameMode.NORMAL, LevelLogic.instance.gameMode);
			Assert.Equal(gameTime, LevelLogic.instance.gameTime);
			s.Run("click ContinueButton", "wait 2");
			Assert.True(LevelLogic.instance.gameStarted);
			Assert.False(StateManager.instance.paused);

			// A lost game leaves no save; the defeat panel blocks the camera.
			string defeat = s.Run("key Alpha2", "wait 3", "show");
			Assert.NotNull(Line(defeat, "DefeatPanel/Title"));
			Assert.False(SaveData.IsLevelSaved());
			Assert.False(File.Exists(Path.Combine(s.DataPath, "Level.dat")));
			Vector3 p = CamPos;
			s.Run("hold D 1", "wheel 1", "wait 0.5");
			Assert.Equal(p, CamPos);

			s.Start();
			menu = s.Run("wait 15", "show");
			Assert.Null(Line(menu, "FirstMenuPanel/ContinueButton"));
			Assert.NotNull(Line(menu, "FirstMenuPanel/ConfirmNewGame"));
			Assert.False(LevelLogic.instance.loaded);
		}

		[Fact]
		public void Job22_BasePlayerAndFollowCamera()
		{
			using Session s = new Session();
			s.Run("wait 6");
			Assert.Equal("Level", EngineHost.CurrentScene);

			BasePlayer2D[] players = new BasePlayer2D[2];
			for (int i = 0; i < 2; i++)
			{
				GameObject go = new GameObject("Player" + i, typeof(MeshRenderer), typeof(BoxCollider), typeof(Rigidbody));
				go.transform.position = new Vector3(i * 10f, i * 4f, 0f);
				players[i] = go.AddComponent<BasePlayer2D>();
				players[i].lives = 2;
			}
			BasePlayer2D p = players[0];
			MeshRenderer mesh = p.GetComponent<MeshRenderer>();
			mesh.material.color = new Color(1f, 1f, 1f, 0.3f);
			Assert.True(p.dead);
			Assert.False(p.playing);
			Assert.False(mesh.enabled);
			Assert.False(p.GetComponent<BoxCollider>().enabled);
			Assert.True(p.GetComponent<Rigidbody>().isKinematic);

			GameObject camObject = new GameObject("FollowCamera", typeof(Camera));
			BaseCamera2D follow = camObject.AddComponent<BaseCamera2D>();
			follow.followX = true;
			follow.followY = true;
			follow.players = players;
			Vector3 camStart = camObject.transform.position;
			EngineHost.Advance(1f);
			Assert.Equal(camStart, camObject.transform.position);

			// Space wakes a player: alive at its start point with full health and energy, invulnerable for a frame.
			p.health = 10f;
			p.energy = 5f;
			p.transform.position = new Vector3(3f, 3f, 0f);
			players[1].StartPlaying();
			Input.SetKey(KeyCode.Space, true);
			EngineHost.Frame();
			Input.SetKey(KeyCode.Space, false);
			Assert.True(p.playing && !p.dead && mesh.enabled && p.GetComponent<BoxCollider>().enabled);
			Assert.Equal(new Vector3(0f, 0f, 0f), p.transform.position);
			Assert.Equal(p.maxHealth, p.health);
			Assert.Equal(p.maxEnergy, p.energy);
			Assert.True(p.invulnerable);
			p.TakeDamage(150f);
			Assert.False(p.dead);
			EngineHost.Frame();
			Assert.False(p.invulnerable);
			Assert.Equal(1f, mesh.material.color.a);

			// The camera frames both living players: their box padded by 3, the larger of the two axes' sizes.
			Camera cam = camObject.GetComponent<Camera>();
			EngineHost.Advance(8f);
			Assert.Equal(5f, camObject.transform.position.x, 1);
			Assert.Equal(2f, camObject.transform.position.y, 1);
			Assert.Equal(Mathf.Max(16f / cam.aspect / 2f, 5f), cam.orthographicSize, 1);

			// A death costs a life; the player revives after the cooldown until no lives are left.
			p.TakeDamage(100f);
			Assert.True(p.dead);
			Assert.Equal(1, p.lives);
			Assert.False(mesh.enabled);
			p.transform.position = new Vector3(-4f, -4f, 0f);
			EngineHost.Advance(0.5f);
			Assert.True(p.dead);
			EngineHost.Advance(1f);
			Assert.False(p.dead);
			Assert.Equal(Vector3.zero, p.transform.position);
			Assert.Equal(p.maxHealth, p.health);
			EngineHost.Frame();
			p.TakeDamage(100f);
			EngineHost.Advance(3f);
			Assert.True(p.dead);
			Assert.Equal(0, p.lives);

			// Now only the second player is framed.
			EngineHost.Advance(8f);
			Assert.Equal(10f, camObject.transform.position.x, 1);
			Assert.Equal(4f, camObject.transform.position.y, 1);
			Assert.Equal(3f, cam.orthographicSize, 1);

			// A timed move and zoom end, and the following takes over again.
			follow.canMove = true;
			follow.canZoom = true;
			follow.MoveCamera(new Vector2(-20f, -20f), 1f);
			follow.ZoomCamera(8f, 1f);
			EngineHost.Advance(8f);
			Assert.Equal(10f, camObject.transform.position.x, 1);
			Assert.Equal(4f, camObject.transform.position.y, 1);
			Assert.Equal(3f, cam.orthographicSize, 1);
		}

		[Fact]
		public void Rule_SaveLoadRoundTrip()
		{
			using Session s = new Session();
			s.NewGame();
			s.Run(Tutorial);
			s.Run("tap 10 11", "wait 0.5", "click ROOTS", "click ROOTS", "wait 75");
			Assert.True(LevelLogic.instance.darkkBarracksSpawned > 0);
			string saved = s.Run("key P", "wait 0.5", "show");

			var state = Capture();
			// Units move on in the frame of the save, so the saved ones are compared.
			string units = string.Join(";", SaveData.GetUnitsData().Select(u => Unit(u.type, u.posX, u.posY, u.healthPercent))
				.OrderBy(x => x, StringComparer.Ordinal));
			Assert.Equal(state.units.Split(';').Length, units.Split(';').Length);
			Assert.NotEmpty(state.markers);

			s.Start("--editor");
			string loaded = s.Run("wait 15", "show");
			Assert.Equal(Map(saved), Map(loaded));
			var back = Capture();
			Assert.Equal(state.res, back.res);
			Assert.Equal(state.gameTime, back.gameTime);
			Assert.Equal(state.step, back.step);
			Assert.Equal(state.color, back.color);
			// The palette's blend ends at the saved preset, for the tiles as for the background.
			Assert.NotEqual(1, back.color);
			Assert.Equal(Host.GameData.LoadColors(back.color).grassColor.g, ColorLogic.instance.configColor.grassColor.g, 3);
			Assert.Equal(state.markers, back.markers);
			Assert.Equal(units, back.units);
			Assert.Equal(state.tiles, back.tiles);

			// A won game leaves no save.
			s.Run("click ContinueButton", "wait 2", "key Alpha1", "wait 1");
			Assert.False(SaveData.IsLevelSaved());
		}

		static string Unit(UnitType type, float x, float y, float health)
		{
			return type + "@" + x.ToString("F3") + "," + y.ToString("F3") + ":" + health.ToString("F3");
		}

		static (string res, float gameTime, int step, int color, string markers, string units, string tiles) Capture()
		{
			MapResources r = ResourceLogic.instance.availableResources;
			string markers = string.Join(";", UILogic.instance.notificationPanel.enemyMarkers
				.Select(m => m.id + "@" + m.tile.posX + "," + m.tile.posY + "x" + m.count));
			string units = string.Join(";", UnityEngine.Object.FindObjectsOfType<Unit>().Where(u => u.alive)
				.Select(u => Unit(u.type, u.transform.position.x, u.transform.position.y, u.health / u.maxHealth))
				.OrderBy(x => x, StringComparer.Ordinal));
			List<string> tiles = new List<string>();
			foreach (Tile[] column in TileLogic.instance.tiles)
			{
				foreach (Tile t in column)
				{
					if (t.gameObject.activeSelf)
					{
						tiles.Add(t.posX + "," + t.posY + ":" + t.type + ":" + t.health.ToString("F2") + ":" + t.inRoad + t.inCoreRoad);
					}
				}
			}
			return (r.seeds + "/" + r.water + "/" + r.nutrients, LevelLogic.instance.gameTime, UILogic.instance.tutorialPanel.step,
				ColorLogic.instance.GetColorNumber(), markers, units, string.Join(";", tiles));
		}

		[Fact]
		public void Rule_PauseTransitionsAndTimeString()
		{
			using Session s = new Session();
			s.NewGame();
			s.Run("click IntroContinueButton", "wait 2");

			// The pause button's fade-out ends inactive while the game is paused (time scale 0).
			string screen = s.Run("key P", "wait 1", "show");
			Assert.Equal(0f, Time.timeScale);
			Assert.False(UILogic.instance.pauseButton.activeSelf);
			Assert.Null(Line(screen, "Canvas/PauseButton"));
			// The pause panel shows the game time as minutes:seconds, minutes taking the hours too.
			foreach ((float seconds, string text) in new[] { (125.7f, "02:05"), (3725f, "62:05") })
			{
				s.Run("key P", "wait 1");
				LevelLogic.instance.gameTime = seconds;
				screen = s.Run("key P", "wait 1", "show");
				Assert.Contains("\"Game time: " + text + "\"", Line(screen, "PausePanel/GameTime"));
			}

			// Resumed during the pause button's fade-out: it shows and stays shown at its own alpha.
			s.Run("key P", "wait 1");
			screen = s.Run("key P", "key P", "wait 1", "show");
			Assert.False(StateManager.instance.paused);
			Assert.True(UILogic.instance.pauseButton.activeSelf);
			Assert.Equal("  Canvas/PauseButton [button] [image pauseButton]", Line(screen, "Canvas/PauseButton").TrimEnd('\r'));
			Assert.False(UILogic.instance.pausePanel.gameObject.activeSelf);
		}

		[Fact]
		public void Rule_CameraBounds()
		{
			using Session s = new Session();
			s.Run("wait 15");
			LevelCameraLogic cam = Cam;
			float aspect = cam.cam.aspect;

			cam.ZoomCamera(cam.zoomMax, 0f);
			// The view is wider than the bounds: centred on them; its height fits: pinned to the bottom bound.
			cam.MoveCamera(new Vector2(-100f, -100f), 0f);
			Assert.Equal((cam.leftBound + cam.rightBound) / 2f, CamPos.x, 3);
			Assert.Equal(cam.bottomBound + cam.zoomMax, CamPos.y, 3);

			cam.ZoomCamera(cam.zoomMin, 0f);
			cam.MoveCamera(new Vector2(100f, 100f), 0f);
			Assert.Equal(cam.rightBound - cam.zoomMin * aspect, CamPos.x, 3);
			Assert.Equal(cam.topBound - cam.zoomMin, CamPos.y, 3);
			cam.MoveCamera(new Vector2(-100f, -100f), 0f);
			Assert.Equal(cam.leftBound + cam.zoomMin * aspect, CamPos.x, 3);
			Assert.Equal(cam.bottomBound + cam.zoomMin, CamPos.y, 3);
		}
	}
}
