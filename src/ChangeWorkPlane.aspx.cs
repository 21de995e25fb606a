/*
 * Lets a user look up the schedule in force for an employee on a date and save a request to
 * replace it with another enabled schedule. The employee is the logged-in user for the role
 * flagged OnlyIsDataBool; otherwise it is the focused employee node of the selection tree. Consult
 * fills the read-only old-schedule box and the hidden old id. Save looks up the base schedule and
 * change record ids again into session state, then deletes, updates or inserts the change record.
 * Each update or insert writes a four-language system audit before the database call.
 */
using DevExpress.Web;
using System;
using System.Data;
using System.Linq;
using System.Web.UI;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using static time.track.utils.Shared;

public partial class Schedules_ChangeWorkPlane : BasePageExtended
{
    /// <summary>
    /// Id of the change record found for the current employee and date, kept in session state
    /// across postbacks. "0" means none, which makes a save insert a record instead of updating
    /// one.
    /// </summary>
    public string sessionIdSchedulesChange { get { return (string)Session["sessionIdSchedulesChange"]; } set { Session.Add("sessionIdSchedulesChange", value); } }
    /// <summary>
    /// Id of the base schedule found for the current employee and date, or "0" when none. A save
    /// that selects this id while a change record exists deletes that record instead of storing a
    /// new one.
    /// </summary>
    public string sessionIdPrimarySchedule { get { return (string)Session["sessionIdPrimarySchedule"]; } set { Session.Add("sessionIdPrimarySchedule", value); } }

    /// <summary>
    /// A failed access check returns before any control is filled. Labels are set on every request;
    /// the audit, initial data and locking the old-schedule box happen only on the first request,
    /// not on postbacks or callbacks.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalChangeWorkPlan))
        {
            return;
        }
        loadLanguageResources();
        if (!IsCallback && !IsPostBack)
        {
            AddViewPageAudit("ChangesInTheWorkPlan");
            LoadInitialData();
            ASPxTextBoxOldSchedule.Enabled = false;
        }
    }

    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resx.Schedules, "Pedido trocas de horário");
        SetActiveMenuItems("ParentSchedules", "ChangeWorkPlane");
        PageHeaderLabel.Text = "Pedido trocas de horário";
        ASPxLabelEmployee.Text = Resx.Employee + ":";
        ASPxLabelDate.Text = Resx.Date + ":";
        Label12.Text = Resx.Alteration;
        ASPxLabelOldSchedule.Text = Resx.OldDailyPlan;
        ASPxLabelNewSchedule.Text = Resx.NewDailyPlan;
        ButtonSave.Text = Resx.Save;
        ButtonBack.Text = Resx.Cancel;
    }

    private void LoadInitialData()
    {
        // Users with this role act only on themselves. The tree and its label are hidden, and
        // LoadSchedulesTime and ButtonChange_Click use the logged-in employee's own id.
        if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
        {
            SelectionTree.TreeDeps.Enabled = false;
            SelectionTree.TreeDeps.Visible = false;
            ASPxLabelEmployee.Visible = false;
            SelectionTree.DdNodes.Visible = false;
        }
        // Both session ids start at "0", the value the rest of the page reads as no record found.
        sessionIdSchedulesChange = "0";
        sessionIdPrimarySchedule = "0";

        // The value field is the schedule id, which ButtonChange_Click reads back as the new
        // schedule id. The text is the name shown in the list and written into the audit text.
        ASPxComboBoxNewSchedule.ValueField = "IdSchedules";
        ASPxComboBoxNewSchedule.TextField = "Name";
        ASPxComboBoxNewSchedule.DataSource = TimeTrackLogic.Logic.EmployeeDetails.ScheduleEnabledList;
        ASPxComboBoxNewSchedule.DataBind();
    }

    /// <summary>
    /// Returns without touching the boxes when no employee can be resolved, so any earlier result
    /// stays on screen.
    /// </summary>
    private void LoadSchedulesTime()
    {
        string selectedIdEmp;
        if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
        {
            selectedIdEmp = TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString();
        }
        else
        {
            TreeDto node = SelectionTree.GetFocusedNode();
            if (node == null)
            {
                ShowAlertBox(Resx.YouMustSelectTheEmployeeYouWantToLook, "Error");
                return;
            }
            else
            {
                // A focused node whose id matches a department is not an employee, so it is
                // refused with the same message as having no node selected.
                if (TimeTrackLogic.Logic.AuxiliarTables.Departments.Any(x => x.IdDepartment == node.Id))
                {
                    ShowAlertBox(Resx.YouMustSelectTheEmployeeYouWantToLook, "Error");
                    return;
                }
                else
                {
                    selectedIdEmp = node.Id.ToString();
                }
            }
        }

        DateTime selectedDate = ASPxDateEdit1.Date;
        // The old-schedule fields are reset before each lookup. A date with no base schedule must
        // not keep the values from an earlier query.
        ASPxTextBoxOldSchedule.Text = string.Empty;
        tbIdOldSchedule.Text = string.Empty;
        LookUpScheduleIds(selectedIdEmp, selectedDate, out DataTable dbSchedule, out DataTable dbScheduleChange);
        // When a change record exists, the schedule it changes to replaces the base schedule read
        // by LookUpScheduleIds, so the old schedule shown is the one currently in force. Example:
        // base schedule A with a change record pointing to B shows B's name, and B's id goes into
        // the hidden box.
        if (dbScheduleChange != null && dbScheduleChange.Rows.Count != 0)
        {
            dbSchedule = TimeTrackLogic.Logic.DbMethods.GetSchedule(dbScheduleChange.Rows[0]["idScheduleAfter"].ToString());
        }
        if (dbSchedule != null && dbSchedule.Rows.Count > 0)
        {
            // Only the first row is used when the query returns several.
            string idSchedule = dbSchedule.Rows[0]["idSchedules"].ToString();
            // Throws if idSchedules is not in Guid format. If the schedule is not in the cached
            // list, both text boxes stay empty.
            var storedSchedule = TimeTrackLogic.Logic.AuxiliarTables.Schedules.FirstOrDefault(x => x.IdSchedules == new Guid(idSchedule));
            if (storedSchedule != null)
            {
                ASPxTextBoxOldSchedule.Text = storedSchedule.Name;
                tbIdOldSchedule.Text = idSchedule;
            }
            // This fixed id adds a warning on top of the normal fill. The boxes are still set when
            // the id is in the cached list.
            if (idSchedule == "0c4ee874-5dfc-4f9d-8b8f-be71e65fb8af")
            {
                ShowAlertBox(Resx.TheEmployeeHasNoScheduledForTheSelectedDay, "Warning");
            }
        }
    }

    /// <summary>
    /// Reads the employee's base schedule and change record for the date into
    /// sessionIdPrimarySchedule and sessionIdSchedulesChange, each "0" when there is none. The
    /// change record's id is kept so that saving updates this record instead of adding a second
    /// one for the same date.
    /// </summary>
    private void LookUpScheduleIds(string idEmployee, DateTime date, out DataTable dbSchedule, out DataTable dbScheduleChange)
    {
        // Both ids are reset before querying, so a missing row leaves "0" rather than an id from
        // an earlier employee or date.
        sessionIdPrimarySchedule = "0";
        sessionIdSchedulesChange = "0";
        dbSchedule = TimeTrackLogic.Logic.DbMethods.GetEmployeeScheduleFromDate(idEmployee, date);
        if (dbSchedule != null && dbSchedule.Rows.Count > 0)
        {
            sessionIdPrimarySchedule = dbSchedule.Rows[0]["idSchedules"].ToString();
        }
        dbScheduleChange = TimeTrackLogic.Logic.DbMethods.GetEmployeeScheduleChangeFromDate(idEmployee, date);
        if (dbScheduleChange != null && dbScheduleChange.Rows.Count != 0)
        {
            sessionIdSchedulesChange = dbScheduleChange.Rows[0]["idSchedulesChange"].ToString();
        }
    }

    protected void ButtonAddSchedule_Click(object sender, EventArgs e)
    {
        Page.Response.Redirect("../Schedules/ScheduleDetails.aspx");
    }

    /// <summary>
    /// Saves the change request for the selected employee and date. It updates the change record
    /// found for that employee and date, or inserts a new one when there is none.
    /// </summary>
    protected void ButtonChange_Click(object sender, EventArgs e)
    {
        string selectedIdEmp;
        string selectedEmpName;
        // Same employee resolution as LoadSchedulesTime, plus the name that goes into the audit
        // text.
        if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
        {
            selectedIdEmp = TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString();
            selectedEmpName = TimeTrackLogic.Logic.EmployeeDetails.Employee.Name;
        }
        else
        {
            TreeDto node = this.SelectionTree.GetFocusedNode();
            if (node == null)
            {
                ShowAlertBox(Resx.YouMustSelectTheEmployeeYouWantToLook, "Error");
                return;
            }
            else
            {
                if (TimeTrackLogic.Logic.AuxiliarTables.Departments.Any(x => x.IdDepartment == node.Id))
                {
                    ShowAlertBox(Resx.YouMustSelectTheEmployeeYouWantToLook, "Error");
                    return;
                }
                else
                {
                    selectedIdEmp = node.Id.ToString();
                    selectedEmpName = node.Name;
                }
            }
        }

        DateTime selectedDate = ASPxDateEdit1.Date;

        // The ids are looked up again for the employee and date being saved.
        LookUpScheduleIds(selectedIdEmp, selectedDate, out _, out _);

        string oldIdSchedule;
        try
        {
            // This is the id filled by the last consult, not one looked up for the date being
            // saved. It is empty if no consult ran or the last one found no cached schedule, and
            // the empty string is then stored as the old id. Any exception while reading it ends
            // the save with no message.
            oldIdSchedule = (tbIdOldSchedule).Text;
        }
        catch (Exception)
        {
            return;
        }
        // Shows an error and returns if no new schedule is selected in the combo box.
        if (ASPxComboBoxNewSchedule.SelectedItem == null)
        {
            ShowAlertBox(Resx.ErrorMakeTheChange, "Error");
            return;
        }
        // Compared as a string with sessionIdPrimarySchedule below. If it matches but no change
        // record exists, the code falls through and inserts a change record that points to the
        // base schedule.
        string newIdSchedule = ((ASPxComboBoxNewSchedule.SelectedItem.Value).ToString());

        // The base schedule was chosen again while a change record exists, so that record is
        // deleted and the method returns without updating or inserting.
        if (newIdSchedule == sessionIdPrimarySchedule && sessionIdSchedulesChange != "0")
        {
            //Existe um registo de alteração, este será apagado já que estamos a pedir pra voltar pro horário base
            _ = TimeTrackLogic.Logic.DbMethods.DelSchedulesChanges(sessionIdSchedulesChange);
            // Keeps the session id in step with the deleted record until the next lookup.
            sessionIdSchedulesChange = "0";
            ShowAlertBox(Resx.ChangeWasSuccessful, "Success");
            return;
        }

        int confirmed;
        // Requests from users of the OnlyIsDataBool role are stored with confirmed 0; requests for
        // an employee picked from the tree are stored with confirmed 1.
        if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
        {
            confirmed = 0;
        }
        else
        {
            confirmed = 1;
        }

        // The choice between update and insert depends on the ids looked up above for the
        // employee and date being saved.
        if (sessionIdSchedulesChange != "0")
        {
            //Update
            var actionString = string.Format(Shared.Rm_GetString("ChangedEmployeeWorkPlan0OnDate1To2", "PT"),
                selectedEmpName, selectedDate.ToString("yyyy-MM-dd"), ASPxComboBoxNewSchedule.SelectedItem.Text);
            var _actionString = string.Format(Shared.Rm_GetString("ChangedEmployeeWorkPlan0OnDate1To2", "EN"),
                selectedEmpName, selectedDate.ToString("yyyy-MM-dd"), ASPxComboBoxNewSchedule.SelectedItem.Text);
            var actionStringfr = string.Format(Shared.Rm_GetString("ChangedEmployeeWorkPlan0OnDate1To2", "FR"),
                selectedEmpName, selectedDate.ToString("yyyy-MM-dd"), ASPxComboBoxNewSchedule.SelectedItem.Text);
            var actionStringes = string.Format(Shared.Rm_GetString("ChangedEmployeeWorkPlan0OnDate1To2", "ES"),
                selectedEmpName, selectedDate.ToString("yyyy-MM-dd"), ASPxComboBoxNewSchedule.SelectedItem.Text);
            // The audit is written before UpdateSchedulesChanges runs, so it is recorded even when
            // the update then fails. The update and insert branches pass different fixed audit
            // ids.
            TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b857", actionString, _actionString, actionStringfr, actionStringes, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
            // A return of 0 means success; any other value shows the error message. The
            // description argument is an empty string in both branches.
            int result = TimeTrackLogic.Logic.DbMethods.UpdateSchedulesChanges(sessionIdSchedulesChange, selectedDate, selectedIdEmp, newIdSchedule, oldIdSchedule, string.Empty, confirmed);

            if (result == 0)
            {
                ShowAlertBox(Resx.ChangeWasSuccessful, "Success");
            }
            else
            {
                ShowAlertBox(Resx.ErrorMakeTheChange, "Error");
            }
        }
        else
        {
            //Insert
            var actionString = string.Format(Shared.Rm_GetString("ChangedEmployeeWorkPlan0OnDate1To2", "PT"),
                selectedEmpName, selectedDate.ToString("yyyy-MM-dd"), ASPxComboBoxNewSchedule.SelectedItem.Text);
            var _actionString = string.Format(Shared.Rm_GetString("ChangedEmployeeWorkPlan0OnDate1To2", "EN"),
                selectedEmpName, selectedDate.ToString("yyyy-MM-dd"), ASPxComboBoxNewSchedule.SelectedItem.Text);
            var actionStringfr = string.Format(Shared.Rm_GetString("ChangedEmployeeWorkPlan0OnDate1To2", "FR"),
                selectedEmpName, selectedDate.ToString("yyyy-MM-dd"), ASPxComboBoxNewSchedule.SelectedItem.Text);
            var actionStringes = string.Format(Shared.Rm_GetString("ChangedEmployeeWorkPlan0OnDate1To2", "ES"),
                selectedEmpName, selectedDate.ToString("yyyy-MM-dd"), ASPxComboBoxNewSchedule.SelectedItem.Text);
            // Same audit text as the update branch, under the insert branch's own audit id. It is
            // also written before the database call.
            TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b855", actionString, _actionString, actionStringfr, actionStringes, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
            // Only "-1" is treated as failure; any other returned string counts as success.
            string result = TimeTrackLogic.Logic.DbMethods.addSchedulesChanges(selectedDate, selectedIdEmp, newIdSchedule, oldIdSchedule, string.Empty, confirmed);

            if (result != "-1")
            {
                ShowAlertBox(Resx.ChangeWasSuccessful, "Success");
            }
            else
            {
                ShowAlertBox(Resx.ErrorMakeTheChange, "Error");
            }
        }
    }

    protected void ButtonCancelar_Click(object sender, EventArgs e)
    {
        Page.Response.Redirect("~/Common/DashboardStack.aspx");
    }

    /// <summary>
    /// Consult must run before save so that the hidden old id and the displayed name match the
    /// employee and date being saved.
    /// </summary>
    protected void ASPxButtonConsult_Click(object sender, EventArgs e)
    {
        LoadSchedulesTime();
    }
}
