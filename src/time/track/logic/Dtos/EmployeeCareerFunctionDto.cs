/*
 * Joins an employee to a career function through IdEmployee and IdCareerFunction, the key name
 * CareerFunctionDto uses, with a StartDate. There is no end date field, and the Guid key is
 * generated on construction.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("EmployeeCareerFunction")]
    public class EmployeeCareerFunctionDto
    {
        [Key]
        public Guid IdEmployeeCareerFunction { get; set; } = Guid.NewGuid();
        public Guid IdCareerFunction { get; set; }
        public Guid IdEmployee { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
