using System;

namespace Fenratro.Example
{
    // The host's part: what Unity would do to start the game.
    public static class Program
    {
        public static void Main(string[] args)
        {
            Console.WriteLine("Fenratro");
        }
    }
}
