// The host program: starts the app the way the engine loads its first scene, then reads typed
// commands from standard input (one a line) and prints the screen after each. See README.
using System;
using System.Globalization;

namespace Example
{
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: Example SERVER_URL [--scene NAME] [--location LAT,LONG] [--offline]");
                return 2;
            }
            string scene = "Loading";
            float latitude = 12.9716f, longitude = 77.5946f;
            bool offline = false;
            for (int i = 1; i < args.Length; i++)
            {
                if (args[i] == "--scene" && i + 1 < args.Length) scene = args[++i];
                else if (args[i] == "--offline") offline = true;
                else if (args[i] == "--location" && i + 1 < args.Length)
                {
                    string[] parts = args[++i].Split(',');
                    latitude = float.Parse(parts[0], CultureInfo.InvariantCulture);
                    longitude = float.Parse(parts[1], CultureInfo.InvariantCulture);
                }
            }
            Session.Start(args[0], scene, latitude, longitude, offline);
            Console.Write(Session.Screen());
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                Console.WriteLine("> " + line);
                Console.Write(Session.Execute(line));
                if (line.Trim() == "quit") break;
            }
            return 0;
        }
    }
}
