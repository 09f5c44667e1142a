/*
 * Pause overlay. Show(true) fills the objective, bonus objective, elapsed game time and sound
 * button texts from LevelLogic, TextLogic and the saved settings, then transitions in. SoundButton
 * toggles the saved mute flag the same way the main menu's mute button does, SaveQuitButton hands
 * over to the main menu, and ContinueButton unpauses the level.
 */
using UnityEngine;
using UnityEngine.UI;
using Base;

namespace Game{
	/// <summary>
	/// Pause panel logic.
	/// </summary>
	public class PausePanelLogic : Base.BaseMonoBehaviour {

		public Text objectiveText;
		public Text bonusObjectiveText1;
		public Text bonusObjectiveText2;
		public Text soundButtonText;

		public Text gameTime;

		/// <summary>
		/// Show the specified show.
		/// </summary>
		/// <param name="show">If set to <c>true</c> show.</param>
		public void Show(bool show){
			if (show){
				// The main objective text switches to the second one once barracks are unlocked.
				objectiveText.text = LevelLogic.instance.unlockedStructures.barracks ? TextLogic.instance.PausePanel_Objective_2.GetText() : TextLogic.instance.PausePanel_Objective_1.GetText();
				bonusObjectiveText1.text = TextLogic.instance.GameMode_Objective_2.GetText();
				// The time bonus objective uses the bonus time of the mode being played; a mode
				// outside these three cases leaves the previous text in place.
				switch(LevelLogic.instance.gameMode){
				case GameMode.EASY:
					bonusObjectiveText2.text = TextLogic.instance.GameMode_Objective_3.GetText().Replace("$1", LevelLogic.instance.config.bonus_timeEasy.ToString());
					break;
				case GameMode.NORMAL:
					bonusObjectiveText2.text = TextLogic.instance.GameMode_Objective_3.GetText().Replace("$1", LevelLogic.instance.config.bonus_timeNormal.ToString());
					break;
				case GameMode.HARD:
					bonusObjectiveText2.text = TextLogic.instance.GameMode_Objective_3.GetText().Replace("$1", LevelLogic.instance.config.bonus_timeHard.ToString());
					break;
				}
				// The game time is floored to whole seconds before it is formatted, e.g. 125.8
				// becomes 125.
				gameTime.text = TextLogic.instance.PausePanel_GameTime.GetText() + Base.BaseQuick.SecondsToTimeString(Mathf.FloorToInt(LevelLogic.instance.gameTime), false, false, true, false);
				SaveData.SettingsData settingsData = SaveData.GetSettingsData();
				// Unlike the main menu's mute label, these texts are not converted to upper case.
				if (settingsData.muteSounds){
					soundButtonText.text = TextLogic.instance.Settings_Sound_Off.GetText();
				}
				else{
					soundButtonText.text = TextLogic.instance.Settings_Sound_On.GetText();
				}
				TransitionIn();
			}
			else{
				TransitionOut();
			}
		}
		
		/// <summary>
		/// Soundbuttons this instance.
		/// </summary>
		public void SoundButton(){
			InputManager.instance.uiClicked = true;
			SaveData.SettingsData settingsData = SaveData.GetSettingsData();
			if (settingsData.muteSounds){
				soundButtonText.text = TextLogic.instance.Settings_Sound_On.GetText();
				SoundManager.instance.MuteMaster(false, true);
				settingsData.muteSounds = false;
				SaveData.SaveSettingsData(settingsData);
				// The click is played only after the master is unmuted; muting plays no click.
				UILogic.instance.PlaySound("click");
			}
			else{
				settingsData.muteSounds = true;
				SaveData.SaveSettingsData(settingsData);
				SoundManager.instance.MuteMaster(true, false);
				soundButtonText.text = TextLogic.instance.Settings_Sound_Off.GetText();
			}
		}
		
		/// <summary>
		/// Saves the quit button.
		/// </summary>
		public void SaveQuitButton(){
			InputManager.instance.uiClicked = true;
			UILogic.instance.PlaySound("click");

			// The main menu's Show(true) reloads settings and offers Continue when a game is
			// started or loaded.
			TransitionOut();
			UILogic.instance.mainMenuPanel.Show(true);
		}
		
		/// <summary>
		/// Continues the button.
		/// </summary>
		public void ContinueButton(){
			InputManager.instance.uiClicked = true;
			UILogic.instance.PlaySound("click");

			// Only unpauses the level; this method does not transition the panel out itself.
			LevelLogic.instance.Pause(false, false);
		}
	}
}
