/*
 * Holds one day of one employee's work resume as a flat row of the WorkResume table, keyed by
 * IdWorkResume and carrying IdEmployee, IdSchedule and IdWorkInformation. Durations are held as
 * DateTime columns whose time of day is the amount, most with a [NotMapped] TimeSpan accessor
 * beside them. MinWorkHours reverses this: its TimeSpan is the store and the column is derived
 * from it. Strings start empty rather than null, and counters such as AbsenceHours,
 * AbsenceMinutes, Meal and CompensatoryBreakSeconds are plain ints.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    // Each [NotMapped] ...TimeSpan beside a DateTime column is that column's time of day (stored on
    // SharedUtils.GetMinimunDate()): the calculation works in TimeSpans, the table keeps the DateTimes.
    [TableName("WorkResume")]
    public class WorkResumeDto
    {
        [Key]
        public Guid IdWorkResume { get; set; } = Guid.NewGuid();
        /// <summary>
        /// Each description starts as an empty string, never null, on a new instance.
        /// </summary>
        public string AbsenceDescription { get; set; } = string.Empty;
        public string AbsenceDescriptionCode { get; set; } = string.Empty;
        public string AbsenceDescriptionDetails { get; set; } = string.Empty;
        public string AbsenceDescriptionOnlyName { get; set; } = string.Empty;
        public int AbsenceHours { get; set; }
        public int AbsenceMinutes { get; set; }
        public string BackColor { get; set; } = string.Empty;
        /// <summary>
        /// BreakHours is the stored column; BreakHoursTimeSpan below only reads and writes it.
        /// </summary>
        public DateTime BreakHours { get; set; }
        [NotMapped]
        public TimeSpan BreakHoursTimeSpan { get => BreakHours.TimeOfDay; set => BreakHours = SharedUtils.GetMinimunDate().Add(value); }
        [NotMapped]
        public TimeSpan BreakHoursToRemoveTimeSpan { get; set; }
        public bool ChangedSchedule { get; set; }
        public bool Closed { get; set; }
        public string Comments { get; set; } = string.Empty;
        public DateTime CompensatoryBreak { get; set; }
        /// <summary>
        /// The compensatory break is also kept as a whole number of seconds; nothing here keeps it
        /// in step with CompensatoryBreak.
        /// </summary>
        public int CompensatoryBreakSeconds { get; set; }
        public DateTime Date { get; set; }
        /// <summary>
        /// Day, Month and Year are separate columns set independently of Date; this class does not
        /// derive them from it.
        /// </summary>
        public int Day { get; set; }
        public bool DriveHour { get; set; }
        public DateTime EfectiveWorkHours { get; set; }
        [NotMapped]
        public TimeSpan EfectiveWorkHoursTimeSpan { get => EfectiveWorkHours.TimeOfDay; set => EfectiveWorkHours = SharedUtils.GetMinimunDate().Add(value); }
        public DateTime EndOfDay { get; set; }
        public DateTime ExpectedBreakHours { get; set; }
        [NotMapped]
        public TimeSpan ExpectedBreakHoursTimeSpan { get => ExpectedBreakHours.TimeOfDay; set => ExpectedBreakHours = SharedUtils.GetMinimunDate().Add(value); }
        public DateTime ExtraDiurnal { get; set; }
        [NotMapped]
        public TimeSpan ExtraDiurnalTimeSpan { get => ExtraDiurnal.TimeOfDay; set => ExtraDiurnal = SharedUtils.GetMinimunDate().Add(value); }
        public DateTime ExtraEnd { get; set; }
        public DateTime ExtraHours { get; set; }
        public bool ExtraHoursAproved { get; set; }
        public bool ExtraHoursManual { get; set; }
        public DateTime ExtraHoursManualValue { get; set; }
        [NotMapped]
        public TimeSpan ExtraHoursManualValueTimeSpan { get => ExtraHoursManualValue.TimeOfDay; set => ExtraHoursManualValue = SharedUtils.GetMinimunDate().Add(value); }
        /// <summary>
        /// Has no TimeSpan accessor, unlike ExtraHours and ExtraHoursManualValue, so it is only
        /// read as a DateTime.
        /// </summary>
        public DateTime ExtraHoursOriginalValue { get; set; }
        [NotMapped]
        public TimeSpan ExtraHoursTimeSpan { get => ExtraHours.TimeOfDay; set => ExtraHours = SharedUtils.GetMinimunDate().Add(value); }
        public string ExtraHoursToDisplay { get; set; } = string.Empty;
        public DateTime ExtraNight { get; set; }
        public DateTime ExtraNightEnd { get; set; }
        public DateTime ExtraNightStart { get; set; }
        [NotMapped]
        public TimeSpan ExtraNightTimeSpan { get => ExtraNight.TimeOfDay; set => ExtraNight = SharedUtils.GetMinimunDate().Add(value); }
        public DateTime ExtraStart { get; set; }
        public bool Fault { get; set; }
        public DateTime FullEfectiveWorkHours { get; set; }
        [NotMapped]
        public TimeSpan FullEfectiveWorkHoursTimeSpan { get => FullEfectiveWorkHours.TimeOfDay; set => FullEfectiveWorkHours = SharedUtils.GetMinimunDate().Add(value); }
        public bool HasAbsencesToApprove { get; set; }
        /// <summary>
        /// An int, not a bool like the Has... approval flags beside it.
        /// </summary>
        public int HasExceptions { get; set; }
        public bool HasHoursPackageToApprove { get; set; }
        public bool HasMovementsToApprove { get; set; }
        public bool HasVacationsToApprove { get; set; }
        public DateTime HolidayAfter8h { get; set; }
        [NotMapped]
        public TimeSpan HolidayAfter8hTimeSpan { get => HolidayAfter8h.TimeOfDay; set => HolidayAfter8h = SharedUtils.GetMinimunDate().Add(value); }
        public DateTime HolidayUntil8h { get; set; }
        [NotMapped]
        public TimeSpan HolidayUntil8hTimeSpan { get => HolidayUntil8h.TimeOfDay; set => HolidayUntil8h = SharedUtils.GetMinimunDate().Add(value); }
        public Guid IdEmployee { get; set; }
        public Guid IdSchedule { get; set; }
        public Guid IdWorkInformation { get; set; }
        public bool IsHoliday { get; set; }
        [NotMapped]
        public bool IsNew { get; set; }
        public bool IsOnAbsences { get; set; }
        public bool IsOnVacancies { get; set; }
        public int IsPackageHoursDay { get; set; }
        public bool Isento { get; set; }
        public bool Late { get; set; }
        public DateTime LateTime { get; set; }
        [NotMapped]
        public TimeSpan LateTimeTimeSpan { get => LateTime.TimeOfDay; set => LateTime = SharedUtils.GetMinimunDate().Add(value); }
        /// <summary>
        /// M1 to M10 are ten DateTime columns with no TimeSpan accessors; they are declared in text
        /// order, with M10 after M1.
        /// </summary>
        public DateTime M1 { get; set; }
        public DateTime M10 { get; set; }
        public DateTime M2 { get; set; }
        public DateTime M3 { get; set; }
        public DateTime M4 { get; set; }
        public DateTime M5 { get; set; }
        public DateTime M6 { get; set; }
        public DateTime M7 { get; set; }
        public DateTime M8 { get; set; }
        public DateTime M9 { get; set; }
        public int Meal { get; set; }
        // The day's expected hours, kept so that a resume read back has them; the calculation works on the
        // TimeSpan (it may go below zero before it is clamped), this column follows it.
        public DateTime MinWorkHours { get => SharedUtils.GetMinimunDate().Add(MinWorkHoursTimeSpan); set => MinWorkHoursTimeSpan = value.TimeOfDay; }
        [NotMapped]
        public TimeSpan MinWorkHoursTimeSpan { get; set; }
        public int Month { get; set; }
        public DateTime NightWork { get; set; }
        public bool NotTratedExceptions { get; set; }
        public bool RemoveBreakHour { get; set; }
        public DateTime StartOfDay { get; set; }
        public string TextColor { get; set; } = string.Empty;
        public DateTime WeeklyComplementaryBreakAfter8h { get; set; }
        [NotMapped]
        public TimeSpan WeeklyComplementaryBreakAfter8hTimeSpan { get => WeeklyComplementaryBreakAfter8h.TimeOfDay; set => WeeklyComplementaryBreakAfter8h = SharedUtils.GetMinimunDate().Add(value); }
        public DateTime WeeklyComplementaryBreakUntil8h { get; set; }
        [NotMapped]
        public TimeSpan WeeklyComplementaryBreakUntil8hTimeSpan { get => WeeklyComplementaryBreakUntil8h.TimeOfDay; set => WeeklyComplementaryBreakUntil8h = SharedUtils.GetMinimunDate().Add(value); }
        /// <summary>
        /// The required-break pair has no TimeSpan accessors, unlike the complementary pair above.
        /// </summary>
        public DateTime WeeklyRequiredBreakAfter8h { get; set; }
        public DateTime WeeklyRequiredBreakUntil8h { get; set; }
        public int Year { get; set; }
        /// <summary>
        /// Nullable, but it starts at the local time of construction; UpdatedAt and DeletedAt stay
        /// null until set.
        /// </summary>
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
