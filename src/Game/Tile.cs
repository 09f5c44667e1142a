/*
 * Models one grid cell whose type decides its faction tag, health, visuals and attached behaviour
 * component. TransformTileTo updates LevelLogic's build counters and win, lose and unlock events.
 * StartTransform then resets the tag, the friendly and enemy lists, health and the Protector,
 * Barracks or DarkBarracks component. TransformNow refreshes connections and terrain, then runs
 * the layers' in or out animation, which ends two seconds later or at once. Each frame, friendly
 * tiles decay while cut off from a seeder and regenerate while connected. Press, CanBuild and
 * Build drive the build menu, and TakeDamage turns a tile to EMPTY when its health hits zero.
 */
using System.Collections;
using System.Collections.Generic;
using Base;
using UnityEngine;

namespace Game
{
	public class Tile : GameElement
	{
		#region Layers

		public LayerStructure structureLayer;

		public List<LayerRoot> rootLayer = new List<LayerRoot> ();

		public LayerTerrain terrainLayer;

		public LayerResource resourcesLayer;

		public LayerTrunk trunkLayer;

		#endregion

		#region Public Fields

		[HideInInspector]
		public TileType type;

		[HideInInspector]
		public int posX;
		[HideInInspector]
		public int posY;

		[HideInInspector]
		public bool inRoad;

		[HideInInspector]
		public bool inCoreRoad;

		[HideInInspector]
		public Tile closestCoreRoad;

		[HideInInspector]
		public bool firstConstructed = true;

		[HideInInspector]
		public bool expanded;

		[HideInInspector]
		public bool connectedToSeeder;

		[HideInInspector]
		public int order;

		[HideInInspector]
		public Dictionary<Tile, Tile> nextTileTo = new Dictionary<Tile, Tile> ();

		/// <summary>
		/// regenerationTime only advances once regenerationWait passes regeneration_wait. Any
		/// positive damage in TakeDamage sets regenerationWait back to 0, so healing pauses after
		/// each hit.
		/// </summary>
		float regenerationTime;
		float regenerationWait;

		float decayTime;

		[HideInInspector]
		public bool interactive = true;

		[HideInInspector]
		public DarkBarracks darkBarracks;

		[HideInInspector]
		public Protector protector;

		[HideInInspector]
		public Barracks barracks;

		/// <summary>
		/// Countdown started after an off-screen damage alert. No new alert is raised for this tile
		/// until it reaches zero.
		/// </summary>
		float damageAlerted;

		#endregion

		private void Update ()
		{
			if (alive && LevelLogic.instance.gameStarted) {
				if (damageAlerted > 0)
					damageAlerted -= (LevelLogic.instance.gameStarted ? Time.deltaTime : 0);

				// A friendly, non-altar tile that is not connected to a seeder loses decay_amount
				// times maxHealth every decay_cycle. For example, 0.1 times 50 takes 5 health per
				// cycle.
				if (health > 0 && tag == "Friendly" && type != TileType.ALTAR && !connectedToSeeder) {
					decayTime += (LevelLogic.instance.gameStarted ? Time.deltaTime : 0);

					if (decayTime >= LevelLogic.instance.config.decay_cycle) {
						TakeDamage (LevelLogic.instance.config.decay_amount * this.maxHealth, null);
						decayTime -= LevelLogic.instance.config.decay_cycle;

					}
				} else if (health < maxHealth && tag == "Friendly" && type != TileType.ALTAR && connectedToSeeder) {
					// Healing works the same way in reverse, but only after the wait since the
					// last hit has passed.
					regenerationWait += (LevelLogic.instance.gameStarted ? Time.deltaTime : 0);
					if (regenerationWait > LevelLogic.instance.config.regeneration_wait) {
						regenerationTime += (LevelLogic.instance.gameStarted ? Time.deltaTime : 0);

						if (regenerationTime >= LevelLogic.instance.config.regeneration_cycle) {
							// Negative damage heals. TakeDamage caps health at maxHealth and skips
							// the regeneration-wait reset because the damage is not positive.
							TakeDamage (-LevelLogic.instance.config.regeneration_amount * this.maxHealth, null);
							regenerationTime -= LevelLogic.instance.config.regeneration_cycle;
						}
					}
				} else {
					// Neither timer runs here, so both restart from zero. regenerationWait is kept
					// and only cleared by damage.
					decayTime = 0;
					regenerationTime = 0;
				}
			}
		}

		/// <summary>
		/// The structure draws one above the trunk, and StartTransform places particles at order +
		/// 2, above both.
		/// </summary>
		public void SetOrderInLayer (int order)
		{
			this.order = order;
			trunkLayer.GetComponent<SpriteRenderer> ().sortingOrder = order;
			structureLayer.GetComponent<SpriteRenderer> ().sortingOrder = order + 1;
		}

		public void TransformTileTo (TileType newType, bool immediate)
		{
			// Transforming to the current type does nothing, so no counter changes twice.
			if (newType != this.type) {
				if (newType == TileType.EMPTY) {
					
					// When a tile is destroyed, losing the SAGE shows the defeat panel. Seeder and
					// extractor spots revert to their _AVAILABLE type instead of EMPTY, so they
					// can be built on again.
					if (type == TileType.SAGE) {
						UILogic.instance.defeatPanel.Show (true);
					} else if (type == TileType.ALTAR) {
						LevelLogic.instance.constructed.altars--;
					} else if (type == TileType.SEEDER) {
						LevelLogic.instance.constructed.seeders--;
						newType = TileType.SEEDER_AVAILABLE;			
					} else if (type == TileType.WATER_EXTRACTOR) {
						LevelLogic.instance.constructed.water--;
						newType = TileType.WATER_AVAILABLE;		
					} else if (type == TileType.NUTRIENT_EXTRACTOR) {
						LevelLogic.instance.constructed.nutrients--;
						newType = TileType.NUTRIENT_AVAILABLE;		
					} else if (type == TileType.DARK_BARRACKS) {
						ColorLogic.instance.changed = true;
						LevelLogic.instance.constructed.darkBarracks--;

						// Victory needs the spawned dark barracks to have reached arriveList.Count
						// and no dark barracks left standing.
						if (LevelLogic.instance.darkkBarracksSpawned >= LevelLogic.instance.arriveList.Count && LevelLogic.instance.constructed.darkBarracks <= 0)
							UILogic.instance.victoryPanel.Show (true);
					} else if (type == TileType.PROTECTOR) {
						ColorLogic.instance.changed = true;
						LevelLogic.instance.constructed.protectors--;		
					} else if (type == TileType.ROOTS) {
						LevelLogic.instance.constructed.roots--;		
					}else if (type == TileType.BARRACKS) {
						ColorLogic.instance.changed = true;
						LevelLogic.instance.constructed.barracks--;		
					}
				} else if (newType == TileType.SAGE) {
					
				} else if (newType == TileType.ALTAR) {
				
					// Counters only go up for non-immediate builds, while the removals above count
					// down whatever the immediate flag says.
					if (!immediate)
						LevelLogic.instance.constructed.altars++;
				
				} else if (newType == TileType.SEEDER) {
				
					if (!immediate) {
						LevelLogic.instance.constructed.seeders++;
						// maxSeeders records the highest seeder count reached, and the analytics
						// event fires only when a new peak is set.
						if (LevelLogic.instance.constructed.seeders > LevelLogic.instance.maxSeeders) {
							LevelLogic.instance.maxSeeders = LevelLogic.instance.constructed.seeders;
							AnalyticsManager.BuildSeeder ();
						}

						UILogic.instance.seederReminderPanel.ResetTime ();

					}

					// firstConstructed limits the seeder blast to the first time this tile becomes
					// a seeder.
					if (this.firstConstructed && !immediate) {
						SeederBlast sb = GameObject.Instantiate (UILogic.instance.prefabSeederBlast).GetComponent<SeederBlast> ();

						sb.transform.position = this.transform.position;

						this.firstConstructed = false;
					}

					if (!LevelLogic.instance.unlockedStructures.barracks && LevelLogic.instance.constructed.seeders >= LevelLogic.instance.config.barracks_seedersNeeded)
						StartCoroutine ("UnlockEffect");

				} else if (newType == TileType.WATER_EXTRACTOR) {
				
					if (!immediate)
						LevelLogic.instance.constructed.water++;
				
				} else if (newType == TileType.NUTRIENT_EXTRACTOR) {
				
					if (!immediate)
						LevelLogic.instance.constructed.nutrients++;
				
				} else if (newType == TileType.PROTECTOR) {
				
					ColorLogic.instance.changed = true;
				
					if (!immediate) {
						LevelLogic.instance.constructed.protectors++;

						// The tutorial objective countdown starts when the count reaches exactly
						// one, that is, on the first protector.
						if (LevelLogic.instance.constructed.protectors == 1) {
							UILogic.instance.tutorialPanel.StartObjectiveCountdown ();
						}
					}
				
				} else if (newType == TileType.ROOTS) {
				
					if (!immediate)
						LevelLogic.instance.constructed.roots++;
				
				} else if (newType == TileType.DARK_BARRACKS) {
				
					ColorLogic.instance.changed = true;
				
					if (!immediate)
						LevelLogic.instance.constructed.darkBarracks++;
				} else if (newType == TileType.BARRACKS) {
					
					ColorLogic.instance.changed = true;
					
					if (!immediate)
						LevelLogic.instance.constructed.barracks++;
				}
	
				// This runs for every real type change, including the SAGE branch, which itself
				// changes no counters.
				StartTransform (newType, immediate);
			}
		}

		private void StartTransform (TileType newType, bool immediate)
		{
			// The old type is kept so the death particles below can match what was removed.
			TileType lastType = this.type;
			this.type = newType;

			bool build = true;

			// The tile is untagged, marked dead and taken out of both unit lists before the
			// branches below re-add it. This keeps it in at most one list.
			this.gameObject.tag = "Untagged";

			this.alive = false;

			this.hasProgress = false;
			this.blockedBy = null;

			UnitLogic.instance.activeEnemies.Remove (this);
			UnitLogic.instance.activeFriendlies.Remove (this);

			if (newType == TileType.DARK_BARRACKS) {
		
				this.gameObject.tag = "Enemy";
				UnitLogic.instance.activeEnemies.Add (this);

				this.alive = true;

				if (!immediate)
					ParticleLogic.instance.GetDarkTreeBirth (this.transform, order + 2);

			} else if (newType == TileType.SEEDER ||
			           newType == TileType.WATER_EXTRACTOR ||
			           newType == TileType.NUTRIENT_EXTRACTOR ||
			           newType == TileType.PROTECTOR ||
				   	   newType == TileType.BARRACKS ||
			           newType == TileType.ROOTS ||
			           newType == TileType.SAGE ||
			           newType == TileType.ALTAR
			           ) {
		
				this.gameObject.tag = "Friendly";
				UnitLogic.instance.activeFriendlies.Add (this);

				this.alive = true;

				if (!immediate) {
					switch (newType) {
					case TileType.SEEDER:
					case TileType.SAGE:
						ParticleLogic.instance.GetTreeBirth (this.transform, UILogic.instance.config.seederColor, order + 2);
						break;
					case TileType.WATER_EXTRACTOR:
						ParticleLogic.instance.GetTreeBirth (this.transform, ColorLogic.instance.configColor.waterExtractorColor, order + 2);
						break;
					case TileType.NUTRIENT_EXTRACTOR:
						ParticleLogic.instance.GetTreeBirth (this.transform, ColorLogic.instance.configColor.nutrientsExtractorColor, order + 2);
						break;
					case TileType.PROTECTOR:
						ParticleLogic.instance.GetTreeBirth (this.transform, ColorLogic.instance.configColor.protectorColor, order + 2);
						break;
					case TileType.BARRACKS:
						ParticleLogic.instance.GetTreeBirth (this.transform, ColorLogic.instance.configColor.barrakcsColor, order + 2);
						break;
					}
				}
			
			} else {
				// EMPTY and _AVAILABLE types count as teardown. The out animation runs, and the
				// death particles are picked by the previous type.
				build = false;

				if (!immediate) {
					switch (lastType) {
					case TileType.SEEDER:
					case TileType.SAGE:
						ParticleLogic.instance.GetTreeDeath (this.transform, UILogic.instance.config.seederColor, order + 2);
						break;
					case TileType.WATER_EXTRACTOR:
						ParticleLogic.instance.GetTreeDeath (this.transform, ColorLogic.instance.configColor.waterExtractorColor, order + 2);
						break;
					case TileType.NUTRIENT_EXTRACTOR:
						ParticleLogic.instance.GetTreeDeath (this.transform, ColorLogic.instance.configColor.nutrientsExtractorColor, order + 2);
						break;
					case TileType.PROTECTOR:
						ParticleLogic.instance.GetTreeDeath (this.transform, ColorLogic.instance.configColor.protectorColor, order + 2);
						break;
					case TileType.BARRACKS:
						ParticleLogic.instance.GetTreeDeath (this.transform, ColorLogic.instance.configColor.barrakcsColor, order + 2);
						break;
					case TileType.DARK_BARRACKS:
						ParticleLogic.instance.GetDarkTreeDeath (this.transform, order + 2);
						break;
					}
				}
			}

			// Each old behaviour component is destroyed on every transform; the switch below
			// attaches a fresh one when the new type needs it.
			if (protector != null) {
				Destroy (protector);
			}

			if (barracks != null) {
				Destroy (barracks);
			}	
			
			if (darkBarracks != null) {
				Destroy (darkBarracks);
			}

			switch (type) {
			case TileType.SAGE:
				this.health = LevelLogic.instance.config.sage_life;
				break;
			case TileType.ROOTS:
				this.health = LevelLogic.instance.config.roots_life;
				break;
			case TileType.ALTAR:
				this.health = LevelLogic.instance.config.altar_life;
				break;
			case TileType.SEEDER:
				this.health = LevelLogic.instance.config.seeder_life;
				break;
			case TileType.WATER_EXTRACTOR:
				this.health = LevelLogic.instance.config.waterExtractor_life;
				break;
			case TileType.NUTRIENT_EXTRACTOR:
				this.health = LevelLogic.instance.config.nutrientsExtractor_life;
				break;
			case TileType.PROTECTOR:
				this.health = LevelLogic.instance.config.protector_life;

				this.protector = this.gameObject.AddComponent<Protector> ();

				break;
			case TileType.BARRACKS:
				this.health = LevelLogic.instance.config.barracks_life;
				this.barracks = this.gameObject.AddComponent<Barracks> ();
				this.hasProgress = true;	

				break;
			case TileType.DARK_BARRACKS:
				this.health = LevelLogic.instance.config.darkBarracks_life;
				this.darkBarracks = this.gameObject.AddComponent<DarkBarracks> ();
				this.hasProgress = true;	
			
				break;

			// Non-structure types get 1 health. The line below then makes every transform start at
			// full health.
			default:
				this.health = 1;
				break;
			}

			this.maxHealth = this.health;

			TransformNow (build, immediate);
		}

		public void TransformNow (bool build, bool immediate)
		{
			if (!immediate) {
				// Only animated transforms rebuild the seeder network and redraw the terrain of
				// this tile and its four neighbours.
				TileLogic.instance.UpdateConnection ();

				UpdateNearTerrains ();

				TileLogic.instance.UpdateTerrains ();
			}

			// Stopping both pending waits stops a two-second timer from a previous transform from
			// ending this newer one.
			StopCoroutine ("WaitOut");
			StopCoroutine ("WaitIn");
	
			if (build)
				StartTransformIn (immediate);
			else
				StartTransformOut (immediate);
		}

		private void UpdateNearTerrains ()
		{
			terrainLayer.UpdateTerrain ();

			Tile tNear = TileLogic.instance.GetTile (this.posX - 1, this.posY);
			if (tNear != null)
				tNear.terrainLayer.UpdateTerrain ();

			tNear = TileLogic.instance.GetTile (this.posX + 1, this.posY);

			if (tNear != null)
				tNear.terrainLayer.UpdateTerrain ();

			tNear = TileLogic.instance.GetTile (this.posX, this.posY - 1);

			if (tNear != null)
				tNear.terrainLayer.UpdateTerrain ();

			tNear = TileLogic.instance.GetTile (this.posX, this.posY + 1);

			if (tNear != null)
				tNear.terrainLayer.UpdateTerrain ();
		}


		#region Transform Out

		private void StartTransformOut (bool immediate)
		{
			resourcesLayer.UpdateResource ();
			structureLayer.StartTransformOut ();
			trunkLayer.StartTransformOut ();

			foreach (LayerRoot l in rootLayer) {
				l.StartTransformOut (true);	
			}

			// Coroutines cannot start on an inactive object, so inactive or immediate tiles finish
			// the animation at once.
			if (gameObject.activeSelf && !immediate) {
				StartCoroutine ("WaitOut");
			} else {
				EndTransformOut ();
			}
		}

		private IEnumerator WaitOut ()
		{
			yield return new WaitForSeconds (2f);

			EndTransformOut ();
		}

		private void EndTransformOut ()
		{
			structureLayer.EndTransformOut ();
			trunkLayer.EndTransformOut ();

			foreach (LayerRoot l in rootLayer) {
				l.EndTransformOut (true);	
			}
		}

		#endregion

		#region Transform In

		private void StartTransformIn (bool immediate)
		{
			resourcesLayer.UpdateResource ();
			structureLayer.StartTransformIn ();
			trunkLayer.StartTransformIn ();

			foreach (LayerRoot l in rootLayer) {
				l.StartTransformIn (true);	
			}

			if (gameObject.activeSelf && !immediate) {
				StartCoroutine ("WaitIn");
			} else {
				EndTransformIn ();
			}
		}

		private IEnumerator WaitIn ()
		{
			yield return new WaitForSeconds (2f);

			EndTransformIn ();
		}

		private void EndTransformIn ()
		{
			structureLayer.EndTransformIn ();
			trunkLayer.EndTransformIn ();
		
			foreach (LayerRoot l in rootLayer) {
				l.EndTransformIn (true);	
			}
		}

		#endregion


		public void Press ()
		{
			
			if (interactive) {
				// The build menu opens when the camera allows presses, the tile is selectable and
				// connected, and the menu is not already showing this tile. Otherwise a press just
				// closes an open menu.
				if (UILogic.instance.cameraLogic.canPress && CanSelect () && IsConnected() && UILogic.instance.buildMenu.currentTile != this) {
					UILogic.instance.PlaySound ("click");
					UILogic.instance.buildMenu.Show (this);
				} else if (UILogic.instance.buildMenu.gameObject.activeSelf) {
					UILogic.instance.PlaySound ("click");
					UILogic.instance.buildMenu.Hide ();
				}
			}
		}

		public bool CanSelect ()
		{
			return this.type == TileType.EMPTY || 
				this.type == TileType.SEEDER_AVAILABLE || 
				this.type == TileType.WATER_AVAILABLE ||
				this.type == TileType.NUTRIENT_AVAILABLE; 
		}    

		/// <summary>
		/// Returns 0 when the build is not allowed here, 1 when it is allowed but unaffordable, and
		/// 2 when it is allowed and affordable. For example, PROTECTOR on a connected EMPTY tile
		/// without enough resources returns 1.
		/// </summary>
		public int CanBuild (TileType newType)
		{
			if (IsConnected ()) {
				switch (type) {
				case TileType.EMPTY:
					if (newType == TileType.ROOTS ||
					    newType == TileType.PROTECTOR ||
						newType == TileType.BARRACKS) {
						if (ResourceLogic.instance.HaveEnoughToBuyTile (newType))
							return 2;
						else
							return 1;
					} 
					break;
				case TileType.WATER_AVAILABLE:

					if(newType == TileType.WATER_EXTRACTOR){
						if (ResourceLogic.instance.HaveEnoughToBuyTile (newType))
							return 2;
						else
							return 1;
					}
						break;
				case TileType.NUTRIENT_AVAILABLE:
	
					if(newType == TileType.NUTRIENT_EXTRACTOR){
						if (ResourceLogic.instance.HaveEnoughToBuyTile (newType))
							return 2;
						else
							return 1;
					}
						break;
				case TileType.SEEDER_AVAILABLE:

					if(newType == TileType.SEEDER){
						if (ResourceLogic.instance.HaveEnoughToBuyTile (newType))
							return 2;
						else
							return 1;
					}	
						break;
				default:
					break;
				}
			}

			return 0;
		}

		/// <summary>
		/// Returns true when this tile or one of its four edge neighbours qualifies. In friendly
		/// mode that means connectedToSeeder; otherwise it means carrying the Enemy tag. The index
		/// checks against tilesX and tilesY skip neighbours off the grid.
		/// </summary>
		public bool IsConnected (bool friendly = true)
		{
			bool l1 = false, l2 = false, l3 = false, l4 = false;
			bool mS = false;

			if (friendly) {

				if (this.posX > 0)
					l3 = TileLogic.instance.GetTile (this.posX - 1, this.posY).connectedToSeeder;

				if (this.posX < LevelLogic.instance.config.tilesX - 1)
					l4 = TileLogic.instance.GetTile (this.posX + 1, this.posY).connectedToSeeder;

				if (this.posY > 0)
					l2 = TileLogic.instance.GetTile (this.posX, this.posY - 1).connectedToSeeder;

				if (this.posY < LevelLogic.instance.config.tilesY - 1)
					l1 = TileLogic.instance.GetTile (this.posX, this.posY + 1).connectedToSeeder;


				mS = this.connectedToSeeder;
	
			} else {
				
				string checkTag = "Enemy";

				if (this.posX > 0)
					l3 = TileLogic.instance.GetTile (this.posX - 1, this.posY).tag == checkTag;

				if (this.posX < LevelLogic.instance.config.tilesX - 1)
					l4 = TileLogic.instance.GetTile (this.posX + 1, this.posY).tag == checkTag;

				if (this.posY > 0)
					l2 = TileLogic.instance.GetTile (this.posX, this.posY - 1).tag == checkTag;

				if (this.posY < LevelLogic.instance.config.tilesY - 1)
					l1 = TileLogic.instance.GetTile (this.posX, this.posY + 1).tag == checkTag;
			
				mS = this.gameObject.tag == checkTag;
			}


			return l1 || l2 || l3 || l4 || mS;
		}

		/// <summary>
		/// Resources are spent before the transform, and an unaffordable request returns false with
		/// nothing changed. Roots are built without the build sound.
		/// </summary>
		public bool Build (TileType newType)
		{
			if (ResourceLogic.instance.HaveEnoughToBuyTile (newType)) {
				ResourceLogic.instance.BuyTile (newType);

				TransformTileTo (newType, false);
				if(newType != TileType.ROOTS)
					SoundManager.instance.PlayOneShotSound (UILogic.instance.gameObject, UILogic.instance.buildSound, UILogic.instance.config.UIVolume);

				return true;
			} else {
				return false;
			}
		}

		public override void TakeDamage (float damage, GameElement source)
		{
			// Dead or zero-health tiles ignore damage and healing alike.
			if (alive && health > 0) {

				health -= damage;

				if (damage > 0) {
					regenerationWait = 0;
					// Alerts are raised only for friendly tiles off camera and outside the
					// throttle. A protector alerts only below percentDamageNotification of its
					// max, so at 0.5 and max 100 it alerts under 50 health.
					if (!Utility.InCamera (transform.position) 
						&& tag == "Friendly" 
						&& damageAlerted <= 0
						&& (type != TileType.PROTECTOR || health < maxHealth*UILogic.instance.config.percentDamageNotification)) {
	
						CreateAlertNotification ();

						damageAlerted = UILogic.instance.config.waitDamageNotification;
					}
				}
	
				if (health > maxHealth) {
					health = maxHealth;
				}
	
				// Health is clamped to zero, friendly losses are tallied, and the tile reverts
				// through TransformTileTo. A seeder therefore becomes SEEDER_AVAILABLE, not EMPTY.
				if (health <= 0) {
					
					health = 0;
					alive = false;
					blockedBy = null;

					UILogic.instance.PlaySound ("destroy");

					if(tag == "Friendly"){
						LevelLogic.instance.endStats.structuresLosts++;
					}

					TransformTileTo (TileType.EMPTY, false);

	
				}



				UpdateHealthBar ();

				UpdateProgressBar ();
			}
		}

		private void CreateAlertNotification(){
			AlertMarker a = GameObject.Instantiate (UILogic.instance.notificationPanel.alertMarkerPrefab).GetComponent<AlertMarker> ();

			UILogic.instance.notificationPanel.AddAlertMarker (a);

			a.SetTarget (this);

			UILogic.instance.PlaySound ("alert");
		}

		public void UpdateColors ()
		{
			foreach (LayerRoot r in rootLayer) {
				r.UpdateColors ();
			}		

			structureLayer.UpdateColors ();
			trunkLayer.UpdateColors ();
			terrainLayer.UpdateColors ();
			resourcesLayer.UpdateColors ();
		}

		/// <summary>
		/// Passes the result of a target search to this tile's Protector. Tiles without one ignore
		/// it.
		/// </summary>
		public override void SetTarget(GameElement t){
			if (protector != null) {
				protector.SetTarget (t);
			}
		}

		/// <summary>
		/// Returns the cycle timer of whichever behaviour component exists, checking protector
		/// first, and 0 when the tile has none.
		/// </summary>
		public float GetTime(){
			if (protector != null) {
				return protector.time;
			} else if (darkBarracks != null) {
				return darkBarracks.time;
			} else if (barracks != null) {
				return barracks.time;
			} else
				return 0;
		}

	
	
		/// <summary>
		/// After 1.5 seconds it fires a blast on every other seeder, one per second, then one at
		/// the centre tile. A second later barracks are unlocked, and the unlock sound plays a
		/// second after that.
		/// </summary>
		IEnumerator UnlockEffect ()
		{
			yield return new WaitForSeconds (1.5f);
			
			if (TileLogic.instance.tiles != null) {
				for (int i = 0; i < TileLogic.instance.tiles.Length; i++) {
				
					if (TileLogic.instance.tiles [i] != null) {
					
						for (int j = 0; j < TileLogic.instance.tiles [i].Length; j++) {
							Tile t = TileLogic.instance.tiles [i] [j];
							// The tile that triggered the unlock is skipped because it already got
							// its own blast when it became a seeder.
							if (t != this && t.type == TileType.SEEDER) {
								SeederBlast sb = GameObject.Instantiate (UILogic.instance.prefabSeederBlast).GetComponent<SeederBlast> ();
								sb.kill = false;
								sb.center = false;

								sb.transform.position = t.transform.position;
								
								yield return new WaitForSeconds (1);
							}
						}
					}
				}
				
				SeederBlast sbe = GameObject.Instantiate (UILogic.instance.prefabSeederBlast).GetComponent<SeederBlast> ();

				sbe.kill = false;
				sbe.center = false;
				sbe.transform.position = TileLogic.instance.centerTile.transform.position;
			}

			yield return new WaitForSeconds (1);

			LevelLogic.instance.unlockedStructures.barracks = true;

			yield return new WaitForSeconds (1);

			UILogic.instance.PlaySound ("unlock");
		}

	}

}
