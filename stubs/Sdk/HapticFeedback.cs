// Stands in for the phone's vibration plugin (HapticFeedback): each haptic prints a line.
public static class HapticFeedback
{
    public enum HapticForce
    {
        Medium,
        Heavy
    }

    public static void DoHaptic(HapticForce _Force)
    {
        System.Console.WriteLine("[Haptic] " + _Force);
    }
}
