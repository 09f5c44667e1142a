/*
 * Draws one root segment of a tile, facing left, right, top, bottom or the centre. A side segment
 * pairs with the opposite-facing segment of the neighbouring tile. The transform calls drive the
 * Animator's AnimState and usually forward once to that partner with propagate false, so a pair
 * animates together without bouncing back. A segment is connected when it is the centre of a tile
 * holding a friendly structure, or when its tile and the neighbour are both tagged Friendly and
 * neither is an altar; only connected segments are shown.
 */
using UnityEngine;

namespace Game
{
    public class LayerRoot : Base.BaseMonoBehaviour
    {
        public RootSide side;

        public RuntimeAnimatorController rootAnimator;

        private Tile parentTile;
        private Animator animator;
        /// <summary>
        /// True while this segment is shown; every transform method checks or updates it.
        /// </summary>
        private bool connected = false;
        private LayerRoot connectedRoot;
        private Tile connectedTile;

		private SpriteRenderer sr;

        void Awake ()
        {

            this.parentTile = this.GetComponentInParent<Tile> ();

            this.animator = this.GetComponent<Animator> ();
            this.animator.runtimeAnimatorController = this.rootAnimator;


            this.gameObject.SetActive (false);

			this.sr = GetComponent<SpriteRenderer>();
			sr.color = ColorLogic.instance.configColor.rootColor;
        }

		public void UpdateColors(){
			sr.color = ColorLogic.instance.configColor.rootColor;
		}

        /// <summary>
        /// Looks up and caches the partner, which is the root layer of the neighbouring tile that
        /// faces back toward this tile; if several match, the last one wins. A null result is not
        /// cached, so the lookup runs again on the next call.
        /// </summary>
        private LayerRoot GetConnectedRoot ()
        {


            if (this.connectedRoot == null) {
                Tile connectedTile = this.GetConnectedTile ();

                if (connectedTile != null) {


                    foreach (LayerRoot root in connectedTile.rootLayer) {

                        if (this.side == RootSide.LEFT && root.side == RootSide.RIGHT) {
                            this.connectedRoot = root;
                        } else if (this.side == RootSide.RIGHT && root.side == RootSide.LEFT) {
                            this.connectedRoot = root;
                        } else if (this.side == RootSide.TOP && root.side == RootSide.BOTTOM) {
                            this.connectedRoot = root;
                        } else if (this.side == RootSide.BOTTOM && root.side == RootSide.TOP) {
                            this.connectedRoot = root;
                        }

                    }
                }
            }
            return this.connectedRoot;
        }


        /// <summary>
        /// TOP is the neighbour at posY + 1 and BOTTOM the one at posY - 1. CENTER has no branch,
        /// so a centre segment always gets null. A null result is looked up again on later calls.
        /// </summary>
        private Tile GetConnectedTile ()
        {

            if (this.connectedTile == null) {


                if (this.side == RootSide.LEFT) {
                    this.connectedTile = TileLogic.instance.GetTile (this.parentTile.posX - 1, this.parentTile.posY);
                } else if (this.side == RootSide.RIGHT) {
                    this.connectedTile = TileLogic.instance.GetTile (this.parentTile.posX + 1, this.parentTile.posY);
                } else if (this.side == RootSide.TOP) {
                    this.connectedTile = TileLogic.instance.GetTile (this.parentTile.posX, this.parentTile.posY + 1);
                } else if (this.side == RootSide.BOTTOM) {
                    this.connectedTile = TileLogic.instance.GetTile (this.parentTile.posX, this.parentTile.posY - 1);
                }

            }

            return this.connectedTile;

        }

        public void StartTransformOut (bool propagate)
        {
            if (connected) {
                if (this.animator.isInitialized && this.animator.runtimeAnimatorController != null) {
                    // AnimState 3 marks the segment that started the removal and 4 the partner
                    // reached through propagation.
                    this.animator.SetInteger ("AnimState", propagate ? 3 : 4);
                }

                if (propagate && this.GetConnectedRoot () != null) {
                    this.GetConnectedRoot ().StartTransformOut (false);
                }

            }

        }

        public void EndTransformOut (bool propagate)
        {
            if (connected) {
                // The flag is cleared before the partner is called, so a repeated EndTransformOut
                // on this segment does nothing.
                this.connected = false;
                this.gameObject.SetActive (false);

                if (propagate && this.GetConnectedRoot () != null) {
                    this.GetConnectedRoot ().EndTransformOut (false);
                }
            }

        }

        public void StartTransformIn (bool propagate)
        {

            if (!this.connected) {

                // Connection is re-derived from scratch: on a structure tile only the centre
                // segment is connected, and the check below may still connect a side segment.
                if (this.HasFriendlyStructure ()) {
                    this.connected = this.side == RootSide.CENTER;
                }

                // Altars are excluded on both ends, so roots never link into or out of an altar
                // tile.
                if (this.parentTile.tag == "Friendly" && this.parentTile.type != TileType.ALTAR &&
                    this.GetConnectedTile () != null && this.GetConnectedTile ().tag == "Friendly" && this.GetConnectedTile ().type != TileType.ALTAR) {
                    this.connected = true;
                }

                if (this.connected) {
                    this.gameObject.SetActive (true);
                    if (this.animator.isInitialized && this.animator.runtimeAnimatorController != null) {
                        // AnimState 1 goes to the segment that started the change and 0 to a
                        // partner reached through propagation.
                        this.animator.SetInteger ("AnimState", propagate ? 1 : 0);
                    }
                } else {
                    this.gameObject.SetActive (false);
                }

                // Propagation runs even when this segment stayed hidden, so the partner still
                // re-evaluates its own connection.
                if (propagate && this.GetConnectedRoot () != null) {
                    this.GetConnectedRoot ().StartTransformIn (false);
                }
            }
        }

        public void EndTransformIn (bool propagate)
        {
            if (connected) {
                if (this.animator.isInitialized && this.animator.runtimeAnimatorController != null) {
                    this.animator.SetInteger ("AnimState", 2);
                }
            }

            // Unlike the other transform methods, propagation here does not depend on this segment
            // being connected.
            if (propagate && this.GetConnectedRoot () != null) {
                this.GetConnectedRoot ().EndTransformIn (false);
            }
        }

        private bool HasFriendlyStructure ()
        {
            return this.parentTile.type == TileType.PROTECTOR ||
            this.parentTile.type == TileType.SEEDER ||
            this.parentTile.type == TileType.SAGE ||
            this.parentTile.type == TileType.BARRACKS ||
            this.parentTile.type == TileType.WATER_EXTRACTOR ||
            this.parentTile.type == TileType.NUTRIENT_EXTRACTOR;
        }
    }
}
