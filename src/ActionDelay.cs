/*
 * Runs a callback after a real-time delay that ignores time scale, then destroys its own
 * GameObject. A child Button, found in Awake, can cut the wait short, and it runs the same action
 * stored by DelayAction.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ActionDelay : MonoBehaviour
{
    public System.Action m_TransitionAction = () => { };

    private Button m_SkipButton;

    private void Awake()
    {
        m_SkipButton = GetComponentInChildren<Button>();
    }

    public void DelayAction(float _Delay, System.Action _Action, bool _IsSkippable)
    {
        m_TransitionAction = _Action;
        m_SkipButton.gameObject.SetActive(_IsSkippable);
        StartCoroutine(ActionDelayRoutine(_Delay, m_TransitionAction));
    }

    public void SkipDelayer()
    {
        // Stopping the routine first keeps the action from running a second time when the wait
        // would have ended.
        StopAllCoroutines();
        m_TransitionAction();
        Destroy(gameObject);
    }

    private IEnumerator ActionDelayRoutine(float _Delay, System.Action _Action)
    {
        bool timeUp = false;
        float delayStart = Time.unscaledTime;

        while (!timeUp)
        {
            float elapsedTime = Time.unscaledTime - delayStart;
            timeUp = elapsedTime > _Delay;
            yield return new WaitForSecondsRealtime(Time.unscaledDeltaTime);
        }

        _Action();
        Destroy(gameObject);
        yield return true;
    }
}
