/*
 * Shows a warning for stayWarning seconds of running game time. ShowWarning starts the countdown
 * and fades the panel in, and Update counts down only while the game is started. The panel fades
 * out once no time remains, and Show(true) also fades out in that case.
 */
using UnityEngine;

namespace Game
{
    public class WarningPanelLogic : Base.BaseMonoBehaviour
    {
        float time = 0;

        public void Init()
        {
            time = 0;
        }

        public void Show(bool show)
        {
            // Showing is refused when the countdown has run out, so the panel cannot stay up
            // without time left.
            if (show && time > 0)
            {
                TransitionIn();
            }
            else
            {
                TransitionOut();
            }
        }

        public void ShowWarning()
        {
            time = UILogic.instance.config.stayWarning;
            Show(true);
        }

        void Update()
        {
            time -= (LevelLogic.instance.gameStarted ? Time.deltaTime : 0);
            // Once expired, Show(false) is called again every frame.
            if (time <= 0)
            {
                Show(false);
            }
        }
    }
}
