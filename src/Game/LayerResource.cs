/*
 * Shows the resource icon layer of a tile. UpdateResource picks the water, nutrients or seeds
 * sprite from the parent tile's type and hides the layer for every other type. UpdateColors tints
 * it with the matching configured colour. Both read the parent Tile found in Awake.
 */
using UnityEngine;


namespace Game
{
    public class LayerResource : Base.BaseMonoBehaviour
    {

        public Sprite waterResources;

        public Sprite nutrientsResources;

        public Sprite seedsResources;


        private Tile parentTile;
        private SpriteRenderer spriteRenderer;

        void Awake ()
        {

            this.parentTile = this.GetComponentInParent<Tile> ();

            this.spriteRenderer = this.GetComponent<SpriteRenderer> ();

            // The layer starts hidden; because the object is inactive, Unity defers Start and its
            // first UpdateColors until something activates the layer, such as UpdateResource.
            this.gameObject.SetActive (false);
        }

        void Start(){

            this.UpdateColors();
        }
        public void UpdateResource ()
        {

            // The available and built variants of each resource share one sprite, so building an
            // extractor or seeder keeps the same icon.
            if (this.parentTile.type == TileType.WATER_AVAILABLE || this.parentTile.type == TileType.WATER_EXTRACTOR) {

                this.spriteRenderer.sprite = this.waterResources;
                this.gameObject.SetActive (true);

            } else if (this.parentTile.type == TileType.NUTRIENT_AVAILABLE || this.parentTile.type == TileType.NUTRIENT_EXTRACTOR) {
                this.spriteRenderer.sprite = this.nutrientsResources;
                this.gameObject.SetActive (true);
            } else if (this.parentTile.type == TileType.SEEDER_AVAILABLE || this.parentTile.type == TileType.SEEDER) {
                this.spriteRenderer.sprite = this.seedsResources;


                this.gameObject.SetActive (true);
            } else {
                this.gameObject.SetActive (false);
            }
        }

        public void UpdateColors(){
            
            // The colour groups mirror the sprite groups in UpdateResource, so an icon and its
            // tint always belong to the same resource.
            if (this.parentTile.type == TileType.WATER_AVAILABLE || this.parentTile.type == TileType.WATER_EXTRACTOR) {

                this.spriteRenderer.color = ColorLogic.instance.configColor.waterExtractorColor;
               

            } else if (this.parentTile.type == TileType.NUTRIENT_AVAILABLE || this.parentTile.type == TileType.NUTRIENT_EXTRACTOR) {
                this.spriteRenderer.color = ColorLogic.instance.configColor.nutrientsExtractorColor;

            } else if (this.parentTile.type == TileType.SEEDER_AVAILABLE || this.parentTile.type == TileType.SEEDER) {
         
                this.spriteRenderer.color = UILogic.instance.config.seederColor;

            } else {
                 // Types without a resource get plain white.
                 this.spriteRenderer.color = Color.white;
   
            }
        }
    }
}
