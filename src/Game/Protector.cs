/*
 * Runs a tile's turret: on a timer it queues a target search with UnitLogic and waits for the
 * answer through SetTarget, which Tile.SetTarget forwards. While that target is alive it fires a
 * bullet from UnitLogic every protector_cycle seconds, starting from the tile's bulletTarget
 * point.
 */
using UnityEngine;

namespace Game
{
	public class Protector : Base.BaseMonoBehaviour
	{
		#region Public Fields

		[HideInInspector]
		public GameElement target;

		public float time;

		private float searchTime;

		public GameObject bulletTarget;

		[HideInInspector]
		public Tile parentTile;

		bool lookingForTarget;

		#endregion

		private void Awake ()
		{
			this.parentTile = GetComponent<Tile> ();

			this.bulletTarget = parentTile.bulletTarget;

			lookingForTarget = false;

			// Starting two seconds short of a full cycle lets the first shot come about two
			// seconds after the protector appears, rather than a whole cycle later.
			this.time = LevelLogic.instance.config.protector_cycle - 2;
		}

		private void Update ()
		{
			if (!this.parentTile.blockedBy && this.parentTile.alive && LevelLogic.instance.gameStarted) {
				
				time += (LevelLogic.instance.gameStarted ? Time.deltaTime : 0);

				if (!lookingForTarget) {
					searchTime += (LevelLogic.instance.gameStarted ? Time.deltaTime : 0);

					if (searchTime >= LevelLogic.instance.config.unitSearchForTargetTime) {
						// The flag stays set until SetTarget clears it, so only one search request
						// is outstanding at a time.
						lookingForTarget = true;

						UnitLogic.instance.findTargetQueue.Enqueue (new UnitLogic.FindTargetElement (this.parentTile, true, true, true, LevelLogic.instance.config.protector_range));
							
						searchTime = 0;
					}
				}

				if (this.target != null && this.target.alive) {
					
					if (time >= LevelLogic.instance.config.protector_cycle) {
						
						if (Utility.InCamera (bulletTarget.transform.position))
							UILogic.instance.PlaySound ("shoot");

						Shoot (target);
						// Subtracting the cycle instead of zeroing keeps the overshoot. With time
						// 1.05 and a cycle of 1, 0.05 carries over toward the next shot.
						time -= LevelLogic.instance.config.protector_cycle;
					}
				} else {
					
					// Capping at one cycle stops idle time from piling up into a burst, yet still
					// lets the first shot at a new target fire on the next frame.
					if (time > LevelLogic.instance.config.protector_cycle)
						time = LevelLogic.instance.config.protector_cycle;

					// Pushing searchTime to the threshold queues a new search on the first frame
					// in which lookingForTarget is false.
					searchTime = LevelLogic.instance.config.unitSearchForTargetTime;

					target = null;
				}

			}
		}

		private void Shoot (GameElement g)
		{
			Bullet nb = UnitLogic.instance.GetProtectorBullet ();
			// Only x and y move to the muzzle point; the bullet keeps its own z.
			nb.transform.position = new Vector3 (bulletTarget.transform.position.x, bulletTarget.transform.position.y, nb.transform.position.z);

			nb.target = g;
			nb.parent = parentTile;
			nb.damage = LevelLogic.instance.config.protector_damagePerCycle;
		}

		public void SetTarget(GameElement t){
			target = t;
			lookingForTarget = false;
		}

	}
}
