/*
 * Maps a Holidays row that stores a full Date alongside separate Day, Month and Year integers,
 * with Fixed and HalfDay flags and a HolidayCity Guid.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("Holidays")]
    public class HolidayDto
    {
        [Key]
        public Guid IdHolidays { get; set; } = Guid.NewGuid();
        public DateTime Date { get; set; }
        /// <summary>
        /// Day, Month and Year are separate settable fields, not derived from Date, so callers set
        /// each one.
        /// </summary>
        public int Day { get; set; }
        public string Description { get; set; } = string.Empty;
        public bool Fixed { get; set; }
        public bool HalfDay { get; set; }
        public Guid HolidayCity { get; set; }
        public int Month { get; set; }
        public string Name { get; set; } = string.Empty;
        public int Year { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
