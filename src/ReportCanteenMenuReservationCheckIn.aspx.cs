/*
 * Shows a report of confirmed canteen menu reservations for one menu over a chosen date range.
 * Page_Load checks access and sets the breadcrumb and header on every request. Only on the first
 * load does it log the view, clear the stored result table and call LoadInitData, which fills the
 * menu combo and sets both dates to today. The Consult button runs RefreshData, which queries the
 * reservations and opens them through an XtraReport in the document viewer, or hides the viewer
 * and alerts when nothing comes back.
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

public partial class ReportCanteenMenuReservationCheckIn : BasePageExtended
{
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            if (!ValidateUserAccess()) return;

            loadLanguageResources();
            // Header text is set again on postbacks, but the initial load is skipped on postbacks
            // and callbacks, so the user's menu and date choices are not reset to today.
            if (!IsCallback && !IsPostBack)
            {
                AddViewPageAudit("ReportCanteenMenuReservationCheckIn");

                dtReportCanteenMenuReservationCheckIn = null;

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
        UpdateBreadcrumbText(time.track.logic.Resources.Localization.Resx.Canteen, "Confirmações");
        SetActiveMenuItems("ParentCanteen", "ReportCanteenMenuReservationCheckIn");

        PageHeaderLabel.Text = "Confirmações";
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
        if (ASPxComboBoxMenu.SelectedItem == null)
        {
            ShowAlertBox("Tem de escolher um menu!", "Warning");
            return;
        }

        string idmenu = ASPxComboBoxMenu.Value.ToString();
        DateTime start = ASPxDateEditStartDate.Date.Date;
        // Makes the end inclusive: the chosen end day at midnight, plus one day, minus one second,
        // gives 23:59:59 of that day. Picking the same day for start and end therefore covers that
        // whole day.
        DateTime end = ASPxDateEditEndDate.Date.Date.AddDays(1).AddSeconds(-1);

        dtReportCanteenMenuReservationCheckIn = TimeTrackLogic.Logic.DbMethods.GetListCanteenMenuReservations(idmenu, start, end, 3);

        if (dtReportCanteenMenuReservationCheckIn == null || dtReportCanteenMenuReservationCheckIn.Rows.Count == 0)
        {
            ASPxWebDocumentViewer1.Visible = false;
            ShowAlertBox(time.track.logic.Resources.Localization.Resx.ThereArentDataToGenerateTheReport, "Info");

            return;
        }

        XtraReportCanteenMenuReservationCheckIn report = new XtraReportCanteenMenuReservationCheckIn(TimeTrackLogic.Logic);
        report.addData(dtReportCanteenMenuReservationCheckIn, TimeTrackLogic.BrandConfig);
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
        // C# % keeps the sign of the left operand, so Delta lies between -6 and 6. With
        // startOfWeek Monday (1) and month falling on a Wednesday (3), Delta is 1 - 3 = -2, and
        // the first range starts two days before the 1st.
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
        // Steps from the 1st in seven-day jumps while still inside the month. A 28-day month
        // counts days 1, 8, 15 and 22 and returns 4; a month of 29 to 31 days also reaches day 29
        // and returns 5.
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
