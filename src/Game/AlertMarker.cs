/*
 * Keeps an arrow on screen pointing toward a tile that lies outside the notification panel, and
 * destroys itself after a configured time. SetTarget caches the camera, the panel rect and the
 * marker's own RectTransform, starts a pulse effect, and runs Update once. Each frame, Update
 * turns the tile's offset from the camera into panel units and clamps it to the panel edges, inset
 * by half the marker's size. The image shows only when clamping happened, and the countdown pauses
 * while the game has not started.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game {
	public class AlertMarker : Base.BaseMonoBehaviour {

		[HideInInspector]
		public Tile tile;

		public Image image;
		public Base.BaseSimpleEffectsUI effect;

		/// <summary>
		/// Remaining lifetime in seconds, set from config by SetTarget. It counts down only while
		/// the level's game is started.
		/// </summary>
		float time;

		Rect notificationPanelRect;
		RectTransform rtrans;
		Camera cam;

		public void SetTarget(Tile t) {
			tile = t;
			time = UILogic.instance.config.stayDamageNotification;
			cam = Camera.main;
			notificationPanelRect = UILogic.instance.notificationPanel.GetComponent<RectTransform>().rect;
			rtrans = GetComponent<RectTransform>();
			effect.StartEffect(Base.BaseSimpleEffectsUI.EffectUIType.pulse, 1, 0.3f, null);
			// Calling Update directly places the marker in this same frame instead of waiting for
			// the next Update.
			Update();
		}

		void Update() {
			if (tile != null) {

				time -= !LevelLogic.instance.gameStarted ? 0 : Time.deltaTime;

				if (time <= 0) {
					Destroy(gameObject);
				} else {
					Vector2 tPos = tile.transform.position - cam.transform.position;
					Vector2 aPos = new Vector2(Mathf.Abs(tPos.x), Mathf.Abs(tPos.y));
					// Panel units per world unit, because half the panel height maps to the
					// orthographic half-height. Example: panel height 600 and orthographicSize 5
					// give 60, so a tile 3 world units right of the camera maps to x = 180.
					float scale = notificationPanelRect.height / 2.0f / cam.orthographicSize;
					Vector2 mul = new Vector2(aPos.x * scale, aPos.y * scale);
					float angle = Mathf.Atan2(tPos.y, tPos.x);
					// Offset scaled into panel space; the signs of cos and sin give it the sign of
					// tPos.
					Vector2 arrowPos = new Vector2(mul.x * Mathf.Sign(Mathf.Cos(angle)), mul.y * Mathf.Sign(Mathf.Sin(angle)));

					// Each check clamps one side to the panel edge minus half the marker size, so
					// the marker stays fully inside. Any clamp means the tile lies off the panel.
					bool inRect = true;
					if (arrowPos.x > notificationPanelRect.width / 2.0f - rtrans.rect.width / 2.0f) {
						arrowPos.x = notificationPanelRect.width / 2.0f - rtrans.rect.width / 2.0f;
						inRect = false;
					}
					if (arrowPos.x < -notificationPanelRect.width / 2.0f + rtrans.rect.width / 2.0f) {
						arrowPos.x = -notificationPanelRect.width / 2.0f + rtrans.rect.width / 2.0f;
						inRect = false;
					}
					if (arrowPos.y > notificationPanelRect.height / 2.0f - rtrans.rect.height / 2.0f) {
						arrowPos.y = notificationPanelRect.height / 2.0f - rtrans.rect.height / 2.0f;
						inRect = false;
					}
					if (arrowPos.y < -notificationPanelRect.height / 2.0f + rtrans.rect.height / 2.0f) {
						arrowPos.y = -notificationPanelRect.height / 2.0f + rtrans.rect.height / 2.0f;
						inRect = false;
					}

					// A tile inside the panel needs no arrow, so the image is hidden and the pulse
					// stops. The marker still lives until its time runs out.
					if (inRect) {
						image.enabled = false;
						effect.Stop();
					} else {
						image.enabled = true;
						rtrans.anchoredPosition = arrowPos;
					}
				}
			}

		}


	}
}
