/*
 * For one employee, Schedule maps each date to one Guid and starts as an empty dictionary.
 */
using System;
using System.Collections.Generic;

namespace time.track.logic.Dtos
{
    public class EmployeeProfileSchedulesDto
    {
        public Guid IdEmployees { get; set; }
        public int Number { get; set; }
        public string Name { get; set; }
        public Dictionary<DateTime, Guid> Schedule { get; set; } = new Dictionary<DateTime, Guid>();
    }
}
