/*
 * Builds a pipe-delimited text export of task hours for the employees chosen in a selection tree
 * over a date range. A consult click reads each employee's movements, pairs consecutive rows into
 * timed intervals, formats zero-padded codes, and collects the results in a DataTable held in
 * session state, which the grid is rebound to on later postbacks. A create click writes that
 * table, one line per row, to a timestamped file in the downloads folder and asks the browser to
 * open it. The table is created on first load, before either button runs, and page views, consults
 * and exports are each recorded in the system audit in four languages.
 */
using DevExpress.Web.ASPxTreeList;
using ExcelDataReader;
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using time.track.utils;
using Shared = time.track.logic.Shared;

namespace time.track_portal.ImportExport
{
    public partial class Calvafen : BasePageExtended
    {
        /// <summary>
        /// Kept in Session under its own key so the result survives postbacks; the getter returns
        /// null until BuildFinalTable has set it.
        /// </summary>
        public DataTable _finalresult17 { get { return (DataTable)Session["_finalresult17"]; } set { Session.Add("_finalresult17", value); } }
        protected void Page_Load(object sender, EventArgs e)
        {
            // Check user access
            if (!ValidateUserAccess(moduleExportation: TimeTrackLogic?.IsCloud() == true || TimeTrackLogic?.fLicence?.ModuleExportation == true))
            {
                // When the check fails, nothing else in the load runs, so labels, dates and the
                // grid are left untouched.
                return;
            }

            loadLanguageResources();

            // First Load
            if (!IsCallback && !IsPostBack)
            {
                // Restores the range last saved by ButtonImport_Click, so reopening the page keeps
                // the user's previous dates.
                ASPxDateEdit1.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
                ASPxDateEdit2.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;

                // Each language gets the ViewPage template filled with the localized page name,
                // logged under the same fixed audit id that the consult and export actions use.
                string auditPT = string.Format(Shared.Rm_GetString("ViewPage", "PT"), Shared.Rm_GetString("Calvafen", "PT"));
                string auditEN = string.Format(Shared.Rm_GetString("ViewPage", "EN"), Shared.Rm_GetString("Calvafen", "EN"));
                string auditFR = string.Format(Shared.Rm_GetString("ViewPage", "FR"), Shared.Rm_GetString("Calvafen", "FR"));
                string auditES = string.Format(Shared.Rm_GetString("ViewPage", "ES"), Shared.Rm_GetString("Calvafen", "ES"));
                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", auditPT, auditEN, auditFR, auditES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

                LoadInitialData();
            }
            else
            {
                // The grid's data source has to be reassigned on every request, so the session
                // table is bound again to keep the last consult visible.
                if (_finalresult17 != null)
                {
                    ASPxGridView1.DataSource = _finalresult17;
                    ASPxGridView1.DataBind();
                }
            }
        }

        private void loadLanguageResources()
        {
            // Breadcrumb
            UpdateBreadcrumbText(Resx.ImportExport, Resx.Calvafen);

            // Set Active Menu
            SetActiveMenuItems("ParentImportExport", "Calvafen");

            // GridView Resources
            ConfigureGridResources(ASPxGridView1);
            // Page Labels
            PageHeaderLabel.Text = Resx.Calvafen;
            ASPxLabel1.Text = Resx.EndDate + ":";
            ASPxLabel5.Text = Resx.StartDate + ":";
            ASPxLabel2.Text = Resx.Employees + ":";
            ButtonImport.Text = Resx.Consult;
            ButtonCreate.Text = Resx.CreateFile;
        }

        private void LoadInitialData()
        {
            BuildFinalTable();
        }

        private void BuildFinalTable()
        {
            // All six columns are strings because the values are already formatted for the text
            // file; the names must match those used in AddEmployeeTaskHours and BuildConfFile1.
            _finalresult17 = new DataTable();
            _finalresult17.Columns.Add("taskNumber", typeof(string));
            _finalresult17.Columns.Add("date", typeof(string));
            _finalresult17.Columns.Add("time", typeof(string));
            _finalresult17.Columns.Add("quantity", typeof(string));
            _finalresult17.Columns.Add("number", typeof(string));
            _finalresult17.Columns.Add("taskName", typeof(string));
        }

        protected void ButtonImport_Click(object sender, EventArgs e)
        {
            // Rejects a range whose end precedes its start; equal dates are allowed and cover one
            // whole day.
            if (ASPxDateEdit2.Date < ASPxDateEdit1.Date)
            {
                ShowAlertBox(Resx.TheStartDateMayNotExceedTheEndDate, "Error");
                return;
            }

            // Saved before querying so the next first load of the page shows the same range.
            TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters = ASPxDateEdit1.Date;
            TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters = ASPxDateEdit2.Date;

            // Removes rows from any earlier consult so results are not appended twice; this relies
            // on the table created on first load.
            _finalresult17.Clear();
            // Auditoria
            string auditPT = string.Format(Shared.Rm_GetString("ConsultMoviments", "PT"), Shared.Rm_GetString("Calvafen", "PT"), SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
            string auditEN = string.Format(Shared.Rm_GetString("ConsultMoviments", "EN"), Shared.Rm_GetString("Calvafen", "EN"), SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
            string auditFR = string.Format(Shared.Rm_GetString("ConsultMoviments", "FR"), Shared.Rm_GetString("Calvafen", "FR"), SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
            string auditES = string.Format(Shared.Rm_GetString("ConsultMoviments", "ES"), Shared.Rm_GetString("Calvafen", "ES"), SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
            // The consult audit text also carries the selected node text and both date texts as
            // shown in the editors.
            TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", auditPT, auditEN, auditFR, auditES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

            loadData();
            ASPxGridView1.DataSource = _finalresult17;
            ASPxGridView1.DataBind();
        }

        private void loadData()
        {
            // One pass per selected employee, with rows from all employees added to the same table
            // in selection order.
            foreach (EmployeeReportDto employee in SelectionTree.GetSelectedNodesReport())
                AddEmployeeTaskHours(employee.IdEmployees.ToString());
        }


        private void AddEmployeeTaskHours(string idEmployee)
        {
            // Starting at midnight and ending at 23:59:59 makes the query cover both boundary days
            // in full, so a single-day range spans that whole day.
            var StartDate = new DateTime(ASPxDateEdit1.Date.Year, ASPxDateEdit1.Date.Month, ASPxDateEdit1.Date.Day, 0, 0, 0);
            var EndDate = new DateTime(ASPxDateEdit2.Date.Year, ASPxDateEdit2.Date.Month, ASPxDateEdit2.Date.Day, 23, 59, 59);

            // Get movements
            var movements = TimeTrackLogic.Logic.DbMethods.GetLastEmployeeMovimentsWorkCodeFrominterval(idEmployee, StartDate, EndDate);
            for (int i = 0; i < movements.Rows.Count; i++)
            {
                // A row becomes an interval only when it has the first fixed movement type and the
                // very next row has the second type with the same workCode; the Count > i + 1 test
                // keeps the last row from reading past the end. Unpaired rows are skipped, so the
                // output depends on the order the query returns.
                if (movements.Rows[i]["movimentType"].ToString() == "84d060d0-e5a8-45f9-b867-5f3553d9418c" && movements.Rows.Count > i + 1 &&
                    movements.Rows[i + 1]["movimentType"].ToString() == "414bd01e-d4f4-4873-a2f2-30b748b36440" &&
                    movements.Rows[i]["workCode"].ToString() == movements.Rows[i + 1]["workCode"].ToString())
                {
                    DateTime d1 = Convert.ToDateTime(movements.Rows[i]["date"]);
                    DateTime d2 = Convert.ToDateTime(movements.Rows[i + 1]["date"]);

                    string taskNumber = movements.Rows[i]["code"].ToString();
                    // For a row with an idParent, the code of the task found by that id replaces
                    // the row's own code; if the lookup returns null or no rows, the own code is
                    // kept.
                    if (movements.Rows[i]["idParent"].ToString() != "")
                    {
                        var child = TimeTrackLogic.Logic.DbMethods.getTaskManagementById(movements.Rows[i]["idParent"].ToString());
                        if (child != null && child.Rows.Count > 0)
                        {
                            taskNumber = child.Rows[0]["code"].ToString();
                        }
                    }
                    // Left-pads with zeros to six characters, so "42" becomes "000042"; longer
                    // codes pass through unchanged.
                    while (taskNumber.Length < 6)
                    {
                        taskNumber = "0" + taskNumber;
                    }

                    // Date
                    string date = d1.ToString("ddMMyyyy");

                    // Time
                    string time = d1.ToString("HHmmss");

                    // Quantity
                    TimeSpan ts = d2 - d1;
                    // Hours between the two movements, with two decimals and a comma separator: 90
                    // minutes gives TotalHours 1.5, which is formatted "01.50" where the culture
                    // uses a dot and written as "01,50".
                    string quantity = ts.TotalHours.ToString("00.00").Replace('.', ',');

                    // Number
                    string number = movements.Rows[i]["number"].ToString();
                    // The same zero padding to eight characters, so "1234" becomes "00001234".
                    while (number.Length < 8)
                    {
                        number = "0" + number;
                    }

                    //TaskName
                    string taskName = movements.Rows[i]["taskName"].ToString();
                    // Keeps the part after the first " - ", so "Alpha - Beta" becomes "Beta"; with
                    // more separators only the second piece remains, and "A - B - C" gives "B".
                    if (taskName.Contains(" - "))
                    {
                        taskName = taskName.Split(new string[] { " - " }, StringSplitOptions.None)[1];
                    }

                    // An empty row is appended, then each column of the last row is filled by
                    // name.
                    _finalresult17.Rows.Add();
                    _finalresult17.Rows[_finalresult17.Rows.Count - 1]["taskNumber"] = taskNumber;
                    _finalresult17.Rows[_finalresult17.Rows.Count - 1]["date"] = date;
                    _finalresult17.Rows[_finalresult17.Rows.Count - 1]["time"] = time;
                    _finalresult17.Rows[_finalresult17.Rows.Count - 1]["quantity"] = quantity;
                    _finalresult17.Rows[_finalresult17.Rows.Count - 1]["number"] = number;
                    _finalresult17.Rows[_finalresult17.Rows.Count - 1]["taskName"] = taskName;
                }
            }
        }

        protected void ButtonCreate_Click(object sender, EventArgs e)
        {
            // Stops the export when the last consult produced no rows, so no empty file is
            // written.
            if (_finalresult17.Rows.Count == 0)
            {
                ShowAlertBox(Resx.TheTableHasNoData, "Error");
                return;
            }

            BuildConfFile1();
        }

        private void BuildConfFile1()
        {
            try
            {
                // Auditoria
                string auditPT = string.Format(Shared.Rm_GetString("ExportFilesIntegration", "PT"), "Calvafen");
                string auditEN = string.Format(Shared.Rm_GetString("ExportFilesIntegration", "EN"), "Calvafen");
                string auditFR = string.Format(Shared.Rm_GetString("ExportFilesIntegration", "FR"), "Calvafen");
                string auditES = string.Format(Shared.Rm_GetString("ExportFilesIntegration", "ES"), "Calvafen");
                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", auditPT, auditEN, auditFR, auditES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

                // Path File
                string pathFile = TimeTrackLogic.DownloadsPath +
                               "\\Integration_Calvafen_" +
                               DateTime.Now.Year +
                               (DateTime.Now.Month < 10 ? "0" + DateTime.Now.Month : DateTime.Now.Month.ToString()) +
                               (DateTime.Now.Day < 10 ? "0" + DateTime.Now.Day : DateTime.Now.Day.ToString()) +
                               "_" +
                               (DateTime.Now.Hour < 10 ? "0" + DateTime.Now.Hour : DateTime.Now.Hour.ToString()) +
                               (DateTime.Now.Minute < 10 ? "0" + DateTime.Now.Minute : DateTime.Now.Minute.ToString()) +
                               ".txt";

                // Create File
                try
                {
                    // The file name follows Integration_Calvafen_yyyyMMdd_HHmm.txt from the server
                    // clock with manual zero padding, so two exports in the same minute target the
                    // same name and File.CreateText overwrites the earlier file.
                    using (StreamWriter file = File.CreateText(pathFile))
                    {
                        // Write Rows
                        try
                        {
                            StringBuilder buildRows = new StringBuilder();
                            // Each row becomes one line of six fields in column order, separated
                            // by "|" with no trailing separator.
                            for (int i = 0; i < _finalresult17.Rows.Count; i++)
                            {
                                //Write TaskNumber
                                buildRows.Append((_finalresult17.Rows[i]["taskNumber"]) + "|");

                                //Write Date
                                buildRows.Append((_finalresult17.Rows[i]["date"]) + "|");

                                //Write Time
                                buildRows.Append((_finalresult17.Rows[i]["time"]) + "|");

                                //Write Quantity
                                buildRows.Append((_finalresult17.Rows[i]["quantity"]) + "|");

                                //Write Number
                                buildRows.Append((_finalresult17.Rows[i]["number"]) + "|");

                                //Write TaskName
                                buildRows.Append((_finalresult17.Rows[i]["taskName"]));

                                file.WriteLine(buildRows);
                                // A fresh builder per row keeps the next line from carrying the
                                // previous row's text.
                                buildRows = new StringBuilder();
                            }
                        }
                        catch (Exception ex)
                        {
                            time.track.utils.Shared.Log.Error("BuildConfFile1", ex);
                            // Rethrown after logging, so the enclosing handler logs the same
                            // exception a second time before it reaches the alert.
                            throw;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Write errors are logged and passed on, so the error alert is shown instead
                    // of the success alert.
                    time.track.utils.Shared.Log.Error("BuildConfFile1", ex);
                    throw;
                }

                // File Info
                FileInfo fileInfo = new FileInfo(pathFile);

                // If file exists, open it
                if (fileInfo.Exists)
                {
                    // The URL joins DownloadsUrl with the bare file name, and the registered
                    // startup script opens it in a new window once the response reaches the
                    // browser.
                    string urlToOpen = TimeTrackLogic.DownloadsUrl + fileInfo.Name;
                    ScriptManager.RegisterStartupScript(this, GetType(), "OpenWindow", "window.open('" + urlToOpen + "','_blank');", true);
                }

                // Shown even when the file is not found, since only the open step depends on
                // Exists.
                ShowAlertBox(Resx.FileCreatedSuccess, "Success");
            }
            catch
            {
                // Failures in the audit, path building or file writing reach this error alert.
                ShowAlertBox(Resx.ErrorCreatingFile, "Error");
            }
        }
    }
}
