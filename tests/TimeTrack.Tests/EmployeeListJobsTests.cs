/*
 * Drives the employee list page and the approval page as signed-in browsers that post form fields
 * and postback targets. Each postback posts the selection tree field with the root department, and
 * the employee grid is cut out of the returned HTML by Grid. Rows are found by their data-key,
 * which holds the employee id, and the row's position is what the grid's custom button callback
 * takes. One test changes the approval parameters and restores them in a finally block, because
 * the database is shared with the other tests of the collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using DataLayer;
using time.track.logic;
using time.track.logic.Dtos;
using Xunit;

namespace TimeTrack.Tests
{
    /// <summary>
    /// The employee list through the running portal as the administrator: the employees the
    /// data layer made, active ones by default and the disabled ones behind the inactive checkbox.
    /// </summary>
    [Collection("portal")]
    public class EmployeeListJobsTests
    {
        /// <summary>
        /// The selection tree's field name. Posting the root department here selects that
        /// department and the departments under it.
        /// </summary>
        const string Tree = "ctl00$MainContent$SelectionTree$ddNodes$TreeDeps$S";

        static readonly DataLayerDtos db = new DataLayerDtos(PortalFixture.Connection, "");

        readonly PortalFixture portal;
        public EmployeeListJobsTests(PortalFixture portal) { this.portal = portal; }

        static string Grid(string html)
        {
            // The slice runs from the grid's id attribute to the first </table> after it. If the
            // page has no grid, start is -1 and the second IndexOf throws.
            int start = html.IndexOf("id=\"ctl00_MainContent_ASPxGridView1\"");
            return html.Substring(start, html.IndexOf("</table>", start) - start);
        }

        [Fact]
        public void List_ShowsActiveEmployees_InactiveCheckboxShowsDisabledOnes_AndItsButtonActivates()
        {
            var active = MovementPanelsTests.NewEmployee();
            var disabled = MovementPanelsTests.NewEmployee(enable: false);
            var browser = new Browser(portal.BaseUrl);
            portal.SignIn(browser);

            browser.Get("Employees/EmployeeList.aspx");
            // Consulting with the root department lists the employees of the whole tree.
            browser.Post(new Dictionary<string, string> { { Tree, Oids.idDepartment.ToString() } }, "ASPxButtonConsult");
            var grid = Grid(browser.Html);
            Assert.Contains(active.Name, grid);
            Assert.Contains("Lisboa", grid);
            Assert.DoesNotContain(disabled.Name, grid);
            // The system's own employee (the seed's administrator) is never listed.
            Assert.DoesNotContain("Administrador", grid);

            // The tree shows the root and every department under it checked, all under one field name; the
            // Browser posts one value per name, so the root (which selects its subtree) is posted again.
            browser.Post(new Dictionary<string, string> { { Tree, Oids.idDepartment.ToString() }, { "ASPxCheckBoxDisable", "on" } }, "ASPxCheckBoxDisable");
            grid = Grid(browser.Html);
            Assert.Contains(disabled.Name, grid);
            Assert.DoesNotContain(active.Name, grid);

            // With the inactive employees listed, the row's button activates the employee.
            var keys = Regex.Matches(grid, @"<tr data-key=""([^""]*)""").Cast<Match>().Select(m => m.Groups[1].Value).ToList();
            int index = keys.IndexOf(disabled.IdEmployees.ToString());
            // The __EVENTARGUMENT has the form Custom:<row index>:<button id>, and the event
            // target is the grid.
            browser.Post(new Dictionary<string, string> { { Tree, Oids.idDepartment.ToString() }, { "__EVENTARGUMENT", "Custom:" + index + ":processOnServerCustomButtonEnable" } }, "ASPxGridView1");
            Assert.True(db.GetEmployeeDto(disabled.IdEmployees).Enable);
            // Once active, the employee drops out of the list of inactive employees that is shown
            // again.
            Assert.DoesNotContain(disabled.Name, Grid(browser.Html));
        }

        [Fact]
        public void List_RowsOfInactiveEmployeesOfferTheEnableButton_ActiveOnesTheDisableButton()
        {
            var disabled = MovementPanelsTests.NewEmployee(enable: false);
            var browser = portal.SignedIn();
            browser.Get("Employees/EmployeeList.aspx");
            var grid = Grid(browser.Html);
            // The default view lists active employees only, so only the disable button appears.
            Assert.Contains("data-button-id=\"processOnServerCustomButtonDisable\"", grid);
            Assert.DoesNotContain("data-button-id=\"processOnServerCustomButtonEnable\"", grid);

            browser.Post(new Dictionary<string, string> { { Tree, Oids.idDepartment.ToString() }, { "ASPxCheckBoxDisable", "on" } }, "ASPxCheckBoxDisable");
            grid = Grid(browser.Html);
            Assert.Contains(disabled.Name, grid);
            Assert.Contains("data-button-id=\"processOnServerCustomButtonEnable\"", grid);
            Assert.DoesNotContain("data-button-id=\"processOnServerCustomButtonDisable\"", grid);
        }

        [Fact]
        public void InactiveEmployeeActivatedByAUserWhoseRemovalsNeedApproval_StaysInactiveUntilTheRequestIsApproved()
        {
            // Removals need two approvals, and the administrator role's new user is no approval administrator.
            var values = new Dictionary<string, string> { { "approvalDeleteEmployeesRequired", "True" }, { "requiredNumberOfApprovals", "True" }, { "numberOfApprovals", "2" } };
            var parameters = db.GetAllParameterDto().Where(p => values.ContainsKey(p.Name)).ToList();
            // Keeps the old values so the finally block can restore them, including
            // numberOfApprovals after it is changed to 1.
            var old = parameters.ToDictionary(p => p.Name, p => p.Value);
            parameters.ForEach(p => { p.Value = values[p.Name]; Assert.True(db.UpdateParameterDto(p)); });
            try
            {
                var disabled = MovementPanelsTests.NewEmployee(enable: false);
                var user = MovementPanelsTests.NewUser(MovementPanelsTests.NewEmployee(), "Secret-1", role: Oids.idRolesAdmin);
                var browser = portal.SignedIn(user.Username, "Secret-1");
                browser.Get("Employees/EmployeeList.aspx");
                browser.Post(new Dictionary<string, string> { { Tree, Oids.idDepartment.ToString() }, { "ASPxCheckBoxDisable", "on" } }, "ASPxCheckBoxDisable");
                int index = Regex.Matches(Grid(browser.Html), @"<tr data-key=""([^""]*)""").Cast<Match>().Select(m => m.Groups[1].Value).ToList().IndexOf(disabled.IdEmployees.ToString());
                browser.Post(new Dictionary<string, string> { { Tree, Oids.idDepartment.ToString() }, { "__EVENTARGUMENT", "Custom:" + index + ":processOnServerCustomButtonEnable" } }, "ASPxGridView1");

                var saved = db.GetEmployeeDto(disabled.IdEmployees);
                // The activation is held as an approval request instead of being applied, so the
                // employee stays disabled.
                Assert.Equal(3, saved.TypeOfApproval);
                Assert.False(saved.Enable);

                // With one approval needed now, the administrator's on ApproveEmployees is final: the activation takes effect.
                var number = parameters.Single(p => p.Name == "numberOfApprovals");
                number.Value = "1";
                Assert.True(db.UpdateParameterDto(number));
                var admin = portal.SignedIn();
                admin.Get("Employees/ApproveEmployees.aspx");
                // Finds the approve button's field name in the row keyed by the employee id.
                // Singleline lets .*? run across the row's lines.
                string button = Regex.Match(admin.Html, @"<tr data-key=""" + disabled.IdEmployees + @""">.*?name=""([^""]*\$ButtonAprovar)""", RegexOptions.Singleline).Groups[1].Value;
                // An image button submits its name with .x and .y coordinates, which is how the
                // server sees which button was clicked.
                admin.Post(new Dictionary<string, string> { { button + ".x", "1" }, { button + ".y", "1" } });
                Assert.True(db.GetEmployeeDto(disabled.IdEmployees).Enable);
            }
            finally { parameters.ForEach(p => { p.Value = old[p.Name]; db.UpdateParameterDto(p); }); }
        }

        [Fact]
        public void SelectionTree_ItsTextUpdateScriptIsRenderedAgainAfterAFullPostback()
        {
            // The tree's CloseUp calls UpdateText_<its ID>, so every full render of the page needs the function.
            var browser = portal.SignedIn();
            browser.Get("Employees/EmployeeList.aspx");
            // The function has to be present on the first render and again after the full
            // postback.
            Assert.Contains("function UpdateText_SelectionTree(value)", browser.Html);
            browser.Post(new Dictionary<string, string> { { Tree, Oids.idDepartment.ToString() } }, "ASPxButtonConsult");
            Assert.Contains("function UpdateText_SelectionTree(value)", browser.Html);
        }
    }
}
