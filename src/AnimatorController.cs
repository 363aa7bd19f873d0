/*
 * Each frame of the kickoff phase, reads the physics body's speed, state and ball-holder flag,
 * plays a named clip on the skin's Animator and writes the matching move state back to the body.
 * Initialize must run before the first Update, because Update reads the FSMManager it stores.
 * Every kickoff frame also raises OnOverSpeed with whether speed is above the overall maximum.
 */
using UnityEngine;

public class AnimatorController : MonoBehaviour
{
    StateTransitionData m_StateTransitionData;
    PlayerSkinController m_SkinController;
    PhysicBody m_PhysicBody;
    FSMManager m_FsmManager;

    public UnityEngine.Events.UnityAction<bool> OnOverSpeed = delegate { };

    public void Initialize(StateTransitionData _StateTransitionData)
    {
        m_StateTransitionData = _StateTransitionData;
        m_FsmManager = FSMManager.Instance;
        m_SkinController = GetComponentInChildren<PlayerSkinController>();
        m_PhysicBody = GetComponent<PhysicBody>();
    }

    private void Update()
    {
        if (m_FsmManager.currentPhase != GamePhase.KICKOFF)
            return;

        DefineAnimation();
    }

    void DefineAnimation()
    {
        // The 0.1 margin means small excesses do not count: with an overall max of 10, a speed of
        // 10.05 reports false and 10.2 reports true.
        bool isOverspeed = m_PhysicBody.Speed > m_PhysicBody.OverallMaxSpeed + 0.1f;

        OnOverSpeed.Invoke(isOverspeed);

        // Bumped plays Hit but keeps its state, and Ragdoll changes neither clip nor state, so
        // both states persist until other code replaces them.
        switch (m_PhysicBody.State)
        {
            case MoveState.Bumped:
                SetAnimationTo("Hit");
                break;
            case MoveState.Ragdoll:
                break;
            default:
                // A ball holder is always put in BallHolder state whatever its speed; only the
                // clip switches between Idle and RunningBall.
                if (m_PhysicBody.BallHolder)
                {
                    if (m_PhysicBody.Speed <= m_StateTransitionData.m_IdleSpeed)
                    {
                        SetAnimationTo("Idle");
                        m_PhysicBody.State = MoveState.BallHolder;
                    }
                    else
                    {
                        SetAnimationTo("RunningBall");
                        m_PhysicBody.State = MoveState.BallHolder;
                    }
                }
                else
                {
                    // Speed bands: at or below idle speed is Idle, above it up to sprint speed is
                    // Run, above sprint speed is Sprint; with idle 0.5 and sprint 8, a speed of 8
                    // runs and 8.01 sprints.
                    if (m_PhysicBody.Speed <= m_StateTransitionData.m_IdleSpeed)
                    {
                        SetAnimationTo("Idle");
                        m_PhysicBody.State = MoveState.Idle;
                    }
                    else if (m_PhysicBody.Speed > m_StateTransitionData.m_IdleSpeed && m_PhysicBody.Speed <= m_StateTransitionData.m_SprintSpeed)
                    {
                        m_PhysicBody.State = MoveState.Run;
                        SetAnimationTo("Running");
                    }
                    else if (m_PhysicBody.Speed > m_StateTransitionData.m_SprintSpeed)
                    {
                        SetAnimationTo("Sprinting");
                        m_PhysicBody.State = MoveState.Sprint;
                    }
                }
                break;
        }
    }

    private void SetAnimationTo(string _AnimationName)
    {
        // No clip is played while the animator's GameObject is itself inactive, so that frame's
        // state change happens without an animation.
        if (!m_SkinController.Animator.gameObject.activeSelf) return;
        m_SkinController.Animator.Play(_AnimationName);
    }

}
