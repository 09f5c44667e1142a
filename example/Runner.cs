// The host's command runner: starts the game on the engine stand-in and plays it one command at a time
// (wait, click, tap, key, hold, drag, wheel, pinch, show, quit), as the README describes.
using System;
using System.Globalization;
using System.IO;
using Game;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	/// <summary>
	/// The program's options: --platform NAME, --editor, --ai, --data DIR.
	/// </summary>
	public class HostOptions
	{
		public RuntimePlatform Platform = RuntimePlatform.LinuxPlayer;
		public bool Editor;
		public bool AI;
		/// <summary>
		/// Application.persistentDataPath; null means DefaultDataPath.
		/// </summary>
		public string DataPath;

		public static string DefaultDataPath
		{
			get
			{
				string home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
				return Path.Combine(string.IsNullOrEmpty(home) ? Path.GetTempPath() : home, ".sage-game");
			}
		}

		/// <summary>
		/// Reads the command line; an unknown option or a bad value throws ArgumentException.
		/// </summary>
		public static HostOptions Parse(string[] args)
		{
			HostOptions options = new HostOptions();
			for (int i = 0; i < args.Length; i++)
			{
				switch (args[i])
				{
					case "--editor":
						options.Editor = true;
						break;
					case "--ai":
						options.AI = true;
						break;
					case "--platform":
						RuntimePlatform platform;
						if (i + 1 >= args.Length || !Enum.TryParse(args[i + 1], true, out platform) || int.TryParse(args[i + 1], out _))
						{
							throw new ArgumentException("--platform needs a RuntimePlatform name, e.g. LinuxPlayer, Android, IPhonePlayer, WindowsPlayer, WebGLPlayer");
						}
						options.Platform = platform;
						i++;
						break;
					case "--data":
						if (i + 1 >= args.Length)
						{
							throw new ArgumentException("--data needs a folder");
						}
						options.DataPath = args[++i];
						break;
					default:
						throw new ArgumentException("unknown option " + args[i]);
				}
			}
			return options;
		}
	}

	/// <summary>
	/// Start(options) sets the engine up and loads the splash scene; Run(line) plays one command. Output goes to
	/// Console.Out.
	/// </summary>
	public class Runner
	{
		static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

		/// <summary>
		/// Frames over which drag and pinch move.
		/// </summary>
		public const int GestureSteps = 10;

		public HostOptions Options { get; private set; }

		/// <summary>
		/// True after `quit` or once the game called Application.Quit: no more commands run.
		/// </summary>
		public bool Ended { get; private set; }

		/// <summary>
		/// Resets the engine, applies the options and loads the splash scene (no frame has run yet).
		/// </summary>
		public void Start(HostOptions options)
		{
			Options = options ?? new HostOptions();
			EngineHost.Reset();
			Application.platform = Options.Platform;
			Application.isEditor = Options.Editor;
			string data = Options.DataPath ?? HostOptions.DefaultDataPath;
			Directory.CreateDirectory(data);
			Application.persistentDataPath = Path.GetFullPath(data);
			Scenes.AiEnabled = Options.AI;
			Scenes.Register();
			Ended = false;
			EngineHost.LoadScene(Scenes.SplashName);
		}

		/// <summary>
		/// Runs every line of input until it ends or the program ends.
		/// </summary>
		public void RunAll(TextReader input)
		{
			string line;
			while (!Ended && (line = input.ReadLine()) != null)
			{
				Run(line);
			}
		}

		/// <summary>
		/// Runs one command line; false once the program has ended.
		/// </summary>
		public bool Run(string commandLine)
		{
			if (Ended)
			{
				return false;
			}
			string line = commandLine == null ? "" : commandLine.Trim();
			if (line.Length > 0 && line[0] != '#')
			{
				string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
				try
				{
					Execute(words);
				}
				catch (FormatException)
				{
					Console.Out.WriteLine("bad command: " + line);
				}
				catch (IndexOutOfRangeException)
				{
					Console.Out.WriteLine("bad command: " + line);
				}
			}
			if (Application.quitRequested)
			{
				Ended = true;
			}
			Console.Out.Flush();
			return !Ended;
		}

		void Execute(string[] w)
		{
			switch (w[0])
			{
				case "wait":
					Wait(Number(w[1]));
					break;
				case "click":
					Click(string.Join(" ", w, 1, w.Length - 1));
					break;
				case "tap":
					Tap(Number(w[1]), Number(w[2]));
					break;
				case "key":
					Key(ParseKey(w[1]), 0f);
					break;
				case "hold":
					Key(ParseKey(w[1]), Number(w[2]));
					break;
				case "drag":
					Drag(new Vector2(Number(w[1]), Number(w[2])), new Vector2(Number(w[3]), Number(w[4])));
					break;
				case "wheel":
					Input.mouseScrollDelta = new Vector2(0f, Number(w[1]));
					Frame();
					break;
				case "pinch":
					Pinch(Number(w[1]));
					break;
				case "show":
					ScreenPrinter.Print();
					break;
				case "quit":
					Ended = true;
					break;
				default:
					Console.Out.WriteLine("unknown command: " + string.Join(" ", w));
					break;
			}
		}

		static float Number(string s)
		{
			return float.Parse(s, NumberStyles.Float, Inv);
		}

		static KeyCode ParseKey(string s)
		{
			KeyCode key;
			if (!Enum.TryParse(s, true, out key) || int.TryParse(s, out _))
			{
				throw new FormatException();
			}
			return key;
		}

		/// <summary>
		/// Runs frames for `seconds` of simulated time, at the frame rate in force at each frame (SplashLogic changes
		/// it), stopping once the game asks to quit.
		/// </summary>
		public static void Wait(float seconds)
		{
			EngineHost.Advance(seconds);
		}

		/// <summary>
		/// One frame, unless the game has asked to quit.
		/// </summary>
		static void Frame()
		{
			if (!Application.quitRequested)
			{
				EngineHost.Frame();
			}
		}

		static void Frames(int n)
		{
			for (int i = 0; i < n; i++)
			{
				Frame();
			}
		}

		/// <summary>
		/// The active button whose object is named `name` or whose path ends with it; its onClick runs at the start of
		/// the next frame, as a tap on it would.
		/// </summary>
		public static void Click(string name)
		{
			Button button = FindButton(name);
			if (button == null)
			{
				Console.Out.WriteLine("no active button " + name);
				return;
			}
			EngineHost.Enqueue(() => button.onClick.Invoke());
			Frame();
		}

		/// <summary>
		/// The first active, enabled Button (hierarchy order) named `name` or whose path from its root ends with "/name".
		/// </summary>
		public static Button FindButton(string name)
		{
			foreach (GameObject root in EngineHost.RootObjects())
			{
				Button found = FindButton(root, root.name, name);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}

		static Button FindButton(GameObject go, string path, string name)
		{
			if (!go.activeInHierarchy)
			{
				return null;
			}
			Button button = go.GetComponent<Button>();
			if (button != null && button.enabled && (go.name == name || path.EndsWith("/" + name, StringComparison.Ordinal)))
			{
				return button;
			}
			foreach (Transform child in go.transform)
			{
				Button found = FindButton(child.gameObject, path + "/" + child.name, name);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}

		/// <summary>
		/// The screen point of tile (i, j) by the level's layout formula (points off the grid are allowed).
		/// </summary>
		public static Vector3 TileScreenPoint(float i, float j)
		{
			Vector2 world = Scenes.TilePosition(LevelLogic.instance.config, UILogic.instance.config, i, j);
			return Camera.main.WorldToScreenPoint(new Vector3(world.x, world.y, 0f));
		}

		/// <summary>
		/// The mouse goes down on the tile's screen point in one frame and up in the next.
		/// </summary>
		public static void Tap(float i, float j)
		{
			if (LevelLogic.instance == null || UILogic.instance == null || Camera.main == null)
			{
				Console.Out.WriteLine("no level to tap");
				return;
			}
			Input.mousePosition = TileScreenPoint(i, j);
			Input.SetMouseButton(0, true);
			Frame();
			Input.SetMouseButton(0, false);
			Frame();
		}

		/// <summary>
		/// The key goes down, stays held for `seconds` (at least one frame), and goes up in the next frame.
		/// </summary>
		public static void Key(KeyCode key, float seconds)
		{
			Input.SetKey(key, true);
			Frames(Math.Max(1, (int)Math.Round(seconds * (double)EngineHost.FrameRate)));
			Input.SetKey(key, false);
			Frame();
		}

		/// <summary>
		/// Pressed at `from`, moved to `to` over GestureSteps frames, released.
		/// </summary>
		public static void Drag(Vector2 from, Vector2 to)
		{
			Input.mousePosition = from;
			Input.SetMouseButton(0, true);
			Frame();
			for (int k = 1; k <= GestureSteps; k++)
			{
				Input.mousePosition = Vector2.Lerp(from, to, k / (float)GestureSteps);
				Frame();
			}
			Input.SetMouseButton(0, false);
			Frame();
		}

		/// <summary>
		/// Two touches begin 200 pixels apart around the screen centre, move `distance` pixels further apart (negative:
		/// closer) over GestureSteps frames, and end.
		/// </summary>
		public static void Pinch(float distance)
		{
			Vector2 centre = new Vector2(Screen.width / 2f, Screen.height / 2f);
			float start = 200f;
			SetPinch(centre, start, TouchPhase.Began);
			Frame();
			for (int k = 1; k <= GestureSteps; k++)
			{
				SetPinch(centre, start + distance * k / GestureSteps, TouchPhase.Moved);
				Frame();
			}
			SetPinch(centre, start + distance, TouchPhase.Ended);
			Frame();
			Input.SetTouches();
		}

		static void SetPinch(Vector2 centre, float apart, TouchPhase phase)
		{
			Vector2 half = new Vector2(apart / 2f, 0f);
			Input.SetTouches(new Touch(0, centre - half, phase), new Touch(1, centre + half, phase));
		}
	}
}
