/*
 * A ScriptableObject asset that holds one text in five languages and returns the string matching
 * TextLogic's current language.
 */
using UnityEngine;

namespace Game
{
    [CreateAssetMenu(fileName = "TextTranslation", menuName = "Texts/Translation", order = 1)]
    public class TextTranslation : ScriptableObject
    {
        /// <summary>
        /// Strings default to empty, so a missing translation shows blank text rather than falling
        /// back to English.
        /// </summary>
        [TextArea]
        public string en = string.Empty;
        [TextArea]
        public string es = string.Empty;
        [TextArea]
        public string ch = string.Empty;
        [TextArea]
        public string ja = string.Empty;
        [TextArea]
        public string ru = string.Empty;

        public string GetText()
        {
            // With no TextLogic instance, or a language not matched below, English is returned.
            if (TextLogic.instance != null)
            {
                if (TextLogic.instance.currentLanguage == TextLanguage.EN)
                {
                    return en;
                }
                else if (TextLogic.instance.currentLanguage == TextLanguage.ES)
                {
                    return es;
                }
                else if (TextLogic.instance.currentLanguage == TextLanguage.CH)
                {
                    return ch;
                }
                else if (TextLogic.instance.currentLanguage == TextLanguage.JA)
                {
                    return ja;
                }
                else if (TextLogic.instance.currentLanguage == TextLanguage.RU)
                {
                    return ru;
                }
            }

            return en;
        }
    }
}
