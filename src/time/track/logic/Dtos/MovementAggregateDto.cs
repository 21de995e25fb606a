namespace time.track.logic.Dtos
{
    /// <summary>
    /// A movement shown together with its employee and device.
    /// </summary>
    public class MovementAggregateDto
    {
        // Custom Dtos passados via View
        public EmployeeDto Employee { get; set; }
        public MovementDto Movement { get; set; }
        public DeviceDto Device { get; set; }
    }
}
