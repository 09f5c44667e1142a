using UnityEngine;
using UnityEngine.UI;


namespace Base
{
	/// <summary>
	/// GameObject helpers. The transitions hand off to the object's BaseTransitionUI or
	/// BaseTransition2D; an object with neither is simply shown or hidden.
	/// </summary>
	public static class BaseExtensions
	{
		/// <summary>
		/// Activates the object at once and starts its fade-in, restarting it if one runs and
		/// cancelling a running fade-out.
		/// </summary>
		public static void TransitionIn(this GameObject go)
		{
			BaseTransition transition = go.GetComponent<BaseTransition>();

			if(transition != null)
				transition.TransitionIn();
			else
				go.SetActive(true);
		}

		/// <summary>
		/// Fades the object out and then deactivates it. An inactive object is left as it is.
		/// </summary>
		public static void TransitionOut(this GameObject go)
		{
			if(!go.activeSelf)
				return;

			BaseTransition transition = go.GetComponent<BaseTransition>();

			if(transition != null)
				transition.TransitionOut();
			else
				go.SetActive(false);
		}

		/// <summary>
		/// Sets the world x and y of the object and keeps its z.
		/// </summary>
		public static void ChangePosXY(this GameObject go, float x, float y)
		{
			go.transform.position = new Vector3(x, y, go.transform.position.z);
		}

		public static void ChangePosXY(this GameObject go, Vector2 pos)
		{
			ChangePosXY(go, pos.x, pos.y);
		}

		/// <summary>
		/// Sets the alpha of every UI graphic and sprite on the object and its children, inactive
		/// ones included. With relative true the current alpha is multiplied by alpha instead.
		/// </summary>
		public static void ChangeColor2DAlpha(this GameObject go, float alpha, bool relative)
		{
			foreach(Graphic graphic in go.GetComponentsInChildren<Graphic>(true))
			{
				Color c = graphic.color;
				c.a = relative ? c.a * alpha : alpha;
				graphic.color = c;
			}

			foreach(SpriteRenderer sprite in go.GetComponentsInChildren<SpriteRenderer>(true))
			{
				Color c = sprite.color;
				c.a = relative ? c.a * alpha : alpha;
				sprite.color = c;
			}
		}

		/// <summary>
		/// Destroys every child of the object (at the end of the frame, as Destroy does).
		/// </summary>
		public static void RemoveChilds(this GameObject go)
		{
			for(int i = go.transform.childCount - 1; i >= 0; i--)
			{
				Object.Destroy(go.transform.GetChild(i).gameObject);
			}
		}
	}
}
