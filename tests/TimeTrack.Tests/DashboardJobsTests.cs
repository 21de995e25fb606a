/*
 * Exercises the portal's dashboards over HTTP: the BI dashboard page, the telework data source and
 * the home dashboard's page methods, which are posted as JSON. Each test writes its rows straight
 * into the database through the two data-layer objects, signs a browser in through the shared
 * fixture, and asserts on substrings of the returned HTML or JSON. The JSON is never parsed.
 * Source cuts one dataSource member out of the response text, so the assertions depend on the
 * exact key order and spacing the server writes. All tests share one database through the "portal"
 * collection, so each makes fresh employees and GUID-suffixed titles, so that it matches only its
 * own rows.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using Xunit;

namespace TimeTrack.Tests
{
    /// <summary>
    /// The BI dashboard and the dashboards' data endpoints, through the running portal: DashboardBI checks only
    /// the sign-in (its module hides only its menu item), and the endpoints check no module. The home dashboard:
    /// its page methods, posted as its script posts them.
    /// </summary>
    [Collection("portal")]
    public class DashboardJobsTests
    {
        /// <summary>
        /// Supplied by xUnit from the "portal" collection, so every test here shares one running
        /// portal and its site folder.
        /// </summary>
        readonly PortalFixture portal;
        public DashboardJobsTests(PortalFixture portal) { this.portal = portal; }

        static readonly string Connection = PortalFixture.Connection;
        /// <summary>
        /// db works with DTOs and dl with DataTables and string ids. Both use the portal's own
        /// connection, so the rows they write are the rows the pages read back.
        /// </summary>
        static readonly DataLayer.DataLayerDtos db = new DataLayer.DataLayerDtos(Connection, "");
        static readonly DataLayer.DataLayer dl = new DataLayer.DataLayer("", "", Connection, false);

        [Fact]
        public void DashboardBI_CopiesTheGenericTemplatesToTheClientFolder_AndListsItsDataSources()
        {
            // The GUID suffix makes the template name unique, so neither assertion can be met by a
            // file left behind by an earlier run.
            string template = "Generic" + Guid.NewGuid().ToString("N");
            File.WriteAllText(Path.Combine(portal.Site, "DashboardBI", "GenericTemplates", template + ".xml"), "<Dashboard />");

            // The copy happens on this request: the test checks ClientTemplates only after
            // fetching the page.
            string html = portal.SignedIn().Get("DashboardBI.aspx");

            Assert.True(File.Exists(Path.Combine(portal.Site, "DashboardBI", "ClientTemplates", template + ".xml")));
            Assert.Contains("<li>" + template + "</li>", html);
            // Data sources are listed as "caption: name" items.
            Assert.Contains("<li>Movimentos: DashboardMovements</li>", html);
            Assert.Contains("<li>Terminais: Devices</li>", html);
        }

        [Fact]
        public void TeleworkDashboardSource_ListsATeleworkMovement_WithItsPicturesCount()
        {
            var employee = MovementPanelsTests.NewEmployee();
            // A telework clocking, as the telework app leaves it: the entry and its picture (of type 1: the dashboard's
            // last-picture file of a type 0 one is written by GDI+, which gets the portal's backslash path unmapped on Mono).
            var date = DateTime.Now.AddMinutes(-1);
            // Drops the sub-second ticks, so the movement and its picture carry the same
            // whole-second date; a time of 10:15:30.789 becomes 10:15:30.
            date = date.AddTicks(-(date.Ticks % TimeSpan.TicksPerSecond));
            // addMoviment returns the new movement's id as a string, which Guid.Parse turns back
            // into the picture's key. The "38.7" and "-9.1" arguments come back joined as the
            // Coordinates item.
            string idMovement = dl.addMoviment(date, employee.IdEmployees.ToString(), "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", "", "", "", "", "0", "38.7", "-9.1", true, true);
            // Exactly one picture is added, so TotalImages must read "1".
            Assert.True(db.AddTeleworkPictureDto(new TeleworkPictureDto { IdEmployees = employee.IdEmployees, IdMoviments = Guid.Parse(idMovement), Date = date, ImageName = "t", Type = 1 }));

            string json = portal.SignedIn().Get("Telework/DashTeleworkSource.aspx");

            Assert.StartsWith("[{", json);
            // Matches the item's opening fields in the order and spacing the endpoint writes (ID,
            // idEmployee, divMovimentType, EmployeeClass "green", Name), so a change in the
            // endpoint's formatting fails here even if the data is right.
            Assert.Contains("{\"ID\": \"" + idMovement + "\",\"idEmployee\": \"" + employee.IdEmployees + "\",\"divMovimentType\": \"divMovimentType\",\"EmployeeClass\": \"green\", \"Name\": \"" + employee.Name + "\"", json);
            Assert.Contains("\"Coordinates\": \"38.7, -9.1\"", json);
            Assert.Contains("\"TotalImages\": \"1\"", json);
        }

        // A page method of the home dashboard, posted as JSON as the view's script (ASP.NET AJAX's PageMethods) posts it.
        static string PageMethod(Browser browser, string method, string json)
        {
            // Passing the method name as the assertion message shows which call failed. .Result
            // reads the body synchronously.
            var r = browser.PostJson("Common/DashboardStack.aspx/" + method, json);
            Assert.True(r.IsSuccessStatusCode, method);
            return r.Content.ReadAsStringAsync().Result;
        }

        static string DashboardData(Browser browser, DateTime month, string idEmployee = "")
        {
            // Any day of the month becomes that month's first day in yyyy-MM-01 form, which is
            // sent both as the resume month and as the performance date.
            string m = month.ToString("yyyy-MM-01");
            // Sends every parameter the page method takes, with the weekly report ones empty. An
            // empty selectedEmployeeId means no employee is chosen.
            return PageMethod(browser, "GetDashboardData", "{\"selectedDateResumeMonth\":\"" + m + "\",\"selectedYearVacation\":\"" + month.Year + "\",\"selectedWeekWeeklyReport\":\"\",\"selectedYearWeeklyReport\":\"\"," +
                "\"selectedDatePerformanceIndicators\":\"" + m + "\",\"selectedYearPerformanceChart\":\"" + month.Year + "\",\"selectedEmployeeId\":\"" + idEmployee + "\"}");
        }

        // One data source of the answer ({"d":{"dataSourceX":...,"dataSourceY":...}}).
        static string Source(string json, string name) => Regex.Match(json, "\"" + name + "\":(.*?)(,\"dataSource|}}$)").Groups[1].Value;

        /// <summary>
        /// A movement one minute old with zero coordinates; the returned id is what the dashboard
        /// lists as the item's ID.
        /// </summary>
        static string Clocking(EmployeeDto employee) =>
            dl.addMoviment(DateTime.Now.AddMinutes(-1), employee.IdEmployees.ToString(), "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", "", "", "", "", "0", "0", "0", true, true);

        /// <summary>
        /// One work-resume row covering the whole day, with 8 expected hours and the given
        /// effective hours.
        /// </summary>
        static void WorkedDay(EmployeeDto employee, DateTime day, int efectiveHours) =>
            Assert.True(db.AddWorkResumeDto(new WorkResumeDto { IdEmployee = employee.IdEmployees, Date = day, StartOfDay = day, EndOfDay = day.AddDays(1).AddSeconds(-1), MinWorkHoursTimeSpan = TimeSpan.FromHours(8), EfectiveWorkHoursTimeSpan = TimeSpan.FromHours(efectiveHours) }));

        [Fact]
        public void HomeDashboard_ShowsTheClockingsMonthlyResumeVacationBirthdayWarningAndMail()
        {
            // Turns the birthday parameter on, so dataSourceBirthday lists anyone at all.
            var birthdays = db.GetAllParameterDto().Single(p => p.Name == "portalShowBirthdays");
            birthdays.Value = "True";
            Assert.True(db.UpdateParameterDto(birthdays));
            var ana = MovementPanelsTests.NewEmployee();
            // rui was born on today's date, so he is listed among the birthdays; ana keeps the
            // default birth date and is asserted to be absent.
            var rui = MovementPanelsTests.NewEmployee(birth: DateTime.Today.AddYears(-30));
            string anaClocking = Clocking(ana), ruiClocking = Clocking(rui);
            var month = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            // This month: one day of 8 expected and 6 effective hours, so 6 / 8 gives the value
            // 75.
            WorkedDay(ana, month, 6);
            // Last month: two days, so 16 expected hours and 4 + 3 = 7 effective hours, as
            // GetMonthlyResumeData reports below.
            WorkedDay(ana, month.AddMonths(-1), 4);
            WorkedDay(ana, month.AddMonths(-1).AddDays(1), 3);
            // An approved three-day vacation in the chosen month, which shows as 3 days marked.
            Assert.True(db.AddVacationDto(new VacationDto { IdEmployees = ana.IdEmployees, StartDate = month, EndDate = month.AddDays(2), NumberDays = 3, Approved = true, DateOfProccess = DateTime.Now }));
            // The recipients table has the single idEmployees column that
            // InsertWarningAndEmployeeDeps reads.
            var to = new DataTable();
            to.Columns.Add("idEmployees", typeof(string));
            to.Rows.Add(ana.IdEmployees.ToString());
            string title = "W" + Guid.NewGuid().ToString("N").Substring(0, 8), message = "M" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // A return of "-1" is treated as failure.
            Assert.NotEqual("-1", dl.InsertWarningAndEmployeeDeps(title, "Body", DateTime.Now.AddMinutes(-1), DateTime.Now, to, ana.IdEmployees.ToString()));
            // The mail is addressed to Oids.idEmployee, whose mailbox the dashboard of the default
            // signed-in user shows, as the dataSourceMail assertion expects.
            dl.AddMailBox(Oids.idEmployee.ToString(), "", DateTime.Now, message, false);

            var browser = portal.SignedIn();
            Assert.Contains("Dashboard.js", browser.Get("Common/DashboardStack.aspx"));
            // With no employee chosen, the answer holds every employee's clockings plus the
            // birthdays, warnings and mail.
            string json = DashboardData(browser, month);
            Assert.Contains("\"ID\":\"" + anaClocking + "\",\"idEmployee\":\"" + ana.IdEmployees + "\"", Source(json, "dataSourceMoviments"));
            Assert.Contains("\"ID\":\"" + ruiClocking + "\",\"idEmployee\":\"" + rui.IdEmployees + "\"", Source(json, "dataSourceMoviments"));
            Assert.Contains("\"Name\":\"" + rui.Name + "\"", Source(json, "dataSourceBirthday"));
            Assert.DoesNotContain(ana.Name, Source(json, "dataSourceBirthday"));
            Assert.Contains("\"title\":\"" + title + "\"", Source(json, "dataSourceWarnings"));
            // unreadCount only has to start with a digit from 1 to 9, because other tests also
            // leave unread mail in the same mailbox.
            Assert.Matches("\"message\":\"" + message + "\".*\"unreadCount\":\"[1-9]", Source(json, "dataSourceMail"));

            // Ana chosen: her month and her vacations; another month, that month's figures.
            json = DashboardData(browser, month, ana.IdEmployees.ToString());
            // The monthly resume of ana alone: 8 expected hours, 6 effective, and 75 as the
            // percentage.
            Assert.Matches("{\"type\":\"expected\",\"hours\":8,.*{\"type\":\"effective\",\"hours\":6,\"title\":\"[^\"]*\",\"value\":75,", Source(json, "dataSourceMonthlyResume"));
            Assert.Contains("{\"label\":\"" + Resx.VacationsMarked + "\",\"value\":\"3\"", Source(json, "dataSourceVacation"));
            // Calls the resume method on its own for last month, which must total both of that
            // month's days.
            json = PageMethod(browser, "GetMonthlyResumeData", "{\"selectedDateResumeMonth\":\"" + month.AddMonths(-1).ToString("yyyy-MM-dd") + "\"}");
            Assert.Matches("{\"type\":\"expected\",\"hours\":16,.*{\"type\":\"effective\",\"hours\":7,", json);
        }

        [Fact]
        public void HomeDashboard_ShowsAMailWhoseMessageHoldsQuotes()
        {
            // The quotes inside the message test the JSON escaping.
            string message = "M" + Guid.NewGuid().ToString("N").Substring(0, 8) + " \"Meeting\" at 10";
            dl.AddMailBox(Oids.idEmployee.ToString(), "", DateTime.Now, message, false);

            string json = DashboardData(portal.SignedIn(), DateTime.Today);
            // Each quote must come back escaped as \" inside the message string.
            Assert.Contains("\"message\":\"" + message.Replace("\"", "\\\"") + "\"", Source(json, "dataSourceMail"));
        }

        [Fact]
        public void HomeDashboard_ShowsAContingentsBalanceAndTheHoursChargedToIt()
        {
            var employee = MovementPanelsTests.NewEmployee();
            // With DaysOrHours set to 0, the balance is shown in hours:minutes.
            var contingent = new ContingentDto { Name = "C" + Guid.NewGuid().ToString("N").Substring(0, 8), DaysOrHours = 0 };
            Assert.True(db.AddContingentDto(contingent));
            // The validity dates bracket today, so the contingent counts as current.
            var value = new EmployeeContingentValueDto { IdContingent = contingent.IdContingent, IdEmployees = employee.IdEmployees, BalanceHours = 40, StartDate = DateTime.Today.AddDays(-1), EndDate = DateTime.Today.AddMonths(1) };
            Assert.True(db.AddEmployeeContingentValueDto(value));
            // 25.5 hours charged shows as "25:30", because half an hour is 30 minutes; the balance
            // of 40 shows as "40:00".
            dl.updateEmployeeContingentValues(value.IdEmployeesContingentValues.ToString(), 25.5);

            string contingents = Source(DashboardData(portal.SignedIn(), DateTime.Today, employee.IdEmployees.ToString()), "dataSourceContingents");
            Assert.Contains("\"name\":\"" + contingent.Name + "\"", contingents);
            Assert.Contains("\"balance\":\"40:00\",\"balanceUsed\":\"25:30\"", contingents);
        }

        [Fact]
        public void HomeDashboard_OfAUserWhoSeesOnlyTheirOwnData_KeepsTheirOwnVacations_ForAnotherEmployeesId()
        {
            var ana = MovementPanelsTests.NewEmployee();
            var month = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            Assert.True(db.AddVacationDto(new VacationDto { IdEmployees = ana.IdEmployees, StartDate = month, EndDate = month.AddDays(2), NumberDays = 3, Approved = true, DateOfProccess = DateTime.Now }));
            var employee = MovementPanelsTests.NewEmployee();
            // onlyIsData gives a user who sees only their own data. The login is the employee's
            // name in lower case.
            string login = MovementPanelsTests.NewUser(employee, "Secret-1", employee.Name.ToLowerInvariant(), onlyIsData: true).Username;

            var browser = new Browser(portal.BaseUrl);
            portal.SignIn(browser, login, "Secret-1");
            // Asks for ana's id. The server answers with the user's own vacations, and this new
            // employee has none, so the count is 0.
            string vacation = Source(DashboardData(browser, month, ana.IdEmployees.ToString()), "dataSourceVacation");
            Assert.Contains("{\"label\":\"" + Resx.VacationsMarked + "\",\"value\":\"0\"", vacation);
        }

        [Fact]
        public void Warning_MarkedReadByItsEmployee_OnTheirDashboard()
        {
            var employee = MovementPanelsTests.NewEmployee();
            string login = MovementPanelsTests.NewUser(employee, "Secret-1", employee.Name.ToLowerInvariant()).Username;
            var to = new DataTable();
            to.Columns.Add("idEmployees", typeof(string));
            to.Rows.Add(employee.IdEmployees.ToString());
            string title = "W" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // The warning goes to the new employee and is issued by Oids.idEmployee, not by the
            // employee who reads it.
            string idWarning = dl.InsertWarningAndEmployeeDeps(title, "Body", DateTime.Now.AddMinutes(-1), DateTime.Now, to, Oids.idEmployee.ToString());

            var browser = new Browser(portal.BaseUrl);
            portal.SignIn(browser, login, "Secret-1");
            // Cuts this warning's JSON object out lazily, up to its first closing brace.
            string warning = Regex.Match(Source(DashboardData(browser, DateTime.Today), "dataSourceWarnings"), "{\"ID\":\"" + idWarning + "\".*?}").Value;
            Assert.Contains("\"warningReadedClass\":\"WarningConfirmRead\"", warning);
            // The page method takes idEmployeeWarnings, the recipient's own row, not the warning
            // id.
            string id = Regex.Match(warning, "\"idEmployeeWarnings\":\"([^\"]+)\"").Groups[1].Value;
            PageMethod(browser, "WarningReadedClicked", "{\"id\":\"" + id + "\"}");

            // The readed column of the recipient's row must now be 1.
            Assert.Equal(1, Convert.ToInt32(dl.GetWarningsByDateAndEmployee(DateTime.Now, employee.IdEmployees.ToString(), 10).Rows.Cast<DataRow>().Single(r => r["idWarnings"].ToString() == idWarning)["readed"]));
            warning = Regex.Match(Source(DashboardData(browser, DateTime.Today), "dataSourceWarnings"), "{\"ID\":\"" + idWarning + "\".*?}").Value;
            // After the read, the same warning renders with the green class.
            Assert.Contains("\"warningReadedClass\":\"WarningConfirmReadGreen\"", warning);
        }

        [Theory]
        [InlineData("Common/DashboardAccess.aspx")]
        [InlineData("Common/DashboardStack.aspx")]
        public void Dashboard_MarksOnlyTheSignedInEmployeesOwnWarningDocumentAndMail(string dashboard)
        {
            var ana = MovementPanelsTests.NewEmployee();
            var rui = MovementPanelsTests.NewEmployee();
            string login = MovementPanelsTests.NewUser(ana, "Secret-1", ana.Name.ToLowerInvariant()).Username;
            var to = new DataTable();
            to.Columns.Add("idEmployees", typeof(string));
            to.Rows.Add(ana.IdEmployees.ToString());
            to.Rows.Add(rui.IdEmployees.ToString());
            // One warning sent to both employees, so each gets their own recipient row.
            string idWarning = dl.InsertWarningAndEmployeeDeps("W", "Body", DateTime.Now.AddMinutes(-1), DateTime.Now, to, Oids.idEmployee.ToString());
            // Attaches a document to the warning for the same two recipients, which gives each of
            // them a document row with readed and downloaded flags.
            dl.addWarningsDocuments("doc.txt", new byte[] { 1 }, idWarning, to);
            string idDocument = dl.getWarningsDocumentsByWarning(idWarning).Rows[0]["idWarningsDocuments"].ToString();
            // Looks up an employee's idEmployeesWarnings row for this warning, which is the id the
            // warning click posts.
            Func<EmployeeDto, string> warningOf = e => dl.GetEmployeesByWarning(idWarning).Rows.Cast<DataRow>().Single(r => (Guid)r["idEmployees"] == e.IdEmployees)["idEmployeesWarnings"].ToString();
            Func<EmployeeDto, DataRow> documentOf = e => dl.GetWarningsDocumentsEmployees(idDocument, e.IdEmployees.ToString()).Rows[0];
            dl.AddMailBox(rui.IdEmployees.ToString(), "", DateTime.Now, "M", false);
            // Reads back the id of rui's mail so the approve call can target it.
            string ruiMail = dl.GetMailBox(rui.IdEmployees.ToString(), true).Rows[0]["idMailBox"].ToString();

            var browser = new Browser(portal.BaseUrl);
            portal.SignIn(browser, login, "Secret-1");
            // Each entry is "Method:id". All ids except one belong to rui; only ana's own warning
            // is hers. The GUID ids hold no colon, so Split(':') yields exactly two parts.
            foreach (var call in new[] { "WarningReadedClicked:" + warningOf(rui), "WarningReadedClicked:" + warningOf(ana), "DocReadedClicked:" + documentOf(rui)["id"],
                "DocDownloadClicked:" + documentOf(rui)["id"], "MailApproveClicked:" + ruiMail })
            {
                var r = browser.PostJson(dashboard + "/" + call.Split(':')[0], "{\"id\":\"" + call.Split(':')[1] + "\"}");
                // Every call must still answer with a success status; the effect of each call is
                // checked on the rows afterwards.
                Assert.True(r.IsSuccessStatusCode, call);
            }

            // Ana's own warning is marked read; Rui's warning, document and mail stay as they were.
            Assert.Equal(1, Convert.ToInt32(dl.GetWarningsByDateAndEmployee(DateTime.Now, ana.IdEmployees.ToString(), -1).Rows.Cast<DataRow>().Single(r => r["idWarnings"].ToString() == idWarning)["readed"]));
            Assert.Equal(0, Convert.ToInt32(dl.GetWarningsByDateAndEmployee(DateTime.Now, rui.IdEmployees.ToString(), -1).Rows.Cast<DataRow>().Single(r => r["idWarnings"].ToString() == idWarning)["readed"]));
            // rui's document row keeps both flags at 0, even though ana posted the read and
            // download calls for it.
            Assert.Equal(0, Convert.ToInt32(documentOf(rui)["readed"]));
            Assert.Equal(0, Convert.ToInt32(documentOf(rui)["downloaded"]));
            Assert.Equal(0, Convert.ToInt32(dl.GetMailBox(rui.IdEmployees.ToString(), true).Rows[0]["readed"]));
        }
    }
}
