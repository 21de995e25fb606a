/*
 * Maps an EmployeesTaskManagement row tying an employee Guid to a task-management Guid; a fresh
 * key and local creation time are set when an instance is created.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("EmployeesTaskManagement")]
    public class EmployeeTaskManagementDto
    {
        [Key]
        public Guid IdEmployeesTaskManagement { get; set; } = Guid.NewGuid();
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
        public Guid IdEmployees { get; set; }
        public Guid IdTaskManagement { get; set; }
    }
}
