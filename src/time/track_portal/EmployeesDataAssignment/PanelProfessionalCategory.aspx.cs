/*
 * Lets a user give one professional category, from a start date, to a set of employees in one
 * step. Page_Load checks access and sets the captions on every request. On the first load only, it
 * records the audit, sets the date and binds the category combo. ButtonSave_Click then adds one
 * category record per id in idsValues and shows a single combined result.
 */
using System;
using time.track.logic.Dtos;
using Localization = time.track.logic.Resources.Localization.Resx;

namespace time.track_portal.EmployeesDataAssignment
{
    public partial class PanelProfessionalCategory : BasePageExtended
    {
        /// <summary>
        /// Gives the selected employees a professional category from a date. A first load records
        /// a view audit, defaults the date to today and lists the categories as ProfessionalCategory
        /// does.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!ValidateUserAccess())
                return;

            loadLanguageResources();

            if (!this.IsCallback && !this.IsPostBack)
            {
                AddViewPageAudit("ProfessionalCategory");
                // This sits inside the first-load guard, so a postback does not reset the date the
                // user picked.
                ASPxDateEdit1.Date = DateTime.Now;
                ASPxComboBoxCategory.DataSource = TimeTrackLogic.Logic.AuxiliarTables.CareerFunctions;
                ASPxComboBoxCategory.DataBind();
            }
        }

        private void loadLanguageResources()
        {
            ASPxLabel1.Text = Localization.ProfessionalCategory + ":";
            ASPxLabel2.Text = Localization.StartDate + ":";
            ButtonSave.Text = Localization.Confirm;
        }

        /// <summary>
        /// Adds the category to each selected employee from the start date.
        /// </summary>
        protected void ButtonSave_Click(object sender, EventArgs e)
        {
            if (ASPxComboBoxCategory.SelectedItem == null)
            {
                ShowAlertBox(Localization.YouMustCompleteAllTheData, AlertBoxTypes.Warning, "");
                return;
            }

            // saved starts true and is ANDed with each add, so one failed employee makes the whole
            // result an error while the other records stay saved. With no ids selected the loop is
            // skipped and success is shown.
            bool saved = true;
            foreach (string idEmployees in idsValues)
            {
                EmployeeCareerFunctionDto careerFunction = new EmployeeCareerFunctionDto();
                careerFunction.IdEmployee = Guid.Parse(idEmployees);
                // The unboxing cast needs the bound item values to be Guid; a value of any other
                // type throws InvalidCastException.
                careerFunction.IdCareerFunction = (Guid)ASPxComboBoxCategory.SelectedItem.Value;
                // .Date drops the time of day, so a date picked at 14:30 is stored as midnight of
                // that day.
                careerFunction.StartDate = ASPxDateEdit1.Date.Date;
                saved &= TimeTrackLogic.Logic.Database.AddEmployeeCareerFunctionDto(careerFunction);
            }

            if (saved)
                ShowAlertBox(Localization.DataSavedSuccessfully, AlertBoxTypes.Info, "");
            else
                ShowAlertBox(Localization.ErrorSavingData, AlertBoxTypes.Error, "");
        }
    }
}
