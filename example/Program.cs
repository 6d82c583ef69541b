using System;

/// <summary>
/// The start: runs the game in a console, doing the engine's part (see Commands), with commands read
/// from standard input one a line until quit or the end of input.
/// </summary>
public static class Program
{
    public static void Main()
    {
        var commands = new Commands(Console.Out);
        commands.Start();
        string line;
        do
        {
            line = Console.ReadLine();
        } while (commands.Execute(line ?? "quit"));
    }
}
