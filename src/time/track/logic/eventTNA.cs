namespace time.track.logic
{
    /// <summary>
    /// Attendance state a device sends with a reading (0 check-in, 1 check-out).
    /// </summary>
    public enum eventTNA
    {
        Entry = 0,
        Exit = 1
    }
}
