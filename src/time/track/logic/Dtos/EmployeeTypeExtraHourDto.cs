/*
 * Maps an EmployeesTypeExtraHours row giving an employee Guid an extra-hour type Guid with a code,
 * a description, a decimal Factor and a whole NumberHours.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("EmployeesTypeExtraHours")]
    public class EmployeeTypeExtraHourDto
    {
        [Key]
        public Guid IdEmployeesTypeExtraHours { get; set; } = Guid.NewGuid();
        public string Code { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
        public decimal Factor { get; set; }
        public Guid IdEmployees { get; set; }
        public Guid IdTypeExtraHours { get; set; }
        /// <summary>
        /// NotMapped keeps IsNew out of the database mapping, so it is only an in-memory flag on
        /// the object.
        /// </summary>
        [NotMapped]
        public bool IsNew { get; set; }
        public int NumberHours { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
