using UnityEngine;


namespace Base
{
	/// <summary>
	/// One object of type T reached through instance. The first access finds an active T in the
	/// scene or creates an object for it; either way it is kept across scene loads.
	/// </summary>
	public class BaseSingleton<T> : MonoBehaviour where T : BaseSingleton<T>
	{
		static T current;

		public static T instance
		{
			get
			{
				// A destroyed object compares equal to null, so it is found or created again.
				if(current == null)
				{
					current = FindObjectOfType<T>();

					if(current == null)
						current = new GameObject(typeof(T).Name).AddComponent<T>();

					if(current.transform.parent == null)
						DontDestroyOnLoad(current.gameObject);
				}

				return current;
			}
		}
	}
}
