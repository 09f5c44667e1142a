/*
 * Closes the build menu with a click sound when this backdrop is pressed, unless interactive has
 * been cleared or the menu is already hidden.
 */
using UnityEngine;

namespace Game
{
    public class BackPlane : Base.BaseMonoBehaviour
    {
        [HideInInspector]
        public bool interactive = true;

        public void Press()
        {
            if(interactive)
            {
                if(UILogic.instance.buildMenu.gameObject.activeSelf)
                {
                    UILogic.instance.buildMenu.Hide();
                    UILogic.instance.PlaySound("click");
                }
            }
        }
    }
}
