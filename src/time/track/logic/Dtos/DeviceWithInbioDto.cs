/*
 * Device entry that carries a door number as text; each instance gets a fresh IdDevices from
 * Guid.NewGuid, while Type starts as Guid.Empty.
 */
using System;

namespace time.track.logic.Dtos
{
    public sealed class DeviceWithInbioDto
    {
        public string Id { get; set; } = string.Empty;
        public string DisplayName { get; set; } = string.Empty;
        public Guid IdDevices { get; set; } = Guid.NewGuid();
        public string Name { get; set; } = string.Empty;
        public Guid Type { get; set; } = Guid.Empty;
        public string DoorNumber { get; set; } = string.Empty;
    }
}
