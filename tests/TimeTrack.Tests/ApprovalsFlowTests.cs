/*
 * Drives three approval flows against the running portal shared through the "portal" collection.
 * Page posts go through Browser, and direct reads and writes go through the static DataLayerDtos
 * and DataLayer objects on the portal's own connection. Each test makes its own employees with
 * MovementPanelsTests.NewEmployee, so the row lookups by name land on this test's rows. Setup that
 * no page is asked to do, such as expense types, superior links, alerts and clockings, is written
 * straight to the database. The outcome is then read back either from the database or from the
 * grid HTML the portal returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using DataLayer;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using Xunit;

namespace TimeTrack.Tests
{
    /// <summary>
    /// A manager's approvals through the running portal: a leader given the expenses approval in
    /// EmployeesDataAssignment → Leaders approves the employee's expense; a request's alert reaches
    /// the leader's e-mail; a clocking approved in ApproveMoviments shows who approved it in
    /// ConsultTrackingRequests.
    /// </summary>
    [Collection("portal")]
    public class ApprovalsFlowTests
    {
        /// <summary>
        /// Posted name of the selection tree's value; an employee id sent under it selects that
        /// employee before a consult button is pressed.
        /// </summary>
        const string Tree = "ctl00$MainContent$SelectionTree$ddNodes$TreeDeps$S";
        const string EntryWork = "47dbbf47-5a16-4c7b-85eb-f85f88e83cce";
        /// <summary>
        /// Static, so every test in the class shares one connection and one pair of data-layer
        /// objects, all pointing at the database the running portal writes to.
        /// </summary>
        static readonly string connection = PortalFixture.Connection;
        static readonly DataLayerDtos db = new DataLayerDtos(connection, "");
        static readonly DataLayer.DataLayer dl = new DataLayer.DataLayer("", "", connection, false);

        readonly PortalFixture portal;
        public ApprovalsFlowTests(PortalFixture portal) { this.portal = portal; }

        /// <summary>
        /// Appends the first 8 hex digits of a new GUID with no separator, so Unique("u") gives a
        /// 9-character login and Unique("chefe") a distinct mailbox name on each run.
        /// </summary>
        static string Unique(string prefix) => prefix + Guid.NewGuid().ToString("N").Substring(0, 8);

        // Posts the image button of the grid row that shows the text.
        static void ClickRow(Browser browser, string text, string button)
        {
            // Splits the page into table rows and keeps the one row holding both the text and the
            // button name; Single throws on zero or several matches, failing the test instead of
            // pressing another row's button.
            var row = Regex.Matches(browser.Html, @"<tr[^>]*>(.*?)</tr>", RegexOptions.Singleline).Cast<Match>().Single(m => m.Value.Contains(text) && m.Value.Contains(button));
            // Takes the whole name attribute that ends with the button id, which carries the
            // grid's container prefix and the row's own position.
            string name = Regex.Match(row.Value, @"name=""([^""]*" + button + @")""").Groups[1].Value;
            // An image button submits its click point as name.x and name.y; posting both makes the
            // page run that button's command for that row.
            browser.Post(new Dictionary<string, string> { { name + ".x", "1" }, { name + ".y", "1" } });
        }

        [Fact]
        public void Leader_GivenTheExpensesApprovalInTheLeadersPanel_ApprovesTheEmployeesExpense()
        {
            var employee = MovementPanelsTests.NewEmployee();
            var leader = MovementPanelsTests.NewEmployee();
            var type = new ExpenseTypeDto { Name = Unique("T") };
            var expense = new ExpenseDto { IdEmployees = employee.IdEmployees, IdExpenseTypes = type.Id, Description = "Portagens", RequestedValue = 7.5m, RequestDate = DateTime.Today };
            Assert.True(db.AddExpenseTypeDto(type) && db.AddExpenseDto(expense));
            // The leader's user gets only the expenses list and approve functions, which are what
            // the later sign-in needs to reach ExpenseList and its approve button.
            string login = MovementPanelsTests.NewUser(leader, "Secret-1", Unique("u"), functions: new[] { Oids.idFunctionstimetrackPortalExpensesList, Oids.idFunctionstimetrackPortalExpensesApprove }).Username;

            // The administrator makes the leader the employee's superior for expenses (3).
            var browser = new Browser(portal.BaseUrl);
            portal.SignIn(browser);
            browser.Get("Employees/EmployeesDataAssignment.aspx");
            // The row index comes from the selection checkbox value that precedes the employee's
            // name in the same row; the negative lookahead keeps the match from running into a
            // later row.
            browser.Tick("ASPxGridView1$S", Regex.Match(browser.Html, @"ASPxGridView1\$S"" value=""(\d+)"" />(?:(?!</tr>).)*" + employee.Name, RegexOptions.Singleline).Groups[1].Value);
            // The action value is posted with Button1 while the row is ticked, and PanelLeaders is
            // then loaded on the same Browser session.
            browser.Post(new Dictionary<string, string> { { "ctl00$MainContent$ASPxComboBoxAction", "4" } }, "Button1");
            browser.Get("EmployeesDataAssignment/PanelLeaders.aspx");
            browser.Post(new Dictionary<string, string> { { "ASPxComboBoxLeader", leader.IdEmployees.ToString() }, { "ASPxCheckBoxListTypes", "3" } }, "ButtonSave");

            // The leader consults the expenses of the day and approves the employee's.
            portal.SignIn(browser, login, "Secret-1");
            // Runs under the leader's session, so the list shows what the leader may approve.
            browser.Get("Employees/ExpenseList.aspx");
            string today = DateTime.Today.ToString("dd/MM/yyyy");
            // Start and end are both today, the expense's RequestDate, so the expense falls inside
            // the consulted range.
            browser.Post(new Dictionary<string, string> { { Tree, employee.IdEmployees.ToString() }, { "ASPxDateEditStartDate", today }, { "ASPxDateEditEndDate", today } }, "ASPxButtonConsult");
            ClickRow(browser, employee.Name, "ButtonAprovar");

            // A new expense starts at status 0 and is expected at 1 once the leader's approve
            // button has run.
            Assert.Equal(1, db.GetExpenseDto(expense.Id).Status);
        }

        [Fact]
        public void RequestAlert_SentToSuperiors_QueuesTheLeadersEmail()
        {
            var employee = MovementPanelsTests.NewEmployee();
            // The leader needs a company e-mail unique to this run, because the queued e-mail is
            // later matched by that address.
            var leader = MovementPanelsTests.NewEmployee(email: Unique("chefe") + "@example.com");
            // A level 1 superior link made straight in the database; it is what SendToSuperior has
            // to follow to reach the leader.
            Assert.True(db.AddEmployeeSuperiorDto(new EmployeeSuperiorDto { IdEmployees = employee.IdEmployees, IdEmployeesSuperior = leader.IdEmployees, Level = 1, TypeOfLevel = "0" }));
            // An alert on absence requests (Approve Abences) for the employee, e-mailed to the superiors.
            var alert = new AlertDto { Name = Unique("Al"), IdAlertType = new Guid("c843159b-7162-46b3-93fa-6620b5e95190"), Active = 1, SendToSuperior = true, SuperiorSubjectTemplate = "Pedido de ausência", SuperiorBodyTemplate = "Por aprovar" };
            // Both rows are needed: the alert, and its link to this employee.
            Assert.True(db.AddAlertDto(alert) && db.AddEmployeeAlertDto(new EmployeeAlertDto { IdAlerts = alert.IdAlerts, IdEmployees = employee.IdEmployees }));

            // FormNewAbsences' alert for a request that waits for approval.
            var logic = ImportFileTests.SignedInLogic(connection);
            // The request date passed is 16 December 2026, but the lookup below searches today to
            // tomorrow, so the queued e-mail is found by when it was queued.
            logic.Core.needToSendAlert(employee.IdEmployees.ToString(), alert.IdAlertType.ToString(), new DateTime(2026, 12, 16, 10, 0, 0), "", "", "", "", "", Guid.NewGuid().ToString(), "",
                "AbsencesVacations/FormConsultAbsences.aspx", "", "", Resx.Absence, "Consulta", -1);

            // AlertExportEmails' list of the e-mails of the employee's alerts.
            var emails = dl.GetEmailsSentByEmployeesAndDate(employee.IdEmployees.ToString(), DateTime.Today, DateTime.Today.AddDays(1)).Rows.Cast<System.Data.DataRow>();
            // sendTo is expected as the leader's address followed by one semicolon, and the
            // subject as SuperiorSubjectTemplate exactly as given.
            Assert.Contains(emails, e => e["sendTo"].ToString() == leader.CompanyEmail + ";" && e["subject"].ToString() == "Pedido de ausência");
        }

        [Fact]
        public void ClockingApproved_TrackingRequestsShowsWhoApprovedIt()
        {
            var employee = MovementPanelsTests.NewEmployee();
            // A 9:00 entry for today saved with approved false, so it waits in ApproveMoviments; a
            // "-1" reply is treated as a failed insert.
            Assert.NotEqual("-1", dl.addMoviment(DateTime.Today.AddHours(9), employee.IdEmployees.ToString(), EntryWork, "", "", "", "", "0", "", "", false, true, false, false));
            var browser = new Browser(portal.BaseUrl);
            portal.SignIn(browser);
            browser.Get("Employees/ApproveMoviments.aspx");
            // Selecting the employee in the tree and pressing ASPxButton2 lists that employee's
            // pending clockings.
            browser.Post(new Dictionary<string, string> { { Tree, employee.IdEmployees.ToString() } }, "ASPxButton2");
            ClickRow(browser, employee.Name, "ButtonAprovar");

            browser.Get("Attendance/ConsultTrackingRequests.aspx");
            string today = DateTime.Today.ToString("dd/MM/yyyy");
            // Both dates are today, covering the 9:00 clocking that was just approved.
            browser.Post(new Dictionary<string, string> { { Tree, employee.IdEmployees.ToString() }, { "ASPxDateEdit1", today }, { "ASPxDateEdit2", today } }, "ASPxButton2");

            // The approver's column holds the administrator's name.
            string grid = Regex.Match(browser.Html, @"id=""ctl00_MainContent_ASPxGridView1"">.*?</table>", RegexOptions.Singleline).Value;
            var header = Regex.Matches(grid, @"<th[^>]*>(.*?)</th>", RegexOptions.Singleline).Cast<Match>().Select(m => m.Groups[1].Value.Trim()).ToList();
            // Header and cell lists line up only if the employee's row has one td per th.
            var row = Regex.Matches(grid, @"<tr[^>]*>(.*?)</tr>", RegexOptions.Singleline).Cast<Match>().Single(m => m.Value.Contains(employee.Name));
            var cells = Regex.Matches(row.Value, @"<td[^>]*>(.*?)</td>", RegexOptions.Singleline).Cast<Match>().Select(m => m.Groups[1].Value.Trim()).ToList();
            // The approver column is found by its localized header rather than by a fixed
            // position; IndexOf returns -1 if the header is missing, and cells[-1] then throws and
            // fails the test.
            Assert.Equal("Administrador", cells[header.IndexOf(Resx.NameApprover)]);
        }
    }
}
