/*
 * Builds an access-movements report for a date range, covering either the signed-in employee or
 * the employees picked in a selection tree. On first load, Page_Load restores the saved date
 * filters. InitData then prepares an empty result table and the full employee list. The button
 * handler validates the input, puts the chosen employees in employeesReport, and calls
 * GenerateData before GenerateReport. GenerateData re-creates result2 and has
 * AddEmployeeAccessMovements append each employee's rows to it, so these methods share result2 and
 * must run in that order. GenerateReport hands result2 to the viewer, or shows a no-data alert.
 */
using System;
using DevExpress.Web;
using DevExpress.XtraReports.Web;
using System.Data;
using time.track.logic;
using time.track.logic.Resources.Localization;
using System.Web.UI;
using time.track.utils;
using System.Web.UI.WebControls;
using DevExpress.XtraReports.UI;
using time.track.logic.Dtos;

public partial class ReportAccessMoviments : BasePageExtended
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
        // Without access the method returns before any labels or data are set up.
        if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalReportsMoviments))
            return;

        // Runs on every request, postbacks included, so the labels keep their localized text.
        loadLanguageResources();

        // Defaults and data are set only on the first visit, so callbacks and postbacks keep what
        // the user entered.
        if (!IsCallback && !IsPostBack)
        {
            AddViewPageAudit("AccessMovements");
            ASPxDateEdit1.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
            ASPxDateEdit2.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;
            InitData();
        }
    }
    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resx.Devices, Resx.AccessMovements);
        SetActiveMenuItems("ParentDevices", "AccessMovements");

        PageHeaderLabel.Text = Resx.AccessMovements;
        ASPxLabel1.Text = Resx.Employees + ":";
        ASPxLabel3.Text = Resx.StartDate + ":";
        ASPxLabel2.Text = Resx.EndDate + ":";
        ASPxButtonReport.Text = Resx.SeeReport;
    }
    private void InitData()
    {
        // For roles limited to their own data the employee picker and its label are hidden, and
        // GenerateData then reports only on the signed-in employee's id.
        if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
        {
            SelectionTree.TreeDeps.Enabled = false;
            SelectionTree.TreeDeps.Visible = false;
            SelectionTree.DdNodes.Visible = false;
            ASPxLabel1.Visible = false;
        }

        // The query runs only to get the result table's column layout. Its rows are cleared at
        // once and an extraInfo column is appended, so that rows copied per employee in
        // AddEmployeeAccessMovements fit the same schema.
        result2 = TimeTrackLogic.Logic.DbMethods.GetAccessMovimentsFrominterval("2f890c23-f934-4b95-ad6d-8a7cbda52b22", ASPxDateEdit1.Date, ASPxDateEdit2.Date);
        try
        {
            if (result2 != null)
            {
                result2.Rows.Clear();
                result2.Columns.Add("extraInfo", typeof(string));
            }
        }
        catch
        {

        }
        // Starts as every employee; the button handler swaps in only the selected ones before
        // generating.
        employeesReport = TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees;

    }
    private void GenerateData()
    {
        try
        {
            // The saved range becomes the default dates on the next first load of these report
            // pages.
            TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters = ASPxDateEdit1.Date;
            TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters = ASPxDateEdit2.Date;
            // Rebuilds the same empty schema as InitData, so each run starts without rows from an
            // earlier one.
            result2 = TimeTrackLogic.Logic.DbMethods.GetAccessMovimentsFrominterval("2f890c23-f934-4b95-ad6d-8a7cbda52b22", ASPxDateEdit1.Date, ASPxDateEdit2.Date);
            try
            {
                if (result2 != null)
                {
                    result2.Rows.Clear();
                    result2.Columns.Add("extraInfo", typeof(string));
                }
            }
            catch
            {

            }
            result2?.Rows.Clear();
            if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
            {
                AddEmployeeAccessMovements(TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString());
            }
            else
            {
                // Each row of employeesReport must carry an idEmployees column, as does the table
                // built in ButtonGenerateReport_Click.
                for (int i = 0; i < employeesReport.Rows.Count; i++)
                {
                    string idEmployee = employeesReport.Rows[i]["idEmployees"].ToString();
                    AddEmployeeAccessMovements(idEmployee);
                }
            }

        }
        catch (Exception error)
        {
            time.track.utils.Shared.Log.Error("", error);
        }
    }

    private void AddEmployeeAccessMovements(string idEmployee)
    {
        // A failing employee is skipped silently, and rows already copied for other employees stay
        // in result2.
        try
        {
            // The end bound is moved to the last second of the end day, so an end date of day D at
            // 14:30 becomes D at 23:59:59 and later movements that day are included; the start is
            // cut to midnight.
            DataTable aa = TimeTrackLogic.Logic.DbMethods.GetAccessMovimentsFrominterval(idEmployee, ASPxDateEdit1.Date.Date, ASPxDateEdit2.Date.Date.AddDays(1).AddSeconds(-1));
            if (aa != null)
            {
                for (int i = 0; i < aa.Rows.Count; i++)
                {
                    // Values are copied by position, so the per-employee table must list its
                    // columns in result2's order; the appended extraInfo column is left without a
                    // value.
                    result2.Rows.Add(aa.Rows[i].ItemArray);
                }
            }
        }
        catch
        {
        }
    }

    private void GenerateReport()
    {
        // A null or empty result hides the viewer so no stale report stays on screen.
        if (result2 == null || result2.Rows.Count == 0)
        {
            ASPxWebDocumentViewer1.Visible = false;
            ShowAlertBox(Resx.ThereArentDataToGenerateTheReport, "Info");
            return;
        }
        time.track.EmplNotTratedMovsXtraReport report = new time.track.EmplNotTratedMovsXtraReport(TimeTrackLogic.Logic, Resx.AccessMovements);
        report.addData(result2, ASPxDateEdit1.Date.Date, ASPxDateEdit2.Date.Date.AddDays(1).AddSeconds(-1), Resx.AccessMovements, TimeTrackLogic.BrandConfig);
        ASPxWebDocumentViewer1.Visible = true;
        CachedReportSourceWeb cachedReport = new CachedReportSourceWeb(report);
        ASPxWebDocumentViewer1.OpenReport(cachedReport);
    }

    protected void ButtonGenerateReport_Click(object sender, EventArgs e)
    {
        // Compares the full date values, times of day included.
        if (ASPxDateEdit1.Date > ASPxDateEdit2.Date)
        {
            ShowAlertBox(Resx.TheStartDateMayNotExceedTheEndDate, "Error");
            return;
        }
        idLastEmployee = "";

        // The idEmployees column name matches what GenerateData reads; the other columns are
        // filled but not read by the code here.
        DataTable auxTable = new DataTable();
        auxTable.Columns.Add("idEmployees", typeof(string));
        auxTable.Columns.Add("number", typeof(int));
        auxTable.Columns.Add("name", typeof(string));
        auxTable.Columns.Add("department", typeof(string));
        try
        {
            if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
            {
                GenerateData();
                GenerateReport();
            }
            else
            {
                foreach (EmployeeReportDto selectedEmployee in SelectionTree.GetSelectedNodesReport())
                {
                    auxTable.Rows.Add(selectedEmployee.IdEmployees.ToString(), selectedEmployee.Number, selectedEmployee.Name, selectedEmployee.DepartmentName);
                }

                // Stops before any query when no employee is selected in the tree.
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
