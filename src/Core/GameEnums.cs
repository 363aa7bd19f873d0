/// <summary>
/// Phases of the game loop, driven by FSMManager.
/// </summary>
public enum GamePhase
{
    MAIN_MENU,
    GAME,
    KICKOFF,
    TACKLE,
    TOUCHDOWN,
    OVERTIME,
    GAME_MODE_BREAK,
    ENDTIME,
    EXTRATIME,
    SUCCESS,
    FAILURE,
    SHOP,
}

public enum Team
{
    A,
    B,
    None,
}

/// <summary>
/// Human is the user's runner; FakeHuman plays by the user's collision rules; IA is a computer player.
/// </summary>
public enum PlayerType
{
    Human,
    FakeHuman,
    IA,
}

/// <summary>
/// Declaration order is tackle strength (PhysicBody.IsStateStronger compares the underlying values):
/// a runner beats the ball holder, a sprinter beats a runner.
/// </summary>
public enum MoveState
{
    Idle,
    BallHolder,
    Run,
    Sprint,
    Bumped,
    Ragdoll,
}

public enum TackleResult
{
    Success,
    SuccessInterception,
    Draw,
    Failure,
}

public enum MatchResult
{
    Success,
    Defeat,
    Draw,
}

public enum EGameMode
{
    BEST_OF_SERIE,
    TIME_BREAK,
    TOUCHDOWN_STREAK,
}

/// <summary>
/// The keys of BehaviourStateFSM.States, one per computer behaviour.
/// </summary>
public enum BState
{
    StandBy,
    BumpNearestToBall,
    PredictRushBallHolder,
    DodgeNearestToSelf,
    StraightToTouchdown,
    StraightToBall,
    DefendTouchDown,
    DefendBallHolder,
    OrbitingBallHolder,
}

/// <summary>
/// In CelebrationManager.m_Celebrations order: the first two are losing poses, the others win celebrations.
/// </summary>
public enum CelebrationAnim
{
    Sad,
    Idle,
    Victory,
    Chicken,
    HipHop,
    Robot,
    Thriller,
    Wave,
    Jump,
}
