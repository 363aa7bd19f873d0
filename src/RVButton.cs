/*
 * Drains an outline image's fill from full toward empty over ten seconds of unscaled time.
 * Starting again restarts the drain, and stopping freezes the fill where it is.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RVButton : MonoBehaviour
{
    public Image m_Outline;

    private Coroutine m_CountdownCo;

    public void StopCountdownAnimation()
    {
        StopAllCoroutines();
    }

    public void StartCountDownAnimation()
    {
        StopAllCoroutines();
        StartCoroutine(CountdownAnimation(10f));
    }

    private IEnumerator CountdownAnimation(float _Duration)
    {
        float time = 0;

        while (time < _Duration)
        {
            // Set before time advances, so the fill stays just above zero on the last frame.
            m_Outline.fillAmount = 1 - time / _Duration;
            time += Time.unscaledDeltaTime;
            yield return null;
        }
    }
}
