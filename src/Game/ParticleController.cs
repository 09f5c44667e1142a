/*
 * Wraps a particle effect so it can be recolored, layered and restarted. Once ps has no live
 * particles, it either returns itself to ParticleLogic's pool or destroys itself, depending on
 * pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Base;
namespace Game {
	public class ParticleController : MonoBehaviour {
		public ParticleSystem ps;
		public bool pool;

		public void SetColor(Color color) {
			foreach(var p in GetComponentsInChildren<ParticleSystem>()) {
				// Only RGB is replaced; each system keeps its own starting alpha.
				p.startColor = new Color(color.r, color.g, color.b, p.startColor.a);
			}
		}
		public void SetOrderInLayer(int order) {
			foreach(ParticleSystemRenderer r in GetComponentsInChildren<ParticleSystemRenderer>()) {
				r.sortingOrder = order;
			}
		}

		/// <summary>
		/// Stops any earlier liveness check, clears and replays every child system, then starts a
		/// new check, so a reused effect starts from empty.
		/// </summary>
		public void Init() {
			StopAllCoroutines();
			foreach(var p in GetComponentsInChildren<ParticleSystem>()) {
				p.Clear();
				p.Play();
			}
			
			gameObject.SetActive(true);
			StartCoroutine("CheckIfAlive");
		}

		/// <summary>
		/// Polls every 0.5 s. Pooling deactivates the object, which also stops this coroutine until
		/// Init runs again.
		/// </summary>
		private IEnumerator CheckIfAlive() {
			while(true) {
				yield return new WaitForSeconds(0.5f);
				if(!ps.IsAlive(true)) {
					if(pool) {
						ParticleLogic.instance.PoolParticleController(this);
					} else {
						Destroy(gameObject);
					}
				}
			}
		}
	}
}
