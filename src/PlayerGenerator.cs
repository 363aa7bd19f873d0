/*
 * Builds difficulty-scaled player characteristics from four inspector data sets. Min and Max give
 * the range of each value, while Average and Step are carried along, and Awake pairs the same
 * field from each set into one Carac. The defensive characteristics cover movement without the
 * ball plus the touchdown-defence reaction time. The offensive ones cover movement with the ball
 * plus four behaviour reaction times. Each Carac is flagged true when a higher value makes the
 * player stronger (speeds and acceleration) and false for reaction times, and both arrays go to a
 * CaracManager held by this component.
 */
using UnityEngine;

public class PlayerGenerator : MonoBehaviour
{
    #region CONFIGURATION
    [Header("Step")]
    [SerializeField]
    private MovementCaracData           m_StepMove              = null;

    [SerializeField]
    private BehaviourCaracsData         m_StepBehaviour         = null;

    [Header("Min")]
    [SerializeField]
    private MovementCaracData           m_MinMove               = null;

    [SerializeField]
    private BehaviourCaracsData         m_MinBehaviour          = null;

    [Header("Average")]
    [SerializeField]
    private MovementCaracData           m_AverageMove           = null;

    [SerializeField]
    private BehaviourCaracsData         m_AverageBehaviour      = null;

    [Header("Max")]
    [SerializeField]
    private MovementCaracData           m_MaxMove               = null;

    [SerializeField]
    private BehaviourCaracsData         m_MaxBehaviour          = null;
    #endregion

    private CaracManager                m_CaracManager          = null;

    private void Awake()
    {
        // All eight data fields must be assigned in the inspector, or building these arrays throws
        // a null reference exception.
        Carac[] _DefensiveCaracConfig = new Carac[] {
            new Carac(this.m_MinMove.m_MaxSpeed, this.m_MaxMove.m_MaxSpeed, this.m_AverageMove.m_MaxSpeed, this.m_StepMove.m_MaxSpeed, true),
            new Carac(this.m_MinMove.m_AngularSpeedMin, this.m_MaxMove.m_AngularSpeedMin, this.m_AverageMove.m_AngularSpeedMin, this.m_StepMove.m_AngularSpeedMin, true),
            new Carac(this.m_MinMove.m_AngularSpeedMax, this.m_MaxMove.m_AngularSpeedMax, this.m_AverageMove.m_AngularSpeedMax, this.m_StepMove.m_AngularSpeedMax, true),
            new Carac(this.m_MinMove.m_Acceleration, this.m_MaxMove.m_Acceleration, this.m_AverageMove.m_Acceleration, this.m_StepMove.m_Acceleration, true),
            new Carac(this.m_MinBehaviour.m_DefendTouchDown.m_ReactionTime, this.m_MaxBehaviour.m_DefendTouchDown.m_ReactionTime, this.m_AverageBehaviour.m_DefendTouchDown.m_ReactionTime, this.m_StepBehaviour.m_DefendTouchDown.m_ReactionTime, false),
        };
        // Entries 0 to 2 are speed, angular speed and acceleration with the ball. Entries 3 to 6
        // are the dodge, bump, defend-touchdown and straight-to-ball reaction times, and the
        // defend-touchdown one also appears in the defensive array.
        Carac[] _OffensiveCaracConfig = new Carac[] {
            new Carac(this.m_MinMove.m_MaxSpeedWithBall, this.m_MaxMove.m_MaxSpeedWithBall, this.m_AverageMove.m_MaxSpeedWithBall, this.m_StepMove.m_MaxSpeedWithBall, true),
            new Carac(this.m_MinMove.m_AngularSpeedWithBall, this.m_MaxMove.m_AngularSpeedWithBall, this.m_AverageMove.m_AngularSpeedWithBall, this.m_StepMove.m_AngularSpeedWithBall, true),
            new Carac(this.m_MinMove.m_AccelerationWithBall, this.m_MaxMove.m_AccelerationWithBall, this.m_AverageMove.m_AccelerationWithBall, this.m_StepMove.m_AccelerationWithBall, true),
            new Carac(this.m_MinBehaviour.m_DodgeNearestToSelf.m_ReactionTime, this.m_MaxBehaviour.m_DodgeNearestToSelf.m_ReactionTime, this.m_AverageBehaviour.m_DodgeNearestToSelf.m_ReactionTime, this.m_StepBehaviour.m_DodgeNearestToSelf.m_ReactionTime, false),
            new Carac(this.m_MinBehaviour.m_BumpNearestToBall.m_ReactionTime, this.m_MaxBehaviour.m_BumpNearestToBall.m_ReactionTime, this.m_AverageBehaviour.m_BumpNearestToBall.m_ReactionTime, this.m_StepBehaviour.m_BumpNearestToBall.m_ReactionTime, false),
            new Carac(this.m_MinBehaviour.m_DefendTouchDown.m_ReactionTime, this.m_MaxBehaviour.m_DefendTouchDown.m_ReactionTime, this.m_AverageBehaviour.m_DefendTouchDown.m_ReactionTime, this.m_StepBehaviour.m_DefendTouchDown.m_ReactionTime, false),
            new Carac(this.m_MinBehaviour.m_StraightToBall.m_ReactionTime, this.m_MaxBehaviour.m_StraightToBall.m_ReactionTime, this.m_AverageBehaviour.m_StraightToBall.m_ReactionTime, this.m_StepBehaviour.m_StraightToBall.m_ReactionTime, false),
        };
        this.m_CaracManager = new CaracManager(_DefensiveCaracConfig, _OffensiveCaracConfig);
    }
}

/// <summary>
/// Holds the defensive and offensive characteristic arrays. It keeps references to the caller's
/// arrays, not copies of them.
/// </summary>
public class CaracManager
{
    private Carac[]     m_DefCaracs     = null;
    private Carac[]     m_AtkCaracs     = null;

    public CaracManager(Carac[] _DefCaracs, Carac[] _AtkCaracs)
    {
        this.m_DefCaracs = _DefCaracs;
        this.m_AtkCaracs = _AtkCaracs;
    }
}

/// <summary>
/// One tunable characteristic: a min-to-max range, an average, a step, and a flag for which
/// direction makes the value stronger.
/// </summary>
public class Carac
{
    private float       m_Min               = 0.0f;
    private float       m_Max               = 0.0f;
    private float       m_Average           = 0.0f;
    private float       m_Step              = 0.0f;
    private bool        m_IsHighValueStrong = false;

    public Carac(float _Min, float _Max, float _Average, float _Step, bool _IsHighValueStrong)
    {
        this.m_Min = _Min;
        this.m_Max = _Max;
        this.m_Average = _Average;
        this.m_Step = _Step;
        this.m_IsHighValueStrong = _IsHighValueStrong;
    }

    /// <summary>
    /// Interpolates linearly by difficulty. With min 10 and max 20, a difficulty of 0.8 gives 18
    /// when high values are strong and 12 when low values are strong, so a higher difficulty always
    /// means a stronger player. The default 0.5 gives the midpoint 15 either way. Difficulty is not
    /// clamped, so values outside 0 to 1 extrapolate past the range.
    /// </summary>
    public float        Value(float _Difficulty = 0.5f)
    {
        if (this.m_IsHighValueStrong)
        {
            return (((this.m_Max - this.m_Min) * _Difficulty) + this.m_Min);
        }

        return (((this.m_Max - this.m_Min) * (1.0f - _Difficulty)) + this.m_Min);
    }
}
