/*
 * Adds one training record, with the same name, date and hours, for each employee id in the
 * session list idsValues. Labels are set on every request, but the audit and the today default run
 * only on the first load, so a postback keeps the chosen date.
 */
using System;
using time.track.logic.Dtos;
using Localization = time.track.logic.Resources.Localization.Resx;

namespace time.track_portal.EmployeesDataAssignment
{
    public partial class PanelTraining : BasePageExtended
    {
        /// <summary>
        /// Gives the selected employees a training course. A first load records a view audit and
        /// defaults the date to today.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!ValidateUserAccess())
                return;

            loadLanguageResources();

            if (!this.IsCallback && !this.IsPostBack)
            {
                AddViewPageAudit("Training");
                ASPxDateEdit1.Date = DateTime.Now;
            }
        }

        private void loadLanguageResources()
        {
            ASPxLabel1.Text = Localization.Name + ":";
            ASPxLabel2.Text = Localization.Date + ":";
            ASPxLabel3.Text = Localization.NumberOfHours + ":";
            ButtonSave.Text = Localization.Confirm;
        }

        /// <summary>
        /// Adds the course, on its date and with its hours, to each selected employee.
        /// </summary>
        protected void ButtonSave_Click(object sender, EventArgs e)
        {
            // Trim makes a blank or whitespace-only name count as missing; the date and hours are
            // not checked.
            if (ASPxTextBoxName.Text.Trim() == string.Empty)
            {
                ShowAlertBox(Localization.YouMustCompleteAllTheData, AlertBoxTypes.Warning, "");
                return;
            }

            bool saved = true;
            foreach (string idEmployees in idsValues)
            {
                TrainingDto training = new TrainingDto();
                training.IdEmployee = Guid.Parse(idEmployees);
                training.Name = ASPxTextBoxName.Text.Trim();
                training.DateTraining = ASPxDateEdit1.Date.Date;
                // The cast truncates the spin value toward zero, so 7.9 hours is stored as 7.
                training.NumberOfHours = (int)ASPxSpinEditHours.Number;
                // A failed add does not stop the loop; it only switches the alert to the error
                // message, and the records already added stay.
                saved &= TimeTrackLogic.Logic.Database.AddTrainingDto(training);
            }

            if (saved)
                ShowAlertBox(Localization.DataSavedSuccessfully, AlertBoxTypes.Info, "");
            else
                ShowAlertBox(Localization.ErrorSavingData, AlertBoxTypes.Error, "");
        }
    }
}
