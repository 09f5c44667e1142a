/*
 * Runs the battlefield's units: object pools for soldiers, dark soldiers and dark heavies, and for
 * three bullet types. It also keeps the friendly and enemy lists that target searches scan, and
 * net spawn counts per unit type. Get methods reuse or instantiate objects and register them; the
 * Pool methods, reached through PoolUnit and PoolBullet, deactivate them and undo that
 * registration. Target requests are queued and handled one at a time by a coroutine that Update
 * starts. Init must run before any Get call, because spawnedUnits stays null until Init creates
 * it.
 */
using UnityEngine;
using Base;
using System.Collections;
using System.Collections.Generic;

namespace Game
{
	public class UnitLogic : BaseMonoBehaviour
	{
		public GameObject prefabSoldier, prefabSoldierBullet;
		public GameObject prefabDarkSoldier, prefabDarkSoldierBullet, prefabDarkHeavy;
		public GameObject prefabProtectorBullet;

		/// <summary>
		/// Soldiers join this list in GetSoldier and leave it in PoolSoldier; target searches with
		/// findEnemy false scan it.
		/// </summary>
		[HideInInspector]
		public List<GameElement> activeFriendlies = new List<GameElement>();
		/// <summary>
		/// Dark soldiers and dark heavies join this list when fetched and leave it when pooled;
		/// searches with findEnemy true scan it.
		/// </summary>
		[HideInInspector]
		public List<GameElement> activeEnemies = new List<GameElement>();
		/// <summary>
		/// Pending target searches, handled first in, first out by FindClosest.
		/// </summary>
		[HideInInspector]
		public Queue<FindTargetElement> findTargetQueue = new Queue<FindTargetElement>();
		/// <summary>
		/// True while FindClosest runs, so Update never starts a second copy.
		/// </summary>
		[HideInInspector]
		private bool lookingForTarget;

		/// <summary>
		/// Set in Awake; if several instances exist, the last one to wake wins.
		/// </summary>
		public static UnitLogic instance = null;
		/// <summary>
		/// Net count per type, raised in each Get and lowered in each Pool, so it equals the units
		/// currently out of the pool since the last Init.
		/// </summary>
		public SpawnedUnits spawnedUnits;

		public class SpawnedUnits
		{
			public int darkSoldiers;
			public int darkHeavies;
			public int soldiers;
		}

		/// <summary>
		/// One target search. A range of 0 means unlimited; otherwise the range is in tiles. With
		/// canBeBlocked false, candidates whose blockedBy is set are skipped. With onlyUnits set,
		/// only candidates with isUnit are considered.
		/// </summary>
		public class FindTargetElement
		{
			public GameElement element;
			public bool findEnemy;
			public bool canBeBlocked;
			public bool onlyUnits;
			public float range;

			public FindTargetElement(GameElement element, bool findEnemy, bool canBeBlocked, bool onlyUnits, float range)
			{
				this.element = element;
				this.findEnemy = findEnemy;
				this.canBeBlocked = canBeBlocked;
				this.onlyUnits = onlyUnits;
				this.range = range;
			}
		}

		private void Awake()
		{
			instance = this;
		}

		public void Init()
		{
			activeFriendlies = new List<GameElement>();
			activeEnemies = new List<GameElement>();
			// The coroutine was started by name, so it must be stopped by name; lookingForTarget
			// is then cleared, or Update would never restart the search.
			StopCoroutine("FindClosest");
			lookingForTarget = false;
			findTargetQueue = new Queue<FindTargetElement>();
			// Every pooled object is parented here, so this destroys inactive pooled objects too;
			// that is why the pool lists are cleared below.
			for(int i = 0, l = transform.childCount; i < l; i++)
			{
				Destroy(transform.GetChild(i).gameObject);
			}
			spawnedUnits = new SpawnedUnits();
			soldiers.Clear();
			soldiersBullets.Clear();
			darkSoldiers.Clear();
			darkSoldiersBullets.Clear();
			darkHeavies.Clear();
			protectorsBullets.Clear();
		}

		/// <summary>
		/// Rebuilds saved units through the normal Get path, so each unit is also added to the
		/// active lists and counts. A null list does nothing.
		/// </summary>
		public void PlaceLoadedUnits(List<SaveData.UnitData> unitsData)
		{
			if(unitsData != null)
			{
				GameElement newUnit = null;
				foreach(SaveData.UnitData udat in unitsData)
				{
					if(udat.type == UnitType.SOLDIER)
					{
						newUnit = GetSoldier(true);
						(newUnit as Soldier).time = udat.time;
					}
					if(udat.type == UnitType.DARK_SOLDIER)
					{
						newUnit = GetDarkSoldier(true);
						(newUnit as DarkSoldier).time = udat.time;
					}
					if(udat.type == UnitType.DARK_HEAVY)
					{
						newUnit = GetDarkHeavy(true);
						(newUnit as DarkHeavy).time = udat.time;
					}
					// Keeps the unit's current z and takes only x and y from the save.
					newUnit.transform.position = new Vector3(udat.posX, udat.posY, newUnit.transform.position.z);
					newUnit.standingTile = TileLogic.instance.GetTile(udat.tilePosX, udat.tilePosY);
					// Health is restored as a fraction; for example, a maxHealth of 200 and a
					// healthPercent of 0.5 give a health of 100.
					newUnit.health = newUnit.maxHealth * udat.healthPercent;
					newUnit.UpdateHealthBar();
				}
			}
		}

		public void Update()
		{
			// Starts the search only when work is queued and no search is already running.
			if(findTargetQueue.Count > 0 && !lookingForTarget) StartCoroutine("FindClosest");
		}

		/// <summary>
		/// Returns a bullet to the pool that matches its type, which the Get method stamped when
		/// the bullet was created.
		/// </summary>
		public void PoolBullet(Bullet b)
		{
			switch(b.type)
			{
			case BulletType.PROTECTOR:					PoolProtectorBullet(b);						break;
			case BulletType.DARK_SOLDIER:				PoolDarkSoldierBullet(b);					break;
			case BulletType.SOLDIER:					PoolSoldierBullet(b);						break;
			}
			b.StopAllCoroutines();
		}

		/// <summary>
		/// Returns a unit to its type's pool and removes it from its active list and spawn count.
		/// </summary>
		public void PoolUnit(Unit u)
		{
			switch(u.type)
			{
			case UnitType.DARK_HEAVY:				 	PoolDarkHeavy(u as DarkHeavy);				break;
			case UnitType.DARK_SOLDIER:				 	PoolDarkSoldier(u as DarkSoldier);			break;
			case UnitType.SOLDIER:						PoolSoldier(u as Soldier);					break;
			}
			u.StopAllCoroutines();
		}

		// Soldier
		private List<Soldier> soldiers = new List<Soldier>();
		private List<Bullet> soldiersBullets = new List<Bullet>();
		/// <summary>
		/// Reuses the first pooled soldier when there is one, otherwise instantiates a new one
		/// under this object so Init can later destroy it. Both paths call Init(immediate) and
		/// register the soldier.
		/// </summary>
		public Soldier GetSoldier(bool immediate)
		{
			Soldier s;
			if(soldiers.Count > 0)
			{
				s = soldiers[0];
				soldiers.Remove(s);
				s.gameObject.SetActive(true);
			}
			else
			{
				s = Instantiate(prefabSoldier).GetComponent<Soldier>();
				s.transform.parent = gameObject.transform;
			}
			s.Init(immediate);
			activeFriendlies.Add(s);
			spawnedUnits.soldiers++;
			return s;
		}
		/// <summary>
		/// Reverses GetSoldier: deactivates the soldier, pools it, unregisters it and lowers the
		/// count.
		/// </summary>
		private void PoolSoldier(Soldier s)
		{
			s.gameObject.SetActive(false);
			soldiers.Add(s);
			activeFriendlies.Remove(s);
			spawnedUnits.soldiers--;
		}

		// Dark soldier
		private List<DarkSoldier> darkSoldiers = new List<DarkSoldier>();
		private List<Bullet> darkSoldiersBullets = new List<Bullet>();
		public DarkSoldier GetDarkSoldier(bool immediate)
		{
			DarkSoldier s;
			if(darkSoldiers.Count > 0)
			{
				s = darkSoldiers[0];
				darkSoldiers.Remove(s);
				s.gameObject.SetActive(true);
			}
			else
			{
				s = Instantiate(prefabDarkSoldier).GetComponent<DarkSoldier>();
				s.transform.parent = gameObject.transform;
			}
			s.Init(immediate);
			spawnedUnits.darkSoldiers++;
			activeEnemies.Add(s);
			return s;
		}
		private void PoolDarkSoldier(DarkSoldier s)
		{
			s.gameObject.SetActive(false);
			darkSoldiers.Add(s);
			activeEnemies.Remove(s);
			spawnedUnits.darkSoldiers--;
		}

		// Dark heavy
		private List<DarkHeavy> darkHeavies = new List<DarkHeavy>();
		public DarkHeavy GetDarkHeavy(bool immediate)
		{
			DarkHeavy s;
			if(darkHeavies.Count > 0)
			{
				s = darkHeavies[0];
				darkHeavies.Remove(s);
				s.gameObject.SetActive(true);
			}
			else
			{
				s = Instantiate(prefabDarkHeavy).GetComponent<DarkHeavy>();
				s.transform.parent = gameObject.transform;
			}
			s.Init(immediate);
			spawnedUnits.darkHeavies++;
			activeEnemies.Add(s);
			return s;
		}

		private void PoolDarkHeavy(DarkHeavy s)
		{
			s.gameObject.SetActive(false);
			darkHeavies.Add(s);
			activeEnemies.Remove(s);
			spawnedUnits.darkHeavies--;
		}

		// Bullets
		public Bullet GetSoldierBullet()
		{
			Bullet b;
			if(soldiersBullets.Count > 0)
			{
				b = soldiersBullets[0];
				soldiersBullets.Remove(b);
				b.gameObject.SetActive(true);
				b.Init();
			}
			else
			{
				b = Instantiate(prefabSoldierBullet).GetComponent<Bullet>();
				b.type = BulletType.SOLDIER;
				b.transform.parent = gameObject.transform;
			}
			return b;
		}
		private void PoolSoldierBullet(Bullet s)
		{
			s.gameObject.SetActive(false);
			soldiersBullets.Add(s);
		}

		public Bullet GetDarkSoldierBullet()
		{
			Bullet b;
			if(darkSoldiersBullets.Count > 0)
			{
				b = darkSoldiersBullets[0];
				darkSoldiersBullets.Remove(b);
				b.gameObject.SetActive(true);
				b.Init();
			}
			else
			{
				b = Instantiate(prefabDarkSoldierBullet).GetComponent<Bullet>();
				b.type = BulletType.DARK_SOLDIER;
				b.transform.parent = gameObject.transform;
			}
			return b;
		}
		private void PoolDarkSoldierBullet(Bullet s)
		{
			s.gameObject.SetActive(false);
			darkSoldiersBullets.Add(s);
		}

		private List<Bullet> protectorsBullets = new List<Bullet>();
		public Bullet GetProtectorBullet()
		{
			Bullet b;
			if(protectorsBullets.Count > 0)
			{
				b = protectorsBullets[0];
				protectorsBullets.Remove(b);
				b.gameObject.SetActive(true);
				b.Init();
			}
			else
			{
				b = Instantiate(prefabProtectorBullet).GetComponent<Bullet>();
				b.type = BulletType.PROTECTOR;
				b.transform.parent = gameObject.transform;
			}
			return b;
		}
		private void PoolProtectorBullet(Bullet s)
		{
			s.gameObject.SetActive(false);
			protectorsBullets.Add(s);
		}

		// Target finder
		IEnumerator FindClosest()
		{
			// For each queued request whose element is still alive, the search scans the opposite
			// or same side's list, filters the candidates, and hands the nearest one to SetTarget.
			// It waits 0.01 s between requests, spreading the searches over frames.
			lookingForTarget = true;
			while(findTargetQueue.Count > 0)
			{
				FindTargetElement q = findTargetQueue.Dequeue();
				if(q.element != null && q.element.alive)
				{
					GameElement closest = null;
					float distance = 0;
					List<GameElement> list = q.findEnemy ? activeEnemies : activeFriendlies;
					for(int i = 0; i < list.Count; i++)
					{
						GameElement e = list[i];
						if(q.element != null && q.element.alive)
						{
							if(e != null && e.alive)
							{
								if((q.onlyUnits && e.isUnit) || !q.onlyUnits)
								{
									if(q.canBeBlocked || e.blockedBy == null)
									{
										// Distance is measured between the two bulletTarget
										// transforms, not the elements' own positions.
										float diff = Utility.Distance(q.element.bulletTarget.transform.position, e.bulletTarget.transform.position);
										// Tiles are converted to world units; for example, a range
										// of 3 with tileSizeX 0.5 accepts only distances below
										// 1.5.
										if(q.range == 0 || diff < q.range * UILogic.instance.config.tileSizeX)
										{
											// A strict less-than means that on a tie the candidate
											// found earlier in the list wins.
											if(closest == null || diff < distance)
											{
												closest = e;
												distance = diff;
											}
										}
									}
								}
							}
						}
					}
					// When nothing qualified, closest is still null and SetTarget receives null.
					if(q.element != null && q.element.alive) q.element.SetTarget(closest);
				}
				yield return new WaitForSeconds(0.01f);
			}
			// Cleared only once the queue is empty, so Update starts a new run when requests
			// arrive later.
			lookingForTarget = false;
		}
	}
}
