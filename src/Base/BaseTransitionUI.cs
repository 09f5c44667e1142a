using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


namespace Base
{
	/// <summary>
	/// Fades the UI graphics (texts, images) of its object and children in and out. See
	/// BaseTransition for the rules.
	/// </summary>
	public class BaseTransitionUI : BaseTransition
	{
		protected override float GetAlpha(Component target)
		{
			return ((Graphic)target).color.a;
		}

		protected override void SetAlpha(Component target, float alpha)
		{
			Graphic graphic = (Graphic)target;
			Color c = graphic.color;
			c.a = alpha;
			graphic.color = c;
		}

		/// <summary>
		/// A running effect ends first, so that its mid-way alpha is not taken as the graphic's own.
		/// </summary>
		protected override void AddTargets(GameObject go, List<Component> into)
		{
			foreach(BaseSimpleEffectsUI effect in go.GetComponents<BaseSimpleEffectsUI>())
				effect.Stop();

			into.AddRange(go.GetComponents<Graphic>());
		}
	}
}
