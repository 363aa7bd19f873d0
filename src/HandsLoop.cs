/*
 * Shows a tutorial hand animation in the kickoff phase until the player has touched the screen and
 * a minimum time has passed. It then plays its exit and does not show again while this object
 * lives. Any other phase hides the object.
 */
using UnityEngine;

public class HandsLoop : MonoBehaviour
{
    private FSMManager               m_FsmManager;
    [SerializeField] private Animator        m_Animator;
    [SerializeField] private float           m_StayActiveDuration = 2;
    private                  bool            m_PlayerFirstTouch;
    private                  float           m_StartGameTimer;
    private                  bool            tutorialOver;
    /// <summary>
    /// With the default 2 s, a touch at 0.5 s ends the tutorial just after 2 s, while a touch at 3
    /// s ends it on that frame.
    /// </summary>
    private bool                    IsEndTutoReady => Time.time - m_StartGameTimer > m_StayActiveDuration;

    private void Awake()
    {
        m_FsmManager               =  SingletonMB<FSMManager>.Instance;
        // The event handler still runs while the object is inactive, which is how the object is
        // switched back on.
        m_FsmManager.onGamePhaseChanged += OnGamePhaseChanged;
    }

    private void OnGamePhaseChanged(GamePhase _Gamephase)
    {
        if (_Gamephase == GamePhase.KICKOFF && !tutorialOver)
            {
                m_Animator.Play("In");
                m_StartGameTimer = Time.time;
                gameObject.SetActive(true);
            }
        else
        {
            gameObject.SetActive(false);
        }
    }

    private void Update()
    {
        if (m_FsmManager.currentPhase != GamePhase.KICKOFF)
        {
            return;
        }
        
        // The first press is latched, so it need not still be held when the time requirement is
        // met.
        if (Input.GetMouseButton(0) && !m_PlayerFirstTouch)
        {
            m_PlayerFirstTouch = true;
        }
        
        if (IsEndTutoReady && m_PlayerFirstTouch)
        {
            tutorialOver       = true;
            m_Animator.Play("Out");
        }
    }
}
