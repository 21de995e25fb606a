using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using time.track.logic;
using time.track.logic.Dtos;
using Xunit;

namespace TimeTrack.Tests
{
    /// <summary>
    /// The yearly calendar's Save (AbsencesVacations/Vacations.aspx) stores the days its month box holds. The test writes
    /// into the box the codes its script (Vacations.js) would leave there after a person marks days (3), then deselects (1)
    /// and marks a half day (9), then approves (A for a half day); the script itself is not run here.
    /// </summary>
    [Collection("portal")]
    public class VacationsMonthBoxTests
    {
        readonly PortalFixture portal;
        public VacationsMonthBoxTests(PortalFixture portal) { this.portal = portal; }

        static readonly string cs = PortalFixture.Connection;
        static readonly DataLayer.DataLayerDtos db = new DataLayer.DataLayerDtos(cs, "");
        static readonly DataLayer.DataLayer dl = new DataLayer.DataLayer("", "", cs, false);

        [Fact]
        public void Save_StoresTheDaysAsTheMonthBoxCodesThem_MarkedThenDeselectedHalvedAndApproved()
        {
            // Days are booked without a schedule (no page of the first commit gives one), as the Parameters page allows.
            var parameter = db.GetAllParameterDto().Single(p => p.Name == "vacationsWithoutSchedule");
            string old = parameter.Value;
            parameter.Value = "True";
            Assert.True(db.UpdateParameterDto(parameter));
            try
            {
                var employee = MovementPanelsTests.NewEmployee();
                var browser = new Browser(portal.BaseUrl);
                portal.SignIn(browser);
                browser.Get("AbsencesVacations/Vacations.aspx");
                browser.Post(new Dictionary<string, string> { { "ctl00$MainContent$SelectionTree$ddNodes$TreeDeps$F", employee.IdEmployees.ToString() } }, "ASPxButtonConsult");

                // The first Monday and Tuesday of this year's December.
                var monday = new DateTime(DateTime.Now.Year, 12, 1);
                while (monday.DayOfWeek != DayOfWeek.Monday) monday = monday.AddDays(1);
                List<DataRow> Save(char first, char second)
                {
                    // Save frees the days it did not touch since a second before it began: a person's next Save comes later than that.
                    System.Threading.Thread.Sleep(1100);
                    var days = Regex.Match(browser.Html, "name=\"[^\"]*ASPxTextBoxMonth12Vacations\"[^>]*value=\"([^\"]*)\"").Groups[1].Value.Split(',');
                    days[monday.Day - 1] = first.ToString();
                    days[monday.Day] = second.ToString();
                    browser.Post(new Dictionary<string, string> { { "ASPxTextBoxMonth12Vacations", string.Join(",", days) } }, "ButtonSave");
                    return dl.getEmployeeVacationsByPeriod(employee.IdEmployees.ToString(), monday, monday.AddDays(2)).Rows.Cast<DataRow>().OrderBy(r => Convert.ToDateTime(r["startDate"])).ToList();
                }

                var marked = Save('3', '3');
                Assert.Equal(new[] { monday, monday.AddDays(1) }, marked.Select(r => Convert.ToDateTime(r["startDate"])));
                Assert.All(marked, r => Assert.False(Convert.ToBoolean(r["approved"])));

                var halved = Save('1', '9').Single();
                Assert.Equal(monday.AddDays(1), Convert.ToDateTime(halved["startDate"]));
                Assert.Equal(0.5, Convert.ToDouble(halved["numberDays"]));
                Assert.False(Convert.ToBoolean(halved["approved"]));

                var approved = Save('1', 'A').Single();
                Assert.Equal(0.5, Convert.ToDouble(approved["numberDays"]));
                Assert.True(Convert.ToBoolean(approved["approved"]));
            }
            finally
            {
                parameter.Value = old;
                db.UpdateParameterDto(parameter);
            }
        }

        [Fact]
        public void SavedAgain_UnderADepartmentLimitOfOne_KeepsTheEmployeesOwnDay()
        {
            // One employee of a department may be off on a day; the employee's own day does not count against it.
            var parameters = db.GetAllParameterDto().Where(p => p.Name == "vacationsWithoutSchedule" || p.Name == "limitDepartmentVacations").ToList();
            var old = parameters.Select(p => p.Value).ToList();
            foreach (var p in parameters) { p.Value = p.Name == "vacationsWithoutSchedule" ? "True" : "1"; Assert.True(db.UpdateParameterDto(p)); }
            try
            {
                var department = new DepartmentDto { Name = "V" + Guid.NewGuid().ToString("N").Substring(0, 8), IdFather = Oids.idDepartment };
                Assert.True(db.AddDepartmentDto(department));
                var employee = MovementPanelsTests.NewEmployee(department: department.IdDepartment);
                var browser = new Browser(portal.BaseUrl);
                portal.SignIn(browser);
                browser.Get("AbsencesVacations/Vacations.aspx");
                browser.Post(new Dictionary<string, string> { { "ctl00$MainContent$SelectionTree$ddNodes$TreeDeps$F", employee.IdEmployees.ToString() } }, "ASPxButtonConsult");

                var monday = new DateTime(DateTime.Now.Year, 12, 1);
                while (monday.DayOfWeek != DayOfWeek.Monday) monday = monday.AddDays(1);
                var days = Regex.Match(browser.Html, "name=\"[^\"]*ASPxTextBoxMonth12Vacations\"[^>]*value=\"([^\"]*)\"").Groups[1].Value.Split(',');
                days[monday.Day - 1] = "3";
                browser.Post(new Dictionary<string, string> { { "ASPxTextBoxMonth12Vacations", string.Join(",", days) } }, "ButtonSave");
                Assert.Single(dl.getEmployeeVacationsByPeriod(employee.IdEmployees.ToString(), monday, monday.AddDays(1)).Rows);

                // The calendar saved again as it shows, a second later: the day stays booked.
                System.Threading.Thread.Sleep(1100);
                browser.Post(new Dictionary<string, string>(), "ButtonSave");
                Assert.Single(dl.getEmployeeVacationsByPeriod(employee.IdEmployees.ToString(), monday, monday.AddDays(1)).Rows);
            }
            finally
            {
                for (int i = 0; i < parameters.Count; i++) { parameters[i].Value = old[i]; db.UpdateParameterDto(parameters[i]); }
            }
        }
    }
}
