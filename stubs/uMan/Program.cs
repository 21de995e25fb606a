// Stands in for the uMan web service: runs UManService until Enter is pressed.
// Usage: uMan.exe <port> <login> <password> [employees.json]
using System;

namespace uMan
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            using (UManService service = new UManService(int.Parse(args[0]), args[1], args[2]))
            {
                if (args.Length > 3)
                    service.LoadEmployees(args[3]);
                service.Start();
                Console.WriteLine("uMan stand-in at " + service.Url + " (Enter stops)");
                Console.ReadLine();
            }
        }
    }
}
