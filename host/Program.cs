// Starts the game in the console: scene 0 (the menu) loads, then each line of standard input is a
// command (see README.md). The program ends at the end of input or when the game quits.
using System;

public static class Program
{
    public static int Main(string[] args)
    {
        var session = new Session(args.Length > 1 && args[0] == "--prefs" ? args[1] : null);
        string line;
        while (!session.Quit && (line = Console.ReadLine()) != null)
        {
            if (Console.IsInputRedirected) Console.WriteLine("> " + line);
            session.Execute(line);
        }
        return 0;
    }
}
