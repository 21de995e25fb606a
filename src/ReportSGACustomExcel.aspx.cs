/*
 * Builds an attendance report for chosen employees over a date range, shown in a grid and offered
 * as an Excel download. ASPxButtonConsult_Click fetches the work-resume, absence, vacation and
 * movement tables once. It then walks each employee checked in SelectionTree and each of that
 * employee's work days, pairing the day's movements into entry/exit rows of
 * DtReportSGACustomExcel. A second pass copies those rows into DtToExportReportSGACustomExcel with
 * typed time columns, and ImageButtonXLS_Click sends that table as a file, so the consult button
 * has to run before an export yields anything. Roles with OnlyIsDataBool set get the employee tree
 * hidden and their own id as the employee filter.
 */
using DevExpress.Web;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using time.track.logic;
using time.track.logic.Dtos;
using static time.track.utils.Shared;
using Resources = time.track.logic.Resources;

public partial class ReportSGACustomExcel : BasePageExtended
{
    protected System.Web.UI.UpdatePanel UpdatePanel1;
    protected ASPxImage PageHeaderImage;
    protected ASPxLabel PageHeaderLabel;
    protected ASPxButton ASPxButtonGenerate;
    protected ASPxLabel ASPxLabel1;
    protected SelectionTree SelectionTree;
    protected ASPxLabel ASPxLabel3;
    protected ASPxDateEdit ASPxDateEdit1;
    protected ASPxLabel ASPxLabel2;
    protected ASPxDateEdit ASPxDateEdit2;
    protected ASPxGridView ASPxGridView1;

    #region Events
    /// <summary>
    /// Stops when access validation fails. Captions are reapplied on every request, but the default
    /// dates from the employee's filter settings, the page-view audit and InitData run only on the
    /// first GET.
    /// </summary>
    private void Page_Load(object sender, EventArgs e)
    {
        if (!ValidateUserAccess()) return;

        loadLanguageResources();

        if (!IsCallback && !IsPostBack)
        {
            AddViewPageAudit("SGA");
            ASPxDateEdit1.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
            ASPxDateEdit2.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;

            InitData();
        }
    }
    #endregion

    #region Load Data
    /// <summary>
    /// Sets the breadcrumb, the active menu entries and the label captions from localized
    /// resources; the page title stays the literal SGA in every language.
    /// </summary>
    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resources.Localization.Resx.Reports, "SGA");
        SetActiveMenuItems("ParentReports", "ReportSGACustomExcel");

        PageHeaderLabel.Text = "SGA";

        ASPxLabel1.Text = Resources.Localization.Resx.Employees + ":";
        ASPxLabel3.Text = Resources.Localization.Resx.StartDate + ":";
        ASPxLabel2.Text = Resources.Localization.Resx.EndDate + ":";
    }
    /// <summary>
    /// For OnlyIsDataBool roles this hides the department tree, the node dropdown and their label,
    /// because the consult then filters on the user's own employee id; it also keeps the full
    /// auxiliary employee table in employeesReport.
    /// </summary>
    private void InitData()
    {
        if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
        {
            SelectionTree.TreeDeps.Enabled = false;
            SelectionTree.TreeDeps.Visible = false;
            SelectionTree.DdNodes.Visible = false;
            ASPxLabel1.Visible = false;
        }

        employeesReport = TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees;
    }
    #endregion

    #region Actions
    /// <summary>
    /// Rebuilds both report tables from scratch on each click. Any exception is logged and the grid
    /// is not rebound.
    /// </summary>
    protected void ASPxButtonConsult_Click(object sender, EventArgs e)
    {
        try
        {
            DtReportSGACustomExcel = new DataTable();
            DtReportSGACustomExcel.Columns.Add("number", typeof(int));
            DtReportSGACustomExcel.Columns.Add("card", typeof(string));
            DtReportSGACustomExcel.Columns.Add("name", typeof(string));
            DtReportSGACustomExcel.Columns.Add("area", typeof(string));
            DtReportSGACustomExcel.Columns.Add("acronym", typeof(string));
            DtReportSGACustomExcel.Columns.Add("date", typeof(DateTime));
            DtReportSGACustomExcel.Columns.Add("entry", typeof(string));
            DtReportSGACustomExcel.Columns.Add("exit", typeof(string));
            DtReportSGACustomExcel.Columns.Add("justification", typeof(string));
            DtReportSGACustomExcel.Columns.Add("fr", typeof(string));
            DtReportSGACustomExcel.Columns.Add("vacations", typeof(string));
            DtReportSGACustomExcel.Columns.Add("proc", typeof(string));
            DtReportSGACustomExcel.Columns.Add("schedule", typeof(string));
            DtReportSGACustomExcel.Columns.Add("scheduleEntry", typeof(string));
            DtReportSGACustomExcel.Columns.Add("scheduleExit", typeof(string));
            DtReportSGACustomExcel.Columns.Add("scheduleBreak", typeof(string));
            DtReportSGACustomExcel.Columns.Add("scheduleHours", typeof(string));

            // Builds the employee filter for the queries below: a single quoted id for data-only
            // roles, otherwise the tree's selection list. An empty selection stops with a warning
            // before any query runs.
            string idsEmployees = "";
            if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
                idsEmployees = string.Format("'{0}'", TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString());
            else
            {
                idsEmployees = SelectionTree.GetSelectedIdEmployeesList();

                if (idsEmployees == "")
                {
                    ShowAlertBox(Resources.Localization.Resx.YouMustSelectAtLeastOneEmployee, "Warning");
                    return;
                }
            }

            DateTime startDate = ASPxDateEdit1.Date.Date;
            // The range runs from midnight of the start date to the end of the end date as
            // returned by GetEndDay.
            DateTime endDate = SharedUtils.GetEndDay(ASPxDateEdit2.Date);

            DataTable dtWorkresume = TimeTrackLogic.Logic.DbMethods.GetWorkResume(startDate, endDate, "", idsEmployees, false, false, false, false, false, false);
            // Absences, vacations and movements are fetched with one extra day on each side. The
            // per-day filters below use each work day's startOfDay and endOfDay rather than
            // calendar dates, so they can match records just outside the chosen range.
            DataTable dtAbsences = TimeTrackLogic.Logic.DbMethods.GetAllEmployeesAbsences(idsEmployees, startDate.AddDays(-1), endDate.AddDays(1), true);
            DataTable dtVacations = TimeTrackLogic.Logic.DbMethods.GetAllEmployeesVacations(idsEmployees, startDate.AddDays(-1), endDate.AddDays(1));
            DataTable dtMovements = TimeTrackLogic.Logic.DbMethods.GetAllEmployeesMovements(idsEmployees, startDate.AddDays(-1), endDate.AddDays(1));

            // Rows are produced per node checked in the tree. An employee is skipped when it has
            // no row in the auxiliary Employees table or no work-resume rows in the range.
            foreach (var treeNode in SelectionTree.TreeDeps.GetSelectedNodes())
            {
                var node = (TreeDto)treeNode.DataItem;

                string idEmployee = node.Id.ToString();

                DataRow[] rows = TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees.Select("idEmployees = '" + idEmployee + "'");
                if (rows == null || rows.Length == 0) continue;

                DataRow[] wrk = dtWorkresume.Select("idEmployees = '" + idEmployee + "'");
                if (wrk == null || wrk.Length == 0) continue;

                DataRow row = rows[0];

                int number = Convert.ToInt32(row["number"]);

                // The card number is fetched per employee; a value of "0" is written as an empty
                // cell when the rows are added.
                string card = TimeTrackLogic.Logic.DbMethods.getEmployeeCardNumber(idEmployee);
                string name = row["name"].ToString();
                string dep = row["department"].ToString();
                // Acronym has no source here and stays empty in every row.
                string acronym = string.Empty;

                // Each work-resume row is one day of this employee; the FR and vacation flags
                // start at N and may turn to S below.
                foreach (DataRow item in wrk)
                {
                    List<string> lstJustications = new List<string>();
                    string fr = "N";
                    string vacations = "N";
                    // proc is the inverse of isento: true gives N and false gives S.
                    string proc = SharedUtils.GetBool(item["isento"]) ? "N" : "S";
                    DateTime date = SharedUtils.GetDateTime(item["date"]);

                    DateTime startOfDay = SharedUtils.GetDateTime(item["startOfDay"]);
                    DateTime endOfDay = SharedUtils.GetDateTime(item["endOfDay"]);

                    string schedule = item["schedule"].ToString();
                    // Scheduled entry and exit are left blank when idSchedules equals the fixed id
                    // compared here. Break and minimum hours are formatted as HH:mm for every
                    // schedule.
                    string scheduleEntry = item["idSchedules"].ToString() != "0c4ee874-5dfc-4f9d-8b8f-be71e65fb8af" ? SharedUtils.GetDateTime(item["entryHour"]).ToString("HH:mm") : string.Empty;
                    string scheduleExit = item["idSchedules"].ToString() != "0c4ee874-5dfc-4f9d-8b8f-be71e65fb8af" ? SharedUtils.GetDateTime(item["exitHour"]).ToString("HH:mm") : string.Empty;
                    string scheduleBreak = SharedUtils.GetDateTime(item["expectedBreakHours"]).ToString("HH:mm");
                    string scheduleHours = SharedUtils.GetDateTime(item["minWorkHours"]).ToString("HH:mm");

                    // Selects this employee's movements between the day's startOfDay and endOfDay
                    // inclusive. A day without any movement produces no report row at all, even
                    // when it has absences or vacations.
                    DataRow[] rowsMovements = dtMovements.Select("idEmployee = '" + idEmployee + "' AND date >= '" + SharedUtils.DateTimeToString(startOfDay, "yyyy-MM-dd HH:mm:ss") + "' AND date <= '" + SharedUtils.DateTimeToString(endOfDay, "yyyy-MM-dd HH:mm:ss") + "' ");
                    if (rowsMovements.Length > 0)
                    {
                        // Only absences that both start and end inside the work day count. Their
                        // reason names are joined with commas into the justification column, and
                        // they set fr to S.
                        DataRow[] rowsJustification = dtAbsences.Select("idEmployee = '" + idEmployee + "' AND startDate >= '" + SharedUtils.DateTimeToString(startOfDay, "yyyy-MM-dd HH:mm:ss") + "' AND startDate <= '" + SharedUtils.DateTimeToString(endOfDay, "yyyy-MM-dd HH:mm:ss") + "' AND endDate >= '" + SharedUtils.DateTimeToString(startOfDay, "yyyy-MM-dd HH:mm:ss") + "' AND endDate <= '" + SharedUtils.DateTimeToString(endOfDay, "yyyy-MM-dd HH:mm:ss") + "'");

                        if (rowsJustification.Length > 0)
                        {
                            foreach (DataRow itemJustification in rowsJustification)
                                lstJustications.Add(itemJustification["reasonName"].ToString());
                            fr = "S";
                        }
                        // A vacation counts when its start date falls on the calendar day of date,
                        // from midnight to GetEndDay. It sets both fr and vacations to S.
                        if (dtVacations.Select("idEmployees = '" + idEmployee + "' AND startDate >= '" + SharedUtils.DateTimeToString(date.Date, "yyyy-MM-dd HH:mm:ss") + "' AND startDate <= '" + SharedUtils.DateTimeToString(SharedUtils.GetEndDay(date), "yyyy-MM-dd HH:mm:ss") + "'").Length > 0)
                        {
                            fr = "S";
                            vacations = "S";
                        }
                        // Movements are paired as entry and exit in the order Select returns them.
                        // With three movements at 08:00, 12:00 and 13:00 this adds rows
                        // 08:00–12:00 and 13:00 with an empty exit. Every row of the day repeats
                        // the same justification, flags and schedule values.
                        for (int i = 0; i < rowsMovements.Length; i += 2)
                        {
                            string movementEntry = SharedUtils.GetDateTime(rowsMovements[i]["date"]).ToString("HH:mm:ss");
                            string movementExit = (i + 1) < rowsMovements.Length ? SharedUtils.GetDateTime(rowsMovements[i + 1]["date"]).ToString("HH:mm:ss") : string.Empty;

                            DtReportSGACustomExcel.Rows.Add(new object[] { number, card == "0" ? "" : card, name, dep, acronym, date, movementEntry, movementExit, string.Join(", ", lstJustications), fr, vacations, proc, schedule, scheduleEntry, scheduleExit, scheduleBreak, scheduleHours });
                        }
                    }
                }
            }

            // The second pass turns the HH:mm and HH:mm:ss strings into nullable TimeSpan values
            // through GetTimeSpan. Empty strings stay null, so they become empty cells rather than
            // zero.
            if (DtReportSGACustomExcel != null)
            {
                DtToExportReportSGACustomExcel = new DataTable();
                // Headers are the Portuguese captions of the exported sheet. The seven columns
                // from Total to Saldo Horas Faltas have no source in the report and are filled
                // with TimeSpan.Zero in each row.
                DtToExportReportSGACustomExcel.Columns.Add("MEC", typeof(int));
                DtToExportReportSGACustomExcel.Columns.Add("Cartão", typeof(string));
                DtToExportReportSGACustomExcel.Columns.Add("Nome", typeof(string));
                DtToExportReportSGACustomExcel.Columns.Add("Área", typeof(string));
                DtToExportReportSGACustomExcel.Columns.Add("Acrónimo", typeof(string));
                DtToExportReportSGACustomExcel.Columns.Add("Data", typeof(DateTime));
                DtToExportReportSGACustomExcel.Columns.Add("Entrada", typeof(TimeSpan));
                DtToExportReportSGACustomExcel.Columns.Add("Saída", typeof(TimeSpan));
                DtToExportReportSGACustomExcel.Columns.Add("Total", typeof(TimeSpan));
                DtToExportReportSGACustomExcel.Columns.Add("Tempo fora", typeof(TimeSpan));
                DtToExportReportSGACustomExcel.Columns.Add("Atraso", typeof(TimeSpan));
                DtToExportReportSGACustomExcel.Columns.Add("Total Horas Faltas", typeof(TimeSpan));
                DtToExportReportSGACustomExcel.Columns.Add("Total Horas Extras", typeof(TimeSpan));
                DtToExportReportSGACustomExcel.Columns.Add("Saldo Horas Extras", typeof(TimeSpan));
                DtToExportReportSGACustomExcel.Columns.Add("Saldo Horas Faltas", typeof(TimeSpan));
                DtToExportReportSGACustomExcel.Columns.Add("JUSTIFICAÇÃO", typeof(string));
                DtToExportReportSGACustomExcel.Columns.Add("FR", typeof(string));
                DtToExportReportSGACustomExcel.Columns.Add("FÉRIAS", typeof(string));
                DtToExportReportSGACustomExcel.Columns.Add("PROC", typeof(string));
                DtToExportReportSGACustomExcel.Columns.Add("TURNO", typeof(string));
                DtToExportReportSGACustomExcel.Columns.Add("ENTRADA ", typeof(TimeSpan));
                DtToExportReportSGACustomExcel.Columns.Add("SAIDA ", typeof(TimeSpan));
                DtToExportReportSGACustomExcel.Columns.Add("ALMOÇO", typeof(TimeSpan));
                DtToExportReportSGACustomExcel.Columns.Add("HORAS_DIA", typeof(TimeSpan));

                for (int i = 0; i < DtReportSGACustomExcel.Rows.Count; i++)
                {
                    TimeSpan? entryTimeSpan = null;
                    if (!string.IsNullOrEmpty(DtReportSGACustomExcel.Rows[i]["entry"].ToString()))
                        entryTimeSpan = SharedUtils.GetTimeSpan(DtReportSGACustomExcel.Rows[i]["entry"]);

                    TimeSpan? exitTimeSpan = null;
                    if (!string.IsNullOrEmpty(DtReportSGACustomExcel.Rows[i]["exit"].ToString()))
                        exitTimeSpan = SharedUtils.GetTimeSpan(DtReportSGACustomExcel.Rows[i]["exit"]);

                    TimeSpan? scheduleEntry = null;
                    if (!string.IsNullOrEmpty(DtReportSGACustomExcel.Rows[i]["scheduleEntry"].ToString()))
                        scheduleEntry = SharedUtils.GetTimeSpan(DtReportSGACustomExcel.Rows[i]["scheduleEntry"]);

                    TimeSpan? scheduleExit = null;
                    if (!string.IsNullOrEmpty(DtReportSGACustomExcel.Rows[i]["scheduleExit"].ToString()))
                        scheduleExit = SharedUtils.GetTimeSpan(DtReportSGACustomExcel.Rows[i]["scheduleExit"]);

                    TimeSpan? scheduleBreak = null;
                    if (!string.IsNullOrEmpty(DtReportSGACustomExcel.Rows[i]["scheduleBreak"].ToString()))
                        scheduleBreak = SharedUtils.GetTimeSpan(DtReportSGACustomExcel.Rows[i]["scheduleBreak"]);

                    TimeSpan? scheduleHours = null;
                    if (!string.IsNullOrEmpty(DtReportSGACustomExcel.Rows[i]["scheduleHours"].ToString()))
                        scheduleHours = SharedUtils.GetTimeSpan(DtReportSGACustomExcel.Rows[i]["scheduleHours"]);

                    // Values must follow the column order declared above; the null time values
                    // leave their cells empty.
                    DtToExportReportSGACustomExcel.Rows.Add(new object[] { Convert.ToInt32(DtReportSGACustomExcel.Rows[i]["number"]), DtReportSGACustomExcel.Rows[i]["card"].ToString(), DtReportSGACustomExcel.Rows[i]["name"].ToString(), DtReportSGACustomExcel.Rows[i]["area"].ToString(), DtReportSGACustomExcel.Rows[i]["acronym"].ToString(), Convert.ToDateTime(DtReportSGACustomExcel.Rows[i]["date"]), entryTimeSpan, exitTimeSpan, TimeSpan.Zero, TimeSpan.Zero, TimeSpan.Zero, TimeSpan.Zero, TimeSpan.Zero, TimeSpan.Zero, TimeSpan.Zero, DtReportSGACustomExcel.Rows[i]["justification"].ToString(), DtReportSGACustomExcel.Rows[i]["fr"].ToString(), DtReportSGACustomExcel.Rows[i]["vacations"].ToString(), DtReportSGACustomExcel.Rows[i]["proc"].ToString(), DtReportSGACustomExcel.Rows[i]["schedule"].ToString(), scheduleEntry, scheduleExit, scheduleBreak, scheduleHours });
                }
            }

            // The grid shows the string-based table keyed on number, while the export uses the
            // typed copy built above.
            ASPxGridView1.DataSource = DtReportSGACustomExcel;
            ASPxGridView1.KeyFieldName = "number";
            ASPxGridView1.DataBind();
        }
        catch (Exception ex)
        {
            TimeTrackLogic.Logic.LogExceptions("", ex, System.Reflection.MethodBase.GetCurrentMethod().Name);
        }
    }
    #endregion

    #region Export
    /// <summary>
    /// Exports only when a previous consult filled the typed table with at least one row; otherwise
    /// the click does nothing. Errors are written to the log.
    /// </summary>
    protected void ImageButtonXLS_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        try
        {
            if (DtToExportReportSGACustomExcel != null && DtToExportReportSGACustomExcel.Rows.Count > 0)
            {
                DownloadExcelFile(Resources.Localization.Resx.CustomExport, DtToExportReportSGACustomExcel);
            }
        }
        catch (Exception xp)
        {
            Log.Error("", xp);
        }
    }
    #endregion
}
