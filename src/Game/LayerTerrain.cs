/*
 * Tints a tile's ground sprite with one of three palettes (desert, dark and grass). When
 * UpdateTerrain finds that the tile's connection state has changed, the colour fades to the new
 * palette over timeChange seconds. Each tile picks one random index into ColorLogic's colour
 * ranges in Awake, so tiles can use different entries of the same palette. UpdateColors reloads
 * the colours at that index while keeping the tile on the same kind of ground.
 */
using UnityEngine;
using Base;

namespace Game
{
    public class LayerTerrain : Base.BaseMonoBehaviour
    {
        private Color grassColor;
        private Color darkColor;
        private Color desertColor;

        private Tile parentTile;
        private SpriteRenderer spriteRenderer;
        private Color activeColor;

        /// <summary>
        /// Seconds left in the current fade; 0 means no fade is running.
        /// </summary>
        private float change;
        private int range;
        private float timeChange = 1;

        void Awake ()
        {

            this.parentTile = this.GetComponentInParent<Tile> ();
            this.spriteRenderer = this.GetComponent<SpriteRenderer> ();
            // The index is drawn once and kept, so later UpdateColors calls reuse the same entry
            // of each range.
            this.range = UnityEngine.Random.Range (0, ColorLogic.instance.colorRange);

            UpdateColors();
            this.activeColor = desertColor;
            this.spriteRenderer.color = desertColor;



        }

        public void UpdateColors(){
            
            // Records which palette is active before the colours are reloaded, so the same kind of
            // ground can be reapplied with the new values.
            bool dark = this.activeColor == this.darkColor;
            bool desert = this.activeColor == this.desertColor;
            bool grass = this.activeColor == this.grassColor;

            this.darkColor = ColorLogic.instance.darkRange [this.range];
            this.desertColor = ColorLogic.instance.desertRange [this.range];
            this.grassColor = ColorLogic.instance.grassRange [this.range];

            if (dark) {
                this.activeColor = this.darkColor;
            }
            if (desert) {
                this.activeColor = this.desertColor;
            }
            if (grass) {
                this.activeColor = this.grassColor;
            }

            // The colour is applied at once only when no fade is running or the parent tile is
            // inactive; a running fade moves toward the new target on its own.
            if (!this.parentTile.gameObject.activeSelf || this.change == 0) {
                this.spriteRenderer.color = this.activeColor;
            }
        }

        public void UpdateTerrain ()
        {

            // Friendly-connected tiles turn green unless they are tagged Enemy; tiles that
            // IsConnected(false) accepts turn dark; all others return to desert.
            if (this.parentTile.IsConnected (true) && this.parentTile.tag != "Enemy") {
                if (this.activeColor != this.grassColor) {
                    this.activeColor = this.grassColor;
                    this.change = this.timeChange;
                }
            } else if (this.parentTile.IsConnected (false)) {
                if (this.activeColor != this.darkColor) {
                    this.activeColor = this.darkColor;
                    this.change = this.timeChange;
                }
            } else {
                if (this.activeColor != this.desertColor) {
                    this.activeColor = this.desertColor;
                    this.change = this.timeChange;
                }

            }
            // An inactive parent tile does not run Update, so its colour is set directly instead
            // of faded.
            if (this.change > 0 && !this.parentTile.gameObject.activeSelf) {
                this.spriteRenderer.color = this.activeColor;
                this.change = 0;
            }


        }

        void Update ()
        {
            if (this.change > 0) {
                this.change -= LevelLogic.instance.gameStarted ? Time.deltaTime : 0;
                if (this.change <= 0 || this.spriteRenderer.color == this.activeColor) {
                    this.spriteRenderer.color = this.activeColor;
                    this.change = 0;
                } else {
                    // Each frame moves the current colour toward the target by the fraction of the
                    // fade already used. For example, with change at 0.75 of 1 second, the colour
                    // moves a quarter of the way to the target.
                    this.spriteRenderer.color = Color.Lerp (this.activeColor, this.spriteRenderer.color, this.change / this.timeChange);
                }
            }
        }
    }

}
