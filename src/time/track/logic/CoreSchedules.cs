using System;
using System.Collections;
using System.Data;

namespace time.track.logic
{
    /// <summary>
    /// One schedule worked on a day, with the employees on it, its Schedules row, its breaks and
    /// its CoreOperations.
    /// </summary>
    public class CoreSchedules
    {
        public CoreSchedules(int id, DateTime date, string idSchedule, ArrayList employees)
        {
            Id = id;
            Date = date;
            IdSchedule = idSchedule;
            Employees = employees;
        }

        public int Id { get; set; }
        public DateTime Date { get; set; }
        public string IdSchedule { get; set; }
        public ArrayList Employees { get; set; }
        public DataTable Schedule { get; set; }
        public DataTable Breaks { get; set; }
        public ArrayList Operations { get; set; }
    }
}
