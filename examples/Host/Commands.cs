/*
 * Reads typed commands line by line and drives PlayerLoop with them, writing any complaint to the
 * output writer. Run keeps reading until the input ends, a quit command arrives or
 * PlayerLoop.QuitRequested is set, and then calls PlayerLoop.Quit. Execute splits each line into a
 * verb and the rest, dispatches on the verb, and prints the message of a parse or operation error
 * instead of throwing it.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace Skijumper2.Host
{
    // The typed commands, one a line: click NAME, type NAME TEXT, key KEY, hold NAME SECONDS, tap [NAME], swipe DIR,
    // wait SECONDS, show, quit. End of input quits.
    public static class Commands
    {
        public static void Run(TextReader input, TextWriter output)
        {
            string line;
            // QuitRequested is checked before each read, so a quit raised while a command ran
            // stops the loop without waiting for another line.
            while (!PlayerLoop.QuitRequested && (line = input.ReadLine()) != null)
            {
                if (!Execute(line.Trim(), output)) break;
            }
            // Also reached when the input ends, so closing standard input quits the player.
            PlayerLoop.Quit();
        }

        // Runs one command; false when it asks to quit.
        public static bool Execute(string line, TextWriter output)
        {
            // Blank lines do nothing; Run has already trimmed whitespace-only lines to empty.
            if (line.Length == 0) return true;
            var parts = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            // The argument is trimmed, so extra spaces after the verb do not become part of a
            // name.
            var arg = parts.Length > 1 ? parts[1].Trim() : "";
            try
            {
                switch (parts[0].ToLowerInvariant())
                {
                    case "click":
                        if (!PlayerLoop.Click(arg)) output.WriteLine("'" + arg + "' is not interactable");
                        break;
                    case "type":
                        // The field name runs to the first space and the text may hold spaces:
                        // "type Name Ann Lee" types "Ann Lee" and "type Name" types an empty
                        // string.
                        var field = arg.Split(' ', 2);
                        if (!PlayerLoop.Type(field[0], field.Length > 1 ? field[1] : "")) output.WriteLine("'" + field[0] + "' is not interactable");
                        break;
                    case "key":
                        // The key name is matched case-insensitively; an unknown name throws
                        // ArgumentException, which the catch below prints.
                        PlayerLoop.Key((KeyCode)Enum.Parse(typeof(KeyCode), arg, true));
                        break;
                    case "hold":
                        // The last space separates the seconds, so a name may hold spaces: "hold
                        // Jump Button 1.5" holds "Jump Button" for 1.5. Without any space, cut is
                        // -1 and the whole argument is parsed as the seconds.
                        int cut = arg.LastIndexOf(' ');
                        var name = cut < 0 ? arg : arg.Substring(0, cut);
                        if (!PlayerLoop.Hold(name, Seconds(arg.Substring(cut + 1)))) output.WriteLine("'" + name + "' is not interactable");
                        break;
                    case "tap":
                        // With no argument the tap is passed a null name.
                        PlayerLoop.Tap(arg.Length == 0 ? null : arg);
                        break;
                    case "swipe":
                        PlayerLoop.Swipe(arg);
                        break;
                    case "wait":
                        PlayerLoop.Run(Seconds(arg));
                        break;
                    case "show":
                        foreach (var shown in PlayerLoop.Show()) output.WriteLine(shown);
                        break;
                    case "quit":
                        return false;
                    default:
                        output.WriteLine("Unknown command: " + parts[0]);
                        break;
                }
            }
            catch (Exception e) when (e is InvalidOperationException || e is ArgumentException || e is FormatException)
            {
                // Only these three exception types are reported and the loop goes on; any other
                // exception leaves Execute and Run.
                output.WriteLine(e.Message);
            }
            return true;
        }

        private static float Seconds(string text)
        {
            // The invariant culture makes "0.5" parse the same on every machine; text that is not
            // a number throws FormatException, which Execute prints.
            return float.Parse(text, CultureInfo.InvariantCulture);
        }
    }
}
