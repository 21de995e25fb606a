using System;
using Localization = time.track.logic.Resources.Localization.Resx;

namespace time.track_portal.EmployeesDataAssignment
{
    public partial class PanelDepartment : BasePageExtended
    {
        /// <summary>
        /// Moves the selected employees to one department. A first load records a view audit and
        /// fills the department combo as EmployeeDetails does.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!ValidateUserAccess())
                return;

            loadLanguageResources();

            if (!this.IsCallback && !this.IsPostBack)
            {
                AddViewPageAudit("Department");
                ASPxComboBoxDepartment.DataSource = TimeTrackLogic.Logic.EmployeeDetails.DepartmentList;
                ASPxComboBoxDepartment.DataBind();
            }
        }

        private void loadLanguageResources()
        {
            ASPxLabel1.Text = Localization.Department + ":";
            ButtonSave.Text = Localization.Confirm;
        }

        /// <summary>
        /// Gives each selected employee the department, then refreshes the employees as
        /// EmployeeDetails does after a save.
        /// </summary>
        protected void ButtonSave_Click(object sender, EventArgs e)
        {
            if (ASPxComboBoxDepartment.SelectedItem == null)
            {
                ShowAlertBox(Localization.YouMustCompleteAllTheData, AlertBoxTypes.Warning, "");
                return;
            }

            Guid idDepartment = Guid.Parse(ASPxComboBoxDepartment.SelectedItem.Value.ToString());
            bool saved = true;
            foreach (string idEmployees in idsValues)
            {
                var employee = TimeTrackLogic.Logic.Database.GetEmployeeDto(Guid.Parse(idEmployees));
                employee.IdDepartment = idDepartment;
                saved &= TimeTrackLogic.Logic.Database.UpdateEmployeeDto(employee);
            }
            RefreshEmployeesDepartmentsData(true, false);

            if (saved)
                ShowAlertBox(Localization.DataSavedSuccessfully, AlertBoxTypes.Info, "");
            else
                ShowAlertBox(Localization.ErrorSavingData, AlertBoxTypes.Error, "");
        }
    }
}
