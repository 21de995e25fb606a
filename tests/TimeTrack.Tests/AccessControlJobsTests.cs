using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using Xunit;

namespace TimeTrack.Tests
{
    /// <summary>
    /// The access-control job through the portal as the administrator (option 0, which checks no
    /// licence module): an access group and a daily access schedule made in their grids, a weekly schedule
    /// built from it, the group and the weekly schedule given to an employee on a terminal, and the
    /// assignment read back in the consult page.
    /// </summary>
    [Collection("portal")]
    public class AccessControlJobsTests
    {
        readonly PortalFixture portal;
        public AccessControlJobsTests(PortalFixture portal) { this.portal = portal; }

        static readonly string Connection = PortalFixture.Connection;
        static readonly DataLayer.DataLayerDtos db = new DataLayer.DataLayerDtos(Connection, "");

        const string EntryWork = "47dbbf47-5a16-4c7b-85eb-f85f88e83cce";
        const string ExitWork = "15fdeb65-f005-4af2-bce3-b65007b2044a";
        const string Tree = "ctl00$MainContent$SelectionTree$ddNodes$TreeDeps$S";

        static string Unique(string prefix) => prefix + " " + Guid.NewGuid().ToString("N").Substring(0, 8);

        // The grid's select box of the row that shows the text.
        static string Row(string html, string text) =>
            Regex.Match(html, @"ASPxGridView1\$S"" value=""(\d+)"" />(?:(?!</tr>).)*<td>" + Regex.Escape(text) + "</td>", RegexOptions.Singleline).Groups[1].Value;

        static string ListBoxValue(string html, string listBox, string text) =>
            Regex.Match(html, listBox + @""" id=""[^""]*"" value=""([^""]*)""[^>]*/>\s*<label[^>]*>[^<]*" + Regex.Escape(text)).Groups[1].Value;

        // An inline grid row: New, then the editors (E1, E2, ... in column order) and Update.
        static void NewGridRow(Browser browser, params string[] values)
        {
            browser.Post(new Dictionary<string, string> { { "__EVENTARGUMENT", "New" } }, "ASPxGridView1");
            var fields = new Dictionary<string, string> { { "__EVENTARGUMENT", "Update" } };
            for (int i = 0; i < values.Length; i++) fields["ASPxGridView1$E" + (i + 1)] = values[i];
            browser.Post(fields, "ASPxGridView1");
        }

        [Fact]
        public void AccessGroupAndWeeklySchedule_GivenToAnEmployeeOnATerminal_ShowInTheConsult()
        {
            // No page of the first commit makes an employee: the data layer does, before the sign-in loads the list.
            var employee = MovementPanelsTests.NewEmployee();
            var browser = new Browser(portal.BaseUrl);
            portal.SignIn(browser);

            string device = Unique("Porta");
            browser.Get("Devices/DeviceDetails.aspx");
            browser.Post(new Dictionary<string, string> { { "ASPxComboBoxBrand", Oids.idDevicesTypeBrandZK.ToString() } }, "ASPxComboBoxBrand");
            browser.Post(new Dictionary<string, string> { { "ASPxComboBoxBrand", Oids.idDevicesTypeBrandZK.ToString() }, { "ASPxComboBoxModel", Oids.idDevicesTypeModelASMA300.ToString() }, { "ASPxTextBoxName", device }, { "ASPxTextBoxIP", "10.0.0.14" }, { "ASPxTextBoxPort", "4370" }, { "ASPxTextBoxNumber", "14" }, { "ASPxTextBoxSerialNumber", "SN14" }, { "ASPxCheckBoxEnable", "on" } }, "ButtonSave");
            OperationsJobsTests.Success(browser, Resx.DeviceSuccessfullyAdded);

            // Group: Code, Name, Description, daily entries, weekly entries, enabled.
            string group = Unique("Grupo");
            browser.Get("AccessControl/GroupList.aspx?option=0");
            NewGridRow(browser, "G" + group.Substring(6), group, "", "2", "5", "true");
            Assert.Contains(group, browser.Html);

            // Daily access schedule: Code, Name, Description, start, stop, enabled.
            string daily = Unique("Diario");
            browser.Get("AccessControl/AccessSchedulesList.aspx?option=0");
            NewGridRow(browser, "H" + daily.Substring(7), daily, "", "08:00", "18:00", "true");
            Assert.Contains(daily, browser.Html);

            // Weekly schedule: the daily schedule on Monday to Friday.
            string weekly = Unique("Semanal");
            browser.Get("AccessControl/TimeZoneScheduleDetails.aspx?option=0");
            string idDaily = ListBoxValue(browser.Html, "listBoxMonday", daily);
            var days = new Dictionary<string, string> { { "ASPxTextBoxName", weekly }, { "ASPxCheckBoxActive", "on" } };
            foreach (var day in new[] { "Monday", "Tuesday", "Wednesday", "Thursday", "Friday" })
                days["ASPxDropDownEdit" + day + "$listBox" + day] = idDaily;
            browser.Post(days, "ButtonSave");
            OperationsJobsTests.Success(browser, Resx.SuccessfullyAdded);
            var timeZone = db.GetAllTimeZoneDto(false).Single(t => t.Name == weekly);
            var week = db.GetTimeZoneScheduleListDtoByTimeZone(timeZone.IdTimeZones).Single();
            Assert.Equal(new Guid?[] { null, Guid.Parse(idDaily), Guid.Parse(idDaily), Guid.Parse(idDaily), Guid.Parse(idDaily), Guid.Parse(idDaily), null, null },
                new[] { week.Sun, week.Mon, week.Tue, week.Wed, week.Thu, week.Fri, week.Sat, week.Hol });
            browser.Get("AccessControl/TimeZoneScheduleList.aspx?option=0");
            Assert.Contains(weekly, browser.Html);

            // The employee joins the group.
            browser.Get("AccessControl/AssignGroupToEmployeesVisitors.aspx?option=0");
            string idGroup = db.GetAllGroupDto().Single(g => g.Name == group).IdGroups.ToString();
            browser.Post(new Dictionary<string, string> { { "ctl00$MainContent$ASPxGridView1$S", Row(browser.Html, employee.Number.ToString()) }, { "ASPxComboBoxGroup", idGroup } }, "ButtonSave");
            OperationsJobsTests.Success(browser, Resx.GroupSuccessfullyAdded);
            Assert.Equal(idGroup, db.GetGroupEmployeeListDto(new List<Guid> { employee.IdEmployees }).Single().IdGroups.ToString());

            // The weekly schedule given to the employee on the terminal from today, with no end date.
            browser.Get("AccessControl/AssignScheduleToEmployeesGroupsVisitors.aspx?option=0");
            browser.Post(new Dictionary<string, string> { { "ctl00$MainContent$ASPxGridView1$S", Row(browser.Html, employee.Number.ToString()) }, { "ctl00$MainContent$ASPxDropDownEdit1$listBox", ListBoxValue(browser.Html, "listBox", device) }, { "ASPxComboBoxSchedule", timeZone.IdTimeZones.ToString() }, { "ASPxCheckBoxWithoutEndDate", "on" } }, "ButtonSave");
            OperationsJobsTests.Success(browser, Resx.ProcessFinished);

            browser.Get("AccessControl/AccessScheduleConsult.aspx?option=0");
            Assert.Matches("<td>" + employee.Number + "</td><td>" + Regex.Escape(employee.Name) + "</td><td>" + Regex.Escape(device) + "</td><td>" + Regex.Escape(weekly) + "</td><td>" + DateTime.Today.ToString("dd/MM/yyyy") + "</td><td>" + DateTime.Today.AddYears(50).ToString("dd/MM/yyyy") + "</td>", browser.Html);
        }

        /// <summary>A new employee with a new task (TaskManagementDetails sits behind the task module) and an entry at 8:00 and an exit at 12:00 on 6 May 2025,
        /// as a terminal records them with the task's work code; the task.</summary>
        TaskManagementDto EmployeeWithTaskClockings(out EmployeeDto employee, out DataLayer.DataLayer dl)
        {
            employee = MovementPanelsTests.NewEmployee();
            var task = new TaskManagementDto { Code = "T" + Guid.NewGuid().ToString("N").Substring(0, 6), Name = Unique("Tarefa"), Active = 1 };
            Assert.True(db.AddTaskManagementDto(task));
            dl = new DataLayer.DataLayer("", "", Connection, false);
            foreach (var clocking in new[] { Tuple.Create(8, EntryWork), Tuple.Create(12, ExitWork) })
                Assert.NotEqual("-1", dl.addMoviment(new DateTime(2025, 5, 6, clocking.Item1, 0, 0), employee.IdEmployees.ToString(), clocking.Item2, "1b427d1e-48e0-43b4-b960-30020af78eaa", "", "", "", task.Code, "", "", true, true));
            return task;
        }

        [Fact]
        public void TaskClockings_OfAWorkDay_ListedWithTheirTaskAndHoursThenValidatedForExport()
        {
            var task = EmployeeWithTaskClockings(out var employee, out var dl);
            var browser = new Browser(portal.BaseUrl);
            portal.SignIn(browser);

            // The day's work resume, recalculated in EmployeeWorkResumeNew.
            var fields = new Dictionary<string, string> { { Tree, employee.IdEmployees.ToString() }, { "ASPxDateEdit1", "06/05/2025" }, { "ASPxDateEdit2", "06/05/2025" } };
            browser.Get("Attendance/EmployeeWorkResumeNew.aspx");
            browser.Post(fields, "ASPxButtonConsult");
            browser.Post(fields, "ASPxButtonRecalcData");

            browser.Get("TaskManagement/TaskManagementMovementsValidation.aspx");
            browser.Post(fields, "ASPxButton2");
            Assert.Matches("<td>2025-05-06</td><td>08:00</td><td>12:00</td>(<td></td>){8}<td>" + Regex.Escape(task.Name) + "</td><td>04:00</td>", browser.Html);
            browser.Post(new Dictionary<string, string> { { "ctl00$MainContent$ASPxGridView1$S", Row(browser.Html, employee.Number.ToString()) } }, "ASPxButtonApproveSelected");
            var day = new DateTime(2025, 5, 6);
            Assert.True(Convert.ToBoolean(dl.GetWorkResume(day, day, employee.IdEmployees.ToString(), false, false, false, false, false, false).Rows.Cast<System.Data.DataRow>().Single()["validatedForExport"]));
        }

        [Fact]
        public void TaskClockings_OfAWorkDay_ShownInTheirWeekInTheWeekView()
        {
            var task = EmployeeWithTaskClockings(out var employee, out _);
            var browser = new Browser(portal.BaseUrl);
            portal.SignIn(browser);

            // TaskManagementMovementsWeekView: the week of Tuesday 6 May 2025, from Monday the 5th.
            browser.Get("TaskManagement/TaskManagementMovementsWeekView.aspx");
            browser.Post(new Dictionary<string, string> { { Tree, employee.IdEmployees.ToString() }, { "ASPxDateEditWeek", "06/05/2025" } }, "ASPxButton2");
            Assert.Matches("<td>2025-05-06</td><td>08:00; 12:00; </td><td>[^<]*</td><td>04:00</td><td>" + Regex.Escape(task.Name) + "</td>", browser.Html);
        }
    }

    /// <summary>Telework sits behind its licence module (never licensed): ListMovementsTelework tried from behind the check, on the test database.</summary>
    [Collection("Database")]
    public class TeleworkJobsTests
    {
        readonly DataLayer.DataLayerDtos db;
        public TeleworkJobsTests(DatabaseFixture fixture) { db = fixture.Database; }

        [Fact]
        public void TeleworkMovement_WithItsPicture_ListedForTheEmployeeAndPeriod()
        {
            var employee = new EmployeeDto { Name = "T" + Guid.NewGuid().ToString("N").Substring(0, 8), Number = new Random().Next(100000, 999999), IdDepartment = Oids.idDepartment, City = Oids.idCity, Enable = true };
            Assert.True(db.AddEmployeeDto(employee));
            var logic = ImportFileTests.SignedInLogic();
            // A telework clocking, as the telework app leaves it: the movement and its picture.
            var date = new DateTime(2025, 6, 3, 9, 0, 0);
            string idMovement = logic.DbMethods.addMoviment(date, employee.IdEmployees.ToString(), "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", "", "", logic.EmployeeDetails.User.IdUsers.ToString(), "", "0", "38.7", "-9.1", true, true);
            Assert.True(db.AddTeleworkPictureDto(new TeleworkPictureDto { IdEmployees = employee.IdEmployees, IdMoviments = Guid.Parse(idMovement), Date = date, ImageName = "t.jpg" }));

            var page = ImportFileTests.NewPage<Telework_ListMovementsTelework>(logic);
            ImportFileTests.SelectInTree(page, employee);
            var flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
            ((DevExpress.Web.ASPxDateEdit)typeof(Telework_ListMovementsTelework).GetField("ASPxDateEdit1", flags).GetValue(page)).Date = date.Date;
            ((DevExpress.Web.ASPxDateEdit)typeof(Telework_ListMovementsTelework).GetField("ASPxDateEdit2", flags).GetValue(page)).Date = date.Date;
            ImportFileTests.Click(page, "ButtonRefreshData_Click");

            var grid = (DevExpress.Web.ASPxGridView)typeof(Telework_ListMovementsTelework).GetField("gridList", flags).GetValue(page);
            Assert.Equal(1, grid.VisibleRowCount);
            Assert.Equal(idMovement, grid.GetRowValues(0, "idMoviments").ToString());
            Assert.Equal(employee.Name, grid.GetRowValues(0, "name"));
        }
    }
}
