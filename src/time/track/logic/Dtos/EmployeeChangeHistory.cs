/*
 * One employee change-history row: the employee, a related employee, a Type text, and a date range
 * whose end may be null.
 */
using System;

namespace time.track.logic.Dtos
{
    public class EmployeeChangeHistory
    {
        public int Number { get; set; }
        public string Name { get; set; }
        public string Department { get; set; }
        public int RelatedNumber { get; set; }
        public string RelatedName { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public string Type { get; set; }
    }
}
