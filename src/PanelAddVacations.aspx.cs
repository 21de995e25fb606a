/*
 * Adds or edits vacation entries for the employees picked in a selection tree. Session values
 * carry the vacation being edited (an id of "-1" means a new one), its dates, day count and
 * comments between pages. Page_Load fills the form, and ButtonAdd_Click reads it back and checks
 * each selected employee against existing vacations, absences, a department limit and the yearly
 * balance. It then inserts one record per countable day, or updates the single edited record, and
 * writes audit, approval and tracking entries. GetHalfDayStarEndDate, CalculateNumbDaysVacations,
 * alreadyExists and alreadyExistsAbsences supply the hour windows, day counts and conflict checks
 * that the click handler relies on.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using time.track.logic;
using time.track.logic.Dtos;
using DevExpress.Web;
using DevExpress.Web.ASPxTreeList;
using time.track.logic.Resources.Localization;
using time.track.utils;
using System.Web;
using System.Web.UI.WebControls;

public partial class PanelAddVacations : BasePageExtended
{
    /// <summary>
    /// Stored in Session, so the value lasts across requests and pages. Page_Load treats "-1" and
    /// null as a new entry, while ButtonAdd_Click only checks for "-1", so any other value, null
    /// included, takes the update branch.
    /// </summary>
    public string idVacationsTreatment { get { return (string)Session["idVacationsTreatment"]; } set { Session.Add("idVacationsTreatment", value); } }
    /// <summary>
    /// Returns DateTime.MinValue when the session key is unset. For a new entry, Page_Load copies
    /// it into both date fields.
    /// </summary>
    public DateTime dateEmployeeEdit { get { return Session["dateEmployeeEdit"] == null ? DateTime.MinValue : (DateTime)Session["dateEmployeeEdit"]; } set { Session.Add("dateEmployeeEdit", value); } }
    /// <summary>
    /// Page_Load parses this with Guid.Parse on the first load, so it must hold a GUID string then;
    /// otherwise the parse throws and the surrounding catch only logs it.
    /// </summary>
    public string idEmployeesAux { get { return (string)Session["idEmployeesAux"]; } set { Session.Add("idEmployeesAux", value); } }
    /// <summary>
    /// BindDetails converts this with Convert.ToDateTime, so it must be a date string readable
    /// under the current culture.
    /// </summary>
    public string startDateVacations { get { return (string)Session["startDateVacations"]; } set { Session.Add("startDateVacations", value); } }
    public string endDateVacations { get { return (string)Session["endDateVacations"]; } set { Session.Add("endDateVacations", value); } }
    /// <summary>
    /// BindDetails reads this as a double. Inside ButtonAdd_Click a local variable of the same name
    /// hides this property.
    /// </summary>
    public string numberDays { get { return (string)Session["numberDays"]; } set { Session.Add("numberDays", value); } }
    public string comments { get { return (string)Session["comments"]; } set { Session.Add("comments", value); } }

    /// <summary>
    /// Server controls of the page. ASPxDateEdit1 holds the start date, ASPxDateEdit2 the end date,
    /// and ASPxComboBoxType the day/morning/afternoon choice that drives half-day handling.
    /// </summary>
    protected System.Web.UI.UpdatePanel UpdatePanel1;
    protected ASPxLabel ASPxLabelEmployees;
    protected SelectionTree SelectionTree;
    protected ASPxLabel ASPxLabelDateStart;
    protected ASPxDateEdit ASPxDateEdit1;
    protected ASPxLabel ASPxLabelDescription;
    protected ASPxTextBox ASPxTextBoxDescription;
    protected ASPxLabel ASPxLabelType;
    protected ASPxComboBox ASPxComboBoxType;
    protected ASPxLabel ASPxLabelDateEnd;
    protected ASPxDateEdit ASPxDateEdit2;
    protected ASPxLabel ASPxLabelNumberDays;
    protected ASPxLabel ASPxLabelCountDays;
    protected ASPxLabel ASPxLabelVacationDays;
    protected ASPxLabel ASPxLabelVacationDaysNumber;
    protected ASPxLabel ASPxLabelFaultDays;
    protected ASPxLabel ASPxLabelFaultDaysNumber;
    protected ASPxLabel ASPxLabelUsedDays;
    protected ASPxLabel ASPxLabelUsedDaysNumber;
    protected ASPxButton ButtonBack;
    protected ASPxButton ButtonSave;

    /// <summary>
    /// Checks access, sets the label texts and, on the first request only, fills the combo, presets
    /// the employee and puts either the stored vacation or the default date into the form.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // Stops all further setup when access validation fails, so the form stays empty.
            if (!ValidateUserAccess()) return;

            // Runs on every request, callbacks and postbacks included, before the first-load
            // check.
            loadLanguageResources();

            // Only the first plain request fills the controls, so later postbacks do not overwrite
            // what the user entered.
            if (!IsCallback && !IsPostBack)
            {
                AddViewPageAudit("Vacations");

                LoadVacTypes();

                // Looks the employee up in the cached auxiliary table. When no employee matches,
                // the tree selection is not preset.
                EmployeeDto emp = TimeTrackLogic.Logic.AuxiliarTables.Employees.FirstOrDefault(x => x.IdEmployees == Guid.Parse(idEmployeesAux));
                if (emp != null)
                    SelectionTree.SetCustomSelection(new List<TreeDto>() { new TreeDto() { Id = emp.IdEmployees, Name = emp.Name } });

                // An id other than "-1" or null is an existing vacation, which BindDetails loads
                // from the session values.
                if (idVacationsTreatment != "-1" && idVacationsTreatment != null)
                {
                    BindDetails(idVacationsTreatment);
                }
                else
                {
                    // For a new entry both dates start on the same day, so the range begins as a
                    // single day.
                    ASPxDateEdit1.Date = this.dateEmployeeEdit;
                    ASPxDateEdit2.Date = this.dateEmployeeEdit;
                }
            }

        }
        catch (Exception ex)
        {
            // Any error during setup is only logged, and the page renders with whatever was set
            // before the failure.
            time.track.utils.Shared.Log.Error(ex.Message, ex);
        }
    }

    /// <summary>
    /// Binds three fixed options (Dia, Manhã, Tarde) keyed by GUID strings. The rest of the page
    /// compares these same literal ids to choose between full-day, morning and afternoon handling.
    /// </summary>
    private void LoadVacTypes()
    {
        DataTable dt = new DataTable();
        dt.Columns.Add("id", typeof(string));
        dt.Columns.Add("type", typeof(string));
        dt.Rows.Add("146ed7d9-3108-4b71-a3e1-7cef7698e43a", "Dia");
        dt.Rows.Add("7e09f287-2864-4e59-9fe6-39569fce063f", "Manhã");
        dt.Rows.Add("578db406-e5c7-45ed-b918-f88c85667185", "Tarde");

        ASPxComboBoxType.DataSource = dt;
        ASPxComboBoxType.ValueField = "id";
        ASPxComboBoxType.TextField = "type";
        ASPxComboBoxType.DataBind();

    }

    /// <summary>
    /// Puts the stored dates, comments and type into the form. idProfile is the vacation id used to
    /// look up the stored type.
    /// </summary>
    private void BindDetails(string idProfile)
    {
        ASPxDateEdit1.Date = Convert.ToDateTime(startDateVacations);
        ASPxDateEdit2.Date = Convert.ToDateTime(endDateVacations);

        ASPxTextBoxDescription.Text = comments;

        // A count of exactly 0.5 is the only case that queries the stored type; any other count
        // keeps the Dia default.
        double number = SharedUtils.GetDouble(numberDays);

        ASPxComboBoxType.Value = "146ed7d9-3108-4b71-a3e1-7cef7698e43a";

        if (number == 0.5)
        {
            // Takes the first column of the first row. When the table exists but has no rows, the
            // indexing throws and the catch falls back to the Manhã id. When the table is null,
            // the Dia default stays.
            DataTable dt = TimeTrackLogic.Logic.DbMethods.GetVacationsType(idProfile);
            if (dt != null)
            {
                string type;
                try
                {
                    type = dt.Rows[0][0].ToString();
                }
                catch
                {
                    type = "7e09f287-2864-4e59-9fe6-39569fce063f";
                }
                ASPxComboBoxType.Value = type;
            }
        }
    }

    private void loadLanguageResources()
    {
        // The leading asterisk marks the employee selection as required.
        ASPxLabelEmployees.Text = "*" + Resx.Employees + ":";
        ASPxLabelDescription.Text = Resx.Description + ":";

        ButtonSave.Text = Resx.Save;
        ButtonBack.Text = Resx.Return;

        ASPxLabelDateStart.Text = Resx.StartDate + ":";
        ASPxLabelDateEnd.Text = Resx.EndDate + ":";

        ASPxLabelType.Text = Resx.VacationsType + ":";
    }

    /// <summary>
    /// Saves the form. With idVacationsTreatment equal to "-1" it creates entries for every
    /// selected employee; otherwise it updates that one record. The first failed check shows an
    /// alert and returns, which also stops the employees that follow.
    /// </summary>
    protected void ButtonAdd_Click(object sender, EventArgs e)
    {
        if (idVacationsTreatment == "-1")
        {
            // When the combo has no value, the entry is treated as a full day.
            string idVacType = "146ed7d9-3108-4b71-a3e1-7cef7698e43a"; //id Full Day
            if (ASPxComboBoxType.Value != null)
                idVacType = ASPxComboBoxType.Value.ToString();

            // One row per selected tree node. numberEmp is used only to name the employee in alert
            // messages.
            DataTable dt = new DataTable();
            dt.Columns.Add("idEmp", typeof(string));
            dt.Columns.Add("numberEmp", typeof(int));

            List<EmployeeReportDto> nodes = SelectionTree.GetSelectedNodesReport();
            foreach (var node in nodes)
                dt.Rows.Add(node.IdEmployees.ToString(), node.Number);

            DateTime dataInicio = ASPxDateEdit1.Date;
            DateTime dataFim = ASPxDateEdit2.Date;

            // Always true in this branch, so the block guarded by insertEntry below always runs.
            bool insertEntry = true;
            string description = ASPxTextBoxDescription.Text;

            try
            {
                if (dt != null)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        string idEmployee = dt.Rows[i]["idEmp"].ToString();
                        string numberEmp = dt.Rows[i]["numberEmp"].ToString();

                        // The dates are read again from the form on each pass because the half-day
                        // steps below overwrite them for the current employee.
                        dataInicio = ASPxDateEdit1.Date;
                        dataFim = ASPxDateEdit2.Date;

                        //Verificar se já existem férias com o intervalo de dias desejado
                        if (alreadyExists(dataInicio, dataFim, idEmployee))
                        {
                            // Returning here leaves any employees already processed in this loop
                            // saved.
                            ShowAlertBox(Resx.ThereAreAlreadyHolidaysInThisTimePeriodForTheEmployeeNumber + " " + numberEmp + "!", "Warning", "");
                            return;
                        }

                        // The broad absence check covers the full-day type or any range longer
                        // than one day, with the end moved to 23:59 of the last day (00:00 plus
                        // one day minus one minute). A single-day morning or afternoon skips it
                        // here and is checked later against its exact hours.
                        if ((idVacType == "146ed7d9-3108-4b71-a3e1-7cef7698e43a" || dataInicio.Date < dataFim.Date) && alreadyExistsAbsences(idEmployee, dataInicio, dataFim.Date.AddDays(1).AddMinutes(-1)))
                        {
                            ShowAlertBox(Resx.ThereAreFaultsInThisTimePeriodForTheEmployeeNumber + " " + numberEmp + " !", "Warning", "");
                            return;
                        }

                        // The department limit applies only when the parameter is above zero. The
                        // first department row is used, and the check blocks when the number of
                        // vacation rows in the range exceeds the limit and any of them belongs to
                        // another employee. Example: limit 2, three rows returned, one of them for
                        // a colleague, so the save is blocked.
                        if (TimeTrackLogic.Logic.Parameters.ParametersDto.LimitDepartmentVacations > 0)
                        {
                            DataTable dtDepartment = TimeTrackLogic.Logic.DbMethods.GetEmployeeDepartment(idEmployee);

                            if (dtDepartment != null && dtDepartment.Rows.Count > 0)
                            {
                                DataTable dtIdsEmployeesVac = TimeTrackLogic.Logic.DbMethods.GetVacationsByDepartment(dtDepartment.Rows[0]["idDepartment"].ToString(), dataInicio, dataFim);
                                if (dtIdsEmployeesVac != null && dtIdsEmployeesVac.Rows.Count > TimeTrackLogic.Logic.Parameters.ParametersDto.LimitDepartmentVacations)
                                {
                                    foreach (DataRow dr in dtIdsEmployeesVac.Rows)
                                    {
                                        if (dr["idEmployees"].ToString() != idEmployee)
                                        {
                                            // This message is a fixed Portuguese string rather
                                            // than a Resx resource.
                                            ShowAlertBox("Já existem férias marcadas para outro funcionário do mesmo departamento, nº do funcionário " + numberEmp + " !", "Warning", "");
                                            return;
                                        }
                                    }
                                }
                            }
                        }

                        // The number of countable days in the range. A single counted day of a
                        // non-Dia type comes back as 0.5.
                        double numberDays = CalculateNumbDaysVacations(idEmployee, dataInicio, dataFim, idVacType);

                        if (numberDays == 1)
                        {
                            // dataInicio and dataFim are overwritten here for this employee and
                            // are reset from the date fields at the start of each pass.
                            GetHalfDayStarEndDate(out dataInicio, out dataFim, idVacType, idEmployee, dataInicio);

                            if (idVacType != "146ed7d9-3108-4b71-a3e1-7cef7698e43a")
                                numberDays = 0.5;
                        }

                        // Zero means every day in the range was skipped as having no schedule or
                        // being a holiday.
                        if (numberDays <= 0)
                        {
                            ShowAlertBox(Resx.YouHaveToSelectAtLeastOneDay, "Warning", "");
                            return;
                        }

                        // The balance row is per employee and per year of the start date. When it
                        // is missing, it is computed and read again, and the code below indexes
                        // Rows[0] of the result.
                        DataTable dtResumeOld = TimeTrackLogic.Logic.DbMethods.GetEmployeeYearVacationsResume(idEmployee, dataInicio.Year);

                        if (dtResumeOld.Rows.Count < 1)
                        {
                            TimeTrackLogic.Logic.Core.CalcVacationsResume(idEmployee, dataInicio.Year);
                            dtResumeOld = TimeTrackLogic.Logic.DbMethods.GetEmployeeYearVacationsResume(idEmployee, dataInicio.Year);
                        }

                        // Rows with startDate/endDate columns. In the day loop, any day they cover
                        // is skipped and flagged.
                        DataTable dtVacationEmployees = TimeTrackLogic.Logic.DbMethods.GetEmployeesNotAllowVacations(idEmployee);
                        DataTable dtEmp = TimeTrackLogic.Logic.DbMethods.getEmployee(idEmployee, false);

                        if (insertEntry)
                        {
                            // The available balance is total + older - used. Example: 22 + 3 - 10
                            // = 15 days, so a request for 16 is refused.
                            double totalAux = SharedUtils.GetDouble(dtResumeOld.Rows[0]["total"]);
                            double olderAux = SharedUtils.GetDouble(dtResumeOld.Rows[0]["older"]);
                            double usedAux = SharedUtils.GetDouble(dtResumeOld.Rows[0]["used"]);

                            double final = totalAux + olderAux - usedAux;

                            if (numberDays > final)
                            {
                                ShowAlertBox(Resx.CannotSelectMoreDaysThanTheDaysYouHaveAvailable, "Warning", "");
                                return;
                            }

                            int result = 0;

                            // A half day: the hour window is rebuilt from the schedule of the
                            // start day. Without a schedule the dates keep their earlier values.
                            if (numberDays < 1)
                            {
                                if (TimeTrackLogic.Logic.Core.HasEmployeeSchedule(idEmployee, dataInicio, out DataTable dtSchedule, out bool autoClockingOut, out bool adviceFaults))
                                {
                                    string idSchedule = "0";
                                    DateTime entryHour = new DateTime();                           
                                    DateTime exitHour = new DateTime();

                                    idSchedule = dtSchedule.Rows[0]["idSchedules"].ToString();
                                    entryHour = Convert.ToDateTime(dtSchedule.Rows[0]["entryHour"]);
                                    exitHour = Convert.ToDateTime(dtSchedule.Rows[0]["exitHour"]);
                                    bool isento = Convert.ToBoolean(dtSchedule.Rows[0]["isento"]);
                                    DateTime workHours = Convert.ToDateTime(dtSchedule.Rows[0]["minWorkHours"]);
                                    // Half of the whole hours of minWorkHours, using integer
                                    // division, so minutes are ignored. Example: 08:00 gives 4 and
                                    // 07:30 gives 3.
                                    int addHour = Convert.ToInt32(workHours.Hour) / 2;


                                    // For isento schedules the half day has fixed starts:
                                    // afternoon at 14:00 and morning at 09:00, each lasting
                                    // addHour hours. Example: minWorkHours 08:00 gives 14:00–18:00
                                    // or 09:00–13:00.
                                    if (isento)
                                    {
                                        if (idVacType == "578db406-e5c7-45ed-b918-f88c85667185") //tarde
                                        {
                                            dataInicio = new DateTime(dataInicio.Year, dataInicio.Month, dataInicio.Day, 14, 0, 0);
                                            dataFim = dataInicio.AddHours(addHour);
                                        }
                                        else if (idVacType == "7e09f287-2864-4e59-9fe6-39569fce063f") //manha
                                        {
                                            dataInicio = new DateTime(dataInicio.Year, dataInicio.Month, dataInicio.Day, 9, 0, 0);
                                            dataFim = dataInicio.AddHours(addHour);
                                        }
                                    }
                                    else
                                    {
                                        // For other schedules the breaks of the schedule split the
                                        // day. When the break table is null, the dates stay as
                                        // they were.
                                        DataTable dtBreaks = TimeTrackLogic.Logic.DbMethods.getSchedulesBreaks(idSchedule);
                                        if (dtBreaks != null)
                                        {
                                            if (dtBreaks.Rows.Count > 0)
                                            {
                                                DateTime entryHourBreak = new DateTime();
                                                DateTime exitHourBreak = new DateTime();

                                                // With several breaks, only the first one whose
                                                // breakType matches the literal id is used. If none
                                                // matches, the dates keep their earlier values.
                                                if (dtBreaks.Rows.Count > 1)
                                                {
                                                    for (int n = 0; n < dtBreaks.Rows.Count; n++)
                                                    {
                                                        if (dtBreaks.Rows[n]["breakType"].ToString() == "272a6f64-53aa-4a69-bb2b-f7001d26bc4e")
                                                        {
                                                            entryHourBreak = Convert.ToDateTime(dtBreaks.Rows[n]["entryHour"]);
                                                            exitHourBreak = Convert.ToDateTime(dtBreaks.Rows[n]["exitHour"]);

                                                            if (idVacType == "578db406-e5c7-45ed-b918-f88c85667185") //tarde
                                                            {                                                             
                                                                // The afternoon runs from the break's entryHour to
                                                                // the schedule's exitHour, and the morning from the
                                                                // schedule's entryHour to the break's exitHour. The
                                                                // dates keep their day and take only the time of
                                                                // day.
                                                                dataInicio = new DateTime(dataInicio.Year, dataInicio.Month, dataInicio.Day, entryHourBreak.Hour, entryHourBreak.Minute, entryHourBreak.Second);
                                                                dataFim = new DateTime(dataFim.Year, dataFim.Month, dataFim.Day, exitHour.Hour, exitHour.Minute, exitHour.Second);
                                                            }
                                                            else if (idVacType == "7e09f287-2864-4e59-9fe6-39569fce063f") //manha
                                                            {
                                                                dataInicio = new DateTime(dataInicio.Year, dataInicio.Month, dataInicio.Day, entryHour.Hour, entryHour.Minute, entryHour.Second);
                                                                dataFim = new DateTime(dataFim.Year, dataFim.Month, dataFim.Day, exitHourBreak.Hour, exitHourBreak.Minute, exitHourBreak.Second);
                                                            }
                                                            break;
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    // With a single break, that break is used whatever
                                                    // its breakType.
                                                    entryHourBreak = Convert.ToDateTime(dtBreaks.Rows[0]["entryHour"]);
                                                    exitHourBreak = Convert.ToDateTime(dtBreaks.Rows[0]["exitHour"]);

                                                    if (idVacType == "578db406-e5c7-45ed-b918-f88c85667185") //tarde
                                                    {
                                                        dataInicio = new DateTime(dataInicio.Year, dataInicio.Month, dataInicio.Day, entryHourBreak.Hour, entryHourBreak.Minute, entryHourBreak.Second);
                                                        dataFim = new DateTime(dataFim.Year, dataFim.Month, dataFim.Day, exitHour.Hour, exitHour.Minute, exitHour.Second);
                                                    }
                                                    else if (idVacType == "7e09f287-2864-4e59-9fe6-39569fce063f") //manha
                                                    {
                                                        dataInicio = new DateTime(dataInicio.Year, dataInicio.Month, dataInicio.Day, entryHour.Hour, entryHour.Minute, entryHour.Second);
                                                        dataFim = new DateTime(dataFim.Year, dataFim.Month, dataFim.Day, exitHourBreak.Hour, exitHourBreak.Minute, exitHourBreak.Second);
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // With no breaks, the day is split by addHour.
                                                // Example: entry 09:00, exit 18:00, minWorkHours
                                                // 08:00 gives a morning of 09:00–13:00 and an
                                                // afternoon of 14:00–18:00.
                                                if (idVacType == "578db406-e5c7-45ed-b918-f88c85667185") //tarde
                                                {
                                                    dataInicio = new DateTime(dataInicio.Year, dataInicio.Month, dataInicio.Day, exitHour.Hour - addHour, exitHour.Minute, exitHour.Second);
                                                    dataFim = new DateTime(dataFim.Year, dataFim.Month, dataFim.Day, exitHour.Hour, exitHour.Minute, exitHour.Second);
                                                }
                                                else if (idVacType == "7e09f287-2864-4e59-9fe6-39569fce063f") //manha
                                                {
                                                    dataInicio = new DateTime(dataInicio.Year, dataInicio.Month, dataInicio.Day, entryHour.Hour, entryHour.Minute, entryHour.Second);
                                                    dataFim = new DateTime(dataFim.Year, dataFim.Month, dataFim.Day, entryHour.Hour + addHour, entryHour.Minute, entryHour.Second);
                                                }
                                            }
                                        }
                                    }
                                }

                                //check Absences
                                if (alreadyExistsAbsences(idEmployee, dataInicio, dataFim))
                                {
                                    // This alert comes from the half-day absence check, which uses
                                    // the exact hour window computed above instead of the whole
                                    // day.
                                    ShowAlertBox(Resx.ThereAreFaultsInThisTimePeriodForTheEmployeeNumber + " " + numberEmp + " !", "Warning", "");
                                    return;
                                }
                            }

                            // Set when at least one day is skipped because dtVacationEmployees
                            // covers it. It changes the final message to a warning.
                            bool auxAlreadyExists = false;
                            // Steps one day at a time while keeping the time of day of dataInicio,
                            // and includes a day when its timestamp is not later than dataFim.
                            for (DateTime date = dataInicio; date <= dataFim; date = date.AddDays(1))
                            {
                                // A locked day shows the alert but the loop goes on to the next
                                // day. The employee-level lock is checked only when the target is
                                // the logged-in user's own employee.
                                if (TimeTrackLogic.Logic.DbMethods.CheckIfDayIsLocked(idEmployee, date) ||
                                    (idEmployee == TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString() && TimeTrackLogic.Logic.DbMethods.CheckIfDayIsLockedToEmployees(idEmployee, date)))
                                {
                                    ShowAlertBox(Resx.ValidatedDayItIsNotPossibleToMakeChanges, "Warning", "");
                                    continue;
                                }

                                //VERIFICAR SE EXISTEM FÉRIAS NESTE DIA E NÃO INSERIR
                                bool justification = false;

                                // The filter string is built with the logic layer's
                                // DateTimeToString. Any row whose period contains the date skips
                                // that day.
                                if (dtVacationEmployees.Select(string.Format("startDate <= '{0}' AND endDate >= '{0}' ",
                                    time.track.logic.Utils.DateTimeToString(date))).Length != 0)
                                {
                                    auxAlreadyExists = true;
                                    continue;
                                }

                                // Days without a schedule and holidays are skipped by the same
                                // rules CalculateNumbDaysVacations uses, unless
                                // VacationsWithoutSchedule is set.
                                if (!TimeTrackLogic.Logic.Parameters.ParametersDto.VacationsWithoutSchedule)
                                {
                                    if (!TimeTrackLogic.Logic.Core.HasEmployeeSchedule(idEmployee, date, out DataTable dtSchedule, out justification, out bool adviceFaults) ||
                                        TimeTrackLogic.Logic.Core.VerifyHolidays(date, idEmployee))
                                    {
                                        continue;
                                    }
                                }

                                // Audit text is built per inserted day in four languages from the
                                // same resource key, with the day and the employee name.
                                string descPT = string.Format(time.track.logic.Shared.Rm_GetString("VacationsToDayEmployee", "PT"), date.ToString("yyyy-MM-dd"), dtEmp.Rows[0]["name"]);
                                string descEN = string.Format(time.track.logic.Shared.Rm_GetString("VacationsToDayEmployee", "EN"), date.ToString("yyyy-MM-dd"), dtEmp.Rows[0]["name"]);
                                string descFR = string.Format(time.track.logic.Shared.Rm_GetString("VacationsToDayEmployee", "FR"), date.ToString("yyyy-MM-dd"), dtEmp.Rows[0]["name"]);
                                string descES = string.Format(time.track.logic.Shared.Rm_GetString("VacationsToDayEmployee", "ES"), date.ToString("yyyy-MM-dd"), dtEmp.Rows[0]["name"]);

                                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b855", descPT, descEN, descFR, descES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal"); //Add Vacations

                                // Users with admin approval always get an approved entry.
                                // Otherwise CheckApprovedOrNot decides, with "-1" as the record id
                                // and true as its last argument.
                                bool isApproved = true;
                                if (!TimeTrackLogic.Logic.EmployeeDetails.User.AdminApprovalBool)
                                {
                                    isApproved = TimeTrackLogic.Logic.Core.CheckApprovedOrNot("vacations", "-1", TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString(), idEmployee, TimeTrackLogic.Logic.EmployeeDetails.User.AutomaticApproval, true);
                                }

                                string idVacAux = "";

                                // A half day becomes one record from the current day to dataFim
                                // with 0.5. Otherwise each day becomes its own record counting 1,
                                // ending one minute before the same time on the next day.
                                if (numberDays < 1)
                                {
                                    // idVacAux is filled through ref with the new record's id,
                                    // which the approval and tracking calls below need.
                                    result = TimeTrackLogic.Logic.DbMethods.addEmployeeVacations(idEmployee, date, dataFim, numberDays, description, isApproved, idVacType, ref idVacAux);
                                }
                                else
                                {
                                    result = TimeTrackLogic.Logic.DbMethods.addEmployeeVacations(idEmployee, date, (date.AddDays(1)).AddMinutes(-1), 1, description, isApproved, idVacType, ref idVacAux);
                                }

                                TimeTrackLogic.Logic.Core.AddOrUpdateApprovals("vacations", idVacAux, TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString(), idEmployee, isApproved, true);
                                TimeTrackLogic.Logic.Core.CheckTrackingRequests(idVacAux, "vacations", idEmployee, isApproved, false);

                                // When automatic recalculation is on, only the day just inserted
                                // is recalculated.
                                if (TimeTrackLogic.Logic.Parameters.ParametersDto.AutomaticRecalcData)
                                    TimeTrackLogic.Logic.Core.RecalcData(null, idEmployee, date, date, false, null);
                            }
                            // result holds the outcome of the last insert and starts at 0, so when
                            // every day is skipped the success branch still runs.
                            if (result >= 0)
                            {
                                if (auxAlreadyExists)
                                {
                                    ShowAlertBox(Resx.VactionsDaysNotAllowed, "Warning", "");
                                }
                                else                                
                                    ShowAlertBox(Resx.TheVacationsOfTheEmployeeWithTheNumber + " " + numberEmp + " " + Resx.ThereWhereAddedF, "Success", "");

                                // Refreshes the balance for the year of the start date, the same
                                // year used when the balance was checked.
                                TimeTrackLogic.Logic.Core.RefreshVacationsResume(idEmployee, dataInicio.Year, "-1");
                            }
                               
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged. Records already inserted for earlier employees or days
                // remain.
                time.track.utils.Shared.Log.Error("EmployeesTreatmentVacations (updateAbsence) -", ex);
            }
        }
        else
        {
            // The update branch repeats the create checks for the record idVacationsTreatment and
            // writes it back with one update call.
            string idVacType = "146ed7d9-3108-4b71-a3e1-7cef7698e43a"; //id Full Day
            if (ASPxComboBoxType.Value != null)
                idVacType = ASPxComboBoxType.Value.ToString();

            DataTable dt = new DataTable();
            dt.Columns.Add("idEmp", typeof(string));
            dt.Columns.Add("numberEmp", typeof(int));

            List<EmployeeReportDto> nodes = SelectionTree.GetSelectedNodesReport();
            foreach (var node in nodes)
                dt.Rows.Add(node.IdEmployees.ToString(), node.Number);

            DateTime dataInicio = ASPxDateEdit1.Date;
            DateTime dataFim = ASPxDateEdit2.Date;

            // Always false in this branch, so the block guarded by !insertEntry below always runs.
            bool insertEntry = false;
            string description = ASPxTextBoxDescription.Text;

            try
            {
                if (dt != null)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        string idEmployee = dt.Rows[i]["idEmp"].ToString();
                        string numberEmp = dt.Rows[i]["numberEmp"].ToString();

                        //Verificar se já existem férias com o intervalo de dias desejado
                        if (alreadyExists(dataInicio, dataFim, idEmployee))
                        {
                            ShowAlertBox(Resx.ThereAreAlreadyHolidaysInThisTimePeriodForTheEmployeeNumber + " " + numberEmp + "!", "Warning", "");
                            return;
                        }
                        // Unlike the create branch, only the start day is checked for a lock, and
                        // a locked day stops the save.
                        if (TimeTrackLogic.Logic.DbMethods.CheckIfDayIsLocked(idEmployee, dataInicio) ||
                            (idEmployee == TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString() && TimeTrackLogic.Logic.DbMethods.CheckIfDayIsLockedToEmployees(idEmployee, dataInicio)))
                        {
                            ShowAlertBox(Resx.ValidatedDayItIsNotPossibleToMakeChanges, "Warning", "");
                            return;
                        }

                        // The same broad absence rule as in the create branch: full-day type or a
                        // multi-day range, with the end extended to 23:59.
                        if ((idVacType == "146ed7d9-3108-4b71-a3e1-7cef7698e43a" || dataInicio.Date < dataFim.Date) && alreadyExistsAbsences(idEmployee, dataInicio, dataFim.Date.AddDays(1).AddMinutes(-1)))
                        {
                            ShowAlertBox(Resx.ThereAreFaultsInThisTimePeriodForTheEmployeeNumber + " " + numberEmp + " !", "Warning", "");
                            return;
                        }

                        if (TimeTrackLogic.Logic.Parameters.ParametersDto.LimitDepartmentVacations > 0)
                        {
                            DataTable dtDepartment = TimeTrackLogic.Logic.DbMethods.GetEmployeeDepartment(idEmployee);

                            if (dtDepartment != null && dtDepartment.Rows.Count > 0)
                            {
                                DataTable dtIdsEmployeesVac = TimeTrackLogic.Logic.DbMethods.GetVacationsByDepartment(dtDepartment.Rows[0]["idDepartment"].ToString(), dataInicio, dataFim);
                                if (dtIdsEmployeesVac != null && dtIdsEmployeesVac.Rows.Count > TimeTrackLogic.Logic.Parameters.ParametersDto.LimitDepartmentVacations)
                                {
                                    foreach (DataRow dr in dtIdsEmployeesVac.Rows)
                                    {
                                        if (dr["idEmployees"].ToString() != idEmployee)
                                        {
                                            ShowAlertBox("Já existem férias marcadas para outro funcionário do mesmo departamento, nº do funcionário " + numberEmp + " !", "Warning", "");
                                            return;
                                        }
                                    }
                                }
                            }
                        }

                        // The count is recomputed from the form dates, not taken from the stored
                        // record.
                        double numberDays = CalculateNumbDaysVacations(idEmployee, dataInicio, dataFim, idVacType);

                        if (numberDays == 1)
                        {
                            GetHalfDayStarEndDate(out dataInicio, out dataFim, idVacType, idEmployee, dataInicio);

                            if (idVacType != "146ed7d9-3108-4b71-a3e1-7cef7698e43a")
                                numberDays = 0.5;
                        }

                        if (numberDays <= 0)
                        {
                            ShowAlertBox(Resx.YouHaveToSelectAtLeastOneDay, "Warning", "");
                            return;
                        }

                        // The balance year is the year of the start date. A missing row is
                        // computed first, as in the create branch.
                        DataTable dtResumeOld = TimeTrackLogic.Logic.DbMethods.GetEmployeeYearVacationsResume(idEmployee, dataInicio.Year);

                        if (dtResumeOld.Rows.Count < 1)
                        {
                            TimeTrackLogic.Logic.Core.CalcVacationsResume(idEmployee, dataInicio.Year);
                            dtResumeOld = TimeTrackLogic.Logic.DbMethods.GetEmployeeYearVacationsResume(idEmployee, dataInicio.Year);
                        }

                        DataTable dtVacationEmployees = TimeTrackLogic.Logic.DbMethods.GetEmployeesNotAllowVacations(idEmployee);
                        DataTable dtEmp = TimeTrackLogic.Logic.DbMethods.getEmployee(idEmployee, false);

                        if (!insertEntry)
                        {
                            double totalAux = SharedUtils.GetDouble(dtResumeOld.Rows[0]["total"]);
                            double olderAux = SharedUtils.GetDouble(dtResumeOld.Rows[0]["older"]);
                            double usedAux = SharedUtils.GetDouble(dtResumeOld.Rows[0]["used"]);

                            // The record being edited is already counted in used, so its own day
                            // count is added back. Example: 22 + 0 - 12 + 2 = 12 available. The
                            // Select must find the record because row 0 is read directly.
                            DataTable dtVacations = TimeTrackLogic.Logic.DbMethods.getEmployeeVacations(idEmployee, false);
                            DataRow[] currentVacation = dtVacations.Select(string.Format("idVacations = '{0}'", idVacationsTreatment));

                            double final = totalAux + olderAux - usedAux + SharedUtils.GetDouble(currentVacation[0]["numberDays"]);

                            if (numberDays > final)
                            {
                                ShowAlertBox(Resx.CannotSelectMoreDaysThanTheDaysYouHaveAvailable, "Warning", "");
                                return;
                            }

                            // The same half-day hour logic as in the create branch, except that
                            // only the first break row is used, with no breakType filter.
                            if (numberDays < 1 && TimeTrackLogic.Logic.Core.HasEmployeeSchedule(idEmployee, dataInicio, out DataTable dtSchedule, out bool autoClockingOut, out bool adviceFaults))
                            {
                                string idSchedule = "0";
                                DateTime entryHour = new DateTime();
                                DateTime exitHour = new DateTime();

                                idSchedule = dtSchedule.Rows[0]["idSchedules"].ToString();
                                entryHour = Convert.ToDateTime(dtSchedule.Rows[0]["entryHour"]);
                                exitHour = Convert.ToDateTime(dtSchedule.Rows[0]["exitHour"]);
                                bool isento = Convert.ToBoolean(dtSchedule.Rows[0]["isento"]);
                                DateTime workHours = Convert.ToDateTime(dtSchedule.Rows[0]["minWorkHours"]);
                                // Example: minWorkHours 07:30 gives 7 / 2 = 3 hours.
                                int addHour = Convert.ToInt32(workHours.Hour) / 2;


                                if (isento)
                                {
                                    if (idVacType == "578db406-e5c7-45ed-b918-f88c85667185") //tarde
                                    {
                                        dataInicio = new DateTime(dataInicio.Year, dataInicio.Month, dataInicio.Day, 14, 0, 0);
                                        dataFim = dataInicio.AddHours(addHour);
                                    }

                                    else if (idVacType == "7e09f287-2864-4e59-9fe6-39569fce063f") //manha
                                    {
                                        dataInicio = new DateTime(dataInicio.Year, dataInicio.Month, dataInicio.Day, 9, 0, 0);
                                        dataFim = dataInicio.AddHours(addHour);
                                    }
                                }
                                else
                                {
                                    DataTable dtBreaks = TimeTrackLogic.Logic.DbMethods.getSchedulesBreaks(idSchedule);
                                    if (dtBreaks != null)
                                    {
                                        if (dtBreaks.Rows.Count > 0)
                                        {
                                            DateTime entryHourBreak = new DateTime();
                                            DateTime exitHourBreak = new DateTime();

                                            entryHourBreak = Convert.ToDateTime(dtBreaks.Rows[0]["entryHour"]);
                                            exitHourBreak = Convert.ToDateTime(dtBreaks.Rows[0]["exitHour"]);

                                            if (idVacType == "578db406-e5c7-45ed-b918-f88c85667185") //tarde
                                            {
                                                dataInicio = new DateTime(dataInicio.Year, dataInicio.Month, dataInicio.Day, entryHourBreak.Hour, entryHourBreak.Minute, entryHourBreak.Second);
                                                dataFim = new DateTime(dataFim.Year, dataFim.Month, dataFim.Day, exitHour.Hour, exitHour.Minute, exitHour.Second);
                                            }
                                            else if (idVacType == "7e09f287-2864-4e59-9fe6-39569fce063f") //manha
                                            {
                                                dataInicio = new DateTime(dataInicio.Year, dataInicio.Month, dataInicio.Day, entryHour.Hour, entryHour.Minute, entryHour.Second);
                                                dataFim = new DateTime(dataFim.Year, dataFim.Month, dataFim.Day, exitHourBreak.Hour, exitHourBreak.Minute, exitHourBreak.Second);
                                            }
                                        }
                                        else
                                        {
                                            // With no breaks, the afternoon is the last addHour
                                            // hours before exit and the morning the first addHour
                                            // hours after entry.
                                            if (idVacType == "578db406-e5c7-45ed-b918-f88c85667185") //tarde
                                            {
                                                dataInicio = new DateTime(dataInicio.Year, dataInicio.Month, dataInicio.Day, exitHour.Hour - addHour, exitHour.Minute, exitHour.Second);
                                                dataFim = new DateTime(dataFim.Year, dataFim.Month, dataFim.Day, exitHour.Hour, exitHour.Minute, exitHour.Second);
                                            }
                                            else if (idVacType == "7e09f287-2864-4e59-9fe6-39569fce063f") //manha
                                            {
                                                dataInicio = new DateTime(dataInicio.Year, dataInicio.Month, dataInicio.Day, entryHour.Hour, entryHour.Minute, entryHour.Second);
                                                dataFim = new DateTime(dataFim.Year, dataFim.Month, dataFim.Day, entryHour.Hour + addHour, entryHour.Minute, entryHour.Second);
                                            }
                                        }
                                    }
                                }
                            }

                            // With admin approval the entry is approved. Otherwise
                            // CheckApprovedOrNot gets the existing record id and false as its last
                            // argument.
                            bool isApproved = true;
                            if (!TimeTrackLogic.Logic.EmployeeDetails.User.AdminApprovalBool)
                            {
                                isApproved = TimeTrackLogic.Logic.Core.CheckApprovedOrNot("vacations", idVacationsTreatment, TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString(), idEmployee, TimeTrackLogic.Logic.EmployeeDetails.User.AutomaticApproval, false);
                            }

                            // One audit entry per update, dated by the start day only.
                            string descPT = string.Format(time.track.logic.Shared.Rm_GetString("VacationsToDayEmployee", "PT"), dataInicio.ToString("yyyy-MM-dd"), dtEmp.Rows[0]["name"]);
                            string descEN = string.Format(time.track.logic.Shared.Rm_GetString("VacationsToDayEmployee", "EN"), dataInicio.ToString("yyyy-MM-dd"), dtEmp.Rows[0]["name"]);
                            string descFR = string.Format(time.track.logic.Shared.Rm_GetString("VacationsToDayEmployee", "FR"), dataInicio.ToString("yyyy-MM-dd"), dtEmp.Rows[0]["name"]);
                            string descES = string.Format(time.track.logic.Shared.Rm_GetString("VacationsToDayEmployee", "ES"), dataInicio.ToString("yyyy-MM-dd"), dtEmp.Rows[0]["name"]);

                            TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b857", descPT, descEN, descFR, descES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal"); //Update Vacations

                            // The whole range is stored as one record with the final start, end
                            // and count, unlike the per-day inserts of the create branch.
                            int res = TimeTrackLogic.Logic.DbMethods.updateVacations(idVacationsTreatment, dataInicio, dataFim, numberDays, description, isApproved, idVacType);

                            TimeTrackLogic.Logic.Core.AddOrUpdateApprovals("vacations", idVacationsTreatment, TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString(), idEmployee, isApproved, true);
                            TimeTrackLogic.Logic.Core.CheckTrackingRequests(idVacationsTreatment, "vacations", idEmployee, isApproved, false);

                            if (TimeTrackLogic.Logic.Parameters.ParametersDto.AutomaticRecalcData)
                                TimeTrackLogic.Logic.Core.RecalcData(null, idEmployee, dataInicio, dataInicio, false, null);
                            

                            // A negative result shows an error and stops. Otherwise the balance of
                            // the start year is refreshed.
                            if (res >= 0)
                            {
                                ShowAlertBox(Resx.TheVacationsOfTheEmployeeWithTheNumber + " " + numberEmp + " " + Resx.HaveBeenUpdatedSuccesfully, "Success", "");
                                TimeTrackLogic.Logic.Core.RefreshVacationsResume(idEmployee, dataInicio.Year, "-1");
                            }
                                
                            else
                            {
                                ShowAlertBox(Resx.ErrorUpdatingVacationsOfTheEmployeeNumber + " " + numberEmp + " !", "Error", "");
                                return;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged only, and the page keeps its current state.
                time.track.utils.Shared.Log.Error("EmployeesTreatmentVacations (updateAbsence) -", ex);
            }
        }
    }

    /// <summary>
    /// Returns the hour window of one day. By default it spans the day plus 23 h 59 min. For Manhã
    /// it runs from the schedule entry for half of minWorkHours, halving hours and minutes
    /// separately. Example: entry 08:30 and minWorkHours 07:30 add 3.5 h and 15 min, giving
    /// 08:30–12:15. Without a schedule the default window stays.
    /// </summary>
    private void GetHalfDayStarEndDate(out DateTime startDate, out DateTime endDate, string idTypeVac, string idEmployee, DateTime day)
    {
        startDate = day;
        endDate = day.AddHours(23).AddMinutes(59).AddSeconds(0);

        if (idTypeVac == "7e09f287-2864-4e59-9fe6-39569fce063f") //manha
        {
            if (TimeTrackLogic.Logic.Core.HasEmployeeSchedule(idEmployee, day, out DataTable dtSchedule, out bool autoClockingOut, out bool adviceFaults))
            {
                DateTime workHours = Convert.ToDateTime(dtSchedule.Rows[0]["minWorkHours"]);
                DateTime entryHour = Convert.ToDateTime(dtSchedule.Rows[0]["entryHour"]);

                double horas = 0;
                double minutos = 0;

                if (workHours.Hour > 0)
                {
                    horas = workHours.Hour / 2d;
                }

                if (workHours.Minute > 0)
                {
                    minutos = workHours.Minute / 2d;
                }

                DateTime sumHours = entryHour.AddHours(horas);
                DateTime sumMinutes = sumHours.AddMinutes(minutos);

                startDate = new DateTime(day.Year, day.Month, day.Day, entryHour.Hour, entryHour.Minute, entryHour.Second);
                // Seconds of the computed end are set to zero. The window keeps the date of day
                // and takes only the time from the schedule.
                endDate = new DateTime(day.Year, day.Month, day.Day, sumMinutes.Hour, sumMinutes.Minute, 0);
            }
        }
        else if (idTypeVac == "578db406-e5c7-45ed-b918-f88c85667185") //tarde
        {
            if (TimeTrackLogic.Logic.Core.HasEmployeeSchedule(idEmployee, day, out DataTable dtSchedule, out bool autoClockingOut, out bool adviceFaults))
            {
                DateTime workHours = Convert.ToDateTime(dtSchedule.Rows[0]["minWorkHours"]);
                DateTime exitHour = Convert.ToDateTime(dtSchedule.Rows[0]["exitHour"]);

                double horas = 0;
                double minutos = 0;

                if (workHours.Hour > 0)
                {
                    horas = (workHours.Hour / 2d) * (-1);
                }

                if (workHours.Minute > 0)
                {
                    minutos = (workHours.Minute / 2d) * (-1);
                }

                DateTime sumHours = exitHour.AddHours(horas);
                DateTime sumMinutes = sumHours.AddMinutes(minutos);

                startDate = new DateTime(day.Year, day.Month, day.Day, sumMinutes.Hour, sumMinutes.Minute, 0);
                endDate = new DateTime(day.Year, day.Month, day.Day, exitHour.Hour, exitHour.Minute, exitHour.Second);
            }
        }

    }

    /// <summary>
    /// Counts the days from start to stop inclusive, in one-day steps that keep the time of day.
    /// Unless VacationsWithoutSchedule is set, days without a schedule and holidays are skipped.
    /// Example: Monday to Friday with a holiday on Wednesday gives 4. A lone counted day of a
    /// non-Dia type becomes 0.5. Start after stop gives 0.
    /// </summary>
    internal double CalculateNumbDaysVacations(string idEmployee, DateTime start, DateTime stop, string idVacType)
    {
        double result = 0;
        System.DateTime date = start;

        while (date <= stop)
        {
            if (!TimeTrackLogic.Logic.Parameters.ParametersDto.VacationsWithoutSchedule)
            {
                if (!TimeTrackLogic.Logic.Core.HasEmployeeSchedule(idEmployee, date, out DataTable dtSchedule, out bool justification, out bool advaceFaults))
                {
                    date = date.AddDays(1);
                    continue;
                }
                if (TimeTrackLogic.Logic.Core.VerifyHolidays(date, idEmployee))
                {
                    date = date.AddDays(1);
                    continue;
                }
            }                

            result += 1;
            date = date.AddDays(1);
        }

        if (result == 1 && idVacType != "146ed7d9-3108-4b71-a3e1-7cef7698e43a")
            result = 0.5;

        if (result < 0)
            return 0;

        return result;
    }

    /// <summary>
    /// Steps a day at a time while date is before endDate, each time querying absences from that
    /// date to endDate, and returns true on the first non-empty result. When start equals end no
    /// query runs and the result is false. Example: 09:00–13:00 makes one query.
    /// </summary>
    private bool alreadyExistsAbsences(string idEmployee, DateTime startDate, DateTime endDate)
    {
        for (DateTime date = startDate; date < endDate; date = date.AddDays(1))
        {
            DataTable dt = TimeTrackLogic.Logic.DbMethods.GetEmployeeAbsencesFromDate(idEmployee, date, endDate, date, false, false, true);
            if (dt != null && dt.Rows.Count > 0)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// When start equals end, that single day is still looked up; the vacation being edited is
    /// not a conflict. A database error is logged and treated as no conflict.
    /// </summary>
    private bool alreadyExists(DateTime startDate, DateTime endDate, string idEmp)
    {
        try
        {
            while (startDate <= endDate)
            {
                // Each pass queries the remaining range up to endDate, not just the current day.
                DataTable dt = TimeTrackLogic.Logic.DbMethods.getEmployeeVacationsByPeriod(idEmp, startDate, endDate);

                if (dt != null)
                {
                    // In create mode the id is "-1", so every returned row counts as a conflict.
                    // In edit mode the record's own row is ignored.
                    if (dt.Rows.Cast<DataRow>().Any(r => r["idVacations"].ToString() != idVacationsTreatment))
                    {
                        //já existem férias nesta data
                        return true;
                    }
                }

                startDate = startDate.AddDays(1);

            }

        }
        catch (Exception ex)
        {
            time.track.utils.Shared.Log.Error("alreadyExists (alreadyExists) -", ex);
        }

        return false;
    }

    protected void ButtonBack_Click(object sender, EventArgs e)
    {
        // Leaves without saving anything.
        Page.Response.Redirect("~/Schedules/PanelEditMonthPlane.aspx");
    }
    /// <summary>
    /// The type combo is disabled while the end day-of-year is later than the start's, since a
    /// morning or afternoon choice only applies to one day. The year is not part of the comparison.
    /// </summary>
    protected void ASPxDateEdit2_DateChanged(object sender, EventArgs e)
    {
        if (ASPxDateEdit1.Date.DayOfYear < ASPxDateEdit2.Date.DayOfYear)
            ASPxComboBoxType.Enabled = false;
        else
            ASPxComboBoxType.Enabled = true;
    }

    /// <summary>
    /// Same rule as the end-date handler, so a change to either date updates the combo.
    /// </summary>
    protected void ASPxDateEdit1_DateChanged(object sender, EventArgs e)
    {
        if (ASPxDateEdit1.Date.DayOfYear < ASPxDateEdit2.Date.DayOfYear)
            ASPxComboBoxType.Enabled = false;
        else
            ASPxComboBoxType.Enabled = true;
    }
}
