using System;
using System.Collections;
using System.Collections.Generic;
using time.track.logic.Dtos;

namespace time.track.logic
{
    /// <summary>
    /// What Core.LoadDayInformation knows of one day: its holidays, who is on vacation, absent or
    /// faulting, the schedules worked and all employees on them.
    /// </summary>
    public class DaysInformation
    {
        public DaysInformation(DateTime date)
        {
            Date = date;
        }

        public DateTime Date { get; set; }
        public List<HolidayDto> HolidaysList { get; set; } = new List<HolidayDto>();
        public ArrayList EmployeesOnVacations { get; set; } = new ArrayList();
        public ArrayList EmployeesOnAbsences { get; set; } = new ArrayList();
        public ArrayList EmployeesFault { get; set; } = new ArrayList();
        public ArrayList CoreSchedules { get; set; } = new ArrayList();
        public ArrayList Employees { get; set; } = new ArrayList();
    }
}
