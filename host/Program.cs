using System;
using UnityEngine;

/// <summary>
/// The host: builds the scenes, loads the boot scene, then reads one command a line from stdin,
/// runs frames after each and prints the screen.
/// Options: --prefs FILE (the PlayerPrefs file), --giftcode-url URL (the gift-code server).
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--prefs") Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", args[i + 1]);
            else if (args[i] == "--giftcode-url") Environment.SetEnvironmentVariable("GIFTCODE_URL", args[i + 1]);
        }
        Scenes.Boot();
        Host.Wait(2f);
        Console.Write(Host.Screen());
        string line;
        while (!Engine.quitRequested && (line = Console.ReadLine()) != null)
        {
            var words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            try
            {
                switch (words[0])
                {
                    case "tap": Host.Tap(words[1], words.Length > 2 ? words[2] : null); break;
                    case "click": Host.Click(words[1]); break;
                    case "type": Host.Type(words[1], words.Length > 2 ? words[2] : ""); break;
                    case "hold": Host.Hold(float.Parse(words[2]), Array.ConvertAll(words[1].Split('+'), k => Enum.Parse<KeyCode>(k, true))); break;
                    case "wait": Host.Wait(float.Parse(words[1])); break;
                    case "show": break;
                    case "quit": return 0;
                    default: Console.WriteLine("commands: tap Method [arg] | click path | type path text | hold KEY[+KEY] seconds | wait seconds | show | quit"); continue;
                }
                Host.Wait(0.5f);
            }
            catch (Exception e)
            {
                Console.WriteLine("! " + (e.InnerException ?? e).Message);
            }
            Console.Write(Host.Screen());
        }
        return 0;
    }
}
