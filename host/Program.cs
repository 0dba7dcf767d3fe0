/*
 * Runs a text console over one freshly loaded scene. Each input line is split into a command word
 * and the rest, and that argument goes to one Scene method. Output appears only for a failed
 * command, a usage hint or the state request. The loop stops at end of input, on the quit command,
 * or once Application.quitting has set the shared quit flag.
 */
using System;
using UnityEngine;

/// <summary>
/// The start: loads the scene, then reads typed commands from standard input, one a line.
/// </summary>
public static class Program
{
    public static int Main()
    {
        bool quit = false;
        Application.quitting += () => quit = true;
        // Seeding with the tick count gives each launch a different random sequence; Scene.Load
        // falls back to seed 1 when called without one.
        Scene scene = Scene.Load(Environment.TickCount);
        Console.WriteLine("Commands: click NAME, swipe up|down|left|right, wait SECONDS, back, state, quit");

        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            // At most two pieces, so the argument keeps its inner spaces: "click Start Button"
            // gives "click" and "Start Button".
            string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            string argument = words.Length > 1 ? words[1] : "";
            switch (words[0])
            {
                case "click":
                    if (!scene.Click(argument)) Console.WriteLine("No active object named " + argument);
                    break;
                case "swipe":
                    // The parse ignores case, so "UP" and "up" both work; Swipe treats any parsed
                    // value other than Up, Down or Left as a right swipe.
                    if (Enum.TryParse(argument, true, out DragDirectionEnum direction)) scene.Swipe(direction);
                    else Console.WriteLine("swipe up, down, left or right");
                    break;
                case "wait":
                    // With the invariant culture, "0.5" is half a second whatever the machine's
                    // locale.
                    if (float.TryParse(argument, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float seconds)) scene.Wait(seconds);
                    else Console.WriteLine("wait SECONDS");
                    break;
                case "back":
                    scene.Back();
                    break;
                case "state":
                    Console.WriteLine(scene.State());
                    break;
                case "quit":
                    quit = true;
                    break;
                default:
                    Console.WriteLine("Unknown command: " + words[0]);
                    break;
            }
        }
        return 0;
    }
}
