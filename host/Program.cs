using System;

namespace MingoHost
{
    /// <summary>
    /// The start: opens a screen (default MingoMain) and takes the user's input lines from standard
    /// input until it ends (see README for the lines).
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            var stage = new Stage(Console.Out);
            stage.Execute("open " + (args.Length > 0 ? args[0] : "MingoMain"));
            string line;
            while (!stage.Quit && (line = Console.ReadLine()) != null)
                stage.Execute(line);
            return 0;
        }
    }
}
