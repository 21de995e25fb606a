/*
 * Maps an EmployeeProfile row assigning a profile Guid to an employee Guid for the period from
 * DataInit to DataEnd.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("EmployeeProfile")]
    public class EmployeeProfileDto
    {
        [Key]
        public Guid IdEmployeeProfile { get; set; } = Guid.NewGuid();
        /// <summary>
        /// Both period dates are non-nullable and default to DateTime.MinValue.
        /// </summary>
        public DateTime DataEnd { get; set; }
        public DateTime DataInit { get; set; }
        public Guid IdEmployee { get; set; }
        public Guid IdProfile { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
