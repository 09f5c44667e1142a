/*
 * Game's sound manager singleton; all behaviour is inherited from BaseSoundManager.
 */
using UnityEngine;
namespace Game
{
    public class SoundManager : Base.BaseSoundManager<SoundManager>
    {
    }
}
