/*
 * Where a movement came from, grouped in numeric blocks: 0–4 for device, portal and automatic
 * sources, 10–16 for Android, 20–26 for iOS, 27–33 for desktop, and 34–42 for further sources.
 * Each platform block repeats the same order: plain, Offline, Manual, ManualOffline, Biometric,
 * BiometricOffline, Automatic.
 */
namespace time.track.utils.Enums
{
    public enum MovementSource
    {
        Device = 0,
        Portal = 1,
        PortalManual = 2,
        AutomaticInOut = 3,
        AutomaticExit = 4,
        MobileAndroid = 10,
        MobileAndroidOffline = 11,
        MobileAndroidManual = 12,
        MobileAndroidManualOffline = 13,
        MobileAndroidBiometric = 14,
        MobileAndroidBiometricOffline = 15,
        MobileAndroidAutomatic = 16,
        MobileIOs = 20,
        MobileIOsOffline = 21,
        MobileIOsManual = 22,
        MobileIOsManualOffline = 23,
        MobileIOsBiometric = 24,
        MobileIOsBiometricOffline = 25,
        MobileIOsAutomatic = 26,
        Desktop = 27,
        DesktopOffline = 28,
        DesktopManual = 29,
        DesktopManualOffline = 30,
        DesktopBiometric = 31,
        DesktopBiometricOffline = 32,
        DesktopAutomatic = 33,
        // Names the dashboard and the logic use: Terminal and the Android/iOS names are the same
        // sources as Device and the Mobile* values; the others are sources of their own.
        Terminal = Device,
        /// <summary>
        /// Because an alias shares its value, ToString or Enum.GetName on such a value may return
        /// either name, so names compared as text cannot tell aliases apart.
        /// </summary>
        Android = MobileAndroid,
        AndroidOffline = MobileAndroidOffline,
        AndroidManual = MobileAndroidManual,
        AndroidManualOffline = MobileAndroidManualOffline,
        AndroidBiometric = MobileAndroidBiometric,
        AndroidBiometricOffline = MobileAndroidBiometricOffline,
        AndroidAutomatic = MobileAndroidAutomatic,
        iOS = MobileIOs,
        iOSOffline = MobileIOsOffline,
        iOSManual = MobileIOsManual,
        iOSManualOffline = MobileIOsManualOffline,
        iOSBiometric = MobileIOsBiometric,
        iOSBiometricOffline = MobileIOsBiometricOffline,
        iOSAutomatic = MobileIOsAutomatic,
        /// <summary>
        /// The explicit 34 is required. An implicit value here would follow iOSAutomatic (26),
        /// become 27 and collide with Desktop.
        /// </summary>
        AutomaticExitParameter = 34,
        AutomaticOffWorkSchedulePhoneSettings = 35,
        PortalRequestByEmployee = 36,
        CommandLine = 37,
        WebServices = 38,
        CheckOutAutomatically = 39,
        Backoffice = 40,
        FromAdminApp = 41,
        Sistema = 42,
    }
}
