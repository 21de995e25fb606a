using System;
using System.Linq;
using time.track.logic.Dtos;
using Localization = time.track.logic.Resources.Localization.Resx;

namespace time.track_portal.EmployeesDataAssignment
{
    public partial class PanelLeaders : BasePageExtended
    {
        /// <summary>
        /// Gives the selected employees a leader. A first load records a view audit and fills the
        /// leader combo with the enabled employees, as the opener lists them.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!ValidateUserAccess())
                return;

            loadLanguageResources();

            if (!this.IsCallback && !this.IsPostBack)
            {
                AddViewPageAudit("Leaders");
                ASPxComboBoxLeader.DataSource = TimeTrackLogic.Logic.EmployeeDetails.EmployeeEnabledList;
                ASPxComboBoxLeader.DataBind();
                ASPxSpinEditLevel.Number = 1;
            }
        }

        private void loadLanguageResources()
        {
            ASPxLabel1.Text = Localization.Leadership + ":";
            ASPxLabel2.Text = Localization.ApprovalLevel + ":";
            ASPxCheckBoxListTypes.Items[0].Text = Localization.Absences;
            ASPxCheckBoxListTypes.Items[1].Text = Localization.Vacations;
            ASPxCheckBoxListTypes.Items[2].Text = Localization.Movements;
            ButtonSave.Text = Localization.Confirm;
        }

        /// <summary>
        /// Adds the leader to each selected employee at the level, for the approvals ticked: the
        /// type of level holds their codes (0 absences, 1 vacations, 2 movements, 3 expenses) as the
        /// approvals read them.
        /// </summary>
        protected void ButtonSave_Click(object sender, EventArgs e)
        {
            if (ASPxComboBoxLeader.SelectedItem == null || ASPxCheckBoxListTypes.SelectedValues.Length == 0)
            {
                ShowAlertBox(Localization.YouMustCompleteAllTheData, AlertBoxTypes.Warning, "");
                return;
            }

            Guid idLeader = Guid.Parse(ASPxComboBoxLeader.SelectedItem.Value.ToString());
            string typeOfLevel = string.Join(",", ASPxCheckBoxListTypes.SelectedValues.Select(x => x.ToString()));
            bool saved = true;
            foreach (string idEmployees in idsValues)
            {
                EmployeeSuperiorDto superior = new EmployeeSuperiorDto();
                superior.IdEmployees = Guid.Parse(idEmployees);
                superior.IdEmployeesSuperior = idLeader;
                superior.Level = (int)ASPxSpinEditLevel.Number;
                superior.TypeOfLevel = typeOfLevel;
                saved &= TimeTrackLogic.Logic.Database.AddEmployeeSuperiorDto(superior);
            }

            if (saved)
                ShowAlertBox(Localization.DataSavedSuccessfully, AlertBoxTypes.Info, "");
            else
                ShowAlertBox(Localization.ErrorSavingData, AlertBoxTypes.Error, "");
        }
    }
}
