// The host: starts the game as Unity would and follows a script of what the player does.
// Usage: dotnet run --project example -- SCRIPT   (or the script on standard input)
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        string[] lines = args.Length > 0 ? File.ReadAllLines(args[0]) : Console.In.ReadToEnd().Split('\n');
        var host = new HostScript(Console.Out);
        host.Start();
        host.Run(lines);
        return EngineLoop.Exceptions.Count == 0 ? 0 : 1;
    }
}
