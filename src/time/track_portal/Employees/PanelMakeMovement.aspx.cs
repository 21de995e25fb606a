/*
 * Renders an employee portal panel for recording a clock movement and saves that movement on the
 * server. On first load, Page_Load fills the task combo and the justification combo, and applies
 * two per-employee switches. loadLanguageResources sets the labels and the localized message
 * strings on every request. Each of the four static web methods builds a page instance and calls
 * addMoviment with a fixed movement type id. addMoviment runs the licence, grace period, portal
 * permission, zone, task-zone and schedule checks in that order, inserts the movement only if all
 * of them pass, and returns a status keyword, auditing most outcomes in four languages.
 */
using DevExpress.Web;
using Newtonsoft.Json;
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using time.track.logic;
using Localization = time.track.logic.Resources.Localization;
using time.track.utils;

namespace time.track_portal.Employees
{
    public partial class PanelMakeMovement : BasePageExtended
    {
        /// <summary>
        /// These message strings start with a fixed text and are replaced by loadLanguageResources
        /// on each Page_Load, so the localized values are the ones the page exposes.
        /// </summary>
        protected string stringSuccessAddMoviment = "PREFERÊNCIAS DO DASHBOARD";
        protected string stringErrorAddMoviment = "PREFERÊNCIAS DO DASHBOARD";
        protected string stringNotInZone = "PREFERÊNCIAS DO DASHBOARD";
        protected string stringAlreadyHaveMovimentInTolerance = "PREFERÊNCIAS DO DASHBOARD";
        protected string stringActualPosition = "PREFERÊNCIAS DO DASHBOARD";
        protected string stringNotAllowPortalMovement = "PREFERÊNCIAS DO DASHBOARD";

        /// <summary>
        /// These three start empty and get their text only from loadLanguageResources.
        /// </summary>
        protected string stringTaskNotInZone = "";
        protected string stringErrorLimitMovements = "";
        protected string stringErrorItIsNotAllowedToMakeMovementsInThisAreaAtThisTime = "";

        /// <summary>
        /// Kept as the text "true" or "false" rather than a bool; Page_Load switches it to "false"
        /// only when the employee parameter allowDrag is "0".
        /// </summary>
        protected string allowDrag = "true";
        
        protected void Page_Load(object sender, EventArgs e)
        {
            // An unauthorized user stops here, so no resources are loaded and no audit entry is
            // written.
            if (!base.ValidateUserAccess()) return;

            // Runs on every request, including callbacks and postbacks, so labels and messages are
            // always localized before anything else reads them.
            loadLanguageResources();

            // Data binding and the view audit happen only on the first GET; postbacks and
            // callbacks keep the control state that was already bound.
            if (!this.IsCallback && !this.IsPostBack)
            {
                string stringLogPT = string.Format(time.track.logic.Shared.Rm_GetString("ViewPage", "PT"), time.track.logic.Shared.Rm_GetString("AddMovementPanel", "PT"));
                string stringLogEN = string.Format(time.track.logic.Shared.Rm_GetString("ViewPage", "EN"), time.track.logic.Shared.Rm_GetString("AddMovementPanel", "EN"));
                string stringLogFR = string.Format(time.track.logic.Shared.Rm_GetString("ViewPage", "FR"), time.track.logic.Shared.Rm_GetString("AddMovementPanel", "FR"));
                string stringLogES = string.Format(time.track.logic.Shared.Rm_GetString("ViewPage", "ES"), time.track.logic.Shared.Rm_GetString("AddMovementPanel", "ES"));
                // Each audit call passes the same message in Portuguese, English, French and
                // Spanish, so the entry can be read in any of those languages.
                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", stringLogPT, stringLogEN, stringLogFR, stringLogES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

                // An employee with AllowAllTasks equal to 0 sees only the tasks assigned to them;
                // any other value loads the full task list.
                dtTasks = TimeTrackLogic.Logic.EmployeeDetails.Employee.AllowAllTasks == 0 ? TimeTrackLogic.Logic.DbMethods.GetEmployeesTaskManagement(TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString()) : TimeTrackLogic.Logic.DbMethods.getAllTaskManagement("", false, "4a4ba34f-3395-4544-843c-db227dd9c1fb", true);

                // Guarantees a row with code "0" exists. addMoviment treats workCodeIndex "0" as
                // "no task", so this entry must be present for that choice to be offered.
                if (dtTasks.Select("code = '0'").Length == 0)
                {
                    DataRow drTarefaZero = dtTasks.NewRow();
                    drTarefaZero["codeName"] = "0 - " + Localization.Resx.Time;
                    drTarefaZero["code"] = "0";
                    // Inserted at position 0 so that SelectedIndex = 0 below selects the no-task
                    // entry by default.
                    dtTasks.Rows.InsertAt(drTarefaZero, 0);
                }

                ASPxComboBoxWorkCode.TextField = "codeName";
                ASPxComboBoxWorkCode.ValueField = "code";
                // A copy is bound, so later changes to dtTasks do not reach the combo's data
                // source.
                ASPxComboBoxWorkCode.DataSource = dtTasks.Copy();
                ASPxComboBoxWorkCode.DataBind();
                ASPxComboBoxWorkCode.SelectedIndex = 0;

                ASPxComboBoxMovimentsReasons.TextField = "Name";
                // Name serves as both text and value, so the chosen reason is sent as its display
                // text, not as an id.
                ASPxComboBoxMovimentsReasons.ValueField = "Name";
                ASPxComboBoxMovimentsReasons.DataSource = TimeTrackLogic.Logic.AuxiliarTables.MovimentReasons;
                ASPxComboBoxMovimentsReasons.DataBind();
                // A failure reading employee parameters is only logged; the page still renders
                // with allowDrag "true" and the send-position checkbox left as it is.
                try
                {
                    dtEmployeesParameters = TimeTrackLogic.Logic.DbMethods.GetEmployeesParameters(TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString());
                    if (dtEmployeesParameters.Rows.Count > 0)
                    {
                        for (int i = 0; i < dtEmployeesParameters.Rows.Count; i++)
                        {
                            if (dtEmployeesParameters.Rows[i]["name"].ToString() == "allowDrag" && dtEmployeesParameters.Rows[i]["value"].ToString() == "0")
                            {
                                allowDrag = "false";
                            }
                            // When notAllowRemoveSendPosition is "1", the checkbox is forced on
                            // and disabled, so the employee cannot stop sending their position.
                            // Any other value leaves the checkbox untouched.
                            if (dtEmployeesParameters.Rows[i]["name"].ToString() == "notAllowRemoveSendPosition")
                            {
                                if (dtEmployeesParameters.Rows[i]["value"].ToString() == "1")
                                { 
                                    ASPxCheckBoxSendPosition.Checked = true;
                                    ASPxCheckBoxSendPosition.Enabled = false;
                                }
                            }
                        }
                    }
                }
                catch (Exception ee)
                {
                    time.track.utils.Shared.Log.Error("", ee);
                }

            }
            
        }

        /// <summary>
        /// Copies localized resource texts into the labels and into the protected message strings
        /// declared above.
        /// </summary>
        private void loadLanguageResources()
        {
            ASPxCheckBoxSendPosition.Text = Localization.Resx.SendPosition;

            ASPxLabelWorkCode.Text = Localization.Resx.TaskCode + ":";
            ASPxLabelJustification.Text = Localization.Resx.Justification + ":";
            ASPxLabelObservations.Text = Localization.Resx.Observations + ":";

            stringSuccessAddMoviment = Localization.Resx.SuccessfullyAddedMovement;
            stringErrorAddMoviment = Localization.Resx.ErrorAddingMovement;
            stringNotInZone = Localization.Resx.NeedToBeInZoneForMovimentsBeAccepted;
            stringAlreadyHaveMovimentInTolerance = Localization.Resx.AlreadyHaveAMovementWithinTheGracePeriod;
            stringActualPosition = Localization.Resx.ActualPosition;
            stringNotAllowPortalMovement = Localization.Resx.NotAllowPortalMovement;
            stringTaskNotInZone = Localization.Resx.TaskNotInZone;
            stringErrorLimitMovements = Localization.Resx.ThisLicenseHasReachedTheLimitOfAllowedMovesCanNotAddMore;
            stringErrorItIsNotAllowedToMakeMovementsInThisAreaAtThisTime = Localization.Resx.ItIsNotAllowedToMakeMovementsInThisAreaAtThisTime;
        }

        /// <summary>
        /// Each of the four web methods is static, creates a new page object and delegates to
        /// addMoviment, differing only in the movement type id. Each returns the status keyword
        /// that addMoviment produces.
        /// </summary>
        [System.Web.Services.WebMethod]
        public static string BreakExit(string latitude, string longitude, string checkedValue, string workCodeIndex, string justification)
        {
            PanelMakeMovement page = new PanelMakeMovement();
            return page.addMoviment("0570cc01-35b1-4060-a64b-dc047fcb5276", latitude, longitude, checkedValue, workCodeIndex, justification);
        }

        [System.Web.Services.WebMethod]
        public static string BreakEntry(string latitude, string longitude, string checkedValue, string workCodeIndex, string justification)
        {
            PanelMakeMovement page = new PanelMakeMovement();
            return page.addMoviment("e1129b5a-e175-4e50-8a4c-01a4f89d5a53", latitude, longitude, checkedValue, workCodeIndex, justification);
        }
        
        [System.Web.Services.WebMethod]
        public static string ExitWork(string latitude, string longitude, string checkedValue, string workCodeIndex, string justification)
        {
            PanelMakeMovement page = new PanelMakeMovement();
            return page.addMoviment("15fdeb65-f005-4af2-bce3-b65007b2044a", latitude, longitude, checkedValue, workCodeIndex, justification); 
        }
                
        [System.Web.Services.WebMethod]
        public static string EntryWork(string latitude, string longitude, string checkedValue, string workCodeIndex, string justification)
        {
            time.track.utils.Shared.Log.Debug("Entry Work");
            PanelMakeMovement page = new PanelMakeMovement();
            return page.addMoviment("47dbbf47-5a16-4c7b-85eb-f85f88e83cce", latitude, longitude, checkedValue, workCodeIndex, justification);
        }
                
        /// <summary>
        /// Records one movement for the current employee and returns a keyword. The keyword is
        /// ErrorLimitMovements, AlreadyHaveMovimentInTolerance, NotAllowPortalMovement,
        /// ItIsNotAllowedToMakeMovementsInThisAreaAtThisTime, NotInZone, TaskNotInZone,
        /// SuccessAddMoviment or ErrorAddMoviment. checkedValue must parse with Convert.ToBoolean;
        /// otherwise the exception falls through to ErrorAddMoviment.
        /// </summary>
        public string addMoviment(string idMovimentType, string latitudeFrom, string longitudeFrom, string checkedValue, string workCodeIndex, string justificationText = "")
        {
            time.track.utils.Shared.Log.Debug("add moviment");
            // The movement count is limited only for a cloud demo licence. A count of -1 skips the
            // check, and the call is rejected only once the count is strictly above the limit.
            if (TimeTrackLogic.UseCloud && TimeTrackLogic.fLicence.CloudDemo)
            {
                int countMovements = TimeTrackLogic.Logic.DbMethods.getMovimentsCount();
                if (countMovements != -1 && countMovements > TimeTrackLogic.fLicence.CloudDemoMovsLimit)
                {
                    return "ErrorLimitMovements";
                }
            }
            try
            {
                time.track.utils.Shared.Log.Debug("after check licence");
                bool typeOfMove = true;
                // The current time is the UTC now converted into the configured zone; the grace
                // period, the schedule windows and the stored movement all use this value.
                DateTime currentDateTime = TimeZoneInfo.ConvertTimeBySystemTimeZoneId(DateTime.UtcNow, TimeTrackLogic.Logic.Parameters.ParametersDto.GmtTime);
                // Looks TimeBetweenMovs minutes both ways: with 5 and a time of 09:00, any
                // movement between 08:55 and 09:05 blocks this one.
                DataTable dtMoviments = TimeTrackLogic.Logic.DbMethods.GetLastEmployeeMovimentsFrominterval(TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString(), currentDateTime.AddMinutes((-1) * TimeTrackLogic.Logic.Parameters.ParametersDto.TimeBetweenMovs), currentDateTime.AddMinutes(TimeTrackLogic.Logic.Parameters.ParametersDto.TimeBetweenMovs), true);

                if (dtMoviments != null && dtMoviments.Rows.Count > 0)
                {
                    string stringLogPT = string.Format(time.track.logic.Shared.Rm_GetString("AlreadyHaveAMovementWithinTheGracePeriod", "PT"));
                    string stringLogEN = string.Format(time.track.logic.Shared.Rm_GetString("AlreadyHaveAMovementWithinTheGracePeriod", "EN"));
                    string stringLogFR = string.Format(time.track.logic.Shared.Rm_GetString("AlreadyHaveAMovementWithinTheGracePeriod", "FR"));
                    string stringLogES = string.Format(time.track.logic.Shared.Rm_GetString("AlreadyHaveAMovementWithinTheGracePeriod", "ES"));
                    TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", stringLogPT, stringLogEN, stringLogFR, stringLogES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
                    return "AlreadyHaveMovimentInTolerance";
                }

                // Only an allowPortalMovement value of "0" blocks the movement; if reading the
                // parameters throws, the error is logged and processing continues as if allowed.
                try
                {
                    DataTable dtMovementParameters = TimeTrackLogic.Logic.DbMethods.GetEmployeesParameters(TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString());
                    if (dtMovementParameters != null && dtMovementParameters.Rows.Count > 0)
                    {
                        for (int i = 0; i < dtMovementParameters.Rows.Count; i++)
                        {
                            if (dtMovementParameters.Rows[i]["name"].ToString() == "allowPortalMovement" && dtMovementParameters.Rows[i]["value"].ToString() == "0")
                            {
                                string stringLogPT = string.Format(time.track.logic.Shared.Rm_GetString("NotAllowPortalMovement", "PT"));
                                string stringLogEN = string.Format(time.track.logic.Shared.Rm_GetString("NotAllowPortalMovement", "EN"));
                                string stringLogFR = string.Format(time.track.logic.Shared.Rm_GetString("NotAllowPortalMovement", "FR"));
                                string stringLogES = string.Format(time.track.logic.Shared.Rm_GetString("NotAllowPortalMovement", "ES"));
                                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", stringLogPT, stringLogEN, stringLogFR, stringLogES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
                                return "NotAllowPortalMovement";
                            }
                        }
                    }
                }
                catch (Exception ee)
                {
                    time.track.utils.Shared.Log.Error("", ee);
                }

                string idZone = "";
                bool needToInZone = true;
                // When zones are required, the employee's own zones are checked. "-1" rejects the
                // movement outright, and an empty result leads to NotInZone further down.
                if (TimeTrackLogic.Logic.Parameters.ParametersDto.NeedToBeInZoneForMovimentsBeAccepted)
                {
                    idZone = TimeTrackLogic.Logic.Core.CheckActualEmployeeZone(TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString(), latitudeFrom, longitudeFrom);
                    if (!string.IsNullOrEmpty(idZone) && idZone.Equals("-1"))
                    {
                        return "ItIsNotAllowedToMakeMovementsInThisAreaAtThisTime";
                    }

                    if (string.IsNullOrEmpty(idZone))
                    {
                        needToInZone = false;
                    }
                }
                else
                {									
                    // Without the zone requirement, needToInZone stays true, and the zone id, if
                    // any, is still looked up so it can be stored and used for the task-zone
                    // check.
                    idZone = TimeTrackLogic.Logic.Core.CheckActualEmployeeZone("", latitudeFrom, longitudeFrom); //Only to get zone of geographical location
				}

				if (needToInZone)
                {
                    string idOrigin = "1b427d1e-48e0-43b4-b960-30020af78eaa";
                    string idCausal = "";
                    // An empty justification is replaced by a fixed portal text, so a stored
                    // movement always carries one.
                    string justification = !string.IsNullOrEmpty(justificationText) ? justificationText : "Portal, Página de marcação";
                    string value = "0"; //valor por defeito informa para não enviar nenhuma tarefa. Se contrário envia o indeice de tarefa selecionada no controlo da tarefa
                    string latitude = "0.0";
                    string longitude = "0.0";
                    // Coordinates are stored only when the send-position flag is true; otherwise
                    // "0.0" is sent for both.
                    if(Convert.ToBoolean(checkedValue))
                    {
                        latitude = latitudeFrom;
                        longitude = longitudeFrom;
                    }
                    // Choosing a task changes the movement type. The ids passed by BreakEntry and
                    // EntryWork collapse into a single type id, and those of BreakExit and
                    // ExitWork into another.
                    if (workCodeIndex != "0")
                    {
                        value = workCodeIndex;
                        if (idMovimentType == "e1129b5a-e175-4e50-8a4c-01a4f89d5a53" || idMovimentType == "47dbbf47-5a16-4c7b-85eb-f85f88e83cce")
                        {
                            idMovimentType = "84d060d0-e5a8-45f9-b867-5f3553d9418c";
                        }
                        else if (idMovimentType == "0570cc01-35b1-4060-a64b-dc047fcb5276" || idMovimentType == "15fdeb65-f005-4af2-bce3-b65007b2044a")
                        {
                            idMovimentType = "414bd01e-d4f4-4873-a2f2-30b748b36440";
                        }
                    }

                    bool inZone = true;
                    // The task-zone check runs only when a zone was found and a task was chosen.
                    // The task code must then appear in that zone's task list, and an empty list
                    // rejects it.
                    if (idZone != "" && value != "0")
                    {
                        inZone = false;
                        DataTable dtZoneTaskManagement = TimeTrackLogic.Logic.DbMethods.GetZonesTaskManagementByZone(idZone);
                        if (dtZoneTaskManagement != null && dtZoneTaskManagement.Rows.Count > 0)
                        {
                            foreach (DataRow dr in dtZoneTaskManagement.Rows)
                            {
                                if (value == dr["code"].ToString())
                                {
                                    inZone = true;
                                    break;
                                }
                            }
                        }
                    }

                    if (inZone)
                    {
                        // The global setting applies unless the employee row has
                        // differentParameters set. In that case a
                        // requiredApprovalMovementsOutsideSchedule parameter overrides it, and if
                        // several rows match, the last one wins.
                        bool requiredApprovalMovementsOutsideSchedule = TimeTrackLogic.Logic.Parameters.ParametersDto.RequiredApprovalMovementsOutsideSchedule;
                        DataTable employee = TimeTrackLogic.Logic.DbMethods.getEmployee(TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString(), false);
                        if (employee != null && employee.Rows.Count > 0)
                        {
                            if (Convert.ToBoolean(employee.Rows[0]["differentParameters"]))
                            {
                                DataTable dtParameters = TimeTrackLogic.Logic.DbMethods.GetEmployeesParameters(TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString());
                                if (dtParameters != null && dtParameters.Rows.Count > 0)
                                {
                                    for (int i = 0; i < dtParameters.Rows.Count; i++)
                                    {
                                        if (dtParameters.Rows[i]["name"].ToString() == "requiredApprovalMovementsOutsideSchedule")
                                        {
                                            requiredApprovalMovementsOutsideSchedule = SharedUtils.GetBool(dtParameters.Rows[i]["value"]);
                                        }
                                    }
                                }
                            }
                        }

                        // When approval is required, typeOfMove becomes false for a movement
                        // outside the schedule window or outside every break. Without a schedule
                        // for the current time, typeOfMove stays true.
                        if (requiredApprovalMovementsOutsideSchedule)
                        {
                            DataTable dtSchedule = null;
                            bool isEmployeeWork, haveShedule;
                            if (TimeTrackLogic.Logic.Core.HasEmployeeSchedule(TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString(), currentDateTime, out dtSchedule, out isEmployeeWork, out haveShedule))
                            {
                                // Only the first schedule row is used; startOfDay and endOfDay
                                // bound the working day that the entry and exit times are placed
                                // into.
                                DataRow row = dtSchedule.Rows[0];
                                Schedules foundSchedule = new Schedules(TimeTrackLogic.Logic, row["idSchedules"].ToString());
                                DateTime startOfDay = Convert.ToDateTime(row["startOfDay"]);
                                DateTime endOfDay = Convert.ToDateTime(row["endOfDay"]);

                                // Entry time on today's date, moved a day forward or back so it
                                // falls inside startOfDay..endOfDay, which handles schedules whose
                                // day crosses midnight.
                                DateTime entryHour = new DateTime(currentDateTime.Year, currentDateTime.Month, currentDateTime.Day, foundSchedule.SchedulesDto.EntryHour.Hour, foundSchedule.SchedulesDto.EntryHour.Minute, foundSchedule.SchedulesDto.EntryHour.Second);
                                if (entryHour < startOfDay)
                                {
                                    entryHour = entryHour.AddDays(1);
                                }

                                if (entryHour > endOfDay)
                                {
                                    entryHour = entryHour.AddDays(-1);
                                }

                                // The earliest accepted entry is the entry time minus the
                                // StartEntryHour offset: entry 09:00 with offset 01:00 gives
                                // 08:00.
                                DateTime startEntryHour = entryHour.AddHours((-1) * foundSchedule.SchedulesDto.StartEntryHour.Hour).AddMinutes((-1) * foundSchedule.SchedulesDto.StartEntryHour.Minute).AddSeconds((-1) * foundSchedule.SchedulesDto.StartEntryHour.Second);

                                DateTime exitHour = new DateTime(currentDateTime.Year, currentDateTime.Month, currentDateTime.Day, foundSchedule.SchedulesDto.ExitHour.Hour, foundSchedule.SchedulesDto.ExitHour.Minute, foundSchedule.SchedulesDto.ExitHour.Second);
                                if (exitHour < startOfDay)
                                {
                                    exitHour = exitHour.AddDays(1);
                                }

                                if (exitHour > endOfDay)
                                {
                                    exitHour = exitHour.AddDays(-1);
                                }

                                // The latest accepted exit is the exit time plus the StopExitHour
                                // offset: exit 18:00 with offset 00:30 gives 18:30, so a movement
                                // at 18:45 gets typeOfMove false.
                                DateTime stopExitHour = exitHour.AddHours(foundSchedule.SchedulesDto.StopExitHour.Hour).AddMinutes(foundSchedule.SchedulesDto.StopExitHour.Minute).AddSeconds(foundSchedule.SchedulesDto.StopExitHour.Second);

                                if (currentDateTime < startEntryHour || currentDateTime > stopExitHour)
                                {
                                    typeOfMove = false;
                                }
                                else if (idMovimentType == "e1129b5a-e175-4e50-8a4c-01a4f89d5a53" || idMovimentType == "0570cc01-35b1-4060-a64b-dc047fcb5276")
                                {
                                    bool foundBreak = false;
                                    // The loop marks typeOfMove false for each break that does not
                                    // contain the current time, and foundBreak true if any break
                                    // does contain it.
                                    foundSchedule.LoadScheduleBreaks(startOfDay, endOfDay);
                                    foreach (time.track.logic.Dtos.BreakDto breakDto in foundSchedule.SchedulesDto.BreaksList)
                                    {
                                        if (currentDateTime < breakDto.StartEntryHourDate || currentDateTime > breakDto.StopExitHourDate)
                                        {
                                            typeOfMove = false;
                                        }
                                        else
                                        {
                                            foundBreak = true;
                                        }
                                    }

                                    // With breaks 10:00-10:15 and 13:00-14:00, a break movement at
                                    // 13:30 ends true and one at 11:00 ends false; with no breaks,
                                    // typeOfMove is left true.
                                    if (foundBreak)
                                    {
                                        if (!typeOfMove)
                                        {
                                            typeOfMove = true;
                                        }
                                    }
                                }
                            }
                        }

                        // The database call returns "-1" on failure. In that case nothing is
                        // audited here and control falls to the ErrorAddMoviment path at the end.
                        if (TimeTrackLogic.Logic.DbMethods.addMoviment(currentDateTime, TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString(), idMovimentType, idOrigin, idCausal, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), justification, value, latitude, longitude, typeOfMove, true, false, true, 0, true, idZone) != "-1")
                        {
                            string stringLogPT = string.Format(time.track.logic.Shared.Rm_GetString("SuccessfullyAddedMovement", "PT"));
                            string stringLogEN = string.Format(time.track.logic.Shared.Rm_GetString("SuccessfullyAddedMovement", "EN"));
                            string stringLogFR = string.Format(time.track.logic.Shared.Rm_GetString("SuccessfullyAddedMovement", "FR"));
                            string stringLogES = string.Format(time.track.logic.Shared.Rm_GetString("SuccessfullyAddedMovement", "ES"));
                            TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", stringLogPT, stringLogEN, stringLogFR, stringLogES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
                            // Runs only after a successful insert and gets the same task code,
                            // time, origin, coordinates and typeOfMove that were stored.
                            TimeTrackLogic.Logic.Core.CheckMovementsParameters(TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString(), value, currentDateTime, idOrigin, latitude, longitude, null, typeOfMove); 
                            return "SuccessAddMoviment";
                        }
                    }
                    else
                    {
                        string stringLogPT = string.Format(time.track.logic.Shared.Rm_GetString("TaskNotInZone", "PT"));
                        string stringLogEN = string.Format(time.track.logic.Shared.Rm_GetString("TaskNotInZone", "EN"));
                        string stringLogFR = string.Format(time.track.logic.Shared.Rm_GetString("TaskNotInZone", "FR"));
                        string stringLogES = string.Format(time.track.logic.Shared.Rm_GetString("TaskNotInZone", "ES"));
                        TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", stringLogPT, stringLogEN, stringLogFR, stringLogES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
                        return "TaskNotInZone";
                    }
                }
                else
                {
                    // Reached only when the zone check was required and found no zone for the
                    // employee at this position.
                    string stringLogPT = string.Format(time.track.logic.Shared.Rm_GetString("NeedToBeInZoneForMovimentsBeAccepted", "PT"));
                    string stringLogEN = string.Format(time.track.logic.Shared.Rm_GetString("NeedToBeInZoneForMovimentsBeAccepted", "EN"));
                    string stringLogFR = string.Format(time.track.logic.Shared.Rm_GetString("NeedToBeInZoneForMovimentsBeAccepted", "FR"));
                    string stringLogES = string.Format(time.track.logic.Shared.Rm_GetString("NeedToBeInZoneForMovimentsBeAccepted", "ES"));
                    TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", stringLogPT, stringLogEN, stringLogFR, stringLogES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
                    return "NotInZone";
                }
            }
            catch (Exception e)
            {
                // Any exception, including a bad checkedValue, is logged and then reported as
                // ErrorAddMoviment below.
                time.track.utils.Shared.Log.Error("", e);                
            }

            // A failed insert from the database call also ends here, after the try block.
            string stringLogPT2 = string.Format(time.track.logic.Shared.Rm_GetString("ErrorAddingMovement", "PT"));
            string stringLogEN2 = string.Format(time.track.logic.Shared.Rm_GetString("ErrorAddingMovement", "EN"));
            string stringLogFR2 = string.Format(time.track.logic.Shared.Rm_GetString("ErrorAddingMovement", "FR"));
            string stringLogES2 = string.Format(time.track.logic.Shared.Rm_GetString("ErrorAddingMovement", "ES"));
            TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", stringLogPT2, stringLogEN2, stringLogFR2, stringLogES2, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
            return "ErrorAddMoviment";
        }
    }
}
