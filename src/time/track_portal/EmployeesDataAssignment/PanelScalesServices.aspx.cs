/*
 * Assigns a service scale to every employee whose id is in the session list under idsValues, the
 * key each panel in this folder reads. Page_Load checks access and sets the labels on every
 * request, but fills the combo and dates only on the first one. ButtonSave_Click validates the
 * period and the choice, then for each employee updates its current scale and adds a dated scale
 * record. The results of all database calls fold into one flag, so the alert reports success only
 * when every call succeeded.
 */
using System;
using time.track.logic;
using time.track.logic.Dtos;
using Localization = time.track.logic.Resources.Localization.Resx;

namespace time.track_portal.EmployeesDataAssignment
{
    public partial class PanelScalesServices : BasePageExtended
    {
        /// <summary>
        /// Puts the selected employees in a service scale for a period. Behind the scales services
        /// module, as the Services list is, whose rows the combo offers. A first load records a view
        /// audit and defaults both dates to today.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Cloud installs always get access; otherwise the licence's ModuleScalesServices flag
            // decides, and a null TimeTrackLogic or licence yields false.
            bool? userHasAccess = (TimeTrackLogic?.IsCloud() ?? false) ? true : (TimeTrackLogic?.fLicence?.ModuleScalesServices ?? false);
            if (!ValidateUserAccess(null, userHasAccess))
                return;

            loadLanguageResources();

            // Only the first GET fills the controls, so a postback keeps the dates and scale the
            // user chose.
            if (!this.IsCallback && !this.IsPostBack)
            {
                AddViewPageAudit("ServiceScales");
                ASPxDateEdit1.Date = DateTime.Now;
                ASPxDateEdit2.Date = DateTime.Now;
                // Users with AllScalesAvailable see every scale; others see only the scales linked
                // to their user id.
                ASPxComboBoxScalesServices.DataSource = TimeTrackLogic.Logic.EmployeeDetails.User.AllScalesAvailable
                    ? TimeTrackLogic.Logic.DbMethods.GetAllscalesServices()
                    : TimeTrackLogic.Logic.DbMethods.GetUsersScales(TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString());
                ASPxComboBoxScalesServices.ValueField = "id_ScalesServices";
                ASPxComboBoxScalesServices.TextField = "name";
                ASPxComboBoxScalesServices.DataBind();
            }
        }

        private void loadLanguageResources()
        {
            ASPxLabel1.Text = Localization.ServiceScales + ":";
            ASPxLabel2.Text = Localization.StartDate + ":";
            ASPxLabel3.Text = Localization.EndDate + ":";
            ButtonSave.Text = Localization.Confirm;
        }

        /// <summary>
        /// Each selected employee gets the service scale for the period (both dates included), which
        /// also becomes its service scale.
        /// </summary>
        protected void ButtonSave_Click(object sender, EventArgs e)
        {
            // .Date drops the time, so a start of 10:30 and an end of 09:00 on the same day pass
            // the check as one whole day.
            DateTime startDate = ASPxDateEdit1.Date.Date;
            DateTime endDate = ASPxDateEdit2.Date.Date;

            if (startDate > endDate)
            {
                ShowAlertBox(Localization.StartingDateMustBePriorToEndDate, AlertBoxTypes.Error, "");
                return;
            }
            if (ASPxComboBoxScalesServices.SelectedItem == null)
            {
                ShowAlertBox(Localization.YouMustCompleteAllTheData, AlertBoxTypes.Warning, "");
                return;
            }

            Guid idScalesServices = Guid.Parse(ASPxComboBoxScalesServices.SelectedItem.Value.ToString());
            bool saved = true;
            foreach (string idEmployees in idsValues)
            {
                EmployeeDto employee = TimeTrackLogic.Logic.Database.GetEmployeeDto(Guid.Parse(idEmployees));
                employee.Id_ScalesServices = idScalesServices;
                // Bool &= evaluates its right side every time, so a failed update stops neither
                // the period record nor the later employees; it only turns the final alert into an
                // error.
                saved &= TimeTrackLogic.Logic.Database.UpdateEmployeeDto(employee);
                saved &= TimeTrackLogic.Logic.Database.AddEmployeeScaleServiceDto(new EmployeeScaleServiceDto { IdEmployees = employee.IdEmployees, Id_ScalesServices = idScalesServices, StartDate = startDate, EndDate = endDate });
            }
            RefreshEmployeesDepartmentsData(true, false);

            if (saved)
                ShowAlertBox(Localization.ChangeWasSuccessful, AlertBoxTypes.Info, "");
            else
                ShowAlertBox(Localization.ErrorMakeTheChange, AlertBoxTypes.Error, "");
        }
    }
}
