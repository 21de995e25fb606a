/*
 * Shows a proof-of-life report for a chosen date range in a DevExpress document viewer. Page_Load
 * checks function access and the ModuleProofOfLife licence, then sets the localised texts. On the
 * first request it fills both date editors from the range stored in EmployeeDetails. The button
 * handler checks the range and writes it back to EmployeeDetails, so the next page that reads it
 * starts with the same dates. It then queries rows for the user's DepartmentIds and opens a cached
 * report, or hides the viewer and shows a message when nothing comes back.
 */
using System;
using DevExpress.XtraReports.Web;
using DevExpress.Web.ASPxTreeList;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using static time.track.utils.Shared;
using Logic = time.track.logic.Logic;
using time.track;



public partial class ProofOfLifeReport : BasePageExtended
{
    protected System.Web.UI.UpdatePanel UpdatePanel1;
    protected DevExpress.Web.ASPxImage PageHeaderImage;
    protected DevExpress.Web.ASPxLabel PageHeaderLabel;
    protected DevExpress.Web.ASPxButton ASPxButtonReport;
    protected DevExpress.Web.ASPxLabel ASPxLabelStartDate;
    protected DevExpress.Web.ASPxDateEdit ASPxDateEditStartDate;
    protected DevExpress.Web.ASPxLabel ASPxLabelEndDate;
    protected DevExpress.Web.ASPxDateEdit ASPxDateEditEndDate;
    protected DevExpress.XtraReports.Web.ASPxWebDocumentViewer ASPxWebDocumentViewer1;

    private void Page_Load(object sender, EventArgs e)
    {
        // If the access or licence check fails, the method returns before any text is localised or
        // any date is set.
        if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalEmployeesProofOfLifeReport,
               TimeTrackLogic.fLicence.ModuleProofOfLife)) return;
        loadLanguageResources();
        // Dates are seeded only on the first GET, so on postbacks and callbacks the editors keep
        // what the user entered.
        if (!IsCallback && !IsPostBack)
        {
            AddViewPageAudit("LifeProofReport");
            ASPxDateEditStartDate.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
            ASPxDateEditEndDate.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;
        }
    }

    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resx.Employees, Resx.LifeProofReport);
        SetActiveMenuItems("ParentEmployees", "LifeProofReport");
        PageHeaderLabel.Text = Resx.LifeProofReport;
        ASPxLabelStartDate.Text = Resx.StartDate + ":";
        ASPxLabelEndDate.Text = Resx.EndDate + ":";
        ASPxButtonReport.Text = Resx.SeeReport;
    }

    protected void ButtonGenerateReport_Click(object sender, EventArgs e)
    {
        // Full DateTime values are compared, so equal start and end dates pass.
        if (ASPxDateEditStartDate.Date > ASPxDateEditEndDate.Date)
        {
            ShowAlertBox(Resx.TheStartDateMayNotExceedTheEndDate, "Error");
            return;
        }

        TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters = ASPxDateEditStartDate.Date;
        TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters = ASPxDateEditEndDate.Date;

        // The start is cut to midnight and the end is moved to the last second of its day, so an
        // end picked as 00:00 becomes 23:59:59 of that day and the whole day is queried.
        dtProofOfLifeReport = TimeTrackLogic.Logic.DbMethods.GetProofOfLifeReport(ASPxDateEditStartDate.Date.Date, ASPxDateEditEndDate.Date.Date.AddDays(1).AddSeconds(-1), TimeTrackLogic.Logic.EmployeeDetails.DepartmentIds);
        
        if(dtProofOfLifeReport == null || dtProofOfLifeReport.Rows.Count==0)
        {
            // Hiding the viewer stops a report opened by an earlier click from staying on screen
            // beside the no-data message.
            ASPxWebDocumentViewer1.Visible = false;
            ShowAlertBox(Resx.ThereArentDataToGenerateTheReport, "Info");
            return;
        }

        var report = new XtraReportProofOfLifeReport(TimeTrackLogic.Logic);
        // The editor dates are passed unchanged, so the report shows the range as picked, while
        // the query used the widened end time.
        report.addData(dtProofOfLifeReport, ASPxDateEditStartDate.Date, ASPxDateEditEndDate.Date, TimeTrackLogic.BrandConfig);
        ASPxWebDocumentViewer1.Visible = true;
        CachedReportSourceWeb source = new CachedReportSourceWeb(report);
        ASPxWebDocumentViewer1.OpenReport(source);
    }
}
