/// <summary>
/// The user's celebration after a won match.
/// </summary>
public class CelebrationData : UnlockableData
{
    public CelebrationAnim m_CelebrationAnim;
}
