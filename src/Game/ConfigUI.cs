/*
 * UI tuning asset created from the Unity Create menu under Config/UI. It holds tile layout sizes
 * and offsets, health and progress bar offsets, camera zoom and drag speeds, audio volumes,
 * notification timings and a few colours. It carries no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    [CreateAssetMenu(fileName = "ConfigUI", menuName = "Config/UI", order = 2)]
    public class ConfigUI : ScriptableObject
    {
        [Header("Tiles")]
        public float tileSizeX;
        public float tileSizeY;
        public float tileXStartOffset;
        public float tileYStartOffset;
        public float tileXStepOffset;
        public float tileYStepOffset;

        [Header("Bars")]
        public float tilesHealthBarOffset;
        public float unitsHealthBarOffset;
        public float heavyHealthBarOffset;
        public float progressBarOffset;

        [Header("Camera")]
        public float zoomMinFactor;
        public float zoomMaxExtra;
        public float zoomStepFactor;
        public float pinchStepFactor;
        public float zoomStartFactor;
        public float dragTolerance;
        public float dragSpeed;
        public float adjustSpeed;
        public float interactiveSpeed;
        public float interactiveSpeedZoom;
        public float dragSpeedZoom;

        [Header("Audio")]
        public float musicVolume;
        public float UIVolume;
        public float tileVolume;
        public float unitVolume;
        public float alertVolume;

        [Header("Notifications")]
        public float percentDamageNotification;
        public float waitDamageNotification;
        public float stayDamageNotification;
        public float stayWarning;

        [Header("Health Bar")]
        public Color healthBarColorFriendly;
        public Color healthBarColorEnemies;
        public Color progressBarColor;

        [Header("Terrain")]
        public Color darkColor;

        /// <summary>
        /// A second Tiles heading, so these two colours appear in their own group in the Inspector,
        /// apart from the layout values above.
        /// </summary>
        [Header("Tiles")]
        public Color seederColor;
        public Color darkBarracksColor;
    }
}
