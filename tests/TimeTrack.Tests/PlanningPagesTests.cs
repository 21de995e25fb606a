/*
 * Tests the planning pages in two ways. PlanningPagesTests drives the running portal through a
 * signed-in Browser: it gets pages, posts their forms or page methods, then reads the outcome back
 * through DataLayer on the portal's own database. PlanningDataTests calls the DataLayer methods
 * behind those pages' buttons directly, on the Database collection's fixture. Portal tests share
 * one portal and database, so they make their own employees and unique names. Schedule changes are
 * read back by status: 0 pending, 1 approved, 2 refused.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Web;
using time.track.logic;
using time.track.logic.Dtos;
using Xunit;

namespace TimeTrack.Tests
{
    /// <summary>
    /// The planning pages (absences and vacations, schedules, schedule changes, sequential and
    /// service scales) in the running portal, signed in as the administrator.
    /// </summary>
    [Collection("portal")]
    public class PlanningPagesTests
    {
        /// <summary>
        /// One portal process and database, shared by every test in the "portal" collection, so
        /// data left by one test is seen by the next.
        /// </summary>
        readonly PortalFixture portal;
        public PlanningPagesTests(PortalFixture portal) { this.portal = portal; }

        /// <summary>
        /// Each case pairs a page with a control name that only appears once the page has rendered
        /// its own view.
        /// </summary>
        [Theory]
        [InlineData("AbsencesVacations/ApproveAbsencesAdmin.aspx", "ASPxButtonApproveSelected")]
        [InlineData("AbsencesVacations/ApproveVacationsAdmin.aspx", "ASPxButtonApproveSelected")]
        [InlineData("AbsencesVacations/ApproveOlderVacations.aspx", "ASPxComboBoxYear")]
        [InlineData("AbsencesVacations/AprovVac.aspx", "ASPxButtonRecalc")]
        [InlineData("AbsencesVacations/Vacations.aspx", "ASPxGridViewScalesEdit")]
        [InlineData("AbsencesVacations/FormNewAbsences.aspx", "ASPxComboBoxMotivo")]
        [InlineData("Schedules/ScheduleList.aspx", "ButtonNew")]
        [InlineData("Schedules/ScheduleDetails.aspx", "ASPxTextBoxName")]
        [InlineData("Schedules/PanelEditMonthPlane.aspx", "ASPxButtonRefreshProfile")]
        [InlineData("Schedules/ChangeWorkPlane.aspx", "ASPxComboBoxNewSchedule")]
        [InlineData("Schedules/SchedulesChangesList.aspx", "ASPxRadioButtonList")]
        [InlineData("Schedules/SchedulesChangesRequestsList.aspx", "ASPxRadioButtonList")]
        [InlineData("Schedules/ShowSchedulesEmployes.aspx", "ASPxComboBoxSchedules")]
        public void PlanningPageShowsItsView(string url, string control)
        {
            var browser = portal.SignedIn();
            browser.Get(url);

            // Checked against the path after redirects, so a page that sends the user elsewhere,
            // such as back to the sign-in, fails here.
            Assert.EndsWith(url, new Uri(browser.Url).AbsolutePath);
            Assert.Contains(control, browser.Html);
        }

        [Theory]
        [InlineData("SequentialScales/AddSequentialScales.aspx")]
        [InlineData("SequentialScales/ConsultSequentialScales.aspx")]
        [InlineData("SequentialScales/ApplySequentialScales.aspx")]
        [InlineData("ServiceScales/Services.aspx")]
        [InlineData("ServiceScales/Scales.aspx")]
        public void ScalesPageRefusesWithoutItsModule(string url)
        {
            var browser = portal.SignedIn();
            browser.Get(url);

            // Sets the test thread's UI culture so the resource string below is looked up in
            // Portuguese before being compared with the page.
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("pt-PT");
            // The message is JavaScript-encoded as the pages emit it inside script, so accents and
            // quotes match the HTML.
            Assert.Contains(HttpUtility.JavaScriptStringEncode(time.track.logic.Resources.Localization.Resx.ModuleNotPurchased), browser.Html);
        }

        [Fact]
        public void ScalesPageMethod_DeletesNoScaleWithoutItsModule()
        {
            // Opens the portal's database directly, to seed a scale and to check it after the page
            // method runs.
            var dl = new DataLayer.DataLayer("", "", PortalFixture.Connection, false);
            var employee = MovementPanelsTests.NewEmployee("Scale ");
            var day = new DateTime(2027, 3, 10);
            // One scale for the employee on 10 March 2027 gives the delete something it could
            // remove.
            dl.SetScaleFromEmployeeDate(employee.IdEmployees.ToString(), Oids.idSchedules.ToString(), Guid.NewGuid().ToString(), day);

            // The body is the JSON a page's script sends to the page method, with the day as
            // yyyy-MM-dd.
            var r = portal.SignedIn().PostJson("ServiceScales/Scales.aspx/DelAllScalesFromEmployeeDate", "{\"idEmp\":\"" + employee.IdEmployees + "\",\"day\":\"2027-03-10\"}");

            Assert.True(r.IsSuccessStatusCode);
            // ASP.NET wraps a page method's return value in "d", so the method reported false
            // rather than failing with an HTTP error.
            Assert.Equal("{\"d\":false}", r.Content.ReadAsStringAsync().Result);
            // The window from 10 to 11 March still holds exactly the scale seeded above, so
            // nothing was deleted.
            Assert.Single(dl.GetScalesFromEmployeeBetweenDate(employee.IdEmployees.ToString(), day, day.AddDays(1)).Rows);
        }

        [Fact]
        public void ScheduleChange_RefusedFromItsRowInTheList()
        {
            string connection = PortalFixture.Connection;
            var dl = new DataLayer.DataLayer("", "", connection, false);
            var employee = MovementPanelsTests.NewEmployee("Refusal ");
            var day = new DateTime(2027, 2, 10);
            // Status 0 adds the change as pending, with the same schedule as both the old and the
            // new one.
            string id = dl.addSchedulesChanges(day, employee.IdEmployees.ToString(), Oids.idSchedules.ToString(), Oids.idSchedules.ToString(), "", 0);

            // SchedulesChangesList: the pending change listed with the employee's name, refused from its row.
            var browser = portal.SignedIn();
            browser.Get("Schedules/SchedulesChangesList.aspx");
            // The tree field carries the employee's id, the dates are dd/MM/yyyy and cover
            // February 2027, and the radio list is set to its value "0".
            var consult = new Dictionary<string, string> { { "ctl00$MainContent$SelectionTree$ddNodes$TreeDeps$S", employee.IdEmployees.ToString() }, { "ASPxDateEdit1", "01/02/2027" }, { "ASPxDateEdit2", "28/02/2027" }, { "ASPxRadioButtonList", "0" } };
            browser.Post(consult, "ASPxButtonConsult");
            Assert.Contains(employee.Name, browser.Html);
            // With the list narrowed to the new employee's change, the first refuse button's full
            // name in the HTML is taken as that row's button.
            string refuse = System.Text.RegularExpressions.Regex.Match(browser.Html, @"name=""([^""]*ButtonRecusar)""").Groups[1].Value;
            // Browser.Post leaves out image buttons, so the click is sent as name.x and name.y,
            // and the consult filters are posted again with it.
            browser.Post(new Dictionary<string, string>(consult) { { refuse + ".x", "1" }, { refuse + ".y", "1" } });

            // GetSchedulesChanges takes employee ids as a quoted list, here a single quoted id.
            string quoted = "'" + employee.IdEmployees + "'";
            // Read with status 2, the refused change must be the only row in the day's window and
            // carry the id returned when it was added.
            Assert.Equal(id, dl.GetSchedulesChanges(quoted, day, day.AddDays(1), 2).Rows.Cast<DataRow>().Single()["idSchedulesChange"].ToString());
        }

        [Fact]
        public void MonthlyPlan_TwoSavesOfTheNewPlanPanelAddTwoPlans_AndANewPlanCanThenBeEdited()
        {
            var db = new DataLayer.DataLayerDtos(PortalFixture.Connection, "");
            // An eight-character slice of a new GUID keeps the plan names unique across runs on
            // the shared database; the second name is the first plus " B".
            string first = "Plano " + Guid.NewGuid().ToString("N").Substring(0, 8), second = first + " B";
            var browser = portal.SignedIn();
            browser.Get("Schedules/PanelEditMonthPlane.aspx");
            // ButtonNew is pressed once before both saves, so the test also checks that the second
            // save adds a plan rather than renaming the first.
            browser.Post(new Dictionary<string, string>(), "ButtonNew");
            browser.Get("Schedules/PanelAddMonthScale.aspx");
            foreach (string name in new[] { first, second })
            {
                // Each save posts the name with both check boxes ticked; the success message must
                // appear after every save.
                browser.Post(new Dictionary<string, string> { { "ASPxTextBox1", name }, { "ASPxCheckBoxAtive", "true" }, { "ASPxCheckBoxAvailable", "true" } }, "ButtonSave");
                Assert.Contains(HttpUtility.JavaScriptStringEncode(time.track.logic.Resources.Localization.Resx.MonthlyPlanSuccessfullyAdded), browser.Html);
            }
            // Single fails on zero or on two plans of that name, so each save added exactly one
            // plan.
            var plan = db.GetAllProfileDto().Single(p => p.Name == first);
            Assert.Single(db.GetAllProfileDto(), p => p.Name == second);

            // The first plan's Edit in the list, in the same session, saves its new name on it.
            browser.Get("Schedules/PanelEditMonthPlane.aspx");
            // The row's cell text must equal the first name exactly: ">Plano x<" is not found in
            // ">Plano x B<", so the second plan's row is never chosen.
            var row = System.Text.RegularExpressions.Regex.Matches(browser.Html, @"<tr[^>]*>(.*?)</tr>", System.Text.RegularExpressions.RegexOptions.Singleline).Cast<System.Text.RegularExpressions.Match>().Single(m => m.Value.Contains(">" + first + "<"));
            // The edit image button is taken from that row alone, so the edit opens the first
            // plan.
            string edit = System.Text.RegularExpressions.Regex.Match(row.Value, @"name=""([^""]*ImageEditProfile)""").Groups[1].Value;
            browser.Post(new Dictionary<string, string> { { edit + ".x", "1" }, { edit + ".y", "1" } });
            // The add panel is opened again in the same session, after the edit click.
            browser.Get("Schedules/PanelAddMonthScale.aspx");
            browser.Post(new Dictionary<string, string> { { "ASPxTextBox1", first + " C" } }, "ButtonSave");
            Assert.Contains(HttpUtility.JavaScriptStringEncode(time.track.logic.Resources.Localization.Resx.MonthlyPlanSuccessfullyChanged), browser.Html);
            // Looked up by the plan's original id, the renamed plan proves the save edited it
            // rather than adding a new one.
            Assert.Equal(first + " C", db.GetAllProfileDto().Single(p => p.IdProfile == plan.IdProfile).Name);
        }
    }

    /// <summary>
    /// The data-layer calls the planning pages make, on a fresh database: what ChangeWorkPlane,
    /// SchedulesChangesList, SchedulesChangesBetweenEmployees, SchedulesChangesRequestsList,
    /// AddSequentialScales and EditVacations do when their buttons are pressed.
    /// </summary>
    [Collection("Database")]
    public class PlanningDataTests
    {
        private readonly DataLayer.DataLayerDtos db;
        private readonly DataLayer.DataLayer dl;

        public PlanningDataTests(DatabaseFixture fixture)
        {
            db = fixture.Database;
            // DataLayer works on the same database as the fixture's DataLayerDtos, so employees
            // added through one are seen by the other.
            dl = new DataLayer.DataLayer("", "", DatabaseFixture.ConnectionString, false);
        }

        /// <summary>
        /// Builds the quoted, comma-separated id list the Get methods take; for two employees it
        /// gives "'id1', 'id2'".
        /// </summary>
        private static string Quoted(params EmployeeDto[] employees) => string.Join(", ", employees.Select(e => "'" + e.IdEmployees + "'"));

        [Fact]
        public void ScheduleChange_RequestedThenApproved()
        {
            var employee = DatabaseFixture.AddEmployee(db, 301, "Carla");
            var day = new DateTime(2024, 3, 12);

            // ChangeWorkPlane.ButtonChange_Click: a change waiting for approval (status 0).
            string id = dl.addSchedulesChanges(day, employee.IdEmployees.ToString(), Oids.idSchedules.ToString(), Guid.Empty.ToString(), "", 0);
            // The test takes "-1" as the id of a failed insert.
            Assert.NotEqual("-1", id);
            Assert.Single(dl.GetEmployeeScheduleChangeFromDate(employee.IdEmployees.ToString(), day).Rows);

            // The window runs from midnight to 23:59:59 of the same day, so only that day's change
            // is found.
            var pending = dl.GetSchedulesChanges(Quoted(employee), day, day.AddDays(1).AddSeconds(-1), 0);
            Assert.Equal(id, pending.Rows.Cast<DataRow>().Single()["idSchedulesChange"].ToString());

            // SchedulesChangesList.ButtonAprovar_Command.
            dl.UpdateSchedulesChangesStatus(id, 1);
            // After approval the change no longer shows under status 0 but shows once under status
            // 1.
            Assert.Empty(dl.GetSchedulesChanges(Quoted(employee), day, day.AddDays(1).AddSeconds(-1), 0).Rows);
            Assert.Single(dl.GetSchedulesChanges(Quoted(employee), day, day.AddDays(1).AddSeconds(-1), 1).Rows);
        }

        [Fact]
        public void ScheduleChange_RefusedIsNoLongerTheDaysChange()
        {
            var employee = DatabaseFixture.AddEmployee(db, 302, "Duarte");
            var day = new DateTime(2024, 3, 13);
            string id = dl.addSchedulesChanges(day, employee.IdEmployees.ToString(), Oids.idSchedules.ToString(), Guid.Empty.ToString(), "", 0);

            // Status 2 refuses the change.
            dl.UpdateSchedulesChangesStatus(id, 2);

            // A refused change is not returned as the day's change for the employee.
            Assert.Empty(dl.GetEmployeeScheduleChangeFromDate(employee.IdEmployees.ToString(), day).Rows);
        }

        [Fact]
        public void Swap_RequestedBetweenTwoEmployeesThenAccepted()
        {
            var first = DatabaseFixture.AddEmployee(db, 303, "Elsa");
            var second = DatabaseFixture.AddEmployee(db, 304, "Filipe");
            var day = new DateTime(2024, 4, 2);

            // SchedulesChangesBetweenEmployees.ButtonChange_Click by an administrator (1, 1).
            Assert.True(dl.AddSchedulesChangesRequest(Oids.idEmployee.ToString(), first.IdEmployees.ToString(), second.IdEmployees.ToString(),
                Oids.idSchedules.ToString(), Oids.idSchedules.ToString(), day, 0, 0) >= 0);

            // Looked up from the second employee's side, with status 0 in both status arguments,
            // as the swap was added.
            var requests = dl.GetSchedulesChangesRequests(Quoted(second), day, day.AddDays(1).AddSeconds(-1), 0, 0);
            var row = requests.Rows.Cast<DataRow>().Single();
            // name1 and name2 follow the order the two employees were passed when the request was
            // added.
            Assert.Equal("Elsa", row["name1"].ToString());
            Assert.Equal("Filipe", row["name2"].ToString());

            // SchedulesChangesRequestsList: accepted by the employee, then by the superior.
            dl.UpdateSchedulesChangesRequestStatus(row["id"].ToString(), 1);
            // Two separate updates: the employee's acceptance and then the superior's.
            dl.UpdateSchedulesChangesRequestStatusSuperior(row["id"].ToString(), 1);
            // Once both accept, the request is also found from the first employee's side under
            // status 1.
            var accepted = dl.GetSchedulesChangesRequests(Quoted(first), day, day.AddDays(1).AddSeconds(-1), 1, 0).Rows.Cast<DataRow>().Single();
            Assert.Equal(1, Convert.ToInt32(accepted["statusSuperior"]));
        }

        [Fact]
        public void SequentialScale_BuiltDayByDay()
        {
            // AddSequentialScales.ButtonNew_Click for a new three-day sequence.
            string id = dl.AddScheduleSequence("SEQ3", "Três dias", 3, true);
            Assert.NotEqual("-1", id);
            // The days are added out of order (3, 1, 2), so the ascending read below shows the
            // list is returned sorted by day number.
            foreach (int number in new[] { 3, 1, 2 })
                Assert.NotEqual("-1", dl.AddSSElement(id, number, Oids.idSchedules.ToString()));

            // The sequence row keeps the name and the day count passed when it was created.
            var sequence = dl.GetScheduleSequence(id).Rows[0];
            Assert.Equal("Três dias", sequence["name"].ToString());
            Assert.Equal(3, Convert.ToInt32(sequence["numberDays"]));
            // ApplySequentialScales reads the days in order.
            Assert.Equal(new[] { 1, 2, 3 }, dl.GetAllSSElementFromScheduleSequence(id).Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["number"])).ToArray());
        }

        [Fact]
        public void Vacation_DeletedFromEditVacationsReportsTheRowsItChanged()
        {
            var employee = DatabaseFixture.AddEmployee(db, 305, "Gil");
            string idVacations = "";
            // The new vacation's id comes back through the ref argument and is used for the
            // delete; the day runs from 00:00 to 23:59 on 5 August.
            Assert.True(dl.addEmployeeVacations(employee.IdEmployees.ToString(), new DateTime(2024, 8, 5), new DateTime(2024, 8, 5, 23, 59, 0), 1, "praia", false, "", ref idVacations) >= 0);
            // The August window holds exactly the one vacation before the delete.
            Assert.Single(dl.getEmployeeVacationsByPeriod(employee.IdEmployees.ToString(), new DateTime(2024, 8, 1), new DateTime(2024, 8, 31)).Rows);

            // PanelEditVacations.ImageDeletePlane_Command counts -1 as a failed delete.
            Assert.Equal(1, dl.delEmployeeVacations(employee.IdEmployees.ToString(), idVacations));
            // After the delete returned 1 row changed, the same window is empty.
            Assert.Empty(dl.getEmployeeVacationsByPeriod(employee.IdEmployees.ToString(), new DateTime(2024, 8, 1), new DateTime(2024, 8, 31)).Rows);
        }
    }
}
