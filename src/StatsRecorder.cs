/*
 * Accumulates one player's stats into m_Stats from events. Tackles come from the player's own
 * MoveSystem. Touchdowns and ball possession come from the shared Ball, which every recorder hears
 * and filters by player.
 */
using UnityEngine;

public class StatsRecorder : MonoBehaviour
{

    private MoveSystem      m_MoveSystem            = null;
    private Player          m_Player                = null;
    private Ball            m_Ball                  = null;
    /// <summary>
    /// Must be assigned before any event fires, because nothing here creates it.
    /// </summary>
    public StatsInfo        m_Stats                 = null;

    private float           m_pickUpBallAt          = 0.0f;

    private void            Awake()
    {
        this.m_Player = this.GetComponent<Player>();
        this.m_MoveSystem = this.GetComponent<MoveSystem>();
        this.m_Ball = SingletonMB<Ball>.Instance;
        this.m_MoveSystem.OnTackleOpponent += OnTackle;
        this.m_Ball.OnTouchDown += OnTouchDown;
        this.m_Ball.OnBallHolderChange += OnBallHolderChange;
    }

    private void            OnBallHolderChange(Player _Holder, Player _LastHolder, float _YardPosition)
    {
        // If a player both gains and loses the ball in one event, the pickup is recorded first, so
        // that event adds 0 yards.
        if (this.m_Player == _Holder)
        {
            this.m_pickUpBallAt = _YardPosition;
        }
        if (this.m_Player == _LastHolder)
        {
            // Yards gained while holding the ball, clamped to 0 to 100. A pickup at 20 and a loss
            // at 55 adds 35, a loss of ground adds 0, and a 130-yard run adds 100.
            float _Running = _YardPosition - this.m_pickUpBallAt;
            this.m_Stats.m_Yards += Mathf.Clamp(_Running, 0, 100);
            this.m_pickUpBallAt = 0;
        }
    }

    private void            OnTouchDown(Team _Team, Player _Scorer)
    {
        if (this.m_Player == _Scorer)
        {
            // Every recorder receives every touchdown, and only the scorer's own recorder counts
            // it.
            this.m_Stats.m_TouchDown++;
        }
    }

    private void            OnTackle()
    {
        this.m_Stats.m_Tackle++;
    }
}
