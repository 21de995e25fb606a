/*
 * Maps an EmployeesScalesServices row assigning a scale-service Guid to an employee Guid from
 * StartDate onward.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("EmployeesScalesServices")]
    public class EmployeeScaleServiceDto
    {
        [Key]
        public Guid IdEmployeesScalesServices { get; set; } = Guid.NewGuid();
        public Guid IdEmployees { get; set; }
        public Guid Id_ScalesServices { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
        /// <summary>
        /// Nullable, unlike StartDate, so a row can be left without an end date.
        /// </summary>
        public DateTime? EndDate { get; set; }
    }
}
