using System;
using System.Collections.Generic;
using time.track.logic.Dtos;

namespace time.track.logic
{
    /// <summary>
    /// Everything the work resume of one employee needs for a period, loaded once by
    /// Core.BuildEmployeesDataToWorkResume and then read day by day.
    /// </summary>
    public class EmployeesWorkResumeInformation
    {
        public EmployeeDto Employee { get; set; }
        public Dictionary<DateTime, ScheduleDto> SchedulesDictionary { get; set; }
        public EmployeeParameterSettings EmployeeParameters { get; set; }
        public List<AbsenceWithReasonDto> AbsencesList { get; set; }
        public List<VacationDto> VacationsList { get; set; }
        public List<MovementDto> MovementsList { get; set; }
        public List<WorkResumeDto> WorkResumesList { get; set; }
        public List<EmployeeContingentDto> EmployeeContingentList { get; set; }
    }
}
