/*
 * Builds the data for a dashboard page as JSON text, one string field per widget, from the shared
 * TimeTrackLogic database and core calls. updateGraphs first sets the session-held
 * EmployeeSelected, then calls every buildDataSource method; each method resets and fills its own
 * field, and the statistics chart comes last through RefreshChartData or a fixed fallback. GetData
 * runs that pass and turns the fragments into objects with JavaScriptSerializer, wrapping list
 * fragments in brackets. The single-widget getters rebuild one field using whatever selection is
 * already in session. Some builders also write employee photos and warning documents to disk, and
 * write zone ids back to the movements table.
 */
using System;
using System.Linq;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using time.track.logic;
using time.track.logic.Resources.Localization;
using System.Web;
using System.Web.Script.Serialization;
using time.track.utils;
using static time.track.utils.Shared;

namespace time.track_portal.Common {
    /// <summary>
    /// Works through instance fields filled during one request, plus EmployeeSelected, which lives
    /// in session and so carries over from one request to the next. Each public builder assigns its
    /// own field and does not read the other widgets' fields, so the builders can run in any order
    /// once the selection is set. The exceptions are classDivMovimentType, shared across movement
    /// rows, and the statistics lists, used only by RefreshChartData.
    /// </summary>
    public class DashboardSource : BasePageExtended {
        #region Variables

        protected string _result;
        /// <summary>
        /// Each of these fields holds comma-separated JSON object text without the enclosing square
        /// brackets, and GetData adds the brackets before deserializing. The vacation, weekly
        /// report and performance indicator fields instead each hold one complete object. An empty
        /// string means no data, and GetData turns it into an empty array, or into null for the
        /// single-object fields.
        /// </summary>
        protected string dataSourceBirthday;
        protected string dataSourceMoviments;
        protected string dataSourceWarnings;
        protected string dataSourceStatistics;
        protected string dataSourceContingents;
        protected string dataSourceDevices;
        protected string dataSourceMail;
        protected string dataSourceAudit;
        protected string dataSourceComms;
        protected string dataSourceOccupationDevice;
        protected string dataSourceExceptions;
        protected string dataSourceOccupationZones;
        protected string dataSourceMonthlyResume;
        protected string dataSourceVacation;
        protected string dataSourceWeeklyReport;
        protected string dataSourcePerformanceIndicators;
        protected string dataSourceDateTimeDropdown;
        /// <summary>
        /// Assigned for each movement row from that row's type and copied into the same row's JSON.
        /// After the loop it still holds the value of the last row processed.
        /// </summary>
        protected string classDivMovimentType;

        /// <summary>
        /// Row cap passed to the movements, mailbox and audit queries. Each of those widgets shows
        /// at most 40 items.
        /// </summary>
        private const int maxMovs = 40;
        /// <summary>
        /// Reference instant for RefreshChartData. Page_Load sets it to the current time, or to the
        /// parsed selectedDate request value when one is given.
        /// </summary>
        private DateTime dateToday;

        /// <summary>
        /// Day information that RefreshChartData loads for dateToday. Its schedules feed
        /// AddNewOperations, and its vacation and absence lists are copied into the matching
        /// employee lists.
        /// </summary>
        private DaysInformation dayToday;

        /// <summary>
        /// Core operations of all of the day's schedules, appended in schedule order by
        /// AddNewOperations. RefreshChartData then removes them from the front. The list must be
        /// created before AddNewOperations runs, because that method only appends.
        /// </summary>
        private ArrayList operations;

        /// <summary>
        /// Employee id lists that the core classification fills by reference in RefreshChartData.
        /// The priority passes that follow make them mostly exclusive. Their counts become the
        /// statistics slices, and the lists themselves are stored through addStatisticsToDB.
        /// </summary>
        private ArrayList employeesIN;
        private ArrayList employeesLATE;
        private ArrayList employeesLATEOUT;
        private ArrayList employeesFAULTS;
        private ArrayList employeesONBREAK;
        private ArrayList employeesEXTRAHOURS;
        private ArrayList employeesVACANCIES;
        private ArrayList employeesABCENSES;
        private ArrayList employeesOthers;
        #endregion Variables

        #region Search Parameters

        /// <summary>
        /// Identification of the selected user
        /// </summary>
        public Guid? EmployeeSelected
        {
            // Returns null when the key was never set, because the session indexer then gives null
            // and the cast to Guid? keeps it.
            get
            {
                return (Guid?)Session["EmployeeSelected"];
            }
            set
            {
                // Session.Add overwrites an existing entry with the same key. The selection
                // therefore lasts across callbacks until updateGraphs or a first page load sets it
                // again.
                Session.Add("EmployeeSelected", value);
            }
        }

        #endregion Search Parameters

        /// <summary>
        /// Configure page
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // The whole load runs in one try, so any failure is only logged and the page still
            // renders. Access validation runs first and ends the load early when it fails.
            // Callbacks and postbacks return before the reset at the end, so only a first load
            // clears EmployeeSelected.
            try
            {
                //if not is admin, validate if has access to move's forecast
                if (!ValidateUserAccess())
                    return;

                // dateToday defaults to the current time. RefreshChartData later uses it as the
                // cutoff that separates past core operations from upcoming ones.
                dateToday = DateTime.Now;
                // The parse has its own try so that a rejected selectedDate is logged and
                // dateToday keeps the current time, without skipping the language and reset steps
                // that follow.
                try
                {
                    // The ?? "" guard treats a missing parameter like an empty one, so only a
                    // present, non-empty value is parsed, using the server's current culture.
                    if ((Request["selectedDate"] ?? "") != "")
                        dateToday = DateTime.Parse(Request["selectedDate"] ?? "");
                }
                catch (Exception ex)
                {
                    Log.Error("PageLoad error: " + ex.Message, ex);
                }

                //Load language resources
                loadLanguageResources();

                //if this is a callback, pageload event doesn't need to do anything else
                if (this.IsCallback || this.IsPostBack)
                    return;

                //reset
                EmployeeSelected = null;

            }
            catch (Exception ex)
            {
                Log.Error("PageLoad error: " + ex.Message, ex);
            }
        }

        private void loadLanguageResources()
        {
        }

        #region Graphics

        /// <summary>
        /// Entry point for a full refresh. It decides the employee selection and then calls each
        /// builder. The selection must be final before any builder runs, because contingents,
        /// movements, audit, exceptions, monthly resume, vacation, weekly report and performance
        /// indicators all read EmployeeSelected.
        /// </summary>
        public void updateGraphs(DateTime dateResumeMonth, int yearVacation, int weekWeeklyReport, int yearWeeklyReport, DateTime datePerformanceIndicators, int yearPerformanceChart, string selectedEmployeeId = null)
        {
            // Returns with every field unchanged when the logic object, its Logic or the logged-in
            // employee details are missing, because every builder dereferences them.
            if (TimeTrackLogic == null || TimeTrackLogic.Logic == null || TimeTrackLogic.Logic.EmployeeDetails == null)
                return;

            //Validar Role Mensagens (Role que permite ver os dados de outros funcionários)
            bool rolePermiteTodasMensagens = false;
            // The flag is true exactly when the role's OnlyIsDataBool is set. In that case the
            // statistics chart is not computed and gets the NoData slice instead.
            if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
            {
                rolePermiteTodasMensagens = true;
            }

            //reset
            EmployeeSelected = null;
            // The selection is cleared first, then taken from the argument only when
            // OnlyIsDataBool is off and the text parses as a Guid. Example: "abc" fails TryParse,
            // so the selection stays null and the builders fall back to the logged-in employee or
            // to the wider employee lists.
            Guid employeeId;
            if (!TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool && !string.IsNullOrEmpty(selectedEmployeeId) && Guid.TryParse(selectedEmployeeId, out employeeId))
            {
                EmployeeSelected = employeeId;
            }

            //Build new data source
            buildDataSourceBirthday();
            buildDataSourceMoviments();
            buildDataSourceWarnings();
            buildDataSourceContingents();
            buildDataSourceDevices();
            buildDataSourceMail();
            buildDataSourceAudit();
            buildDataSourceComms();
            buildDataSourceOccupationDevice();
            buildDataSourceExceptions();
            buildDataSourceOccupationZones();
            // The four date-driven widgets take their periods from the request arguments. The
            // other builders always work from the current date and time.
            buildDataSourceMonthlyResume(dateResumeMonth);
            buildDataSourceVacation(yearVacation);
            buildDataSourceWeeklyReport(weekWeeklyReport, yearWeeklyReport);
            buildDataSourcePerformanceIndicators(datePerformanceIndicators, yearPerformanceChart);
            buildDataSourceDateTimeDropdown();

            // Statistics are built only for roles not limited to their own data. Demo mode uses
            // fixed counts; otherwise RefreshChartData reads or computes today's figures.
            if (!rolePermiteTodasMensagens)
            {
                try
                {
                    //demo data
                    if (TimeTrackLogic.Logic.Parameters.ParametersDto.PortalUseDemo)
                    {
                        // Fixed demo slices in the same order, shape and colors that
                        // buildDataSourceStatistics produces. Each percent value is a plain count.
                        dataSourceStatistics = " { \"language\": \"" + Resx.IsPaused + "\", \"percent\": " + 6.ToString() + ", \"color\": \"#E57797\" }, { \"language\": \"" + Resx.AbsentToWork + "\", \"percent\": " + 3.ToString() + ", \"color\": \"#E74E34\" }, { \"language\": \"" + Resx.Vacations + "\", \"percent\": " + 9.ToString() + ", \"color\": \"#EAD84F\" }, { \"language\": \"" + Resx.Delayed + "\", \"percent\": " + 12.ToString() + ", \"color\": \"#EA843E\" }, { \"language\": \"" + Resx.AtWork + "\", \"percent\": " + 43.ToString() + ", \"color\": \"#93C949\" }, { \"language\": \"" + Resx.Absences + "\", \"percent\": " + 4.ToString() + ", \"color\": \"#7C92CA\" }, { \"language\": \"" + Resx.ExtraHours + "\", \"percent\": " + 1.ToString() + ", \"color\": \"#B063A8\" }";
                    }
                    else
                    {
                        //Refresh statistics data
                        RefreshChartData();
                    }
                }
                catch (Exception ex)
                {
                    // A failure inside RefreshChartData still leaves a well-formed one-slice
                    // chart, so GetData never deserializes a half-built string.
                    dataSourceStatistics = " { \"language\": \"" + Resx.NoData + "\", \"percent\": 100, \"color\": \"#EDEDED\" }";
                    Log.Error("RefreshChartData error: " + ex.Message, ex);
                }
            }
            else
            {
                // Roles limited to their own data get the same single NoData slice at 100.
                dataSourceStatistics = " { \"language\": \"" + Resx.NoData + "\", \"percent\": 100, \"color\": \"#EDEDED\" }";
            }

        }

        /// <summary>
        /// Update birthday control
        /// </summary>
        public void buildDataSourceBirthday()
        {
            // Demo mode sets four fixed entries dated today. The trailing commas join them into
            // one fragment that GetData wraps in brackets.
            if (TimeTrackLogic.Logic.Parameters.ParametersDto.PortalUseDemo)
            {
                dataSourceBirthday = "{\"ID\": \"1\", \"Name\": \"Pedro Sousa\", \"Department\": \"Desenvolvimento\", \"MovimentDate\": \"" + Utils.DateTimeToStringOnlyDate(DateTime.Now) + "\", \"MovimentHour\": \"\", \"Age\": \"30\", \"EmployeePhoto\": \"../Content/Images/demo1.jpg\"},";
                dataSourceBirthday += "{\"ID\": \"1\", \"Name\": \"Ana Lopes\", \"Department\": \"Comercial\", \"MovimentDate\": \"" + Utils.DateTimeToStringOnlyDate(DateTime.Now) + "\", \"MovimentHour\": \"\", \"Age\": \"37\", \"EmployeePhoto\": \"../Content/Images/demo2.jpg\"},";
                dataSourceBirthday += "{\"ID\": \"1\", \"Name\": \"Sofia Rocha\", \"Department\": \"Recursos humanos\", \"MovimentDate\": \"" + Utils.DateTimeToStringOnlyDate(DateTime.Now) + "\", \"MovimentHour\": \"\", \"Age\": \"25\", \"EmployeePhoto\": \"../Content/Images/demo3.jpg\"},";
                dataSourceBirthday += "{\"ID\": \"1\", \"Name\": \"Tiago Nunes\", \"Department\": \"Administrativo\", \"MovimentDate\": \"" + Utils.DateTimeToStringOnlyDate(DateTime.Now) + "\", \"MovimentHour\": \"\", \"Age\": \"51\", \"EmployeePhoto\": \"../Content/Images/demo4.jpg\"}";
            }
            else
            {
                // The fragment is reset first so that a repeated call does not append to an
                // earlier result. The outer catch only logs, so rows appended before a failure are
                // kept.
                dataSourceBirthday = string.Empty;
                try
                {
                    // Nothing is listed when PortalShowBirthdays is off. Otherwise the rows come
                    // from GetEmployeesListOfBirthday for the current date.
                    if (TimeTrackLogic.Logic.Parameters.ParametersDto.PortalShowBirthdays)
                    {
                        DataTable dt = TimeTrackLogic.Logic.DbMethods.GetEmployeesListOfBirthday(DateTime.Now);
                        if (dt != null)
                        {
                            for (int i = 0; i < dt.Rows.Count; i++)
                            {
                                // inserted decides whether the row is emitted. Rows without the -1
                                // auxiliar marker are always emitted.
                                bool inserted = true;

                                DateTime dateBirth = Convert.ToDateTime(dt.Rows[i]["dateBirth"]);
                                string idEmployee = dt.Rows[i]["idEmployees"].ToString();

                                // A row whose auxiliar value is -1 first triggers
                                // UpdateEmployeeAuxiliar with its birth date. It is then emitted
                                // only when its birth day and month both equal today's.
                                if (dt.Rows[i]["auxiliar"].ToString() == "-1")
                                {
                                    inserted = false;
                                    TimeTrackLogic.Logic.DbMethods.UpdateEmployeeAuxiliar(dateBirth, idEmployee);
                                    if (dateBirth.Day == DateTime.Now.Day)
                                    {
                                        if (dateBirth.Month == DateTime.Now.Month)
                                        {
                                            inserted = true;
                                        }
                                    }
                                }

                                if (inserted)
                                {
                                    // The separator test looks at the fragment rather than at i,
                                    // because rows skipped by the auxiliar check would otherwise
                                    // leave a leading or doubled comma.
                                    if (dataSourceBirthday != "")
                                        dataSourceBirthday += ", ";

                                    // Line breaks and tabs are removed before the name is split on
                                    // spaces and later escaped for the JSON text.
                                    string name = dt.Rows[i]["name"].ToString().Replace("\n", "").Replace("\t", "").Replace("\r", "").Replace("\r\n", "");
                                    string[] names = name.Split(' ');
                                    // With PortalShow3NamesBirthday on and at least three words,
                                    // the name keeps its first word and its last two. Otherwise,
                                    // names with more than two words keep only the first and last
                                    // word. Example with words A B C D: three-name mode gives A C
                                    // D, otherwise A D. A two-word name is unchanged in both
                                    // modes.
                                    if (TimeTrackLogic.Logic.Parameters.ParametersDto.PortalShow3NamesBirthday && names.Length >= 3)
                                    {
                                        name = names[0] + " " + names[names.Length - 2] + " " + names[names.Length - 1];
                                    }
                                    else
                                    {
                                        if (names.Length > 2)
                                        {
                                            name = names[0] + " " + names[names.Length - 1];
                                        }
                                    }

                                    string dept = dt.Rows[i]["depName"].ToString().Replace("\n", "").Replace("\t", "").Replace("\r", "").Replace("\r\n", "");
                                    string date = dateBirth.ToString("yyyy-MM-dd");
                                    string hour = dateBirth.ToString("HH:mm");
                                    // Age is only the difference of the calendar years; day and
                                    // month are not compared. Example: born in year Y, listed in
                                    // year Y+30, gives 30.
                                    string age = (DateTime.Now.Year - dateBirth.Year).ToString();

	                                // The photo starts as the default image. It switches to the
	                                // cached picture URL only when the stored name is a real file
	                                // name and the caching step throws no exception.
	                                string photo = "../Content/Images/svg/Imagem_default.svg";
	                                try
                                    {
                                        string photoPath = dt.Rows[i]["photo"].ToString();

                                        // An empty name and the three built-in default image names
                                        // all keep the default picture and cause no database or
                                        // disk access.
                                        if (!string.IsNullOrEmpty(photoPath) && photoPath != "defaultWomen.gif" && photoPath != "defaultMen.gif" && photoPath != "Imagem_default.svg")
                                        {
                                            try
                                            {
                                                string absolutePath = Path.Combine(TimeTrackLogic.PicturesPath, photoPath);

                                                // The picture is fetched from the database and
                                                // written under PicturesPath only when no file
                                                // exists there yet, so later loads serve the disk
                                                // copy without a database read. The directory is
                                                // created first because Save needs it to exist.
                                                if (!File.Exists(absolutePath))
                                                {
                                                    var dir = Path.GetDirectoryName(absolutePath);
                                                    if (!Directory.Exists(dir))
                                                        Directory.CreateDirectory(dir);

                                                    byte[] imageBytes = TimeTrackLogic.Logic.DbMethods.getEmployeeProfilePicture(photoPath, idEmployee);

                                                    if (imageBytes != null && imageBytes.Length > 0)
                                                    {
                                                        // The bitmap is disposed after saving. The format
                                                        // follows the target extension: .png and .bmp keep
                                                        // their formats, and any other extension is written
                                                        // as JPEG.
                                                        using (var img = Bytes2Bitmap(imageBytes))
                                                        {
                                                            if (Path.GetExtension(absolutePath)
                                                                    .Equals(".png", StringComparison.OrdinalIgnoreCase))
                                                                img.Save(absolutePath, ImageFormat.Png);
                                                            else if (Path.GetExtension(absolutePath)
                                                                .Equals(".bmp", StringComparison.OrdinalIgnoreCase))
                                                                img.Save(absolutePath, ImageFormat.Bmp);
                                                            else
                                                                // default to JPEG for .jpg, .jpeg, .jpe, etc.
                                                                img.Save(absolutePath, ImageFormat.Jpeg);
                                                        }
                                                    }
                                                }

                                                // The URL is set after the caching step whether or
                                                // not any bytes were returned. Only an exception
                                                // keeps the default image.
                                                photo = TimeTrackLogic.PicturesUrl + photoPath;
                                            }
                                            catch (Exception ex)
                                            {
                                                Log.Error("Erro ao guardar imagem de aniversário: " + photoPath, ex);
                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        Log.Error("buildDataSourceBirthday error: " + ex.Message, ex);
                                    }

                                    // With ShowBirthdayInformation off, date and age are sent
                                    // blank, while the hour field is still filled.
                                    if (!TimeTrackLogic.Logic.Parameters.ParametersDto.ShowBirthdayInformation)
                                    {
                                        date = "";
                                        age = "";
                                    }

                                    // Name and department go through JavaScriptStringEncode; id,
                                    // date, hour, age and photo are inserted as they are.
                                    dataSourceBirthday += "{\"ID\": \"" + idEmployee + "\", \"Name\": \"" + HttpUtility.JavaScriptStringEncode(name) + "\", \"Department\": \"" + HttpUtility.JavaScriptStringEncode(dept) + "\", \"MovimentDate\": \"" + date + "\", \"MovimentHour\": \"" + hour + "\", \"Age\": \"" + age + "\", \"EmployeePhoto\": \"" + photo + "\"}";
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Error("", ex);
                }
            }
        }


        /// <summary>
        /// Update moviments control
        /// </summary>
        public void buildDataSourceMoviments()
        {
            // Starts empty, and each row of GetTable(40) becomes one object, joined by commas
            // according to the row index.
            dataSourceMoviments = string.Empty;

            // GetTable returns null when TimeTrackLogic is missing, and the field then stays
            // empty.
            DataTable dt = GetTable(maxMovs);

            if (dt != null)
            {
                string query = "";
                // The users table is read once before the loop and searched for each
                // manual-adjustment row.
                DataTable dtUsers = TimeTrackLogic.Logic.DbMethods.getAllUsers("4a4ba34f-3395-4544-843c-db227dd9c1fb"); //4a4ba34f-3395-4544-843c-db227dd9c1fb Administrator

                //busca os dados das zonas
                DataTable dtZones = TimeTrackLogic.Logic.DbMethods.GetZones(filter: "", showHidden: false);

                // Each pass builds one movement object. Zone updates found along the way are
                // collected in query and not run until the loop ends.
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    if (i != 0)
                        dataSourceMoviments += ", ";

                    string idMov = dt.Rows[i]["idMoviments"].ToString();
                    // Whitespace is trimmed before splitting, so leading spaces do not create
                    // empty words. Names with more than two words keep only their first and last
                    // word, for example A B C becomes A C.
                    string name = dt.Rows[i]["name"].ToString().Trim().Replace("\n", "").Replace("\t", "").Replace("\r", "").Replace("\r\n", "");
                    string[] names = name.Split(' ');
                    if (names.Length > 2) //mostrar 2 nomes
                    {
                        name = names[0] + " " + names[names.Length - 1];
                    }
                    string schedule = dt.Rows[i]["profile"].ToString().Trim().Replace("\n", "").Replace("\t", "").Replace("\r", "").Replace("\r\n", "");
                    // The type name from the query is kept unless the type id matches one of the
                    // ids below, in which case a localized label replaces it.
                    string movimentType = dt.Rows[i]["movimentType"].ToString();
                    string movimentTypeName = dt.Rows[i]["mtName"].ToString();
                    if (movimentType == "e1129b5a-e175-4e50-8a4c-01a4f89d5a53") //Entrada após a pausa
                        movimentTypeName = Resx.EntryBreak;
                    else if (movimentType == "85c61383-cda8-4aed-a743-0a4c2c2eb03b") //Entrada após trabalho fora
                        movimentTypeName = Resx.EntryAfterWorkingAbroad;
                    else if (movimentType == "9143b070-d77b-4109-9998-0f3fa0d3e3f6") //Saída para trabalho exterior
                        movimentTypeName = Resx.ExitExteriorWork;
                    else if (movimentType == "efbee471-0088-4938-b963-2d3ef7b63a55") //Entrada para horas extra
                        movimentTypeName = Resx.EntryExtraHours;
                    else if (movimentType == "537680e4-965b-4464-a75d-9571fca36bb5") //Saída para horas extra
                        movimentTypeName = Resx.OutExtraHours;
                    else if (movimentType == "36fed3ea-aede-4fa4-b826-b2e647d372b4") //Entrada livre autorizada
                        movimentTypeName = Resx.AccessAllowed;
                    else if (movimentType == "5ff956ea-5919-43d4-98b9-b3d27ff32067") //Entrada livre em análise
                        movimentTypeName = Resx.NotRated;
                    else if (movimentType == "15fdeb65-f005-4af2-bce3-b65007b2044a") //Saída de trabalho
                        movimentTypeName = Resx.ExitWork;
                    else if (movimentType == "0570cc01-35b1-4060-a64b-dc047fcb5276") //Saída para pausa
                        movimentTypeName = Resx.ExitToPause;
                    else if (movimentType == "1915450a-6903-4e24-9bfc-ef107adb1c11") //Saída livre autorizada
                        movimentTypeName = Resx.AccessDenied;
                    else if (movimentType == "47dbbf47-5a16-4c7b-85eb-f85f88e83cce") //Entrada de trabalho
                        movimentTypeName = Resx.EntryWork;
                    else if (movimentType == "84d060d0-e5a8-45f9-b867-5f3553d9418c") //Inicio de tarefa
                        movimentTypeName = Resx.TaskStart;
                    else if (movimentType == "414bd01e-d4f4-4873-a2f2-30b748b36440") //Fim de tarefa
                        movimentTypeName = Resx.EndTask;

                    // Date and hour come from the same column, formatted as yyyy-MM-dd and HH:mm.
                    DateTime auxDateAdd = Convert.ToDateTime(dt.Rows[i]["date"]);
                    string date = auxDateAdd.ToString("yyyy-MM-dd");
                    string hour = auxDateAdd.ToString("HH:mm");

                    //Fonte da movimento
                    string device = dt.Rows[i]["deviceName"].ToString().Replace("\n", "").Replace("\t", "").Replace("\r", "").Replace("\r\n", "");
                    // For the manual-adjustment device the source reads "(M) " plus a user label.
                    // It defaults to Resx.Administrator. When the row's user is not the
                    // administrator id and is found in dtUsers, that user's name is used, or the
                    // username when the name is empty.
                    if (dt.Rows[i]["device"].ToString() == "1b427d1e-48e0-43b4-b960-30020af78eaa") //Ajuste manual
                    {
                        device = "(M) " + Resx.Administrator;

                        if (dtUsers != null && dtUsers.Rows.Count > 0)
                        {
                            if (dt.Rows[i]["idUser"].ToString() != "4a4ba34f-3395-4544-843c-db227dd9c1fb") //Administrator
                            {
                                DataRow[] drUsers = dtUsers.Select(String.Format("idUsers = '{0}'", dt.Rows[i]["idUser"].ToString()));
                                if (drUsers.Length > 0)
                                {
                                    if (!string.IsNullOrEmpty(drUsers[0]["name"].ToString()))
                                    {
                                        device = "(M) " + drUsers[0]["name"].ToString();
                                    }
                                    else if (!string.IsNullOrEmpty(drUsers[0]["username"].ToString()))
                                    {
                                        device = "(M) " + drUsers[0]["username"].ToString();
                                    }
                                }
                            }
                        }
                    }

                    //coordinates
                    string coordinates = dt.Rows[i]["latitude"].ToString().Replace(',', '.') + ", " + dt.Rows[i]["longitude"].ToString().Replace(',', '.');
                    // Commas are turned into dots so that a coordinate written with a decimal
                    // comma stays one number in the "lat, lon" pair, e.g. 38,7 becomes 38.7.
                    // IgnoreCoordinates replaces the whole pair with "0, 0".
                    if (TimeTrackLogic.Logic.Parameters.ParametersDto.IgnoreCoordinates)
                        coordinates = "0, 0"; //set no coordinates

                    // The icon starts as the location icon, and a "0, 0" pair switches it to
                    // another default. The movement source below then overrides both when it
                    // matches a case.
                    string coordinatesImg = "../Content/Images/svg/dashboard/icon_localizacao.svg";

                    if (coordinates.Equals("0, 0"))
                    {
                        coordinatesImg = "../Content/Images/svg/dashboard/movimento_normal_no_ios.svg"; //dia normal
                    }

                    //Movement Source -> Types
                    time.track.utils.Enums.MovementSource movementSource = (time.track.utils.Enums.MovementSource)SharedUtils.GetInt(dt.Rows[i]["movementSource"], 0);
                    #region Determine Movement Source
                    // The movementSource column is read as an int, with 0 when it cannot be read,
                    // and cast to the enum. A value with no case below keeps the icon chosen
                    // above.
                    switch(movementSource)
                    {
                        case time.track.utils.Enums.MovementSource.Terminal:
                        {
                            coordinatesImg = "../Content/Images/svg/dashboard/movimento_terminal.svg";
                            break;
                        }
                        case time.track.utils.Enums.MovementSource.AutomaticExitParameter:
                        {
                            coordinatesImg = "../Content/Images/svg/dashboard/movimento_parametro_de_saida_automatica.svg";
                            break;
                        }
                        case time.track.utils.Enums.MovementSource.AutomaticOffWorkSchedulePhoneSettings:
                        {
                            coordinatesImg = "../Content/Images/svg/dashboard/movimento_marcacoes_automaticas.svg";
                            break;
                        }
                        case time.track.utils.Enums.MovementSource.Android:
                        {
                            coordinatesImg = "../Content/Images/svg/dashboard/movimento_normal_no_android.svg";
                            break;
                        }
                        case time.track.utils.Enums.MovementSource.AndroidAutomatic:
                        {
                            coordinatesImg = "../Content/Images/svg/dashboard/movimento_automatico_no_android.svg";
                            break;
                        }
                        case time.track.utils.Enums.MovementSource.AndroidBiometric:
                        {
                            coordinatesImg = "../Content/Images/svg/dashboard/movimento_biometrico_no_android.svg";
                            break;
                        }
                        case time.track.utils.Enums.MovementSource.AndroidBiometricOffline:
                        {
                            coordinatesImg = "../Content/Images/svg/dashboard/movimento_biometrico_offline_no_android.svg";
                            break;
                        }
                        case time.track.utils.Enums.MovementSource.AndroidManual:
                        {
                            coordinatesImg = "../Content/Images/svg/dashboard/movimento_manual_no_android.svg";
                            break;
                        }
                        case time.track.utils.Enums.MovementSource.AndroidManualOffline:
                        {
                            coordinatesImg = "../Content/Images/svg/dashboard/movimento_manual_offline_no_android.svg";
                            break;
                        }
                        case time.track.utils.Enums.MovementSource.AndroidOffline:
                        {
                            coordinatesImg = "../Content/Images/svg/dashboard/movimento_offline_no_android.svg";
                            break;
                        }
                        case time.track.utils.Enums.MovementSource.iOS:
                        {
                            coordinatesImg = "../Content/Images/svg/dashboard/movimento_normal_no_ios.svg";
                            break;
                        }
                        case time.track.utils.Enums.MovementSource.iOSAutomatic:
                        {
                            coordinatesImg = "../Content/Images/svg/dashboard/movimento_automatico_no_ios.svg";
                            break;
                        }
                        case time.track.utils.Enums.MovementSource.iOSBiometric:
                        {
                            coordinatesImg = "../Content/Images/svg/dashboard/movimento_biometrico_no_ios.svg";
                            break;
                        }
                        case time.track.utils.Enums.MovementSource.iOSBiometricOffline:
                        {
                            coordinatesImg = "../Content/Images/svg/dashboard/movimento_biometrico_offline_no_ios.svg";
                            break;
                        }
                        case time.track.utils.Enums.MovementSource.iOSManual:
                        {
                            coordinatesImg = "../Content/Images/svg/dashboard/movimento_manual_no_ios.svg";
                            break;
                        }
                        case time.track.utils.Enums.MovementSource.iOSManualOffline:
                        {
                            coordinatesImg = "../Content/Images/svg/dashboard/movimento_manual_offline_no_ios.svg";
                            break;
                        }
                        case time.track.utils.Enums.MovementSource.iOSOffline:
                        {
                            coordinatesImg = "../Content/Images/svg/dashboard/movimento_offline_no_ios.svg";
                            break;
                        }
                        case time.track.utils.Enums.MovementSource.Portal:
                        {
                            coordinatesImg = "../Content/Images/svg/dashboard/movimento_portal.svg";
                            break;
                        }
                        case time.track.utils.Enums.MovementSource.PortalRequestByEmployee:
                        {
                            coordinatesImg = "../Content/Images/svg/dashboard/movimento_portal_pedido.svg";
                            break;
                        }
                    }
                    #endregion

                    //Photo
                    string employeePhoto = "../Content/Images/svg/Imagem_default.svg";
                    string idEmployee = dt.Rows[i]["idEmployees"].ToString();

                    string movImage = "";
                    // Four type ids count as entries and get the entry icon and the
                    // divMovimentType class. Every other type, including unknown ones, is shown
                    // with the exit icon and the red class.
                    if (movimentType == "47dbbf47-5a16-4c7b-85eb-f85f88e83cce" || movimentType == "e1129b5a-e175-4e50-8a4c-01a4f89d5a53" || movimentType == "efbee471-0088-4938-b963-2d3ef7b63a55" || movimentType == "84d060d0-e5a8-45f9-b867-5f3553d9418c")
                    {
                        movImage = "../Content/Images/svg/dashboard/movimentos_entrada.svg";
                        classDivMovimentType = "divMovimentType";
                    }
                    else
                    {
                        movImage = "../Content/Images/svg/dashboard/movimentos_saida.svg";
                        classDivMovimentType = "divMovimentTypeRed";
                    }

                    // Same disk cache as for birthday photos, with an extra null check on the
                    // decoded bitmap. The directory and save step has its own catch, so a save
                    // failure is logged with the path and still lets the URL be set.
                    try
                    {
                        string photoPath = dt.Rows[i]["photo"].ToString();

                        if (!string.IsNullOrEmpty(photoPath) && photoPath != "defaultWomen.gif" && photoPath != "defaultMen.gif" && photoPath != "Imagem_default.svg")
                        {
                            try
                            {
                                string absolutePath = Path.Combine(TimeTrackLogic.PicturesPath, photoPath);

                                if (!File.Exists(absolutePath))
                                {
                                    //DIR
                                    try
                                    {
                                        var dir = Path.GetDirectoryName(absolutePath);
                                        if (!Directory.Exists(dir))
                                            Directory.CreateDirectory(dir);

                                        byte[] imageBytes = TimeTrackLogic.Logic.DbMethods.getEmployeeProfilePicture(photoPath, idEmployee);

                                        if (imageBytes != null && imageBytes.Length > 0)
                                        {
                                            using (var img = Bytes2Bitmap(imageBytes))
                                            {
                                                if (img != null)
                                                {
                                                    if (Path.GetExtension(absolutePath)
                                                            .Equals(".png", StringComparison.OrdinalIgnoreCase))
                                                        img.Save(absolutePath, ImageFormat.Png);
                                                    else if (Path.GetExtension(absolutePath)
                                                        .Equals(".bmp", StringComparison.OrdinalIgnoreCase))
                                                        img.Save(absolutePath, ImageFormat.Bmp);
                                                    else
                                                        // default to JPEG for .jpg, .jpeg, .jpe, etc.
                                                        img.Save(absolutePath, ImageFormat.Jpeg);
                                                }
                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        Log.Error("Erro ao guardar imagem: " + absolutePath, ex);
                                    }
                                }

                                // The URL is assigned once no outer exception has occurred, even
                                // when the save step failed inside its own catch.
                                employeePhoto = TimeTrackLogic.PicturesUrl + photoPath;
                            }
                            catch (Exception ex)
                            {
                                Log.Error("Error creating pictures directory or save file!", ex);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Error("buildDataSourceMoviments error: " + ex.Message, ex);
                    }

                    //get zone
                    string movementZone = "";

                    // Zones are resolved only when the zone table has rows. A stored idZones is
                    // looked up directly. A movement without one but with coordinates other than
                    // zero is sent to CheckActualEmployeeZone, and the outcome is queued for
                    // writing back.
                    if (dtZones != null && dtZones.Rows.Count > 0)
                    {
                        string idZone = dt.Rows[i]["idZones"].ToString();
                        string lat = dt.Rows[i]["latitude"].ToString();
                        string lon = dt.Rows[i]["longitude"].ToString();
                        if (!string.IsNullOrEmpty(idZone))
                        {
                            // The zone name is taken from the first matching zone row. An id with
                            // no match leaves the zone blank.
                            DataRow[] drZones = dtZones.Select("idZones = '" + idZone + "'");
                            if (drZones != null && drZones.Length > 0)
                            {
                                movementZone = drZones[0]["name"].ToString();
                            }
                        }
                        else if (!string.IsNullOrEmpty(lat) && !string.IsNullOrEmpty(lon) && lat != "0" && lon != "0")
                        {
                            // CheckActualEmployeeZone receives the raw latitude and longitude
                            // text, not the dot-normalized pair built above.
                            string zoneFromLatLon = TimeTrackLogic.Logic.Core.CheckActualEmployeeZone(dt.Rows[i]["idEmployees"].ToString(), lat, lon);
                            Guid result;
                            if (Guid.TryParse(zoneFromLatLon, out result))
                            {
                                DataRow[] drZones = dtZones.Select("idZones = '" + result.ToString() + "'");
                                if (drZones != null && drZones.Length > 0)
                                {
                                    movementZone = drZones[0]["name"].ToString();
                                    // When the returned id exists in the zone table, its name is
                                    // shown and an update of this movement's idZones is appended
                                    // to the batch.
                                    query += string.Format("UPDATE Moviments SET idZones = '{0}' WHERE idMoviments = '{1}'; ", zoneFromLatLon, dt.Rows[i]["idMoviments"]);
                                }

                            }
                            else
                            {
                                // A result that does not parse as a Guid still queues an update,
                                // with the fixed id shown here, and leaves the zone blank.
                                query += string.Format("UPDATE Moviments SET idZones = '{0}' WHERE idMoviments = '{1}'; ", "00000000-0000-0000-0000-000000000000", dt.Rows[i]["idMoviments"]);
                            } 
                        }                    
                    }

                    // Name and schedule are escaped with JavaScriptStringEncode; the other values
                    // are inserted as they are.
                    dataSourceMoviments += "{\"ID\": \"" + idMov +
                        "\",\"idEmployee\": \"" + idEmployee +
                        "\",\"divMovimentType\": \"" + classDivMovimentType +
                        "\", \"Name\": \"" + HttpUtility.JavaScriptStringEncode(name) +
                        "\", \"Schedule\": \"" + HttpUtility.JavaScriptStringEncode(schedule) +
                        "\", \"MovimentType\": \"" + movimentTypeName +
                        "\", \"ImageMovimentType\": \"" + movImage +
                        "\", \"MovimentDate\": \"" + date +
                        "\", \"MovimentHour\": \"" + hour +
                        "\", \"Device\": \"" + device +
                        "\", \"Coordinates\": \"" + coordinates +
                        "\", \"CoordinatesImg\": \"" + coordinatesImg +
                        "\", \"EmployeePhoto\": \"" + employeePhoto +
                        "\", \"Zone\": \"" + movementZone +
                        "\"}";
                }

                //Update the zones of the movements
                if (query != "")
                {
                    // All queued zone updates run in one call, and only when at least one was
                    // queued.
                    TimeTrackLogic.Logic.DbMethods.ExecuteQueries(query);
                }
            }
        }

        /// <summary>
        /// Convert bytes to bitmap
        /// </summary>
        private Bitmap Bytes2Bitmap(byte[] bytes)
        {
            // The stream is not disposed here. A Bitmap built from a stream needs that stream to
            // stay open for as long as the bitmap is used, and the callers dispose only the
            // bitmap.
            return new Bitmap(new MemoryStream(bytes));
        }

        /// <summary>
        /// Format hours as hh:mm keeping total hours and sign
        /// </summary>
        private static string FormatTotalHours(double hours)
        {
            // The output uses total hours, so values above a day do not wrap, and the sign is
            // added separately. Example: 30.25 gives 30:15, and -2.5 gives a negative span, so "-"
            // plus 02 plus the absolute minutes 30 gives -02:30.
            TimeSpan ts = TimeSpan.FromHours(hours);
            return (ts < TimeSpan.Zero ? "-" : "") + ((long)Math.Abs(ts.TotalHours)).ToString("00") + ":" + Math.Abs(ts.Minutes).ToString("00");
        }

        /// <summary>
        /// Update contingents control
        /// </summary>
        public void buildDataSourceContingents()
        {
            // Uses the selected employee when one is set, and the logged-in employee otherwise.
            dataSourceContingents = string.Empty;

            string selectedEmployee = EmployeeSelected == null ? TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString() : EmployeeSelected.Value.ToString();
            DataTable dtContingents = TimeTrackLogic.Logic.DbMethods.getEmployeeContingentValues(selectedEmployee);

            if (dtContingents != null && dtContingents.Rows.Count > 0)
            {
                // Each contingent row becomes one object, joined by commas according to the row
                // index.
                for (int i = 0; i < dtContingents.Rows.Count; i++)
                {
                    if (i != 0)
                        dataSourceContingents += ", ";

                    // Rows counted in days copy balanceDays and usedDays into the balance columns
                    // as they are. Other rows convert balanceHours and usedHours, with 0 for
                    // unreadable values, through FormatTotalHours, so 12.5 becomes 12:30. The
                    // balance columns of the table are overwritten in memory and then read back
                    // for the JSON.
                    if (dtContingents.Rows[i]["daysOrHours"].ToString() == ((int)time.track.logic.Enums.DaysOrHours.Days).ToString())
                    {
                        dtContingents.Rows[i]["balance"] = dtContingents.Rows[i]["balanceDays"];
                        dtContingents.Rows[i]["balanceUsed"] = dtContingents.Rows[i]["usedDays"];
                    }
                    else
                    {
                        double balance = SharedUtils.GetDouble(dtContingents.Rows[i]["balanceHours"], 0);
                        double balanceUsed = SharedUtils.GetDouble(dtContingents.Rows[i]["usedHours"], 0);

                        string balanceHour = FormatTotalHours(balance);
                        string balanceUsedHour = FormatTotalHours(balanceUsed);

                        dtContingents.Rows[i]["balance"] = balanceHour;
                        dtContingents.Rows[i]["balanceUsed"] = balanceUsedHour; 
                    }

                    // Start and end dates are sent as yyyy-MM-dd. balance and balanceUsed are sent
                    // as the strings written just above.
                    dataSourceContingents += "{\"ID\": \"" + dtContingents.Rows[i]["idEmployeesContingentValues"].ToString() +
                                   "\",\"name\": \"" + dtContingents.Rows[i]["name"].ToString() +
                                   "\", \"startDate\": \"" + Convert.ToDateTime(dtContingents.Rows[i]["startDate"]).ToString("yyyy-MM-dd") +
                                   "\", \"endDate\": \"" + Convert.ToDateTime(dtContingents.Rows[i]["endDate"]).ToString("yyyy-MM-dd") +
                                   "\", \"balance\": \"" + dtContingents.Rows[i]["balance"].ToString() +
                                   "\", \"balanceUsed\": \"" + dtContingents.Rows[i]["balanceUsed"].ToString() +
                                   "\"}";
                }
            }
        }

        /// <summary>
        /// Update devices control
        /// </summary>
        public void buildDataSourceDevices()
        {
            dataSourceDevices = string.Empty;

            // The device list comes from getDevicesByUser for the logged-in user, not for the
            // selected employee.
            DataTable devices = TimeTrackLogic.Logic.DbMethods.getDevicesByUser(TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString());

            // The manual-adjustment device row, when present, is removed before the loop so that
            // it is not listed with the real devices.
            DataRow[] rows = devices.Select("idDevices = '" + "1b427d1e-48e0-43b4-b960-30020af78eaa" + "'");
            
            if (rows.Length > 0)
                devices.Rows.Remove(rows[0]); //Ignorar a fonte de movimento Ajuste Manual - idDevices = '1b427d1e-48e0-43b4-b960-30020af78eaa'

            if (devices != null && devices.Rows.Count > 0)
            {
                for (int i = 0; i < devices.Rows.Count; i++)
                {
                    // Disabled devices are skipped, which is why the separator test checks the
                    // fragment instead of i.
                    if (Convert.ToBoolean(devices.Rows[i]["enable"]))
                    {
                        if (dataSourceDevices != "")
                            dataSourceDevices += ", ";

                        string lastComm = " ";
                        bool communication = false;
                        // A device with no last communication gets a single-space date and the
                        // disconnected icon. Otherwise it counts as connected when its last
                        // communication is within the past 30 minutes. Example: last seen 31
                        // minutes ago gives the disconnected icon.
                        if (devices.Rows[i]["lastCommunication"].ToString() != "")
                        {
                            lastComm = Utils.DateTimeToString(Convert.ToDateTime(devices.Rows[i]["lastCommunication"]));

                            if (Convert.ToDateTime(devices.Rows[i]["lastCommunication"]) < DateTime.Now.AddMinutes(-30)) //último pedido de uma fonte, se este for superior a 30 minutos diz que não comunica
                                communication = false;
                            else
                                communication = true;
                        }

                        // The image is chosen by the model id. Some ids share one image, and any
                        // id not listed gets the final default image.
                        string idDevicesTypeModel = devices.Rows[i]["idDevicesTypeModel"].ToString();
                        string movImage;
                        string connectedImage = communication ? "../Content/Images/svg/buttons/botao_ativado_b.svg" : "../Content/Images/svg/buttons/botao_desativado_b.svg";

                        //Dispositivo - marca relógios de ponto
                        if (idDevicesTypeModel == "6898426b-2de3-4d5f-9e54-b9cc899f6000") //ASF R1200
                            movImage = "../Content/Images/png/Devices/96x96/ASFR1200.png";
                        else if (idDevicesTypeModel == "6898426b-2de3-4d5f-9e54-b9cc899f6001") //ASF R1500
                            movImage = "../Content/Images/png/Devices/96x96/ASFR1500.png";
                        else if (idDevicesTypeModel == "6898426b-2de3-4d5f-9e54-b9cc899f6002") //ASF R E H2
                            movImage = "../Content/Images/png/Devices/96x96/ASRPEH2.png";
                        else if (idDevicesTypeModel == "6898426b-2de3-4d5f-9e54-b9cc899f6003") //ASP FF P01
                            movImage = "../Content/Images/png/Devices/96x96/ASPFFP01.png";
                        else if (idDevicesTypeModel == "6898426b-2de3-4d5f-9e54-b9cc899f6004") //ASP FF D07
                            movImage = "../Content/Images/png/Devices/96x96/ASPFFD07.png";
                        else if (idDevicesTypeModel == "6898426b-2de3-4d5f-9e54-b9cc899f6005") //AS F P1022
                            movImage = "../Content/Images/png/Devices/96x96/ASFP1022.png";
                        else if (idDevicesTypeModel == "6898426b-2de3-4d5f-9e54-b9cc899f6006") //ASMA300
                            movImage = "../Content/Images/png/Devices/96x96/ASMA300.png";
                        else if (idDevicesTypeModel == "6898426b-2de3-4d5f-9e54-b9cc899f6007") //ASMA500
                            movImage = "../Content/Images/png/Devices/96x96/ASMA500.png";
                        else if (idDevicesTypeModel == "6898426b-2de3-4d5f-9e54-b9cc899f6008") //ASF09
                            movImage = "../Content/Images/png/Devices/96x96/ASF09.png";
                        else if (idDevicesTypeModel == "6898426b-2de3-4d5f-9e54-b9cc899f6009") //ASTF1700
                            movImage = "../Content/Images/png/Devices/96x96/ASTF1700.png";
                        else if (idDevicesTypeModel == "6898426b-2de3-4d5f-9e54-b9cc899f6010") //AS160
                            movImage = "../Content/Images/png/Devices/96x96/AS160.png";
                        else if (idDevicesTypeModel == "6898426b-2de3-4d5f-9e54-b9cc899f6011") //AS260
                            movImage = "../Content/Images/png/Devices/96x96/AS260.png";
                        else if (idDevicesTypeModel == "6898426b-2de3-4d5f-9e54-b9cc899f6012") //AS460
                            movImage = "../Content/Images/png/Devices/96x96/AS460.png";
                        else if (idDevicesTypeModel == "6898426b-2de3-4d5f-9e54-b9cc899f6013") //ASC31
                            movImage = "../Content/Images/png/Devices/96x96/ASC31.png";
                        else if (idDevicesTypeModel == "6898426b-2de3-4d5f-9e54-b9cc899f6014") //ASC32
                            movImage = "../Content/Images/png/Devices/96x96/ASC32.png";
                        else if (idDevicesTypeModel == "6898426b-2de3-4d5f-9e54-b9cc899f6015") //ASC33
                            movImage = "../Content/Images/png/Devices/96x96/ASC33.png";
                        else if (idDevicesTypeModel == "6898426b-2de3-4d5f-9e54-b9cc899f6016") //ASMB700
                            movImage = "../Content/Images/png/Devices/96x96/ASMB700.png";
                        else if (idDevicesTypeModel == "6898426b-2de3-4d5f-9e54-b9cc899f6017") //ASMB800
                            movImage = "../Content/Images/png/Devices/96x96/ASMB800.png";
                        else if (idDevicesTypeModel == "6898426b-2de3-4d5f-9e54-b9cc899f6018") //ASTRULA06
                            movImage = "../Content/Images/png/Devices/96x96/ASTRULA06.png";
                        else if (idDevicesTypeModel == "6898426b-2de3-4d5f-9e54-b9cc899f6019") //ASTRULA12
                            movImage = "../Content/Images/png/Devices/96x96/ASTRULA12.png";
                        else if (idDevicesTypeModel == "6898426b-2de3-4d5f-9e54-b9cc899f6027") //ASTDFP05
                            movImage = "../Content/Images/png/Devices/96x96/ASTDFP05.png";
                        else if (idDevicesTypeModel == "6898426b-2de3-4d5f-9e54-b9cc899f6028") //GRSC403
                            movImage = "../Content/Images/png/Devices/96x96/GRSC403.png";
                        else if (idDevicesTypeModel == "6898426b-2de3-4d5f-9e54-b9cc899f6029") //GRBCFP160
                            movImage = "../Content/Images/png/Devices/96x96/GRBCFP160.png";
                        else if (idDevicesTypeModel == "6898426b-2de3-4d5f-9e54-b9cc899f6030") //GRA300
                            movImage = "../Content/Images/png/Devices/96x96/GRA300.png";
                        else if (idDevicesTypeModel == "6898426b-2de3-4d5f-9e54-b9cc899f6031") //GRIN01
                            movImage = "../Content/Images/png/Devices/96x96/GRIN01.png";
                        else if (idDevicesTypeModel == "6898426b-2de3-4d5f-9e54-b9cc899f6032") //GRF101
                            movImage = "../Content/Images/png/Devices/96x96/GRF101.png";
                        else if (idDevicesTypeModel == "6898426b-2de3-4d5f-9e54-b9cc899f6033") //GRFA1
                            movImage = "../Content/Images/png/Devices/96x96/GRFA1.png";
                        else if (idDevicesTypeModel == "6898426b-2de3-4d5f-9e54-b9cc899f6034") //GRFF20
                            movImage = "../Content/Images/png/Devices/96x96/GRFF202.png";
                        else if (idDevicesTypeModel == "6898426b-2de3-4d5f-9e54-b9cc899f6035") //GRZS922
                            movImage = "../Content/Images/png/Devices/96x96/GRZS922.png";
                        else if (idDevicesTypeModel == "6898426b-2de3-4d5f-9e54-b9cc899f6036") //GRS080C
                            movImage = "../Content/Images/png/Devices/96x96/GRS080C.png";
                        else if (idDevicesTypeModel == "6898426b-2de3-4d5f-9e54-b9cc899f6037") //GRA300W
                            movImage = "../Content/Images/png/Devices/96x96/GRA300W.png";
                        else if (idDevicesTypeModel == "6898426b-2de3-4d5f-9e54-b9cc899f6038") //GRA350
                            movImage = "../Content/Images/png/Devices/96x96/GRA350.png";
                        else if (idDevicesTypeModel == "6898426b-2de3-4d5f-9e54-b9cc899f6039") //GRD200
                            movImage = "../Content/Images/png/Devices/96x96/GRD200.png";
                        else if (idDevicesTypeModel == "6898426b-2de3-4d5f-9e54-b9cc899f6040") //GRWP01
                            movImage = "../Content/Images/png/Devices/96x96/GRWP01.png";
                        else if (idDevicesTypeModel == "6898426b-2de3-4d5f-9e54-b9cc899f6041") //GRBL00
                            movImage = "../Content/Images/png/Devices/96x96/GRBL00.png";
                        else if (idDevicesTypeModel == "6898426b-2de3-4d5f-9e54-b9cc899f6042") //GRBLN2
                            movImage = "../Content/Images/png/Devices/96x96/GRBLN2.png";
                        else if (idDevicesTypeModel == "6898426b-2de3-4d5f-9e54-b9cc899f6043") //GRBT00
                            movImage = "../Content/Images/png/Devices/96x96/GRBT00.png";
                        else if (idDevicesTypeModel == "6898426b-2de3-4d5f-9e54-b9cc899f6044") //GRBTA2
                            movImage = "../Content/Images/png/Devices/96x96/GRBTA2.png";
                        else if (idDevicesTypeModel == "6898426b-2de3-4d5f-9e54-b9cc899f6045") //GRBT02
                            movImage = "../Content/Images/png/Devices/96x96/GRBT02.png";
                        else if (idDevicesTypeModel == "6898426b-2de3-4d5f-9e54-b9cc899f6046") //GRBTL2
                            movImage = "../Content/Images/png/Devices/96x96/GRBTL2.png";
                        else if (idDevicesTypeModel == "6898426b-2de3-4d5f-9e54-b9cc899f6047") //GBBEP0
                            movImage = "../Content/Images/png/Devices/96x96/GBBEP0.png";
                        else if (idDevicesTypeModel == "6898426b-2de3-4d5f-9e54-b9cc899f6048") //GBBEW0
                            movImage = "../Content/Images/png/Devices/96x96/GBBEW0.png";
                        else if (idDevicesTypeModel == "6898426b-2de3-4d5f-9e54-b9cc899f6049") //GBBEW2
                            movImage = "../Content/Images/png/Devices/96x96/GBBEW2.png";
                        else if (idDevicesTypeModel == "6898426b-2de3-4d5f-9e54-b9cc899f6051") //GBBER2
                            movImage = "../Content/Images/png/Devices/96x96/GBBER2.png";
                        else if (idDevicesTypeModel == "6898426b-2de3-4d5f-9e54-b9cc899f6052") //GRXP00
                            movImage = "../Content/Images/png/Devices/96x96/GRXP00.png";
                        else if (idDevicesTypeModel == "6898426b-2de3-4d5f-9e54-b9cc899f6053") //GRXP02
                            movImage = "../Content/Images/png/Devices/96x96/GRXP02.png";
                        else if (idDevicesTypeModel == "6898426b-2de3-4d5f-9e54-b9cc899f6054") //GRXPS2
                            movImage = "../Content/Images/png/Devices/96x96/GRXPS2.png";
                        else if (idDevicesTypeModel == "6898426b-2de3-4d5f-9e54-b9cc899f6055") //GRXPD2
                            movImage = "../Content/Images/png/Devices/96x96/GRXPD2.png";
                        else if (idDevicesTypeModel == "6898426b-2de3-4d5f-9e54-b9cc899f6056") //GRFS00
                            movImage = "../Content/Images/png/Devices/96x96/GRFS00.png";
                        else if (idDevicesTypeModel == "6898426b-2de3-4d5f-9e54-b9cc899f6057") //GRFS02
                            movImage = "../Content/Images/png/Devices/96x96/GRFS02.png";
                        else if (idDevicesTypeModel == "6898426b-2de3-4d5f-9e54-b9cc899f6058") //GRFL00
                            movImage = "../Content/Images/png/Devices/96x96/GRFL00.png";
                        else if (idDevicesTypeModel == "6898426b-2de3-4d5f-9e54-b9cc899f6061") //GRAC500
                            movImage = "../Content/Images/png/Devices/96x96/GRAC500.png";
                        else if (idDevicesTypeModel == "6898426b-2de3-4d5f-9e54-b9cc899f6062") //GRAC510
                            movImage = "../Content/Images/png/Devices/96x96/GRAC510.png";
                        else if (idDevicesTypeModel == "6898426b-2de3-4d5f-9e54-b9cc899f6063") //GRAC200
                            movImage = "../Content/Images/png/Devices/96x96/GRAC200.png";
                        else if (idDevicesTypeModel == "6898426b-2de3-4d5f-9e54-b9cc899f6064") //GRAC210
                            movImage = "../Content/Images/png/Devices/96x96/GRAC210.png";
                        else if (idDevicesTypeModel == "6898426b-2de3-4d5f-9e54-b9cc899f6065") //GRAC220
                            movImage = "../Content/Images/png/Devices/96x96/GRAC220.png";
                        else if (idDevicesTypeModel == "6898426b-2de3-4d5f-9e54-b9cc899f6067") //ACPB02
                            movImage = "../Content/Images/png/Devices/96x96/ACPB02.png";
                        else if (idDevicesTypeModel == "6898426b-2de3-4d5f-9e54-b9cc899f6068") //ASTLPR01
                            movImage = "../Content/Images/png/Devices/96x96/ASTLPR01.png";
                        else if (idDevicesTypeModel == "6898426b-2de3-4d5f-9e54-b9cc899f6069") //ASTLPR02
                            movImage = "../Content/Images/png/Devices/96x96/ASTLPR02.png";
                        else if (idDevicesTypeModel == "6898426b-2de3-4d5f-9e54-b9cc899f6070") //ASTLPR03
                            movImage = "../Content/Images/png/Devices/96x96/ASTLPR03.png";
                        else if (idDevicesTypeModel == "6898426b-2de3-4d5f-9e54-b9cc899f6071") //ASTPCC01
                            movImage = "../Content/Images/png/Devices/96x96/ASTPCC01.png";
                        else if (idDevicesTypeModel == "6898426b-2de3-4d5f-9e54-b9cc899f6072") //ASTPCC02
                            movImage = "../Content/Images/png/Devices/96x96/ASTPCC02.png";
                        else if (idDevicesTypeModel == "6898426b-2de3-4d5f-9e54-b9cc899f6073") //GRATRBC
                            movImage = "../Content/Images/png/Devices/96x96/GRATRBC.png";
                        else if (idDevicesTypeModel == "6898426b-2de3-4d5f-9e54-b9cc899f6074") //ACAR014
                            movImage = "../Content/Images/png/Devices/96x96/ACAR014.png";
                        else if (idDevicesTypeModel == "6898426b-2de3-4d5f-9e54-b9cc899f6075") //T58
                            movImage = "../Content/Images/png/Devices/96x96/T58.png";
                        else if (idDevicesTypeModel == "6898426b-2de3-4d5f-9e54-b9cc899f6076") //GRBC200
                            movImage = "../Content/Images/png/Devices/96x96/GRBC200.png";
                        else if (idDevicesTypeModel == "6898426b-2de3-4d5f-9e54-b9cc899f6077") //GRF800
                            movImage = "../Content/Images/png/Devices/96x96/GRF800.png";
                        else if (idDevicesTypeModel == "6898426b-2de3-4d5f-9e54-b9cc899f6078") //GRFF210
                            movImage = "../Content/Images/png/Devices/96x96/GRFF210.png";
                        else if (idDevicesTypeModel == "6898426b-2de3-4d5f-9e54-b9cc899f6079") //GRK0100
                            movImage = "../Content/Images/png/Devices/96x96/GRK0100.png";
                        else if (idDevicesTypeModel == "6898426b-2de3-4d5f-9e54-b9cc899f6080") //GRBC100
                            movImage = "../Content/Images/png/Devices/96x96/GRBC100.png";
                        else if (idDevicesTypeModel == "6898426b-2de3-4d5f-9e54-b9cc899f6081") //GRFT100
                            movImage = "../Content/Images/png/Devices/96x96/GRFT100.png";
                        else if (idDevicesTypeModel == "6898426b-2de3-4d5f-9e54-b9cc899f6082" || idDevicesTypeModel == "6898426b-2de3-4d5f-9e54-b9cc899f6086") //QMPP102
                            movImage = "../Content/Images/png/Devices/96x96/QMPP102.png";
                        else if (idDevicesTypeModel == "6898426b-2de3-4d5f-9e54-b9cc899f6083") //ACAR014
                            movImage = "../Content/Images/png/Devices/96x96/ACAR014.png";
                        else if (idDevicesTypeModel == "6898426b-2de3-4d5f-9e54-b9cc899f6084") //QMPTV1
                            movImage = "../Content/Images/png/Devices/96x96/QMPTV1.png";
                        else if (idDevicesTypeModel == "6898426b-2de3-4d5f-9e54-b9cc899f6085") //ASPFFP02
                            movImage = "../Content/Images/png/Devices/96x96/ASPFFP02.png";
                        else if (idDevicesTypeModel == "6898426b-2de3-4d5f-9e54-b9cc899f6087") //Spot
                            movImage = "../Content/Images/png/Devices/96x96/mobile.png";
                        else if (idDevicesTypeModel == "6898426b-2de3-4d5f-9e54-b9cc899f6088") //GRF220
                            movImage = "../Content/Images/png/Devices/96x96/GRF220.png";
                        else if (idDevicesTypeModel == "6898426b-2de3-4d5f-9e54-b9cc899f6089") //ASPPFXPRO
                            movImage = "../Content/Images/png/Devices/96x96/ASPPFXPRO.png";
                        else if (idDevicesTypeModel == "6898426b-2de3-4d5f-9e54-b9cc899f6091") //GREF10WE
                            movImage = "../Content/Images/png/Devices/96x96/GREF10WE.png";
                        else //other anything else is selected
                            movImage = "../Content/Images/png/Devices/96x96/GRFF210.png";

                        // The device name has line breaks removed; the id and IP address are
                        // inserted as read.
                        dataSourceDevices += "{\"ID\": \"" + devices.Rows[i]["idDevices"].ToString() + 
                            "\",\"name\": \"" + devices.Rows[i]["name"].ToString().Replace("\n", "").Replace("\t", "").Replace("\r", "").Replace("\r\n", "") + 
                            "\", \"ImageMovimentType\": \"" + movImage +
                            "\", \"connectedImage\": \"" + connectedImage + 
                            "\", \"date\": \"" + lastComm + 
                            "\", \"ip\": \"" + devices.Rows[i]["ipAddress"].ToString() + 
                            "\"}";
                    }
                }
            }
        }

        /// <summary>
        /// Update mail control
        /// </summary>
        public void buildDataSourceMail()
        {
            // Up to 40 mailbox entries are read for the logged-in employee, regardless of
            // EmployeeSelected.
            dataSourceMail = string.Empty;

            DataTable dt = TimeTrackLogic.Logic.DbMethods.GetMailBox(TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString(), true, maxMovs);

            if (dt != null && dt.Rows.Count > 0)
            {
                // Rows are split by comparing the readed column with the BoolState values. Only
                // unread rows are emitted, and each carries both totals. Example: 40 rows with 30
                // read give 10 entries, each with readCount 30 and unreadCount 10.
                DataRow[] drReaded = dt.Select("readed = " + ((int)time.track.logic.Enums.BoolState.True));
                DataRow[] drUnreaded = dt.Select("readed = " + ((int)time.track.logic.Enums.BoolState.False));

                int readedCount = drReaded.Length;
                int unreadedCount = drUnreaded.Length;

                for (int i = 0; i < drUnreaded.Length; i++)
                {
                    if (i != 0)
                        dataSourceMail += ", ";

                    // The message has line breaks removed and is then escaped. The occurrence date
                    // uses yyyy-MM-dd HH:mm:ss, and every unread entry uses the approve icon.
                    dataSourceMail += "{\"ID\": \"" + drUnreaded[i]["idMailBox"].ToString() + "\", \"occurrenceDate\": \"" + Convert.ToDateTime(drUnreaded[i]["occurrenceDate"]).ToString("yyyy-MM-dd HH:mm:ss") + "\",\"message\": \"" + HttpUtility.JavaScriptStringEncode(drUnreaded[i]["message"].ToString().Replace("\n", "").Replace("\t", "").Replace("\r", "").Replace("\r\n", "")) + "\",\"image\": \"../Content/Images/svg/buttons/botao_aprovar.svg\", \"readCount\": \"" + readedCount.ToString() + "\", \"unreadCount\": \"" + unreadedCount.ToString() + "\"}";
                }
            }
        }

        /// <summary>
        /// Update audit control
        /// </summary>
        public void buildDataSourceAudit()
        {
            dataSourceAudit = string.Empty;

            // idEmployees is a comma-separated list of quoted ids for GetSystemAuditByDate. Roles
            // limited to their own data pass their own id; other roles pass the selected employee,
            // or, for non-admins, every enabled employee. An admin with no selection passes an
            // empty string.
            string idEmployees = "";
            if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool) //Apenas os dados do proprio funcionario
                idEmployees = string.Format("'{0}'", TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString());
            else
            {
                if (EmployeeSelected != null && EmployeeSelected != new Guid())
                    idEmployees = string.Format("'{0}'", EmployeeSelected.Value.ToString());
                else
                {
                    if (!TimeTrackLogic.Logic.EmployeeDetails.Role.IsAdmin)
                        idEmployees = string.Join(", ", TimeTrackLogic.Logic.EmployeeDetails.EmployeeEnabledList.Select(e => string.Format("'{0}'", e.IdEmployees)));
                }
            }

            // Covers today from midnight up to the current time and is capped at 40 rows.
            DataTable dt = TimeTrackLogic.Logic.DbMethods.GetSystemAuditByDate(DateTime.Now.Date, DateTime.Now, idEmployees, maxMovs);

            if (dt != null && dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    if (i != 0)
                        dataSourceAudit += ", ";

                    // The display name falls back from name to nameUser to username, taking the
                    // first one that is not empty after line breaks are removed.
                    string name = dt.Rows[i]["name"].ToString().Replace("\n", "").Replace("\t", "").Replace("\r", "").Replace("\r\n", "");
                    if(name == "")
                        name = dt.Rows[i]["nameUser"].ToString().Replace("\n", "").Replace("\t", "").Replace("\r", "").Replace("\r\n", "");
                    if (name == "")
                        name = dt.Rows[i]["username"].ToString().Replace("\n", "").Replace("\t", "").Replace("\r", "").Replace("\r\n", "");

                    // The Portuguese description is the default. The session language picks the
                    // EN, FR or ES column by its suffix or by a matching culture code; for
                    // example, a value ending in EN or containing en-gb selects descriptionEN.
                    string description = dt.Rows[i]["descriptionPT"].ToString();

                    if (languageSession.EndsWith("EN") || languageSession.ToLower().Contains("en-en") || languageSession.ToLower().Contains("en-gb"))
                    {
                        description = dt.Rows[i]["descriptionEN"].ToString();
                    }
                    else if(languageSession.EndsWith("FR") || languageSession.ToLower().Contains("fr-fr"))
                    {
                        description = dt.Rows[i]["descriptionFR"].ToString();
                    }
                    else if(languageSession.EndsWith("ES") || languageSession.ToLower().Contains("es-es"))
                    {
                        description = dt.Rows[i]["descriptionES"].ToString();
                    }

                    // Quotes and apostrophes are removed rather than escaped, because the
                    // description is placed directly inside a hand-built JSON string.
                    description = description.Replace("\"", "").Replace("'", "").Replace("\n", "").Replace("\t", "").Replace("\r", "").Replace("\r\n", "");

                    // The audit type id is sent as ID, and the date uses Utils.DateTimeToString.
                    dataSourceAudit += "{\"ID\": \"" + dt.Rows[i]["idSystemAuditType"].ToString() + "\",\"description\": \"" + description + "\",\"date\": \"" + Utils.DateTimeToString(Convert.ToDateTime(dt.Rows[i]["date"])) + "\",\"user\": \"" + name + "\",\"app\": \"" + dt.Rows[i]["app"].ToString() + "\"}";
                }
            }
        }


        /// <summary>
        /// Update communications control
        /// </summary>
        public void buildDataSourceComms()
        {
            if (TimeTrackLogic.Logic.Parameters.ParametersDto.PortalUseDemo)
            {
                // Demo mode shows three fixed commands with request times one, three and five
                // minutes in the past. The first has no conclusion date and the disapprove icon.
                dataSourceComms = "{\"ID\": \"1\",\"name\": \"" + Resx.Terminal + " 1\",\"description\": \"" + string.Format(Resx.SendEmployeeToDevice, 1000, "") + "\",\"reqDate\": \"" + Utils.DateTimeToString(DateTime.Now.AddMinutes(-1)) + "\",\"conclusionDate\": \"\", \"ImageMovimentType\": \"../Content/Images/svg/buttons/botao_desaprovar.svg\"},";
                dataSourceComms += "{\"ID\": \"2\",\"name\": \"" + Resx.Terminal + " 2\",\"description\": \"" + Resx.ImportMovements + "\",\"reqDate\": \"" + Utils.DateTimeToString(DateTime.Now.AddMinutes(-3)) + "\",\"conclusionDate\": \"" + Utils.DateTimeToString(DateTime.Now.AddMinutes(-1)) + "\", \"ImageMovimentType\": \"../Content/Images/svg/buttons/botao_aprovar.svg\"},";
                dataSourceComms += "{\"ID\": \"3\",\"name\": \"" + Resx.Terminal + " 3\",\"description\": \"" + Resx.DeleteEmployee + " 999\",\"reqDate\": \"" + Utils.DateTimeToString(DateTime.Now.AddMinutes(-5)) + "\",\"conclusionDate\": \"" + Utils.DateTimeToString(DateTime.Now.AddMinutes(-3)) + "\", \"ImageMovimentType\": \"../Content/Images/svg/buttons/botao_aprovar.svg\"}";
            }
            else
            {
                dataSourceComms = string.Empty;

                // The devices are read again here to build a quoted, comma-separated list of
                // enabled ids, such as 'a', 'b', which filters GetCommands. With no enabled device
                // the list is empty.
                DataTable devices = TimeTrackLogic.Logic.DbMethods.getDevicesByUser(TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString());
                string auxDevices = "";

                for (int i = 0; i < devices.Rows.Count; i++)
                {
                    if (Convert.ToBoolean(devices.Rows[i]["enable"]))
                    {
                        auxDevices += auxDevices == "" ? String.Format("'{0}'", devices.Rows[i]["idDevices"].ToString()) : String.Format(", '{0}'", devices.Rows[i]["idDevices"].ToString());
                    }
                }
                // Commands of type FV requested today, from midnight to 23:59:59, newest first.
                DataTable dtCommands = TimeTrackLogic.Logic.DbMethods.GetCommands((int)DataLayer.DataLayer.CommandsDevicesType.FV, DateTime.Now.Date, DateTime.Now.Date.AddDays(1).AddSeconds(-1), filter: "", filterEnd: "", showAll: false, devices: auxDevices, order: "DESC");

                if (dtCommands != null && dtCommands.Rows.Count > 0)
                {
                    for (int i = 0; i < dtCommands.Rows.Count; i++)
                    {
                        if (i != 0)
                            dataSourceComms += ", ";

                        //movImage
                        string movImage;
                        // The done flag picks the approve or disapprove icon. The conclusion date
                        // is sent blank when its column is empty.
                        if (Convert.ToBoolean(dtCommands.Rows[i]["done"]))
                            movImage = "../Content/Images/svg/buttons/botao_aprovar.svg";
                        else
                            movImage = "../Content/Images/svg/buttons/botao_desaprovar.svg";

                        string conclusion  = dtCommands.Rows[i]["conclusionDate"].ToString() != "" ? Utils.DateTimeToString(Convert.ToDateTime(dtCommands.Rows[i]["conclusionDate"])) : "";
                                       
                        // The device name has line breaks and tabs removed, and the description
                        // has line breaks removed; neither is escaped.
                        dataSourceComms += "{\"ID\": \"" + dtCommands.Rows[i]["idCommandsDevices"].ToString() +
                                       "\",\"name\": \"" + dtCommands.Rows[i]["device"].ToString().Replace("\n", "").Replace("\t", "").Replace("\r", "").Replace("\r\n", "") +
                                       "\",\"description\": \"" + dtCommands.Rows[i]["description"].ToString().Replace("\n", "").Replace("\t", "").Replace("\r", "") +
                                       "\",\"reqDate\": \"" + Utils.DateTimeToString(Convert.ToDateTime(dtCommands.Rows[i]["requestDate"])) +
                                       "\",\"conclusionDate\": \"" + conclusion +
                                       "\", \"ImageMovimentType\": \"" + movImage +
                                       "\"}";
                    }
                }
            }
        }

        /// <summary>
        /// Update warnings control
        /// </summary>
        public void buildDataSourceWarnings()
        {
            dataSourceWarnings = string.Empty;

            //seleciona os XX alertas mais recentes
             DataTable dt;
            // Admins get the 10 most recent warnings overall; everyone else gets the 10 most
            // recent linked to their own employee id.
            if (TimeTrackLogic.Logic.EmployeeDetails.Role.IsAdmin)
            {
                dt = TimeTrackLogic.Logic.DbMethods.GetWarningsByDate(DateTime.Now, 10);
            }
            else
            {
                dt = TimeTrackLogic.Logic.DbMethods.GetWarningsByDateAndEmployee(DateTime.Now, TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString(), 10);
            }

            if (dt != null)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    if (i != 0)
                        dataSourceWarnings += ", ";

                    // The employee name is sent only when ShowEmployeeNameOnWarningsOfDashboard is
                    // on.
                    string name = TimeTrackLogic.Logic.Parameters.ParametersDto.ShowEmployeeNameOnWarningsOfDashboard ? dt.Rows[i]["name"].ToString() : string.Empty;

                    string idWarning = dt.Rows[i]["idWarnings"].ToString();
                    // The title is stripped of line breaks and then escaped, while the description
                    // below has its quotes and apostrophes removed instead.
                    string title = HttpUtility.JavaScriptStringEncode(dt.Rows[i]["title"].ToString().Replace("\n", "").Replace("\t", "").Replace("\r", "").Replace("\r\n", ""));
                    string desc = dt.Rows[i]["description"].ToString().Replace("\"", "").Replace("'", "").Replace("\n", "").Replace("\t", "").Replace("\r", "").Replace("\r\n", "");
                    string date = Convert.ToDateTime(dt.Rows[i]["publishDate"]).ToString("yyy-MM-dd");
                    string dept = "";
                    // The department shown is that of the logged-in employee, looked up again for
                    // every warning row.
                    DataTable dtDepart = TimeTrackLogic.Logic.DbMethods.getDepartName(TimeTrackLogic.Logic.EmployeeDetails.Employee.IdDepartment.ToString());

                    if (dtDepart != null)
                    {
                        if (dtDepart.Rows.Count > 0)
                        {
                            dept = dtDepart.Rows[0]["name"].ToString();
                        }
                    }

                    //employee readed
                    string idEmployeeWarning = "";
                    // These defaults describe a warning that has documents: the warning-level read
                    // control is hidden and the documents block is shown.
                    string WarningReadedVisible = "collapse";
                    string WarningReadedDisplay = "none";
                    string WarningReadedClass = "DocConfirmRead";
                    string WarningReadedText = Resx.ConfirmReading;

                    string docsVisible = "visible";
                    string docsDisplay = "block";

                    //docs
                    string docs1Visible = "collapse";
                    // Five fixed slots hold up to five attached documents. Slot 1 starts with
                    // display block and slots 2 to 5 with none, and all start collapsed until
                    // filled.
                    string docs2Visible = "collapse";
                    string docs3Visible = "collapse";
                    string docs4Visible = "collapse";
                    string docs5Visible = "collapse";
                    string docs1Display = "block";
                    string docs2Display = "none";
                    string docs3Display = "none";
                    string docs4Display = "none";
                    string docs5Display = "none";

                    //docs docs1
                    string doc1 = "";
                    string url1 = "";

                    //docs docs2
                    string doc2 = "";
                    string url2 = "";

                    //docs docs3
                    string doc3 = "";
                    string url3 = "";

                    //docs docs4
                    string doc4 = "";
                    string url4 = "";

                    //docs docs5
                    string doc5 = "";
                    string url5 = "";

                    //documents download
                    string docs1ReadedVisible = "collapse";
                    string docs2ReadedVisible = "collapse";
                    string docs3ReadedVisible = "collapse";
                    string docs4ReadedVisible = "collapse";
                    string docs5ReadedVisible = "collapse";
                    string docs1ReadedDisplay = "none";
                    string docs2ReadedDisplay = "none";
                    string docs3ReadedDisplay = "none";
                    string docs4ReadedDisplay = "none";
                    string docs5ReadedDisplay = "none";
                    string docs1ReadedClass = "Doc";
                    string docs2ReadedClass = "Doc";
                    string docs3ReadedClass = "Doc";
                    string docs4ReadedClass = "Doc";
                    string docs5ReadedClass = "Doc";
                    string docs1ReadedText = "DocConfirmRead";
                    string docs2ReadedText = "DocConfirmRead";
                    string docs3ReadedText = "DocConfirmRead";
                    string docs4ReadedText = "DocConfirmRead";
                    string docs5ReadedText = "DocConfirmRead";
                    string doc1Readed = Resx.ConfirmReading;
                    string doc2Readed = Resx.ConfirmReading;
                    string doc3Readed = Resx.ConfirmReading;
                    string doc4Readed = Resx.ConfirmReading;
                    string doc5Readed = Resx.ConfirmReading;
                    string iddoc1 = "";
                    string iddoc2 = "";
                    string iddoc3 = "";
                    string iddoc4 = "";
                    string iddoc5 = "";

                    // Documents are written to Downloads\<warning id> under the application root.
                    // The folder is created on every load, and a failure to create it is only
                    // logged.
                    string URL = HttpContext.Current.Server.MapPath(@"~");
                    if (URL.EndsWith(@"\") == false)
                        URL += @"\";

                    string path = URL + "Downloads" + @"\" + dt.Rows[i]["idWarnings"].ToString();

                    try
                    {
                        System.IO.Directory.CreateDirectory(path);
                    }
                    catch (Exception ex)
                    {
                        Log.Error("", ex);
                    }

                    //Buscar os documentos anexos ao aviso
                    DataTable dtDocsWarning = TimeTrackLogic.Logic.DbMethods.getWarningsDocumentsByWarning(dt.Rows[i]["idWarnings"].ToString());
                    // When the warning has documents, each one is written to disk and the first
                    // five fill the slots. Otherwise the documents block is hidden and, for
                    // non-admins, the warning's own read control is shown.
                    if (dtDocsWarning != null && dtDocsWarning.Rows.Count > 0)
                    {
                        for (int j = 0; j < dtDocsWarning.Rows.Count; j++)
                        {
                            string idDocument = dtDocsWarning.Rows[j]["idWarningsDocuments"].ToString();
                            string docName = dtDocsWarning.Rows[j]["documentName"].ToString();
                            byte[] data = (byte[])dtDocsWarning.Rows[j]["documentBytes"];

                            string idDocumentEmployees = "";
                            // readeded starts true and docReaded starts as Doc. They change only
                            // when a read record exists for this employee, whose readed value then
                            // decides the state.
                            bool readeded = true;
                            string docReaded = "Doc";

                            //Buscar se o utilizador já efectuou a leitura deste documento
                            DataTable dtDocsWarningEmployee = TimeTrackLogic.Logic.DbMethods.GetWarningsDocumentsEmployees(idDocument, TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString());
                            if (dtDocsWarningEmployee != null && dtDocsWarningEmployee.Rows.Count > 0)
                            {
                                idDocumentEmployees = dtDocsWarningEmployee.Rows[0]["id"].ToString();
                                readeded = Utils.GetBoolFromString(dtDocsWarningEmployee.Rows[0]["readed"].ToString());
                                docReaded = "DocWithRead";
                            }

                            #region Gravar o ficheiro no folder
                            // Each document is rewritten on every load with FileMode.Create, which
                            // replaces any earlier file of the same name in the folder.
                            string docToSave = path + @"\" + docName;
                            FileStream stream = new FileStream(docToSave, FileMode.Create);
                            stream.Write(data, 0, data.Length);
                            stream.Close();

                            FileInfo fi = new System.IO.FileInfo(docToSave);
                            // A slot is filled only when the file exists after writing, and j
                            // picks the slot. Documents beyond the fifth are still written to disk
                            // but are not shown.
                            if (fi.Exists)
                            {
                                if (j == 0)
                                {
                                    doc1 = docName;
                                    url1 = TimeTrackLogic.DownloadsUrl + dt.Rows[i]["idWarnings"].ToString() + "/" + fi.Name;
                                    docs1Visible = "visible";
                                    docs1Display = "block";

                                    //docs read
                                    iddoc1 = idDocumentEmployees;
                                    // The read marker is visible only when a read record exists.
                                    // Its label is Readed when the record says read, and
                                    // ConfirmReading otherwise. Example: no record gives a hidden
                                    // marker; a record with readed false gives a visible
                                    // ConfirmReading marker with the DocConfirmRead class.
                                    docs1ReadedVisible = dtDocsWarningEmployee.Rows.Count == 0 ? "collapse" : "visible";
                                    docs1ReadedDisplay = dtDocsWarningEmployee.Rows.Count == 0 ? "none" : "block";

                                    docs1ReadedClass = docReaded;
                                    docs1ReadedText = readeded ? "DocConfirmReadGreen" : "DocConfirmRead";
                                    doc1Readed = readeded ? Resx.Readed : Resx.ConfirmReading;
                                }
                                else if (j == 1)
                                {
                                    doc2 = docName;
                                    url2 = TimeTrackLogic.DownloadsUrl + dt.Rows[i]["idWarnings"].ToString() + "/" + fi.Name;
                                    docs2Visible = "visible";
                                    docs2Display = "block";

                                    //docs read
                                    iddoc2 = idDocumentEmployees;
                                    docs2ReadedVisible = dtDocsWarningEmployee.Rows.Count == 0 ? "collapse" : "visible";
                                    docs2ReadedDisplay = dtDocsWarningEmployee.Rows.Count == 0 ? "none" : "block";
                                    docs2ReadedClass = docReaded;
                                    docs2ReadedText = readeded ? "DocConfirmReadGreen" : "DocConfirmRead";
                                    doc2Readed = readeded ? Resx.Readed : Resx.ConfirmReading;
                                }
                                else if (j == 2)
                                {
                                    doc3 = docName;
                                    url3 = TimeTrackLogic.DownloadsUrl + dt.Rows[i]["idWarnings"].ToString() + "/" + fi.Name;
                                    docs3Visible = "visible";
                                    docs3Display = "block";

                                    //docs read
                                    iddoc3 = idDocumentEmployees;
                                    docs3ReadedVisible = dtDocsWarningEmployee.Rows.Count == 0 ? "collapse" : "visible";
                                    docs3ReadedDisplay = dtDocsWarningEmployee.Rows.Count == 0 ? "none" : "block";
                                    docs3ReadedClass = docReaded;
                                    docs3ReadedText = readeded ? "DocConfirmReadGreen" : "DocConfirmRead";
                                    doc3Readed = readeded ? Resx.Readed : Resx.ConfirmReading;
                                }
                                else if (j == 3)
                                {
                                    doc4 = docName;
                                    url4 = TimeTrackLogic.DownloadsUrl + dt.Rows[i]["idWarnings"].ToString() + "/" + fi.Name;
                                    docs4Visible = "visible";
                                    docs4Display = "block";

                                    //docs read
                                    iddoc4 = idDocumentEmployees;
                                    docs4ReadedVisible = dtDocsWarningEmployee.Rows.Count == 0 ? "collapse" : "visible";
                                    docs4ReadedDisplay = dtDocsWarningEmployee.Rows.Count == 0 ? "none" : "block";
                                    docs4ReadedClass = docReaded;
                                    docs4ReadedText = readeded ? "DocConfirmReadGreen" : "DocConfirmRead";
                                    doc4Readed = readeded ? Resx.Readed : Resx.ConfirmReading;
                                }
                                else if (j == 4)
                                {
                                    //warning doc 5
                                    doc5 = docName;
                                    url5 = TimeTrackLogic.DownloadsUrl + dt.Rows[i]["idWarnings"].ToString() + "/" + fi.Name;
                                    docs5Visible = "visible";
                                    docs5Display = "block";

                                    //docs read
                                    iddoc5 = idDocumentEmployees;
                                    docs5ReadedVisible = dtDocsWarningEmployee.Rows.Count == 0 ? "collapse" : "visible";
                                    docs5ReadedDisplay = dtDocsWarningEmployee.Rows.Count == 0 ? "none" : "block";
                                    docs5ReadedClass = docReaded;
                                    docs5ReadedText = readeded ? "DocConfirmReadGreen" : "DocConfirmRead";
                                    doc5Readed = readeded ? Resx.Readed : Resx.ConfirmReading;
                                }
                            }
                            #endregion
                        }
                    }
                    else
                    {
                        // Only non-admins get the warning-level confirm control. It is fed by the
                        // row's idEmployeeWarnings and readed columns and shows Readed or
                        // ConfirmReading with the matching class.
                        if(!TimeTrackLogic.Logic.EmployeeDetails.Role.IsAdmin) //Só avisar os funcionários do aviso lido
                        {
                            WarningReadedVisible = "visible";
                            WarningReadedDisplay = "block";
                            idEmployeeWarning = dt.Rows[i]["idEmployeeWarnings"].ToString();
                            bool warningReaded = Utils.GetBoolFromString(dt.Rows[i]["readed"].ToString());
                            WarningReadedClass = warningReaded ? "WarningConfirmReadGreen" : "WarningConfirmRead";
                            WarningReadedText = warningReaded ? Resx.Readed : Resx.ConfirmReading;
                        }
                        
                        docsVisible = "collapse";
                        docsDisplay = "none";
                    }

                    // In the per-document part, the key names and values line up as follows:
                    // docsNClass takes the Doc or DocWithRead class, docsNReadedClass takes the
                    // DocConfirmRead or DocConfirmReadGreen value, and docsNReadedText takes the
                    // localized label.
                    dataSourceWarnings += "{\"ID\": \"" + idWarning + "\""+
                    ", \"title\": \"" + title + 
                    "\", \"name\": \"" + HttpUtility.JavaScriptStringEncode(name) + 
                    "\", \"description\": \"" + desc + 
                    "\", \"publishDate\": \"" + date + 
                    "\", \"department\": \"" + HttpUtility.JavaScriptStringEncode(dept) + 
                    "\", \"docsVisible\": \"" + docsVisible +
                    "\", \"docsDisplay\": \"" + docsDisplay +
                    //employee readed
                    "\", \"warningReadedVisible\": \"" + WarningReadedVisible +
                    "\", \"warningReadedDisplay\": \"" + WarningReadedDisplay +
                    "\", \"warningReadedClass\": \"" + WarningReadedClass +
                    "\", \"warningReadedText\": \"" + WarningReadedText +
                    "\", \"idEmployeeWarnings\": \"" + idEmployeeWarning +
                    //employee readed

                    "\", \"idDoc1\": \"" + iddoc1 +
                    "\", \"doc1\": \"" + doc1 +
                    "\", \"url1\": \"" + url1 +
                    "\", \"docs1Visible\": \"" + docs1Visible +
                    "\", \"docs1Display\": \"" + docs1Display +

                    "\", \"docs1ReadedVisible\": \"" + docs1ReadedVisible +
                    "\", \"docs1ReadedDisplay\": \"" + docs1ReadedDisplay +
                    "\", \"docs1Class\": \"" + docs1ReadedClass +
                    "\", \"docs1ReadedClass\": \"" + docs1ReadedText +
                    "\", \"docs1ReadedText\": \"" + doc1Readed +

                    "\", \"idDoc2\": \"" + iddoc2 +
                    "\", \"doc2\": \"" + doc2 +
                    "\", \"url2\": \"" + url2 +
                    "\", \"docs2Visible\": \"" + docs2Visible +
                    "\", \"docs2Display\": \"" + docs2Display +
                    "\", \"docs2ReadedVisible\": \"" + docs2ReadedVisible +
                    "\", \"docs2ReadedDisplay\": \"" + docs2ReadedDisplay +
                    "\", \"docs2Class\": \"" + docs2ReadedClass +
                    "\", \"docs2ReadedClass\": \"" + docs2ReadedText +
                    "\", \"docs2ReadedText\": \"" + doc2Readed +

                    "\", \"idDoc3\": \"" + iddoc3 +
                    "\", \"doc3\": \"" + doc3 +
                    "\", \"url3\": \"" + url3 +
                    "\", \"docs3Visible\": \"" + docs3Visible +
                    "\", \"docs3Display\": \"" + docs3Display +
                    "\", \"docs3ReadedVisible\": \"" + docs3ReadedVisible +
                    "\", \"docs3ReadedDisplay\": \"" + docs3ReadedDisplay +
                    "\", \"docs3Class\": \"" + docs3ReadedClass +
                    "\", \"docs3ReadedClass\": \"" + docs3ReadedText +
                    "\", \"docs3ReadedText\": \"" + doc3Readed +

                    "\", \"idDoc4\": \"" + iddoc4 +
                    "\", \"doc4\": \"" + doc4 +
                    "\", \"url4\": \"" + url4 +
                    "\", \"docs4Visible\": \"" + docs4Visible +
                    "\", \"docs4Display\": \"" + docs4Display +
                    "\",\"docs4ReadedVisible\": \"" + docs4ReadedVisible +
                    "\", \"docs4ReadedDisplay\": \"" + docs4ReadedDisplay +
                    "\", \"docs4Class\": \"" + docs4ReadedClass +
                    "\", \"docs4ReadedClass\": \"" + docs4ReadedText +
                    "\", \"docs4ReadedText\": \"" + doc4Readed +

                    "\", \"idDoc5\": \"" + iddoc5 +
                    "\", \"doc5\": \"" + doc5 +
                    "\", \"url5\": \"" + url5 +
                    "\", \"docs5Visible\": \"" + docs5Visible +
                    "\", \"docs5Display\": \"" + docs5Display +
                    "\", \"docs5ReadedVisible\": \"" + docs5ReadedVisible +
                    "\", \"docs5ReadedDisplay\": \"" + docs5ReadedDisplay +
                    "\", \"docs5Class\": \"" + docs5ReadedClass +
                    "\", \"docs5ReadedClass\": \"" + docs5ReadedText +
                    "\", \"docs5ReadedText\": \"" + doc5Readed +

                    "\"}";
                }
            }

            //Escape line breaks
            dataSourceWarnings = dataSourceWarnings.Replace("\n", "\\n");
        }

        /// <summary>
        /// Update Statistics control
        /// </summary>
        public void buildDataSourceStatistics(int employeesIN, int employeesLATE, int employeesLATEOUT, int employeesONBREAK, int employeesFAULTS, int employeesVACANCIES, int employeesABCENSES, int employeesEXTRAHOURS)
        {
            //No data
            if (employeesIN == 0 && employeesLATE == 0 && employeesLATEOUT == 0 && employeesONBREAK == 0 && employeesFAULTS == 0 && employeesVACANCIES == 0 && employeesABCENSES == 0 && employeesEXTRAHOURS == 0)
            {
                // When all eight counts are zero, the chart gets a single NoData slice at 100.
                dataSourceStatistics = " { \"language\": \"" + Resx.NoData + "\", \"percent\": 100, \"color\": \"#EDEDED\" }";
            }
            else
            {
                // Each slice's percent is the raw count. Late and late-out are added into one
                // Delayed slice, so 3 late and 2 late-out give 5. The order and colors match the
                // demo slices.
                dataSourceStatistics = " { \"language\": \"" + Resx.IsPaused + "\", \"percent\": " + employeesONBREAK.ToString() + ", \"color\": \"#E57797\" }," +
                " { \"language\": \"" + Resx.AbsentToWork + "\", \"percent\": " + employeesFAULTS.ToString() + ", \"color\": \"#E74E34\"  }," +
                " { \"language\": \"" + Resx.Vacations + "\", \"percent\": " + employeesVACANCIES.ToString() + ", \"color\": \"#EAD84F\"  }," +
                " { \"language\": \"" + Resx.Delayed + "\", \"percent\": " + (employeesLATE + employeesLATEOUT).ToString() + ", \"color\": \"#EA843E\"  }," +
                " { \"language\": \"" + Resx.AtWork + "\", \"percent\": " + employeesIN.ToString() + ", \"color\": \"#93C949\"  }," +
                " { \"language\": \"" + Resx.Absences + "\", \"percent\": " + employeesABCENSES.ToString() + ", \"color\": \"#7C92CA\"  }," +
                " { \"language\": \"" + Resx.ExtraHours + "\", \"percent\": " + employeesEXTRAHOURS.ToString() + ", \"color\": \"#B063A8\"  }";
            }

            //demo data
            if (TimeTrackLogic.Logic.Parameters.ParametersDto.PortalUseDemo)
            {
                // Demo mode replaces whatever was computed above, so real counts never appear
                // while it is on.
                dataSourceStatistics = " { \"language\": \"" + Resx.IsPaused + "\", \"percent\": " + 6.ToString() + ", \"color\": \"#E57797\" }, { \"language\": \"" + Resx.AbsentToWork + "\", \"percent\": " + 3.ToString() + ", \"color\": \"#E74E34\" }, { \"language\": \"" + Resx.Vacations + "\", \"percent\": " + 9.ToString() + ", \"color\": \"#EAD84F\" }, { \"language\": \"" + Resx.Delayed + "\", \"percent\": " + 12.ToString() + ", \"color\": \"#EA843E\" }, { \"language\": \"" + Resx.AtWork + "\", \"percent\": " + 43.ToString() + ", \"color\": \"#93C949\" }, { \"language\": \"" + Resx.Absences + "\", \"percent\": " + 4.ToString() + ", \"color\": \"#7C92CA\" }, { \"language\": \"" + Resx.ExtraHours + "\", \"percent\": " + 1.ToString() + ", \"color\": \"#B063A8\" }";
            }
        }

        /// <summary>
        /// Get Moviments
        /// </summary>
        /// <returns></returns>
        private DataTable GetTable(int nrMovs)
        {
            // Returns null without a TimeTrackLogic. Otherwise the movement source depends on the
            // role and the selection.
            if (TimeTrackLogic != null)
            {
                if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
                {
                    // Roles limited to their own data always get their own last movements, even if
                    // a selection exists.
                    return TimeTrackLogic.Logic.DbMethods.GetLastEmployeeMoviments(TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString(), nrMovs);
                }
                else if (EmployeeSelected != null && EmployeeSelected != new Guid())
                {
                    return TimeTrackLogic.Logic.DbMethods.GetLastEmployeeMoviments(EmployeeSelected.ToString(), nrMovs);
                }
                else
                {
                    // With no selection, the last nrMovs movements visible to the logged-in user
                    // are read, from one year ago to the end of today.
                    return TimeTrackLogic.Logic.DbMethods.GetLastMoviments(nrMovs, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), DateTime.Now.AddYears(-1), DateTime.Now.Date.AddDays(1).AddSeconds(-1), "");
                }
            }
            return null;
        }

        /// <summary>
        /// Refresh templates
        /// </summary>
        public void RefreshChartData()
        {
            //if not is admin, validate if has access to move's forecast
            if (!ValidateUserAccess())
                return;

            // Today's stored statistics row, when one exists, is only counted. Only when there is
            // none are the figures computed from core data and then passed to addStatisticsToDB.
            DataTable dt = TimeTrackLogic.Logic.DbMethods.GetStatisticsFromDate(DateTime.Now);

            int countIn;
            int countLate;
            int countLateOut;
            int countOnBreak;
            int countFaults;
            int countVacancies;
            int countAbsences;
            int countExtraHours;

            // Every list is created fresh here because the core classification fills them by
            // reference and AddNewOperations appends to operations.
            if (dt == null || dt.Rows.Count == 0)
            {
                //Add new Core's operations
                operations = new ArrayList();
                employeesIN = new ArrayList();
                employeesLATE = new ArrayList();
                employeesONBREAK = new ArrayList();
                employeesLATEOUT = new ArrayList();
                employeesFAULTS = new ArrayList();
                employeesEXTRAHOURS = new ArrayList();
                employeesVACANCIES = new ArrayList();
                employeesABCENSES = new ArrayList();
                employeesOthers = new ArrayList();
                ArrayList sheduleWithEntry = new ArrayList();
                ArrayList sheduleWithOut = new ArrayList();

                // Day information and operations are loaded for dateToday, which differs from the
                // current time when selectedDate was given.
                dayToday = TimeTrackLogic.Logic.Core.LoadDayInformation(dateToday);
                AddNewOperations(dayToday);

                //From date
                if (operations.Count != 0)
                {
                    // Operations before dateToday are removed from the front. The loop stops at
                    // the first operation that is not before the cutoff, so it relies on
                    // operations being in time order. Type 2 operations among the removed ones add
                    // their schedule ids to sheduleWithEntry.
                    CoreOperations oper = (CoreOperations)operations[0];
                    //From date
                    while (dateToday > oper.OperationTime)
                    {
                        //remove schedules with an entry more and after the exit
                        if (oper.OperationType == 2)
                            sheduleWithEntry.Add(oper.IdCoreSchedule);

                        operations.Remove(operations[0]);
                        if (operations.Count <= 0)
                            break;

                        oper = (CoreOperations)operations[0];
                    }

                    //after that select schedules with an exit
                    for (int i = 0; i < operations.Count; i++)
                    {
                        // Among the operations still ahead, type 3 adds its schedule id to
                        // sheduleWithOut.
                        oper = (CoreOperations)operations[i];
                        if (oper.OperationType == 3)
                            sheduleWithOut.Add(oper.IdCoreSchedule);
                    }
                }

                //copy employees on vacations calculated from the database
                employeesVACANCIES.AddRange(dayToday.EmployeesOnVacations);
                //copy employees on absences calculated from the database
                employeesABCENSES.AddRange(dayToday.EmployeesOnAbsences);

                // All of the day's schedules, used as the list that the filtering loop below walks
                // through.
                ArrayList dayTodayCoreSchedules = new ArrayList(); //Turnos Activos para trabalhar

                dayTodayCoreSchedules.AddRange(dayToday.CoreSchedules); //all schedules

                // The schedules are copied because they are removed from the copy while the
                // original is being enumerated; removing from the enumerated list would throw.
                ArrayList dayTodayCoreSchedulesNew = new ArrayList();
                dayTodayCoreSchedulesNew.AddRange(dayTodayCoreSchedules);

                foreach (CoreSchedules c in dayTodayCoreSchedules)
                {
                    // For schedules whose first row has isento set, one dated on an earlier day
                    // than dateToday is dropped, and one on a later day is added to
                    // sheduleWithOut. Only the day-of-month numbers are compared.
                    if (c.Schedule.Rows.Count > 0 && Convert.ToBoolean(c.Schedule.Rows[0]["isento"]))
                    {
                        if (c.Date.Day < dateToday.Day)
                            dayTodayCoreSchedulesNew.Remove(c);
                        else
                        {
                            if (c.Date.Day > dateToday.Day)
                                sheduleWithOut.Add(c.Id);
                        }
                    }

                    //remove schedules with an entry and exit less than the current hour
                    foreach (int cid in sheduleWithEntry)
                    {
                        // A schedule whose id is in sheduleWithEntry is also dropped from the
                        // copy, and the inner search stops at the first match.
                        if (c.Id == cid)
                        {
                            dayTodayCoreSchedulesNew.Remove(c);
                            break;
                        }
                    }
                }

                // The core sorts each employee into categories from the remaining schedules, the
                // schedules that still have an exit ahead, and the cutoff time.
                TimeTrackLogic.Logic.Core.LoadEmployeesInfoBasedOnTheLastMovs(dayTodayCoreSchedulesNew, sheduleWithOut, dateToday, ref employeesIN, ref employeesLATE, ref employeesLATEOUT, ref employeesONBREAK, ref employeesFAULTS, ref employeesVACANCIES, ref employeesABCENSES, ref employeesEXTRAHOURS, ref employeesOthers);

                //remove people from various sites
                foreach (string employee in employeesIN)
                {
                    // These passes give each employee one category by priority: at work, on break,
                    // extra hours, vacation, absence, fault, late, late-out, then others. The
                    // at-work pass leaves the late list alone, so an employee can count as both at
                    // work and late. Example: an id in IN, FAULTS and Others ends up only in IN.
                    if (employeesLATEOUT.Contains(employee)) employeesLATEOUT.Remove(employee);
                    if (employeesONBREAK.Contains(employee)) employeesONBREAK.Remove(employee);
                    if (employeesFAULTS.Contains(employee)) employeesFAULTS.Remove(employee);
                    if (employeesVACANCIES.Contains(employee)) employeesVACANCIES.Remove(employee);
                    if (employeesABCENSES.Contains(employee)) employeesABCENSES.Remove(employee);
                    if (employeesEXTRAHOURS.Contains(employee)) employeesEXTRAHOURS.Remove(employee);
                    if (employeesOthers.Contains(employee)) employeesOthers.Remove(employee);
                }
                // On break outranks late-out, fault, vacation, absence, extra hours and others,
                // but not late.
                foreach (string employee in employeesONBREAK)
                {
                    if (employeesLATEOUT.Contains(employee)) employeesLATEOUT.Remove(employee);
                    if (employeesFAULTS.Contains(employee)) employeesFAULTS.Remove(employee);
                    if (employeesVACANCIES.Contains(employee)) employeesVACANCIES.Remove(employee);
                    if (employeesABCENSES.Contains(employee)) employeesABCENSES.Remove(employee);
                    if (employeesEXTRAHOURS.Contains(employee)) employeesEXTRAHOURS.Remove(employee);
                    if (employeesOthers.Contains(employee)) employeesOthers.Remove(employee);
                }

                foreach (string employee in employeesEXTRAHOURS)
                {
                    // Extra hours outranks late-out, fault, vacation, absence and others, but not
                    // late or on break.
                    if (employeesLATEOUT.Contains(employee)) employeesLATEOUT.Remove(employee);
                    if (employeesFAULTS.Contains(employee)) employeesFAULTS.Remove(employee);
                    if (employeesVACANCIES.Contains(employee)) employeesVACANCIES.Remove(employee);
                    if (employeesABCENSES.Contains(employee)) employeesABCENSES.Remove(employee);
                    if (employeesOthers.Contains(employee)) employeesOthers.Remove(employee);
                }

                foreach (string employee in employeesVACANCIES)
                {
                    // Vacation outranks late, late-out, fault, absence and others.
                    if (employeesLATE.Contains(employee)) employeesLATE.Remove(employee);
                    if (employeesLATEOUT.Contains(employee)) employeesLATEOUT.Remove(employee);
                    if (employeesFAULTS.Contains(employee)) employeesFAULTS.Remove(employee);
                    if (employeesABCENSES.Contains(employee)) employeesABCENSES.Remove(employee);
                    if (employeesOthers.Contains(employee)) employeesOthers.Remove(employee);
                }

                foreach (string employee in employeesABCENSES)
                {
                    // Absence outranks late, late-out, fault and others.
                    if (employeesLATE.Contains(employee)) employeesLATE.Remove(employee);
                    if (employeesLATEOUT.Contains(employee)) employeesLATEOUT.Remove(employee);
                    if (employeesFAULTS.Contains(employee)) employeesFAULTS.Remove(employee);
                    if (employeesOthers.Contains(employee)) employeesOthers.Remove(employee);
                }

                foreach (string employee in employeesFAULTS)
                {
                    // A fault outranks late, late-out and others.
                    if (employeesLATE.Contains(employee)) employeesLATE.Remove(employee);
                    if (employeesLATEOUT.Contains(employee)) employeesLATEOUT.Remove(employee);
                    if (employeesOthers.Contains(employee)) employeesOthers.Remove(employee);
                }

                foreach (string employee in employeesLATE)
                {
                    // Late outranks late-out, and both outrank others, so others keeps only
                    // employees found in no other list.
                    if (employeesLATEOUT.Contains(employee)) employeesLATEOUT.Remove(employee);
                    if (employeesOthers.Contains(employee)) employeesOthers.Remove(employee);
                }

                foreach (string employee in employeesLATEOUT)
                {
                    if (employeesOthers.Contains(employee)) employeesOthers.Remove(employee);
                }

                // The counts are taken after all the passes, so they reflect the exclusive lists.
                countIn = employeesIN.Count;
                countLate = employeesLATE.Count;
                countLateOut = employeesLATEOUT.Count;
                countOnBreak = employeesONBREAK.Count;
                countFaults = employeesFAULTS.Count;
                countVacancies = employeesVACANCIES.Count;
                countAbsences = employeesABCENSES.Count;
                countExtraHours = employeesEXTRAHOURS.Count;

                // The lists themselves are stored, not just their counts, with an empty string
                // passed just before the others list.
                TimeTrackLogic.Logic.Core.addStatisticsToDB(employeesIN, employeesLATE, employeesLATEOUT, employeesONBREAK, employeesFAULTS, employeesVACANCIES, employeesABCENSES, employeesEXTRAHOURS, "", employeesOthers);
            }
            else
            {
                try
                {
                    //convert string to counts
                    string[] strIn = dt.Rows[0]["employeesIn"].ToString().Split(';');
                    // Each stored column is a ';'-separated id list, and a trailing empty piece is
                    // not counted. Example: "a;b;" splits into three pieces with an empty last
                    // one, so the count is 2. An empty column splits into one empty piece and
                    // counts 0.
                    countIn = strIn.Length;
                    if (strIn.Length != 0 && strIn[strIn.Length - 1] == "")
                        countIn--;
                    string[] strLate = dt.Rows[0]["employeesLate"].ToString().Split(';');
                    countLate = strLate.Length;
                    if (strLate.Length != 0 && strLate[strLate.Length - 1] == "")
                        countLate--;
                    string[] strLateOut = dt.Rows[0]["employeesLateOut"].ToString().Split(';');
                    countLateOut = strLateOut.Length;
                    if (strLateOut.Length != 0 && strLateOut[strLateOut.Length - 1] == "")
                        countLateOut--;
                    string[] strBreak = dt.Rows[0]["employeesOnBreak"].ToString().Split(';');
                    countOnBreak = strBreak.Length;
                    if (strBreak.Length != 0 && strBreak[strBreak.Length - 1] == "")
                        countOnBreak--;
                    string[] strFaults = dt.Rows[0]["employeesFault"].ToString().Split(';');
                    countFaults = strFaults.Length;
                    if (strFaults.Length != 0 && strFaults[strFaults.Length - 1] == "")
                        countFaults--;
                    string[] strVacation = dt.Rows[0]["employeesVacation"].ToString().Split(';');
                    countVacancies = strVacation.Length;
                    if (strVacation.Length != 0 && strVacation[strVacation.Length - 1] == "")
                        countVacancies--;
                    string[] strAbsences = dt.Rows[0]["employeesAbsences"].ToString().Split(';');
                    countAbsences = strAbsences.Length;
                    if (strAbsences.Length != 0 && strAbsences[strAbsences.Length - 1] == "")
                        countAbsences--;
                    string[] strExtraHours = dt.Rows[0]["employeesExtraHours"].ToString().Split(';');
                    countExtraHours = strExtraHours.Length;
                    if (strExtraHours.Length != 0 && strExtraHours[strExtraHours.Length - 1] == "")
                        countExtraHours--;
                }
                catch
                {
                    //Bad formated data!
                    countIn = 0;
                    // Any failure while reading the row sets every count to zero, which
                    // buildDataSourceStatistics turns into the NoData slice.
                    countLate = 0;
                    countLateOut = 0;
                    countOnBreak = 0;
                    countFaults = 0;
                    countVacancies = 0;
                    countAbsences = 0;
                    countExtraHours = 0;
                }

            }

            // Both the stored path and the computed path end here with eight counts.
            buildDataSourceStatistics(countIn, countLate, countLateOut, countOnBreak, countFaults, countVacancies, countAbsences, countExtraHours);
        }

        /// <summary>
        /// Added Operations
        /// </summary>
        /// <param name="newDay"></param>
        private void AddNewOperations(DaysInformation newDay)
        {
            // Appends the operations of each schedule in order, skipping schedules whose
            // Operations is null. The operations list must already exist.
            for (int i = 0; i < newDay.CoreSchedules.Count; i++)
            {
                CoreSchedules core = (CoreSchedules)newDay.CoreSchedules[i];
                if (core.Operations != null)
                    operations.AddRange(core.Operations);
            }
        }
        #endregion

        #region Graphic Ocupation Device

        /// <summary>
        /// Builds the entries-by-device chart: one slice per row of
        /// GetTotalDistinctEntriesByDevices for today, colored from an eleven-entry palette.
        /// </summary>
        public void buildDataSourceOccupationDevice()
        {
            //standard colors
            System.Collections.Generic.Dictionary<int, string> dictResources_Colors = new Dictionary<int, string>()
                                                {
                                                    {0, "#7C92CA"},                                                        
                                                    {1, "#93C949"},
                                                    {2, "#B063A8"},
                                                    {3, "#EA843E"},
                                                    {4, "#E57797"},
                                                    {5, "#EAD84F"},
                                                    {6, "#E74E34"},
                                                    {7, "#3399FF"},
                                                    {8, "#00FF00"},
                                                    {9, "#00FFFF"},
                                                    {10, "#FF5050"},
                                                };

            // Demo mode appends five fixed device slices to the field.
            if (TimeTrackLogic.Logic.Parameters.ParametersDto.PortalUseDemo)
            {
                dataSourceOccupationDevice = dataSourceOccupationDevice + " { \"language\": \"Terminal 1\", \"percent\": 10, \"color\": \"" + dictResources_Colors[0] + "\" },";
                dataSourceOccupationDevice = dataSourceOccupationDevice + " { \"language\": \"Terminal 2\", \"percent\": 15, \"color\": \"" + dictResources_Colors[1] + "\" },";
                dataSourceOccupationDevice = dataSourceOccupationDevice + " { \"language\": \"Terminal 3\", \"percent\": 5, \"color\": \"" + dictResources_Colors[2] + "\" },";
                dataSourceOccupationDevice = dataSourceOccupationDevice + " { \"language\": \"Terminal 4\", \"percent\": 20, \"color\": \"" + dictResources_Colors[3] + "\" },";
                dataSourceOccupationDevice = dataSourceOccupationDevice + " { \"language\": \"Terminal 5\", \"percent\": 8, \"color\": \"" + dictResources_Colors[4] + "\" }";
            }
            else
            {
                // The real path starts from an empty fragment, and each row is joined by commas
                // according to its index.
                dataSourceOccupationDevice = string.Empty;

                DataTable dt = TimeTrackLogic.Logic.DbMethods.GetTotalDistinctEntriesByDevices(DateTime.Now.Date, DateTime.Now.Date.AddDays(1).AddSeconds(-1));

                if (dt != null)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        if (i != 0)
                            dataSourceOccupationDevice += ", ";

                        string deviceName = dt.Rows[i]["name"].ToString().Replace("\n", "").Replace("\t", "").Replace("\r", "").Replace("\r\n", "");

                        // The device named "Administrador" is shown with the localized
                        // manual-adjustments label.
                        if (deviceName == "Administrador")
                            deviceName = Resx.ManualAdjustments;
                        // Colors repeat every eleven rows, so row 11 reuses color 0. The total is
                        // inserted unquoted as the slice value.
                        dataSourceOccupationDevice += " { \"language\": \"" + deviceName + "\", \"percent\": " + dt.Rows[i]["total"]?.ToString() + ", \"color\": \"" + dictResources_Colors[i % 11] + "\" }";
                    }
                }
            }
        }

        #endregion

        #region Graphic Exceptions

        /// <summary>
        /// Lists work-resume days with missing movements or unjustified absences, with the employee
        /// filter chosen the same way as in the audit list.
        /// </summary>
        public void buildDataSourceExceptions()
        {
            dataSourceExceptions = string.Empty;
            string employeesSelected = "";

            // Roles limited to their own data pass their own id; other roles pass the selected
            // employee, or, for non-admins, every enabled employee. An admin with no selection
            // passes an empty string.
            if(TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
            {
                //Apenas os dados do proprio funcionario
                employeesSelected = string.Format("'{0}'", TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString());
            }
            else
            {
                if (EmployeeSelected != null && EmployeeSelected != new Guid())
                    employeesSelected = string.Format("'{0}'", EmployeeSelected.Value.ToString());
                else
                {
                    if (!TimeTrackLogic.Logic.EmployeeDetails.Role.IsAdmin)
                        employeesSelected = string.Join(", ", TimeTrackLogic.Logic.EmployeeDetails.EmployeeEnabledList.Select(e => string.Format("'{0}'", e.IdEmployees)));
                }
            }

            //seleciona resumos de trabalho dos utilizadores com problemas
            DataTable dtEmpl = TimeTrackLogic.Logic.DbMethods.GetWorkResume(DateTime.Now.Date.AddYears(-1), DateTime.Now, filter: "", employeesSelected: employeesSelected, onlyFailsDays: true, showFaults: true, useContingent: false, resolved: false, date: false, showVacationDays: false);

            // Reads the past year up to now, keeping only failed, unresolved days for the chosen
            // employees.
            if (dtEmpl != null && dtEmpl.Rows.Count > 0)
            {
                // At most 51 rows are emitted, indexes 0 to 50.
                for (int i = 0; i < dtEmpl.Rows.Count && i < 51; i++)
                {
                    if (i != 0)
                        dataSourceExceptions += ", ";

                    // name holds the employee id. It is sent as idEmployee and also used as the id
                    // for the photo lookup.
                    string name = dtEmpl.Rows[i]["idEmployee"].ToString();
                    string desc;
                    bool hasExceptions = Convert.ToBoolean(dtEmpl.Rows[i]["hasExceptions"]);
                    bool fault = Convert.ToBoolean(dtEmpl.Rows[i]["fault"]);
                    // Both flags give both labels joined with " + ", the exceptions flag alone
                    // gives MissingMovements, and anything else gives UnjustifiedAbsences.
                    if (hasExceptions && fault)
                        desc = Resx.MissingMovements + " + " + Resx.UnjustifiedAbsences;
                    else if (hasExceptions)
                        desc = Resx.MissingMovements;
                    else
                        desc = Resx.UnjustifiedAbsences;

      			  // The photo uses the same disk cache as the birthday and movement lists, keyed
      			  // by the stored file name.
      			  string photo = "../Content/Images/svg/Imagem_default.svg";

	                try
                    {
                        string photoPath = dtEmpl.Rows[i]["photo"].ToString();

                        if (!string.IsNullOrEmpty(photoPath) && photoPath != "defaultWomen.gif" && photoPath != "defaultMen.gif" && photoPath != "Imagem_default.svg")
                        {
                            try
                            {
                                string absolutePath = Path.Combine(TimeTrackLogic.PicturesPath, photoPath);

                                if (!File.Exists(absolutePath))
                                {
                                    var dir = Path.GetDirectoryName(absolutePath);
                                    if (!Directory.Exists(dir))
                                        Directory.CreateDirectory(dir);

                                    byte[] imageBytes = TimeTrackLogic.Logic.DbMethods.getEmployeeProfilePicture(photoPath, name);

                                    if (imageBytes != null && imageBytes.Length > 0)
                                    {
                                        using (var img = Bytes2Bitmap(imageBytes))
                                        {
                                            if (Path.GetExtension(absolutePath)
                                                    .Equals(".png", StringComparison.OrdinalIgnoreCase))
                                                img.Save(absolutePath, ImageFormat.Png);
                                            else if (Path.GetExtension(absolutePath)
                                                .Equals(".bmp", StringComparison.OrdinalIgnoreCase))
                                                img.Save(absolutePath, ImageFormat.Bmp);
                                            else
                                                // default to JPEG for .jpg, .jpeg, .jpe, etc.
                                                img.Save(absolutePath, ImageFormat.Jpeg);
                                        }
                                    }
                                }

                                photo = TimeTrackLogic.PicturesUrl + photoPath;
                            }
                            catch (Exception ex)
                            {
                                Log.Error("Erro ao guardar imagem no resumo de trabalho: " + photoPath, ex);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Error("buildDataSourceMoviments error: " + ex.Message, ex); 
                    }

                    // The employee's display name is escaped before insertion; the date uses
                    // Utils.DateTimeToStringOnlyDate.
                    string user = dtEmpl.Rows[i]["emplName"].ToString().Replace("\n", "").Replace("\t", "").Replace("\r", "").Replace("\r\n", "").Replace("\r\n", "");
                    dataSourceExceptions += "{\"ID\": \"" + dtEmpl.Rows[i]["idWorkResume"].ToString() 
                        + "\", \"idEmployee\": \"" + name 
                        + "\", \"description\": \"" + desc 
                        + "\",\"date\": \"" + Utils.DateTimeToStringOnlyDate(Convert.ToDateTime(dtEmpl.Rows[i]["date"])) 
                        + "\",\"user\": \"" + HttpUtility.JavaScriptStringEncode(user) 
                        + "\", \"photo\": \"" + photo 
                        + "\"}";
                }
            }
        }

        #endregion

        #region Graphic Ocupation Zones

        /// <summary>
        /// Builds the entries-by-zone chart in the same way as the device chart, from
        /// GetTotalDistinctEntriesByZones for today.
        /// </summary>
        public void buildDataSourceOccupationZones()
        {
            Dictionary<int, string> dictResources_Colors = new Dictionary<int, string>()
                                                {
                                                    {0, "#7C92CA"},
                                                    {1, "#93C949"},
                                                    {2, "#B063A8"},
                                                    {3, "#EA843E"},
                                                    {4, "#E57797"},
                                                    {5, "#EAD84F"},
                                                    {6, "#E74E34"},
                                                    {7, "#3399FF"},
                                                    {8, "#00FF00"},
                                                    {9, "#00FFFF"},
                                                    {10, "#FF5050"},
                                                };

            // Demo mode appends five fixed zone slices to the field.
            if (TimeTrackLogic.Logic.Parameters.ParametersDto.PortalUseDemo)
            {
                dataSourceOccupationZones = dataSourceOccupationZones + " { \"language\": \"Zona 1\", \"percent\": 10, \"color\": \"" + dictResources_Colors[0] + "\" },";
                dataSourceOccupationZones = dataSourceOccupationZones + " { \"language\": \"Zona 2\", \"percent\": 15, \"color\": \"" + dictResources_Colors[1] + "\" },";
                dataSourceOccupationZones = dataSourceOccupationZones + " { \"language\": \"Zona 3\", \"percent\": 5, \"color\": \"" + dictResources_Colors[2] + "\" },";
                dataSourceOccupationZones = dataSourceOccupationZones + " { \"language\": \"Zona 4\", \"percent\": 20, \"color\": \"" + dictResources_Colors[3] + "\" },";
                dataSourceOccupationZones = dataSourceOccupationZones + " { \"language\": \"Zona 5\", \"percent\": 8, \"color\": \"" + dictResources_Colors[4] + "\" }";
            }
            else
            {
                dataSourceOccupationZones = string.Empty;

                DataTable dt = TimeTrackLogic.Logic.DbMethods.GetTotalDistinctEntriesByZones(DateTime.Now.Date, DateTime.Now.Date.AddDays(1).AddSeconds(-1));

                if (dt != null)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        if (i != 0)
                            dataSourceOccupationZones += ", ";

                        string zoneName = dt.Rows[i]["name"].ToString().Replace("\n", "").Replace("\t", "").Replace("\r", "").Replace("\r\n", "");

                        // Colors repeat every eleven rows, and the total is inserted unquoted as
                        // the slice value.
                        dataSourceOccupationZones += " { \"language\": \"" + zoneName + "\", \"percent\": " + dt.Rows[i]["total"]?.ToString() + ", \"color\": \"" + dictResources_Colors[i % 11] + "\" }";
                    }
                }
            }
        }
        #endregion

        #region Graphic Monthly Resume

        /// <summary>
        /// Build data source for monthly resume control with pie chart data
        /// </summary>
        /// <param name="selectedDate">The month/year to display, defaults to current month</param>
        /// <remarks>
        /// Returns pie chart segments for:
        /// - Expected hours (always 100%)
        /// - Effective hours (color by percentage)
        /// - Absences
        /// - Unjustified absences
        /// </remarks>
        public void buildDataSourceMonthlyResume(DateTime? selectedDate = null)
        {
            // The whole body is in one try, so any failure leaves the field empty, which GetData
            // turns into an empty array.
            try {
                dataSourceMonthlyResume = string.Empty;

                // Use selected date or current month
                DateTime monthStart = selectedDate ?? new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
                // The period runs from monthStart to one month later, less a second. With no
                // argument it is the whole current month, from the first day at 00:00 to the last
                // day at 23:59:59. A date that is passed in is used as given for the start.
                DateTime monthEnd = monthStart.AddMonths(1).AddSeconds(-1);                                         

                var employees = new List<Guid>();
                // The resume covers one employee: the selected one, or the logged-in employee.
                employees.Add(EmployeeSelected == null ? TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees : EmployeeSelected.Value);

                var dtResume = TimeTrackLogic.Logic.Database.GetWorkResumeListDto(employees, monthStart, monthEnd);
                var dtAbsences = TimeTrackLogic.Logic.Database.GetAbsencesWithReasonListDto(employees, monthStart, monthEnd);

                TimeSpan totalExpected = TimeSpan.Zero;
                TimeSpan totalEffective = TimeSpan.Zero;
                TimeSpan totalAbsences = TimeSpan.Zero;
                TimeSpan totalUnjustified = TimeSpan.Zero;
                
                // Expected time is the sum of the daily minimum work time, and effective time is
                // the sum of the effective work time.
                foreach (time.track.logic.Dtos.WorkResumeDto row in dtResume)
                {
                    //sum min worked hours
                    totalExpected += row.MinWorkHoursTimeSpan;
                    //sum efective worked hours
                    totalEffective += row.EfectiveWorkHoursTimeSpan; 
                }

                foreach (time.track.logic.Dtos.AbsenceWithReasonDto row in dtAbsences)
                {
                    // Each absence's length is built from its Hours and Minutes parts.
                    TimeSpan duration = TimeSpan.FromHours(row.Absence.Hours) + TimeSpan.FromMinutes(row.Absence.Minutes);

                    // IsSystemFault on the reason id decides whether the absence counts as
                    // unjustified or as an ordinary absence.
                    if (SharedUtils.IsSystemFault(row.Reason.IdReasons)) //unjustified absence
                    {
                        totalUnjustified += duration;
                    }
                    else
                    {
                        totalAbsences += duration;
                    }
                }

                // Calculate percentages for pie chart
                double effectivePercent = totalExpected.TotalHours > 0 ? (totalEffective.TotalHours / totalExpected.TotalHours) * 100 : 0;
                // All percentages are relative to expected hours and are zero when nothing is
                // expected. Example: 160 expected, 150 effective and 8 absent give 93.75 and 5.
                double absencesPercent = totalExpected.TotalHours > 0 ? (totalAbsences.TotalHours / totalExpected.TotalHours) * 100 : 0;
                double unjustifiedPercent = totalExpected.TotalHours > 0 ? (totalUnjustified.TotalHours / totalExpected.TotalHours) * 100 : 0;

                // Ensure expected is always 100%
                int expectedValue = 100;
                // Percentages are rounded to whole numbers for the chart values, so 93.75 becomes
                // 94. Expected is fixed at 100 as the reference ring.
                int effectiveValue = (int)System.Math.Round(effectivePercent, 0);
                int absencesValue = (int)System.Math.Round(absencesPercent, 0);
                int unjustifiedValue = (int)System.Math.Round(unjustifiedPercent, 0);

                // Format hours for display
                string expectedHours = System.Math.Round(totalExpected.TotalHours, 1).ToString(System.Globalization.CultureInfo.InvariantCulture);
                // Hours keep one decimal and use the invariant culture so the JSON number always
                // has a dot, e.g. 37.46 becomes 37.5.
                string effectiveHours = System.Math.Round(totalEffective.TotalHours, 1).ToString(System.Globalization.CultureInfo.InvariantCulture);
                string absencesHours = System.Math.Round(totalAbsences.TotalHours, 1).ToString(System.Globalization.CultureInfo.InvariantCulture);
                string unjustifiedHours = System.Math.Round(totalUnjustified.TotalHours, 1).ToString(System.Globalization.CultureInfo.InvariantCulture);

                // Month label
                string monthLabel = string.Empty;
                // The month label is the localized month name plus the year, attached only to the
                // expected entry.
                switch (monthStart.Month)
                {
                    case 1: monthLabel = Resx.January; break;
                    case 2: monthLabel = Resx.February; break;
                    case 3: monthLabel = Resx.March; break;
                    case 4: monthLabel = Resx.April; break;
                    case 5: monthLabel = Resx.May; break;
                    case 6: monthLabel = Resx.June; break;
                    case 7: monthLabel = Resx.July; break;
                    case 8: monthLabel = Resx.August; break;
                    case 9: monthLabel = Resx.September; break;
                    case 10: monthLabel = Resx.October; break;
                    case 11: monthLabel = Resx.November; break;
                    case 12: monthLabel = Resx.December; break;
                }
                monthLabel = monthLabel + " " + monthStart.Year.ToString();

                // Build pie chart data with 4 semicircles
                dataSourceMonthlyResume = string.Join(", ", new string[] {
                    "{ \"type\": \"expected\", \"hours\": " + expectedHours + ", \"title\": \"" + Resx.ExpectedHours + "\", \"value\": " + expectedValue.ToString(System.Globalization.CultureInfo.InvariantCulture) + ", \"color\": \"#9ccd5a\", \"monthLabel\": \"" + monthLabel + "\" }",
                    "{ \"type\": \"effective\", \"hours\": " + effectiveHours + ", \"title\": \"" + Resx.EffectiveHours + "\", \"value\": " + effectiveValue.ToString(System.Globalization.CultureInfo.InvariantCulture) + ", \"color\": \"" + GetColorByPercentage(effectivePercent) + "\" }",
                    "{ \"type\": \"absences\", \"hours\": " + absencesHours + ", \"title\": \"" + Resx.Absences + "\", \"value\": " + absencesValue.ToString(System.Globalization.CultureInfo.InvariantCulture) + ", \"color\": \"#7b92ca\" }",
                    "{ \"type\": \"unjustified\", \"hours\": " + unjustifiedHours + ", \"title\": \"" + Resx.UnjustifiedAbsences + "\", \"value\": " + unjustifiedValue.ToString(System.Globalization.CultureInfo.InvariantCulture) + ", \"color\": \"#e74e34\" }"
                });
            } catch(Exception ex) { 
                // Logged only; the field was already cleared at the start of the try.
                Log.Error("Error in buildDataSourceMonthlyResume", ex);
            }
        }

        #endregion

        #region Graphic Vacation

        /// <summary>
        /// Build data source for vacation control with gauge chart data
        /// </summary>
        /// <remarks>
        /// Creates a dataset with:
        /// - Balance (days available for vacation)
        /// - VacationsMarked (days already marked as vacation)
        /// - ApprovedVacation (days approved by supervisor)
        /// Uses the current employee or selected employee from EmployeeSelected
        /// </remarks>
        public void buildDataSourceVacation(int year)
        {
            // Uses the selected employee when one is set, and the logged-in employee otherwise.
            string selectedEmployee = EmployeeSelected == null ? TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString() : EmployeeSelected.Value.ToString();
            
            // First try to get vacation resume for the year
            DataTable dtVacationResume = TimeTrackLogic.Logic.DbMethods.GetEmployeeYearVacationsResume(selectedEmployee, year);
            
            // If no resume exists for this year, calculate it automatically
            if (dtVacationResume.Rows.Count == 0)
            {
                TimeTrackLogic.Logic.Core.CalcVacationsResume(selectedEmployee, year);
                // Try to get the newly calculated resume
                dtVacationResume = TimeTrackLogic.Logic.DbMethods.GetEmployeeYearVacationsResume(selectedEmployee, year);
            }

            // Initialize values
            double balance = 0;
            double available = 0;
            double used = 0;
            double older = 0;

            if (dtVacationResume != null && dtVacationResume.Rows.Count > 0)
            {
                // Get data from vacation resume
                double total = SharedUtils.GetDouble(dtVacationResume.Rows[0]["total"].ToString(), 0);
                older = SharedUtils.GetDouble(dtVacationResume.Rows[0]["older"].ToString(), 0);
                // Days carried over from the previous year count only when olderApproved is true.
                bool olderApproved = System.Convert.ToBoolean(dtVacationResume.Rows[0]["olderApproved"]);
                
                if (!olderApproved)
                    older = 0;  // If old vacation is not approved, it's completely unavailable
                
                // Example: 22 days total, 3 older days approved and 10 used give 25 available and
                // a balance of 15. If the older days are not approved, the figures are 22 and 12.
                available = total + older;
                used = SharedUtils.GetDouble(dtVacationResume.Rows[0]["used"].ToString(), 0);
                balance = available - used;
            }

            // Get actual vacation data for the complete year and calculate totals
            DataTable dt = TimeTrackLogic.Logic.DbMethods.GetEmployeeAllVacationsYear(selectedEmployee, year);
            
            // Marked days add up every vacation row of the year, and approved days only the
            // approved rows. Example: rows of 5 approved days and 3 pending days give 8 marked and
            // 5 approved. All three gauges run from 0 to the available total.
            double vacationsMarked = 0;
            double vacationsApproved = 0;

            if (dt != null)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    double numberDays = SharedUtils.GetDouble(dt.Rows[i]["numberDays"].ToString(), 0);
                    bool approved = System.Convert.ToBoolean(dt.Rows[i]["approved"].ToString());
                    
                    vacationsMarked += numberDays;
                    
                    if (approved)
                    {
                        vacationsApproved += numberDays;
                    }
                }
            }

            // Build data source string for gauge control
            dataSourceVacation = "{\r\n" +
                "                'mainValue': '" + available.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',\r\n" +
                "                'mainLabel': '" + Resx.Vacations + "',\r\n" +
                "                'subLabel': '" + older.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + Resx.AreFromPreviousYear + "',\r\n" +
                "                'period': '" + Resx.From + " " + Resx.January + " " + Resx.To + " " + Resx.December + " " + Resx.Of + " " + year.ToString() + "',\r\n" +
                "                'gauges': [\r\n" +
                "                    {\r\n" +
                "                        'label': '" + Resx.Balance + "',\r\n" +
                "                        'value': '" + balance.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',\r\n" +
                "                        'color': '#ea843e',\r\n" +
                "                        'startValue': '0',\r\n" +
                "                        'endValue': '" + available.ToString(System.Globalization.CultureInfo.InvariantCulture) + "'\r\n" +
                "                    },\r\n" +
                "                    {\r\n" +
                "                        'label': '" + Resx.VacationsMarked + "',\r\n" +
                "                        'value': '" + vacationsMarked.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',\r\n" +
                "                        'color': '#7b92ca',\r\n" +
                "                        'startValue': '0',\r\n" +
                "                        'endValue': '" + available.ToString(System.Globalization.CultureInfo.InvariantCulture) + "'\r\n" +
                "                    },\r\n" +
                "                    {\r\n" +
                "                        'label': '" + Resx.ApprovedVacation + "',\r\n" +
                "                        'value': '" + vacationsApproved.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',\r\n" +
                "                        'color': '#9ccd5a',\r\n" +
                "                        'startValue': '0',\r\n" +
                "                        'endValue': '" + available.ToString(System.Globalization.CultureInfo.InvariantCulture) + "'\r\n" +
                "                    }\r\n" +
                "                ]\r\n" +
                "            }";
        }

        #endregion

        #region Graphic Weekly Report

        /// <summary>
        /// Build data source for weekly report control with week schedule data
        /// </summary>
        /// <param name="week">Week number (0 for current week)</param>
        /// <param name="year">Year (0 for current year)</param>
        /// <remarks>
        /// Uses Core.GetSchedulesDictionary to get weekly schedule data
        /// </remarks>
        public void buildDataSourceWeeklyReport(int week = 0, int year = 0)
        {
            // Without both week and year, the report covers the week starting on the Sunday of the
            // current week. With both, it starts on the Monday of that ISO week.
            DateTime referenceDate = DateTime.Now;
            if (week > 0 && year > 0)
            {
                // Calculate the Monday of the specified ISO week in the specified year
                DateTime jan4 = new DateTime(year, 1, 4); // Jan 4 is always in week 1 ISO
                // Day numbers run from Monday as 1 to Sunday as 7. Adding 4 minus that number
                // moves the fourth of January to the Thursday of its own week, which is always in
                // ISO week 1. Example: if the fourth falls on a Saturday (6), the Thursday is two
                // days earlier.
                int dayOfWeek = jan4.DayOfWeek == DayOfWeek.Sunday ? 7 : (int)jan4.DayOfWeek;
                DateTime firstThursdayOfYear = jan4.AddDays(4 - dayOfWeek);
                
                // Calculate target Monday by adding weeks
                int targetWeek = week;
                // Three days before that Thursday is the Monday of week 1, and each later week
                // adds seven days, so week 3 starts 14 days after week 1's Monday.
                DateTime targetMonday = firstThursdayOfYear.AddDays((targetWeek - 1) * 7 - 3);
                referenceDate = targetMonday;
            }

            // Calculate start and end of week based on the reference date
            DateTime weekStart = referenceDate.AddDays(-(int)referenceDate.DayOfWeek); // Get Sunday of reference week
            // The Sunday-based period keeps the current time of day.
            DateTime weekEnd = weekStart.AddDays(7).AddSeconds(-1); // End of reference week

            // The Sunday-based period is used only when no week was requested. endTime is seven
            // days later, less a second, so the loop below visits exactly seven days.
            DateTime startTime = week > 0 && year > 0 ? referenceDate : weekStart;
            DateTime endTime = week > 0 && year > 0 ? startTime.AddDays(7).AddSeconds(-1) : weekEnd;

            // Schedules are keyed by date, and the lookups below use tempDate.Date so that the
            // time of day does not matter.
            Dictionary<DateTime, time.track.logic.Dtos.ScheduleDto> allSchedules = TimeTrackLogic.Logic.Core.GetSchedulesDictionary(EmployeeSelected == null ? TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees : EmployeeSelected.Value, startTime, endTime);
            
            var orderedWeekItems = new List<string>();
            for (DateTime tempDate = startTime; tempDate < endTime; tempDate = tempDate.AddDays(1))
            {
                // Get localized day of week
                string portugueseDayOfWeek = "";
                // Three-letter localized weekday names.
                switch (tempDate.DayOfWeek)
                {
                    case DayOfWeek.Monday: portugueseDayOfWeek = Resx.Monday3; break;
                    case DayOfWeek.Tuesday: portugueseDayOfWeek = Resx.Tuesday3; break;
                    case DayOfWeek.Wednesday: portugueseDayOfWeek = Resx.Wednesday3; break;
                    case DayOfWeek.Thursday: portugueseDayOfWeek = Resx.Thursday3; break;
                    case DayOfWeek.Friday: portugueseDayOfWeek = Resx.Friday3; break;
                    case DayOfWeek.Saturday: portugueseDayOfWeek = Resx.Saturday3; break;
                    case DayOfWeek.Sunday: portugueseDayOfWeek = Resx.Sunday3; break;
                }
                                        
                string dateStr = tempDate.ToString("dd/MM");

                // Holidays are checked for the logged-in employee even when another employee is
                // selected, and they take priority over any schedule.
                if (TimeTrackLogic.Logic.Core.VerifyHolidays(tempDate, TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees))
                {
                    orderedWeekItems.Add("{\r\n" +
                        "                        'weekday': '" + portugueseDayOfWeek + "',\r\n" +
                        "                        'date': '" + dateStr + "',\r\n" +
                        "                        'scheduleName': '" + Resx.Holiday + "',\r\n" +
                        "                        'scheduleHoursPrefix': '',\r\n" +
                        "                        'scheduleHoursBold': '',\r\n" +
                        "                        'pauseLabel': '',\r\n" +
                        "                        'pauses': []\r\n" +
                        "                    }");
                }
                else if (allSchedules.ContainsKey(tempDate.Date))
                {
                    time.track.logic.Dtos.ScheduleDto scheduleDate = allSchedules[tempDate.Date];
                    // Breaks are those of the day's schedule id, taken from the auxiliary tables.
                    var breaksList = TimeTrackLogic.Logic.AuxiliarTables.Breaks
                        .Where(x => x.IdSchedules == scheduleDate.IdSchedules)
                        .ToList();

                    // Each break shows exit to entry and its duration, and the breaks are joined
                    // with commas into the pauses array.
                    string pausesData = string.Join(",", breaksList.Select(b => "{\r\n" +
                        "                        'pauseHoursPrefix': '" + b.ExitHour.ToString("HH:mm") + " - " + b.EntryHour.ToString("HH:mm") + ":',\r\n" +
                        "                        'pauseHoursBold': '" + b.Duration.ToString("HH:mm") + "'\r\n" +
                        "                    }"));

                    string scheduleName, scheduleHoursPrefix, scheduleHoursBold;
                    // Without an employee schedule, the day shows WithoutSchedule and no hours,
                    // but the breaks of the schedule id are still listed.
                    if (scheduleDate.EmployeeHasSchedule)
                    {
                        scheduleName = scheduleDate.Name;
                        scheduleHoursPrefix = scheduleDate.EntryHour.ToString("HH:mm") + " - " + scheduleDate.ExitHour.ToString("HH:mm");
                        scheduleHoursBold = scheduleDate.MinWorkHours.ToString("HH:mm");
                    }
                    else
                    {
                        scheduleName = Resx.WithoutSchedule;
                        scheduleHoursPrefix = string.Empty;
                        scheduleHoursBold = string.Empty;
                    }

                    // The break label appears only when at least one break exists.
                    orderedWeekItems.Add("{\r\n" +
                        "                        'weekday': '" + portugueseDayOfWeek + "',\r\n" +
                        "                        'date': '" + dateStr + "',\r\n" +
                        "                        'scheduleName': '" + scheduleName + "',\r\n" +
                        "                        'scheduleHoursPrefix': '" + scheduleHoursPrefix + "',\r\n" +
                        "                        'scheduleHoursBold': '" + scheduleHoursBold + "',\r\n" +
                        "                        'pauseLabel': '" + (breaksList.Any() ? Resx.Breaks + ":" : "") + "',\r\n" +
                        "                        'pauses': [" + pausesData + "]\r\n" +
                        "                    }");
                }
                else
                {
                    // Day not processed - show as no schedule
                    orderedWeekItems.Add("{\r\n" +
                        "                        'weekday': '" + portugueseDayOfWeek + "',\r\n" +
                        "                        'date': '" + dateStr + "',\r\n" +
                        "                        'scheduleName': '" + Resx.WithoutSchedule + "',\r\n" +
                        "                        'scheduleHoursPrefix': '',\r\n" +
                        "                        'scheduleHoursBold': '',\r\n" +
                        "                        'pauseLabel': '',\r\n" +
                        "                        'pauses': []\r\n" +
                        "                    }");
                }
            }

            // Build data source for weekly report control
            dataSourceWeeklyReport = "{\r\n" +
                "                'items': [" + string.Join(",", orderedWeekItems) + "]\r\n" +
                "            }";
        }

        #endregion

        #region Graphic Indicadores Desempenho

        /// <summary>
        /// Build data source for performance indicators control with gauges and chart data
        /// </summary>
        /// <param name="datePerformanceIndicators">Date to select the month presented in the gouges</param>
        /// <param name="yearPerformanceChart">Year from wich presente the chart data</param>
        /// <remarks>
        /// Two gauges show average attendance and schedule compliance percentages.
        /// The chart shows the average delay per month.
        /// </remarks>
        public void buildDataSourcePerformanceIndicators(DateTime datePerformanceIndicators, int yearPerformanceChart)
        {
            // Get performance chart data for the selected year
            List<Object> chartData = GetPerformanceChartData(yearPerformanceChart);

            // Calculate performance indicators based on the selected month
            DateTime monthStart = new DateTime(datePerformanceIndicators.Year, datePerformanceIndicators.Month, 1);
            // The month runs from its first day to its last day, both at midnight.
            DateTime monthEnd = monthStart.AddMonths(1).AddDays(-1);

            List<Guid> employees = new List<Guid>();
            // Uses the selected employee when one is set, and the logged-in employee otherwise.
            employees.Add(EmployeeSelected == null ? TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees : EmployeeSelected.Value);

            var dtResume = TimeTrackLogic.Logic.Database.GetWorkResumeListDto(employees, monthStart, monthEnd);

            double totalAttendanceHours = 0;
            double totalScheduleHours = 0;
            int totalDays = 0;

            // Only days with a positive minimum work time count. A day counts for attendance when
            // any effective time exists, and for compliance when the full effective time reaches
            // the minimum. Both totals count days. Example: 20 counted days, 18 attended and 15
            // compliant give 90 and 75.
            foreach (time.track.logic.Dtos.WorkResumeDto row in dtResume)
            {
                if (row.MinWorkHoursTimeSpan > TimeSpan.Zero)
                {
                    totalDays++;
                    
                    //compliance with attendance if efective time > 0
                    if(row.EfectiveWorkHoursTimeSpan > TimeSpan.Zero)
                        totalAttendanceHours++;

                    //compliance with schedule if efective time >= mintime
                    if (row.FullEfectiveWorkHoursTimeSpan >= row.MinWorkHoursTimeSpan)
                        totalScheduleHours++;
                }
            }

            // Both percentages are zero for a month with no counted days, which
            // GetColorByPercentage shows in its lowest band.
            double attendancePercentage = totalDays > 0 ? (totalAttendanceHours / totalDays) * 100 : 0;
            double schedulePercentage = totalDays > 0 ? (totalScheduleHours / totalDays) * 100 : 0;

            // Month name for display
            string monthName = monthStart.ToString("MMMM yyyy", new System.Globalization.CultureInfo("pt-PT"));

            // Build data source string for performance indicators control
            dataSourcePerformanceIndicators = $@"{{
                'monthLabel': '{monthName}',
                'gauges': [
                    {{ 'title': '{Resx.AverageAttendance}', 'value': {Math.Round(attendancePercentage, 0)}, 'color': '{GetColorByPercentage(attendancePercentage)}' }},
                    {{ 'title': '{Resx.ComplianceWithSchedule}', 'value': {Math.Round(schedulePercentage, 0)}, 'color': '{GetColorByPercentage(schedulePercentage)}' }}
                ],
                'chartTitle': '{Resx.DelayTrend}',
                'chartYear': {yearPerformanceChart},
                'chartData': {new JavaScriptSerializer().Serialize(chartData)}
            }}";
        }

        /// <summary>
        /// Bands: below 40 gives the first color, 40 up to just under 80 the second, and 80 or more
        /// the third. Example: 39.9 falls in the first band, 40 in the second, 80 in the third.
        /// </summary>
        public string GetColorByPercentage(double percentage)
        {
            if (percentage < 40) return "#e74e34"; // Red for low percentage
            if (percentage < 80) return "#efe15f"; // Yellow for medium percentage
            return "#9ccd5a"; // Light green for high percentage
        }

        /// <summary>
        /// Gets performance chart data for the specified year
        /// </summary>
        /// <param name="year">Year to get performance data for</param>
        /// <returns>List of monthly performance indicators with labels</returns>
        private List<Object> GetPerformanceChartData(int year)
        {
            // Covers the whole year for one employee: the selected one, or the logged-in employee.
            DateTime startDate = new DateTime(year, 1, 1);
            DateTime endDate = new DateTime(year, 12, 31);

            List<Guid> employees = new List<Guid>();
            employees.Add(EmployeeSelected == null ? TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees : EmployeeSelected.Value);

            var dtResume = TimeTrackLogic.Logic.Database.GetWorkResumeListDto(employees, startDate, endDate);
            
            Dictionary<int, List<TimeSpan>> monthlyDelays = new Dictionary<int, List<TimeSpan>>();
            
            // Initialize months
            for (int month = 1; month <= 12; month++)
            {
                // All twelve months get a list first, so a month without delays still yields a
                // zero entry and the indexing below cannot fail.
                monthlyDelays[month] = new List<TimeSpan>();
            }
            
            // Collect delays by month
            foreach (time.track.logic.Dtos.WorkResumeDto row in dtResume)
            {
                // Only days with a positive late time are collected, grouped by the month of the
                // row's date.
                if (row.LateTimeTimeSpan > TimeSpan.Zero)
                {
                    monthlyDelays[row.Date.Month].Add(row.LateTimeTimeSpan);
                }
            }
            
                        
            // Build chart data with month labels
            List<Object> chartData = new List<Object>();
            // Three-letter month labels, placed in the same order as month numbers minus one.
            string[] monthLabels = new string[] {
                Resx.January3, Resx.February3, Resx.March3, Resx.April3, 
                Resx.May3, Resx.June3, Resx.July3, Resx.August3, 
                Resx.September3, Resx.October3, Resx.November3, Resx.December3
            };
            
            for (int month = 1; month <= 12; month++)
            {
                double avgDelayMinutes = 0;
                
                if (monthlyDelays[month].Count > 0)
                {
                    // The average covers only the late days of the month, not every day. Example:
                    // delays of 10 and 20 minutes average to 15.
                    avgDelayMinutes = monthlyDelays[month].Average(ts => ts.TotalMinutes);
                }
                
                // Each month becomes an anonymous object with label and rounded minutes, which
                // JavaScriptSerializer writes into chartData.
                chartData.Add(new { month = monthLabels[month - 1], value = Math.Round(avgDelayMinutes, 0) });
            }
            
            return chartData;
        }

        #endregion

        #region Getters

        /// <summary>
        /// Gets all dashboard data as a JavaScript object for AJAX callbacks
        /// </summary>
        /// <param name="dateResumeMonth">Month date for monthly resume chart</param>
        /// <param name="yearVacation">Year for vacation chart</param>
        /// <param name="weekWeeklyReport">Week number for weekly report</param>
        /// <param name="yearWeeklyReport">Year for weekly report</param>
        /// <param name="datePerformanceIndicators">Month for performance indicators</param>
        /// <param name="yearPerformanceChart">Year for performance chart</param>
        /// <returns>JavaScript-compatible object with all dashboard data</returns>
        public object GetData(DateTime dateResumeMonth, int yearVacation, int weekWeeklyReport, int yearWeeklyReport, DateTime datePerformanceIndicators, int yearPerformanceChart, string selectedEmployeeId = null)
        {
            // Any failure while building or deserializing is logged, and the method returns null
            // instead of a partial object.
            try
            {
                // The language is set before building because the builders insert Resx labels.
                SetLanguage();

                // Update all graphics
                updateGraphs(dateResumeMonth, yearVacation, weekWeeklyReport, yearWeeklyReport, datePerformanceIndicators, yearPerformanceChart, selectedEmployeeId);

                // Convert JSON strings to proper JSON objects
                JavaScriptSerializer serializer = new JavaScriptSerializer();

                // List fragments are wrapped in brackets before deserializing, while the three
                // single-object fields are deserialized as they are. An empty field gives an empty
                // array, or null for the single-object fields.
                return new
                {
                    dataSourceBirthday = string.IsNullOrEmpty(dataSourceBirthday) ? new object[0] : serializer.DeserializeObject("[" + dataSourceBirthday + "]"),
                    dataSourceMoviments = string.IsNullOrEmpty(dataSourceMoviments) ? new object[0] : serializer.DeserializeObject("[" + dataSourceMoviments + "]"),
                    dataSourceWarnings = string.IsNullOrEmpty(dataSourceWarnings) ? new object[0] : serializer.DeserializeObject("[" + dataSourceWarnings + "]"),
                    dataSourceStatistics = string.IsNullOrEmpty(dataSourceStatistics) ? new object[0] : serializer.DeserializeObject("[" + dataSourceStatistics + "]"),
                    dataSourceContingents = string.IsNullOrEmpty(dataSourceContingents) ? new object[0] : serializer.DeserializeObject("[" + dataSourceContingents + "]"),
                    dataSourceDevices = string.IsNullOrEmpty(dataSourceDevices) ? new object[0] : serializer.DeserializeObject("[" + dataSourceDevices + "]"),
                    dataSourceMail = string.IsNullOrEmpty(dataSourceMail) ? new object[0] : serializer.DeserializeObject("[" + dataSourceMail + "]"),
                    dataSourceAudit = string.IsNullOrEmpty(dataSourceAudit) ? new object[0] : serializer.DeserializeObject("[" + dataSourceAudit + "]"),
                    dataSourceComms = string.IsNullOrEmpty(dataSourceComms) ? new object[0] : serializer.DeserializeObject("[" + dataSourceComms + "]"),
                    dataSourceOccupationDevice = string.IsNullOrEmpty(dataSourceOccupationDevice) ? new object[0] : serializer.DeserializeObject("[" + dataSourceOccupationDevice + "]"),
                    dataSourceExceptions = string.IsNullOrEmpty(dataSourceExceptions) ? new object[0] : serializer.DeserializeObject("[" + dataSourceExceptions + "]"),
                    dataSourceOccupationZones = string.IsNullOrEmpty(dataSourceOccupationZones) ? new object[0] : serializer.DeserializeObject("[" + dataSourceOccupationZones + "]"),
                    dataSourceMonthlyResume = string.IsNullOrEmpty(dataSourceMonthlyResume) ? new object[0] : serializer.DeserializeObject("[" + dataSourceMonthlyResume + "]"),
                    dataSourceVacation = string.IsNullOrEmpty(dataSourceVacation) ? null : serializer.DeserializeObject(dataSourceVacation),
                    dataSourceWeeklyReport = string.IsNullOrEmpty(dataSourceWeeklyReport) ? null : serializer.DeserializeObject(dataSourceWeeklyReport),
                    dataSourcePerformanceIndicators = string.IsNullOrEmpty(dataSourcePerformanceIndicators) ? null : serializer.DeserializeObject(dataSourcePerformanceIndicators),
                    dataSourceDateTimeDropdown = string.IsNullOrEmpty(dataSourceDateTimeDropdown) ? new object[0] : serializer.DeserializeObject("[" + dataSourceDateTimeDropdown + "]")
                };
            }
            catch (Exception ex)
            {
                Log.Error("Error in GetData", ex);
                return null;
            }
        }

        /// <summary>
        /// Gets only monthly resume data for dynamic updates
        /// </summary>
        /// <param name="dateResumeMonth">Month date to get data for</param>
        /// <returns>JavaScript-compatible monthly resume data</returns>
        public object GetMonthlyResumeData(DateTime dateResumeMonth)
        {
            // Rebuilds only the monthly field with whatever employee selection is in session at
            // the moment. Unlike GetData, it does not call SetLanguage.
            try
            {
                // Update only monthly resume data
                buildDataSourceMonthlyResume(dateResumeMonth);

                // Convert JSON strings to proper JSON objects
                JavaScriptSerializer serializer = new JavaScriptSerializer();

                return new
                {
                    dataSourceMonthlyResume = string.IsNullOrEmpty(dataSourceMonthlyResume) ? new object[0] : serializer.DeserializeObject("[" + dataSourceMonthlyResume + "]")
                };
            }
            catch (Exception ex)
            {
                Log.Error("Error in GetMonthlyResumeData", ex);
                return null;
            }
        }

        /// <summary>
        /// Gets only performance indicators data for dynamic updates
        /// </summary>
        /// <param name="datePerformanceIndicators">Month date to get performance indicators for</param>
        /// <param name="yearPerformanceChart">Year to get performance data for</param>
        /// <returns>JavaScript-compatible performance indicators data</returns>
        public object GetPerformanceIndicatorsData(DateTime datePerformanceIndicators, int yearPerformanceChart)
        {
            // Rebuilds only the performance field with the selection already in session, and
            // returns null on failure.
            try
            {
                // Update only performance indicators data
                buildDataSourcePerformanceIndicators(datePerformanceIndicators, yearPerformanceChart);

                // Convert JSON strings to proper JSON objects
                JavaScriptSerializer serializer = new JavaScriptSerializer();

                return new
                {
                    dataSourcePerformanceIndicators = string.IsNullOrEmpty(dataSourcePerformanceIndicators) ? null : serializer.DeserializeObject(dataSourcePerformanceIndicators)
                };
            }
            catch (Exception ex)
            {
                Log.Error("Error in GetPerformanceIndicatorsData", ex);
                return null;
            }
        }

        /// <summary>
        /// Gets only vacation data for dynamic updates
        /// </summary>
        /// <param name="yearVacation">Year to get vacation data for</param>
        /// <returns>JavaScript-compatible vacation data</returns>
        public object GetVacationData(int yearVacation)
        {
            // Rebuilds only the vacation field with the selection already in session, and returns
            // null on failure.
            try
            {
                // Update only vacation data
                buildDataSourceVacation(yearVacation);

                // Convert JSON strings to proper JSON objects
                JavaScriptSerializer serializer = new JavaScriptSerializer();

                return new
                {
                    dataSourceVacation = string.IsNullOrEmpty(dataSourceVacation) ? null : serializer.DeserializeObject(dataSourceVacation)
                };
            }
            catch (Exception ex)
            {
                Log.Error("Error in GetVacationData", ex);
                return null;
            }
        }

        /// <summary>
        /// Gets only weekly report data for dynamic updates
        /// </summary>
        /// <param name="weekWeeklyReport">Week number</param>
        /// <param name="yearWeeklyReport">Year</param>
        /// <returns>JavaScript-compatible weekly report data</returns>
        public object GetWeeklyReportData(int weekWeeklyReport, int yearWeeklyReport)
        {
            // Rebuilds only the weekly field; a week or year of 0 falls back to the current
            // Sunday-based week.
            try
            {
                // Update only weekly report data
                buildDataSourceWeeklyReport(weekWeeklyReport, yearWeeklyReport);

                // Convert JSON strings to proper JSON objects
                JavaScriptSerializer serializer = new JavaScriptSerializer();

                return new
                {
                    dataSourceWeeklyReport = string.IsNullOrEmpty(dataSourceWeeklyReport) ? null : serializer.DeserializeObject(dataSourceWeeklyReport)
                };
            }
            catch (Exception ex)
            {
                Log.Error("Error in GetWeeklyReportData", ex);
                return null;
            }
        }

        /// <summary>
        /// Lists every enabled employee, ordered by name, as ID and escaped Name pairs. A failure
        /// is logged and keeps the entries appended before it.
        /// </summary>
        public void buildDataSourceDateTimeDropdown()
        {
            dataSourceDateTimeDropdown = string.Empty;

            try
            {
                // The separator test on the fragment puts commas only between entries.
                foreach (time.track.logic.Dtos.EmployeeAggregateDto e in TimeTrackLogic.Logic.EmployeeDetails.EmployeeEnabledList.OrderBy(x => x.Employee.Name).ToList())
                {
                    if (!string.IsNullOrEmpty(dataSourceDateTimeDropdown))
                        dataSourceDateTimeDropdown += ", ";

                    string name = e.Employee.Name.Replace("\n", "").Replace("\t", "").Replace("\r", "").Replace("\r\n", "");

                    dataSourceDateTimeDropdown += "{\"ID\": \"" + e.Employee.IdEmployees.ToString() + "\", \"Name\": \"" + HttpUtility.JavaScriptStringEncode(name) + "\"}";
                }
            }
            catch (Exception ex)
            {
                Log.Error("", ex);
            }
        }

#endregion
    }
}
