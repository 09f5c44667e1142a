/*
 * Drives the main menu: a set of sub-panels (title, first menu, language, settings, controls,
 * confirmation, game mode) where each Show* method brings one in and sends the others out.
 * Show(true) is the entry point. It first runs LoadData to apply the saved language and mute state
 * and to dim or reveal the per-mode completion and bonus markers. It then opens the language panel
 * on first play, the game mode menu when playAgain is set, or the first menu otherwise. Choosing a
 * mode stores it in selectedGameMode, and SelectGameModeAndPlay later hands it to LevelLogic,
 * updates the saved counters and hides the whole menu.
 */
using UnityEngine;
using UnityEngine.UI;
using Base;
namespace Game{
	/// <summary>
	/// Main menu panel logic.
	/// </summary>
	public class MainMenuPanelLogic : Base.BaseMonoBehaviour {
		/// <summary>
		/// Label of the settings mute button; LoadData and MuteSounds both write the localized
		/// sound on or off text into it in upper case.
		/// </summary>
		public Text muteButtonText;
		//Panel texts
		public GameObject confirmText;
		public GameObject continueButton;
		public GameObject exitButton;
		//Panels
		public GameObject confirmPanel;
		public GameObject settingPanel;
		public GameObject gameNamePanel;
		public GameObject firstMenuPanel;
		public GameObject controlsButton;
		public GameObject controlsPanel;
		public GameObject languagePanel;
		public GameObject gameModePanel;
		public GameObject gameModeDescriptionPanel;
		public GameObject gameModeSelectButton;
		public Image gameModeEasyButtonImage;
		public Image gameModeNormalButtonImage;
		public Image gameModeHardButtonImage;
		/// <summary>
		/// Completion and bonus markers for each mode; LoadData sets their alpha to 1 when earned
		/// and 0.3 when not, and activates the hard ones only once normal mode is completed.
		/// </summary>
		public GameObject easyCompleted;
		public GameObject easyBonus1;
		public GameObject easyBonus2;
		public GameObject normalCompleted;
		public GameObject normalBonus1;
		public GameObject normalBonus2;
		public GameObject hardCompleted;
		public GameObject hardBonus1;
		public GameObject hardBonus2;
		/// <summary>
		/// LoadData sets its Image sprite to hardIconUnlocked or hardIconLocked depending on the
		/// saved normalCompleted flag.
		/// </summary>
		public GameObject hardIcon;
		public Sprite hardIconUnlocked;
		public Sprite hardIconLocked;
		public Sprite unselectedModeImage;
		public Sprite selectedModeImage;
		public Text gameModeObjective1Text;
		public Text gameModeObjective2Text;
		public Text gameModeObjective3Text;
		public Text gameModeLockedText;
		/// <summary>
		/// When true, the next Show(true) opens the game mode menu instead of the first menu and
		/// then clears this flag, so it applies to one showing only.
		/// </summary>
		[HideInInspector]
		public bool playAgain;

		//Game mode
		GameMode selectedGameMode;

		/// <summary>
		/// Awake this instance.
		/// </summary>
		void Awake() {
			//Activate exit button if it's a desktop standalone
			if (Application.isWebPlayer || Application.isEditor || Application.platform == RuntimePlatform.WebGLPlayer){
				// Hidden in the web player, the editor and WebGL builds, where Application.Quit
				// does not close the application.
				exitButton.SetActive(false);
			}

			if (Application.isMobilePlatform){
				// The controls panel is not offered on mobile platforms.
				controlsButton.SetActive(false);
			}
		}

		/// <summary>
		/// Confirms new game.
		/// </summary>
		public void ConfirmNewGame(){
			InputManager.instance.uiClicked = true;
			UILogic.instance.PlaySound("click");

			// A running game or a loaded save would be replaced by a new one, so the player is
			// asked first; with neither, the game mode menu opens directly.
			if (LevelLogic.instance.gameStarted || LevelLogic.instance.loaded){
				confirmPanel.TransitionIn();
			}
			else{
				ShowGameModeMenu();
			}
		}

		/// <summary>
		/// Exit this instance.
		/// </summary>
		public void Exit(){
			InputManager.instance.uiClicked = true;
			UILogic.instance.PlaySound("click");

			// The exit is reported to analytics only when a game was actually started.
			if (LevelLogic.instance.gameStarted){
				AnalyticsManager.ExitGame ();
			}

			//Call TransitionOut before quit to ensure that the UI will do all the stuff
			TransitionOut();
			Application.Quit();
		}

		/// <summary>
		/// Confirm the specified c.
		/// </summary>
		/// <param name="c">C.</param>
		public void Confirm(bool c){
			InputManager.instance.uiClicked = true;
			UILogic.instance.PlaySound("click");
			
			// Only a true answer goes on to mode selection; in both cases the confirmation panel
			// leaves.
			if (c){
				ShowGameModeMenu();
			}
			
			confirmPanel.TransitionOut();
		}

		/// <summary>
		/// Shows the language panel.
		/// </summary>
		public void ShowLanguagePanel(bool sound){
			firstMenuPanel.TransitionOut();
			languagePanel.TransitionIn();
			confirmPanel.SetActive(false);
			settingPanel.TransitionOut();
			controlsPanel.SetActive(false);
			gameModePanel.TransitionOut();
			// Show passes false when it opens this panel by itself on first play, so no click is
			// played and uiClicked is left unchanged.
			if (sound){
				InputManager.instance.uiClicked = true;
				UILogic.instance.PlaySound("click");
			}

			// The title panel is brought in only when it is inactive, so an already visible title
			// is not transitioned again.
			if (!gameNamePanel.activeSelf){
				gameNamePanel.TransitionIn();
			}
		}

		/// <summary>
		/// Selects the language.
		/// </summary>
		/// <param name="language">Language.</param>
		public void SelectLanguage(string language){
			SaveData.SettingsData settingsData = SaveData.GetSettingsData();

			// A code outside these five leaves the loaded language as it was, but the rest of the
			// method still runs and saves it.
			switch(language){
			case "en":
				settingsData.language = TextLanguage.EN;
				break;
			case "es":
				settingsData.language = TextLanguage.ES;
				break;
			case "ch":
				settingsData.language = TextLanguage.CH;
				break;
			case "ja":
				settingsData.language = TextLanguage.JA;
				break;
			case "ru":
				settingsData.language = TextLanguage.RU;
				break;
			}

			// Applied at once so the menu shown next is already in the new language.
			TextLogic.instance.ChangeLanguage(settingsData.language);
			// On the first play the language choice leads to the first menu and clears firstPlay;
			// on later visits it goes to the settings menu.
			if (settingsData.firstPlay){
				settingsData.firstPlay = false;
				ShowFirstMenu(false);
			}
			else{
				ShowSettingsMenu();
			}
			// Saved after firstPlay is cleared, so the next Show(true) skips the language panel;
			// LoadData then reapplies language, mute state and markers from the saved data.
			SaveData.SaveSettingsData(settingsData);
			LoadData();
		}

		/// <summary>
		/// Mutes the sounds.
		/// </summary>
		public void MuteSounds(){
			InputManager.instance.uiClicked = true;
			// The controls and language sub-panels are closed so only the settings menu stays up
			// while the mute state changes.
			controlsPanel.TransitionOut();
			languagePanel.TransitionOut();
			SaveData.SettingsData settingsData = SaveData.GetSettingsData();
			if (settingsData.muteSounds){
				muteButtonText.text = TextLogic.instance.Settings_Sound_On.GetText().ToUpper();
				SoundManager.instance.MuteMaster(false, true);
				settingsData.muteSounds = false;
				SaveData.SaveSettingsData(settingsData);
				// The click is played only after the master is unmuted; the muting branch plays no
				// click.
				UILogic.instance.PlaySound("click");
			}
			else{
				settingsData.muteSounds = true;
				SaveData.SaveSettingsData(settingsData);
				SoundManager.instance.MuteMaster(true, false);
				muteButtonText.text = TextLogic.instance.Settings_Sound_Off.GetText().ToUpper();
			}
		}

		/// <summary>
		/// Shows the controls.
		/// </summary>
		public void ShowControls(){
			InputManager.instance.uiClicked = true;
			UILogic.instance.PlaySound("click");
			languagePanel.TransitionOut();
			// Acts as a toggle: a visible controls panel is sent out and a hidden one brought in.
			if (controlsPanel.activeSelf){
				controlsPanel.TransitionOut();
			}
			else{
				controlsPanel.TransitionIn();
			}
		}

		/// <summary>
		/// Shows the settings menu.
		/// </summary>
		public void ShowSettingsMenu(){
			InputManager.instance.uiClicked = true;
			UILogic.instance.PlaySound("click");
			firstMenuPanel.TransitionOut();
			languagePanel.TransitionOut();
			// The confirmation and controls panels are switched off directly instead of
			// transitioned out.
			confirmPanel.SetActive(false);
			settingPanel.TransitionIn();
			controlsPanel.SetActive(false);
			gameModePanel.TransitionOut();
		}

		/// <summary>
		/// Shows the first menu.
		/// </summary>
		public void ShowFirstMenu(bool sound){
			if (sound){
				InputManager.instance.uiClicked = true;
				UILogic.instance.PlaySound("click");
			}
			firstMenuPanel.TransitionIn();
			confirmPanel.SetActive(false);
			settingPanel.TransitionOut();
			controlsPanel.SetActive(false);
			languagePanel.TransitionOut();
			gameModePanel.TransitionOut();
			if (!gameNamePanel.activeSelf){
				gameNamePanel.TransitionIn();
			}
		}

		/// <summary>
		/// Shows the game mode menu.
		/// </summary>
		public void ShowGameModeMenu(){
			firstMenuPanel.TransitionOut();
			languagePanel.TransitionOut();
			confirmPanel.SetActive(false);
			settingPanel.TransitionOut();
			controlsPanel.SetActive(false);
			gameModePanel.TransitionIn();
			// Unlike the other menus, this one also sends the title panel out.
			gameNamePanel.TransitionOut();

			// Nothing looks selected on entry: select button, description and locked notice are
			// hidden and all three mode buttons get the unselected sprite; selectedGameMode itself
			// keeps its previous value.
			gameModeSelectButton.SetActive(false);
			gameModeDescriptionPanel.SetActive(false);
			gameModeLockedText.gameObject.SetActive(false);

			gameModeEasyButtonImage.sprite = unselectedModeImage;
			gameModeNormalButtonImage.sprite = unselectedModeImage;
			gameModeHardButtonImage.sprite = unselectedModeImage;
		}

		/// <summary>
		/// Selects the game mode easy.
		/// </summary>
		public void SelectGameModeEasy(){
			InputManager.instance.uiClicked = true;
			UILogic.instance.PlaySound("click");
			// Stored for SelectGameModeAndPlay; the sprites below make only the easy button look
			// selected.
			selectedGameMode = GameMode.EASY;
			gameModeEasyButtonImage.sprite = selectedModeImage;
			gameModeNormalButtonImage.sprite = unselectedModeImage;
			gameModeHardButtonImage.sprite = unselectedModeImage;
			gameModeObjective1Text.text = TextLogic.instance.GameMode_Objective_1.GetText();
			gameModeObjective2Text.text = TextLogic.instance.GameMode_Objective_2.GetText();
			// The third objective text carries a $1 placeholder that is replaced with this mode's
			// bonus time from the level config, e.g. a bonus_timeEasy of 600 puts 600 where $1
			// was.
			gameModeObjective3Text.text = TextLogic.instance.GameMode_Objective_3.GetText().Replace("$1", LevelLogic.instance.config.bonus_timeEasy.ToString());
			// The select button is brought in when it is inactive or still transitioning out, so a
			// button that was leaving comes back instead of disappearing.
			if (!gameModeSelectButton.activeSelf || gameModeSelectButton.GetComponent<Base.BaseTransitionUI>().onTransitionOut){
				gameModeSelectButton.TransitionIn();
			}
			gameModeLockedText.gameObject.TransitionOut();
			// Out then in restarts the description transition, so the new objectives appear again
			// when the player switches between modes.
			gameModeDescriptionPanel.TransitionOut();
			gameModeDescriptionPanel.TransitionIn();
		}

		/// <summary>
		/// Selects the game mode normal.
		/// </summary>
		public void SelectGameModeNormal(){
			InputManager.instance.uiClicked = true;
			UILogic.instance.PlaySound("click");
			selectedGameMode = GameMode.NORMAL;
			gameModeEasyButtonImage.sprite = unselectedModeImage;
			gameModeNormalButtonImage.sprite = selectedModeImage;
			gameModeHardButtonImage.sprite = unselectedModeImage;
			gameModeObjective1Text.text = TextLogic.instance.GameMode_Objective_1.GetText();
			gameModeObjective2Text.text = TextLogic.instance.GameMode_Objective_2.GetText();
			// Same as easy mode except that the bonus time comes from bonus_timeNormal.
			gameModeObjective3Text.text = TextLogic.instance.GameMode_Objective_3.GetText().Replace("$1", LevelLogic.instance.config.bonus_timeNormal.ToString());
			if (!gameModeSelectButton.activeSelf || gameModeSelectButton.GetComponent<Base.BaseTransitionUI>().onTransitionOut){
				gameModeSelectButton.TransitionIn();
			}
			gameModeLockedText.gameObject.TransitionOut();
			gameModeDescriptionPanel.TransitionOut();
			gameModeDescriptionPanel.TransitionIn();
		}

		/// <summary>
		/// Selects the game mode hard.
		/// </summary>
		public void SelectGameModeHard(){
			InputManager.instance.uiClicked = true;
			UILogic.instance.PlaySound("click");
			selectedGameMode = GameMode.HARD;
			gameModeEasyButtonImage.sprite = unselectedModeImage;
			gameModeNormalButtonImage.sprite = unselectedModeImage;
			gameModeHardButtonImage.sprite = selectedModeImage;

			// Hard mode is locked until normal mode is completed; once unlocked it behaves like
			// the other modes, using bonus_timeHard.
			if (SaveData.GetSettingsData().normalCompleted){
				gameModeObjective1Text.text = TextLogic.instance.GameMode_Objective_1.GetText();
				gameModeObjective2Text.text = TextLogic.instance.GameMode_Objective_2.GetText();
				gameModeObjective3Text.text = TextLogic.instance.GameMode_Objective_3.GetText().Replace("$1", LevelLogic.instance.config.bonus_timeHard.ToString());
				gameModeDescriptionPanel.TransitionOut();
				gameModeDescriptionPanel.TransitionIn();
				if (!gameModeSelectButton.activeSelf || gameModeSelectButton.GetComponent<Base.BaseTransitionUI>().onTransitionOut){
					gameModeSelectButton.TransitionIn();
				}
				gameModeLockedText.gameObject.TransitionOut();
			}
			else{
				// While locked, the notice is shown and the select button and description are
				// hidden; selectedGameMode is still set to HARD, and SelectGameModeAndPlay checks
				// the lock again.
				gameModeLockedText.gameObject.TransitionIn();
				gameModeSelectButton.TransitionOut();
				gameModeDescriptionPanel.TransitionOut();
			}
		}

		/// <summary>
		/// Selects the game mode and play.
		/// </summary>
		public void SelectGameModeAndPlay(){
			InputManager.instance.uiClicked = true;
			UILogic.instance.PlaySound("click");
			// With HARD selected and normal mode not completed, the click sound is the only
			// effect.
			if (selectedGameMode != GameMode.HARD || SaveData.GetSettingsData().normalCompleted){
				// Kept so that a restart is reported to analytics under the mode that was being
				// played, not the new one.
				GameMode previousMode = LevelLogic.instance.gameMode;
				LevelLogic.instance.gameMode = selectedGameMode;
				// First game of the session with no loaded save: the level starts through the
				// intro zoom without any restart bookkeeping.
				if (LevelLogic.instance.firstGame && !LevelLogic.instance.loaded){
					LevelLogic.instance.firstGame = false;
					LevelLogic.instance.FirstZoomIn();
				}
				else{
					// Otherwise the running or loaded game is dropped: its save is cleared, it is
					// counted in gamesLost, reported as a restart and the level is initialized
					// again.
					SaveData.ClearSavedGame();
					LevelLogic.instance.firstGame = false;
					SaveData.SettingsData settingsData = SaveData.GetSettingsData();
					settingsData.gamesLost++;
					SaveData.SaveSettingsData(settingsData);
					AnalyticsManager.RestartGame(previousMode);
					LevelLogic.instance.Init(false);
				}

				// Settings are read again here, after the restart branch may already have saved
				// them, before gamesStarted is incremented and saved.
				SaveData.SettingsData settingsDataForStart = SaveData.GetSettingsData();
				settingsDataForStart.gamesStarted++;
				SaveData.SaveSettingsData(settingsDataForStart);
				// The second argument is true only for the first game ever started, e.g. when
				// gamesStarted goes from 0 to 1.
				AnalyticsManager.StartGame(selectedGameMode, settingsDataForStart.gamesStarted == 1);

				Show(false);
			}
		}

		/// <summary>
		/// Loads the data.
		/// </summary>
		public bool LoadData(){
			// Returns the saved firstPlay flag, or true when no settings data exists; Show uses
			// the result to decide whether to open the language panel.
			SaveData.SettingsData settingsData = SaveData.GetSettingsData();
			if (settingsData != null){
				TextLogic.instance.ChangeLanguage(settingsData.language);
				if (!settingsData.muteSounds){
					muteButtonText.text = TextLogic.instance.Settings_Sound_On.GetText().ToUpper();
					SoundManager.instance.MuteMaster(false, false);
				}
				else{
					SoundManager.instance.MuteMaster(true, false);
					muteButtonText.text = TextLogic.instance.Settings_Sound_Off.GetText().ToUpper();
				}

				// Earned markers are fully opaque and unearned ones are drawn at 0.3 alpha.
				easyCompleted.ChangeColor2DAlpha(settingsData.easyCompleted ? 1f : 0.3f, false);
				easyBonus1.ChangeColor2DAlpha(settingsData.easyBonus1 ? 1f : 0.3f, false);
				easyBonus2.ChangeColor2DAlpha(settingsData.easyBonus2 ? 1f : 0.3f, false);
				normalCompleted.ChangeColor2DAlpha(settingsData.normalCompleted ? 1f : 0.3f, false);
				normalBonus1.ChangeColor2DAlpha(settingsData.normalBonus1 ? 1f : 0.3f, false);
				normalBonus2.ChangeColor2DAlpha(settingsData.normalBonus2 ? 1f : 0.3f, false);
				// The hard markers and the unlocked hard icon appear only after normal mode is
				// completed; until then the markers stay inactive.
				if (settingsData.normalCompleted){
					hardIcon.GetComponent<Image>().sprite = hardIconUnlocked;
					hardCompleted.SetActive(true);
					hardCompleted.ChangeColor2DAlpha(settingsData.hardCompleted ? 1f : 0.3f, false);
					hardBonus1.SetActive(true);
					hardBonus1.ChangeColor2DAlpha(settingsData.hardBonus1 ? 1f : 0.3f, false);
					hardBonus2.SetActive(true);
					hardBonus2.ChangeColor2DAlpha(settingsData.hardBonus2 ? 1f : 0.3f, false);					
				}
				else{
					hardIcon.GetComponent<Image>().sprite = hardIconLocked;
					hardCompleted.SetActive(false);
					hardBonus1.SetActive(false);
					hardBonus2.SetActive(false);
				}

				return settingsData.firstPlay;
			}
			return true;
		}

		/// <summary>
		/// Show the specified show.
		/// </summary>
		/// <param name="show">If set to <c>true</c> show.</param>
		public void Show(bool show){
			if (show){
				// LoadData runs first so that language, mute state and markers are current before
				// any panel appears.
				bool firstPlay = LoadData();

				// Continue is offered only when there is a started or loaded game to go back to.
				continueButton.SetActive(LevelLogic.instance.gameStarted || LevelLogic.instance.loaded);
				confirmPanel.SetActive(false);
				controlsPanel.SetActive(false);
				settingPanel.SetActive(false);
				gameModePanel.SetActive(false);

				if (firstPlay){
					ShowLanguagePanel(false);
				}
				else{
					languagePanel.TransitionOut();
					// playAgain chooses the game mode menu over the first menu and is cleared
					// right after it is used.
					if (!playAgain){
						ShowFirstMenu(false);
					}
					else{
						ShowGameModeMenu();
						playAgain = false;
					}
				}

				TransitionIn();

				// The camera is centered and zoomed out to zoomMax behind the menu.
				UILogic.instance.CenterCamera(false);
				UILogic.instance.cameraLogic.ZoomCamera(UILogic.instance.cameraLogic.zoomMax, UILogic.instance.config.interactiveSpeedZoom);
			}
			else{
				// Hiding sends every sub-panel and the title out before the menu itself.
				confirmPanel.TransitionOut();
				languagePanel.TransitionOut();
				controlsPanel.TransitionOut();
				gameModePanel.TransitionOut();
				settingPanel.TransitionOut();
				firstMenuPanel.TransitionOut();
				gameNamePanel.TransitionOut();
				TransitionOut();
			}
		}

		/// <summary>
		/// Continues the button.
		/// </summary>
		public void ContinueButton(){
			InputManager.instance.uiClicked = true;
			UILogic.instance.PlaySound("click");

			// Unpauses the level, hides the menu and zooms to half of zoomMax; setting gameStarted
			// makes later menus offer Continue and makes ConfirmNewGame ask for confirmation.
			LevelLogic.instance.Pause(false, false);
			Show(false);
			UILogic.instance.CenterCamera(false);
			UILogic.instance.cameraLogic.ZoomCamera(UILogic.instance.cameraLogic.zoomMax / 2f, UILogic.instance.config.interactiveSpeedZoom);
			LevelLogic.instance.gameStarted = true;
		}

		/// <summary>
		/// Shows the leader board.
		/// </summary>
		public void ShowLeaderBoard(){
			InputManager.instance.uiClicked = true;
			UILogic.instance.PlaySound("click");
			
			SocialManager.instance.ShowLeaderBoards();
		}

		/// <summary>
		/// Shows the achievements.
		/// </summary>
		public void ShowAchievements(){
			InputManager.instance.uiClicked = true;
			UILogic.instance.PlaySound("click");
			
			SocialManager.instance.ShowAchievements();
		}

		/// <summary>
		/// Clears the data. Only use in editor mode
		/// </summary>
		public void ClearData(){
			// Outside the editor this does nothing; inside it, PlayerPrefs.DeleteAll removes every
			// stored preference and LoadData then refreshes the menu from the emptied data.
			if (Application.isEditor){
				PlayerPrefs.DeleteAll();
				SaveData.ClearSavedGame();
				LoadData();
			}
		}
		
	}
}
