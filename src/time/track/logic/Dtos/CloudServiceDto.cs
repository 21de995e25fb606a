/*
 * Cloud service record with a name, a weekday repeat list and three flags. New instances start
 * with Active on, Repeat and RepeatTime off, and a fresh Guid key. Under the listed scheme, a
 * DaysToRepeat of "2,4,6" means Monday, Wednesday and Friday.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("CloudServices")]
    public class CloudServiceDto
    {
        [Key]
        public Guid IdCloudServices { get; set; } = Guid.NewGuid();
        public string Name { get; set; } = string.Empty;
        /// <summary>The days of the week it repeats on, "1" (Sunday) to "7", comma-separated.</summary>
        public string DaysToRepeat { get; set; } = string.Empty;
        public bool Active { get; set; } = true;
        public bool Repeat { get; set; } = false;
        public bool RepeatTime { get; set; } = false;
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
