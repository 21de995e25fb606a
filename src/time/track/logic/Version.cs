namespace time.track.logic
{
    /// <summary>
    /// What the licence grants one app (Licence.GetLicenceInfo).
    /// </summary>
    public class Version
    {
        public enum VersionType
        {
            NotLicensed,
            Licensed,
            LicenseExpired
        }

        public VersionType AppVersionType { get; set; } = VersionType.NotLicensed;
        public string AppVersionName { get; set; } = "";
    }
}
