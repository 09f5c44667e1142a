using System;
using UnityEngine;
using UnityEngine.UI;


namespace Base
{
	/// <summary>
	/// Short effects on a UI element that end by themselves: a flash blinks the alpha of the
	/// element's graphic down to flashAlpha and back, a pulse grows its scale to pulseScale and
	/// back. Each repetition takes the given duration, on unscaled time. The look from before the
	/// effect comes back when it ends. Effects are applied in LateUpdate, after the Updates that
	/// may set the same colour every frame.
	/// </summary>
	public class BaseSimpleEffectsUI : MonoBehaviour
	{
		public enum EffectUIType
		{
			flash,
			pulse
		}

		public float flashAlpha = 0f;
		public float pulseScale = 1.3f;

		bool running;
		EffectUIType type;
		float time;
		float cycleTime;
		float totalTime;
		Action onEnd;
		Graphic graphic;
		float originalAlpha;
		float lastAlpha;
		Vector3 originalScale;
		Vector3 lastScale;

		/// <summary>
		/// Starts the effect, ending a running one first; onEnd runs when it ends by itself.
		/// </summary>
		public void StartEffect(EffectUIType type, int times, float duration, Action onEnd = null)
		{
			Stop();

			this.type = type;
			this.onEnd = onEnd;
			time = 0f;
			cycleTime = duration;
			totalTime = Mathf.Max(0, times) * duration;

			graphic = GetComponent<Graphic>();
			originalScale = transform.localScale;
			lastScale = originalScale;

			if(graphic != null)
			{
				originalAlpha = graphic.color.a;
				lastAlpha = originalAlpha;
			}

			running = true;
		}

		/// <summary>
		/// Ends the effect at once and restores the look. Does nothing when no effect runs.
		/// </summary>
		public void Stop()
		{
			if(!running)
				return;

			running = false;
			Restore();
		}

		void LateUpdate()
		{
			if(!running)
				return;

			time += Time.unscaledDeltaTime;

			if(time >= totalTime)
			{
				running = false;
				Restore();

				if(onEnd != null)
					onEnd();

				return;
			}

			// 0 at the start and end of each repetition, 1 half-way.
			float phase = time / cycleTime;
			float amount = Mathf.Sin((phase - Mathf.Floor(phase)) * Mathf.PI);

			if(type == EffectUIType.flash)
			{
				SetAlpha(Mathf.Lerp(OriginalAlpha(), flashAlpha, amount));
			}
			else
			{
				SetScale(OriginalScale() * Mathf.Lerp(1f, pulseScale, amount));
			}
		}

		void OnDisable()
		{
			Stop();
		}

		void Restore()
		{
			if(type == EffectUIType.flash)
				SetAlpha(OriginalAlpha());
			else
				SetScale(OriginalScale());
		}

		/// <summary>
		/// An alpha or scale set by somebody else during the effect becomes the one to come back
		/// to.
		/// </summary>
		float OriginalAlpha()
		{
			if(graphic != null && graphic.color.a != lastAlpha)
				originalAlpha = graphic.color.a;

			return originalAlpha;
		}

		Vector3 OriginalScale()
		{
			if(transform.localScale != lastScale)
				originalScale = transform.localScale;

			return originalScale;
		}

		void SetScale(Vector3 scale)
		{
			transform.localScale = scale;
			lastScale = scale;
		}

		void SetAlpha(float alpha)
		{
			if(graphic == null)
				return;

			Color c = graphic.color;
			c.a = alpha;
			graphic.color = c;
			lastAlpha = alpha;
		}
	}
}
