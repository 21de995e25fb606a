/*
 * Row in VisitorsInDevice that records a visitor on one device, with a door value, privilege,
 * credential markers, an enable marker and a number.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("VisitorsInDevice")]
    public class VisitorInDeviceDto
    {
        [Key] public Guid IdVisitorsInDevice { get; set; } = Guid.NewGuid();

        public Guid IdVisitors { get; set; } = Guid.Empty;

        public Guid IdDevices { get; set; } = Guid.Empty;

        public int DoorsInBio { get; set; } = 0;

        public int Privilege { get; set; } = 0;

        /// <summary>
        /// The credential and enable markers are ints, not bools, and all start at 0.
        /// </summary>
        public int HasPassword { get; set; } = 0;

        public int HasCard { get; set; } = 0;

        public int HasFingerPrint { get; set; } = 0;

        public int HasFace { get; set; } = 0;

        public int HasPalm { get; set; } = 0;

        public int Enable { get; set; } = 0;

        public int Number { get; set; } = 0;

        public DateTime? CreatedAt { get; set; } = DateTime.Now;

        public DateTime? UpdatedAt { get; set; } = null;

        public DateTime? DeletedAt { get; set; } = null;
    }
}
