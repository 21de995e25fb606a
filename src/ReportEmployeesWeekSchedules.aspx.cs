/*
 * Builds a weekly worked-hours report for employees picked on the page. The user chooses a year,
 * month, week and employees. A click runs GenerateData, which reads each employee's daily work
 * summaries for that week, formats each day's hours, the total, the required weekly hours and the
 * difference into a session-held DataTable, and fills the daysDescription headings. GenerateReport
 * then turns that table into an XtraReport shown in the document viewer. Both methods rebuild the
 * week list with GetWeeks and find the chosen week by its interval text. InitData must fill the
 * year and month combos before the week list, because the week list reads their selected indexes.
 */
using System;
using System.Collections;
using System.Data;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using time.track.portal;
using static time.track.utils.Shared;

/// <summary>
/// ReportEmployeesWeekSchedules class.
/// </summary>
public partial class ReportEmployeesWeekSchedules : BasePageExtended
{
    /// <summary>
    /// Gets or sets the data table resource for the week schedule report.
    /// </summary>
    public DataTable DtReportEmployeesWeekSchedules
    {
        // The cast gives null when nothing is stored under the key yet, or when the catch in
        // GenerateData stored null.
        get { return (DataTable)Session["DtReportEmployeesWeekSchedules"]; }
        // Session.Add replaces any item already stored under the same key. The table therefore
        // lives across postbacks for this user's session.
        set { Session.Add("DtReportEmployeesWeekSchedules", value); }
    }

    /// <summary>
    /// Gets or sets the selected employees data table.
    /// </summary>
    private DataTable selectedEmployeesDetails;

    #region Events
    /// <summary>
    /// Page Load event.
    /// </summary>
    /// <param name="sender">Sender object.</param>
    /// <param name="e">Event arguments.</param>
    private void Page_Load(object sender, EventArgs e)
    {
        // When the access check fails, nothing else on the page is set up.
        if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalReportsWeekScale))
        {
            return;
        }

        // Setup runs only on the first request, not on postbacks or callbacks. This keeps the
        // user's combo selections from being reset to their defaults.
        if (!IsCallback && !IsPostBack)
        {
            LoadLanguageResources();

            AddViewPageAudit("WeekReport");

            InitData();
        }
    }

    /// <summary>
    /// Load language resources for UI elements.
    /// </summary>
    private void LoadLanguageResources()
    {
        // Sets the breadcrumb, menu highlight, header and field captions from the localized
        // resource strings.
        UpdateBreadcrumbText(Resx.Reports, Resx.WeekReport);

        SetActiveMenuItems("ParentReports", "WeekReport");
        PageHeaderLabel.Text = Resx.WeekReport;
        ASPxLabel000.Text = Resx.Month + ":";
        ASPxLabel3.Text = Resx.Employees + ":";
        ASPxLabel4.Text = Resx.Year + ":";
        ASPxLabel1.Text = Resx.Week + ":";

        ASPxButtonReport.Text = Resx.SeeReport;
    }

    /// <summary>
    /// Generate the week schedule report.
    /// </summary>
    private void GenerateReport()
    {
        try
        {
            // A null table comes from a failed GenerateData run; an empty one comes from a run
            // with no employee rows. Either way the viewer is hidden and the user gets an info
            // alert instead of an empty report.
            if (DtReportEmployeesWeekSchedules == null || DtReportEmployeesWeekSchedules.Rows.Count == 0)
            {
                ASPxWebDocumentViewer1.Visible = false;
                ShowAlertBox(Resx.ThereArentDataToGenerateTheReport, "Info", string.Empty);
            }
            else
            {
                // The month number assumes the month combo lists months in calendar order from
                // January, as LoadComboMonth fills it. The year is parsed from the combo's text,
                // which LoadDataComboBoxYear sets to the year number.
                int month = ASPxComboBoxMonth.SelectedIndex + 1;
                int year = Convert.ToInt32(ASPxComboBoxYear.Text);

                // The week list is rebuilt from the same month and year that GenerateData used, so
                // the interval texts can be compared.
                ArrayList weeks = GetWeeks(new DateTime(year, month, 1), DayOfWeek.Monday);

                Week weekSelected = null;
                // Matching is by the displayed interval text. If no text matches, the loop ends
                // with weekSelected set to the last week of the list.
                for (int i = 0; i < weeks.Count; i++)
                {
                    weekSelected = (Week)weeks[i];
                    if (ASPxComboBoxWeek.SelectedItem.Text == weekSelected.WeekIntervalText)
                    {
                        break;
                    }
                }

                // weekSelected stays null only when GetWeeks returned no weeks.
                if (weekSelected == null)
                {
                    return;
                }

                string weekIntervalText = weekSelected.WeekIntervalText;

                // A global parameter chooses between the report layout with a department column
                // and the one without it. Both layouts get the same arguments.
                if (TimeTrackLogic.Logic.Parameters.ParametersDto.ShowEmployeesDepartmentInAllReports)
                {
                    EmployeesWeekSchedulesWithDepartmentXtraReport report = new EmployeesWeekSchedulesWithDepartmentXtraReport(TimeTrackLogic.Logic);
                    // daysDescription is the weekday heading table that GenerateData filled for
                    // this same week.
                    report.addData(DtReportEmployeesWeekSchedules, weekIntervalText, year, daysDescription, Resx.WeekReport, TimeTrackLogic.BrandConfig);

                    ASPxWebDocumentViewer1.Visible = true;
                    // The report is wrapped in a cached source so the web viewer can page through
                    // it.
                    DevExpress.XtraReports.Web.CachedReportSourceWeb source = new DevExpress.XtraReports.Web.CachedReportSourceWeb(report);
                    ASPxWebDocumentViewer1.OpenReport(source);
                }
                else
                {
                    EmployeesWeekSchedulesXtraReport report = new EmployeesWeekSchedulesXtraReport(TimeTrackLogic.Logic);
                    report.addData(DtReportEmployeesWeekSchedules, weekIntervalText, year, daysDescription, Resx.WeekReport, TimeTrackLogic.BrandConfig);

                    ASPxWebDocumentViewer1.Visible = true;
                    DevExpress.XtraReports.Web.CachedReportSourceWeb source = new DevExpress.XtraReports.Web.CachedReportSourceWeb(report);
                    ASPxWebDocumentViewer1.OpenReport(source);
                }
            }
        }
        catch
        {
        }
    }

    #endregion Events

    #region Private Methods

    /// <summary>
    /// Initialize data for the page.
    /// </summary>
    private void InitData()
    {
        // Users whose role has this flag do not pick employees: the tree and its label are hidden.
        // GenerateData then takes every row of the employee table.
        if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
        {
            SelectionTree.TreeDeps.Enabled = false;
            SelectionTree.TreeDeps.Visible = false;
            SelectionTree.DdNodes.Visible = false;
            ASPxLabel3.Visible = false;
        }

        // The year and month combos must be filled before LoadWeekArrayListData, which reads both
        // selected indexes.
        LoadDataComboBoxYear();

        LoadComboMonth();

        // dtWeeks must exist before LoadWeekArrayListData runs, because that method and
        // BindLookUpEditWeek return early when it is null.
        dtWeeks = new DataTable();
        dtWeeks.Columns.Add("indexWeek", typeof(int));
        dtWeeks.Columns.Add("weekIntervalText", typeof(string));

        LoadWeekArrayListData();
    }

    /// <summary>
    /// Handles the Click event of the generate report.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
    protected void ButtonGerar_Click(object sender, EventArgs e)
    {
        // The order matters. GenerateData rebuilds the session table and daysDescription, and
        // GenerateReport only reads them.
        GenerateData();
        GenerateReport();
    }

    /// <summary>
    /// Gets the day number and month name.
    /// </summary>
    /// <param name="dateTime">Date time.</param>
    /// <returns>Day number and month name.</returns>
    private string GetShortDate(DateTime dateTime)
    {
        // Builds the day number followed by the localized month name, e.g. 3 March gives "3 " +
        // Resx.March. DateTime.Month is always 1 to 12, so the default branch is not reached.
        switch (dateTime.Month)
        {
            case 1:
                return dateTime.Day + " " + Resx.January;
            case 2:
                return dateTime.Day + " " + Resx.February;

            case 3:
                return dateTime.Day + " " + Resx.March;

            case 4:
                return dateTime.Day + " " + Resx.April;

            case 5:
                return dateTime.Day + " " + Resx.May;

            case 6:
                return dateTime.Day + " " + Resx.June;

            case 7:
                return dateTime.Day + " " + Resx.July;

            case 8:
                return dateTime.Day + " " + Resx.August;

            case 9:
                return dateTime.Day + " " + Resx.September;

            case 10:
                return dateTime.Day + " " + Resx.October;

            case 11:
                return dateTime.Day + " " + Resx.November;

            case 12:
                return dateTime.Day + " " + Resx.December;

            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Gets the vacations array list.
    /// </summary>
    /// <param name="idEmployee">Name employee.</param>
    /// <returns>Vacations array list.</returns>
    public ArrayList GetVacations(string idEmployee)
    {
        // Each vacation row becomes one comma-joined string in the order id, employee id, start,
        // end, number of days, observations, approved. The dates are written with DateTime's
        // default string form for the current culture.
        ArrayList vacationsArrayList = new ArrayList();

        DataTable dt = TimeTrackLogic.Logic.DbMethods.getEmployeeVacations(idEmployee, false);

        // A null table gives an empty list rather than null.
        if (dt == null)
        {
            return vacationsArrayList;
        }

        foreach (DataRow dtRow in dt.Rows)
        {
            DateTime dateTimeIni = Convert.ToDateTime(dtRow["startDate"]);
            DateTime dateTimeFim = Convert.ToDateTime(dtRow["endDate"]);
            int numberDays = Convert.ToInt32(dtRow["numberDays"]);
            string motive = dtRow["observations"].ToString();
            bool approved = Convert.ToBoolean(dtRow["approved"]);
            string idVacation = dtRow["idVacations"].ToString();

            vacationsArrayList.Add(idVacation + "," + idEmployee + "," + dateTimeIni + "," + dateTimeFim + "," + numberDays + "," + motive + "," + approved);
        }

        return vacationsArrayList;
    }

    /// <summary>
    /// Gets the absences array list.
    /// </summary>
    /// <param name="start">Start.</param>
    /// <param name="stop">Stop.</param>
    /// <param name="idEmployee">Name employee.</param>
    /// <returns>Absences array list.</returns>
    public ArrayList GetAbsencesArrayList(DateTime start, DateTime stop, string idEmployee)
    {
        // Each absence row becomes one comma-joined string in the order id, start, end, reason id,
        // number of days, hours, minutes. The employee id is not included here, unlike
        // GetVacations.
        ArrayList absencesArrayList = new ArrayList();

        DataTable dt = TimeTrackLogic.Logic.DbMethods.GetEmployeeDatePeriodAbsences(idEmployee, start, stop);

        // A null table gives an empty list rather than null.
        if (dt == null)
        {
            return absencesArrayList;
        }

        foreach (DataRow dtRow in dt.Rows)
        {
            string idAbsence = dtRow["idAbsences"].ToString();
            DateTime dateTimeIni = Convert.ToDateTime(dtRow["startDate"]);
            DateTime dateTimeFim = Convert.ToDateTime(dtRow["endDate"]);
            int numberDays = Convert.ToInt32(dtRow["numberDays"]);
            string motive = dtRow["idReason"].ToString();
            int estHoras = Convert.ToInt32(dtRow["hours"]);
            int estMinutos = Convert.ToInt32(dtRow["minutes"]);

            absencesArrayList.Add(idAbsence + "," + dateTimeIni + "," + dateTimeFim + "," + motive + "," + numberDays + "," + estHoras + "," + estMinutos);
        }

        return absencesArrayList;
    }

    /// <summary>
    /// Generates the data for the report.
    /// </summary>
    private void GenerateData()
    {
        try
        {
            // The year is rebuilt from the combo index: index 0 is last year, 1 this year, 2 next
            // year, matching LoadDataComboBoxYear's three items.
            int month = ASPxComboBoxMonth.SelectedIndex + 1;
            int adjustedYear = Convert.ToInt32(ASPxComboBoxYear.SelectedIndex + (DateTime.Now.Year - 1));

            // copy the data selected in the hash to a table in order to have same treatment as the other reports
            selectedEmployeesDetails = TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees.Clone();

            // Clone above gives the employee schema with no rows. For users with this role flag,
            // Copy replaces it with every employee row.
            if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
            {
                selectedEmployeesDetails = TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees.Copy();
            }
            else
            {
                // Without at least one selected node the method stops after the warning, before
                // the session table is rebuilt.
                if (SelectionTree.TreeDeps.GetSelectedNodes().Count == 0)
                {
                    ShowAlertBox(Resx.YouMustSelectAtLeastOneEmployee, "Warning", string.Empty);
                    return;
                }

                // Fills the cloned table with the rows of the employees picked in the tree.
                loadSelectedEmployees();
            }

            // Replaces the session table with a fresh, empty one, so rows from an earlier run are
            // dropped.
            BuildTableRes();

            // Same week lookup as in GenerateReport. If no text matches, the last week of the
            // month is used.
            ArrayList weeks = GetWeeks(new DateTime(adjustedYear, month, 1), DayOfWeek.Monday);

            Week weekSelected = null;
            for (int i = 0; i < weeks.Count; i++)
            {
                weekSelected = (Week)weeks[i];
                if (ASPxComboBoxWeek.SelectedItem.Text == weekSelected.WeekIntervalText)
                {
                    break;
                }
            }

            if (weekSelected == null)
            {
                return;
            }

            // One report row is produced per selected employee.
            for (var i = 0; i < selectedEmployeesDetails.Rows.Count; i++)
            {
                var idEmployee = selectedEmployeesDetails.Rows[i]["idEmployees"].ToString();
                var number = Convert.ToInt32(selectedEmployeesDetails.Rows[i]["number"]);
                var name = selectedEmployeesDetails.Rows[i]["name"].ToString();
                var rhEmployeeNumber = selectedEmployeesDetails.Rows[i]["rhEmployeeNumber"].ToString();
                var department = selectedEmployeesDetails.Rows[i]["department"].ToString();

                DateTime weekIniDate = weekSelected.StartWeek;

                // Day strings week1 to week7 hold Monday to Sunday, because every week from
                // GetWeeks starts on a Monday.
                Hashtable colunmWeeks = new Hashtable();
                string week1 = string.Empty;
                string week2 = string.Empty;
                string week3 = string.Empty;
                string week4 = string.Empty;
                string week5 = string.Empty;
                string week6 = string.Empty;
                string week7 = string.Empty;

                // Weeks 
                daysDescription = new Hashtable();

                // The headings depend only on the selected week, so each employee pass rebuilds
                // the same table. The last one built is what GenerateReport passes to the report.
                daysDescription.Add(DayOfWeek.Monday, Resx.Monday3 + " " + GetShortDate(weekSelected.StartWeek));
                daysDescription.Add(DayOfWeek.Tuesday, Resx.Tuesday3 + " " + GetShortDate(weekSelected.StartWeek.Date.AddDays(1)));
                daysDescription.Add(DayOfWeek.Wednesday, Resx.Wednesday3 + " " + GetShortDate(weekSelected.StartWeek.Date.AddDays(2)));
                daysDescription.Add(DayOfWeek.Thursday, Resx.Thursday3 + " " + GetShortDate(weekSelected.StartWeek.Date.AddDays(3)));
                daysDescription.Add(DayOfWeek.Friday, Resx.Friday3 + " " + GetShortDate(weekSelected.StartWeek.Date.AddDays(4)));
                daysDescription.Add(DayOfWeek.Saturday, Resx.Saturday3 + " " + GetShortDate(weekSelected.StartWeek.Date.AddDays(5)));
                daysDescription.Add(DayOfWeek.Sunday, Resx.Sunday3 + " " + GetShortDate(weekSelected.StartWeek.Date.AddDays(6)));

                // Daily work summaries for the employee between the week's Monday and Sunday. Each
                // row carries year, month and day columns plus effective and minimum work times.
                DataTable dt = TimeTrackLogic.Logic.DbMethods.GetWorkResume(weekIniDate, weekSelected.StopWeek.Date, idEmployee);

                int hours = 0;
                int minutes = 0;
                int minHours = 0;
                int minMinutes = 0;

                // Obtain Efective Work Hour
                for (int j = 0; j < dt.Rows.Count; j++)
                {
                    // The row's date decides which weekday column it fills.
                    DateTime date = new DateTime(Convert.ToInt32(dt.Rows[j]["year"]), Convert.ToInt32(dt.Rows[j]["month"]), Convert.ToInt32(dt.Rows[j]["day"]));
                    var dayOfWeekOfSchedule = date.DayOfWeek;

                    switch (dayOfWeekOfSchedule)
                    {
                        case DayOfWeek.Monday:
                            var efectiveWorkHourSunday = Convert.ToDateTime(dt.Rows[j]["efectiveWorkHours"]);
                            // Only the hour and minute of the stored value are used, each padded
                            // to two digits. For example, 7 hours 5 minutes becomes "07:05". The
                            // same values are added to the weekly totals.
                            if (efectiveWorkHourSunday.Hour < 10)
                            {
                                week1 += "0";
                            }

                            week1 += efectiveWorkHourSunday.Hour + ":";
                            if (efectiveWorkHourSunday.Minute < 10)
                            {
                                week1 += "0";
                            }

                            week1 += efectiveWorkHourSunday.Minute;

                            hours += efectiveWorkHourSunday.Hour;
                            minutes += efectiveWorkHourSunday.Minute;

                            // The day's minimum work time is also summed. It is used only when the
                            // employee has no weekly schedule, since a weekly schedule resets
                            // these sums further down.
                            minHours += Convert.ToDateTime(dt.Rows[j]["minWorkHours"]).Hour;
                            minMinutes += Convert.ToDateTime(dt.Rows[j]["minWorkHours"]).Minute;
                            break;

                        case DayOfWeek.Tuesday:
                            var efectiveWorkHourSegunda = Convert.ToDateTime(dt.Rows[j]["efectiveWorkHours"]);
                            if (efectiveWorkHourSegunda.Hour < 10)
                            {
                                week2 += "0";
                            }

                            week2 += efectiveWorkHourSegunda.Hour + ":";
                            if (efectiveWorkHourSegunda.Minute < 10)
                            {
                                week2 += "0";
                            }

                            week2 += efectiveWorkHourSegunda.Minute;

                            hours += efectiveWorkHourSegunda.Hour;
                            minutes += efectiveWorkHourSegunda.Minute;

                            minHours += Convert.ToDateTime(dt.Rows[j]["minWorkHours"]).Hour;
                            minMinutes += Convert.ToDateTime(dt.Rows[j]["minWorkHours"]).Minute;
                            break;

                        case DayOfWeek.Wednesday:
                            var efectiveWorkHourTerca = Convert.ToDateTime(dt.Rows[j]["efectiveWorkHours"]);
                            if (efectiveWorkHourTerca.Hour < 10)
                            {
                                week3 += "0";
                            }

                            week3 += efectiveWorkHourTerca.Hour + ":";
                            if (efectiveWorkHourTerca.Minute < 10)
                            {
                                week3 += "0";
                            }

                            week3 += efectiveWorkHourTerca.Minute;

                            hours += efectiveWorkHourTerca.Hour;
                            minutes += efectiveWorkHourTerca.Minute;

                            minHours += Convert.ToDateTime(dt.Rows[j]["minWorkHours"]).Hour;
                            minMinutes += Convert.ToDateTime(dt.Rows[j]["minWorkHours"]).Minute;
                            break;

                        case DayOfWeek.Thursday:
                            var efectiveWorkHourQuarta = Convert.ToDateTime(dt.Rows[j]["efectiveWorkHours"]);
                            if (efectiveWorkHourQuarta.Hour < 10)
                            {
                                week4 += "0";
                            }

                            week4 += efectiveWorkHourQuarta.Hour + ":";
                            if (efectiveWorkHourQuarta.Minute < 10)
                            {
                                week4 += "0";
                            }

                            week4 += efectiveWorkHourQuarta.Minute;

                            hours += efectiveWorkHourQuarta.Hour;
                            minutes += efectiveWorkHourQuarta.Minute;

                            minHours += Convert.ToDateTime(dt.Rows[j]["minWorkHours"]).Hour;
                            minMinutes += Convert.ToDateTime(dt.Rows[j]["minWorkHours"]).Minute;
                            break;

                        case DayOfWeek.Friday:
                            var efectiveWorkHourQuinta = Convert.ToDateTime(dt.Rows[j]["efectiveWorkHours"]);
                            if (efectiveWorkHourQuinta.Hour < 10)
                            {
                                week5 += "0";
                            }

                            week5 += efectiveWorkHourQuinta.Hour + ":";
                            if (efectiveWorkHourQuinta.Minute < 10)
                            {
                                week5 += "0";
                            }

                            week5 += efectiveWorkHourQuinta.Minute;

                            hours += efectiveWorkHourQuinta.Hour;
                            minutes += efectiveWorkHourQuinta.Minute;

                            minHours += Convert.ToDateTime(dt.Rows[j]["minWorkHours"]).Hour;
                            minMinutes += Convert.ToDateTime(dt.Rows[j]["minWorkHours"]).Minute;
                            break;

                        case DayOfWeek.Saturday:
                            var efectiveWorkHourSexta = Convert.ToDateTime(dt.Rows[j]["efectiveWorkHours"]);
                            if (efectiveWorkHourSexta.Hour < 10)
                            {
                                week6 += "0";
                            }

                            week6 += efectiveWorkHourSexta.Hour + ":";
                            if (efectiveWorkHourSexta.Minute < 10)
                            {
                                week6 += "0";
                            }

                            week6 += efectiveWorkHourSexta.Minute;

                            hours += efectiveWorkHourSexta.Hour;
                            minutes += efectiveWorkHourSexta.Minute;

                            minHours += Convert.ToDateTime(dt.Rows[j]["minWorkHours"]).Hour;
                            minMinutes += Convert.ToDateTime(dt.Rows[j]["minWorkHours"]).Minute;
                            break;

                        case DayOfWeek.Sunday:
                            var efectiveWorkHourSabado = Convert.ToDateTime(dt.Rows[j]["efectiveWorkHours"]);
                            if (efectiveWorkHourSabado.Hour < 10)
                            {
                                week7 += "0";
                            }

                            week7 += efectiveWorkHourSabado.Hour + ":";
                            if (efectiveWorkHourSabado.Minute < 10)
                            {
                                week7 += "0";
                            }

                            week7 += efectiveWorkHourSabado.Minute;

                            hours += efectiveWorkHourSabado.Hour;
                            minutes += efectiveWorkHourSabado.Minute;

                            minHours += Convert.ToDateTime(dt.Rows[j]["minWorkHours"]).Hour;
                            minMinutes += Convert.ToDateTime(dt.Rows[j]["minWorkHours"]).Minute;
                            break;

                        // This branch ends the whole GenerateData call, not just the current
                        // employee.
                        default:

                            Log.Error("RepEmployeesWeekSchedulesWork - Unable to identify the name of week!");
                            return;
                    }
                }

                // Carries whole hours out of the minute sum. For example, 8:45 plus 7:30 gives 15
                // hours and 75 minutes, which becomes 16:15.
                while (minutes >= 60)
                {
                    hours++;
                    minutes -= 60;
                }

                // Hours are padded only below 10, so totals of 100 hours or more print in full,
                // e.g. "40:05" or "120:00".
                string efectiveWorkHours = string.Empty;
                if (hours < 10)
                {
                    efectiveWorkHours += "0";
                }

                efectiveWorkHours += hours + ":";
                if (minutes < 10)
                {
                    efectiveWorkHours += "0";
                }

                efectiveWorkHours += minutes;

                // CARGA HORA SEMANA.
                // Vai a tabela WeekScheduleWorkerExcep buscar o tipo de jornada semanal
                Schedules schedules = new Schedules(TimeTrackLogic.Logic, idEmployee, weekSelected.StartWeek.Date);

                // Days with no summary row show "00:00" rather than a blank cell.
                if (week1.Equals(string.Empty))
                {
                    week1 = "00:00";
                }

                if (week2.Equals(string.Empty))
                {
                    week2 = "00:00";
                }

                if (week3.Equals(string.Empty))
                {
                    week3 = "00:00";
                }

                if (week4.Equals(string.Empty))
                {
                    week4 = "00:00";
                }

                if (week5.Equals(string.Empty))
                {
                    week5 = "00:00";
                }

                if (week6.Equals(string.Empty))
                {
                    week6 = "00:00";
                }

                if (week7.Equals(string.Empty))
                {
                    week7 = "00:00";
                }

                string cargaTotal = string.Empty;

                // CASO SEJA "CONFIGURAÇAO DE JORNADA DE SEMANA" ESTA NAO TEM HORAS MINIMAS DE TRABALHO,
                // POR ISSO RECEBE FUNÇAO TrabalhoMinSemana
                if (schedules.SchedulesDto.WeekSchedule)
                {
                    // The per-day minimums summed above are discarded, and the weekly figure
                    // replaces them.
                    minHours = 0;
                    minMinutes = 0;

                    // os dias inteiros(24 horas) que a jornada de semana leva, passa a horas
                    DateTime dtSchedule = schedules.SchedulesDto.MinWeekWorkHours;
                    // Example: a value on day 2 at 16:30 gives one pass, adding 24 hours. Then 16
                    // hours and 30 minutes are added below, for 40:30.
                    while (dtSchedule.Day > 1)
                    {
                        minHours += 24;

                        dtSchedule = dtSchedule.AddDays(-1);
                    }

                    // adiciona as horas que sobram
                    minHours += dtSchedule.Hour;
                    minMinutes += dtSchedule.Minute;
                }

                // Same carry as for the effective time, so a minute value of 60 or more rolls into
                // the hours.
                while (minMinutes >= 60)
                {
                    minHours++;
                    minMinutes -= 60;
                }

                // Change to String
                cargaTotal = string.Empty;
                // Builds the required-hours text in the same zero-padded H:MM style as the
                // effective total.
                if (minHours < 10)
                {
                    cargaTotal += "0";
                }

                cargaTotal += minHours + ":";
                if (minMinutes < 10)
                {
                    cargaTotal += "0";
                }

                cargaTotal += minMinutes;

                // CALCULA DIFERENÇAS
                TimeSpan t2 = new TimeSpan(minHours, minMinutes, 0);
                // t2 is the required time minus the worked time, so a positive value means the
                // employee is short.
                t2 = t2.Subtract(TimeSpan.FromHours(hours));
                t2 = t2.Subtract(TimeSpan.FromMinutes(minutes));

                string diff2 = string.Empty;

                // Hours and Minutes are the TimeSpan's components, each from -23 to 23 and -59 to
                // 59. Whole days are kept separately in Days.
                var horasT = t2.Hours;
                var minutosT = t2.Minutes;

                // Adds 24 hours for each positive whole day. For example, a shortfall of 1 day and
                // 16 hours gives 40 hours.
                while (t2.Days > 0)
                {
                    horasT += 24;

                    t2 = t2.Subtract(TimeSpan.FromDays(1));
                }

                // A positive hour part (a shortfall) gets a leading minus. Example: 40:00 required
                // and 37:30 worked gives t2 = 2:30 and text "-02:30". With 42:15 worked, t2 =
                // -2:15, both parts are negated, and the text is "02:15".
                if (horasT <= 0)
                {
                    horasT = horasT * -1;
                }
                else
                {
                    diff2 = diff2 + "-";
                }

                // When the hour part is zero, the minutes alone set the sign. For example, t2 =
                // 0:30 gives "-00:30", and t2 = -0:30 gives "00:30".
                if (minutosT <= 0)
                {
                    minutosT = minutosT * -1;
                }
                else
                {
                    // Prevents a second minus when the hour part already added one.
                    if (diff2.Equals(string.Empty))
                    {
                        diff2 = diff2 + "-";
                    }
                }

                if (horasT < 10)
                {
                    diff2 = diff2 + "0";
                }

                diff2 = diff2 + horasT + ":";
                if (minutosT < 10)
                {
                    diff2 = diff2 + "0";
                }

                diff2 = diff2 + minutosT;

                // The values must stay in BuildTableRes column order. The effective total goes
                // into "observations", the empty colunmWeeks table into "weekInfo", the required
                // time into "weekWork" and the difference into "difference".
                DtReportEmployeesWeekSchedules.Rows.Add(
                    idEmployee,
                    number,
                    name,
                    efectiveWorkHours,
                    week1,
                    week2,
                    week3,
                    week4,
                    week5,
                    week6,
                    week7,
                    colunmWeeks,
                    cargaTotal,
                    diff2,
                    rhEmployeeNumber,
                    department
                );
            }

            // Empties the selection table once all report rows are built.
            selectedEmployeesDetails.Rows.Clear();
        }
        catch (Exception ex)
        {
            // Storing null makes the following GenerateReport call show the no-data alert instead
            // of a partial report.
            Log.Error("RepEmployeesWeekSchedulesWork - Unable to build the week report data: " + ex);
            DtReportEmployeesWeekSchedules = null;
        }
    }

    /// <summary>
    /// Loads the selected employees.
    /// </summary>
    private void loadSelectedEmployees()
    {
        // Each selected tree node's Id is looked up in the full employee table, and only the first
        // matching row is used. Nodes with no matching employee are skipped.
        foreach (DevExpress.Web.ASPxTreeList.TreeListNode node in SelectionTree.TreeDeps.GetSelectedNodes())
        {
            DataRow[] dataRow = TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees.Select(string.Format("idEmployees = '{0}'",
                                                                ((TreeDto)node.DataItem).Id));

            if (dataRow.Length > 0)
            {
                // ItemArray can be added directly because selectedEmployeesDetails was cloned from
                // the same table, so the column order matches.
                selectedEmployeesDetails.Rows.Add(dataRow[0].ItemArray);
            }
        }
    }

    /// <summary>
    /// Build the DataTable with data from all employees under that tracking dataTable.
    /// </summary>
    private void BuildTableRes()
    {
        // Assigning through the property stores the new table in session. Columns added afterwards
        // change that same stored instance.
        DtReportEmployeesWeekSchedules = new DataTable();

        DtReportEmployeesWeekSchedules.Columns.Add("idEmployee", typeof(string));
        DtReportEmployeesWeekSchedules.Columns.Add("number", typeof(int));
        DtReportEmployeesWeekSchedules.Columns.Add("name", typeof(string));
        DtReportEmployeesWeekSchedules.Columns.Add("observations", typeof(string)); // hrs efectivas (total)
        DtReportEmployeesWeekSchedules.Columns.Add("gridColumnEmployeeWeekSeg", typeof(string));
        DtReportEmployeesWeekSchedules.Columns.Add("gridColumnEmployeeWeekTer", typeof(string));
        DtReportEmployeesWeekSchedules.Columns.Add("gridColumnEmployeeWeekQua", typeof(string));
        DtReportEmployeesWeekSchedules.Columns.Add("gridColumnEmployeeWeekQui", typeof(string));
        DtReportEmployeesWeekSchedules.Columns.Add("gridColumnEmployeeWeekSex", typeof(string));
        DtReportEmployeesWeekSchedules.Columns.Add("gridColumnEmployeeWeekSab", typeof(string));
        DtReportEmployeesWeekSchedules.Columns.Add("gridColumnEmployeeWeekDom", typeof(string));
        DtReportEmployeesWeekSchedules.Columns.Add("weekInfo", typeof(object));
        DtReportEmployeesWeekSchedules.Columns.Add("weekWork", typeof(string));
        DtReportEmployeesWeekSchedules.Columns.Add("difference", typeof(string));
        DtReportEmployeesWeekSchedules.Columns.Add("rhEmployeeNumber", typeof(string));
        DtReportEmployeesWeekSchedules.Columns.Add("department", typeof(string));
    }

    /// <summary>
    /// Load the combobox month data.
    /// </summary>
    private void LoadComboMonth()
    {
        // With no months configured, the combo is left as it is and nothing is selected.
        if (TimeTrackLogic.Logic.Parameters.Months.Count == 0)
        {
            return;
        }

        ASPxComboBoxMonth.Items.Clear();
        ASPxComboBoxMonth.Items.AddRange(TimeTrackLogic.Logic.Parameters.Months);
        // Selects the current month. Code elsewhere reads the month number back as SelectedIndex +
        // 1.
        ASPxComboBoxMonth.SelectedIndex = DateTime.Now.Month - 1;
    }

    /// <summary>
    /// Loads the week array list data.
    /// </summary>
    private void LoadWeekArrayListData()
    {
        // The month and year come from the combo indexes, using the same year mapping as
        // GenerateData.
        int month = ASPxComboBoxMonth.SelectedIndex + 1;
        int year = Convert.ToInt32(ASPxComboBoxYear.SelectedIndex + (DateTime.Now.Year - 1));

        ArrayList weeks = GetWeeks(new DateTime(year, month, 1), DayOfWeek.Monday);

        if (dtWeeks == null)
        {
            return;
        }

        // Clears earlier rows so that a month change does not add its weeks to the old ones.
        dtWeeks.Rows.Clear();

        for (int i = 0; i < weeks.Count; i++)
        {
            // Uses days 1, 8, 15 and so on, at most the month's last day. The value is a
            // week-of-year number under the FirstDay rule with Monday as the first day.
            DateTime dateTime = new DateTime(year, month, Math.Min((i * 7) + 1, DateTime.DaysInMonth(year, month)));
            int weekNumber = System.Globalization.CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(dateTime, System.Globalization.CalendarWeekRule.FirstDay, DayOfWeek.Monday);
            Week weekSelected = (Week)weeks[i];
            // The combo's value is the week-of-year number and its text is the interval. The
            // report code finds the week by the text, not by this value.
            dtWeeks.Rows.Add(weekNumber, weekSelected.WeekIntervalText);
        }

        BindLookUpEditWeek();
    }

    /// <summary>
    /// Bind the LookUpEdit week.
    /// </summary>
    private void BindLookUpEditWeek()
    {
        if (dtWeeks == null)
        {
            return;
        }

        // The combo shows the interval text and the first week of the month is selected by
        // default.
        ASPxComboBoxWeek.DataSource = dtWeeks;
        ASPxComboBoxWeek.ValueField = "indexWeek";
        ASPxComboBoxWeek.TextField = "weekIntervalText";
        ASPxComboBoxWeek.DataBind();
        ASPxComboBoxWeek.SelectedIndex = 0;
    }

    /// <summary>
    /// Gets the array list of weeks.
    /// </summary>
    /// <param name="month">Data.</param>
    /// <param name="startOfWeek">Day of week.</param>
    /// <returns>ArrayList of WeekObjects.</returns>
    public ArrayList GetWeeks(DateTime month, DayOfWeek startOfWeek)
    {
        // Every caller passes the 1st of a month, so month.DayOfWeek below is the weekday of the
        // month's first day.
        DateTime firstDayOfMonth = new DateTime(month.Year, month.Month, 1);

        // The C# remainder keeps the sign of the left operand, so the offset lies between -6 and 0
        // and the first week can begin in the previous month. Example: if the 1st is a Wednesday
        // (3), then (1 - 3 - 7) % 7 = -2 and the first week starts two days earlier, on a Monday.
        // If the 1st is a Sunday (0), the first week starts six days earlier.
        int diff2 = ((int)startOfWeek - (int)month.DayOfWeek - 7) % 7;

        // start is the Monday on or before the 1st of the month.
        DateTime start = firstDayOfMonth.AddDays(diff2);

        ArrayList retval = new ArrayList();

        DateTime beginningOfWeek = start;

        // The week count is the number of weeks from that Monday that reach into the month.
        // Consecutive weeks are always exactly 7 days apart, each running from Monday to Sunday.
        for (int i = 0; i < (DateTime.DaysInMonth(month.Year, month.Month) - diff2 + 6) / 7; i++)
        {
            // The first pass keeps start. Every later pass moves the start forward by one week.
            if (i > 0)
            {
                beginningOfWeek = beginningOfWeek.AddDays(7);
            }

            // Example: a 31-day month starting on a Wednesday gives diff2 = -2 and (31 + 2 + 6) /
            // 7 = 5 weeks. They run from the Monday before the 1st through a Sunday that covers
            // the 31st.
            DateTime endOfWeek = beginningOfWeek.AddDays(6);

            retval.Add(new Week(TimeTrackLogic.Logic, beginningOfWeek, endOfWeek));
        }

        return retval;
    }

    /// <summary>
    /// Gets the array list of weeks.
    /// </summary>
    /// <param name="iYear">Ano da semana.</param>
    /// <param name="iMonth">Mes da semana.</param>
    /// <returns>Number of weeks in month.</returns>
    private int GetNrWeeksInMonth(int iYear, int iMonth)
    {
        // Counts the days 1, 8, 15, 22 and 29 that fall inside the month. A 28-day February gives
        // 4, and any month of 29 days or more gives 5.
        int nr = 0;

        for (DateTime day = new DateTime(iYear, iMonth, 1); day.Month == iMonth; day = day.AddDays(7))
        {
            nr++;
        }

        return nr;
    }

    /// <summary>
    /// Loads the combo box year.
    /// </summary>
    private void LoadDataComboBoxYear()
    {
        ASPxComboBoxYear.Items.Clear();
        // Offers last year, this year and next year, with the year number as both text and value.
        ASPxComboBoxYear.Items.Add(Convert.ToString(DateTime.Now.Year - 1), DateTime.Now.Year - 1);
        ASPxComboBoxYear.Items.Add(Convert.ToString(DateTime.Now.Year), DateTime.Now.Year);
        ASPxComboBoxYear.Items.Add(Convert.ToString(DateTime.Now.Year + 1), DateTime.Now.Year + 1);
        // Index 1 selects the current year. GenerateData and LoadWeekArrayListData turn the index
        // back into a year by adding the current year minus one.
        ASPxComboBoxYear.SelectedIndex = 1;
    }

    #endregion Private Methods

    #region Protected Methods

    /// <summary>
    /// Handles the SelectedIndexChanged event of the ASPx combo box month.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
    protected void ASPxComboBoxMonth_SelectedIndexChanged(object sender, EventArgs e)
    {
        // The week table is recreated for the newly selected month before the list is rebuilt.
        // LoadWeekArrayListData fills only the first two columns, so "objWeek" stays empty.
        dtWeeks = new DataTable();
        dtWeeks.Columns.Add("indexWeek", typeof(int));
        dtWeeks.Columns.Add("weekIntervalText", typeof(string));
        dtWeeks.Columns.Add("objWeek", typeof(object));
        LoadWeekArrayListData();
    }

    #endregion Protected Methods
}
