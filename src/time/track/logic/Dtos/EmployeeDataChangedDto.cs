/*
 * Records one changed employee field for the EmployeesDataChanged table: the field's name, its old
 * and new values as strings, and an approval flag.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("EmployeesDataChanged")]
    public class EmployeeDataChangedDto
    {
        [Key]
        public Guid IdEmployeesDataChanged { get; set; } = Guid.NewGuid();
        /// <summary>
        /// False by default, so a new record starts unapproved.
        /// </summary>
        public bool Approved { get; set; }
        public Guid IdEmployees { get; set; }
        public string Name { get; set; } = string.Empty;
        public string OldValue { get; set; } = string.Empty;
        public string Value { get; set; } = string.Empty;
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
