/*
 * Per-employee contingent settings for a StartDate to EndDate span, linked by IdContingent and
 * IdEmployees. CalcValues, DaysOrHours, Period and FixedValue share their names with the
 * ContingentDto fields.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("EmployeesContingent")]
    public class EmployeeContingentDto
    {
        [Key]
        public Guid IdEmployeesContingent { get; set; } = Guid.NewGuid();
        public int CalcValues { get; set; }
        public int DaysOrHours { get; set; }
        public DateTime EndDate { get; set; }
        /// <summary>
        /// A float here but a double in ContingentDto, so a value moved from there to here keeps
        /// only about seven significant digits.
        /// </summary>
        public float FixedValue { get; set; }
        public Guid IdContingent { get; set; }
        public Guid IdEmployees { get; set; }
        public int Period { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
