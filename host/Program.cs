using System;
using UnityEngine;

/// <summary>
/// Starts the game as Unity does: builds the scene, puts Main on its object and runs frames until the
/// application quits (or for at most the frames given as the first argument).
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        int maxFrames = args.Length > 0 ? int.Parse(args[0]) : int.MaxValue;
        SceneBuilder.Build();
        new GameObject("Main").AddComponent<global::Main>();
        int frames = Engine.Run(maxFrames);
        Console.WriteLine("Ran " + frames + " frame(s); " + (Engine.HasQuit ? "the application quit." : "still running."));
        return 0;
    }
}
