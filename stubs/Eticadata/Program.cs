// Stands in for the Eticadata ERP web API: runs EticadataService until Enter is pressed.
// Usage: Eticadata.exe <port> <login> <password> <company> [employees.json]
using System;

namespace Eticadata
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            using (EticadataService service = new EticadataService(int.Parse(args[0]), args[1], args[2], args[3]))
            {
                if (args.Length > 4)
                    service.LoadEmployees(args[4]);
                service.Start();
                Console.WriteLine("Eticadata stand-in: login " + service.LoginUrl + ", open " + service.OpenUrl + ", employees " + service.EmployeesUrl + " (Enter stops)");
                Console.ReadLine();
            }
        }
    }
}
