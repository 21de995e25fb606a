/*
 * Holds one statistics row for a Date: a Guid key, a date that defaults to
 * SharedUtils.GetMinimunDate(), and one string per employee or device category, each empty until
 * filled, plus timestamps.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;
namespace time.track.logic.Dtos
{
    
    [TableName("Statistics")]
    public class StatisticDto
    {
        [Key]
        public Guid IdStatistics { get; set; } = Guid.NewGuid();
        public DateTime Date { get; set; } = SharedUtils.GetMinimunDate();
        /// <summary>
        /// Each category is a string, not a number, so counting or parsing its content is left to
        /// the code that fills and reads these fields.
        /// </summary>
        public string EmployeesIn { get; set; } = string.Empty;
        public string EmployeesLate { get; set; } = string.Empty;
        public string EmployeesLateOut { get; set; } = string.Empty;
        public string EmployeesOnBreak { get; set; } = string.Empty;
        public string EmployeesFault { get; set; } = string.Empty;
        public string EmployeesVacation { get; set; } = string.Empty;
        public string EmployeesAbsences { get; set; } = string.Empty;
        public string EmployeesExtraHours { get; set; } = string.Empty;
        public string ConnectedDevices { get; set; } = string.Empty;
        public string EmployeesOthers { get; set; } = string.Empty;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? DeletedAt { get; set; }
    }
}
