/*
 * Maps an EmployeesNotAllowVacations row that gives one employee Guid a date range from StartDate
 * to EndDate.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("EmployeesNotAllowVacations")]
    public class EmployeeNotAllowVacationDto
    {
        [Key]
        public Guid IdEmployeesNotAllowVacations { get; set; } = Guid.NewGuid();
        /// <summary>
        /// Non-nullable, so an unset date holds DateTime.MinValue rather than null.
        /// </summary>
        public DateTime EndDate { get; set; }
        public Guid IdEmployees { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
