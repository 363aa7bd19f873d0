/// <summary>
/// Pairs a skin controller with a celebration so both travel together as one value.
/// </summary>
public struct Puppet
{
    public PlayerSkinController SkinController;
    public Celebration Celebration;

    public Puppet(PlayerSkinController _SkinController, Celebration _Celebration)
    {
        SkinController = _SkinController;
        Celebration = _Celebration;
    }
}
