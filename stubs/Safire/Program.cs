// Stands in for a Safire people-counting camera: runs SafireCamera; each "in" or "out" line on the
// console counts one person entering or leaving, an empty line stops it.
// Usage: Safire.exe <httpPort> <longPollingPort> <login> <password>
using System;

namespace Safire
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            using (SafireCamera camera = new SafireCamera(int.Parse(args[0]), int.Parse(args[1]), args[2], args[3]))
            {
                camera.Start();
                Console.WriteLine($"Safire camera stand-in on 127.0.0.1:{camera.HttpPort} (long polling {camera.LongPollingPort})");
                string line;
                while (!string.IsNullOrEmpty(line = Console.ReadLine()))
                {
                    if (line.Trim() == "in") camera.PersonEntered();
                    else if (line.Trim() == "out") camera.PersonExited();
                }
            }
        }
    }
}
