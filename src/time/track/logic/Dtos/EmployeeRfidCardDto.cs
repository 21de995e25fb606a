/*
 * Maps an EmployeesRfidCards row linking an employee Guid to an RFID card Guid, with a random key
 * and local creation time assigned when built.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("EmployeesRfidCards")]
    public class EmployeeRfidCardDto
    {
        [Key]
        public Guid IdEmployeesRfidCards { get; set; } = Guid.NewGuid();
        public Guid IdEmployees { get; set; }
        public Guid IdRfidCards { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
