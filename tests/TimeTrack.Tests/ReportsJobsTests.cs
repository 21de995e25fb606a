/*
 * Tests report jobs end to end. Portal tests sign in a Browser, build their data through pages or
 * DataLayerDtos, recalculate days through EmployeeWorkResumeNew, post a report page and read its
 * result out of the decoded HTML. A report row is found as the DetailBand containing the
 * employee's name, and its cells are matched against the header's column names. Pages behind the
 * scales module are run by building the page object around a signed-in Logic and calling its
 * handlers. ReportsTaskManagementTests calls the reporting logic on the Database fixture.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using ClosedXML.Excel;
using DataLayer;
using time.track.logic;
using time.track.logic.Dtos;
using Xunit;

namespace TimeTrack.Tests
{
    /// <summary>
    /// The report jobs left: a report's rows exported to a file through the running portal; the monthly work resume of a worked day.
    /// Through the portal: Absenteeism of a week with an absence, SGA's schedule of a day, a day's exception listed once.
    /// </summary>
    [Collection("portal")]
    public class ReportsJobsTests
    {
        /// <summary>
        /// The selection tree's full posted field name; posting an employee's id in it selects that
        /// employee for a page's query.
        /// </summary>
        const string Tree = "ctl00$MainContent$SelectionTree$ddNodes$TreeDeps$S";
        readonly PortalFixture portal;

        public ReportsJobsTests(PortalFixture portal)
        {
            this.portal = portal;
        }

        [Fact]
        public void CustomExport_WritesTheChosenEmployeesToAWorkbook()
        {
            // Two employees of a department of their own, through the data layer (no page of the first commit makes one).
            var db = new DataLayerDtos(PortalFixture.Connection, "");
            // Eight hex characters of a new GUID tag the department, its code and the employee
            // names so they are unique in the shared database.
            string tag = Guid.NewGuid().ToString("N").Substring(0, 8);
            // The department hangs under Oids.idDepartment, so it appears in the selection tree
            // under that node.
            var department = new DepartmentDto { Name = "Exportação " + tag, Code = tag, IdFather = Oids.idDepartment };
            Assert.True(db.AddDepartmentDto(department));
            var names = new[] { "Ana Exportação " + tag, "Bruno Exportação " + tag };
            foreach (var name in names)
            {
                // A random number from 100000 to 999999 is used for each employee number.
                var employee = new EmployeeDto { Number = new Random().Next(100000, 999999), Name = name, IdDepartment = department.IdDepartment };
                employee.DateBirthDecrypt = new DateTime(1990, 5, 1);
                employee.JoinDateDecrypt = new DateTime(2020, 1, 1);
                employee.FiscalNumberDecrypt = "123456789";
                Assert.True(db.AddEmployeeDto(employee));
            }

            var browser = new Browser(portal.BaseUrl);
            portal.SignIn(browser);
            browser.Get("Employees/ReportEmployeesCustomExport.aspx");
            // Selecting the department and pressing ASPxButton2 fills the grid; the HTML is
            // decoded so the accented names can be matched.
            string grid = WebUtility.HtmlDecode(browser.Post(new Dictionary<string, string> { { Tree, department.IdDepartment.ToString() } }, "ASPxButton2"));
            Assert.Contains(names[0], grid);
            Assert.Contains(names[1], grid);

            // The Excel button of the page's GenericExport, clicked as a browser sends an image button.
            string html = browser.Post(new Dictionary<string, string> { { "ctl00$MainContent$btnExport$ImageButtonXLS.x", "5" }, { "ctl00$MainContent$btnExport$ImageButtonXLS.y", "5" } });
            // The export answers with a script that opens the .xlsx it wrote; the path in
            // window.open gives the file's name.
            var opened = Regex.Match(html, @"window\.open\('([^']*\.xlsx)'");
            Assert.True(opened.Success, "no file was opened");
            // The file is searched for by name under the test's copy of the site and must be found
            // exactly once.
            string file = Directory.GetFiles(portal.Site, Path.GetFileName(opened.Groups[1].Value), SearchOption.AllDirectories).Single();

            using (var workbook = new XLWorkbook(file))
            {
                // Every used cell of the first sheet is read as a string, so names, fiscal number
                // and date are matched as text.
                var cells = workbook.Worksheet(1).CellsUsed().Select(c => c.GetString()).ToList();
                Assert.Contains(names[0], cells);
                Assert.Contains(names[1], cells);
                Assert.Contains("123456789", cells);
                // The birth date is only checked for its yyyy-MM-dd start, whatever time part the
                // cell carries.
                Assert.Contains(cells, c => c.StartsWith("1990-05-01"));
            }
        }

        /// <summary>
        /// Clocking type passed to AddClocking for the day's entry.
        /// </summary>
        const string EntryWork = "47dbbf47-5a16-4c7b-85eb-f85f88e83cce";
        /// <summary>
        /// Clocking type passed to AddClocking for the day's exit.
        /// </summary>
        const string ExitWork = "15fdeb65-f005-4af2-bce3-b65007b2044a";
        static readonly string connection = PortalFixture.Connection;

        // An employee of the tree (made through the data layer: no page of the first commit makes one) on an 8-hour daily plan for the month.
        EmployeeDto EmployeeOnASchedule(Browser browser, int year, int month, out string idSchedule)
        {
            // Creates the employee, signs the browser in, makes a schedule through the pages and
            // gives it for every day of the month; the schedule's id comes back for tests that
            // read its name.
            var employee = MovementPanelsTests.NewEmployee();
            portal.SignIn(browser);
            idSchedule = AttendanceJobsTests.NewSchedule(browser);
            AttendanceJobsTests.GiveScheduleForMonth(employee, idSchedule, year, month);
            return employee;
        }

        // EmployeeWorkResumeNew: the period recalculated for the employee.
        static void Recalculate(Browser browser, EmployeeDto employee, string start, string end)
        {
            // Consults and then recalculates the period: the recalculation post is made from the
            // page the consult returned, with the same employee and dates.
            browser.Get("Attendance/EmployeeWorkResumeNew.aspx");
            var fields = new Dictionary<string, string> { { Tree, employee.IdEmployees.ToString() }, { "ASPxDateEdit1", start }, { "ASPxDateEdit2", end } };
            browser.Post(fields, "ASPxButtonConsult");
            browser.Post(fields, "ASPxButtonRecalcData");
        }

        [Fact]
        public void Absenteeism_OneApproved8HourAbsenceInA40HourWeek_Is20Percent()
        {
            var browser = new Browser(portal.BaseUrl);
            var employee = EmployeeOnASchedule(browser, 2025, 6, out _);
            // A reason that counts for absenteeism and discounts from expected hours, made in ReasonDetails.
            string reasonName = "Consulta " + Guid.NewGuid().ToString("N").Substring(0, 8);
            browser.Get("Configurations/ReasonDetails.aspx");
            browser.Post(new Dictionary<string, string> { { "ASPxTextBoxName", reasonName }, { "ASPxTextBoxabbreviation", "CA" }, { "ASPxTextBoxCode", reasonName.Substring(9) }, { "ASPxTextBoxDescr", reasonName }, { "ASPxCheckBoxWithoutH", "true" }, { "ASPxCheckBoxDiscountPrevHours", "true" } }, "ButtonSave");
            // The reason is looked up by its unique name to get the id the absence form needs.
            var reason = new DataLayerDtos(connection, "").GetAllReasonDto().Single(r => r.Name == reasonName);

            // Wednesday of the week of 2-6 June 2025 absent for the day (09:00-18:00 less the break: 8 hours), approved as it is added.
            portal.SignIn(browser);
            browser.Get("AbsencesVacations/FormNewAbsences.aspx");
            // An absence on 4 June from 09:00 to 18:00, posted with the reason's id in the reason
            // list.
            browser.Post(new Dictionary<string, string> { { Tree, employee.IdEmployees.ToString() }, { "ctl00$MainContent$ASPxComboBoxMotivo", reason.IdReasons.ToString() }, { "ASPxDateEdit1", "04/06/2025" }, { "ASPxDateEdit2", "04/06/2025" }, { "ASPxTimeEditStart", "09:00" }, { "ASPxTimeEditEnd", "18:00" }, { "ASPxMemoObservacoes", "medical" } }, "ButtonSave");
            // Recalculating the whole week gives the report its expected and absent hours.
            Recalculate(browser, employee, "02/06/2025", "06/06/2025");

            browser.Get("AbsencesVacations/ReportAbsenteeism.aspx");
            string html = WebUtility.HtmlDecode(browser.Post(new Dictionary<string, string> { { Tree, employee.IdEmployees.ToString() }, { "ASPxDateEdit1", "02/06/2025" }, { "ASPxDateEdit2", "06/06/2025" } }, "ASPxButtonReport"));
            // The pattern stays inside one DetailBand: it may not cross another DetailBand before
            // the employee's name, so only that employee's row is taken.
            string row = Regex.Match(html, @"<div class=""DetailBand"">(?:(?!DetailBand).)*" + employee.Name + ".*?</div></div>").Value;
            // Five 8-hour days give 40 hours expected, with 8 of them absent.
            Assert.Contains("<div>40 h</div><div>8 h</div>", row);
            // 8 of 40 hours is 20%.
            Assert.Contains("<div>20%</div>", row);
        }

        [Fact]
        public void MonthlyWorkResume_ShowsThePeriodAndTheHoursTheEmployeeWorked()
        {
            var browser = new Browser(portal.BaseUrl);
            var employee = EmployeeOnASchedule(browser, 2025, 10, out _);
            // In at 08:30 and out at 18:00 on 7 October, the day recalculated: 9h30 worked of the 8 hours expected.
            AttendanceJobsTests.AddClocking(browser, employee, "07/10/2025", "08:30", EntryWork);
            AttendanceJobsTests.AddClocking(browser, employee, "07/10/2025", "18:00", ExitWork);
            // Only that day is recalculated, so the resume's hours come from that day alone.
            Recalculate(browser, employee, "07/10/2025", "07/10/2025");

            browser.Get("Reports/EmployeesMonthWorkResume.aspx");
            // The end date carries 23:59 so the whole of 31 October is in the period.
            string html = WebUtility.HtmlDecode(browser.Post(new Dictionary<string, string> { { Tree, employee.IdEmployees.ToString() }, { "ASPxDateEdit1", "01/10/2025" }, { "ASPxDateEdit2", "31/10/2025 23:59" } }, "ASPxButtonReport"));
            // The header shows the period in dd-MM-yyyy form.
            Assert.Contains("01-10-2025 - 31-10-2025", html);
            string row = Regex.Match(html, @"<div class=""DetailBand"">(?:(?!DetailBand).)*" + employee.Name + ".*?</div></div>").Value;
            // Expected 8h against worked 9h30: from 08:30 to 18:00 is 9 hours 30 minutes.
            Assert.Contains("<div>8h 0min</div><div>9h 30min</div>", row);
            // One day counted, as only 7 October has clockings.
            Assert.Contains("<div>1 dia(s)</div>", row);
        }

        // The employee on an approved vacation on the 3rd of the month and absent (reason "CM") on the 4th, through the data layer.
        static ReasonDto VacationAndAbsence(EmployeeDto employee, int year, int month)
        {
            var db = new DataLayerDtos(connection, "");
            // One approved vacation day on the 3rd.
            Assert.True(db.AddVacationDto(new VacationDto { IdEmployees = employee.IdEmployees, StartDate = new DateTime(year, month, 3), EndDate = new DateTime(year, month, 3), NumberDays = 1, Approved = true, DateOfProccess = DateTime.Now }));
            // The reason's abbreviation and colours are what the schedule reports print in their
            // legends.
            var reason = new ReasonDto { Name = "Consulta " + employee.Name, Abbreviation = "CM", TextColor = "#000000", BackColor = "#FFFF00" };
            Assert.True(db.AddReasonDto(reason));
            // The absence runs from 09:00 to 18:00 on the 4th, one day.
            Assert.True(db.AddAbsenceDto(new AbsenceDto { IdEmployees = employee.IdEmployees, Reason = reason.IdReasons, StartDate = new DateTime(year, month, 4, 9, 0, 0), EndDate = new DateTime(year, month, 4, 18, 0, 0), NumberDays = 1, DateOfProccess = DateTime.Now }));
            return reason;
        }

        // A schedule report's page from behind the scales module's check (never licensed: ReportsPortalTests sees the refusal), with the
        // administrator's logic: the employee ticked in its tree, its lists filled as Page_Load fills them, then its report button; the viewer's HTML.
        static string ScheduleReport<T>(EmployeeDto employee, Action<T> choose) where T : System.Web.UI.Page
        {
            // A Logic signed in on the portal's database replaces the page's own sign-in, skipping
            // the module check the page would make.
            var logic = ImportFileTests.SignedInLogic(connection);
            // The month list the sign-in builds.
            logic.Parameters.LoadAuxiliarParameters();
            // The page is built around that Logic, then driven in Page_Load's order: tree
            // selection, InitData to fill the lists, the test's choice, the report button.
            var page = ImportFileTests.NewPage<T>(logic);
            ImportFileTests.SelectInTree(page, employee);
            ImportFileTests.Call(page, "InitData");
            choose(page);
            ImportFileTests.Click(page, "ButtonGerar_Click");
            var html = new StringWriter();
            // The document viewer is rendered to a string, and that HTML is what the assertions
            // read.
            ImportFileTests.Field<DevExpress.XtraReports.Web.ASPxWebDocumentViewer>(page, "ASPxWebDocumentViewer1").RenderControl(new System.Web.UI.HtmlTextWriter(html));
            return WebUtility.HtmlDecode(html.ToString());
        }

        [Fact]
        public void ReportEmployeesScheduleMonth_ShowsTheEmployeesDaysOnTheirScheduleOnVacationAndAbsent()
        {
            // The current year is used because it is the year list's default and the page has no
            // other year set.
            int year = DateTime.Now.Year;
            var browser = new Browser(portal.BaseUrl);
            var employee = EmployeeOnASchedule(browser, year, 3, out string idSchedule);
            // Day 3 of March is on vacation and day 4 absent, the other days on the schedule.
            var reason = VacationAndAbsence(employee, year, 3);

            // March of this year (the year list's default).
            string html = ScheduleReport<ReportEmployeesScheduleMonth>(employee, page => ImportFileTests.Field<DevExpress.Web.ASPxComboBox>(page, "ASPxComboBoxMonth").SelectedIndex = 2);
            // The report's title names the month and year chosen: index 2 of the month list is
            // March.
            Assert.Contains("<div>" + time.track.logic.Resources.Localization.Resx.March + " " + year + "</div>", html);
            string schedule = new DataLayer.DataLayer("", "", connection, false).GetSchedule(idSchedule).Rows[0]["name"].ToString();
            // The legend gives the schedule's name, its letter, colours and its 09:00-18:00 hours.
            Assert.Contains("<div>" + schedule + " | S | Black | White | 09:00 | 18:00</div>", html);
            // The reason's legend gives its name, abbreviation "CM" and both colours.
            Assert.Contains("<div>" + reason.Name + " | CM | #000000 | #FFFF00</div>", html);
            // The employee's row under the report's columns (its header names them): days 1 to 4 on the schedule, on the schedule, on vacation, absent.
            var columns = Regex.Match(html, @"<div>(idEmployees \| [^<]*)</div>").Groups[1].Value.Split(new[] { " | " }, StringSplitOptions.None).ToList();
            // Each cell of the employee's row is taken in order, so the cell at a header column's
            // index is that column's value.
            var cells = Regex.Matches(Regex.Match(html, @"<div class=""DetailBand"">(?:(?!DetailBand).)*" + employee.Name + ".*?</div></div>").Value, "<div>(.*?)</div>").Cast<Match>().Select(m => m.Groups[1].Value).ToList();
            // For each day, the cell under "gridColumnEmployeeDay" plus the day number is read:
            // days 1 and 2 "S", day 3 "F- ", day 4 "!CM- S".
            Assert.Equal(new[] { "S", "S", "F- ", "!CM- S" }, new[] { 1, 2, 3, 4 }.Select(day => cells[columns.IndexOf("gridColumnEmployeeDay" + day)]));
        }

        [Fact]
        public void ReportEmployeesScheduleYear_ShowsTheEmployeesDaysOnTheirScheduleOnVacationAndAbsent()
        {
            int year = DateTime.Now.Year;
            var browser = new Browser(portal.BaseUrl);
            var employee = EmployeeOnASchedule(browser, year, 3, out _);
            var reason = VacationAndAbsence(employee, year, 3);

            // This year (the year list's default).
            string html = ScheduleReport<time.track.ReportEmployeesScheduleYear>(employee, page => { });
            // The title is the year alone, with the employee named below it.
            Assert.Contains("<div>" + year + "</div>", html);
            Assert.Contains("<div>Employee:</div><div>" + employee.Name + "</div>", html);
            // #FFFF00 is rendered as the named colour Yellow in the legend cell; then the day
            // cells must read S, vacation, CM absence and S in a row.
            Assert.Contains("<td style=\"background-color:Yellow;color:Black;\">CM</td><td>" + reason.Name + "</td>", html);
            // March's 3rd on vacation, its 4th absent, the days around them on the schedule.
            Assert.Matches("<td[^>]*>S</td><td[^>]*>F- </td><td[^>]*>CM- S</td><td[^>]*>S</td>", html);
        }

        [Fact]
        public void ReportEmployeesSchedule_OfAnOwnDataProfile_LeavesItsEmployeesAsTheSignInLoadedThem()
        {
            // An employee signed in on a profile that sees its own data only, with the employees the sign-in loads for its user.
            var employee = MovementPanelsTests.NewEmployee();
            // The user sees only its own data and has the weekly-scale report among its functions.
            var user = MovementPanelsTests.NewUser(employee, "admin", onlyIsData: true, functions: Oids.idFunctionstimetrackPortalReportsWeekScale);
            var logic = ImportFileTests.SignedInLogic(connection);
            // Loads the user's employees into the Logic as the portal sign-in does, then its
            // auxiliary tables for that user.
            logic.LoadEmployeeDetails("Portal", user);
            logic.Parameters.AllAuxTab = logic.DbMethods.getAllAuxTables(user.IdUsers.ToString());
            logic.Parameters.LoadAuxiliarParameters();

            // The weekly scale of this month's first week, from behind the scales module's check.
            var page = ImportFileTests.NewPage<time.track.ReportEmployeesSchedule>(logic);
            ImportFileTests.SelectInTree(page, employee);
            ImportFileTests.Call(page, "InitData");
            ImportFileTests.Click(page, "ButtonGerar_Click");
            var html = new StringWriter();
            ImportFileTests.Field<DevExpress.XtraReports.Web.ASPxWebDocumentViewer>(page, "ASPxWebDocumentViewer1").RenderControl(new System.Web.UI.HtmlTextWriter(html));
            // The report must list the employee; afterwards the Logic's employee table must still
            // hold just that employee, so the report left it as the sign-in loaded it.
            Assert.Contains(employee.Name, WebUtility.HtmlDecode(html.ToString()));

            // The next report (or page) still has the employee.
            Assert.Equal(new[] { employee.IdEmployees.ToString() }, logic.Parameters.AllAuxTab.Employees.Rows.Cast<DataRow>().Select(r => r["idEmployees"].ToString()));
        }

        [Fact]
        public void ReportEmployeesAbsences_AnAbsenceBegunBeforeThePeriod_CountsOnlyItsDaysInThePeriod()
        {
            // An approved absence of 8 hours a day from 3 to 5 June 2025, reported from the 4th to the 10th.
            var employee = MovementPanelsTests.NewEmployee();
            var db = new DataLayerDtos(connection, "");
            var reason = new ReasonDto { Name = "Formação " + employee.Name, Abbreviation = "FO" };
            Assert.True(db.AddReasonDto(reason));
            // 3 to 5 June, 8 hours a day, approved.
            Assert.True(db.AddAbsenceDto(new AbsenceDto { IdEmployees = employee.IdEmployees, Reason = reason.IdReasons, StartDate = new DateTime(2025, 6, 3, 9, 0, 0), EndDate = new DateTime(2025, 6, 5, 18, 0, 0), NumberDays = 3, Hours = 8, Approved = true, DateOfProccess = DateTime.Now }));

            var browser = new Browser(portal.BaseUrl);
            portal.SignIn(browser);
            browser.Get("AbsencesVacations/ReportEmployeesAbsences.aspx");
            // The period starts on the 4th, after the absence began on the 3rd.
            string html = WebUtility.HtmlDecode(browser.Post(new Dictionary<string, string> { { Tree, employee.IdEmployees.ToString() }, { "ASPxDateEdit1", "04/06/2025" }, { "ASPxDateEdit2", "10/06/2025" } }, "ASPxButtonReport"));
            var columns = Regex.Match(html, @"<div>(idEmployees \| [^<]*)</div>").Groups[1].Value.Split(new[] { " | " }, StringSplitOptions.None).ToList();
            var cells = Regex.Matches(Regex.Match(html, @"<div class=""DetailBand"">(?:(?!DetailBand).)*" + employee.Name + ".*?</div></div>").Value, "<div>(.*?)</div>").Cast<Match>().Select(m => m.Groups[1].Value).ToList();
            // The 4th and 5th each show the 3-day absence at 8 hours and the 6th is empty; the
            // total 16:0 is the two days in the period (2 × 8), not all three.
            Assert.Equal(new[] { " J-3D 8:0", " J-3D 8:0", "", "16:0" }, new[] { "gridColumnEmployeeDay4", "gridColumnEmployeeDay5", "gridColumnEmployeeDay6", "justAbsences" }.Select(c => cells[columns.IndexOf(c)]));
        }

        [Fact]
        public void SGA_ARecalculatedDayShowsItsSchedule()
        {
            var browser = new Browser(portal.BaseUrl);
            var employee = EmployeeOnASchedule(browser, 2025, 7, out string idSchedule);
            // The entry is at 09:05, but the report is expected to show the schedule's own times.
            AttendanceJobsTests.AddClocking(browser, employee, "08/07/2025", "09:05", EntryWork);
            AttendanceJobsTests.AddClocking(browser, employee, "08/07/2025", "18:00", ExitWork);
            Recalculate(browser, employee, "08/07/2025", "08/07/2025");

            browser.Get("Reports/ReportSGACustomExcel.aspx");
            string html = WebUtility.HtmlDecode(browser.Post(new Dictionary<string, string> { { Tree, employee.IdEmployees.ToString() }, { "ASPxDateEdit1", "08/07/2025" }, { "ASPxDateEdit2", "08/07/2025" } }, "ASPxButtonGenerate"));
            // SGA rows are keyed by the employee's number.
            string row = Regex.Match(html, @"<tr data-key=""" + employee.Number + @""">.*?</tr>", RegexOptions.Singleline).Value;
            string schedule = new DataLayer.DataLayer("", "", connection, false).GetSchedule(idSchedule).Rows[0]["name"].ToString();
            Assert.Contains(employee.Name, row);
            // The row shows the schedule's name, its 09:00 start, 18:00 end, one-hour break and 8
            // hours.
            Assert.Contains("<td>" + schedule + "</td><td>09:00</td><td>18:00</td><td>01:00</td><td>08:00</td>", row);
        }

        [Fact]
        public void Exceptions_OddClockingsOfADayRecalculatedTwice_AreListedOnce()
        {
            var browser = new Browser(portal.BaseUrl);
            var employee = EmployeeOnASchedule(browser, 2025, 9, out _);
            // A single entry with no exit leaves the day with an odd number of clockings.
            AttendanceJobsTests.AddClocking(browser, employee, "09/09/2025", "09:00", EntryWork);
            Recalculate(browser, employee, "09/09/2025", "09/09/2025");
            // Recalculating the same day a second time must not add a second exception.
            Recalculate(browser, employee, "09/09/2025", "09/09/2025");

            browser.Get("Schedules/ShowExceptions.aspx");
            string html = WebUtility.HtmlDecode(browser.Post(new Dictionary<string, string> { { Tree, employee.IdEmployees.ToString() }, { "ASPxDateEdit1", "09/09/2025" }, { "ASPxDateEdit2", "09/09/2025" } }, "ASPxButtonConsult"));
            var rows = Regex.Matches(html, @"<tr data-key=""[^""]*"">.*?</tr>", RegexOptions.Singleline).Cast<Match>().Select(m => m.Value);
            // Exactly one row holds the employee's name, and it carries the day's date.
            Assert.Contains("<td>09/09/2025</td>", Assert.Single(rows, r => r.Contains(employee.Name)));
        }
    }

    /// <summary>
    /// The task-management reports sit behind their module (never licensed), so their job
    /// is run from behind the check: the logic the page "Hours per task" calls, then its report.
    /// </summary>
    [Collection("Database")]
    public class ReportsTaskManagementTests
    {
        readonly DataLayerDtos db;

        public ReportsTaskManagementTests(DatabaseFixture fixture)
        {
            db = fixture.Database;
        }

        [Fact]
        public void HoursPerTask_ReportShowsEachTaskDayWithItsWorkedTime()
        {
            // A Logic on the Database fixture's connection, built directly so the task module's
            // check is never met.
            var logic = new Logic("", "", DatabaseFixture.ConnectionString, false, Path.GetTempPath(), "PT", "1.0.0.0", false);
            string tag = Guid.NewGuid().ToString("N").Substring(0, 8);
            var employee = new EmployeeDto { Number = new Random().Next(100000, 999999), Name = "Tiago Tarefas " + tag };
            Assert.True(db.AddEmployeeDto(employee));
            var task = new TaskManagementDto { Code = tag, Name = "Montagem " + tag };
            // Two movements on 4 November, 08:00-10:30 and 13:00-14:00, are added for this task
            // and employee.
            Assert.True(db.AddTaskManagementDto(task));
            // 08:00-10:30 and 13:00-14:00 on the same day: 3h30 on that day.
            foreach (var (start, stop) in new[] { (8.0, 10.5), (13.0, 14.0) })
                Assert.True(db.AddTaskManagementEmployeeOrMachineMovementDto(new TaskManagementEmployeeOrMachineMovementDto { IdTaskManagement = task.IdTaskManagement, IdEmployees = employee.IdEmployees, StartDate = new DateTime(2024, 11, 4).AddHours(start), EndDate = new DateTime(2024, 11, 4).AddHours(stop), Done = true }));

            // ConsultData fills both tables through its ref arguments.
            DataTable result = null, tasks = null;
            // The period covers all of November up to 23:59:59, for the one task id passed.
            Reporting.logicReportTaskManagement.ConsultData(logic, new System.Collections.ArrayList { task.IdTaskManagement.ToString() }, new DateTime(2024, 11, 1), new DateTime(2024, 11, 30, 23, 59, 59), ref result, ref tasks);
            var report = new time.track.EmplOutServiceTasksXtraReport(logic, time.track.logic.Resources.Localization.Resx.HoursPerTask);
            report.addData(result, new DateTime(2024, 11, 1), new DateTime(2024, 11, 30), "Empresa", false, tasks);
            // The report is rendered to HTML, and the task's name, the day and its total are
            // looked for in it.
            string html = WebUtility.HtmlDecode(report.CreateHtml());

            Assert.Contains(task.Name, html);
            Assert.Contains("2024-11-04", html);
            // 2h30 plus 1h gives 03:30 for the day.
            Assert.Contains("03:30", html);
        }

        [Fact]
        public void HoursByEmployees_TwoTaskClockingsOfAnEmployeeWhoseLunchIsRemoved_LoseTheUntakenBreak()
        {
            var logic = new Logic("", "", DatabaseFixture.ConnectionString, false, Path.GetTempPath(), "PT", "1.0.0.0", false);
            string tag = Guid.NewGuid().ToString("N").Substring(0, 8);
            // RemoveLunchHour is set on the employee.
            var employee = new EmployeeDto { Number = new Random().Next(100000, 999999), Name = "Lara Almoço " + tag, RemoveLunchHour = 1 };
            Assert.True(db.AddEmployeeDto(employee));
            var schedule = new ScheduleDto { Name = "Horário " + tag, Enabled = true };
            Assert.True(db.AddScheduleDto(schedule));
            // The day on the schedule expects a 1-hour break, none taken; the task started at 09:00 and stopped at 18:00.
            var day = new DateTime(2024, 11, 5);
            // The day's work resume expects a 1-hour break and records none taken.
            Assert.True(db.AddWorkResumeDto(new WorkResumeDto { IdEmployee = employee.IdEmployees, IdSchedule = schedule.IdSchedules, Date = day, StartOfDay = day, EndOfDay = day.AddDays(1).AddSeconds(-1), ExpectedBreakHoursTimeSpan = TimeSpan.FromHours(1), BreakHoursTimeSpan = TimeSpan.Zero }));
            // Two movements on 5 November at 09:00 and 18:00 with the given type ids, tagged with
            // the test's tag; "-1" is taken as a failed insert.
            foreach (var (hour, type) in new[] { (9, "84d060d0-e5a8-45f9-b867-5f3553d9418c"), (18, "414bd01e-d4f4-4873-a2f2-30b748b36440") })
                Assert.NotEqual("-1", logic.DbMethods.addMoviment(day.AddHours(hour), employee.IdEmployees.ToString(), type, "", "", "", "", tag, "", "", true, true));

            DataTable result = null, employees = null;
            Reporting.logicReportHoursByEmployees.ConsultData(logic, new System.Collections.ArrayList { employee.IdEmployees.ToString() }, day, day.AddDays(1).AddSeconds(-1), ref result, ref employees);
            // The one row's effective hours are 9 hours less the 1-hour break never taken: 08:00.
            Assert.Equal("08:00", Assert.Single(result.Rows.Cast<DataRow>())["efectiveHours"]);
        }
    }
}
