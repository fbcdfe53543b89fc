using System;
using UnityEngine;

namespace Skijumper2.Host
{
    // The Unity player's part: starts the engine stand-in, loads the first scene, runs frames and typed commands.
    //   dotnet run --project examples/Host -- [--data DIR] [--offline]
    public static class Program
    {
        public static int Main(string[] args)
        {
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--data" && i + 1 < args.Length)
                {
                    PlayerLoop.DataPath = args[++i];
                }
                else if (args[i] == "--offline")
                {
                    PlayerLoop.Offline = true;
                }
                else
                {
                    Console.Error.WriteLine("usage: Host [--data DIR] [--offline]");
                    return 2;
                }
            }
            Console.WriteLine("Skijumper2 host, data in " + PlayerLoop.DataPath);
            SceneBuilders.RegisterAll();
            PlayerLoop.LoadScene("MainMenu");
            PlayerLoop.RunFrame();
            Commands.Run(Console.In, Console.Out);
            return 0;
        }
    }
}
