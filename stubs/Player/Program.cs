// The start: stand-in for the engine's player. Runs a script of commands (a file, or standard
// input) from the first scene, "Initialization".
using System;
using System.IO;

public static class Program
{
    public static int Main(string[] args)
    {
        string[] lines = args.Length > 0 ? File.ReadAllLines(args[0]) : Console.In.ReadToEnd().Split('\n');
        Runner runner = Runner.Start();
        foreach (string line in lines) runner.Run(line);
        runner.End();
        return 0;
    }
}
