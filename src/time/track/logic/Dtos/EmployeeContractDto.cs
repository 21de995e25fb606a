/*
 * Maps one row of the EmployeeContract table, pairing an employee Guid with a contract Guid and a
 * start date.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("EmployeeContract")]
    public class EmployeeContractDto
    {
        [Key]
        public Guid IdEmployeeContract { get; set; } = Guid.NewGuid();
        public Guid IdContract { get; set; }
        public Guid IdEmployee { get; set; }
        public DateTime StartDate { get; set; }
        /// <summary>
        /// Defaults to local time at construction, not UTC.
        /// </summary>
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
