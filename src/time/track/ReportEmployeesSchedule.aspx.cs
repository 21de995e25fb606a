/*
 * Builds a weekly schedule report for employees and shows it in a web document viewer. The first
 * GET fills the year, month and week combos, and changing the month rebuilds the week list. The
 * report button runs GenerateData and then GenerateReport, in that order. GenerateData fills
 * result2 with one row per employee, where each weekday cell gets an F, A or H prefix before that
 * day's start/stop schedule, and it also sets dtResume2 and daysDescription. GenerateReport reads
 * those fields, and the week is found by matching the week combo's text against a fresh GetWeeks
 * list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Windows.Forms;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using static time.track.utils.Shared;

namespace time.track {
    public partial class ReportEmployeesSchedule : BasePageExtended {
        /// <summary>
        /// Working table with the same columns as the employees aux table. GenerateData fills it
        /// with the employees to report on and clears it once result2 is built.
        /// </summary>
        DataTable selectedEmployeesDetails;

        /// <summary>
        /// The access check and the label texts run on every request, postbacks included. The
        /// combos and the week table are built only on the first plain GET.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e) {
            if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalReportsWeekScale, TimeTrackLogic?.fLicence?.ModuleScales ?? false)) {
                return;
            }

            loadLanguageResources();

            // InitData already builds and binds a two-column week table. The lines below rebuild
            // it with an objWeek column and bind it again, but LoadWeekArrayListData adds only two
            // values per row, so objWeek stays null.
            if (!IsCallback && !IsPostBack) {
                AddViewPageAudit("ReportWeeklyScale");

                dtMovsList = null;
                InitData();

                dtWeeks = new DataTable();
                dtWeeks.Columns.Add("indexWeek", typeof(int));
                dtWeeks.Columns.Add("weekIntervalText", typeof(string));
                dtWeeks.Columns.Add("objWeek", typeof(object));
                LoadWeekArrayListData();
            }
        }

        /// <summary>
        /// Sets the breadcrumb, the active menu items and the label texts from Resx. Because
        /// Page_Load calls it on every request, the texts follow the current culture.
        /// </summary>
        private void loadLanguageResources() {
            UpdateBreadcrumbText(Resx.Schedules, Resx.ReportWeeklyScale);
            SetActiveMenuItems("ParentSchedules", "ReportWeeklyScale");
            PageHeaderLabel.Text = Resx.ReportWeeklyScale;
            ASPxLabel000.Text = Resx.Month + ":";
            ASPxLabel3.Text = Resx.Employees + ":";
            ASPxLabel4.Text = Resx.Year + ":";
            ASPxLabel1.Text = Resx.Week + ":";
            ASPxButtonReport.Text = Resx.SeeReport;
        }

        /// <summary>
        /// dtResume2 serves only as the guard. It is null after GenerateData caught an exception,
        /// and it has no rows when no employee was selected. The report itself reads result2, which
        /// is the same table after a successful run. Any exception here is swallowed, and the
        /// viewer stays as it was.
        /// </summary>
        private void GenerateReport() {
            try {
                if (dtResume2 == null || dtResume2.Rows.Count == 0) {
                    ASPxWebDocumentViewer1.Visible = false;
                    ShowAlertBox(Resx.ThereArentDataToGenerateTheReport, "Info", "");
                    return;
                }

                // The year is parsed from the combo text. GenerateData derives it from
                // SelectedIndex instead, and the two agree because LoadDataComboBoxYear makes each
                // item's text its year.
                int year = Convert.ToInt32(ASPxComboBoxYear.Text);
                // This parameter picks the report class that includes the department. Both
                // branches pass the same data, week text, year, day headers and brand config.
                if (TimeTrackLogic.Logic.Parameters.ParametersDto.ShowEmployeesDepartmentInAllReports) {
                    EmployeesSchedulesWithDepartmentXtraReport report = new EmployeesSchedulesWithDepartmentXtraReport(TimeTrackLogic.Logic);
                    report.addData(result2, ASPxComboBoxWeek.SelectedItem.Text, year, daysDescription, TimeTrackLogic.BrandConfig);
                    ASPxWebDocumentViewer1.Visible = true;
                    DevExpress.XtraReports.Web.CachedReportSourceWeb cs = new DevExpress.XtraReports.Web.CachedReportSourceWeb(report);
                    ASPxWebDocumentViewer1.OpenReport(cs);
                    return;
                }

                EmployeesSchedulesXtraReport report1 = new EmployeesSchedulesXtraReport(TimeTrackLogic.Logic);
                report1.addData(result2, ASPxComboBoxWeek.SelectedItem.Text, year, daysDescription, TimeTrackLogic.BrandConfig);

                ASPxWebDocumentViewer1.Visible = true;
                DevExpress.XtraReports.Web.CachedReportSourceWeb cs_1 = new DevExpress.XtraReports.Web.CachedReportSourceWeb(report1);
                ASPxWebDocumentViewer1.OpenReport(cs_1);
            } catch { }
        }

        private void InitData() {
            // A user with this role can't choose employees, so the tree and its label are hidden.
            // GenerateData then reports on every employee.
            if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool) {
                SelectionTree.TreeDeps.Enabled = false;
                SelectionTree.TreeDeps.Visible = false;
                SelectionTree.DdNodes.Visible = false;
                ASPxLabel3.Visible = false;
            }

            // The year and month combos must be filled before LoadWeekArrayListData, because it
            // reads their SelectedIndex to find the month.
            LoadDataComboBoxYear();
            LoadComboMonth();
            dtWeeks = new DataTable();
            dtWeeks.Columns.Add("indexWeek", typeof(int));
            dtWeeks.Columns.Add("weekIntervalText", typeof(string));
            LoadWeekArrayListData();
        }

        /// <summary>
        /// GenerateData must run first, because GenerateReport reads the result2, dtResume2 and
        /// daysDescription fields that it sets.
        /// </summary>
        protected void ButtonGerar_Click(object sender, EventArgs e) {
            GenerateData();
            GenerateReport();
        }

        /// <summary>
        /// Joins the day number with the localized month name, so 5 March gives "5 " + Resx.March.
        /// A DateTime's Month is always 1 to 12, so the default branch is not reached.
        /// </summary>
        private string GetShortDate(DateTime dateTime) {
            switch (dateTime.Month) {
                case 1:
                    return dateTime.Day.ToString() + " " + Resx.January;
                case 2:
                    return dateTime.Day.ToString() + " " + Resx.February;
                case 3:
                    return dateTime.Day.ToString() + " " + Resx.March;
                case 4:
                    return dateTime.Day.ToString() + " " + Resx.April;
                case 5:
                    return dateTime.Day.ToString() + " " + Resx.May;
                case 6:
                    return dateTime.Day.ToString() + " " + Resx.June;
                case 7:
                    return dateTime.Day.ToString() + " " + Resx.July;
                case 8:
                    return dateTime.Day.ToString() + " " + Resx.August;
                case 9:
                    return dateTime.Day.ToString() + " " + Resx.September;
                case 10:
                    return dateTime.Day.ToString() + " " + Resx.October;
                case 11:
                    return dateTime.Day.ToString() + " " + Resx.November;
                case 12:
                    return dateTime.Day.ToString() + " " + Resx.December;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Returns one comma-joined string per vacation row, in the order id, employee, start, end,
        /// days, observations, approved. The dates use DateTime's current-culture text, and a null
        /// table gives an empty list.
        /// </summary>
        public ArrayList GetVacations(string idEmployee) {
            ArrayList results = new ArrayList();
            DataTable dataTable = TimeTrackLogic.Logic.DbMethods.getEmployeeVacations(idEmployee, false);

            if (dataTable == null)
                return results;

            foreach (DataRow row in dataTable.Rows) {
                DateTime startDate = Convert.ToDateTime(row["startDate"]);
                DateTime endDate = Convert.ToDateTime(row["endDate"]);
                int numberDays = Convert.ToInt32(row["numberDays"]);
                string comments = row["observations"].ToString();
                bool approved = Convert.ToBoolean(row["approved"]);
                string idVacation = row["idVacations"].ToString();
                results.Add(idVacation + "," + idEmployee + "," + startDate + "," + endDate + "," + numberDays + "," + comments + "," + approved);
            }

            return results;
        }

        /// <summary>
        /// Returns one comma-joined string per absence in the period. The order is id, start, end,
        /// reason, days, hours, minutes, so the reason comes before the day count, unlike in the
        /// vacation strings.
        /// </summary>
        public ArrayList GetAbsencesArrayList(DateTime start, DateTime stop, string idEmployee) {
            ArrayList results = new ArrayList();
            DataTable dataTable = TimeTrackLogic.Logic.DbMethods.GetEmployeeDatePeriodAbsences(idEmployee, start, stop);

            if (dataTable == null)
                return results;

            foreach (DataRow row in dataTable.Rows) {
                string idAbsence = row["idAbsences"].ToString();
                DateTime startAbsence = Convert.ToDateTime(row["startDate"]);
                DateTime endAbsence = Convert.ToDateTime(row["endDate"]);
                int numberDays = Convert.ToInt32(row["numberDays"]);
                string idReason = row["idReason"].ToString();
                int hours = Convert.ToInt32(row["hours"]);
                int minutes = Convert.ToInt32(row["minutes"]);
                results.Add(idAbsence + "," + startAbsence + "," + endAbsence + "," + idReason + "," + numberDays + "," + hours + "," + minutes);
            }

            return results;
        }

        /// <summary>
        /// Any exception in this method is logged, and dtResume2 is set to null, which makes
        /// GenerateReport show the no-data alert. The early returns leave result2 and dtResume2 as
        /// they were.
        /// </summary>
        private void GenerateData() {
            try {
                int month = ASPxComboBoxMonth.SelectedIndex + 1;
                // The year combo holds last, current and next year at indexes 0 to 2. With index 1
                // in 2024, this gives 1 + 2023 = 2024.
                int year = ASPxComboBoxYear.SelectedIndex + (DateTime.Now.Year - 1);
                DateTime dateTimeStart = new DateTime(year, month, 1);
                bool vacation, holidays;
                bool morning;
                string type, eventDescription;
                // Clone copies only the columns, with no rows. That lets loadSelectedEmployees add
                // ItemArray rows whose values line up with the columns.
                selectedEmployeesDetails = TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees.Clone();
                
                if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool) {
                    // For this role a copy of the full employees table is used, and the tree
                    // selection is ignored.
                    selectedEmployeesDetails = TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees.Copy();
                } else {
                    // Without a selection the method returns before BuildTableRes, so the page
                    // shows the warning and no new table is built.
                    if (SelectionTree.TreeDeps.GetSelectedNodes().Count == 0) {
                        ShowAlertBox(Resx.YouMustSelectAtLeastOneEmployee, "Warning", "");
                        return;
                    }
                    loadSelectedEmployees();
                }

                BuildTableRes();
                ArrayList myVals = GetWeeks(dateTimeStart, DayOfWeek.Monday);
                Week oneWeek = null;

                // The week is found by its text. If no text matches, the loop ends with oneWeek
                // set to the month's last week.
                for (int i = 0; i < myVals.Count; i++) {
                    oneWeek = (Week)myVals[i];
                    if (ASPxComboBoxWeek.SelectedItem.Text == oneWeek.WeekIntervalText)
                        break;
                }

                if (oneWeek == null)
                    return;

                for (int j = 0; j < selectedEmployeesDetails.Rows.Count; j++) {
                    string idEmployee = "", type1 = string.Empty, type2 = string.Empty, type3 = string.Empty;
                    string type4 = string.Empty, type5 = string.Empty, type6 = string.Empty, type7 = string.Empty;

                    // The employee id is read from idEmployees when the table has that column, and
                    // otherwise from id.
                    if (selectedEmployeesDetails.Columns.Contains("idEmployees"))
                        idEmployee = selectedEmployeesDetails.Rows[j]["idEmployees"].ToString();
                    else
                        idEmployee = selectedEmployeesDetails.Rows[j]["id"].ToString();

                    // A number that can't be converted throws here, and the catch then drops the
                    // whole result.
                    int number = Convert.ToInt32(selectedEmployeesDetails.Rows[j]["number"]);
                    string name = selectedEmployeesDetails.Rows[j]["name"].ToString();
                    string department = selectedEmployeesDetails.Rows[j]["department"].ToString();
                    DateTime day = oneWeek.StartWeek;
                    // Maps each weekday to a day type: 1 for vacation, 2 for absence, 0 for
                    // holiday. A day with none of these gets no entry. The table is stored in the
                    // row's weekInfo column.
                    Hashtable types = new Hashtable();
                    Vacations vacations = new Vacations(TimeTrackLogic.Logic);
                    Absences absences = new Absences(TimeTrackLogic.Logic);

                    ArrayList vacationsList = vacations.GetVacations(idEmployee, false);
                    // The period runs from midnight of StartWeek to 23:59:59 of StopWeek, so
                    // absences on the last day are included.
                    ArrayList absencesList = absences.GetAbsencesArrayList(oneWeek.StartWeek.Date, new DateTime(oneWeek.StopWeek.Year, oneWeek.StopWeek.Month, oneWeek.StopWeek.Day, 23, 59, 59), idEmployee, false);
                    string employeeInfo = string.Empty;

                    // The headers depend only on oneWeek, so each employee builds the same table,
                    // and the field keeps the last one. Only the month names come from Resx; the
                    // weekday prefixes are fixed strings.
                    Hashtable daysDescriptionTable = new Hashtable();
                    daysDescriptionTable.Add(DayOfWeek.Monday, "2a " + GetShortDate(oneWeek.StartWeek.Date));
                    daysDescriptionTable.Add(DayOfWeek.Tuesday, "3a " + GetShortDate(oneWeek.StartWeek.Date.AddDays(1)));
                    daysDescriptionTable.Add(DayOfWeek.Wednesday, "4a " + GetShortDate(oneWeek.StartWeek.Date.AddDays(2)));
                    daysDescriptionTable.Add(DayOfWeek.Thursday, "5a " + GetShortDate(oneWeek.StartWeek.Date.AddDays(3)));
                    daysDescriptionTable.Add(DayOfWeek.Friday, "6a " + GetShortDate(oneWeek.StartWeek.Date.AddDays(4)));
                    daysDescriptionTable.Add(DayOfWeek.Saturday, "Sáb " + GetShortDate(oneWeek.StartWeek.Date.AddDays(5)));
                    daysDescriptionTable.Add(DayOfWeek.Sunday, "Dom " + GetShortDate(oneWeek.StartWeek.Date.AddDays(6)));
                    daysDescription = daysDescriptionTable;


                    // Visits the seven days from StartWeek to StopWeek inclusive. Each weekday
                    // comes up once, so types.Add never meets a key that is already there.
                    while (day.Date != oneWeek.StopWeek.Date.AddDays(1)) {
                        Schedules currentSchedule = new Schedules(TimeTrackLogic.Logic, idEmployee, day.Date);
                        holidays = TimeTrackLogic.Logic.Core.VerifyHolidays(day.Date, idEmployee);

                        DayOfWeek today = day.DayOfWeek;
                        // Each case checks vacation first, then absence, then holiday, so a
                        // vacation day is never marked as an absence. Only the returned bool is
                        // used, and the out values are not read afterwards. A vacation Monday
                        // gives "F- " followed by the schedule text.
                        switch (today) {
                            case DayOfWeek.Monday:
                                if (vacations.IsOnVacationForDate(vacationsList, day.Date, false, out vacation, out type, out eventDescription, out morning)) {
                                    type1 = "F- ";
                                    types.Add(DayOfWeek.Monday, 1);
                                } else if (absences.IsOnAbsenceForDay(absencesList, day.Date, out eventDescription, out type, out type, out type, out morning)) {
                                    type1 = "A- ";
                                    types.Add(DayOfWeek.Monday, 2);
                                } else if (holidays) {
                                    type1 = "H- ";
                                    types.Add(DayOfWeek.Monday, 0);
                                }
                                // The schedule text is appended whether or not a marker was set,
                                // so an ordinary day holds just the schedule.
                                type1 += currentSchedule.GetStartStopSchedule();
                                break;
                            case DayOfWeek.Tuesday:
                                if (vacations.IsOnVacationForDate(vacationsList, day.Date, false, out morning, out type, out type, out vacation)) {
                                    type2 = "F- ";
                                    types.Add(DayOfWeek.Tuesday, 1);
                                } else if (absences.IsOnAbsenceForDay(absencesList, day.Date, out type, out type, out eventDescription, out type, out vacation)) {
                                    type2 = "A- ";
                                    types.Add(DayOfWeek.Tuesday, 2);
                                } else if (holidays) {
                                    type2 = "H- ";
                                    types.Add(DayOfWeek.Tuesday, 0);
                                }
                                type2 += currentSchedule.GetStartStopSchedule();
                                break;
                            case DayOfWeek.Wednesday:
                                if (vacations.IsOnVacationForDate(vacationsList, day.Date, false, out vacation, out type, out eventDescription, out morning)) {
                                    type3 = "F- ";
                                    types.Add(DayOfWeek.Wednesday, 1);
                                } else if (absences.IsOnAbsenceForDay(absencesList, day.Date, out eventDescription, out type, out type, out type, out morning)) {
                                    type3 = "A- ";
                                    types.Add(DayOfWeek.Wednesday, 2);
                                } else if (holidays) {
                                    type3 = "H- ";
                                    types.Add(DayOfWeek.Wednesday, 0);
                                }
                                type3 += currentSchedule.GetStartStopSchedule();
                                break;
                            case DayOfWeek.Thursday:
                                if (vacations.IsOnVacationForDate(vacationsList, day.Date, false, out morning, out type, out type, out vacation)) {
                                    type4 = "F- ";
                                    types.Add(DayOfWeek.Thursday, 1);
                                } else if (absences.IsOnAbsenceForDay(absencesList, day.Date, out eventDescription, out type, out type, out type, out morning)) {
                                    type4 = "A- ";
                                    types.Add(DayOfWeek.Thursday, 2);
                                } else if (holidays) {
                                    type4 = "H- ";
                                    types.Add(DayOfWeek.Thursday, 0);
                                }
                                type4 += currentSchedule.GetStartStopSchedule();
                                break;
                            case DayOfWeek.Friday:
                                if (vacations.IsOnVacationForDate(vacationsList, day.Date, false, out morning, out type, out type, out vacation)) {
                                    type5 = "F- ";
                                    types.Add(DayOfWeek.Friday, 1);
                                } else if (absences.IsOnAbsenceForDay(absencesList, day.Date, out type, out type, out eventDescription, out type, out vacation)) {
                                    type5 = "A- ";
                                    types.Add(DayOfWeek.Friday, 2);
                                } else if (holidays) {
                                    type5 = "H- ";
                                    types.Add(DayOfWeek.Friday, 0);
                                }
                                type5 += currentSchedule.GetStartStopSchedule();
                                break;
                            case DayOfWeek.Saturday:
                                if (vacations.IsOnVacationForDate(vacationsList, day.Date, false, out vacation, out type, out eventDescription, out morning)) {
                                    type6 = "F- ";
                                    types.Add(DayOfWeek.Saturday, 1);
                                } else if (absences.IsOnAbsenceForDay(absencesList, day.Date, out eventDescription, out type, out type, out type, out morning)) {
                                    type6 = "A- ";
                                    types.Add(DayOfWeek.Saturday, 2);
                                } else if (holidays) {
                                    type6 = "H- ";
                                    types.Add(DayOfWeek.Saturday, 0);
                                }
                                type6 += currentSchedule.GetStartStopSchedule();
                                break;
                            case DayOfWeek.Sunday:
                                if (vacations.IsOnVacationForDate(vacationsList, day.Date, false, out morning, out type, out type, out vacation)) {
                                    type7 = "F- ";
                                    types.Add(DayOfWeek.Sunday, 1);
                                } else if (absences.IsOnAbsenceForDay(absencesList, day.Date, out type, out type, out eventDescription, out type, out vacation)) {
                                    type7 = "A- ";
                                    types.Add(DayOfWeek.Sunday, 2);
                                } else if (holidays) {
                                    type7 = "H- ";
                                    types.Add(DayOfWeek.Sunday, 0);
                                }
                                type7 += currentSchedule.GetStartStopSchedule();
                                break;
                            // DayOfWeek has only seven values, all handled above, so this branch
                            // is not reached.
                            default:
                                utils.Shared.Log.Error("RepEmployeesSchedules - Unable to identify the name of week!");
                                return;
                        }

                        day = day.AddDays(1);
                    }

                    // The values are added in column order: id, number, name, department,
                    // observations, the seven days from Monday to Sunday, and the types table. The
                    // Hashtable is stored in the column weekInfo.
                    result2.Rows.Add(idEmployee, number, name, department, employeeInfo, type1, type2, type3, type4, type5, type6,
                            type7, types);
                }

                // GenerateReport reads dtResume2 to decide whether there is anything to show. If
                // an exception occurs in this method, it is logged and dtResume2 is cleared.
                dtResume2 = result2;
                // Empties the working table, which is refilled from a fresh Clone on the next run.
                selectedEmployeesDetails.Rows.Clear();
            } catch (Exception ex) {
                dtResume2 = null;
                utils.Shared.Log.Error("RepEmployeesSchedules - " + ex.Message);
            }
        }

        /// <summary>
        /// Adds the matching employees-table row for each selected tree node. A node whose Id
        /// matches no employee adds nothing, and at most the first match is taken.
        /// </summary>
        private void loadSelectedEmployees() {
            foreach (DevExpress.Web.ASPxTreeList.TreeListNode node in SelectionTree.TreeDeps.GetSelectedNodes()) {
                DataRow[] drs = TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees.Select(string.Format("idEmployees = '{0}'", ((TreeDto)node.DataItem).Id.ToString()));
                if (drs.Length > 0)
                    selectedEmployeesDetails.Rows.Add(drs[0].ItemArray);
            }
        }

        /// <summary>
        /// Creates the 13-column table that both report classes receive. GenerateData adds values
        /// by position, so this column order must match its Rows.Add call. The int employee number
        /// is stored in the string number column.
        /// </summary>
        private void BuildTableRes() {
            result2 = new DataTable();
            result2.Columns.Add("idEmployee", typeof(string));
            result2.Columns.Add("number", typeof(string));
            result2.Columns.Add("name", typeof(string));
            result2.Columns.Add("department", typeof(string));
            result2.Columns.Add("observations", typeof(string));
            result2.Columns.Add("gridColumnEmployeeWeekSeg", typeof(string));
            result2.Columns.Add("gridColumnEmployeeWeekTer", typeof(string));
            result2.Columns.Add("gridColumnEmployeeWeekQua", typeof(string));
            result2.Columns.Add("gridColumnEmployeeWeekQui", typeof(string));
            result2.Columns.Add("gridColumnEmployeeWeekSex", typeof(string));
            result2.Columns.Add("gridColumnEmployeeWeekSab", typeof(string));
            result2.Columns.Add("gridColumnEmployeeWeekDom", typeof(string));
            result2.Columns.Add("weekInfo", typeof(object));
        }

        /// <summary>
        /// If the parameter list has no months, the combo is left untouched. Otherwise the current
        /// month is selected, since index 0 is January.
        /// </summary>
        private void LoadComboMonth() {
            if (TimeTrackLogic.Logic.Parameters.Months.Count == 0)
                return;

            ASPxComboBoxMonth.Items.Clear();
            ASPxComboBoxMonth.Items.AddRange(TimeTrackLogic.Logic.Parameters.Months);
            ASPxComboBoxMonth.SelectedIndex = DateTime.Now.Month - 1;
        }

        /// <summary>
        /// Rebuilds the week combo for the selected year and month. It uses the same index-to-date
        /// mapping as GenerateData, so the texts it lists match what GenerateData looks for.
        /// </summary>
        private void LoadWeekArrayListData() {
            int monthW = ASPxComboBoxMonth.SelectedIndex + 1;
            int year = ASPxComboBoxYear.SelectedIndex + (DateTime.Now.Year - 1);
            DateTime dateTimeStartW = new DateTime(year, monthW, 1);
            ArrayList myVals = GetWeeks(dateTimeStartW, DayOfWeek.Monday);
            if (dtWeeks == null)
                return;

            dtWeeks.Rows.Clear();
            for (int i = 0; i < myVals.Count; i++) {
                // Day (i * 7) + 1 falls in week i. For a sixth week it is capped at the month's
                // last day, which lies in that week, so this date is always valid.
                DateTime dateTimeStart = new DateTime(year, monthW, Math.Min((i * 7) + 1, DateTime.DaysInMonth(year, monthW)));
                // With the FirstDay rule, week 1 is the week that contains 1 January, and weeks
                // start on Monday. The value becomes the combo item's value, while GenerateData
                // matches by text.
                int indexWeek = CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(dateTimeStart, CalendarWeekRule.FirstDay, DayOfWeek.Monday);
                Week oneWeek = (Week)myVals[i];
                dtWeeks.Rows.Add(indexWeek, oneWeek.WeekIntervalText);
            }
            BindLookUpEditWeek();
        }

        /// <summary>
        /// Binds the week table to the combo, with the week number as the value and the interval as
        /// the text. Every rebind resets the selection to the first week of the month.
        /// </summary>
        private void BindLookUpEditWeek() {
            if (dtWeeks == null)
                return;

            ASPxComboBoxWeek.DataSource = dtWeeks;
            ASPxComboBoxWeek.ValueField = "indexWeek";
            ASPxComboBoxWeek.TextField = "weekIntervalText";
            ASPxComboBoxWeek.DataBind();
            ASPxComboBoxWeek.SelectedIndex = 0;
        }

        /**
        * Get a list of weeks in a month
        * @param month A datetime in the month
        * @param startOfWeek The day of the week that the calendar starts on
        */
        public ArrayList GetWeeks(DateTime month, DayOfWeek startOfWeek) {
            DateTime firstMonthDay = new DateTime(month.Year, month.Month, 1);
            // C# % keeps the sign of the dividend, so offset ranges from -6 to 0. If the 1st is a
            // Wednesday, diff is -2 and the first week starts on the Monday two days earlier, in
            // the previous month. If the 1st is a Sunday, diff is 1 and the first week starts on
            // the Monday six days earlier. Callers always pass the 1st of the month, so
            // month.DayOfWeek is the weekday of firstMonthDay.
            int diff = (int)startOfWeek - (int)month.DayOfWeek;
            int offset = (diff - 7) % 7;
            DateTime firstWeekDay = firstMonthDay.AddDays(offset);
            ArrayList weeks = new ArrayList();

            DateTime weekDay = firstWeekDay;
            // For a 31-day month starting on a Wednesday, the offset is -2, so (31 + 2 + 6) / 7
            // gives 5 weeks. If it starts on a Sunday, the offset is -6, giving 43 / 7 = 6 weeks.
            // At least 28 days and an offset of 0 or less give at least 4 weeks.
            int nrWeeks = (DateTime.DaysInMonth(month.Year, month.Month) - offset + 6) / 7;

            for (int i = 0; i < nrWeeks; i++) {
                if (i > 0)
                    weekDay = weekDay.AddDays(7);

                // Each week spans seven days, Monday to Sunday. The first and last weeks can reach
                // into the neighbouring months.
                DateTime lastWeekDay = weekDay.AddDays(6);
                weeks.Add(new Week(TimeTrackLogic.Logic, weekDay, lastWeekDay));
            }

            return weeks;
        }

        /// <summary>
        /// Counts the steps of seven days from the 1st that stay in the month, so 31 days gives 1,
        /// 8, 15, 22, 29, which is 5, and 28 days gives 4. This is the day count divided by seven
        /// and rounded up, which can differ from the number of Monday-start weeks.
        /// </summary>
        private int GetNrWeeksInMonth(int iYear, int iMonth) {
            DateTime current = new DateTime(iYear, iMonth, 1);
            int weeks = 0;
            while (current.Month == iMonth) {
                weeks++;
                current = current.AddDays(7);
            }
            return weeks;
        }

        /// <summary>
        /// Item order matters, because GenerateData and LoadWeekArrayListData turn SelectedIndex
        /// into a year by adding last year's number. Index 1, the current year, is the default.
        /// </summary>
        private void LoadDataComboBoxYear() {
            ASPxComboBoxYear.Items.Clear();
            ASPxComboBoxYear.Items.Add(Convert.ToString(DateTime.Now.Year - 1), (DateTime.Now.Year - 1));
            ASPxComboBoxYear.Items.Add(Convert.ToString(DateTime.Now.Year), DateTime.Now.Year);
            ASPxComboBoxYear.Items.Add(Convert.ToString(DateTime.Now.Year + 1), (DateTime.Now.Year + 1));
            ASPxComboBoxYear.SelectedIndex = 1;
        }

        /// <summary>
        /// Builds a new week table and rebinds the week combo for the newly selected month. This
        /// resets the week selection to the first week.
        /// </summary>
        protected void ASPxComboBoxMonth_SelectedIndexChanged(object sender, EventArgs e) {
            dtWeeks = new DataTable();
            dtWeeks.Columns.Add("indexWeek", typeof(int));
            dtWeeks.Columns.Add("weekIntervalText", typeof(string));
            dtWeeks.Columns.Add("objWeek", typeof(object));
            LoadWeekArrayListData();
        }
    }
}
