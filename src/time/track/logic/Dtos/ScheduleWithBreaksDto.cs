/*
 * Pairs one schedule with its list of breaks; ListBreaks stays null until assigned.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace time.track.logic.Dtos
{
    public class ScheduleWithBreaksDto
    {
        // Custom Dtos passados via View
        public ScheduleDto Schedule { get; set; }
        public List<BreakDto> ListBreaks { get; set; }
    }
}
