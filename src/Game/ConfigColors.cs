/*
 * Palette asset created from the Unity Create menu under Config/Colors; ColorLogic keeps four of
 * these and blends between their tile, background and structure colours.
 */
using UnityEngine;

namespace Game
{
    [CreateAssetMenu(fileName = "ConfigColors", menuName = "Config/Colors", order = 2)]
    public class ConfigColors : ScriptableObject
    {
        [Header("Tiles")]
        public Color grassColor;
        public Color desertColor;

        [Header("Background")]
        public Color backgroundColor;

        [Header("Structures")]
        public Color rootColor;
        public Color trunkColor;
        public Color altarColor;
        public Color waterExtractorColor;
        public Color nutrientsExtractorColor;
        public Color protectorColor;
        public Color barrakcsColor;
    }
}
