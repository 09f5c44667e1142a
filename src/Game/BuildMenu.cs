/*
 * Shows a popup of build buttons anchored over a selected tile, follows that tile on screen, and
 * closes when the tile is gone or no longer connected. Show opens only for a tile that passes
 * CanSelect and IsConnected(true). It then resets the selected button, snaps the menu to the
 * tile's screen position, and asks the camera to pan if the menu would spill off screen. While
 * inScreen is set, Update re-tracks the position each frame. Hide clears the tile and the
 * selection, transitions the menu out, and hides the description panel.
 */
using UnityEngine;
using UnityEngine.UI;
using Base;

namespace Game {
	public class BuildMenu : Base.BaseMonoBehaviour {

		public BuildMenuButton barrackButtonObject;
		public BuildMenuButton waterButtonObject;
		public BuildMenuButton protectorButtonObject;
		public BuildMenuButton rootButtonObject;
		public BuildMenuButton seedButtonObject;
		public BuildMenuButton nutrientButtonObject;
		public GameObject backgroundObject;
		public DescriptionPanel descriptionPanel;

		public Sprite checkSprite;
		public Sprite disabledCheckSprite;
		public Sprite lockedSprite;

		[HideInInspector]
		public bool inScreen;
		[HideInInspector]
		public Tile currentTile;
		[HideInInspector]
		public BuildMenuButton selectedButton;
		[HideInInspector]
		RectTransform rectTransform;

		void Update () {
			// While no tile is set, Hide runs every frame. Checking the tile first keeps SetPos
			// from reading a null tile.
			if (currentTile == null || !currentTile.IsConnected(true)) {
				Hide();
			} else {
				if (inScreen) {
					SetPos();
				}
			}
		}

		void SetPos() {
			Vector3 pos = Camera.main.WorldToScreenPoint(currentTile.transform.position);
			// Keeps the menu's own depth, so only screen x and y follow the tile.
			pos.z = transform.position.z;
			transform.position = pos;
		}

		public void Show(Tile tile) {
			// Cached lazily because MoveCamera reads the rect, and Show may be the first call to
			// reach this object.
			if (rectTransform == null)
				rectTransform = GetComponent<RectTransform>();

			if (tile.CanSelect() && tile.IsConnected(true)) {		

				selectedButton = null;
				currentTile = tile;
                inScreen = true;
                SetPos();
				MoveCamera();
				
				gameObject.TransitionIn();
				backgroundObject.TransitionIn();
				descriptionPanel.Hide();
			}
		}

		public void Hide() {
			
			inScreen = false;
			currentTile = null;
			selectedButton = null;

			gameObject.TransitionOut();
			descriptionPanel.Hide();
		}

		public void ShowDescription(TileType type) {
			// Descriptions stay hidden until the tutorial reaches step 4.
			if (UILogic.instance.tutorialPanel.step >= 4) {
				descriptionPanel.Show(type);
			}
		}

		public void MoveCamera() {

			// Menu size in screen pixels: the rect size times the lossy scale.
			Vector2 size = new Vector2(rectTransform.rect.width * rectTransform.lossyScale.x, rectTransform.rect.height * rectTransform.lossyScale.y);

			Camera cam = Camera.main;
			
			Vector3 tilePos = cam.WorldToScreenPoint(currentTile.transform.position);
			Vector3 centerScreen = cam.WorldToScreenPoint(cam.transform.position);

			float width = cam.pixelWidth;
			float height = cam.pixelHeight;

			bool move = false;

			// On each axis, if the menu centered on the tile would cross a screen edge, the
			// camera's screen center shifts by the overflow. Example: menu width 200 and tile x =
			// 60 give 60 - 100 = -40, so the center moves 40 pixels left.
			if (tilePos.x - size.x / 2 < 0) {
				move = true;
				centerScreen.x += tilePos.x - size.x / 2;
			} else if (tilePos.x + size.x / 2 > width) {
				move = true;
				centerScreen.x += tilePos.x + size.x / 2 - width;
			}

			if (tilePos.y - size.y / 2 < 0) {
				move = true;
				centerScreen.y += tilePos.y - size.y / 2;
			} else if (tilePos.y + size.y / 2 > height) {
				move = true;
				centerScreen.y += tilePos.y + size.y / 2 - height;
			}

			if (move) {
				// The shifted screen point is turned back into world space, and the pan runs at
				// the configured adjust speed.
				UILogic.instance.cameraLogic.MoveCamera(cam.ScreenToWorldPoint(centerScreen), UILogic.instance.config.adjustSpeed);
			}
			

		}

	}

}
