/*
 * Owns the global time scale. On every game phase change it cancels any running slow-motion ramp
 * and sets Time.timeScale for the new phase: full speed for menu and kickoff, 0.07 for touchdown,
 * overtime, break and end time, and 0 for extra time, success and failure. In the 0.07 phases and
 * during the ramp, fixedDeltaTime is multiplied by the scale, so physics keeps the same number of
 * steps per scaled second. ShockWave spawns the effect and, for a human player, starts a short
 * ramp from slow motion back to full speed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FXManager : SingletonMB<FXManager>
{
    [Header("FX Prefabs")]
    [SerializeField]
    private GameObject                   m_FxShockWavePrefab                    = null;

    #region REFERENCE
    private Ball                         m_Ball                                 = null;
    private FSMManager                   m_FsmManager                           = null;
    #endregion

    private void                Awake()
    {
        this.m_Ball         = SingletonMB<Ball>.Instance;
        this.m_FsmManager   = SingletonMB<FSMManager>.Instance;

        this.m_FsmManager.onGamePhaseChanged += OnGamePhaseChanged;
    }

    private void                OnGamePhaseChanged(GamePhase _Gamephase)
    {
        // Stopping coroutines first keeps a SlowTimeFlow ramp from overwriting the scale set
        // below.
        this.StopAllCoroutines();

        switch (_Gamephase)
        {
            case GamePhase.MAIN_MENU:
                Time.timeScale = 1.0f;
                Time.fixedDeltaTime = 0.02f;
                break;

            case GamePhase.KICKOFF:
                Time.timeScale = 1.0f;
                Time.fixedDeltaTime = 0.02f;
                break;

            case GamePhase.TOUCHDOWN:
                Time.timeScale = 0.07f;
                // Example: a scale of 0.07 gives a fixedDeltaTime of 0.0014.
                Time.fixedDeltaTime = 0.02f * Time.timeScale;
                break;

            case GamePhase.OVERTIME:
            case GamePhase.GAME_MODE_BREAK:
                Time.timeScale = 0.07f;
                Time.fixedDeltaTime = 0.02f * Time.timeScale;
                break;

            case GamePhase.ENDTIME:
                Time.timeScale = 0.07f;
                Time.fixedDeltaTime = 0.02f * Time.timeScale;
                break;

            case GamePhase.EXTRATIME:
                // Time is frozen, and fixedDeltaTime is left at its normal 0.02 rather than scaled
                // down to zero.
                Time.timeScale = 0.0f;
                Time.fixedDeltaTime = 0.02f;
                break;

            case GamePhase.SUCCESS:
                Time.timeScale = 0.0f;
                Time.fixedDeltaTime = 0.02f;
                break;

            case GamePhase.FAILURE:
                Time.timeScale = 0.0f;
                Time.fixedDeltaTime = 0.02f;
                break;

            default:
                break;
        }
    }

    public void                 ShockWave(Transform _Target, float _Radius, PlayerType _PlayerType)
    {
        Instantiate(this.m_FxShockWavePrefab, _Target.transform.position, Quaternion.identity);

        if (_PlayerType == PlayerType.Human)
        {
            this.SlowTime(0.2f);
        }
    }

    public void                 SlowTime(float _Duration)
    {
        // Restarting cancels any earlier ramp, so two ramps never raise the scale together.
        StopAllCoroutines();
        StartCoroutine(SlowTimeFlow(_Duration));
    }

    /// <summary>
    /// Starts at 0.07 and adds 0.1 per step. Each step waits _Duration/10 of real time, so the
    /// scale does not slow the wait itself. The tenth step moves the scale from 0.97 to 1.07 and
    /// ends the loop, so the ramp lasts about _Duration; a duration of 0.2 gives ten steps of 0.02
    /// seconds.
    /// </summary>
    public IEnumerator          SlowTimeFlow(float _Duration)
    {
        Time.timeScale = 0.07f;
        Time.fixedDeltaTime = 0.02f * Time.timeScale;
        while (Time.timeScale < 1.0f)
        {
            Time.timeScale += 0.1f;
            Time.fixedDeltaTime = 0.02f * Time.timeScale;
            yield return new WaitForSecondsRealtime(_Duration / 10.0f);
        }
        // Snaps back to exactly 1, because the last step overshoots to about 1.07.
        Time.timeScale = 1.0f;
        Time.fixedDeltaTime = 0.02f;
        yield return null;
    }
}
