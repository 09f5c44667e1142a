/*
 * Each frame, after the base input update, derives three permissions from the level state and the
 * open UI panels. It pushes them to the camera logic and to the pause state. Game input (drag,
 * pinch, wheel) and UI presses are gated separately, and pausing follows whether the main menu or
 * the pause panel is open.
 */
using Base;
using UnityEngine;
using UnityEngine.UI;
namespace Game
{
    public class InputManager : Base.BaseInputManager<InputManager>
    {
        protected override void Update()
        {
            base.Update();
            var allowGameInput = true;
            var allowUIInput = true;
            var allowPause = false;
            if (!LevelLogic.instance.gameStarted
                || UILogic.instance.mainMenuPanel.gameObject.activeSelf
                || UILogic.instance.tutorialPanel.introPanel.activeSelf
                || UILogic.instance.tutorialPanel.roots1Panel.activeSelf
                || UILogic.instance.tutorialPanel.roots2Panel.activeSelf
                || UILogic.instance.tutorialPanel.roots3Panel.activeSelf
                || UILogic.instance.tutorialPanel.waterPanel.activeSelf
                || UILogic.instance.tutorialPanel.nutrientsPanel.activeSelf
                || UILogic.instance.victoryPanel.gameObject.activeSelf
                || UILogic.instance.defeatPanel.gameObject.activeSelf)
            {
                allowGameInput = false;
            }
            // This is a narrower set than the one above. The pause panel blocks presses, while the
            // roots, water and nutrients tutorial panels leave presses enabled even though camera
            // movement is off.
            if (!LevelLogic.instance.gameStarted
                || UILogic.instance.mainMenuPanel.gameObject.activeSelf
                || UILogic.instance.pausePanel.gameObject.activeSelf
                || UILogic.instance.tutorialPanel.introPanel.activeSelf
                || UILogic.instance.victoryPanel.gameObject.activeSelf
                || UILogic.instance.defeatPanel.gameObject.activeSelf)
            {
                allowUIInput = false;
            }
            if (UILogic.instance.mainMenuPanel.gameObject.activeSelf || UILogic.instance.pausePanel.gameObject.activeSelf)
            {
                allowPause = true;
            }

            // Before the game starts, an open main menu does not pause; this overrides the check
            // above.
            if (!LevelLogic.instance.gameStarted)
            {
                allowPause = false;
            }
            UILogic.instance.cameraLogic.canPress = allowUIInput;
            UILogic.instance.cameraLogic.canDrag = allowGameInput;
            UILogic.instance.cameraLogic.canPinch = allowGameInput;
            UILogic.instance.cameraLogic.canWheel = allowGameInput;
            // Pause is called only when the wanted state differs from the current one, not every
            // frame.
            if (StateManager.instance.paused != allowPause)
                StateManager.instance.Pause(allowPause);
        }
    }
}
