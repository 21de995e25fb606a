/*
 * A record for the Breaks table that belongs to a schedule through IdSchedules. Its stored times
 * come in pairs of entry and exit: StartEntryHour, EntryHour, StopEntryHour and StartExitHour,
 * ExitHour, StopExitHour. It also has a Duration, a break type and two flags.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("Breaks")]
    public class BreakDto
    {
        [Key]
        public Guid IdBreaks { get; set; } = Guid.NewGuid();
        /// <summary>
        /// BreakType is a Guid, so the type of break is referenced by id, not stored as a name.
        /// </summary>
        public Guid BreakType { get; set; }
        public bool CountToRemoveLunchHour { get; set; }
        /// <summary>
        /// Duration is a DateTime, not a TimeSpan. The NotMapped TsDuration and TsInterval below
        /// hold spans in memory.
        /// </summary>
        public DateTime Duration { get; set; }
        public DateTime EntryHour { get; set; }
        /// <summary>
        /// Every property marked NotMapped, including the ...Date companions of each hour and
        /// IsDeleted and IsNew, is left out of the columns by mappers that honour that attribute.
        /// These properties exist only in memory.
        /// </summary>
        [NotMapped]
        public DateTime EntryHourDate { get; set; }
        public DateTime ExitHour { get; set; }
        [NotMapped]
        public DateTime ExitHourDate { get; set; }
        public Guid IdSchedules { get; set; }
        /// <summary>
        /// IsDeleted and IsNew are in-memory flags. Unlike the other DTOs, this one has no default
        /// that sets either of them.
        /// </summary>
        [NotMapped]
        public bool IsDeleted { get; set; }
        [NotMapped]
        public bool IsNew { get; set; }
        public bool ProccessTimeAndMovs { get; set; }
        public DateTime StartEntryHour { get; set; }
        [NotMapped]
        public DateTime StartEntryHourDate { get; set; }
        public DateTime StartExitHour { get; set; }
        [NotMapped]
        public DateTime StartExitHourDate { get; set; }
        public DateTime StopEntryHour { get; set; }
        [NotMapped]
        public DateTime StopEntryHourDate { get; set; }
        public DateTime StopExitHour { get; set; }
        [NotMapped]
        public DateTime StopExitHourDate { get; set; }
        [NotMapped]
        public TimeSpan TsDuration { get; set; }
        [NotMapped]
        public TimeSpan TsInterval { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
