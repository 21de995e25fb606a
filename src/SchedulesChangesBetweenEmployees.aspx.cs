/*
 * Lets a user pick two employees and a date, shows the schedule each one has on that date, and
 * records a request to swap them. Page_Load checks access, and only on the first plain request
 * does it set the labels, write the audit entry and run LoadInitialData. The consult button runs
 * LoadSchedulesTime, which gets both employee ids from GetIdEmployees and fills two pairs of text
 * boxes through UpdateTextBox. ButtonChange_Click reads the schedule ids back from those text
 * boxes, so the consult step has to run before a change can send meaningful ids.
 */
using System;
using System.Data;

using DevExpress.Web;

using time.track.logic.Dtos;
using time.track.utils;

using time.track.logic;
using System.Linq;
using System.Web;
using Resources = time.track.logic.Resources;

public partial class Schedules_SchedulesChangesBetweenEmployees : BasePageExtended
{
    /// <summary>
    /// Kept in ASP.NET session state so the value survives postbacks and callbacks; Session.Add
    /// overwrites any earlier value under the same key.
    /// </summary>
    public string sessionIdSchedulesChange { get { return (string)Session["sessionIdSchedulesChange"]; } set { Session.Add("sessionIdSchedulesChange", value); } }
    public string sessionIdPrimarySchedule { get { return (string)Session["sessionIdPrimarySchedule"]; } set { Session.Add("sessionIdPrimarySchedule", value); } }

    /// <summary>
    /// Page instances are rebuilt on every request, so the table assigned in LoadInitialData lasts
    /// only for that first request.
    /// </summary>
    DataTable employees = new DataTable();

    protected void Page_Load(object sender, EventArgs e)
    {
        // If the access check fails, nothing else on the page is set up.
        if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalSchedulesChangesEmployees)) return;

        // Runs only on the first GET, so postbacks keep the chosen date and the filled text boxes
        // instead of resetting them.
        if (!IsCallback && !IsPostBack)
        {
            loadLanguageResources();
            AddViewPageAudit("ChangesInTheWorkPlan");
            LoadInitialData();
        }
    }

    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resources.Localization.Resx.Schedules, "Trocas entre Funcionários");
        SetActiveMenuItems("ParentSchedules", "SchedulesChangesBetweenEmployees");

        PageHeaderLabel.Text = "Trocas entre Funcionários";

        ASPxLabelDate.Text = Resources.Localization.Resx.Date + ":";

        ButtonSave.Text = Resources.Localization.Resx.Save;
    }

    private void LoadInitialData()
    {
        // For this role the first employee is always the logged-in user (see GetIdEmployees), so
        // the first selection tree and its label are hidden.
        if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
        {
            SelectionTree1.TreeDeps.Enabled = false;
            SelectionTree1.TreeDeps.Visible = false;
            ASPxLabelEmployee1.Visible = false;
            SelectionTree1.DdNodes.Visible = false;
        }

        sessionIdSchedulesChange = "0";
        sessionIdPrimarySchedule = "0";
        employees = TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees;

        ASPxDateEdit.Date = DateTime.Now;
    }

    /// <summary>
    /// A pair of empty strings means the selection was invalid and an alert has already been shown;
    /// callers must check both items before using them.
    /// </summary>
    private (string, string) GetIdEmployees()
    {
        string idEmployees1;
        if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
        {
            idEmployees1 = TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString();
        }
        else
        {

            var treeDto = SelectionTree1.GetFocusedNode();
            if (treeDto == null)
            {
                ShowAlertBox(Resources.Localization.Resx.YouMustSelectTheEmployeeYouWantToLook, "Error");
                return (string.Empty, string.Empty);
            }

            // The tree can focus a department node; an id that matches a department is rejected so
            // that only employee nodes are accepted.
            if (TimeTrackLogic.Logic.AuxiliarTables.Departments.Any(x => x.IdDepartment == treeDto.Id))
            {
                ShowAlertBox(Resources.Localization.Resx.YouMustSelectTheEmployeeYouWantToLook, "Error");
                return (string.Empty, string.Empty);
            }

            idEmployees1 = treeDto.Id.ToString();
        }

        var treeDto2 = SelectionTree2.GetFocusedNode();
        if (treeDto2 == null)
        {
            ShowAlertBox(Resources.Localization.Resx.YouMustSelectTheEmployeeYouWantToLook, "Error");
            return (string.Empty, string.Empty);
        }

        if (TimeTrackLogic.Logic.AuxiliarTables.Departments.Any(x => x.IdDepartment == treeDto2.Id))
        {
            ShowAlertBox(Resources.Localization.Resx.YouMustSelectTheEmployeeYouWantToLook, "Error");
            return (string.Empty, string.Empty);
        }
        
        var idEmployees2 = treeDto2.Id.ToString();

        return (idEmployees1, idEmployees2);
    }

    private void LoadSchedulesTime()
    {
        var (idEmployees1, idEmployees2) = GetIdEmployees();
        if (string.IsNullOrEmpty(idEmployees1) || string.IsNullOrEmpty(idEmployees2))
            return;

        // The boolean routes the result into the text boxes for employee 1 (true) or employee 2
        // (false).
        UpdateTextBox(idEmployees1, ASPxDateEdit.Date, true);
        UpdateTextBox(idEmployees2, ASPxDateEdit.Date, false);
    }

    /// <summary>
    /// A schedule change already recorded for the date takes precedence over the regular schedule.
    /// When neither is found, the text boxes are cleared.
    /// </summary>
    private void UpdateTextBox(string idEmployees, DateTime date, bool use1)
    {
        DataTable data;
        // A recorded schedule change for the date is looked up first; only the idScheduleAfter of
        // its first row is used to load the schedule.
        DataTable dataChange = TimeTrackLogic.Logic.DbMethods.GetEmployeeScheduleChangeFromDate(idEmployees, date);

        if (dataChange != null && dataChange.Rows.Count > 0)
        {
            data = TimeTrackLogic.Logic.DbMethods.GetSchedule(dataChange.Rows[0]["idScheduleAfter"].ToString());
        }
        else
        {
            data = TimeTrackLogic.Logic.DbMethods.GetEmployeeScheduleFromDate(idEmployees, date);
        }

        if (data != null && data.Rows.Count > 0)
        {
            if (use1)
            {
                ASPxTextBoxEmployee1IdSchedule.Text = data.Rows[0]["idSchedules"].ToString();
                ASPxTextBoxEmployee1Schedule.Text = data.Rows[0]["name"].ToString();
                return;
            }

            ASPxTextBoxEmployee2IdSchedule.Text = data.Rows[0]["idSchedules"].ToString();
            ASPxTextBoxEmployee2Schedule.Text = data.Rows[0]["name"].ToString();
        }
        else if (use1)
        {
            ASPxTextBoxEmployee1IdSchedule.Text = string.Empty;
            ASPxTextBoxEmployee1Schedule.Text = string.Empty;
        }
        else
        {
            ASPxTextBoxEmployee2IdSchedule.Text = string.Empty;
            ASPxTextBoxEmployee2Schedule.Text = string.Empty;
        }
    }

    /// <summary>
    /// Keeps only hours, minutes and seconds; for example 14:30:15.500 on any day becomes 14:30:15,
    /// dropping the date and the milliseconds.
    /// </summary>
    private TimeSpan convertDateTimeToTimeSpan(DateTime value)
    {
        return new TimeSpan(
                value.Hour, value.Minute, value.Second
            );
    }

    protected void ButtonAddSchedule_Click(object sender, EventArgs e)
    {
        Page.Response.Redirect("../Schedules/ScheduleDetails.aspx");
    }

    protected void ButtonChange_Click(object sender, EventArgs e)
    {
        var (idEmployee1, idEmployee2) = GetIdEmployees();
        if (string.IsNullOrEmpty(idEmployee1) || string.IsNullOrEmpty(idEmployee2))
            return;

        var date = ASPxDateEdit.Date;
        // Taken from the text boxes filled by the last consult, not looked up again, so they
        // reflect that consult's date and selection.
        var idScheduleBefore = ASPxTextBoxEmployee1IdSchedule.Text;
        var idScheduleAfter = ASPxTextBoxEmployee2IdSchedule.Text;

        // Users with the OnlyIsDataBool role get 0 and all others get 1; the same value is passed
        // for both of the last two parameters.
        var requiresValidation = TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool ? 0 : 1;

        var idUserChange = TimeTrackLogic.Logic.DbMethods.AddSchedulesChangesRequest(TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString(), idEmployee1, idEmployee2, idScheduleBefore, idScheduleAfter, date, requiresValidation, requiresValidation);


        // A negative id from the request call is treated as failure; zero or more counts as
        // success.
        if (idUserChange >= 0)
        {
            ShowAlertBox(Resources.Localization.Resx.ChangeWasSuccessful, "Success");
        }
        else
        {
            ShowAlertBox(Resources.Localization.Resx.ErrorMakeTheChange, "Error");
        }
    }

    protected void ButtonCancelar_Click(object sender, EventArgs e)
    {
        Page.Response.Redirect("~/Common/DashboardStack.aspx");
    }
    protected void ASPxButtonConsult_Click(object sender, EventArgs e)
    {
        LoadSchedulesTime();
    }
}
