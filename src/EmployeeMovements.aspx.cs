/*
 * Runs the clockings page. Page_Load checks access and localizes the page. On the first request it
 * also fills the year and month lists and picks whose clockings to show: the logged-in employee
 * for self-service roles, otherwise the employee passed over from the work resume. LoadData builds
 * a day-by-day table of clock times and keeps it in dtEmployeeMovements, so later postbacks can
 * rebind the grid. The consult button reloads the chosen month, the back button returns to the
 * work resume with that month, and the new and edit buttons store the employee and date before a
 * startup script opens the editing panel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using static time.track.utils.Shared;
using time.track.logic;
using DevExpress.Web;
using time.track.logic.Resources.Localization;

/// <summary>
/// An employee's attendance clockings, day by day for a month: the start page of the clockings-update
/// function, the approval e-mails' link (?idEmployee=&amp;date=) and the work resume's drill-down
/// (idEmpWorkRes, monthWorkRes, yearWorkRes). Its sibling for task clockings is TaskManagementMovements.
/// </summary>
public partial class EmployeeMovements : BasePageExtended
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // A failed access check ends the request before anything is localized or loaded.
        if (!ValidateUserAccess(time.track.logic.Oids.idFunctionstimetrackPortalMovimentsUpdate)) return;
        loadLanguageResources();

        // The setup below runs only on the first request; postbacks and callbacks take the else
        // branch.
        if (!IsCallback && !IsPostBack)
        {
            AddViewPageAudit("EditMovements");

            // The New button stays visible only when the add-clocking function exists.
            if (!TimeTrackLogic.Logic.FunctionExists(time.track.logic.Oids.idFunctionstimetrackPortalMovimentsUpdateAddMoviment))
            {
                ASPxButtonNew.Visible = false;
            }

            // Clears any table a previous visit left, so the grid is not rebound to a stale month.
            dtEmployeeMovements = null;

            LoadInitialData();
            // Stays hidden unless the work resume hand-off below finds its employee.
            ASPxButtonBack.Visible = false;

            // The e-mail's idEmployee is ignored for self-service users, who are always kept on
            // their own record; its date still chooses the month.
            if (Request.QueryString["idEmployee"] != null && Request.QueryString["date"] != null)
            {
                // The query date only chooses the month. For example, a date in March selects
                // month index 2 of its year.
                DateTime date = Convert.ToDateTime(Request.QueryString["date"]);
                if (!TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
                {
                    idEmpWorkRes = Request.QueryString["idEmployee"];
                    monthWorkRes = date.Month;
                    yearWorkRes = date.Year;
                }
                else
                {
                    ASPxComboBoxYear.SelectedIndex = ASPxComboBoxYear.Items.IndexOfValue(date.Year.ToString());
                    ASPxComboBoxMonth.SelectedIndex = date.Month - 1;
                }
            }

            Guid parsedId;
            // Self-service roles are checked first, so for them any hand-off values are never used
            // here.
            if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
            {
                // Loads right away with whatever the combos hold now: the e-mail's month, or the
                // default year entry and the current month.
                LoadData(TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString(), Convert.ToInt32(ASPxComboBoxYear.SelectedItem.Value), ASPxComboBoxMonth.SelectedIndex + 1);
            }
            else if (idEmpWorkRes != null && idEmpWorkRes != "0" && Guid.TryParse(idEmpWorkRes, out parsedId))
            {
                // The hand-off values are consumed one time, as the work resume expects.
                var employeeDto = TimeTrackLogic.Logic.EmployeeDetails.EmployeeList.FirstOrDefault(x => x.IdEmployees == parsedId);
                // An id that is not in the user's employee list loads nothing and leaves the back
                // button hidden.
                if (employeeDto != null)
                {
                    SelectionTree.SetFocusedNode(parsedId, employeeDto.Name);
                    ASPxComboBoxYear.SelectedIndex = ASPxComboBoxYear.Items.IndexOfValue(yearWorkRes.ToString());
                    ASPxComboBoxMonth.SelectedIndex = monthWorkRes - 1;
                    LoadData(idEmpWorkRes, yearWorkRes, monthWorkRes);
                    ASPxButtonBack.Visible = true;
                }
                // The reset runs whether or not the employee was found.
                idEmpWorkRes = "0";
                idDepWorkRes = "0";
                monthWorkRes = 0;
                yearWorkRes = 0;
            }
        }
        else if (dtEmployeeMovements != null)
        {
            // Rebinds the stored table so the grid has data again on postbacks and callbacks;
            // before anything is loaded there is nothing to bind.
            ASPxGridView1.DataSource = dtEmployeeMovements;
            ASPxGridView1.DataBind();
        }
    }

    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resx.Time, Resx.Movements);
        SetActiveMenuItems("ParentTime", "EmployeeMovements");

        ConfigureGridResources(ASPxGridView1);

        PageHeaderLabel.Text = Resx.Movements;
        ASPxLabel6.Text = Resx.Employee + ":";
        ASPxLabelYear.Text = Resx.Year + ":";
        ASPxLabelMonth.Text = Resx.Month + ":";
        ASPxButtonConsult.Text = Resx.Consult;
        ASPxButtonBack.Text = Resx.Return;
        ASPxButtonNew.Text = Resx.New;
    }

    private void LoadInitialData()
    {
        ASPxComboBoxYear.Items.Clear();
        ASPxComboBoxYear.Items.AddRange(TimeTrackLogic.Logic.Parameters.Years);
        // Selects the eleventh entry of Parameters.Years.
        ASPxComboBoxYear.SelectedIndex = 10;

        ASPxComboBoxMonth.Items.Clear();
        ASPxComboBoxMonth.Items.AddRange(TimeTrackLogic.Logic.Parameters.Months);
        // Month indexes are zero-based, so the current month n sits at index n - 1.
        ASPxComboBoxMonth.SelectedIndex = DateTime.Now.Month - 1;

        // Self-service users only ever see their own record, so the employee label and the tree
        // are hidden.
        if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
        {
            ASPxLabel6.Visible = false;
            SelectionTree.DdNodes.Visible = false;
            SelectionTree.TreeDeps.Visible = false;
        }
    }

    protected void ButtonConsult_Click(object sender, EventArgs e)
    {
        var intYear = Convert.ToInt32(ASPxComboBoxYear.SelectedItem.Value);
        var intMonth = ASPxComboBoxMonth.SelectedIndex + 1;

        if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
        {
            // Self-service users may view only months that have started already.
            if (DateTime.Now < new DateTime(intYear, intMonth, 1))
            {
                ShowAlertBox(Resx.YouCanOnlyViewDataForMonthsAlreadyPassed, "Error", "");
                return;
            }

            LoadData(TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString(), intYear, intMonth);
            return;
        }

        var selectedEmployee = SelectionTree.GetFocusedNode();
        // A department node can be focused in the tree, so any focused id that matches a
        // department is rejected along with no focus at all.
        if (selectedEmployee == null || TimeTrackLogic.Logic.AuxiliarTables.Departments.Any(x => x.IdDepartment == selectedEmployee.Id))
        {
            ShowAlertBox(Resx.YouMustSelectTheEmployeeYouWantToLook, "Error", "");
            return;
        }

        LoadData(selectedEmployee.Id.ToString(), intYear, intMonth);
    }

    /// <summary>One row per day of the month with up to ten of that day's clockings, as the task sibling shows them.</summary>
    private void LoadData(string EmployeeId, int year, int month)
    {
        try
        {
            DateTime StartInterval = new DateTime(year, month, 1, 0, 0, 0);
            // Ends one second before the next month starts; for month 2 of a leap year the range
            // runs from day 1 at 00:00:00 to day 29 at 23:59:59.
            DateTime FinalInterval = StartInterval.AddMonths(1).AddSeconds(-1);

            var Table = TimeTrackLogic.Logic.DbMethods.GetLastEmployeeMovimentsFrominterval(EmployeeId, StartInterval, FinalInterval, false);

            DataTable Dt = new DataTable();
            // id is zero-based and day is one-based, so i = 4 gives id 4 and day 5; mov1 to mov10
            // hold the times.
            Dt.Columns.Add("id", typeof(int));
            Dt.Columns.Add("day", typeof(string));
            for (int j = 1; j <= 10; j++)
                Dt.Columns.Add("mov" + j, typeof(string));

            for (int i = 0; i < DateTime.DaysInMonth(year, month); i++)
            {
                var row = Dt.NewRow();
                row["id"] = i;
                row["day"] = i + 1;
                // Each day scans the whole month's result and keeps the rows dated that day, in
                // the order the query returned them.
                var filteredRows = Table.Rows.Cast<DataRow>().Where(r => Convert.ToDateTime(r["date"]).Date == StartInterval.AddDays(i).Date).ToList();
                // Only the first ten of a day's clockings are shown, as HH:mm; an eleventh and any
                // later ones are dropped.
                for (int j = 0; j < filteredRows.Count && j < 10; j++)
                    row["mov" + (j + 1)] = Convert.ToDateTime(filteredRows[j]["date"]).ToString("HH:mm");
                Dt.Rows.Add(row);
            }

            // Stored for Page_Load to rebind on later requests.
            dtEmployeeMovements = Dt;
            ASPxGridView1.DataSource = Dt;
            ASPxGridView1.DataBind();
        }
        catch (Exception ex)
        {
            // A failure is only logged at Debug level, and the grid and stored table keep their
            // previous contents.
            Log.Debug("Error loadData EmployeeMovements: " + ex.Message, ex);
        }
    }

    protected void Buttonback_Click(object sender, EventArgs e)
    {
        var selectedEmployee = SelectionTree.GetFocusedNode();
        if (selectedEmployee == null || TimeTrackLogic.Logic.AuxiliarTables.Departments.Any(x => x.IdDepartment == selectedEmployee.Id))
        {
            ShowAlertBox(Resx.YouMustSelectTheEmployeeYouWantToLook, "Error", "");
            return;
        }

        string EmployeeId = selectedEmployee.Id.ToString();
        var dt_employee = TimeTrackLogic.Logic.DbMethods.getEmployee(EmployeeId, false);
        // Falls back to "0" when the employee row cannot be read.
        string idDepartment = "0";
        if (dt_employee != null && dt_employee.Rows.Count > 0)
        {
            idDepartment = dt_employee.Rows[0]["idDepartment"].ToString();
        }

        // EmployeeWorkResume restores this month and year on its first load.
        idEmpWorkRes = EmployeeId;
        monthWorkRes = ASPxComboBoxMonth.SelectedIndex + 1;
        yearWorkRes = Convert.ToInt32(ASPxComboBoxYear.SelectedItem.Text);
        idDepWorkRes = idDepartment;
        // The hand-off values are set before the redirect so the work resume can find them on its
        // next request.
        Page.Response.Redirect("../Attendance/EmployeeWorkResume.aspx");
    }

    protected void ASPxButtonNew_Click(object sender, EventArgs e)
    {
        // SelectedEmployee has already shown its alert when it returns null.
        String Emp = SelectedEmployee();
        if (Emp == null) return;

        idEmployeeEdit = Emp;
        // A new clocking starts at the current date and time.
        dateEmployeeEdit = DateTime.Now;
        // PanelAddMovimentsMultipleEmployees adds its clocking to the employees in idsValues.
        idsValues = new List<string> { Emp };
        // The script runs in the browser after this response arrives, so the values above are
        // already set when the panel opens.
        ScriptManager.RegisterStartupScript(this, GetType(), "showPanelNew", "showPanelNew();", true);
    }

    protected void ImageButtonEditPanel_Command(object sender, CommandEventArgs e)
    {
        String Emp = SelectedEmployee();
        if (Emp == null) return;

        idEmployeeEdit = Emp;
        // CommandArgument is taken as the day of the chosen month; March with argument 5 gives the
        // fifth of March in the selected year.
        dateEmployeeEdit = new DateTime(Convert.ToInt32(ASPxComboBoxYear.SelectedItem.Value), ASPxComboBoxMonth.SelectedIndex + 1, Convert.ToInt32(e.CommandArgument));
        ScriptManager.RegisterStartupScript(this, GetType(), "showPanel", "showPanel();", true);
    }

    /// <summary>
    /// Returns the logged-in employee for self-service roles. Otherwise it returns the focused tree
    /// node's id if that node is not a department; if it is a department or nothing is focused, it
    /// shows an alert and returns null.
    /// </summary>
    private string SelectedEmployee()
    {
        if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
        {
            return TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString();
        }

        var selectedEmployee = SelectionTree.GetFocusedNode();
        if (selectedEmployee == null || TimeTrackLogic.Logic.AuxiliarTables.Departments.Any(x => x.IdDepartment == selectedEmployee.Id))
        {
            ShowAlertBox(Resx.YouMustSelectTheEmployeeYouWantToLook, "Error", "");
            return null;
        }
        return selectedEmployee.Id.ToString();
    }
}
