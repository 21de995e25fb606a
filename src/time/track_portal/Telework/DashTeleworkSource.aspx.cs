/*
 * Builds the object list for a telework movement dashboard. GetTable picks rows according to the
 * user's role. buildDataSourceMoviments turns each row into one object string with a localized
 * type name, a colour class, coordinates, a profile picture and the newest telework capture.
 * Picture bytes from the database are written into the pictures and telework folders, after
 * IsInsideFolder confirms each target path. The objects then reference those files by URL. Any
 * exception while building resets the result to empty and is logged.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;
using System.Web;
using System.Web.UI;
using time.track.utils;

namespace time.track_portal.Telework
{
    public class DashTeleworkSource : BasePageExtended
    {
        protected string _result;
        /// <summary>
        /// Comma-joined object literals without surrounding brackets. The value is empty when there
        /// are no rows or when building failed.
        /// </summary>
        protected string dataSourceMoviments;
        /// <summary>
        /// A field, not a local, so after the loop it holds the class of the last row processed.
        /// </summary>
        protected string classDivMovimentType;

        /// <summary>
        /// Upper bound on the number of movements requested from the database.
        /// </summary>
        const int maxMovs = 40;

        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                loadLanguageResources();
                updateGraphs();
            }
            catch (Exception ex)
            {
                Shared.Log.Error("PageLoad error: " + ex.Message, ex);
            }
        }

        private void loadLanguageResources()
        {

        }

        /// <summary>
        /// The try around the whole build means a failure in any row discards the partial string,
        /// so no half-built list is emitted.
        /// </summary>
        public void updateGraphs()
        {
            try
            {
                buildDataSourceMoviments();
            }
            catch (Exception ex)
            {
                dataSourceMoviments = "";
                Shared.Log.Error("buildDataSourceMoviments error: " + ex.Message, ex);
            }

            Shared.Log.Debug("dataSourceMoviments: " + dataSourceMoviments);
        }

        public void buildDataSourceMoviments()
        {
            dataSourceMoviments = string.Empty;

            DataTable dt = GetTable(maxMovs);

            // A null table, which GetTable returns when TimeTrackLogic is missing, leaves the
            // result empty.
            if ((dt != null))
            {
                for (int i = 0; (i <= (dt.Rows.Count - 1)); i++)
                {
                    // The separator goes before every object except the first, so no trailing
                    // comma appears.
                    if ((i != 0))
                    {
                        dataSourceMoviments += ", ";
                    }

                    string IdMoviments = dt.Rows[i]["idMoviments"].ToString();

                    // Line breaks and tabs are stripped so the name stays on one line inside the
                    // emitted string.
                    string name = dt.Rows[i]["name"].ToString().Trim().Replace("\n", "").Replace("\t", "").Replace("\r", "").Replace("\r\n", "");
                    string[] nameParts = name.Split(' ');

                    // Names of more than two space-separated words keep only the first and last.
                    // For example, "A B C D" becomes "A D"; one or two words stay whole.
                    if (nameParts.Length > 2)
                    {
                        name = nameParts[0] + " " + nameParts[nameParts.Length - 1];
                    }

                    string schedule = dt.Rows[i]["profile"].ToString().Trim().Replace("\n", "").Replace("\t", "").Replace("\r", "").Replace("\r\n", "");

                    // Moviment Type
                    // ============================

                    string mMovimentType = dt.Rows[i]["movimentType"].ToString();
                    // The database type name is the default. The chain below swaps in a localized
                    // resource only for the listed type ids, and any other id keeps the database
                    // name.
                    string mMovimentTypeName = dt.Rows[i]["mtName"].ToString();

                    if (mMovimentType == "e1129b5a-e175-4e50-8a4c-01a4f89d5a53")
                    {
                        mMovimentTypeName = time.track.logic.Resources.Localization.Resx.EntryBreak;
                    }
                    else if (mMovimentType == "85c61383-cda8-4aed-a743-0a4c2c2eb03b")
                    {
                        mMovimentTypeName = time.track.logic.Resources.Localization.Resx.EntryAfterWorkingAbroad;
                    }
                    else if (mMovimentType == "9143b070-d77b-4109-9998-0f3fa0d3e3f6")
                    {
                        mMovimentTypeName = time.track.logic.Resources.Localization.Resx.ExitExteriorWork;
                    }
                    else if (mMovimentType == "efbee471-0088-4938-b963-2d3ef7b63a55")
                    {
                        mMovimentTypeName = time.track.logic.Resources.Localization.Resx.EntryExtraHours;
                    }
                    else if (mMovimentType == "537680e4-965b-4464-a75d-9571fca36bb5")
                    {
                        mMovimentTypeName = time.track.logic.Resources.Localization.Resx.OutExtraHours;
                    }
                    else if (mMovimentType == "36fed3ea-aede-4fa4-b826-b2e647d372b4")
                    {
                        mMovimentTypeName = time.track.logic.Resources.Localization.Resx.AccessAllowed;
                    }
                    else if (mMovimentType == "5ff956ea-5919-43d4-98b9-b3d27ff32067")
                    {
                        mMovimentTypeName = time.track.logic.Resources.Localization.Resx.NotRated;
                    }
                    else if (mMovimentType == "15fdeb65-f005-4af2-bce3-b65007b2044a")
                    {
                        mMovimentTypeName = time.track.logic.Resources.Localization.Resx.ExitWork;
                    }
                    else if (mMovimentType == "0570cc01-35b1-4060-a64b-dc047fcb5276")
                    {
                        mMovimentTypeName = time.track.logic.Resources.Localization.Resx.ExitToPause;
                    }
                    else if (mMovimentType == "1915450a-6903-4e24-9bfc-ef107adb1c11")
                    {
                        mMovimentTypeName = time.track.logic.Resources.Localization.Resx.AccessDenied;
                    }
                    else if (mMovimentType == "47dbbf47-5a16-4c7b-85eb-f85f88e83cce")
                    {
                        mMovimentTypeName = time.track.logic.Resources.Localization.Resx.EntryWork;
                    }

                    // Date and time are emitted as separate yyyy-MM-dd and HH:mm strings.
                    DateTime date = Convert.ToDateTime(dt.Rows[i]["date"]);
                    string dateToLongDateStr = date.ToString("yyyy-MM-dd");
                    string dateToTimeStr = date.ToString("HH:mm");

                    // Device
                    // ============================

                    string teleworkDevice = time.track.logic.Resources.Localization.Resx.Telework;

                    // Coordinates
                    // ===========

                    string coordinates = dt.Rows[i]["latitude"].ToString().Replace(',', '.') + ", " + dt.Rows[i]["longitude"].ToString().Replace(',', '.');
                    // The coordinates above have decimal commas turned into dots, because the pair
                    // itself is separated by ", ".
                    string coordinatesImg = "../images/telework.png";

                    // ============================
                    // Images
                    // ============================

                    string employeePhoto = "../Content/Images/svg/Imagem_default.svg";
                    string mIdEmployee = dt.Rows[i]["idEmployees"].ToString();
                    string mTotalImages = dt.Rows[i]["totalImages"].ToString();

                    // ============================
                    // Moviment Type Picture and Color
                    // ============================

                    string sImageMovimentType;
                    string sEmployeeClass;

                    // Three of the listed type ids get the green icon, class and employee colour.
                    // Every other type, including unknown ids, gets red.
                    if (mMovimentType == "47dbbf47-5a16-4c7b-85eb-f85f88e83cce" || mMovimentType == "e1129b5a-e175-4e50-8a4c-01a4f89d5a53" || mMovimentType == "efbee471-0088-4938-b963-2d3ef7b63a55")
                    {
                        sImageMovimentType = "../images/image_moviment_type_green_telework.png";
                        classDivMovimentType = "divMovimentType";
                        sEmployeeClass = "green";
                    }
                    else
                    {
                        sImageMovimentType = "../images/image_moviment_type_red_telework.png";
                        classDivMovimentType = "divMovimentTypeRed";
                        sEmployeeClass = "red";
                    }

                    // ============================
                    // Profile Image
                    // ============================

                    try
                    {
                        // A photo is exported only when the row names a file other than the
                        // default placeholders or an empty value. Otherwise the default SVG path
                        // set above stays.
                        if (dt.Rows[i]["photo"].ToString() != "defaultWomen.gif" && dt.Rows[i]["photo"].ToString() != "defaultMen.gif" && dt.Rows[i]["photo"].ToString() != "")
                        {
                            if (dt.Rows[i]["photo"].ToString() != "Imagem_default.svg")
                            {
                                try
                                {
                                    // The stored picture is fetched and decoded on every request
                                    // and saved over any existing file of the same name.
                                    Bitmap aux2 = Bytes2Bitmap(TimeTrackLogic.Logic.DbMethods.getEmployeeProfilePicture(dt.Rows[i]["photo"].ToString(), mIdEmployee, false));
                                    var path = Path.Combine(TimeTrackLogic.PicturesPath, dt.Rows[i]["photo"].ToString());
                                    // Names whose full path falls outside the pictures folder are
                                    // rejected, for example one containing "..\". Such rows keep
                                    // the default photo and only log an error.
                                    if (IsInsideFolder(TimeTrackLogic.PicturesPath, path))
                                    {
                                        employeePhoto = TimeTrackLogic.PicturesUrl + dt.Rows[i]["photo"].ToString();

                                        aux2.Save(path);
                                    }
                                    else
                                    {
                                        Shared.Log.Error("Picture file name outside pictures directory: " + dt.Rows[i]["photo"].ToString());
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // This catch logs and continues, so one unreadable picture
                                    // does not drop the row or the whole list.
                                    Shared.Log.Error("Error creating pictures directory or save file!", ex);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Shared.Log.Error("buildDataSourceMoviments error: " + ex.Message, ex);
                    }

                    // ============================
                    // Last Image
                    // ============================

                    string lastPhoto = "";
                    string lastPhotoURL = "";
                    // The returned table's last row is taken as the newest capture, so the query's
                    // row order decides which picture is shown.
                    DataTable sDtLastPhoto = TimeTrackLogic.Logic.DbMethods.GetTeleworkPicturesByMovement(IdMoviments, 0);

                    if (sDtLastPhoto != null)
                    {
                        if (sDtLastPhoto.Rows.Count > 0)
                        {
                            DataRow lastPhotoFromSQL = sDtLastPhoto.Rows[sDtLastPhoto.Rows.Count - 1];
                            // The file name is built from capture time, number and image name. The
                            // same capture always maps to the same file, and the File.Exists check
                            // below writes it only once.
                            string name2 = Convert.ToDateTime(lastPhotoFromSQL["date"]).ToString("yyyyMMddHHmmss") + "_" + lastPhotoFromSQL["number"].ToString() + "_" + lastPhotoFromSQL["imageName"].ToString() + ".jpg";
                            var fileName = Path.Combine(TimeTrackLogic.TeleworkPath, name2);
                            if (IsInsideFolder(TimeTrackLogic.TeleworkPath, fileName))
                            {
                                if (!File.Exists(fileName))
                                {
                                    Bitmap img = time.track.logic.Utils.Bytes2Bitmap((byte[])lastPhotoFromSQL["imageBytes"]);
                                    img.Save(fileName);
                                }

                                // A random value from a new Guid is appended as a query parameter,
                                // so each request gets a different URL and the browser fetches the
                                // image again. The Base64 text has "=" and "+" removed.
                                Guid myuuid = Guid.NewGuid();
                                String uid = Convert.ToBase64String(myuuid.ToByteArray());
                                uid = uid.Replace("=", "");
                                uid = uid.Replace("+", "");

                                String imgPath = TimeTrackLogic.TeleworkUrl + name2 + "?r=" + uid;
                                lastPhoto = imgPath;
                                // The absolute URL strips every "../" from the relative path and
                                // prefixes the portal URL.
                                lastPhotoURL = TimeTrackLogic.PortalUrl + imgPath.Replace("../", "");
                            }
                            else
                            {
                                Shared.Log.Error("Telework picture file name outside telework directory: " + name2);
                            }
                        }
                    }

                    // Only name and schedule pass through JavaScriptStringEncode; the other values
                    // are inserted as they come. TitleTotalImages is a fixed label.
                    dataSourceMoviments += "{\"ID\": \"" + IdMoviments + "\",\"idEmployee\": \"" + mIdEmployee + "\",\"divMovimentType\": \"" + classDivMovimentType + "\",\"EmployeeClass\": \"" + sEmployeeClass + "\", \"Name\": \"" + HttpUtility.JavaScriptStringEncode(name) + "\", \"Schedule\": \"" + HttpUtility.JavaScriptStringEncode(schedule) + "\", \"MovimentType\": \"" + mMovimentTypeName + "\", \"ImageMovimentType\": \"" + sImageMovimentType + "\", \"MovimentDate\": \"" + dateToLongDateStr + "\", \"MovimentHour\": \"" + dateToTimeStr + "\", \"Device\": \"" + teleworkDevice + "\", \"Coordinates\": \"" + coordinates + "\", \"CoordinatesImg\": \"" + coordinatesImg + "\", \"EmployeePhoto\": \"" + employeePhoto + "\", \"LastPhoto\": \"" + lastPhoto + "\", \"LastPhotoURL\": \"" + lastPhotoURL + "\", \"TotalImages\": \"" + mTotalImages + "\", \"TitleTotalImages\": \"Capturas:\" }";
                }
            }
        }

        /// <summary>
        /// Both paths are resolved to full form and compared as a case-insensitive prefix. The
        /// separator appended to the root stops a sibling from matching: with base "C:\pics",
        /// "C:\pics2\a.jpg" fails but "C:\pics\a.jpg" passes. A null or empty base means the
        /// current directory.
        /// </summary>
        private static bool IsInsideFolder(string basePath, string path)
        {
            string root = Path.GetFullPath(string.IsNullOrEmpty(basePath) ? "." : basePath);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                root += Path.DirectorySeparatorChar;
            }
            return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Decodes image bytes through a MemoryStream. Bytes that are not a valid image throw, and
        /// the caller's catch logs that.
        /// </summary>
        private Bitmap Bytes2Bitmap(byte[] bytes)
        {
            return new Bitmap(new MemoryStream(bytes));
        }

        /// <summary>
        /// Users whose role has OnlyIsDataBool set get only their own movements. Others get up to
        /// nrMovs movements tied to their user id from one year ago until now.
        /// </summary>
        private DataTable GetTable(int nrMovs)
        {
            if (TimeTrackLogic != null)
            {

                if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
                {
                    return TimeTrackLogic.Logic.DbMethods.GetLastEmployeeMovimentsTelework(TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString(), nrMovs);
                }
                else
                {
                    return TimeTrackLogic.Logic.DbMethods.GetLastMovimentsTelework(nrMovs, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), DateTime.Now.AddYears(-1), DateTime.Now);
                }
            }

            return null;
        }
    }
}
