/*
 * Shows canteen menu reservations for one menu and one week in a grid. On the first request,
 * LoadInitData fills the menu, year and month combos and builds the weeks of the selected month;
 * changing the month rebuilds them. The weeks list and the dtWeeks rows are built in the same
 * order, so the week combo index picks a Week directly. RefreshData queries reservations by that
 * Week's start and stop dates and the radio-list value. The result is held in
 * dtListCanteenMenuReservation and bound again on later callbacks and postbacks.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Services;
using DevExpress.Web;
using DevExpress.XtraReports.UI;
using time.track.logic;
using time.track.utils;
using log4net;
using System.Globalization;

public partial class ListCanteenMenuReservation : BasePageExtended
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
                AddViewPageAudit("ListCanteenMenuReservation");
                // Cleared on first load so the rebinding branch binds nothing until RefreshData
                // stores a result.
                dtListCanteenMenuReservation = null;
                LoadInitData();
            }

            // A grid's DataSource is not kept between requests, so the stored result is assigned
            // and bound again for every callback or postback.
            if (IsCallback || IsPostBack)
            {
                if (dtListCanteenMenuReservation != null)
                {
                    ASPxGridView1.DataSource = dtListCanteenMenuReservation;
                    ASPxGridView1.DataBind();
                }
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
        SetActiveMenuItems("ParentCanteen", "ListCanteenMenuReservation");

        ConfigureGridResources(ASPxGridView1);

        PageHeaderLabel.Text = "Reservas";
    }

    private void LoadInitData()
    {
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

        // Assumes the week combo rows are in the same order as weeks, which LoadWeekArrayListData
        // ensures. With no week selected, index -1 makes the ArrayList throw
        // ArgumentOutOfRangeException.
        Week week = (Week)weeks[Convert.ToInt32(ASPxComboBoxWeek.SelectedIndex)];
        dtListCanteenMenuReservation = TimeTrackLogic.Logic.DbMethods.GetListCanteenMenuReservations(ASPxComboBoxMenu.Value.ToString(), 
                                                            week.StartWeek, week.StopWeek, 
                                                            Convert.ToInt32(ASPxRadioButtonList.Value));

        ASPxGridView1.DataSource = dtListCanteenMenuReservation;
        ASPxGridView1.DataBind();
    }

    protected void ASPxComboBoxMonth_SelectedIndexChanged(object sender, EventArgs e)
    {
        LoadWeekArrayListData();
    }

    private void LoadComboMonth()
    {
        if (TimeTrackLogic.Logic.Parameters.Months.Count > 0)
        {
            ASPxComboBoxMonth.Items.Clear();
            ASPxComboBoxMonth.Items.AddRange(TimeTrackLogic.Logic.Parameters.Months);
            // Month items are taken in January-to-December order, so index Month - 1 selects the
            // current month, and LoadWeekArrayListData adds the 1 back.
            ASPxComboBoxMonth.SelectedIndex = DateTime.Now.Month - 1;
        }
    }

    private void LoadWeekArrayListData()
    {
        dtWeeks.Rows.Clear();

        int month = ASPxComboBoxMonth.SelectedIndex + 1;
        // The year combo holds last, current and next year at indexes 0 to 2, so adding last year
        // to the index gives the year; index 1 gives the current year.
        int year = ASPxComboBoxYear.SelectedIndex + (DateTime.Now.Year - 1);

        weeks = GetWeeks(new DateTime(year, month, 1), DayOfWeek.Monday);

        int aux = 0;
        for (int i = 0; i < weeks.Count; i++)
        {
            // The displayed week number comes from day i*7+1 of the month, capped at the last day,
            // not from the Week's start date. For example, i = 4 uses day 29 in a 30-day month and
            // day 28 in a 28-day month.
            DateTime nextWeek = new DateTime(year, month, Math.Min((i * 7) + 1, DateTime.DaysInMonth(year, month)));
            int weekNumber = CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(nextWeek, CalendarWeekRule.FirstDay, DayOfWeek.Monday);
            Week week = (Week)weeks[i];
            dtWeeks.Rows.Add(weekNumber, week.WeekIntervalText);
            // Preselects the week containing the current moment; if no week matches, aux stays 0
            // and the first week is selected.
            if (DateTime.Now >= week.StartWeek && DateTime.Now <= week.StopWeek)
            {
                aux = i;
            }
        }

        ASPxComboBoxWeek.DataSource = dtWeeks;
        ASPxComboBoxWeek.ValueField = "id";
        ASPxComboBoxWeek.TextField = "name";
        ASPxComboBoxWeek.DataBind();
        ASPxComboBoxWeek.SelectedIndex = aux;
    }

    public ArrayList GetWeeks(DateTime month, DayOfWeek startOfWeek)
    {
        DateTime firstMonthDay = new DateTime(month.Year, month.Month, 1);
        // Callers pass the 1st of the month, so this is the 1st's weekday. C# % keeps the sign of
        // the dividend, so diff runs from -6 to 0 days back to the Monday on or before the 1st. A
        // Wednesday gives (1 - 3 - 7) % 7 = -2, a Sunday gives -6 and a Monday gives 0.
        int diff = ((int)startOfWeek - (int)month.DayOfWeek - 7) % 7;
        DateTime firstMonthMonday = firstMonthDay.AddDays(diff);

        ArrayList weeks = new ArrayList();
        DateTime nextWeek = firstMonthMonday;
        // Rounds up the span from that Monday to the month's last day. A 31-day month starting on
        // a Wednesday gives (31 + 2 + 6) / 7 = 5 weeks, and the last one ends on the 2nd of the
        // next month.
        int nrWeeksInMonth = (DateTime.DaysInMonth(month.Year, month.Month) - diff + 6) / 7;
        for (int i = 0; i < nrWeeksInMonth; i++)
        {
            if (i > 0)
            {
                nextWeek = nextWeek.AddDays(7);
            }
            // Each Week spans a Monday and the Sunday six days after it.
            DateTime proxSunday = nextWeek.AddDays(6);

            weeks.Add(new Week(TimeTrackLogic.Logic, nextWeek, proxSunday));
        }

        return weeks;
    }

    private int GetNrWeeksInMonth(int iYear, int iMonth)
    {
        int nrWeeks = 0;
        DateTime firstDayMonth = new DateTime(iYear, iMonth, 1);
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
        ASPxComboBoxYear.Items.Clear();
        // Index order is last, current, then next year; LoadWeekArrayListData relies on this order
        // when it turns the index into a year.
        ASPxComboBoxYear.Items.Add(Convert.ToString(DateTime.Now.Year - 1), DateTime.Now.Year - 1);
        ASPxComboBoxYear.Items.Add(Convert.ToString(DateTime.Now.Year), DateTime.Now.Year);
        ASPxComboBoxYear.Items.Add(Convert.ToString(DateTime.Now.Year + 1), DateTime.Now.Year + 1);
        ASPxComboBoxYear.SelectedIndex = 1;
    }
}
