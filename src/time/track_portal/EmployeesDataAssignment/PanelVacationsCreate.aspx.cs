/*
 * Lets a user book one vacation period for several employees at once. Page_Load checks access and
 * sets the labels in the current language. Only on the first plain request, not on a postback or
 * callback, it also writes a view audit in four languages and sets both date pickers to now.
 * ButtonSave_Click checks the range and calls SaveNewVacations once per id in idsValues. It turns
 * each integer result into its own alert, so one save can raise several messages.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using time.track.logic;
using Localization = time.track.logic.Resources.Localization.Resx;

namespace time.track_portal.EmployeesDataAssignment
{
    public partial class PanelVacationsCreate : BasePageExtended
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
                // The audit text is built from the same two resource keys in each of the four
                // languages, each read for a fixed language code rather than the current culture.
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
                // Both pickers start on the same day, so the initial range passes the
                // start-after-end check in ButtonSave_Click.
                ASPxDateEdit1.Date = DateTime.Now;
                ASPxDateEdit2.Date = DateTime.Now;
            }
        }

        private void loadLanguageResources()
        {
            // Runs on every request, postbacks included, before the first-load block, so the
            // labels always follow the language in use for that request.
            ASPxLabel1.Text = Localization.StartDate + ":";
            ASPxLabel2.Text = Localization.EndDate + ":";
            ButtonSave.Text = Localization.Confirm;
        }


        protected void ButtonSave_Click(object sender, EventArgs e)
        {
            DateTime startDate = ASPxDateEdit1.Date;
            DateTime endDate = ASPxDateEdit2.Date;

            // Equal dates pass, so a single-day vacation is allowed. A start later than the end is
            // rejected before any employee is saved.
            if (startDate > endDate)
            {
                ShowAlertBox(Localization.StartingDateMustBePriorToEndDate, "Error", "");
                return;
            }

            // Each selected id is saved on its own and no result stops the loop, so some employees
            // may get the vacation while others only get an error alert.
            foreach (String idEmployees in idsValues)
            {
                // The employee number is looked up only for the messages. If no employee matches
                // the id, the messages show an empty number.
                string idNumber = TimeTrackLogic.Logic.AuxiliarTables.Employees
                    .FirstOrDefault(Employees
                        => Employees.IdEmployees.ToString() == idEmployees)?.Number.ToString() ?? string.Empty;

                // The returned code picks the alert: 1 is success, 2 is success plus a warning
                // that some days were not allowed, and the listed negative values are refusals.
                // Any other value shows no alert at all.
                int returnValue = TimeTrackLogic.Logic.Core.SaveNewVacations("-1", idEmployees,
                    "", startDate, endDate, nameof(A_Vacation.Create));
                if (returnValue == 1)
                {
                    ShowAlertBox(Localization.TheVacationsOfTheEmployeeWithTheNumber + " " +
                                 idNumber + " " + Localization.ThereWhereAddedF,
                        AlertBoxTypes.Info, "");
                }
                else if (returnValue == 2)
                {
                    ShowAlertBox(Localization.VactionsDaysNotAllowed, AlertBoxTypes.Warning, "");
                    ShowAlertBox(Localization.TheVacationsOfTheEmployeeWithTheNumber + " " +
                                 idNumber + " " + Localization.ThereWhereAddedF,
                        AlertBoxTypes.Info, "");
                }
                else if (returnValue == -1)
                {
                    ShowAlertBox(Localization.ThereAreAlreadyHolidaysInThisTimePeriodForTheEmployeeNumber + " " +
                                 idNumber + "!",
                        AlertBoxTypes.Error, "");
                }
                else if (returnValue == -2)
                {
                    ShowAlertBox(Localization.ThereAreFaultsInThisTimePeriodForTheEmployeeNumber + " " +
                                 idNumber + " !",
                        AlertBoxTypes.Error, "");
                }
                else if (returnValue == -3)
                {
                    // Code -3 is reported with a fixed text naming the employee number instead of
                    // a Localization resource.
                    ShowAlertBox("Já existem férias marcadas para outro funcionário do mesmo departamento, nº do funcionário " +
                                 idNumber + " !",
                        AlertBoxTypes.Error, "");
                }
                else if (returnValue == -4)
                {
                    // Codes -4, -5 and -7 show messages without the employee number, and -7 uses
                    // the same text as -5.
                    ShowAlertBox(Localization.YouHaveToSelectAtLeastOneDay,
                        AlertBoxTypes.Error, "");
                }
                else if (returnValue == -5)
                {
                    ShowAlertBox(Localization.CannotSelectMoreDaysThanTheDaysYouHaveAvailable,
                        AlertBoxTypes.Error, "");
                }
                else if (returnValue == -6)
                {
                    // Code -6 shows the same faults message as -2.
                    ShowAlertBox(Localization.ThereAreFaultsInThisTimePeriodForTheEmployeeNumber + " " +
                                 idNumber + " !",
                        AlertBoxTypes.Error, "");
                }
                else if (returnValue == -7)
                {
                    ShowAlertBox(Localization.CannotSelectMoreDaysThanTheDaysYouHaveAvailable, AlertBoxTypes.Error,
                        "");
                }
                else if (returnValue == -8)
                {
                    ShowAlertBox(Localization.ErrorUpdatingVacationsOfTheEmployeeNumber + " " +
                                 idNumber + " !",
                        AlertBoxTypes.Error, "");
                }
            }
        }
    }
}
