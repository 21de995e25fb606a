/*
 * Drives the running portal as an ordinary employee whose profile sees only their own data, and
 * checks the self-service pages. Each test creates a fresh employee through
 * MovementPanelsTests.NewEmployee. It writes that employee's rows straight into the database, or
 * signs in and acts through a page. Then it checks the page output or the database. The static
 * data-layer objects share the fixture's connection, so the rows they write are the ones the
 * portal reads.
 */
using System;
using System.Collections.Generic;
using DataLayer;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using Xunit;

namespace TimeTrack.Tests
{
    /// <summary>An ordinary employee's self-service, signed in with a profile that sees their own data only.</summary>
    [Collection("portal")]
    public class SelfServiceTests
    {
        /// <summary>
        /// Static, so every test of the class shares one connection string and one pair of
        /// data-layer objects built from it.
        /// </summary>
        static readonly string connection = PortalFixture.Connection;
        static readonly DataLayerDtos db = new DataLayerDtos(connection, "");
        static readonly DataLayer.DataLayer dl = new DataLayer.DataLayer("", "", connection, false);
        /// <summary>
        /// Function id granted to the profile in the clock-in test, the only test here that gives
        /// it.
        /// </summary>
        static readonly Guid AddMovement = new Guid("6ed1555a-481d-41e7-aee1-a5eea3c4b132");
        readonly PortalFixture portal;
        /// <summary>
        /// xUnit injects the fixture of the "portal" collection, so every class in that collection
        /// works against the same running portal.
        /// </summary>
        public SelfServiceTests(PortalFixture portal) { this.portal = portal; }

        // The employee's user, whose profile ("See your data only", as Users/Profile.aspx saves it) has these functions.
        Browser SignedIn(EmployeeDto employee, params Guid[] functions) =>
            portal.SignedIn(MovementPanelsTests.NewUser(employee, "admin", onlyIsData: true, functions: functions).Username, "admin");

        [Fact]
        public void OwnMaterialRequestAndExpense_ListedToTheEmployee()
        {
            // The database is shared across tests, so every description below carries this
            // employee's name; a Contains check can then only match this test's rows.
            var employee = MovementPanelsTests.NewEmployee();
            var option = new MaterialRequestOptionDto { Name = "Option " + employee.Name, Enable = true };
            var type = new ExpenseTypeDto { Name = "Type " + employee.Name };
            // Both must exist before the request and the expense, which reference option.Id and
            // type.Id after these calls.
            Assert.True(db.AddMaterialRequestOptionDto(option) && db.AddExpenseTypeDto(type));
            Assert.True(db.AddMaterialRequestDto(new MaterialRequestDto { IdEmployees = employee.IdEmployees, IdMaterialRequestOptions = option.Id, Description = "Desk " + employee.Name, Quantity = "1" }));
            // Dated today, so the one-day range posted below covers it.
            Assert.True(db.AddExpenseDto(new ExpenseDto { IdEmployees = employee.IdEmployees, IdExpenseTypes = type.Id, Description = "Taxi " + employee.Name, RequestedValue = 12.5m, RequestDate = DateTime.Today }));
            // The profile gets only the two list functions these pages need.
            var browser = SignedIn(employee, Oids.idFunctionstimetrackPortalMaterialRequisition, Oids.idFunctionstimetrackPortalExpensesList);
            // Both bounds are today, in the dd/MM/yyyy form the date edits are posted with, giving
            // a one-day range.
            string today = DateTime.Today.ToString("dd/MM/yyyy");

            browser.Get("MaterialRequest/MaterialRequestList.aspx");
            Assert.Contains("Desk " + employee.Name, browser.Post(new Dictionary<string, string> { { "ASPxDateEdit1", today }, { "ASPxDateEdit2", today } }, "ASPxButtonConsult"));
            browser.Get("Employees/ExpenseList.aspx");
            Assert.Contains("Taxi " + employee.Name, browser.Post(new Dictionary<string, string> { { "ASPxDateEditStartDate", today }, { "ASPxDateEditEndDate", today } }, "ASPxButtonConsult"));
        }

        [Fact]
        public void OwnAccessMovements_ConsultedByTheEmployee()
        {
            var employee = MovementPanelsTests.NewEmployee();
            // A movement at 08:00 today, with a description that makes it findable in the page's
            // output.
            dl.addMoviment(DateTime.Today.AddHours(8), employee.IdEmployees.ToString(), Oids.idMovimentsTypeEntryWork.ToString(), "", "", "", "door " + employee.Name, "0", "", "", true, false, true);
            // No functions are granted here: the own-data profile alone must be enough to consult
            // its movements.
            var browser = SignedIn(employee);
            string today = DateTime.Today.ToString("dd/MM/yyyy");

            browser.Get("Employees/AccessMovements.aspx");
            string html = browser.Post(new Dictionary<string, string> { { "ASPxDateEditStartDate", today }, { "ASPxDateEditEndDate", today } }, "ASPxButtonConsult");
            // The message is encoded as a JavaScript string because the page carries it inside
            // script. Its absence shows the consult ran without an employee picked in a tree.
            Assert.DoesNotContain(System.Web.HttpUtility.JavaScriptStringEncode(Resx.YouMustSelectAtLeastOneEmployee), html);
            Assert.Contains("door " + employee.Name, html);
        }

        [Fact]
        public void ProfileWithAddMovement_TheMastersLinkClocksTheEmployeeIn()
        {
            var employee = MovementPanelsTests.NewEmployee();
            var browser = SignedIn(employee, AddMovement);
            // The master page must show the clock-in link as soon as the profile holds that
            // function.
            Assert.Contains("href=\"../Employees/PanelMakeMovement.aspx\"", browser.Html);

            browser.Get("Employees/PanelMakeMovement.aspx");
            // JSON for the EntryWork page method: zero coordinates, unchecked, work code index 0
            // and no justification.
            var body = "{\"latitude\":\"0\",\"longitude\":\"0\",\"checkedValue\":\"false\",\"workCodeIndex\":\"0\",\"justification\":\"\"}";
            Assert.Contains("SuccessAddMoviment", browser.PostJson("Employees/PanelMakeMovement.aspx/EntryWork", body).Content.ReadAsStringAsync().Result);
            // Exactly one movement in the window from yesterday to two days ahead, so the click
            // stored one row for today.
            Assert.Equal(1, dl.GetLastEmployeeMovimentsFrominterval(employee.IdEmployees.ToString(), DateTime.Today.AddDays(-1), DateTime.Today.AddDays(2), true).Rows.Count);
        }
    }
}
