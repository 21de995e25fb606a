/*
 * Lets the user pick a date range and shows proof-of-life statistics for it in a DevExpress web
 * document viewer. Page_Load checks access to the page's function and proof-of-life licence
 * module, then sets localized texts. On the first request only, it fills the date editors from the
 * start and end filter dates kept in EmployeeDetails. The button handler checks the range and
 * writes the dates back to those filters. It then queries statistics for the user's departments
 * and either opens a freshly built report or hides the viewer and shows an alert.
 */
#region

using System;
using System.Web.UI;
using DevExpress.Web;
using DevExpress.XtraReports.UI;
using DevExpress.XtraReports.Web;
using time.track;
using time.track.logic;
using time.track.logic.Resources.Localization;
using static time.track.utils.Shared;

#endregion

public partial class ProofOfLifeReportStatistics : BasePageExtended
{
    protected UpdatePanel UpdatePanel1;
    protected ASPxImage PageHeaderImage;
    protected ASPxLabel PageHeaderLabel;
    protected ASPxButton ASPxButtonReport;
    protected ASPxLabel ASPxLabelStartDate;
    protected ASPxDateEdit ASPxDateEditStartDate;
    protected ASPxLabel ASPxLabelEndDate;
    protected ASPxDateEdit ASPxDateEditEndDate;
    protected ASPxCheckBox ASPxCheckBoxGroupByDay;
    protected ASPxWebDocumentViewer ASPxWebDocumentViewer1;

    private void Page_Load(object sender, EventArgs e)
    {
        // When the access check returns false, the page stops here, so no texts, dates or audit
        // entry are set.
        if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalEmployeesProofOfLifeReportStatistics,
                TimeTrackLogic.fLicence.ModuleProofOfLife)) return;

        // Texts are set on every request, including postbacks and callbacks, not only on the first
        // load.
        loadLanguageResources();
        // Dates are seeded only on the first GET, so the user's edited values are not overwritten
        // on a postback.
        if (!IsCallback && !IsPostBack)
        {
            AddViewPageAudit("LifeProofStatistics");
            ASPxDateEditStartDate.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
            ASPxDateEditEndDate.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;
        }
    }

    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resx.Employees, Resx.LifeProofStatistics);
        SetActiveMenuItems("ParentEmployees", "LifeProofStatistics");
        PageHeaderLabel.Text = Resx.LifeProofStatistics;
        ASPxLabelStartDate.Text = Resx.StartDate + ":";
        ASPxLabelEndDate.Text = Resx.EndDate + ":";
        ASPxButtonReport.Text = Resx.SeeReport;
    }

    protected void ButtonGenerateReport_Click(object sender, EventArgs e)
    {
        if (ASPxDateEditStartDate.Date > ASPxDateEditEndDate.Date)
        {
            ShowAlertBox(Resx.TheStartDateMayNotExceedTheEndDate, "Error", "");
            return;
        }

        // Saving the chosen dates makes later loads of this page, and of other pages that read
        // these filters, start from the same range.
        TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters = ASPxDateEditStartDate.Date;
        TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters = ASPxDateEditEndDate.Date;


        // The start is cut to midnight and the end is pushed to the last second of its day, so
        // both end days are fully covered: an end of day 10 at 00:00 becomes day 10 at 23:59:59.
        dtProofOfLifeReportStatistics = TimeTrackLogic.Logic.DbMethods.GetProofOfLifeReportStatistics(
            ASPxDateEditStartDate.Date.Date, ASPxDateEditEndDate.Date.Date.AddDays(1).AddSeconds(-1),
            TimeTrackLogic.Logic.EmployeeDetails.DepartmentIds, ASPxCheckBoxGroupByDay.Checked);

        if (dtProofOfLifeReportStatistics == null || dtProofOfLifeReportStatistics.Rows.Count == 0)
        {
            ASPxWebDocumentViewer1.Visible = false;
            ShowAlertBox(Resx.ThereArentDataToGenerateTheReport, "Info", "");
        }
        else
        {
            // A new report is built on each click and wrapped in a CachedReportSourceWeb before
            // the viewer opens it.
            XtraReportProofOfLifeReportStatistics ss = new XtraReportProofOfLifeReportStatistics(TimeTrackLogic.Logic);
            ss.addData(dtProofOfLifeReportStatistics, ASPxDateEditStartDate.Date, ASPxDateEditEndDate.Date,
                TimeTrackLogic.BrandConfig);
            ASPxWebDocumentViewer1.Visible = true;
            var cs = new CachedReportSourceWeb(ss);
            ASPxWebDocumentViewer1.OpenReport(cs);
        }
    }
}
