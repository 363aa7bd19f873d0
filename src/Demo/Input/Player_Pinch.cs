/*
 * Resizes this object uniformly from pinch input: pinching in shrinks it and pinching out grows it
 * by the given offset, never below zero.
 */
using UnityEngine;

namespace Demo.Input
{
    public class Player_Pinch : MonoBehaviour, IPinchController
    {
        private Transform m_Transform;

        private float PositiveUniformSize
        {
            get
            {
                // Only x is read, because the setter writes the same size to all three axes.
                return m_Transform.localScale.x;
            }
            set
            {
                // For example, size 0.3 pinched in by 0.5 becomes 0, not -0.2.
                float size = Mathf.Max(0, value);
                m_Transform.localScale = Vector3.one * size;
            }
        }

        private void Awake()
        {
            m_Transform = transform;
        }

        public void OnPinchIn(float _Offset)
        {
            PositiveUniformSize -= _Offset;
        }

        public void OnPinchOut(float _Offset)
        {
            PositiveUniformSize += _Offset;
        }
    }
}
