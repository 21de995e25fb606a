/*
 * Builds a fixed-width text export of extra hours and absence hours per employee for WinGSL. Two
 * DataTables with the same columns live in session. ButtonImport_Click clears them, fills them
 * through loadData and AddEmployeeExtraHoursAndAbsences for the employees picked in SelectionTree,
 * and binds _finalresult4 to the grid. Because every postback rebinds the grid from that session
 * table, ButtonCreate_Click can later read the grid's data source, and BuildConfFile1 writes one
 * line per row and opens the file in a new window. The handlers expect the tables that
 * BuildFinalTable creates on a first load.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DataLayer;
using time.track.logic;
using time.track.logic.Dtos;
using Localization = time.track.logic.Resources.Localization.Resx;
using Utils = time.track.utils.Shared;
using File = System.IO.File;

namespace time.track_portal.ImportExport
{
    public partial class WinGSL : BasePageExtended
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Validate user access
            if (!ValidateUserAccess(null, (TimeTrackLogic?.IsCloud() ?? false) || (TimeTrackLogic?.fLicence?.ModuleExportation ?? false)))
                return;

            // Load resources
            loadLanguageResources();

            // Handle initial page load
            if (!IsCallback && !IsPostBack)
            {
                // The range is restored from the filters saved by the last consult, so the user
                // sees the same period again.
                ASPxDateEdit1.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
                ASPxDateEdit2.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;

                var messagePortuguese = string.Format(Shared.Rm_GetString("ViewPage", "PT"), "WinGSL");
                var messageEnglish = string.Format(Shared.Rm_GetString("ViewPage", "EN"), "WinGSL");
                var messageFrench = string.Format(Shared.Rm_GetString("ViewPage", "FR"), "WinGSL");
                var messageSpanish = string.Format(Shared.Rm_GetString("ViewPage", "ES"), "WinGSL");

                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", messagePortuguese,
                    messageEnglish, messageFrench, messageSpanish, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(),
                    "Portal");

                // Creates empty session tables. The grid is not bound here, so it stays empty
                // until the first consult.
                LoadInitialData();
            }
            else
            {
                // On postback the grid is rebound from _finalresult4, which the session keeps
                // from the first load and the last consult.
                if (_finalresult4 != null)
                {
                    ASPxGridView1.DataSource = _finalresult4;
                    ASPxGridView1.DataBind();
                }
            }
        }

        private void loadLanguageResources()
        {
            UpdateBreadcrumbText(Localization.ImportExport, "WinGSL");
            SetActiveMenuItems(nameof(A_MenuItems.ParentImportExport), nameof(A_PageItems.WinGSL));
            ConfigureGridResources(ASPxGridView1);
            PageHeaderLabel.Text = "WinGSL";
            ASPxLabel1.Text = Localization.EndDate + ":";
            ASPxLabel5.Text = Localization.StartDate + ":";
            ASPxLabel2.Text = Localization.Employees + ":";
            ButtonImport.Text = Localization.Consult;
            ButtonCreate.Text = Localization.CreateFile;
        }

        private void LoadInitialData()
        {
            BuildFinalTable();
        }

        /// <summary>
        /// Session-backed tables: each getter returns null when its key is absent, and Session.Add
        /// replaces any earlier table stored under the same key. _finalresult4 feeds the grid and
        /// the export, while _finalresultForm2 receives identical rows.
        /// </summary>
        public DataTable _finalresult4 { get { return (DataTable)Session["_finalresult4"]; } set { Session.Add("_finalresult4", value); } }
        public DataTable _finalresultForm2 { get { return (DataTable)Session["_finalresultForm2"]; } set { Session.Add("_finalresultForm2", value); } }
        private void BuildFinalTable()
        {
            // Both tables get the same seven columns. Every value except idColumn is stored as
            // text already formatted for the export line.
            _finalresult4 = new DataTable();
            _finalresult4.Columns.Add("idColumn", typeof(int));
            _finalresult4.Columns.Add("regType", typeof(string));
            _finalresult4.Columns.Add("ref", typeof(string));
            _finalresult4.Columns.Add("numFunc", typeof(string));
            _finalresult4.Columns.Add("year", typeof(string));
            _finalresult4.Columns.Add("month", typeof(string));
            _finalresult4.Columns.Add("nHoras", typeof(string));

            _finalresultForm2 = new DataTable();
            _finalresultForm2.Columns.Add("idColumn", typeof(int));
            _finalresultForm2.Columns.Add("regType", typeof(string));
            _finalresultForm2.Columns.Add("ref", typeof(string));
            _finalresultForm2.Columns.Add("numFunc", typeof(string));
            _finalresultForm2.Columns.Add("year", typeof(string));
            _finalresultForm2.Columns.Add("month", typeof(string));
            _finalresultForm2.Columns.Add("nHoras", typeof(string));
        }

        protected void ButtonImport_Click(object sender, EventArgs e)
        {
            // Equal dates pass. An end before the start is refused before the tables are cleared,
            // so the earlier results stay in the grid.
            if (ASPxDateEdit2.Date < ASPxDateEdit1.Date)
            {
                ShowAlertBox(Localization.TheStartDateMayNotExceedTheEndDate, "Error", "");
                return;
            }

            // Storing the range here lets the next first load of this page start from it.
            TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters = ASPxDateEdit1.Date;
            TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters = ASPxDateEdit2.Date;
            // Both tables are emptied so that a second consult does not add
            // rows on top of the earlier results.
            _finalresult4.Clear();
            _finalresultForm2.Clear();
            loadData();

            var messagePortuguese = string.Format(Shared.Rm_GetString("ConsultMoviments", "PT"),
                "WinGSL", SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
            var messageEnglish = string.Format(Shared.Rm_GetString("ConsultMoviments", "EN"), "WinGSL",
                SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
            var messageFrench = string.Format(Shared.Rm_GetString("ConsultMoviments", "FR"), "WinGSL",
                SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
            var messageSpanish = string.Format(Shared.Rm_GetString("ConsultMoviments", "ES"), "WinGSL",
                SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);

            TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", messagePortuguese,
                messageEnglish, messageFrench, messageSpanish, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(),
                "Portal");

            // An empty result shows the informational alert and is still bound, which clears the
            // grid.
            if (_finalresult4.Rows.Count == 0)
                ShowAlertBox(Localization.NoDataToDisplayCheckIfHaveCodesParameterized, "Info", "");

            ASPxGridView1.DataSource = _finalresult4;
            ASPxGridView1.DataBind();
        }

        private void loadData()
        {
            // Employees are processed in the order SelectionTree returns them, so each employee's
            // rows sit together.
            IList<EmployeeReportDto> employees = SelectionTree.GetSelectedNodesReport();

            foreach (var selectedEmployee in employees)
            {
                AddEmployeeExtraHoursAndAbsences(selectedEmployee.IdEmployees.ToString());
            }

            DataRow[] sortedRows = _finalresultForm2.Clone().Select("", "numFunc ASC");
            foreach (DataRow _finalresultForm2Row in sortedRows)
            { 
                _finalresultForm2.Rows.Add(_finalresultForm2Row.ItemArray);
            }

        }

        private void AddEmployeeExtraHoursAndAbsences(string idEmployee)
        {
            // count numbers the rows of one employee and restarts at 0 on every call, so idColumn
            // values repeat across employees.
            int count = 0;
            // The end bound becomes 23:59:59 of the picked end day, because the time is stripped,
            // one day is added and one second is taken off, so the whole last day counts. The
            // start is used as picked.
            var dt = TimeTrackLogic.Logic.DbMethods.GetWorkResume(ASPxDateEdit1.Date, ASPxDateEdit2.Date.Date.AddDays(1).AddSeconds(-1), idEmployee, "", false, false, true, true, false, false);

            if (dt != null && dt.Rows.Count > 0)
            {
                // At most one H row is written per employee, summing every row returned for the
                // range. Its number, year and month come from the first returned row.
                _finalresult4.Rows.Add();
                _finalresult4.Rows[_finalresult4.Rows.Count - 1]["idColumn"] = count;
                _finalresult4.Rows[_finalresult4.Rows.Count - 1]["regType"] = "H";
                _finalresult4.Rows[_finalresult4.Rows.Count - 1]["ref"] = "HE ";
                // Format #0000 pads to at least four digits: 27 becomes 0027, while 12345 stays
                // 12345.
                _finalresult4.Rows[_finalresult4.Rows.Count - 1]["numFunc"] = Convert.ToInt32(dt.Rows[0]["number"]).ToString("#0000");
                var dateRefDay = Convert.ToDateTime(dt.Rows[0]["date"]);
                _finalresult4.Rows[_finalresult4.Rows.Count - 1]["year"] = dateRefDay.Year.ToString();
                string month = "";
                // The month is zero-padded to two characters: 3 gives 03, 11 stays 11.
                if (dateRefDay.Month < 10) month += "0";
                month += dateRefDay.Month.ToString();
                _finalresult4.Rows[_finalresult4.Rows.Count - 1]["month"] = month;
                double hoursIndexMonth = 0.0;
                for (int j = 0; j < dt.Rows.Count; j++)
                {
                    // Only the time-of-day part of each extraHours value is used, so any day part
                    // is dropped and each row adds less than 24 hours.
                    var tempObj = Convert.ToDateTime(dt.Rows[j]["extraHours"]);
                    TimeSpan hourTime = new TimeSpan(tempObj.Hour, tempObj.Minute, tempObj.Second);

                    hoursIndexMonth += hourTime.TotalHours;
                }
                // Example: rows of 01:30 and 02:15 sum to 3.75 hours, written as 003.75. The
                // decimal separator follows the current culture, and BuildConfFile1 turns a comma
                // into a point.
                _finalresult4.Rows[_finalresult4.Rows.Count - 1]["nHoras"] = hoursIndexMonth.ToString("#000.00");


                // The same values go into _finalresultForm2 so both tables hold matching rows.
                _finalresultForm2.Rows.Add();
                _finalresultForm2.Rows[_finalresultForm2.Rows.Count - 1]["idColumn"] = count;
                _finalresultForm2.Rows[_finalresultForm2.Rows.Count - 1]["regType"] = "H";
                _finalresultForm2.Rows[_finalresultForm2.Rows.Count - 1]["ref"] = "HE ";
                _finalresultForm2.Rows[_finalresultForm2.Rows.Count - 1]["numFunc"] = Convert.ToInt32(dt.Rows[0]["number"]).ToString("#0000");
                _finalresultForm2.Rows[_finalresultForm2.Rows.Count - 1]["year"] = dateRefDay.Year.ToString();
                _finalresultForm2.Rows[_finalresultForm2.Rows.Count - 1]["month"] = month;
                _finalresultForm2.Rows[_finalresultForm2.Rows.Count - 1]["nHoras"] = hoursIndexMonth.ToString("#000.00");
                
                count++;
            }

            Dictionary<string, double> holidays = new Dictionary<string, double>();
            // Absences are read with the picked end date as given, without the end-of-day
            // extension used for the work resume above.
            var dtFaltasAjustes = TimeTrackLogic.Logic.DbMethods.GetEmployeeDatePeriodAbsencesAll(idEmployee, ASPxDateEdit1.Date, ASPxDateEdit2.Date, true);
            if (dtFaltasAjustes != null && dtFaltasAjustes.Rows.Count > 0)
                for (int j = 0; j < dtFaltasAjustes.Rows.Count; j++)
                {
                    string codeReason = dtFaltasAjustes.Rows[j]["codeReason"].ToString();

                    // Reason codes are right-padded with spaces to three characters, so F becomes
                    // F followed by two spaces. Longer codes are kept whole and make the line
                    // longer.
                    while (codeReason.Length < 3)
                        codeReason = codeReason + " ";

                    double hoursOrDays = 0;
                    // holidays keeps a running total per padded reason code, so several absences
                    // with one code end up in a single F row.
                    if (holidays.ContainsKey(codeReason))
                    {
                        hoursOrDays = holidays[codeReason];
                    }
                    else
                    {
                        holidays.Add(codeReason, 0);
                    }

                    // A record of one day or less counts its hours and minutes, while a longer
                    // record counts 8 hours per day. Example: code FJ with 4 h 30 min on one
                    // record and 3 days on another totals 4.5 + 24 = 28.5, written as 028.50.
                    if (Convert.ToInt32(dtFaltasAjustes.Rows[j]["numberDays"]) <= 1)
                    {
                        TimeSpan hourTime = new TimeSpan(Convert.ToInt32(dtFaltasAjustes.Rows[j]["hours"]), Convert.ToInt32(dtFaltasAjustes.Rows[j]["minutes"]), 0);
                        hoursOrDays += hourTime.TotalHours;
                    }
                    else
                    {
                        int nDays = Convert.ToInt32(dtFaltasAjustes.Rows[j]["numberDays"]);
                        hoursOrDays += nDays * 8;
                    }
                    holidays[codeReason] = hoursOrDays;
                }

            // One F row per reason code. With no absences the dictionary is empty and no F row is
            // added, so dtFaltasAjustes is only read below when it has rows.
            foreach (var key in holidays.Keys)
            {
                double holidayHours = holidays[key];

                _finalresult4.Rows.Add();
                _finalresult4.Rows[_finalresult4.Rows.Count - 1]["idColumn"] = count;
                _finalresult4.Rows[_finalresult4.Rows.Count - 1]["regType"] = "F";
                // Year, month and employee number for every F row come from the first absence row,
                // whatever code that row has.
                var dateRefDay = Convert.ToDateTime(dtFaltasAjustes.Rows[0]["startDate"]);
                _finalresult4.Rows[_finalresult4.Rows.Count - 1]["year"] = dateRefDay.Year.ToString();
                string month = "";
                if (dateRefDay.Month < 10) month += "0";
                month += dateRefDay.Month.ToString();
                _finalresult4.Rows[_finalresult4.Rows.Count - 1]["month"] = month;
                _finalresult4.Rows[_finalresult4.Rows.Count - 1]["ref"] = key;
                _finalresult4.Rows[_finalresult4.Rows.Count - 1]["numFunc"] = Convert.ToInt32(dtFaltasAjustes.Rows[0]["number"]).ToString("#0000");
                _finalresult4.Rows[_finalresult4.Rows.Count - 1]["nHoras"] = holidayHours.ToString("#000.00");


                // The same F row is mirrored into _finalresultForm2 with the same count.
                _finalresultForm2.Rows.Add();
                _finalresultForm2.Rows[_finalresultForm2.Rows.Count - 1]["idColumn"] = count;
                _finalresultForm2.Rows[_finalresultForm2.Rows.Count - 1]["regType"] = "F";
                _finalresultForm2.Rows[_finalresultForm2.Rows.Count - 1]["ref"] = key;
                _finalresultForm2.Rows[_finalresultForm2.Rows.Count - 1]["numFunc"] = Convert.ToInt32(dtFaltasAjustes.Rows[0]["number"]).ToString("#0000");
                _finalresultForm2.Rows[_finalresultForm2.Rows.Count - 1]["year"] = dateRefDay.Year.ToString();
                _finalresultForm2.Rows[_finalresultForm2.Rows.Count - 1]["month"] = month;
                _finalresultForm2.Rows[_finalresultForm2.Rows.Count - 1]["nHoras"] = holidayHours.ToString("#000.00"); ;

                
                count++;
            }
        }


        /// <summary>
        /// Export requires at least one row in the grid table from the last consult; with no rows an
        /// error is shown and nothing is written.
        /// </summary>
        protected void ButtonCreate_Click(object sender, EventArgs e)
        {
            if (_finalresult4.Rows.Count == 0)
            {
                ShowAlertBox(Localization.TheTableHasNoData, "Error", "");
                return;
            }
            BuildConfFile1();
        }

        private void BuildConfFile1()
        {
            try
            {
                StreamWriter W;
                var messagePortuguese = string.Format(Shared.Rm_GetString("ExportFilesIntegration", "PT"), "WinGSL");
                var messageEnglish = string.Format(Shared.Rm_GetString("ExportFilesIntegration", "EN"), "WinGSL");
                var messageFrench = string.Format(Shared.Rm_GetString("ExportFilesIntegration", "FR"), "WinGSL");
                var messageSpanish = string.Format(Shared.Rm_GetString("ExportFilesIntegration", "ES"), "WinGSL");

                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", messagePortuguese,
                    messageEnglish, messageFrench, messageSpanish, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(),
                    "Portal");

                // The name holds the current year and the unpadded month, so month 3 gives
                // WinGSL_, the year, _3.txt. File.CreateText overwrites an existing file, so a
                // second export in the same month replaces the first.
                string filename = "WinGSL_" + DateTime.Now.Year.ToString() + "_" + DateTime.Now.Month.ToString() + ".txt";

                string nomeEmpresa = "";
                try
                {
                    // The company name becomes a four-character prefix: AB is padded with two
                    // spaces and ABCDEF is cut to ABCD. Any exception here is swallowed, leaving
                    // the prefix as set so far. StringBuilder.Append adds nothing for a null
                    // string.
                    nomeEmpresa = TimeTrackLogic.Logic.Parameters.ParametersDto.CompanyName;
                    while (nomeEmpresa.Length < 4)
                        nomeEmpresa += " ";

                    if (nomeEmpresa.Length > 4)
                        nomeEmpresa = nomeEmpresa.Substring(0, 4);
                }
                catch { }

                string fullPathWServer = Path.Combine(TimeTrackLogic.DownloadsPath, filename);

                // Ensure the directory exists
                time.track.logic.Utils.EnsureDirectoryExists(fullPathWServer);
                W = File.CreateText(fullPathWServer);
                try
                {
                    StringBuilder TextLine = new StringBuilder();
                    // This is the session table bound during this request's Page_Load, so the file
                    // holds exactly the rows of the last consult.
                    DataTable result = (DataTable)ASPxGridView1.DataSource;

                    for (int i = 0; i < result.Rows.Count; i++)
                    {
                        // Fields are joined with no separators: prefix, employee number,
                        // four-digit year, two-digit month, type H or F, reference, hours, then
                        // eight zeros. Example: ACME, 0027, year, 03, H, HE plus a space, 003.75,
                        // 00000000.
                        TextLine.Append(nomeEmpresa);
                        TextLine.Append(result.Rows[i]["numFunc"].ToString());
                        TextLine.Append(result.Rows[i]["year"].ToString());
                        TextLine.Append(result.Rows[i]["month"].ToString());
                        TextLine.Append(result.Rows[i]["regType"].ToString());
                        TextLine.Append(result.Rows[i]["ref"].ToString());
                        // The hours text always gets a decimal point, whatever the server culture
                        // produced.
                        TextLine.Append(result.Rows[i]["nHoras"].ToString().Replace(',', '.'));
                        TextLine.Append("00000000");
                        W.WriteLine(TextLine);
                        // A new builder for each row keeps every record on its own line.
                        TextLine = new StringBuilder();
                    }

                    FileInfo file = new FileInfo(fullPathWServer);
                    if (file.Exists)
                    {
                        // The browser opens the file through a startup script pointing at
                        // DownloadsUrl plus the file name.
                        string downloadUrl = TimeTrackLogic.DownloadsUrl + file.Name;
                        ScriptManager.RegisterStartupScript(this, this.GetType(), "OpenWindow", "window.open('" + downloadUrl + "','_blank');", true);
                    }
                    ShowAlertBox(Localization.FileCreatedSuccess, "Success", "");
                    result.Dispose();
                }
                catch (Exception ex)
                {
                    // Write errors are logged and reported, and execution continues to the close
                    // of the writer below.
                    Utils.Log.Error("BuildConfFile1", ex);
                    ShowAlertBox(Localization.ErrorCreatingFile, "Error", "");
                }

                if (W != null) W.Close();
            }
            catch (Exception ex)
            {
                // The outer handler covers failures before writing starts, such as the audit or
                // creating the directory or file.
                Utils.Log.Error("BuildConfFile1", ex);
                ShowAlertBox(Localization.ErrorCreatingFile, "Error", "");
            }
        }
    }
}
