// Stands in for SRDebugger's SROptions, the debug panel's options, as plain settings.
public partial class SROptions
{
    public static SROptions Current { get; } = new SROptions();

    /// <summary>The user's runner runs on its own (debug option), false by default.</summary>
    public bool AutoRun { get; set; }
}
