namespace time.track.utils.Enums
{
    /// <summary>
    /// Implicit values from 0 to 3. Inserting a member would shift every value after it.
    /// </summary>
    public enum MessageType
    {
        Text = 0,
        Image,
        File,
        System
    }
}
