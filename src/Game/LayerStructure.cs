/*
 * Shows the building sprite on a tile. StartTransformIn activates the layer, chooses the Animator
 * controller and tint from the parent tile's type and starts the in animation. EndTransformIn
 * moves it to the settled state, StartTransformOut starts the out animation, and EndTransformOut
 * hides the layer. Tile types with no building hide it. The AnimState values used are 0 for
 * entering, 1 for settled and 2 for leaving.
 */
namespace Game
{
    using UnityEngine;
    public class LayerStructure : Base.BaseMonoBehaviour
    {
        public RuntimeAnimatorController protectorAnimator;

        public RuntimeAnimatorController barracksAnimator;

        public RuntimeAnimatorController darkBarracksAnimator;

        public RuntimeAnimatorController seederAnimator;

        public RuntimeAnimatorController sageAnimator;

        public RuntimeAnimatorController altarAnimator;

        public RuntimeAnimatorController waterExtractorAnimator;

        public RuntimeAnimatorController nutrientsExtractorAnimator;

        private Tile parentTile;

        private Animator animator;


		private SpriteRenderer sr;


        void Awake ()
        {

            this.parentTile = this.GetComponentInParent<Tile> ();

            this.animator = this.GetComponent<Animator> ();


            this.gameObject.SetActive (false);

			sr = GetComponent<SpriteRenderer>();
			// The tint is based on parentTile.type as it is at Awake; StartTransformIn applies it
			// again after the type may have changed.
			UpdateColors();
        }

		public void UpdateColors(){


			// Sage and seeder share the seeder colour from UILogic's config. Types without a case
			// keep whatever tint the renderer already had.
			switch (parentTile.type) {
			case TileType.SAGE:
				sr.color = UILogic.instance.config.seederColor;
				break;
			case TileType.ALTAR:
				sr.color = ColorLogic.instance.configColor.altarColor;
				break;
			case TileType.SEEDER:
				sr.color = UILogic.instance.config.seederColor;
				break;
			case TileType.WATER_EXTRACTOR:
                    sr.color = ColorLogic.instance.configColor.waterExtractorColor;
                    break;
				case TileType.NUTRIENT_EXTRACTOR:
				sr.color = ColorLogic.instance.configColor.nutrientsExtractorColor;
				break;
			case TileType.PROTECTOR:
				sr.color = ColorLogic.instance.configColor.protectorColor;
				break;
			case TileType.BARRACKS:
				sr.color = ColorLogic.instance.configColor.barrakcsColor;
				break;
			case TileType.DARK_BARRACKS:
				sr.color = UILogic.instance.config.darkBarracksColor;
				break;
			}

		}

        public void StartTransformOut ()
        {

            if (this.animator.isInitialized && this.animator.runtimeAnimatorController != null) {

                this.animator.SetInteger ("AnimState", 2);

            }

        }

        public void EndTransformOut ()
        {
            // Stops any coroutines on this component before hiding; after this the layer stays
            // hidden until the next StartTransformIn.
            this.StopAllCoroutines ();
            this.gameObject.SetActive (false);

        }

        public void StartTransformIn ()
        {

            this.gameObject.SetActive (true);

            // The controller has to be assigned before the SetInteger below, since that call is
            // skipped when no controller is set.
            switch (this.parentTile.type) {
            case TileType.SAGE:
                this.animator.runtimeAnimatorController = this.sageAnimator;
                break;
            case TileType.ALTAR:
                this.animator.runtimeAnimatorController = this.altarAnimator;
                break;
            case TileType.SEEDER:
                this.animator.runtimeAnimatorController = this.seederAnimator;
                break;
            case TileType.WATER_EXTRACTOR:
                this.animator.runtimeAnimatorController = this.waterExtractorAnimator;
                break;
            case TileType.NUTRIENT_EXTRACTOR:
                this.animator.runtimeAnimatorController = this.nutrientsExtractorAnimator;
                break;
            case TileType.PROTECTOR:
                this.animator.runtimeAnimatorController = this.protectorAnimator;
                break;
            case TileType.BARRACKS:
                this.animator.runtimeAnimatorController = this.barracksAnimator;
                break;
            case TileType.DARK_BARRACKS:
                this.animator.runtimeAnimatorController = this.darkBarracksAnimator;
                break;

            // Non-building types hide the layer, but the method still continues and the animator
            // keeps its previous controller.
            default:
                this.gameObject.SetActive (false);
                break;
            }

			UpdateColors();

            if (this.animator.isInitialized && this.animator.runtimeAnimatorController != null) {
                this.animator.SetInteger ("AnimState", 0);
            }
        }

        public void EndTransformIn ()
        {

            // Moves a layer that is already entering to its settled state; it does nothing when no
            // controller is set.
            if (this.animator.isInitialized && this.animator.runtimeAnimatorController != null) {
                this.animator.SetInteger ("AnimState", 1);
            }


        }



    }
}
