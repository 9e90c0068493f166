using System;
using UnityEngine;

namespace Example
{
    // Starts the game at "SelectLevel", or at the scene named on the command line, then takes one command
    // a line from standard input (see Commands).
    public static class Program
    {
        public static void Main(string[] args)
        {
            Scenes.Register();
            Commands.Start(args.Length > 0 ? args[0] : "SelectLevel");
            string line;
            while (!Host.quit && (line = Console.ReadLine()) != null)
            {
                Commands.Run(line);
            }
        }
    }
}
