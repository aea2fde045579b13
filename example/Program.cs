// Host side: loads the scenes built in code (in place of Unity's scene files) and plays them from typed commands.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
    const string Usage = "commands: look | click NAME | drag X0 Y0 X1 Y1 | key NAME | wait SECONDS | quit";

    /// <summary>
    /// Loads Title and lets it run for half a second, so the first screen printed has passed its
    /// start-up.
    /// </summary>
    public static void Main()
    {
        Scenes.Register();
        Host.Load("Title");
        Host.Run(0.5f);
        Console.WriteLine(Host.Screen());

        string line;
        // Reads commands until input ends; ReadLine returns null there and the loop falls through
        // to Reset.
        while ((line = Console.ReadLine()) != null)
        {
            // Splitting on spaces and tabs with empty entries removed makes a blank line give no
            // parts, so it is skipped.
            string[] a = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (a.Length == 0) continue;
            Console.WriteLine("> " + string.Join(" ", a));
            try
            {
                switch (a[0])
                {
                    case "quit": Host.Reset(); return;
                    // Does nothing itself; the screen is printed after the switch.
                    case "look": break;
                    case "click":
                        // An unknown name prints a message, and continue skips the screen print.
                        if (Host.Find(a[1]) == null) { Console.WriteLine("no active object named " + a[1]); continue; }
                        Host.Click(a[1]);
                        Host.Run(0.5f);
                        break;
                    case "drag": Host.Drag(F(a[1]), F(a[2]), F(a[3]), F(a[4])); Host.Run(0.5f); break;
                    // The key name is matched ignoring case; an unknown name throws
                    // ArgumentException, which the catch below turns into the usage line.
                    case "key": Host.Key(Enum.Parse<KeyCode>(a[1], true)); Host.Run(0.5f); break;
                    case "wait": Host.Run(F(a[1])); break;
                    default: Console.WriteLine(Usage); continue;
                }
            }
            catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
            {
                // A missing argument (index out of range) or an unreadable number lands here.
                Console.WriteLine(Usage);
                continue;
            }
            Console.WriteLine(Host.Screen());
        }
        Host.Reset();  // the application quits
    }

    /// <summary>
    /// The invariant culture makes "1.5" parse the same in every locale.
    /// </summary>
    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);
}
