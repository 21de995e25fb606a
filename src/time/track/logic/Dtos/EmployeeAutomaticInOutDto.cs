/*
 * Per-employee automatic movement rule covering a BeginDate to EndDate range. It holds an active
 * flag, a DaysToRepeat string, a Time string, a RandomTime value and a MovimentType Guid. Flags
 * control adding break or entry/exit movements, or adding only when movements exist.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("EmployeesAutomaticInsOuts")]
    public class EmployeeAutomaticInOutDto
    {
        [Key]
        public Guid IdEmployeesAutomaticInsOuts { get; set; } = Guid.NewGuid();
        public int AccordingToSchedule { get; set; }
        public bool Active { get; set; }
        public bool AddBreakMovements { get; set; }
        public bool AddEntryExitMovements { get; set; }
        public DateTime BeginDate { get; set; }
        public string DaysToRepeat { get; set; } = string.Empty;
        public DateTime EndDate { get; set; }
        public Guid IdEmployee { get; set; }
        /// <summary>
        /// Non-nullable, so a rule holds DateTime.MinValue here unless a caller sets it.
        /// </summary>
        public DateTime LastRun { get; set; }
        public Guid MovimentType { get; set; }
        public bool OnlyAddIfHaveMovements { get; set; }
        public DateTime RandomTime { get; set; }
        public string Time { get; set; } = string.Empty;
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
