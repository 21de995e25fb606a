/*
 * Builds a weekly accumulated-hours report for the signed-in employee or for employees chosen in a
 * selection tree. On first load, Page_Load restores the saved date filters. InitData hides the
 * picker for own-data roles, gives result and selectedEmployees empty schemas, and sets
 * employeesReport to all employees. The button handler checks the dates, maps the selected tree
 * nodes to employee rows, and stores them in employeesReport before calling GenerateData and then
 * GenerateReport. GenerateData passes the employee ids and whole-day bounds to the logic layer's
 * ConsultData, and GenerateReport hands the two returned tables to the report and the web viewer.
 */
using System;
using DevExpress.Web;
using DevExpress.XtraReports.Web;
using System.Collections;
using System.Data;
using time.track.logic;
using time.track.logic.Resources.Localization;
using System.Web.UI;
using time.track.utils;
using System.Web.UI.WebControls;
using DevExpress.XtraReports.UI;
using time.track.logic.Dtos;

public class ReportAccumulatedPerWeek : BasePageExtended
{
    protected System.Web.UI.UpdatePanel UpdatePanel1;
    protected DevExpress.Web.ASPxImage PageHeaderImage;
    protected DevExpress.Web.ASPxLabel PageHeaderLabel;
    protected DevExpress.Web.ASPxButton ASPxButtonReport;
    protected DevExpress.Web.ASPxLabel ASPxLabel1;
    protected SelectionTree SelectionTree;
    protected DevExpress.Web.ASPxLabel ASPxLabel3;
    protected DevExpress.Web.ASPxDateEdit ASPxDateEdit1;
    protected DevExpress.Web.ASPxLabel ASPxLabel2;
    protected DevExpress.Web.ASPxDateEdit ASPxDateEdit2;
    protected DevExpress.XtraReports.Web.ASPxWebDocumentViewer ASPxWebDocumentViewer1;

    private void Page_Load(object sender, EventArgs e)
    {
        // A failed access check ends the request before any label or data setup.
        if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalReportsAccumulatedPerWeek))
            return;

        // Runs on every request so the labels stay localized after postbacks.
        loadLanguageResources();

        // One-time setup per visit; postbacks and callbacks keep the user's dates.
        if (!IsCallback && !IsPostBack)
        {
            AddViewPageAudit("ReportAccumulatedPerWeek");
            ASPxDateEdit1.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
            ASPxDateEdit2.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;
            InitData();
        }
    }

    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resx.Reports, Resx.ReportAccumulatedPerWeek);
        SetActiveMenuItems("ParentReports", "ReportAccumulatedPerWeek");

        PageHeaderLabel.Text = Resx.ReportAccumulatedPerWeek;
        ASPxLabel1.Text = Resx.Employees + ":";
        ASPxLabel3.Text = Resx.StartDate + ":";
        ASPxLabel2.Text = Resx.EndDate + ":";
        ASPxButtonReport.Text = Resx.SeeReport;
    }
    private void InitData()
    {
        // For roles limited to their own data, the tree and its label are hidden; GenerateData and
        // the click handler then use only the signed-in employee.
        if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
        {
            SelectionTree.TreeDeps.Enabled = false;
            SelectionTree.TreeDeps.Visible = false;
            SelectionTree.DdNodes.Visible = false;
            ASPxLabel1.Visible = false;
        }

        // Row layout the report expects: employee identity, date and week fields, five entry/exit
        // pairs, hour totals as text, and the same totals as float values. GenerateData rebuilds
        // the identical layout.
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




        // Header table with one row per employee, read by the report together with result.
        selectedEmployees = new DataTable();
        selectedEmployees.Columns.Add("idEmployee", typeof(string));
        selectedEmployees.Columns.Add("number", typeof(string));
        selectedEmployees.Columns.Add("name", typeof(string));
        selectedEmployees.Columns.Add("depName", typeof(string));

        // Default source of employee ids; the click handler replaces it with the selected
        // employees.
        employeesReport = TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees;

    }
    private void GenerateData()
    {
        // Failures are only logged, and whatever result holds at that point is what GenerateReport
        // then sees.
        try
        {
            // The saved range becomes the default dates on the next first load of these report
            // pages.
            TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters = ASPxDateEdit1.Date;
            TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters = ASPxDateEdit2.Date;
            // Reset to empty schemas first: if no employee id is collected, these empty tables
            // remain and GenerateReport shows the no-data alert.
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
            DateTime dtInicial = ASPxDateEdit1.Date;
            DateTime dtInicialall = ASPxDateEdit2.Date;
            // Whole-day bounds: a start of D1 at 10:00 becomes D1 00:00:00, and an end of D2 at
            // 10:00 becomes D2 23:59:59.
            dtInicial = new DateTime(dtInicial.Year, dtInicial.Month, dtInicial.Day, 0, 0, 0);
            dtInicialall = new DateTime(dtInicialall.Year, dtInicialall.Month, dtInicialall.Day, 23, 59, 59);
            ArrayList selectedEmployeesList = new ArrayList();
            // Own-data roles report on their own id, whatever employeesReport holds.
            if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
            {
                selectedEmployeesList.Add(TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString());
            }
            else
            {
                // Reads the idEmployees column, which both the full employee table and the click
                // handler's auxTable provide.
                for (int i = 0; i < employeesReport.Rows.Count; i++)
                {
                    selectedEmployeesList.Add(employeesReport.Rows[i]["idEmployees"].ToString());
                }
            }
            if (selectedEmployeesList.Count > 0)
            {
                DataTable result2 = new DataTable();
                DataTable selectedEmployees2 = new DataTable();
                // The two tables come back through the ref parameters and replace the empty ones
                // built above.
                Reporting.logicReportAccumulatedPerWeek.ConsultData(TimeTrackLogic.Logic, selectedEmployeesList, dtInicial, dtInicialall, true, ref result2, ref selectedEmployees2);
                result = result2;
                selectedEmployees = selectedEmployees2;

                // In demo mode the data is still shown, together with a notice that it may not
                // follow the chosen filters.
                if (TimeTrackLogic.Logic.Parameters.ParametersDto.PortalUseDemo)
                {
                    ShowAlertBox(Resx.PortalInDemoModeTheDataPresentedMayNotComplyWithTheFiltersApplied, "Info");
                }

            }
        }
        catch (Exception error)
        {
            time.track.utils.Shared.Log.Error("", error);
        }
    }
    private void GenerateReport()
    {
        // A null or empty result hides the viewer and shows a no-data alert.
        if (result == null || result.Rows.Count == 0)
        {
            ASPxWebDocumentViewer1.Visible = false;
            ShowAlertBox(Resx.ThereArentDataToGenerateTheReport, "Info");
            return;
        }
        time.track.XtraReportAccumulatedPerWeek report = new time.track.XtraReportAccumulatedPerWeek(TimeTrackLogic.Logic, Resx.ReportAccumulatedPerWeek);
        // The company name from the parameters goes to addData, while the report title goes to the
        // constructor.
        report.addData(selectedEmployees, result, ASPxDateEdit1.Date, ASPxDateEdit2.Date, TimeTrackLogic.Logic.Parameters.ParametersDto.CompanyName, TimeTrackLogic.BrandConfig);
        ASPxWebDocumentViewer1.Visible = true;
        CachedReportSourceWeb cachedReport = new CachedReportSourceWeb(report);
        ASPxWebDocumentViewer1.OpenReport(cachedReport);
    }

    protected void ButtonGenerateReport_Click(object sender, EventArgs e)
    {
        // Checked before any query; the times of day take part in the comparison.
        if (ASPxDateEdit1.Date > ASPxDateEdit2.Date)
        {
            ShowAlertBox(Resx.TheStartDateMayNotExceedTheEndDate, "Error");
            return;
        }
        // The idEmployees column name must match what GenerateData reads; the other columns are
        // filled from the employee table but not read here.
        DataTable auxTable = new DataTable();
        auxTable.Columns.Add("idEmployees", typeof(string));
        auxTable.Columns.Add("number", typeof(int));
        auxTable.Columns.Add("name", typeof(string));
        auxTable.Columns.Add("department", typeof(string));
        // Errors from the lookup, the data query or the report build are logged, and the user gets
        // no alert.
        try
        {
            if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
            {
                GenerateData();
                GenerateReport();
            }
            else
            {
                // Each selected node's TreeDto id is looked up in the full employee table through
                // a quoted filter string, and nodes without a matching employee row are left out.
                // A number value that Convert.ToInt32 cannot read throws, which ends the handler
                // through the outer catch.
                foreach (DevExpress.Web.ASPxTreeList.TreeListNode selectedEmployee in SelectionTree.TreeDeps.GetSelectedNodes())
                {
                    DataRow[] result = TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees.Select(string.Format("idEmployees = '{0}'", ((TreeDto)selectedEmployee.DataItem).Id.ToString()));
                    if (result.Length != 0)
                        auxTable.Rows.Add(((TreeDto)selectedEmployee.DataItem).Id.ToString(), Convert.ToInt32(result[0]["number"]), result[0]["name"].ToString(), result[0]["department"].ToString());
                }

                // If no node matched an employee, the user is warned and no query runs.
                if (auxTable.Rows.Count == 0)
                {
                    ShowAlertBox(Resx.YouMustSelectAtLeastOneEmployee, "Warning");
                    return;
                }
                employeesReport = auxTable;
                GenerateData();
                GenerateReport();
                auxTable = null;
                employeesReport = null;
            }
        }
        catch (Exception error)
        {
            time.track.utils.Shared.Log.Error("", error);
        }
    }
}
