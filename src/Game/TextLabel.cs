/*
 * Fills the sibling Text component with the translation for the current language whenever it is
 * enabled or refreshed; without a TextLogic instance the text is left unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class TextLabel : Base.BaseMonoBehaviour
    {
        public TextTranslation textTranslation;

        private void OnEnable()
        {
            UpdateText();
        }

        public void UpdateText()
        {
            if (textTranslation != null && TextLogic.instance != null)
            {
                this.GetComponent<Text>().text = textTranslation.GetText();
            }
        }
    }
}
