/*
 * Builds a per-employee summary of the schedules worked over a date range and shows it as a
 * DevExpress report. The first load seeds the dates from the shared filters, and InitData loads
 * all employees into employeesReport. When the role flag OnlyIsDataBool is set, InitData also
 * hides the employee tree. On a click, the handler checks the range and fills employeesReport from
 * the tree selection, unless that flag is set, in which case only the current employee is used.
 * GenerateData must run before GenerateReport, because it rebuilds emplToShow2, which
 * GenerateReport turns into the viewer's report.
 */
using System;
using System.Collections;
using System.Data;
using System.Web.UI;
using DevExpress.Web;
using DevExpress.XtraReports;
using DevExpress.XtraReports.UI;
using DevExpress.XtraReports.Web;
using time.track;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using static time.track.utils.Shared;


public partial class ReportEmployeesSchedules : BasePageExtended
{
    protected UpdatePanel UpdatePanel1;
    protected ASPxImage PageHeaderImage;
    protected ASPxLabel PageHeaderLabel;
    protected ASPxButton ASPxButtonReport;
    protected ASPxLabel ASPxLabel1;
    protected SelectionTree SelectionTree;
    protected ASPxLabel ASPxLabel3;
    protected ASPxDateEdit ASPxDateEdit1;
    protected ASPxLabel ASPxLabel2;
    protected ASPxDateEdit ASPxDateEdit2;
    protected ASPxWebDocumentViewer ASPxWebDocumentViewer1;

    private void Page_Load(object sender, EventArgs e)
    {
        if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalReportsEmployeesResume)) return;

        loadLanguageResources();
        if (!IsCallback && !IsPostBack)
        {
            AddViewPageAudit("ReportSummaryEmployees");

            ASPxDateEdit1.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
            ASPxDateEdit2.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;
            InitData();
        }
    }
    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resx.Employees, Resx.ReportSummaryEmployees);
        SetActiveMenuItems("ParentEmployees", "ReportSummaryEmployees");
        PageHeaderLabel.Text = Resx.ReportSummaryEmployees;
        ASPxLabel1.Text = Resx.Employees + ":";
        ASPxLabel3.Text = Resx.StartDate + ":";
        ASPxLabel2.Text = Resx.EndDate + ":";
        ASPxButtonReport.Text = Resx.GenerateReport;
    }
    private void InitData()
    {
        // With this role flag, the selection controls are hidden, and GenerateData later uses only
        // the logged-in employee's own details.
        if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
        {
            SelectionTree.TreeDeps.Enabled = false;
            SelectionTree.TreeDeps.Visible = false;
            SelectionTree.DdNodes.Visible = false;
            ASPxLabel1.Visible = false;
        }

        // This initial list is replaced by the tree selection on each click before any report is
        // built.
        employeesReport = TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees;
    }

    #region Carregar o Relatorio
    
    /// <summary>
    /// Stores the dates in the shared filters, then rebuilds emplToShow2 with 11 columns. Their
    /// order must match the object arrays added in AddEmployeeScheduleRows. Exceptions are logged
    /// and swallowed, so GenerateReport still runs on whatever rows were added.
    /// </summary>
    private void GenerateData()
    {
        try
        {
            TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters = ASPxDateEdit1.Date;
            TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters = ASPxDateEdit2.Date;

            // A fresh table on each call keeps rows from an earlier click out of the new report.
            emplToShow2 = new DataTable();
            emplToShow2.Columns.Add("idEmployee", typeof(string));
            emplToShow2.Columns.Add("number", typeof(int));
            emplToShow2.Columns.Add("name", typeof(string));
            emplToShow2.Columns.Add("department", typeof(string));
            emplToShow2.Columns.Add("scheduleId", typeof(string));
            emplToShow2.Columns.Add("scheduleName", typeof(string));
            emplToShow2.Columns.Add("scheduleHours", typeof(string));
            emplToShow2.Columns.Add("scheduleBreakHours", typeof(TimeSpan));
            emplToShow2.Columns.Add("scheduleWorkHours", typeof(TimeSpan));
            emplToShow2.Columns.Add("scheduleEfectiveDays", typeof(string));
            emplToShow2.Columns.Add("rhEmployeeNumber", typeof(string));

            if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
            {
                AddEmployeeScheduleRows(TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString(),
                    TimeTrackLogic.Logic.EmployeeDetails.Employee.Number,
                    TimeTrackLogic.Logic.EmployeeDetails.Employee.Name,
                    TimeTrackLogic.Logic.EmployeeDetails.Department.Name,
                    TimeTrackLogic.Logic.EmployeeDetails.Employee.RhEmployeeNumber);
            }
            else
            {
                // Column names read here must match those created in the click handler's eReport.
                // A DBNull number makes Convert.ToInt32 throw, which ends the loop through the
                // catch below.
                for (int i = 0; i < employeesReport.Rows.Count; i++)
                {
                    string idEmployee = employeesReport.Rows[i]["idEmployees"].ToString();
                    AddEmployeeScheduleRows(idEmployee,
                        Convert.ToInt32(employeesReport.Rows[i]["number"]),
                        employeesReport.Rows[i]["name"].ToString(),
                        employeesReport.Rows[i]["department"].ToString(),
                        employeesReport.Rows[i]["rhEmployeeNumber"].ToString());
                }
            }
        }
        catch (Exception ex)
        {
            Log.Error("", ex);
        }
    }

    /// <summary>
    /// Works in two phases. First it records one schedule id per day from the start to the end
    /// date. Then it groups equal ids, adding one row per real schedule and one closing row for the
    /// remaining days. Rows are appended to emplToShow2, so GenerateData must have created it
    /// first.
    /// </summary>
    private void AddEmployeeScheduleRows(string idEmployee, int emplNumber, string emplName, string department, string rhEmployeeNumber)
    {
        try
        {
            DateTime t1 = ASPxDateEdit1.Date;
            DateTime t2 = ASPxDateEdit2.Date;
            // Walks one day at a time up to and including the end date: a three-day range gives
            // three entries.
            DateTime i = t1;

            ArrayList schedules1 = new ArrayList();

            while (i <= t2)
            {
                // "0" marks a day with no schedule found. Such days are counted into
                // emplWithoutSchedules later.
                string idSchedule = "0";

                DataTable dscheduleAux = TimeTrackLogic.Logic.DbMethods.GetEmployeeScheduleFromDate(idEmployee, i);
                if (dscheduleAux != null && dscheduleAux.Rows.Count > 0)
                {
                    idSchedule = dscheduleAux.Rows[0]["idSchedules"].ToString();
                }

                // A schedule change on that day overrides the plain schedule with the schedule
                // the change gives.
                DataTable dscheduleAux2 = TimeTrackLogic.Logic.DbMethods.GetEmployeeScheduleChangeFromDate(idEmployee, i);
                if (dscheduleAux2 != null && dscheduleAux2.Rows.Count > 0)
                {
                    idSchedule = dscheduleAux2.Rows[0]["idScheduleAfter"].ToString();
                }

                // The list keeps one entry per day in day order, duplicates included, for example
                // A, A, B, 0, A.
                schedules1.Add(idSchedule);

                i = i.AddDays(1);
            }

            int emplWithoutSchedules = 0;
            int emplWithOnDaysOff = 0;
            // Each pass takes the first id, counts and removes all its entries, and ends when the
            // list is empty. For A, A, B, 0, A this gives A=3, then B=1, then 0=1.
            while (schedules1.Count > 0)
            {
                string idScheduleToCheck = schedules1[0].ToString();
                int countBusyDays = 0;

                ArrayList schedules2 = new ArrayList();
                // The loop iterates this copy because schedules1 shrinks inside it. Each Remove
                // drops one occurrence, so removals equal the count.
                schedules2.AddRange(schedules1);

                for (int j = 0; j < schedules2.Count; j++)
                {
                    string idSchedule = schedules2[j].ToString();

                    if (idScheduleToCheck == idSchedule)
                    {
                        countBusyDays += 1;
                        schedules1.Remove(idScheduleToCheck);
                    }
                }

                // The "0" id and the fixed id below get no row of their own. Their counts go into
                // the closing row, and plain assignment is enough because each id comes up in only
                // one pass.
                if (idScheduleToCheck == "0")
                {
                    emplWithoutSchedules = countBusyDays;
                }
                else if (idScheduleToCheck == "0c4ee874-5dfc-4f9d-8b8f-be71e65fb8af")
                {
                    emplWithOnDaysOff = countBusyDays;
                }
                else
                {
                    // If the schedule lookup returns no row, that schedule's days appear nowhere
                    // in the report.
                    DataTable scheduleAux = TimeTrackLogic.Logic.DbMethods.GetSchedule(idScheduleToCheck);
                    if (scheduleAux != null && scheduleAux.Rows.Count > 0)
                    {

                        DataTable scheduleBreakAux = TimeTrackLogic.Logic.DbMethods.getSchedulesBreaks(idScheduleToCheck);
                        // Only the time-of-day part of each break duration is summed: breaks of
                        // 00:30 and 00:15 give 45 minutes.
                        TimeSpan durationBreaks = new TimeSpan();
                        if (scheduleBreakAux != null && scheduleBreakAux.Rows.Count > 0)
                        {
                            for (int r = 0; r < scheduleBreakAux.Rows.Count; r++)
                            {
                                DateTime duration = Convert.ToDateTime(scheduleBreakAux.Rows[r]["duration"]);
                                durationBreaks += new TimeSpan(duration.Hour, duration.Minute, duration.Second);


                            }
                        }

                        DateTime minWorkHours = Convert.ToDateTime(scheduleAux.Rows[0]["minWorkHours"]);
                        DateTime entryHour = Convert.ToDateTime(scheduleAux.Rows[0]["entryHour"]);
                        DateTime exitHour = Convert.ToDateTime(scheduleAux.Rows[0]["exitHour"]);

                        // Gives an entry-exit text such as "09:00 - 18:00".
                        string periodHours = entryHour.ToString("HH:mm") + " - " + exitHour.ToString("HH:mm");

                        // Each schedule found for the employee gets its own row; a row equal to
                        // the last one (same employee and schedule) is not added twice.
                        if (emplToShow2.Rows.Count == 0 || emplToShow2.Rows[emplToShow2.Rows.Count - 1]["idEmployee"].ToString() != idEmployee
                            || emplToShow2.Rows[emplToShow2.Rows.Count - 1]["scheduleId"].ToString() != idScheduleToCheck)
                        {
                            // Values follow the column order set in GenerateData, with
                            // countBusyDays going into scheduleEfectiveDays.
                            emplToShow2.Rows.Add(new object[]
                            {
                                idEmployee, emplNumber, emplName, department,
                                idScheduleToCheck, scheduleAux.Rows[0]["name"], periodHours,
                                durationBreaks, new TimeSpan(minWorkHours.Hour, minWorkHours.Minute,minWorkHours.Second), countBusyDays, rhEmployeeNumber
                            }
                            );
                        }
                    }
                }
            }

            // Added once per employee, even when both counts are zero. Its day count adds the
            // no-schedule days and the days on the fixed id: 2 + 1 gives 3.
            emplToShow2.Rows.Add(new object[] { idEmployee, emplNumber, emplName, department, "0c4ee874-5dfc-4f9d-8b8f-be71e65fb8af", "Sem horário", null, null, null, (emplWithOnDaysOff + emplWithoutSchedules), rhEmployeeNumber }
            );
        }
        catch (Exception ex)
        {
            // A failure ends this employee's processing, but rows already appended stay, and
            // GenerateData moves on to the next employee.
            Log.Error("", ex);
        }
    }
    #endregion
    private void GenerateReport()
    {
        // A null or empty table hides the viewer and shows an info alert instead of opening an
        // empty report.
        if (emplToShow2 == null || emplToShow2.Rows.Count == 0)
        {
            ASPxWebDocumentViewer1.Visible = false;
            ShowAlertBox(Resx.ThereArentDataToGenerateTheReport, "Info", "");
            return;
        }

        XtraReportEmployeesSchedules ss = new XtraReportEmployeesSchedules(TimeTrackLogic.Logic);

        // The period text keeps the full date and time of both editors, joined by the localized
        // word for "to".
        string period = ASPxDateEdit1.Date.ToString("yyyy-MM-dd HH:mm:ss") + " " + Resx.To + " " +
                        ASPxDateEdit2.Date.ToString("yyyy-MM-dd HH:mm:ss");
        ss.addReportData(emplToShow2, period, Resx.Details, TimeTrackLogic.BrandConfig);

        ASPxWebDocumentViewer1.Visible = true;
        var cs = new CachedReportSourceWeb(ss);
        ASPxWebDocumentViewer1.OpenReport(cs);
    }

    protected void ButtonGenerateReport_Click(object sender, EventArgs e)
    {
        // A reversed range stops here before any table is built.
        if (ASPxDateEdit1.Date > ASPxDateEdit2.Date)
        {
            ShowAlertBox(Resx.TheStartDateMayNotExceedTheEndDate, "Error", "");
            return;
        }


        // These column names are the ones GenerateData reads from employeesReport.
        DataTable eReport = new DataTable();
        eReport.Columns.Add("idEmployees", typeof(string));
        eReport.Columns.Add("number", typeof(int));
        eReport.Columns.Add("name", typeof(string));
        eReport.Columns.Add("department", typeof(string));
        eReport.Columns.Add("rhEmployeeNumber", typeof(string));

        try
        {
            // For the restricted role, the tree is not read and the report covers only the current
            // employee.
            if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
            {
                GenerateData();
                GenerateReport();
            }
            else
            {
                var selectedEmployees = SelectionTree.GetSelectedNodesReport();
                foreach (EmployeeReportDto empl in selectedEmployees)
                {
                    eReport.Rows.Add(new object[]
                    {
                        empl.IdEmployees.ToString(),
                        empl.Number,
                        empl.Name,
                        empl.DepartmentName,
                        empl.RhEmployeeNumber
                    });
                }

                // With nothing selected, a warning is shown and the viewer is left as it was.
                if (eReport.Rows.Count == 0)
                {
                    ShowAlertBox(Resx.YouMustSelectAtLeastOneEmployee, "Warning", "");
                    return;
                }

                // GenerateData iterates employeesReport, so the selection must be assigned before
                // it runs.
                employeesReport = eReport;

                GenerateData();
                GenerateReport();
                eReport = null;
                // Cleared after the report, since each click sets it again from the tree before
                // use.
                employeesReport = null;
            }
        }
        catch (Exception ex)
        {
            // Errors are logged and not shown to the user.
            Log.Error("", ex);
        }
    }
}
