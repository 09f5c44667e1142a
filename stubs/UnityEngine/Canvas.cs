// Stand-in for the Unity engine (UnityEngine.Canvas): the root of screen-space UI, as plain data; nothing is drawn.
namespace UnityEngine
{
	public class Canvas : Behaviour
	{
	}
}
