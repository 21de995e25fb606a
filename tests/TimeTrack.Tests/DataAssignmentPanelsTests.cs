/*
 * Assigns a department and a leader to two employees by driving the EmployeesDataAssignment opener
 * and its panels over HTTP, then checks each employee through DataLayerDtos. Ticking and posting
 * the action on the opener must come first, because the two panel pages get no employee ids of
 * their own.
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
    /// <summary>EmployeesDataAssignment's panels, through the running portal, signed in as the administrator.</summary>
    [Collection("portal")]
    public class DataAssignmentPanelsTests
    {
        /// <summary>
        /// Static and shared by the class. It seeds the department and reads back the employee and
        /// superior rows.
        /// </summary>
        static readonly DataLayerDtos db = new DataLayerDtos(PortalFixture.Connection, "");

        readonly PortalFixture portal;
        public DataAssignmentPanelsTests(PortalFixture portal) { this.portal = portal; }

        [Fact]
        public void TwoTickedEmployees_GetTheDepartmentAndTheLeaderOfThePanels()
        {
            var employees = new[] { MovementPanelsTests.NewEmployee(), MovementPanelsTests.NewEmployee() };
            // The leader is a separate new employee and is not ticked, so it is assigned and not
            // changed.
            var leader = MovementPanelsTests.NewEmployee();
            // The department is created under Oids.idDepartment and named after the first
            // employee, so it is a new row for each run.
            var department = new DepartmentDto { Name = "Atribuição " + employees[0].Name, IdFather = Oids.idDepartment };
            Assert.True(db.AddDepartmentDto(department));
            var browser = new Browser(portal.BaseUrl);
            portal.SignIn(browser);

            browser.Get("Employees/EmployeesDataAssignment.aspx");
            // The pattern takes the select check box value from a row whose text reaches the
            // employee's name before any </tr>. For example, ASPxGridView1$S" value="4" />
            // followed by that name in the same row ticks "4".
            foreach (var employee in employees)
                browser.Tick("ASPxGridView1$S", Regex.Match(browser.Html, @"ASPxGridView1\$S"" value=""(\d+)"" />(?:(?!</tr>).)*" + employee.Name, RegexOptions.Singleline).Groups[1].Value);
            // Action value 1 with Button1 makes the page answer with the showPanelDepartment
            // script.
            browser.Post(new Dictionary<string, string> { { "ctl00$MainContent$ASPxComboBoxAction", "1" } }, "Button1");
            Assert.Contains("showPanelDepartment();", browser.Html);

            browser.Get("EmployeesDataAssignment/PanelDepartment.aspx");
            browser.Post(new Dictionary<string, string> { { "ASPxComboBoxDepartment", department.IdDepartment.ToString() } }, "ButtonSave");
            browser.Get("EmployeesDataAssignment/PanelLeaders.aspx");
            // The check box value "1" posted here is what comes back as the superior's
            // TypeOfLevel.
            browser.Post(new Dictionary<string, string> { { "ASPxComboBoxLeader", leader.IdEmployees.ToString() }, { "ASPxCheckBoxListTypes", "1" } }, "ButtonSave");

            foreach (var employee in employees)
            {
                Assert.Equal(department.IdDepartment, db.GetEmployeeDto(employee.IdEmployees).IdDepartment);
                // Single also proves each employee got exactly one superior row.
                var superior = db.GetEmployeeSuperiorListDtoByEmployee(employee.IdEmployees).Single();
                Assert.Equal(leader.IdEmployees, superior.IdEmployeesSuperior);
                Assert.Equal("1", superior.TypeOfLevel);
            }
        }
    }
}
