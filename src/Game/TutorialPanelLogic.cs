/*
 * Runs an in-game tutorial as a numbered step machine. Step 0 is the intro, steps 1 to 3 guide
 * building on specific tutorial tiles, steps 4 to 7 show the collect, enemy, objective and unlock
 * panels, and step 8 ends it. Update polls every frame while step is below 8, letting ShowPanels
 * advance steps from tile and level state and open the current step's panel once. The button
 * handlers and HidePanels advance or skip steps and fade everything out, so the next frame's
 * ShowPanels brings up the following panel. Structures are unlocked from the step number on every
 * frame, and an enabled level AI closes the tutorial at once.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Base;

namespace Game
{
	public class TutorialPanelLogic : BaseMonoBehaviour
	{
		/// <summary>
		/// Screen-space pointer placed over a world tile by SetArrowPosition; the roots, water and
		/// nutrients steps share it and fade it out when a build-menu arrow takes over.
		/// </summary>
		public GameObject tileArrow;

		[Header("TutorialIntro")]
		public GameObject introPanel;
		public Text intro1Text;
		public Text intro2Text;
		public GameObject introButton;
		public GameObject introHideButton;
		
		[Header("TutorialRoots1")]
		public GameObject roots1Panel;
		public GameObject roots1HideButton;
		
		[Header("TutorialRoots2")]
		public GameObject roots2Panel;
		public GameObject roots2HideButton;
		/// <summary>
		/// Build-menu arrow reused by step 1 and by step 3 while its second root tile is still
		/// empty.
		/// </summary>
		public GameObject rootArrow;

		[Header("TutorialRoots3")]
		public GameObject roots3Panel;
		public GameObject roots3HideButton;
		
		[Header("TutorialWater")]
		public GameObject waterPanel;
		public GameObject waterHideButton;
		public GameObject waterArrow;
		
		[Header("TutorialNutrients")]
		public GameObject nutrientsPanel;
		public GameObject nutrientsHideButton;
		public GameObject nutrientsArrow;
        
		[Header("TutorialCollect")]
		public GameObject collectPanel;
		public GameObject collectHideButton;
		
		[Header("TutorialObjective")]
		public GameObject objectivePanel;
		/// <summary>
		/// Arrows for step 6, handed out one per SEEDER_AVAILABLE tile in grid scan order.
		/// </summary>
		public List<GameObject> objectiveArrows;
		
		[Header("TutorialEnemy")]
		public GameObject enemyPanel;

		[Header("TutorialUnlock")]
		public GameObject unlockPanel;
        
		[HideInInspector]
		public int step = 0;
        [HideInInspector]
        private bool showObjective = false;
        
        /// <summary>
        /// Cancels any pending objective countdown and switches every panel and arrow off
        /// immediately; step is left as it is.
        /// </summary>
        public void Init()
		{
			StopAllCoroutines();
            showObjective = false;
			DeactivatePanels();
		}
        
        /// <summary>
        /// Starts or restarts an eight-second timer that allows the step 6 objective to appear.
        /// Because StopAllCoroutines runs first, calling again before the timer ends resets the
        /// wait to the full eight seconds, and nothing happens once the objective is allowed or the
        /// tutorial is finished.
        /// </summary>
        public void StartObjectiveCountdown()
        {
            if (!showObjective && step < 8)
            {
                StopAllCoroutines();
                StartCoroutine("WaitToShowObjective");
            }
        }
        
        /// <summary>
        /// Started by its name as a string, so renaming it means changing the string passed to
        /// StartCoroutine.
        /// </summary>
        IEnumerator WaitToShowObjective()
        {
            yield return new WaitForSeconds(8f);
            showObjective = true;
        }

        /// <summary>
        /// Instant counterpart of HidePanels: uses SetActive instead of TransitionOut and leaves
        /// tile interactivity untouched.
        /// </summary>
        void DeactivatePanels()
		{
			introPanel.SetActive(false);
			roots1Panel.SetActive(false);
			roots2Panel.SetActive(false);
			roots3Panel.SetActive(false);
			waterPanel.SetActive(false);
			nutrientsPanel.SetActive(false);
			objectivePanel.SetActive(false);
			collectPanel.SetActive(false);
			enemyPanel.SetActive(false);
			unlockPanel.SetActive(false);
			
			tileArrow.SetActive(false);
			rootArrow.SetActive(false);
			nutrientsArrow.SetActive(false);
			waterArrow.SetActive(false);
			
			foreach(GameObject ob in objectiveArrows)
			{
				ob.SetActive(false);
			}
		}
        
		/// <summary>
		/// Unlocks build options from the step number alone, e.g. step 3 sets both extractors and
		/// step 6 adds the protector and seeders. It only ever sets flags to true, so it can run
		/// every frame.
		/// </summary>
		public void UnlockStructures()
        {
            if (step > 1) LevelLogic.instance.unlockedStructures.waterExtractor = true;
			if (step > 2) LevelLogic.instance.unlockedStructures.nutrientsExtractor = true;
			if (step > 4) LevelLogic.instance.unlockedStructures.protector = true;
			if (step > 5) LevelLogic.instance.unlockedStructures.seeders = true;
		}

		/// <summary>
		/// Once step reaches 8, Show(false) deactivates this object, which also stops further
		/// Update calls; the unlock check below still runs in that last frame.
		/// </summary>
		public void Update()
		{
			if (step < 8)
			{
				ShowPanels();
			}
			else
			{
                Show(false);
			}
            
            UnlockStructures();
		}
        
        /// <summary>
        /// Opening only works while step is below 8; any other call disables the object and clears
        /// the panels instantly.
        /// </summary>
        public void Show(bool show)
		{
            if(show && step < 8)
            {
                gameObject.SetActive(true);
                ShowPanels();
            }
            else
            {
                gameObject.SetActive(false);
                DeactivatePanels();
            }
		}
		
		/// <summary>
		/// Fades out every panel and arrow and makes all tiles interactive again, undoing the
		/// steps' restriction to their tutorial tiles. Each caller changes step first, so the next
		/// ShowPanels frame opens the new step's panel.
		/// </summary>
		void HidePanels()
		{
			introPanel.TransitionOut();
			roots1Panel.TransitionOut();
			roots2Panel.TransitionOut();
			roots3Panel.TransitionOut();
			waterPanel.TransitionOut();
			nutrientsPanel.TransitionOut();
			objectivePanel.TransitionOut();
			collectPanel.TransitionOut();
			enemyPanel.TransitionOut();
			unlockPanel.TransitionOut();
			
			tileArrow.TransitionOut();
			rootArrow.TransitionOut();
			nutrientsArrow.TransitionOut();
			waterArrow.TransitionOut();
			
			foreach(GameObject ob in objectiveArrows)
			{
				ob.TransitionOut();
			}

            TileLogic.instance.InteractiveTiles(true);
            UnlockStructures();
		}
        
		/// <summary>
		/// Converts the world position to screen space because the arrow is UI. It is called every
		/// frame and so follows camera moves, but it fades in and restarts its animation only while
		/// the arrow is hidden.
		/// </summary>
		void SetArrowPosition(Vector3 pos)
		{
			tileArrow.transform.position = Camera.main.WorldToScreenPoint(pos);
			
			if(!tileArrow.activeSelf)
			{
				tileArrow.TransitionIn();
				tileArrow.GetComponentInChildren<Animator>().SetTrigger("Reset");
			}
		}
		/// <summary>
		/// Build-menu arrows keep their own position; as with the tile arrow, the Reset trigger
		/// fires only on first show.
		/// </summary>
		void ActivateBuildArrow(GameObject ob)
		{			
			if(!ob.activeSelf)
			{
				ob.TransitionIn();
				ob.GetComponentInChildren<Animator>().SetTrigger("Reset");
			}
		}

		/// <summary>
		/// Advancement checks run before the display branch, so a finished action is acted on in
		/// the same frame. Because they are separate ifs, one frame can pass several steps when
		/// later tiles are already built. Steps 0 and 5 to 7 have no check here and move on only
		/// through the button handlers.
		/// </summary>
		void ShowPanels()
		{
			if(LevelLogic.instance.gameStarted)
			{
				if(!LevelLogic.instance.ai.enabled)
				{
	                // Step 1 passes once anything is built on the first tutorial root tile.
	                if(step == 1 && TileLogic.instance.tutorialRoot.type != TileType.EMPTY)
	                {
	                    step ++;
	                    HidePanels();
	                }
	                
	                if(step == 2 && TileLogic.instance.tutorialWater.type == TileType.WATER_EXTRACTOR)
	                {
	                    step ++;
	                    HidePanels();
	                }
	                
	                // Step 3 needs both the second root tile filled and the nutrient extractor
	                // placed.
	                if(step == 3 && TileLogic.instance.tutorialRoot2.type != TileType.EMPTY && TileLogic.instance.tutorialNutrients.type == TileType.NUTRIENT_EXTRACTOR)
	                {
	                    step ++;
	                    HidePanels();
	                }
	                
	                // Step 4 waits for the first counted barracks spawn in LevelLogic.
	                if(step == 4 && LevelLogic.instance.darkkBarracksSpawned > 0)
	                {
	                    step ++;
	                    HidePanels();
	                }
	                
	                // The camera is recentred and zoomed in every frame during this step, while
	                // the panel setup below runs only once because it is guarded by activeSelf.
	                if(step == 0)
					{
						UILogic.instance.CenterCamera(true);
	                    UILogic.instance.ZoomToMin(true);
						
						if(!introPanel.activeSelf)
						{
	                        introPanel.TransitionIn();

	                        // Players who should see the tutorial and have not finished the game
	                        // get the intro text faded in; others get it switched on directly.
	                        if (SaveData.ShouldShowTutorial() && !SaveData.HasGameCompleted())
	                        {
	                            intro1Text.gameObject.TransitionIn();
	                            intro2Text.gameObject.TransitionIn();
	                            introButton.TransitionIn();
	                        }
	                        else
	                        {
	                            intro1Text.gameObject.SetActive(true);
	                            intro2Text.gameObject.SetActive(true);
	                            introButton.SetActive(true);
	                        }
							
							TileLogic.instance.InteractiveTiles(false);
	                        UILogic.instance.buildMenu.Hide();
	                        // The intro skip button appears only after the game has been
	                        // completed, and only in EASY mode.
	                        introHideButton.SetActive(SaveData.HasGameCompleted() && LevelLogic.instance.gameMode == GameMode.EASY);
						}
					}
					else if(step == 1 && !UILogic.instance.buildMenu.gameObject.activeSelf)
					{
						// Step 1 is split by build-menu state. With the menu closed, roots1 shows
						// with the tile arrow on the root tile, which is the only interactive
						// tile. With the menu open and no button selected, roots2 shows; with a
						// selection, roots3 shows. Each sub-panel fades out the other two when it
						// opens.
						UILogic.instance.CenterCamera(true);
	                    UILogic.instance.ZoomToMin(true);
						
						if(!roots1Panel.activeSelf)
						{
							roots1Panel.TransitionIn();
							TileLogic.instance.InteractiveTiles(false);
							TileLogic.instance.tutorialRoot.interactive = true;

							roots2Panel.TransitionOut();
	                        roots3Panel.TransitionOut();
							UILogic.instance.buildMenu.Hide();
					        SetArrowPosition(TileLogic.instance.tutorialRoot.transform.position);
	                        // Per-step skip buttons are shown only to players who have completed
	                        // the game.
	                        roots1HideButton.SetActive(SaveData.HasGameCompleted());
						}
					}
					else if(step == 1 && UILogic.instance.buildMenu.selectedButton == null)
					{
						UILogic.instance.CenterCamera(true);
	                    UILogic.instance.ZoomToMin(true);
						
						if(!roots2Panel.activeSelf)
						{
							roots2Panel.TransitionIn();
							ActivateBuildArrow(rootArrow);
							TileLogic.instance.InteractiveTiles(false);
							
							roots1Panel.TransitionOut();
							roots3Panel.TransitionOut();
							tileArrow.TransitionOut();
	                        roots2HideButton.SetActive(SaveData.HasGameCompleted());
						}
					}
					else if(step == 1)
					{
						UILogic.instance.CenterCamera(true);
	                    UILogic.instance.ZoomToMin(true);

						if(!roots3Panel.activeSelf)
						{
							roots3Panel.TransitionIn();
							ActivateBuildArrow(rootArrow);
							TileLogic.instance.InteractiveTiles(false);
							
							roots1Panel.TransitionOut();
							roots2Panel.TransitionOut();
							tileArrow.TransitionOut();
	                        roots3HideButton.SetActive(SaveData.HasGameCompleted());
						}
					}
					else if(step == 2)
					{
						UILogic.instance.CenterCamera(true);
	                    UILogic.instance.ZoomToMin(true);
						
						if(!waterPanel.activeSelf)
						{
							waterPanel.TransitionIn();
							TileLogic.instance.InteractiveTiles(false);
							TileLogic.instance.tutorialWater.interactive = true;
	                        waterHideButton.SetActive(SaveData.HasGameCompleted());
						}
	        
						// While the build menu is closed the tile arrow marks the water tile; once
						// it is open, the water build arrow replaces it.
						if(!UILogic.instance.buildMenu.gameObject.activeSelf)
						{
							SetArrowPosition(TileLogic.instance.tutorialWater.transform.position);
							
							waterArrow.TransitionOut();
						}
						else
						{
							ActivateBuildArrow(waterArrow);
							tileArrow.TransitionOut();
						}
					}
					else if(step == 3)
					{
						UILogic.instance.CenterCamera(true);
	                    UILogic.instance.ZoomToMin(true);
	                    
						if(!nutrientsPanel.activeSelf)
						{
							nutrientsPanel.TransitionIn();
							TileLogic.instance.InteractiveTiles(false);
							TileLogic.instance.tutorialRoot2.interactive = true;
							TileLogic.instance.tutorialNutrients.interactive = true;
							nutrientsHideButton.SetActive(SaveData.HasGameCompleted());
						}
						
						// Guides in order: while the second root tile is empty the arrows point at
						// it and at the root option, afterwards at the nutrient tile and the
						// extractor option.
						if(TileLogic.instance.tutorialRoot2.type == TileType.EMPTY)
						{
							if(!UILogic.instance.buildMenu.gameObject.activeSelf)
							{
								SetArrowPosition(TileLogic.instance.tutorialRoot2.transform.position);
								
								rootArrow.TransitionOut();
							}
							else
							{
								ActivateBuildArrow(rootArrow);
								tileArrow.TransitionOut();
							}
							
							nutrientsArrow.TransitionOut();
						}
						else
						{
							if(!UILogic.instance.buildMenu.gameObject.activeSelf)
							{
								SetArrowPosition(TileLogic.instance.tutorialNutrients.transform.position);

								nutrientsArrow.TransitionOut();
							}
							else
							{
								ActivateBuildArrow(nutrientsArrow);
								tileArrow.TransitionOut();
							}
							
							rootArrow.TransitionOut();
						}
					}
					else if(step == 4)
					{
						if(!collectPanel.activeSelf)
						{
							// Only zooms out, to half of zoomMax: with zoomMax 10 a size of 3 goes
							// to 5, while a size of 7 is left alone.
							if(UILogic.instance.cameraLogic.cam.orthographicSize < UILogic.instance.cameraLogic.zoomMax/2)
							{
								UILogic.instance.cameraLogic.ZoomCamera(UILogic.instance.cameraLogic.zoomMax/2, UILogic.instance.config.interactiveSpeedZoom);
							}
							
							collectPanel.TransitionIn();
	                        collectHideButton.SetActive(SaveData.HasGameCompleted());
						}
					}
					else if (step == 5)
					{
						if(!enemyPanel.activeSelf)
						{
							enemyPanel.TransitionIn();
							UILogic.instance.buildMenu.Hide();
						}
					}
					else if(step == 6 && showObjective)
					{
						if(!objectivePanel.activeSelf)
						{
							objectivePanel.TransitionIn();
							
						}
	                    
	                    // Each frame the whole tile grid is scanned, outer index first, and the
	                    // next objective arrow is moved onto every SEEDER_AVAILABLE tile, so the
	                    // list needs an entry for each such tile. Arrows past the last match keep
	                    // their previous state.
	                    int arrowIndex = 0;

	                    if(TileLogic.instance.tiles != null)
	                    {
	                        for (int i = 0; i < TileLogic.instance.tiles.Length; i++)
	                        {
	                            if (TileLogic.instance.tiles[i] != null)
	                            {
	                                for (int j = 0; j < TileLogic.instance.tiles[i].Length; j++)
	                                {
	                                    if (TileLogic.instance.tiles[i][j].type == TileType.SEEDER_AVAILABLE)
	                                    {
	                                        objectiveArrows[arrowIndex].transform.position = Camera.main.WorldToScreenPoint(TileLogic.instance.tiles[i][j].transform.position);
	                                        
	                                        if(!objectiveArrows[arrowIndex].activeSelf)
	                                        {
	                                            objectiveArrows[arrowIndex].TransitionIn();
	                                        }
	                                        
	                                        arrowIndex ++;
	                                    }
	                                }
	                            }
	                        }
	                    }
					}
					else if(step == 7 && LevelLogic.instance.unlockedStructures.barracks && !unlockPanel.activeSelf)
					{
						// Step 7 waits until barracks are unlocked, then shows the unlock panel
						// once.
						unlockPanel.TransitionIn();
					}
				}
				else
				{
	                // With the level AI enabled the tutorial is abandoned: step 8 makes the next
	                // Update hide this object, and the game is unpaused.
	                step = 8;
	                HidePanels();
	                LevelLogic.instance.Pause(false, false);
	            }
			}
		}

        /// <summary>
        /// Leaving the intro either starts the guided steps at step 1 or, when the tutorial should
        /// not be shown, jumps straight to step 7; in both cases the game is unpaused.
        /// </summary>
        public void IntroContinueButton()
        {
            InputManager.instance.uiClicked = true;
			UILogic.instance.PlaySound("click");

			if (SaveData.ShouldShowTutorial())
            {
                step ++;
            }
            else
            {
                step = 7;
            }
            HidePanels();
            LevelLogic.instance.Pause(false, false);
        }
        
        /// <summary>
        /// Moves forward exactly one step; the next frame's ShowPanels opens the panel for it.
        /// </summary>
        public void ContinueButton()
		{
			InputManager.instance.uiClicked = true;
			UILogic.instance.PlaySound("click");
			
			step ++;
			HidePanels();
		}

		/// <summary>
		/// Skips to step 7, which unlocks all four structures, while the unlock panel can still
		/// appear later. wasIntro is read before step is overwritten because only leaving the intro
		/// needs the unpause, as in IntroContinueButton.
		/// </summary>
		public void HideTutorial()
		{
			InputManager.instance.uiClicked = true;
			UILogic.instance.PlaySound("click");

            bool wasIntro = step == 0;

			step = 7;
			HidePanels();

			if (wasIntro)
				LevelLogic.instance.Pause(false, false);
		}
	}
}
