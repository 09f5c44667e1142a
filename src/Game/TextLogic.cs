/*
 * Holds the current language and the translation assets the UI looks up by field, and exposes
 * itself through a static instance. Awake sets that instance and then applies the serialized
 * starting language. ChangeLanguage stores the new language before refreshing labels, because each
 * label reads it back through TextTranslation.GetText, and then updates every TextLabel the scene
 * search finds.
 */
using UnityEngine;

namespace Game
{
    public class TextLogic : MonoBehaviour
    {
        public static TextLogic instance = null;

        public TextLanguage currentLanguage;

        /// <summary>
        /// Each asset stores every language's string, and the matching one is picked whenever it is
        /// displayed.
        /// </summary>
        [Header("Translations")]
        public TextTranslation DescriptionPanel_Title_Barracks;
        public TextTranslation DescriptionPanel_Title_Nutrients_Extractor;
        public TextTranslation DescriptionPanel_Title_Protector;
        public TextTranslation DescriptionPanel_Title_Seeder;
        public TextTranslation DescriptionPanel_Title_Water_Extractor;
        public TextTranslation DescriptionPanel_Title_Roots;

        public TextTranslation DescriptionPanel_Description_Barracks;
        public TextTranslation DescriptionPanel_Description_Nutrients_Extractor;
        public TextTranslation DescriptionPanel_Description_Protector;
        public TextTranslation DescriptionPanel_Description_Seeder;
        public TextTranslation DescriptionPanel_Description_Water_Extractor;
        public TextTranslation DescriptionPanel_Description_Roots;

        public TextTranslation DescriptionPanel_Requirement_Barracks;
        public TextTranslation DescriptionPanel_Requirement_Nutrients_Extractor;
        public TextTranslation DescriptionPanel_Requirement_Protector;
        public TextTranslation DescriptionPanel_Requirement_Seeder;
        public TextTranslation DescriptionPanel_Requirement_Water_Extractor;
        public TextTranslation DescriptionPanel_Requirement_Roots;

        public TextTranslation GameMode_Objective_1;
        public TextTranslation GameMode_Objective_2;
        public TextTranslation GameMode_Objective_3;

        public TextTranslation PausePanel_Objective_1;
        public TextTranslation PausePanel_Objective_2;
        public TextTranslation PausePanel_GameTime;

        public TextTranslation Settings_Sound_On;
        public TextTranslation Settings_Sound_Off;

        public void Awake()
        {
            instance = this;
            // Labels whose OnEnable ran before this Awake found no instance and kept their old
            // text; this pass fills them in.
            Init();
        }

        public void Init()
        {
            ChangeLanguage(currentLanguage);
        }

        public void ChangeLanguage(TextLanguage newLanguage)
        {
            currentLanguage = newLanguage;

            /* Find all labels in scene and update text */
            TextLabel[] labels = FindObjectsOfType<TextLabel>();
            // FindObjectsOfType skips inactive objects, so hidden labels pick up the language in
            // their own OnEnable instead.
            foreach(TextLabel label in labels)
            {
                label.UpdateText();
            }
        }
    }
}
