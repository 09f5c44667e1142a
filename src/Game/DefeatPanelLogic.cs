/*
 * Shows or hides the defeat screen. Showing it ends the game: it clears gameStarted, wipes the
 * saved game, counts the loss in the settings data, reports it to analytics, pauses, and zooms the
 * camera out to its maximum. ContinueButton hides the panel and restarts through LevelLogic.Init.
 */
using UnityEngine;
using Base;

namespace Game
{
    public class DefeatPanelLogic : BaseMonoBehaviour
    {
        public void Show(bool show)
        {
            if (show)
            {
                LevelLogic.instance.gameStarted = false;

                SaveData.ClearSavedGame();
                // The loss count is updated by reading, changing and saving the whole settings
                // record, so the other settings are kept.
                SaveData.SettingsData settingsData = SaveData.GetSettingsData();
                settingsData.gamesLost++;
                SaveData.SaveSettingsData(settingsData);

                AnalyticsManager.LostGame();

                LevelLogic.instance.Pause(true, false);

                TransitionIn();

                UILogic.instance.CenterCamera(false);
                UILogic.instance.cameraLogic.ZoomCamera(UILogic.instance.cameraLogic.zoomMax, UILogic.instance.config.interactiveSpeedZoom);
            }
            else
            {
                TransitionOut();
            }
        }

        public void ContinueButton()
        {
            InputManager.instance.uiClicked = true;
            UILogic.instance.PlaySound("click");

            Show(false);

            UILogic.instance.mainMenuPanel.playAgain = true;
            LevelLogic.instance.firstGame = true;
            LevelLogic.instance.Init(false);
        }

    }
}
