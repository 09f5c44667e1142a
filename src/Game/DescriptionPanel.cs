/*
 * Fills in and places the panel describing a structure picked in the build menu. Show sets the
 * title, description and requirement texts and the costs for a tile type, then docks the panel
 * beside the menu. While it is shown, Update colours each cost against the available resources and
 * re-docks the panel every frame, so it follows the menu. Click builds the selected button's tile
 * when CanBuild returns 2, the same as a second click on that button. Show reads the build menu's
 * currentTile, so that tile must be set first.
 */
using UnityEngine;
using UnityEngine.UI;
using Base;

namespace Game
{
	public class DescriptionPanel : BaseMonoBehaviour
	{
        //structure builder
        public Image buildSeedIcon;
        public Image buildNutrientsIcon;
        public Image buildWaterIcon;

        public Text titleText;
        public Text descriptionText;
        public Text requirementText;
        public Text costSeedsText;
        public Text costWaterText;
        public Text costNutrientsText;

        /// <summary>
        /// Both rects are fetched lazily on the first Show, because SetPosition needs them.
        /// </summary>
        private RectTransform menuRect;
        private RectTransform descRect;
        /// <summary>
        /// Last type shown; Update reads it every frame to look up the costs.
        /// </summary>
        private TileType type;
        /// <summary>
        /// True from Show until Hide; Update does nothing while it is false.
        /// </summary>
        private bool inScreen;

        public void Show(TileType showType)
        {
            if (menuRect == null)
            {
                menuRect = UILogic.instance.buildMenu.GetComponent<RectTransform>();
            }

            if (descRect == null)
            {
                descRect = this.GetComponent<RectTransform>();
            }

            type = showType;

            // A type with no case here keeps the texts from the previous Show.
            switch (type)
            {
                case TileType.BARRACKS:
                    titleText.text = TextLogic.instance.DescriptionPanel_Title_Barracks.GetText();
                    descriptionText.text = TextLogic.instance.DescriptionPanel_Description_Barracks.GetText();
                    requirementText.text = TextLogic.instance.DescriptionPanel_Requirement_Barracks.GetText();
                    break;
                case TileType.NUTRIENT_EXTRACTOR:
                    titleText.text = TextLogic.instance.DescriptionPanel_Title_Nutrients_Extractor.GetText();
                    descriptionText.text = TextLogic.instance.DescriptionPanel_Description_Nutrients_Extractor.GetText();
                    requirementText.text = TextLogic.instance.DescriptionPanel_Requirement_Nutrients_Extractor.GetText();
                    break;
                case TileType.PROTECTOR:
                    titleText.text = TextLogic.instance.DescriptionPanel_Title_Protector.GetText();
                    descriptionText.text = TextLogic.instance.DescriptionPanel_Description_Protector.GetText();
                    requirementText.text = TextLogic.instance.DescriptionPanel_Requirement_Protector.GetText();
                    break;
                case TileType.ROOTS:
                    titleText.text = TextLogic.instance.DescriptionPanel_Title_Roots.GetText();
                    descriptionText.text = TextLogic.instance.DescriptionPanel_Description_Roots.GetText();
                    requirementText.text = TextLogic.instance.DescriptionPanel_Requirement_Roots.GetText();
                    break;
                case TileType.SEEDER:
                    titleText.text = TextLogic.instance.DescriptionPanel_Title_Seeder.GetText();
                    descriptionText.text = TextLogic.instance.DescriptionPanel_Description_Seeder.GetText();
                    requirementText.text = TextLogic.instance.DescriptionPanel_Requirement_Seeder.GetText();
                    break;
                case TileType.WATER_EXTRACTOR:
                    titleText.text = TextLogic.instance.DescriptionPanel_Title_Water_Extractor.GetText();
                    descriptionText.text = TextLogic.instance.DescriptionPanel_Description_Water_Extractor.GetText();
                    requirementText.text = TextLogic.instance.DescriptionPanel_Requirement_Water_Extractor.GetText();
                    break;
            }

            // The requirement line is visible only when CanBuild returns 0.
            requirementText.gameObject.SetActive(UILogic.instance.buildMenu.currentTile.CanBuild(type) == 0);

            MapResources cost = ResourceLogic.instance.GetCost(type);
            // Positive costs get a minus sign: a cost of 3 shows "-3", and a cost of 0 shows "0".
            costSeedsText.text = (cost.seeds > 0 ? "-" : string.Empty) + cost.seeds;
            costWaterText.text = (cost.water > 0 ? "-" : string.Empty) + cost.water;
            costNutrientsText.text = (cost.nutrients > 0 ? "-" : string.Empty) + cost.nutrients;

            inScreen = true;
            // The panel is positioned before TransitionIn, so it starts out next to the menu.
            SetPosition();

            TransitionIn();
        }

        private void Update()
        {
            if (inScreen)
            {
                MapResources cost = ResourceLogic.instance.GetCost(type);
                // The test is <=, so exactly enough counts as affordable: a cost of 4 is white
                // with 4 available and red with 3.
                costSeedsText.color = cost.seeds <= ResourceLogic.instance.availableResources.seeds ? Color.white : Color.red;
                costWaterText.color = cost.water <= ResourceLogic.instance.availableResources.water ? Color.white : Color.red;
                costNutrientsText.color = cost.nutrients <= ResourceLogic.instance.availableResources.nutrients ? Color.white : Color.red;

                SetPosition();
            }
        }

        /// <summary>
        /// Docks the panel on the far side of the menu's anchor. If the menu sits left of it (x
        /// &lt; 0), the panel goes right by half of each width: a menu 200 wide and a panel 300
        /// wide give x = 250. y is always 0.
        /// </summary>
        private void SetPosition()
        {
            Vector2 position = new Vector2();
            if (menuRect.anchoredPosition.x < 0)
            {
                position.x = (menuRect.rect.width / 2f) + (descRect.rect.width / 2f);
            }
            else
            {
                position.x = -(menuRect.rect.width / 2f) - (descRect.rect.width / 2f);
            }
            descRect.anchoredPosition = position;
        }

        public void Click()
        {
            InputManager.instance.uiClicked = true;
            UILogic.instance.PlaySound("click");

            // selectedButton is null until a button is clicked once; in that case the click does
            // nothing.
            BuildMenuButton button = UILogic.instance.buildMenu.selectedButton;
            if (button != null)
            {
                if (UILogic.instance.buildMenu.currentTile.CanBuild(button.tileToBuild) == 2)
                {
                    UILogic.instance.buildMenu.currentTile.Build(button.tileToBuild);
                    UILogic.instance.buildMenu.Hide();
                }
            }
        }

        public void Hide()
        {
            TransitionOut();
            this.gameObject.SetActive(false);
            // Clearing inScreen stops Update from recolouring and moving the panel.
            inScreen = false;
        }

        public void UpdateColors()
        {
            // The seed icon's colour comes from the UILogic config, while the water and nutrient
            // colours come from ColorLogic.
            buildSeedIcon.color = UILogic.instance.config.seederColor;
            buildWaterIcon.color = ColorLogic.instance.configColor.waterExtractorColor;
            buildNutrientsIcon.color = ColorLogic.instance.configColor.nutrientsExtractorColor;
        }
    }
}
