namespace time.track_portal.EmployeesDataAssignment
{
    /// <summary>
    /// The alert types ShowAlertBox takes, as the panels of the data assignment name them.
    /// </summary>
    public static class AlertBoxTypes
    {
        public const string Info = "Info";
        public const string Warning = "Warning";
        public const string Error = "Error";
    }

    /// <summary>
    /// What a panel does with a vacation; its name is passed to SaveNewVacations.
    /// </summary>
    public enum A_Vacation
    {
        Create
    }
}
