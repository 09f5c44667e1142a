/*
 * Moves a particle trail toward the level's center tile each frame, then stops its emission on
 * arrival and destroys the game object once no particles in it or its children remain alive.
 */
using UnityEngine;
using Base;
namespace Game {
	public class DarkTrail : BaseMonoBehaviour {
		public ParticleSystem ps;
		public float speed;

		private ParticleSystemRenderer pr;
		
		Vector2 direction;

		void Awake() {
			pr = GetComponent<ParticleSystemRenderer>();
		}
		void Start () {
			// The direction is taken once at spawn, so the per-axis speed weights stay fixed while
			// the trail travels.
			direction = Utility.GetDirection(TileLogic.instance.centerTile.transform.position, transform.position);
		}
		
		void Update () {
			if(Utility.Distance(TileLogic.instance.centerTile.transform.position, transform.position) > 0.1f) {
				Vector3 pos = new Vector3();
				// Each axis advances by the absolute direction component times speed, tile size
				// and deltaTime; with direction (0.6, 0.8), speed 2, tileSizeX 1 and deltaTime
				// 0.02, x moves at most 0.024 per frame. Before the game starts, the step is zero
				// and the trail holds still.
				pos.x = Mathf.MoveTowards(transform.position.x, TileLogic.instance.centerTile.transform.position.x, Mathf.Abs(direction.x)*speed*
					UILogic.instance.config.tileSizeX * (LevelLogic.instance.gameStarted ? Time.deltaTime : 0));
				pos.y = Mathf.MoveTowards(transform.position.y, TileLogic.instance.centerTile.transform.position.y, Mathf.Abs(direction.y)*speed*
					UILogic.instance.config.tileSizeY * (LevelLogic.instance.gameStarted ? Time.deltaTime : 0));
				pos.z = 0;
				transform.position = pos;

				pr.sortingOrder = 10000;
			} else {
				ps.Stop();
			}
			// This check runs every frame, so the object is removed as soon as the stopped system
			// has no particles left.
			if(!ps.IsAlive(true)) {
				Destroy(gameObject);
			}
		}
	}
}
