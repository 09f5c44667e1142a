// Jobs 1 (start), 2 (language), 3 (sound setting), 4 (controls and exit) and 21 (editor keys), then the
// rules they rest on: the settings round trip through PlayerPrefs and TextLogic's language switching of every label.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class MenuTests
	{
		/// <summary>
		/// Output lines are matched on this prefix plus a volume, and tests append
		/// Environment.NewLine after "0" so that "0" cannot also match "0.5" or "0.8".
		/// </summary>
		const string Music = "[sound] backgroundMusic ";
		const string Click = "[sound] clickSound ";

		/// <summary>
		/// From the first menu: a new game in Easy, past the intro, then the pause panel.
		/// </summary>
		static string PlayAndPause(Session s)
		{
			return s.Run("click ConfirmNewGame", "click SelectGameModeEasy", "click SelectGameModeAndPlay", "wait 6",
				"click IntroContinueButton", "wait 1", "click PauseButton", "wait 1", "show");
		}

		static AudioSource MusicSource()
		{
			// Single requires exactly one looping AudioSource on the SoundManager; a second
			// looping source, or none, makes every caller throw.
			return SoundManager.instance.GetComponents<AudioSource>().Single(a => a.loop);
		}

		[Fact]
		public void Job01_Start()
		{
			using (Session s = new Session())
			{
				// At 5.5 s the loading panel is still up and the 21×21 grid exists with every tile
				// inactive.
				string loading = s.Run("wait 5.5", "show");
				Assert.Equal("Level", SceneManager.GetActiveScene().name);
				Assert.Contains("Canvas/LoadingPanel/LoadingText \"LOADING\"", loading);
				Tile[] tiles = TileLogic.instance.tiles.SelectMany(column => column).ToArray();
				Assert.Equal(21 * 21, tiles.Length);
				Assert.DoesNotContain(tiles, t => t.gameObject.activeSelf);

				// Once the loading panel is gone, ring by ring: the first revealed tiles lie near the centre.
				int firstRing = 0;
				// Polls in 0.034 s steps, at most 300 times (about 10.2 s). DefaultIfEmpty(0)
				// keeps Max from throwing while nothing is active, and an active centre tile alone
				// also gives 0, so polling goes on until a tile in ring 1 or beyond appears.
				for (int frame = 0; frame < 300 && firstRing == 0; frame++)
				{
					s.Run("wait 0.034");
					firstRing = tiles.Where(t => t.gameObject.activeSelf).Select(Ring).DefaultIfEmpty(0).Max();
				}
				Assert.InRange(firstRing, 1, 3);
				Assert.False(UILogic.instance.loadingPanel.gameObject.activeSelf);

				// After ten more seconds the reveal has reached ring 9 or further, and the active
				// tiles are exactly the road tiles.
				string menu = s.Run("wait 10", "show");
				foreach (string code in new[] { "en", "es", "ch", "ja", "ru" })
				{
					Assert.Contains("Canvas/MainMenuPanel/LanguagePanel/SelectLanguage:" + code + " [button]", menu);
				}
				Assert.DoesNotContain("FirstMenuPanel", menu);
				Assert.DoesNotContain("LoadingPanel", menu);
				Assert.True(tiles.Where(t => t.gameObject.activeSelf).Max(Ring) >= 9);
				Assert.All(tiles, t => Assert.Equal(t.inRoad, t.gameObject.activeSelf));

				// The tiles two steps from the centre (10,10) along each axis are fixed: water on
				// one axis, nutrients on the other.
				Assert.Equal(TileType.WATER_AVAILABLE, TileLogic.instance.GetTile(10, 8).type);
				Assert.Equal(TileType.WATER_AVAILABLE, TileLogic.instance.GetTile(10, 12).type);
				Assert.Equal(TileType.NUTRIENT_AVAILABLE, TileLogic.instance.GetTile(8, 10).type);
				Assert.Equal(TileType.NUTRIENT_AVAILABLE, TileLogic.instance.GetTile(12, 10).type);
				Assert.Equal(4, tiles.Count(t => t.type == TileType.ALTAR));
				// The rings add more water and nutrients, and seed spots beyond 5 (Manhattan) from the centre.
				Assert.True(tiles.Count(t => t.type == TileType.WATER_AVAILABLE) > 2);
				Assert.True(tiles.Count(t => t.type == TileType.NUTRIENT_AVAILABLE) > 2);
				Assert.Contains(tiles, t => t.type == TileType.SEEDER_AVAILABLE);
				// Manhattan distance: a seeder at (14,12) gives 4 + 2 = 6 and passes, while one at
				// (13,12) gives 5 and fails.
				Assert.All(tiles.Where(t => t.type == TileType.SEEDER_AVAILABLE),
					t => Assert.True(Math.Abs(t.posX - 10) + Math.Abs(t.posY - 10) > 5));
			}
		}

		/// <summary>
		/// Chebyshev distance from the centre (10,10): tile (13,8) gives max(3, 2) = 3, and the
		/// centre itself is ring 0.
		/// </summary>
		static int Ring(Tile t)
		{
			return Math.Max(Math.Abs(t.posX - 10), Math.Abs(t.posY - 10));
		}

		[Fact]
		public void Job02_Language()
		{
			using (Session s = new Session())
			{
				// Choosing a language from the first-play panel hides that panel and relabels the
				// first menu at once.
				string first = s.Run("wait 15", "click SelectLanguage:es", "wait 1", "show");
				Assert.Contains("FirstMenuPanel/ConfirmNewGame [button] \"NUEVA PARTIDA\"", first);
				Assert.Contains("GameNamePanel/GameName \"RAÍCES DEL SABIO\"", first);
				Assert.DoesNotContain("LanguagePanel/", first);

				// L is an editor key: without --editor it changes nothing.
				Assert.Contains("\"NUEVA PARTIDA\"", s.Run("key L", "wait 1", "show"));

				// The settings menu can reopen the language panel. Picking Russian there relabels
				// the settings buttons and the game name as well.
				string later = s.Run("click ShowSettingsMenu", "click ShowLanguagePanel:true", "wait 1", "click SelectLanguage:ru",
					"wait 1", "show");
				Assert.Contains("SettingPanel/MuteSounds [button] \"ЗВУК ВКЛ.\"", later);
				Assert.Contains("SettingPanel/ShowControls [button] \"УПРАВЛЕНИЕ\"", later);
				Assert.Contains("GameNamePanel/GameName \"КОРНИ МУДРЕЦА\"", later);
				Assert.DoesNotContain("LanguagePanel/", later);

				// After a restart the stored language skips the language panel and labels the menu
				// in Russian.
				s.Start();
				string again = s.Run("wait 15", "show");
				Assert.Contains("FirstMenuPanel/ConfirmNewGame [button] \"НОВАЯ ИГРА\"", again);
				Assert.DoesNotContain("LanguagePanel/", again);
			}
		}

		[Fact]
		public void Job03_SoundSetting()
		{
			using (Session s = new Session())
			{
				s.Run("wait 15", "click SelectLanguage:en", "click ShowSettingsMenu");
				// While muted, opening the settings logs no click sound at all, and the looping
				// music source is muted.
				string muted = s.Run("click MuteSounds", "wait 1", "show");
				Assert.Contains("SettingPanel/MuteSounds [button] \"SOUND OFF\"", muted);
				Assert.DoesNotContain(Click, muted);
				Assert.True(MusicSource().mute);
				// A click made while muted is logged at volume 0, not at 0.8.
				Assert.Contains(Click + "0" + Environment.NewLine, s.Run("click ShowControls"));

				string unmuted = s.Run("click MuteSounds", "wait 1", "show");
				Assert.Contains("SettingPanel/MuteSounds [button] \"SOUND ON\"", unmuted);
				// Unmuted, clicks play at 0.8 and the music at 0.5.
				Assert.Contains(Click + "0.8", unmuted);
				Assert.False(MusicSource().mute);
				Assert.Equal(0.5f, MusicSource().volume);

				// Muting again before the restart shows that the setting persists: the music then
				// starts at volume 0.
				s.Run("click MuteSounds");
				s.Start();
				string restarted = s.Run("wait 15", "click ShowSettingsMenu", "wait 1", "show");
				Assert.Contains(Music + "0" + Environment.NewLine, restarted);
				Assert.Contains("SettingPanel/MuteSounds [button] \"SOUND OFF\"", restarted);

				// The pause panel's SoundButton toggles the same setting.
				string paused = s.Run("click ShowFirstMenu:true") + PlayAndPause(s);
				Assert.DoesNotContain(Click + "0.8", paused);
				Assert.Contains("PausePanel/SoundButton [button] \"Sound off\"", paused);
				string on = s.Run("click SoundButton", "wait 1", "show");
				Assert.Contains(Click + "0.8", on);
				Assert.Contains("PausePanel/SoundButton [button] \"Sound on\"", on);
				// The pause panel's toggle writes to the stored settings immediately, so the main
				// menu's MuteSounds label agrees after save and quit.
				Assert.False(SaveData.GetSettingsData().muteSounds);
				string menu = s.Run("click SaveQuitButton", "click ShowSettingsMenu", "wait 1", "show");
				Assert.Contains("SettingPanel/MuteSounds [button] \"SOUND ON\"", menu);
			}
		}

		[Fact]
		public void Job04_ControlsAndExit()
		{
			using (Session s = new Session())
			{
				string open = s.Run("wait 15", "click SelectLanguage:en", "click ShowSettingsMenu", "click ShowControls", "wait 1", "show");
				Assert.Contains("Canvas/MainMenuPanel/ControlsPanel/ControlsText", open);
				Assert.DoesNotContain("ControlsPanel", s.Run("click ShowControls", "wait 1", "show"));

				Assert.Contains("PausePanel/Title", s.Run("click ShowFirstMenu:true") + PlayAndPause(s));
				// Exit after save and quit logs an ExitGame event carrying the game mode and ends
				// the runner.
				string exit = s.Run("click SaveQuitButton", "wait 1", "click Exit", "show");
				Assert.Contains("[analytics] ExitGame GameMode=EASY", exit);
				Assert.True(s.Runner.Ended);
				// Once the runner has ended, the trailing show must print no "== t=" text.
				Assert.DoesNotContain("== t=", exit);
			}
			using (Session s = new Session())
			{
				// No game has started: Exit ends the program without the ExitGame event.
				string exit = s.Run("wait 15", "click SelectLanguage:en", "click Exit");
				Assert.True(s.Runner.Ended);
				Assert.DoesNotContain("[analytics]", exit);
			}
			// On Android the first menu keeps Exit, but ShowControls is absent, so clicking it
			// only logs that no such button is active.
			using (Session s = new Session(null, "--platform", "Android"))
			{
				string menu = s.Run("wait 15", "click SelectLanguage:en", "wait 1", "show");
				Assert.Contains("FirstMenuPanel/Exit [button]", menu);
				string settings = s.Run("click ShowSettingsMenu", "wait 1", "show", "click ShowControls");
				Assert.Contains("SettingPanel/MuteSounds", settings);
				Assert.DoesNotContain("SettingPanel/ShowControls", settings);
				Assert.Contains("no active button ShowControls", settings);
			}
			// On WebGL Exit is absent and the click leaves the runner going, while ShowControls
			// stays in settings.
			using (Session s = new Session(null, "--platform", "WebGLPlayer"))
			{
				string menu = s.Run("wait 15", "click SelectLanguage:en", "wait 1", "show", "click Exit");
				Assert.Contains("FirstMenuPanel/ConfirmNewGame", menu);
				Assert.Contains("no active button Exit", menu);
				Assert.False(s.Runner.Ended);
				Assert.Contains("SettingPanel/ShowControls [button]", s.Run("click ShowSettingsMenu", "wait 1", "show"));
			}
		}

		[Fact]
		public void Job21_EditorKeys()
		{
			using (Session s = new Session(null, "--editor", "--ai"))
			{
				// With these flags the first menu has no Exit button. L steps through the five
				// languages: one press from English gives Spanish, and four more (five in all)
				// come back to English.
				string menu = s.Run("wait 15", "click SelectLanguage:en", "key L", "wait 1", "show");
				Assert.Contains("GameNamePanel/GameName \"RAÍCES DEL SABIO\"", menu);
				Assert.DoesNotContain("FirstMenuPanel/Exit", menu);
				Assert.Equal(TextLanguage.ES, SaveData.GetSettingsData().language);
				Assert.Contains("GameName \"SAGE ROOTS\"", s.Run("key L", "key L", "key L", "key L", "wait 1", "show"));
				Assert.Equal(TextLanguage.EN, SaveData.GetSettingsData().language);

				s.Run("click ConfirmNewGame", "click SelectGameModeEasy", "click SelectGameModeAndPlay", "wait 3");
				// Alpha2 forces a defeat in editor mode, and Alpha1 forces a victory.
				Assert.Contains("DefeatPanel/Title \"DEFEAT\"", s.Run("key Alpha2", "wait 1", "show"));
				// The second Easy game is paused and saved, which writes Level.dat under the
				// session's data path and the SettingsData PlayerPrefs key.
				s.Run("click DefeatPanel/ContinueButton", "wait 15", "click SelectGameModeEasy", "click SelectGameModeAndPlay",
					"wait 3", "click PauseButton", "wait 1", "click SaveQuitButton", "wait 1");
				string level = Path.Combine(s.DataPath, "Level.dat");
				Assert.True(File.Exists(level));
				Assert.True(PlayerPrefs.HasKey("SettingsData"));

				// ClearData deletes both the level file and the settings key.
				s.Run("click ShowSettingsMenu", "click ClearData", "wait 1");
				Assert.False(File.Exists(level));
				Assert.False(PlayerPrefs.HasKey("SettingsData"));

				// After the wipe, the first menu's ContinueButton still resumes a game, which
				// Alpha1 then wins.
				s.Run("click ShowFirstMenu:true", "click FirstMenuPanel/ContinueButton", "wait 2");
				Assert.Contains("VictoryPanel/Title \"VICTORY!\"", s.Run("key Alpha1", "wait 1", "show"));

				// After the wipe a restart is a first play again.
				s.Start("--editor");
				Assert.Contains("LanguagePanel/SelectLanguage:en", s.Run("wait 15", "show"));
			}
			using (Session s = new Session(null, "--editor"))
			{
				// 1 and 2 are game input: ignored while the tutorial's roots panel blocks it.
				s.NewGame();
				string blocked = s.Run("click IntroContinueButton", "wait 1", "key Alpha1", "key Alpha2", "wait 1", "show");
				Assert.Contains("TutorialPanel/Roots1Panel", blocked);
				Assert.DoesNotContain("VictoryPanel", blocked);
				Assert.DoesNotContain("DefeatPanel", blocked);
			}
		}

		[Fact]
		public void Rules_SettingsRoundTrip()
		{
			using (Session s = new Session())
			{
				s.Run("wait 15", "click SelectLanguage:ch", "click ShowSettingsMenu", "click MuteSounds");
				// Marks and scores come from a victory; set here as a victory would.
				SaveData.SettingsData saved = SaveData.GetSettingsData();
				saved.easyCompleted = true;
				saved.easyBonus2 = true;
				saved.normalCompleted = true;
				saved.hardBonus1 = true;
				saved.normalBestScore = 1234;
				saved.gamesWon = 2;
				SaveData.SaveSettingsData(saved);

				s.Start();
				string menu = s.Run("wait 15", "click ConfirmNewGame", "wait 1", "show");
				SaveData.SettingsData read = SaveData.GetSettingsData();
				// Comparing the JsonUtility serialisations checks every serialised field at once,
				// not only the ones set here.
				Assert.Equal(JsonUtility.ToJson(saved), JsonUtility.ToJson(read));
				Assert.Equal(TextLanguage.CH, read.language);
				Assert.True(read.muteSounds);
				Assert.Contains(Music + "0" + Environment.NewLine, menu);
				// A mark that is earned ends its line with no alpha; one not earned is drawn at
				// alpha 0.3, for example Easy Bonus1 and Hard Completed.
				Assert.Contains("SelectGameModeEasy/Completed [image easyCompleted]" + Environment.NewLine, menu);
				Assert.Contains("SelectGameModeEasy/Bonus1 [image easyBonus1] alpha=0.3", menu);
				Assert.Contains("SelectGameModeEasy/Bonus2 [image easyBonus2]" + Environment.NewLine, menu);
				Assert.Contains("SelectGameModeNormal/Completed [image normalCompleted]" + Environment.NewLine, menu);
				Assert.Contains("SelectGameModeHard/Completed [image hardCompleted] alpha=0.3", menu);
				Assert.Contains("SelectGameModeHard/Bonus1 [image hardBonus1]" + Environment.NewLine, menu);
				Assert.Contains("SelectGameModeHard/HardIcon [image hardIconUnlocked]", menu);

				// Unreadable settings count as none: a first play in English with sound.
				PlayerPrefs.SetString("SettingsData", "{not json");
				PlayerPrefs.Save();
				s.Start();
				string fresh = s.Run("wait 15", "show");
				Assert.Contains("Error loading SettingsData", fresh);
				Assert.Contains(Music + "0.5", fresh);
				Assert.Contains("LanguagePanel/LanguageTitle \"CHOOSE A LANGUAGE\"", fresh);
				string modes = s.Run("click SelectLanguage:en", "click ConfirmNewGame", "wait 1", "show");
				Assert.Contains("SelectGameModeHard/HardIcon [image hardIconLocked]", modes);
				Assert.DoesNotContain("SelectGameModeHard/Completed", modes);
			}
		}

		[Fact]
		public void Rules_TextLogicSwitchesEveryLabel()
		{
			using (Session s = new Session())
			{
				s.NewGame();
				// Passing true includes inactive labels, so the labels on hidden panels are
				// collected too.
				TextLabel[] labels = UILogic.instance.GetComponentsInChildren<TextLabel>(true);
				TextLabel[] hidden = labels.Where(l => !l.gameObject.activeInHierarchy).ToArray();
				// Pause panel labels are active themselves but inactive in the hierarchy because
				// their panel is hidden, so they miss the language switch.
				Assert.Contains(hidden, l => l.transform.parent.name == "PausePanel" && l.gameObject.activeSelf);

				// Labels active in the hierarchy take the Japanese text as soon as the switch is
				// made.
				TextLogic.instance.ChangeLanguage(TextLanguage.JA);
				Assert.All(labels.Where(l => l.gameObject.activeInHierarchy),
					l => Assert.Equal(l.textTranslation.ja, l.GetComponent<Text>().text));

				// Labels that were inactive during the switch show the new language when they appear.
				s.Run("click IntroContinueButton", "wait 1", "click PauseButton", "wait 1");
				TextLabel[] shown = hidden.Where(l => l.gameObject.activeInHierarchy).ToArray();
				Assert.Contains(shown, l => l.name == "Title" && l.transform.parent.name == "PausePanel");
				Assert.All(shown, l => Assert.Equal(l.textTranslation.ja, l.GetComponent<Text>().text));
			}
		}
	}
}
