// Stand-in for the Unity engine (UnityEngine.Canvas): the root of screen-space UI, as plain data; nothing is drawn.
namespace UnityEngine
{
	public class Canvas : Behaviour
	{
		[SerializeField]
		int sortingOrderValue;

		[SerializeField]
		float scaleFactorValue = 1f;

		public int sortingOrder
		{
			get { return sortingOrderValue; }
			set { sortingOrderValue = value; }
		}

		public float scaleFactor
		{
			get { return scaleFactorValue; }
			set { scaleFactorValue = value; }
		}
	}
}
