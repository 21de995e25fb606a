/*
 * Builds a timesheet report for a date range and shows it in a DevExpress web document viewer.
 * Page_Load checks access and localizes the labels. On the first request only, it also restores
 * the saved date filters and runs InitData. The report button checks the dates and puts the
 * employees picked in the selection tree into employeesReport. It then calls GenerateData, which
 * sends their ids to the timesheet query and stores the returned tables, and GenerateReport, which
 * binds those tables to the report. Users whose role limits them to their own data skip the tree
 * and get a report on themselves alone.
 */
using System;
using System.Collections;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DevExpress.Web;
using DevExpress.Web.ASPxTreeList;
using DevExpress.XtraReports.Web;
using time.track;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using time.track.utils;
using TimeLogic;
using Shared = time.track.logic.Shared;

public partial class ReportTimeSheet : BasePageExtended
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
    protected DevExpress.XtraReports.Web.ASPxWebDocumentViewer ASPxWebDocumentViewer1;

    private void Page_Load(Object sender, EventArgs e)
    {
        // A failed access check ends handling here, before any label or data is set up.
        if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalReportTimeSheet)) { return;}

        loadLanguageResources();

        // Labels are set on every request, but the defaults and data setup run only on the first
        // GET, so a postback does not reset the date editors to the saved filters.
        if (!IsCallback && !IsPostBack)
        {
            AddViewPageAudit("Timesheet");

            ASPxDateEdit1.Date = Logic.EmployeeDetails.StartDateFilters;
            ASPxDateEdit2.Date = Logic.EmployeeDetails.EndDateFilters;

            InitData();
        }
    }

    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resx.Reports, "Timesheet");
        SetActiveMenuItems("ParentReports", "ReportTimesheet");

        //Languages
        PageHeaderLabel.Text = "Timesheet";

        ASPxLabel1.Text = Resx.Employees + ":";
        ASPxLabel3.Text = Resx.StartDate + ":";
        ASPxLabel2.Text = Resx.EndDate + ":";
        ASPxButtonReport.Text = Resx.SeeReport;
    }

    private void InitData()
    {
        // Restricted users cannot pick employees, so the tree, its dropdown and the employees
        // label are hidden.
        if (Logic.EmployeeDetails.Role.OnlyIsDataBool)
        {
            SelectionTree.TreeDeps.Enabled = false;
            SelectionTree.TreeDeps.Visible = false;
            SelectionTree.DdNodes.Visible = false;
            ASPxLabel1.Visible = false;
        }

        result = new DataTable();
        selectedEmployees = new DataTable();

        // Until the button runs, employeesReport holds every employee; for unrestricted users the
        // click replaces it with the tree selection.
        employeesReport = Logic.Parameters.AllAuxTab.Employees;
    } //end_InitData


    private void GenerateData()
    {
        try
        {
            // The chosen dates are saved back so the next first load of this page starts from
            // them.
            Logic.EmployeeDetails.StartDateFilters = ASPxDateEdit1.Date;
            Logic.EmployeeDetails.EndDateFilters = ASPxDateEdit2.Date;

            var employees = new ArrayList();

            // Ids are collected as strings: only the user's own id when restricted, otherwise one
            // per employeesReport row, so three selected employees give three ids.
            if (Logic.EmployeeDetails.Role.OnlyIsDataBool)
            {
                employees.Add(Logic.EmployeeDetails.Employee.IdEmployees.ToString());
            }
            else
            {
                for (int i = 0; i < employeesReport.Rows.Count; i++)
                {
                    employees.Add(employeesReport.Rows[i]["idEmployees"].ToString());
                }
            }

            var resultCons = new DataTable();
            var selectedEmployeesCons = new DataTable();
            var TotalEmployeesCons = new DataTable();

            // ConsultData fills the three tables through ref parameters, and they reach the fields
            // only after it returns, so a thrown exception leaves the earlier results in place.
            Reporting.logicReportTimesheet.ConsultData(Logic, employees, ASPxDateEdit1.Date, ASPxDateEdit2.Date, ref resultCons, ref selectedEmployeesCons, ref TotalEmployeesCons);

            result = resultCons;
            selectedEmployees = selectedEmployeesCons;
            TotalEmployees = TotalEmployeesCons;

            if (Logic.Parameters.ParametersDto.PortalUseDemo)
            {
                ShowAlertBox(Resx.PortalInDemoModeTheDataPresentedMayNotComplyWithTheFiltersApplied, "Info", "");
            }
        }
        catch (Exception ex)
        {
            // Errors are logged and passed on, so GenerateReport does not run on the earlier
            // results.
            Shared.Log.Error("", ex);
            throw;
        }
    }

    private void GenerateReport()
    {
        // A missing or empty result hides the viewer, so an earlier report does not stay on screen
        // next to the no-data alert.
        if (result == null || result.Rows.Count == 0)
        {
            ASPxWebDocumentViewer1.Visible = false;
            ShowAlertBox(Resx.ThereArentDataToGenerateTheReport, "Info", "");
            return;
        }

        XtraReportTimesheet report = new XtraReportTimesheet(Logic);
        report.addData(selectedEmployees, result, TotalEmployees, ASPxDateEdit1.Date, ASPxDateEdit2.Date, Logic.Parameters.ParametersDto.CompanyName,"",BrandConfig);
        ASPxWebDocumentViewer1.Visible = true;

        // The report is wrapped in a cached report source before the viewer opens it.
        CachedReportSourceWeb css = new DevExpress.XtraReports.Web.CachedReportSourceWeb(report);

        ASPxWebDocumentViewer1.OpenReport(css);
    }

    protected void ButtonGenerateReport_Click(object sender, EventArgs e)
    {
        // Equal dates are accepted; only a start date later than the end date is rejected.
        if (ASPxDateEdit1.Date > ASPxDateEdit2.Date)
        {
            ShowAlertBox(Resx.TheStartDateMayNotExceedTheEndDate, "Error", "");
            return;
        }

        var selected = new DataTable();

        // Each row of this table is filled from the employee record matching one selected tree
        // node.
        selected.Columns.Add("idEmployees", Type.GetType("System.String"));
        selected.Columns.Add("number", Type.GetType("System.Int32"));
        selected.Columns.Add("name", Type.GetType("System.String"));
        selected.Columns.Add("department", Type.GetType("System.String"));

        try
        {
            if (Logic.EmployeeDetails.Role.OnlyIsDataBool)
            {
                GenerateData();
                GenerateReport();
            }
            else
            {
                foreach (TreeListNode n in SelectionTree.TreeDeps.GetSelectedNodes())
                {
                    // Each selected node's Id is matched against idEmployees with a
                    // DataTable.Select filter; nodes with no matching employee row add nothing, so
                    // two employees plus one unmatched node give two rows.
                    var rows = Logic.Parameters.AllAuxTab.Employees.Select(string.Format("idEmployees = '{0}'", ((TreeDto)n.DataItem).Id.ToString()));

                    if (rows.Length > 0)
                    {
                        selected.Rows.Add(((TreeDto)n.DataItem).Id.ToString(), Convert.ToInt32(rows[0]["number"]), rows[0]["name"].ToString(), rows[0]["department"].ToString());
                    }
                }

                if (selected.Rows.Count == 0)
                {
                    ShowAlertBox(Resx.YouMustSelectAtLeastOneEmployee, "Warning", "");
                    return;
                }

                employeesReport = selected;

                GenerateData();
                GenerateReport();

                // Clearing employeesReport does not affect later clicks, because this branch sets
                // it before GenerateData reads it and the restricted branch never reads it.
                selected = null;
                employeesReport = null;
            }
        }
        catch (Exception ex)
        {
            // Exceptions rethrown by GenerateData end up here: they are logged, the viewer is
            // hidden and the no-data alert is shown instead of a report.
            Shared.Log.Error("", ex);
            ASPxWebDocumentViewer1.Visible = false;
            ShowAlertBox(Resx.ThereArentDataToGenerateTheReport, "Error", "");
        }
    }
} //end_class_ReportTimeSheet
