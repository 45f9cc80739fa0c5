// The start: loads a scene (argument 0-3, default 0; "fresh" first wipes the saved progress), runs about a
// second of frames, then runs one command a line from standard input until its end, `quit` or Application.Quit.
using System;
using System.Linq;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Contains("fresh")) Host.ResetPrefs();
        int scene = 0;
        foreach (var a in args) if (int.TryParse(a, out var n)) scene = n;
        Scenes.Boot(scene);
        Host.Run(1f);
        bool echo = Console.IsInputRedirected;
        string line;
        while (!Host.Quit && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            if (line == "quit") break;
            if (echo) Console.WriteLine("> " + line);
            var output = Commands.Execute(line);
            if (!string.IsNullOrEmpty(output)) Console.WriteLine(output);
        }
        if (Host.Quit) Console.WriteLine("(the game quit)");
        return 0;
    }
}
