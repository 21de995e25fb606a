using System;
using time.track.logic.Dtos;
using Localization = time.track.logic.Resources.Localization.Resx;

namespace time.track_portal.EmployeesDataAssignment
{
    public partial class PanelCompetences : BasePageExtended
    {
        /// <summary>
        /// Gives the selected employees a competence up to an end date. A first load records a view
        /// audit, defaults the date to today and lists the competences as Skills does.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!ValidateUserAccess())
                return;

            loadLanguageResources();

            if (!this.IsCallback && !this.IsPostBack)
            {
                AddViewPageAudit("Competencies");
                ASPxDateEdit1.Date = DateTime.Now;
                ASPxComboBoxSkill.DataSource = TimeTrackLogic.Logic.AuxiliarTables.Skills;
                ASPxComboBoxSkill.DataBind();
            }
        }

        private void loadLanguageResources()
        {
            ASPxLabel1.Text = Localization.Competence + ":";
            ASPxLabel2.Text = Localization.EndDate + ":";
            ButtonSave.Text = Localization.Confirm;
        }

        /// <summary>
        /// Adds the competence to each selected employee with the end date.
        /// </summary>
        protected void ButtonSave_Click(object sender, EventArgs e)
        {
            if (ASPxComboBoxSkill.SelectedItem == null)
            {
                ShowAlertBox(Localization.YouMustCompleteAllTheData, AlertBoxTypes.Warning, "");
                return;
            }

            bool saved = true;
            foreach (string idEmployees in idsValues)
            {
                EmployeeSkillDto skill = new EmployeeSkillDto();
                skill.IdEmployee = Guid.Parse(idEmployees);
                skill.IdSkill = (Guid)ASPxComboBoxSkill.SelectedItem.Value;
                skill.DateEnd = ASPxDateEdit1.Date.Date;
                saved &= TimeTrackLogic.Logic.Database.AddEmployeeSkillDto(skill);
            }

            if (saved)
                ShowAlertBox(Localization.DataSavedSuccessfully, AlertBoxTypes.Info, "");
            else
                ShowAlertBox(Localization.ErrorSavingData, AlertBoxTypes.Error, "");
        }
    }
}
