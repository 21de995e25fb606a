/*
 * Ties an employee to an alert through IdEmployees and IdAlerts and keeps a LastProcess time.
 * LastProcess is DateTime.MinValue until set, and the Guid key is generated on construction.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("EmployeesAlerts")]
    public class EmployeeAlertDto
    {
        [Key]
        public Guid IdEmployeesAlerts { get; set; } = Guid.NewGuid();
        public Guid IdAlerts { get; set; }
        public Guid IdEmployees { get; set; }
        public DateTime LastProcess { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
