/*
 * Holds one vacation rule row tagged VacationsConfiguration, with a FirstYear to LastYear pair, a
 * NumberDaysToAdd count and two per-month flags.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("VacationsConfiguration")]
    public class VacationConfigurationDto
    {
        [Key]
        public Guid IdVacationsConfiguration { get; set; } = Guid.NewGuid();
        /// <summary>
        /// FirstYear and LastYear are plain ints, and nothing here checks that FirstYear is not
        /// greater than LastYear.
        /// </summary>
        public int FirstYear { get; set; }
        public int LastYear { get; set; }
        public int NumberDaysToAdd { get; set; }
        /// <summary>
        /// These two flags are independent, so nothing in this class stops both from being true at
        /// once.
        /// </summary>
        public bool OneDayForEachMonthOfWork { get; set; }
        public bool TwoDayForEachMonthOfWork { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
