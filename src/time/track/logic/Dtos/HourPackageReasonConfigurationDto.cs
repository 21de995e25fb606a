/*
 * Maps a HoursPackageReasonsConfiguration row that gives a reason Guid an integer NumberMinutes;
 * unlike its siblings, its key property is named just Id.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("HoursPackageReasonsConfiguration")]
    public class HourPackageReasonConfigurationDto
    {
        [Key]
        public Guid Id { get; set; } = Guid.NewGuid();
        public Guid IdReasons { get; set; }
        public int NumberMinutes { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
