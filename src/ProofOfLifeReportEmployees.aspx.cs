/*
 * Shows a proof-of-life report per employee, filtered by date range, by a status chosen in a radio
 * list and by whether not-done entries are included. Page_Load checks function access and the
 * ModuleProofOfLife licence, then localises labels and the radio item texts. On the first request
 * it fills both date editors from the range shared through EmployeeDetails. The button handler
 * checks that the range is in order and stores it back there. It then runs the query for the
 * user's DepartmentIds and opens the result in the document viewer, or hides the viewer and
 * reports that there is no data.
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

public partial class ProofOfLifeReportEmployees : BasePageExtended
{
    protected System.Web.UI.UpdatePanel UpdatePanel1;
    protected DevExpress.Web.ASPxImage PageHeaderImage;
    protected DevExpress.Web.ASPxLabel PageHeaderLabel;
    protected DevExpress.Web.ASPxButton ASPxButtonReport;
    protected DevExpress.Web.ASPxLabel ASPxLabelStartDate;
    protected DevExpress.Web.ASPxDateEdit ASPxDateEditStartDate;
    protected DevExpress.Web.ASPxLabel ASPxLabelEndDate;
    protected DevExpress.Web.ASPxDateEdit ASPxDateEditEndDate;
    protected DevExpress.Web.ASPxLabel ASPxLabelFilter;
    protected DevExpress.Web.ASPxRadioButtonList ASPxRadioButtonList;
    protected DevExpress.Web.ASPxCheckBox ASPxCheckBoxShowNotDone;
    protected DevExpress.XtraReports.Web.ASPxWebDocumentViewer ASPxWebDocumentViewer1;

    private void Page_Load(object sender, EventArgs e)
    {
        // If access or the licence check fails, the method returns before any label is set.
        if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalEmployeesProofOfLifeReportEmployees,
                TimeTrackLogic.fLicence.ModuleProofOfLife)) return;
        loadLanguageResources();
        // Seeding happens only on the first GET, so the user's edits survive later postbacks and
        // callbacks.
        if (!IsCallback && !IsPostBack)
        {
            AddViewPageAudit("PensionersReport");
            ASPxDateEditStartDate.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
            ASPxDateEditEndDate.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;
        }
    }

    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resx.Employees, Resx.PensionersReport);
        SetActiveMenuItems("ParentEmployees", "PensionersReport");
        PageHeaderLabel.Text = Resx.PensionersReport;
        ASPxLabelStartDate.Text = Resx.StartDate + ":";
        ASPxLabelEndDate.Text = Resx.EndDate + ":";
        ASPxButtonReport.Text = Resx.SeeReport;
        ASPxLabelFilter.Text = Resx.Filter + ":";
        // The radio list must already hold at least three items, in the order All, Suspended,
        // Regular, because they are addressed by index here.
        ASPxRadioButtonList.Items[0].Text = Resx.All;
        ASPxRadioButtonList.Items[1].Text = Resx.Suspended;
        ASPxRadioButtonList.Items[2].Text = Resx.Regular;
    }

    protected void ButtonGenerateReport_Click(object sender, EventArgs e)
    {
        // Equal dates are allowed; only a start later than the end is rejected.
        if (ASPxDateEditStartDate.Date > ASPxDateEditEndDate.Date)
        {
            ShowAlertBox(Resx.TheStartDateMayNotExceedTheEndDate, "Error");
            return;
        }

        TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters = ASPxDateEditStartDate.Date;
        TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters = ASPxDateEditEndDate.Date;

        // The end date is widened to 23:59:59 of its day and the start is cut to midnight. The
        // radio item's Value is converted to an int and sent as the filter code, and the checkbox
        // state decides whether not-done entries are included.
        dtProofOfLifeReportEmployees = TimeTrackLogic.Logic.DbMethods.GetProofOfLifeReportEmployees(
            ASPxDateEditStartDate.Date.Date, 
            ASPxDateEditEndDate.Date.Date.AddDays(1).AddSeconds(-1), 
            Convert.ToInt32(ASPxRadioButtonList.SelectedItem.Value),
            TimeTrackLogic.Logic.EmployeeDetails.DepartmentIds,
            ASPxCheckBoxShowNotDone.Checked);
        
        // Both a null table and an empty table lead to the same no-data message.
        if(dtProofOfLifeReportEmployees == null || dtProofOfLifeReportEmployees.Rows.Count==0)
        {
            // Hiding the viewer keeps a report from an earlier click from showing beside the
            // message.
            ASPxWebDocumentViewer1.Visible = false;
            ShowAlertBox(Resx.ThereArentDataToGenerateTheReport, "Info");
            return;
        }

        var report = new XtraReportProofOfLifeReportEmployees(TimeTrackLogic.Logic);
        // The report receives the dates exactly as picked, not the widened query bounds.
        report.addData(dtProofOfLifeReportEmployees, ASPxDateEditStartDate.Date, ASPxDateEditEndDate.Date, TimeTrackLogic.BrandConfig);
        ASPxWebDocumentViewer1.Visible = true;
        CachedReportSourceWeb source = new CachedReportSourceWeb(report);
        ASPxWebDocumentViewer1.OpenReport(source);
    }
}
