using System;

namespace Skijumper2.Host
{
    // The Unity player's part: starts the engine stand-in and runs frames.
    public static class Program
    {
        public static int Main(string[] args)
        {
            Console.WriteLine("Skijumper2 host");
            return 0;
        }
    }
}
