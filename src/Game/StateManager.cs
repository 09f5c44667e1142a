/*
 * Game's state manager singleton; pausing and other behaviour come from BaseStateManager.
 */
using UnityEngine;
namespace Game
{
    public class StateManager : Base.BaseStateManager<StateManager>
    {
    }

}
