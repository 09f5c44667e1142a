// The `show` command: the screen as text (the clock and colour, the UI under the Canvas, the revealed map, the seeder
// reminder arrows and the live units).
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Game;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	public static class ScreenPrinter
	{
		static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

		/// <summary>
		/// The screen in the layout the README describes, one line per element, each ending with a newline.
		/// </summary>
		public static string Render()
		{
			StringBuilder sb = new StringBuilder();
			Header(sb);
			sb.Append("UI\n");
			foreach (GameObject root in EngineHost.RootObjects())
			{
				if (root.GetComponent<Canvas>() != null)
				{
					UiLines(sb, root, root.name);
				}
			}
			Map(sb);
			Arrows(sb);
			Units(sb);
			return sb.ToString();
		}

		public static void Print()
		{
			System.Console.Out.Write(Render());
			System.Console.Out.Flush();
		}

		static void Header(StringBuilder sb)
		{
			// Looked up, not through StateManager.instance, which would make one.
			StateManager state = Object.FindObjectOfType<StateManager>();
			bool paused = state != null && state.paused;
			sb.Append("== t=").Append(Time.time.ToString("F2", Inv));
			sb.Append(" frame=").Append(Time.frameCount.ToString(Inv));
			sb.Append(" paused=").Append(paused ? "True" : "False");
			sb.Append(" timeScale=").Append(Time.timeScale.ToString(Inv));
			Camera camera = Camera.main;
			if (camera != null)
			{
				Vector3 p = camera.transform.position;
				sb.Append(" camera=(").Append(p.x.ToString("F2", Inv)).Append(',').Append(p.y.ToString("F2", Inv)).Append(')');
				sb.Append(" size=").Append(camera.orthographicSize.ToString("F2", Inv));
				Color c = camera.backgroundColor;
				sb.Append(" background=#").Append(Hex(c.r)).Append(Hex(c.g)).Append(Hex(c.b));
			}
			else
			{
				sb.Append(" camera=none");
			}
			sb.Append('\n');
		}

		static string Hex(float channel)
		{
			return Mathf.RoundToInt(Mathf.Clamp01(channel) * 255f).ToString("X2", Inv);
		}

		/// <summary>
		/// Active objects with a Text, Button or Image, depth first in hierarchy order.
		/// </summary>
		static void UiLines(StringBuilder sb, GameObject go, string path)
		{
			if (!go.activeInHierarchy)
			{
				return;
			}
			Text text = go.GetComponent<Text>();
			Button button = go.GetComponent<Button>();
			Image image = go.GetComponent<Image>();
			bool hasText = text != null && text.enabled;
			bool hasButton = button != null && button.enabled;
			bool hasImage = image != null && image.enabled;
			if (hasText || hasButton || hasImage)
			{
				sb.Append("  ").Append(path);
				if (hasButton)
				{
					sb.Append(" [button]");
				}
				if (hasText)
				{
					sb.Append(" \"").Append(OneLine(text.text)).Append('"');
				}
				if (hasImage)
				{
					sb.Append(" [image ").Append(image.sprite != null ? image.sprite.name : "none").Append(']');
				}
				Graphic graphic = hasText ? (Graphic)text : hasImage ? image : null;
				if (graphic != null && graphic.color.a < 1f)
				{
					sb.Append(" alpha=").Append(graphic.color.a.ToString("0.##", Inv));
				}
				if (go.transform.localScale.x < 1f)
				{
					sb.Append(" fill=").Append(go.transform.localScale.x.ToString("0.##", Inv));
				}
				sb.Append('\n');
			}
			foreach (Transform child in go.transform)
			{
				UiLines(sb, child.gameObject, path + "/" + child.name);
			}
		}

		static string OneLine(string s)
		{
			return s == null ? "" : s.Replace("\r", "").Replace("\n", "\\n");
		}

		static readonly Dictionary<TileType, char> Letters = new Dictionary<TileType, char>
		{
			{ TileType.EMPTY, '.' }, { TileType.ROOTS, 'R' }, { TileType.WATER_AVAILABLE, 'w' },
			{ TileType.WATER_EXTRACTOR, 'W' }, { TileType.NUTRIENT_AVAILABLE, 'n' }, { TileType.NUTRIENT_EXTRACTOR, 'N' },
			{ TileType.SEEDER_AVAILABLE, 's' }, { TileType.SEEDER, 'S' }, { TileType.PROTECTOR, 'P' },
			{ TileType.BARRACKS, 'B' }, { TileType.SAGE, 'C' }, { TileType.ALTAR, 'A' }, { TileType.RESERVED, 'x' },
			{ TileType.DARK_BARRACKS, 'D' }
		};

		/// <summary>
		/// The letter of a tile's type, or a space when it is not revealed (inactive) or not built yet.
		/// </summary>
		public static char Letter(Tile tile)
		{
			char c;
			if (tile == null || !tile.gameObject.activeSelf || !Letters.TryGetValue(tile.type, out c))
			{
				return ' ';
			}
			return c;
		}

		static void Map(StringBuilder sb)
		{
			if (TileLogic.instance == null || LevelLogic.instance == null || LevelLogic.instance.config == null)
			{
				sb.Append("MAP none\n");
				return;
			}
			int tilesX = LevelLogic.instance.config.tilesX;
			int tilesY = LevelLogic.instance.config.tilesY;
			sb.Append("MAP ").Append(tilesX).Append('x').Append(tilesY).Append('\n');
			Tile[][] tiles = TileLogic.instance.tiles;
			for (int j = tilesY - 1; j >= 0; j--)
			{
				sb.Append(j.ToString(Inv).PadLeft(2)).Append(' ');
				for (int i = 0; i < tilesX; i++)
				{
					Tile tile = tiles != null && i < tiles.Length && tiles[i] != null && j < tiles[i].Length ? tiles[i][j] : null;
					sb.Append(Letter(tile));
				}
				sb.Append('\n');
			}
		}

		/// <summary>
		/// The grid position of the tile under each active seeder reminder arrow (the arrow takes its tile's position).
		/// </summary>
		static void Arrows(StringBuilder sb)
		{
			sb.Append("ARROWS");
			SeederReminderLogic reminder = Object.FindObjectOfType<SeederReminderLogic>();
			Tile[][] tiles = TileLogic.instance != null ? TileLogic.instance.tiles : null;
			int count = 0;
			if (reminder != null && tiles != null)
			{
				foreach (GameObject arrow in reminder.arrows)
				{
					if (!arrow.activeInHierarchy)
					{
						continue;
					}
					for (int i = 0; i < tiles.Length; i++)
					{
						for (int j = 0; tiles[i] != null && j < tiles[i].Length; j++)
						{
							if (tiles[i][j] != null && tiles[i][j].transform.position == arrow.transform.position)
							{
								sb.Append(' ').Append(i).Append(',').Append(j);
								count++;
							}
						}
					}
				}
			}
			sb.Append(count == 0 ? " none\n" : "\n");
		}

		static void Units(StringBuilder sb)
		{
			sb.Append("UNITS soldier ").Append(Live<Soldier>());
			sb.Append(", darkSoldier ").Append(Live<DarkSoldier>());
			sb.Append(", darkHeavy ").Append(Live<DarkHeavy>()).Append('\n');
		}

		/// <summary>
		/// Units of kind T on screen (active, pooled ones are not) that are not dead (dying ones have no health left).
		/// </summary>
		public static int Live<T>() where T : Game.Unit
		{
			int count = 0;
			foreach (T unit in Object.FindObjectsOfType<T>())
			{
				if (unit.health > 0f)
				{
					count++;
				}
			}
			return count;
		}
	}
}
