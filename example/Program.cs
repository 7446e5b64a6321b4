using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The console host: plays the Unity player's part. It registers the build's scenes and prefabs,
/// loads scene 0 and runs one command a line from standard input or from the file given.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Build.Register();
        SceneManager.LoadScene(0);
        EngineHost.Step();
        using (TextReader input = args.Length > 0 ? File.OpenText(args[0]) : Console.In)
        {
            string line;
            while ((line = input.ReadLine()) != null)
            {
                Console.WriteLine("> " + line);
                Commands.Run(line, Console.Out);
            }
        }
    }
}
