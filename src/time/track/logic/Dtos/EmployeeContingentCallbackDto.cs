/*
 * Holds a contingent key and the date range it spans; no property has an initializer.
 */
using System;

namespace time.track.logic.Dtos
{
    public class EmployeeContingentCallbackDto
    {
        public Guid ContingentId { get; set; }
        public DateTime StartDate {  get; set; }
        public DateTime EndDate { get; set; }
    }
}
