/*
 * Overwrites the yearly vacation days of every employee in the session list idsValues with one
 * number. Each employee is loaded, that field is changed and the employee is saved back, and the
 * alert shows success only if every update succeeded.
 */
using System;
using Localization = time.track.logic.Resources.Localization.Resx;

namespace time.track_portal.EmployeesDataAssignment
{
    public partial class PanelVacations : BasePageExtended
    {
        /// <summary>
        /// Gives the selected employees their number of vacation days a year. A first load records
        /// a view audit.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!ValidateUserAccess())
                return;

            loadLanguageResources();

            if (!this.IsCallback && !this.IsPostBack)
            {
                AddViewPageAudit("Vacations");
            }
        }

        private void loadLanguageResources()
        {
            ASPxLabel1.Text = Localization.NumberOfDays + ":";
            ButtonSave.Text = Localization.Confirm;
        }

        /// <summary>
        /// Sets the year's vacation days of each selected employee.
        /// </summary>
        protected void ButtonSave_Click(object sender, EventArgs e)
        {
            // A null Value means the spin was left empty; zero is accepted and sets the days to 0.
            if (ASPxSpinEditDays.Value == null)
            {
                ShowAlertBox(Localization.YouMustCompleteAllTheData, AlertBoxTypes.Warning, "");
                return;
            }

            bool saved = true;
            // With an empty list nothing is saved and the success alert still shows.
            foreach (string idEmployees in idsValues)
            {
                var employee = TimeTrackLogic.Logic.Database.GetEmployeeDto(Guid.Parse(idEmployees));
                // The cast truncates, so 22.5 becomes 22.
                employee.YearVacationDays = (int)ASPxSpinEditDays.Number;
                saved &= TimeTrackLogic.Logic.Database.UpdateEmployeeDto(employee);
            }

            if (saved)
                ShowAlertBox(Localization.DataSavedSuccessfully, AlertBoxTypes.Info, "");
            else
                ShowAlertBox(Localization.ErrorSavingData, AlertBoxTypes.Error, "");
        }
    }
}
