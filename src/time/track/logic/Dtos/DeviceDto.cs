/*
 * Device configuration record holding an address, a port and communication credentials, fleet
 * settings, the AnvizMode and SupremaMode integers, cost-center and model links, and import flags,
 * keyed by a Guid generated on construction. UpdateFrom copies every public read-write property
 * from another DeviceDto by reflection. Properties declared below the method, the IdDevices key
 * and the timestamps are included, so the target ends up equal to the source field for field.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("Devices")]
    public class DeviceDto
    {
        [Key]
        public Guid IdDevices { get; set; } = Guid.NewGuid();
        public int AnvizMode { get; set; }
        public string CommunicationLogin { get; set; } = string.Empty;
        public string CommunicationPassword { get; set; } = string.Empty;
        public bool DeleteMovimentsAfterImport { get; set; }
        public int DeviceTimeZone { get; set; }
        public bool Enable { get; set; }
        public bool ExclusiveTaskDevice { get; set; }
        public bool FleetActive { get; set; }
        public string FleetImei { get; set; } = string.Empty;
        public string FleetPassword { get; set; } = string.Empty;
        public string FleetURL { get; set; } = string.Empty;
        public string FleetUsername { get; set; } = string.Empty;
        public Guid IdCostCenter { get; set; }
        public Guid IdCostCenterAffectation { get; set; }
        public Guid? IdDevicesTypeBrand { get; set; }
        public Guid IdDevicesTypeModel { get; set; }
        public bool ImportFaces { get; set; }
        public bool ImportFingerPrints { get; set; }
        public string IpAddress { get; set; } = string.Empty;
        public bool IsAccessDevice { get; set; }
        public bool IsAdms { get; set; }
        public bool IsTimeDevice { get; set; }
        public string Location { get; set; } = string.Empty;
        public string Name { get; set; } = string.Empty;
        public int Number { get; set; }
        public int Port { get; set; }
        public string SerialNumber { get; set; } = string.Empty;
        public int SupremaMode { get; set; }
        public bool TimeAndAccessMovementDefinedInDevice { get; set; }
        public int TimezonePushDevices { get; set; }
        public Guid Type { get; set; }
        public int ValueAddInSummerTime { get; set; }
        /// <summary>
        /// Copies every property of device onto this object, so a cached copy takes the saved values.
        /// </summary>
        public void UpdateFrom(DeviceDto device)
        {
            // Uses typeof(DeviceDto) rather than GetType(), so a property declared only in a
            // subclass is not copied. The CanRead and CanWrite filter skips get-only or set-only
            // properties, though every property here has both. A null device makes the first
            // GetValue throw a TargetException before anything is set.
            foreach (var property in typeof(DeviceDto).GetProperties().Where(p => p.CanRead && p.CanWrite))
            {
                // Every property is a string, int, bool, Guid or nullable DateTime/Guid, so
                // assigning the value leaves the two objects sharing no mutable state.
                property.SetValue(this, property.GetValue(device));
            }
        }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
