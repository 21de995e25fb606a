/*
 * Builds the per-client runtime context of the time-tracking web portal. The constructor creates
 * the client's public content folders, derives the matching absolute or relative URLs and picks
 * branding text from marker files beside the site. It then reads an encoded database settings file
 * and creates the Logic instance that the loading and photo members call into. LoadParameters
 * fills Logic's parameter and detail data, optionally followed by LoadPhotosUrls, which resolves
 * each listed employee's photo through GetEmployeePhotoUrl. Photos are cached as files under
 * PicturesPath the first time they are read from the database.
 */
using System;
using System.Configuration;
using System.Web;
using System.IO;
using System.Data;
using time.track.logic.Dtos;

namespace TimeLogic
{
    public class TimeTrack
    {
        public string AppStoreUrl { get; set; } = "https://apps.apple.com/us/app/example-mobile/id0000000000";
        public string GooglePlayUrl { get; set; } = "https://play.google.com/store/apps/details?id=com.example.mobile";

        /// <summary>
        /// Set only by the constructor, and only when a database settings file was found and
        /// decoded, so it stays null otherwise and any member that dereferences it then throws.
        /// </summary>
        public time.track.logic.Logic Logic { get; set; }

        public bool AccessBrand { get; set; }
        public bool NexusBrand { get; set; }

        /// <summary>
        /// Throws a NullReferenceException when Logic or its EmployeeDetails is null, so read it
        /// only after a user's details have been loaded.
        /// </summary>
        public Guid LoggedIdEmployees
        {
            get { return Logic.EmployeeDetails.Employee.IdEmployees; }
        }

        public string PortalUrl { get; set; }
        public string PicturesPath { get; set; }
        public string PicturesUrl { get; set; }
        public string ExcelPath { get; set; }
        public string ExcelUrl { get; set; }
        public string DownloadsPath { get; set; }
        public string DownloadsUrl { get; set; }
        public string TeleworkPath { get; set; }
        public string TeleworkUrl { get; set; }
        public string TempPath { get; set; }
        public string TempUrl { get; set; }
        public string IconsPath { get; set; }
        public string IconsUrl { get; set; }

        public string TitleApplication { get; set; }
        public string FooterApplication { get; set; }
        public bool BrandConfig { get; set; }

        public bool UseCloud { get; set; }

        public string CompanySite { get; set; }
        public string SolutionSite { get; set; }
        public string HelpdeskSite { get; set; }

        public string ClientId { get; set; }

        public DataTable GridDataTable { get; set; }

        public time.track.framework.Licence fLicence { get; } = new time.track.framework.Licence();

        /// <summary>
        /// Any exception is logged and swallowed, leaving the object partly initialised; callers
        /// cannot tell from the constructor alone whether Logic was created.
        /// </summary>
        public TimeTrack(string serverPath, string appVersion, string clientId, bool checkDatabase = true)
        {
            try
            {
                ClientId = clientId;

                // The trailing backslash is needed because marker and settings files are found by
                // plain concatenation (serverPath + file name), and the parent-directory lookup
                // below strips exactly one trailing character.
                if (!serverPath.EndsWith("\\")) serverPath += @"\";

                // Changes the process-wide working directory, so relative file paths anywhere in
                // the process resolve against the application base directory from here on.
                Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;

                fLicence = new time.track.framework.Licence();

                // Paths
                PicturesPath = Path.Combine(serverPath, "Content", "Public", "Images", "Pictures", ClientId);
                // Each client gets its own folder under Content\Public. An empty ClientId makes
                // Path.Combine drop that segment, so files land in the shared parent folder.
                time.track.logic.Utils.EnsureDirectoryExists(PicturesPath);

                ExcelPath = Path.Combine(serverPath, "Content", "Public", "Downloads", "Excel", ClientId);
                time.track.logic.Utils.EnsureDirectoryExists(ExcelPath);

                DownloadsPath = Path.Combine(serverPath, "Content", "Public", "Downloads", ClientId);
                time.track.logic.Utils.EnsureDirectoryExists(DownloadsPath);

                TempPath = Path.Combine(serverPath, "Content", "Public", "Temp", ClientId);
                time.track.logic.Utils.EnsureDirectoryExists(TempPath);

                TeleworkPath = Path.Combine(serverPath, "Content", "Public", "Images", "Telework", ClientId);
                time.track.logic.Utils.EnsureDirectoryExists(TeleworkPath);

                IconsPath = Path.Combine(serverPath, "Content", "Public", "Images", "Icons", ClientId);
                time.track.logic.Utils.EnsureDirectoryExists(IconsPath);

                // A configured PortalURL always wins. Otherwise the URL is rebuilt from the
                // current HTTP request, which requires the constructor to run inside a request.
                if (ConfigurationManager.AppSettings["PortalURL"] != null && !string.IsNullOrEmpty(ConfigurationManager.AppSettings["PortalURL"]))
                {
                    PortalUrl = ConfigurationManager.AppSettings["PortalURL"];
                }
                else
                {
                    var request = HttpContext.Current.Request;
                    var appPath = HttpRuntime.AppDomainAppVirtualPath;
                    var authority = request.Url.Authority;
                    var scheme = request.Url.Scheme;

                    //force https on the hosted domains
                    if (authority.Contains("test.cloud.timetrack.example"))
                    {
                        scheme = "https";
                        authority = "test.cloud.timetrack.example";
                    }
                    else if (authority.Contains("cloud.timetrack.example"))
                    {
                        scheme = "https";
                        authority = "cloud.timetrack.example";
                    }
                    else if (authority.Contains("app.timetrack.example"))
                    {
                        scheme = "https";
                        authority = "app.timetrack.example";
                    }
                    else if (authority.Contains("app.accesstrack.example"))
                    {
                        scheme = "https";
                        authority = "app.accesstrack.example";
                    }

                    PortalUrl = string.Format("{0}://{1}{2}", scheme, authority, appPath);
                }

                if (!PortalUrl.EndsWith("/")) PortalUrl += "/";

                // Download, Excel and temp URLs are absolute (based on PortalUrl), while picture,
                // icon and telework URLs below are relative to one level above the current page.
                DownloadsUrl = PortalUrl + @"Content/Public/Downloads/" + (string.IsNullOrEmpty(ClientId) ? string.Empty : ClientId + @"/");
                ExcelUrl = PortalUrl + @"Content/Public/Downloads/Excel/" + (string.IsNullOrEmpty(ClientId) ? string.Empty : ClientId + @"/");
                TempUrl = PortalUrl + @"Content/Public/Temp/" + (string.IsNullOrEmpty(ClientId) ? string.Empty : ClientId + @"/");

                PicturesUrl = @"../Content/Public/Images/Pictures/" + (string.IsNullOrEmpty(ClientId) ? string.Empty : ClientId + @"/");
                IconsUrl = @"../Content/Public/Images/Icons/" + (string.IsNullOrEmpty(ClientId) ? string.Empty : ClientId + @"/");
                TeleworkUrl = @"../Content/Public/Images/Telework/" + (string.IsNullOrEmpty(ClientId) ? string.Empty : ClientId + @"/");

                //Portal - load database
                string dir = Directory.GetParent(serverPath.Substring(0, serverPath.Length - 1)).FullName;
                dir = dir + @"\";

                // Branding is chosen by which marker text file exists in serverPath. The first
                // match in this order wins, and with none the default branding is used with
                // BrandConfig false.
                if (File.Exists(serverPath + "DordeBex.txt"))
                {
                    BrandConfig = true;
                    NexusBrand = true;

                    TitleApplication = @"Meridian Holdings";
                    FooterApplication = @"DordeBex Time";

                    CompanySite = @"https://www.meridian.example";
                    SolutionSite = @"https://dordebex.example";
                    HelpdeskSite = @"https://helpdesk.dordebex.example";

                    AppStoreUrl = "https://apps.apple.com/us/app/partner-mobile/id0000000001";
                    GooglePlayUrl = " https://play.google.com/store/apps/details?id=com.example.partner.mobile&hl=pt_PT&pli=1";
                }
                else if (File.Exists(serverPath + "Obvatec.txt"))
                {
                    BrandConfig = true;
                    TitleApplication = @"Obvatec";
                    FooterApplication = @"Time.cub";

                    CompanySite = @"http://www.obvatec.example/";
                    SolutionSite = @"";
                    HelpdeskSite = @"";
                }
                else if (File.Exists(serverPath + "lormelin.txt"))
                {
                    BrandConfig = true;
                    TitleApplication = @"Dordenia";
                    FooterApplication = @"lormelin";

                    CompanySite = @"http://www.dordenia.example/";
                    SolutionSite = @"";
                    HelpdeskSite = @"";
                }
                else if (File.Exists(serverPath + "dalreto.txt"))
                {
                    BrandConfig = true;
                    TitleApplication = @"Vantage Shield";
                    FooterApplication = @"DalreTo";

                    CompanySite = @"";
                    SolutionSite = @"";
                    HelpdeskSite = @"";
                }
                else
                {
                    BrandConfig = false;
                    TitleApplication = @"Dalbevia Technologies";
                    FooterApplication = @"time.track";

                    CompanySite = @"https://www.dalbevia.example";
                    SolutionSite = @"https://timetrack.example";
                    HelpdeskSite = @"https://helpdesk.dalbevia.example";
                }

                String serializedDB = "";
                // The settings file in the site folder takes precedence over one in its parent
                // folder; if neither exists, serializedDB stays empty and Logic is not created.
                string DBFile = serverPath + "AppDatabase.txt";
                if (File.Exists(DBFile))
                {
                    serializedDB = File.ReadAllText(DBFile);
                }
                else
                {
                    DBFile = dir + "AppDatabase.txt";
                    if (File.Exists(DBFile))
                    {
                        serializedDB = File.ReadAllText(DBFile);
                    }
                }

                if (serializedDB != "")
                {
                    string deserializedDB = time.track.logic.Globals.Decode(serializedDB, serverPath);
                    // The decoded text is pipe-separated. Fields 1, 2 and 4 are used as server,
                    // cloud flag and database name. Fewer than five fields throws
                    // IndexOutOfRangeException, and a non-boolean field 2 throws FormatException;
                    // both are caught and logged below.
                    var configFile = deserializedDB.Split('|');

                    var dbServer = configFile[1];
                    UseCloud = Convert.ToBoolean(configFile[2]);
                    var database = configFile[4];

                    Logic = new time.track.logic.Logic(clientId, PicturesPath, dbServer, UseCloud, serverPath, database, appVersion, checkDatabase);
                }
            }
            catch (Exception ex)
            {
                time.track.utils.Shared.Log.Fatal("Error create TimeTrack logic instance!!!!", ex);
            }
        }

        // Load Portal Tables
        public void LoadParameters(bool loadUrls = false)
        {
            // Fixed user id used for loading the auxiliary tables when no user details are loaded
            // yet; once EmployeeDetails exists, the logged user's id replaces it.
            string idUser = "4a4ba34f-3395-4544-843c-db227dd9c1fb";

            if (Logic.EmployeeDetails != null)
                idUser = Logic.EmployeeDetails.User.IdUsers.ToString();

            // The auxiliary tables are assigned to Parameters before the Logic loading calls run,
            // and the steps execute strictly in this sequence. Logic must be non-null here, so the
            // constructor must have created it.
            Logic.Parameters.AllAuxTab = Logic.DbMethods.getAllAuxTables(idUser);

            Logic.LoadParameters(PicturesPath);

            // The licence's module dictionary is passed through so Logic can load details against
            // the licensed modules.
            Logic.LoadDetails(true, fLicence.GetModuleDictionary());

            Logic.Parameters.LoadAuxiliarParameters();

            if (loadUrls)
                LoadPhotosUrls();
        }

        // Load Photos Urls for each employee in Logic.EmployeeList
        public void LoadPhotosUrls()
        {
            // Requires EmployeeDetails to be loaded; each employee's PhotoUrl is overwritten, and
            // a missing photo resolves to the default image URL.
            foreach (var emp in Logic.EmployeeDetails.EmployeeList)
                emp.Employee.PhotoUrl = GetEmployeePhotoUrl(emp.Employee);
        }

        public bool IsCloud()
        {
            return UseCloud;
        }

        public string GetEmployeePhotoUrl(EmployeeDto employee)
        {
            // Starts from the default image URL, which is returned unchanged for a null employee,
            // an empty photo name, any of the three default image names, or any failure below.
            string photoUrl = PortalUrl + "Content/Images/svg/Imagem_default.svg";
            if (employee != null
                && !string.IsNullOrEmpty(employee.Photo)
                && employee.Photo != "defaultWomen.gif"
                && employee.Photo != "defaultMen.gif"
                && employee.Photo != "Imagem_default.svg")
            {
                try
                {
                    var image = Path.Combine(PicturesPath, employee.Photo);
                    // Example: Photo "a.jpg" already present under PicturesPath returns
                    // PicturesUrl + "a.jpg" without a database call; only a missing file triggers
                    // the database read.
                    if (File.Exists(image)) //if already exists, use file from pictures path
                        photoUrl = PicturesUrl + employee.Photo;
                    else //else create image on pictures folder and save the file in there (for faster access next time)
                    {
                        var photo = Logic.Database.GetEmployeePictureDtoByEmployee(employee.IdEmployees);
                        // No stored picture, or an empty byte array, leaves the default URL in
                        // place and writes no file, so the database is queried again on the next
                        // call.
                        if (photo?.ImageBytes != null && photo.ImageBytes.Length != 0)
                        {
                            using (var bmp = time.track.logic.Utils.Bytes2Bitmap(photo.ImageBytes))
                            {
                                if (bmp != null)
                                {
                                    // Saving under the employee's Photo name makes later calls
                                    // find the file and skip the database.
                                    bmp.Save(image);
                                    photoUrl = PicturesUrl + employee.Photo;
                                }
                            }
                        }
                    }
                }
                catch(Exception ex)
                {
                    // Failures in reading, converting or saving the picture are logged as errors,
                    // and the default image URL is still returned to the caller.
                    time.track.utils.Shared.Log.Error("Error creating pictures directory or save file!", ex);
                }
            }

            return photoUrl;
        }
    }
}
