/*
 * Drives the portal's schedule pages through a signed-in administrator's browser session and
 * checks the outcome both in the returned HTML and directly in the database. Each test builds its
 * own employees and schedules with helpers from the other test classes, so the tests do not depend
 * on one another's data. Form posts go through Browser.Post, which resends the current page's
 * inputs and matches given field names on their endings. The shared data layer then reads what the
 * portal stored: break rows, schedule changes and their status, and swap requests.
 */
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

        /// <summary>
        /// One static data layer for all tests, opened on the fixture's connection string, so the
        /// assertions read the same database the portal writes to.
        /// </summary>
        static readonly DataLayer.DataLayer dl = new DataLayer.DataLayer("", "", PortalFixture.Connection, false);

        [Fact]
        public void Schedule_CreatedWithItsBreakAndGivenToAnEmployeeForAMonth()
        {
            var employee = MovementPanelsTests.NewEmployee();
            var browser = portal.SignedIn();
            string idSchedule = AttendanceJobsTests.NewSchedule(browser);

            // Single fails unless the new schedule has exactly one break; only TimeOfDay is
            // compared, so the date part stored with the hours does not matter.
            var breaks = dl.getSchedulesBreaks(idSchedule).Rows.Cast<DataRow>().Single();
            Assert.Equal(new TimeSpan(12, 30, 0), Convert.ToDateTime(breaks["exitHour"]).TimeOfDay);
            Assert.Equal(new TimeSpan(13, 30, 0), Convert.ToDateTime(breaks["entryHour"]).TimeOfDay);

            // The month plan, as ApplySequentialScales writes it: every day of May 2025 on the new schedule.
            AttendanceJobsTests.GiveScheduleForMonth(employee, idSchedule, 2025, 5);

            // ShowSchedulesEmployes lists the employee on the schedule that day.
            browser.Get("Schedules/ShowSchedulesEmployes.aspx");
            // The date is posted first with its own event target so the page reloads for that day;
            // the second post repeats the date and picks the schedule in the combo box.
            browser.Post(new Dictionary<string, string> { { "ASPxDateEdit", "14/05/2025" } }, "ASPxDateEdit");
            browser.Post(new Dictionary<string, string> { { "ASPxDateEdit", "14/05/2025" }, { "ctl00$MainContent$ASPxComboBoxSchedules", idSchedule } }, "ASPxComboBoxSchedules");
            Assert.Contains(employee.Name, browser.Html);
        }

        [Fact]
        public void Schedule_BreakAddedThenDeletedBeforeTheSave_IsNotStored()
        {
            var browser = portal.SignedIn();
            // "S" plus 8 hex digits of a new Guid gives a name unique to this run, so
            // GetScheduleByName finds only this schedule.
            string name = "S" + Guid.NewGuid().ToString("N").Substring(0, 8);
            browser.Get("Schedules/ScheduleDetails.aspx");
            browser.Post(new Dictionary<string, string> { { "__EVENTARGUMENT", "New" } }, "ASPxGridView1");
            // Adds a 12:30–13:30 break with a duration of 01:00 as a new grid row, which keeps it
            // in the page until ButtonSave.
            browser.Post(new Dictionary<string, string> { { "ASPxGridView1$E1", "12:30" }, { "ASPxGridView1$E2", "13:30" }, { "ASPxGridView1$E4", "01:00" }, { "__EVENTARGUMENT", "Update" } }, "ASPxGridView1");
            // The row's Delete (the grid's own, as the row's delete button posts it), then the plan saved.
            string row = System.Text.RegularExpressions.Regex.Match(browser.Html, @"ASPxGridView1\$S"" value=""(\d+)"" />(?:(?!</tr>).)*12:30", System.Text.RegularExpressions.RegexOptions.Singleline).Groups[1].Value;
            browser.Post(new Dictionary<string, string> { { "__EVENTARGUMENT", "Delete:" + row } }, "ASPxGridView1");
            // Once the row is deleted the page no longer shows 12:30 anywhere.
            Assert.DoesNotContain("12:30", browser.Html);
            browser.Post(new Dictionary<string, string> { { "ASPxTextBoxName", name }, { "ASPxTimeEditWorkHours", "08:00" }, { "ASPxTimeEditEntryHour", "09:00" }, { "ASPxTimeEditExitHour", "18:00" }, { "ASPxCheckBoxAvailableToAll", "true" } }, "ButtonSave");
            // The success text is compared in its JavaScript-string-encoded form, as the page
            // returns it.
            Assert.Contains(HttpUtility.JavaScriptStringEncode(time.track.logic.Resources.Localization.Resx.DailyPlanSuccessfullyAdded), browser.Html);
            // The saved schedule has no break rows, so the deleted row never reached the database.
            Assert.Empty(dl.getSchedulesBreaks(dl.GetScheduleByName(name).Rows[0]["idSchedules"].ToString()).Rows);
        }

        [Fact]
        public void ScheduleChange_RequestedInChangeWorkPlaneThenApprovedInSchedulesChangesList()
        {
            var employee = MovementPanelsTests.NewEmployee();
            var browser = portal.SignedIn();
            string idSchedule = AttendanceJobsTests.NewSchedule(browser);

            browser.Get("Schedules/ChangeWorkPlane.aspx");
            // Employee and date are kept in one dictionary because both the consult and the save
            // must send them.
            var fields = new Dictionary<string, string> { { "ctl00$MainContent$SelectionTree$ddNodes$TreeDeps$F", employee.IdEmployees.ToString() }, { "ASPxDateEdit1", "12/03/2025" } };
            browser.Post(fields, "ASPxButtonConsult");
            // Copying fields and adding the new schedule means the save repeats the consulted
            // employee and day.
            browser.Post(new Dictionary<string, string>(fields) { { "ctl00$MainContent$ASPxComboBoxNewSchedule", idSchedule } }, "ButtonSave");
            Assert.Contains(HttpUtility.JavaScriptStringEncode(time.track.logic.Resources.Localization.Resx.ChangeWasSuccessful), browser.Html);
            // Single checks the save wrote exactly one change for 12 March.
            var change = dl.GetEmployeeScheduleChangeFromDate(employee.IdEmployees.ToString(), new DateTime(2025, 3, 12)).Rows.Cast<DataRow>().Single();
            Assert.Equal(idSchedule, change["idScheduleAfter"].ToString());

            // An employee's own request waits (status 0) until a superior approves it in the list.
            dl.UpdateSchedulesChangesStatus(change["idSchedulesChange"].ToString(), 0);
            browser.Get("Schedules/SchedulesChangesList.aspx");
            // The list is consulted for March with the radio list set to 0, matching the status
            // just written, so the change appears with its approve button.
            browser.Post(new Dictionary<string, string> { { "ctl00$MainContent$SelectionTree$ddNodes$TreeDeps$S", employee.IdEmployees.ToString() }, { "ASPxDateEdit1", "01/03/2025" }, { "ASPxDateEdit2", "31/03/2025" }, { "ctl00$MainContent$ASPxRadioButtonList", "0" } }, "ASPxButtonConsult");
            // Finds the name of the first input ending in ButtonAprovar; an empty match means no
            // approve button was rendered.
            var approve = System.Text.RegularExpressions.Regex.Match(browser.Html, @"name=""([^""]*ButtonAprovar)""").Groups[1].Value;
            Assert.NotEqual("", approve);
            // An image button's click is sent as its name with ".x" and ".y" coordinates; no event
            // target is given, so Post adds none.
            browser.Post(new Dictionary<string, string> { { approve + ".x", "1" }, { approve + ".y", "1" } });
            // Approval leaves the change with status 1.
            Assert.Equal(1, Convert.ToInt32(dl.GetEmployeeScheduleChangeFromDate(employee.IdEmployees.ToString(), new DateTime(2025, 3, 12)).Rows[0]["status"]));
        }

        [Fact]
        public void ScheduleChange_SavedAgainOrForAnotherDayKeepsOneChangePerDay()
        {
            var employee = MovementPanelsTests.NewEmployee();
            var browser = portal.SignedIn();
            string idSchedule = AttendanceJobsTests.NewSchedule(browser);
            string id = employee.IdEmployees.ToString();

            browser.Get("Schedules/ChangeWorkPlane.aspx");
            // The new schedule is already in the consult's fields, so the same dictionary serves
            // for both the consult and the save.
            var first = new Dictionary<string, string> { { "ctl00$MainContent$SelectionTree$ddNodes$TreeDeps$F", id }, { "ASPxDateEdit1", "12/03/2025" }, { "ctl00$MainContent$ASPxComboBoxNewSchedule", idSchedule } };
            browser.Post(first, "ASPxButtonConsult");
            browser.Post(first, "ButtonSave");
            // Saved again without a new consult: the day's change is updated, not added twice.
            browser.Post(first, "ButtonSave");
            // After two saves of the same day there is still exactly one change row for it.
            Assert.Single(dl.GetEmployeeScheduleChangeFromDate(id, new DateTime(2025, 3, 12)).Rows);

            // The 12th consulted, then the 13th saved: the 12th keeps its change and the 13th gets its own.
            browser.Post(first, "ASPxButtonConsult");
            // The indexer overwrites the date in the copy only, so first keeps the 12th.
            browser.Post(new Dictionary<string, string>(first) { ["ASPxDateEdit1"] = "13/03/2025" }, "ButtonSave");
            Assert.Equal(idSchedule, dl.GetEmployeeScheduleChangeFromDate(id, new DateTime(2025, 3, 12)).Rows.Cast<DataRow>().Single()["idScheduleAfter"].ToString());
            Assert.Equal(idSchedule, dl.GetEmployeeScheduleChangeFromDate(id, new DateTime(2025, 3, 13)).Rows.Cast<DataRow>().Single()["idScheduleAfter"].ToString());
        }

        [Fact]
        public void ScheduleChange_ForAnEmployeeWithNoScheduleThatDay_DoesNotKeepTheOldScheduleOfTheEarlierConsult()
        {
            var planned = MovementPanelsTests.NewEmployee();
            var unplanned = MovementPanelsTests.NewEmployee();
            var browser = portal.SignedIn();
            string idPlanned = AttendanceJobsTests.NewSchedule(browser), idNew = AttendanceJobsTests.NewSchedule(browser);
            AttendanceJobsTests.GiveScheduleForMonth(planned, idPlanned, 2025, 3);

            // The first employee consulted shows his schedule; the second, with none that day, is consulted and then changed.
            browser = portal.SignedIn();
            browser.Get("Schedules/ChangeWorkPlane.aspx");
            browser.Post(new Dictionary<string, string> { { "ctl00$MainContent$SelectionTree$ddNodes$TreeDeps$F", planned.IdEmployees.ToString() }, { "ASPxDateEdit1", "12/03/2025" } }, "ASPxButtonConsult");
            // The hidden tbIdOldSchedule field holds the planned employee's schedule after the
            // first consult.
            Assert.Equal(idPlanned, System.Text.RegularExpressions.Regex.Match(browser.Html, @"name=""[^""]*tbIdOldSchedule""[^>]*value=""([^""]*)""").Groups[1].Value);
            var fields = new Dictionary<string, string> { { "ctl00$MainContent$SelectionTree$ddNodes$TreeDeps$F", unplanned.IdEmployees.ToString() }, { "ASPxDateEdit1", "12/03/2025" } };
            browser.Post(fields, "ASPxButtonConsult");
            browser.Post(new Dictionary<string, string>(fields) { { "ctl00$MainContent$ASPxComboBoxNewSchedule", idNew } }, "ButtonSave");
            Assert.Contains(HttpUtility.JavaScriptStringEncode(time.track.logic.Resources.Localization.Resx.ChangeWasSuccessful), browser.Html);
            var change = dl.GetEmployeeScheduleChangeFromDate(unplanned.IdEmployees.ToString(), new DateTime(2025, 3, 12)).Rows.Cast<DataRow>().Single();
            Assert.Equal(idNew, change["idScheduleAfter"].ToString());
            // The unplanned employee's change must not carry over the planned employee's schedule
            // from the earlier consult as its former schedule.
            Assert.NotEqual(idPlanned, change["idScheduleBefore"].ToString());
        }

        [Fact]
        public void Swap_BetweenTwoEmployeesRequestedInThePortal()
        {
            var first = MovementPanelsTests.NewEmployee();
            var second = MovementPanelsTests.NewEmployee();
            var browser = portal.SignedIn();
            string idFirst = AttendanceJobsTests.NewSchedule(browser), idSecond = AttendanceJobsTests.NewSchedule(browser);
            var day = new DateTime(2025, 3, 20);
            // Both employees get their own schedule for the 20th as a stored change with status 1,
            // which is what the swap page reads on consult.
            dl.addSchedulesChanges(day, first.IdEmployees.ToString(), idFirst, Guid.Empty.ToString(), "", 1);
            dl.addSchedulesChanges(day, second.IdEmployees.ToString(), idSecond, Guid.Empty.ToString(), "", 1);

            browser.Get("Schedules/SchedulesChangesBetweenEmployees.aspx");
            var fields = new Dictionary<string, string> { { "ctl00$MainContent$SelectionTree1$ddNodes$TreeDeps$F", first.IdEmployees.ToString() }, { "ctl00$MainContent$SelectionTree2$ddNodes$TreeDeps$F", second.IdEmployees.ToString() }, { "ASPxDateEdit", "20/03/2025" } };
            browser.Post(fields, "ASPxButtonConsult");
            // The consult shows both employees' schedules for the day.
            Assert.Contains(idFirst, browser.Html);
            Assert.Contains(idSecond, browser.Html);
            browser.Post(fields, "ButtonSave");
            Assert.Contains(HttpUtility.JavaScriptStringEncode(time.track.logic.Resources.Localization.Resx.ChangeWasSuccessful), browser.Html);

            // The id list is passed already quoted, and the period runs from midnight to 23:59:59
            // of the day (day + 1 day − 1 second); Single expects exactly one request for the
            // second employee.
            var request = dl.GetSchedulesChangesRequests("'" + second.IdEmployees + "'", day, day.AddDays(1).AddSeconds(-1), 1, 1).Rows.Cast<DataRow>().Single();
            // The request stores the first employee's schedule as schedule 1 and the second's as
            // schedule 2.
            Assert.Equal(idFirst, request["idSchedulesEmployee1"].ToString());
            Assert.Equal(idSecond, request["idSchedulesEmployee2"].ToString());
        }
    }
}
