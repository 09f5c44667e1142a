/*
 * Drives one button of the build menu. Each frame it picks a sprite from the lock state of its
 * tile type and the result of CanBuild on the menu's current tile. A first click selects the
 * button and shows the description panel; a second click on the selected button builds, or flashes
 * what is missing. Selection is held in the build menu's single selectedButton field, so only one
 * button at a time shows a check sprite. Locking is read from the level's unlockedStructures
 * flags.
 */
using UnityEngine;
using UnityEngine.UI;
using Base;

namespace Game
{
    public class BuildMenuButton : BaseMonoBehaviour
    {
        /// <summary>
        /// Tile type this button builds; it also decides which unlock flag IsLocked reads.
        /// </summary>
        public TileType tileToBuild;
        /// <summary>
        /// Sprite shown while this button is not selected and CanBuild returns above 0 (1 or 2).
        /// </summary>
        public Sprite originalSprite;
        /// <summary>
        /// Sprite shown while this button is not selected and CanBuild returns 0 or less.
        /// </summary>
        public Sprite originalDisabledSprite;

        /// <summary>
        /// Cached in Awake; Update assumes the GameObject carries an Image.
        /// </summary>
        private Image image;

        private void Awake()
        {
            image = GetComponent<Image>();
        }

        private void Update()
        {
            // With no current tile the sprite is left as it was on the previous frame.
            if(UILogic.instance.buildMenu.currentTile != null)
            {
                if(!IsLocked())
                {
                    // A selected button shows the check sprite only for 2; an unselected one
                    // counts both 1 and 2 as enabled. For example, result 1 gives
                    // disabledCheckSprite when selected and originalSprite otherwise.
                    int result = UILogic.instance.buildMenu.currentTile.CanBuild(tileToBuild);
                    if (UILogic.instance.buildMenu.selectedButton == this)
                    {
                        if (result == 2)
                        {
                            image.sprite = UILogic.instance.buildMenu.checkSprite;
                        }
                        else
                        {
                            image.sprite = UILogic.instance.buildMenu.disabledCheckSprite;
                        }
                    }
                    else
                    {
                        if(result > 0)
                        {
                            image.sprite = originalSprite;
                        }
                        else
                        {
                            image.sprite = originalDisabledSprite;
                        }
                    }
                }
                else
                {
                    // The locked sprite takes priority over both selection and the CanBuild
                    // result.
                    image.sprite = UILogic.instance.buildMenu.lockedSprite;
                }
            }
        }

        public void Click()
        {
            // uiClicked is set even when the click ends up doing nothing else.
            InputManager.instance.uiClicked = true;
            UILogic.instance.PlaySound("click");

            // A locked button, or a menu with no current tile, only plays the click sound.
            if (!IsLocked() && UILogic.instance.buildMenu.currentTile != null)
            {
                if(UILogic.instance.buildMenu.selectedButton == this)
                {
                    // CanBuild is evaluated here and again for the 1 case, so its result must not
                    // change between the two calls.
                    if (UILogic.instance.buildMenu.currentTile.CanBuild(tileToBuild) == 2)
                    {
                        UILogic.instance.buildMenu.currentTile.Build(tileToBuild);
                        UILogic.instance.buildMenu.Hide();
                    }
                    else if(UILogic.instance.buildMenu.currentTile.CanBuild(tileToBuild) == 1)
                    {
                        // Each resource is compared on its own, so only the short ones flash: a
                        // seed cost of 5 with 3 seeds available flashes the seeds text alone.
                        MapResources cost = ResourceLogic.instance.GetCost(tileToBuild);
                        if(cost.seeds > ResourceLogic.instance.availableResources.seeds)
                        {
                            UILogic.instance.buildMenu.descriptionPanel.costSeedsText.GetComponent<BaseSimpleEffectsUI>().StartEffect(BaseSimpleEffectsUI.EffectUIType.flash, 1, 0.4f);
                        }
                        if (cost.water > ResourceLogic.instance.availableResources.water)
                        {
                            UILogic.instance.buildMenu.descriptionPanel.costWaterText.GetComponent<BaseSimpleEffectsUI>().StartEffect(BaseSimpleEffectsUI.EffectUIType.flash, 1, 0.4f);
                        }
                        if (cost.nutrients > ResourceLogic.instance.availableResources.nutrients)
                        {
                            UILogic.instance.buildMenu.descriptionPanel.costNutrientsText.GetComponent<BaseSimpleEffectsUI>().StartEffect(BaseSimpleEffectsUI.EffectUIType.flash, 1, 0.4f);
                        }
                    }
                    else
                    {
                        // Any result other than 1 or 2 flashes the requirement text instead.
                        UILogic.instance.buildMenu.descriptionPanel.requirementText.GetComponent<BaseSimpleEffectsUI>().StartEffect(BaseSimpleEffectsUI.EffectUIType.flash, 1, 0.4f);
                    }
                }
                else
                {
                    // Taking over selectedButton deselects the previous button; both buttons swap
                    // sprites on their next Update.
                    UILogic.instance.buildMenu.selectedButton = this;
                    UILogic.instance.buildMenu.ShowDescription(this.tileToBuild);
                }
            }
        }

        /// <summary>
        /// Tile types not listed below are never locked.
        /// </summary>
        private bool IsLocked()
        {
            if(this.tileToBuild == TileType.WATER_EXTRACTOR && !LevelLogic.instance.unlockedStructures.waterExtractor)
            {
                return true;
            }
            else if (this.tileToBuild == TileType.NUTRIENT_EXTRACTOR && !LevelLogic.instance.unlockedStructures.nutrientsExtractor)
            {
                return true;
            }
            else if (this.tileToBuild == TileType.ROOTS && !LevelLogic.instance.unlockedStructures.roots)
            {
                return true;
            }
            else if (this.tileToBuild == TileType.BARRACKS && !LevelLogic.instance.unlockedStructures.barracks)
            {
                return true;
            }
            else if (this.tileToBuild == TileType.PROTECTOR && !LevelLogic.instance.unlockedStructures.protector)
            {
                return true;
            }
            else if (this.tileToBuild == TileType.SEEDER && !LevelLogic.instance.unlockedStructures.seeders)
            {
                return true;
            }

            return false;
        }

    }
}
