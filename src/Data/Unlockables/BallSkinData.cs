/// <summary>
/// A ball skin; m_SkinID selects the BallSkin object of the same id.
/// </summary>
public class BallSkinData : UnlockableData
{
    public int m_SkinID;
}
