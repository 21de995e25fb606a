/*
 * Holds one schedule row tagged Schedules, covering entry and exit hours, their start and stop
 * windows, two fixed periods, minimum work hours and exemption tolerances, all stored as DateTime.
 * Many stored times have a NotMapped companion whose name ends in Date. Other NotMapped fields,
 * such as BreaksList, IdEmployees and the TimeSpan totals, exist only in memory and are left for
 * callers to fill. Nothing in this class computes a companion from its stored value, so code that
 * reads one must set it first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("Schedules")]
    public class ScheduleDto
    {
        [Key]
        public Guid IdSchedules { get; set; } = Guid.NewGuid();
        public string Abbreviation { get; set; } = string.Empty;
        public bool AvailableToAllDepartments { get; set; }
        [NotMapped]
        public List<BreakDto> BreaksList { get; set; } = new List<BreakDto>();
        [NotMapped]
        public bool ChangedSchedule { get; set; }
        public string Code { get; set; } = string.Empty;
        public string Color { get; set; } = string.Empty;
        public bool CountAsNightHours { get; set; }
        /// <summary>
        /// This field is not stored, so it holds DateTime.MinValue until a caller assigns it, as do
        /// the other in-memory DateTime fields here.
        /// </summary>
        [NotMapped]
        public DateTime Date { get; set; }
        [NotMapped]
        public bool EmployeeHasSchedule { get; set; }
        public bool Enabled { get; set; }
        [NotMapped]
        public DateTime EndOfDay { get; set; }
        /// <summary>
        /// EntryHour is stored, but EntryHourDate beside it is memory-only, so changing one does
        /// not change the other.
        /// </summary>
        public DateTime EntryHour { get; set; }
        [NotMapped]
        public DateTime EntryHourDate { get; set; }
        public DateTime ExitHour { get; set; }
        [NotMapped]
        public DateTime ExitHourDate { get; set; }
        public bool Fixed1 { get; set; }
        public bool Fixed2 { get; set; }
        /// <summary>
        /// Each fixed period keeps its stored start and stop next to memory-only Date versions;
        /// Fixed1 and Fixed2 are separate flags for the two periods.
        /// </summary>
        public DateTime FixedStart1 { get; set; }
        [NotMapped]
        public DateTime FixedStart1Date { get; set; }
        public DateTime FixedStart2 { get; set; }
        [NotMapped]
        public DateTime FixedStart2Date { get; set; }
        public DateTime FixedStop1 { get; set; }
        [NotMapped]
        public DateTime FixedStop1Date { get; set; }
        public DateTime FixedStop2 { get; set; }
        [NotMapped]
        public DateTime FixedStop2Date { get; set; }
        public DateTime HourToChangeDay { get; set; }
        /// <summary>
        /// IdEmployees is not stored, so a loaded schedule carries Guid.Empty here until a caller
        /// assigns an employee.
        /// </summary>
        [NotMapped]
        public Guid IdEmployees { get; set; }
        public bool IgnoreBreakHours { get; set; }
        [NotMapped]
        public bool IsEmpty { get; set; }
        public bool Isento { get; set; }
        public DateTime IsentoBreakTime { get; set; }
        /// <summary>
        /// The minimum work durations are kept as DateTime values, not TimeSpan; the in-memory
        /// MinutesMinWeekWorkHours is not filled from them anywhere in this class.
        /// </summary>
        public DateTime MinMonthWorkHours { get; set; }
        public DateTime MinWeekWorkHours { get; set; }
        public DateTime MinWorkHours { get; set; }
        [NotMapped]
        public double MinutesMinWeekWorkHours { get; set; }
        public bool MonthIsento { get; set; }
        public string Name { get; set; } = string.Empty;
        /// <summary>
        /// The stored value here is a DateTime, and the in-memory
        /// NotDiscountBreakIfWorkLessThanMinutes is a separate int that nothing here keeps in step
        /// with it.
        /// </summary>
        public DateTime NotDiscountBreakIfWorkLessThan { get; set; }
        [NotMapped]
        public int NotDiscountBreakIfWorkLessThanMinutes { get; set; }
        public bool SchoolSchedule { get; set; }
        public DateTime StartEntryHour { get; set; }
        [NotMapped]
        public DateTime StartEntryHourDate { get; set; }
        public DateTime StartExitHour { get; set; }
        [NotMapped]
        public DateTime StartExitHourDate { get; set; }
        [NotMapped]
        public DateTime StartOfDay { get; set; }
        public bool StartPreviousDay { get; set; }
        public DateTime StopEntryHour { get; set; }
        [NotMapped]
        public DateTime StopEntryHourDate { get; set; }
        public DateTime StopExitHour { get; set; }
        [NotMapped]
        public DateTime StopExitHourDate { get; set; }
        public string TextColor { get; set; } = string.Empty;
        public DateTime ToleranceMonthIsento { get; set; }
        public DateTime ToleranceWeekIsento { get; set; }
        /// <summary>
        /// Both TimeSpan fields start at TimeSpan.Zero and are not stored with the row.
        /// </summary>
        [NotMapped]
        public TimeSpan TsExpectedWorkHours { get; set; }
        [NotMapped]
        public TimeSpan TsIsentoBreakTime { get; set; }
        public bool WeekSchedule { get; set; }
        public bool WeeklyComplementaryBreak { get; set; }
        public bool WeeklyRequiredBreak { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
