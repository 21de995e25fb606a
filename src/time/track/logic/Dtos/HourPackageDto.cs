/*
 * Maps a HoursPackage row holding an integer Balance for an employee Guid, tagged with a Date and
 * separate Month and Year integers.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("HoursPackage")]
    public class HourPackageDto
    {
        [Key]
        public Guid IdHoursPackage { get; set; } = Guid.NewGuid();
        /// <summary>
        /// An int, so fractional balances cannot be stored.
        /// </summary>
        public int Balance { get; set; }
        public DateTime Date { get; set; }
        public Guid IdEmployee { get; set; }
        public int Month { get; set; }
        public int Year { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
