/*
 * Maps an EmployeesSalary row that associates an employee Guid with a salary type Guid; the key
 * and CreatedAt are filled in at construction.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("EmployeesSalary")]
    public class EmployeeSalaryDto
    {
        [Key]
        public Guid IdEmployeesSalary { get; set; } = Guid.NewGuid();
        public Guid IdEmployees { get; set; }
        public Guid IdSalaryType { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
