/*
 * Maps an EmployeesZones row linking an employee Guid to a zone Guid, with a random key and local
 * creation time filled in at construction.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("EmployeesZones")]
    public class EmployeeZoneDto
    {
        [Key]
        public Guid IdEmployeesZones { get; set; } = Guid.NewGuid();
        public Guid IdEmployees { get; set; }
        public Guid IdZones { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
