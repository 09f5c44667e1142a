using UnityEngine;
using UnityEngine.UI;

namespace Game{
	/// <summary>
	/// Resource panel logic.
	/// </summary>
	public class ResourcePanelLogic : Base.BaseMonoBehaviour {
		
		public Base.BaseFillBar2D progressSeed;
		public Base.BaseFillBar2D progressWater;
		public Base.BaseFillBar2D progressNutrients;
		public Image seedIcon;
		public Image waterIcon;
		public Image nutrientsIcon;
		//Labels
		public Text seedsCountLabel;
		public Text waterCountLabel;
		public Text nutrientsCountLabel;

		/// <summary>
		/// Updates the available resource labels.
		/// </summary>
		/// <param name="seedTime">Seed time.</param>
		/// <param name="waterTime">Water time.</param>
		/// <param name="nutrientsTime">Nutrients time.</param>
		public void UpdateAvailableResourceLabels(float seedTime, float waterTime, float nutrientsTime){
			// Each bar shows the elapsed time as a fraction of its extractor cycle; for example,
			// 15 s of a 60 s cycle gives 0.25.
			progressSeed.percent = seedTime / LevelLogic.instance.config.seeder_cycle;
			progressWater.percent = waterTime / LevelLogic.instance.config.waterExtractor_cycle;
			progressNutrients.percent = nutrientsTime / LevelLogic.instance.config.nutrientsExtractor_cycle;
			// The count labels show totals from ResourceLogic, not the timers passed in.
			seedsCountLabel.text = ResourceLogic.instance.availableResources.seeds.ToString();
			waterCountLabel.text = ResourceLogic.instance.availableResources.water.ToString();
			nutrientsCountLabel.text = ResourceLogic.instance.availableResources.nutrients.ToString();
		}

		/// <summary>
		/// Updates the colors.
		/// </summary>
		public void UpdateColors(){
			progressSeed.SetColor(UILogic.instance.config.seederColor);
			progressWater.SetColor(ColorLogic.instance.configColor.waterExtractorColor);
			progressNutrients.SetColor(ColorLogic.instance.configColor.nutrientsExtractorColor);
			seedIcon.color = UILogic.instance.config.seederColor;
			waterIcon.color = ColorLogic.instance.configColor.waterExtractorColor;
			nutrientsIcon.color = ColorLogic.instance.configColor.nutrientsExtractorColor;
		}

		/// <summary>
		/// Show the specified show.
		/// </summary>
		/// <param name="show">If set to <c>true</c> show.</param>
		public void Show(bool show){
			if (show){
				TransitionIn();
			}
			else{
				TransitionOut();
			}
		}
	}
}
