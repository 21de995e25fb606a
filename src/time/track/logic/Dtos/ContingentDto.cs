/*
 * Contingent definition with a code, a name and a description. It also has the integer settings
 * CalcValues, DaysOrHours and Period, plus a double FixedValue, and its Guid key is generated on
 * construction.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("Contingent")]
    public class ContingentDto
    {
        [Key]
        public Guid IdContingent { get; set; } = Guid.NewGuid();
        public int CalcValues { get; set; }
        public string Code { get; set; } = string.Empty;
        public int DaysOrHours { get; set; }
        public string Description { get; set; } = string.Empty;
        /// <summary>
        /// Stored as a double here, while EmployeeContingentDto keeps its FixedValue as a float.
        /// </summary>
        public double FixedValue { get; set; }
        public string Name { get; set; } = string.Empty;
        public int Period { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
