using System.Collections.Generic;
using UnityEngine;


namespace Base
{
	/// <summary>
	/// Fades the sprites of its object and children in and out. See BaseTransition for the rules.
	/// </summary>
	public class BaseTransition2D : BaseTransition
	{
		/// <summary>
		/// When set, the object fades out by itself stayTime seconds after its fade-in completes.
		/// It is read at that moment, so it may be set right after TransitionIn.
		/// </summary>
		public bool transitionOutAutoStart;
		public float stayTime = 2f;

		protected override float AutoOutDelay()
		{
			return transitionOutAutoStart ? stayTime : -1f;
		}

		protected override float GetAlpha(Component target)
		{
			return ((SpriteRenderer)target).color.a;
		}

		protected override void SetAlpha(Component target, float alpha)
		{
			SpriteRenderer sprite = (SpriteRenderer)target;
			Color c = sprite.color;
			c.a = alpha;
			sprite.color = c;
		}

		protected override void AddTargets(GameObject go, List<Component> into)
		{
			into.AddRange(go.GetComponents<SpriteRenderer>());
		}
	}
}
