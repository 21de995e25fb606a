namespace time.track.logic
{
    /// <summary>
    /// Movement.InsertType values beside 0 (plain) and 1 (manual): WorkCode marks a movement kept
    /// as a time movement because it is the first or last work-code movement of its day.
    /// </summary>
    public enum ManualInsertType
    {
        WorkCode = 2
    }
}
