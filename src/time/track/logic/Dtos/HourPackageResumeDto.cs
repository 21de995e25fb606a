/*
 * Maps a HoursPackageResume row for one employee and one date, stored both as Date and as separate
 * Day, Month and Year integers. It carries Total and TotalManual amounts, flags for approval,
 * locking, manual entry and employee justification, and the employee's notes.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("HoursPackageResume")]
    public class HourPackageResumeDto
    {
        [Key]
        public Guid IdHoursPackageResume { get; set; } = Guid.NewGuid();
        public bool Approved { get; set; }
        public DateTime Date { get; set; }
        public int Day { get; set; }
        public Guid IdEmployee { get; set; }
        public Guid IdTypeHourPackageReal { get; set; }
        /// <summary>
        /// NotMapped keeps IsNew out of the database mapping.
        /// </summary>
        [NotMapped]
        public bool IsNew { get; set; }
        public bool JustificationByEmployee { get; set; }
        public bool Locked { get; set; }
        public bool Manual { get; set; }
        public int Month { get; set; }
        public string NotesByEmployee { get; set; } = string.Empty;
        /// <summary>
        /// Both totals are floats and default to 0.
        /// </summary>
        public float Total { get; set; }
        public float TotalManual { get; set; }
        public int Year { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
