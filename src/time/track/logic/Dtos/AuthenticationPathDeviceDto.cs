/*
 * Holds one AuthenticationPathDevices row placing a device at position OrderPath within an
 * authentication path. It also carries device ids and relay numbers for the granted, denied and
 * exit cases, all defaulting to empty or zero.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("AuthenticationPathDevices")]
    public class AuthenticationPathDeviceDto
    {
        [Key]
        public Guid IdAuthenticationPathDevices { get; set; } = Guid.NewGuid();
        public Guid IdAuthenticationPath { get; set; } = Guid.Empty;
        public Guid IdDevices { get; set; } = Guid.Empty;
        public int DeviceType { get; set; } = 0;
        public int OrderPath { get; set; } = 0;
        public Guid IdDevicesGranted { get; set; } = Guid.Empty;
        public Guid IdDevicesDenied { get; set; } = Guid.Empty;
        /// <summary>
        /// Unlike IdDevicesGranted and IdDevicesDenied, the pair and exit device ids are stored as
        /// strings and default to empty.
        /// </summary>
        public string IdDevicesPair { get; set; } = string.Empty;
        public int RelayGranted { get; set; } = 0;
        public string IdDevicesExit { get; set; } = string.Empty;
        public int RelayGrantedExit { get; set; } = 0;
        public int RelayDenied { get; set; } = 0;
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }

        /// <summary>
        /// The three NotMapped members are excluded from table mapping and live only on the object,
        /// defaulting to false and empty text.
        /// </summary>
        [NotMapped]
        public bool IsNew { get; set; } = false;
        [NotMapped]
        public string DevicesPair { get; set; } = string.Empty;
        [NotMapped]
        public string DevicesExit { get; set; } = string.Empty;
    }
}
