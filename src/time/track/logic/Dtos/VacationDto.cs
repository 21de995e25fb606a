/*
 * Records one vacation period tagged Vacations for an employee, with StartDate, EndDate, a day
 * count and two approval flags.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("Vacations")]
    public class VacationDto
    {
        [Key]
        public Guid IdVacations { get; set; } = Guid.NewGuid();
        public bool Approved { get; set; }
        public bool ApprovedBySuperior { get; set; }
        public DateTime DateOfProccess { get; set; }
        /// <summary>
        /// The dates are not nullable, so unset values are DateTime.MinValue; nothing here checks
        /// that EndDate comes after StartDate.
        /// </summary>
        public DateTime EndDate { get; set; }
        public Guid IdEmployees { get; set; }
        /// <summary>
        /// NumberDays is a float, so it can hold fractions such as 0.5, and it is stored rather
        /// than worked out from the dates.
        /// </summary>
        public float NumberDays { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
