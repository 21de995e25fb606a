/*
 * Maintains the skills (competencies) table through an editable grid bound to the cached list
 * TimeTrackLogic.Logic.AuxiliarTables.Skills. Each insert, update and delete first writes through
 * Database, then makes the same change in that list, cancels the grid's own operation and rebinds.
 * Unlike the qualifications page, every row can be deleted, and only Name is edited.
 */
using DevExpress.Web;
using System;
using System.Linq;
using time.track.logic;
using time.track.logic.Resources.Localization;
using static time.track.utils.Shared;

namespace time.track.portal {
    public partial class AuxiliaryTables_Skills : BasePageExtended {

        protected void Page_Load(object sender, EventArgs e) {
            try {

                // Without access the handler returns before binding. Exceptions during load are
                // logged and not rethrown.
                if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesSkills))
                {
                    return;
                }

                if (!IsCallback && !IsPostBack) {
                    AddViewPageAudit("Competencies");
                    loadLanguageResources();

                    // The bulk delete button is hidden unless the user has the skills delete
                    // function.
                    if (!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesSkillsDelete)) {
                        ASPxButtonDelete.Visible = false;
                    }
                }

                // Binding runs on every request, so callbacks and postbacks find the grid filled.
                BindGridView();
            }
            catch (Exception ex) {
                Log.Error(ex.Message, ex);
            }
        }

        private void loadLanguageResources() {
            this.UpdateBreadcrumbText(Resx.AuxiliaryTables, Resx.Competencies);
            SetActiveMenuItems("ParentAuxiliaryTables", "Competencies");
            PageHeaderLabel.Text = Resx.Competencies;
            this.ConfigureGridResources(ASPxGridView1, Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesSkillsUpdate,
                                                       Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesSkillsDelete,
                                                       Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesSkillsCreate);
        }

        private void BindGridView() {
            ASPxGridView1.DataSource = TimeTrackLogic.Logic.AuxiliarTables.Skills;
            ASPxGridView1.DataBind();
        }

        /// <summary>
        /// Name is read without a null check and relies on RowValidating requiring it.
        /// </summary>
        protected void ASPxGridView1_RowInserting(object sender, DevExpress.Web.Data.ASPxDataInsertingEventArgs e) {
            logic.Dtos.SkillDto dto = new logic.Dtos.SkillDto
            {
                Name = e.NewValues["Name"].ToString()

            };
            TimeTrackLogic.Logic.Database.AddSkillDto(dto);
            TimeTrackLogic.Logic.AuxiliarTables.Skills.Add(dto);
            // Cancelling keeps the grid from inserting into its source, since the dto is already
            // in the list. CancelEdit closes the edit form.
            e.Cancel = true;
            ASPxGridView1.CancelEdit();
            BindGridView();

        }

        protected void ASPxGridView1_RowDeleting(object sender, DevExpress.Web.Data.ASPxDataDeletingEventArgs e) {
            // The key is unboxed straight to Guid, so the grid's key field must be a Guid IdSkill.
            // A key not in the list leaves the database untouched.
            Guid key = (Guid)e.Keys["IdSkill"];
            var dto = TimeTrackLogic.Logic.AuxiliarTables.Skills.FirstOrDefault(x => x.IdSkill == key);
            if (dto != null)
            {
                TimeTrackLogic.Logic.Database.DeleteSkillDto(key);
                TimeTrackLogic.Logic.AuxiliarTables.Skills.Remove(dto);
            }
            e.Cancel = true;
            BindGridView();

        }

        protected void ASPxGridView1_RowUpdating(object sender, DevExpress.Web.Data.ASPxDataUpdatingEventArgs e) {
            Guid key = (Guid)e.Keys["IdSkill"];
            var dto = TimeTrackLogic.Logic.AuxiliarTables.Skills.FirstOrDefault(x => x.IdSkill == key);
            if (dto != null)
            {
                // The cached dto is changed in place, so the list shows the new name and the same
                // object is saved.
                dto.Name = e.NewValues["Name"].ToString();
               
                TimeTrackLogic.Logic.Database.UpdateSkillDto(dto);
            }



            e.Cancel = true;
            ASPxGridView1.CancelEdit();
            BindGridView();
        }

        protected void ASPxGridView1_RowValidating(object sender, DevExpress.Web.Data.ASPxDataValidationEventArgs e) {
            // Blocks insert and update when Name is empty.
            ValidateRequiredFields((ASPxGridView)sender, e, new string[] { "Name" }, "Campo obrigatório");
        }

        protected void ASPxButtonDelete_Click(object sender, EventArgs e) {
            try {
                // Deletes each selected skill that is still in the list, from the database first
                // and then from the list.
                var KeyValues = ASPxGridView1.GetSelectedFieldValues("IdSkill");

                if (KeyValues.Count == 0) {
                    ShowAlertBox(Resx.YouHaveToChooseALineToDelete, "Warning");
                    return;
                }
                foreach (var KeyValue in KeyValues) {
                    Guid idToDelete = Guid.Parse(KeyValue.ToString());
                    var dto = TimeTrackLogic.Logic.AuxiliarTables.Skills.FirstOrDefault(x => x.IdSkill == idToDelete);
                    if (dto != null) {

                        TimeTrackLogic.Logic.Database.DeleteSkillDto(idToDelete);
                        TimeTrackLogic.Logic.AuxiliarTables.Skills.Remove(dto);
                    }
                }

                // The success alert is shown even when some selected ids were not found.
                ShowAlertBox(String.Format(Resx.DeletedSuccessfullyPersonalized, Resx.CityOfWork), "Success");
                BindGridView();
            } catch (Exception ex) {
                // Errors are only logged; no alert is shown and the grid is not rebound.
                Log.Error("Error delete! ", ex);
            }
        }

    }
}
