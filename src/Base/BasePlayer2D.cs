using UnityEngine;


namespace Base
{
	/// <summary>
	/// Player in a 2D game; BaseCamera2D follows its centre.
	/// </summary>
	public class BasePlayer2D : BasePlayer
	{
		public Vector2 GetCenter()
		{
			return new Vector2(transform.position.x, transform.position.y);
		}
	}
}
