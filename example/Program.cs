// The start: what Unity's player would do. Loads the scene named on the command line (the first scene,
// "loading", when none is named), prints it, then runs the commands read from standard input.
using System;
using System.IO;
using UnityEngine;

namespace Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string scene = args.Length > 0 ? args[0] : Scenes.Names[0];
            PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "game-example-playerprefs.txt");
            bool started = Runner.Start(scene);
            foreach (var l in Runner.Printed) Console.WriteLine(l);
            if (!started) return 1;
            Console.Write(Runner.Show());
            string line;
            while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
            {
                if (line.Trim() == "quit") break;
                if (line.Trim().Length == 0) continue;
                Console.WriteLine("> " + line.Trim());
                Console.Write(Runner.Run(line));
            }
            return 0;
        }
    }
}
