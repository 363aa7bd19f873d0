/*
 * Charges a dash gauge while direction input arrives and, on input release, fires a dash if the
 * gauge was full: speed triples and rotation is disabled for the dash duration. Progress,
 * readiness and dashing flags are state shared by the Controller event handlers; each progress
 * change redraws the gauge through PlayerFxController and may play the ready feedback. A delayed
 * action from ActionDelayManager ends the dash, and any game phase change skips that delay and
 * zeroes speed and progress.
 */
using UnityEngine;
using UnityEngine.Events;

public class Dash
{
    PhysicBody m_PhysicBody;
    PlayerFxController m_FxController;
    Controller m_Controller;
    FSMManager m_FsmManager;

    const float c_DashProgressSpeed = 1.4f;

    bool m_IsDashReady;
    bool m_IsDashing;

    float m_DashProgress;
    float m_DashDuration;

    ActionDelay m_ActionDelay;

    public Dash(PhysicBody _PhysicBody, PlayerFxController _FxController, Controller _Controller, float _DashDuration)
    {
        m_PhysicBody = _PhysicBody;
        m_DashDuration = _DashDuration;
        m_FxController = _FxController;
        m_Controller = _Controller;
        m_FsmManager = FSMManager.Instance;

        m_Controller.OnInputUp += OnInputUp;
        m_Controller.OnDirectionReceived += OnDirectionReceived;

        m_FsmManager.onGamePhaseChanged += OnGamePhaseChanged; 
    }

    bool IsDashReady
    {
        get => m_IsDashReady;
        set => m_IsDashReady = value;
    }

    bool IsDashing
    {
        get => m_IsDashing;
        set => m_IsDashing = value; 
    }

    float DashProgress
    {
        get => m_DashProgress;
        set
        {
            // Progress is clamped to 0..1 before the readiness check and the gauge display.
            m_DashProgress = Mathf.Clamp01(value);

            CheckIfDashReady(m_DashProgress);

            m_FxController.DashJaugeDisplay(m_DashProgress);
        }
    }

    void OnGamePhaseChanged(GamePhase _Gamephase)
    {
        InitializeDash();
    }

    void CheckIfDashReady(float _CurrentProgress)
    {
        // Ready requires a full gauge and no dash in progress.
        var newIsDashReady = (_CurrentProgress >= 1f && !IsDashing);

        // Once ready, the flag is only cleared by ActiveDash, ResetDash or InitializeDash, so the
        // ready animation and haptic play once per charge.
        if (IsDashReady)
        {
            return;
        }

        if (newIsDashReady)
        {
            m_FxController.DashReadyAnimation();
            HapticFeedback.DoHaptic(HapticFeedback.HapticForce.Medium); 
        }

        IsDashReady = newIsDashReady;

    }

    //On slide on screen
    void OnDirectionReceived(Vector2 _Direction)
    {
        //Check if dashing
        if(IsDashing)
        {
            return;
        }

        // Charges 1.4 per second of input frames: at 60 fps each frame adds about 0.023, so a full
        // gauge takes about 0.71 s of continuous sliding.
        DashProgress += c_DashProgressSpeed * Time.deltaTime;     
    }

    void OnInputUp(Vector2 _ScreenPosition)
    {
        if (IsDashReady)
        {
            ActiveDash();
        }

        // Every release empties the gauge, so an unready release discards the charge.
        ResetProgress();
    }

    void ActiveDash()
    {
        m_PhysicBody.RotationActive = false;
        IsDashing = true;
        IsDashReady = false;

        // Triples the speed at release time, e.g. 5 becomes 15.
        m_PhysicBody.Speed = m_PhysicBody.Speed * 3;

        m_ActionDelay = ActionDelayManager.Instance.DelayAction(m_DashDuration, ResetDash, false);
    }

    void ResetProgress()
    {
        DashProgress = 0;
    }

    void SkipDash()
    {
        if (m_ActionDelay)
        {
            m_ActionDelay.SkipDelayer();
        }
    }

    void ResetDash()
    {
        m_PhysicBody.RotationActive = true;

        // The dash ends at half the body's max speed, not at the speed it had before the dash.
        m_PhysicBody.Speed = m_PhysicBody.MaxSpeed * 0.5f;

        IsDashing = false;

        ResetProgress();
        IsDashReady = false;
    }

    void InitializeDash()
    {
        // Any pending dash delay is skipped first; speed is then set to 0 regardless of what the
        // dash completion left.
        SkipDash();
        m_PhysicBody.Speed = 0;

        IsDashing = false;

        ResetProgress();
        IsDashReady = false;
    }
}
