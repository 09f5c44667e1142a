/*
 * Places a counter marker at the edge of the notification panel, in the direction of a tile.
 * Update converts the tile's world offset from the main camera into panel units and clamps it
 * inside the panel edges. It hides the image while the tile is in view or the count is zero.
 * SetTarget must run first, because it caches the camera and rects that Update reads. AddToMarker
 * raises the count and pulses the marker.
 */
using UnityEngine;
using UnityEngine.UI;
using Base;

namespace Game
{
    public class EnemyMarker : BaseMonoBehaviour
    {
        [HideInInspector]
        public Tile tile;
        [HideInInspector]
        public int id;
        [HideInInspector]
        public int count;

        public Image image;
        public Text countText;

        /// <summary>
        /// Rect is a struct, so this holds the panel size captured in SetTarget.
        /// </summary>
        private Rect notificationPanelRect;
        private RectTransform rtrans;
        private Camera cam;

        public BaseSimpleEffectsUI effect;

        public void SetTarget(int id, Tile t, int count)
        {
            this.id = id;

            this.count = count;
            this.tile = t;
            this.cam = Camera.main;
            this.notificationPanelRect = UILogic.instance.notificationPanel.GetComponent<RectTransform>().rect;
            this.rtrans = this.GetComponent<RectTransform>();

            effect.StartEffect(BaseSimpleEffectsUI.EffectUIType.pulse, 1, 0.3f);
            // Calling Update here places the marker at once, before the next frame.
            this.Update();
        }

        public void AddToMarker()
        {
            this.count++;
            effect.StartEffect(BaseSimpleEffectsUI.EffectUIType.pulse, 1, 0.3f);
        }

        private void Update()
        {
            // With no tile the marker stays wherever it was last put.
            if (this.tile != null)
            {
                Vector2 differenceVector = this.tile.transform.position - this.cam.transform.position;
                Vector2 absDiff = new Vector2(Mathf.Abs(differenceVector.x), Mathf.Abs(differenceVector.y));
                // Converts world units to panel units, because orthographicSize is half the view
                // height in world units. For example, a panel 600 high with size 5 gives 60 panel
                // units per world unit.
                float scale = (this.notificationPanelRect.height / 2f) / this.cam.orthographicSize;

                Vector2 absDiffScreen = new Vector2(absDiff.x * scale, absDiff.y * scale);

                float angle = Mathf.Atan2(differenceVector.y, differenceVector.x);

                // The signs of cos and sin give each component the sign of the offset.
                Vector2 dir = new Vector2(absDiffScreen.x * Mathf.Sign(Mathf.Cos(angle)), absDiffScreen.y * Mathf.Sign(Mathf.Sin(angle)));

                bool inRect = true;

                // Each bound keeps the whole marker inside the panel: a panel 800 wide with a
                // marker 40 wide limits x to ±380. Any clamp means the tile is off screen.
                if (dir.x > (this.notificationPanelRect.width / 2f) - (this.rtrans.rect.width / 2f))
                {
                    dir.x = (this.notificationPanelRect.width / 2f) - (this.rtrans.rect.width / 2f);
                    inRect = false;
                }
                if (dir.x < (-this.notificationPanelRect.width / 2f) + (this.rtrans.rect.width / 2f))
                {
                    dir.x = (-this.notificationPanelRect.width / 2f) + (this.rtrans.rect.width / 2f);
                    inRect = false;
                }

                if (dir.y > (this.notificationPanelRect.height / 2f) - (this.rtrans.rect.height / 2f))
                {
                    dir.y = (this.notificationPanelRect.height / 2f) - (this.rtrans.rect.height / 2f);
                    inRect = false;
                }
                if (dir.y < (-this.notificationPanelRect.height / 2f) + (this.rtrans.rect.height / 2f))
                {
                    dir.y = (-this.notificationPanelRect.height / 2f) + (this.rtrans.rect.height / 2f);
                    inRect = false;
                }

                this.rtrans.anchoredPosition = dir;

                // The image is hidden while the tile is on screen or nothing is counted.
                if(inRect || count == 0)
                {
                    effect.Stop();

                    this.image.enabled = false;
                    this.countText.text = string.Empty;
                }
                else
                {
                    this.image.enabled = true;

                    // Counts of 9 or more all display "9".
                    if (this.count < 9)
                    {
                        this.countText.text = this.count.ToString();
                    }
                    else
                    {
                        this.countText.text = "9";
                    }
                }
            }
        }
    }
}
