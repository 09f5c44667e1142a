/*
 * Drives the game's colour palette. A runtime copy in configColor is blended from a snapshot of
 * its current values toward one of four palette assets. The blend reaches the camera background
 * every frame and the UI and tiles through the UpdateColors coroutine. The target palette comes
 * from the level data in Init and afterwards from the win factor whenever changed is set. Tiles
 * are refreshed one row per yield and only one refresh runs at a time, so tile colours can trail
 * the background. With oneColor set, the first palette is applied continuously instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class ColorLogic : Base.BaseMonoBehaviour
    {
        /// <summary>
        /// Set in Awake; if several instances wake, the last one to do so is kept.
        /// </summary>
        public static ColorLogic instance = null;

        /// <summary>
        /// Working palette written every frame. Awake fills it with a copy of configColor1, so
        /// blending never changes the palette assets themselves.
        /// </summary>
        [HideInInspector]
        public ConfigColors configColor;
        public bool oneColor;
        [SerializeField] private ConfigColors configColor1;
        [SerializeField] private ConfigColors configColor2;
        [SerializeField] private ConfigColors configColor3;
        [SerializeField] private ConfigColors configColor4;
        /// <summary>
        /// Start point of the current blend. It is a snapshot copy of configColor, so starting a
        /// new blend mid-way continues from the colours currently shown.
        /// </summary>
        private ConfigColors departColor;
        private ConfigColors destinationColor;

        public int colorRange;
        [HideInInspector]
        public List<Color> grassRange;
        [HideInInspector]
        public List<Color> desertRange;
        [HideInInspector]
        public List<Color> darkRange;

        /// <summary>
        /// Request flag that Update consumes and clears.
        /// </summary>
        [HideInInspector]
        public bool changed;
        /// <summary>
        /// True while an UpdateColors coroutine is running; Update starts no second one until it is
        /// false again.
        /// </summary>
        private bool updatingColors;
        private bool tilesBehind;
        private float time;
        /// <summary>
        /// Length of the current blend in seconds: 5 for the first blend and 90 for later ones.
        /// Init sets it to 0 until the next Update.
        /// </summary>
        private int changeTime;
        private bool first = true;

        /// <summary>
        /// configColor must be copied before GenerateRangeColors, which reads it along with
        /// UILogic.instance, so UILogic must already be set up.
        /// </summary>
        void Awake()
        {
            instance = this;

            configColor = Instantiate(configColor1);
            departColor = configColor1;
            destinationColor = configColor1;

            GenerateRangeColors(true);
            Init();
        }

        /// <summary>
        /// Colours 1 to 3 choose the matching palette and any other value chooses the fourth;
        /// without level data the first palette is the target.
        /// </summary>
        public void Init(SaveData.LevelData levelData=null)
        {
            if (levelData != null)
            {
                if (levelData.color == 1)
                {
                    destinationColor = configColor1;
                }
                else if (levelData.color == 2)
                {
                    destinationColor = configColor2;
                }
                else if (levelData.color == 3)
                {
                    destinationColor = configColor3;
                }
                else
                {
                    destinationColor = configColor4;
                }
            }
            else
            {
                destinationColor = configColor1;
            }

            first = true;
            changed = true;
            time = 0;
            changeTime = 0;
            // Stopping coroutines can cut a running tile refresh short, so updatingColors is
            // cleared by hand to let the next one start.
            StopAllCoroutines();
            updatingColors = false;
        }

        /// <summary>
        /// Reverse of the mapping in Init, found by comparing references; any target other than the
        /// first three palettes reports 4.
        /// </summary>
        public int GetColorNumber ()
        {
            if(destinationColor == configColor1)
            {
                return 1;
            }
            else if(destinationColor == configColor2)
            {
                return 2;
            }
            else if (destinationColor == configColor3)
            {
                return 3;
            }
            else
            {
                return 4;
            }
        }

        void Update()
        {
            // In this mode the background is copied every frame, and a fresh tile refresh starts
            // as soon as the previous one ends.
            if(oneColor)
            {
                configColor.backgroundColor = configColor1.backgroundColor;
                Camera.main.backgroundColor = configColor.backgroundColor;

                if (!updatingColors)
                {
                    {
                        configColor.desertColor = configColor1.desertColor;
                        configColor.grassColor = configColor1.grassColor;
                        configColor.altarColor = configColor1.altarColor;
                        configColor.nutrientsExtractorColor = configColor1.nutrientsExtractorColor;
                        configColor.waterExtractorColor = configColor1.waterExtractorColor;
                        configColor.protectorColor = configColor1.protectorColor;
                        configColor.barrakcsColor = configColor1.barrakcsColor;

                        StartCoroutine("UpdateColors");
                    }
                }
            }
            else
            {
                if (changed)
                {
                    changed = false;

                    // The first blend runs for 5 seconds from the current colours to the target
                    // set by Init.
                    if (first)
                    {
                        changeTime = 5;
                        departColor = Instantiate(configColor);
                        time = 0;
                        first = false;
                    }
                    else
                    {
                        ConfigColors newConfig;
                        // Win factor bands: 0 or more chooses palette 1, -1 up to 0 chooses 2, -4
                        // up to -1 chooses 3, and below -4 chooses 4. For example, -2.5 chooses
                        // palette 3.
                        float factor = LevelLogic.instance.GetWinFactor();

                        if(factor >= 0)
                        {
                            newConfig = configColor1;
                        }
                        else if(factor >= -1)
                        {
                            newConfig = configColor2;
                        }
                        else if(factor >= -4)
                        {
                            newConfig = configColor3;
                        }
                        else
                        {
                            newConfig = configColor4;
                        }

                        // A blend restarts only when the target changes; otherwise any running
                        // blend continues.
                        if (newConfig != destinationColor)
                        {
                            departColor = Instantiate(configColor);
                            destinationColor = newConfig;
                            time = 0;
                            changeTime = 90;
                        }
                    }
                }

                if (time < changeTime || tilesBehind)
                {
                    time += Time.deltaTime;

                    // Time is clamped so the final step lands exactly on the target. Example: with
                    // changeTime 90, time 45 gives a lerp factor of 0.5.
                    if (time > changeTime)
                    {
                        time = changeTime;
                    }

                    float lerpFactor = time / changeTime;

                    configColor.backgroundColor = Color.Lerp(departColor.backgroundColor, destinationColor.backgroundColor, lerpFactor);
                    Camera.main.backgroundColor = configColor.backgroundColor;

                    // The background follows every frame, but tile colours only change when the
                    // previous tile refresh has finished, so tiles can lag behind; a last step
                    // skipped that way is taken on a later frame.
                    tilesBehind = updatingColors;
                    if (!updatingColors)
                    {
                        configColor.desertColor = Color.Lerp(departColor.desertColor, destinationColor.desertColor, lerpFactor);
                        configColor.grassColor = Color.Lerp(departColor.grassColor, destinationColor.grassColor, lerpFactor);
                        configColor.altarColor = Color.Lerp(departColor.altarColor, destinationColor.altarColor, lerpFactor); ;
                        configColor.nutrientsExtractorColor = Color.Lerp(departColor.nutrientsExtractorColor, destinationColor.nutrientsExtractorColor, lerpFactor);
                        configColor.waterExtractorColor = Color.Lerp(departColor.waterExtractorColor, destinationColor.waterExtractorColor, lerpFactor);
                        configColor.protectorColor = Color.Lerp(departColor.protectorColor, destinationColor.protectorColor, lerpFactor);
                        configColor.barrakcsColor = Color.Lerp(departColor.barrakcsColor, destinationColor.barrakcsColor, lerpFactor);

                        StartCoroutine("UpdateColors");
                    }
                }
            }
        }

        /// <summary>
        /// Builds colorRange shades of the desert and grass colours by moving r, g and b together.
        /// The dark shades are built only on the first call, from the UI config colour that
        /// blending never changes.
        /// </summary>
        private void GenerateRangeColors(bool first)
        {
            desertRange = new List<Color>(colorRange);
            grassRange = new List<Color>(colorRange);

            if (first)
            {
                darkRange = new List<Color>(colorRange);
            }

            for (int i = 0; i < colorRange; i++)
            {
                // Offsets run from -0.025 up to just under +0.025. Example: colorRange 5 gives
                // -0.025, -0.015, -0.005, 0.005 and 0.015. A colorRange of 0 leaves the lists
                // empty.
                float value = 0.05f / colorRange * i - 0.025f;
                desertRange.Add(new Color(configColor.desertColor.r + value, configColor.desertColor.g + value, configColor.desertColor.b + value));
                grassRange.Add(new Color(configColor.grassColor.r + value, configColor.grassColor.g + value, configColor.grassColor.b + value));

                if (first)
                {
                    darkRange.Add(new Color(UILogic.instance.config.darkColor.r + value, UILogic.instance.config.darkColor.g + value, UILogic.instance.config.darkColor.b + value));
                }
            }
        }

        /// <summary>
        /// Shade lists are rebuilt from the current blend before the UI and tiles are told to
        /// refresh. Inactive tiles are skipped, and null rows are passed over.
        /// </summary>
        private IEnumerator UpdateColors()
        {
            updatingColors = true;
            GenerateRangeColors(false);
            UILogic.instance.UpdateColors();

            if(TileLogic.instance.tiles != null)
            {
                for (int i = 0; i < TileLogic.instance.tiles.Length; ++i)
                {
                    if (TileLogic.instance.tiles[i] != null)
                    {
                        for (int j = 0; j < TileLogic.instance.tiles[i].Length; ++j)
                        {
                            if (TileLogic.instance.tiles[i][j].gameObject.activeSelf)
                            {
                                TileLogic.instance.tiles[i][j].UpdateColors();
                            }
                        }
                    }

                    // Waiting after each row spreads one refresh over many frames instead of doing
                    // the whole grid in a single frame.
                    yield return new WaitForSeconds(0.001f);
                }
            }

            // Reached only when the coroutine runs to the end; a stopped coroutine relies on Init
            // to clear the flag.
            updatingColors = false;
        }
    }
}
