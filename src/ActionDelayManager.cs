/*
 * Creates one prefab instance per request as a child of this manager, passes it the delay,
 * callback and skip flag, and returns its ActionDelay handle.
 */
using System;
using UnityEngine;

public class ActionDelayManager : SingletonMB<ActionDelayManager>
{
    [SerializeField] private GameObject m_ActionDelayPrefab;

    public ActionDelay DelayAction(float _Delay, Action _Action, bool _IsSkippable = true)
    {
        GameObject s_NewDelayAction = Instantiate(m_ActionDelayPrefab, transform);
        ActionDelay delayAction = s_NewDelayAction.GetComponent<ActionDelay>();
        delayAction.DelayAction(_Delay, _Action, _IsSkippable);
        return delayAction;
    }
}
