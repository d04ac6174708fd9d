// The host example's entry point: boots the game, then reads commands from standard input until quit.
using System;

namespace Run
{
    public static class Program
    {
        public static void Main()
        {
            var host = new Host(Console.Out);
            host.Boot();
            string line;
            while (!host.Finished && (line = Console.ReadLine()) != null)
            {
                host.Execute(line);
            }
        }
    }
}
