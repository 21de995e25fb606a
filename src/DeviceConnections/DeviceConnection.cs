/*
 * Gives every device type a shared base. The constructor keeps the device's identity and
 * communication settings. LogMessage prefixes each log line with the device's name, IP and port,
 * and ErrorConnectingDevice logs an error's message before passing the same event to DeviceError
 * subscribers. Connected and _lastError are protected so subclasses can keep them up to date, and
 * GetStringFromLastError turns _lastError into text. The abstract members fix one signature per
 * device operation, with overloads where devices take different card, template or face formats.
 */
using System;
using System.Collections;
using System.Data;
using log4net;

namespace DeviceConnections
{
    /// <summary>
    /// This is the base of every device connection: it holds the device's identity and
    /// communication settings, the connected state and the last error, writes the connection's
    /// log and raises ErrorConnectingDevice. Each device type overrides the operations below.
    /// </summary>
    public abstract class DeviceConnection
    {
        /// <summary>
        /// One static logger for the whole type, shared by every instance; only the prefix
        /// LogMessage adds tells devices apart in the log.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(DeviceConnection));

        /// <summary>
        /// The constructor sets these fields. LogMessage reads _name, _ip and _port, and subclasses
        /// read the rest.
        /// </summary>
        protected string _idDevice;
        protected string _name;
        protected string _ip;
        protected int _port;
        protected string _communicationLogin;
        protected string _communicationPassword;
        /// <summary>
        /// Holds NO_ERROR, the enum's value 0, until something assigns it; GetStringFromLastError
        /// maps it to text.
        /// </summary>
        protected LastError _lastError;
        protected string _lastErrorString;

        /// <summary>
        /// Anyone can read this, but only this class or a subclass can change it.
        /// </summary>
        public bool Connected { get; protected set; }

        /// <summary>
        /// Raised for each error a device operation reports through ErrorConnectingDevice.
        /// </summary>
        public event EventHandler<DeviceConnErrorEventArgs> DeviceError;

        /// <summary>
        /// Copies idDevice, name, ip, port and the communication login and password into the
        /// protected fields above.
        /// </summary>
        protected DeviceConnection(string idDevice, string name, string location, string ip, int port, bool enable,
            string communicationLogin, string communicationPassword, bool importFingerPrints, bool importFaces,
            bool timeDevice, bool accessDevice, bool deleteMovimentsAfterImport, bool isIntegrated, bool needCardConversion,
            bool needSentTwoCards, int numberToAddTwoCards, bool useGroups, int addHoursInDaylightSavings, int deviceTimeZone,
            int valueAddInSummerTime, bool timeAndAccessMovementDefinedInDevice, bool exclusiveTaskDevice,
            int secondsToIgnoreMovementsFromIntegrationDevice, bool realTimeMovs)
        {
            _idDevice = idDevice;
            _name = name;
            _ip = ip;
            _port = port;
            _communicationLogin = communicationLogin;
            _communicationPassword = communicationPassword;
        }

        /// <summary>
        /// Logs at Info level. The line starts with the name and then the IP and port joined by a
        /// colon, all inside square brackets, followed by the message; with name Gate and port 4370
        /// it starts with Gate, the IP and :4370 in brackets.
        /// </summary>
        protected void LogMessage(string message)
        {
            log.Info($"[{_name} {_ip}:{_port}] {message}");
        }

        /// <summary>
        /// Returns a fixed Portuguese message for each of the three error values. NO_ERROR, and any
        /// value outside the enum, falls to default and gives an empty string.
        /// </summary>
        protected string GetStringFromLastError()
        {
            switch (_lastError)
            {
                case LastError.ERROR_NOT_LICENSED:
                    return "Operação não licenciada para este equipamento";
                case LastError.ERROR_SDK:
                    return "Erro do SDK do equipamento";
                case LastError.E_NOT_SUPPORTED:
                    return "Operação não suportada pelo equipamento";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Logs first, so the error is recorded even when nobody listens. The null-conditional
        /// invoke skips the event when there are no subscribers, and the sender and arguments are
        /// passed on unchanged.
        /// </summary>
        protected void ErrorConnectingDevice(object sender, DeviceConnErrorEventArgs e)
        {
            LogMessage(e.Message);
            DeviceError?.Invoke(sender, e);
        }

        /// <summary>
        /// None of these members has a base behaviour, so each device type must supply every one,
        /// including operations it cannot perform; setting _lastError to E_NOT_SUPPORTED gives such
        /// a case its text.
        /// </summary>
        public abstract bool ConnectEthernet();
        public abstract bool Disconnect();
        /// <summary>
        /// This and the next Restart are separate overloads, one with a device id string and one
        /// without, and a subclass must implement both.
        /// </summary>
        public abstract bool Restart(string idDevices);
        public abstract bool Restart();
        public abstract bool UnlockDoor(string idDevices, int delay, int doorNumber, bool manualClosing);
        public abstract string ReadFingerPrint();
        public abstract DataTable ReadFingerPrintZKUSBv10();
        public abstract bool SwitchRelay(string idDevice, int doorNumber, bool activate);
        public abstract bool InitSDK();
        public abstract bool SetAccessPeriodOfTime(DateTime startTime1, DateTime stopTime1, DateTime startTime2, DateTime stopTime2, DateTime startTime3, DateTime stopTime3);
        public abstract bool RemoveIDFromHashTable(string key);
        public abstract string FirmwareVersion();
        public abstract string ProductCode();
        public abstract bool SetDeviceTime(int timeZoneGMT);
        public abstract bool StartRealTimeReads();
        public abstract bool StopRealTimeReads();
        public abstract bool ConnectCOM();
        public abstract bool CancelOperation();
        public abstract bool StartIdentifyMode();
        public abstract bool StartEnroll(int userId, int fingerID);
        /// <summary>
        /// SetEnrollData comes in three forms: enrollment text alone, text plus raw template bytes,
        /// and, further down, the same plus a fingerprint version number.
        /// </summary>
        public abstract bool SetEnrollData(int dwEnrollNumber, int dwBackupNumber, int dwMachinePrivilege, string dwEnrollData, int dwPassword);
        public abstract bool SetEnrollData(int dwEnrollNumber, int dwBackupNumber, int dwMachinePrivilege, string dwEnrollData, int dwPassword, byte[] templateBytes);
        public abstract bool SetFace(int machineNumber, int dwEnrollNumber, int faceIndex, string strFaceData, int length);
        public abstract bool SetUserInfo(int dwEnrollNumber, string name, string password, int privilege, bool enabled, string RFIDCardnumber, string startTime, string endTime);
        /// <summary>
        /// Differs from the overload above by an access flag and a group for the user.
        /// </summary>
        public abstract bool SetUserInfo(int dwEnrollNumber, string name, string password, int privilege, bool enabled, string RFIDCardnumber, bool hasAccess, string group, string startTime, string endTime);
        public abstract DataTable GetUserInfo(int dwEnrollNumber);
        public abstract DataTable GetAllUserInfo();
        /// <summary>
        /// Callers can choose whether fingerprint, face and palm data are included; the
        /// parameterless overload takes no such choice.
        /// </summary>
        public abstract DataTable GetAllUserInfo(bool getFingerPrints, bool getFaces, bool getPalm);
        public abstract int GetDeviceInfo(int dwInfo);
        public abstract bool Beep(int delayMS);
        public abstract bool PlaySound(int index);
        public abstract bool ClearLCD();
        public abstract bool WriteToLCD(int row, int col, string text);
        public abstract int GetDeviceStatus(int dwInfo);
        public abstract DataTable GetGeneralLogData(bool byPeriod, DateTime startDate, DateTime endDate);
        public abstract bool DeleteEnrollData(int dwEnrollnumber, int dwBackupNumber);
        public abstract DataTable GetEnrollDataStr(int dwEnrollNumber, int dwEMachineNumber, int dwBackupNumber);
        public abstract bool ClearAdministrators();
        public abstract bool ClearLog(bool byPeriod, DateTime startDate, DateTime endDate);
        public abstract bool ClearAllData();
        public abstract bool EnableDevice(bool enable);
        public abstract void SetCardNumber(int index, uint cardNumber);
        public abstract bool RefreshData();
        public abstract bool ReleaseMovimentsOnBuffer();
        public abstract bool SetUserTZ(int enrollNumber, ArrayList timeZoneIds);
        public abstract bool EnableUser(int enrollNumber, bool enable);
        public abstract bool SetUserGroup(int enrollNumber, string idGroup, int userGroup);
        public abstract bool SetGroupTZ(int groupId, ArrayList timeZoneIds);
        public abstract bool SetTZInfo(int timeZoneNumber, Hashtable weekTimeZone);
        /// <summary>
        /// There are three SetCompleteUserInfo forms. The first two take the card as a uint and
        /// faces as bytes, and the second adds a schedule group. The third takes the card as a
        /// string and faces as a DataTable.
        /// </summary>
        public abstract bool SetCompleteUserInfo(int enrollNumber, string name, int password, bool enabled, int privilege, uint RFIDCardnumber, int numberOfFingers, byte[] templates, int rfidCustomID, byte[] faceTemplates);
        public abstract bool SetCompleteUserInfo(int enrollNumber, string name, int password, bool enabled, int privilege, uint RFIDCardnumber, int numberOfFingers, byte[] templates, int rfidCustomID, int scheduleGroup, byte[] faceTemplates);
        public abstract bool SetCompleteUserInfo(int enrollNumber, string name, int password, bool enabled, int privilege, string RFIDCardnumber, int numberOfFingers, byte[] templates, int cardCustomID, int scheduleGroup, DataTable dtFaces);
        public abstract DataTable GetNewRecords();
        public abstract bool UnlockDoor(int delay, int doorNumber);
        public abstract bool ReadCard();
        /// <summary>
        /// After the time zone id come three values for each day from Sunday to Saturday and three
        /// for each of three holiday sets, thirty ints in all.
        /// </summary>
        public abstract bool SetTimeZone(string idTimeZone, int Sun1, int Sun2, int Sun3, int Mon1, int Mon2, int Mon3, int Tue1, int Tue2, int Tue3, int Wed1, int Wed2, int Wed3, int Thu1, int Thu2, int Thu3, int Fri1, int Fri2, int Fri3, int Sat1, int Sat2, int Sat3, int Hol1Time1, int Hol1Time2, int Hol1Time3, int Hol2Time1, int Hol2Time2, int Hol2Time3, int Hol3Time1, int Hol3Time2, int Hol3Time3);
        public abstract bool SetUserAuthorize(string idEmployee, string idTimeZone, int AuthorizeDoorId);
        public abstract bool SetEnrollData(int dwEnrollNumber, int dwBackupNumber, int dwMachinePrivilege, string dwEnrollData, int dwPassword, byte[] templateBytes, int versionFingerPrint);
        public abstract bool CheckConnection();
        public abstract string ReadTag();
        public abstract bool WriteTag(string tagNumber);
        public abstract byte[] StartEnrollWithReturn(int userId, int fingerID);
        public abstract string ReadCardWithReturn();
        public abstract string ReadSystemInfo();
        public abstract string ReadConfig();
        public abstract bool SetConfigurations(bool dhcp, bool useServer, bool syncTime, string ipAddress, string gateway, string subnetMask, string serverIP, string port);
        public abstract bool setInbioMultiCard(string index, string doorId, string group1, string group2, string group3, string group4, string group5);
        public abstract bool deleteInbioMultiCard(string index, string group);
        public abstract bool SetPalm(int machineNumber, int dwEnrollNumber, int index, string template);
        /// <summary>
        /// Gives back its text result through strResult as well as the bool.
        /// </summary>
        public abstract bool InbioData(int type, string tableName, string data, string filter, string options, out string strResult);
        public abstract bool SendInbioInformation();
        public abstract string ScreenShot(string path);
        public abstract bool SendTextLedPanel(int window, string text, string color, int font);
        public abstract bool SendStaticTextLedPanel(int window, string text, string color, int font, int width, int height);
        public abstract bool SendPictureLedPanel(int window, int width, int height, string picture);
        public abstract bool SupremaRemoveDoor();
        public abstract bool SupremaAddDoor(string doorName, int timeout, int relay, int doorPort, int doorSwitchType, string supremaSecureIO, bool supremaDoorRelayFromSecureIO, bool supremaExitButtonFromSecureIO, int supremaSensorRelay, int supremaSensorSwitchType, bool supremaSensorFromSecureIO);
        public abstract bool SupremaAuthConfig(string authMode, bool useServerMatching, bool useFullAccess, int authTimeout);
        public abstract bool SupremSystemConfig(int timezone, bool syncTime, bool useInterphone, bool keyEncrypted, bool useJobCode, bool useAlphanumericID, int cameraFrequency, bool secureTamper);
        public abstract bool ClearCountPeople();
        public abstract string SupremaFindSlave();
        public abstract bool SupremaSetRS485(int mode);
    }
}
