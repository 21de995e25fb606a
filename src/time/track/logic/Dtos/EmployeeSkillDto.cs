/*
 * Maps an EmployeeSkill row linking an employee Guid to a skill Guid with only an end date,
 * DateEnd, which defaults to DateTime.MinValue when unset.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("EmployeeSkill")]
    public class EmployeeSkillDto
    {
        [Key]
        public Guid IdEmployeeSkill { get; set; } = Guid.NewGuid();
        public DateTime DateEnd { get; set; }
        public Guid IdEmployee { get; set; }
        public Guid IdSkill { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
