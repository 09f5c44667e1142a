/*
 * Static helpers that measure distance and direction with vertical offsets doubled, test whether a
 * point is on the main camera's screen, and turn height into a draw order.
 */
using UnityEngine;

namespace Game {
	public class Utility {
		public static float Distance(Vector2 from, Vector2 to) {
			// Doubling y makes (0,1) count as far as (2,0): both give 2.
			to -= from; to.y *= 2f;
			return to.magnitude;
		}
		public static Vector2 GetDirection(Vector2 from, Vector2 to) {
			to -= from; to.y *= 2f;
			return to.normalized;
		}
		public static bool InCamera(Vector2 pos) {
			Camera cam = Camera.main;
			if(cam != null) {
				Vector2 v = cam.WorldToScreenPoint(pos);
				if(v.x >= 0f && v.x <= cam.pixelWidth && v.y >= 0f && v.y <= cam.pixelHeight) {
					return true;
				}
			}
			return false;
		}
		public static int GetSortingOrder(float y) {
			// For example, y = 1.25 gives 10000 - 12 = 9988, so higher points get a lower sorting
			// order.
			return 10000 - Mathf.FloorToInt(y * 10f);
		}
	}
}
