/*
 * Builds a year calendar of employee schedules and hands it to a report; the button calls
 * GenerateData, then GenerateReport. GenerateData collects the employees and has BuildTableRes add
 * 37 slot columns, named by weekday and week and aligned to the weekday of 1 January.
 * BuildTableRes also sets the shared firstDayWeek, lastDayWeek and lastWeekCount. GenerateData
 * then emits one row per employee and month, marking each slot with a vacation, absence or holiday
 * code plus that day's schedule abbreviation. Along the way it fills the legend tables
 * schedulesDetails and dtReasonsDetails, which GenerateReport passes to the report with result3.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DevExpress.Web.ASPxTreeList;
using time.track.logic;
using static time.track.utils.Shared;
using Resources = time.track.logic.Resources;

namespace time.track
{
    public partial class ReportEmployeesScheduleYear : BasePageExtended
    {
        /// <summary>
        /// Schema clone of the employees table holding the selected rows; it is cleared once those
        /// rows have been copied into the month rows.
        /// </summary>
        private DataTable selectedEmployeesDetails;

        private void Page_Load(object sender, EventArgs e)
        {
            // Access also requires the scales module flag in the licence; a missing logic or
            // licence object yields false.
            if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalReportsYearScale, TimeTrackLogic?.fLicence?.ModuleScales ?? false)) return;

            loadLanguageResources();

            // Filters are set up only on the first load, so postbacks keep the chosen year and
            // selection.
            if (!IsCallback && !IsPostBack)
            {
                AddViewPageAudit(Resources.Localization.Resx.ReportYearScale);
                dtMovsList = null;

                //Carrega as Definições dos filtros
                InitData();
            }
        }

        private void loadLanguageResources()
        {
            UpdateBreadcrumbText(Resources.Localization.Resx.Schedules, Resources.Localization.Resx.ReportYearScale);
            SetActiveMenuItems("ParentSchedules", "ReportYearScale");
            PageHeaderLabel.Text = Resources.Localization.Resx.ReportYearScale;
            ASPxLabel3.Text = Resources.Localization.Resx.Employees+ ":";
            ASPxLabel4.Text = Resources.Localization.Resx.Year + ":";
            ASPxButtonReport.Text = Resources.Localization.Resx.SeeReport;
        }

        private void GenerateReport()
        {
            try
            {
                if (result3 == null || result3.Rows.Count == 0)
                {
                    ASPxWebDocumentViewer1.Visible = false;
                    ShowAlertBox(Resources.Localization.Resx.ThereArentDataToGenerateTheReport, "Info", "");
                }
                else
                {
                    EmployeesYearSchedulesXtraReport report = new EmployeesYearSchedulesXtraReport(TimeTrackLogic.Logic);
                    // The combo's text is the year itself, matching the year GenerateData derives
                    // from the selected index.
                    int selectedYear = Convert.ToInt32(ASPxComboBoxYear.Text);
                    report.addData(schedulesDetails, result3, dtReasonsDetails, selectedYear, TimeTrackLogic.BrandConfig);
                    ASPxWebDocumentViewer1.Visible = true;
                    DevExpress.XtraReports.Web.CachedReportSourceWeb source = new DevExpress.XtraReports.Web.CachedReportSourceWeb(report);
                    ASPxWebDocumentViewer1.OpenReport(source);
                }
            }
            catch {}
        }

        private void InitData()
        {
            if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
            {
                SelectionTree.TreeDeps.Enabled = false;
                SelectionTree.TreeDeps.Visible = false;
                SelectionTree.DdNodes.Visible = false;
                ASPxLabel3.Visible = false;
            }

            LoadDataComboBoxYear();
        }

        protected void ButtonGerar_Click(object sender, EventArgs e)
        {
            // GenerateReport reads result3 and the two legend tables as GenerateData left them.
            GenerateData();
            GenerateReport();
        }

        /// <summary>
        /// Returns one comma-joined string per vacation row: id, employee id, start, end, day
        /// count, observations and approval flag, with dates formatted by DateTime.ToString in the
        /// current culture. A null query result gives an empty list.
        /// </summary>
        public ArrayList GetVacations(string idEmployee)
        {
            ArrayList arr = new ArrayList();

            DataTable dttemp = TimeTrackLogic.Logic.DbMethods.getEmployeeVacations(idEmployee, false);
            if (dttemp == null) return arr;

            foreach (DataRow row in dttemp.Rows)
            {
                DateTime start = Convert.ToDateTime(row["startDate"]);
                DateTime stop = Convert.ToDateTime(row["endDate"]);
                int nrDays = Convert.ToInt32(row["numberDays"]);
                string observations = row["observations"].ToString();
                bool approved = Convert.ToBoolean(row["approved"]);

                string idVacations = row["idVacations"].ToString();

                arr.Add(idVacations + "," + idEmployee + "," + start.ToString() + "," + stop.ToString() + "," + nrDays.ToString() +
                    "," + observations + "," + approved.ToString());
            }

            return arr;
        }

        /// <summary>
        /// Works like GetVacations for absences in the period: id, start, end, reason id, day
        /// count, hours and minutes.
        /// </summary>
        public ArrayList GetAbsencesArrayList(DateTime start, DateTime stop, string idEmployee)
        {
            ArrayList arr = new ArrayList();

            DataTable dttemp = TimeTrackLogic.Logic.DbMethods.GetEmployeeDatePeriodAbsences(idEmployee, start, stop);
            if (dttemp == null)
                return arr;

            foreach (DataRow row in dttemp.Rows)
            {
                string idAbsences = row["idAbsences"].ToString();
                DateTime start1 = Convert.ToDateTime(row["startDate"]);
                DateTime stop1 = Convert.ToDateTime(row["endDate"]);
                int nrDays = Convert.ToInt32(row["numberDays"]);
                string idReason = row["idReason"].ToString();

                int hours1 = Convert.ToInt32(row["hours"]);
                int minutes1 = Convert.ToInt32(row["minutes"]);

                arr.Add(idAbsences + "," + start1.ToString() + "," + stop1.ToString() + "," + idReason + "," + nrDays.ToString() + "," + hours1.ToString() + "," + minutes1.ToString());
            }

            return arr;
        }

        private void GenerateData()
        {
            try
            {
                // LoadDataComboBoxYear puts last year at index 0, so index 1 gives the current
                // year.
                int year = ASPxComboBoxYear.SelectedIndex + (DateTime.Now.Year - 1);
                // BuildTableRes replaces these values before the month loop reads them.
                firstDayWeek = 1;
                lastDayWeek = 7;
                lastWeekCount = 1;

                selectedEmployeesDetails = new DataTable();
                // Cloning keeps the schema, so loadSelectedEmployees can add rows from the same
                // table by ItemArray.
                selectedEmployeesDetails = TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees.Clone();
                // Legend of the schedules met in the year, one row per schedule name.
                schedulesDetails = new DataTable();
                schedulesDetails.Columns.Add("name", typeof(string));
                schedulesDetails.Columns.Add("abbreviation", typeof(string));
                schedulesDetails.Columns.Add("textColor", typeof(string));
                schedulesDetails.Columns.Add("color", typeof(string));
                schedulesDetails.Columns.Add("entry", typeof(string));
                schedulesDetails.Columns.Add("exit", typeof(string));

                // Legend of the absence reasons met, one row per abbreviation.
                dtReasonsDetails = new DataTable();
                dtReasonsDetails.Columns.Add("name", typeof(string));
                dtReasonsDetails.Columns.Add("abbreviation", typeof(string));
                dtReasonsDetails.Columns.Add("textColor", typeof(string));
                dtReasonsDetails.Columns.Add("color", typeof(string));

                if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
                {
                    // Users limited to their own data get a copy of the whole employees table,
                    // with no tree filtering.
                    selectedEmployeesDetails = TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees.Copy();
                }
                else
                {
                    loadSelectedEmployees();

                    if (selectedEmployeesDetails.Rows.Count == 0)
                    {
                        ShowAlertBox(Resources.Localization.Resx.YouMustSelectAtLeastOneEmployee, "Warning", "");
                        return;
                    }
                }

                result3 = selectedEmployeesDetails.Copy();
                // Must run after result3 exists and before result4 clones it, so every month row
                // carries the slot columns.
                BuildTableRes(year);

                // weekInfo holds a Hashtable per row, hence the object type.
                result3.Columns.Add("weekInfo", typeof(object));
                result3.Columns.Add("month", typeof(int));
                result3.Columns.Add("firstDayWeek", typeof(int));

                // Receives twelve rows per employee, ordered by employee and then month.
                DataTable result4 = result3.Clone();
                for (int i = 0; i < result3.Rows.Count; i++)
                {
                    string idEmployee = result3.Rows[i]["idEmployees"].ToString();
                    int number = Convert.ToInt32(result3.Rows[i]["number"]);
                    string name = result3.Rows[i]["name"].ToString();

                    for (int j = 1; j < 13; j++)
                    {
                        // A fresh copy per month starts with empty slots, so marks from an earlier
                        // month never leak into this row; only row i of the copy is written and
                        // imported.
                        DataTable result2 = result3.Copy();
                        DateTime start = new DateTime(year, j, 1);
                        // Ending at 23:59:59 lets the loop below, which runs while start < stop,
                        // include the last day of the month.
                        DateTime stop = new DateTime(year, j, DateTime.DaysInMonth(year, j), 23, 59, 59);
                        Hashtable ht = new Hashtable();

                        Vacations ofVacations = new Vacations(TimeTrackLogic.Logic);
                        Absences reasonsof = new Absences(TimeTrackLogic.Logic);
                        ArrayList arrVactions = new ArrayList();
                        arrVactions = ofVacations.GetVacations(idEmployee, false);

                        ArrayList arrAbsences = new ArrayList();
                        arrAbsences = reasonsof.GetAbsencesArrayList(start, stop, idEmployee, false);

                        // Numbered 1 for Sunday through 7 for Saturday, the numbering the slot
                        // names use.
                        int dayWeek = calcDayOfWeek(start.DayOfWeek);
                        int weekCount = 1;

                        int currDateWeek = dayWeek;
                        int flagBreak = firstDayWeek;

                        // Slots from the grid's first weekday up to the month's first weekday are
                        // marked "\\" in week 1. Example: with the grid starting on Wednesday and
                        // the month on Friday, Wednesday and Thursday of week 1 are filled.
                        while (currDateWeek != flagBreak)
                        {
                            string dayWeek2 = getTextOfWeekDay(flagBreak);
                            result2.Rows[i]["gridColumnEmployee" + dayWeek2 + weekCount.ToString()] = "\\";
                            flagBreak++;

                            if (flagBreak > 7)
                                flagBreak = 1;
                        }

                        result2.Rows[i]["firstDayWeek"] = dayWeek;

                        while (start < stop)
                        {
                            // The week number advances on reaching the grid's first weekday, but
                            // not on the 1st, which is already in week 1.
                            if (dayWeek == firstDayWeek && start.Day != 1)
                            {
                                weekCount++;
                            }

                            string dayWeek1 = getTextOfWeekDay(dayWeek);
                            Schedules schedules = new Schedules(TimeTrackLogic.Logic, idEmployee, start.Date);

                            bool isHalfDay = false;
                            bool approved = false;
                            string vacationTextColor = string.Empty;
                            string vacationBackColor = string.Empty;
                            string reasonName = string.Empty;
                            string reasonTextColor = string.Empty;
                            string reasonColor = string.Empty;
                            string reasonAbbreviation = string.Empty;

                            // Vacation wins over absence and absence over holiday, so a day gets
                            // at most one marker, and the Hashtable records 1, 2 or 0 for it. Each
                            // date is visited once, so Hashtable.Add never meets a duplicate key.
                            if (ofVacations.IsOnVacationForDate(arrVactions, start.Date, false, out approved, out vacationTextColor, out vacationBackColor, out isHalfDay))
                            {
                                result2.Rows[i]["gridColumnEmployee" + dayWeek1 + weekCount.ToString()] = isHalfDay ? "F1/2- " : "F- ";
                                ht.Add(start.Date, 1);
                            }
                            else if (reasonsof.IsOnAbsenceForDay(arrAbsences, start.Date, out reasonName, out reasonTextColor, out reasonColor, out reasonAbbreviation, out approved))
                            {
                                result2.Rows[i]["gridColumnEmployee" + dayWeek1 + weekCount.ToString()] = string.IsNullOrEmpty(reasonAbbreviation) ? "A- " : "!" + reasonAbbreviation + "- ";
                                // Single quotes are doubled so the abbreviation can sit inside the
                                // Select filter, and each abbreviation enters the legend once.
                                if (dtReasonsDetails.Select("abbreviation = '" + (reasonAbbreviation ?? string.Empty).Replace("'", "''") + "'").Length == 0)
                                {
                                    dtReasonsDetails.Rows.Add(new object[] { reasonName, reasonAbbreviation, reasonTextColor, reasonColor });
                                }
                                ht.Add(start.Date, 2);
                            }
                            else if (TimeTrackLogic.Logic.Core.VerifyHolidays(start.Date, idEmployee))
                            {
                                result2.Rows[i]["gridColumnEmployee" + dayWeek1 + weekCount.ToString()] = "H- ";
                                ht.Add(start.Date, 0);
                            }

                            // The schedule abbreviation follows any marker, for example "H- " plus
                            // the abbreviation, except on vacation days while the checkbox is
                            // unchecked.
                            if (ASPxCheckBoxShowScheduleOnVacations.Checked ||
                                (!result2.Rows[i]["gridColumnEmployee" + dayWeek1 + weekCount.ToString()].ToString().StartsWith("F- ") &&
                                !result2.Rows[i]["gridColumnEmployee" + dayWeek1 + weekCount.ToString()].ToString().StartsWith("F1/2- ")))
                            {
                                result2.Rows[i]["gridColumnEmployee" + dayWeek1 + weekCount.ToString()] += schedules.SchedulesDto.Abbreviation;
                            }

                            // Each schedule name enters the legend once, with entry and exit times
                            // as HH:mm; the one fixed name in the comparison is left out.
                            if (schedulesDetails.Select("name = '" + (schedules.SchedulesDto.Name ?? string.Empty).Replace("'", "''") + "'").Length == 0 && schedules.SchedulesDto.Name != "Sem horário")
                            {
                                schedulesDetails.Rows.Add(new object[] { schedules.SchedulesDto.Name, schedules.SchedulesDto.Abbreviation, schedules.SchedulesDto.TextColor, schedules.SchedulesDto.Color, schedules.SchedulesDto.EntryHour.ToString("HH:mm"), schedules.SchedulesDto.ExitHour.ToString("HH:mm") });
                            }

                            start = start.AddDays(1);
                            dayWeek++;
                            if (dayWeek > 7)
                            {
                                dayWeek = 1;
                            }
                        }

                        int currWeekDay = dayWeek;
                        // The weekday after the grid's last slot, wrapping 7 to 1.
                        int endDate = lastDayWeek + 1 <= 7 ? lastDayWeek + 1 : 1;
                        // Trailing slots are marked "\\" until the weekday after the grid's end is
                        // reached in its last week, so all 37 slots get a value. Example: with the
                        // grid starting Wednesday, a 31-day month starting Wednesday ends on
                        // Friday of week 5. Saturday to Tuesday of week 5 are then filled, then
                        // Wednesday and Thursday of week 6, and Friday in week 6 stops the loop.
                        while (currWeekDay != endDate || weekCount < lastWeekCount)//last day week trailing week rows
                        {
                            if (currWeekDay == firstDayWeek)
                                weekCount++;

                            string dayWeek3 = getTextOfWeekDay(currWeekDay);
                            result2.Rows[i]["gridColumnEmployee" + dayWeek3 + weekCount.ToString()] = "\\";
                            currWeekDay++;

                            if (currWeekDay > 7)
                                currWeekDay = 1;
                        }

                        result2.Rows[i]["weekInfo"] = ht;
                        result2.Rows[i]["month"] = j;
                        DataRow newRow = result2.Rows[i];
                        // ImportRow copies the row into result4, whose schema matches because it
                        // was cloned from result3 after the columns were added.
                        result4.ImportRow(newRow);
                    }
                }

                result3 = result4;
                selectedEmployeesDetails.Rows.Clear();
            }
            catch
            {
                // On any exception result3 becomes null, so GenerateReport shows the no-data
                // message.
                result3 = null;
            }
        }

        private void loadSelectedEmployees()
        {
            IList<TreeListNode> selectedNodes = SelectionTree.TreeDeps.GetSelectedNodes();

            foreach (TreeListNode item in selectedNodes)
            {
                // Each selected node's Id is matched against idEmployees; only the first match is
                // added, and nodes without a match are skipped.
                DataRow[] dr = TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees.Select(string.Format("idEmployees = '{0}'", ((time.track.logic.Dtos.TreeDto)(item.DataItem)).Id.ToString()));
                if (dr.Length > 0)
                {
                    selectedEmployeesDetails.Rows.Add(dr[0].ItemArray);
                }
            }
        }

        /// <summary>
        /// Thirty-seven slots cover the worst case, a 31-day month whose 1st falls on the seventh
        /// slot and so needs six leading slots. Every month reuses the same slot names because each
        /// month's grid starts at the weekday of 1 January. Example: if 1 January is a Wednesday,
        /// slots run Wednesday 1 to Tuesday 1 and on to Wednesday 6 and Thursday 6, leaving
        /// lastDayWeek 5 and lastWeekCount 6.
        /// </summary>
        private void BuildTableRes(int year)
        {
            DateTime startDateTime = new DateTime(year, 1, 1);

            int dayWeek = calcDayOfWeek(startDateTime.DayOfWeek);
            firstDayWeek = dayWeek;
            int weekCount = 1;

            for (int i = 0; i < 37; i++)
            {
                string dayWeekText = getTextOfWeekDay(dayWeek);
                result3.Columns.Add("gridColumnEmployee" + dayWeekText + weekCount.ToString(), typeof(string));

                // The week number advances after slots 6, 13, 20, 27 and 34, giving five full
                // weeks plus two slots of week 6.
                if (i == 6 || i == 13 || i == 20 || i == 27 || i == 34)
                {
                    weekCount++;
                }

                dayWeek++;
                if (dayWeek > 7)
                {
                    dayWeek = 1;
                }
            }

            // After the loop dayWeek is the weekday following the last slot, so one step back,
            // wrapping 1 to 7, gives the last slot's weekday.
            if (dayWeek == 1)
                lastDayWeek = 7;
            else
                lastDayWeek = dayWeek - 1;

            lastWeekCount = weekCount;
        }

        private int calcDayOfWeek(DayOfWeek day)
        {
            // GetDayOfWeek Get the number of the day
            int dayWeek = 1;
            // Sunday maps to 1 and Saturday to 7, one more than the DayOfWeek value.
            switch (day)
            {
                case DayOfWeek.Sunday:
                    dayWeek = 1; //day1
                    break;
                case DayOfWeek.Monday:
                    dayWeek = 2;//day2
                    break;
                case DayOfWeek.Tuesday:
                    dayWeek = 3;//day3
                    break;
                case DayOfWeek.Wednesday:
                    dayWeek = 4;
                    break;
                case DayOfWeek.Thursday:
                    dayWeek = 5;
                    break;
                case DayOfWeek.Friday:
                    dayWeek = 6;//day6
                    break;
                case DayOfWeek.Saturday:
                    dayWeek = 7;
                    break;
            }

            return dayWeek;
        }

        /// <summary>
        /// Column names are built from these localized abbreviations, so BuildTableRes and
        /// GenerateData must use the same culture, as they do within one click. Values outside 1 to
        /// 7 give an empty string.
        /// </summary>
        private string getTextOfWeekDay(int dayWeek)
        {
            string prefix = "";

            switch (dayWeek)
            {
                case 1:
                    prefix = Resources.Localization.Resx.Sunday3;
                    break;
                case 2:
                    prefix = Resources.Localization.Resx.Monday3;
                    break;
                case 3:
                    prefix = Resources.Localization.Resx.Tuesday3;
                    break;
                case 4:
                    prefix = Resources.Localization.Resx.Wednesday3;
                    break;
                case 5:
                    prefix = Resources.Localization.Resx.Thursday3;
                    break;
                case 6:
                    prefix = Resources.Localization.Resx.Friday3;
                    break;
                case 7:
                    prefix = Resources.Localization.Resx.Saturday3;
                    break;
            }

            return prefix;
        }

        /// <summary>
        /// Builds one Week per count from GetNrWeeksInMonth, each spanning seven days from a start
        /// shifted from the 1st by offset.
        /// </summary>
        public ArrayList GetWeeks(DateTime month, DayOfWeek startOfWeek)
        {
            DateTime firstDayOfMonth = new DateTime(month.Year, month.Month, 1);

            // Get first date at beginning of first week in month, relative to start of week
            int offset = ((int)startOfWeek - (int)month.DayOfWeek) % 7;
            // C# % keeps the sign, so offset lies between -6 and 6; for example, Monday as the
            // start with a Wednesday date gives -2, two days before the 1st.
            DateTime nextWeek = firstDayOfMonth.AddDays(offset);

            // Get number of weeks in month
            int weeksInMonth = GetNrWeeksInMonth(month.Year, month.Month);

            ArrayList numberedWeeks = new ArrayList();

            DateTime day = nextWeek;

            for (int i = 0; i < weeksInMonth; i++)
            {
                if (i > 0)
                {
                    day = day.AddDays(7);
                }

                DateTime lastDay = day.AddDays(6);

                numberedWeeks.Add(new time.track.logic.Week(TimeTrackLogic.Logic, day, lastDay));
            }

            return numberedWeeks;
        }

        /// <summary>
        /// Counts the 7-day steps from the 1st that stay within the month: 4 for 28 days, 5 for 29
        /// to 31.
        /// </summary>
        private int GetNrWeeksInMonth(int iYear, int iMonth)
        {
            int nWeeks = 0;

            DateTime indexDate = new DateTime(iYear, iMonth, 1);

            while (indexDate.Month == iMonth)
            {
                nWeeks++;
                indexDate = indexDate.AddDays(7);
            }

            return nWeeks;
        }

        /// <summary>
        /// Items are last, current and next year in that order, with the current year selected;
        /// GenerateData relies on this order to turn the index into a year.
        /// </summary>
        private void LoadDataComboBoxYear()
        {
            ASPxComboBoxYear.Items.Clear();

            ASPxComboBoxYear.Items.Add(Convert.ToString(DateTime.Now.Year - 1), DateTime.Now.Year - 1);
            ASPxComboBoxYear.Items.Add(Convert.ToString(DateTime.Now.Year), DateTime.Now.Year);
            ASPxComboBoxYear.Items.Add(Convert.ToString(DateTime.Now.Year + 1), DateTime.Now.Year + 1);

            ASPxComboBoxYear.SelectedIndex = 1;
        }
    }
}
