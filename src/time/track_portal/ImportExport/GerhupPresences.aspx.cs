/*
 * Builds a table of presence rows for a chosen date range and set of employees, shows it in a grid
 * and exports it as an Excel workbook for download. A consult resets the session-held table and
 * reads the selected employees. For each day in the work summary it then adds rows, either for
 * movements that fall outside the shift's bounds or for paired movements, and finally adds the
 * absences flagged to count as presence. The table lives in session state, so later postbacks
 * rebind the grid from it, and the create-file handler exports whatever the last consult produced.
 * Initial page views, consults and exports also write audit entries in four languages.
 */
using System.Data;
using Shared = time.track.logic.Shared;
using time.track.logic.Resources.Localization;
using DevExpress.Web;
using System;
using System.Linq;
using DevExpress.Data;
using System.Web.UI;
using System.IO;
using DevExpress.XtraReports.UI;


namespace time.track_portal.ImportExport
{
    public class GerhupPresences : BasePageExtended
    {
        /// <summary>
        /// Result table kept in session under this key, so it survives postbacks. It is null until
        /// an initial load or a consult builds it, and BuildFinalTable replaces it with a new empty
        /// table.
        /// </summary>
        public DataTable _finalresult34 { get { return (DataTable)Session["_finalresult34"]; } set { Session.Add("_finalresult34", value); } }
        /// <summary>
        /// Selected employees as returned by SelectionTree.GetSelectedIdEmployeesList, passed
        /// unchanged to both queries in ButtonImport_Click.
        /// </summary>
        public string listEmployees { get { return (string)Session["listEmployees"]; } set { Session.Add("listEmployees", value); } }
        protected UpdatePanel UpdatePanel1;
        protected ASPxImage PageHeaderImage;
        protected ASPxLabel PageHeaderLabel;
        protected ASPxButton ButtonImport;
        protected ASPxLabel ASPxLabel2;
        protected SelectionTree SelectionTree;
        protected ASPxLabel ASPxLabel5;
        protected ASPxDateEdit ASPxDateEdit1;
        protected ASPxLabel ASPxLabel1;
        protected ASPxDateEdit ASPxDateEdit2;
        protected ASPxCheckBox ASPxCheckBoxDiscount;
        protected ASPxGridView ASPxGridView1;
        protected ASPxButton ButtonCreate;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Access counts as allowed when the portal runs in the cloud or the licence enables
            // the exportation module. A null TimeTrackLogic makes both tests false, and the page
            // stops processing whenever the check returns false.
            if (!ValidateUserAccess(null, (TimeTrackLogic?.IsCloud() ?? false) || TimeTrackLogic?.fLicence?.ModuleExportation == true))
                return;

            loadLanguageResources();
            // Cleared on every request, including the consult postback. Click handlers run after
            // Page_Load, so ButtonImport_Click must call loadData before querying, or the queries
            // receive an empty string.
            listEmployees = "";

            if (!IsCallback && !IsPostBack)
            {
                // Prefills the date range from the filters that the last consult stored on the
                // employee details.
                ASPxDateEdit1.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
                ASPxDateEdit2.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;
                var auditOperationpt = string.Format(Shared.Rm_GetString("ViewPage", "PT"), Shared.Rm_GetString("GerhupPresences", "PT"));
                var auditOperationen = string.Format(Shared.Rm_GetString("ViewPage", "EN"), Shared.Rm_GetString("GerhupPresences", "EN"));
                var auditOperationfr = string.Format(Shared.Rm_GetString("ViewPage", "FR"), Shared.Rm_GetString("GerhupPresences", "FR"));
                var auditOperationes = string.Format(Shared.Rm_GetString("ViewPage", "ES"), Shared.Rm_GetString("GerhupPresences", "ES"));
                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", auditOperationpt, auditOperationen, auditOperationfr, auditOperationes, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
                LoadInitialData();
            }
            else
            {
                // On postbacks and callbacks the grid is rebound from the session table, so it
                // keeps its rows without running the queries again.
                if (_finalresult34 != null)
                {
                    ASPxGridView1.DataSource = _finalresult34;
                    ASPxGridView1.DataBind();
                }
            }
        }

        private void loadLanguageResources()
        {
            UpdateBreadcrumbText(Resx.ImportExport, Resx.GerhupPresences);
            SetActiveMenuItems("ParentImportExport", "GerhupPresences");
            ConfigureGridResources(ASPxGridView1);

            PageHeaderLabel.Text = Resx.GerhupPresences;
            ASPxLabel1.Text = Resx.EndDate + ":";
            ASPxLabel5.Text = Resx.StartDate + ":";
            ASPxLabel2.Text = Resx.Employees + ":";

            ButtonImport.Text = Resx.Consult;
            ButtonCreate.Text = Resx.CreateFile;
            ASPxCheckBoxDiscount.Text = Resx.ExportExtraFields;
        }

        private void LoadInitialData()
        {
            BuildFinalTable();
        }

        /// <summary>
        /// Replaces the session table with a new empty one holding the eleven string columns. Every
        /// row writer below fills these columns by name and BuildConfFile1 reads them by name, so
        /// renaming a column here means changing both.
        /// </summary>
        private void BuildFinalTable()
        {
            _finalresult34 = new DataTable();
            _finalresult34.Rows.Clear();
            _finalresult34.Columns.Clear();
            _finalresult34.Columns.Add("professionalSituation", typeof(string));
            _finalresult34.Columns.Add("beginDate", typeof(string));
            _finalresult34.Columns.Add("endDate", typeof(string));
            _finalresult34.Columns.Add("code", typeof(string));
            _finalresult34.Columns.Add("hours", typeof(string));
            _finalresult34.Columns.Add("beginTime", typeof(string));
            _finalresult34.Columns.Add("endTime", typeof(string));
            _finalresult34.Columns.Add("compensation", typeof(string));
            _finalresult34.Columns.Add("fundament", typeof(string));
            _finalresult34.Columns.Add("name", typeof(string));
            _finalresult34.Columns.Add("comments", typeof(string));
        }

        protected void ButtonImport_Click(object sender, EventArgs e)
        {
            // Equal dates are accepted; only an end date earlier than the start date is rejected,
            // before anything is stored or queried.
            if (ASPxDateEdit2.Date < ASPxDateEdit1.Date)
            {
                ShowAlertBox(Resx.TheStartDateMayNotExceedTheEndDate, "Error", "");
                return;
            }

            // Stored so the next initial page load prefills the same range.
            TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters = ASPxDateEdit1.Date;
            TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters = ASPxDateEdit2.Date;

            // If anything in this block throws, the catch logs the error, resets the table to
            // empty and rebinds the grid. A later export then sees no rows and reports that the
            // table has no data.
            try
            {
                // Order matters: the table is reset first so repeated consults do not append to
                // old rows, and loadData must come next because Page_Load blanked listEmployees.
                BuildFinalTable();
                loadData();

                // The end bound covers the whole last day: an end date of 31.01 becomes 31.01
                // 23:59:59, because midnight of the next day minus one second is passed.
                var tb = TimeTrackLogic.Logic.DbMethods.GetWorkResume(ASPxDateEdit1.Date.Date, ASPxDateEdit2.Date.Date.AddDays(1).AddSeconds(-1), "", listEmployees, false, false, true, true, false, false);

                if (tb != null && tb.Rows.Count > 0)
                {
                    for (int i = 0; i < tb.Rows.Count; i++)
                    {
                        // Data
                        DateTime pdate = Convert.ToDateTime(tb.Rows[i]["date"]);
                        var idEmployee = tb.Rows[i]["idEmployee"].ToString();
                        string dateSt = pdate.ToString("dd.MM.yyyy");
                        // Both dates are the worked day, so movement rows always carry the same
                        // begin and end date.
                        string dateEdIni = pdate.ToString("dd.MM.yyyy");
                        string horasA = "";
                        string horasB = "";
                        string motivoErro = tb.Rows[i]["validationObs"].ToString();
                        // Left-pads the code with zeros to at least four characters: "7" becomes
                        // "0007", while "12345" is left unchanged.
                        while (motivoErro.Length < 4)
                        {
                            motivoErro = "0" + motivoErro;
                        }
                        var compensation = tb.Rows[i]["compensation"].ToString();
                        var fundament = tb.Rows[i]["fundament"].ToString();

                        // A holiday sends the day to the pairing branch below even when shift
                        // information exists.
                        bool isHoliday = TimeTrackLogic.Logic.Core.GetHolidayFromWorkResume(tb.Rows[i], pdate, idEmployee);

                        DataTable shiftInfo = new DataTable();
                        // Returns the day's movements and fills shiftInfo with the shift rows;
                        // only the first shift row is used below.
                        var result = TimeTrackLogic.Logic.Core.GetMovimentsFromDate(pdate, idEmployee, true, DateTime.Now, DateTime.Now, DateTime.Now, false, ref shiftInfo);
                        // With a shift on a non-holiday day, rows are written only for time
                        // outside the shift bounds. Otherwise every completed pair of movements
                        // becomes a row.
                        if (shiftInfo != null && shiftInfo.Rows.Count > 0 && !isHoliday)
                        {
                            DateTime shiftStartHour = Convert.ToDateTime(shiftInfo.Rows[0]["entryHour"]);
                            // Shift times come back as full date-time values, but only the time of
                            // day is used. Here that time is moved onto the worked day (an end
                            // before the start goes onto the next day) so it can be compared with
                            // the movement timestamps.
                            shiftStartHour = new DateTime(pdate.Year, pdate.Month, pdate.Day, shiftStartHour.Hour, shiftStartHour.Minute, shiftStartHour.Second);
                            DateTime shiftEndHour = Convert.ToDateTime(shiftInfo.Rows[0]["exitHour"]);
                            shiftEndHour = new DateTime(pdate.Year, pdate.Month, pdate.Day, shiftEndHour.Hour, shiftEndHour.Minute, shiftEndHour.Second);
                            if (shiftEndHour < shiftStartHour)
                                shiftEndHour = shiftEndHour.AddDays(1);

                            // Without the tolerance parameter, the bounds equal the shift start
                            // and end exactly.
                            DateTime shiftStartHourWithTolerance = shiftStartHour;
                            DateTime shiftEndHourWithTolerance = shiftEndHour;

                            if (TimeTrackLogic.Logic.Parameters.ParametersDto.ExtraHoursDiscountTolerancePeriod)
                            {
                                DateTime startTolerance = Convert.ToDateTime(shiftInfo.Rows[0]["startEntryHour"]);
                                DateTime exitTolerance = Convert.ToDateTime(shiftInfo.Rows[0]["stopExitHour"]);

                                // The tolerance columns are read only for their time of day. With
                                // a shift of 08:00 to 17:00, a start tolerance of 00:15 and an
                                // exit tolerance of 00:30, the bounds become 07:45 and 17:30.
                                shiftStartHourWithTolerance = shiftStartHourWithTolerance.AddHours(-startTolerance.Hour).AddMinutes(-startTolerance.Minute).AddSeconds(-startTolerance.Second);
                                shiftEndHourWithTolerance = shiftEndHourWithTolerance.AddHours(exitTolerance.Hour).AddMinutes(exitTolerance.Minute).AddSeconds(exitTolerance.Second);
                            }

                            // Rebuilds the start bound on the worked day from its time of day alone,
                            // dropping any day change caused by the tolerance. For example, 00:10
                            // minus 00:30 becomes 23:40 of the same date. The end bound keeps its
                            // own date, so an end past midnight stays on the next day.
                            shiftStartHourWithTolerance = new DateTime(pdate.Year, pdate.Month, pdate.Day, shiftStartHourWithTolerance.Hour, shiftStartHourWithTolerance.Minute, shiftStartHourWithTolerance.Second);
                            shiftEndHourWithTolerance = new DateTime(shiftEndHourWithTolerance.Year, shiftEndHourWithTolerance.Month, shiftEndHourWithTolerance.Day, shiftEndHourWithTolerance.Hour, shiftEndHourWithTolerance.Minute, shiftEndHourWithTolerance.Second);

                            foreach (DataRow rwMoviment in result.Rows)
                            {
                                DateTime movimentDate = Convert.ToDateTime(rwMoviment["date"]);

                                // For the two movement types listed here, a movement earlier than
                                // the widened start gives a row from the movement time to the real
                                // shift start. With the example bounds, a movement at 07:30 yields
                                // 07:30 to 08:00, while one at 07:50 yields nothing.
                                if ((rwMoviment["movimentType"].ToString() == "efbee471-0088-4938-b963-2d3ef7b63a55" || rwMoviment["movimentType"].ToString() == "47dbbf47-5a16-4c7b-85eb-f85f88e83cce") && movimentDate < shiftStartHourWithTolerance)
                                {
                                    horasA = movimentDate.ToString("HH:mm");
                                    horasB = shiftStartHour.ToString("HH:mm");

                                    // The new row's index is the current row count, taken before
                                    // Rows.Add appends an empty row at that index. Skipped
                                    // movements add nothing, so the next movement takes the same
                                    // index.
                                    int rowInsert = _finalresult34.Rows.Count;

                                    // A span that starts and ends in the same minute is dropped.
                                    // The two type checks use different strings, so continue skips
                                    // no other match for this movement.
                                    if (horasA == horasB)
                                        continue;

                                    _finalresult34.Rows.Add();

                                    _finalresult34.Rows[rowInsert]["professionalSituation"] = tb.Rows[i]["numberProfessionalSituation"];
                                    _finalresult34.Rows[rowInsert]["beginDate"] = dateSt;
                                    _finalresult34.Rows[rowInsert]["endDate"] = dateEdIni;
                                    _finalresult34.Rows[rowInsert]["code"] = motivoErro;
                                    _finalresult34.Rows[rowInsert]["hours"] = "";
                                    _finalresult34.Rows[rowInsert]["beginTime"] = horasA;
                                    _finalresult34.Rows[rowInsert]["endTime"] = horasB;
                                    _finalresult34.Rows[rowInsert]["compensation"] = compensation;
                                    _finalresult34.Rows[rowInsert]["fundament"] = fundament;
                                    _finalresult34.Rows[rowInsert]["name"] = tb.Rows[i]["emplName"];
                                    _finalresult34.Rows[rowInsert]["comments"] = "";
                                }

                                // A movement of these types later than the widened end gives a row
                                // from the real shift end to the movement time. With an end of
                                // 17:00 widened to 17:30, a movement at 18:10 yields 17:00 to
                                // 18:10.
                                if ((rwMoviment["movimentType"].ToString() == "537680e4-965b-4464-a75d-9571fca36bb5" || rwMoviment["movimentType"].ToString() == "15fdeb65-f005-4af2-bce3-b65007b2044a") && movimentDate > shiftEndHourWithTolerance)
                                {
                                    horasA = shiftEndHour.ToString("HH:mm");
                                    horasB = movimentDate.ToString("HH:mm");

                                    int rowInsert = _finalresult34.Rows.Count;

                                    if (horasA == horasB)
                                        continue;
                                    
                                    _finalresult34.Rows.Add();

                                    _finalresult34.Rows[rowInsert]["professionalSituation"] = tb.Rows[i]["numberProfessionalSituation"];
                                    _finalresult34.Rows[rowInsert]["beginDate"] = dateSt;
                                    _finalresult34.Rows[rowInsert]["endDate"] = dateEdIni;
                                    _finalresult34.Rows[rowInsert]["code"] = motivoErro;
                                    _finalresult34.Rows[rowInsert]["hours"] = "";
                                    _finalresult34.Rows[rowInsert]["beginTime"] = horasA;
                                    _finalresult34.Rows[rowInsert]["endTime"] = horasB;
                                    _finalresult34.Rows[rowInsert]["compensation"] = compensation;
                                    _finalresult34.Rows[rowInsert]["fundament"] = fundament;
                                    _finalresult34.Rows[rowInsert]["name"] = tb.Rows[i]["emplName"];
                                    _finalresult34.Rows[rowInsert]["comments"] = "";
                                }
                            }
                        }
                        else
                        {
                            // Pairs movements in the order GetMovimentsFromDate returns them; the
                            // initial Now values are never written, because a row needs both flags
                            // set.
                            DateTime entry = DateTime.Now;
                            DateTime exit = DateTime.Now;
                            bool hasExit = false;
                            bool hasEntry = false;
                            foreach (DataRow rwMoviment in result.Rows)
                            {
                                // A movement of these types sets the pending entry and cancels any
                                // pending exit. With two such movements at 09:00 and 09:05
                                // followed by one of the other group at 12:00, the row is 09:05 to
                                // 12:00, since the later one overwrites the earlier.
                                if (rwMoviment["movimentType"].ToString() == "e1129b5a-e175-4e50-8a4c-01a4f89d5a53" || rwMoviment["movimentType"].ToString() == "efbee471-0088-4938-b963-2d3ef7b63a55" || rwMoviment["movimentType"].ToString() == "47dbbf47-5a16-4c7b-85eb-f85f88e83cce")
                                {
                                    entry = Convert.ToDateTime(rwMoviment["date"]);
                                    hasExit = false;
                                    hasEntry = true;
                                }
                                else if (rwMoviment["movimentType"].ToString() == "537680e4-965b-4464-a75d-9571fca36bb5" || rwMoviment["movimentType"].ToString() == "0570cc01-35b1-4060-a64b-dc047fcb5276" || rwMoviment["movimentType"].ToString() == "15fdeb65-f005-4af2-bce3-b65007b2044a")
                                {
                                    exit = Convert.ToDateTime(rwMoviment["date"]);
                                    hasExit = true;
                                }

                                // A row is written only once an exit completes a pair. After
                                // writing, the flags are cleared so the same exit or entry is not
                                // paired twice.
                                if (!hasExit || !hasEntry)
                                    continue;

                                hasExit = false;
                                hasEntry = false;

                                horasA = entry.ToString("HH:mm");
                                horasB = exit.ToString("HH:mm");

                                int rowInsert = _finalresult34.Rows.Count;

                                if (horasA == horasB)
                                    continue;

                                _finalresult34.Rows.Add();

                                _finalresult34.Rows[rowInsert]["professionalSituation"] = tb.Rows[i]["numberProfessionalSituation"];
                                _finalresult34.Rows[rowInsert]["beginDate"] = dateSt;
                                _finalresult34.Rows[rowInsert]["endDate"] = dateEdIni;
                                _finalresult34.Rows[rowInsert]["code"] = motivoErro;
                                _finalresult34.Rows[rowInsert]["hours"] = "";
                                _finalresult34.Rows[rowInsert]["beginTime"] = horasA;
                                _finalresult34.Rows[rowInsert]["endTime"] = horasB;
                                _finalresult34.Rows[rowInsert]["compensation"] = compensation;
                                _finalresult34.Rows[rowInsert]["fundament"] = fundament;
                                _finalresult34.Rows[rowInsert]["name"] = tb.Rows[i]["emplName"];
                                _finalresult34.Rows[rowInsert]["comments"] = "";
                            }
                        }
                    }
                }

                // Absences use the same whole-day end bound as the work summary.
                var absences = TimeTrackLogic.Logic.DbMethods.GetEmployeesAbsencesByList(listEmployees, ASPxDateEdit1.Date.Date, ASPxDateEdit2.Date.Date.AddDays(1).AddSeconds(-1), true);

                if (absences != null && absences.Rows.Count > 0)
                {
                    // Only absences whose countAsPresence equals 1 become rows; their begin and
                    // end dates come from the absence itself, not from a single worked day.
                    var countAsPresences = absences.Select("countAsPresence = 1");

                    for (int i = 0; i < countAsPresences.Length; i++)
                    {
                        int rowInsert = _finalresult34.Rows.Count;

                        int hours = Convert.ToInt32(countAsPresences[i]["hours"]);
                        int minutes = Convert.ToInt32(countAsPresences[i]["minutes"]);

                        DateTime dateStart = Convert.ToDateTime(countAsPresences[i]["startDate"]);
                        DateTime dateEnd = Convert.ToDateTime(countAsPresences[i]["endDate"]);

                        string startDate = dateStart.ToString("dd.MM.yyyy");
                        string endDate = dateEnd.ToString("dd.MM.yyyy");
                        string horasA = dateStart.ToString("HH:mm");
                        string horasB = dateEnd.ToString("HH:mm");

                        // An absence of exactly 6 or 7 hours with 0 minutes is written without
                        // begin and end times; any other duration keeps its HH:mm times.
                        if (hours == 6 || hours == 7)
                        {
                            if (minutes == 0)
                            {
                                horasA = "";
                                horasB = "";
                            }
                        }

                        var codeReason = countAsPresences[i]["codereason"].ToString();

                        while (codeReason.Length < 4)
                        {
                            codeReason = "0" + codeReason;
                        }

                        // A row is written when both times were blanked or the times differ. With
                        // 7 hours and 0 minutes the times are blank and the row is kept, while a
                        // 2-hour absence whose start and end both format as 00:00 is dropped.
                        if ((horasA == "" && horasB == "") || (horasA != horasB))
                        {
                            _finalresult34.Rows.Add();

                            _finalresult34.Rows[rowInsert]["professionalSituation"] = countAsPresences[i]["numberProfessionalSituation"];
                            _finalresult34.Rows[rowInsert]["beginDate"] = startDate;
                            _finalresult34.Rows[rowInsert]["endDate"] = endDate;
                            _finalresult34.Rows[rowInsert]["code"] = codeReason;
                            _finalresult34.Rows[rowInsert]["hours"] = "";
                            _finalresult34.Rows[rowInsert]["beginTime"] = horasA;
                            _finalresult34.Rows[rowInsert]["endTime"] = horasB;
                            // Absence rows carry no compensation or fundament, but they take their
                            // comments from the absence.
                            _finalresult34.Rows[rowInsert]["compensation"] = "";
                            _finalresult34.Rows[rowInsert]["fundament"] = "";
                            _finalresult34.Rows[rowInsert]["name"] = countAsPresences[i]["emplName"];
                            _finalresult34.Rows[rowInsert]["comments"] = countAsPresences[i]["comments"];
                        }
                    }
                }

                // The audit text includes the selection tree's displayed text and the two date
                // edits' raw text.
                string auditOperationpt = string.Format(Shared.Rm_GetString("ConsultMoviments", "PT"), Shared.Rm_GetString("GerhupPresences", "PT"), SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
                string auditOperationen = string.Format(Shared.Rm_GetString("ConsultMoviments", "EN"), Shared.Rm_GetString("GerhupPresences", "EN"), SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
                string auditOperationfr = string.Format(Shared.Rm_GetString("ConsultMoviments", "FR"), Shared.Rm_GetString("GerhupPresences", "FR"), SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
                string auditOperationes = string.Format(Shared.Rm_GetString("ConsultMoviments", "ES"), Shared.Rm_GetString("GerhupPresences", "ES"), SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", auditOperationpt, auditOperationen, auditOperationfr, auditOperationes, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

                ASPxGridView1.DataSource = _finalresult34;
                ASPxGridView1.DataBind();
            }
            catch (Exception ex) { time.track.utils.Shared.Log.Error("", ex); BuildFinalTable(); ASPxGridView1.DataSource = _finalresult34; ASPxGridView1.DataBind(); ShowAlertBox(Resx.ErrorProcessingInformation, "Error", ""); }
        }

        private void loadData()
        {
            // Reads the current tree selection; this is the only place listEmployees gets a
            // non-empty value.
            listEmployees = SelectionTree.GetSelectedIdEmployeesList();
        }

        protected void ButtonCreate_Click(object sender, EventArgs e)
        {
            // Exports only after a consult has produced rows; the check reads the session table,
            // so it reflects the last consult.
            if (_finalresult34.Rows.Count == 0)
            {
                ShowAlertBox(Resx.TheTableHasNoData, "Error", "");
                return;
            }

            BuildConfFile1();
        }

        /// <summary>
        /// Copies the session table into a new table with the export's column headers, saves it as
        /// a single-sheet workbook in a new folder under the downloads path, and opens its download
        /// URL in a new browser window.
        /// </summary>
        private void BuildConfFile1()
        {
            try
            {
                // The file and sheet names are fixed; each export gets its own folder in the
                // downloads folder, so exports do not overwrite each other.
                string fileName = "S02_002_Presencas_v1.0_TP.xlsx";
                string exportFolder = Guid.NewGuid().ToString("N");

                string path = System.IO.Path.Combine(TimeTrackLogic.DownloadsPath, exportFolder, fileName);
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                time.track.utils.Shared.Log.Debug("FileName: " + fileName);
                ClosedXML.Excel.XLWorkbook xLWorkbook = new ClosedXML.Excel.XLWorkbook();

                DataTable tb = new DataTable();

                // The nine base headers map by position to the first nine result columns; Tabular
                // order must match the value order passed to Rows.Add below.
                tb.Columns.Add("Sit.Prof", typeof(string));
                tb.Columns.Add("Início", typeof(string));
                tb.Columns.Add("Real", typeof(string));
                tb.Columns.Add("GeRHuP", typeof(string));
                tb.Columns.Add("Hora de ausência", typeof(string));
                tb.Columns.Add("Inicio", typeof(string));
                tb.Columns.Add("Fim", typeof(string));
                tb.Columns.Add("Tipo compensação", typeof(string));
                tb.Columns.Add("Fundamento", typeof(string));

                // When checked, the export gains the name and comments columns, and every row then
                // supplies eleven values instead of nine.
                if (ASPxCheckBoxDiscount.Checked)
                {
                    tb.Columns.Add("Nome", typeof(string));
                    tb.Columns.Add("Justificação", typeof(string));
                }

                for (int i = 0; i < _finalresult34.Rows.Count; i++)
                {
                    if (ASPxCheckBoxDiscount.Checked)
                    {
                        tb.Rows.Add(_finalresult34.Rows[i]["professionalSituation"].ToString(),
                                    _finalresult34.Rows[i]["beginDate"].ToString(),
                                    _finalresult34.Rows[i]["endDate"].ToString(),
                                    _finalresult34.Rows[i]["code"].ToString(),
                                    _finalresult34.Rows[i]["hours"].ToString(),
                                    _finalresult34.Rows[i]["beginTime"].ToString(),
                                    _finalresult34.Rows[i]["endTime"].ToString(),
                                    _finalresult34.Rows[i]["compensation"].ToString(),
                                    _finalresult34.Rows[i]["fundament"].ToString(),
                                    _finalresult34.Rows[i]["name"].ToString(),
                                    _finalresult34.Rows[i]["comments"].ToString());
                    }
                    else
                    {
                        tb.Rows.Add(_finalresult34.Rows[i]["professionalSituation"].ToString(),
                                    _finalresult34.Rows[i]["beginDate"].ToString(),
                                    _finalresult34.Rows[i]["endDate"].ToString(),
                                    _finalresult34.Rows[i]["code"].ToString(),
                                    _finalresult34.Rows[i]["hours"].ToString(),
                                    _finalresult34.Rows[i]["beginTime"].ToString(),
                                    _finalresult34.Rows[i]["endTime"].ToString(),
                                    _finalresult34.Rows[i]["compensation"].ToString(),
                                    _finalresult34.Rows[i]["fundament"].ToString());
                    }
                }

                // ClosedXML creates the worksheet from the DataTable, using the column names as
                // the header row, and then widens every column to fit its contents.
                xLWorkbook.Worksheets.Add(tb, "S02_002_Presencas_v1.0_TP");
                xLWorkbook.Worksheet(1).Columns().AdjustToContents();
    
                xLWorkbook.SaveAs(path);
                FileInfo file = new FileInfo(path);

                // The download URL is built from the same folder name and file name used for the
                // saved path, so the two must stay in step.
                if (file.Exists)
                {
                    string downloadUrl = TimeTrackLogic.DownloadsUrl + exportFolder + "/" + file.Name;

                    System.Web.UI.ScriptManager.RegisterStartupScript(this, GetType(), "OpenWindow", "window.open('" + downloadUrl + "','_blank');", true);
                }

                var auditOperationpt = string.Format(Shared.Rm_GetString("ExportFilesIntegration", "PT"), Shared.Rm_GetString("GerhupPresences", "PT"));
                var auditOperationen = string.Format(Shared.Rm_GetString("ExportFilesIntegration", "EN"), Shared.Rm_GetString("GerhupPresences", "EN"));
                var auditOperationfr = string.Format(Shared.Rm_GetString("ExportFilesIntegration", "FR"), Shared.Rm_GetString("GerhupPresences", "FR"));
                var auditOperationes = string.Format(Shared.Rm_GetString("ExportFilesIntegration", "ES"), Shared.Rm_GetString("GerhupPresences", "ES"));
                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", auditOperationpt, auditOperationen, auditOperationfr, auditOperationes, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

                ShowAlertBox(Resx.FileCreatedSuccess, "Success", "");
            }
            catch (Exception ex)
            {
                // Any failure while building, saving or auditing shows the error alert; no partial
                // success message is shown, because the success alert is the last step of the try
                // block.
                ShowAlertBox(Resx.ErrorCreatingFile, "Error", "");
                time.track.utils.Shared.Log.Error("", ex);
            }
        }
    }
}
