/*
 * Bundles an employee with its department, parameter settings and schedule list, all null until
 * assigned.
 */
using System.Collections.Generic;
using time.track.logic.Dtos;

namespace time.track.logic.Dtos
{
    public class EmployeeRecalcDto
    {
        public EmployeeDto Employee { get; set; }
        public DepartmentDto Department { get; set; }
        public EmployeeParameterSettings EmployeeParameters { get; set; }
        public List<ScheduleDto> ScheduleList { get; set; }
    }
}
