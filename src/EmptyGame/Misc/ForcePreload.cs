/*
 * Component whose Awake is empty, so it adds no runtime behaviour.
 */
using UnityEngine;

namespace EmptyGame.Misc
{
    public class ForcePreload : MonoBehaviour
    {
        private void Awake()
        {
        }
    }
}
