using System;
using UnityEngine;

/// <summary>
/// Starts the game and reads commands from standard input, one a line (see README.md). Optional
/// arguments: the folder for saves, and a seed for the game's random numbers.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Engine.SceneLoaded += name => Console.WriteLine("[scene] " + name);
        var host = new GameHost(args.Length > 0 ? args[0] : null);
        if (args.Length > 1) UnityEngine.Random.InitState(int.Parse(args[1]));
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            if (!host.Execute(line)) return;
        }
        Application.Quit();
    }
}
