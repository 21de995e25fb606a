/*
 * Builds an employee details report, either for the signed-in employee alone or for the employees
 * picked in a selection tree, and shows it in a web document viewer. Page_Load checks access and
 * sets the localized texts. On the first load it also records the page view and hides the tree for
 * users limited to their own data. The button click gathers employee rows from getEmployee into
 * the employeesReportEmployeesDetail field, and GenerateReport passes that table and the current
 * username to the report.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using DevExpress.Web;
using log4net;
using time.track;
using TimeLogic;
using time.track.logic.Resources.Localization;
using time.track.logic;
using time.track.logic.Dtos;
using static time.track.utils.Shared;

public partial class ReportEmployeesDetail : BasePageExtended
{
    protected UpdatePanel UpdatePanel1;
    protected ASPxImage PageHeaderImage;
    protected ASPxLabel PageHeaderLabel;
    protected ASPxButton ASPxButtonReport;
    protected ASPxLabel ASPxLabel1;
    protected SelectionTree SelectionTree;
    protected DevExpress.XtraReports.Web.ASPxWebDocumentViewer ASPxWebDocumentViewer1;
    private void Page_Load(object sender, EventArgs e)
    {
        // Access here requires the employee-details function, unlike the changes page, which calls
        // ValidateUserAccess with no function id.
        if (ValidateUserAccess(Oids.idFunctionstimetrackPortalReportsEmployeesDetails))
        {
            // Runs before the first-load check, so labels, breadcrumbs and menu state are set
            // again on every request, postbacks included.
            loadLanguageResources();

            if (!IsCallback && !IsPostBack)
            {
                AddViewPageAudit("ReportDetailsEmployee");
                InitData();
            }
        }
    }

    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resx.Employees, Resx.ReportDetailsEmployee);
        SetActiveMenuItems("ParentEmployees", "ReportDetailsEmployee");

        PageHeaderLabel.Text = Resx.ReportDetailsEmployee;
        ASPxLabel1.Text = Resx.Employees + ":";
        ASPxButtonReport.Text = Resx.GenerateReport;
    }

    private void InitData()
    {
        // Users limited to their own data lose the tree and its label; the click handler then
        // reports only their own employee id.
        if (Logic.EmployeeDetails.Role.OnlyIsDataBool)
        {
            SelectionTree.TreeDeps.Enabled = false;
            SelectionTree.TreeDeps.Visible = false;
            SelectionTree.DdNodes.Visible = false;
            ASPxLabel1.Visible = false;
        }
        // The field starts as the full employee table, but each click replaces it before any
        // report is built.
        employeesReportEmployeesDetail = Logic.Parameters.AllAuxTab.Employees;
    }

    private void GenerateReport()
    {
        // Null means no employee rows were gathered; an empty table is rejected earlier by the
        // caller.
        if (employeesReportEmployeesDetail == null)
        {
            ASPxWebDocumentViewer1.Visible = false;
            ShowAlertBox(Resx.ThereArentDataToGenerateTheReport, "Info", "");
            return;
        }

        Report_EmployeesDetail report = new Report_EmployeesDetail(Logic);

        // The report gets the gathered rows and the current user's username.
        report.addData(employeesReportEmployeesDetail, Logic.EmployeeDetails.User.Username);

        ASPxWebDocumentViewer1.Visible = true;
        DevExpress.XtraReports.Web.CachedReportSourceWeb cachedReport = new DevExpress.XtraReports.Web.CachedReportSourceWeb(report);

        this.ASPxWebDocumentViewer1.OpenReport(cachedReport);
    }

    protected void ButtonGenerateReport_Click(object sender, EventArgs e)
    {

        try
        {
            if (Logic.EmployeeDetails.Role.OnlyIsDataBool)
            {
                // Only the user's own row is fetched here and passed on without a row count check;
                // a null table gets the no-data message from GenerateReport.
                employeesReportEmployeesDetail = Logic.DbMethods.getEmployee(Logic.EmployeeDetails.Employee.IdEmployees.ToString(), true);
                GenerateReport();
            }
            else
            {
                // Reset first so rows from an earlier click are not appended to.
                employeesReportEmployeesDetail = null;
                foreach (EmployeeReportDto node in SelectionTree.GetSelectedNodesReport())
                {
                    DataTable t = Logic.DbMethods.getEmployee(node.IdEmployees.ToString(), true);
                    // The first non-empty table found becomes the result and later employees'
                    // first rows are copied into it; this relies on getEmployee returning the same
                    // columns for every id.
                    if (t != null && t.Rows.Count > 0)
                        if (employeesReportEmployeesDetail == null)
                            employeesReportEmployeesDetail = t;
                        else
                            employeesReportEmployeesDetail.Rows.Add(t.Rows[0].ItemArray);
                }

                // Reached when nothing was selected or when no lookup returned any rows.
                if (employeesReportEmployeesDetail == null || employeesReportEmployeesDetail.Rows.Count == 0)
                {
                    ShowAlertBox(Resx.YouMustSelectAtLeastOneEmployee, "Warning", "");
                    return;
                }

                GenerateReport();
            }
        }
        catch (Exception ex)
        {
            // Errors from the lookups or from building the report are logged and not shown to the
            // user.
            Log.Error("", ex);
        }
    }
}
