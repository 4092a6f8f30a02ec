// The host: does Unity's part for the game. It builds the scenes in code, runs the player loop,
// and is the device: it reads a player's commands on standard input and answers on standard output.
using System;
using System.IO;
using UnityEngine;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Settings s = Settings.Parse(args);
            if (s == null)
            {
                Console.Error.WriteLine("usage: Host [--width W] [--height H] [--save FILE] [--seed N] [--news-host URL] [--verbose] [--testing]");
                return 2;
            }
            Device device = Device.Start(s);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                bool more;
                try { more = device.Command(line.Trim(), Console.Out); }
                catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentOutOfRangeException)
                {
                    Console.WriteLine("cannot read the command: " + line);
                    more = true;
                }
                if (!more) break;
            }
            device.Quit();
            return 0;
        }
    }

    public class Settings
    {
        public int width = 640, height = 1136, seed = 1;
        public string save = "save.txt";
        // Where the news host that the game names is reached: the news replacement on this machine.
        public string newsHost = "http://127.0.0.1:8765";
        public bool verbose;
        // The game's testing mode (Gameplay.testing): a force-finish button, free mission skips.
        public bool testing;

        public static Settings Parse(string[] args)
        {
            Settings s = new Settings();
            for (int i = 0; i < args.Length; i++)
            {
                string v = i + 1 < args.Length ? args[i + 1] : null;
                switch (args[i])
                {
                    case "--width": s.width = int.Parse(v); i++; break;
                    case "--height": s.height = int.Parse(v); i++; break;
                    case "--save": s.save = v; i++; break;
                    case "--seed": s.seed = int.Parse(v); i++; break;
                    case "--news-host": s.newsHost = v; i++; break;
                    case "--verbose": s.verbose = true; break;
                    case "--testing": s.testing = true; break;
                    default: return null;
                }
            }
            return s;
        }
    }
}
