/*
 * Produces three web report pages from one pattern: extra hours, faults and exceptions, and late
 * arrivals. Each page checks access, localizes its labels, and on the first request sets the date
 * range from the stored filters and picks the default employee table. The report button checks the
 * range, then builds the list of chosen employees. It passes that list to ConsultData, which fills
 * ten tables by ref; each page keeps only its own pair and shows them in the document viewer. The
 * date range is written back to EmployeeDetails so the next page opens with it.
 */
using System;
using System.Collections;
using System.Data;
using System.Web.UI;
using DevExpress.Data;
using DevExpress.Web;
using DevExpress.XtraReports.Web;
using log4net;
using Newtonsoft.Json;
using RestSharp;
using time.track;
using time.track.logic.Dtos;
using time.track.utils;
using time.track.logic;
using static time.track.logic.Logic;
using time.track.logic.Resources.Localization;
using Reporting;
using TimeLogic;
using Shared = time.track.logic.Shared;

public partial class EmployeeDayResumeExtraHours : BasePageExtended
{
    protected UpdatePanel UpdatePanel1;
    protected ASPxImage PageHeaderImage;
    protected ASPxLabel PageHeaderLabel;
    protected ASPxButton ASPxButtonReport;
    protected ASPxLabel ASPxLabel1;
    protected SelectionTree SelectionTree;
    protected ASPxLabel ASPxLabel3;
    /// <summary>
    /// ASPxDateEdit1 holds the start of the range and ASPxDateEdit2 the end, as the labels set in
    /// loadLanguageResources show; the click handler rejects the pair when the start is later.
    /// </summary>
    protected ASPxDateEdit ASPxDateEdit1;
    protected ASPxLabel ASPxLabel2;
    protected ASPxDateEdit ASPxDateEdit2;
    protected ASPxCheckBox ASPxCheckBoxShowMovementsDetailsInObservations;
    protected ASPxCheckBox ASPxCheckBoxShowJustification;
    protected ASPxWebDocumentViewer ASPxWebDocumentViewer1;

    #region Load Data and page start

    /// <summary>
    /// The access check comes first, so a denied user gets no labels and no data. Labels are set on
    /// every request, postbacks included, while the dates and InitData run only on the first plain
    /// GET.
    /// </summary>
    private void Page_Load(object sender, EventArgs e)
    {
        if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalReportsExtraHours))
        {
            return;
        }

        // Load the language resources
        loadLanguageResources();

        // First time we open the page
        if (!IsCallback && !IsPostBack)
        {
            AddViewPageAudit("SummaryExtraHoursEmployee");

            // These filter dates are the same ones GenerateData writes back, so a range chosen on
            // one of these report pages carries over to the others.
            ASPxDateEdit1.Date = EmployeeDetails.StartDateFilters;
            ASPxDateEdit2.Date = EmployeeDetails.EndDateFilters;
            InitData();
        }
    }

    /// <summary>
    /// Sets the breadcrumb, the active menu entry and the control texts from Resx on each load;
    /// ASPxCheckBoxShowMovementsDetailsInObservations gets no text here.
    /// </summary>
    private void loadLanguageResources()
    {
        // Localization
        UpdateBreadcrumbText(Resx.Reports, Resx.SummaryExtraHoursEmployee);
        SetActiveMenuItems("ParentReports", "SummaryExtraHoursEmployee");
        PageHeaderLabel.Text = Resx.SummaryExtraHoursEmployee;
        ASPxLabel1.Text = Resx.Employees + ":";
        ASPxLabel3.Text = Resx.StartDate + ":";
        ASPxLabel2.Text = Resx.EndDate + ":";
        ASPxCheckBoxShowJustification.Text = Resx.JustifyAbsences;
        ASPxButtonReport.Text = Resx.SeeReport;
    }
    #endregion

    #region Init 

    private void InitData()
    {
        // When OnlyIsDataBool is set, the user can report only on their own employee record, so
        // the department tree, its dropdown and its label are hidden.
        if (EmployeeDetails.Role.OnlyIsDataBool)
        {
            //admin employees can choose
            SelectionTree.TreeDeps.Enabled = false;
            SelectionTree.TreeDeps.Visible = false;
            SelectionTree.DdNodes.Visible = false;
            ASPxLabel1.Visible = false;
        }
        // Starting with empty tables means a report request that never fills them ends in the
        // no-data alert in GenerateReport.
        resultResumeExtraHours = new DataTable();
        selectedEmployeesResumeExtraHours = new DataTable();

        // Default employee source is the full employee table; the click handler replaces it with
        // the selected employees before each run.
        employeesReport = Parameters.AllAuxTab.Employees;
    }

    /// <summary>
    /// Collects employee ids, runs ConsultData for the chosen range and options, and stores the
    /// extra-hours summary and its employee list for GenerateReport. Any exception is logged and
    /// not passed on.
    /// </summary>
    private void GenerateData()
    {
        try
        {
            EmployeeDetails.StartDateFilters = ASPxDateEdit1.Date;
            EmployeeDetails.EndDateFilters = ASPxDateEdit2.Date;

            // Ids are passed as strings; for example, employee 42 is added as "42".
            var lstEmployees = new ArrayList();
            if (EmployeeDetails.Role.OnlyIsDataBool)
            {
                lstEmployees.Add(EmployeeDetails.Employee.IdEmployees.ToString());
            }
            else
            {
                // Reads the idEmployees column of employeesReport, so the click handler must set
                // it to a table with that column before calling this method.
                for (int i = 0; i < employeesReport.Rows.Count; i++)
                {
                    lstEmployees.Add(employeesReport.Rows[i]["idEmployees"].ToString());
                }
            }
            // ConsultData takes all ten tables by ref and fills all of them, but this page reads
            // only dtResumeExtraHours and dtSelectedEmplExtraHours.
            DataTable dtdaysByEmplDeparResume = new DataTable();
            DataTable dtdaysByEmplDepar = new DataTable();
            DataTable dtResumeExtraHours = new DataTable();
            DataTable dtResumeDelays = new DataTable();
            DataTable dtFaults = new DataTable();
            DataTable dtdaysByEmplAbsc = new DataTable();
            DataTable dtArrAuxWorkRow = new DataTable();
            DataTable dtSelectedEmplExtraHours = new DataTable();
            DataTable dtSelectedEmplDelays = new DataTable();
            DataTable dtSelectedEmplFaults = new DataTable();

            // The trailing seven flags are all false on this page, while the two checkboxes
            // control the justification and movement-detail options.
            Reporting.logicReportGeneral.ConsultData(TimeTrackLogic.Logic, lstEmployees, ASPxDateEdit1.Date,
                          ASPxDateEdit2.Date, Parameters.ParametersDto.ShowAbsencesColor, ASPxCheckBoxShowJustification.Checked,
                          false, false, false, ASPxCheckBoxShowMovementsDetailsInObservations.Checked,
                          ref dtdaysByEmplDeparResume, ref dtdaysByEmplDepar,
                          ref dtResumeExtraHours, ref dtResumeDelays, ref dtFaults,
                          ref dtdaysByEmplAbsc, ref dtArrAuxWorkRow, ref dtSelectedEmplExtraHours,
                          ref dtSelectedEmplDelays, ref dtSelectedEmplFaults,
                          false, false, false, false, false, false, false);

            // These two fields are the hand-off to GenerateReport, which renders the summary table
            // and uses the employee table as its companion list.
            resultResumeExtraHours = dtResumeExtraHours;
            selectedEmployeesResumeExtraHours = dtSelectedEmplExtraHours;

            // In demo mode the data may ignore the filters, so the user is warned after the query
            // rather than blocked.
            if (TimeTrackLogic.Logic.Parameters.ParametersDto.PortalUseDemo)
                ShowAlertBox(Resx.PortalInDemoModeTheDataPresentedMayNotComplyWithTheFiltersApplied, "Info", "");

        }
        catch (Exception ex)
        {
            // The exception ends here, so the click handler goes on to GenerateReport, which then
            // shows either the old tables or the no-data alert.
            Shared.Log.Error("", ex);
        }
    }

    /// <summary>
    /// Builds the report from the stored tables and opens it in the viewer; with no rows it hides
    /// the viewer instead, so no earlier report stays on screen.
    /// </summary>
    private void GenerateReport()
    {
        if (resultResumeExtraHours == null || resultResumeExtraHours.Rows.Count == 0)
        {
            ASPxWebDocumentViewer1.Visible = false;
            ShowAlertBox(Resx.ThereArentDataToGenerateTheReport, "Info", "");
            return;
        }
        // addData receives the employee table, the detail table, both dates, the report title and
        // BrandConfig, in that order.
        var report = new EmplDayResumeMovsXtraReport(TimeTrackLogic.Logic);
        report.addData(selectedEmployeesResumeExtraHours, resultResumeExtraHours, ASPxDateEdit1.Date, ASPxDateEdit2.Date, Resx.SummaryExtraHoursEmployee, BrandConfig);

        ASPxWebDocumentViewer1.Visible = true;
        // The report is wrapped in CachedReportSourceWeb before being opened in
        // ASPxWebDocumentViewer1.
        var wreport = new CachedReportSourceWeb(report);
        ASPxWebDocumentViewer1.OpenReport(wreport);
    }

    #endregion

    #region Control Events

    /// <summary>
    /// Validates the range, builds the employee list from the tree selection, then runs
    /// GenerateData followed by GenerateReport; the order matters because the report reads fields
    /// that GenerateData sets.
    /// </summary>
    protected void ButtonGenerateReport_Click(object sender, EventArgs e)
    {
        // First we check that the date is a valid  range
        if (ASPxDateEdit1.Date > ASPxDateEdit2.Date)
        {
            ShowAlertBox(Resx.TheStartDateMayNotExceedTheEndDate, "Error", "");
            return;
        }

        // Employees
        DataTable dtEmployees = new DataTable();
        // The column names match those GenerateData reads, so idEmployees must stay as named.
        dtEmployees.Columns.Add("idEmployees", typeof(string));
        dtEmployees.Columns.Add("number", typeof(int));
        dtEmployees.Columns.Add("name", typeof(string));
        dtEmployees.Columns.Add("department", typeof(string));

        try
        {
            // A user limited by OnlyIsDataBool skips the tree entirely, and GenerateData uses that
            // user's own id.
            if (EmployeeDetails.Role.OnlyIsDataBool)
            {
                GenerateData();
                GenerateReport();
            }
            else
            {
                // Each selected node is matched against the employee table by id; a node without a
                // matching row, such as a department node, is skipped.
                foreach (var node in SelectionTree.TreeDeps.GetSelectedNodes())
                {
                    // The filter compares idEmployees as quoted text; for id 42 the expression is
                    // idEmployees = '42'.
                    DataRow[] rows = Parameters.AllAuxTab.Employees.Select(String.Format("idEmployees = '{0}'", ((TreeDto)node.DataItem).Id.ToString()));
                    if (rows.Length > 0)
                    {
                        // Only the first matching row is used. If the number is DBNull,
                        // Convert.ToInt32 throws and the catch below logs the error.
                        dtEmployees.Rows.Add(((TreeDto)node.DataItem).Id.ToString(), Convert.ToInt32(rows[0]["number"]), rows[0]["name"].ToString(), rows[0]["department"].ToString());
                    }
                }
                // An empty selection stops here with a warning, so ConsultData never runs with no
                // employees.
                if (dtEmployees.Rows.Count == 0)
                {
                    ShowAlertBox(Resx.YouMustSelectAtLeastOneEmployee, "Warning", "");
                    return;
                }

                // GenerateData reads the ids from this field, so it must be set before the call.
                employeesReport = dtEmployees;

                GenerateData();
                GenerateReport();

                // Clearing employeesReport after the run means each click needs a fresh selection;
                // no table from an earlier click is reused.
                dtEmployees = null;
                employeesReport = null;
            }
        }
        catch (Exception ex)
        {
            // Errors from the selection lookup or from report building are only logged, so the
            // page shows no error message.
            Shared.Log.Error("", ex);
        }
    }
    #endregion
}

/// <summary>
/// Faults and exceptions report page. Unlike the other two pages, its GenerateData passes errors
/// on. The click handler then hides the viewer and shows an alert, and an extra checkbox adds late
/// arrivals to the fault query.
/// </summary>
public class EmployeeDayResumeFaults : BasePageExtended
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
    protected ASPxCheckBox ASPxCheckBoxShowMovementsDetailsInObservations;
    protected ASPxCheckBox ASPxCheckBoxShowJustification;
    protected ASPxCheckBox ASPxCheckBoxincludeLateOnFault;
    protected ASPxWebDocumentViewer ASPxWebDocumentViewer1;

    #region Load Data and page start

    private void Page_Load(object sender, EventArgs e)
    {
        // Access is checked against the absences and exceptions function id, which differs from
        // the ids used by the other two pages.
        if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalReportsAbsencesExceptions))
        {
            return;
        }

        // Load the language resources
        loadLanguageResources();

        // First time we open the page
        if (!IsCallback && !IsPostBack)
        {
            AddViewPageAudit("ReportFaultsAndExceptions");

            ASPxDateEdit1.Date = EmployeeDetails.StartDateFilters;
            ASPxDateEdit2.Date = EmployeeDetails.EndDateFilters;
            InitData();
        }
    }

    private void loadLanguageResources()
    {
        // Localization
        UpdateBreadcrumbText(Resx.Reports, Resx.ReportFaultsAndExceptions);
        SetActiveMenuItems("ParentReports", "ReportFaultsAndExceptions");
        PageHeaderLabel.Text = Resx.ReportFaultsAndExceptions;
        ASPxLabel1.Text = Resx.Employees + ":";
        ASPxLabel3.Text = Resx.StartDate + ":";
        ASPxLabel2.Text = Resx.EndDate + ":";
        ASPxCheckBoxShowJustification.Text = Resx.JustifyAbsences;
        ASPxButtonReport.Text = Resx.SeeReport;
    }
    #endregion

    #region Init 

    private void InitData()
    {
        // Same restriction as the other pages: users flagged OnlyIsDataBool see no employee
        // selector.
        if (EmployeeDetails.Role.OnlyIsDataBool)
        {
            //admin employees can choose
            SelectionTree.TreeDeps.Enabled = false;
            SelectionTree.TreeDeps.Visible = false;
            SelectionTree.DdNodes.Visible = false;
            ASPxLabel1.Visible = false;
        }
        // Display layout for the fault rows: each day has five entry/exit pairs as text, formatted
        // hour totals, and flags for absence and errors.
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

        // Numeric copies of the hour totals as floats, next to the text columns above.
        result.Columns.Add("HoursExpectedWork", typeof(float));
        result.Columns.Add("HoursEfectiveWork", typeof(float));
        result.Columns.Add("HoursLateTime", typeof(float));
        result.Columns.Add("HoursExtra", typeof(float));

        // employees user checked in:
        selectedEmployees = new DataTable();
        // The selected-employee table here stores number as a string, while the click handler's
        // table uses int.
        selectedEmployees.Columns.Add("idEmployee", typeof(string));
        selectedEmployees.Columns.Add("number", typeof(string));
        selectedEmployees.Columns.Add("name", typeof(string));
        selectedEmployees.Columns.Add("depName", typeof(string));

        // As on the other pages, this default is replaced by the selection before each run.
        employeesReport = Parameters.AllAuxTab.Employees;
    }

    private void GenerateData()
    {
        try
        {
            EmployeeDetails.StartDateFilters = ASPxDateEdit1.Date;
            EmployeeDetails.EndDateFilters = ASPxDateEdit2.Date;

            var lstEmployees = new ArrayList();
            if (EmployeeDetails.Role.OnlyIsDataBool)
            {
                lstEmployees.Add(EmployeeDetails.Employee.IdEmployees.ToString());
            }
            else
            {
                for (int i = 0; i < employeesReport.Rows.Count; i++)
                {
                    lstEmployees.Add(employeesReport.Rows[i]["idEmployees"].ToString());
                }
            }
            DataTable dtdaysByEmplDeparResume = new DataTable();
            DataTable dtdaysByEmplDepar = new DataTable();
            DataTable dtResumeExtraHours = new DataTable();
            DataTable dtResumeDelays = new DataTable();
            DataTable dtFaults = new DataTable();
            DataTable dtdaysByEmplAbsc = new DataTable();
            DataTable dtArrAuxWorkRow = new DataTable();
            DataTable dtSelectedEmplExtraHours = new DataTable();
            DataTable dtSelectedEmplDelays = new DataTable();
            DataTable dtSelectedEmplFaults = new DataTable();

            // On this page the fifth trailing flag is ASPxCheckBoxincludeLateOnFault.Checked, so
            // late arrivals can be counted into the fault rows; the other two pages pass false
            // there.
            Reporting.logicReportGeneral.ConsultData(TimeTrackLogic.Logic, lstEmployees, ASPxDateEdit1.Date,
                          ASPxDateEdit2.Date, Parameters.ParametersDto.ShowAbsencesColor, ASPxCheckBoxShowJustification.Checked,
                          false, false, false, ASPxCheckBoxShowMovementsDetailsInObservations.Checked,
                          ref dtdaysByEmplDeparResume, ref dtdaysByEmplDepar,
                          ref dtResumeExtraHours, ref dtResumeDelays, ref dtFaults,
                          ref dtdaysByEmplAbsc, ref dtArrAuxWorkRow, ref dtSelectedEmplExtraHours,
                          ref dtSelectedEmplDelays, ref dtSelectedEmplFaults,
                          false, false,false,false, ASPxCheckBoxincludeLateOnFault.Checked, false, false);

            // Assigning dtFaults replaces the table built in InitData, so the columns above
            // describe the intended layout but the report uses whatever columns ConsultData
            // returns.
            result = dtFaults;
            selectedEmployees = dtSelectedEmplFaults;

            if (TimeTrackLogic.Logic.Parameters.ParametersDto.PortalUseDemo)
                ShowAlertBox(Resx.PortalInDemoModeTheDataPresentedMayNotComplyWithTheFiltersApplied, "Info", "");

        }
        catch (Exception ex)
        {
            Shared.Log.Error("", ex);
            // The exception is rethrown after logging, so GenerateReport is skipped and the click
            // handler's catch shows the error alert.
            throw;
        }
    }

    private void GenerateReport()
    {
        // GenerateData passes its exceptions on to the click handler, so a failed query does not
        // reach this point with the previous run's table.
        if (result == null || result.Rows.Count == 0)
        {
            ASPxWebDocumentViewer1.Visible = false;
            ShowAlertBox(Resx.ThereArentDataToGenerateTheReport, "Info", "");
            return;
        }
        // The same report class as the other pages is used; only the tables and the title differ.
        var report = new EmplDayResumeMovsXtraReport(TimeTrackLogic.Logic);
        report.addData(selectedEmployees, result, ASPxDateEdit1.Date, ASPxDateEdit2.Date, Resx.ReportFaultsAndExceptions, BrandConfig);

        ASPxWebDocumentViewer1.Visible = true;
        var wreport = new CachedReportSourceWeb(report);
        ASPxWebDocumentViewer1.OpenReport(wreport);
    }

    #endregion

    #region Control Events

    protected void ButtonGenerateReport_Click(object sender, EventArgs e)
    {
        // First we check that the date is a valid  range
        if (ASPxDateEdit1.Date > ASPxDateEdit2.Date)
        {
            ShowAlertBox(Resx.TheStartDateMayNotExceedTheEndDate, "Error", "");
            return;
        }

        // Employees
        DataTable dtEmployees = new DataTable();
        dtEmployees.Columns.Add("idEmployees", typeof(string));
        dtEmployees.Columns.Add("number", typeof(int));
        dtEmployees.Columns.Add("name", typeof(string));
        dtEmployees.Columns.Add("department", typeof(string));

        try
        {
            if (EmployeeDetails.Role.OnlyIsDataBool)
            {
                GenerateData();
                GenerateReport();
            }
            else
            {
                foreach (var node in SelectionTree.TreeDeps.GetSelectedNodes())
                {
                    DataRow[] rows = Parameters.AllAuxTab.Employees.Select(String.Format("idEmployees = '{0}'", ((TreeDto)node.DataItem).Id.ToString()));
                    if (rows.Length > 0)
                    {
                        // Rows are added in column order: id, number, name, department.
                        dtEmployees.Rows.Add(((TreeDto)node.DataItem).Id.ToString(), Convert.ToInt32(rows[0]["number"]), rows[0]["name"].ToString(), rows[0]["department"].ToString());
                    }
                }
                if (dtEmployees.Rows.Count == 0)
                {
                    ShowAlertBox(Resx.YouMustSelectAtLeastOneEmployee, "Warning", "");
                    return;
                }

                // GenerateData reads the selected ids from employeesReport, so it is set before
                // the call.
                employeesReport = dtEmployees;

                GenerateData();
                GenerateReport();

                dtEmployees = null;
                employeesReport = null;
            }
        }
        catch (Exception ex)
        {
            Shared.Log.Error("", ex);
            // Hiding the viewer keeps the previous report from appearing as the result of a failed
            // run.
            ASPxWebDocumentViewer1.Visible = false;
            ShowAlertBox(Resx.ThereArentDataToGenerateTheReport, "Error", "");
        }
    }
    #endregion
}

public partial class EmployeeDayResumeLate : BasePageExtended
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
    protected ASPxCheckBox ASPxCheckBoxShowMovementsDetailsInObservations;
    protected ASPxCheckBox ASPxCheckBoxShowJustification;
    protected ASPxWebDocumentViewer ASPxWebDocumentViewer1;

    #region Load Data and page start

    private void Page_Load(object sender, EventArgs e)
    {
        // Access is checked against the late-summary function id; a denied request stops before
        // any control is touched.
        if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalReportsLateResume))
        {
            return;
        }

        // Load the language resources
        loadLanguageResources();

        // First time we open the page
        if (!IsCallback && !IsPostBack)
        {
            AddViewPageAudit("ReportSummaryDelay");

            ASPxDateEdit1.Date = EmployeeDetails.StartDateFilters;
            ASPxDateEdit2.Date = EmployeeDetails.EndDateFilters;
            InitData();
        }
    }

    private void loadLanguageResources()
    {
        // Localization
        UpdateBreadcrumbText(Resx.Reports, Resx.ReportSummaryDelay);
        SetActiveMenuItems("ParentReports", "ReportSummaryDelay");
        PageHeaderLabel.Text = Resx.ReportSummaryDelay;
        ASPxLabel1.Text = Resx.Employees + ":";
        ASPxLabel3.Text = Resx.StartDate + ":";
        ASPxLabel2.Text = Resx.EndDate + ":";
        ASPxCheckBoxShowJustification.Text = Resx.JustifyAbsences;
        ASPxButtonReport.Text = Resx.SeeReport;
    }
    #endregion

    #region Init 

    private void InitData()
    {
        if (EmployeeDetails.Role.OnlyIsDataBool)
        {
            //admin employees can choose
            SelectionTree.TreeDeps.Enabled = false;
            SelectionTree.TreeDeps.Visible = false;
            SelectionTree.DdNodes.Visible = false;
            ASPxLabel1.Visible = false;
        }
        // Unlike the other two pages, InitData creates no empty result tables, so GenerateReport
        // also checks for a null delays table.
        employeesReport = Parameters.AllAuxTab.Employees;
    }

    private void GenerateData()
    {
        try
        {
            EmployeeDetails.StartDateFilters = ASPxDateEdit1.Date;
            EmployeeDetails.EndDateFilters = ASPxDateEdit2.Date;

            var lstEmployees = new ArrayList();
            if (EmployeeDetails.Role.OnlyIsDataBool)
            {
                lstEmployees.Add(EmployeeDetails.Employee.IdEmployees.ToString());
            }
            else
            {
                // Each selected employee contributes one id string to the list passed to
                // ConsultData.
                for (int i = 0; i < employeesReport.Rows.Count; i++)
                {
                    lstEmployees.Add(employeesReport.Rows[i]["idEmployees"].ToString());
                }
            }
            DataTable dtdaysByEmplDeparResume = new DataTable();
            DataTable dtdaysByEmplDepar = new DataTable();
            DataTable dtResumeExtraHours = new DataTable();
            DataTable dtResumeDelays = new DataTable();
            DataTable dtFaults = new DataTable();
            DataTable dtdaysByEmplAbsc = new DataTable();
            DataTable dtArrAuxWorkRow = new DataTable();
            DataTable dtSelectedEmplExtraHours = new DataTable();
            DataTable dtSelectedEmplDelays = new DataTable();
            DataTable dtSelectedEmplFaults = new DataTable();

            Reporting.logicReportGeneral.ConsultData(TimeTrackLogic.Logic, lstEmployees, ASPxDateEdit1.Date,
                          ASPxDateEdit2.Date, Parameters.ParametersDto.ShowAbsencesColor, ASPxCheckBoxShowJustification.Checked,
                          false, false, false, ASPxCheckBoxShowMovementsDetailsInObservations.Checked,
                          ref dtdaysByEmplDeparResume, ref dtdaysByEmplDepar,
                          ref dtResumeExtraHours, ref dtResumeDelays, ref dtFaults,
                          ref dtdaysByEmplAbsc, ref dtArrAuxWorkRow, ref dtSelectedEmplExtraHours,
                          ref dtSelectedEmplDelays, ref dtSelectedEmplFaults,
                          false, false, false, false, false, false, false);

            // Only the delay summary and its employee list are kept; all trailing flags are false,
            // as on the extra-hours page.
            resultResumeDelays = dtResumeDelays;
            selectedEmployeesResumeDelays = dtSelectedEmplDelays;

            if (TimeTrackLogic.Logic.Parameters.ParametersDto.PortalUseDemo)
                ShowAlertBox(Resx.PortalInDemoModeTheDataPresentedMayNotComplyWithTheFiltersApplied, "Info", "");

        }
        catch (Exception ex)
        {
            Shared.Log.Error("", ex);
        }
    }

    private void GenerateReport()
    {
        // A null or empty delays table, for example when no employee was late in the range, hides
        // the viewer and shows the no-data alert.
        if (resultResumeDelays == null || resultResumeDelays.Rows.Count == 0)
        {
            ASPxWebDocumentViewer1.Visible = false;
            ShowAlertBox(Resx.ThereArentDataToGenerateTheReport, "Info", "");
            return;
        }
        var report = new EmplDayResumeMovsXtraReport(TimeTrackLogic.Logic);
        // The title passed to the report is Resx.ReportSummaryDelay, which is also the page
        // header.
        report.addData(selectedEmployeesResumeDelays, resultResumeDelays, ASPxDateEdit1.Date, ASPxDateEdit2.Date, Resx.ReportSummaryDelay, BrandConfig);

        ASPxWebDocumentViewer1.Visible = true;
        var wreport = new CachedReportSourceWeb(report);
        ASPxWebDocumentViewer1.OpenReport(wreport);
    }

    #endregion

    #region Control Events

    protected void ButtonGenerateReport_Click(object sender, EventArgs e)
    {
        // First we check that the date is a valid  range
        if (ASPxDateEdit1.Date > ASPxDateEdit2.Date)
        {
            ShowAlertBox(Resx.TheStartDateMayNotExceedTheEndDate, "Error", "");
            return;
        }

        // Employees
        DataTable dtEmployees = new DataTable();
        dtEmployees.Columns.Add("idEmployees", typeof(string));
        dtEmployees.Columns.Add("number", typeof(int));
        dtEmployees.Columns.Add("name", typeof(string));
        dtEmployees.Columns.Add("department", typeof(string));

        try
        {
            if (EmployeeDetails.Role.OnlyIsDataBool)
            {
                GenerateData();
                GenerateReport();
            }
            else
            {
                foreach (var node in SelectionTree.TreeDeps.GetSelectedNodes())
                {
                    // A node with no row in the employee table adds nothing; if every selected
                    // node misses, the warning below fires.
                    DataRow[] rows = Parameters.AllAuxTab.Employees.Select(String.Format("idEmployees = '{0}'", ((TreeDto)node.DataItem).Id.ToString()));
                    if (rows.Length > 0)
                    {
                        dtEmployees.Rows.Add(((TreeDto)node.DataItem).Id.ToString(), Convert.ToInt32(rows[0]["number"]), rows[0]["name"].ToString(), rows[0]["department"].ToString());
                    }
                }
                if (dtEmployees.Rows.Count == 0)
                {
                    ShowAlertBox(Resx.YouMustSelectAtLeastOneEmployee, "Warning", "");
                    return;
                }

                // employeesReport holds the selection only for this call; it is set to null after
                // the report is built.
                employeesReport = dtEmployees;

                GenerateData();
                GenerateReport();

                dtEmployees = null;
                employeesReport = null;
            }
        }
        catch (Exception ex)
        {
            // Failures are logged only, so the user sees no error message from this handler.
            Shared.Log.Error("", ex);
        }
    }

    #endregion
}
