using System.Collections.Generic;
using UnityEngine;


namespace Base
{
	/// <summary>
	/// Fade shared by BaseTransitionUI and BaseTransition2D: the alphas of the targets (graphics or
	/// sprites) on this object and its children go from 0 to their own alpha on TransitionIn and
	/// back to 0 on TransitionOut, which then deactivates the object. Children that carry their
	/// own transition of the same kind fade by themselves. Runs on unscaled time, so it finishes
	/// while the game is paused.
	/// </summary>
	public abstract class BaseTransition : MonoBehaviour
	{
		/// <summary>
		/// Seconds a fade takes.
		/// </summary>
		public float duration = 0.3f;

		public bool onTransitionIn { get; private set; }
		public bool onTransitionOut { get; private set; }

		List<Component> targets = new List<Component>();
		List<float> originals = new List<float>();
		// 0 is hidden, 1 shows every target at its own alpha.
		float level = 1f;
		float stayTime;
		bool staying;
		// A fade-out cut short by a parent's deactivation is finished when the object shows again.
		bool pendingHide;

		protected abstract float GetAlpha(Component target);
		protected abstract void SetAlpha(Component target, float alpha);
		protected abstract void AddTargets(GameObject go, List<Component> into);

		/// <summary>
		/// Seconds to stay shown before fading out by itself, or a negative value to stay.
		/// </summary>
		protected virtual float AutoOutDelay()
		{
			return -1f;
		}

		public void TransitionIn()
		{
			if(onTransitionIn || onTransitionOut)
				Apply(1f);

			onTransitionIn = false;
			onTransitionOut = false;
			staying = false;
			pendingHide = false;

			gameObject.SetActive(true);

			Capture();
			level = 0f;
			Apply(level);
			onTransitionIn = true;
		}

		public void TransitionOut()
		{
			if(!gameObject.activeSelf || onTransitionOut)
				return;

			staying = false;

			// Hidden by a parent: nothing is seen, so it is switched off at once.
			if(!gameObject.activeInHierarchy)
			{
				if(onTransitionIn)
					Apply(1f);

				onTransitionIn = false;
				pendingHide = false;
				gameObject.SetActive(false);
				return;
			}

			if(!onTransitionIn)
			{
				Capture();
				level = 1f;
			}

			onTransitionIn = false;
			onTransitionOut = true;
		}

		protected virtual void Update()
		{
			float step = duration > 0 ? Time.unscaledDeltaTime / duration : 1f;

			if(onTransitionIn)
			{
				level += step;

				if(level >= 1f)
				{
					level = 1f;
					onTransitionIn = false;

					stayTime = AutoOutDelay();
					staying = stayTime >= 0;
				}

				Apply(level);
			}
			else if(onTransitionOut)
			{
				level -= step;

				if(level <= 0f)
				{
					onTransitionOut = false;
					gameObject.SetActive(false);
					// The own alphas come back so that the next TransitionIn starts clean.
					level = 1f;
					Apply(level);
				}
				else
				{
					Apply(level);
				}
			}
			else if(staying)
			{
				stayTime -= Time.unscaledDeltaTime;

				if(stayTime <= 0)
				{
					staying = false;
					TransitionOut();
				}
			}
		}

		protected virtual void OnEnable()
		{
			if(pendingHide)
			{
				pendingHide = false;
				level = 0f;
				Apply(level);
				onTransitionOut = true;
			}
		}

		/// <summary>
		/// Deactivation stops any fade and restores the alphas, so no flag stays stuck.
		/// </summary>
		protected virtual void OnDisable()
		{
			if(onTransitionOut && gameObject.activeSelf)
				pendingHide = true;

			if(onTransitionIn || onTransitionOut)
			{
				level = 1f;
				Apply(level);
			}

			onTransitionIn = false;
			onTransitionOut = false;
			staying = false;
		}

		void Capture()
		{
			targets.Clear();
			originals.Clear();

			Collect(gameObject);

			foreach(Component target in targets)
				originals.Add(GetAlpha(target));
		}

		void Collect(GameObject go)
		{
			AddTargets(go, targets);

			foreach(Transform child in go.transform)
			{
				// A child with its own transition of this kind fades by itself.
				if(child.GetComponent(GetType()) == null)
					Collect(child.gameObject);
			}
		}

		/// <summary>
		/// Each target's alpha is its own alpha, taken when the fade started, times the value; an
		/// effect that changes the alpha meanwhile (a flash) does not become the target's own.
		/// </summary>
		void Apply(float value)
		{
			for(int i = 0; i < targets.Count; i++)
			{
				if(targets[i] != null)
					SetAlpha(targets[i], originals[i] * value);
			}
		}
	}
}
