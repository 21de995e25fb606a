/*
 * Describes one movement row tagged Moviments, tying an employee, user, door, device, direction
 * and task to a point in Date by Guid. Approval, ignore and export state are plain flags, and the
 * five description slots, justification, photo, street name and work code start as empty strings
 * rather than null. DateWithoutSeconds is the only member kept out of mapping, and it is worked
 * out from Date each time it is read.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("Moviments")]
    public class MovementDto
    {
        [Key]
        public Guid IdMoviments { get; set; } = Guid.NewGuid();
        public bool Approved { get; set; }
        public bool ApprovedBySuperior { get; set; }
        public int AprovmentLevel { get; set; }
        public int AutomaticInOut { get; set; }
        /// <summary>
        /// These are not nullable, so an unset Date or DateAdd holds DateTime.MinValue rather than
        /// null.
        /// </summary>
        public DateTime Date { get; set; }
        public DateTime DateAdd { get; set; }
        /// <summary>
        /// Day, Month and Year are stored on their own, and nothing in this class derives them from
        /// Date, so a caller that changes Date must update all three itself.
        /// </summary>
        public int Day { get; set; }
        public string DescriptionA { get; set; } = string.Empty;
        public string DescriptionB { get; set; } = string.Empty;
        public string DescriptionC { get; set; } = string.Empty;
        public string DescriptionD { get; set; } = string.Empty;
        public string DescriptionE { get; set; } = string.Empty;
        public Guid Device { get; set; }
        public int DoorID { get; set; }
        public bool DriveMovement { get; set; }
        public int EventType { get; set; }
        public bool Exported { get; set; }
        public Guid IdDoor { get; set; }
        public Guid IdEmployee { get; set; }
        public Guid IdMovimentsDirection { get; set; }
        public Guid IdTaskManagement { get; set; }
        public Guid IdUser { get; set; }
        /// <summary>
        /// These two Guids are nullable, so they can be null; the other Id fields are not nullable
        /// and fall back to Guid.Empty when unset.
        /// </summary>
        public Guid? IdUserJust { get; set; }
        public Guid? IdZones { get; set; }
        public bool IgnoreMove { get; set; }
        public bool IgnoreToBreakTime { get; set; }
        public bool Ignored { get; set; }
        public string InfoString { get; set; } = string.Empty;
        public int InsertType { get; set; }
        public bool IsAccessMoviment { get; set; }
        public bool IsTimeMoviment { get; set; }
        public string Justification { get; set; } = string.Empty;
        public string JustificationObs { get; set; } = string.Empty;
        /// <summary>
        /// Latitude and Longitude are null when no position was recorded, which keeps that case
        /// apart from a real reading of 0.
        /// </summary>
        public double? Latitude { get; set; }
        public double? Longitude { get; set; }
        public bool ManualyClassified { get; set; }
        public int Month { get; set; }
        public time.track.utils.Enums.MovementSource MovementSource { get; set; }
        public Guid MovimentType { get; set; }
        public string Photo { get; set; } = string.Empty;
        public bool SentToEticadata { get; set; }
        public string StreetName { get; set; } = string.Empty;
        public string WorkCode { get; set; } = string.Empty;
        public int Year { get; set; }
        /// <summary>
        /// This property has no setter and no backing field, and each read calls
        /// SharedUtils.IgnoreSeconds on the current Date, so its result follows any later change to
        /// Date.
        /// </summary>
        [NotMapped]
        public DateTime DateWithoutSeconds => SharedUtils.IgnoreSeconds(Date);
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
