/*
 * Builds a temperature report for a chosen filter and date range. The first load records a view
 * audit and sets both date pickers to now. The generate button writes a four-language audit entry,
 * then GenerateReport checks the range and queries records into dtReportTemperature. When no rows
 * come back it hides the viewer with an info alert; otherwise loadReport wraps a report object in
 * a cached source and opens it in the web document viewer.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DevExpress.XtraReports.UI;
using time.track;
using time.track.logic;
using time.track.logic.Resources.Localization;

public partial class TemperatureReport : BasePageExtended
{
    private void Page_Load(object sender, EventArgs e)
    {
        if (!ValidateUserAccess(null, this.TimeTrackLogic?.fLicence?.ModuleTemperature)) { return; }

        loadLanguageResources();

        if (!IsCallback && !IsPostBack)
        {
            AddViewPageAudit("TemperatureReport");
            ASPxDateEditStart.Date = DateTime.Now;
            ASPxDateEditStop.Date = DateTime.Now;
        }
    }

    private void loadReport()
    {
        // This reads dtReportTemperature, so it is only called after GenerateReport has filled it
        // with at least one row.
        XtraReportTotalsTemperature rep = new XtraReportTotalsTemperature(this.TimeTrackLogic.Logic);
        rep.addData(dtReportTemperature, this.TimeTrackLogic.BrandConfig);
        ASPxWebDocumentViewer1.Visible = true;
        DevExpress.XtraReports.Web.CachedReportSourceWeb report = new DevExpress.XtraReports.Web.CachedReportSourceWeb(rep);
        ASPxWebDocumentViewer1.OpenReport(report);
    }

    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resx.Temperature, Resx.TemperatureReport);
        SetActiveMenuItems("ParentTemperature", "TemperatureReport");
        PageHeaderLabel.Text = Resx.TemperatureReport;

        ASPxLabel1.Text = Resx.Filter + ":";
        ASPxLabel3.Text = Resx.StartDate + ":";
        ASPxLabel2.Text = Resx.EndDate + ":";
        ASPxButtonReport.Text = Resx.GenerateReport;

        for (int i = 0; i < ASPxRadioButtonList.Items.Count; i++)
        {
            // The report filter uses 3, 4 and 5 for all, elevated and normal, unlike 0, 1 and 2 on
            // the dashboard; the chosen value is passed straight to GetTemperatureRecord.
            if (ASPxRadioButtonList.Items[i].Value.Equals("3"))
            {
                ASPxRadioButtonList.Items[i].Text = Resx.AllM;
                continue;
            }
            if (ASPxRadioButtonList.Items[i].Value.Equals("4"))
            {
                ASPxRadioButtonList.Items[i].Text = Resx.ElevatedTemperature;
                continue;
            }
            if (ASPxRadioButtonList.Items[i].Value.Equals("5"))
            {
                ASPxRadioButtonList.Items[i].Text = Resx.NormalTemperature;
                continue;
            }
        }
    }
    private void GenerateReport()
    {
        // Only a start after the end is refused; equal dates pass and cover that whole day.
        if (ASPxDateEditStart.Date > ASPxDateEditStop.Date)
        {
            ShowAlertBox(Resx.TheStartDateMayNotExceedTheEndDate, "Error", "");
            return;
        }
        try
        {
            // Users whose role has OnlyIsDataBool set are queried with a fixed start and end
            // instead of the picked dates.
            if (this.TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
            {
                dtReportTemperature = this.TimeTrackLogic.Logic.DbMethods.GetTemperatureRecord(Convert.ToInt32(ASPxRadioButtonList.Value), new DateTime(1999, 01, 01), new DateTime(1999, 01, 01));
            }
            else
            {
                // The end is widened to its last second, e.g. equal start and stop dates query
                // 00:00:00 to 23:59:59 of that day.
                dtReportTemperature = this.TimeTrackLogic.Logic.DbMethods.GetTemperatureRecord(Convert.ToInt32(ASPxRadioButtonList.Value), ASPxDateEditStart.Date.Date, ASPxDateEditStop.Date.Date.AddDays(1).AddSeconds(-1));
            }

            // A null table and an empty one are handled alike.
            if (dtReportTemperature == null || dtReportTemperature.Rows.Count == 0)
            {
                ASPxWebDocumentViewer1.Visible = false;
                ShowAlertBox(Resx.ThereArentDataToGenerateTheReport, "Info", "");
            }
            else
            {
                loadReport();
            }
        }
        catch (Exception ex)
        {
            // Errors are only logged; no alert is shown and the viewer keeps its last state.
            time.track.utils.Shared.Log.Error("", ex);
        }

    }

    protected void ButtonGenerateReport_Click(object sender, EventArgs e)
    {
        // The ConsultReport template gets the localized report name, the selected filter text and
        // both dates as shown in the editors.
        string auditMessagePT = string.Format(Shared.Rm_GetString("ConsultReport", "PT"), Shared.Rm_GetString("TemperatureReport", "PT"), ASPxRadioButtonList.SelectedItem.Text, ASPxDateEditStart.Text, ASPxDateEditStop.Text);
        string auditMessageEN = string.Format(Shared.Rm_GetString("ConsultReport", "EN"), Shared.Rm_GetString("TemperatureReport", "EN"), ASPxRadioButtonList.SelectedItem.Text, ASPxDateEditStart.Text, ASPxDateEditStop.Text);
        string auditMessageFR = string.Format(Shared.Rm_GetString("ConsultReport", "FR"), Shared.Rm_GetString("TemperatureReport", "FR"), ASPxRadioButtonList.SelectedItem.Text, ASPxDateEditStart.Text, ASPxDateEditStop.Text);
        string auditMessageES = string.Format(Shared.Rm_GetString("ConsultReport", "ES"), Shared.Rm_GetString("TemperatureReport", "ES"), ASPxRadioButtonList.SelectedItem.Text, ASPxDateEditStart.Text, ASPxDateEditStop.Text);
        this.TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", auditMessagePT, auditMessageEN, auditMessageFR, auditMessageES, this.TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
        GenerateReport();
    }

    protected void ASPxRadioButtonList1_SelectedIndexChanged(object sender, EventArgs e)
    {
    }
}
