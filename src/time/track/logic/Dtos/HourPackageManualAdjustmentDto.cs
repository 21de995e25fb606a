/*
 * Maps a HoursPackageManualAdjustments row giving an employee Guid an integer Balance for one
 * Month and Year, with a random key and local CreatedAt.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("HoursPackageManualAdjustments")]
    public class HourPackageManualAdjustmentDto
    {
        [Key]
        public Guid IdHoursPackageManualAdjustments { get; set; } = Guid.NewGuid();
        /// <summary>
        /// Defaults to 0, as do Month and Year.
        /// </summary>
        public int Balance { get; set; }
        public Guid IdEmployees { get; set; }
        public int Month { get; set; }
        public int Year { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
