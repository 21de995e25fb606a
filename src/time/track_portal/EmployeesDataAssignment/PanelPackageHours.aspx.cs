using System;
using System.Collections.Generic;
using time.track.logic.Dtos;
using Localization = time.track.logic.Resources.Localization.Resx;

namespace time.track_portal.EmployeesDataAssignment
{
    public partial class PanelPackageHours : BasePageExtended
    {
        /// <summary>
        /// Gives the selected employees a package hours value of their own. Refused, as the package
        /// hours pages are, without the module. A first load records a view audit and lists the
        /// package hours settings under the names their rows take.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!ValidateUserAccess(null, TimeTrackLogic?.IsCloud() == true || TimeTrackLogic?.fLicence?.ModulePackageHours == true))
                return;

            loadLanguageResources();

            if (!this.IsCallback && !this.IsPostBack)
            {
                AddViewPageAudit("PackageHours");
                foreach (var property in typeof(EmployeeParameterSettings).GetProperties())
                    if (property.Name.StartsWith("HourPackage") || property.Name.StartsWith("HoursPackage"))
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
        /// Writes the package hours value for each selected employee and gives the employee
        /// package hours.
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
                saved &= TimeTrackLogic.Logic.Database.UpsertEmployeePackageHours(employee.IdEmployees, entries);
                employee.HoursPackage = 1;
                saved &= TimeTrackLogic.Logic.Database.UpdateEmployeeDto(employee);
            }

            if (saved)
                ShowAlertBox(Localization.DataSavedSuccessfully, AlertBoxTypes.Info, "");
            else
                ShowAlertBox(Localization.ErrorSavingData, AlertBoxTypes.Error, "");
        }
    }
}
