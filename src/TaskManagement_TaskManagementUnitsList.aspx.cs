/*
 * Manages the task management units in a grid where users can insert, rename and delete units,
 * including a bulk delete of the selected rows. The grid is bound on every request to the
 * in-memory TaskManagementUnits list. Each handler writes to the database, changes that list the
 * same way, cancels the grid's own data operation and rebinds, so the list and the grid show what
 * was saved.
 */
using DevExpress.Web;
using DevExpress.Web.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using static time.track.utils.Shared;

public class TaskManagement_TaskManagementUnitsList : BasePageExtended
{
    protected System.Web.UI.UpdatePanel UpdatePanel1;
    protected ASPxImage PageHeaderImage;
    protected ASPxLabel PageHeaderLabel;
    protected ASPxGridView ASPxGridView1;
    protected GridViewCommandColumnCustomButton deleteButton;
    protected GenericExport btnExport;
    protected ASPxButton ASPxButtonDelete;

    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalTaskManagementUnits, TimeTrackLogic?.fLicence?.ModuleTaskManagement))
            {
                return;
            }

            if (!IsCallback && !IsPostBack)
            {
                AddViewPageAudit("Units");
                loadLanguageResources();
            }

            // Binds on every request, including callbacks, so the grid always has the current list
            // to match keys and selections against.
            BindGridView();
        }
        catch (Exception ex)
        {
            Log.Error(ex.Message, ex);
        }
    }

    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resx.TaskManagement, Resx.Units);
        SetActiveMenuItems("ParentTaskManagement", "Units");

        PageHeaderLabel.Text = Resx.Units;

        ConfigureGridResources(ASPxGridView1, null, null, null, null);
    }

    private void BindGridView()
    {
        ASPxGridView1.DataSource = TimeTrackLogic.Logic.AuxiliarTables.TaskManagementUnits;
        ASPxGridView1.DataBind();
    }

    protected void ASPxGridView1_RowInserting(object sender, ASPxDataInsertingEventArgs e)
    {
        // Only the name is taken from the grid. The same object is saved and then added to the
        // in-memory list, so both stay in step.
        var dtRow = new TaskManagementUnitDto
        {
            Name = e.NewValues["Name"].ToString()
        };

        TimeTrackLogic.Logic.Database.AddTaskManagementUnitDto(dtRow);
        TimeTrackLogic.Logic.AuxiliarTables.TaskManagementUnits.Add(dtRow);

        // Cancelling stops the grid from trying to insert into its data source itself, since the
        // insert is already done above.
        e.Cancel = true;
        ASPxGridView1.CancelEdit();
        BindGridView();
    }

    protected void ASPxGridView1_RowDeleting(object sender, ASPxDataDeletingEventArgs e)
    {
        var idToDelete = (Guid)e.Keys["IdTaskManagementUnits"];
        var itemToRemove = TimeTrackLogic.Logic.AuxiliarTables.TaskManagementUnits.FirstOrDefault(x => x.IdTaskManagementUnits == idToDelete);

        // A key that is no longer in the in-memory list is skipped, and the database is not
        // touched for it.
        if (itemToRemove != null)
        {
            TimeTrackLogic.Logic.Database.DeleteTaskManagementUnitDto(idToDelete);
            TimeTrackLogic.Logic.AuxiliarTables.TaskManagementUnits.Remove(itemToRemove);
        }

        // The delete was handled above, so the grid's own delete is cancelled and the list is
        // rebound.
        e.Cancel = true;
        BindGridView();
    }

    protected void ASPxGridView1_RowUpdating(object sender, ASPxDataUpdatingEventArgs e)
    {
        var idToUpdate = (Guid)e.Keys["IdTaskManagementUnits"];
        var dtTaskManagementUnit = TimeTrackLogic.Logic.AuxiliarTables.TaskManagementUnits.FirstOrDefault(x => x.IdTaskManagementUnits == idToUpdate);

        if (dtTaskManagementUnit != null)
        {
            dtTaskManagementUnit.Name = e.NewValues["Name"].ToString();
            TimeTrackLogic.Logic.Database.UpdateTaskManagementUnitDto(dtTaskManagementUnit);
        }

        e.Cancel = true;
        ASPxGridView1.CancelEdit();
        BindGridView();
    }

    protected void ASPxGridView1_RowValidating(object sender, ASPxDataValidationEventArgs e)
    {
        // Blocks insert and update when Name is empty, showing the given required-field message.
        ValidateRequiredFields((ASPxGridView)sender, e, new[] { "Name" }, "Campo obrigatório");
    }

    protected void ASPxButtonDelete_Click(object sender, EventArgs e)
    {
        try
        {
            List<object> selectedIds = ASPxGridView1.GetSelectedFieldValues("IdTaskManagementUnits");

            if (selectedIds.Count == 0)
            {
                ShowAlertBox(Resx.YouHaveToChooseALineToDelete, "Warning");
                return;
            }

            foreach (var selectedId in selectedIds)
            {
                // Each selected key is parsed as a Guid. A value that does not parse throws, the
                // catch logs it, and any rows already deleted stay deleted.
                var idToDelete = Guid.Parse(selectedId.ToString());
                var itemToRemove = TimeTrackLogic.Logic.AuxiliarTables.TaskManagementUnits.FirstOrDefault(x => x.IdTaskManagementUnits == idToDelete);

                if (itemToRemove != null)
                {
                    TimeTrackLogic.Logic.Database.DeleteTaskManagementUnitDto(idToDelete);
                    TimeTrackLogic.Logic.AuxiliarTables.TaskManagementUnits.Remove(itemToRemove);
                }
            }

            ShowAlertBox(string.Format(Resx.DeletedSuccessfullyPersonalized, Resx.Units), "Success");
            BindGridView();
        }
        catch (Exception ex)
        {
            Log.Error("Error delete! ", ex);
        }
    }
}
