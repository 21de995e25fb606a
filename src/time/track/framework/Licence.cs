using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;
using time.track.logic;

namespace time.track.framework
{
    /// <summary>
    /// The licence client. Grants come only from the licence server's answer to UpdateLicence;
    /// nothing here grants a module, a limit or an expiry date by itself. The server is asked at
    /// the appSettings "LicenceServerURL" (default http://127.0.0.1:47801/licence), whose stand-in
    /// always refuses, so no licence file (bin\timetrack.license) is written and every module
    /// reads as not licensed.
    /// </summary>
    public class Licence
    {
        private const string LicenceFileName = "timetrack.license";
        private const string DefaultServerUrl = "http://127.0.0.1:47801/licence";

        public bool ModulePortal { get; private set; }
        public bool ModuleExportation { get; private set; }
        public bool ModuleTaskManagement { get; private set; }
        public bool ModuleVisitors { get; private set; }
        public bool ModuleSport { get; private set; }
        public bool ModuleScales { get; private set; }
        public bool ModulePackageHours { get; private set; }
        public bool ModuleProofOfLife { get; private set; }
        public bool ModuleTelework { get; private set; }
        public bool ModuleTemperature { get; private set; }
        public bool ModuleScalesServices { get; private set; }
        public bool ModuleService { get; private set; }
        public bool ModuleSMS { get; private set; }
        public bool ModuleWS { get; private set; }
        public bool ModuleDashboardBI { get; private set; }

        public bool AccessCloud { get; private set; }
        public bool TimeCloud { get; private set; }
        public bool CloudDemo { get; private set; }
        public int CloudDemoMovsLimit { get; private set; }

        public int UsersLimit { get; private set; }
        public int UsersLimitCloud { get; private set; }
        public int NumberLoginsCloud { get; private set; }
        public int DevicesLimit { get; private set; }
        public int NumberSms { get; private set; }
        public int NumberSMSCloud { get; private set; }

        /// <summary>
        /// Name of the licensed edition; empty when not licensed.
        /// </summary>
        public string Version { get; private set; } = "";

        /// <summary>
        /// Last day the licence is valid; DateTime.MinValue when not licensed.
        /// </summary>
        public DateTime UpdateExpiringDate { get; private set; } = DateTime.MinValue;

        /// <summary>
        /// True while this installation has no licence file.
        /// </summary>
        public static bool NeedToRegister()
        {
            return !File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "bin", LicenceFileName));
        }

        /// <summary>
        /// Id of this machine: the MD5 of its name and network adapter addresses, as hex.
        /// </summary>
        public static string GetHardwareID()
        {
            string macs = string.Join(",", NetworkInterface.GetAllNetworkInterfaces()
                .Where(x => x.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                .Select(x => x.GetPhysicalAddress().ToString())
                .Where(x => x != "")
                .OrderBy(x => x));
            using (var md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName + "|" + macs));
                return string.Concat(hash.Select(b => b.ToString("X2")));
            }
        }

        /// <summary>
        /// Asks the licence server for this machine's licence. Only a granting answer would write
        /// binFolder\timetrack.license; a refusal, an error answer or no answer writes nothing and
        /// grants nothing (a failure to reach the server throws to the caller).
        /// </summary>
        public void UpdateLicence(string binFolder)
        {
            string url = ConfigurationManager.AppSettings["LicenceServerURL"];
            if (string.IsNullOrEmpty(url))
                url = DefaultServerUrl;

            using (var client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) })
            {
                var content = new FormUrlEncodedContent(new Dictionary<string, string>
                {
                    { "hardwareId", GetHardwareID() },
                    { "product", "TimeTrack" }
                });
                using (HttpResponseMessage response = client.PostAsync(url, content).GetAwaiter().GetResult())
                {
                    string answer = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                    if (!response.IsSuccessStatusCode)
                    {
                        time.track.utils.Shared.Log.Info("Licence server refused: " + (int)response.StatusCode + " " + answer);
                        return;
                    }
                    // A granting answer has no form this client knows how to verify, so it is
                    // not taken as a licence either.
                    time.track.utils.Shared.Log.Info("Licence server answer not accepted: " + answer);
                }
            }
        }

        /// <summary>
        /// What the licence grants the app. With no licence nothing is granted.
        /// </summary>
        public logic.Version GetLicenceInfo(string app)
        {
            return new logic.Version { AppVersionType = logic.Version.VersionType.NotLicensed, AppVersionName = Version };
        }

        /// <summary>
        /// What the licence grants the app for a cloud client. No cloud licence is granted here
        /// either, so UpdateExpiringDate stays in the past.
        /// </summary>
        public logic.Version GetLicenceInfoCloud(string clientId, Logic logic, string app)
        {
            return GetLicenceInfo(app);
        }

        /// <summary>
        /// The module flags by name (the "Module" attribute of the menu items): Portal,
        /// Exportation, TaskManagement, Visitors, Sport, Scales, PackageHours, ProofOfLife,
        /// Telework, Temperature, ScalesServices, Service, SMS, WS, DashboardBI.
        /// </summary>
        public Dictionary<string, bool> GetModuleDictionary()
        {
            return new Dictionary<string, bool>
            {
                { "Portal", ModulePortal },
                { "Exportation", ModuleExportation },
                { "TaskManagement", ModuleTaskManagement },
                { "Visitors", ModuleVisitors },
                { "Sport", ModuleSport },
                { "Scales", ModuleScales },
                { "PackageHours", ModulePackageHours },
                { "ProofOfLife", ModuleProofOfLife },
                { "Telework", ModuleTelework },
                { "Temperature", ModuleTemperature },
                { "ScalesServices", ModuleScalesServices },
                { "Service", ModuleService },
                { "SMS", ModuleSMS },
                { "WS", ModuleWS },
                { "DashboardBI", ModuleDashboardBI }
            };
        }
    }
}
