/*
 * Logs a touchdown whenever a collider carrying a Ball enters this trigger, reporting Defeat for
 * Team A's area and Victory otherwise.
 */
using UnityEngine;

public class TouchDownArea : MonoBehaviour
{
    public Team m_Team;

    void OnTriggerEnter(Collider _Collider)
    {
        Ball pBall = _Collider.GetComponent<Ball>();
        if (pBall)
        {
            if (m_Team == Team.A)
                Debug.Log("Defeat !");
            else
                Debug.Log("Victory !");

            Debug.Log("TOUCHDOWN !");
        }
    }
}
