using System;
using System.Collections.Generic;
using time.track.logic.Dtos;
using Localization = time.track.logic.Resources.Localization.Resx;

namespace time.track_portal.EmployeesDataAssignment
{
    public partial class PanelParameters : BasePageExtended
    {
        /// <summary>
        /// Gives the selected employees a value of their own for one parameter. A first load
        /// records a view audit and lists the employee parameters under the names their rows take.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!ValidateUserAccess())
                return;

            loadLanguageResources();

            if (!this.IsCallback && !this.IsPostBack)
            {
                AddViewPageAudit("EmployeeParameters");
                foreach (var property in typeof(EmployeeParameterSettings).GetProperties())
                    ASPxComboBoxName.Items.Add(char.ToLowerInvariant(property.Name[0]) + property.Name.Substring(1));
            }
        }

        private void loadLanguageResources()
        {
            ASPxLabel1.Text = Localization.Name + ":";
            ASPxLabel2.Text = Localization.Value + ":";
            ButtonSave.Text = Localization.Confirm;
        }

        /// <summary>
        /// Writes the parameter's value for each selected employee and marks the employee as having
        /// parameters of its own, so that EmployeeParameters reads them.
        /// </summary>
        protected void ButtonSave_Click(object sender, EventArgs e)
        {
            if (ASPxComboBoxName.SelectedItem == null)
            {
                ShowAlertBox(Localization.YouMustCompleteAllTheData, AlertBoxTypes.Warning, "");
                return;
            }

            var entries = new List<KeyValuePair<string, string>> { new KeyValuePair<string, string>(ASPxComboBoxName.SelectedItem.Value.ToString(), ASPxTextBoxValue.Text) };
            bool saved = true;
            foreach (string idEmployees in idsValues)
            {
                var employee = TimeTrackLogic.Logic.Database.GetEmployeeDto(Guid.Parse(idEmployees));
                saved &= TimeTrackLogic.Logic.Database.UpsertEmployeeParameters(employee.IdEmployees, entries);
                employee.DifferentParameters = 1;
                saved &= TimeTrackLogic.Logic.Database.UpdateEmployeeDto(employee);
            }

            if (saved)
                ShowAlertBox(Localization.DataSavedSuccessfully, AlertBoxTypes.Info, "");
            else
                ShowAlertBox(Localization.ErrorSavingData, AlertBoxTypes.Error, "");
        }
    }
}
