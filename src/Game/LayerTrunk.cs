/*
 * Shows the trunk sprite under a tile's building using a single trunk controller. StartTransformIn
 * tints and activates the layer, keeps it only for building types and starts the in animation with
 * AnimState 0. The other calls set AnimState 1 for settled or 2 for leaving, or hide the layer.
 */
using UnityEngine;

namespace Game
{
	public class LayerTrunk : Base.BaseMonoBehaviour
	{

		public RuntimeAnimatorController trunkAnimator;


		private Tile parentTile;
		private Animator animator;
		private SpriteRenderer sr;

		void Awake ()
		{

			this.parentTile = this.GetComponentInParent<Tile> ();

			this.animator = this.GetComponent<Animator> ();
			// The controller is assigned once here, so every later AnimState change drives the
			// same trunk animation.
			this.animator.runtimeAnimatorController = this.trunkAnimator;

			this.gameObject.SetActive (false);

			this.sr = GetComponent<SpriteRenderer>();

		}

		public void UpdateColors(){
			sr.color = ColorLogic.instance.configColor.trunkColor;
		}

		public void StartTransformOut ()
		{

			if (this.animator.isInitialized && this.animator.runtimeAnimatorController != null) {

				this.animator.SetInteger ("AnimState", 2);

			}

		}

		public void EndTransformOut ()
		{
			this.StopAllCoroutines ();

			this.gameObject.SetActive (false);

		}

		public void StartTransformIn ()
		{
			this.UpdateColors();
			this.gameObject.SetActive (true);


			// Only these building types keep the trunk; any other type hides it again straight
			// away.
			switch (this.parentTile.type) {


			case TileType.SEEDER:
			case TileType.WATER_EXTRACTOR:
			case TileType.NUTRIENT_EXTRACTOR:
			case TileType.PROTECTOR:
			case TileType.BARRACKS:
			case TileType.SAGE:
			case TileType.DARK_BARRACKS:
				break;

			default:
				this.gameObject.SetActive (false);
				break;
			}


			if (this.animator.isInitialized && this.animator.runtimeAnimatorController != null) {
				this.animator.SetInteger ("AnimState", 0);
			}
		}

		public void EndTransformIn ()
		{
			if (this.animator.isInitialized && this.animator.runtimeAnimatorController != null) {
				this.animator.SetInteger ("AnimState", 1);
			}

		}
	}

}
