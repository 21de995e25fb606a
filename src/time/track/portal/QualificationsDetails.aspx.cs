/*
 * Creates one qualification. The first load checks the create function, records a view audit and
 * sets the captions. Saving checks the name, stores a new AcademicDegreeDto, appends it to the
 * in-memory AcademicDegrees list, and then alerts and returns to Qualifications.aspx.
 */
using System;

using time.track.logic;
using time.track.logic.Resources.Localization;

namespace time.track.portal {
    /// <summary>A new qualification (academic degree), reached from the New button of Qualifications.</summary>
    public partial class AuxiliaryTables_QualificationsDetails : BasePageExtended {

        protected global::DevExpress.Web.ASPxLabel PageHeaderLabel;
        protected global::DevExpress.Web.ASPxLabel ASPxLabelName;
        protected global::DevExpress.Web.ASPxTextBox ASPxTextBoxName;
        protected global::DevExpress.Web.ASPxLabel ASPxLabelDescription;
        protected global::DevExpress.Web.ASPxTextBox ASPxTextBoxDescription;
        protected global::DevExpress.Web.ASPxButton ButtonSave;
        protected global::DevExpress.Web.ASPxButton ButtonBack;

        protected void Page_Load(object sender, EventArgs e) {
            // Access needs the create function because this page can only add; a false result
            // stops the load.
            if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesQualificationsCreate))
            {
                return;
            }

            if (!IsCallback && !IsPostBack) {
                AddViewPageAudit("Qualifications");
                this.UpdateBreadcrumbText(Resx.AuxiliaryTables, Resx.Qualifications);
                SetActiveMenuItems("ParentAuxiliaryTables", "Qualifications");
                PageHeaderLabel.Text = Resx.Qualifications;
                // The asterisk marks Name, the only field ButtonSave_Click requires.
                ASPxLabelName.Text = "*" + Resx.Name + ":";
                ASPxLabelDescription.Text = Resx.Description + ":";
                ButtonSave.Text = Resx.Save;
                ButtonBack.Text = Resx.Return;
            }
        }

        protected void ButtonSave_Click(object sender, EventArgs e) {
            // A name of only spaces counts as empty. Name is stored trimmed, but Description is
            // stored as typed.
            if (ASPxTextBoxName.Text.Trim() == string.Empty) {
                ShowAlertBox(Resx.PleaseFillOutTheFieldOfAssignmentName);
                return;
            }

            // Added as the grid of Qualifications adds a row.
            logic.Dtos.AcademicDegreeDto dto = new logic.Dtos.AcademicDegreeDto
            {
                Name = ASPxTextBoxName.Text.Trim(),
                Description = ASPxTextBoxDescription.Text
            };
            TimeTrackLogic.Logic.Database.AddAcademicDegreeDto(dto);
            // The cached AcademicDegrees list gets the same dto as the database, so readers of
            // that list see the new row without reloading it.
            TimeTrackLogic.Logic.AuxiliarTables.AcademicDegrees.Add(dto);
            ShowAlertBox(Resx.DataSavedSuccessfully, "Success", "Qualifications.aspx");
        }

        protected void ButtonBack_Click(object sender, EventArgs e) {
            // Leaves without saving anything entered.
            Page.Response.Redirect("~/AuxiliaryTables/Qualifications.aspx");
        }
    }
}
