/*
 * Plays a looping loading animation that reveals its images one at a time. Show(true) resets the
 * images and the timer and transitions the panel in. Show(false) only requests hiding, which
 * Update carries out once a full cycle has completed. Update waits while the panel's
 * BaseTransitionUI is transitioning.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Base;

namespace Game
{
    public class LoadingPanelLogic : BaseMonoBehaviour
    {
        public List<Image> images;
        /// <summary>
        /// Seconds between image reveals, because the timer adds Time.deltaTime.
        /// </summary>
        public float timePerImage;

        private BaseTransitionUI tran;
        private float time;
        private bool completed;
        private bool tohide;

        private void Awake()
        {
            this.tran = this.GetComponent<BaseTransitionUI>();
        }

        public void Show(bool show)
        {
            if (show)
            {
                foreach (Image image in images)
                {
                    image.gameObject.TransitionOut();
                    image.gameObject.SetActive(false);
                }

                this.time = 0;
                this.completed = false;
                this.tohide = false;

                this.TransitionIn();
            }
            else
            {
                this.tohide = true;
            }
        }

        private void Update()
        {
            if (!this.tran.onTransitionIn && !this.tran.onTransitionOut)
            {
                if (this.gameObject.activeSelf && this.completed && this.tohide)
                {
                    TransitionOut();
                }
                else
                {
                    time += Time.deltaTime;

                    // The cycle lasts one step longer than the images. With 3 images at 0.5 s,
                    // image i appears after 0.5 × (i + 1) s and the cycle counts as completed from
                    // 1.5 s to 2 s. Then time resets, so every image transitions out and the loop
                    // restarts.
                    if (time > timePerImage * (images.Count + 1))
                    {
                        time = 0;
                        completed = false;
                    }
                    else if (time > timePerImage * (images.Count))
                    {
                        completed = true;
                    }

                    for (int i = 0; i < images.Count; i++)
                    {
                        if (time > timePerImage * (i + 1))
                        {
                            if (!images[i].gameObject.activeSelf)
                            {
                                images[i].gameObject.TransitionIn();
                            }
                        }
                        else
                        {
                            if (images[i].gameObject.activeSelf)
                            {
                                images[i].gameObject.TransitionOut();
                            }
                        }
                    }
                }
            }
        }



    }
}
