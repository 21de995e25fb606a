/*
 * Lets a user review, edit, approve and delete the task movements of the record whose id arrives
 * in the query string. The list can be filtered by a date range and two option checkboxes. The
 * first load reads the id, hides controls the user has no function for, restores the saved date
 * filters and fetches the rows through RefreshData. Later callbacks and postbacks rebind the table
 * that the last RefreshData stored in dtTaskManagementSectorsValidationEdit. Every change goes to
 * the database and is followed by RefreshData, so the grid and that stored table always come from
 * a fresh query.
 */
using DevExpress.Web;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Web.UI.WebControls;
using time.track.logic;
using time.track.logic.Resources.Localization;
using static time.track.utils.Shared;

public partial class TaskManagementSectorsValidationEdit : BasePageExtended
{
    /// <summary>
    /// Localized confirmation texts for deleting, set in loadLanguageResources and public so the
    /// markup can read them.
    /// </summary>
    public string delete;
    public string yes;
    public string no;

    protected System.Web.UI.UpdatePanel UpdatePanel1;
    protected ASPxImage PageHeaderImage;
    protected ASPxLabel PageHeaderLabel;
    protected ASPxLabel ASPxLabelStartDate;
    protected ASPxDateEdit ASPxDateEditStartDate;
    protected ASPxLabel ASPxLabelEndDate;
    protected ASPxDateEdit ASPxDateEditEndDate;
    protected ASPxCheckBox ASPxCheckBoxShowApproved;
    protected ASPxCheckBox ASPxCheckBoxShowAll;
    protected ASPxGridView gridExceptionList;
    protected ASPxButton ASPxButtonApproveSelected;
    protected ASPxButton ASPxButtonDeleteSelected;

    /// <summary>
    /// Confirmation questions for the approve-selected and delete-selected buttons, filled from
    /// resources on every request.
    /// </summary>
    protected string questionApprove = "";
    protected string questionDelete = "";

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalTaskManagementTaskManagementSectorsValidationEdit, TimeTrackLogic?.fLicence?.ModuleTaskManagement))
        {
            return;
        }

        loadLanguageResources();

        EditTask = false;

        if (!IsCallback && !IsPostBack)
        {
            AddViewPageAudit("Treating");
            // Cleared first, so an id left from an earlier visit is not reused when the query
            // string has none; an empty id sends the user back to the list page.
            idTaskManagementSectorsValidationEdit = string.Empty;
            if (Request.QueryString["id"] != null)
            {
                idTaskManagementSectorsValidationEdit = Request.QueryString["id"];
            }

            if (string.IsNullOrEmpty(idTaskManagementSectorsValidationEdit))
            {
                Response.Redirect("~/TaskManagement/TaskManagementSectorsValidation.aspx");
            }

            LoadInitialData();
            RefreshData();
        }

        // Callbacks and postbacks do not query again here. They rebind the table from the last
        // RefreshData, so the grid has rows to match against its events.
        if (IsCallback || IsPostBack)
        {
            gridExceptionList.DataSource = dtTaskManagementSectorsValidationEdit;
            gridExceptionList.DataBind();
        }
    }

    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resx.TaskManagement, "Folha de Aprovação de Tarefas");
        SetActiveMenuItems("ParentTaskManagement", "TaskManagementSectorsValidation");

        ConfigureGridResources(gridExceptionList, Oids.idFunctionstimetrackPortalTaskManagementTaskManagementSectorsValidationEditEdit, Oids.idFunctionstimetrackPortalTaskManagementTaskManagementSectorsValidationEditDelete, null, null);

        PageHeaderLabel.Text = "Folha de Aprovação de Tarefas";
        questionApprove = Resx.WantApproveSelectedRecords;
        questionDelete = Resx.WantDeleteSelectedRecords;
        delete = Resx.DeleteQuestion;
        yes = Resx.Confirm;
        no = Resx.Cancel;
    }

    private void LoadInitialData()
    {
        // Each control is hidden when the user lacks its function. The event handlers check the
        // same functions again, so a hidden control is not the only guard.
        if (!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalTaskManagementTaskManagementSectorsValidationEditOptions))
        {
            ASPxCheckBoxShowApproved.Visible = false;
            ASPxCheckBoxShowAll.Visible = false;
        }

        if (!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalTaskManagementTaskManagementSectorsValidationEditEdit))
        {
            ASPxButtonApproveSelected.Visible = false;
        }

        if (!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalTaskManagementTaskManagementSectorsValidationEditDelete))
        {
            ASPxButtonDeleteSelected.Visible = false;
        }

        // Restores the date filters saved in the employee details, which RefreshData writes back,
        // so the range is kept between visits.
        ASPxDateEditStartDate.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
        ASPxDateEditEndDate.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;
        dtTaskManagementSectorsValidationEdit = new DataTable();
    }

    protected void RefreshData()
    {
        try
        {
            // Saves the current range into the employee details before querying, so the next first
            // load starts with the same dates.
            TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters = ASPxDateEditStartDate.Date;
            TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters = ASPxDateEditEndDate.Date;

            // Asks for the movements of this record within the range. The two checkbox states
            // widen the result to approved rows or all rows, and the same table is kept for
            // rebinding and for RowUpdating lookups.
            dtTaskManagementSectorsValidationEdit = TimeTrackLogic.Logic.DbMethods
                .GetTaskManagementEmployeesOrMachinesMovements(
                    idTaskManagementSectorsValidationEdit,
                    ASPxCheckBoxShowApproved.Checked,
                    ASPxCheckBoxShowAll.Checked,
                    ASPxDateEditStartDate.Date,
                    ASPxDateEditEndDate.Date);

            gridExceptionList.Visible = true;
            gridExceptionList.DataSource = dtTaskManagementSectorsValidationEdit;
            gridExceptionList.DataBind();

            // In demo mode the rows may ignore the filters, so the user is told after each
            // refresh.
            if (TimeTrackLogic.Logic.Parameters.ParametersDto.PortalUseDemo)
            {
                ShowAlertBox(Resx.PortalInDemoModeTheDataPresentedMayNotComplyWithTheFiltersApplied, "Info");
            }
        }
        catch (Exception exc)
        {
            Log.Error("", exc);
        }
    }

    protected void gridExceptionList_HtmlRowCreated(object sender, ASPxGridViewTableRowEventArgs e)
    {
        // Only real data rows with a valid index are coloured; header, group and footer rows are
        // skipped.
        if (e.RowType != GridViewRowType.Data || e.VisibleIndex < 0)
        {
            return;
        }

        try
        {
            DataRow dataRow = (sender as ASPxGridView)?.GetDataRow(e.VisibleIndex);
            if (dataRow == null)
            {
                return;
            }

            // Rows with fewer than eight normal hours get red text in every cell. For example, a
            // normalHours of 07:30 gives Hour 7 and turns red, while 08:00 stays unchanged. A
            // value that does not parse leaves the row as it is.
            if (DateTime.TryParse(dataRow["normalHours"]?.ToString(), out DateTime normalHours) && normalHours.Hour < 8)
            {
                string colorHtml = ColorTranslator.ToHtml(Color.Red);
                foreach (TableCell cell in e.Row.Cells)
                {
                    cell.Style["color"] = colorHtml;
                }
            }
        }
        catch (Exception exc)
        {
            Log.Error(new StackTrace(exc, true).GetFrame(0).GetFileLineNumber() + " ", exc);
        }
    }

    protected void gridExceptionList_RowUpdating(object sender, DevExpress.Web.Data.ASPxDataUpdatingEventArgs e)
    {
        // Leaves edit mode and cancels the grid's own update, because the database is written
        // below and the rows are reloaded by RefreshData.
        gridExceptionList.CancelEdit();
        e.Cancel = true;

        if (!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalTaskManagementTaskManagementSectorsValidationEditEdit))
        {
            return;
        }

        try
        {
            // Finds the edited row in the stored table by its key, so unedited fields keep their
            // stored values.
            string idTaskManagementEmployeesOrMachinesMovements = e.Keys["idTaskManagementEmployeesOrMachinesMovements"].ToString();
            DataRow[] rows = dtTaskManagementSectorsValidationEdit.Select($"idTaskManagementEmployeesOrMachinesMovements = '{idTaskManagementEmployeesOrMachinesMovements}'");

            if (rows != null && rows.Length > 0)
            {
                DataRow row = rows[0];

                // Each time field keeps the stored date and takes the new time only when it
                // changed and parses. Editing startTime to 09:15 keeps the day of startDate and
                // sets 09:15:00.
                DateTime startDate = UpdateDateTimeField(Convert.ToDateTime(row["startDate"]), "startTime", e);
                DateTime endDate = UpdateDateTimeField(Convert.ToDateTime(row["endDate"]), "endTime", e);
                DateTime extraHours = UpdateDateTimeField(Convert.ToDateTime(row["extraHours"]), "extraHoursTime", e);
                DateTime breakHours = UpdateDateTimeField(Convert.ToDateTime(row["breakHours"]), "breakHoursTime", e);
                DateTime driveHours = UpdateDateTimeField(Convert.ToDateTime(row["driveHours"]), "driveHoursTime", e);
                string observations = row["observations"].ToString();
                bool approved = Convert.ToBoolean(row["approved"].ToString());

                // A cleared observations cell arrives as null. Turning it into an empty string
                // lets the ToString comparison below work and saves the field as empty.
                if (e.NewValues["observations"] == null)
                {
                    e.NewValues["observations"] = "";
                }
                if (e.OldValues["observations"].ToString() != e.NewValues["observations"].ToString())
                {
                    observations = e.NewValues["observations"].ToString();
                }

                // Approval changes only when the grid value differs from the old one; otherwise
                // the stored value is kept.
                if (e.OldValues["approved"].ToString() != e.NewValues["approved"].ToString())
                {
                    approved = Convert.ToBoolean(e.NewValues["approved"]);
                }

                // Normal hours are the span from start to end minus the time of day of the extra
                // and break values. For example, 08:00 to 17:30 minus 01:00 extra and 00:30 break
                // gives 8:00.
                TimeSpan totalWorked = (endDate - startDate)
                    .Subtract(new TimeSpan(extraHours.Hour, extraHours.Minute, extraHours.Second))
                    .Subtract(new TimeSpan(breakHours.Hour, breakHours.Minute, breakHours.Second));

                // A negative result, for example when breaks exceed the worked span, is saved as
                // zero.
                if (totalWorked.TotalHours < 0)
                {
                    totalWorked = new TimeSpan();
                }

                // The update takes a DateTime, so the year, month and day are fixed and only the
                // hour, minute and second carry the computed normal hours.
                DateTime normalHours = new DateTime(2000, 1, 1, totalWorked.Hours, totalWorked.Minutes, totalWorked.Seconds);

                TimeTrackLogic.Logic.DbMethods.UpdateTaskManagementEmployeesOrMachinesMovementsValidation(
                    idTaskManagementEmployeesOrMachinesMovements,
                    startDate,
                    endDate,
                    normalHours,
                    extraHours,
                    breakHours,
                    driveHours,
                    observations,
                    approved);

                RefreshData();
            }
        }
        catch (Exception exc)
        {
            Log.Error(new StackTrace(exc, true).GetFrame(0).GetFileLineNumber() + " gridExceptionList_RowUpdating: " + exc.Message, exc);
        }
    }

    /// <summary>
    /// Returns originalDate unchanged unless the field was edited and its new text parses as a
    /// TimeSpan. In that case it returns the same calendar day with the new hours, minutes and
    /// seconds; seconds of the old time are not kept.
    /// </summary>
    private DateTime UpdateDateTimeField(DateTime originalDate, string fieldName, DevExpress.Web.Data.ASPxDataUpdatingEventArgs e)
    {
        if (e.OldValues[fieldName].ToString() != e.NewValues[fieldName].ToString() && TimeSpan.TryParse(e.NewValues[fieldName].ToString(), out TimeSpan time))
        {
            return new DateTime(originalDate.Year, originalDate.Month, originalDate.Day, time.Hours, time.Minutes, time.Seconds);
        }
        return originalDate;
    }

    protected void ASPxCheckBoxShowApproved_CheckedChanged(object sender, EventArgs e)
    {
        RefreshData();
    }

    protected void ASPxCheckBoxShowAll_CheckedChanged(object sender, EventArgs e)
    {
        RefreshData();
    }

    protected void ImageButtonDelete_Command(object sender, CommandEventArgs e)
    {
        if (!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalTaskManagementTaskManagementSectorsValidationEditDelete))
        {
            return;
        }

        TimeTrackLogic.Logic.DbMethods.DeleteTaskManagementEmployeesOrMachinesMovementsById(e.CommandArgument.ToString());
        RefreshData();
    }

    protected void ASPxButtonDeleteSelected_Click(object sender, EventArgs e)
    {
        ApproveOrDelete(true);
    }

    protected void ASPxButtonApproveSelected_Click(object sender, EventArgs e)
    {
        ApproveOrDelete(false);
    }

    private void ApproveOrDelete(bool delete)
    {
        // Deleting needs the delete function and approving needs the edit function, the same
        // functions that decide whether the two buttons are visible.
        Guid requiredFunction = delete
            ? Oids.idFunctionstimetrackPortalTaskManagementTaskManagementSectorsValidationEditDelete
            : Oids.idFunctionstimetrackPortalTaskManagementTaskManagementSectorsValidationEditEdit;

        if (!TimeTrackLogic.Logic.FunctionExists(requiredFunction))
        {
            return;
        }

        // Reads the key field of every selected row; an empty selection stops with a warning and
        // changes nothing.
        List<object> selectedIds = gridExceptionList.GetSelectedFieldValues("idTaskManagementEmployeesOrMachinesMovements");

        if (selectedIds.Count == 0)
        {
            ShowAlertBox(Resx.PleaseSelectAtLeastOneLine, "Warning");
            return;
        }

        // Each selected id is deleted or marked approved one call at a time, and the grid is
        // refreshed once after the loop.
        foreach (var id in selectedIds)
        {
            if (delete)
            {
                TimeTrackLogic.Logic.DbMethods.DeleteTaskManagementEmployeesOrMachinesMovementsById(id.ToString());
            }
            else
            {
                TimeTrackLogic.Logic.DbMethods.UpdateTaskManagementEmployeesOrMachinesMovementsApproved(id.ToString(), true);
            }
        }

        RefreshData();
    }

    protected void ASPxDateEdit_DateChanged(object sender, EventArgs e)
    {
        RefreshData();
    }
}
