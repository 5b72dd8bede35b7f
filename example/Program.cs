using System;

/// <summary>
/// Starts the game scene (or, with "preview", the level preview) and plays it line by line from standard input.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        bool preview = args.Length > 0 && args[0] == "preview";
        Func<string, string> execute;
        if (preview)
        {
            PreviewSession session = new PreviewSession();
            execute = session.Execute;
            Console.Write(session.State());
        }
        else
        {
            GameSession session = new GameSession();
            execute = session.Execute;
            Console.Write(session.State());
        }
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Console.WriteLine("> " + line);
            Console.Write(execute(line));
        }
    }
}
