/// <summary>
/// A runner skin; m_SkinID selects the PlayerSkin object of the same id.
/// </summary>
public class PlayerSkinData : UnlockableData
{
    public int m_SkinID;
}
