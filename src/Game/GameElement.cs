/*
 * Base component for tiles and units. It holds shared combat and status state and draws a health
 * bar and a progress bar above the object. The bars are created from prefabs the first time they
 * are needed and are afterwards only shown or hidden. Subclasses override the empty TakeDamage and
 * SetTarget hooks.
 */
using UnityEngine;
using Base;
namespace Game {
	public abstract class GameElement : BaseMonoBehaviour {
		
		[HideInInspector]
		public bool alive;
		public GameObject bulletTarget;
		[HideInInspector]
		public GameElement blockedBy;
		[HideInInspector]
		public bool hasProgress;
		[HideInInspector]
		public float progress;
		[HideInInspector]
		public bool moved;
		[HideInInspector]
		public Tile standingTile;
		[HideInInspector]
		public bool isUnit;
		[HideInInspector]
		public bool isHeavy;

		[HideInInspector]
		public float health = 1f;
		[HideInInspector]
		public float maxHealth = 1f;
		protected GameObject healthBarObject;
		protected GameObject progressBarObject;
		protected BaseFillBar2D healthBar;
		protected BaseFillBar2D progressBar;

		/// <summary>
		/// Shows the bar only while the element is alive and damaged, and hides it otherwise. The
		/// bar object is instantiated once, parented to this object, and reused on later calls. The
		/// fill is health/maxHealth, so 3 of 4 gives 0.75.
		/// </summary>
		public void UpdateHealthBar() {
			if(alive && health < maxHealth) {
				if(healthBarObject == null) {
					healthBarObject = Instantiate(UILogic.instance.prefabHealthFillBar);
					healthBar = healthBarObject.GetComponentInChildren<BaseFillBar2D>();
					healthBar.SetParent(gameObject);
					// Heavy elements take their own bar offset first; otherwise the offset depends
					// on whether the element is a unit or a tile.
					if(isHeavy) {
						healthBarObject.transform.localPosition = new Vector3(0, UILogic.instance.config.heavyHealthBarOffset, 0);
					} else {
						healthBarObject.transform.localPosition = new Vector3(0, isUnit ? UILogic.instance.config.unitsHealthBarOffset : 
							UILogic.instance.config.tilesHealthBarOffset, 0);
					}
					
					// The color is chosen once at creation from the tag, so a tag change after
					// that does not recolor an existing bar.
					healthBar.SetColor(tag == "Friendly" ? UILogic.instance.config.healthBarColorFriendly : 
					                   UILogic.instance.config.healthBarColorEnemies);
				}
				healthBarObject.SetActive(true);
				healthBar.percent = health/maxHealth;
			} else {
				if(healthBarObject != null) {
					healthBarObject.SetActive(false);
				}
			}
		}
		/// <summary>
		/// Same lazy creation as the health bar, but progress is passed straight through as the
		/// fill percent without division.
		/// </summary>
		public void UpdateProgressBar() {
			if(alive && hasProgress) {
				if(progressBarObject == null) {
					progressBarObject = Instantiate(UILogic.instance.prefabProgressFillBar);
					progressBar = progressBarObject.GetComponentInChildren<BaseFillBar2D>();
					progressBar.SetParent(gameObject);
					progressBarObject.transform.localPosition = new Vector3(0, UILogic.instance.config.progressBarOffset, 0);
					progressBar.SetColor(UILogic.instance.config.progressBarColor);
				}
				progressBarObject.SetActive(true);
				progressBar.percent = progress;
			} else {
				if(progressBarObject != null) {
					progressBarObject.SetActive(false);
				}
			}
		}
		
		/// <summary>
		/// These are empty defaults, so elements that do not override them ignore damage and
		/// targeting.
		/// </summary>
		public virtual void TakeDamage(float damage, GameElement source) {}

		public virtual void SetTarget(GameElement t) {}
	}
}
