/*
 * Builds an employee change-history report for a date range and shows it in a web document viewer.
 * The first request sets both dates to now and hides the employee tree for users with
 * Role.OnlyIsDataBool. The Generate Report click loads history records either for those users'
 * IdEmployeeList or for the employees picked in the tree and stores them in session.
 * GenerateReport then turns them into an XtraReport opened through a cached report source.
 */
using DevExpress.Web;
using DevExpress.XtraReports.Web;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using time.track;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using time.track.utils;
using static time.track.utils.Shared;
using Shared = time.track.logic.Shared;

public class ReportEmployeeChangeHistory : BasePageExtended
{
    protected UpdatePanel UpdatePanel1;

    protected ASPxImage PageHeaderImage;
    protected ASPxLabel PageHeaderLabel;
    protected ASPxButton ASPxButtonReport;
    protected ASPxLabel ASPxLabel1;
    protected SelectionTree SelectionTree;
    protected ASPxLabel ASPxLabelStartDate;
    protected ASPxDateEdit ASPxDateEditStartDate;
    protected ASPxLabel ASPxLabelEndDate;

    protected ASPxDateEdit ASPxDateEditEndDate;
    protected ASPxWebDocumentViewer ASPxWebDocumentViewer1;

    /// <summary>
    /// Session list read by GenerateReport; it is replaced with a new empty list at the start of
    /// every click, so a failed query leaves it empty rather than stale.
    /// </summary>
    public List<EmployeeChangeHistory> EmployeeChangeHistoryList
    {
        get
        {
            return (List<EmployeeChangeHistory>)Session["EmployeeChangeHistoryList"];
        }
        set
        {
            Session.Add("EmployeeChangeHistoryList", value);
        }
    }
    private void Page_Load(object sender, EventArgs e)
    {
        if (!ValidateUserAccess()) return;

        loadLanguageResources();
        if (!IsCallback && !IsPostBack)
        {
            ASPxDateEditStartDate.Date = DateTime.Now;
            ASPxDateEditEndDate.Date = DateTime.Now;
            InitData();
        }
    }

    private void loadLanguageResources()
    {
        // texto acima do menu
        UpdateBreadcrumbText(Resx.Employees, "Histórico funcionários");
        SetActiveMenuItems("ParentEmployees", "EmployeeChangeHistory");

        // The title is a fixed literal rather than a Resx entry, and the same text is passed to
        // the report as its title.
        PageHeaderLabel.Text = "Histórico funcionários";
        ASPxLabel1.Text = Resx.Employees + ":";
        ASPxLabelStartDate.Text = Resx.StartDate + ":";
        ASPxLabelEndDate.Text = Resx.EndDate + ":";
        ASPxButtonReport.Text = Resx.GenerateReport;
    }
    private void InitData()
    {
        if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
        {
            SelectionTree.TreeDeps.Enabled = false;
            SelectionTree.TreeDeps.Visible = false;
            SelectionTree.DdNodes.Visible = false;
            ASPxLabel1.Visible = false;
        }
    }
    private void GenerateReport()
    {
        // An empty list hides the viewer so an earlier report is not left showing, and no report
        // is built.
        if (EmployeeChangeHistoryList.Count == 0)
        {
            ASPxWebDocumentViewer1.Visible = false;
            ShowAlertBox(Resx.ThereArentDataToGenerateTheReport, "Info");
            return;
        }

        XtraReportEmployeeChangeHistory _report = new XtraReportEmployeeChangeHistory(TimeTrackLogic.Logic);

        // The filter line reads the start date, the lowercased Resx.To word, then the end date,
        // each formatted by DateTimeToStringToShowToUser.
        var filterText = string.Format("{0} {1} {2}",
            ASPxDateEditStartDate.Date.DateTimeToStringToShowToUser(),
            Resx.To.ToLower(),
            ASPxDateEditEndDate.Date.DateTimeToStringToShowToUser()
        );

        _report.addReportData(EmployeeChangeHistoryList, filterText, "Histórico funcionários", TimeTrackLogic.BrandConfig);

        ASPxWebDocumentViewer1.Visible = true;
        CachedReportSourceWeb _source = new CachedReportSourceWeb(_report);
        ASPxWebDocumentViewer1.OpenReport(_source);
    }
    protected void ButtonGenerateReport_Click(object sender, EventArgs e)
    {
        try
        {
            EmployeeChangeHistoryList = new List<EmployeeChangeHistory>();

            // Restricted users always query their own IdEmployeeList; others must pick at least
            // one employee in the tree.
            if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
            {
                EmployeeChangeHistoryList = TimeTrackLogic.Logic.Database.GetEmployeeChangeHistoryDto(
                    TimeTrackLogic.Logic.EmployeeDetails.IdEmployeeList,
                    ASPxDateEditStartDate.Date.Date,
                    ASPxDateEditEndDate.Date.GetEndDay());

                GenerateReport();

            }
            else
            {
                var allSelectedNodes = SelectionTree.GetSelectedNodesReport();

                // With no selection the click ends with a warning and any report already shown
                // stays as it was.
                if (allSelectedNodes.Count == 0)
                {
                    ShowAlertBox(Resx.YouMustSelectAtLeastOneEmployee, "Warning");
                    return;
                }

                // Only the employee ids of the selected nodes are passed to the query.
                var IdEmployeeList = allSelectedNodes
                .Select(x => x.IdEmployees).ToList();

                EmployeeChangeHistoryList = TimeTrackLogic.Logic.Database.GetEmployeeChangeHistoryDto(
                IdEmployeeList,
                ASPxDateEditStartDate.Date.Date,
                ASPxDateEditEndDate.Date.GetEndDay());

                GenerateReport();

            }


        }
        catch (Exception ex)
        {
            // Errors are only logged; the user sees no alert.
            Shared.Log.Error("", ex);
        }
    }

}
