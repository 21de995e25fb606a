/*
 * Lets a user look up the canteen menu reservations of one week and make or cancel them from the
 * result grid. The first load fills the menu, year, month and week combos. The year and month
 * choices feed GetWeeks, whose Week list is kept in weeks and mirrored row for row in dtWeeks for
 * the week combo. RefreshData queries reservations for the chosen menu, employee and week into
 * dtCanteenMenuReservation, and later requests rebind the grid from it. The row buttons read their
 * rule columns from that table and call RefreshData again on success.
 */
using DevExpress.Web;
using log4net;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using time.track.utils;
using Shared = time.track.utils.Shared;

public partial class CanteenMenuReservation : BasePageExtended
{
    public string delete;
    public string yes;
    public string no;

    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            if (!ValidateUserAccess()) return;

            loadLanguageResources();

            if (!IsCallback && !IsPostBack)
            {
                AddViewPageAudit("CanteenMenuReservation");

                // Cleared on a first load so no earlier result is bound; the grid stays empty
                // until RefreshData runs.
                dtCanteenMenuReservation = null;

                LoadInitData();
            }
            if (IsCallback || IsPostBack)
            {             
                // Rebinding from the stored table keeps callbacks and row commands working against
                // the rows last consulted.
                if (dtCanteenMenuReservation != null)
                {
                    ASPxGridView1.DataSource = dtCanteenMenuReservation;
                    ASPxGridView1.DataBind();
                }
            }
        }
        catch (Exception ex)
        {
            Shared.Log.Error(ex.Message, ex);
        }
    }

    private void loadLanguageResources()
    {
        //Load page breadcrumb text
        UpdateBreadcrumbText(Resx.Canteen, "Menu");

        //Set mark that this item is active
        SetActiveMenuItems("ParentCanteen", "CanteenMenuReservation");

        //Set Grid atributes
        ConfigureGridResources(ASPxGridView1);

        //Page header label
        PageHeaderLabel.Text = "Menu";


        //Mensagens
        delete = "Pretende cancelar o pedido de reserva?";
        yes = Resx.Confirm;
        no = Resx.Cancel;
    }

    private void LoadInitData()
    {
        // A role limited to its own data hides the tree and the employee label; RefreshData and
        // ImageMakereservation_Command then use the logged-in employee's id.
        if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
        {
            SelectionTree.TreeDeps.Enabled = false;
            SelectionTree.TreeDeps.Visible = false;
            ASPxLabelEmployees.Visible = false;
            SelectionTree.DdNodes.Visible = false;
        }

        idsCanteenMenuPlates = "";

        DataTable dtCanteenMenu = TimeTrackLogic.Logic.DbMethods.GetCanteenMenu("");
        ASPxComboBoxMenu.ValueField = "id";
        ASPxComboBoxMenu.TextField = "name";
        ASPxComboBoxMenu.DataSource = dtCanteenMenu;
        ASPxComboBoxMenu.DataBind();

        // Year and month must be filled before LoadWeekArrayListData, because that method reads
        // both SelectedIndex values.
        LoadDataComboBoxYear();

        LoadComboMonth();

        // dtWeeks must exist with its id and name columns before LoadWeekArrayListData, because
        // that method only clears and refills its rows.
        dtWeeks = new DataTable();
        dtWeeks.Columns.Add("id", typeof(int));
        dtWeeks.Columns.Add("name", typeof(string));

        LoadWeekArrayListData();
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

        String idEmployee;
        if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
        {
            idEmployee = TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString();
        }
        else {
            // The focused node must be an employee: no focus, or a node whose Id equals any
            // department's IdDepartment, stops with the same alert before any query runs.
            TreeDto selectedNode = SelectionTree.GetFocusedNode();
            if (selectedNode == null)
            {
                ShowAlertBox(Resx.YouMustSelectTheEmployeeYouWantToLook, "Error", "");
                return;
            }

            //Se o id do departamento selecionado for para todos
            if (TimeTrackLogic.Logic.AuxiliarTables.Departments.Any(x => x.IdDepartment == selectedNode.Id))
            {
                ShowAlertBox(Resx.YouMustSelectTheEmployeeYouWantToLook, "Error", "");
                return;
            }
            idEmployee = selectedNode.Id.ToString();
        }

        // The week combo's rows were added in the same order as weeks, so SelectedIndex picks the
        // matching Week; the combo's value, a week number, is not used.
        Week week = (Week)weeks[Convert.ToInt32(ASPxComboBoxWeek.SelectedIndex)];
        dtCanteenMenuReservation = TimeTrackLogic.Logic.DbMethods.GetCanteenMenuReservations(ASPxComboBoxMenu.Value.ToString(), idEmployee,
            week.StartWeek, week.StopWeek);
        ASPxGridView1.DataSource = dtCanteenMenuReservation;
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
            // The index is the month minus one (March gives 2), so Months must start at January;
            // LoadWeekArrayListData adds 1 back.
            ASPxComboBoxMonth.SelectedIndex = DateTime.Now.Month - 1;
        }
    }

    private void LoadWeekArrayListData()
    {
        dtWeeks.Rows.Clear();

        int selectedMonth = ASPxComboBoxMonth.SelectedIndex + 1;
        // Year combo indexes 0, 1 and 2 hold last, current and next year, so adding Now.Year - 1
        // gives the year back: index 2 yields Now.Year + 1.
        int selectedYear = ASPxComboBoxYear.SelectedIndex + (DateTime.Now.Year - 1);
        weeks = GetWeeks(new DateTime(selectedYear, selectedMonth, 1), DayOfWeek.Monday);
        // Stays 0, the first week, when today falls in none of the listed weeks.
        int highlight = 0;
        for (int i = 0; i < weeks.Count; i++)
        {
            // The week number is taken from day 1, 8, 15, 22 or 29 of the month (at most its last
            // day), not from the week's own Monday, so it can differ from the number of the
            // interval shown beside it.
            DateTime dateWeek = new DateTime(selectedYear, selectedMonth, Math.Min((i * 7) + 1, DateTime.DaysInMonth(selectedYear, selectedMonth)));
            // With CalendarWeekRule.FirstDay, week 1 is the Monday-started week that holds the
            // year's first day, however few of its days fall in that year.
            int numberOfWeek = System.Globalization.CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(
                        dateWeek,
                        System.Globalization.CalendarWeekRule.FirstDay,
                        DayOfWeek.Monday);
            Week w = (Week)weeks[i];
            dtWeeks.Rows.Add(numberOfWeek, w.WeekIntervalText);

            if (DateTime.Now >= w.StartWeek && DateTime.Now <= w.StopWeek)
            {
                highlight = i;
            }
        }

        ASPxComboBoxWeek.DataSource = dtWeeks;
        ASPxComboBoxWeek.ValueField = "id";
        ASPxComboBoxWeek.TextField = "name";
        ASPxComboBoxWeek.DataBind();
        ASPxComboBoxWeek.SelectedIndex = highlight;
    }

    public ArrayList GetWeeks(DateTime month, DayOfWeek startOfWeek)
    {
        // The offset reads month.DayOfWeek rather than start's, so month must itself be the 1st,
        // as LoadWeekArrayListData passes it.
        DateTime start = new DateTime(month.Year, month.Month, 1);
        // Moves the calendar start back to the Monday on or before the 1st. Example: if the 1st is
        // a Wednesday (3), offset is 1 - 3 - 7 = -9, so the first week starts two days earlier. If
        // the 1st is a Sunday (0), the first week starts six days earlier.
        int offset = (int)startOfWeek - (int)month.DayOfWeek - 7;
        // C# remainder keeps the dividend's sign, so offset % 7 runs from 0 to -6 and never moves
        // forward. A Monday 1st gives 1 - 1 - 7 = -7, and -7 % 7 = 0, so the first week starts on
        // the 1st itself.
        DateTime calStart = start.AddDays(offset % 7);

        ArrayList weeks = new ArrayList();

        DateTime weekDate = calStart;
        // The week count is the number of weeks from that Monday that reach into the month.
        int weekNums = (DateTime.DaysInMonth(month.Year, month.Month) - offset % 7 + 6) / 7;
        for (int i = 0; i < weekNums; i++)
        {
            if (i > 0)
            {
                weekDate = weekDate.AddDays(7);
            }

            // Each Week runs from a Monday to the following Sunday, and consecutive weeks neither
            // overlap nor leave gaps.
            DateTime end = weekDate.AddDays(6);

            weeks.Add(new Week(TimeTrackLogic.Logic, weekDate, end));
        }

        return weeks;
    }

    /// <summary>
    /// Counts how many of days 1, 8, 15, 22 and 29 fall in the month: 4 for a 28-day month and 5
    /// for months of 29 to 31 days.
    /// </summary>
    private int GetNrWeeksInMonth(int iYear, int iMonth)
    {
        int weeks = 0;

        DateTime tmp = new DateTime(iYear, iMonth, 1);

        while ((tmp.Month == iMonth))
        {
            weeks = weeks + 1;
            tmp = tmp.AddDays(7);
        }

        return weeks;
    }

    private void LoadDataComboBoxYear()
    {
        ASPxComboBoxYear.Items.Clear();
        ASPxComboBoxYear.Items.Add(Convert.ToString(DateTime.Now.Year - 1), DateTime.Now.Year - 1);
        ASPxComboBoxYear.Items.Add(Convert.ToString(DateTime.Now.Year), DateTime.Now.Year);
        ASPxComboBoxYear.Items.Add(Convert.ToString(DateTime.Now.Year + 1), DateTime.Now.Year + 1);
        // Index 1 is the current year; LoadWeekArrayListData relies on the order last, current,
        // next rather than on the item values.
        ASPxComboBoxYear.SelectedIndex = 1;
    }

    protected void ImageCancelReservation_Command(object sender, System.Web.UI.WebControls.CommandEventArgs e)
    {
        // The first part is the row id used to find the row in dtCanteenMenuReservation; the
        // second part goes unchanged to DeleteCanteenMenuReservations.
        string[] arrayArgs = e.CommandArgument.ToString().Split(';');

        try
        {
            string idCanteenMenu = arrayArgs[0];
            // Quotes in the id are doubled so the Select filter stays one quoted literal.
            DataRow[] dr = dtCanteenMenuReservation.Select(" id = '" + (idCanteenMenu.Replace("'", "''")) + "'");

            int result = TimeTrackLogic.Logic.DbMethods.DeleteCanteenMenuReservations(arrayArgs[1], Convert.ToDateTime(dr[0]["date"]),
                                                    Convert.ToBoolean(dr[0]["reservationsNeedToBeInWeekBefore"]),
                                                    Convert.ToInt32(dr[0]["dayOfWeekUntilAllowReservation"]),
                                                    Convert.ToInt32(dr[0]["minNumberOfDaysToCancel"]),
                                                    Convert.ToDateTime(dr[0]["startTime"]));
            // A code of zero or more is success, and RefreshData then reloads with the current
            // menu, employee and week choices; a negative code other than -1 or -2 shows nothing.
            if (result >= 0)
            {
                ShowAlertBox("Reserva cancelada com sucesso!", "Success", "");
                RefreshData();
            }
            else if (result == -1)
            {
                ShowAlertBox("Erro ao cancelar reserva!", "Error", "");
            }
            else if (result == -2)
            {
                ShowAlertBox("Já passou a data limite para permitir cancelar esta reserva!", "Warning", "");
            }

        }
        catch (Exception ex)
        {
            // A missing row or an unconvertible column ends here: the error is logged and no alert
            // is shown.
            Shared.Log.Error(ex.Message, ex);
        }
    }

    protected void ImageMakereservation_Command(object sender, System.Web.UI.WebControls.CommandEventArgs e)
    {
        string[] arrayArgs = e.CommandArgument.ToString().Split(';');

        // These checks repeat RefreshData's, so the reservation goes to the employee now selected
        // (or the logged-in one), not to one stored with the row.
        if (ASPxComboBoxMenu.SelectedItem == null)
        {
            ShowAlertBox("Tem de escolher um menu!", "Warning", "");
            return;
        }

        String idEmployee;
        if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
        {
            idEmployee = TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString();
        }
        else
        {
            TreeDto selectedNode = SelectionTree.GetFocusedNode();
            if (selectedNode == null)
            {
                ShowAlertBox(Resx.YouMustSelectTheEmployeeYouWantToLook, "Error", "");
                return;
            }

            //Se o id do departamento selecionado for para todos
            if (TimeTrackLogic.Logic.AuxiliarTables.Departments.Any(x => x.IdDepartment == selectedNode.Id))
            {
                ShowAlertBox(Resx.YouMustSelectTheEmployeeYouWantToLook, "Error", "");
                return;
            }
            idEmployee = selectedNode.Id.ToString();
        }

        string idCanteenMenu = arrayArgs[0];
        DataRow[] dr = dtCanteenMenuReservation.Select(" id = '" + (idCanteenMenu.Replace("'", "''")) + "'");
        // An id with no row in the stored table ends the method silently, without calling the
        // logic layer.
        if (dr.Length > 0)
        {

            // The row id is passed again as the second argument, and the date, plate and timing
            // rules all come from the stored row.
            int result = TimeTrackLogic.Logic.DbMethods.MakeCanteenMenuReservations(idEmployee, arrayArgs[0],
                                                    Convert.ToDateTime(dr[0]["date"]),
                                                    Convert.ToBoolean(dr[0]["onlyOnePlateType"]),
                                                    Convert.ToBoolean(dr[0]["allowSelectIndividualPlates"]),
                                                    Convert.ToBoolean(dr[0]["reservationsNeedToBeInWeekBefore"]),
                                                    Convert.ToInt32(dr[0]["dayOfWeekUntilAllowReservation"]),
                                                    Convert.ToInt32(dr[0]["minNumberDaysToMakeReservation"]),
                                                    Convert.ToDateTime(dr[0]["startTime"]));
            // Beyond -1 and -2, the codes -3 and -4 get their own warnings; other negative codes
            // show nothing.
            if (result >= 0)
            {
                ShowAlertBox("Reserva feita com sucesso!", "Success", "");
                RefreshData();
            }
            else if (result == -1)
            {
                ShowAlertBox("Erro ao fazer reserva!", "Error", "");
            }
            else if (result == -2)
            {
                ShowAlertBox("Já passou a data limite para permitir fazer esta reserva!", "Warning", "");
            }
            else if (result == -3)
            {
                ShowAlertBox("Já tem uma reserva de um prato do mesmo tipo!", "Warning", "");
            }
            else if (result == -4)
            {
                ShowAlertBox("Já tem uma reserva para este dia!", "Warning", "");
            }
        }
    }

    protected void ASPxGridView1_HtmlRowPrepared(object sender, ASPxGridViewTableRowEventArgs e)
    {
        // Controls are looked up for every row, but the method returns before using them for
        // non-data rows or when the logic or employee details are missing.
        ASPxGridView gridView = sender as ASPxGridView;

        System.Web.UI.WebControls.ImageButton btnImageMakeReservation = (System.Web.UI.WebControls.ImageButton)ASPxGridView1.FindRowCellTemplateControl(e.VisibleIndex, (GridViewDataColumn)ASPxGridView1.Columns["reservation"], "ImageMakereservation");
        System.Web.UI.WebControls.ImageButton btnImageCancelReservation = (System.Web.UI.WebControls.ImageButton)ASPxGridView1.FindRowCellTemplateControl(e.VisibleIndex, (GridViewDataColumn)ASPxGridView1.Columns["reservation"], "ImageCancelReservation");
        System.Web.UI.WebControls.Image imageNotReserved = (System.Web.UI.WebControls.Image)gridView.FindRowCellTemplateControl(e.VisibleIndex, null, "ImageNotReserved");
        System.Web.UI.WebControls.Image imageReserved = (System.Web.UI.WebControls.Image)gridView.FindRowCellTemplateControl(e.VisibleIndex, null, "ImageReserved");

        if (e.RowType != GridViewRowType.Data || TimeTrackLogic == null || TimeTrackLogic.Logic == null
            || TimeTrackLogic.Logic.EmployeeDetails == null)
            return;

        // The reserved column picks one pair per row: the make button with the not-reserved image,
        // or the cancel button with the reserved image.
        if (Convert.ToBoolean(e.GetValue("reserved")))
        {
            btnImageMakeReservation.Visible = false;
            imageNotReserved.Visible = false;

            btnImageCancelReservation.Visible = true;
            imageReserved.Visible = true;
        }
        else
        {
            btnImageMakeReservation.Visible = true;
            imageNotReserved.Visible = true;

            btnImageCancelReservation.Visible = false;
            imageReserved.Visible = false;
        }
    }
}
