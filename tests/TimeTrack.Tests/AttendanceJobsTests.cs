/*
 * Runs attendance pages in the live portal as the administrator and checks the stored results
 * through db and dl on the portal's connection. The helpers build the usual setup in order.
 * NewSchedule saves a 09:00-18:00 daily plan with a break, and GiveScheduleForMonth puts an
 * employee on it for a whole month. AddClocking posts single clockings, and WorkResumeOfDay
 * recalculates a day so its work-resume row exists before the tests read it. The second class runs
 * the expense-list query on the test database and checks how an expense's approvals are joined
 * into one text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using DataLayer;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using Xunit;

namespace TimeTrack.Tests
{
    /// <summary>
    /// The remaining attendance jobs through the running portal as the administrator: the day's work
    /// resume with a schedule's rules, a data-change request approved, an expense made and approved,
    /// overtime summarised for a period, and the hour bank from behind its module check.
    /// </summary>
    [Collection("portal")]
    public class AttendanceJobsTests
    {
        /// <summary>
        /// Clocking-type ids posted as the type of an entry clocking (this one) and an exit
        /// clocking (the next).
        /// </summary>
        const string EntryWork = "47dbbf47-5a16-4c7b-85eb-f85f88e83cce";
        const string ExitWork = "15fdeb65-f005-4af2-bce3-b65007b2044a";
        /// <summary>
        /// Posted name of the selection tree's field. The employee id is its value, which ticks
        /// that employee in the tree.
        /// </summary>
        const string Tree = "ctl00$MainContent$SelectionTree$ddNodes$TreeDeps$S";
        /// <summary>
        /// The F variant of the same tree field, which ExpenseDetails reads for its single
        /// employee.
        /// </summary>
        const string TreeOne = "ctl00$MainContent$SelectionTree$ddNodes$TreeDeps$F";

        static readonly string connection = PortalFixture.Connection;
        static readonly DataLayerDtos db = new DataLayerDtos(connection, "");
        static readonly DataLayer.DataLayer dl = new DataLayer.DataLayer("", "", connection, false);

        readonly PortalFixture portal;
        public AttendanceJobsTests(PortalFixture portal) { this.portal = portal; }

        /// <summary>
        /// Collects each &lt;select&gt;'s currently selected option, so a save post can resend the
        /// drop-down choices the page already holds. A select with no selected option is left out.
        /// When two selects share a name, the later one wins.
        /// </summary>
        static Dictionary<string, string> Selects(string html)
        {
            var values = new Dictionary<string, string>();
            foreach (Match m in Regex.Matches(html, @"<select name=""([^""]*)""[^>]*>(.*?)</select>", RegexOptions.Singleline))
            {
                // Only matches when value comes right before selected="selected" in the option
                // tag.
                var selected = Regex.Match(m.Groups[2].Value, @"<option value=""([^""]*)"" selected=""selected""");
                if (selected.Success) values[m.Groups[1].Value] = selected.Groups[1].Value;
            }
            return values;
        }

        // ScheduleDetails: a daily plan 09:00-18:00 of 8 hours with a 12:30-13:30 break added in its grid, saved.
        internal static string NewSchedule(Browser browser)
        {
            string name = "S" + Guid.NewGuid().ToString("N").Substring(0, 8);
            browser.Get("Schedules/ScheduleDetails.aspx");
            // Opens a new row in the break grid. The next post fills its editors by column order
            // and ends with Update.
            browser.Post(new Dictionary<string, string> { { "__EVENTARGUMENT", "New" } }, "ASPxGridView1");
            // E1 and E2 are the break's start and end, E3 (under its full control name) is a type
            // id, E4 is the 01:00 duration, and E6 is set to true.
            browser.Post(new Dictionary<string, string> { { "ASPxGridView1$E1", "12:30" }, { "ASPxGridView1$E2", "13:30" }, { "ctl00$MainContent$ASPxGridView1$E3", "33301574-6f4b-474d-a747-8fbfe5aa3e48" }, { "ASPxGridView1$E4", "01:00" }, { "ASPxGridView1$E6", "true" }, { "__EVENTARGUMENT", "Update" } }, "ASPxGridView1");
            // The break row must be in the grid before the plan is saved.
            Assert.Contains("12:30", browser.Html);
            // The page's current drop-down choices come first. The plan's own fields below then
            // overwrite any that share a name.
            var fields = Selects(browser.Html);
            foreach (var f in new Dictionary<string, string> { { "ASPxTextBoxName", name }, { "ASPxTimeEditWorkHours", "08:00" }, { "ASPxTimeEditEntryHour", "09:00" }, { "ASPxTimeEditExitHour", "18:00" }, { "ASPxCheckBoxAtive", "true" }, { "ASPxCheckBoxAvailableToAll", "true" } })
                fields[f.Key] = f.Value;
            browser.Post(fields, "ButtonSave");
            // Compared in JavaScriptStringEncode form because the message is expected inside a
            // script string, where characters such as quotes appear escaped.
            Assert.Contains(HttpUtility.JavaScriptStringEncode(Resx.DailyPlanSuccessfullyAdded), browser.Html);
            // The new plan's id is looked up by its unique name.
            return dl.GetScheduleByName(name).Rows[0]["idSchedules"].ToString();
        }

        // The month plan as ApplySequentialScales writes it: every day of the month on the schedule.
        internal static void GiveScheduleForMonth(EmployeeDto employee, string idSchedule, int year, int month)
        {
            var profile = new ProfileDto { Name = "M" + Guid.NewGuid().ToString("N").Substring(0, 8), Enabled = true, AvailableToAllDepartments = true };
            Assert.True(db.AddProfileDto(profile));
            // 31 copies of the id, one for each day slot from 1 to 31. All 31 are passed even for
            // a shorter month.
            var d = Enumerable.Repeat(idSchedule, 31).ToArray();
            // Stores the month plan from one schedule id per day and returns the new month plan's
            // id.
            string idMonth = dl.addMonthSchedules(d[0], d[1], d[2], d[3], d[4], d[5], d[6], d[7], d[8], d[9], d[10], d[11], d[12], d[13], d[14], d[15], d[16], d[17], d[18], d[19], d[20], d[21], d[22], d[23], d[24], d[25], d[26], d[27], d[28], d[29], d[30]);
            // Gives the profile that month plan for the year and month. 0 is the success result.
            Assert.Equal(0, dl.addProfileMonthSchedule(year, month, profile.IdProfile.ToString(), idMonth));
            // The employee is on the profile from the month's first day at 00:00 to its last day
            // at 23:59:59. For April 2025, that runs from 1 April to 30 April 23:59:59.
            Assert.Equal(0, dl.addEmployeeProfile(employee.IdEmployees.ToString(), profile.IdProfile.ToString(), new DateTime(year, month, 1), new DateTime(year, month, DateTime.DaysInMonth(year, month), 23, 59, 59)));
        }

        // PanelAddMovimentsMultipleEmployees: one clocking (approved unless told otherwise) for the employee ticked in the tree.
        internal static void AddClocking(Browser browser, EmployeeDto employee, string day, string time, string type, bool approved = true)
        {
            browser.Get("Employees/PanelAddMovimentsMultipleEmployees.aspx");
            var fields = new Dictionary<string, string> { { Tree, employee.IdEmployees.ToString() }, { "ASPxDateEdit", day }, { "ASPxTimeEdit1", time }, { "ctl00$MainContent$ASPxComboBoxType1", type } };
            // An unticked checkbox is absent from a form post, so the approved box is added only
            // when it is wanted.
            if (approved) fields["ctl00$MainContent$ASPxCheckBoxApproved"] = "on";
            browser.Post(fields, "ButtonSave");
            // Only checks that the word "success" appears somewhere in the response.
            Assert.Contains("success", browser.Html);
        }

        // EmployeeWorkResumeNew: consult, recalculate, and consult the day again (twice: the grid's
        // rows are bound again on the next postback).
        static string WorkResumeOfDay(Browser browser, EmployeeDto employee, string day)
        {
            browser.Get("Attendance/EmployeeWorkResumeNew.aspx");
            var fields = new Dictionary<string, string> { { Tree, employee.IdEmployees.ToString() }, { "ASPxDateEdit1", day }, { "ASPxDateEdit2", day } };
            // The first consult loads the day into the page state that the recalculation posts
            // against.
            browser.Post(fields, "ASPxButtonConsult");
            browser.Post(fields, "ASPxButtonRecalcData");
            browser.Post(fields, "ASPxButtonConsult");
            browser.Post(fields, "ASPxButtonConsult");
            // The page's error text must not appear after the four posts.
            Assert.DoesNotContain("Application Exception", browser.Html);
            return browser.Html;
        }

        /// <summary>
        /// Same lazy &lt;tr data-key&gt; match as in the admin tests. It returns an empty string
        /// when the key has no row.
        /// </summary>
        static string RowOf(string html, string key) => Regex.Match(html, @"<tr data-key=""" + key + @""">.*?</tr>", RegexOptions.Singleline).Value;

        /// <summary>
        /// An image button is posted as its name with .x and .y click coordinates.
        /// </summary>
        static Dictionary<string, string> Click(string html, string button) =>
            new Dictionary<string, string> { { button + ".x", "1" }, { button + ".y", "1" } };

        /// <summary>
        /// The full posted name of the first input whose name ends in $ followed by the id. Passing
        /// a single row's HTML picks that row's button.
        /// </summary>
        static string ButtonIn(string html, string id) => Regex.Match(html, @"name=""([^""]*\$" + id + @")""").Groups[1].Value;

        [Fact]
        public void WorkResume_TwoEmployeesOnTheSchedule_WorkedHoursLateAndExtraHoursByItsRules()
        {
            var ana = MovementPanelsTests.NewEmployee();
            var rui = MovementPanelsTests.NewEmployee();
            var browser = portal.SignedIn();
            string idSchedule = NewSchedule(browser);
            // Both employees get the same plan for every day of March 2025.
            GiveScheduleForMonth(ana, idSchedule, 2025, 3);
            GiveScheduleForMonth(rui, idSchedule, 2025, 3);
            // The first employee clocks 09:10 to 18:30. The second, below, clocks 09:00 to 17:00.
            AddClocking(browser, ana, "11/03/2025", "09:10", EntryWork);
            AddClocking(browser, ana, "11/03/2025", "18:30", ExitWork);
            AddClocking(browser, rui, "11/03/2025", "09:00", EntryWork);
            AddClocking(browser, rui, "11/03/2025", "17:00", ExitWork);

            var day = new DateTime(2025, 3, 11);
            // Ana: 9h20 present, 8h expected, in 10 minutes after the entry hour.
            string html = WorkResumeOfDay(browser, ana, "11/03/2025");
            Assert.Contains(ana.Name, html);
            // The six flags are passed as false, as they stand. The single row is that employee's
            // 11 March.
            var resume = dl.GetWorkResume(day, day, ana.IdEmployees.ToString(), false, false, false, false, false, false).Rows.Cast<DataRow>().Single();
            Assert.Equal(idSchedule, resume["idSchedule"].ToString());
            // The asserted values for 09:10-18:30: effective hours stay at the plan's 8 hours and
            // lateness is 10 minutes past the 09:00 entry. Extra hours are 1h20, which is the 9h20
            // between the clockings less the 8 expected.
            Assert.Equal(new TimeSpan(8, 0, 0), Convert.ToDateTime(resume["efectiveWorkHours"]).TimeOfDay);
            Assert.Equal(new TimeSpan(0, 10, 0), Convert.ToDateTime(resume["lateTime"]).TimeOfDay);
            Assert.Equal(new TimeSpan(1, 20, 0), Convert.ToDateTime(resume["extraHours"]).TimeOfDay);
            // The same extra time as the text shown in the page, "01:20".
            Assert.Equal("01:20", resume["extraHoursToDisplay"]);

            // Rui: on time, out an hour early: 8h present, no extra hours, not late.
            WorkResumeOfDay(browser, rui, "11/03/2025");
            resume = dl.GetWorkResume(day, day, rui.IdEmployees.ToString(), false, false, false, false, false, false).Rows.Cast<DataRow>().Single();
            // 09:00-17:00 is 8 hours between clockings, which gives 8 effective hours and no
            // lateness. Leaving an hour before 18:00 gives no extra hours.
            Assert.Equal(new TimeSpan(8, 0, 0), Convert.ToDateTime(resume["efectiveWorkHours"]).TimeOfDay);
            Assert.Equal(TimeSpan.Zero, Convert.ToDateTime(resume["lateTime"]).TimeOfDay);
            Assert.Equal(TimeSpan.Zero, Convert.ToDateTime(resume["extraHours"]).TimeOfDay);
        }

        [Fact]
        public void ApproveEmployeesDataChanged_RequestApprovedLeavesThePendingList()
        {
            var employee = MovementPanelsTests.NewEmployee();
            // A random 9-digit number starting with 9.
            string phone = "9" + new Random().Next(10000000, 99999999);
            // A pending change of the personalMobilePhone field with an empty old value.
            var change = new EmployeeDataChangedDto { IdEmployees = employee.IdEmployees, Name = "personalMobilePhone", OldValue = "", Value = phone };
            Assert.True(db.AddEmployeeDataChangedDto(change));
            var browser = portal.SignedIn();

            browser.Get("Employees/ApproveEmployeesDataChanged.aspx");
            // The request's row, found by its id as the grid's data key.
            string row = RowOf(browser.Html, change.IdEmployeesDataChanged.ToString());
            Assert.Contains(phone, row);
            Assert.Contains(employee.Name, row);
            // Posts that row's approve image button.
            browser.Post(Click(browser.Html, ButtonIn(row, "ButtonAprovar")));

            Assert.DoesNotContain(phone, browser.Html);
            // The arguments are passed as they stand. The approved request must no longer be in
            // the pending list they return.
            Assert.DoesNotContain(db.GetEmployeeDataChangedListDto(false, false, ""), c => c.IdEmployeesDataChanged == change.IdEmployeesDataChanged);
        }

        [Fact]
        public void ApproveEmployeesDataChanged_RequestRefusedRestoresTheValueFromBeforeTheChange()
        {
            var employee = MovementPanelsTests.NewEmployee();
            // The employee already holds the requested value, as if the change had been applied.
            employee.PersonalMobilePhone = "912000001";
            Assert.True(db.UpdateEmployeeDto(employee));
            // The change records 911000000 as the value it replaced.
            var change = new EmployeeDataChangedDto { IdEmployees = employee.IdEmployees, Name = "personalMobilePhone", OldValue = "911000000", Value = "912000001" };
            Assert.True(db.AddEmployeeDataChangedDto(change));
            var browser = portal.SignedIn();

            browser.Get("Employees/ApproveEmployeesDataChanged.aspx");
            browser.Post(Click(browser.Html, ButtonIn(RowOf(browser.Html, change.IdEmployeesDataChanged.ToString()), "ButtonRecusar")));

            // Refusing must write the recorded old value back over the current one.
            Assert.Equal("911000000", db.GetEmployeeDto(employee.IdEmployees).PersonalMobilePhone);
        }

        [Fact]
        public void Expense_MadeInExpenseDetailsThenApprovedInExpenseList()
        {
            var employee = MovementPanelsTests.NewEmployee();
            var browser = portal.SignedIn();
            string type = "T" + Guid.NewGuid().ToString("N").Substring(0, 6);
            browser.Get("AuxiliaryTables/ExpenseTypes.aspx");
            // A new expense type is added through the grid's New, then Update with the name in E1.
            browser.Post(new Dictionary<string, string> { { "__EVENTARGUMENT", "New" } }, "ASPxGridView1");
            browser.Post(new Dictionary<string, string> { { "ASPxGridView1$E1", type }, { "__EVENTARGUMENT", "Update" } }, "ASPxGridView1");

            string description = "Almoço " + Guid.NewGuid().ToString("N").Substring(0, 6);
            browser.Get("Employees/ExpenseDetails.aspx");
            // The option's value is found by the type's unique text that follows it.
            string idType = Regex.Match(browser.Html, @"<option value=""([^""]*)""[^>]*>\s*" + type).Groups[1].Value;
            // The amount is posted with a comma decimal, "12,5", which is stored as 12.5. The date
            // uses dd/MM/yyyy.
            browser.Post(new Dictionary<string, string> { { TreeOne, employee.IdEmployees.ToString() }, { "ASPxSpinEditRequestedValue", "12,5" }, { "ctl00$MainContent$ASPxComboBoxExpenseTypes", idType }, { "ASPxDateEditRequestDate", "06/03/2025" }, { "ctl00$MainContent$ASPxMemoDescription", description } }, "ButtonSave");

            browser.Get("Employees/ExpenseList.aspx");
            // The whole of March, with the radio list posted as "0" as it stands.
            var fields = new Dictionary<string, string> { { Tree, employee.IdEmployees.ToString() }, { "ASPxDateEditStartDate", "01/03/2025" }, { "ASPxDateEditEndDate", "31/03/2025" }, { "ctl00$MainContent$ASPxRadioButtonList", "0" } };
            browser.Post(fields, "ASPxButtonConsult");
            // HTML-encoded because the description contains "ç".
            Assert.Contains(HttpUtility.HtmlEncode(description), browser.Html);
            // The first approve button on the page. Only this employee's expense is listed for the
            // period.
            browser.Post(Click(browser.Html, ButtonIn(browser.Html, "ButtonAprovar")));

            // The list shows who approved and when (the approvals joined into one text).
            Assert.Contains("Administrador (Aprovado em " + DateTime.Now.ToString("yyyy-MM-dd"), browser.Html);
            // The end date is 23:59:59 so the last day of March is included.
            var expense = db.GetExpenseListDto(new List<Guid> { employee.IdEmployees }, new DateTime(2025, 3, 1), new DateTime(2025, 3, 31, 23, 59, 59), 0).Single();
            Assert.Equal(description, expense.Description);
            Assert.Equal(12.5m, expense.RequestedValue);
            // Status 1 is the stored status after the approval.
            Assert.Equal(1, expense.Status);
        }

        [Fact]
        public void OvertimeSummary_ExtraHoursOfThePeriodListedAndSaved()
        {
            var employee = MovementPanelsTests.NewEmployee();
            var browser = portal.SignedIn();
            string idSchedule = NewSchedule(browser);
            GiveScheduleForMonth(employee, idSchedule, 2025, 4);
            AddClocking(browser, employee, "08/04/2025", "09:10", EntryWork);
            // 09:10 to 19:00 is 9h50 between clockings.
            AddClocking(browser, employee, "08/04/2025", "19:00", ExitWork);
            WorkResumeOfDay(browser, employee, "08/04/2025");

            browser.Get("Employees/EmployeeOvertimeSummaryConsult.aspx");
            browser.Post(new Dictionary<string, string> { { Tree, employee.IdEmployees.ToString() }, { "ASPxDateEdit1", "01/04/2025" }, { "ASPxDateEdit2", "30/04/2025" } }, "ASPxButtonConsult");
            var day = new DateTime(2025, 4, 8);
            string idWorkResume = dl.GetWorkResume(day, day, employee.IdEmployees.ToString(), false, false, false, false, false, false).Rows[0]["idWorkResume"].ToString();
            string row = RowOf(browser.Html, idWorkResume);
            Assert.Contains(employee.Name, row);
            // 9h50 less the plan's 8 hours gives the 01:50 shown in the row.
            Assert.Contains("01:50", row);

            // Save with no fields saves the period's rows as consulted.
            browser.Post(new Dictionary<string, string>(), "ASPxButtonSave");
            Assert.Contains(HttpUtility.JavaScriptStringEncode(Resx.DataSavedSuccessfully), browser.Html);
            var resume = dl.GetWorkResume(day, day, employee.IdEmployees.ToString(), false, false, false, false, false, false).Rows[0];
            Assert.Equal(1, Convert.ToInt32(resume["extraHoursAproved"]));
            // The saved extra hours are in minutes: 1h50 is 110.
            Assert.Equal(110, Convert.ToInt32(resume["HoursExtra"]));
        }

        [Fact]
        public void OvertimeSummary_ExtraHoursOfADayWithoutLatenessListed()
        {
            var employee = MovementPanelsTests.NewEmployee();
            var browser = portal.SignedIn();
            string idSchedule = NewSchedule(browser);
            GiveScheduleForMonth(employee, idSchedule, 2025, 4);
            AddClocking(browser, employee, "09/04/2025", "09:00", EntryWork);
            // 09:00 to 19:00 is 10 hours, so 2 hours (120 minutes) of extra time and no lateness.
            AddClocking(browser, employee, "09/04/2025", "19:00", ExitWork);
            WorkResumeOfDay(browser, employee, "09/04/2025");
            var day = new DateTime(2025, 4, 9);
            var resume = dl.GetWorkResume(day, day, employee.IdEmployees.ToString(), false, false, false, false, false, false).Rows[0];
            Assert.False(Convert.ToBoolean(resume["late"]));
            Assert.Equal(120, Convert.ToInt32(resume["HoursExtra"]));

            browser.Get("Employees/EmployeeOvertimeSummaryConsult.aspx");
            browser.Post(new Dictionary<string, string> { { Tree, employee.IdEmployees.ToString() }, { "ASPxDateEdit1", "01/04/2025" }, { "ASPxDateEdit2", "30/04/2025" } }, "ASPxButtonConsult");
            // The row's key is the work-resume id read back above.
            string row = RowOf(browser.Html, resume["idWorkResume"].ToString());
            Assert.Contains(employee.Name, row);
            Assert.Contains("02:00", row);
        }

        // The employee's overtime period of 10/04/2025 18:00-19:00 (approved), consulted on EmployeeOvertimeSummaryDetails.
        string OvertimeDetailsConsulted(Browser browser, EmployeeDto employee)
        {
            var day = new DateTime(2025, 4, 10);
            // A work-resume row covering the whole of 10 April. AddDays(1).AddSeconds(-1) gives
            // 23:59:59.
            var resume = new WorkResumeDto { IdEmployee = employee.IdEmployees, Date = day, StartOfDay = day, EndOfDay = day.AddDays(1).AddSeconds(-1) };
            Assert.True(db.AddWorkResumeDto(resume));
            // A period from 18:00 to 19:00. Its length is passed as a DateTime whose time part is
            // 01:00, and true marks it approved.
            dl.AddWorkResumeExtraHours(resume.IdWorkResume.ToString(), day.AddHours(18), day.AddHours(19), new DateTime(2000, 1, 1, 1, 0, 0), true);
            browser.Get("Employees/EmployeeOvertimeSummaryDetails.aspx");
            browser.Post(new Dictionary<string, string> { { Tree, employee.IdEmployees.ToString() }, { "ASPxDateEdit1", "01/04/2025" }, { "ASPxDateEdit2", "30/04/2025" } }, "ASPxButtonConsult");
            Assert.Contains(employee.Name, browser.Html);
            // The id of the day's first extra-hours row, used to look up its tracking request.
            return dl.GetWorkResumeExtraHoursDetails(resume.IdWorkResume.ToString()).Rows[0]["idWorkResumeExtraHours"].ToString();
        }

        [Fact]
        public void OvertimeSummaryDetails_SaveTracksTheApprovedPeriodForItsEmployee()
        {
            var employee = MovementPanelsTests.NewEmployee();
            var browser = portal.SignedIn();
            string idPeriod = OvertimeDetailsConsulted(browser, employee);

            browser.Post(new Dictionary<string, string>(), "ASPxButtonSave");
            Assert.Contains(HttpUtility.JavaScriptStringEncode(Resx.DataSavedSuccessfully), browser.Html);
            // The save must record a tracking request for that period, and its idEmployeesRequest
            // must be the employee.
            Assert.Equal(employee.IdEmployees.ToString(), dl.getTrackingRequestsByIdGeneral(idPeriod).Rows[0]["idEmployeesRequest"].ToString());
        }

        [Fact]
        public void OvertimeSummaryDetails_SaveAuditsTheEditedCompensation()
        {
            var employee = MovementPanelsTests.NewEmployee();
            var browser = portal.SignedIn();
            OvertimeDetailsConsulted(browser, employee);
            string compensation = "Folga " + Guid.NewGuid().ToString("N").Substring(0, 6);

            // Edit:0 puts the first visible row of the grid into inline edit.
            browser.Post(new Dictionary<string, string> { { "__EVENTARGUMENT", "Edit:0" } }, "ASPxGridViewSequentialScales");
            // E7 is the editor that receives the compensation text, which is unique per run.
            browser.Post(new Dictionary<string, string> { { "ASPxGridViewSequentialScales$E7", compensation }, { "__EVENTARGUMENT", "Update" } }, "ASPxGridViewSequentialScales");
            browser.Post(new Dictionary<string, string>(), "ASPxButtonSave");
            Assert.Contains(HttpUtility.JavaScriptStringEncode(Resx.DataSavedSuccessfully), browser.Html);
            // An audit entry's Portuguese description must carry the edited text.
            Assert.Contains(db.GetAllSystemAuditDto(), a => a.DescriptionPT.Contains(compensation));
        }

        [Fact]
        public void OvertimeSummaryDetails_SaveWithoutEditsAuditsNoChange()
        {
            var employee = MovementPanelsTests.NewEmployee();
            var browser = portal.SignedIn();
            OvertimeDetailsConsulted(browser, employee);

            browser.Post(new Dictionary<string, string>(), "ASPxButtonSave");
            Assert.Contains(HttpUtility.JavaScriptStringEncode(Resx.DataSavedSuccessfully), browser.Html);
            // No audit description may contain the employee's "number - name" text when nothing
            // was edited.
            Assert.DoesNotContain(db.GetAllSystemAuditDto(), a => a.DescriptionPT.Contains(employee.Number + " - " + employee.Name));
        }

        [Fact]
        public void PackageHours_RefusedByItsModule_ApprovedAndDiscardedFromBehindTheCheck()
        {
            var employee = MovementPanelsTests.NewEmployee();
            var browser = portal.SignedIn();
            browser.Get("Attendance/PackageHoursApprove.aspx");
            // Opened normally, the page shows the module-not-purchased message.
            Assert.Contains(HttpUtility.JavaScriptStringEncode(Resx.ModuleNotPurchased), browser.Html);

            // The employee's justified hour-bank days wait for approval.
            var day = new DateTime(2025, 5, 6);
            // Two rows on consecutive days with totals of 90 and 30, both justified by the
            // employee and waiting for approval.
            var kept = new HourPackageResumeDto { IdEmployee = employee.IdEmployees, Date = day, Day = day.Day, Month = day.Month, Year = day.Year, Total = 90, JustificationByEmployee = true };
            var dropped = new HourPackageResumeDto { IdEmployee = employee.IdEmployees, Date = day.AddDays(1), Day = day.Day + 1, Month = day.Month, Year = day.Year, Total = 30, JustificationByEmployee = true };
            Assert.True(db.AddHourPackageResumeDto(kept) && db.AddHourPackageResumeDto(dropped));

            // The page from behind its module check: the employee chosen in its tree, Consult, then one row approved and the other discarded.
            // The administrator's logic on the portal's database.
            var page = ImportFileTests.NewPage<time.track.portal.PackageHoursApprove>(ImportFileTests.SignedInLogic(connection));
            // Public is included so the grid field is found whether the page declares it public or
            // not.
            var flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public;
            ImportFileTests.SelectInTree(page, employee);
            var grid = (DevExpress.Web.ASPxGridView)page.GetType().GetField("ASPxGridView1", flags).GetValue(page);
            // The grid is given its ID, the key field that GetRowValues reads below and a
            // selection checkbox column, so that a posted selection can be loaded into it.
            grid.ID = "ASPxGridView1";
            grid.KeyFieldName = "IdHoursPackageResume";
            grid.Columns.Add(new DevExpress.Web.GridViewCommandColumn { ShowSelectCheckbox = true });
            // Consult binds the employee's rows to the grid.
            ImportFileTests.Click(page, "ASPxButtonConsult_Click");
            foreach (var (item, handler) in new[] { (kept, "ASPxButtonApproveSelected_Click"), (dropped, "ASPxButtonDeleteSelected_Click") })
            {
                // The row index of the item, found by its key. Single fails if the item is missing
                // or listed twice.
                int row = Enumerable.Range(0, grid.VisibleRowCount).Single(i => (Guid)grid.GetRowValues(i, "IdHoursPackageResume") == item.IdHoursPackageResume);
                ((System.Web.UI.IPostBackDataHandler)grid).LoadPostData(grid.UniqueID, new System.Collections.Specialized.NameValueCollection { { grid.UniqueID + "$S", row.ToString() } });
                // The handler acts on the selected row: approve for the first item, delete for the
                // second.
                ImportFileTests.Click(page, handler);
            }

            var ids = new List<Guid> { employee.IdEmployees };
            // With the flag false, the employee has nothing left to approve.
            Assert.Empty(db.GetHourPackageResumeListDtoToApproveByEmployees(ids, false));
            // With the flag true, the list holds only the discarded row.
            Assert.Equal(dropped.IdHoursPackageResume, db.GetHourPackageResumeListDtoToApproveByEmployees(ids, true).Single().IdHoursPackageResume);
            // The approved row's real type must be set to real package hours.
            Assert.Equal(Oids.idTypeHoursPackageRealPackageHours, db.GetHourPackageResumeDto(kept.IdHoursPackageResume).IdTypeHourPackageReal);
        }
    }

    /// <summary>The given SQL of the expense list through the SQL Server stand-in: STUFF(... FOR XML PATH('') ...) joins the approvals.</summary>
    [Collection("Database")]
    public class AttendanceSqlTests
    {
        readonly DataLayerDtos db;
        public AttendanceSqlTests(DatabaseFixture fixture) { db = fixture.Database; }

        [Fact]
        public void StuffForXmlPath_ExpenseListJoinsItsApprovalsInOrder()
        {
            var employee = new EmployeeDto { Name = "Sofia Despesas", Number = 1201, IdDepartment = Oids.idDepartment, City = Oids.idCity, Enable = true };
            var boss = new EmployeeDto { Name = "Chefe Norte", Number = 1202, IdDepartment = Oids.idDepartment, City = Oids.idCity, Enable = true };
            var director = new EmployeeDto { Name = "Diretora Sul", Number = 1203, IdDepartment = Oids.idDepartment, City = Oids.idCity, Enable = true };
            // Three employees with fixed numbers: the expense's owner and two approvers.
            Assert.True(db.AddEmployeeDto(employee) && db.AddEmployeeDto(boss) && db.AddEmployeeDto(director));
            var type = new ExpenseTypeDto { Name = "Deslocação" };
            Assert.True(db.AddExpenseTypeDto(type));
            // Two expenses on 6 and 7 March 2024. Only the first one gets approvals.
            var twice = new ExpenseDto { IdEmployees = employee.IdEmployees, IdExpenseTypes = type.Id, Description = "Viagem", RequestedValue = 80m, RequestDate = new DateTime(2024, 3, 6) };
            var never = new ExpenseDto { IdEmployees = employee.IdEmployees, IdExpenseTypes = type.Id, Description = "Portagem", RequestedValue = 5m, RequestDate = new DateTime(2024, 3, 7) };
            Assert.True(db.AddExpenseDto(twice) && db.AddExpenseDto(never));
            // The later approval (a rejection on 9 March) is added before the earlier one.
            Assert.True(db.AddExpenseApprovalDto(new ExpenseApprovalDto { IdExpenses = twice.Id, IdEmployees = director.IdEmployees, ApprovalStatus = false, ApprovalDate = new DateTime(2024, 3, 9, 11, 30, 0) }));
            Assert.True(db.AddExpenseApprovalDto(new ExpenseApprovalDto { IdExpenses = twice.Id, IdEmployees = boss.IdEmployees, ApprovalStatus = true, ApprovalDate = new DateTime(2024, 3, 8, 10, 0, 5) }));

            var list = db.GetExpenseListDto(new List<Guid> { employee.IdEmployees }, new DateTime(2024, 3, 1), new DateTime(2024, 3, 31), 0);

            // The expenses come back in request-date order.
            Assert.Equal(new[] { "Viagem", "Portagem" }, list.Select(x => x.Description));
            // The approvals are joined with a newline, each as name, status word and date with
            // seconds. The 8 March approval comes first although it was added second.
            Assert.Equal("Chefe Norte (Aprovado em 2024-03-08 10:00:05)\nDiretora Sul (Rejeitado em 2024-03-09 11:30:00)", list[0].Approvals);
            // An expense without approvals gets no approval text, either null or empty.
            Assert.True(string.IsNullOrEmpty(list[1].Approvals));
            Assert.Equal("Deslocação", list[0].ExpenseType);
        }
    }
}
