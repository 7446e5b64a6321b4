using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Starts the game as the host does, in a save folder of its own, and runs host commands,
/// returning what they and the scripts printed.
/// </summary>
public static class TestGame
{
    public static string SaveFolder;

    public static void Start(bool newSave = true)
    {
        if (newSave || SaveFolder == null)
            SaveFolder = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid());
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", SaveFolder);
        EngineHost.Reset();
        Build.Register();
        SceneManager.LoadScene(0);
        EngineHost.Step();
    }

    public static string Run(params string[] commands)
    {
        var output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        try
        {
            foreach (string command in commands) Commands.Run(command, output);
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }
}
