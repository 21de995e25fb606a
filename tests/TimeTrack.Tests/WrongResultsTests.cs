/*
 * Holds two test classes. WrongResultsTests drives the running portal through its pages, signed in
 * as the administrator or as a fresh employee's user, and checks results in the HTML or the
 * database. WrongResultsExportTests belongs to the "Database" collection and does not go through
 * HTTP. It builds the import and export page classes with ImportFileTests.NewPage, clicks their
 * handlers by name, and checks the employees, vacations and files they produce. Both classes
 * create their own employees or data per test so that they can share one database.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Web;
using DataLayer;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using Xunit;

namespace TimeTrack.Tests
{
    /// <summary>Wrong results seen turned right through the running portal.</summary>
    [Collection("portal")]
    public class WrongResultsTests
    {
        /// <summary>
        /// Posted name of the selection tree's field. Several pages take the chosen employee's id
        /// in it.
        /// </summary>
        const string Tree = "ctl00$MainContent$SelectionTree$ddNodes$TreeDeps$S";
        static readonly string connection = PortalFixture.Connection;
        static readonly DataLayerDtos db = new DataLayerDtos(connection, "");
        static readonly DataLayer.DataLayer dl = new DataLayer.DataLayer("", "", connection, false);
        readonly PortalFixture portal;
        public WrongResultsTests(PortalFixture portal) { this.portal = portal; }

        // A browser signed in as the employee's user, whose role has these functions and sees its own data only when onlyIsData.
        Browser SignedIn(EmployeeDto employee, bool onlyIsData, params Guid[] functions) =>
            portal.SignedIn(MovementPanelsTests.NewUser(employee, "admin", onlyIsData: onlyIsData, functions: functions).Username, "admin");

        [Fact]
        public void ParametersSavedWithoutTouchingTheZone_TheEmployeeStillClocksIn()
        {
            // The administrator opens the parameters page and saves it with no field changed. The
            // employee's clock-in must still succeed afterwards.
            var admin = portal.SignedIn();
            admin.Get("Configurations/Configuration.aspx");
            admin.Post(new Dictionary<string, string>(), "ButtonSave");
            // Not own-data, holding only the employees-read function.
            var browser = SignedIn(MovementPanelsTests.NewEmployee(), false, Oids.idFunctionstimetrackPortalEmployeesRead);
            browser.Get("Employees/PanelMakeMovement.aspx");
            var body = "{\"latitude\":\"0\",\"longitude\":\"0\",\"checkedValue\":\"false\",\"workCodeIndex\":\"0\",\"justification\":\"\"}";
            Assert.Contains("SuccessAddMoviment", browser.PostJson("Employees/PanelMakeMovement.aspx/EntryWork", body).Content.ReadAsStringAsync().Result);
        }

        [Fact]
        public void EmployeeDetails_AColleaguesAddressIsRefusedToAnOwnDataProfile()
        {
            var own = MovementPanelsTests.NewEmployee();
            var colleague = MovementPanelsTests.NewEmployee();
            // An own-data profile holding read and update, asking for a colleague's details by
            // address.
            var browser = SignedIn(own, true, Oids.idFunctionstimetrackPortalEmployeesRead, Oids.idFunctionstimetrackPortalEmployeesUpdate);
            browser.Get("Employees/EmployeeDetails.aspx?idEmployee=" + colleague.IdEmployees);
            Assert.Contains(HttpUtility.JavaScriptStringEncode(Resx.YouAreNotAllowedToAccessThisPage), browser.Html);
            // The refusal must come without leaking the colleague's data onto the page.
            Assert.DoesNotContain(colleague.Name, browser.Html);
            browser.Get("Employees/EmployeeDetails.aspx?idEmployee=" + own.IdEmployees);
            Assert.Contains(own.Name, browser.Html);
        }

        // PanelAddMovimentsMultipleEmployees, then EmployeeWorkResumeNew recalculating the day.
        static void ClockedAndRecalculated(Browser browser, EmployeeDto employee, string day, params (string time, string type)[] clockings)
        {
            // Each clocking is one save of the panel, fetched fresh before each post.
            foreach (var (time, type) in clockings)
            {
                browser.Get("Employees/PanelAddMovimentsMultipleEmployees.aspx");
                // Each movement is saved as approved.
                browser.Post(new Dictionary<string, string> { { Tree, employee.IdEmployees.ToString() }, { "ASPxDateEdit", day }, { "ASPxTimeEdit1", time }, { "ctl00$MainContent$ASPxComboBoxType1", type }, { "ctl00$MainContent$ASPxCheckBoxApproved", "on" } }, "ButtonSave");
            }
            browser.Get("Attendance/EmployeeWorkResumeNew.aspx");
            var fields = new Dictionary<string, string> { { Tree, employee.IdEmployees.ToString() }, { "ASPxDateEdit1", day }, { "ASPxDateEdit2", day } };
            // Consult first, then recalculate with the same employee and one-day range.
            browser.Post(fields, "ASPxButtonConsult");
            browser.Post(fields, "ASPxButtonRecalcData");
        }

        [Fact]
        public void Timesheet_TwentyMinutesLateTotalsTo0020()
        {
            var employee = MovementPanelsTests.NewEmployee();
            var browser = portal.SignedIn();
            // Gives the employee a schedule covering the whole of October 2025, the month of the
            // clocked day.
            AttendanceJobsTests.GiveScheduleForMonth(employee, AttendanceJobsTests.NewSchedule(browser), 2025, 10);
            // Two clockings on 14 October 2025, at 09:20 and 18:00, each posted with the type id
            // shown.
            ClockedAndRecalculated(browser, employee, "14/10/2025", ("09:20", "47dbbf47-5a16-4c7b-85eb-f85f88e83cce"), ("18:00", "15fdeb65-f005-4af2-bce3-b65007b2044a"));

            browser.Get("Reports/ReportTimeSheet.aspx");
            // Decoded so the names and the pipe-separated totals can be matched as plain text.
            string html = WebUtility.HtmlDecode(browser.Post(new Dictionary<string, string> { { Tree, employee.IdEmployees.ToString() }, { "ASPxDateEdit1", "14/10/2025" }, { "ASPxDateEdit2", "14/10/2025" } }, "ASPxButtonReport"));
            // The totals line: days | expected | worked | late | extra.
            Assert.Matches(employee.Name + @" \| 1 \| [^|]* \| [^|]* \| 00:20 \|", html);
        }

        [Fact]
        public void ChangeHistory_ListsADepartmentChangeAndASuperiorLink()
        {
            var employee = MovementPanelsTests.NewEmployee();
            var superior = MovementPanelsTests.NewEmployee();
            // Two departments, coded H and P, under the root department. An 8-hex-digit random
            // suffix keeps their names unique.
            var departments = new[] { "H", "P" }.Select(code => new DepartmentDto { Name = code + Guid.NewGuid().ToString("N").Substring(0, 8), Code = code, IdFather = Oids.idDepartment }).ToArray();
            foreach (var department in departments)
                Assert.True(db.AddDepartmentDto(department));
            // The superior link is written directly, at level 1, so the history has a superior row
            // to list.
            Assert.True(db.AddEmployeeSuperiorDto(new EmployeeSuperiorDto { IdEmployees = employee.IdEmployees, IdEmployeesSuperior = superior.IdEmployees, Level = 1 }));

            var browser = portal.SignedIn();
            // One department given in EmployeeDetails, the next through EmployeesDataAssignment's Department panel.
            browser.Get("Employees/EmployeeDetails.aspx?idEmployee=" + employee.IdEmployees);
            // The first department is assigned from the employee's details page.
            browser.Post(new Dictionary<string, string> { { "ASPxComboBoxDepartment", departments[0].IdDepartment.ToString() } }, "ButtonSave");
            browser.Get("Employees/EmployeesDataAssignment.aspx");
            // Finds the grid row holding the employee's name, with Singleline so the pattern spans
            // lines. It stops at the row's end, reads the value of that row's selection input, and
            // ticks it.
            browser.Tick("ASPxGridView1$S", Regex.Match(browser.Html, @"ASPxGridView1\$S"" value=""(\d+)"" />(?:(?!</tr>).)*" + employee.Name, RegexOptions.Singleline).Groups[1].Value);
            // Action 1 is chosen in the combo and Button1 pressed before opening the Department
            // panel, which then assigns the second department.
            browser.Post(new Dictionary<string, string> { { "ctl00$MainContent$ASPxComboBoxAction", "1" } }, "Button1");
            browser.Get("EmployeesDataAssignment/PanelDepartment.aspx");
            browser.Post(new Dictionary<string, string> { { "ASPxComboBoxDepartment", departments[1].IdDepartment.ToString() } }, "ButtonSave");

            browser.Get("Employees/ReportEmployeeChangeHistory.aspx");
            string today = DateTime.Today.ToString("dd/MM/yyyy");
            string html = WebUtility.HtmlDecode(browser.Post(new Dictionary<string, string> { { Tree, employee.IdEmployees.ToString() }, { "ASPxDateEditStartDate", today }, { "ASPxDateEditEndDate", today } }, "ASPxButtonReport"));
            // Each department a row of its own (RelatedName | StartDate | EndDate | Type): the first ended by the second, which is open.
            Assert.Matches("<div>" + departments[0].Name + "</div><div>[^<]+</div><div>[^<]+</div><div>Departamento</div>", html);
            // The second department's end date is empty: its period is still open.
            Assert.Matches("<div>" + departments[1].Name + "</div><div>[^<]+</div><div></div><div>Departamento</div>", html);
            Assert.Contains(superior.Name, html);
            Assert.Contains("Chefia", html);
        }

        [Fact]
        public void Swap_AnOwnDataEmployeeProposesOneWithAColleague()
        {
            var own = MovementPanelsTests.NewEmployee();
            var colleague = MovementPanelsTests.NewEmployee();
            var browser = SignedIn(own, true, Oids.idFunctionstimetrackPortalSchedulesChangesEmployees);
            browser.Get("Schedules/SchedulesChangesBetweenEmployees.aspx");
            // The colleague is picked in the second selection tree, for 21 October 2025.
            browser.Post(new Dictionary<string, string> { { "SelectionTree2$ddNodes$TreeDeps$F", colleague.IdEmployees.ToString() }, { "ASPxDateEdit", "21/10/2025" } }, "ButtonSave");
            Assert.Contains(HttpUtility.JavaScriptStringEncode(Resx.ChangeWasSuccessful), browser.Html);
            // The colleague's id is quoted as an SQL IN list, over the whole of that day. Single
            // fails unless exactly one request exists.
            var request = dl.GetSchedulesChangesRequests("'" + colleague.IdEmployees + "'", new DateTime(2025, 10, 21), new DateTime(2025, 10, 21, 23, 59, 59), 0, 0).Rows.Cast<DataRow>().Single();
            Assert.Equal(own.IdEmployees.ToString(), request["idEmployeesTarget1"].ToString());
        }
    }

    /// <summary>Wrong results behind the export module check (never licensed): the page class with the administrator's logic, as ImportFileTests makes it.</summary>
    [Collection("Database")]
    public class WrongResultsExportTests
    {
        readonly DataLayerDtos db;
        /// <summary>
        /// The logic is signed in as the administrator and is shared by the pages this class
        /// builds.
        /// </summary>
        readonly Logic logic = ImportFileTests.SignedInLogic();
        /// <summary>
        /// The data-layer object comes from the Database collection's fixture.
        /// </summary>
        public WrongResultsExportTests(DatabaseFixture fixture) { db = fixture.Database; }

        [Fact]
        public void MinimalCsv_TwoRowsImportTwoEmployees()
        {
            // Random employee number from 600000 to 699998, so separate runs rarely collide on the
            // shared database.
            int number = 600000 + new Random().Next(99999);
            string file = Path.Combine(Path.GetTempPath(), "minimal-" + Guid.NewGuid().ToString("N") + ".csv");
            // Two header lines, the field names then their labels, followed by two employee rows
            // with schedule types T12 and T3.
            File.WriteAllLines(file, new[] { "Efectv;Nome;DataAdmissao;TipoHor;rhEmployeeNumber", "Nº;Nome;Admissão;Horário;Código RH",
                number + ";Ana Minimal;2024-03-01;T12;RH1", (number + 1) + ";Rui Minimal;2024-04-01;T3;RH2" });
            // The second import of the same file updates both employees and leaves the schedule type where the first put it.
            string[] firstImport = null;
            // Two passes over the same file. The first records Ana's schedule fields, and the
            // second must find them unchanged.
            for (int import = 0; import < 2; import++)
            {
                var page = ImportFileTests.NewPage<time.track_portal.ImportExport.Minimal>(logic);
                page.MinimalFileName = file;
                ImportFileTests.Click(page, "ASPxButtonConsult_Click");
                ImportFileTests.Click(page, "ButtonImport_Click");
                // The toast reports the count of employees handled: 2 on each pass.
                Assert.Contains(" 2 ", ImportFileTests.Toast(page));
                DataRow ana = logic.DbMethods.GetEmployeeFromNumber(number, false).Rows[0];
                string[] schedule = { ana["minWeekHours"].ToString(), ana["workType"].ToString() };
                // On the first pass firstImport is null, so the schedule is compared with itself.
                Assert.Equal(firstImport ?? schedule, schedule);
                firstImport = schedule;
            }
            // Ana's T12 line leaves her minWeekHours at 12.
            Assert.Equal("12", firstImport[0]);
            Assert.Equal("Rui Minimal", logic.DbMethods.GetEmployeeFromNumber(number + 1, false).Rows[0]["name"]);
        }

        [Fact]
        public void MinimalCsv_ALineWithNoNumberIsSkipped()
        {
            int number = 600000 + new Random().Next(99999);
            string file = Path.Combine(Path.GetTempPath(), "minimal-" + Guid.NewGuid().ToString("N") + ".csv");
            // The first data line has an empty number and must be skipped; only Ana's line counts.
            File.WriteAllLines(file, new[] { "Efectv;Nome;DataAdmissao;TipoHor;rhEmployeeNumber", "Nº;Nome;Admissão;Horário;Código RH",
                ";Sem Numero;2024-03-01;T12;RH0", number + ";Ana Minimal;2024-03-01;T12;RH1" });
            var page = ImportFileTests.NewPage<time.track_portal.ImportExport.Minimal>(logic);
            page.MinimalFileName = file;
            ImportFileTests.Click(page, "ASPxButtonConsult_Click");
            ImportFileTests.Click(page, "ButtonImport_Click");
            // One employee is reported, not two.
            Assert.Contains(" 1 ", ImportFileTests.Toast(page));
            Assert.Equal("Ana Minimal", logic.DbMethods.GetEmployeeFromNumber(number, false).Rows[0]["name"]);
        }

        [Fact]
        public void Meta4_WritesTheVacationPeriodsOfTwoEmployees()
        {
            // Two enabled employees with random numbers from 100000 to 999998, in the root
            // department.
            var employees = new[] { "Ana", "Rui" }.Select(n => new EmployeeDto { Name = n + " Meta4", Number = new Random().Next(100000, 999999), IdDepartment = Oids.idDepartment, Enable = true }).ToList();
            foreach (var employee in employees)
            {
                Assert.True(db.AddEmployeeDto(employee));
                // A day a row, as PanelAddVacations marks them: 3-5 and 10 March.
                foreach (int day in new[] { 3, 4, 5, 10 })
                {
                    string id = "";
                    // Each day is its own approved one-day row, and each call must return 0. The
                    // ref id receives the new row's id.
                    Assert.Equal(0, logic.DbMethods.addEmployeeVacations(employee.IdEmployees.ToString(), new DateTime(2025, 3, day), new DateTime(2025, 3, day, 23, 59, 0), 1, "", true, "", ref id));
                }
            }
            // Rui's two days carried over from 2024, approved: his first two days of 2025 are of the years before.
            logic.DbMethods.AddVacationsResume(employees[1].IdEmployees.ToString(), 2025, 22, 0, 2, "", "", true);

            var page = ImportFileTests.NewPage<time.track_portal.ImportExport.Meta4>(logic);
            // The page keeps its controls and LoadInitialData private, so they are reached through
            // reflection.
            var flags = BindingFlags.Instance | BindingFlags.NonPublic;
            // Both employees are selected in the page's tree, with the range set to the whole of
            // March 2025.
            ImportFileTests.SelectInTree(page, employees.ToArray());
            ((DevExpress.Web.ASPxDateEdit)page.GetType().GetField("ASPxDateEdit1", flags).GetValue(page)).Date = new DateTime(2025, 3, 1);
            ((DevExpress.Web.ASPxDateEdit)page.GetType().GetField("ASPxDateEdit2", flags).GetValue(page)).Date = new DateTime(2025, 3, 31);
            // A fresh download folder, so exactly one written file is found below.
            string downloads = Path.Combine(Path.GetTempPath(), "meta4-" + Guid.NewGuid().ToString("N"));
            ((TimeLogic.TimeTrack)page.Session["timeTrackLogic"]).DownloadsPath = downloads;
            // Loads the page's data after the tree, dates and download path are set.
            page.GetType().GetMethod("LoadInitialData", flags).Invoke(page, null);

            // Import, then Create, which writes the file.
            ImportFileTests.Click(page, "ButtonImport_Click");
            ImportFileTests.Click(page, "ButtonCreate_Click");

            // One tab-separated line per vacation period: 44, number, name, start date, an empty
            // field, end date, an empty field, then the type.
            Func<EmployeeDto, int, int, string, string> line = (e, start, end, type) => "44\t" + e.Number + "\t" + e.Name + "\t" + new DateTime(2025, 3, start) + "\t\t" + new DateTime(2025, 3, end) + "\t\t" + type;
            // Ana's 3–5 March merge into one FA period, and 10 March stands alone. Rui's first two
            // days, 3–4 March, are typed FE, matching the two days carried over. His 5 March and
            // 10 March are FA.
            var expected = new[] { line(employees[0], 3, 5, "FA"), line(employees[0], 10, 10, "FA"), line(employees[1], 3, 4, "FE"), line(employees[1], 5, 5, "FA"), line(employees[1], 10, 10, "FA") };
            // The file is read as Windows-1252, and its first two lines are skipped.
            var written = File.ReadAllLines(Directory.GetFiles(downloads).Single(), System.Text.Encoding.GetEncoding(1252)).Skip(2);
            // Both sides are sorted, so the periods may be written in any order.
            Assert.Equal(expected.OrderBy(l => l), written.OrderBy(l => l));
        }
    }
}
