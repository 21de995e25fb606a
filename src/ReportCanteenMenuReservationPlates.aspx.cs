/*
 * Produces a plate reservation report for one canteen menu between two dates. Every request checks
 * user access and sets the breadcrumb and header. The first non-callback load also records a
 * page-view audit, resets the stored result table and binds the menu combo, with both date editors
 * set to today. Consult runs RefreshData, which needs a menu, fetches plate reservations for the
 * inclusive range, and either feeds them to an XtraReport in the viewer or shows a no-data alert.
 */
using System;
using System.Collections;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using time.track;
using time.track.logic;
using static time.track.utils.Shared;

public partial class ReportCanteenMenuReservationPlates : BasePageExtended
{
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            if (!ValidateUserAccess()) return;

            loadLanguageResources();
            // The audit, reset and initial binding run only on the first plain request. Repeating
            // them on a postback would set both dates back to today and rebind the menu list.
            if (!IsCallback && !IsPostBack)
            {
                AddViewPageAudit("ReportCanteenMenuReservationPlates");

                dtReportCanteenMenuReservationPlates = null;

                LoadInitData();
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex.Message, ex);
        }
    }

    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(time.track.logic.Resources.Localization.Resx.Canteen, "Reservas de pratos");
        SetActiveMenuItems("ParentCanteen", "ReportCanteenMenuReservationPlates");

        PageHeaderLabel.Text = "Reservas de pratos";
    }

    private void LoadInitData()
    {
        ASPxDateEditStartDate.Date = DateTime.Now;
        ASPxDateEditEndDate.Date = DateTime.Now;

        idsCanteenMenuPlates = "";

        DataTable dtMenus = TimeTrackLogic.Logic.DbMethods.GetCanteenMenu("");
        ASPxComboBoxMenu.ValueField = "id";
        ASPxComboBoxMenu.TextField = "name";
        ASPxComboBoxMenu.DataSource = dtMenus;
        ASPxComboBoxMenu.DataBind();

        LoadDataComboBoxYear();

        LoadComboMonth();

        dtWeeks = new DataTable();
        dtWeeks.Columns.Add("id", typeof(int));
        dtWeeks.Columns.Add("name", typeof(string));

        LoadWeekArrayListData();
    }

    #region Events

    protected void ButtonNew_Click(object sender, EventArgs e)
    {
        Page.Response.Redirect("~/Canteen/CanteenMenuCreateEdit.aspx");
    }

    #endregion

    protected void ASPxButtonConsult_Click(object sender, EventArgs e)
    {
        RefreshData();
    }

    private void RefreshData()
    {
        // Stopping here keeps Value.ToString below from running when no menu is chosen; the user
        // gets a warning instead.
        if (ASPxComboBoxMenu.SelectedItem == null)
        {
            ShowAlertBox("Tem de escolher um menu!", "Warning");
            return;
        }

        string idmenu = ASPxComboBoxMenu.Value.ToString();
        DateTime start = ASPxDateEditStartDate.Date.Date;
        // Start is midnight of the first day, and end is 23:59:59 of the last day, found by adding
        // a day and taking away one second. Picking the same day twice still covers that whole
        // day.
        DateTime end = ASPxDateEditEndDate.Date.Date.AddDays(1).AddSeconds(-1);

        dtReportCanteenMenuReservationPlates = TimeTrackLogic.Logic.DbMethods.GetCanteenMenuReservationsPlates(idmenu, start, end, 4);

        if (dtReportCanteenMenuReservationPlates == null || dtReportCanteenMenuReservationPlates.Rows.Count == 0)
        {
            // A null or empty result hides the viewer, so a report from an earlier query is not
            // left showing next to the alert.
            ASPxWebDocumentViewer1.Visible = false;
            ShowAlertBox(time.track.logic.Resources.Localization.Resx.ThereArentDataToGenerateTheReport, "Info");

            return;
        }

        XtraReportCanteenMenuReservationPlates report = new XtraReportCanteenMenuReservationPlates(TimeTrackLogic.Logic);
        report.addData(dtReportCanteenMenuReservationPlates, TimeTrackLogic.BrandConfig);
        ASPxWebDocumentViewer1.Visible = true;

        DevExpress.XtraReports.Web.CachedReportSourceWeb source = new DevExpress.XtraReports.Web.CachedReportSourceWeb(report);

        ASPxWebDocumentViewer1.OpenReport(source);
    }

    protected void ASPxComboBoxMonth_SelectedIndexChanged(object sender, EventArgs e)
    {
        LoadWeekArrayListData();
    }

    private void LoadComboMonth()
    {
        int i = TimeTrackLogic.Logic.Parameters.Months.Count;
    }

    private void LoadWeekArrayListData()
    {
        dtWeeks.Rows.Clear();
    }

    public ArrayList GetWeeks(DateTime month, DayOfWeek startOfWeek)
    {
        DateTime monthStart = new DateTime(month.Year, month.Month, 1);
        // Because C# % keeps the left operand's sign, Delta runs from -6 to 6. For startOfWeek
        // Sunday (0) and month falling on a Friday (5), it is -5, so the first range begins five
        // days before the 1st.
        int Delta = (startOfWeek - month.DayOfWeek) % 7;
        DateTime firstMonday = monthStart.AddDays(Delta);
        ArrayList result = new ArrayList();
        DateTime weekStart = firstMonday;
        int nrWeeks = GetNrWeeksInMonth(month.Year, month.Month);

        for (int i = 0; i < nrWeeks; i++)
        {
            if (i > 0)
                weekStart = weekStart.AddDays(7);

            DateTime weekEnd = weekStart.AddDays(6);

            result.Add(new Week(TimeTrackLogic.Logic, weekStart, weekEnd));
        }

        return result;
    }

    private int GetNrWeeksInMonth(int iYear, int iMonth)
    {
        int counter = 0;
        DateTime date = new DateTime(iYear, iMonth, 1);
        // Counts the 1st and each date seven days on that stays in the month. This gives 4 for a
        // 28-day month and 5 for months of 29 to 31 days.
        while (date.Month == iMonth)
        {
            counter++;
            date = date.AddDays(7);
        }
        return counter;
    }

    private void LoadDataComboBoxYear()
    {
    }
}
