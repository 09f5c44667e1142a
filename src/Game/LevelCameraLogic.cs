/*
 * Sets up the level camera from level and UI config. It centers the camera on the tile grid,
 * allows panning 2.5 tiles past each edge, and derives the zoom range and step sizes from the grid
 * height. It also sends presses to a tile or, failing that, to a back plane.
 */
using UnityEngine;
using Base;
namespace Game {
	public class LevelCameraLogic : BaseCamera2D {
		protected override void Awake () {
			base.Awake();
			
			useScaledTime = false;
			// For example, 10 tiles of width 1 give startPosX 5, leftBound -2.5 and rightBound
			// 12.5.
			startPosX = LevelLogic.instance.config.tilesX*UILogic.instance.config.tileSizeX/2f;
			startPosY = LevelLogic.instance.config.tilesY*UILogic.instance.config.tileSizeY/2f;
			leftBound = -2.5f*UILogic.instance.config.tileSizeX;
			rightBound = (LevelLogic.instance.config.tilesX+2.5f)*UILogic.instance.config.tileSizeX; 
			bottomBound = -2.5f*UILogic.instance.config.tileSizeY;
			topBound = (LevelLogic.instance.config.tilesY+2.5f)*UILogic.instance.config.tileSizeY;
			zoomMin = UILogic.instance.config.tileSizeY*UILogic.instance.config.zoomMinFactor;
			// zoomMax grows with the number of tile rows plus a configured extra, halved and
			// scaled by the tile height. The camera starts fully zoomed out.
			zoomMax = (LevelLogic.instance.config.tilesY+UILogic.instance.config.zoomMaxExtra)/2f*UILogic.instance.config.tileSizeY;
			zoomStart = zoomMax;
			// The zoom and pinch steps split the zoom range into a configured number of
			// increments.
			zoomStep = (zoomMax-zoomMin)/UILogic.instance.config.zoomStepFactor;
			pinchStep = (zoomMax-zoomMin)/UILogic.instance.config.pinchStepFactor;
			dragTolerance = UILogic.instance.config.dragTolerance;
		}

		/// <summary>
		/// A Tile component on the hit object takes priority; the BackPlane is pressed only when
		/// there is no Tile. A press that hits nothing is ignored.
		/// </summary>
		protected override void Press(RaycastHit2D hit) {
			if(hit) {
				Tile tile = hit.transform.gameObject.GetComponent<Tile>();
				if(tile != null) {
					tile.Press();
				} else {
					BackPlane backplane = hit.transform.gameObject.GetComponent<BackPlane>();
					if(backplane != null) {
						backplane.Press();
					}
				}
			}
		}
	}
}
