/*
 * Tests the sequential-scale pages in-process, with no browser involved. Each test builds a page
 * object through the ImportFileTests helpers with a signed-in Logic, sets its private controls and
 * fields by reflection, and calls its handlers directly. Results are read from the page's toast
 * text and from DataLayer queries. BuildSequence saves a new rotation of schedules and returns its
 * id, OpenSequence reloads a stored rotation into the page's day table, and ApplySequence writes a
 * rotation into a monthly scale over a period. Schedules and scales are created before
 * SignedInLogic is called. VacationApprovalJobsTests instead goes through the running portal to
 * approve vacations an employee has requested.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.SessionState;
using DevExpress.Web;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using Xunit;

namespace TimeTrack.Tests
{
    /// <summary>
    /// A sequential (rotating) scale built in AddSequentialScales and applied to a monthly scale in
    /// ApplySequentialScales. Both pages sit behind the scales licence module, which reads as not
    /// licensed, so they are tried from behind the check: the page class in a request whose session
    /// holds the administrator's logic, with the controls its view gives it, and its buttons'
    /// handlers called on the test database.
    /// </summary>
    [Collection("Database")]
    public class ScalesJobsTests
    {
        /// <summary>
        /// DTO data layer from the Database fixture, used to add schedules, profiles and employees.
        /// </summary>
        readonly DataLayer.DataLayerDtos db;
        /// <summary>
        /// A plain DataLayer on the fixture's connection string supplies the row-level reads used
        /// to check the pages' work: sequences, their elements, monthly-scale days and employee
        /// days.
        /// </summary>
        readonly DataLayer.DataLayer dl = new DataLayer.DataLayer("", "", DatabaseFixture.ConnectionString, false);
        /// <summary>
        /// The idSchedules text expected on monthly-scale days that the rotation leaves untouched
        /// in the cyclic test; it is compared as a string.
        /// </summary>
        const string NoSchedule = "0c4ee874-5dfc-4f9d-8b8f-be71e65fb8af";

        public ScalesJobsTests(DatabaseFixture fixture) { db = fixture.Database; }

        /// <summary>
        /// Adds eight hex characters of a new GUID to the prefix, so names and codes do not clash
        /// between runs or tests.
        /// </summary>
        static string Unique(string prefix) => prefix + Guid.NewGuid().ToString("N").Substring(0, 8);

        /// <summary>
        /// Hours are stored as offsets from 1 January 1900, so only the hour of day counts.
        /// NewSchedule(23, 7) stores an exit hour earlier than its entry hour. Minimum work hours
        /// (8) and the day-change hour (04:00) are the same for every schedule made here.
        /// </summary>
        ScheduleDto NewSchedule(int entry, int exit)
        {
            var day = new DateTime(1900, 1, 1);
            var schedule = new ScheduleDto { Name = Unique("Seq "), Code = Unique("Q"), Enabled = true, AvailableToAllDepartments = true, EntryHour = day.AddHours(entry), ExitHour = day.AddHours(exit), MinWorkHours = day.AddHours(8), HourToChangeDay = day.AddHours(4) };
            Assert.True(db.AddScheduleDto(schedule));
            return schedule;
        }

        /// <summary>AddSequentialScales: the days, each given its schedule in the grid, saved as a new sequence.</summary>
        string BuildSequence(Logic logic, string code, params ScheduleDto[] days)
        {
            // With "-1" in the private idSchedule field, the page saves a new sequence; the tests
            // then expect the "added" toast. A real id leads to the "changed" toast.
            var page = ImportFileTests.NewPage<SequentialScales_AddSequentialScales>(logic);
            typeof(SequentialScales_AddSequentialScales).GetField("idSchedule", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(page, "-1");
            // The day table as LoadInitialData makes it on the first visit.
            page.sequence = new DataTable();
            page.sequence.Columns.Add("id", typeof(int));
            page.sequence.Columns.Add("idSchedule", typeof(Guid));
            page.sequence.Columns.Add("minWorkHours", typeof(DateTime));
            page.sequence.Columns.Add("entryHour", typeof(DateTime));
            page.sequence.Columns.Add("exitHour", typeof(DateTime));
            // Setting the day-count spinner and running its ValueChanged handler makes the page
            // add one row per day to sequence, checked just after.
            var form = (ASPxSpinEdit)typeof(SequentialScales_AddSequentialScales).GetField("ASPxSpinEditNumberDays", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(page);
            form.Value = days.Length;
            ImportFileTests.Click(page, "ASPxSpinEditNumberDays_ValueChanged");
            Assert.Equal(days.Length, page.sequence.Rows.Count);
            for (int i = 0; i < days.Length; i++)
            {
                // Each row, keyed by its 1-based id, is given its schedule through the grid's
                // RowUpdating handler. The schedule id is sent as text among the new values and
                // the old values are left empty.
                var e = new DevExpress.Web.Data.ASPxDataUpdatingEventArgs(new OrderedDictionary { { "id", i + 1 } }, new OrderedDictionary(), new OrderedDictionary { { "idSchedule", days[i].IdSchedules.ToString() } });
                ImportFileTests.Call(page, "ASPxGridViewSequentialScales_RowUpdating", page, e);
            }
            // Whatever their names, these two boxes carry the sequence's code and its description;
            // the code is searched for again after the save.
            ImportFileTests.Field<ASPxTextBox>(page, "ASPxTextBoxBreakStart").Text = code;
            ImportFileTests.Field<ASPxTextBox>(page, "ASPxTextBoxBreakEnd").Text = "Rotation " + code;
            ImportFileTests.Field<ASPxCheckBox>(page, "ASPxCheckBoxAtive").Checked = true;
            ImportFileTests.Click(page, "ButtonNew_Click");
            // Toast text is compared JavaScript-string-encoded, the form the page stores it in.
            Assert.Contains(HttpUtility.JavaScriptStringEncode(Resx.ScaleSequentialAddedSuccessfully), ImportFileTests.Toast(page));
            // Finds the new sequence's id by its unique code; Single fails the test if that code
            // was saved twice or not at all.
            return dl.GetAllScheduleSequence().Rows.Cast<DataRow>().Single(r => r["code"].ToString() == code)["idScheduleSequence"].ToString();
        }

        /// <summary>AddSequentialScales opened on a stored sequence (idScheduleSequence), its days read into the grid.</summary>
        SequentialScales_AddSequentialScales OpenSequence(Logic logic, string idSequence)
        {
            var page = ImportFileTests.NewPage<SequentialScales_AddSequentialScales>(logic);
            typeof(SequentialScales_AddSequentialScales).GetField("idSchedule", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(page, idSequence);
            // The grid is keyed by the table's id column, the same key the delete test passes to
            // RowDeleting.
            ImportFileTests.Field<ASPxGridView>(page, "ASPxGridViewSequentialScales").KeyFieldName = "id";
            page.sequence = new DataTable();
            page.sequence.Columns.Add("id", typeof(int));
            page.sequence.Columns.Add("idSchedule", typeof(Guid));
            page.sequence.Columns.Add("minWorkHours", typeof(DateTime));
            page.sequence.Columns.Add("entryHour", typeof(DateTime));
            page.sequence.Columns.Add("exitHour", typeof(DateTime));
            // BindDetails fills the day table from the stored sequence whose id is passed.
            ImportFileTests.Call(page, "BindDetails", idSequence);
            return page;
        }

        /// <summary>ApplySequentialScales: the sequence chosen, then applied to the monthly scale over the period on the given weekdays.</summary>
        SequentialScales_ApplySequentialScales ApplySequence(Logic logic, string idSequence, ProfileDto scale, DateTime start, DateTime end, int startPosition, bool cyclic, params string[] weekdays)
        {
            var page = ImportFileTests.NewPage<SequentialScales_ApplySequentialScales>(logic);
            // The weekday list in the drop-down's window template, as the view holds it.
            var days = new ASPxListBox { ID = "listBoxDaysToRepeat" };
            // The list box sits inside the drop-down's window template, so it is added through a
            // CompiledTemplateBuilder where LoadAllAuxiliarItems can find and fill it.
            ImportFileTests.Field<ASPxDropDownEdit>(page, "ASPxDropDownEditDaysToRepeat").DropDownWindowTemplate = new System.Web.UI.CompiledTemplateBuilder(container => container.Controls.Add(days));
            ImportFileTests.Call(page, "LoadAllAuxiliarItems");
            // Eight items are expected. Only items whose text equals one of the passed Resx
            // weekday names are selected, so passing no weekdays leaves none selected.
            Assert.Equal(8, days.Items.Count);
            foreach (ListEditItem item in days.Items)
                item.Selected = weekdays.Contains(item.Text);

            var sequences = ImportFileTests.Field<ASPxComboBox>(page, "ASPxComboBox1");
            sequences.Value = idSequence;
            // The sequence is chosen and its change handler run before the start position is
            // picked; startPosition is 1-based, so 2 selects index 1.
            ImportFileTests.Click(page, "ASPxComboBox1_SelectedIndexChanged");
            ImportFileTests.Field<ASPxComboBox>(page, "ASPxComboBoxNumber").SelectedIndex = startPosition - 1;
            ImportFileTests.Field<ASPxComboBox>(page, "ASPxComboBoxScale").Value = scale.IdProfile.ToString();
            ImportFileTests.Field<ASPxCheckBox>(page, "ASPxCheckBoxSequence").Checked = cyclic;
            ImportFileTests.Field<ASPxDateEdit>(page, "ASPxDateEdit1").Date = start;
            ImportFileTests.Field<ASPxDateEdit>(page, "ASPxDateEdit2").Date = end;
            // Button2_Click runs the apply; the caller reads the outcome or the refusal from the
            // page's toast.
            ImportFileTests.Click(page, "Button2_Click");
            return page;
        }

        [Fact]
        public void SequentialScale_BuiltAndAppliedCyclically_GivesTheScalesEmployeeTheRotationOverThePeriod()
        {
            // Three schedules with hours 07–15, 15–23 and 23–07, used in that order as sequence
            // days 1, 2 and 3.
            var early = NewSchedule(7, 15);
            var late = NewSchedule(15, 23);
            var night = NewSchedule(23, 7);
            // A monthly scale (profile) with an employee on it for March 2026.
            var scale = new ProfileDto { Name = Unique("Scale "), Enabled = true, AvailableToAllDepartments = true };
            Assert.True(db.AddProfileDto(scale));
            var employee = new EmployeeDto { Name = Unique("E"), Number = new Random().Next(100000, 999999), IdDepartment = Oids.idDepartment, City = Oids.idCity, Enable = true };
            Assert.True(db.AddEmployeeDto(employee));
            // addEmployeeProfile returns 0 here, which puts the employee on the scale for the
            // whole of March 2026.
            Assert.Equal(0, dl.addEmployeeProfile(employee.IdEmployees.ToString(), scale.IdProfile.ToString(), new DateTime(2026, 3, 1), new DateTime(2026, 3, 31, 23, 59, 59)));
            // Signed in after the schedules and the scale exist: they are loaded at sign-in.
            var logic = ImportFileTests.SignedInLogic(details: true);

            string code = Unique("R");
            string idSequence = BuildSequence(logic, code, early, late, night);
            var elements = dl.GetAllSSElementFromScheduleSequence(idSequence).Rows.Cast<DataRow>().ToList();
            // Elements are numbered 1 to 3 in the order the days were given, each holding its
            // schedule.
            Assert.Equal(new[] { 1, 2, 3 }, elements.Select(r => Convert.ToInt32(r["number"])));
            Assert.Equal(new[] { early.IdSchedules, late.IdSchedules, night.IdSchedules }.Select(g => g.ToString()), elements.Select(r => r["idSchedule"].ToString()));

            // Monday 2 to Sunday 15 March 2026, weekdays only, starting at the sequence's second day.
            var page = ApplySequence(logic, idSequence, scale, new DateTime(2026, 3, 2), new DateTime(2026, 3, 15), 2, true, Resx.Monday, Resx.Tuesday, Resx.Wednesday, Resx.Thursday, Resx.Friday);
            Assert.Contains(HttpUtility.JavaScriptStringEncode(Resx.WereUpdated + " 10 " + Resx.MonthlyDaysScaleSet), ImportFileTests.Toast(page));

            // Starting at position 2 turns the order into late, night, early. n advances only on
            // applied days, so weekends use up no position: 2 March late, 3 night, 4 early, 5
            // late, 6 night, 9 early.
            var rotation = new[] { late, night, early };
            int n = 0;
            // The check runs from 1 to 16 March, so the days just outside the period, like the
            // weekends inside it, must still read NoSchedule.
            for (var day = new DateTime(2026, 3, 1); day <= new DateTime(2026, 3, 16); day = day.AddDays(1))
            {
                string planned = dl.GetProfileIdScheduleAndIdMonthScheduleFromDate(scale.IdProfile.ToString(), day).Rows[0]["idSchedules"].ToString();
                bool applied = day >= new DateTime(2026, 3, 2) && day <= new DateTime(2026, 3, 15) && day.DayOfWeek != DayOfWeek.Saturday && day.DayOfWeek != DayOfWeek.Sunday;
                Assert.Equal(applied ? rotation[n++ % 3].IdSchedules.ToString() : NoSchedule, planned);
                var employeeDay = dl.GetEmployeeScheduleFromDate(employee.IdEmployees.ToString(), day);
                // On every checked day the employee's schedule equals the scale's planned one, so
                // the apply reaches the employees on the scale.
                Assert.Equal(planned, employeeDay.Rows[0]["idSchedules"].ToString());
            }
        }

        // A day deleted in the grid of a stored sequence, then saved, leaves the sequence's day count and its days in step.
        [Fact]
        public void SequentialScale_DayDeletedAndSaved_KeepsTheDayCountOfItsDays()
        {
            var a = NewSchedule(6, 14);
            var b = NewSchedule(14, 22);
            var c = NewSchedule(22, 6);
            var logic = ImportFileTests.SignedInLogic(details: true);
            string idSequence = BuildSequence(logic, Unique("R"), a, b, c);

            var page = OpenSequence(logic, idSequence);
            Assert.Equal(3, page.sequence.Rows.Count);
            var delete = new DevExpress.Web.Data.ASPxDataDeletingEventArgs();
            // Deletes the middle day, id 2, which holds schedule b.
            delete.Keys["id"] = 2;
            ImportFileTests.Call(page, "ASPxGridViewSequentialScales_RowDeleting", page, delete);
            // Saving a page opened on a stored id changes that sequence, as the "changed" toast
            // shows, instead of adding a new one.
            ImportFileTests.Click(page, "ButtonNew_Click");
            Assert.Contains(HttpUtility.JavaScriptStringEncode(Resx.CaleSequentialChangedSuccessfully), ImportFileTests.Toast(page));

            // numberDays drops to 2, and the remaining elements are renumbered 1 and 2 and keep a,
            // then c.
            Assert.Equal(2, Convert.ToInt32(dl.GetScheduleSequence(idSequence).Rows[0]["numberDays"]));
            var elements = dl.GetAllSSElementFromScheduleSequence(idSequence).Rows.Cast<DataRow>().ToList();
            Assert.Equal(new[] { 1, 2 }, elements.Select(r => Convert.ToInt32(r["number"])));
            Assert.Equal(new[] { a.IdSchedules, c.IdSchedules }.Select(g => g.ToString()), elements.Select(r => r["idSchedule"].ToString()));
            // Opened again, it shows its two days instead of the mismatch error and an empty form.
            Assert.Equal(new[] { a.IdSchedules, c.IdSchedules }, OpenSequence(logic, idSequence).sequence.Rows.Cast<DataRow>().Select(r => (Guid)r["idSchedule"]));
        }

        [Fact]
        public void SequentialScale_RulesOfBuildingAndApplying()
        {
            var a = NewSchedule(8, 16);
            var b = NewSchedule(16, 24);
            var scale = new ProfileDto { Name = Unique("Scale "), Enabled = true, AvailableToAllDepartments = true };
            Assert.True(db.AddProfileDto(scale));
            var logic = ImportFileTests.SignedInLogic(details: true);
            string code = Unique("R");
            string idSequence = BuildSequence(logic, code, a, b);

            // A second sequence may not take an existing code.
            var again = ImportFileTests.NewPage<SequentialScales_AddSequentialScales>(logic);
            // A fresh page for a new sequence, given the existing code and a day count but no grid
            // rows; the duplicate code alone is expected to be refused.
            typeof(SequentialScales_AddSequentialScales).GetField("idSchedule", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(again, "-1");
            ImportFileTests.Field<ASPxTextBox>(again, "ASPxTextBoxBreakStart").Text = code;
            ImportFileTests.Field<ASPxTextBox>(again, "ASPxTextBoxBreakEnd").Text = "other";
            ImportFileTests.Field<ASPxSpinEdit>(again, "ASPxSpinEditNumberDays").Value = 2;
            ImportFileTests.Click(again, "ButtonNew_Click");
            Assert.Contains(HttpUtility.JavaScriptStringEncode(Resx.TheFieldCodeCantBeEqualToAnExistingOne), ImportFileTests.Toast(again));
            // Only the first sequence with that code exists after the refusal.
            Assert.Single(dl.GetAllScheduleSequence().Rows.Cast<DataRow>().Where(r => r["code"].ToString() == code));

            // Without the cyclic option a 2-day sequence can't cover 3 days.
            var everyDay = new[] { Resx.Sunday, Resx.Monday, Resx.Tuesday, Resx.Wednesday, Resx.Thursday, Resx.Friday, Resx.Saturday };
            // 1 to 3 April is three days for a two-day sequence, and with cyclic false the apply
            // is refused.
            var page = ApplySequence(logic, idSequence, scale, new DateTime(2026, 4, 1), new DateTime(2026, 4, 3), 1, false, everyDay);
            Assert.Contains(HttpUtility.JavaScriptStringEncode(Resx.TheNumberOfDaysToImplementTheSequenceIsLessThanTheNumberOfDaysAvailableInTheSequencePleaseSelectTheOptionCyclicSequence), ImportFileTests.Toast(page));
            // No weekday chosen, and a period ending before it starts, are refused.
            page = ApplySequence(logic, idSequence, scale, new DateTime(2026, 4, 1), new DateTime(2026, 4, 2), 1, true);
            Assert.Contains(HttpUtility.JavaScriptStringEncode(Resx.YouMustSelectAtLeastOneDayAWeekWhereThePlanWillBeApplied), ImportFileTests.Toast(page));
            page = ApplySequence(logic, idSequence, scale, new DateTime(2026, 4, 2), new DateTime(2026, 4, 1), 1, true, everyDay);
            Assert.Contains(HttpUtility.JavaScriptStringEncode(Resx.TheBeginDateHasToBeHigherThanTheEndDate), ImportFileTests.Toast(page));
            // None of the three refusals wrote anything: 1 April on this scale still reads "0".
            Assert.Equal("0", dl.GetProfileIdScheduleAndIdMonthScheduleFromDate(scale.IdProfile.ToString(), new DateTime(2026, 4, 1)).Rows[0]["idSchedules"].ToString());

            // Applied twice, days already on the sequence's schedule count as set but aren't written again.
            ApplySequence(logic, idSequence, scale, new DateTime(2026, 4, 1), new DateTime(2026, 4, 2), 1, false, everyDay);
            page = ApplySequence(logic, idSequence, scale, new DateTime(2026, 4, 1), new DateTime(2026, 4, 2), 1, false, everyDay);
            Assert.Contains(HttpUtility.JavaScriptStringEncode(Resx.WereUpdated + " 2 " + Resx.MonthlyDaysScaleSet), ImportFileTests.Toast(page));
            Assert.Equal(a.IdSchedules.ToString(), dl.GetProfileIdScheduleAndIdMonthScheduleFromDate(scale.IdProfile.ToString(), new DateTime(2026, 4, 1)).Rows[0]["idSchedules"].ToString());
            Assert.Equal(b.IdSchedules.ToString(), dl.GetProfileIdScheduleAndIdMonthScheduleFromDate(scale.IdProfile.ToString(), new DateTime(2026, 4, 2)).Rows[0]["idSchedules"].ToString());
        }
    }

    /// <summary>
    /// Vacations an employee asked for, approved for the year by the administrator in AprovVac,
    /// and the approval seen in that year's resume.
    /// </summary>
    [Collection("portal")]
    public class VacationApprovalJobsTests
    {
        readonly PortalFixture portal;
        public VacationApprovalJobsTests(PortalFixture portal) { this.portal = portal; }

        /// <summary>
        /// Built once on the portal's connection, so the rows they write are the ones the running
        /// portal reads.
        /// </summary>
        static readonly string cs = PortalFixture.Connection;
        static readonly DataLayer.DataLayerDtos db = new DataLayer.DataLayerDtos(cs, "");
        static readonly DataLayer.DataLayer dl = new DataLayer.DataLayer("", "", cs, false);
        const string FullDay = "146ed7d9-3108-4b71-a3e1-7cef7698e43a";
        const string Tree = "ctl00$MainContent$SelectionTree$ddNodes$TreeDeps$S";

        static string Unique(string prefix) => prefix + Guid.NewGuid().ToString("N").Substring(0, 8);

        /// <summary>The resume row of the employee in AprovVac's grid.</summary>
        static string Row(Browser browser, EmployeeDto employee) =>
            Regex.Matches(browser.Html.Substring(browser.Html.IndexOf("ASPxGridView1")), @"<tr[^>]*>(.*?)</tr>", RegexOptions.Singleline).Cast<Match>().Single(m => m.Value.Contains(employee.Name)).Value;

        [Fact]
        public void Vacations_AskedByTheEmployee_ApprovedForTheYearInAprovVac_ShowApprovedInTheYearsResume()
        {
            // The booked days fall on 3 and 4 August of the current year, the year whose resume is
            // checked.
            int year = DateTime.Now.Year;
            // No page of the first commit makes an employee: the data layer does, before the sign-in loads the tree.
            var employee = MovementPanelsTests.NewEmployee();
            // Two days asked for, waiting for approval, as the employee's own booking in Vacations.aspx stores them.
            var ids = new List<string>();
            foreach (var day in new[] { new DateTime(year, 8, 3), new DateTime(year, 8, 4) })
            {
                string idVacations = "";
                // Each day runs from midnight to 23:59 (the next day minus one minute) and counts
                // as 1 day. addEmployeeVacations returns 0 and fills idVacations through its ref
                // parameter.
                Assert.Equal(0, dl.addEmployeeVacations(employee.IdEmployees.ToString(), day, day.AddDays(1).AddMinutes(-1), 1, " ", false, FullDay, ref idVacations, true));
                ids.Add(idVacations);
            }

            var browser = new Browser(portal.BaseUrl);
            portal.SignIn(browser);
            browser.Get("AbsencesVacations/AprovVac.aspx");
            // Recalculate builds the year's resume: both days booked, none approved yet.
            browser.Post(new Dictionary<string, string> { { Tree, employee.IdEmployees.ToString() } }, "ASPxButtonRecalc");
            string row = Row(browser, employee);
            // Before approval the row shows 2 booked days and offers only the approve button.
            Assert.Contains("<td>2</td>", row);
            Assert.Matches(@"name=""[^""]*ImageButtonApp""", row);
            Assert.DoesNotMatch(@"name=""[^""]*ImageButtonNotApp""", row);
            // The administrator's queue holds exactly these two requests, compared as sorted id
            // text.
            Assert.Equal(ids.OrderBy(x => x), dl.GetVacationsToApproveAdmin(employee.IdEmployees.ToString()).Rows.Cast<DataRow>().Select(r => r["idVacations"].ToString()).OrderBy(x => x));

            string approve = Regex.Match(row, @"name=""([^""]*ImageButtonApp)""").Groups[1].Value;
            // The approve control is an image button, so posting its name with .x and .y click
            // coordinates presses it, as a browser would.
            browser.Post(new Dictionary<string, string> { { approve + ".x", "1" }, { approve + ".y", "1" } });

            Assert.Empty(dl.GetVacationsToApproveAdmin(employee.IdEmployees.ToString()).Rows);
            var booked = dl.GetEmployeeAllVacationsYear(employee.IdEmployees.ToString(), year).Rows.Cast<DataRow>().ToList();
            Assert.Equal(2, booked.Count);
            // Both approved and approvedBySuperior are set on each of the two rows.
            Assert.All(booked, r => { Assert.True(Convert.ToBoolean(r["approved"])); Assert.True(Convert.ToBoolean(r["approvedBySuperior"])); });
            // The page returned by the approve post now shows the un-approve button in place of
            // the approve one.
            row = Row(browser, employee);
            Assert.DoesNotMatch(@"name=""[^""]*ImageButtonApp""", row);
            Assert.Matches(@"name=""[^""]*ImageButtonNotApp""", row);
            var resume = dl.GetEmployeeYearVacationsResume(employee.IdEmployees.ToString(), year).Rows.Cast<DataRow>().Single();
            // The year's resume counts both approved days as used.
            Assert.Equal(2, Convert.ToDouble(resume["used"]));
        }
    }
}
