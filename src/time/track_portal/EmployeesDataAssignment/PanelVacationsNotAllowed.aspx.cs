/*
 * Records a period in which the chosen employees may not take vacation. Page_Load checks access
 * and sets the labels. Only on the first load it writes a view audit and sets both date pickers to
 * now. ButtonSave_Click rejects a start after the end, then stores one EmployeeNotAllowVacationDto
 * per id in idsValues and shows a single success alert.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using time.track.logic;
using time.track.logic.Dtos;
using Localization = time.track.logic.Resources.Localization.Resx;

namespace time.track_portal.EmployeesDataAssignment
{
    public partial class PanelVacationsNotAllowed : BasePageExtended
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Validate user access
            if (!ValidateUserAccess())
                return;

            // Load language resources
            loadLanguageResources();

            // Initialize controls if this is the first load
            if (!this.IsCallback && !this.IsPostBack)
            {
                string messagePortuguese = string.Format(Shared.Rm_GetString("ViewPage",
                    "PT"), Shared.Rm_GetString("SchedulesPanel",
                    "PT"));
                string messageEnglish = string.Format(Shared.Rm_GetString("ViewPage",
                    "EN"), Shared.Rm_GetString("SchedulesPanel",
                    "EN"));
                string messageFrench = string.Format(Shared.Rm_GetString("ViewPage",
                    "FR"), Shared.Rm_GetString("SchedulesPanel",
                    "FR"));
                string messageSpanish = string.Format(Shared.Rm_GetString("ViewPage",
                    "ES"), Shared.Rm_GetString("SchedulesPanel",
                    "ES"));
                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859",
                    messagePortuguese, messageEnglish, messageFrench,
                    messageSpanish, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
                ASPxDateEdit1.Date = DateTime.Now;
                ASPxDateEdit2.Date = DateTime.Now;
            }
        }

        private void loadLanguageResources()
        {
            ASPxLabel1.Text = Localization.StartDate + ":";
            ASPxLabel2.Text = Localization.EndDate + ":";

            ButtonSave.Text = Localization.Confirm;
        }

        protected void ButtonSave_Click(object sender, EventArgs e)
        {
            DateTime startDate = ASPxDateEdit1.Date;
            DateTime endDate = ASPxDateEdit2.Date;

            // Equal dates are accepted as a one-day block. A start after the end stores nothing
            // for any employee.
            if (startDate > endDate)
            {
                ShowAlertBox(Localization.StartingDateMustBePriorToEndDate, "Error", "");
                return;
            }

            foreach (string tempId in idsValues)
            {
                EmployeeNotAllowVacationDto tempDto = new EmployeeNotAllowVacationDto();
                // Guid.Parse throws FormatException for an id that is not a GUID. Nothing here
                // catches it, and records already stored for earlier ids stay stored.
                tempDto.IdEmployees = Guid.Parse(tempId);
                tempDto.StartDate = startDate;
                tempDto.EndDate = endDate;

                // No result is read from the insert, so the alert after the loop appears whenever
                // the loop ends without an exception, also when idsValues is empty.
                TimeTrackLogic.Logic.Database.AddEmployeeNotAllowVacationDto(tempDto);
            }

            ShowAlertBox(Localization.SuccessfullyAdded, "Success", "");
        }
    }
}
