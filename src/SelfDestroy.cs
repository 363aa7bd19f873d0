/*
 * Destroys its object on the first frame more than m_Delay scaled seconds after Awake.
 */
using UnityEngine;

public class SelfDestroy : MonoBehaviour
{
    private float m_Time;
    public  float m_Delay = 1f;

    private void Awake()
    {
        m_Time = Time.time;
    }

    private void Update()
    {
        if (Time.time - m_Time > m_Delay)
        {
            Destroy(gameObject);
        }
    }
}
