/*
 * Declares an empty class deriving from BaseMonoBehaviour, adding nothing of its own.
 */
using UnityEngine;


namespace Base 
{
	public class BaseCameraThirdPerson : BaseMonoBehaviour
	{
	}

}
