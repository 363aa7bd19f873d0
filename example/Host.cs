using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays the engine's part: loads the Preload scene, runs the frames and passes on the user's
/// finger and taps, one typed command at a time.
/// </summary>
public static class Host
{
    public static void Start(string _Cohort)
    {
        Engine.Reset();
        VoodooSauce.Cohort = _Cohort ?? "";
        GameScenes.Register();
        SceneManager.LoadScene(0);
        // Preload loads at the end of the first frame, Game, which it asks for, at the end of the
        // second, and Game's Start methods run in the third.
        for (int i = 0; i < 3; i++)
            Engine.Frame();
    }

    /// <summary>
    /// Runs one command; returns what it prints, or null for quit.
    /// </summary>
    public static string Execute(string _Line)
    {
        string[] l_Words = _Line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (l_Words.Length == 0)
            return "";

        switch (l_Words[0])
        {
            case "click":
                return Click(string.Join(" ", l_Words.Skip(1)));
            case "touch":
            case "drag":
                return Finger(l_Words);
            case "release":
                Input.SetMouse(false, Input.mousePosition);
                Engine.Frame();
                return "";
            case "wait":
                Engine.Run(Number(l_Words[1]));
                return "";
            case "state":
                return State();
            case "screen":
                return Screen();
            case "quit":
                return null;
        }
        return "unknown command: " + l_Words[0];
    }

    #region COMMANDS
    private static string Click(string _Name)
    {
        Button l_Button = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(x => x.name == _Name && x.gameObject.activeInHierarchy);
        if (l_Button == null)
            return "no active button " + _Name;
        l_Button.onClick.Invoke();
        Engine.Frame();
        return "";
    }

    private static string Finger(string[] _Words)
    {
        Input.SetMouse(true, new Vector3(Number(_Words[1]), Number(_Words[2]), 0));
        Engine.Frame();
        return "";
    }

    private static float Number(string _Word)
    {
        return float.Parse(_Word, CultureInfo.InvariantCulture);
    }

    private static string State()
    {
        StringBuilder l_Out = new StringBuilder();
        Managers.GameManager l_Game = Managers.GameManager.Instance;
        GameMode l_Mode = GameModeManager.Instance.GameMode;
        Ball l_Ball = Ball.Instance;

        l_Out.AppendLine($"phase {FSMManager.Instance.currentPhase} | time left {l_Game.TimeLeft} | score A {l_Game.ScoreTeamA} - B {l_Game.ScoreTeamB} | mode {GameModeManager.Instance.CurrentModeType} \"{l_Mode?.GetCurrentStateText()}\"");
        l_Out.AppendLine($"ball {Vec(l_Ball.transform.position)} holder {(l_Ball.Holder ? l_Ball.Holder.name : "none")}");
        foreach (Player l_Player in PlayerManager.Instance.GetPlayers())
        {
            l_Out.Append($"  {l_Player.name}: team {l_Player.Team} {l_Player.PlayerType} {l_Player.State} at {Vec(l_Player.transform.position)} speed {l_Player.m_MoveSystem.m_PhysicBody.Speed:0.#}");
            IAController l_IA = l_Player.GetComponent<IAController>();
            if (l_IA != null && l_IA.enabled)
                l_Out.Append(" behaviour " + typeof(IAController).GetField("m_CurrentBehaviour", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(l_IA));
            l_Out.AppendLine();
        }
        return l_Out.ToString().TrimEnd();
    }

    private static string Screen()
    {
        StringBuilder l_Out = new StringBuilder();
        foreach (TextMeshProUGUI l_Text in UnityEngine.Object.FindObjectsOfType<TextMeshProUGUI>().Where(x => x.gameObject.activeInHierarchy && !string.IsNullOrEmpty(x.text)))
            l_Out.AppendLine($"text {l_Text.name}: {l_Text.text}");
        foreach (Button l_Button in UnityEngine.Object.FindObjectsOfType<Button>().Where(x => x.gameObject.activeInHierarchy))
            l_Out.AppendLine($"button {l_Button.name}");
        return l_Out.ToString().TrimEnd();
    }

    private static string Vec(Vector3 _Vector)
    {
        return string.Format(CultureInfo.InvariantCulture, "({0:0.#}, {1:0.#}, {2:0.#})", _Vector.x, _Vector.y, _Vector.z);
    }
    #endregion
}
