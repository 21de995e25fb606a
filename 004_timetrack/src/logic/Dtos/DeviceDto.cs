using System;
using System.ComponentModel.DataAnnotations;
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
        public string DeleteMovimentsAfterImport { get; set; } = string.Empty;
        public string DeviceTimeZone { get; set; } = string.Empty;
        public bool Enable { get; set; }
        public string ExclusiveTaskDevice { get; set; } = string.Empty;
        public string FleetActive { get; set; } = string.Empty;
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
        public string Number { get; set; } = string.Empty;
        public string Port { get; set; } = string.Empty;
        public string SerialNumber { get; set; } = string.Empty;
        public int SupremaMode { get; set; }
        public string TimeAndAccessMovementDefinedInDevice { get; set; } = string.Empty;
        public string TimezonePushDevices { get; set; } = string.Empty;
        public DateTime ValueAddInSummerTime { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
