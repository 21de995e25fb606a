/*
 * Lists task-management profiles in a DevExpress grid that is bound directly to the shared
 * in-memory list `AuxiliarTables.TaskManagementProfiles`, and lets the user add, rename and delete
 * them. Page_Load checks access first, then rebinds the grid on every request. Each grid insert,
 * update or delete handler writes to the database, applies the same change to the shared list,
 * cancels the grid's own data operation and rebinds. The Delete button removes all checked rows
 * the same way.
 */
using DevExpress.Web;
using DevExpress.Web.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using time.track.logic;
using time.track.logic.Resources.Localization;
using static time.track.utils.Shared;

public partial class TaskManagement_TaskManagementProfileList : BasePageExtended
{
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // When the access check fails, the method returns before the grid is bound; the `?.`
            // chain passes null if the licence or its flags are absent.
            if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalTaskManagementProfile, TimeTrackLogic?.fLicence?.ModuleTaskManagement)) return;

            // The audit entry and the localized texts are set only on the first GET, not on
            // postbacks or callbacks.
            if (!IsCallback && !IsPostBack)
            {
                AddViewPageAudit("Profile");
                loadLanguageResources();
            }

            // The grid is rebound on every request, including callbacks, so it always has a data
            // source when its edit handlers run.
            BindGridView();
        }
        catch (Exception ex) { Log.Error(ex.Message, ex); }
    }

    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resx.TaskManagement, Resx.Profile);
        SetActiveMenuItems("ParentTaskManagement", "TaskManagementProfileList");
        PageHeaderLabel.Text = Resx.Profile;

        ConfigureGridResources(ASPxGridView1);
    }

    private void BindGridView()
    {
        // The grid reads the shared list itself, so any Add or Remove on that list shows up at the
        // next bind.
        ASPxGridView1.DataSource = TimeTrackLogic.Logic.AuxiliarTables.TaskManagementProfiles;
        ASPxGridView1.DataBind();
    }

    protected void ASPxGridView1_RowInserting(object sender, ASPxDataInsertingEventArgs e)
    {
        // Name has no null guard here; RowValidating marks it as a required field.
        var newProfile = new time.track.logic.Dtos.TaskManagementProfileDto
        {
            Name = e.NewValues["Name"].ToString(),
        };

        // The database write comes first, so if it throws, the cached list is left unchanged.
        TimeTrackLogic.Logic.Database.AddTaskManagementProfileDto(newProfile);
        TimeTrackLogic.Logic.AuxiliarTables.TaskManagementProfiles.Add(newProfile);

        // Cancelling stops the grid from inserting into its data source itself, and CancelEdit
        // closes the edit form before the rebind.
        e.Cancel = true;
        ASPxGridView1.CancelEdit();
        BindGridView();
    }

    protected void ASPxGridView1_RowDeleting(object sender, ASPxDataDeletingEventArgs e)
    {
        var idToDelete = (Guid)e.Keys["IdTaskManagementProfile"];
        // An id that is not in the cached list skips the database delete, but the grid is still
        // rebound.
        var profileToDelete = TimeTrackLogic.Logic.AuxiliarTables.TaskManagementProfiles.FirstOrDefault(x => x.IdTaskManagementProfile == idToDelete);

        if (profileToDelete != null)
        {
            TimeTrackLogic.Logic.Database.DeleteTaskManagementProfileDto(idToDelete);
            TimeTrackLogic.Logic.AuxiliarTables.TaskManagementProfiles.Remove(profileToDelete);
        }

        e.Cancel = true;
        BindGridView();
    }

    protected void ASPxGridView1_RowUpdating(object sender, ASPxDataUpdatingEventArgs e)
    {
        var idToUpdate = (Guid)e.Keys["IdTaskManagementProfile"];
        var profileToUpdate = TimeTrackLogic.Logic.AuxiliarTables.TaskManagementProfiles.FirstOrDefault(x => x.IdTaskManagementProfile == idToUpdate);

        if (profileToUpdate != null)
        {
            // The cached object is changed before the database update, so the list shows the new
            // name even if that update throws.
            profileToUpdate.Name = e.NewValues["Name"].ToString();

            TimeTrackLogic.Logic.Database.UpdateTaskManagementProfileDto(profileToUpdate);
        }

        e.Cancel = true;
        ASPxGridView1.CancelEdit();
        BindGridView();
    }

    protected void ASPxGridView1_RowValidating(object sender, ASPxDataValidationEventArgs e)
    {
        // Name is the only field checked.
        ValidateRequiredFields((DevExpress.Web.ASPxGridView)sender, e, new string[] { "Name" });
    }

    protected void ASPxButtonDelete_Click(object sender, EventArgs e)
    {
        try
        {
            // The values come back as objects, so each one is parsed through ToString into a Guid
            // below.
            var selectedIds = ASPxGridView1.GetSelectedFieldValues("IdTaskManagementProfile");

            if (selectedIds.Count == 0)
            {
                ShowAlertBox(Resx.YouHaveToChooseALineToDelete, "Warning");
                return;
            }

            // Each id is deleted on its own, and an exception leaves earlier deletions in place
            // and skips the success alert.
            foreach (var id in selectedIds)
            {
                Guid idToDelete = Guid.Parse(id.ToString());
                var profileToDelete = TimeTrackLogic.Logic.AuxiliarTables.TaskManagementProfiles.FirstOrDefault(x => x.IdTaskManagementProfile == idToDelete);

                if (profileToDelete != null)
                {
                    TimeTrackLogic.Logic.Database.DeleteTaskManagementProfileDto(idToDelete);
                    TimeTrackLogic.Logic.AuxiliarTables.TaskManagementProfiles.Remove(profileToDelete);
                }
            }

            // The success message is shown even when some selected ids were not found in the
            // cached list.
            ShowAlertBox(String.Format(Resx.DeletedSuccessfullyPersonalized, Resx.Profile), "Success");
            BindGridView();
        }
        catch (Exception err)
        {
            Log.Error("Error delete! ", err);
        }
    }
}
