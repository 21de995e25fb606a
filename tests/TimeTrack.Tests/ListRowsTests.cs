/*
 * Drives the running portal as the signed-in administrator to reach two list rows through their
 * own controls. The first is a material request opened from its row's edit button; the second is
 * an expense whose approved value, payment date and paid flag are edited inline in the grid. Each
 * test seeds its rows through the data layer for a fresh employee, posts the list page's filter
 * (employee tree node plus a date range) and finds the row by its text with Row. It then follows
 * or posts the row's command and reads the result back from the page or the database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using DataLayer;
using time.track.logic;
using time.track.logic.Dtos;
using Xunit;

namespace TimeTrack.Tests
{
    /// <summary>List rows that no control reached, through the running portal as the administrator.</summary>
    [Collection("portal")]
    public class ListRowsTests
    {
        /// <summary>
        /// Form field for the selection tree's checked nodes; posting an employee id under it
        /// selects that employee before a consult.
        /// </summary>
        const string Tree = "ctl00$MainContent$SelectionTree$ddNodes$TreeDeps$S";
        static readonly DataLayerDtos db = new DataLayerDtos(PortalFixture.Connection, "");

        readonly PortalFixture portal;
        public ListRowsTests(PortalFixture portal) { this.portal = portal; }

        /// <summary>
        /// Takes each non-greedy &lt;tr data-key ...&gt;...&lt;/tr&gt; match (Singleline, so rows
        /// spanning lines match) and returns the first containing the text; First throws when no
        /// row has it, which fails the test.
        /// </summary>
        static string Row(string html, string text) => Regex.Matches(html, "<tr data-key.*?</tr>", RegexOptions.Singleline).Cast<Match>().Select(m => m.Value).First(r => r.Contains(text));

        [Fact]
        public void MaterialRequestOpensFromItsRowsEditButton()
        {
            var employee = MovementPanelsTests.NewEmployee();
            var browser = portal.SignedIn();
            var request = new MaterialRequestDto { IdEmployees = employee.IdEmployees, Description = "Luvas " + employee.Name, Size = "9", Quantity = "3" };
            Assert.True(db.AddMaterialRequestDto(request));

            browser.Get("MaterialRequest/MaterialRequestList.aspx");
            // Day-first dates; the wide range together with the employee's node narrows the grid
            // to this employee's requests.
            browser.Post(new Dictionary<string, string> { { Tree, employee.IdEmployees.ToString() }, { "ASPxDateEdit1", "01/01/2020" }, { "ASPxDateEdit2", "31/12/2099" } }, "ASPxButtonConsult");
            var row = Row(browser.Html, request.Description);
            Assert.Contains("data-button-id=\"editButton\"", row);

            // portal.js opens the grid's cpEditRedirectUrl with the row's key.
            string url = Regex.Match(browser.Html, "data-cp-edit-redirect-url=\"([^\"]*)\"").Groups[1].Value;
            string key = Regex.Match(row, "data-key=\"([^\"]*)\"").Groups[1].Value;
            // The redirect URL sits HTML-encoded in an attribute, so it is decoded before the row
            // key is appended, relative to the MaterialRequest folder.
            browser.Get("MaterialRequest/" + HttpUtility.HtmlDecode(url) + key);
            // The edit page shows the description inside its textarea, proving the key reached the
            // seeded record.
            Assert.Contains(">" + request.Description + "</textarea>", browser.Html);
        }

        [Fact]
        public void ExpensesApprovedValuePaymentDateAndPaidAreEditedFromTheGrid()
        {
            var employee = MovementPanelsTests.NewEmployee();
            var browser = portal.SignedIn();
            var type = new ExpenseTypeDto { Name = "Refeição" };
            Assert.True(db.AddExpenseTypeDto(type));
            var expense = new ExpenseDto { IdEmployees = employee.IdEmployees, IdExpenseTypes = type.Id, Description = "Jantar " + employee.Name, RequestedValue = 30m, RequestDate = new DateTime(2025, 3, 6) };
            Assert.True(db.AddExpenseDto(expense));

            browser.Get("Employees/ExpenseList.aspx");
            browser.Post(new Dictionary<string, string> { { Tree, employee.IdEmployees.ToString() }, { "ASPxDateEditStartDate", "01/03/2025" }, { "ASPxDateEditEndDate", "31/03/2025" } }, "ASPxButtonConsult");
            // Pulls the row's command argument, for example Edit:3, and posts it as the grid's
            // event argument to put that row into edit mode.
            string edit = Regex.Match(Row(browser.Html, expense.Description), "data-command=\"(Edit:\\d+)\"").Groups[1].Value;
            browser.Post(new Dictionary<string, string> { { "__EVENTARGUMENT", edit } }, "ASPxGridView1");
            // The row in edit: an editor for each of the three columns the code updates.
            var editors = Regex.Matches(browser.Html, "name=\"(ctl00\\$MainContent\\$ASPxGridView1\\$E\\d+)\"").Cast<Match>().Select(m => m.Groups[1].Value).ToList();
            Assert.Equal(3, editors.Count);
            // Values follow the portal's culture: "27,5" is read as 27.5 and 31/03/2025 is day
            // first; the Update argument saves the edited row.
            browser.Post(new Dictionary<string, string> { { editors[0], "27,5" }, { editors[1], "31/03/2025" }, { editors[2], "true" }, { "__EVENTARGUMENT", "Update" } }, "ASPxGridView1");

            // Checked twice: in the re-rendered row text and in the stored expense.
            Assert.Contains("27,5", Row(browser.Html, expense.Description));
            var saved = db.GetExpenseDto(expense.Id);
            Assert.Equal(27.5m, saved.ApprovedValue);
            Assert.Equal(new DateTime(2025, 3, 31), saved.ExpectedPaymentDate);
            Assert.True(saved.Paid);
        }
    }
}
