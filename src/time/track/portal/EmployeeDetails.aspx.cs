/*
 * Shows and saves one employee's record. The first load checks read access, fills the department,
 * city and profile combos, and then binds either a blank record dated today or the employee named
 * in the query string. Saving checks again who may save, validates the number and name, and checks
 * the licence limit for a new record. It then rebuilds the record from the editors and adds or
 * updates it. The query string's idEmployee decides between a new and an existing record
 * throughout, so it must stay the same across the postback.
 */
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using System;

namespace time.track.portal
{
    /// <summary>
    /// An employee's details: ?idEmployee=&lt;id&gt; edits one, none makes a new one. Reached from the
    /// employee list's New button and a row's edit button.
    /// </summary>
    public partial class EmployeeDetails : BasePageExtended
    {
        protected DevExpress.Web.ASPxLabel PageHeaderLabel;
        protected DevExpress.Web.ASPxLabel ASPxLabelNumber;
        protected DevExpress.Web.ASPxTextBox ASPxTextBoxNumber;
        protected DevExpress.Web.ASPxLabel ASPxLabelName;
        protected DevExpress.Web.ASPxTextBox ASPxTextBoxName;
        protected DevExpress.Web.ASPxLabel ASPxLabelDepartment;
        protected DevExpress.Web.ASPxComboBox ASPxComboBoxDepartment;
        protected DevExpress.Web.ASPxLabel ASPxLabelRhEmployeeNumber;
        protected DevExpress.Web.ASPxTextBox ASPxTextBoxRhEmployeeNumber;
        protected DevExpress.Web.ASPxLabel ASPxLabelCity;
        protected DevExpress.Web.ASPxComboBox ASPxComboBoxCity;
        protected DevExpress.Web.ASPxLabel ASPxLabelProfile;
        protected DevExpress.Web.ASPxComboBox ASPxComboBoxProfile;
        protected DevExpress.Web.ASPxLabel ASPxLabelJoinDate;
        protected DevExpress.Web.ASPxDateEdit ASPxDateEditJoinDate;
        protected DevExpress.Web.ASPxCheckBox ASPxCheckBoxEnable;
        protected DevExpress.Web.ASPxButton ButtonSave;
        protected DevExpress.Web.ASPxButton ButtonBack;

        /// <summary>
        /// Everything past the access check runs only on the first request, not on callbacks or
        /// postbacks, so the editors are filled from the database once.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // A false result ends the load before anything is bound.
            if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalEmployeesRead))
            {
                return;
            }

            if (!IsCallback && !IsPostBack)
            {
                // Checked before any employee data is read, so such a user never has another
                // employee's values loaded into the editors.
                if (OtherEmployee)
                {
                    ShowAlertBox(Resx.YouAreNotAllowedToAccessThisPage, "Warning", TimeTrackLogic.Logic.EmployeeDetails.HomeUrl);
                    return;
                }

                loadLanguageResources();
                AddViewPageAudit("EmployeesList");

                // Bound before BindDetails sets their Value, so the values set there have items to
                // match.
                ASPxComboBoxDepartment.DataSource = TimeTrackLogic.Logic.EmployeeDetails.DepartmentList;
                ASPxComboBoxDepartment.DataBind();
                ASPxComboBoxCity.DataSource = TimeTrackLogic.Logic.AuxiliarTables.Cities;
                ASPxComboBoxCity.DataBind();
                ASPxComboBoxProfile.DataSource = TimeTrackLogic.Logic.EmployeeDetails.ProfileList;
                ASPxComboBoxProfile.DataBind();

                // A new employee starts with the defaults of a new EmployeeDto.
                BindDetails(Request.QueryString["idEmployee"] == null
                    ? new EmployeeDto { JoinDateDecrypt = DateTime.Today }
                    : TimeTrackLogic.Logic.Database.GetEmployeeDto(Guid.Parse(Request.QueryString["idEmployee"])));
            }
        }

        /// <summary>
        /// A profile that sees its own data only reaches no other employee, as the list shows it only itself.
        /// </summary>
        private bool OtherEmployee => TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool && Request.QueryString["idEmployee"] != null
            && Guid.Parse(Request.QueryString["idEmployee"]) != TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees;

        /// <summary>
        /// Copies an EmployeeDto into the editors; a null dto leaves every editor as it was.
        /// </summary>
        private void BindDetails(EmployeeDto employee)
        {
            if (employee == null)
            {
                return;
            }

            // A Number of 0 shows as an empty box rather than "0": Number 0 gives "", and Number
            // 42 gives "42".
            ASPxTextBoxNumber.Text = employee.Number == 0 ? "" : employee.Number.ToString();
            ASPxTextBoxName.Text = employee.Name;
            ASPxComboBoxDepartment.Value = employee.IdDepartment;
            ASPxTextBoxRhEmployeeNumber.Text = employee.RhEmployeeNumber;
            ASPxComboBoxCity.Value = employee.City;
            ASPxComboBoxProfile.Value = employee.IdProfile;
            ASPxDateEditJoinDate.Date = employee.JoinDateDecrypt;
            ASPxCheckBoxEnable.Checked = employee.Enable;
        }

        /// <summary>
        /// Sets the breadcrumb, active menu and captions. The asterisk marks Number and Name, the
        /// two fields ButtonSave_Click requires.
        /// </summary>
        private void loadLanguageResources()
        {
            UpdateBreadcrumbText(Resx.Employees, Resx.Employees);
            SetActiveMenuItems("ParentEmployees", "Employees");
            PageHeaderLabel.Text = Resx.Employees;
            ASPxLabelNumber.Text = "*" + Resx.Number + ":";
            ASPxLabelName.Text = "*" + Resx.Name + ":";
            ASPxLabelDepartment.Text = Resx.Department + ":";
            ASPxLabelRhEmployeeNumber.Text = Resx.ErpCode + ":";
            ASPxLabelCity.Text = Resx.City + ":";
            ASPxLabelProfile.Text = Resx.Profile + ":";
            ASPxLabelJoinDate.Text = Resx.JoinDate + ":";
            ASPxCheckBoxEnable.Text = Resx.Active;
            ButtonSave.Text = Resx.Save;
            ButtonBack.Text = Resx.Return;
        }

        /// <summary>
        /// Runs the checks in order: permission, then required fields, then the licence limit for
        /// new records only. Any failure shows an alert and saves nothing.
        /// </summary>
        protected void ButtonSave_Click(object sender, EventArgs e)
        {
            // No idEmployee means a new record. This flag chooses the permission checked, whether
            // the licence limit applies, and Add or Update in SaveEmployee.
            var newRecord = Request.QueryString["idEmployee"] == null;

            // Saving needs the update function; a new employee the create function of the list's New button.
            if (OtherEmployee || !TimeTrackLogic.Logic.FunctionExists(newRecord ? "6ed1555a-481d-41e7-aee1-a5eea3c4b135" : Oids.idFunctionstimetrackPortalEmployeesUpdate.ToString()))
            {
                ShowAlertBox(Resx.YouAreNotAllowedToAccessThisPage, "Warning");
                return;
            }

            // Number must parse as an int and Name must not be blank after trimming. For example,
            // "12a" or a name of spaces fails, while "-5" passes because int.TryParse accepts a
            // sign.
            if (!int.TryParse(ASPxTextBoxNumber.Text, out _) || ASPxTextBoxName.Text.Trim() == string.Empty)
            {
                ShowAlertBox(Resx.RequiredFields);
                return;
            }

            // The licence's employee limit, as the employee imports check it.
            if (newRecord && TimeTrackLogic.Logic.DbMethods.getEmployeesCount() + 1 > TimeTrackLogic.fLicence.UsersLimit)
            {
                // Reached when the count plus the new employee exceeds UsersLimit. With a limit of
                // 50 and 50 employees, 51 > 50 blocks the save; with 49 employees it is allowed.
                // Edits are never counted, since they add no employee.
                ShowAlertBox(String.Format(Resx.YouAreTryingToImportNewEmployeesThatExceedTheLicenseLimitEliminateTheseFileEmployeesOrContactTheSupplier, TimeTrackLogic.Logic.Parameters.TimeTrackPermitions.AppVersionName, TimeTrackLogic.fLicence.UsersLimit), "Warning");
                return;
            }

            // Reached only after every check passed; SaveEmployee reads the query string again
            // itself.
            SaveEmployee(newRecord);
        }

        /// <summary>
        /// An existing employee is reloaded from the database and only the edited members are
        /// overwritten, so members without an editor on this page keep their stored values.
        /// </summary>
        private void SaveEmployee(bool newRecord)
        {
            var employee = newRecord ? new EmployeeDto() : TimeTrackLogic.Logic.Database.GetEmployeeDto(Guid.Parse(Request.QueryString["idEmployee"]));

            // int.Parse does not fail here, because ButtonSave_Click already checked the same text
            // with int.TryParse.
            employee.Number = int.Parse(ASPxTextBoxNumber.Text);
            employee.Name = ASPxTextBoxName.Text.Trim();
            // An empty combo gives a null Value, so "as Guid?" falls back to the default id in
            // Oids; a Value of any other type also falls back.
            employee.IdDepartment = ASPxComboBoxDepartment.Value as Guid? ?? Oids.idDepartment;
            employee.RhEmployeeNumber = ASPxTextBoxRhEmployeeNumber.Text;
            employee.City = ASPxComboBoxCity.Value as Guid? ?? Oids.idCity;
            employee.IdProfile = ASPxComboBoxProfile.Value as Guid? ?? Oids.idProfile;
            employee.JoinDateDecrypt = ASPxDateEditJoinDate.Date;
            employee.Enable = ASPxCheckBoxEnable.Checked;

            // Add or Update is chosen by newRecord. Both return whether the store succeeded, and
            // only success refreshes the employee and department data and leaves the page.
            if (newRecord ? TimeTrackLogic.Logic.Database.AddEmployeeDto(employee) : TimeTrackLogic.Logic.Database.UpdateEmployeeDto(employee))
            {
                RefreshEmployeesDepartmentsData(true, false);
                // The success alert leads back to EmployeeList.aspx. The failure alert below has
                // no URL, so the page and its entries stay.
                ShowAlertBox(Resx.DataSavedSuccessfully, "Success", "EmployeeList.aspx");
            }
            else
            {
                ShowAlertBox(Resx.ErrorSavingData, "Error");
            }
        }

        protected void ButtonBack_Click(object sender, EventArgs e)
        {
            // Leaves without saving; nothing entered on the page is kept.
            Page.Response.Redirect("~/Employees/EmployeeList.aspx");
        }
    }
}
