/*
 * Acts as the central UI hub, reached through the static instance: other code gets panels, the
 * build menu, camera helpers and sounds from UILogic.instance. Awake stores the instance and
 * caches the LevelCameraLogic on the main camera, which Init and the camera helpers rely on. Init
 * resets the UI for a level by showing the loading panel, initializing and hiding the other
 * panels, resetting the camera, applying the mute setting and starting music. PlaySound maps short
 * names to a clip, a volume and a source object.
 */
using UnityEngine;
using System.Collections.Generic;
using Base;

namespace Game
{
	public class UILogic : BaseMonoBehaviour
	{
		public ConfigUI config;
		
		public Canvas mainCanvas;
		public GameObject prefabEnergyFillBar;
		public GameObject prefabHealthFillBar;
		public GameObject prefabProgressFillBar;
		public GameObject prefabSeederBlast;
		
		public GameObject pauseButton;
		public PausePanelLogic pausePanel;
		public DefeatPanelLogic defeatPanel;
		public VictoryPanelLogic victoryPanel;
		public ResourcePanelLogic resourcePanel;
		public NotificationPanelLogic notificationPanel;
		public LoadingPanelLogic loadingPanel;
		public SpawnPanelLogic spawnPanel;
		public BuildMenu buildMenu;
		
		public MainMenuPanelLogic mainMenuPanel;
		public TutorialPanelLogic tutorialPanel;
        public WarningPanelLogic warningPanel;
        public SeederReminderLogic seederReminderPanel;

		public AudioClip backgroundMusic;
		public AudioClip clickSound;
		public AudioClip buildSound;
		public AudioClip destroySound;
		public AudioClip unlockSound;
		public AudioClip shootSound;
		public AudioClip blastSound;
		public AudioClip eatSound;
		public AudioClip spawnBarracksSound;
		public AudioClip alertSound;
		public AudioClip expandSound;
		public AudioClip winSound;

		[HideInInspector]
		public LevelCameraLogic cameraLogic;

        /// <summary>
        /// Assigned in Awake, so the most recently awakened UILogic is the one everything else
        /// reaches.
        /// </summary>
        public static UILogic instance = null;
        
		void Awake()
		{
			instance = this;
			cameraLogic = Camera.main.GetComponent<LevelCameraLogic>();
		}

        /// <summary>
        /// Only the loading panel is left visible; every other panel, the pause button and the
        /// build menu are hidden.
        /// </summary>
        public void Init()
		{
			loadingPanel.Show(true);
			notificationPanel.Init();
			tutorialPanel.Init();
			warningPanel.Init();
            seederReminderPanel.Init();

            pausePanel.Show(false);
			defeatPanel.Show(false);
			victoryPanel.Show(false);
			tutorialPanel.Show(false);
			spawnPanel.Show(false);
			resourcePanel.Show(false);
			mainMenuPanel.Show(false);
			notificationPanel.Show(false);
			warningPanel.Show(false);
			pauseButton.TransitionOut();
			buildMenu.Hide();
            
            cameraLogic.ResetCamera();

            // Mute sounds if setting is enabled
            if (SaveData.GetSettingsData().muteSounds)
            {
                SoundManager.instance.MuteMaster(true, true);   
            }

			PlayMusic();
		}
		
		public void UpdateColors()
		{
			resourcePanel.UpdateColors();
			buildMenu.descriptionPanel.UpdateColors();
		}
		
		public void PauseButton()
		{
			InputManager.instance.uiClicked = true;
			PlaySound("click");
			LevelLogic.instance.Pause(true, true);
		}

		/// <summary>
		/// Moves to the centre tile's x and y but keeps the camera's own z. Immediate passes a
		/// speed of 0, otherwise config.interactiveSpeed is used. Nothing happens without a centre
		/// tile.
		/// </summary>
		public void CenterCamera(bool immediate)
		{
			if(TileLogic.instance.centerTile != null)
				cameraLogic.MoveCamera(new Vector3(TileLogic.instance.centerTile.transform.position.x, TileLogic.instance.centerTile.transform.position.y, Camera.main.transform.position.z), immediate?0:config.interactiveSpeed);
		}
		/// <summary>
		/// Same speed rule as CenterCamera, using interactiveSpeedZoom and the camera's minimum
		/// zoom.
		/// </summary>
		public void ZoomToMin(bool immediate)
		{
			cameraLogic.ZoomCamera(cameraLogic.zoomMin, immediate?0:config.interactiveSpeedZoom);
		}

		public void PlayMusic()
		{
			SoundManager.instance.PlayMusic(backgroundMusic, config.musicVolume, true);
		}
		
		/// <summary>
		/// Unknown names only log a message. Click, build, unlock, spawnBarracks, expand, alert and
		/// win play from this object; destroy and blast play from the TileLogic object. Shoot and
		/// eat go through SoundManager.PlaySound on the UnitLogic object instead of a one-shot.
		/// </summary>
		public void PlaySound(string sound)
		{
			switch(sound)
			{
				case "click":
					SoundManager.instance.PlayOneShotSound(gameObject, clickSound, config.UIVolume);
					break;
				case "build":
					// Build plays at a quarter of UI volume, e.g. 0.2 when UIVolume is 0.8.
					SoundManager.instance.PlayOneShotSound(gameObject, buildSound, config.UIVolume/4);
					break;
				case "destroy":
					SoundManager.instance.PlayOneShotSound(TileLogic.instance.gameObject, destroySound, config.tileVolume);
					break;
				case "unlock":
					SoundManager.instance.PlayOneShotSound(gameObject, unlockSound, config.UIVolume);
					break;
                    
				case "shoot":
					SoundManager.instance.PlaySound(UnitLogic.instance.gameObject, shootSound, config.unitVolume, false);
					break;
				case "blast":
					SoundManager.instance.PlayOneShotSound(TileLogic.instance.gameObject, blastSound, config.UIVolume);
					break;
				case "eat":
					SoundManager.instance.PlaySound(UnitLogic.instance.gameObject, eatSound, config.unitVolume, false);
					break;
                case "spawnBarracks":
					SoundManager.instance.PlayOneShotSound(gameObject, spawnBarracksSound, config.alertVolume);
					break;
                case "expand":
					SoundManager.instance.PlayOneShotSound(gameObject, expandSound, config.alertVolume);
					break;
				case "alert":
					SoundManager.instance.PlayOneShotSound(gameObject, alertSound, config.alertVolume);
					break;
				case "win":
					// The win sound uses the music volume rather than the UI volume.
					SoundManager.instance.PlayOneShotSound(gameObject, winSound, config.musicVolume);
					break;
				default:
					Debug.Log("Can't find sound");
					break;
			}
		}
	}
}
