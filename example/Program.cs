using System;
using UnityEngine;

namespace Example {
    // The example host: registers the scenes in build order, loads the one named on the command line,
    // then runs the commands of stdin (see README) until stdin ends or the game quits.
    public static class Program {
        public static int Main(string[] args) {
            Scenes.Register();
            if (args.Length == 0 || !Host.LoadScene(args[0])) {
                Console.WriteLine("error: give a scene name: " + string.Join(", ", Scenes.names));
                return 1;
            }
            string line;
            while (!Host.quit && (line = Console.ReadLine()) != null)
                Commands.Run(line, Console.Out);
            return 0;
        }
    }
}
