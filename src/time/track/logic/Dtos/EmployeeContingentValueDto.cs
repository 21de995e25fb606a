/*
 * Balance of an employee contingent for a StartDate to EndDate span, held as floats in days and in
 * hours. It links to the employee, the contingent and the EmployeeContingentDto record through
 * IdEmployees, IdContingent and IdEmployeesContingent.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("EmployeesContingentValues")]
    public class EmployeeContingentValueDto
    {
        [Key]
        public Guid IdEmployeesContingentValues { get; set; } = Guid.NewGuid();
        public float BalanceDays { get; set; }
        public float BalanceHours { get; set; }
        public DateTime EndDate { get; set; }
        public Guid IdContingent { get; set; }
        public Guid IdEmployees { get; set; }
        public Guid IdEmployeesContingent { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
