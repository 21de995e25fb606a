namespace time.track.logic
{
    /// <summary>
    /// Origin written with a system audit entry (Core.addSystemAudit's app): its name is the text
    /// stored, as the other callers pass it ("Portal").
    /// </summary>
    public enum SystemAuditOrigin
    {
        Portal
    }
}
