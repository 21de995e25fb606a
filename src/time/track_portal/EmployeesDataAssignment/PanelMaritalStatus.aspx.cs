/*
 * Sets one marital status number on every employee in the session list idsValues. An empty spin
 * edit warns and writes nothing. Otherwise each employee is updated, the employee data is
 * refreshed once, and the alert reports an error if any update failed.
 */
using System;
using time.track.logic;
using time.track.logic.Dtos;
using Localization = time.track.logic.Resources.Localization.Resx;

namespace time.track_portal.EmployeesDataAssignment
{
    public partial class PanelMaritalStatus : BasePageExtended
    {
        /// <summary>
        /// Gives the selected employees a marital status: the number the employee record holds (the
        /// code names no values for it). A first load records a view audit.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!ValidateUserAccess())
                return;

            loadLanguageResources();

            if (!this.IsCallback && !this.IsPostBack)
                AddViewPageAudit("MaritalStatus");
        }

        private void loadLanguageResources()
        {
            ASPxLabel1.Text = Localization.MaritalStatus + ":";
            ButtonSave.Text = Localization.Confirm;
        }

        protected void ButtonSave_Click(object sender, EventArgs e)
        {
            // An empty spin edit has a null Value, which is checked before Number is read.
            if (ASPxSpinEditMaritalStatus.Value == null)
            {
                ShowAlertBox(Localization.YouMustCompleteAllTheData, AlertBoxTypes.Warning, "");
                return;
            }

            bool saved = true;
            foreach (string idEmployees in idsValues)
            {
                EmployeeDto employee = TimeTrackLogic.Logic.Database.GetEmployeeDto(Guid.Parse(idEmployees));
                // Casting the decimal Number to int drops any fraction toward zero, so 2.7 would
                // be stored as 2. Every selected employee gets the same value.
                employee.MaritalStatus = (int)ASPxSpinEditMaritalStatus.Number;
                saved &= TimeTrackLogic.Logic.Database.UpdateEmployeeDto(employee);
            }
            RefreshEmployeesDepartmentsData(true, false);

            if (saved)
                ShowAlertBox(Localization.ChangeWasSuccessful, AlertBoxTypes.Info, "");
            else
                ShowAlertBox(Localization.ErrorMakeTheChange, AlertBoxTypes.Error, "");
        }
    }
}
