// The host: plays the engine's part for the game's scripts. It builds the main scene, runs frames of
// simulated time and reads typed commands, one a line.
using System;
using System.Globalization;
using UnityEngine;

public static class Host
{
    /// <summary>
    /// The usage text. It is printed once at start, for any unknown word, for a key other than
    /// escape, and for a wait time that does not parse.
    /// </summary>
    const string Help = "commands: show | click PATH | key escape | wait SECONDS | quit";

    public static void Main()
    {
        Scene.Build();
        // Half a second is run before the first command is read, so the scene's components get
        // time to start before any input.
        Engine.Run(0.5f);
        Console.WriteLine(Help);
        string line;
        // The loop also ends when input runs out, because ReadLine returns null at the end of a
        // redirected file.
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            // With redirected input, each command is echoed after a prompt, so the output reads as
            // a typed session.
            if (Console.IsInputRedirected) Console.WriteLine("> " + line);
            // Only the first space splits. "click a b" gives the command "click" and the argument
            // "a b", so a path may hold spaces.
            string[] words = line.Trim().Split(new[] { ' ' }, 2);
            string argument = words.Length > 1 ? words[1].Trim() : string.Empty;
            switch (words[0])
            {
                case "show": Console.WriteLine(Engine.Describe()); break;
                case "click":
                    // A hit is followed by one step of 1/30 second.
                    if (Engine.Click(argument)) Engine.Step(1 / 30f);
                    else Console.WriteLine("nothing to click at " + argument);
                    break;
                case "key":
                    if (argument != "escape") { Console.WriteLine(Help); break; }
                    Input.ReleaseKey(KeyCode.Escape);
                    Engine.Step(1 / 30f);
                    break;
                case "wait":
                    float seconds;
                    // Invariant culture makes "0.5" parse the same under any system locale.
                    if (float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) Engine.Run(seconds);
                    else Console.WriteLine(Help);
                    break;
                case "quit": Application.Quit(); break;
                // A blank line becomes one empty word after Trim and Split, and is ignored.
                case "": break;
                default: Console.WriteLine(Help); break;
            }
        }
    }
}
