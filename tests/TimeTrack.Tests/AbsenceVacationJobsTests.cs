/*
 * Tests that drive the portal's pages with a signed-in Browser and then read the outcome back from
 * the database through the static db and dl layers. Each test first changes global parameters with
 * SetParameters and restores the old values in its finally block, so later tests in the "portal"
 * collection see the original configuration again. A test makes its own employee, a new
 * 09:00-18:00 schedule and a month of that schedule. It then books an absence or vacations and
 * checks the stored rows, the day's work resume or the year's vacation resume.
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
    /// Leave jobs run through the portal as the administrator: an absence over part of a day requested
    /// in FormNewAbsences and approved in ApproveAbsencesAdmin, and its effect on that day's work
    /// resume; vacations booked for the year in PanelAddVacations, skipping a holiday and refusing a
    /// locked day, and the year's resume.
    /// </summary>
    [Collection("portal")]
    public class AbsenceVacationJobsTests
    {
        /// <summary>
        /// Shared by the whole "portal" collection; it supplies BaseUrl and SignIn for every
        /// Browser made here.
        /// </summary>
        readonly PortalFixture portal;
        public AbsenceVacationJobsTests(PortalFixture portal) { this.portal = portal; }

        /// <summary>
        /// db and dl are both built on PortalFixture.Connection, so they read what the portal pages
        /// have just written.
        /// </summary>
        static readonly string cs = PortalFixture.Connection;
        static readonly DataLayer.DataLayerDtos db = new DataLayer.DataLayerDtos(cs, "");
        static readonly DataLayer.DataLayer dl = new DataLayer.DataLayer("", "", cs, false);
        /// <summary>
        /// Posted as ctl00$MainContent$ASPxComboBoxType on every PanelAddVacations booking in these
        /// tests.
        /// </summary>
        const string FullDay = "146ed7d9-3108-4b71-a3e1-7cef7698e43a";

        /// <summary>
        /// The prefix plus the first 8 hex digits of a new Guid, e.g. Unique("S") gives "S" and 8
        /// hex characters, so lookups by name such as GetScheduleByName or Single(r =&gt; r.Name ==
        /// reasonName) find only this run's row.
        /// </summary>
        static string Unique(string prefix) => prefix + Guid.NewGuid().ToString("N").Substring(0, 8);

        // ScheduleDetails: a 09:00-18:00 daily plan of 8 hours.
        static string NewSchedule(Browser browser)
        {
            string name = Unique("S");
            browser.Get("Schedules/ScheduleDetails.aspx");
            // Saves through the page's own form, so the schedule goes through the same validation
            // as a user's.
            browser.Post(new Dictionary<string, string> { { "ASPxTextBoxName", name }, { "ASPxTimeEditWorkHours", "08:00" }, { "ASPxTimeEditEntryHour", "09:00" }, { "ASPxTimeEditExitHour", "18:00" }, { "ASPxCheckBoxAtive", "true" }, { "ASPxCheckBoxAvailableToAll", "true" } }, "ButtonSave");
            // The success text is looked for in its JavaScript-escaped form, as it appears inside
            // a script string in the returned page.
            Assert.Contains(HttpUtility.JavaScriptStringEncode(Resx.DailyPlanSuccessfullyAdded), browser.Html);
            // The id is read back by the unique name; Rows[0] throws if the save did not store the
            // schedule.
            return dl.GetScheduleByName(name).Rows[0]["idSchedules"].ToString();
        }

        // Sets global parameters (as the Configuration page stores them) and gives back their old values.
        static Dictionary<string, string> SetParameters(Dictionary<string, string> values)
        {
            var old = new Dictionary<string, string>();
            // Only names that exist among the stored parameters are changed; each old value is
            // kept before it is overwritten.
            foreach (var p in db.GetAllParameterDto().Where(p => values.ContainsKey(p.Name)))
            {
                old[p.Name] = p.Value;
                p.Value = values[p.Name];
                Assert.True(db.UpdateParameterDto(p));
            }
            // Fails when a requested name is not a stored parameter, rather than letting a
            // misspelled name go unset and unrestored.
            Assert.Equal(values.Count, old.Count);
            return old;
        }

        /// <summary>
        /// Covers one calendar day, e.g. 13/03 00:00:00 to 13/03 23:59:59, and Single asserts there
        /// is exactly one resume row for it.
        /// </summary>
        static DataRow ResumeDay(EmployeeDto employee, DateTime day) =>
            dl.GetWorkResume(day, day.AddDays(1).AddSeconds(-1), employee.IdEmployees.ToString(), false, false, false, false, false, false).Rows.Cast<DataRow>().Single();

        [Fact]
        public void Absence_OverPartOfADayRequestedThenApproved_JustifiesThatDayInTheWorkResume()
        {
            // Absences wait for a second approval, and every change recalculates the day.
            var old = SetParameters(new Dictionary<string, string> { { "approvalAbsencesRequired", "True" }, { "requiredNumberOfApprovals", "True" }, { "numberOfApprovals", "2" }, { "automaticRecalcData", "True" } });
            // The finally block puts back every parameter changed above, even when an assertion
            // fails.
            try
            {
                var employee = MovementPanelsTests.NewEmployee();
                var browser = new Browser(portal.BaseUrl);
                portal.SignIn(browser);
                string idSchedule = NewSchedule(browser);
                // The schedule is given for March 2025, which holds the absence day used below.
                AttendanceJobsTests.GiveScheduleForMonth(employee, idSchedule, 2025, 3);

                // A reason of the company's own (the system's "Falta" reasons are faults, not justifications).
                string reasonName = Unique("Consulta ");
                browser.Get("Configurations/ReasonDetails.aspx");
                // Posted with ButtonSave like NewSchedule; the reason is then found by its unique
                // name, and Single fails if none or several match.
                browser.Post(new Dictionary<string, string> { { "ASPxTextBoxName", reasonName }, { "ASPxTextBoxabbreviation", "CM" }, { "ASPxTextBoxCode", Unique("C") }, { "ASPxTextBoxDescr", reasonName } }, "ButtonSave");
                var reason = db.GetAllReasonDto().Single(r => r.Name == reasonName);

                // Sign in again: the tree and the reasons are loaded at sign-in.
                portal.SignIn(browser);
                browser.Get("AbsencesVacations/FormNewAbsences.aspx");
                // Dates go in as dd/MM/yyyy; 10:00-12:00 on 13/03/2025 is a part-day absence for
                // the new reason.
                browser.Post(new Dictionary<string, string> { { "ctl00$MainContent$SelectionTree$ddNodes$TreeDeps$S", employee.IdEmployees.ToString() }, { "ctl00$MainContent$ASPxComboBoxMotivo", reason.IdReasons.ToString() }, { "ASPxDateEdit1", "13/03/2025" }, { "ASPxDateEdit2", "13/03/2025" }, { "ASPxTimeEditStart", "10:00" }, { "ASPxTimeEditEnd", "12:00" }, { "ASPxMemoObservacoes", "medical" } }, "ButtonSave");
                Assert.Contains(HttpUtility.JavaScriptStringEncode(Resx.TheEmployeesAbsenceHasBeenAdded), browser.Html);

                var day = new DateTime(2025, 3, 13);
                // Absences from the day to the next day, narrowed to the one with this test's
                // reason.
                var absence = dl.GetEmployeeDatePeriodAbsencesAll(employee.IdEmployees.ToString(), day, day.AddDays(1), false).Rows.Cast<DataRow>().Single(r => r["reason"].ToString() == reason.IdReasons.ToString());
                Assert.Equal(new DateTime(2025, 3, 13, 10, 0, 0), Convert.ToDateTime(absence["startDate"]));
                // Two hours: 12:00 minus 10:00.
                Assert.Equal(2, Convert.ToInt32(absence["hours"]));
                // Not yet approved, because approvalAbsencesRequired is True.
                Assert.False(Convert.ToBoolean(absence["approved"]));
                var before = ResumeDay(employee, day);
                // With automaticRecalcData the resume is already recalculated: the day is still a
                // fault and shows an absence awaiting approval.
                Assert.True(Convert.ToBoolean(before["fault"]));
                Assert.True(Convert.ToBoolean(before["hasAbsencesToApprove"]));

                browser.Get("AbsencesVacations/ApproveAbsencesAdmin.aspx");
                // ASPxButton2 lists the pending absences of the employee picked in the tree.
                browser.Post(new Dictionary<string, string> { { "ctl00$MainContent$SelectionTree$ddNodes$TreeDeps$S", employee.IdEmployees.ToString() } }, "ASPxButton2");
                // Exactly one table row must mention the reason name; the approve button's name is
                // taken from that row only.
                var row = Regex.Matches(browser.Html, @"<tr[^>]*>(.*?)</tr>", RegexOptions.Singleline).Cast<Match>().Single(m => m.Value.Contains(reasonName));
                string approve = Regex.Match(row.Value, @"name=""([^""]*ButtonAprovar)""").Groups[1].Value;
                // Posting name.x and name.y is how a browser submits a click on an image input, so
                // this presses that row's ButtonAprovar.
                browser.Post(new Dictionary<string, string> { { approve + ".x", "1" }, { approve + ".y", "1" } });

                // The test expects this single approval from the administrator page to set
                // approved, with numberOfApprovals at 2.
                Assert.True(Convert.ToBoolean(dl.GetAbsence(absence["idAbsences"].ToString()).Rows[0]["approved"]));
                var after = ResumeDay(employee, day);
                // Once approved, the day is no longer a fault but an absence, and nothing is left
                // to approve.
                Assert.False(Convert.ToBoolean(after["fault"]));
                Assert.True(Convert.ToBoolean(after["isOnAbsences"]));
                Assert.False(Convert.ToBoolean(after["hasAbsencesToApprove"]));
            }
            finally { SetParameters(old); }
        }

        [Fact]
        public void Vacations_BookedForTheYear_SkipAHolidayRefuseALockedDayAndCountInTheYearsResume()
        {
            // 22 vacation days a year; the resume of a past year is never calculated, so the year is this one.
            var old = SetParameters(new Dictionary<string, string> { { "vacationsDays", "22" } });
            try
            {
                // The current year is used because the resume of a past year is not calculated.
                int year = DateTime.Now.Year;
                var employee = MovementPanelsTests.NewEmployee();
                var browser = new Browser(portal.BaseUrl);
                portal.SignIn(browser);
                string idSchedule = NewSchedule(browser);
                AttendanceJobsTests.GiveScheduleForMonth(employee, idSchedule, year, 6);

                // A Monday-to-Friday week of June: Wednesday is a holiday, Thursday a closed (locked) day.
                var monday = new DateTime(year, 6, 8);
                while (monday.DayOfWeek != DayOfWeek.Monday) monday = monday.AddDays(1);
                // The Wednesday (monday + 2) becomes a holiday. Month 6 is fixed, which holds
                // because a Monday found from 8 June falls between 8 and 14 June.
                Assert.True(db.AddHolidayDto(new HolidayDto { Date = monday.AddDays(2), Day = monday.AddDays(2).Day, Month = 6, Year = year, Name = Unique("H"), HolidayCity = Oids.idCity }));
                // The Thursday (monday + 3) gets a closed work resume row covering the whole day,
                // which locks that day against changes.
                var locked = new WorkResumeDto { IdEmployee = employee.IdEmployees, IdSchedule = Guid.Parse(idSchedule), Date = monday.AddDays(3), StartOfDay = monday.AddDays(3), EndOfDay = monday.AddDays(4).AddSeconds(-1), Closed = true };
                Assert.True(db.AddWorkResumeDto(locked));

                // Sign in again: holidays and employees are loaded at sign-in. The vacations panel opens from EditVacations' New.
                portal.SignIn(browser);
                browser.Get("Schedules/EditVacations.aspx");
                browser.Post(new Dictionary<string, string>(), "ButtonNew");
                browser.Get("Schedules/PanelAddVacations.aspx");
                // Books Monday to Friday (monday + 4) in one request.
                browser.Post(new Dictionary<string, string> { { "ctl00$MainContent$SelectionTree$ddNodes$TreeDeps$S", employee.IdEmployees.ToString() }, { "ASPxDateEdit1", monday.ToString("dd/MM/yyyy") }, { "ASPxDateEdit2", monday.AddDays(4).ToString("dd/MM/yyyy") }, { "ctl00$MainContent$ASPxComboBoxType", FullDay }, { "ASPxTextBoxDescription", "summer" } }, "ButtonSave");
                // The locked Thursday is reported, but the rest of the week is still booked, as
                // the next lines check.
                Assert.Contains(HttpUtility.JavaScriptStringEncode(Resx.ValidatedDayItIsNotPossibleToMakeChanges), browser.Html);

                // Start dates in [monday, monday + 5), sorted, so the list can be compared in
                // order.
                var booked = dl.getEmployeeVacationsByPeriod(employee.IdEmployees.ToString(), monday, monday.AddDays(5)).Rows.Cast<DataRow>().Select(r => Convert.ToDateTime(r["startDate"]).Date).OrderBy(d => d).ToList();
                // Of five weekdays, Wednesday (holiday) and Thursday (locked) are left out:
                // Monday, Tuesday and Friday remain.
                Assert.Equal(new[] { monday, monday.AddDays(1), monday.AddDays(4) }, booked);

                var resume = dl.GetEmployeeYearVacationsResume(employee.IdEmployees.ToString(), year).Rows.Cast<DataRow>().Single();
                // total is the vacationsDays parameter set above, and used counts the three booked
                // days.
                Assert.Equal(22, Convert.ToDouble(resume["total"]));
                Assert.Equal(3, Convert.ToDouble(resume["used"]));

                // The yearly calendar (Vacations): Consult shows the three days, a Save that leaves them marked keeps them booked.
                browser.Get("AbsencesVacations/Vacations.aspx");
                // This page takes the employee through the tree's F field, not S as the other
                // pages do.
                browser.Post(new Dictionary<string, string> { { "ctl00$MainContent$SelectionTree$ddNodes$TreeDeps$F", employee.IdEmployees.ToString() } }, "ASPxButtonConsult");
                // The June text box holds one comma-separated entry per day of the month; entry
                // d.Day - 1 belongs to day d.
                string june = System.Text.RegularExpressions.Regex.Match(browser.Html, "name=\"[^\"]*ASPxTextBoxMonth6Vacations\"[^>]*value=\"([^\"]*)\"").Groups[1].Value;
                // A Save that posts no changes.
                browser.Post(new Dictionary<string, string>(), "ButtonSave");
                // The booked dates must be the same after the Save as before it.
                Assert.Equal(booked, dl.getEmployeeVacationsByPeriod(employee.IdEmployees.ToString(), monday, monday.AddDays(5)).Rows.Cast<DataRow>().Select(r => Convert.ToDateTime(r["startDate"]).Date).OrderBy(d => d).ToList());
                // For a Monday on 9 June the entries at indexes 8, 9 and 12 are checked, and each
                // must be "2".
                Assert.Equal(new[] { "2", "2", "2" }, booked.Select(d => june.Split(',')[d.Day - 1]));
            }
            finally { SetParameters(old); }
        }

        /// <summary>A new employee given a schedule for the whole of this year's month, and the browser signed in; the month's first Tuesday from the 8th on.</summary>
        DateTime TuesdayOfAScheduledMonth(int month, out EmployeeDto employee, out Browser browser)
        {
            int year = DateTime.Now.Year;
            employee = MovementPanelsTests.NewEmployee();
            browser = new Browser(portal.BaseUrl);
            portal.SignIn(browser);
            AttendanceJobsTests.GiveScheduleForMonth(employee, NewSchedule(browser), year, month);
            // The first Tuesday from the 8th falls between the 8th and the 14th, so the days
            // before and after it used by the tests stay in the same month.
            var tuesday = new DateTime(year, month, 8);
            while (tuesday.DayOfWeek != DayOfWeek.Tuesday) tuesday = tuesday.AddDays(1);
            return tuesday;
        }

        [Fact]
        public void Vacations_ADayAlreadyBookedOrAbsentIsRefused_AndABookedDayCanStillBeEdited()
        {
            var old = SetParameters(new Dictionary<string, string> { { "vacationsDays", "22" } });
            try
            {
                // July of this year, with the employee and browser made by the helper.
                var tuesday = TuesdayOfAScheduledMonth(7, out var employee, out var browser);
                var reason = new ReasonDto { Name = Unique("Consulta ") };
                // reason.IdReasons is read after AddReasonDto, so the add is expected to fill it
                // in.
                Assert.True(db.AddReasonDto(reason));
                // An approved whole-day absence (09:00-18:00) on the Wednesday after the Tuesday,
                // written straight to the database.
                Assert.True(db.AddAbsenceDto(new AbsenceDto { IdEmployees = employee.IdEmployees, Reason = reason.IdReasons, StartDate = tuesday.AddDays(1).AddHours(9), EndDate = tuesday.AddDays(1).AddHours(18), NumberDays = 1, Approved = true, DateOfProccess = DateTime.Now }));

                // The same day booked twice, then a day with an absence: one vacation row, for the first booking only.
                portal.SignIn(browser);
                // The first booking expects no refusal; the repeat of the same Tuesday expects the
                // already-booked message; the Wednesday expects the faults message. Each message
                // is followed by a space and the employee number.
                foreach (var (day, refusal) in new[] { (tuesday, ""), (tuesday, Resx.ThereAreAlreadyHolidaysInThisTimePeriodForTheEmployeeNumber), (tuesday.AddDays(1), Resx.ThereAreFaultsInThisTimePeriodForTheEmployeeNumber) })
                {
                    // Each booking opens the panel afresh through EditVacations' New, as a user
                    // would.
                    browser.Get("Schedules/EditVacations.aspx");
                    browser.Post(new Dictionary<string, string>(), "ButtonNew");
                    browser.Get("Schedules/PanelAddVacations.aspx");
                    browser.Post(new Dictionary<string, string> { { "ctl00$MainContent$SelectionTree$ddNodes$TreeDeps$S", employee.IdEmployees.ToString() }, { "ASPxDateEdit1", day.ToString("dd/MM/yyyy") }, { "ASPxDateEdit2", day.ToString("dd/MM/yyyy") }, { "ctl00$MainContent$ASPxComboBoxType", FullDay } }, "ButtonSave");
                    if (refusal != "") Assert.Contains(HttpUtility.JavaScriptStringEncode(refusal + " " + employee.Number), browser.Html);
                }
                // The window Monday to Friday (tuesday - 1 to tuesday + 3) must hold a single
                // vacation row, so neither refused booking stored anything.
                var vacation = dl.getEmployeeVacationsByPeriod(employee.IdEmployees.ToString(), tuesday.AddDays(-1), tuesday.AddDays(3)).Rows.Cast<DataRow>().Single();
                Assert.Equal(tuesday, Convert.ToDateTime(vacation["startDate"]));

                // Its edit (EditVacations' Edit) keeps the day and takes the new description.
                var page = ImportFileTests.NewPage<PanelAddVacations>(ImportFileTests.SignedInLogic(cs));
                // Setting idVacationsTreatment to the existing row's id makes ButtonAdd_Click
                // answer with the update message, as the assertion below expects.
                page.idVacationsTreatment = vacation["idVacations"].ToString();
                ImportFileTests.SelectInTree(page, employee);
                ImportFileTests.Field<DevExpress.Web.ASPxDateEdit>(page, "ASPxDateEdit1").Date = tuesday;
                ImportFileTests.Field<DevExpress.Web.ASPxDateEdit>(page, "ASPxDateEdit2").Date = tuesday;
                ImportFileTests.Field<DevExpress.Web.ASPxTextBox>(page, "ASPxTextBoxDescription").Text = "moved";
                ImportFileTests.Click(page, "ButtonAdd_Click");
                Assert.Contains(HttpUtility.JavaScriptStringEncode(Resx.HaveBeenUpdatedSuccesfully), ImportFileTests.Toast(page));
                // Still one row on that day, now with the new description.
                Assert.Equal("moved", dl.getEmployeeVacationsByPeriod(employee.IdEmployees.ToString(), tuesday, tuesday).Rows.Cast<DataRow>().Single()["description"].ToString());
            }
            finally { SetParameters(old); }
        }

        [Fact]
        public void Vacations_OneDayBookedTwiceThroughSaveNewVacations_IsRefusedTheSecondTime()
        {
            var old = SetParameters(new Dictionary<string, string> { { "vacationsDays", "22" } });
            try
            {
                // September of this year; the booking goes straight through the logic layer, with
                // no form.
                var tuesday = TuesdayOfAScheduledMonth(9, out var employee, out var browser);

                // As PanelVacationsCreate books it: a whole day, start and end the same date. The same day again overlaps (-1).
                var logic = ImportFileTests.SignedInLogic(cs);
                string id = employee.IdEmployees.ToString();
                // The first call for the day returns 1.
                Assert.Equal(1, logic.Core.SaveNewVacations("-1", id, "", tuesday, tuesday, "Create"));
                Assert.Equal(-1, logic.Core.SaveNewVacations("-1", id, "", tuesday, tuesday, "Create"));
                // The refused second call must leave exactly one row for the day.
                Assert.Single(dl.getEmployeeVacationsByPeriod(id, tuesday, tuesday).Rows);
            }
            finally { SetParameters(old); }
        }
    }
}
