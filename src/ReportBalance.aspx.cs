/*
 * Builds a balance report of employee days over a date range. On the first request it seeds the
 * dates from the user's stored filters, defines empty result and employee tables and points
 * employeesReport at the full employee table. Users whose role limits them to their own data get
 * the employee tree hidden. On click the handler checks the range and, for other users, turns the
 * tree selection into an employee table. GenerateData then builds a quoted id list and asks the
 * reporting logic for rows, and GenerateReport renders them in the document viewer. result,
 * selectedEmployees and employeesReport are class members shared by these steps.
 */
using DevExpress.Web;
using DevExpress.XtraReports.UI;
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DevExpress.XtraReports.Web;
using time.track;
using time.track.logic;
using time.track.utils;


using System.Web.Services;
using System.Linq.Expressions;
using DevExpress.Web.ASPxTreeList;
using DevExpress.XtraPrinting;
using System.Data.Odbc;
using DevExpress.Utils;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using Resources = time.track.logic.Resources;

public partial class ReportBalance : BasePageExtended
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
    protected ASPxCheckBox ASPxCheckBoxUseFilterDate;
    protected ASPxWebDocumentViewer ASPxWebDocumentViewer1;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Access is checked first; when it fails nothing else on the page is set up.
        if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalReportsBalance))
        {
            return;
        }


        loadLanguageResources();

        // Runs only on the first request, so edited dates survive postbacks and callbacks.
        if (!IsCallback && !IsPostBack)
        {
            AddViewPageAudit("ReportBalance");
            ASPxDateEdit1.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
            ASPxDateEdit2.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;
            InitData();
        }
    }
    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resources.Localization.Resx.Reports, Resources.Localization.Resx.ReportBalance);
        SetActiveMenuItems("ParentReports", "ReportBalance");

        PageHeaderLabel.Text = Resources.Localization.Resx.ReportBalance;
        ASPxLabel1.Text = Resources.Localization.Resx.Employees + ":";
        ASPxLabel3.Text = Resources.Localization.Resx.StartDate + ":";
        ASPxLabel2.Text = Resources.Localization.Resx.EndDate + ":";
        ASPxButtonReport.Text = Resources.Localization.Resx.SeeReport;
    }
    private void InitData()
    {
        // For a role limited to its own data, the tree, its node dropdown and its label are
        // hidden, because the click handler then reports only on the signed-in employee.
        if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
        {
            SelectionTree.TreeDeps.Enabled = false;
            SelectionTree.TreeDeps.Visible = false;
            SelectionTree.DdNodes.Visible = false;
            ASPxLabel1.Visible = false;
        }

        // Creates an empty table with the same columns GenerateData builds. These are employee
        // identity, day and week fields, up to five entry/exit pairs, text totals and float hour
        // totals.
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


        // The default source is every employee. The click handler replaces it with the tree
        // selection before GenerateData reads it.
        employeesReport = TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees;
    }

    private void GenerateData()
    {
        try
        {
            // The range is saved to the shared filters that seed the date pickers of these report
            // pages.
            TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters = ASPxDateEdit1.Date;
            TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters = ASPxDateEdit2.Date;

            // Rebuilt empty with the same schema. When no employee ids are found, result has zero
            // rows and GenerateReport shows the no-data alert.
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

            DateTime start = ASPxDateEdit1.Date;
            DateTime end = ASPxDateEdit2.Date;
            // Widens to whole days: the start becomes 00:00:00 and the end 23:59:59 of the chosen
            // days.
            start = new DateTime(start.Year, start.Month, start.Day, 0, 0, 0);
            end = new DateTime(end.Year, end.Month, end.Day, 23, 59, 59);

            string employees = "";
            // Limited users query only their own id as one quoted value. Others get every row of
            // employeesReport joined, e.g. ids A, B and C give 'A', 'B', 'C'.
            if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
            {
                employees = string.Format("'{0}'", TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString());
            }
            else
            {
                // Reads the idEmployees column, which both the full employee table and the
                // tree-built table have.
                for (int i = 0; i < employeesReport.Rows.Count; i++)
                {
                    if (employees != "")
                        employees += ", ";

                    employees += string.Format("'{0}'", employeesReport.Rows[i]["idEmployees"].ToString());
                }
            }

            if (employees != "")
            {
                DataTable dt = new DataTable();
                DataTable emp = new DataTable();

                // ConsultData replaces dt and emp; the checkbox state is forwarded unchanged as
                // the last argument.
                Reporting.logicReportBalance.ConsultData(TimeTrackLogic.Logic, employees, start, end, true, true, ref dt, ref emp,
                                                         ASPxCheckBoxUseFilterDate.Checked);
                result = dt;
                selectedEmployees = emp;

                // In demo mode the data is still shown, with an alert that it may not follow the
                // filters.
                if (TimeTrackLogic.Logic.Parameters.ParametersDto.PortalUseDemo)
                    ShowAlertBox(Resources.Localization.Resx.PortalInDemoModeTheDataPresentedMayNotComplyWithTheFiltersApplied, "Info");
            }
        }
        catch (Exception ex)
        {
            // Errors are logged and not rethrown, so the caller still runs GenerateReport. If
            // result was left empty, that shows the no-data alert.
            time.track.utils.Shared.Log.Error("", ex);
        }
    }

    private void GenerateReport()
    {
        // Null or zero rows mean nothing to show, and the viewer is hidden so no earlier report
        // stays visible.
        if (result == null || result.Rows.Count == 0)
        {
            ASPxWebDocumentViewer1.Visible = false;
            ShowAlertBox(Resources.Localization.Resx.ThereArentDataToGenerateTheReport, "Info");
            return;
        }

        XtraReportBalances r = new XtraReportBalances(TimeTrackLogic.Logic);
        // Passes the picker dates as entered, the company name from the parameters and an empty
        // string for the following argument.
        r.addData(selectedEmployees, result, ASPxDateEdit1.Date, ASPxDateEdit2.Date, TimeTrackLogic.Logic.Parameters.ParametersDto.CompanyName, "",
                  TimeTrackLogic.BrandConfig);

        ASPxWebDocumentViewer1.Visible = true;
        CachedReportSourceWeb source = new CachedReportSourceWeb(r);
        ASPxWebDocumentViewer1.OpenReport(source);


    }
    protected void ButtonGenerateReport_Click(object sender, EventArgs e)
    {
        if (ASPxDateEdit1.Date > ASPxDateEdit2.Date)
        {
            ShowAlertBox(Resources.Localization.Resx.TheStartDateMayNotExceedTheEndDate, "Error");
            return;
        }

        // Uses the same idEmployees column name as the full employee table, so GenerateData reads
        // ids the same way from either.
        DataTable emps = new DataTable();
        emps.Columns.Add("idEmployees", typeof(string));
        emps.Columns.Add("number", typeof(int));
        emps.Columns.Add("name", typeof(string));
        emps.Columns.Add("department", typeof(string));

        try
        {
            // Limited users skip the tree entirely, and employeesReport is not read on this path.
            if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
            {
                GenerateData();
                GenerateReport();
            }
            else
            {
                // Each selected node's Id is looked up in the employee table, and nodes with no
                // matching row add nothing. For example, ticking two employees plus a node whose
                // Id matches no employee gives two rows.
                foreach (TreeListNode node in this.SelectionTree.TreeDeps.GetSelectedNodes())
                {
                    DataRow[] dr = TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees.Select(string.Format("idEmployees = '{0}'", ((TreeDto)node.DataItem).Id.ToString()));
                    if (dr.Count() > 0)
                    {
                        emps.Rows.Add(((TreeDto)node.DataItem).Id.ToString(),
                                      Convert.ToInt32(dr[0]["number"]),
                                      dr[0]["name"].ToString(),
                                      dr[0]["department"].ToString());
                    }
                }

                // An empty selection warns and returns before any query runs.
                if (emps.Rows.Count == 0)
                {
                    ShowAlertBox(Resources.Localization.Resx.YouMustSelectAtLeastOneEmployee, "Warning");
                    return;
                }

                // Hands the selection to GenerateData through the shared member.
                employeesReport = emps;
                GenerateData();
                GenerateReport();

                // Both are cleared after the report. employeesReport no longer holds the full list
                // set by InitData, and the next click rebuilds it from the tree.
                emps = null;
                employeesReport = null;
            }
        }
        catch (Exception ex)
        {
            // Errors are logged and not rethrown, so the user sees no alert for them.
            time.track.utils.Shared.Log.Error("", ex);
        }
    }
}
