using System;

namespace PRIREREN.Host
{
    /// <summary>Starts the game: builds the first scene (or the one named by the first argument), plays a frame, then runs one command a line from standard input.</summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            Game game = new Game();
            game.Start(args.Length > 0 ? args[0] : null);
            game.Frames(1);
            Console.Write(game.Print());
            string line;
            while (!game.Ended && (line = Console.ReadLine()) != null)
            {
                if (line.Trim().Length == 0) continue;
                Console.WriteLine("> " + line.Trim());
                Console.Write(game.Run(line));
            }
            return 0;
        }
    }
}
