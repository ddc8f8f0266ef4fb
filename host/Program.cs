using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Host
{
    // Starts the game as Unity would: builds the scene (SceneMain.SceneStateController, or the root components named
    // on the command line), runs frames on the commands read from standard input, and prints the game's log.
    public static class Program
    {
        public static int Main(string[] args)
        {
            var rootTypes = args.Length > 0 ? args.ToList() : new List<string> { SceneBuilder.MainScene };
            Start(rootTypes);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (!Commands.Run(line, Console.Out))
                {
                    break;
                }
            }
            return 0;
        }

        public static void Start(IList<string> rootTypes)
        {
            EngineLoop.Reset();
            Resources.Loaded = SceneBuilder.FillAsset;
            EngineLoop.SceneLoader = scene =>
            {
                Console.WriteLine("Loading scene " + scene);
                SceneBuilder.Build(rootTypes);
            };
            SceneBuilder.Build(rootTypes);
        }
    }
}
