/*
 * Maintains the academic degree (qualification) table through an editable grid bound to the cached
 * list TimeTrackLogic.Logic.AuxiliarTables.AcademicDegrees. Each insert, update and delete first
 * writes through Database, then applies the same change to that list, cancels the grid's own
 * operation and rebinds. The row whose key is Oids.idAcademicDegree is hidden from the grid and
 * skipped by the bulk delete button.
 */
using DevExpress.Web;
using System;
using System.Linq;

using time.track.logic;
using time.track.logic.Resources.Localization;
using static time.track.utils.Shared;

namespace time.track.portal {
    public partial class AuxiliaryTables_Qualifications : BasePageExtended {

        protected void Page_Load(object sender, EventArgs e) {
            // Without access the page returns before anything is bound.
            if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesQualifications))
            {
                return;
            }

            if (!IsCallback && !IsPostBack) {
                AddViewPageAudit("Qualifications");
                loadLanguageResources();

                // The bulk delete button is hidden unless the user has the qualifications delete
                // function.
                if (!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesQualificationsDelete)) {
                    ASPxButtonDelete.Visible = false;
                }
            }

            // Binding runs on every request, so the grid has its data for callbacks and postbacks
            // as well as for the first load.
            BindGridView();
        }

        private void BindGridView() {
            ASPxGridView1.DataSource = TimeTrackLogic.Logic.AuxiliarTables.AcademicDegrees;
            ASPxGridView1.DataBind();
        }

        private void loadLanguageResources() {
            this.UpdateBreadcrumbText(Resx.AuxiliaryTables, Resx.Qualifications);
            SetActiveMenuItems("ParentAuxiliaryTables", "Qualifications");
            PageHeaderLabel.Text = Resx.Qualifications;

            this.ConfigureGridResources(ASPxGridView1,
                                        Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesQualificationsUpdate,
                                        Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesQualificationsDelete,
                                        Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesQualificationsCreate);
        }

        protected void ButtonNew_Click(object sender, EventArgs e) {
            Page.Response.Redirect("~/AuxiliaryTables/QualificationsDetails.aspx");
        }

        /// <summary>
        /// A missing Description becomes an empty string. Name is read without a null check and
        /// relies on RowValidating requiring it.
        /// </summary>
        protected void ASPxGridView1_RowInserting(object sender, DevExpress.Web.Data.ASPxDataInsertingEventArgs e) {
            logic.Dtos.AcademicDegreeDto dto = new logic.Dtos.AcademicDegreeDto
            {
                Name = e.NewValues["Name"].ToString(),
                Description = e.NewValues["Description"] == null ? string.Empty :  e.NewValues["Description"].ToString()

            };
            TimeTrackLogic.Logic.Database.AddAcademicDegreeDto(dto);
            TimeTrackLogic.Logic.AuxiliarTables.AcademicDegrees.Add(dto);
            // Cancelling keeps the grid from inserting into its source, since the dto was already
            // added to the list. CancelEdit closes the edit form.
            e.Cancel = true;
            ASPxGridView1.CancelEdit();
            BindGridView();

        }

        protected void ASPxGridView1_RowDeleting(object sender, DevExpress.Web.Data.ASPxDataDeletingEventArgs e) {
            // The key is unboxed straight to Guid, so the grid's key field must be a Guid
            // IdAcademicDegree. A key not found in the list leaves the database untouched.
            Guid key = (Guid)e.Keys["IdAcademicDegree"];
            var dto = TimeTrackLogic.Logic.AuxiliarTables.AcademicDegrees.FirstOrDefault(x => x.IdAcademicDegree == key);
            if (dto != null)
            {
                TimeTrackLogic.Logic.Database.DeleteAcademicDegreeDto(key);
                TimeTrackLogic.Logic.AuxiliarTables.AcademicDegrees.Remove(dto);
            }
            e.Cancel = true;
            BindGridView();

        }

        protected void ASPxGridView1_RowUpdating(object sender, DevExpress.Web.Data.ASPxDataUpdatingEventArgs e) {
            Guid key = (Guid)e.Keys["IdAcademicDegree"];
            var dto = TimeTrackLogic.Logic.AuxiliarTables.AcademicDegrees.FirstOrDefault(x => x.IdAcademicDegree == key);
            if (dto != null)
            {
                // The cached dto is changed in place, so the list already shows the new values
                // when the same object is saved.
                dto.Name = e.NewValues["Name"].ToString();
                dto.Description = e.NewValues["Description"] == null ? string.Empty : e.NewValues["Description"].ToString();
                TimeTrackLogic.Logic.Database.UpdateAcademicDegreeDto(dto);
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
                // Deletes every selected row, skipping ids not found in the list.
                var KeyValues = ASPxGridView1.GetSelectedFieldValues("IdAcademicDegree");

                if (KeyValues.Count == 0) {
                    ShowAlertBox(Resx.YouHaveToChooseALineToDelete, "Warning");
                    return;
                }
                foreach (var KeyValue in KeyValues) {
                    Guid idToDelete = Guid.Parse(KeyValue.ToString());
                    // The built-in degree is never deleted here, matching its hidden row in
                    // HtmlRowPrepared.
                    if (idToDelete == Oids.idAcademicDegree)
                    {
                        continue;
                    }

                    var dto = TimeTrackLogic.Logic.AuxiliarTables.AcademicDegrees.FirstOrDefault(x => x.IdAcademicDegree == idToDelete);
                    if (dto != null)
                    {
                        TimeTrackLogic.Logic.Database.DeleteAcademicDegreeDto(idToDelete);
                        TimeTrackLogic.Logic.AuxiliarTables.AcademicDegrees.Remove(dto);
                    }
                }

                // The success alert is shown even when some selected ids were skipped.
                ShowAlertBox(String.Format(Resx.DeletedSuccessfullyPersonalized, Resx.CityOfWork), "Success");
                BindGridView();
            } catch (Exception ex) {
                // Errors are only logged; the user gets no alert and the grid is not rebound.
                Log.Error("Error delete EmployeeWorkCity! ", ex);
            }
        }

        protected void ASPxGridView1_HtmlRowPrepared(object sender, DevExpress.Web.ASPxGridViewTableRowEventArgs e) {
            // Hides the row of the built-in degree: display none for the client and Visible false
            // so the row is not rendered.
            if (e.RowType == DevExpress.Web.GridViewRowType.Data && Guid.Parse(e.KeyValue.ToString()) == Oids.idAcademicDegree)
            {
                e.Row.Style["display"] = "none";
                e.Row.Visible = false;
            }
        }
    }
}
