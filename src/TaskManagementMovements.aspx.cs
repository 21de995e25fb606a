/*
 * Shows one employee's task movements for a chosen month as a grid with one row per day, each row
 * holding up to ten "time - task" entries, and opens client panels to add or edit a movement or
 * redirects to the attendance work summary. Page_Load checks access and localises the page. On the
 * first request it chooses the employee and month from query parameters, from values handed over
 * by the work-summary page, or from the selection saved by the last LoadData call; on postbacks it
 * rebinds the cached table. The consult, new and edit handlers first check that the tree's focused
 * node is an employee rather than a department. Users whose role has OnlyIsDataBool set have
 * loading, new and edit pinned to their own employee record.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using time.track.framework;
using System.Drawing;
using System.Windows.Forms;
using static time.track.utils.Shared;
using time.track.logic;
using DevExpress.Web;
using time.track.logic.Resources.Localization;
using time.track.logic.Dtos;
using DataLayer;

public partial class TaskManagement_TaskManagementMovements : BasePageExtended
{
    /// <summary>
    /// Default caption, replaced by the localised Resx.Movements in loadLanguageResources; it is
    /// protected so the markup can read it.
    /// </summary>
    protected string textMoviments = "Movimentos";

    protected void Page_Load(object sender, EventArgs e)
    {
        // Checks the update function together with the task-management licence module; when the
        // check fails, the rest of the page setup is skipped.
        if (!ValidateUserAccess(time.track.logic.Oids.idFunctionstimetrackPortalMovimentsUpdate, TimeTrackLogic?.fLicence?.ModuleTaskManagement)) return;
        loadLanguageResources();
        // Set on every request, callbacks and postbacks included, not only on first load.
        EditTask = true;

        if (!IsCallback && !IsPostBack)
        {
            AddViewPageAudit("EditMovements");

            if (!TimeTrackLogic.Logic.FunctionExists(time.track.logic.Oids.idFunctionstimetrackPortalMovimentsUpdateAddMoviment))
            {
                ASPxButtonNew.Visible = false;
            }

            // The cached table is cleared on first load so a later postback cannot rebind a month
            // left over from an earlier visit.
            dtTaskManagementMovements = null;

            string EmployeeId = "0";
            var month = 0;
            var year = 0;

            // Handoff through the idEmployee and date parameters fills the same WorkRes values
            // that Buttonback sets before redirecting. Users limited to their own data skip it. An
            // unparsable date throws here, outside the try block below.
            if (!TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool && Request.QueryString["idEmployee"] != null && Request.QueryString["date"] != null)
            {
                idEmpWorkRes = Request.QueryString["idEmployee"];
                // The department value is a fixed literal here and is reset to "0" once the
                // handoff is consumed below.
                idDepWorkRes = "623e6c22-5f51-469d-851e-818b95d5bf33";
                DateTime date = Convert.ToDateTime(Request.QueryString["date"]);
                monthWorkRes = date.Month;
                yearWorkRes = date.Year;
            }

            // Without these parameters, EmployeeId stays "0" and month and year stay 0.
            // Convert.ToInt32 throws on non-numeric text.
            if (Request.QueryString["emp"] != null)
            {
                EmployeeId = Request.QueryString["emp"];
            }
            if (Request.QueryString["month"] != null)
            {
                month = Convert.ToInt32(Request.QueryString["month"]);
            }
            if (Request.QueryString["year"] != null)
            {
                year = Convert.ToInt32(Request.QueryString["year"]);
            }

            // Must run before the combo indexes are set below, because it clears and refills both
            // combos.
            LoadInitialData();

            ASPxButtonBack.Visible = false;

            Guid parsedId;
            try
            {
                // WorkRes values are consumed only when no emp parameter was given. They are reset
                // right after use so a later visit does not apply them again. Any exception in
                // this block is swallowed and control moves on to the branch selection.
                if (EmployeeId == "0" && idEmpWorkRes != null && idEmpWorkRes != "0" && Guid.TryParse(idEmpWorkRes, out parsedId))
                {
                    var employeeDto = TimeTrackLogic.Logic.EmployeeDetails.EmployeeList.FirstOrDefault(x => x.IdEmployees == parsedId);
                    if (employeeDto != null)
                    {
                        SelectionTree.SetFocusedNode(parsedId, employeeDto.Name);
                        EmployeeId = idEmpWorkRes;
                        idEmpWorkRes = "0";
                        month = monthWorkRes;
                        monthWorkRes = 0;
                        year = yearWorkRes;
                        yearWorkRes = 0;
                        idDepWorkRes = "0";

                        // The month combo is zero-based, so month 3 selects index 2.
                        ASPxComboBoxYear.SelectedIndex = ASPxComboBoxYear.Items.IndexOfValue(year.ToString());
                        ASPxComboBoxMonth.SelectedIndex = month - 1;

                        buildTaskManagement(TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees.Copy());
                    }
                }
            }
            catch { }


            // Branches are tried in order: the user's own data, then the selection saved by the
            // last LoadData call, then an explicit emp value, and finally LoadData("0", 0, 0),
            // which reads the tree and combos.
            if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
            {
                var intYear = Convert.ToInt32(ASPxComboBoxYear.SelectedItem.Value);
                var intMonth = Convert.ToInt32(ASPxComboBoxMonth.SelectedIndex + 1);

                LoadData(TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString(), intYear, intMonth);
            }
            else if (EmployeeId == "0" && idEmployeeTaskManagementMovements != null && Guid.TryParse(idEmployeeTaskManagementMovements, out parsedId))
            {

                var employeeDto = TimeTrackLogic.Logic.EmployeeDetails.EmployeeList.FirstOrDefault(x => x.IdEmployees == parsedId);
                if (employeeDto != null)
                {
                    // Restores both combos to the last loaded month so the selectors match the
                    // grid.
                    ASPxComboBoxYear.SelectedIndex = ASPxComboBoxYear.Items.IndexOfValue(yearTaskManagementMovements.ToString());
                    ASPxComboBoxMonth.SelectedIndex = monthTaskManagementMovements - 1;
                    SelectionTree.SetFocusedNode(parsedId, employeeDto.Name);
                    LoadData(idEmployeeTaskManagementMovements, yearTaskManagementMovements, monthTaskManagementMovements);
                }
            }
            else if (EmployeeId != "0" && Guid.TryParse(EmployeeId, out parsedId))
            {
                var employeeDto = TimeTrackLogic.Logic.EmployeeDetails.EmployeeList.FirstOrDefault(x => x.IdEmployees == parsedId);
                if (employeeDto != null)
                {
                    SelectionTree.SetFocusedNode(parsedId, employeeDto.Name);
                    buildTaskManagement(TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees.Copy());

                    LoadData(EmployeeId, year, month);
                }
            }
            else
            {
                // "0" makes LoadData read the focused tree node; with nothing focused it returns
                // without binding.
                LoadData("0", 0, 0);
            }

            ASPxGridView1.DetailRows.CollapseAllRows();
            ASPxGridView1.FocusedRowIndex = -1;
        }
        else
        {
            // Postbacks and callbacks rebind the cached table so the grid has its data source on
            // every request; while the cache is null the grid stays unbound.
            if (dtTaskManagementMovements != null)
            {
                ASPxGridView1.DataSource = dtTaskManagementMovements;
                ASPxGridView1.DataBind();
            }
        }
    }

    /// <summary>
    /// Applies localised texts to the breadcrumb, menu, grid and labels; Page_Load calls it on
    /// every request.
    /// </summary>
    private void loadLanguageResources()
    {
        // Update breadcrumb navigation
        UpdateBreadcrumbText(Resx.TaskManagement, Resx.Movements);
    
        // Set the active menu items
        SetActiveMenuItems("ParentTaskManagement", "TaskManagementMovements");

        ConfigureGridResources(ASPxGridView1);

        PageHeaderLabel.Text = Resx.Movements;
        ASPxLabel6.Text = Resx.Employee + ":";
        ASPxLabelYear.Text = Resx.Year + ":";
        ASPxLabelMonth.Text = Resx.Month + ":";
        ASPxButtonConsult.Text = Resx.Consult;
        ASPxButtonBack.Text = Resx.Return;
        ASPxButtonNew.Text = Resx.New;
        textMoviments = Resx.Movements;
    }

    private void LoadInitialData()
    {
        ASPxComboBoxYear.Items.Clear();
        ASPxComboBoxYear.Items.AddRange(TimeTrackLogic.Logic.Parameters.Years);
        // Year defaults to the entry at index 10 of Parameters.Years, and month to the current
        // month (January is index 0).
        ASPxComboBoxYear.SelectedIndex = 10;

        ASPxComboBoxMonth.Items.Clear();
        ASPxComboBoxMonth.Items.AddRange(TimeTrackLogic.Logic.Parameters.Months);
        ASPxComboBoxMonth.SelectedIndex = DateTime.Now.Month - 1;
    }

    /// <summary>
    /// Builds a two-column id/name table from the given employee rows. The display text is "number
    /// - initials - name", with initials only when they are longer than one character; for example
    /// number 12, initials "AB" and name "Ann" give "12 - AB - Ann". The table is local to this
    /// method.
    /// </summary>
    private void buildTaskManagement(DataTable dtTaskManagement)
    {
        try
        {
            DataTable dtTaskManagementfinal = new DataTable();
            dtTaskManagementfinal.Columns.Add("idTaskManagement", typeof(string));
            dtTaskManagementfinal.Columns.Add("name", typeof(string));

            if (dtTaskManagement != null)
            {
                for (int j = 0; j < dtTaskManagement.Rows.Count; j++)
                {
                    string full = dtTaskManagement.Rows[j]["number"].ToString();
                    if (dtTaskManagement.Rows[j]["initials"].ToString().Length > 1)
                    {
                        full += " - " + dtTaskManagement.Rows[j]["initials"].ToString();
                    }
                    full += " - " + dtTaskManagement.Rows[j]["name"].ToString();

                    // When the row has no idEmployees column, the Add throws and the "id" column
                    // is used instead.
                    try
                    {
                        dtTaskManagementfinal.Rows.Add(dtTaskManagement.Rows[j]["idEmployees"], full);
                    }
                    catch (Exception)
                    {
                        dtTaskManagementfinal.Rows.Add(dtTaskManagement.Rows[j]["id"], full);
                    }
                }
            }

            if (dtTaskManagementfinal != null && dtTaskManagementfinal.Rows.Count > 0)
            {
                if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
                {
                }
            }
            else
            {
                // With no rows and an own-data role, a single row for the logged-in employee is
                // added under a fixed all-zero id, using the same text format as above.
                if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
                {
                    string full = TimeTrackLogic.Logic.EmployeeDetails.Employee.Number.ToString();
                    if (TimeTrackLogic.Logic.EmployeeDetails.Employee.Initials.Length > 1)
                    {
                        full += " - " + TimeTrackLogic.Logic.EmployeeDetails.Employee.Initials;
                    }
                    full += " - " + TimeTrackLogic.Logic.EmployeeDetails.Employee.Name;
                    dtTaskManagementfinal.Rows.Add("00000000-0000-0000-0000-000000000000", full);
                }
            }
        }
        catch (Exception ex)
        {
            // Errors are logged with an empty message and the exception attached.
            Log.Error("", ex);
        }
    }

    protected void ButtonConsult_Click(object sender, EventArgs e)
    {
        // Consult and recalculate share the same validation and reload path.
        refreshData();
    }

    protected void ButtonRecalc_Click(object sender, EventArgs e)
    {
        refreshData();
    }

    /// <summary>
    /// Validates the selection, then reloads the grid for the chosen month and collapses detail
    /// rows.
    /// </summary>
    public void refreshData()
    {
        if (!TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
        {
            var selectedEmployee = SelectionTree.GetFocusedNode();
            if (selectedEmployee == null)
            {
                ShowAlertBox(Resx.YouMustSelectTheEmployeeYouWantToLook, "Error", "");
                return;
            }
            else if (TimeTrackLogic.Logic.AuxiliarTables.Departments.Any(x => x.IdDepartment == selectedEmployee.Id))
            {
                SelectionTree.DdNodes.Text = "";
                ShowAlertBox(Resx.YouMustSelectTheEmployeeYouWantToLook, "Error", "");
                return;
            }
        }

        if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
        {
            var intYear = Convert.ToInt32(ASPxComboBoxYear.SelectedItem.Value);
            var intMonth = Convert.ToInt32(ASPxComboBoxMonth.SelectedIndex + 1);

            // Own-data users may not view a month that has not started yet. For next month, its
            // first day is later than now and the alert shows. The current month passes because
            // its first day has already gone by.
            if (DateTime.Now < new DateTime(intYear, intMonth, 1))
            {
                ShowAlertBox(Resx.YouCanOnlyViewDataForMonthsAlreadyPassed, "Error", "");
                return;
            }

            LoadData(TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString(), intYear, intMonth);
        }
        else
        {
            // Other users go through the "0" path, which reads the tree and combos inside
            // LoadData.
            LoadData("0", 0, 0);
        }

        ASPxGridView1.DetailRows.CollapseAllRows();
        ASPxGridView1.FocusedRowIndex = -1;
    }

    /// <summary>
    /// Resolves the employee and month, saves them for the next first load, fetches the month's
    /// movements once and splits them into one row per day.
    /// </summary>
    private void LoadData(String Emp, int Year, int Month)
    {
        try
        {
            DataTable Dt = CreateTable();

            String[] Tab = new string[10];
            string EmployeeId = "0";
            int year = 0, month = 0;

            // "0" means the values are taken from the UI. With no focused node, the method returns
            // and leaves the grid and the cache untouched.
            if (Emp == "0")
            {
                var selectedEmployee = SelectionTree.GetFocusedNode();
                if (selectedEmployee == null)
                {
                    return;
                }
                EmployeeId = selectedEmployee.Id.ToString();
                year = Convert.ToInt32(ASPxComboBoxYear.SelectedItem.Value);
                month = ASPxComboBoxMonth.SelectedIndex + 1;
            }
            else
            {
                EmployeeId = Emp;
                year = Year;
                month = Month;
            }

            // Page_Load's second branch reads these saved values to restore the view on a later
            // first load.
            yearTaskManagementMovements = year;
            monthTaskManagementMovements = month;
            idEmployeeTaskManagementMovements = EmployeeId;

            // The interval covers the whole month down to its last second. February of a non-leap
            // year runs from 1 Feb 00:00:00 to 28 Feb 23:59:59.
            DateTime StartInterval = new DateTime(year, month, 1, 0, 0, 0);
            DateTime FinalInterval = StartInterval.AddMonths(1).AddSeconds(-1);

            // One query covers the month; each day's rows are filtered in memory below.
            var Table = TimeTrackLogic.Logic.DbMethods.GetLastEmployeeMovimentsWorkCodeFrominterval(EmployeeId, StartInterval, FinalInterval);

            {
                int FinalDate = DateTime.DaysInMonth(year, month);
                for (int i = 0; i < FinalDate; i++)
                {
                    // A fresh array for each day keeps one day's entries out of the next day's
                    // row.
                    Tab = new string[10];

                    // DataTable.Select filters by a date string range covering the whole day. No
                    // sort expression is passed, so slot order follows the order Select returns.
                    var filteredRows = Table.Select(string.Format("date >= '{0}' AND date <= '{1}'",
                                     new DateTime(year, month, i + 1, 0, 0, 0).ToString("yyyy-MM-dd HH:mm:ss"),
                                     new DateTime(year, month, i + 1, 23, 59, 59).ToString("yyyy-MM-dd HH:mm:ss")));

                    // At most ten movements fit in a day; any beyond the tenth are dropped. Each
                    // cell reads like "08:30 - taskName".
                    for (int j = 0; j < filteredRows.Length && j < 10; j++)
                    {
                        Tab[j] = Convert.ToDateTime(filteredRows[j]["date"]).ToString("HH:mm") + " - " + filteredRows[j]["taskName"]?.ToString();
                    }

                    // id is zero-based and day is one-based, so the third row gets id 2 and day
                    // "3". Slots without a movement stay null.
                    Dt.Rows.Add(i, i + 1, Tab[0], Tab[1], Tab[2], Tab[3], Tab[4], Tab[5], Tab[6], Tab[7], Tab[8], Tab[9]);
                }
            }
            // The table is cached before binding so postbacks can rebind it without querying
            // again.
            dtTaskManagementMovements = Dt;
            ASPxGridView1.DataSource = Dt;
            ASPxGridView1.DataBind();
        }
        catch (Exception ex)
        {
            // Failures are logged at debug level, and the grid keeps whatever it was bound to
            // before.
            time.track.utils.Shared.Log.Debug("Error loadData TaskManagementMovements: " + ex.Message, ex);
        }
    }

    /// <summary>
    /// Column order must match the Rows.Add call in LoadData: id, day, then mov1 to mov10.
    /// </summary>
    private DataTable CreateTable()
    {
        return new DataTable
        {
            Columns = {
                        { "id", typeof(int) },
            { "day", typeof(string) },
            { "mov1", typeof(string) },
            { "mov2", typeof(string) },
            { "mov3", typeof(string) },
            { "mov4", typeof(string) },
            { "mov5", typeof(string) },
            { "mov6", typeof(string) },
            { "mov7", typeof(string) },
            { "mov8", typeof(string) },
            { "mov9", typeof(string) },
            { "mov10", typeof(string) }
        }
        };
    }

    protected void ASPxComboBoxDepartments_SelectedIndexChanged(object sender, EventArgs e)
    {

    }

    /// <summary>
    /// Colours rows as they render. "Total" rows get white text on dark gray, centred. Other rows
    /// are checked in order for weekend (light gray), holiday or vacation (#E6E6E6) and error
    /// (light red). Style.Add replaces an existing key, so the last matching colour wins.
    /// </summary>
    protected void ASPxGridView1_HtmlRowCreated(object sender, ASPxGridViewTableRowEventArgs e)
    {
        try
        {
            if (e.KeyValue != null)
            {
                if (e.GetValue("day").ToString() == "Total")
                {
                    for (int i = 0; i < e.Row.Cells.Count; i++)
                    {
                        e.Row.Cells[i].Style.Add("color", System.Drawing.ColorTranslator.ToHtml(System.Drawing.Color.White));
                        e.Row.Cells[i].Style.Add("background-color", System.Drawing.ColorTranslator.ToHtml(System.Drawing.Color.DarkGray));
                        e.Row.Cells[i].Style.Add("text-align", "center");
                    }
                }
                else
                {
                    int day = 0;
                    bool hasError = false;
                    bool isHoliday = false;
                    bool hasVacations = false;

                    // The reads run in sequence. If one fails, the values after it are not read
                    // and keep their defaults; for example, a failed hasError read leaves
                    // isHoliday and hasVacations false.
                    try
                    {
                        day = Convert.ToInt32(e.GetValue("day"));
                        hasError = Convert.ToBoolean(e.GetValue("hasError"));
                        isHoliday = Convert.ToBoolean(e.GetValue("isHoliday"));
                        hasVacations = Convert.ToBoolean(e.GetValue("hasVacations"));
                    }
                    catch (Exception) { }

                    if (e.Row.Cells.Count > 2)
                    {
                        // The year is read from the item's Text here, while other handlers read
                        // its Value.
                        int month = Convert.ToInt32(ASPxComboBoxMonth.SelectedIndex + 1);
                        int year = Convert.ToInt32(ASPxComboBoxYear.SelectedItem.Text);
                        int FinalDate = DateTime.DaysInMonth(year, month);

                        if (day <= FinalDate)
                        {
                            DateTime date = new DateTime(year, month, day);
                            // Weekends are detected by comparing DayOfWeek names as strings.
                            if (date.DayOfWeek.ToString().Equals("Saturday") || date.DayOfWeek.ToString().Equals("Sunday"))
                            {
                                for (int i = 0; i < e.Row.Cells.Count; i++)
                                {
                                    e.Row.Cells[i].Style.Add("background-color", System.Drawing.ColorTranslator.ToHtml(System.Drawing.Color.LightGray));
                                }
                            }

                            if (isHoliday || hasVacations)
                            {
                                for (int i = 0; i < e.Row.Cells.Count; i++)
                                {
                                    e.Row.Cells[i].Style.Add("background-color", "#E6E6E6");
                                }
                            }

                            if (hasError)
                            {
                                for (int i = 0; i < e.Row.Cells.Count; i++)
                                {
                                    e.Row.Cells[i].Style.Add("background-color", System.Drawing.ColorTranslator.ToHtml(ControlPaint.Light(System.Drawing.Color.Red)));
                                }
                            }
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            Log.Error("", ex);
        }
    }

    /// <summary>
    /// Checks that an employee is selected, looks up that employee's department and stores the
    /// WorkRes handoff values before redirecting. Page_Load reads the same values when it runs
    /// without an emp parameter.
    /// </summary>
    protected void Buttonback_Click(object sender, EventArgs e)
    {
        var selectedEmployee = SelectionTree.GetFocusedNode();
        if (selectedEmployee == null)
        {
            ShowAlertBox(Resx.YouMustSelectTheEmployeeYouWantToLook, "Error", "");
            return;
        }
        else if (TimeTrackLogic.Logic.AuxiliarTables.Departments.Any(x => x.IdDepartment == selectedEmployee.Id))
        {
            ShowAlertBox(Resx.YouMustSelectTheEmployeeYouWantToLook, "Error", "");
            return;
        }

        try
        {
            string EmployeeId = "0";
            EmployeeId = selectedEmployee.Id.ToString();

            var dt_employee = TimeTrackLogic.Logic.DbMethods.getEmployee(EmployeeId, false);

            string idDepartment = "0";
            if (dt_employee != null && dt_employee.Rows.Count > 0)
            {
                // When the employee lookup returns no rows, the department stays "0".
                idDepartment = dt_employee.Rows[0]["idDepartment"].ToString();
            }

            idEmpWorkRes = EmployeeId;
            monthWorkRes = Convert.ToInt32(ASPxComboBoxMonth.SelectedIndex + 1);
            yearWorkRes = Convert.ToInt32(ASPxComboBoxYear.SelectedItem.Text);
            idDepWorkRes = idDepartment;

            // The relative path is resolved against this page's folder.
            Page.Response.Redirect("../Attendance/EmployeeWorkResume.aspx");
        }
        catch (Exception ex)
        {
            Log.Error("", ex);
        }
    }

    protected void ASPxGridView1_PreRender(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // Focus is cleared only on the first render; postbacks keep the row the user focused.
            ASPxGridView1.FocusedRowIndex = -1;
        }
    }

    /// <summary>
    /// Sets the employee and the current time as the edit target, then asks the client to open the
    /// add panel.
    /// </summary>
    protected void ASPxButtonNew_Click(object sender, EventArgs e)
    {
        try
        {
            String Emp = "";

            if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
            {
                Emp = TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString();
            }
            else
            {
                var selectedEmployee = SelectionTree.GetFocusedNode();
                if (selectedEmployee == null)
                {
                    ShowAlertBox(Resx.YouMustSelectTheEmployeeYouWantToLook, "Error", "");
                    return;
                }
                else if (TimeTrackLogic.Logic.AuxiliarTables.Departments.Any(x => x.IdDepartment == selectedEmployee.Id))
                {
                    ShowAlertBox(Resx.YouMustSelectTheEmployeeYouWantToLook, "Error", "");
                    return;
                }

                Emp = selectedEmployee.Id.ToString();
            }

            idEmployeeEdit = Emp;
            dateEmployeeEdit = DateTime.Now;
            // PanelAddMovimentsMultipleEmployees adds its clocking to the employees in idsValues.
            idsValues = new List<string> { Emp };
            // The script key differs from the edit handler's "showPanel", so each handler
            // registers its own startup script.
            ScriptManager.RegisterStartupScript(this, GetType(), "showPanelNew", "showPanelNew();", true);
        }
        catch (Exception ex)
        {
            Log.Error("", ex);
        }
    }


    /// <summary>
    /// The command argument is the day number from the row. Year, month and day are joined into
    /// text, so year item value, month index 2 and day "5" give "&lt;year&gt;-3-5", which
    /// Convert.ToDateTime parses. A failed parse is logged by the catch below.
    /// </summary>
    protected void ImageButtonEditPanel_Command(object sender, CommandEventArgs e)
    {
        try
        {
            String Day = e.CommandArgument.ToString();
            if (Day != "Total")
            {
                String Emp = "";
                if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
                {
                    Emp = TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString();
                }
                else
                {
                    var selectedEmployee = SelectionTree.GetFocusedNode();
                    if (selectedEmployee == null)
                    {
                        // Returns without an alert, unlike the new and consult handlers.
                        return;
                    }
                    Emp = selectedEmployee.Id.ToString();
                }

                var date = ASPxComboBoxYear.SelectedItem.Value + "-" + (ASPxComboBoxMonth.SelectedIndex + 1).ToString() + "-" + Day;
                idEmployeeEdit = Emp;
                dateEmployeeEdit = Convert.ToDateTime(date);
                ScriptManager.RegisterStartupScript(this, GetType(), "showPanel", "showPanel();", true);
            }
        }
        catch (Exception ex)
        {
            Log.Error("", ex);
        }
    }
}
