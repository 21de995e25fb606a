/*
 * Signs in users whose roles lack the dashboard and checks the start page each lands on and what
 * it lists. Three cases are covered: own movements for a self-service user, everyone the user
 * supervises for a broader user, and own absences. It also follows links into specific pages: an
 * employee's day from an approval e-mail, and an absence reopened from its list. Clockings go
 * straight into the database through DataLayer, and users come from MovementPanelsTests.NewUser
 * with unique logins, so tests don't depend on each other's data.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using Xunit;

namespace TimeTrack.Tests
{
    /// <summary>
    /// The start pages of users without the dashboard (Logic.LoadDetails), also reached from
    /// the approval e-mails and from FormNewAbsences, driven through the running portal.
    /// </summary>
    [Collection("portal")]
    public class LinkedStartPagesTests
    {
        /// <summary>
        /// Passed as the movement type of every clocking these tests add.
        /// </summary>
        const string EntryWork = "47dbbf47-5a16-4c7b-85eb-f85f88e83cce";
        static readonly string cs = PortalFixture.Connection;
        static readonly DataLayer.DataLayerDtos db = new DataLayer.DataLayerDtos(cs, "");
        static readonly DataLayer.DataLayer dl = new DataLayer.DataLayer("", "", cs, false);

        readonly PortalFixture portal;
        public LinkedStartPagesTests(PortalFixture portal) { this.portal = portal; }

        static string Unique(string prefix) => prefix + Guid.NewGuid().ToString("N").Substring(0, 8);

        // A user of the employee whose role has only these functions (no dashboard); self-service when onlyIsData.
        static string NewUser(EmployeeDto employee, bool onlyIsData, params Guid[] functions) =>
            MovementPanelsTests.NewUser(employee, "Secret-1", Unique("u"), null, onlyIsData, functions).Username;

        /// <summary>
        /// A returned "-1" fails the test at once instead of later as a missing time.
        /// </summary>
        static void Clocking(EmployeeDto employee, DateTime date) =>
            Assert.NotEqual("-1", dl.addMoviment(date, employee.IdEmployees.ToString(), EntryWork, "", "", "", "", "0", "", "", true, true));

        [Fact]
        public void EmployeeMovements_StartPageShowsOwnMonthAndTheEmailLinkOpensTheEmployeesDay()
        {
            var own = MovementPanelsTests.NewEmployee();
            var other = MovementPanelsTests.NewEmployee();
            // A clocking at 07:41 today falls in the current month, which the start page shows.
            Clocking(own, DateTime.Today.AddHours(7).AddMinutes(41));
            Clocking(other, new DateTime(2026, 11, 3, 8, 17, 0));

            var browser = new Browser(portal.BaseUrl);
            // Update rights on movements with own-data only should land the user on
            // EmployeeMovements.
            portal.SignIn(browser, NewUser(own, true, Oids.idFunctionstimetrackPortalMovimentsUpdate), "Secret-1");
            Assert.EndsWith("Attendance/EmployeeMovements.aspx", browser.Url);
            // Matching ">07:41<" checks the time as a cell's whole text.
            Assert.Contains(">07:41<", browser.Html);

            // ApproveMoviments' e-mail link, followed by the administrator.
            portal.SignIn(browser);
            // The idEmployee and date query values must open the other employee's day, even though
            // the sign-in month differs.
            browser.Get("Attendance/EmployeeMovements.aspx?idEmployee=" + other.IdEmployees + "&date=2026-11-03");
            Assert.Contains(">08:17<", browser.Html);
        }

        [Fact]
        public void AllMovements_StartPageShowsTheClockingsOfTheEmployeesTheUserSees()
        {
            var own = MovementPanelsTests.NewEmployee();
            var subordinate = MovementPanelsTests.NewEmployee();
            var stranger = MovementPanelsTests.NewEmployee();
            // A level-1 superior link makes own the subordinate's superior; the stranger gets
            // none.
            Assert.True(db.AddEmployeeSuperiorDto(new EmployeeSuperiorDto { IdEmployees = subordinate.IdEmployees, IdEmployeesSuperior = own.IdEmployees, Level = 1 }));
            foreach (var employee in new[] { own, subordinate, stranger })
                Clocking(employee, new DateTime(2026, 11, 4, 9, 5, 0));

            var browser = new Browser(portal.BaseUrl);
            // Read rights without own-data only should land the user on AllMovements.
            portal.SignIn(browser, NewUser(own, false, Oids.idFunctionstimetrackPortalMovimentsRead), "Secret-1");
            Assert.EndsWith("Attendance/AllMovements.aspx", browser.Url);
            // Dates are posted as dd/MM/yyyy for the whole of November 2026.
            browser.Post(new Dictionary<string, string> { { "ASPxDateEditStartDate", "01/11/2026" }, { "ASPxDateEditEndDate", "30/11/2026" } }, "ASPxButtonConsult");
            Assert.Contains(own.Name, browser.Html);
            Assert.Contains(subordinate.Name, browser.Html);
            Assert.DoesNotContain(stranger.Name, browser.Html);
        }

        [Fact]
        public void FormConsultAbsences_StartPageListsTheAbsenceSavedInFormNewAbsencesAndOpensItAgain()
        {
            var own = MovementPanelsTests.NewEmployee();
            // A reason counted in calendar days, so the absence needs no schedule.
            var reason = new ReasonDto { Name = Unique("R"), Abbreviation = "R", Code = Unique("C"), CalendarDays = 1 };
            Assert.True(db.AddReasonDto(reason));

            var browser = new Browser(portal.BaseUrl);
            // Read, create and update rights on absences, with own-data only, land the user on
            // FormConsultAbsences.
            portal.SignIn(browser, NewUser(own, true, Oids.idFunctionstimetrackPortalAbsencesRead, Oids.idFunctionstimetrackPortalAbsencesCreate, Oids.idFunctionstimetrackPortalAbsencesUpdate), "Secret-1");
            Assert.EndsWith("AbsencesVacations/FormConsultAbsences.aspx", browser.Url);

            browser.Post(new Dictionary<string, string>(), "ASPxButtonNew");
            Assert.EndsWith("AbsencesVacations/FormNewAbsences.aspx", browser.Url);
            // The same day is posted as both start and end, giving a one-day absence.
            string today = DateTime.Today.ToString("dd/MM/yyyy");
            browser.Post(new Dictionary<string, string> { { "ctl00$MainContent$ASPxComboBoxMotivo", reason.IdReasons.ToString() }, { "ASPxDateEdit1", today }, { "ASPxDateEdit2", today }, { "ASPxMemoObservacoes", "dentist" } }, "ButtonSave");
            Assert.Contains(HttpUtility.JavaScriptStringEncode(Resx.TheEmployeesAbsenceHasBeenAdded), browser.Html);
            // After saving, the page returns to the list through a script redirect, not an HTTP
            // one.
            Assert.Contains("window.location = 'FormConsultAbsences.aspx'", browser.Html);

            browser.Get("AbsencesVacations/FormConsultAbsences.aspx");
            // Singleline lets . span newlines, and the lazy match keeps each row separate. Single
            // requires exactly one row naming the reason.
            var row = Regex.Matches(browser.Html, @"<tr[^>]*>(.*?)</tr>", RegexOptions.Singleline).Cast<Match>().Single(m => m.Value.Contains(reason.Name));
            string edit = Regex.Match(row.Value, @"name=""([^""]*ImageButtonEdit)""").Groups[1].Value;
            // An image button posts its click coordinates as .x and .y, so both are sent under the
            // button's name.
            browser.Post(new Dictionary<string, string> { { edit + ".x", "1" }, { edit + ".y", "1" } });
            Assert.Contains("FormNewAbsences.aspx?idAbsence=", browser.Url);
            Assert.Contains("dentist", browser.Html);
        }
    }
}
