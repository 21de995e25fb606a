/*
 * Runs the project's report logic two ways. ReportsTests calls the vacation, absence and time-text
 * helpers directly on the shared test database, through a Logic built on the fixture's connection
 * string. ReportsPortalTests drives the running portal with a signed-in Browser, posts each report
 * page's form and searches the decoded HTML. Portal tests that need employees first create a new
 * department holding two new employees through the data layer. They store that department's id in
 * a field, and only then sign in, because every report post sends that id as the tree selection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net;
using DataLayer;
using time.track;
using time.track.logic;
using time.track.logic.Dtos;
using Xunit;

namespace TimeTrack.Tests
{
    /// <summary>
    /// The report pages build their data with the project's own logic (DbMethods,
    /// Vacations, Absences, Reporting.logicReport*) and hand it to a report class, whose layout the
    /// viewer shows. These tests run that logic on the test database.
    /// </summary>
    [Collection("Database")]
    public class ReportsTests
    {
        /// <summary>
        /// Data layer from the Database fixture, used to seed employees, vacations, reasons and
        /// absences before the logic reads them back.
        /// </summary>
        readonly DataLayerDtos db;
        readonly Logic logic;

        public ReportsTests(DatabaseFixture fixture)
        {
            db = fixture.Database;
            // xUnit builds the class once per test, so each test gets its own Logic on the
            // fixture's connection string, with Path.GetTempPath() passed as its folder argument.
            logic = new Logic("", "", DatabaseFixture.ConnectionString, false, Path.GetTempPath(), "PT", "1.0.0.0", false);
        }

        [Fact]
        public void ScheduleReports_VacationDaysAreFoundAndOthersAreNot()
        {
            // Each test in this class seeds its own employee under a distinct number (1401, 1402,
            // 1403).
            var employee = DatabaseFixture.AddEmployee(db, 1401, "Ana Férias");
            // An approved vacation from Monday 5 to Friday 9 August 2024, counted as 5 days;
            // AddVacationDto returns true once it is stored.
            Assert.True(db.AddVacationDto(new VacationDto { IdEmployees = employee.IdEmployees, StartDate = new DateTime(2024, 8, 5), EndDate = new DateTime(2024, 8, 9), NumberDays = 5, Approved = true, DateOfProccess = DateTime.Now }));

            var vacations = new Vacations(logic);
            // A five-day vacation comes back as a single list entry for the whole range, not one
            // entry per day.
            ArrayList list = vacations.GetVacations(employee.IdEmployees.ToString(), false);
            Assert.Single(list);

            // The end date is inside the range: Friday 9 still matches, and the out values report
            // the vacation as approved and not a half day.
            Assert.True(vacations.IsOnVacationForDate(list, new DateTime(2024, 8, 9), false, out bool approved, out _, out _, out bool halfDay));
            Assert.True(approved);
            Assert.False(halfDay);
            // Saturday 10, the day after EndDate, no longer matches.
            Assert.False(vacations.IsOnVacationForDate(list, new DateTime(2024, 8, 10), false, out _, out _, out _, out _));
        }

        [Fact]
        public void ScheduleReports_UnapprovedVacationOnlyCountsWhenNotRestricted()
        {
            var employee = DatabaseFixture.AddEmployee(db, 1402, "Rui Pedido");
            Assert.True(db.AddVacationDto(new VacationDto { IdEmployees = employee.IdEmployees, StartDate = new DateTime(2024, 9, 2), EndDate = new DateTime(2024, 9, 2), NumberDays = 1, Approved = false, DateOfProccess = DateTime.Now }));

            var vacations = new Vacations(logic);
            // With the restricted flag true, GetVacations leaves out the unapproved request, so
            // the list is empty.
            Assert.Empty(vacations.GetVacations(employee.IdEmployees.ToString(), true));
            ArrayList all = vacations.GetVacations(employee.IdEmployees.ToString(), false);
            // IsOnVacationForDate applies the same flag to a list that does hold the request: the
            // unapproved day matches with false and not with true.
            Assert.True(vacations.IsOnVacationForDate(all, new DateTime(2024, 9, 2), false, out _, out _, out _, out _));
            Assert.False(vacations.IsOnVacationForDate(all, new DateTime(2024, 9, 2), true, out _, out _, out _, out _));
        }

        [Fact]
        public void ScheduleReports_AbsenceGivesItsReasonForEachDayItCovers()
        {
            var employee = DatabaseFixture.AddEmployee(db, 1403, "Sara Ausência");
            // The reason carries the name, abbreviation and colours that the absence lookup must
            // hand back for each covered day.
            var reason = new ReasonDto { Name = "Consulta médica", Abbreviation = "CM", TextColor = "#000000", BackColor = "#FFFF00" };
            Assert.True(db.AddReasonDto(reason));
            // The absence runs from 09:00 on 7 October to 18:00 on 8 October 2024 and references
            // the reason just added.
            Assert.True(db.AddAbsenceDto(new AbsenceDto { IdEmployees = employee.IdEmployees, Reason = reason.IdReasons, StartDate = new DateTime(2024, 10, 7, 9, 0, 0), EndDate = new DateTime(2024, 10, 8, 18, 0, 0), NumberDays = 2, DateOfProccess = DateTime.Now }));

            var absences = new Absences(logic);
            // The window spans all of October up to 23:59:59 on the 31st, so this absence is
            // fetched as one entry.
            ArrayList list = absences.GetAbsencesArrayList(new DateTime(2024, 10, 1), new DateTime(2024, 10, 31, 23, 59, 59), employee.IdEmployees.ToString(), false);
            Assert.Single(list);

            // For 8 October the out values echo the reason's name, abbreviation and both colours,
            // and dayOff is false.
            Assert.True(absences.IsOnAbsenceForDay(list, new DateTime(2024, 10, 8), out string name, out string textColor, out string backColor, out string abbreviation, out bool dayOff));
            Assert.Equal("Consulta médica", name);
            Assert.Equal("CM", abbreviation);
            Assert.Equal("#FFFF00", backColor);
            Assert.Equal("#000000", textColor);
            Assert.False(dayOff);
            // 9 October at midnight falls after the 18:00 end on the 8th, so it is not covered.
            Assert.False(absences.IsOnAbsenceForDay(list, new DateTime(2024, 10, 9), out _, out _, out _, out _, out _));
        }

        [Fact]
        public void ReportAbsenteeism_ShortfallKeepsItsDateAndTime()
        {
            // The trailing 0, 1, 30 become a TimeAbsence of 90 minutes (1 hour 30), and StartDate
            // keeps the date it was given.
            var shortfall = new Absences(logic, new DateTime(2024, 3, 4), new DateTime(2024, 3, 4), "64696ecc-4ffd-4e76-b646-67b947444cbb", 0, 1, 30);
            Assert.Equal(new DateTime(2024, 3, 4), shortfall.StartDate);
            Assert.Equal(TimeSpan.FromMinutes(90), shortfall.TimeAbsence);
        }

        [Fact]
        public void AbsenceTimeText_FoldsDaysIntoHoursOrKeepsThem()
        {
            // With the last flag true, days are folded into hours: 1 day, 2 h and 5 min gives 24 +
            // 2 = 26h 5min. False keeps the day part, and a zero day count is dropped while zero
            // hours still print as 0h.
            Assert.Equal("26h 5min", Utils.BuildTotalAbsenceTime(1, 2, 5, true));
            Assert.Equal("1d 2h 5min", Utils.BuildTotalAbsenceTime(1, 2, 5, false));
            Assert.Equal("0h 45min", Utils.BuildTotalAbsenceTime(0, 0, 45, false));
        }
    }

    /// <summary>
    /// The report pages through the running portal: two employees (made through the data layer, as no page
    /// of the first commit makes one) chosen in the report pages' department tree, each report
    /// opened for a period and read in the viewer.
    /// </summary>
    [Collection("portal")]
    public class ReportsPortalTests
    {
        /// <summary>
        /// Posted name of the department tree's selection field; Report fills it on every post so
        /// each page reports on the chosen department.
        /// </summary>
        const string Tree = "ctl00$MainContent$SelectionTree$ddNodes$TreeDeps$S";
        readonly PortalFixture portal;

        public ReportsPortalTests(PortalFixture portal)
        {
            this.portal = portal;
        }

        /// <summary>
        /// Starts as the fixture's department and is replaced by EmployeesAndBrowser with the new
        /// department's id; the audit test never calls that helper, so it posts the fixture's
        /// department.
        /// </summary>
        string department = Oids.idDepartment.ToString();

        // Two employees of a department of their own, then a signed-in browser (signing in loads them).
        (string, string, Browser) EmployeesAndBrowser()
        {
            // Opened on PortalFixture.Connection, so the new rows are written where the portal
            // fixture connects.
            var db = new DataLayerDtos(PortalFixture.Connection, "");
            // Eight hex characters of a new GUID keep the department name, its Code and the
            // employee names unique from run to run.
            string tag = Guid.NewGuid().ToString("N").Substring(0, 8);
            var dto = new DepartmentDto { Name = "Relatórios " + tag, Code = tag, IdFather = Oids.idDepartment };
            // IdFather places the new department under the fixture's department; dto.IdDepartment
            // is read back after the add and becomes the tree selection.
            Assert.True(db.AddDepartmentDto(dto));
            department = dto.IdDepartment.ToString();
            var names = new[] { "Ana Relatório " + tag, "Bruno Relatório " + tag };
            foreach (var name in names)
            {
                // Each employee gets a random six-digit number, a join date of 2024-01-01 and the
                // new department.
                var employee = new EmployeeDto { Number = new Random().Next(100000, 999999), Name = name, JoinDate = "2024-01-01", IdDepartment = dto.IdDepartment };
                employee.DateBirthDecrypt = new DateTime(1990, 5, 1);
                Assert.True(db.AddEmployeeDto(employee));
            }
            var browser = new Browser(portal.BaseUrl);
            portal.SignIn(browser);
            return (names[0], names[1], browser);
        }

        /// <summary>
        /// Gets the page, then posts the caller's fields with the tree selection added to that same
        /// dictionary. The named button, ASPxButtonReport by default, is pressed. The response is
        /// HTML-decoded so that names with accents and quotes compare as plain text.
        /// </summary>
        string Report(Browser browser, string page, Dictionary<string, string> fields, string button = "ASPxButtonReport")
        {
            browser.Get(page);
            fields[Tree] = department;
            return WebUtility.HtmlDecode(browser.Post(fields, button));
        }

        /// <summary>
        /// Fills both date editors with day/month/year text; callers add 23:59 to the end so the
        /// whole last day is inside the period.
        /// </summary>
        static Dictionary<string, string> Period(string start, string stop) =>
            new Dictionary<string, string> { { "ASPxDateEdit1", start }, { "ASPxDateEdit2", stop } };

        [Fact]
        public void EmployeeListReport_ShowsTheChosenEmployees()
        {
            var (ana, bruno, browser) = EmployeesAndBrowser();
            string html = Report(browser, "Employees/ReportEmployees.aspx", new Dictionary<string, string>());
            // class="report" marks a rendered report in the viewer; the no-data test checks that
            // this marker is absent.
            Assert.Contains("class=\"report\"", html);
            Assert.Contains(ana, html);
            Assert.Contains(bruno, html);
        }

        [Fact]
        public void VacationsResume_ShowsTheYearAndEachEmployee()
        {
            var (ana, bruno, browser) = EmployeesAndBrowser();
            // The year combo is set to 2026; both new employees must still appear in the resume
            // for that year.
            string html = Report(browser, "AbsencesVacations/ReportVacationsResume.aspx", new Dictionary<string, string> { { "ASPxComboBoxYear", "2026" } });
            Assert.Contains("class=\"report\"", html);
            Assert.Contains(ana, html);
            Assert.Contains(bruno, html);
        }

        [Fact]
        public void SystemAudit_ListsTheAdministratorsActionsOfThePeriod()
        {
            var browser = new Browser(portal.BaseUrl);
            portal.SignIn(browser);
            // The editors take dd/MM/yyyy. The heading must echo the period as start To end with
            // dates only, even though the end was posted with a time. Entries dated today are then
            // looked for in yyyy-MM-dd form.
            string today = DateTime.Now.ToString("dd/MM/yyyy");
            string html = Report(browser, "Reports/ReportSystemAudit.aspx", Period(today, today + " 23:59"));
            Assert.Contains("class=\"report\"", html);
            Assert.Contains(today + " To " + today, html);
            Assert.Contains(DateTime.Now.ToString("yyyy-MM-dd"), html);
        }

        [Theory]
        [InlineData("Reports/EmployeeDayResume.aspx")]
        [InlineData("Reports/ReportBalance.aspx")]
        [InlineData("Reports/ReportTimeSheet.aspx")]
        [InlineData("AbsencesVacations/ReportAbsenteeism.aspx")]
        public void PeriodWithoutDays_GivesThePagesOwnMessageAndNoReport(string page)
        {
            // January 2001 lies before the employees' join date of 2024-01-01, so each page must
            // answer with its no-data message and no report markup.
            var (_, _, browser) = EmployeesAndBrowser();
            string html = Report(browser, page, Period("01/01/2001", "31/01/2001 23:59"));
            Assert.Contains("There arent data to generate the report", html);
            Assert.DoesNotContain("class=\"report\"", html);
        }

        [Fact]
        public void ScheduleReports_RefuseWithoutTheirModule()
        {
            var (_, _, browser) = EmployeesAndBrowser();
            // The sign-in must have worked, with no redirect to the login form, so the refusal
            // below comes from the module check.
            Assert.DoesNotContain("FormLogin.aspx", browser.Url);
            // The refusal is compared in JavaScript-string-encoded form, which is how it appears
            // in the response.
            string refusal = System.Web.HttpUtility.JavaScriptStringEncode(time.track.logic.Resources.Localization.Resx.ModuleNotPurchased);
            Assert.Contains(refusal, browser.Get("Schedules/ReportEmployeesScheduleMonth.aspx"));
            Assert.Contains(refusal, browser.Get("Schedules/ReportEmployeesScheduleYear.aspx"));
        }
    }
}
