/*
 * Flat row describing an access schedule, with its device and schedule held as display strings;
 * strings start empty and both dates default to the moment of construction.
 */
using System;

namespace time.track.logic.Dtos
{
    public sealed class AccessScheduleConsultDto
    {
        public Guid Id { get; set; } = Guid.Empty;
        public string Code { get; set; } = "";
        public string Name { get; set; } = "";
        public string Device { get; set; } = "";
        public string Schedule { get; set; } = "";
        public DateTime StartDate { get; set; } = DateTime.Now;
        public DateTime EndDate { get; set; } = DateTime.Now;
    }
}
