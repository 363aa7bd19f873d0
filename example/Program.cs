using System;

/// <summary>
/// dotnet run --project example [-- --cohort NAME]: starts the game and reads commands, one a line.
/// </summary>
public static class Program
{
    public static void Main(string[] _Args)
    {
        string l_Cohort = "";
        for (int i = 0; i < _Args.Length - 1; i++)
        {
            if (_Args[i] == "--cohort")
                l_Cohort = _Args[i + 1];
        }

        Host.Start(l_Cohort);

        string l_Line;
        while ((l_Line = Console.ReadLine()) != null)
        {
            string l_Output = Host.Execute(l_Line);
            if (l_Output == null)
                break;
            if (l_Output.Length > 0)
                Console.WriteLine(l_Output);
        }
    }
}
