/*
 * Maps an EmployeesProofOfLife row that records a Date for an employee Guid; the key and CreatedAt
 * are set on construction, and the other timestamps stay null.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("EmployeesProofOfLife")]
    public class EmployeeProofOfLifeDto
    {
        [Key]
        public Guid IdEmployeesProofOfLife { get; set; } = Guid.NewGuid();
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
        public Guid IdEmployees { get; set; }
        public DateTime Date { get; set; }
    }
}
