/*
 * Portal page that lets a user pick a date range and a set of employees, lists their absences in a
 * grid and writes them to a pipe-separated text file for download. On first load it fills the date
 * pickers from the user's saved filters, writes a page-view audit and creates two empty session
 * tables with the same columns. Later postbacks and callbacks rebind the grid from the first
 * table, so its rows survive between requests. Consult clears both tables and refills them one
 * employee at a time. Create File then reads the grid's bound table, so a consult with results
 * must come before it.
 */
using DevExpress.XtraReports.UI;
using System;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Web.UI;
using time.track.logic;
using time.track.logic.Dtos;
using time.track_portal;


namespace time.track_portal.ImportExport
{
    public partial class CASO : BasePageExtended
    {
        /// <summary>
        /// Rows shown in the grid and exported, kept in session so they survive postbacks; the
        /// setter's Session.Add replaces any earlier value stored under the same key.
        /// </summary>
        public DataTable _finalresult5 { get { return (DataTable)Session["_finalresult5"]; } set { Session.Add("_finalresult5", value); } }
        /// <summary>
        /// Filled alongside the grid table with the same rows, but its date column holds a
        /// zero-padded year/month/day string instead of the raw absence start date.
        /// </summary>
        public DataTable _finalresultForm3 { get { return (DataTable)Session["_finalresultForm3"]; } set { Session.Add("_finalresultForm3", value); } }
        protected void Page_Load(object sender, EventArgs e)
        {
            // The page does no further setup when the access check fails. Exportation counts as
            // allowed in cloud mode or when the licence enables it, and the null-conditional
            // operators make a missing logic or licence object count as not allowed.
            if (!ValidateUserAccess(ModuleExportation: TimeTrackLogic?.IsCloud() == true || TimeTrackLogic?.fLicence?.ModuleExportation == true))
                return;

            // Runs on every request, before the first-load check, so the breadcrumb, menu and
            // labels are set again on each postback.
            loadLanguageResources();

            // Only the first request sets the default dates, writes the audit and builds the
            // tables. Other requests reattach the session table, because the grid needs its data
            // source on every request.
            if (!IsCallback && !IsPostBack)
            {
                ASPxDateEdit1.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
                ASPxDateEdit2.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;

                string auditPt = string.Format(Shared.Rm_GetString("ViewPage", "PT"), "CASO");
                string auditEn = string.Format(Shared.Rm_GetString("ViewPage", "EN"), "CASO");
                string auditFr = string.Format(Shared.Rm_GetString("ViewPage", "FR"), "CASO");
                string auditEs = string.Format(Shared.Rm_GetString("ViewPage", "ES"), "CASO");
                // Writes one audit entry carrying the same message in four languages, tied to the
                // current user's id.
                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", auditPt, auditEn, auditFr, auditEs, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

                LoadInitialData();
            }
            else
            {
                if (_finalresult5 != null)
                {
                    ASPxGridView1.DataSource = _finalresult5;
                    ASPxGridView1.DataBind();
                }
            }
        }

        private void loadLanguageResources()
        {
            UpdateBreadcrumbText(time.track.logic.Resources.Localization.Resx.ImportExport, "CASO");
            SetActiveMenuItems("ParentImportExport", "Caso");

            ConfigureGridResources(ASPxGridView1);
            PageHeaderLabel.Text = "CASO";
            ASPxLabel1.Text = time.track.logic.Resources.Localization.Resx.EndDate + ":";
            ASPxLabel5.Text = time.track.logic.Resources.Localization.Resx.StartDate + ":";
            ASPxLabel2.Text = time.track.logic.Resources.Localization.Resx.Employees + ":";
            ButtonImport.Text = time.track.logic.Resources.Localization.Resx.Consult;
            ButtonCreate.Text = time.track.logic.Resources.Localization.Resx.CreateFile;
        }

        private void LoadInitialData() => BuildFinalTable();

        /// <summary>
        /// Creates both tables fresh and stores them in session, replacing any from an earlier
        /// visit. Consult and Create File both assume these tables exist.
        /// </summary>
        private void BuildFinalTable()
        {
            _finalresult5 = new DataTable();
            _finalresult5.Columns.Add("idColumn", typeof(int));
            _finalresult5.Columns.Add("regType", typeof(string));
            _finalresult5.Columns.Add("ref", typeof(string));
            _finalresult5.Columns.Add("numFunc", typeof(int));
            _finalresult5.Columns.Add("data", typeof(string));
            _finalresult5.Columns.Add("nHoras", typeof(string));

            _finalresultForm3 = new DataTable();
            _finalresultForm3.Columns.Add("idColumn", typeof(int));
            _finalresultForm3.Columns.Add("regType", typeof(string));
            _finalresultForm3.Columns.Add("ref", typeof(string));
            _finalresultForm3.Columns.Add("numFunc", typeof(int));
            _finalresultForm3.Columns.Add("data", typeof(string));
            _finalresultForm3.Columns.Add("nHoras", typeof(string));
        }

        protected void ButtonImport_Click(object sender, EventArgs e)
        {
            // Rejects an end date earlier than the start date. Equal dates are accepted and give a
            // one-day range.
            if (ASPxDateEdit2.Date < ASPxDateEdit1.Date)
            {
                ShowAlertBox(time.track.logic.Resources.Localization.Resx.TheStartDateMayNotExceedTheEndDate, TypeMessage.Error);
                return;
            }
            // Saves the range as the user's filters, so the next first load of this page, or of
            // CentralGest, starts from it.
            TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters = ASPxDateEdit1.Date;
            TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters = ASPxDateEdit2.Date;

            // Clear drops the rows but keeps the columns, so each consult starts empty. This
            // relies on the tables built on first load still being in session.
            _finalresult5.Clear();
            _finalresultForm3.Clear();

            loadData();

            //adicionar o audit trail
            string auditPt = string.Format(Shared.Rm_GetString("ConsultMoviments", "PT"), "CASO", SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
            string auditEn = string.Format(Shared.Rm_GetString("ConsultMoviments", "EN"), "CASO", SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
            string auditFr = string.Format(Shared.Rm_GetString("ConsultMoviments", "FR"), "CASO", SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
            string auditEs = string.Format(Shared.Rm_GetString("ConsultMoviments", "ES"), "CASO", SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
            TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", auditPt, auditEn, auditFr, auditEs, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

            if (_finalresult5.Rows.Count == 0)
            {
                ShowAlertBox(time.track.logic.Resources.Localization.Resx.NoDataToDisplayCheckIfHaveCodesParameterized, TypeMessage.Info);
            }
            // The grid is rebound even when nothing was found, so rows from an earlier consult
            // disappear.
            ASPxGridView1.DataSource = _finalresult5;
            ASPxGridView1.DataBind();
        }

        private void loadData()
        {
            // Employees are processed in the order the selection tree returns them, and their rows
            // are appended in that order.
            foreach (EmployeeReportDto data in SelectionTree.GetSelectedNodesReport())
            {
                AddEmployeeAbsences(data.IdEmployees.ToString());
            }

            foreach (DataRow r in _finalresultForm3.Clone().Select("", "numFunc ASC"))
            {
                _finalresultForm3.Rows.Add(r.ItemArray);
            }
        }

        /// <summary>
        /// Appends one row per absence to both tables. idColumn restarts at 0 for each employee, so
        /// it numbers rows within one employee only.
        /// </summary>
        private void AddEmployeeAbsences(string idEmployee)
        {
            //get data
            int idColumn = 0;
            // Drops the time of day from both pickers. The upper bound passed is midnight after
            // the chosen end date.
            DateTime dateSTart = new DateTime(ASPxDateEdit1.Date.Year, ASPxDateEdit1.Date.Month, ASPxDateEdit1.Date.Day);
            DateTime dateEnd = new DateTime(ASPxDateEdit2.Date.Year, ASPxDateEdit2.Date.Month, ASPxDateEdit2.Date.Day);
            DataTable manulAbsences = TimeTrackLogic.Logic.DbMethods.GetEmployeeDatePeriodAbsencesAll(idEmployee, dateSTart, dateEnd.AddDays(1), true);
            if (manulAbsences != null && manulAbsences.Rows.Count > 0)
            {
                if (manulAbsences != null && manulAbsences.Rows.Count > 0)
                {
                    for (int i = 0; i < manulAbsences.Rows.Count; i++)
                    {
                        _finalresult5.Rows.Add();
                        _finalresult5.Rows[_finalresult5.Rows.Count - 1]["idColumn"] = idColumn;

                        string reason = manulAbsences.Rows[i]["codeReason"].ToString();
                        // Left-pads the reason code to two characters: "5" becomes "05", while
                        // "12" and longer codes stay as they are.
                        if (reason.Length < 2)
                            reason = "0" + reason;
                        _finalresult5.Rows[_finalresult5.Rows.Count - 1]["ref"] = reason;
                        _finalresult5.Rows[_finalresult5.Rows.Count - 1]["numFunc"] = Convert.ToInt32(manulAbsences.Rows[i]["number"]);

                        DateTime startDateAbsence = Convert.ToDateTime(manulAbsences.Rows[i]["startDate"]);

                        // Builds year/month/day with the month and day zero-padded, so 7 March
                        // becomes "<year>/03/07".
                        string dataTemp = startDateAbsence.Year.ToString() + "/";
                        if (startDateAbsence.Month < 10)
                            dataTemp += "0";
                        dataTemp += startDateAbsence.Month.ToString() + "/";
                        if (startDateAbsence.Day < 10)
                            dataTemp += "0";
                        dataTemp += startDateAbsence.Day.ToString();
                        // The grid table gets the raw startDate value, not the formatted string.
                        // DataRow lookup falls back to a case-insensitive match, so "Data"
                        // resolves to the "data" column.
                        _finalresult5.Rows[_finalresult5.Rows.Count - 1]["Data"] = manulAbsences.Rows[i]["startDate"];

                        double nHoras;
                        // Absences of one day or less, including zero, are converted from their
                        // hours and minutes: 2 h 30 min gives 2.5. Longer absences count 7 hours
                        // per day, so 3 days gives 21.
                        if (Convert.ToInt32(manulAbsences.Rows[i]["numberDays"]) <= 1)
                        { // Only With Hours
                            TimeSpan ts = new TimeSpan(
                                Convert.ToInt32(manulAbsences.Rows[i]["hours"]),
                                Convert.ToInt32(manulAbsences.Rows[i]["minutes"]),
                                0);
                            nHoras = ts.TotalHours;
                        }
                        else
                        { // Only with days
                            nHoras = Convert.ToInt32(manulAbsences.Rows[i]["numberDays"]) * 7;
                        }
                        // Formatted with four decimals in the current culture, so 2.5 becomes
                        // "2.5000" or "2,5000" depending on the culture's decimal separator.
                        _finalresult5.Rows[_finalresult5.Rows.Count - 1]["nHoras"] = nHoras.ToString("#0.0000");


                        //Here are with the format requested by the client

                        _finalresultForm3.Rows.Add();
                        _finalresultForm3.Rows[_finalresultForm3.Rows.Count - 1]["idColumn"] = idColumn;

                        reason = manulAbsences.Rows[i]["codeReason"].ToString();
                        if (reason.Length < 2)
                            reason = "0" + reason;
                        _finalresultForm3.Rows[_finalresultForm3.Rows.Count - 1]["ref"] = reason;
                        _finalresultForm3.Rows[_finalresultForm3.Rows.Count - 1]["numFunc"] = Convert.ToInt32(manulAbsences.Rows[i]["number"]);
                        _finalresultForm3.Rows[_finalresultForm3.Rows.Count - 1]["Data"] = dataTemp;

                        _finalresultForm3.Rows[_finalresultForm3.Rows.Count - 1]["nHoras"] = nHoras.ToString("#0.0000");
                        idColumn++;
                    }
                }
            }
        }

        protected void ButtonCreate_Click(object sender, EventArgs e)
        {
            // Refuses to export when the last consult produced no rows.
            if (_finalresult5.Rows.Count == 0)
            {
                ShowAlertBox(time.track.logic.Resources.Localization.Resx.TheTableHasNoData, TypeMessage.Error);
                return;
            }
            BuildConfFile1();
        }

        private void BuildConfFile1()
        {
            // The outer try covers the audit and file creation. The inner try covers writing the
            // rows, so a write failure still reaches the Close call below.
            try
            {
                StreamWriter confFile;

                string auditPt = string.Format(Shared.Rm_GetString("ExportFilesIntegration", "PT"), "CASO");
                string auditEn = string.Format(Shared.Rm_GetString("ExportFilesIntegration", "EN"), "CASO");
                string auditFr = string.Format(Shared.Rm_GetString("ExportFilesIntegration", "FR"), "CASO");
                string auditEs = string.Format(Shared.Rm_GetString("ExportFilesIntegration", "ES"), "CASO");
                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", auditPt, auditEn, auditFr, auditEs, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

                // The name uses only the current year and the unpadded month, so March gives
                // "CASO_<year>_3.txt". File.CreateText overwrites an existing file, so a second
                // export in the same month replaces the first.
                string fileName = "CASO_" + DateTime.Now.Year.ToString() + "_" + DateTime.Now.Month.ToString() + ".txt";

                string filePath = Path.Combine(TimeTrackLogic.DownloadsPath, fileName);

                confFile = File.CreateText(filePath);

                try
                {
                    // Reads the table that Page_Load attached from session on this postback.
                    DataTable table5 = (DataTable)ASPxGridView1.DataSource;

                    System.Text.StringBuilder sb;

                    for (int j = 0; j < table5.Rows.Count; j++)
                    {
                        // Each line is numFunc|d/M/yyyy|ref|hours with unpadded date parts. For
                        // example, employee 12 with reason 05 for 2.5 hours on 7 March gives
                        // "12|7/3/<year>|05|2.5000".
                        sb = new System.Text.StringBuilder();
                        sb.Append(table5.Rows[j]["numFunc"].ToString());
                        sb.Append("|");
                        // Parses the stored start date text back into a date under the current
                        // culture.
                        DateTime date = Convert.ToDateTime(table5.Rows[j]["Data"].ToString());
                        sb.Append(date.Day.ToString() + "/" + date.Month.ToString() + "/" + date.Year.ToString());
                        sb.Append("|");
                        sb.Append(table5.Rows[j]["ref"].ToString());
                        sb.Append("|");
                        // Swapping comma for dot makes the file use a dot separator whatever the
                        // server culture.
                        sb.Append(table5.Rows[j]["nHoras"].ToString().Replace(',', '.'));


                        confFile.WriteLine(sb.ToString());
                    }

                    FileInfo fileInfo = new FileInfo(filePath);

                    // The startup script runs after this response and opens the download URL,
                    // built from the downloads base URL plus the file name, in a new tab.
                    if (fileInfo.Exists)
                    {
                        string urlFilePath = TimeTrackLogic.DownloadsUrl + fileInfo.Name;
                        ScriptManager.RegisterStartupScript(this, GetType(), "OpenWindow", "window.open('" + urlFilePath + "','_blank');", true);
                    }
                    ShowAlertBox(time.track.logic.Resources.Localization.Resx.FileCreatedSuccess, TypeMessage.Success);
                    table5?.Dispose();
                }
                catch (Exception ex)
                {
                    time.track.utils.Shared.Log.Error("BuildConfFile1", ex);
                    ShowAlertBox(time.track.logic.Resources.Localization.Resx.ErrorCreatingFile, TypeMessage.Error);
                }
                // Closing the writer flushes its buffered lines. This also runs after an inner
                // failure, leaving any lines already written in the file.
                confFile?.Close();

            }
            catch (System.Exception ex)
            {
                time.track.utils.Shared.Log.Error("BuildConfFile1", ex);
                ShowAlertBox(time.track.logic.Resources.Localization.Resx.ErrorCreatingFile, TypeMessage.Error);
            }
        }
    }
}
