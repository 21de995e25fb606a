/*
 * A record for the Alarms table. It describes when an alarm fires (a Time string, an optional
 * Date, repeat flag and days), how long it plays, which devices and which relay it uses, and
 * whether it is active.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("Alarms")]
    public class AlarmDto
    {
        /// <summary>
        /// IdAlarms is the stored key. IdAlarm below is marked NotMapped and reads and writes this
        /// same value, so it adds no column.
        /// </summary>
        [Key]
        public Guid IdAlarms { get; set; } = Guid.NewGuid();
        /// <summary>The key, under the name the list reads.</summary>
        [NotMapped]
        public Guid IdAlarm { get => IdAlarms; set => IdAlarms = value; }
        public string Name { get; set; }
        public string Time { get; set; }
        public DateTime? Date { get; set; }
        /// <summary>
        /// Active through Relay are all nullable, so null means the setting was never given, not
        /// false or zero.
        /// </summary>
        public bool? Active { get; set; }
        public bool? Repeat { get; set; }
        public string DaysToRepeat { get; set; }
        public int? SecondsToPlay { get; set; }
        public bool? AllDevices { get; set; }
        public string Devices { get; set; }
        public int? Relay { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
