/*
 * Sets one gender value on every employee in the session list idsValues. Without a selection it
 * warns and writes nothing. Otherwise it updates each employee, refreshes the employee data once
 * and reports success only if every update succeeded.
 */
using System;
using time.track.logic;
using time.track.logic.Dtos;
using Localization = time.track.logic.Resources.Localization.Resx;

namespace time.track_portal.EmployeesDataAssignment
{
    public partial class PanelGender : BasePageExtended
    {
        /// <summary>
        /// Gives the selected employees a gender, 0 male and 1 female as the employee imports read
        /// it. A first load records a view audit.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!ValidateUserAccess())
                return;

            loadLanguageResources();

            if (!this.IsCallback && !this.IsPostBack)
                AddViewPageAudit("Gender");
        }

        private void loadLanguageResources()
        {
            ASPxLabel1.Text = Localization.Gender + ":";
            ButtonSave.Text = Localization.Confirm;
        }

        protected void ButtonSave_Click(object sender, EventArgs e)
        {
            if (ASPxComboBoxGender.SelectedItem == null)
            {
                ShowAlertBox(Localization.YouMustCompleteAllTheData, AlertBoxTypes.Warning, "");
                return;
            }

            bool saved = true;
            foreach (string idEmployees in idsValues)
            {
                EmployeeDto employee = TimeTrackLogic.Logic.Database.GetEmployeeDto(Guid.Parse(idEmployees));
                // The selected item's value is converted to an int, and the same number goes to
                // every employee.
                employee.Gender = Convert.ToInt32(ASPxComboBoxGender.SelectedItem.Value);
                saved &= TimeTrackLogic.Logic.Database.UpdateEmployeeDto(employee);
            }
            // Runs once after the loop, even when some updates failed, so the refreshed data shows
            // the employees that did change.
            RefreshEmployeesDepartmentsData(true, false);

            if (saved)
                ShowAlertBox(Localization.ChangeWasSuccessful, AlertBoxTypes.Info, "");
            else
                ShowAlertBox(Localization.ErrorMakeTheChange, AlertBoxTypes.Error, "");
        }
    }
}
