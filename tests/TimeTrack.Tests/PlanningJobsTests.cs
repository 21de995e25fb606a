using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using time.track.logic;
using time.track.logic.Dtos;
using Xunit;

namespace TimeTrack.Tests
{
    /// <summary>
    /// The planning jobs run through the portal as the administrator: a schedule with its break given
    /// to an employee for a month, a schedule change requested and approved, two employees' schedules swapped.
    /// </summary>
    [Collection("portal")]
    public class PlanningJobsTests
    {
        readonly PortalFixture portal;
        public PlanningJobsTests(PortalFixture portal) { this.portal = portal; }

        static Browser SignIn(PortalFixture portal)
        {
            var browser = new Browser(portal.BaseUrl);
            portal.SignIn(browser);
            Assert.DoesNotContain("FormLogin.aspx", browser.Url);
            return browser;
        }

        static readonly DataLayer.DataLayerDtos db = new DataLayer.DataLayerDtos("Data Source=127.0.0.1;User ID=postgres;Password=postgres;Initial Catalog=" + PortalFixture.Database, "");
        static readonly DataLayer.DataLayer dl = new DataLayer.DataLayer("", "", "Data Source=127.0.0.1;User ID=postgres;Password=postgres;Initial Catalog=" + PortalFixture.Database, false);

        // No page of the first commit makes an employee: the data layer does, before the sign-in loads the tree.
        static EmployeeDto NewEmployee()
        {
            var employee = new EmployeeDto { Name = "P" + Guid.NewGuid().ToString("N").Substring(0, 8), Number = new Random().Next(100000, 999999), IdDepartment = Oids.idDepartment, City = Oids.idCity, Enable = true };
            Assert.True(db.AddEmployeeDto(employee));
            return employee;
        }

        // The selected value of each combo box on the page (Browser.Post sends inputs only).
        static Dictionary<string, string> Selects(string html)
        {
            var values = new Dictionary<string, string>();
            foreach (System.Text.RegularExpressions.Match m in System.Text.RegularExpressions.Regex.Matches(html, @"<select name=""([^""]*)""[^>]*>(.*?)</select>", System.Text.RegularExpressions.RegexOptions.Singleline))
            {
                var selected = System.Text.RegularExpressions.Regex.Match(m.Groups[2].Value, @"<option value=""([^""]*)"" selected=""selected""");
                if (selected.Success) values[m.Groups[1].Value] = selected.Groups[1].Value;
            }
            return values;
        }

        static Dictionary<string, string> With(string html, Dictionary<string, string> fields)
        {
            var all = Selects(html);
            foreach (var f in fields) all[f.Key] = f.Value;
            return all;
        }

        // ScheduleDetails: a new daily plan, with one break added in its grid, saved.
        static string NewSchedule(Browser browser)
        {
            string name = "S" + Guid.NewGuid().ToString("N").Substring(0, 8);
            browser.Get("Schedules/ScheduleDetails.aspx");
            browser.Post(new Dictionary<string, string> { { "__EVENTARGUMENT", "New" } }, "ASPxGridView1");
            browser.Post(new Dictionary<string, string> { { "ASPxGridView1$E1", "12:30" }, { "ASPxGridView1$E2", "13:30" }, { "ctl00$MainContent$ASPxGridView1$E3", "33301574-6f4b-474d-a747-8fbfe5aa3e48" }, { "ASPxGridView1$E4", "01:00" }, { "ASPxGridView1$E6", "true" }, { "__EVENTARGUMENT", "Update" } }, "ASPxGridView1");
            Assert.Contains("12:30", browser.Html);
            browser.Post(With(browser.Html, new Dictionary<string, string> { { "ASPxTextBoxName", name }, { "ASPxTimeEditWorkHours", "08:00" }, { "ASPxTimeEditEntryHour", "09:00" }, { "ASPxTimeEditExitHour", "18:00" }, { "ASPxCheckBoxAtive", "true" }, { "ASPxCheckBoxAvailableToAll", "true" } }), "ButtonSave");
            Assert.Contains(HttpUtility.JavaScriptStringEncode(time.track.logic.Resources.Localization.Resx.DailyPlanSuccessfullyAdded), browser.Html);
            return dl.GetScheduleByName(name).Rows[0]["idSchedules"].ToString();
        }

        [Fact]
        public void Schedule_CreatedWithItsBreakAndGivenToAnEmployeeForAMonth()
        {
            var employee = NewEmployee();
            var browser = SignIn(portal);
            string idSchedule = NewSchedule(browser);

            var breaks = dl.getSchedulesBreaks(idSchedule).Rows.Cast<DataRow>().Single();
            Assert.Equal(new TimeSpan(12, 30, 0), Convert.ToDateTime(breaks["exitHour"]).TimeOfDay);
            Assert.Equal(new TimeSpan(13, 30, 0), Convert.ToDateTime(breaks["entryHour"]).TimeOfDay);

            // The month plan, as ApplySequentialScales writes it: every day of May 2025 on the new schedule.
            var profile = new ProfileDto { Name = "M" + Guid.NewGuid().ToString("N").Substring(0, 8), Enabled = true, AvailableToAllDepartments = true };
            Assert.True(db.AddProfileDto(profile));
            var days = Enumerable.Repeat(idSchedule, 31).ToArray();
            string idMonth = dl.addMonthSchedules(days[0], days[1], days[2], days[3], days[4], days[5], days[6], days[7], days[8], days[9], days[10], days[11], days[12], days[13], days[14], days[15], days[16], days[17], days[18], days[19], days[20], days[21], days[22], days[23], days[24], days[25], days[26], days[27], days[28], days[29], days[30]);
            Assert.Equal(0, dl.addProfileMonthSchedule(2025, 5, profile.IdProfile.ToString(), idMonth));
            Assert.Equal(0, dl.addEmployeeProfile(employee.IdEmployees.ToString(), profile.IdProfile.ToString(), new DateTime(2025, 5, 1), new DateTime(2025, 5, 31, 23, 59, 59)));

            // ShowSchedulesEmployes lists the employee on the schedule that day.
            browser.Get("Schedules/ShowSchedulesEmployes.aspx");
            browser.Post(new Dictionary<string, string> { { "ASPxDateEdit", "14/05/2025" } }, "ASPxDateEdit");
            browser.Post(new Dictionary<string, string> { { "ASPxDateEdit", "14/05/2025" }, { "ctl00$MainContent$ASPxComboBoxSchedules", idSchedule } }, "ASPxComboBoxSchedules");
            Assert.Contains(employee.Name, browser.Html);
        }

        [Fact]
        public void ScheduleChange_RequestedInChangeWorkPlaneThenApprovedInSchedulesChangesList()
        {
            var employee = NewEmployee();
            var browser = SignIn(portal);
            string idSchedule = NewSchedule(browser);

            browser.Get("Schedules/ChangeWorkPlane.aspx");
            var fields = new Dictionary<string, string> { { "ctl00$MainContent$SelectionTree$ddNodes$TreeDeps$F", employee.IdEmployees.ToString() }, { "ASPxDateEdit1", "12/03/2025" } };
            browser.Post(fields, "ASPxButtonConsult");
            browser.Post(new Dictionary<string, string>(fields) { { "ctl00$MainContent$ASPxComboBoxNewSchedule", idSchedule } }, "ButtonSave");
            Assert.Contains(HttpUtility.JavaScriptStringEncode(time.track.logic.Resources.Localization.Resx.ChangeWasSuccessful), browser.Html);
            var change = dl.GetEmployeeScheduleChangeFromDate(employee.IdEmployees.ToString(), new DateTime(2025, 3, 12)).Rows.Cast<DataRow>().Single();
            Assert.Equal(idSchedule, change["idScheduleAfter"].ToString());

            // An employee's own request waits (status 0) until a superior approves it in the list.
            dl.UpdateSchedulesChangesStatus(change["idSchedulesChange"].ToString(), 0);
            browser.Get("Schedules/SchedulesChangesList.aspx");
            browser.Post(new Dictionary<string, string> { { "ctl00$MainContent$SelectionTree$ddNodes$TreeDeps$S", employee.IdEmployees.ToString() }, { "ASPxDateEdit1", "01/03/2025" }, { "ASPxDateEdit2", "31/03/2025" }, { "ctl00$MainContent$ASPxRadioButtonList", "0" } }, "ASPxButtonConsult");
            var approve = System.Text.RegularExpressions.Regex.Match(browser.Html, @"name=""([^""]*ButtonAprovar)""").Groups[1].Value;
            Assert.NotEqual("", approve);
            browser.Post(new Dictionary<string, string> { { approve + ".x", "1" }, { approve + ".y", "1" } });
            Assert.Equal(1, Convert.ToInt32(dl.GetEmployeeScheduleChangeFromDate(employee.IdEmployees.ToString(), new DateTime(2025, 3, 12)).Rows[0]["status"]));
        }

        [Fact]
        public void Swap_BetweenTwoEmployeesRequestedInThePortal()
        {
            var first = NewEmployee();
            var second = NewEmployee();
            var browser = SignIn(portal);
            string idFirst = NewSchedule(browser), idSecond = NewSchedule(browser);
            var day = new DateTime(2025, 3, 20);
            dl.addSchedulesChanges(day, first.IdEmployees.ToString(), idFirst, Guid.Empty.ToString(), "", 1);
            dl.addSchedulesChanges(day, second.IdEmployees.ToString(), idSecond, Guid.Empty.ToString(), "", 1);

            browser.Get("Schedules/SchedulesChangesBetweenEmployees.aspx");
            var fields = new Dictionary<string, string> { { "ctl00$MainContent$SelectionTree1$ddNodes$TreeDeps$F", first.IdEmployees.ToString() }, { "ctl00$MainContent$SelectionTree2$ddNodes$TreeDeps$F", second.IdEmployees.ToString() }, { "ASPxDateEdit", "20/03/2025" } };
            browser.Post(fields, "ASPxButtonConsult");
            Assert.Contains(idFirst, browser.Html);
            Assert.Contains(idSecond, browser.Html);
            browser.Post(fields, "ButtonSave");
            Assert.Contains(HttpUtility.JavaScriptStringEncode(time.track.logic.Resources.Localization.Resx.ChangeWasSuccessful), browser.Html);

            var request = dl.GetSchedulesChangesRequests("'" + second.IdEmployees + "'", day, day.AddDays(1).AddSeconds(-1), 1, 1).Rows.Cast<DataRow>().Single();
            Assert.Equal(idFirst, request["idSchedulesEmployee1"].ToString());
            Assert.Equal(idSecond, request["idSchedulesEmployee2"].ToString());
        }
    }
}
