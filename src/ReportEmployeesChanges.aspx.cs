/*
 * Builds a report of changes for selected employees over a date range and shows it in a DevExpress
 * document viewer. The button handler checks the range and collects the chosen employees into
 * employeesReport. GenerateData joins their ids into a quoted list for GetAllChanges and keeps the
 * rows in dtEmployeesChangesReport, and GenerateReport passes them to EmployeesChangesXtraReport.
 * A new page object is created for each request, so these fields hold only values set during the
 * same request.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DevExpress.Web;
using log4net;
using System.Web.Services;
using time.track;
using time.track.logic;
using TimeLogic;
using time.track.logic.Resources.Localization;
using static time.track.utils.Shared;

public partial class ReportEmployeesChanges : BasePageExtended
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
    /// <summary>
    /// Reads TimeTrackLogic.Logic on every access.
    /// </summary>
    private Logic Logic => TimeTrackLogic.Logic;
    /// <summary>
    /// Holds the employees whose ids GenerateData sends to the query: the full cached employee
    /// table on the first load, and the selected employees on a button click.
    /// </summary>
    private DataTable employeesReport;
    private DataTable dtEmployeesChangesReport;
    /// <summary>
    /// Labels are set on every request; the stored filter dates and InitData are applied only on
    /// the first non-callback load.
    /// </summary>
    private void Page_Load(object sender, EventArgs e)
    {
        if (ValidateUserAccess())
        {
            loadLanguageResources();

            if (!IsCallback && !IsPostBack)
            {
                AddViewPageAudit("Changes");
                ASPxDateEdit1.Date = Logic.EmployeeDetails.StartDateFilters;
                ASPxDateEdit2.Date = Logic.EmployeeDetails.EndDateFilters;
                InitData();
            }
        }
    }

    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resx.Schedules, Resx.Changes);
        SetActiveMenuItems("ParentSchedules", "Changes");

        PageHeaderLabel.Text = Resx.Changes;
        ASPxLabel1.Text = Resx.Employees + ":";
        ASPxLabel3.Text = Resx.StartDate + ":";
        ASPxLabel2.Text = Resx.EndDate + ":";
        ASPxButtonReport.Text = Resx.SeeReport;
    }

    private void InitData()
    {
        if (Logic.EmployeeDetails.Role.OnlyIsDataBool)
        {
            SelectionTree.TreeDeps.Enabled = false;
            SelectionTree.TreeDeps.Visible = false;
            SelectionTree.DdNodes.Visible = false;
            ASPxLabel1.Visible = false;
        }
        // dtEmployeesChangesReport starts as an empty table, which GenerateReport treats as no
        // data.
        dtEmployeesChangesReport = new DataTable();
        employeesReport = Logic.Parameters.AllAuxTab.Employees;
    }

    /// <summary>
    /// Users limited to their own data send only their own id; all other users send every row in
    /// employeesReport. Ids are quoted and joined with commas, so two rows give "'a', 'b'". An
    /// empty list leaves dtEmployeesChangesReport unchanged, and exceptions are logged.
    /// </summary>
    private void GenerateData()
    {
        try
        {
            Logic.EmployeeDetails.StartDateFilters = ASPxDateEdit1.Date;
            Logic.EmployeeDetails.EndDateFilters = ASPxDateEdit2.Date;
            string idsEmployees = "";

            if (Logic.EmployeeDetails.Role.OnlyIsDataBool)
                idsEmployees = "'" + Logic.EmployeeDetails.Employee.IdEmployees.ToString() + "'";
            else
            {
                foreach (DataRow dr in employeesReport.Rows)
                    idsEmployees += idsEmployees == "" ? "'" + dr["idEmployees"].ToString() + "'" : ", '" + dr["idEmployees"].ToString() + "'";
            }
                

            if (!string.IsNullOrEmpty(idsEmployees))
                dtEmployeesChangesReport = Logic.DbMethods.GetAllChanges(idsEmployees, ASPxDateEdit1.Date.Date, SharedUtils.GetEndDay(ASPxDateEdit2.Date));
        }
        catch (Exception ex)
        {
            Log.Error("", ex);
        }
    }

    /// <summary>
    /// With no rows, the viewer is hidden and an alert is shown. Otherwise the period is passed as
    /// two user-formatted dates joined by " - ".
    /// </summary>
    private void GenerateReport()
    {
        if (dtEmployeesChangesReport == null || dtEmployeesChangesReport.Rows.Count == 0)
        {
            ASPxWebDocumentViewer1.Visible = false;
            ShowAlertBox(Resx.ThereArentDataToGenerateTheReport, "Info", "");
            return;
        }

        EmployeesChangesXtraReport report = new EmployeesChangesXtraReport(Logic);

        report.addReportData(dtEmployeesChangesReport, time.track.logic.Utils.DateTimeToStringToShowToUser(ASPxDateEdit1.Date) +
            " - " + time.track.logic.Utils.DateTimeToStringToShowToUser(ASPxDateEdit2.Date), Resx.Scales, BrandConfig);

        ASPxWebDocumentViewer1.Visible = true;
        DevExpress.XtraReports.Web.CachedReportSourceWeb cachedReport = new DevExpress.XtraReports.Web.CachedReportSourceWeb(report);
        this.ASPxWebDocumentViewer1.OpenReport(cachedReport);
    }


    /// <summary>
    /// Checks the range first. Users limited to their own data skip selection entirely; all other
    /// users need at least one selected node that matches a cached employee row.
    /// </summary>
    protected void ButtonGenerateReport_Click(object sender, EventArgs e)
    {
        if (ASPxDateEdit1.Date > ASPxDateEdit2.Date)
        {
            ShowAlertBox(Resx.TheStartDateMayNotExceedTheEndDate, "Error", "");
            return;
        }

        DataTable selectedEmployees = new DataTable();
        selectedEmployees.Columns.Add("idEmployees", typeof(string));
        selectedEmployees.Columns.Add("number", typeof(int));
        selectedEmployees.Columns.Add("name", typeof(string));
        selectedEmployees.Columns.Add("department", typeof(string));

        try
        {
            if (Logic.EmployeeDetails.Role.OnlyIsDataBool)
            {
                GenerateData();
                GenerateReport();
            }
            else
            {
                foreach (DevExpress.Web.ASPxTreeList.TreeListNode node in SelectionTree.TreeDeps.GetSelectedNodes())
                {
                    DataRow[] empRow = Logic.Parameters.AllAuxTab.Employees.Select(string.Format("idEmployees = '{0}'", ((time.track.logic.Dtos.TreeDto)node.DataItem).Id.ToString()));
                    if (empRow.Length > 0)
                    {
                        // number is converted with Convert.ToInt32 because the column is typed
                        // int.
                        selectedEmployees.Rows.Add(((time.track.logic.Dtos.TreeDto)node.DataItem).Id.ToString(), Convert.ToInt32(empRow[0]["number"]),
                            empRow[0]["name"].ToString(), empRow[0]["department"].ToString());
                    }
                }

                if (selectedEmployees.Rows.Count == 0)
                {
                    ShowAlertBox(Resx.YouMustSelectAtLeastOneEmployee, "Warning", "");
                    return;
                }

                employeesReport = selectedEmployees;
                GenerateData();
                GenerateReport();
                selectedEmployees = null;
                employeesReport = null;
            }
        }
        catch (Exception ex)
        {
            Log.Error("", ex);
        }
    }
}
