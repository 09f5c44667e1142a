/*
 * Supplies particle effects at given positions. Six effect kinds are pooled: a getter reuses the
 * first inactive instance of its kind or instantiates a new one named for that kind.
 * PoolParticleController later routes finished instances back by that name. Init destroys every
 * child and empties all pools, and the dark trail and win light are instantiated fresh on each
 * call.
 */
using System.Collections.Generic;
using UnityEngine;
using Base;
namespace Game {
	public class ParticleLogic : BaseMonoBehaviour {
		public static ParticleLogic instance = null;

		public GameObject blast;
		public GameObject treeBirth;
		public GameObject treeDeath;
		public GameObject darkTreeBirth;
		public GameObject darkTreeDeath;
		public GameObject win;
		public GameObject lose;
		public GameObject stars;
		public GameObject dust;
		public GameObject smoke;
		public GameObject winLight;

		/// <summary>
		/// Free lists of inactive instances, one for each pooled effect kind.
		/// </summary>
		List<ParticleController> blastList = new List<ParticleController>();
		List<ParticleController> treeBirthList = new List<ParticleController>();
		List<ParticleController> treeDeathList = new List<ParticleController>();
		List<ParticleController> darkTreeBirthList = new List<ParticleController>();
		List<ParticleController> darkTreeDeathList = new List<ParticleController>();
		List<ParticleController> dustList = new List<ParticleController>();

		void Awake() {
			instance = this;
		}

		public void Init() {
			// This destroys both active and pooled children, and the lists are cleared so they
			// hold no destroyed instances.
			for(int i = 0, s = transform.childCount; i < s; i++){
				Destroy(transform.GetChild(i).gameObject);
			}
			stars.SetActive(false);
			blastList.Clear();
			treeBirthList.Clear();
			treeDeathList.Clear();
			darkTreeBirthList.Clear();
			darkTreeDeathList.Clear();
			dustList.Clear();
		}
		public void InitStars() {
			stars.transform.position = Camera.main.transform.position;
			stars.SetActive(true);
		}

		/// <summary>
		/// Each pooled getter follows this pattern. The name assigned at creation is the key
		/// PoolParticleController switches on, so it must match a case there.
		/// </summary>
		public ParticleController GetBlast(Transform trans) {
			ParticleController ps;
			if(blastList.Count > 0) {
				ps = blastList[0];
				blastList.Remove(blastList[0]);
				ps.gameObject.SetActive(true);
			} else {
				ps = Instantiate(blast).GetComponent<ParticleController>();
				ps.name = "Blast";
				ps.transform.SetParent(transform);
			}
			ps.Init();
			ps.transform.position = trans.position;
			return ps;
		}
		public ParticleController GetTreeBirth(Transform trans, Color color, int treeOrder) {
			ParticleController ps;
			if(treeBirthList.Count > 0) {
				ps = treeBirthList[0];
				treeBirthList.Remove(treeBirthList[0]);
				ps.gameObject.SetActive(true);
			} else {
				ps = Instantiate(treeBirth).GetComponent<ParticleController>();
				ps.name = "TreeBirth";
				ps.transform.SetParent(transform);
			}
			ps.SetColor(color);
			ps.SetOrderInLayer(treeOrder);
			ps.Init();
			// Tree birth effects are shifted 0.5 units right of the given transform.
			ps.transform.position = new Vector3(trans.position.x + 0.5f, trans.position.y, trans.position.z);
			return ps;
		}
		public ParticleController GetTreeDeath(Transform trans, Color color, int treeOrder) {
			ParticleController ps;
			if(treeDeathList.Count > 0) {
				ps = treeDeathList[0];
				treeDeathList.Remove(treeDeathList[0]);
				ps.gameObject.SetActive(true);
			} else {
				ps = Instantiate(treeDeath).GetComponent<ParticleController>();
				ps.name = "TreeDeath";
				ps.transform.SetParent(transform);
			}
			ps.SetColor(color);
			ps.SetOrderInLayer(treeOrder);
			ps.Init();
			// Tree death effects are placed 1 unit above the given transform.
			ps.transform.position = new Vector3(trans.position.x, trans.position.y+1f, trans.position.z);
			return ps;
		}
		public ParticleController GetDarkTreeBirth(Transform trans, int unitOrder) {
			ParticleController ps;
			if(darkTreeBirthList.Count > 0) {
				ps = darkTreeBirthList[0];
				darkTreeBirthList.Remove(darkTreeBirthList[0]);
				ps.gameObject.SetActive(true);
			} else {
				ps = Instantiate(darkTreeBirth).GetComponent<ParticleController>();
				ps.name = "DarkTreeBirth";
				ps.transform.SetParent(transform);
			}
			ps.SetOrderInLayer(unitOrder);
			ps.Init();
			ps.transform.position = trans.position;
			return ps;
		}
		public ParticleController GetDarkTreeDeath(Transform trans, int unitOrder) {
			ParticleController ps;
			if(darkTreeDeathList.Count > 0) {
				ps = darkTreeDeathList[0];
				darkTreeDeathList.Remove(darkTreeDeathList[0]);
				ps.gameObject.SetActive(true);
			} else {
				ps = Instantiate(darkTreeDeath).GetComponent<ParticleController>();
				ps.name = "DarkTreeDeath";
				ps.transform.SetParent(transform);
			}
			ps.SetOrderInLayer(unitOrder);
			ps.Init();
			// Dark tree death effects are placed 0.7 units above the given transform.
			ps.transform.position = new Vector3(trans.position.x, trans.position.y + 0.7f, trans.position.z);
			return ps;
		}
		public ParticleController GetDust(Transform trans, Color color, int unitOrder) {
			ParticleController ps;
			if(dustList.Count > 0) {
				ps = dustList[0];
				dustList.Remove(dustList[0]);
				ps.gameObject.SetActive(true);
			} else {
				ps = Instantiate(dust).GetComponent<ParticleController>();
				ps.name = "Dust";
				ps.transform.SetParent(transform);
			}
			ps.SetColor(color);
			ps.SetOrderInLayer(unitOrder);
			ps.Init();
			ps.transform.position = trans.position;
			return ps;
		}

		/// <summary>
		/// The instance is deactivated before it is listed. An instance with an unrecognized name
		/// is destroyed instead of pooled.
		/// </summary>
		public void PoolParticleController(ParticleController ps) {
			ps.gameObject.SetActive(false);
			switch(ps.name) {
				case "Blast":
					blastList.Add(ps);
					break;
				case "TreeBirth":
					treeBirthList.Add(ps);
					break;
				case "TreeDeath":
					treeDeathList.Add(ps);
					break;
				case "DarkTreeBirth":
					darkTreeBirthList.Add(ps);
					break;
				case "DarkTreeDeath":
					darkTreeDeathList.Add(ps);
					break;
				case "Dust":
					dustList.Add(ps);
					break;
				default:
					Destroy(ps.gameObject);
					break;
			}
		}

		/// <summary>
		/// Not pooled: each call makes a new copy parented under this object and does not add it to
		/// any list.
		/// </summary>
		public GameObject GetDarkTrail(Transform trans) {
			GameObject tmpParticle = Instantiate(smoke);
			tmpParticle.transform.SetParent(transform);
			tmpParticle.transform.position = trans.position;
			return tmpParticle;
		}

		public GameObject GetWinLight(Transform trans, int order) {
			GameObject tmpParticle = Instantiate(winLight);
			tmpParticle.transform.SetParent(transform);
			tmpParticle.transform.position = trans.position;
			// The renderer is looked up on the root of the instance, so the prefab needs a
			// ParticleSystemRenderer there.
			tmpParticle.GetComponent<ParticleSystemRenderer>().sortingOrder = order;
			return tmpParticle;
		}
	}
}
