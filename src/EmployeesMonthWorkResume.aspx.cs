/*
 * Builds a monthly work summary for one or more employees over a chosen date range and shows it in
 * a DevExpress document viewer. The report button runs LoadReport. LoadReport either fills the
 * result table with preset demo rows or calls GenerateData, which checks the range, stores it as
 * the user's filters, resets the running totals and calls AddEmployeeWorkResume once per chosen
 * employee. Each of those calls appends one row to result and adds its hours and minutes to the
 * total fields. GenerateReport then turns those totals into hour-and-minute text and passes
 * everything to RelEmplMonthWorkResume.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using DevExpress.Web;
using log4net;
using time.track;
using time.track.logic;
using TimeLogic;
using time.track.logic.Resources.Localization;
using static time.track.utils.Shared;
using time.track.logic.Dtos;

public partial class EmployeesMonthWorkResume : BasePageExtended
{
    /// <summary>
    /// These controls are bound from the page markup: the two date edits set the period, and
    /// SelectionTree holds the employee choices.
    /// </summary>
    protected UpdatePanel UpdatePanel1;
    protected ASPxImage PageHeaderImage;
    protected ASPxLabel PageHeaderLabel;
    protected ASPxButton ASPxButtonReport;
    protected ASPxLabel ASPxLabel3;
    protected SelectionTree SelectionTree;
    protected ASPxLabel ASPxLabel4;
    protected ASPxDateEdit ASPxDateEdit1;
    protected ASPxLabel ASPxLabel1;
    protected ASPxDateEdit ASPxDateEdit2;
    protected DevExpress.XtraReports.Web.ASPxWebDocumentViewer ASPxWebDocumentViewer1;

    /// <summary>
    /// Runs on every request, and the access check gates all of it. Labels are localized again on
    /// each postback, but the audit entry and the default dates are written only on the first
    /// non-callback load, so dates the user has edited are kept.
    /// </summary>
    private void Page_Load(object sender, EventArgs e)
    {
        if (ValidateUserAccess(Oids.idFunctionstimetrackPortalReportsMonthResume))
        {
            loadLanguageResources();

            if (!IsCallback && !IsPostBack)
            {
                AddViewPageAudit("ReportMonthlySummary");
                InitData();
            }
        }
    }

    /// <summary>
    /// Fills result and the totals, from fixed demo values or from the database, and then always
    /// calls GenerateReport. When GenerateData returns 0 or -1, result is set to null, so
    /// GenerateReport shows the no-data alert instead of a report.
    /// </summary>
    private void LoadReport()
    {
        if (Logic.Parameters.ParametersDto.PortalUseDemo)
        {
            ShowAlertBox(Resx.PortalInDemoModeTheDataPresentedMayNotComplyWithTheFiltersApplied, "Info", "");

            // The demo table has the same fourteen columns in the same order as the one built in
            // GenerateData, so the report receives the same shape in both modes.
            result = new DataTable();

            result.Columns.Add("idEmployee", typeof(string));
            result.Columns.Add("number", typeof(string));
            result.Columns.Add("name", typeof(string));
            result.Columns.Add("department", typeof(string));
            result.Columns.Add("minWorkHours", typeof(string));
            result.Columns.Add("totalWorkHours", typeof(string));
            result.Columns.Add("injustifiedAbsences", typeof(string));
            result.Columns.Add("justifiedAbsences", typeof(string));
            result.Columns.Add("daysWork", typeof(string));
            result.Columns.Add("holidays", typeof(string));
            result.Columns.Add("justifyString", typeof(string));
            result.Columns.Add("obs", typeof(string));
            result.Columns.Add("count", typeof(string));
            result.Columns.Add("rhEmployeeNumber", typeof(string));

            result.Rows.Add("83af10a4-e22f-4436-bd5a-aa1357952787", "1000", "Rita Almeida", "Departamento Desenvolvimento Software", "304h 0min", "199h 42min", "2h 20min", "64h 0min", "38 dia(s)", "1 dia", "Falta Injustificada (8)", "", "2", "");
            result.Rows.Add("4df8fc8c-585c-44bd-a972-e556c728e050", "1001", "Hugo Pinto", "Departamento Desenvolvimento Software", "216h 0min", "144h 12min", "10h 44min", "88h 0min", "27 dia(s)", "1 dia", "Falta Injustificada (12)", "2 Inconsistências", "2", "");

            // The preset totals keep hours and minutes as separate parts, as the real path does;
            // GenerateReport carries each 60 minutes into an hour.
            totalVacations = 2;
            totalMinMinutes = 0;
            totalMinHours = 520;
            totalWorkMinutes = 54;
            totalWorkHours = 343;
            totalUnjustifiedMinutes = 4;
            totalUnjustifiedHours = 13;
            totalJustifiedMinutes = 0;
            totalJustifiedHours = 152;
        }
        else
        {
            int resultData = GenerateData();

            if (resultData <= 0)
                result = null;
        }


        GenerateReport();

    }

    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resx.Reports, Resx.ReportMonthlySummary);
        SetActiveMenuItems("ParentReports", "ReportMonthlySummary");

        PageHeaderLabel.Text = Resx.ReportMonthlySummary;
        ASPxLabel3.Text = Resx.Employees + ":";
        ASPxLabel1.Text = Resx.EndDate + ":";
        ASPxLabel4.Text = Resx.StartDate + ":";
        ASPxButtonReport.Text = Resx.SeeReport;
    }

    /// <summary>
    /// Users limited to their own data have the employee tree and its label hidden, because only
    /// their own record is reported. The dates come from the filters that GenerateData stored on an
    /// earlier run.
    /// </summary>
    private void InitData()
    {

        if (Logic.EmployeeDetails.Role.OnlyIsDataBool)
        {
            SelectionTree.TreeDeps.Enabled = false;
            SelectionTree.TreeDeps.Visible = false;
            SelectionTree.DdNodes.Visible = false;
            ASPxLabel3.Visible = false;
        }

        ASPxDateEdit1.Date = Logic.EmployeeDetails.StartDateFilters;
        ASPxDateEdit2.Date = Logic.EmployeeDetails.EndDateFilters;
    }

    /// <summary>
    /// Returns -1 when the start date is after the end date and 0 when no tree node is selected. It
    /// returns 1 otherwise, including when an exception was logged part way, in which case result
    /// holds only the rows added before it.
    /// </summary>
    private int GenerateData()
    {

        if (ASPxDateEdit1.Date > ASPxDateEdit2.Date)
        {
            ShowAlertBox(Resx.TheStartDateMayNotExceedTheEndDate, "Error", "");
            return -1;
        }

        // The range is stored before querying so that the next first load of the page starts with
        // the same dates.
        Logic.EmployeeDetails.StartDateFilters = ASPxDateEdit1.Date;
        Logic.EmployeeDetails.EndDateFilters = ASPxDateEdit2.Date;

        try
        {
            result = new DataTable();
            // The total fields are class members and are reset here, because AddEmployeeWorkResume only adds
            // to them.
            result.Rows.Clear();

            result.Columns.Add("idEmployee", typeof(string));
            result.Columns.Add("number", typeof(string));
            result.Columns.Add("name", typeof(string));
            result.Columns.Add("department", typeof(string));
            result.Columns.Add("minWorkHours", typeof(string));
            result.Columns.Add("totalWorkHours", typeof(string));
            result.Columns.Add("injustifiedAbsences", typeof(string));
            result.Columns.Add("justifiedAbsences", typeof(string));
            result.Columns.Add("daysWork", typeof(string));
            result.Columns.Add("holidays", typeof(string));
            result.Columns.Add("justifyString", typeof(string));
            result.Columns.Add("obs", typeof(string));
            result.Columns.Add("count", typeof(string));
            result.Columns.Add("rhEmployeeNumber", typeof(string));

            totalVacations = totalMinHours = totalMinMinutes = totalWorkHours = totalWorkMinutes = totalUnjustifiedHours = totalUnjustifiedMinutes = totalJustifiedHours = totalJustifiedMinutes = 0;

            // Users limited to their own data report only themselves; all other users get one row
            // per selected node that matches an employee.
            if (Logic.EmployeeDetails.Role.OnlyIsDataBool)
                AddEmployeeWorkResume(Logic.EmployeeDetails.Employee.IdEmployees.ToString());
            else
            {
                if (SelectionTree.TreeDeps.GetSelectedNodes().Count == 0)
                {
                    ShowAlertBox(Resx.YouMustSelectAtLeastOneEmployee, "Warning", "");
                    return 0;
                }

                foreach (DevExpress.Web.ASPxTreeList.TreeListNode node in SelectionTree.TreeDeps.GetSelectedNodes())
                {
                    // A node is reported only when its Id matches an idEmployees row in the cached
                    // employee table, and other nodes are skipped without a message. If no
                    // selected node matches, result stays empty and GenerateReport shows the
                    // no-data alert.
                    if (Logic.Parameters.AllAuxTab.Employees.Select(string.Format("idEmployees = '{0}'", ((time.track.logic.Dtos.TreeDto)node.DataItem).Id.ToString())).Length > 0)
                        AddEmployeeWorkResume(((time.track.logic.Dtos.TreeDto)node.DataItem).Id.ToString());
                }

            }

        }
        catch (Exception ex)
        {
            Log.Error("", ex);
        }

        return 1;
    }

    /// <summary>
    /// Builds one summary row for an employee. It sums the daily minimum and effective hours from
    /// GetWorkResume, counts holidays with GetNrHolidays, splits absence time by reason, adds all
    /// of these to the total fields and appends the row to result. An exception ends the method
    /// where it occurs, with no row added if it comes before the append.
    /// </summary>
    private void AddEmployeeWorkResume(string idEmployee)
    {
        try
        {
            DataTable employee = Logic.DbMethods.getEmployee(idEmployee, false);

            TimeSpan timeSpanMinWorkHours = new TimeSpan(), timeSpanEfectiveHours = new TimeSpan();

            Hashtable ht = new Hashtable();
            Hashtable htAbsences = new Hashtable();

            int justificationsCount = 0, workDays = 0;
            string resultStr = "";
            int countInconsistencies = 0;

            List<string> justificationsTypes = new List<string>();
            List<int> justificationsTypesCount = new List<int>();

            string strUnjustifiedAbsences = "0h 0min";
            string strJustifiedAbsences = "0h 0min";
            string nrDaysHolidays = "0 dias";
            string nrDaysAusences = "0 dias";

            DateTime startDate = ASPxDateEdit1.Date;
            DateTime endDate = ASPxDateEdit2.Date;

            // Returns one row per day of the range. A null table skips both the holiday count and
            // the day loop, so the zero defaults are kept.
            DataTable dtWorkResume = Logic.DbMethods.GetWorkResume(startDate, endDate, idEmployee, "", false, false, false, false, false, false);

            if (dtWorkResume != null)
            {
                double countVacations = GetNrHolidays(idEmployee, startDate, endDate);
                nrDaysHolidays = countVacations.ToString() + GetStringDay(countVacations);
                totalVacations += countVacations;

                if (dtWorkResume.Rows.Count > 0)
                {
                    workDays = 0;
                    for (int i = 0; i < dtWorkResume.Rows.Count; i++)
                    {
                        // Each day with untreated exceptions adds one to the count used in the obs
                        // text.
                        if (Convert.ToBoolean(dtWorkResume.Rows[i]["notTratedExceptions"])) countInconsistencies++;

                        DateTime dateSchedule = Convert.ToDateTime(dtWorkResume.Rows[i]["date"]);
                        DateTime row1 = Convert.ToDateTime(dtWorkResume.Rows[i]["minWorkHours"]);
                        DateTime row2 = Convert.ToDateTime(dtWorkResume.Rows[i]["efectiveWorkHours"]);
                        TimeSpan extraTr = TimeSpan.Parse(dtWorkResume.Rows[i]["extraHoursToDisplay"].ToString());

                        // Effective time takes only the hour and minute of efectiveWorkHours.
                        // Unless FullEffectiveHours is set, extraHoursToDisplay is added on top,
                        // so 7:30 plus 1:15 gives 8:45.
                        TimeSpan strWorkHours = new TimeSpan(row2.Hour, row2.Minute, 0);
                        if (!Logic.Parameters.ParametersDto.FullEffectiveHours)
                            strWorkHours = strWorkHours.Add(extraTr);

                        TimeSpan row1TimeSpan = new TimeSpan(row1.Hour, row1.Minute, row1.Second);
                        // Only the hours, minutes and seconds parts of strWorkHours are kept, so
                        // any whole-day part of that sum is dropped.
                        TimeSpan row2TimeSpan = new TimeSpan(strWorkHours.Hours, strWorkHours.Minutes, strWorkHours.Seconds);

                        // When the schedule for that date has Isento set, the day's minimum is
                        // replaced by the weekly minimum divided evenly over the days the work
                        // resume has in that week.
                        Schedules sch = new Schedules(Logic, idEmployee, dateSchedule);
                        if (sch.SchedulesDto.Isento)
                        {
                            DateTime weekStartDate = dateSchedule, weekEndDate = dateSchedule;
                            // Finds the Monday-to-Sunday week that contains the date. A Wednesday
                            // moves back 2 days to Monday, and the end is the next Monday minus
                            // one second, which is the last second of Sunday when the date is at
                            // midnight.
                            switch (dateSchedule.DayOfWeek)
                            {
                                case DayOfWeek.Monday:
                                    weekStartDate = dateSchedule;
                                    weekEndDate = dateSchedule.AddDays(7).AddSeconds(-1);
                                    break;
                                case DayOfWeek.Tuesday:
                                    weekStartDate = dateSchedule.AddDays(-1);
                                    weekEndDate = dateSchedule.AddDays(6).AddSeconds(-1);
                                    break;
                                case DayOfWeek.Wednesday:
                                    weekStartDate = dateSchedule.AddDays(-2);
                                    weekEndDate = dateSchedule.AddDays(5).AddSeconds(-1);
                                    break;
                                case DayOfWeek.Thursday:
                                    weekStartDate = dateSchedule.AddDays(-3);
                                    weekEndDate = dateSchedule.AddDays(4).AddSeconds(-1);
                                    break;
                                case DayOfWeek.Friday:
                                    weekStartDate = dateSchedule.AddDays(-4);
                                    weekEndDate = dateSchedule.AddDays(3).AddSeconds(-1);
                                    break;
                                case DayOfWeek.Saturday:
                                    weekStartDate = dateSchedule.AddDays(-5);
                                    weekEndDate = dateSchedule.AddDays(2).AddSeconds(-1);
                                    break;
                                case DayOfWeek.Sunday:
                                    weekStartDate = dateSchedule.AddDays(-6);
                                    weekEndDate = dateSchedule.AddDays(1).AddSeconds(-1);
                                    break;
                            }

                            // numberDays is the number of work resume rows in that week, and it is
                            // the divisor used below.
                            int numberDays = Logic.DbMethods.GetWorkResume(weekStartDate , weekEndDate, idEmployee, "", false, false, false, false, false, false).Rows.Count;

                            int minutes = 0;
                            // MinWeekWorkHours is a DateTime that stands for a length of time.
                            // Each day of the month past the 1st adds 24 hours, then the hour and
                            // minute are added, so day 2 at 16:00 gives 1440 + 960 = 2400 minutes.
                            DateTime auxDate = sch.SchedulesDto.MinWeekWorkHours;
                            while (auxDate.Day > 1) {
                                minutes += 60 * 24;
                                auxDate = auxDate.AddDays(-1);
                            }

                            minutes += auxDate.Hour * 60;
                            minutes += auxDate.Minute;

                            // This is integer division: 2400 minutes over 5 days gives 480
                            // minutes, which is 8 hours per day, and any leftover minutes are
                            // dropped.
                            row1TimeSpan = TimeSpan.FromMinutes( minutes / numberDays );
                        }

                        timeSpanMinWorkHours = timeSpanMinWorkHours + row1TimeSpan;
                        timeSpanEfectiveHours = timeSpanEfectiveHours + row2TimeSpan;

                        // The test uses the running total, not this row's minimum. Once any row
                        // has added a positive minimum, every row from then on is counted.
                        if (timeSpanMinWorkHours.TotalMinutes > 0)
                            workDays++;
                    }
                }
            }

            // Whole days are folded into hours, so a total of 1 day and 2 hours shows as 26h;
            // minutes are kept separately.
            int horasMin = timeSpanMinWorkHours.Hours + (timeSpanMinWorkHours.Days * 24);
            int horasEfectivas = timeSpanEfectiveHours.Hours + (timeSpanEfectiveHours.Days * 24);

            // This count fills the daysWork column.
            nrDaysAusences = workDays.ToString() + " dia(s)";

            string strHorasMinimoDiario = horasMin.ToString() + "h " + timeSpanMinWorkHours.Minutes.ToString() + "min";
            string strHorasEfectivas = horasEfectivas.ToString() + "h " + timeSpanEfectiveHours.Minutes.ToString() + "min";

            //Calculate Absences
            TimeSpan justifiedTime = new TimeSpan();
            TimeSpan unjustifiedTime = new TimeSpan();
            // Each absence row's hours and minutes go to unjustified time when idReason is one of
            // the five listed ids, and to justified time otherwise.
            DataTable dt = Logic.DbMethods.GetEmployeeAbsencesFromDate(idEmployee, startDate, endDate, startDate, false, false, true);

            if (dt != null && dt.Rows.Count != 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    int hour = Convert.ToInt32(dt.Rows[i]["hours"]);
                    int minutes = Convert.ToInt32(dt.Rows[i]["minutes"]);
                    string idReason = dt.Rows[i]["idReason"].ToString();
                    if (idReason == "64696ecc-4ffd-4e76-b646-67b947444cbb" || idReason == "64696ecc-4ffd-4e76-b646-67b947444cbc"
                         || idReason == "de0032ab-357b-42e9-9188-d61592dbe2c5" || idReason == "64696ecc-4ffd-4e76-b646-67b947444cbd" || idReason == "64696ecc-4ffd-4e76-b646-67b947444cbe")
                    {
                        unjustifiedTime = unjustifiedTime.Add(new TimeSpan(hour, minutes, 0));
                    }
                    else
                    {
                        justifiedTime = justifiedTime.Add(new TimeSpan(hour, minutes, 0));
                    }


                    // Reason names are counted in two parallel lists that keep first-seen order,
                    // so index i in one list matches index i in the other.
                    string resultTmp = dt.Rows[i]["reasonName"].ToString();
                    if (justificationsTypes.Contains(resultTmp))
                    {
                        int index = justificationsTypes.IndexOf(resultTmp);
                        justificationsTypesCount[index]++;
                    }
                    else
                    {
                        justificationsTypes.Add(resultTmp);
                        justificationsTypesCount.Add(1);
                    }

                }
            }

            // Days, hours and minutes are passed separately, so absences that add up to more than
            // 24h keep their day part.
            strJustifiedAbsences = time.track.logic.Utils.BuildTotalAbsenceTime(justifiedTime.Days, justifiedTime.Hours, justifiedTime.Minutes, true);
            strUnjustifiedAbsences = time.track.logic.Utils.BuildTotalAbsenceTime(unjustifiedTime.Days, unjustifiedTime.Hours, unjustifiedTime.Minutes, true);

            for (int i = 0; i < justificationsTypes.Count; i++)
            {
                // Builds text such as " A (2); B (1);", with a leading space and a semicolon after
                // each entry.
                resultStr = resultStr + " " + justificationsTypes[i] + " (" + justificationsTypesCount[i].ToString() + ");";
            }

            //add to the total time
            totalMinHours = totalMinHours + horasMin;
            // The totals are added before the employee record is checked, so an employee with no
            // employee row still counts toward the report totals.
            totalMinMinutes = totalMinMinutes + timeSpanMinWorkHours.Minutes;
            totalWorkHours = totalWorkHours + horasEfectivas;
            totalWorkMinutes = totalWorkMinutes + timeSpanEfectiveHours.Minutes;
            totalJustifiedHours = totalJustifiedHours + justifiedTime.Days * 24 + justifiedTime.Hours;
            totalJustifiedMinutes = totalJustifiedMinutes + justifiedTime.Minutes;
            totalUnjustifiedHours = totalUnjustifiedHours + unjustifiedTime.Days * 24 + unjustifiedTime.Hours;
            totalUnjustifiedMinutes = totalUnjustifiedMinutes + unjustifiedTime.Minutes;

            string obs = "";

            if (countInconsistencies > 0)
                obs = countInconsistencies.ToString() + " " + Resx.Inconsistencies;



            if (employee != null && employee.Rows.Count > 0)
            {
                // The count column holds 1 for users limited to their own data. For all other
                // users it holds the number of selected nodes, which is the same value on every
                // row.
                int numEmployeesReport = 0;
                if (Logic.EmployeeDetails.Role.OnlyIsDataBool)
                    numEmployeesReport = 1;
                else
                    numEmployeesReport = SelectionTree.TreeDeps.GetSelectedNodes().Count;

                // Values follow the column order built in GenerateData; number, name, department
                // and rhEmployeeNumber come from the first employee row.
                result.Rows.Add(new object[] { idEmployee, employee.Rows[0]["number"], employee.Rows[0]["name"], employee.Rows[0]["department"] , strHorasMinimoDiario , strHorasEfectivas , strUnjustifiedAbsences, strJustifiedAbsences, nrDaysAusences, nrDaysHolidays, resultStr ,obs, numEmployeesReport, employee.Rows[0]["rhEmployeeNumber"] });
            }
        }
        catch
        {

        }
    }

    /// <summary>
    /// Exactly 1 gives the singular word; 0, 0.5 or 2 give the plural.
    /// </summary>
    private string GetStringDay(double nrDays)
    {
        if (nrDays == 1)
            return " " + Resx.Day;
        else
            return " " + Resx.DaysLowD;
    }

    /// <summary>
    /// Sums numberDays for vacation rows whose startDate lies between startDate and endDate, both
    /// included. The vacation's endDate is read but never compared: a vacation that starts inside
    /// the range counts in full, and one that starts before it does not count.
    /// </summary>
    private double GetNrHolidays(string idEmpTmp, DateTime startDate, DateTime endDate)
    {
        double countVacations = 0;

        DataTable dt1 = Logic.DbMethods.getEmployeeVacations(idEmpTmp, false);
        // A null vacation table counts as zero holidays.
        if (dt1 == null) return 0;

        foreach (DataRow dr in dt1.Rows)
        {
            DateTime dtStartDateTmp = Convert.ToDateTime(dr["startDate"]);
            DateTime dtEndDateTmp = Convert.ToDateTime(dr["endDate"]);

            if (dtStartDateTmp >= startDate && dtStartDateTmp <= endDate)
                countVacations = countVacations + Convert.ToDouble(dr["numberDays"]);
        }

        return countVacations;
    }

    /// <summary>
    /// Hides the viewer and shows an alert when result is null or empty. Otherwise it formats the
    /// totals and opens the report; an exception is logged and leaves the viewer as it was.
    /// </summary>
    private void GenerateReport()
    {
        try
        {
            if (result == null || result.Rows.Count == 0)
            {
                ASPxWebDocumentViewer1.Visible = false;
                ShowAlertBox(Resx.ThereArentDataToGenerateTheReport, "Info", "");
                return;
            }

            RelEmplMonthWorkResume report = new RelEmplMonthWorkResume(Logic);
            string totalMinTempo = "";
            // Moves whole hours out of the minute totals in place, so 5 hours and 130 minutes
            // become 7h 10min. Because the fields themselves change, only GenerateData or the demo
            // branch of LoadReport set them fresh for the next report.
            while (totalMinMinutes >= 60)
            {
                totalMinMinutes -= 60;
                totalMinHours++;
            }
            totalMinTempo = "" + totalMinHours + "h " + totalMinMinutes + "min";

            string totalEfectiveTempo = "";
            while (totalWorkMinutes >= 60)
            {
                totalWorkMinutes -= 60;
                totalWorkHours++;
            }
            totalEfectiveTempo = "" + totalWorkHours + "h " + totalWorkMinutes + "min";

            string totalUnjustifiedTempo = "";
            while (totalUnjustifiedMinutes >= 60)
            {
                totalUnjustifiedMinutes -= 60;
                totalUnjustifiedHours++;
            }
            totalUnjustifiedTempo = "" + totalUnjustifiedHours + "h " + totalUnjustifiedMinutes + "min";


            string totalJustifiedTempo = "";
            while (totalJustifiedMinutes >= 60)
            {
                totalJustifiedMinutes -= 60;
                totalJustifiedHours++;
            }
            totalJustifiedTempo = "" + totalJustifiedHours + "h " + totalJustifiedMinutes + "min";

            // The holiday total gets the same singular or plural suffix used for each employee.
            report.addData(result, ASPxDateEdit1.Date, ASPxDateEdit2.Date, totalVacations.ToString() + GetStringDay(totalVacations), totalMinTempo, totalEfectiveTempo, totalUnjustifiedTempo, totalJustifiedTempo, Resx.MonthlySummary, BrandConfig);

            ASPxWebDocumentViewer1.Visible = true;
            // The report is wrapped in a CachedReportSourceWeb before it is opened in the viewer.
            DevExpress.XtraReports.Web.CachedReportSourceWeb cachedReport = new DevExpress.XtraReports.Web.CachedReportSourceWeb(report);
            this.ASPxWebDocumentViewer1.OpenReport(cachedReport);
        }
        catch (Exception ex)
        {
            Log.Error("", ex);
        }
    }



    /// <summary>
    /// This click is the only path that builds and shows the report.
    /// </summary>
    protected void Button1_Click(object sender, EventArgs e)
    {
        LoadReport();
    }



    /// <summary>
    /// Keeps the end date within one month-length span of the start. nrdays is the start month's
    /// length minus one, and the end is reset to start plus nrdays when it falls before the start
    /// or beyond that span; a start on the 1st of a 30-day month sets the end to the 30th.
    /// </summary>
    protected void ASPxDateEdit1_DateChanged(object sender, EventArgs e)
    {
        int nrdays = DateTime.DaysInMonth(ASPxDateEdit1.Date.Year, ASPxDateEdit1.Date.Month) - 1;

        if (ASPxDateEdit1.Date.CompareTo(ASPxDateEdit2.Date) > 0)
        {
            ASPxDateEdit2.Date = ASPxDateEdit1.Date.AddDays(nrdays);
        }
        else if (ASPxDateEdit1.Date.AddDays(nrdays).CompareTo(ASPxDateEdit2.Date) < 0)
        {
            ASPxDateEdit2.Date = ASPxDateEdit1.Date.AddDays(nrdays);
        }
    }
}
