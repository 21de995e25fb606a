/*
 * Tests attendance jobs in two ways. AttendancePagesTests calls the logic and data-layer methods
 * behind the pages straight on the DatabaseFixture database. AttendancePortalTests drives the
 * running portal through Browser and checks what was stored through a DataLayer on the portal's
 * connection. In the portal class, Row finds the first grid row showing a text, Button pulls the
 * full posted name of a button by its id, and Press submits it as an image-button click. Most
 * portal tests make a fresh employee so name lookups hit one row, then post filter fields, press a
 * button and read back the rows for the day they used.
 */
using System;
using System.Data;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using DataLayer;
using time.track.logic;
using time.track.logic.Dtos;
using Xunit;

namespace TimeTrack.Tests
{
    /// <summary>
    /// Employees, clockings, approvals, expenses and material requests. The portal's
    /// sign-in is not wired into the fixture yet, so the jobs are tried on the project's own code
    /// that the pages call (logic.DbMethods / logic.Database / logic.Core), on the test database.
    /// </summary>
    [Collection("Database")]
    public class AttendancePagesTests
    {
        // The movement types of PanelAddMovimentsMultipleEmployees' type combo.
        const string EntryWork = "47dbbf47-5a16-4c7b-85eb-f85f88e83cce";
        const string ExitWork = "15fdeb65-f005-4af2-bce3-b65007b2044a";
        // The "portal" registration type the panel passes.
        const string TypeReg = "1b427d1e-48e0-43b4-b960-30020af78eaa";

        /// <summary>
        /// db reads and writes DTOs through the fixture's shared database; logic wraps the
        /// page-level methods on the same connection string.
        /// </summary>
        readonly DataLayerDtos db;
        readonly Logic logic;

        public AttendancePagesTests(DatabaseFixture fixture)
        {
            db = fixture.Database;
            // xUnit creates a new class instance per test, so each test gets its own Logic; the
            // temp directory and "PT" are handed to it as plain constructor arguments.
            logic = new Logic("", "", DatabaseFixture.ConnectionString, false, Path.GetTempPath(), "PT", "1.0.0.0", false);
        }

        // PanelAddMovimentsMultipleEmployees' save for one employee.
        string AddClocking(EmployeeDto employee, DateTime date, string type, bool approved)
        {
            // The approved flag fills two argument positions. The tests below show that a clocking
            // saved with false stays out of the approved-only list until
            // updateMovimentApprovedAdmin runs.
            string id = logic.DbMethods.addMoviment(date, employee.IdEmployees.ToString(), type, TypeReg, "",
                "", "", "0", "", "", approved, true, false, approved, 0, true, "");
            // addMoviment returns the new movement's id as a string, with "-1" counted as failure;
            // that id is what the approve and refuse calls take later.
            Assert.NotEqual("-1", id);
            return id;
        }

        [Fact]
        public void Clockings_TwoEmployeesOneDay_SeenInTheMovementsList()
        {
            // Each test uses its own employee number (1101 to 1105), so employees made by
            // different tests stay apart.
            var ana = DatabaseFixture.AddEmployee(db, 1101, "Ana Marcações");
            var rui = DatabaseFixture.AddEmployee(db, 1102, "Rui Marcações");
            DateTime day = new DateTime(2024, 3, 4);
            foreach (var employee in new[] { ana, rui })
            {
                AddClocking(employee, day.AddHours(9).AddMinutes(10), EntryWork, true);
                AddClocking(employee, day.AddHours(18), ExitWork, true);
            }

            string ids = ana.IdEmployees + "," + rui.IdEmployees;
            // The ids go as one comma-separated string, and the window runs from 00:00 to 23:59:59
            // on 4 March. That catches 9:10 and 18:00 for both employees: 2 × 2 = 4 rows.
            DataTable movements = logic.DbMethods.GetLastEmployeeMovimentsFrominterval(ids, day, day.AddDays(1).AddSeconds(-1), false);
            Assert.Equal(4, movements.Rows.Count);

            // A clocking on another day is not in that day's list.
            AddClocking(ana, day.AddDays(1).AddHours(9), EntryWork, true);
            // Still 4, because the 9:00 entry on the 5th lies after day.AddDays(1).AddSeconds(-1).
            Assert.Equal(4, logic.DbMethods.GetLastEmployeeMovimentsFrominterval(ids, day, day.AddDays(1).AddSeconds(-1), false).Rows.Count);
        }

        [Fact]
        public void ApproveMoviments_ApprovedClockingCountsAndRefusedOneIsIgnored()
        {
            var employee = DatabaseFixture.AddEmployee(db, 1103, "Pedro Aprovações");
            DateTime day = new DateTime(2024, 3, 5);
            // Both clockings are saved unapproved, so both start as pending.
            string entry = AddClocking(employee, day.AddHours(9), EntryWork, false);
            string exit = AddClocking(employee, day.AddHours(18), ExitWork, false);
            string id = employee.IdEmployees.ToString();

            // Pending clockings are not in the approved-only list.
            Assert.Equal(0, logic.DbMethods.GetLastEmployeeMovimentsFrominterval(id, day, day.AddDays(1), true).Rows.Count);

            // ButtonAprovar_Command (administrator) and ButtonRecusar_Command.
            Assert.True(logic.DbMethods.updateMovimentApprovedAdmin(entry, true) > 0);
            // Each call must return a positive number; the refused exit is flagged through
            // setMovimentIgnored, while the entry is approved by id.
            Assert.True(logic.DbMethods.setMovimentIgnored(exit, true) > 0);

            // This window runs from midnight to the next midnight; only the 9:00 entry is both
            // approved and not ignored.
            DataTable approved = logic.DbMethods.GetLastEmployeeMovimentsFrominterval(id, day, day.AddDays(1), true);
            Assert.Single(approved.Rows);
            // The refused clocking is out of every list.
            Assert.Single(logic.DbMethods.GetLastEmployeeMovimentsFrominterval(id, day, day.AddDays(1), false).Rows);
        }

        [Fact]
        public void ExpenseDetailsAndExpenseList_ExpenseMadeThenApproved()
        {
            var employee = DatabaseFixture.AddEmployee(db, 1104, "Sara Despesas");
            var expense = new ExpenseDto { IdEmployees = employee.IdEmployees, Description = "Almoço com cliente", RequestedValue = 23.5m, RequestDate = new DateTime(2024, 3, 6) };
            Assert.True(db.AddExpenseDto(expense));
            // A freshly added expense reads back with status 0, the pending value.
            Assert.Equal(0, db.GetExpenseDto(expense.Id).Status);

            // ExpenseList.UpdateStatus(id, 1) with no further approval level.
            var saved = db.GetExpenseDto(expense.Id);
            // The whole stored row is read and changed, so the update sends back every stored
            // field and not only the status.
            saved.Status = 1;
            Assert.True(db.UpdateExpenseDto(saved));
            var read = db.GetExpenseDto(expense.Id);
            Assert.Equal(1, read.Status);
            // Reading RequestedValue back checks that the status update left the other fields as
            // they were.
            Assert.Equal(23.5m, read.RequestedValue);
        }

        [Fact]
        public void MaterialRequestDetailsAndList_RequestMadeThenApproved()
        {
            var employee = DatabaseFixture.AddEmployee(db, 1105, "Tiago Material");
            var request = new MaterialRequestDto { IdEmployees = employee.IdEmployees, Description = "Botas de segurança", Size = "43", Quantity = "1" };
            // A request made with no status set is expected to be stored pending.
            Assert.True(db.AddMaterialRequestDto(request));

            // MaterialRequestList.ButtonAprovar_Command: UpdateMaterialRequest(id, 1).
            var saved = db.GetMaterialRequestDto(request.IdMaterialRequest);
            // Status starts at 0 here as well, and the approval writes 1.
            Assert.Equal(0, saved.Status);
            saved.Status = 1;
            Assert.True(db.UpdateMaterialRequestDto(saved));
            Assert.Equal(1, db.GetMaterialRequestDto(request.IdMaterialRequest).Status);
        }
    }

    /// <summary>The attendance jobs through the running portal, signed in as the administrator.</summary>
    [Collection("portal")]
    public class AttendancePortalTests
    {
        const string EntryWork = "47dbbf47-5a16-4c7b-85eb-f85f88e83cce";
        const string ExitWork = "15fdeb65-f005-4af2-bce3-b65007b2044a";
        const string Tree = "ctl00$MainContent$SelectionTree$ddNodes$TreeDeps$S";

        /// <summary>
        /// Static data access on PortalFixture.Connection, the same database the running portal
        /// writes to, so the page results can be read straight back.
        /// </summary>
        static readonly string connection = PortalFixture.Connection;
        static readonly DataLayerDtos db = new DataLayerDtos(connection, "");
        static readonly DataLayer.DataLayer dl = new DataLayer.DataLayer("", "", connection, false);

        readonly PortalFixture portal;
        public AttendancePortalTests(PortalFixture portal) { this.portal = portal; }

        /// <summary>
        /// Collects every name attribute ending in "$" plus the id, in page order, and returns the
        /// one at index; ElementAt throws if there are fewer. For example, index 1 picks the second
        /// row's button with that id.
        /// </summary>
        static string Button(string html, string id, int index = 0) =>
            System.Text.RegularExpressions.Regex.Matches(html, @"name=""([^""]*\$" + id + @")""").Cast<System.Text.RegularExpressions.Match>().ElementAt(index).Groups[1].Value;

        [Fact]
        public void Clockings_TwoEmployeesOneDay_InTheMovementsAndTheDayWorkResume()
        {
            var ana = MovementPanelsTests.NewEmployee();
            var rui = MovementPanelsTests.NewEmployee();
            // SignedIn returns a Browser already logged in as the administrator.
            var browser = portal.SignedIn();
            foreach (var employee in new[] { ana, rui })
            {
                // AddClocking posts the clocking through the portal panel, with dates written as
                // dd/MM/yyyy.
                AttendanceJobsTests.AddClocking(browser, employee, "07/12/2026", "09:10", EntryWork, true);
                AttendanceJobsTests.AddClocking(browser, employee, "07/12/2026", "18:30", ExitWork, true);
            }
            var day = new DateTime(2026, 12, 7);
            // Called with the approved-only flag, so all four clockings must have been saved
            // approved by the panel.
            Assert.Equal(4, dl.GetLastEmployeeMovimentsFrominterval(ana.IdEmployees + "," + rui.IdEmployees, day, day.AddDays(1).AddSeconds(-1), true).Rows.Count);

            // EmployeeWorkResumeNew: recalculate the day, then consult it.
            browser.Get("Attendance/EmployeeWorkResumeNew.aspx");
            var fields = new Dictionary<string, string> { { Tree, ana.IdEmployees.ToString() }, { "ASPxDateEdit1", "07/12/2026" }, { "ASPxDateEdit2", "07/12/2026" } };
            // Consult loads the selection, then RecalcData rebuilds the stored resume for the
            // posted range; GetWorkResume reads that stored row.
            browser.Post(fields, "ASPxButtonConsult");
            browser.Post(fields, "ASPxButtonRecalcData");
            var resume = dl.GetWorkResume(day, day, ana.IdEmployees.ToString(), false, false, false, false, false, false).Rows.Cast<DataRow>().Single();
            // m1 and m2 are expected to hold the day's entry at 9:10 and exit at 18:30.
            Assert.Equal(day.AddHours(9).AddMinutes(10), Convert.ToDateTime(resume["m1"]));
            Assert.Equal(day.AddHours(18).AddMinutes(30), Convert.ToDateTime(resume["m2"]));
        }

        [Fact]
        public void ApproveMovimentsAdmin_OneClockingApprovedAndOneRefused()
        {
            var employee = MovementPanelsTests.NewEmployee();
            var browser = portal.SignedIn();
            AttendanceJobsTests.AddClocking(browser, employee, "08/12/2026", "09:00", EntryWork, false);
            AttendanceJobsTests.AddClocking(browser, employee, "08/12/2026", "17:00", ExitWork, false);

            browser.Get("Employees/ApproveMovimentsAdmin.aspx");
            browser.Post(new Dictionary<string, string> { { Tree, employee.IdEmployees.ToString() } }, "ASPxButton2");
            // Index 0 is the first approve button on the page; the check below expects it to have
            // approved the 9:00 entry.
            string approve = Button(browser.Html, "ButtonAprovar", 0);
            browser.Post(new Dictionary<string, string> { { approve + ".x", "1" }, { approve + ".y", "1" } });
            // Read from the page returned by the approval post, so it takes the first refuse
            // button of the refreshed grid; the asserts expect that to be the 17:00 exit.
            string refuse = Button(browser.Html, "ButtonRecusar");
            browser.Post(new Dictionary<string, string> { { refuse + ".x", "1" }, { refuse + ".y", "1" } });

            var day = new DateTime(2026, 12, 8);
            var id = employee.IdEmployees.ToString();
            // The approved entry is the only approved clocking; the refused exit is out of every list.
            var approved = dl.GetLastEmployeeMovimentsFrominterval(id, day, day.AddDays(1), true).Rows.Cast<DataRow>().Single();
            // Only the 9:00 entry is approved, so Single succeeds only if the refuse did not
            // approve the exit too.
            Assert.Equal(day.AddHours(9), Convert.ToDateTime(approved["date"]));
            Assert.Single(dl.GetLastEmployeeMovimentsFrominterval(id, day, day.AddDays(1), false).Rows);
        }

        [Fact]
        public void MaterialRequest_MadeInDetailsThenApprovedInTheList()
        {
            var employee = MovementPanelsTests.NewEmployee();
            var browser = portal.SignedIn();
            // A random suffix makes the description unique, so Contains and the final Single match
            // only this request.
            string description = "Botas " + Guid.NewGuid().ToString("N").Substring(0, 6);
            browser.Get("MaterialRequest/MaterialRequestDetails.aspx");
            // The employee is chosen through the tree's F field on this page, while consult pages
            // in this file use the S field.
            browser.Post(new Dictionary<string, string> { { "ctl00$MainContent$SelectionTree$ddNodes$TreeDeps$F", employee.IdEmployees.ToString() }, { "ASPxTextBoxSize", "43" }, { "ASPxTextBoxQuantity", "2" }, { "ctl00$MainContent$ASPxMemoDescription", description } }, "ButtonSave");

            browser.Get("MaterialRequest/MaterialRequestList.aspx");
            // The range from 2020 to 2099 finds the request whatever date it was stored with.
            var fields = new Dictionary<string, string> { { Tree, employee.IdEmployees.ToString() }, { "ASPxDateEdit1", "01/01/2020" }, { "ASPxDateEdit2", "31/12/2099" } };
            browser.Post(fields, "ASPxButtonConsult");
            Assert.Contains(description, browser.Html);
            string approve = Button(browser.Html, "ButtonAprovar");
            browser.Post(new Dictionary<string, string> { { approve + ".x", "1" }, { approve + ".y", "1" } });

            // The same wide range is read straight from the database; Single requires exactly one
            // request for this new employee.
            var request = db.GetMaterialRequestListDtoByEmployees(new List<Guid> { employee.IdEmployees }, new DateTime(2020, 1, 1), new DateTime(2099, 12, 31), 0).Single();
            Assert.Equal(description, request.Description);
            // Status 1 after the list's approve button; it starts at 0.
            Assert.Equal(1, request.Status);
        }

        // The jobs the views did not reach.
        static string Row(string html, string text) =>
            System.Text.RegularExpressions.Regex.Matches(html, "<tr data-key.*?</tr>", System.Text.RegularExpressions.RegexOptions.Singleline).Cast<System.Text.RegularExpressions.Match>().Select(m => m.Value).First(r => r.Contains(text));

        /// <summary>
        /// Sends an image-button click for the given name. Callers take the name from Button run
        /// over Row's HTML; Row keeps the first tr with a data-key attribute that contains the
        /// text, so the press hits that row's button.
        /// </summary>
        static void Press(Browser browser, string button) => browser.Post(new Dictionary<string, string> { { button + ".x", "1" }, { button + ".y", "1" } });

        [Fact]
        public void EmployeesTreatment_DaysAbsencesPanelOpensOnThatEmployeeAndDay_AndListsAnAbsenceAddedThereWithItsDocument()
        {
            var employee = MovementPanelsTests.NewEmployee();
            var browser = portal.SignedIn();
            // A schedule made through the browser is given for all of December 2026, which covers
            // the 10th used below.
            AttendanceJobsTests.GiveScheduleForMonth(employee, AttendanceJobsTests.NewSchedule(browser), 2026, 12);
            AttendanceJobsTests.AddClocking(browser, employee, "10/12/2026", "09:00", EntryWork, true);
            browser.Get("Attendance/EmployeesTreatment.aspx");
            // ASPxButtonRecalc recalculates the employee's 10 December before the row's button is
            // pressed.
            browser.Post(new Dictionary<string, string> { { Tree, employee.IdEmployees.ToString() }, { "ASPxDateEdit1", "10/12/2026" }, { "ASPxDateEdit2", "10/12/2026" } }, "ASPxButtonRecalc");

            // The row's button hands the panel its employee, day and work resume, and the view opens it.
            Press(browser, Button(Row(browser.Html, employee.Name), "ImageButtonAbsencesPanel"));
            // The reply must call showPanel() and carry the movements URL for this employee and
            // day, with the date written as yyyy-MM-dd.
            Assert.Contains("showPanel();", browser.Html);
            Assert.Contains("EmployeeMovements.aspx?idEmployee=" + employee.IdEmployees + "&date=2026-12-10", browser.Html);

            // In the panel, New opens PanelAddAbsences; the absence added there with a document is listed in the panel.
            browser.Get("Schedules/PanelEditAbsences.aspx");
            // ButtonNew is posted with no fields, and PanelAddAbsences is then loaded on the same
            // session.
            browser.Post(new Dictionary<string, string>(), "ButtonNew");
            browser.Get("Schedules/PanelAddAbsences.aspx");
            // The first option whose value is a 36-character GUID is taken as the absence reason.
            string reason = System.Text.RegularExpressions.Regex.Match(browser.Html, @"<option[^>]*value=""([0-9a-f-]{36})""").Groups[1].Value;
            // The upload reply puts the stored file name into ASPxTextBoxDocFile's value
            // attribute, and it is read here still HTML-encoded.
            string document = System.Text.RegularExpressions.Regex.Match(browser.PostFile("note.txt", System.Text.Encoding.ASCII.GetBytes("dentist's note"), "ButtonUploadDocument"), @"name=""[^""]*ASPxTextBoxDocFile""[^>]*value=""([^""]*)""").Groups[1].Value;
            // The name is HTML-decoded before posting, since attribute values in the page are
            // encoded; the absence covers 10:00 to 12:00 with the description "dentist".
            browser.Post(new Dictionary<string, string> { { Tree, employee.IdEmployees.ToString() }, { "ASPxDateEdit1", "10/12/2026" }, { "ASPxDateEdit2", "10/12/2026" }, { "ASPxTimeEditStartHour", "10:00" }, { "ASPxTimeEditEndHour", "12:00" }, { "ctl00$MainContent$ASPxComboBoxMotivo", reason }, { "ASPxTextBoxDescription", "dentist" }, { "ASPxTextBoxDocFile", System.Net.WebUtility.HtmlDecode(document) } }, "ButtonSave");
            browser.Get("Schedules/PanelEditAbsences.aspx");
            // Row finds the absence by its description, and it throws if PanelEditAbsences lists
            // no such row.
            Assert.Contains("dentist", Row(browser.Html, "dentist"));

            // The row's Download gives the document.
            Press(browser, Button(Row(browser.Html, "dentist"), "ImageButtonDownload"));
            // The Download post answers with a window.open script; fetching that URL must return
            // the uploaded bytes as text.
            Assert.Equal("dentist's note", browser.Get(System.Text.RegularExpressions.Regex.Match(browser.Html, @"window\.open\('([^']*)'").Groups[1].Value));
        }

        [Fact]
        public void EmployeeWorkResumeNew_DayIsValidatedFromItsRow()
        {
            var employee = MovementPanelsTests.NewEmployee();
            var browser = portal.SignedIn();
            AttendanceJobsTests.AddClocking(browser, employee, "03/12/2026", "09:00", EntryWork, true);
            AttendanceJobsTests.AddClocking(browser, employee, "03/12/2026", "17:00", ExitWork, true);
            browser.Get("Attendance/EmployeeWorkResumeNew.aspx");
            var fields = new Dictionary<string, string> { { Tree, employee.IdEmployees.ToString() }, { "ASPxDateEdit1", "03/12/2026" }, { "ASPxDateEdit2", "03/12/2026" } };
            browser.Post(fields, "ASPxButtonConsult");
            browser.Post(fields, "ASPxButtonRecalcData");
            // Consult, recalc, then consult again, so the grid shows the recalculated row whose
            // ImageButtonApp is pressed.
            browser.Post(fields, "ASPxButtonConsult");

            Press(browser, Button(Row(browser.Html, employee.Name), "ImageButtonApp"));
            var day = new DateTime(2026, 12, 3);
            // The stored resume row's closed flag must be true after the row's button runs.
            Assert.True(Convert.ToBoolean(dl.GetWorkResume(day, day, employee.IdEmployees.ToString(), false, false, false, false, false, false).Rows.Cast<DataRow>().Single()["closed"]));
        }

        [Fact]
        public void EmployeesDataAssignment_SelectedRowGetsAClockingFromTheMovementsPanel()
        {
            var employee = MovementPanelsTests.NewEmployee();
            var browser = portal.SignedIn();
            browser.Get("Employees/EmployeesDataAssignment.aspx");
            // The row index is the value of the employee's selection checkbox in the grid.
            var index = System.Text.RegularExpressions.Regex.Match(Row(browser.Html, employee.Name), @"ASPxGridView1\$S"" value=""(\d+)""").Groups[1].Value;
            // The action value is posted with Button1 for the ticked row, and the reply must call
            // showPanelMovements().
            browser.Post(new Dictionary<string, string> { { "ASPxGridView1$S", index }, { "ctl00$MainContent$ASPxComboBoxAction", "20" } }, "Button1");
            Assert.Contains("showPanelMovements();", browser.Html);

            // No employee is posted to the panel, so the single 8:30 row read below shows that the
            // clocking went to the employee selected in the grid.
            browser.Get("Employees/PanelAddMovimentsMultipleEmployees.aspx?dataassignment=true");
            browser.Post(new Dictionary<string, string> { { "ASPxDateEdit", "11/12/2026" }, { "ASPxTimeEdit1", "08:30" }, { "ctl00$MainContent$ASPxComboBoxType1", EntryWork } }, "ButtonSave");
            var day = new DateTime(2026, 12, 11);
            // Single fails if the clocking landed on no employee or was added more than once.
            Assert.Equal(day.AddHours(8).AddMinutes(30), Convert.ToDateTime(dl.GetLastEmployeeMovimentsFrominterval(employee.IdEmployees.ToString(), day, day.AddDays(1), false).Rows.Cast<DataRow>().Single()["date"]));
        }

        [Fact]
        public void EmployeesDataAssignment_SelectedRowGetsADailyPlanFromTheSchedulePanel()
        {
            var employees = new[] { MovementPanelsTests.NewEmployee(), MovementPanelsTests.NewEmployee() };
            // The schedule name carries the second employee's unique name; the hours sit on a
            // placeholder date of 1 January 2000.
            var schedule = new ScheduleDto { Name = "Plano " + employees[1].Name, Enabled = true, AvailableToAllDepartments = true, EntryHour = new DateTime(2000, 1, 1, 9, 0, 0), ExitHour = new DateTime(2000, 1, 1, 17, 0, 0), MinWorkHours = new DateTime(2000, 1, 1, 8, 0, 0) };
            Assert.True(db.AddScheduleDto(schedule));
            var browser = portal.SignedIn();
            browser.Get("Employees/EmployeesDataAssignment.aspx");
            var index = System.Text.RegularExpressions.Regex.Match(Row(browser.Html, employees[1].Name), @"ASPxGridView1\$S"" value=""(\d+)""").Groups[1].Value;
            browser.Post(new Dictionary<string, string> { { "ASPxGridView1$S", index }, { "ctl00$MainContent$ASPxComboBoxAction", "2" } }, "Button1");
            Assert.Contains("showPanelSchedule();", browser.Html);

            browser.Get("EmployeesDataAssignment/PanelSchedule.aspx");
            // The plan is posted for 21 to 22 December, and the 22nd is read back below.
            browser.Post(new Dictionary<string, string> { { "ASPxDateEdit1", "21/12/2026" }, { "ASPxDateEdit2", "22/12/2026" }, { "ctl00$MainContent$ASPxComboBoxSchedule", schedule.IdSchedules.ToString() } }, "ButtonSave");
            var day = new DateTime(2026, 12, 22);
            Assert.Equal(schedule.IdSchedules.ToString(), dl.GetEmployeeScheduleChangeFromDate(employees[1].IdEmployees.ToString(), day).Rows.Cast<DataRow>().Single()["idScheduleAfter"].ToString());
            // The first employee was not selected, so it must have no schedule change from that
            // day.
            Assert.Empty(dl.GetEmployeeScheduleChangeFromDate(employees[0].IdEmployees.ToString(), day).Rows);
        }

        [Fact]
        public void EmployeesCostCenterAllocation_RowIsDeleted()
        {
            var employee = MovementPanelsTests.NewEmployee();
            var day = new DateTime(2026, 12, 14);
            // The allocation covers all of 14 December, from 00:00 to 23:59:59.
            dl.AddEmployeesCostCenterAllocation(employee.IdEmployees.ToString(), Oids.idCostCenter.ToString(), day, day.AddDays(1).AddSeconds(-1));
            var browser = portal.SignedIn();
            browser.Get("Employees/EmployeesCostCenterAllocation.aspx");
            browser.Post(new Dictionary<string, string> { { Tree, employee.IdEmployees.ToString() }, { "ASPxDateEditStartDate", "14/12/2026" }, { "ASPxDateEditEndDate", "14/12/2026" } }, "ASPxButtonConsult");

            // ButtonRecusar on this grid is expected to remove the allocation, and the count of
            // zero below checks it.
            Press(browser, Button(Row(browser.Html, employee.Name), "ButtonRecusar"));
            Assert.Equal(0, dl.GetEmployeesCostCenterAllocation(employee.IdEmployees.ToString(), day, day.AddDays(1)).Rows.Count);
        }

        [Fact]
        public void EmployeeWorkResume_RowDetailsOpenThatEmployeesClockingsOfTheMonth()
        {
            var department = new DepartmentDto { Name = "Resumo " + Guid.NewGuid().ToString("N").Substring(0, 8), IdFather = Oids.idDepartment };
            Assert.True(db.AddDepartmentDto(department));
            // Both employees sit in a fresh department, sorted by name, so index 1 in the resume
            // grid is expected to be employees[1].
            var employees = new[] { MovementPanelsTests.NewEmployee(department: department.IdDepartment), MovementPanelsTests.NewEmployee(department: department.IdDepartment) }.OrderBy(x => x.Name).ToArray();
            var browser = portal.SignedIn();
            for (int i = 0; i < 2; i++)
            {
                // The times depend on i: employee 0 clocks 08:10 and 16:40, employee 1 clocks
                // 08:11 and 16:41, so the details page shows whose clockings it lists.
                AttendanceJobsTests.AddClocking(browser, employees[i], "02/12/2026", "08:1" + i, EntryWork, true);
                AttendanceJobsTests.AddClocking(browser, employees[i], "02/12/2026", "16:4" + i, ExitWork, true);
                browser.Get("Attendance/EmployeeWorkResumeNew.aspx");
                var fields = new Dictionary<string, string> { { Tree, employees[i].IdEmployees.ToString() }, { "ASPxDateEdit1", "02/12/2026" }, { "ASPxDateEdit2", "02/12/2026" } };
                browser.Post(fields, "ASPxButtonConsult");
                browser.Post(fields, "ASPxButtonRecalcData");
            }

            // December's resume of the department, then the second row's details.
            browser.Get("Attendance/EmployeeWorkResume.aspx");
            // The department id goes in the tree field, so December 2026 is consulted for both of
            // its employees.
            browser.Post(new Dictionary<string, string> { { Tree, department.IdDepartment.ToString() }, { "ASPxComboBoxYear", "2026" }, { "ASPxComboBoxMonth", "12" } }, "ASPxButtonConsult");
            // Index 1 presses the second details button, the row of the second employee by name.
            Press(browser, Button(browser.Html, "ImageButtonDetails", 1));
            Assert.Contains("Attendance/EmployeeMovements.aspx", browser.Url);
            Assert.Contains("08:11", browser.Html);
            Assert.Contains("16:41", browser.Html);
            // 08:10 belongs to the first employee, so its absence shows the details are limited to
            // the pressed row's employee.
            Assert.DoesNotContain("08:10", browser.Html);
        }

        [Fact]
        public void MaterialRequest_TakesAFile()
        {
            var employee = MovementPanelsTests.NewEmployee();
            var browser = portal.SignedIn();
            browser.Get("MaterialRequest/MaterialRequestDetails.aspx");
            // The file is posted with no button name, and the reply must echo its name.
            Assert.Contains("size-chart.txt", browser.PostFile("size-chart.txt", new byte[] { 1, 2, 3 }));
            browser.Post(new Dictionary<string, string> { { "ctl00$MainContent$SelectionTree$ddNodes$TreeDeps$F", employee.IdEmployees.ToString() }, { "ASPxTextBoxSize", "40" }, { "ASPxTextBoxQuantity", "1" } }, "ButtonSave");
            var request = db.GetMaterialRequestListDtoByEmployees(new List<Guid> { employee.IdEmployees }, new DateTime(2020, 1, 1), new DateTime(2099, 12, 31), 0).Single();
            // The uploaded file is linked to the request saved afterwards, found by its file name.
            Assert.Contains(db.GetMaterialRequestFileListDtoByMaterialRequest(request.IdMaterialRequest), f => f.FileName == "size-chart.txt");
        }

        [Fact]
        public void PanelMakeMovement_SignedInEmployeeClocksInAndOut()
        {
            // The portal's clock is the configured zone (an id this machine knows); the employee and its
            // user are made through the data layer, as no page of the first commit makes them.
            var admin = portal.SignedIn();
            admin.Get("Configurations/Configuration.aspx");
            // The admin saves the zone through Configuration before the employee signs in.
            admin.Post(new Dictionary<string, string> { { "ctl00$MainContent$ASPxComboBoxGmtTime", "Europe/Lisbon" } }, "ButtonSave");
            var employee = MovementPanelsTests.NewEmployee();
            // The new employee gets a user with password "admin" and the admin role, and signs in
            // with it.
            var browser = portal.SignedIn(MovementPanelsTests.NewUser(employee, "admin", role: Oids.idRolesAdmin).Username, "admin");
            browser.Get("Employees/PanelMakeMovement.aspx");

            // What the view's script posts for Entry work and then Exit work.
            foreach (var method in new[] { "EntryWork", "ExitWork" })
            {
                // The same JSON body serves both methods: zero coordinates, work code index 0, the
                // flag unchecked and an empty justification.
                var body = "{\"latitude\":\"0\",\"longitude\":\"0\",\"checkedValue\":\"false\",\"workCodeIndex\":\"0\",\"justification\":\"\"}";
                // The page method is called at PanelMakeMovement.aspx/EntryWork and then
                // /ExitWork, and each reply must contain SuccessAddMoviment.
                Assert.Contains("SuccessAddMoviment", browser.PostJson("Employees/PanelMakeMovement.aspx/" + method, body).Content.ReadAsStringAsync().Result);
            }
            // The four-day window around now catches both clockings whatever offset the configured
            // zone applies.
            var types = dl.GetLastEmployeeMovimentsFrominterval(employee.IdEmployees.ToString(), DateTime.Now.AddDays(-2), DateTime.Now.AddDays(2), false).Rows.Cast<DataRow>().Select(r => r["movimentType"].ToString()).ToList();
            // The types must come back as entry then exit, in that order.
            Assert.Equal(new[] { EntryWork, ExitWork }, types);
        }
    }
}
