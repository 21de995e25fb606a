/*
 * Builds a per-day attendance summary report for one or more employees over a chosen date range
 * and shows it in a web document viewer. Page_Load checks access and sets the localized labels. On
 * the first request it also restores the date pickers and calls InitData. The button handler turns
 * the selected tree nodes into a table in employeesReport, then calls GenerateData, which queries
 * the reporting logic, and GenerateReport, which binds the result to the viewer. Users limited to
 * their own data skip the selection step and are reported on by their own employee id.
 */
using System;
using System.Collections;
using System.Data;
using DevExpress.Web;
using DevExpress.XtraReports.Web;
using time.track;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using static time.track.utils.Shared;

public partial class ReportEmployeeDayResumeWithoutSchedule : BasePageExtended
{
  
    #region Events

    /// <summary>
    /// The access check returns before anything else when it fails. Labels are reapplied on every
    /// request, but the dates and tables are seeded only on the first request, so postbacks and
    /// callbacks keep what the user picked.
    /// </summary>
    private void Page_Load(object sender, EventArgs e)
    {
        // Validations
        if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalReportsDayResume)) return;

        loadLanguageResources();
        if (!IsCallback && !IsPostBack)
        {
            AddViewPageAudit("DayResumeWithoutSchedule");
            // These are the same properties GenerateData writes back before each query, so a range
            // stored there is offered again here.
            ASPxDateEdit1.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
            ASPxDateEdit2.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;
            InitData();
        }
    }
    #endregion

    #region Methods

    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resx.Reports, Resx.DayResumeWithoutSchedule);

        SetActiveMenuItems("ParentReports", "DayResumeWithoutSchedule");
        PageHeaderLabel.Text = Resx.DayResumeWithoutSchedule;
        this.ASPxLabel1.Text = Resx.Employees + ":";
        this.ASPxLabel3.Text = Resx.StartDate + ":";
        this.ASPxLabel2.Text = Resx.EndDate + ":";
        this.ASPxButtonReport.Text = Resx.SeeReport;
    }

    /// <summary>
    /// Users limited to their own data get no employee picker, because GenerateData reports only on
    /// their own id in that case.
    /// </summary>
    private void InitData()
    {
        if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
        {
            this.SelectionTree.TreeDeps.Enabled = false;
            this.SelectionTree.TreeDeps.Visible = false;
            this.SelectionTree.DdNodes.Visible = false;
            this.ASPxLabel1.Visible = false;
        }

        // These schemas last only until GenerateData, which replaces result and selectedEmployees
        // with the tables ConsultData fills.
        result = new DataTable();
        result.Columns.Add("idEmployee", typeof(string));
        result.Columns.Add("number", typeof(int));
        result.Columns.Add("name", typeof(string));
        result.Columns.Add("depName", typeof(string));
        result.Columns.Add("date", typeof(string));
        result.Columns.Add("weekDayName", typeof(string));
        result.Columns.Add("weekCalc", typeof(int));

        result.Columns.Add("movEntry1", typeof(string));
        result.Columns.Add("movExit1", typeof(string));
        result.Columns.Add("movEntry2", typeof(string));
        result.Columns.Add("movExit2", typeof(string));
        result.Columns.Add("movEntry3", typeof(string));
        result.Columns.Add("movExit3", typeof(string));
        result.Columns.Add("movEntry4", typeof(string));
        result.Columns.Add("movExit4", typeof(string));
        result.Columns.Add("movEntry5", typeof(string));
        result.Columns.Add("movExit5", typeof(string));

        result.Columns.Add("expectedHours", typeof(string));
        result.Columns.Add("efectiveHours", typeof(string));
        result.Columns.Add("extraHours", typeof(string));
        result.Columns.Add("late", typeof(string));
        result.Columns.Add("extraInfo", typeof(string));
        result.Columns.Add("absenceInfo", typeof(string));
        result.Columns.Add("hasErrors", typeof(string));
        result.Columns.Add("HoursExpectedWork", typeof(float));
        result.Columns.Add("HoursEfectiveWork", typeof(float));
        result.Columns.Add("HoursLateTime", typeof(float));
        result.Columns.Add("HoursExtra", typeof(float));

        selectedEmployees = new DataTable();
        selectedEmployees.Columns.Add("idEmployee", typeof(string));
        selectedEmployees.Columns.Add("number", typeof(string));
        selectedEmployees.Columns.Add("name", typeof(string));
        selectedEmployees.Columns.Add("depName", typeof(string));

        // Starts as the full employee table; the button handler swaps in just the selected
        // employees before each run.
        employeesReport = TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees;
    }

    /// <summary>
    /// Fills result and selectedEmployees for the chosen range. Any failure is logged and
    /// passed on, so GenerateReport does not run on whatever tables are left.
    /// </summary>
    private void GenerateData()
    {
        try
        {
            // The range is stored before querying, so the next first-load of the page restores it
            // through Page_Load.
            TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters = ASPxDateEdit1.Date;
            TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters = ASPxDateEdit2.Date;

            var idsEmployees = new ArrayList();

            if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
            {
                idsEmployees.Add(TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString());
            }
            else
            {
                // Reads the "idEmployees" column, which exists both in the full employee table and
                // in the table the handler builds.
                for (int i = 0; i < employeesReport.Rows.Count; i++)
                {
                    idsEmployees.Add(employeesReport.Rows[i]["idEmployees"].ToString());
                }
            }

            DataTable dataResult = new DataTable();
            DataTable dataSelectedEmployees = new DataTable();

            // The start is truncated to midnight and the end is moved to the last second of its
            // day. For example, an end of day D at 14:30 becomes D at 23:59:59, so the whole end
            // day is included.
            Reporting.logicReportEmployeeDayResumeWithoutSchedule.ConsultData(
                TimeTrackLogic.Logic,
                idsEmployees,
                ASPxDateEdit1.Date.Date,
                ASPxDateEdit2.Date.Date.AddDays(1).AddSeconds(-1),
                ref dataResult, ref dataSelectedEmployees);

            // Both tables are replaced only after ConsultData returns, so a failing query leaves
            // the earlier tables in place and the exception goes on to the handler.
            result = dataResult;
            selectedEmployees = dataSelectedEmployees;


            if (TimeTrackLogic.Logic.Parameters.ParametersDto.PortalUseDemo)
            {
                ShowAlertBox(Resx.PortalInDemoModeTheDataPresentedMayNotComplyWithTheFiltersApplied, "Info");
            }
        }
        catch (Exception ex) { Log.Error("", ex); throw; }
    }

    private void GenerateReport()
    {
        // A null or empty result hides the viewer instead of opening an empty report.
        if (result == null || result.Rows.Count == 0)
        {
            this.ASPxWebDocumentViewer1.Visible = false;

            ShowAlertBox(Resx.ThereArentDataToGenerateTheReport, "Info");
            return;
        }

        XtraReportEmployeeDayResumeWithoutSchedule report = new XtraReportEmployeeDayResumeWithoutSchedule(TimeTrackLogic.Logic);

        // The report receives the raw picker dates, while the query used the widened day bounds
        // built in GenerateData.
        report.addData(selectedEmployees, result, ASPxDateEdit1.Date, ASPxDateEdit2.Date, TimeTrackLogic.Logic.Parameters.ParametersDto.CompanyName, Resx.DailySummaryByEmployee, TimeTrackLogic.BrandConfig);

        this.ASPxWebDocumentViewer1.Visible = true;
        // The report is wrapped in a CachedReportSourceWeb so the viewer can page through it
        // across its own callbacks.
        var reportWebSource = new CachedReportSourceWeb(report);
        this.ASPxWebDocumentViewer1.OpenReport(reportWebSource);
    }
    #endregion

    #region Handlers

    protected void ButtonGenerateReport_Click(object sender, EventArgs e)
    {
        // Stops before any query when the range is reversed, so the day widening in GenerateData
        // never builds an inverted interval.
        if (ASPxDateEdit1.Date > ASPxDateEdit2.Date)
        {
            ShowAlertBox(Resx.TheStartDateMayNotExceedTheEndDate, "Error");
            return;
        }

        DataTable empSelectedTable = new DataTable();

        empSelectedTable.Columns.Add("idEmployees", typeof(string));
        empSelectedTable.Columns.Add("number", typeof(int));
        empSelectedTable.Columns.Add("name", typeof(string));
        empSelectedTable.Columns.Add("department", typeof(string));
        try
        {

            if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
            {
                GenerateData();
                GenerateReport();
            }
            else
            {
                // Each selected node whose Id matches a row in the Employees table adds one row.
                // Nodes without a match are skipped, and only the first matching row is used.
                foreach (DevExpress.Web.ASPxTreeList.TreeListNode tn in this.SelectionTree.TreeDeps.GetSelectedNodes())
                {
                    DataRow[] excelResRows = TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees.Select(string.Format("idEmployees = '{0}'", ((TreeDto)tn.DataItem).Id.ToString()));

                    if (excelResRows.Length != 0)
                    {
                        empSelectedTable.Rows.Add(
                            ((TreeDto)tn.DataItem).Id.ToString(),
                            Convert.ToInt32(excelResRows[0]["number"]),
                            excelResRows[0]["name"].ToString(),
                            excelResRows[0]["department"].ToString()
                            );
                    }
                }

                // An empty table means no selected node was an employee, so nothing is queried.
                if (empSelectedTable.Rows.Count == 0)
                {
                    ShowAlertBox(Resx.YouMustSelectAtLeastOneEmployee, "Warning");
                    return;
                }

                employeesReport = empSelectedTable;

                GenerateData();
                GenerateReport();

                empSelectedTable = null;
                // Cleared after the run; the next click builds the selection again from the tree.
                employeesReport = null;
            }
        }
        catch (Exception ex)
        {
            // GenerateData rethrows its failures, so a failed query or report build ends here with
            // the viewer hidden and an error alert.
            Log.Error("", ex);
            ASPxWebDocumentViewer1.Visible = false;
            ShowAlertBox(Resx.ThereArentDataToGenerateTheReport, "Error");
        }
    }
    #endregion
}
