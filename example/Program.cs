using System;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string scene = null, prefs = "example.prefs";
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--prefs" && i + 1 < args.Length) prefs = args[++i];
                else if (scene == null) scene = args[i];
            }
            if (scene == null)
            {
                Console.WriteLine("usage: dotnet run --project example -- SCENE [--prefs FILE]");
                Console.WriteLine("scenes: " + Host.KnownScenes());
                return 1;
            }
            try
            {
                Host.Start(scene, Path.GetFullPath(prefs));
            }
            catch (ArgumentException e)
            {
                Console.WriteLine(e.Message);
                return 1;
            }
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
                Console.WriteLine("> " + line.Trim());
                Console.Write(Host.Exec(line));
            }
            Engine.Quit();
            return 0;
        }
    }
}
