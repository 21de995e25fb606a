/*
 * Maintains the aptitude exam lookup table through an editable grid bound to the shared in-memory
 * list TimeTrackLogic.Logic.AuxiliarTables.AptitudeExams. Each insert, update and delete writes to
 * the database, applies the same change to that list, cancels the grid's own data operation and
 * rebinds. This keeps list and database in step. Rows can be removed one at a time through the
 * grid, or in bulk from the selected rows with the delete button. That button is hidden from users
 * without delete rights.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using time.track.logic.Dtos;
using Shared = time.track.utils.Shared;
using time.track.logic;
using time.track.logic.Resources.Localization;

namespace time.track.portal
{
    public partial class AuxiliaryTables_AptitudeExams : BasePageExtended
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                //Check user access read
                if (!this.ValidateUserAccess(Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesAptitudeExams))
                    return;

                // The audit entry, labels and button visibility are set only on the first load.
                // The grid is rebound on every request.
                if (!IsCallback && !IsPostBack)
                {
                    AddViewPageAudit("AptitudeExams");
                    loadLanguageResources();

                    if (!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesAptitudeExamsDelete))
                        ASPxButtonDelete.Visible = false;
                }

                // Binding on every request, callbacks included, lets the grid's callbacks work
                // against the current contents of the shared list.
                BindGridView();
            }
            catch (Exception ex)
            {
                Shared.Log.Error(ex.Message, ex);
            }
        }

        private void loadLanguageResources()
        {
            UpdateBreadcrumbText(Resx.AuxiliaryTables, Resx.AptitudeExams);
            SetActiveMenuItems("ParentAuxiliaryTables", "AptitudeExams");

            PageHeaderLabel.Text = Resx.AptitudeExams;
            ConfigureGridResources(ASPxGridView1, Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesAptitudeExamsUpdate, Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesAptitudeExamsDelete, Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesAptitudeExamsCreate);
        }

        private void BindGridView()
        {
            ASPxGridView1.DataSource = TimeTrackLogic.Logic.AuxiliarTables.AptitudeExams;
            ASPxGridView1.DataBind();
        }

        protected void ASPxGridView1_RowInserting(object sender, DevExpress.Web.Data.ASPxDataInsertingEventArgs e)
        {
            AptitudeExamDto c = new AptitudeExamDto();
            {
                // Only the name is set from the form. The dto is passed to the database as built
                // here.
                c.Name = e.NewValues["Name"].ToString();
            }
            // The database is written first. The same object is then appended to the shared list
            // so the grid shows it without reloading the table.
            TimeTrackLogic.Logic.Database.AddAptitudeExamDto(c);
            TimeTrackLogic.Logic.AuxiliarTables.AptitudeExams.Add(c);
            // Cancelling keeps the grid from inserting into its data source itself, and CancelEdit
            // closes the edit form before the rebind.
            e.Cancel = true;
            ASPxGridView1.CancelEdit();
            BindGridView();
        }

        protected void ASPxGridView1_RowDeleting(object sender, DevExpress.Web.Data.ASPxDataDeletingEventArgs e)
        {
            Guid id = (Guid)e.Keys["IdAptitudeExams"];

            // Only an id found in the shared list is deleted from the database. An unknown id
            // leaves both untouched.
            var itemToRemove = TimeTrackLogic.Logic.AuxiliarTables.AptitudeExams.FirstOrDefault(x => x.IdAptitudeExams == id);
            if (itemToRemove != null)
            {
                TimeTrackLogic.Logic.Database.DeleteAptitudeExamDto(id);
                TimeTrackLogic.Logic.AuxiliarTables.AptitudeExams.Remove(itemToRemove);
            }
            e.Cancel = true;
            BindGridView();
        }

        protected void ASPxGridView1_RowUpdating(object sender, DevExpress.Web.Data.ASPxDataUpdatingEventArgs e)
        {
            Guid id = (Guid)e.Keys["IdAptitudeExams"];

            var itemToUpdate = TimeTrackLogic.Logic.AuxiliarTables.AptitudeExams.FirstOrDefault(x => x.IdAptitudeExams == id);

            if (itemToUpdate != null)
            {
                // The cached object is renamed in place and then passed to the database update, so
                // the list and the table get the same value.
                itemToUpdate.Name = e.NewValues["Name"].ToString();
                TimeTrackLogic.Logic.Database.UpdateAptitudeExamDto(itemToUpdate);
            }

            e.Cancel = true;
            ASPxGridView1.CancelEdit();
            BindGridView();
        }

        protected void ASPxGridView1_RowValidating(object sender, DevExpress.Web.Data.ASPxDataValidationEventArgs e)
        {
            // Rejects the edit when Name is empty and shows the given message on that field.
            BasePageExtended.ValidateRequiredFields((DevExpress.Web.ASPxGridView)sender, e, new string[] { "Name" }, "Campo obrigatório");
        }

        protected void ASPxButtonDelete_Click(object sender, EventArgs e)
        {
            try
            {
                // Reads IdAptitudeExams from each checked row. With none checked, a warning is
                // shown and nothing is deleted.
                List<object> keys = ASPxGridView1.GetSelectedFieldValues(new string[] { "IdAptitudeExams" });
                if (keys.Count == 0)
                {
                    ShowAlertBox(Resx.YouHaveToChooseALineToDelete, "Warning", "");
                    return;
                }

                foreach (object key in keys)
                {
                    Guid idToDelete = Guid.Parse(key.ToString());
                    // Ids missing from the shared list are skipped. A key checked twice is removed
                    // once, because the second lookup finds nothing.
                    var itemToRemove = TimeTrackLogic.Logic.AuxiliarTables.AptitudeExams.FirstOrDefault(x => x.IdAptitudeExams == idToDelete);
                    if (itemToRemove != null)
                    {
                        TimeTrackLogic.Logic.Database.DeleteAptitudeExamDto(idToDelete);
                        TimeTrackLogic.Logic.AuxiliarTables.AptitudeExams.Remove(itemToRemove);
                    }
                }

                // The success message appears whenever the loop finishes, even if no checked id
                // matched.
                ShowAlertBox(string.Format(Resx.DeletedSuccessfullyPersonalized, Resx.AptitudeExams), "Success", "");
                BindGridView();
            }
            catch (Exception ex)
            {
                // If a delete fails partway, rows handled before the failure stay deleted; the
                // error is only logged and no message is shown.
                Shared.Log.Error("Error delete! ", ex);
            }
        }
    }
}
