using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game through the host as a user would, on fresh PlayerPrefs, and records what it prints.
/// </summary>
public abstract class Play : IDisposable
{
    private readonly StringWriter m_Output = new StringWriter();
    private readonly TextWriter m_Console = Console.Out;
    protected readonly string m_Prefs = Path.GetTempFileName();

    protected Play()
    {
        File.Delete(m_Prefs);
        PlayerPrefs.FilePath = m_Prefs;
        PlayerPrefs.Reload();
        VoodooSauce.RewardedVideoWatched = true;
        Console.SetOut(m_Output);
    }

    protected string Output => m_Output.ToString();

    protected void Start(string _Cohort = "")
    {
        Host.Start(_Cohort);
    }

    /// <summary>
    /// Runs host commands, one a line; returns what they print.
    /// </summary>
    protected string Do(params string[] _Commands)
    {
        string l_Out = "";
        foreach (string l_Command in _Commands)
            l_Out += Host.Execute(l_Command) + "\n";
        return l_Out;
    }

    public void Dispose()
    {
        Console.SetOut(m_Console);
        Assert.Empty(Engine.Errors);
        File.Delete(m_Prefs);
    }
}
