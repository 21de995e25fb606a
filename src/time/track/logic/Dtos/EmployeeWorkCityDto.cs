/*
 * Maps an EmployeeWorkCity row assigning a city Guid to an employee Guid from a non-nullable
 * StartDate, which reads DateTime.MinValue until set.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("EmployeeWorkCity")]
    public class EmployeeWorkCityDto
    {
        [Key]
        public Guid IdEmployeeWorkCity { get; set; } = Guid.NewGuid();
        public Guid IdCity { get; set; }
        public Guid IdEmployees { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
