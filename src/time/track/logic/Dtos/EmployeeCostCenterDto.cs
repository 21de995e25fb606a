/*
 * Maps a row of the EmployeesCostCenter table that ties a cost center Guid to an employee Guid,
 * both left as Guid.Empty until assigned.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("EmployeesCostCenter")]
    public class EmployeeCostCenterDto
    {
        [Key]
        public Guid IdEmployeesCostCenter { get; set; } = Guid.NewGuid();
        public Guid IdCostCenter { get; set; }
        public Guid IdEmployees { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
