/*
 * Shows a per-employee, per-day work summary grid for a chosen date range, and lets the user close
 * or reopen each summary line, both in general and toward employees, and trigger a recalculation.
 * On the first load the date pickers are restored from the filter dates stored on EmployeeDetails,
 * and InitData prepares empty tables and the initial employee list. The consult button fills
 * employeesReport, either from the selection tree or from the signed-in employee alone for
 * restricted roles, and calls refreshData, which runs GetWorkResume once per employee and appends
 * every row into result. Row buttons change a line's state through DbMethods, write a
 * four-language audit entry and rerun refreshData over the same employeesReport.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using time.track.logic;
using time.track.logic.Resources.Localization;
using time.track.utils;
using DevExpress.Web;


public partial class EmployeeWorkResumeNew : BasePageExtended
{
    /// <summary>
    /// Access validation runs before anything else, so a failed check leaves the page without
    /// labels, data or grid binding.
    /// </summary>
    private void Page_Load(object sender, EventArgs e)
    {
        // Validar acesso ao utilizador
        if (!ValidateUserAccess(null, null)) return;
        // Labels are set on every request, not only the first, so they show in the current
        // language after postbacks too.
        loadLanguageResources();
        // Only the initial GET restores the dates and builds the empty tables, so later postbacks
        // keep what the user picked.
        if (!IsCallback && !IsPostBack)
        {
            AddViewPageAudit("SummaryEmployee");
            // These are the same filter dates that refreshData writes back, so a later first load
            // reopens with the last consulted range.
            ASPxDateEdit1.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
            ASPxDateEdit2.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;
            InitData();
        }

        // When result holds a table, it is bound on every request, so postbacks and callbacks
        // render against the last loaded rows and not an empty grid.
        if (result != null)
        {
            ASPxGridView1.DataSource = result;
            ASPxGridView1.KeyFieldName = "idEmployee";
            ASPxGridView1.DataBind();
        }
    }
    private void loadLanguageResources()
    {
        //Menu
        UpdateBreadcrumbText(Resx.Time, Resx.WorkSummary);
        SetActiveMenuItems("ParentTime", "WorkSummary");

        // Grid texts are configured before data is bound in Page_Load.
        ConfigureGridResources(ASPxGridView1);
        PageHeaderLabel.Text = Resx.WorkSummary;
        ASPxLabel1.Text = Resx.Employees + ":";
        ASPxLabel3.Text = Resx.StartDate + ":";
        ASPxLabel2.Text = Resx.EndDate + ":";
        ASPxButtonConsult.Text = Resx.Consult;
        ASPxButtonRecalcData.Text = Resx.Recalculate;
    }
    private void InitData()
    {
        //Se for employee state False e Visibile False
        if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
        {
            // Restricted roles only ever see their own data, so the tree, its dropdown, its label
            // and the recalculation button are hidden; ButtonRefreshData_Click then ignores the
            // tree for them.
            SelectionTree.TreeDeps.Enabled = false;
            SelectionTree.TreeDeps.Visible = false;
            SelectionTree.DdNodes.Visible = false;
            ASPxLabel1.Visible = false;
            ASPxButtonRecalcData.Visible = false;
        }
        // This column set only shapes the empty first view, because refreshData replaces result
        // with the schema cloned from GetWorkResume output.
        result = new DataTable();
        result.Columns.Add("idEmployee", typeof(string));
        result.Columns.Add("number", typeof(string));
        result.Columns.Add("name", typeof(string));
        result.Columns.Add("depName", typeof(string));
        result.Columns.Add("date", typeof(string));
        result.Columns.Add("weekDayName", typeof(string));
        result.Columns.Add("movEntry1", typeof(string));
        result.Columns.Add("movExit1", typeof(string));
        result.Columns.Add("movEntry2", typeof(string));
        result.Columns.Add("movExit2", typeof(string));
        result.Columns.Add("movEntry3", typeof(string));
        result.Columns.Add("movExit3", typeof(string));
        result.Columns.Add("movEntry4", typeof(string));
        result.Columns.Add("movExit4", typeof(string));
        result.Columns.Add("movEntry5", typeof(string));
        result.Columns.Add("movExit5", typeof(string));
        result.Columns.Add("movEntry6", typeof(string));
        result.Columns.Add("movExit6", typeof(string));
        result.Columns.Add("movEntry7", typeof(string));
        result.Columns.Add("movExit7", typeof(string));
        result.Columns.Add("expectedHours", typeof(string));
        result.Columns.Add("efectiveHours", typeof(string));
        result.Columns.Add("extraHours", typeof(string));
        result.Columns.Add("late", typeof(string));
        result.Columns.Add("extraInfo", typeof(string));
        result.Columns.Add("absenceInfo", typeof(string));
        result.Columns.Add("hasErrors", typeof(string));

        selectedEmployees = new DataTable();
        selectedEmployees.Columns.Add("idEmployee", typeof(string));
        selectedEmployees.Columns.Add("number", typeof(string));
        selectedEmployees.Columns.Add("name", typeof(string));
        selectedEmployees.Columns.Add("depName", typeof(string));
        // A copy is taken so that later changes to employeesReport cannot touch the shared
        // auxiliary employees table.
        employeesReport = TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees.Copy();

    }
    /// <summary>
    /// Rebuilds result from scratch for every row in employeesReport over the current date range
    /// and rebinds the grid; it is also rerun after each state change so the grid shows the new
    /// values.
    /// </summary>
    private void refreshData()
    {
        // Persisting the dates here is what lets Page_Load restore them on the next first visit.
        TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters = ASPxDateEdit1.Date;
        TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters = ASPxDateEdit2.Date;

        // Starting from a table with no columns is why the schema is cloned from the first
        // returned table further down.
        result = new DataTable();
        for (int i = 0; i < employeesReport.Rows.Count; i++)
        {
            var idEmployee = employeesReport.Rows[i]["idEmployees"].ToString();
            var dateTimeStart = ASPxDateEdit1.Date;
            var dateTimeEnd = ASPxDateEdit2.Date;
            // Time parts are dropped from both ends, so a picked value of 17:45 on a day is sent
            // as 00:00 of that same day.
            dateTimeStart = new DateTime(dateTimeStart.Year, dateTimeStart.Month, dateTimeStart.Day, 0, 0, 0);
            dateTimeEnd = new DateTime(dateTimeEnd.Year, dateTimeEnd.Month, dateTimeEnd.Day, 0, 0, 0);
            // Rows are read from the idEmployees column, the column name used by the tables built
            // in ButtonRefreshData_Click; null results are skipped, so an employee with no data
            // adds nothing.
            var tempResult = TimeTrackLogic.Logic.DbMethods.GetWorkResume(dateTimeStart, dateTimeEnd, idEmployee, string.Empty, false, false, false, false, false, false);
            if (tempResult != null)
            {
                // The schema is cloned while result is still empty, so with several employees only
                // the first non-empty result defines the columns and the rest append into it.
                if (result.Rows.Count == 0)
                {
                    result = tempResult.Clone();
                }
                for (int j = 0; j < tempResult.Rows.Count; j++)
                {
                    // ItemArray copies values by position, so every employee's table must share
                    // the column order of the first one.
                    result.Rows.Add(tempResult.Rows[j].ItemArray);
                }
            }
        }

        ASPxGridView1.DataSource = result;
        ASPxGridView1.KeyFieldName = "idEmployee";
        ASPxGridView1.DataBind();

        // An empty outcome, from no data or only null results, still binds an empty grid and then
        // tells the user.
        if (result.Rows.Count == 0)
            ShowAlertBox(Resx.DontExistDataForSelectedEmployeesAndInterval, "Info");
    }

    //Events
    protected void ButtonRefreshData_Click(object sender, EventArgs e)
    {
        // The same message is formatted once per language with the section name, the tree text and
        // both date texts, so one audit entry carries all four translations.
        var resourceStrInformation = string.Format(time.track.logic.Shared.Rm_GetString("ConsultMoviments", "PT"), time.track.logic.Shared.Rm_GetString("SummaryEmployee", "PT"), SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
        var resourceStrInformationEN = string.Format(time.track.logic.Shared.Rm_GetString("ConsultMoviments", "EN"), time.track.logic.Shared.Rm_GetString("SummaryEmployee", "EN"), SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
        var resourceStrInformationFR = string.Format(time.track.logic.Shared.Rm_GetString("ConsultMoviments", "FR"), time.track.logic.Shared.Rm_GetString("SummaryEmployee", "FR"), SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
        var resourceStrInformationES = string.Format(time.track.logic.Shared.Rm_GetString("ConsultMoviments", "ES"), time.track.logic.Shared.Rm_GetString("SummaryEmployee", "ES"), SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
        // Auditing happens before the date check, so rejected requests are recorded too.
        TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", resourceStrInformation, resourceStrInformationEN, resourceStrInformationFR, resourceStrInformationES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
        // With the start after the end the method returns early and leaves employeesReport, result
        // and the recalculation button unchanged.
        if (ASPxDateEdit1.Date > ASPxDateEdit2.Date)
        {
            ShowAlertBox(Resx.TheStartDateMayNotExceedTheEndDate, "Error");
            return;

        }
        // The columns match what refreshData reads; idEmployees is the only one it uses.
        var dtEmployees = new DataTable();
        dtEmployees.Columns.Add("idEmployees", typeof(string));
        dtEmployees.Columns.Add("number", typeof(int));
        dtEmployees.Columns.Add("name", typeof(string));
        dtEmployees.Columns.Add("department", typeof(string));


        // Restricted roles get a single row built from the signed-in employee and skip the tree;
        // the early return also skips the recalculation button update, which InitData already hid
        // for them.
        if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
        {
            dtEmployees.Rows.Add(TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString(), TimeTrackLogic.Logic.EmployeeDetails.Employee.Number, TimeTrackLogic.Logic.EmployeeDetails.Employee.Name, TimeTrackLogic.Logic.EmployeeDetails.Department.Name);
            employeesReport = dtEmployees;
            refreshData();
            return;
        }
        try
        {
            // One row is added per selected node in the order the tree returns them, which is the
            // order employees are queried and stacked in the grid.
            foreach (var item in SelectionTree.GetSelectedNodesReport())
            {
                dtEmployees.Rows.Add(item.IdEmployees.ToString(), item.Number, item.Name, item.DepartmentName);
            }
            // An empty selection returns before employeesReport is replaced, so the previous list
            // stays and recalculation keeps working on it.
            if (dtEmployees.Rows.Count == 0)
            {
                ShowAlertBox(Resx.YouMustSelectAtLeastOneEmployee, "Warning");
                return;
            }
            employeesReport = dtEmployees;
            refreshData();
        }
        catch (Exception ex)
        {
            // An exception from the tree or from refreshData is logged and swallowed, and the code
            // below still sets the button from whatever employeesReport now holds.
            time.track.utils.Shared.Log.Error("", ex);
        }

        // Recalculation is only allowed when there is at least one employee to recalculate.
        if (employeesReport == null || employeesReport.Rows.Count == 0)
        {
            ASPxButtonRecalcData.Enabled = false;
        }
        else
        {
            ASPxButtonRecalcData.Enabled = true;
        }
    }

    /// <summary>
    /// For each data row, exactly one of the two close buttons and one of the two
    /// closed-to-employees buttons is shown, chosen from the row's current flags.
    /// </summary>
    protected void ASPxGridView1_HtmlRowCreated(object sender, ASPxGridViewTableRowEventArgs e)
    {
        try
        {
            // Header, group and footer rows have no such templates, so they leave here before any
            // lookup.
            if (e.RowType != GridViewRowType.Data || TimeTrackLogic is null || TimeTrackLogic.Logic is null || TimeTrackLogic.Logic.EmployeeDetails is null) { return; }

            ASPxGridView grid = sender as ASPxGridView;

            Image imgApp = (Image)grid.FindRowCellTemplateControl(e.VisibleIndex, null, "ImageButtonApp");
            Image imgNotApp = (Image)grid.FindRowCellTemplateControl(e.VisibleIndex, null, "ImageButtonNotApp");
            Image imgclosedToEmployees = (Image)grid.FindRowCellTemplateControl(e.VisibleIndex, null, "ImageButtonclosedToEmployees");
            Image imgNotclosedToEmployees = (Image)grid.FindRowCellTemplateControl(e.VisibleIndex, null, "ImageButtonNotclosedToEmployees");

            imgApp.Visible = false;
            imgNotApp.Visible = false;
            imgclosedToEmployees.Visible = false;
            imgNotclosedToEmployees.Visible = false;

            // A closed row shows the NotApp button, whose command passes false to reopen it; an
            // open row shows the App button, which passes true to close it. A missing or
            // unreadable value counts as false.
            if (SharedUtils.GetBool(grid.GetRowValues(e.VisibleIndex, "closed"), false))
            {
                imgNotApp.Visible = true;
            }
            else
            {
                imgApp.Visible = true;
            }

            // This follows the same toggle rule: a true closedToEmployees shows the button that
            // sends false, and a false one shows the button that sends true.
            if (SharedUtils.GetBool(grid.GetRowValues(e.VisibleIndex, "closedToEmployees"), false))
            {
                imgNotclosedToEmployees.Visible = true;
            }
            else
            {
                imgclosedToEmployees.Visible = true;
            }


        }
        catch (Exception ex)
        {
            // A missing template control throws inside the try and only gets logged, so the row
            // renders with whatever visibility was already set.
            time.track.utils.Shared.Log.Error("error in ASPxGridView1_HtmlRowCreated:  " + ex.Message, ex);
        }
    }

    protected void ImageButtonNotApp_Command(object sender, CommandEventArgs e)
    {
        // The command argument is split on semicolons; changeWorkResumeState needs at least three
        // parts, or the indexing throws, and this path has no catch.
        changeWorkResumeState(e.CommandArgument.ToString().Split(';'), false);
    }
    protected void ImageButtonApp_Command(object sender, CommandEventArgs e)
    {
        changeWorkResumeState(e.CommandArgument.ToString().Split(';'), true);
    }
    /// <summary>
    /// arg[0] identifies the summary line to change, and arg[1] and arg[2] only fill the audit
    /// message; the audit is written before the database update.
    /// </summary>
    private void changeWorkResumeState(string[] arg, bool closedState)
    {
        var resourceStrInformation = string.Format(time.track.logic.Shared.Rm_GetString("ValidatedEmployee0WorkSummaryOnDate1", "PT"), arg[1], arg[2]);
        var resourceStrInformationEN = string.Format(time.track.logic.Shared.Rm_GetString("ValidatedEmployee0WorkSummaryOnDate1", "EN"), arg[1], arg[2]);
        var resourceStrInformationFR = string.Format(time.track.logic.Shared.Rm_GetString("ValidatedEmployee0WorkSummaryOnDate1", "FR"), arg[1], arg[2]);
        var resourceStrInformationES = string.Format(time.track.logic.Shared.Rm_GetString("ValidatedEmployee0WorkSummaryOnDate1", "ES"), arg[1], arg[2]);
        TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", resourceStrInformation, resourceStrInformationEN, resourceStrInformationFR, resourceStrInformationES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
        TimeTrackLogic.Logic.DbMethods.changeWorkResumeClosedState(arg[0], closedState);
        // Rerunning the query over the same employeesReport redraws the grid so the toggled button
        // shows the new state.
        refreshData();

    }

    protected void ButtonRecalcData_Click(object sender, EventArgs e)
    {
        // Recalculation uses the last consulted employees and the current picker dates, but the
        // grid is not reloaded here, so new values appear only after the next consult or state
        // change.
        TimeTrackLogic.Logic.Core.RecalcData(employeesReport, "", ASPxDateEdit1.Date, ASPxDateEdit2.Date);
    }

    protected void ImageButtonclosedToEmployees_Command(object sender, CommandEventArgs e)
    {
        ChangeWorkResumeClosedToEmployeesState(e.CommandArgument.ToString().Split(';'), true);
    }
    protected void ImageButtonNotclosedToEmployees_Command(object sender, CommandEventArgs e)
    {
        ChangeWorkResumeClosedToEmployeesState(e.CommandArgument.ToString().Split(';'), false);
    }
    /// <summary>
    /// This follows the same steps as changeWorkResumeState, including the audit text and the
    /// three-part argument, but changes the closed-to-employees flag.
    /// </summary>
    private void ChangeWorkResumeClosedToEmployeesState(string[] arg, bool closedState)
    {
        var resourceStrInformation = string.Format(time.track.logic.Shared.Rm_GetString("ValidatedEmployee0WorkSummaryOnDate1", "PT"), arg[1], arg[2]);
        var resourceStrInformationEN = string.Format(time.track.logic.Shared.Rm_GetString("ValidatedEmployee0WorkSummaryOnDate1", "EN"), arg[1], arg[2]);
        var resourceStrInformationFR = string.Format(time.track.logic.Shared.Rm_GetString("ValidatedEmployee0WorkSummaryOnDate1", "FR"), arg[1], arg[2]);
        var resourceStrInformationES = string.Format(time.track.logic.Shared.Rm_GetString("ValidatedEmployee0WorkSummaryOnDate1", "ES"), arg[1], arg[2]);
        TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", resourceStrInformation, resourceStrInformationEN, resourceStrInformationFR, resourceStrInformationES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
        // The database call gets only the identifier in arg[0] and the new flag.
        TimeTrackLogic.Logic.DbMethods.ChangeWorkResumeClosedToEmployeesState(arg[0], closedState);
        refreshData();

    }
}
