using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    /// <summary>
    /// One department of an employee from startDate on; a null endDate means the employee is
    /// still in it.
    /// </summary>
    [TableName("DepartmentHistory")]
    public class DepartmentHistoryDto
    {
        [Key]
        public Guid IdDepartmentHistory { get; set; } = Guid.NewGuid();
        public Guid IdEmployee { get; set; }
        public Guid IdDepartment { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
