/*
 * Builds a printable report of reservations for one canteen menu over a chosen date range and
 * shows it in a document viewer. On the first request, LoadInitData sets both dates to today and
 * fills the menu combo. The consult button runs RefreshData, which queries reservations with a
 * fixed last argument of 4 and hides the viewer when no rows come back. Otherwise the rows go to
 * XtraReportCanteenMenuReservation, wrapped in a cached report source for the viewer.
 */
using System;
using System.Data;
using System.Collections;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Services;
using DevExpress.Web;
using DevExpress.XtraReports.UI;
using DevExpress.XtraReports.Web;
using time.track.logic;
using time.track.utils;
using log4net;

public partial class ReportCanteenMenuReservation : BasePageExtended
{
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            if (!this.ValidateUserAccess())
            {
                return;
            }

            loadLanguageResources();
            if (!IsCallback && !IsPostBack)
            {
                AddViewPageAudit("ReportCanteenMenuReservation");
                // Cleared on first load so no stored result exists until RefreshData runs.
                dtReportCanteenMenuReservation = null;
                LoadInitData();
            }
        }
        catch (Exception ex)
        {
            time.track.utils.Shared.Log.Error(ex.Message, ex);
        }
    }

    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(time.track.logic.Resources.Localization.Resx.Canteen, "Reservas");
        SetActiveMenuItems("ParentCanteen", "ReportCanteenMenuReservation");

        PageHeaderLabel.Text = "Reservas";
    }

    private void LoadInitData()
    {
        ASPxDateEditStartDate.Date = DateTime.Now;
        ASPxDateEditEndDate.Date = DateTime.Now;

        idsCanteenMenuPlates = "";

        DataTable dTFast = TimeTrackLogic.Logic.DbMethods.GetCanteenMenu("");
        ASPxComboBoxMenu.ValueField = "id";
        ASPxComboBoxMenu.TextField = "name";
        ASPxComboBoxMenu.DataSource = dTFast;
        ASPxComboBoxMenu.DataBind();

        LoadDataComboBoxYear();
        LoadComboMonth();

        dtWeeks = new DataTable();
        dtWeeks.Columns.Add("id", typeof(int));
        dtWeeks.Columns.Add("name", typeof(String));
        LoadWeekArrayListData();
    }

    protected void ButtonNew_Click(object sender, EventArgs e)
    {
        this.Page.Response.Redirect("~/Canteen/CanteenMenuCreateEdit.aspx");
    }

    protected void ASPxButtonConsult_Click(object sender, EventArgs e)
    {
        RefreshData();
    }

    private void RefreshData()
    {
        if (ASPxComboBoxMenu.SelectedItem == null)
        {
            ShowAlertBox("Tem de escolher um menu!", "Warning", "");
            return;
        }

        // The start date is taken at midnight and the end date is widened to 23:59:59 of its day.
        // An end date of the 10th at any time becomes the 10th at 23:59:59, so reservations during
        // the whole end day are included.
        dtReportCanteenMenuReservation = TimeTrackLogic.Logic.DbMethods.GetListCanteenMenuReservations(
                ASPxComboBoxMenu.Value.ToString(),
                ASPxDateEditStartDate.Date.Date, 
                ASPxDateEditEndDate.Date.Date.AddDays(1).AddSeconds(-1), 
                4);

        // Null and empty results are handled the same way: the viewer is hidden so a report from
        // an earlier consult is not left showing.
        if (dtReportCanteenMenuReservation == null || dtReportCanteenMenuReservation.Rows.Count == 0)
        {
            ASPxWebDocumentViewer1.Visible = false;
            ShowAlertBox(time.track.logic.Resources.Localization.Resx.ThereArentDataToGenerateTheReport, "Info", "");

            return;
        }

        // A new report is built on every consult and filled with the queried rows and BrandConfig.
        time.track.XtraReportCanteenMenuReservation report = new time.track.XtraReportCanteenMenuReservation(TimeTrackLogic.Logic);
        report.addData(dtReportCanteenMenuReservation, TimeTrackLogic.BrandConfig);

        // Visibility is restored here because an earlier empty result may have hidden the viewer.
        ASPxWebDocumentViewer1.Visible = true;

        CachedReportSourceWeb source = new CachedReportSourceWeb(report);
        ASPxWebDocumentViewer1.OpenReport(source); 
    }

    protected void ASPxComboBoxMonth_SelectedIndexChanged(object sender, EventArgs e)
    {
        LoadWeekArrayListData();
    }

    private void LoadComboMonth()
    {
        _ = TimeTrackLogic.Logic.Parameters.Months.Count;
    }

    private void LoadWeekArrayListData()
    {
        dtWeeks.Rows.Clear();
    }

    public ArrayList GetWeeks(DateTime month, DayOfWeek startOfWeek)
    {
        DateTime firstMonthDay = new DateTime(month.Year, month.Month, 1);
        // Here diff is Monday's weekday number minus the 1st's, ranging from -5 to 1. A 1st on a
        // Wednesday gives -2 and moves back to the Monday before; a 1st on a Sunday gives 1 and
        // moves forward to the 2nd.
        int diff = startOfWeek - month.DayOfWeek;
        DateTime firstMonthMonday = firstMonthDay.AddDays(diff);

        ArrayList weeks = new ArrayList();
        DateTime nextWeek = firstMonthMonday;
        int nrWeeksInMonth = GetNrWeeksInMonth(month.Year, month.Month);
        for (int i = 0; i < nrWeeksInMonth; i++)
        {
            if (i > 0)
            {
                nextWeek = nextWeek.AddDays(7);
            }
            // Each Week runs from its Monday to the Sunday six days later.
            DateTime proxSunday = nextWeek.AddDays(6);

            weeks.Add(new Week(TimeTrackLogic.Logic, nextWeek, proxSunday));
        }

        return weeks;
    }

    private int GetNrWeeksInMonth(int iYear, int iMonth)
    {
        int nrWeeks = 0;
        DateTime firstDayMonth = new DateTime(iYear, iMonth, 1);
        // Counts the days 1, 8, 15, 22 and 29 that fall inside the month. A 28-day February gives
        // 4; any month of 29 to 31 days gives 5.
        for (DateTime d = firstDayMonth;
                         d.Month == iMonth;
                         d = d.AddDays(7))
        {
            nrWeeks++;
        }

        return nrWeeks;
    }

    private void LoadDataComboBoxYear()
    {
    }
}
