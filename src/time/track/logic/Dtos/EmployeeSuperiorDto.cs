/*
 * Maps an EmployeeSuperior row pairing an employee Guid with a superior's Guid, plus an integer
 * Level and a TypeOfLevel string.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("EmployeeSuperior")]
    public class EmployeeSuperiorDto
    {
        [Key]
        public Guid IdEmployeeSuperior { get; set; } = Guid.NewGuid();
        public Guid IdEmployees { get; set; }
        public Guid IdEmployeesSuperior { get; set; }
        /// <summary>
        /// Defaults to 0; TypeOfLevel defaults to an empty string.
        /// </summary>
        public int Level { get; set; }
        public string TypeOfLevel { get; set; } = string.Empty;
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
