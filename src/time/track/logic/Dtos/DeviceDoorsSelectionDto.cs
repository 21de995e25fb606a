/*
 * Pairs a device key with an integer door value from a selection.
 */
using System;

namespace time.track.logic.Dtos
{
    public sealed class DeviceDoorsSelectionDto
    {
        public Guid IdDevices { get; set; } = Guid.Empty;
        public int DoorsInbio { get; set; }
    }
}
