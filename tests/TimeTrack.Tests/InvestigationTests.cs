/*
 * Drives two slips through the running portal, using data written straight into the database
 * through DataLayer before the browser signs in. The first turns automatic recalculation on, adds
 * an 08:30 entry and an 18:00 exit, deletes the exit in the movements edit panel, and reads the
 * day's resume back from the database. The second signs in a user limited to their own data with a
 * single function, and opens every absolute link on its start page. The recalculation parameter is
 * shared portal state, so the first test always switches it back off.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using DataLayer;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using time.track.utils;
using Xunit;

namespace TimeTrack.Tests
{
    /// <summary>Slips seen by other developers, each tried through the running portal as its users meet it.</summary>
    [Collection("portal")]
    public class InvestigationTests
    {
        /// <summary>
        /// Every test in the class shares these static data objects, built on the portal fixture's
        /// connection string.
        /// </summary>
        static readonly string connection = PortalFixture.Connection;
        static readonly DataLayerDtos db = new DataLayerDtos(connection, "");
        static readonly DataLayer.DataLayer dl = new DataLayer.DataLayer("", "", connection, false);

        readonly PortalFixture portal;
        public InvestigationTests(PortalFixture portal) { this.portal = portal; }

        [Fact]
        public void ClockingDeletedInPanelEditMoviments_LeavesTheDaysResume()
        {
            // Single throws if the automaticRecalcData parameter is missing or duplicated. Turning
            // it on lets the deletion in the panel recalculate the day's resume.
            var recalc = db.GetAllParameterDto().Single(p => p.Name == "automaticRecalcData");
            recalc.Value = "True";
            Assert.True(db.UpdateParameterDto(recalc));
            // The finally block switches the parameter back off even when an assertion fails, so
            // other tests in the portal collection see it off.
            try
            {
                var employee = MovementPanelsTests.NewEmployee();
                string id = employee.IdEmployees.ToString();
                var day = new DateTime(2025, 4, 8);
                // AddHours(8.5) on 8 April gives an entry at 08:30.
                dl.addMoviment(day.AddHours(8.5), id, Oids.idMovimentsTypeEntryWork.ToString(), "1b427d1e-48e0-43b4-b960-30020af78eaa", "", Oids.idUsers.ToString(), "", "0", "", "", true, true, false, true);
                // The exit's returned id is kept so the test can find and delete its row in the
                // panel's grid.
                string exit = dl.addMoviment(day.AddHours(18), id, Oids.idMovimentsTypeExitWork.ToString(), "1b427d1e-48e0-43b4-b960-30020af78eaa", "", Oids.idUsers.ToString(), "", "0", "", "", true, true, false, true);
                var browser = new Browser(portal.BaseUrl);
                portal.SignIn(browser);

                // EmployeeMovements' Edit of that day, then the 18:00 exit's Delete in the panel (ignored, the day recalculated).
                browser.Get("Attendance/EmployeeMovements.aspx");
                // Consulting April 2025 for the new employee lists the day that holds both
                // clockings.
                browser.Post(new Dictionary<string, string> { { "ctl00$MainContent$SelectionTree$ddNodes$TreeDeps$F", id }, { "ctl00$MainContent$ASPxComboBoxYear", "2025" }, { "ctl00$MainContent$ASPxComboBoxMonth", "4" } }, "ASPxButtonConsult");
                browser.Post(MovementPanelsTests.ClickInRow(browser.Html, "7", "ImageButtonEditPanel"));
                browser.Get("Employees/PanelEditMoviments.aspx?day=true");
                browser.Post(MovementPanelsTests.ClickInRow(browser.Html, exit, "ImageButtonDelete"));
                // The success message is matched in its JavaScript-encoded form, since the page
                // emits it inside a script.
                Assert.Contains(System.Web.HttpUtility.JavaScriptStringEncode(Resx.SuccessfullyDeleted), browser.Html);

                // The resume keeps the entry alone: no 18:00 exit, no hours.
                var resume = dl.GetWorkResume(day, day, id, false, false, false, false, false, false).Rows.Cast<DataRow>().Single();
                // m1 must still hold the 08:30 entry, and m2 must be back to
                // SharedUtils.GetMinimunDate(), the value for an empty slot.
                Assert.Equal(day.AddHours(8.5), Convert.ToDateTime(resume["m1"]));
                Assert.Equal(SharedUtils.GetMinimunDate(), Convert.ToDateTime(resume["m2"]));
                // Only the time of day of fullEfectiveWorkHours is compared, and it must be zero
                // with no exit left.
                Assert.Equal(TimeSpan.Zero, Convert.ToDateTime(resume["fullEfectiveWorkHours"]).TimeOfDay);
            }
            finally
            {
                recalc.Value = "False";
                db.UpdateParameterDto(recalc);
            }
        }

        [Fact]
        public void OwnDataUserWithOnlyTheChat_OpensEveryMenuItemItSees()
        {
            // A profile with "See your data only" and only "timetrack Portal Chat" ticked, as Users/Profile.aspx saves it.
            string login = MovementPanelsTests.NewUser(MovementPanelsTests.NewEmployee(), "Secret-1", "chat" + Guid.NewGuid().ToString("N").Substring(0, 8), onlyIsData: true, functions: new[] { new Guid("6ed1555a-481d-41e7-aee1-a5eea3c4b904") }).Username;

            var browser = new Browser(portal.BaseUrl);
            portal.SignIn(browser, login, "Secret-1");
            // Collects the distinct absolute links in single-quoted href attributes, which are the
            // menu items this user is shown.
            var links = Regex.Matches(browser.Html, "href='(http[^']*)'").Cast<Match>().Select(m => m.Groups[1].Value).Distinct().ToList();
            // Without this check an empty menu would let the loop pass without opening anything.
            Assert.NotEmpty(links);
            foreach (string link in links)
            {
                // Each link is opened by its path relative to BaseUrl. Substring assumes each link
                // starts with the base URL.
                browser.Get(link.Substring(portal.BaseUrl.Length));
                // The link is the failure message, so a refused page names itself.
                Assert.False(browser.Html.Contains(Resx.YouAreNotAllowedToAccessThisPage), link);
            }
        }
    }
}
