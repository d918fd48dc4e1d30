// The start: builds the level and plays it from typed lines on standard input.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds the level, runs one boot frame, prints every reported value, then passes each typed line
/// to Host.Run and prints its changes until input ends or "quit" yields null.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        Debug.echo = args.Contains("--log");
        Application.persistentDataPath = Path.Combine(Directory.GetCurrentDirectory(), "save");
        var level = Level.Build();
        var host = new Host(level);
        // The first step loads the save, so the opening report reflects it.
        host.Step(1);
        Console.WriteLine(host.Report(true));
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string output = host.Run(line);
            if (output == null) break;
            Console.WriteLine(output);
        }
        return 0;
    }
}
