// Stands in for the Talentia HR API: runs TalentiaService until Enter is pressed.
// Usage: Talentia.exe <port> <login> <password> [persons.json]
using System;

namespace Talentia
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            using (TalentiaService service = new TalentiaService(int.Parse(args[0]), args[1], args[2]))
            {
                if (args.Length > 3)
                    service.LoadPersons(args[3]);
                service.Start();
                Console.WriteLine("Talentia stand-in at " + service.Url + " (Enter stops)");
                Console.ReadLine();
            }
        }
    }
}
