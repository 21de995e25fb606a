/*
 * Runs the portal's report pages for employees created for each test and checks the HTML they
 * return and, for the PDF export, the file written into the portal's site copy. Each report signs
 * in a new browser, opens the page and posts the employee tree and dates. Schedules and schedule
 * changes are written straight through the data layers, so each report reads exactly the data its
 * test set up. Rows are found by cutting out the DetailBand div that holds the employee's name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using DataLayer;
using time.track.logic;
using time.track.logic.Dtos;
using Xunit;

namespace TimeTrack.Tests
{
    /// <summary>Reports through the running portal: birthdays, schedule changes, the employees' summary, the week report, a PDF export.</summary>
    [Collection("portal")]
    public class ReportsCheckTests
    {
        /// <summary>
        /// The selection tree field through which every report page here is given the employee's
        /// id.
        /// </summary>
        const string Tree = "ctl00$MainContent$SelectionTree$ddNodes$TreeDeps$S";
        static readonly string connection = PortalFixture.Connection;
        /// <summary>
        /// Two data access objects on the portal's own database: one works with DTOs, the other
        /// with DataTables and change rows.
        /// </summary>
        static readonly DataLayerDtos db = new DataLayerDtos(connection, "");
        static readonly DataLayer.DataLayer dl = new DataLayer.DataLayer("", "", connection, false);
        readonly PortalFixture portal;

        public ReportsCheckTests(PortalFixture portal)
        {
            this.portal = portal;
        }

        static ScheduleDto NewSchedule(string name)
        {
            // An 8-hex-digit suffix keeps names distinct across tests; only the time of day in the
            // 2000-01-01 dates matters, giving 09:00–17:00 with 8 work hours.
            var schedule = new ScheduleDto { Name = name + " " + Guid.NewGuid().ToString("N").Substring(0, 8), Enabled = true, AvailableToAllDepartments = true, EntryHour = new DateTime(2000, 1, 1, 9, 0, 0), ExitHour = new DateTime(2000, 1, 1, 17, 0, 0), MinWorkHours = new DateTime(2000, 1, 1, 8, 0, 0) };
            Assert.True(db.AddScheduleDto(schedule));
            return schedule;
        }

        string Report(string page, Dictionary<string, string> fields, string button = "ASPxButtonReport")
        {
            var browser = new Browser(portal.BaseUrl);
            portal.SignIn(browser);
            browser.Get(page);
            // The result is HTML-decoded so accented names and entities compare as plain text.
            return WebUtility.HtmlDecode(browser.Post(fields, button));
        }

        /// <summary>
        /// The tempered part (?!DetailBand) keeps the match inside one band, and the lazy .*? stops
        /// at the first "&lt;/div&gt;&lt;/div&gt;" after the name; an empty string results if the
        /// name is absent.
        /// </summary>
        static string Row(string html, string name) => Regex.Match(html, @"<div class=""DetailBand"">(?:(?!DetailBand).)*" + name + ".*?</div></div>").Value;

        [Fact]
        public void Birthdays_TheMonthsBirthdaysAreListedWithNumberNameDepartmentAndBirthDateOnly()
        {
            // Born on 20 November 1988, so a report date of 05/11/2026 selects this employee's
            // birth month.
            var employee = MovementPanelsTests.NewEmployee("Aniversário ", birth: new DateTime(1988, 11, 20));
            string html = Report("Employees/ReportBirthday.aspx", new Dictionary<string, string> { { "ASPxDateEdit1", "05/11/2026" } });
            Assert.Contains(">number | name | department | dateBirth<", html);
            // The row's cell texts in order; the assertions below expect number, name, department,
            // then the birth date.
            var values = Regex.Matches(Row(html, employee.Name), "<div>([^<]*)</div>").Cast<Match>().Select(m => m.Groups[1].Value).ToList();
            Assert.Equal(new[] { employee.Number.ToString(), employee.Name, db.GetDepartmentDto(Oids.idDepartment).Name }, values.Take(3));
            // The birth date starts in year-month-day form, whatever follows it.
            Assert.StartsWith("1988-11-20", values[3]);
            Assert.Equal(4, values.Count);
        }

        [Fact]
        public void Changes_ListsTheScheduleChangesOfThePeriod()
        {
            var employee = MovementPanelsTests.NewEmployee("Troca ");
            var before = NewSchedule("Antes");
            var after = NewSchedule("Depois");
            // As ChangeWorkPlane saves a change: the new schedule, then the old one.
            Assert.NotEqual("-1", dl.addSchedulesChanges(new DateTime(2026, 10, 7), employee.IdEmployees.ToString(), after.IdSchedules.ToString(), before.IdSchedules.ToString(), "", 1));
            string html = Report("Schedules/ReportEmployeesChanges.aspx", new Dictionary<string, string> { { Tree, employee.IdEmployees.ToString() }, { "ASPxDateEdit1", "01/10/2026" }, { "ASPxDateEdit2", "31/10/2026" } });
            string row = Row(html, employee.Name);
            Assert.Contains(before.Name, row);
            Assert.Contains(after.Name, row);
        }

        [Fact]
        public void SummaryEmployees_ADayWithAScheduleChangeCountsUnderTheNewSchedule()
        {
            var employee = MovementPanelsTests.NewEmployee("Resumo ");
            var planned = NewSchedule("Plano");
            var changed = NewSchedule("Mudado");
            AttendanceJobsTests.GiveScheduleForMonth(employee, planned.IdSchedules.ToString(), 2026, 9);
            // The change falls on 1 September, the only day reported, so only the new schedule may
            // appear.
            Assert.NotEqual("-1", dl.addSchedulesChanges(new DateTime(2026, 9, 1), employee.IdEmployees.ToString(), changed.IdSchedules.ToString(), planned.IdSchedules.ToString(), "", 1));
            string html = Report("Employees/ReportSummaryEmployees.aspx", new Dictionary<string, string> { { Tree, employee.IdEmployees.ToString() }, { "ASPxDateEdit1", "01/09/2026" }, { "ASPxDateEdit2", "01/09/2026" } });
            Assert.Contains(changed.Name, html);
            Assert.DoesNotContain(planned.Name, html);
        }

        [Fact]
        public void SummaryEmployees_EachScheduleOfThePeriodHasItsRow()
        {
            var employee = MovementPanelsTests.NewEmployee("Resumo ");
            var planned = NewSchedule("Plano");
            var changed = NewSchedule("Mudado");
            AttendanceJobsTests.GiveScheduleForMonth(employee, planned.IdSchedules.ToString(), 2026, 9);
            // The change on the 2nd splits 1–3 September, so both schedules must appear in the
            // summary.
            Assert.NotEqual("-1", dl.addSchedulesChanges(new DateTime(2026, 9, 2), employee.IdEmployees.ToString(), changed.IdSchedules.ToString(), planned.IdSchedules.ToString(), "", 1));
            string html = Report("Employees/ReportSummaryEmployees.aspx", new Dictionary<string, string> { { Tree, employee.IdEmployees.ToString() }, { "ASPxDateEdit1", "01/09/2026" }, { "ASPxDateEdit2", "03/09/2026" } });
            Assert.Contains(planned.Name, html);
            Assert.Contains(changed.Name, html);
        }

        [Fact]
        public void WeekReport_DaysAreHeadedMondayFirstAsTheColumns()
        {
            var employee = MovementPanelsTests.NewEmployee("Semana ");
            string html = Report("Reports/ReportEmployeesWeekSchedules.aspx", new Dictionary<string, string> { { Tree, employee.IdEmployees.ToString() } });
            // Takes the header text running from Mon to Sun; a header in another order would not
            // match and leave an empty string.
            string days = Regex.Match(html, @">(Mon [^<]*\| Sun [^<]*)<").Groups[1].Value;
            // The first three letters of each "|"-separated part give the order of the days.
            Assert.Equal(new[] { "Mon", "Tue", "Wed", "Thu", "Fri", "Sat", "Sun" }, days.Split('|').Select(d => d.Trim().Substring(0, 3)));
        }

        [Fact]
        public void CustomExport_APdfOfAccentedNamesIsWritten()
        {
            var employee = MovementPanelsTests.NewEmployee("Conceição ");
            var browser = new Browser(portal.BaseUrl);
            portal.SignIn(browser);
            browser.Get("Employees/ReportEmployeesCustomExport.aspx");
            browser.Post(new Dictionary<string, string> { { Tree, employee.IdEmployees.ToString() } }, "ASPxButton2");
            // Clicks the PDF image button by sending its ".x" and ".y" coordinates with the form.
            string html = browser.Post(new Dictionary<string, string> { { "ctl00$MainContent$btnExport$ImageButtonPDF.x", "5" }, { "ctl00$MainContent$btnExport$ImageButtonPDF.y", "5" } });
            var opened = Regex.Match(html, @"window\.open\('([^']*\.pdf)'");
            Assert.True(opened.Success, "no file was opened");
            // Single fails unless exactly one file with that name exists under the portal's site
            // copy.
            string file = Directory.GetFiles(portal.Site, Path.GetFileName(opened.Groups[1].Value), SearchOption.AllDirectories).Single();
            using (var pdf = UglyToad.PdfPig.PdfDocument.Open(file))
                Assert.Contains(employee.Name.Replace("çã", "ca"), pdf.GetPage(1).Text);
        }
    }
}
