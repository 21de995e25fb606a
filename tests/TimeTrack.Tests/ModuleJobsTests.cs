/*
 * Runs module pages directly as objects, because every module reads as not licensed and the portal
 * refuses them. Each test seeds rows through the database fixture and builds the page with the
 * ImportFileTests helpers and a signed-in Logic. It fills the private fields and controls the view
 * would supply and calls the page's private loading methods, LoadInitialData and then
 * RefreshGridView, so the grid has rows. It then ticks a row and invokes the button handler by
 * reflection. Results are read back from the database or from the page's private data-source
 * strings and tables.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Web.UI;
using DataLayer.Repositories;
using DevExpress.Web;
using time.track.logic;
using time.track.logic.Dtos;
using Xunit;

namespace TimeTrack.Tests
{
    /// <summary>
    /// The module jobs (visitors, sport, temperature: every module reads as not licensed, by design), tried
    /// from behind the module check: the page class with the controls its view gives, and the handler its button calls.
    /// </summary>
    [Collection("Database")]
    public class ModuleJobsTests
    {
        readonly DataLayer.DataLayerDtos db;
        public ModuleJobsTests(DatabaseFixture fixture) { db = fixture.Database; }

        /// <summary>
        /// Reaches private instance fields such as option, startDate and endDate.
        /// </summary>
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        static string Unique(string prefix) => prefix + Guid.NewGuid().ToString("N").Substring(0, 8);
        /// <summary>
        /// Six-digit random value for the Number fields.
        /// </summary>
        static int Number() => new Random().Next(100000, 999999);

        /// <summary>
        /// Gives the drop-down the list box the test later finds by the ID listBox, with Id as
        /// value and DisplayName as text.
        /// </summary>
        class ListBoxTemplate : ITemplate
        {
            public void InstantiateIn(Control container) { container.Controls.Add(new ASPxListBox { ID = "listBox", ValueField = "Id", TextField = "DisplayName" }); }
        }

        // The grid as the view gives it (key "Id", a select check box), with the row of the id ticked as a post back ticks it.
        static ASPxGridView Grid(object page)
        {
            var grid = ImportFileTests.Field<ASPxGridView>(page, "ASPxGridView1");
            // The ID fixes the grid's UniqueID, which Tick uses to name the posted selection.
            grid.ID = "ASPxGridView1";
            grid.KeyFieldName = "Id";
            grid.Columns.Add(new GridViewCommandColumn { ShowSelectCheckbox = true });
            return grid;
        }

        static void Tick(ASPxGridView grid, Guid id)
        {
            // Visible index of the row whose Id is the given Guid; Single throws if the row is
            // missing or appears twice, which fails the test.
            int row = Enumerable.Range(0, grid.VisibleRowCount).Single(i => (Guid)grid.GetRowValues(i, "Id") == id);
            ((IPostBackDataHandler)grid).LoadPostData(grid.UniqueID, new NameValueCollection { { grid.UniqueID + "$S", row.ToString() } });
        }

        [Fact]
        public void Visitor_GivenAGroup_InTheVisitorsAssignGroupsPage()
        {
            var visitor = new VisitorDto { Name = Unique("V"), Number = Number(), Active = true };
            Assert.True(db.AddVisitorDto(visitor));
            var group = new GroupDto { Code = Unique("G"), Name = Unique("Grupo"), Enable = true };
            Assert.True(db.AddGroupDto(group));

            var page = ImportFileTests.NewPage<AssignGroupToEmployeesVisitors>(ImportFileTests.SignedInLogic());
            // Set before the loading methods run; with "1" the grid lists visitors, as Tick
            // finding the visitor's id shows.
            page.GetType().GetField("option", Flags).SetValue(page, "1");
            var grid = Grid(page);
            ImportFileTests.Call(page, "LoadInitialData");
            ImportFileTests.Call(page, "RefreshGridView");
            Tick(grid, visitor.IdVisitors);
            // The group combo carries the group's id as its value.
            ImportFileTests.Field<ASPxComboBox>(page, "ASPxComboBoxGroup").Value = group.IdGroups;
            ImportFileTests.Click(page, "ButtonSave_Click");

            // The visitor's single group record must hold the chosen group.
            Assert.Equal(group.IdGroups, db.GetGroupVisitorListDto(new List<Guid> { visitor.IdVisitors }).Single().IdGroups);
        }

        [Fact]
        public void SportClient_GivenAWeeklyScheduleOnATerminal_WithoutEndDate()
        {
            var client = new VisitorDto { Name = Unique("C"), Number = Number(), Active = true };
            Assert.True(db.AddVisitorDto(client));
            var device = new DeviceDto { Name = Unique("Porta"), Number = Number(), Enable = true, IsAccessDevice = true };
            Assert.True(db.AddDeviceDto(device));
            var timeZone = new TimeZoneDto { Name = Unique("Semanal"), Number = Number() };
            Assert.True(db.AddTimeZoneDto(timeZone));

            var logic = ImportFileTests.SignedInLogic();
            // The user's devices, as LoadDetails loads them at sign-in.
            logic.EmployeeDetails.DeviceList = logic.Database.GetDeviceListDtoByUser(logic.EmployeeDetails.User.IdUsers, logic.EmployeeDetails.Role.IsAdmin);
            var page = ImportFileTests.NewPage<AssignScheduleToEmployeesGroupsVisitors>(logic);
            // With "2" the grid lists the sport client, a visitor record.
            page.GetType().GetField("option", Flags).SetValue(page, "2");
            // The template is set before LoadInitialData so the list box exists when loading fills
            // it; the device is then picked from its items by name.
            ImportFileTests.Field<ASPxDropDownEdit>(page, "ASPxDropDownEdit1").DropDownWindowTemplate = new ListBoxTemplate();
            var grid = Grid(page);
            ImportFileTests.Call(page, "LoadInitialData");
            ImportFileTests.Call(page, "RefreshGridView");
            Tick(grid, client.IdVisitors);
            var listBox = (ASPxListBox)ImportFileTests.Field<ASPxDropDownEdit>(page, "ASPxDropDownEdit1").FindControl("listBox");
            listBox.Items.Cast<ListEditItem>().Single(i => i.Text == device.Name).Selected = true;
            ImportFileTests.Field<ASPxComboBox>(page, "ASPxComboBoxSchedule").Value = timeZone.IdTimeZones;
            // With no end date ticked, the saved schedule runs from today to today plus 50 years,
            // as the final assertion expects.
            ImportFileTests.Field<ASPxCheckBox>(page, "ASPxCheckBoxWithoutEndDate").Checked = true;
            ImportFileTests.Click(page, "ButtonSave_Click");

            // Single: exactly one schedule for this client.
            var schedule = db.GetAllTimeZoneVisitorScheduleDto().Single(s => s.IdVisitors == client.IdVisitors);
            Assert.Equal(new object[] { timeZone.IdTimeZones, device.IdDevices, DateTime.Today, DateTime.Today.AddYears(50) },
                new object[] { schedule.IdTimeZones, schedule.IdDevices, schedule.StartDate, schedule.EndDate });
        }

        [Fact]
        public void ElevatedTemperature_OfAClocking_ShownInTheDashboardAndTheReport()
        {
            var employee = new EmployeeDto { Name = Unique("T"), Number = Number(), IdDepartment = Oids.idDepartment, City = Oids.idCity, Enable = true };
            Assert.True(db.AddEmployeeDto(employee));
            var device = new DeviceDto { Name = Unique("Termo"), Number = Number(), Enable = true };
            Assert.True(db.AddDeviceDto(device));
            var logic = ImportFileTests.SignedInLogic();
            // The clocking and its reading, as a temperature terminal leaves them (no page writes a reading).
            string idMovement = logic.DbMethods.addMoviment(DateTime.Now.AddSeconds(-5), employee.IdEmployees.ToString(), "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", device.IdDevices.ToString(), "", "", "", "", "", "", true, true);
            using (var connection = GenericRepository.OpenConnection(DatabaseFixture.ConnectionString))
            using (var command = connection.CreateCommand())
            {
                // Sets a reading of 38.4 and the alarm flag; exactly one changed row proves the id
                // matched.
                command.CommandText = "UPDATE Moviments SET temperature = 38.4, temperatureAlarm = 1 WHERE idMoviments = @Id";
                var id = command.CreateParameter();
                id.ParameterName = "@Id";
                id.Value = Guid.Parse(idMovement);
                command.Parameters.Add(id);
                Assert.Equal(1, command.ExecuteNonQuery());
            }

            // The dashboard's data source (DashTemperature, behind the temperature module, reads it).
            var source = ImportFileTests.NewPage<time.track_portal.Temperature.DashTemperatureSource>(logic);
            // Fills the private dataSourceMoviments string; the alarmed reading shows as the red
            // movement type and employee class.
            source.buildDataSourceMoviments();
            Assert.Contains("{\"ID\": \"" + idMovement + "\",\"divMovimentType\": \"divMovimentTypeRed\",\"EmployeeClass\": \"red\"", ImportFileTests.Field<string>(source, "dataSourceMoviments"));
            Assert.Contains("\"Device\": \"" + device.Name + "\" }", ImportFileTests.Field<string>(source, "dataSourceMoviments"));

            // The temperature report of today, all readings (item value 3).
            var report = ImportFileTests.NewPage<TemperatureReport>(logic);
            var filter = ImportFileTests.Field<ASPxRadioButtonList>(report, "ASPxRadioButtonList");
            // The report's radio list has no items outside the view, so the one item is added and
            // selected.
            filter.Items.Add("", "3");
            filter.SelectedIndex = 0;
            ImportFileTests.Field<ASPxDateEdit>(report, "ASPxDateEditStart").Date = DateTime.Today;
            ImportFileTests.Field<ASPxDateEdit>(report, "ASPxDateEditStop").Date = DateTime.Today;
            ImportFileTests.Call(report, "GenerateReport");
            // The report's record id is the movement id.
            var row = ImportFileTests.Field<DataTable>(report, "dtReportTemperature").Rows.Cast<DataRow>().Single(r => r["idTemperatureRecord"].ToString() == idMovement);
            // elevated is converted to bool before comparing, while temperature must already come
            // back as the decimal 38.4.
            Assert.Equal(new object[] { employee.Name, device.Name, true, 38.4m }, new object[] { row["name"], row["device"], Convert.ToBoolean(row["elevated"]), row["temperature"] });
        }

        [Fact]
        public void ProofOfLife_OfAnEmployee_ReadBackInTheDashboardSource()
        {
            var employee = new EmployeeDto { Name = Unique("P"), Number = Number(), IdDepartment = Oids.idDepartment, City = Oids.idCity, Enable = true };
            Assert.True(db.AddEmployeeDto(employee));
            // One proof of life dated today.
            Assert.True(db.AddEmployeeProofOfLifeDto(new EmployeeProofOfLifeDto { IdEmployees = employee.IdEmployees, Date = DateTime.Today }));
            var logic = ImportFileTests.SignedInLogic();
            // The user's departments, as LoadDetails loads them at sign-in.
            logic.EmployeeDetails.DepartmentList = logic.Database.GetDepartmentListDtoByUser(logic.EmployeeDetails.User.IdUsers, logic.EmployeeDetails.Role.IsAdmin);

            var page = ImportFileTests.NewPage<time.track_portal.Temperature.ProofOfLifeDashboardSource>(logic);
            // startDate and endDate bound the period: today up to tomorrow.
            page.GetType().GetField("startDate", Flags).SetValue(page, DateTime.Today);
            page.GetType().GetField("endDate", Flags).SetValue(page, DateTime.Today.AddDays(1));
            page.updateGraphs();

            // The department text is matched as any characters up to a quote; with no next proof
            // the date reads "-", and the status is the validar image.
            Assert.Matches(System.Text.RegularExpressions.Regex.Escape("\"Name\": \"" + employee.Name + "\",\"Department\": \"") + "[^\"]*" +
                System.Text.RegularExpressions.Regex.Escape("\",\"DateProofOfLife\": \"" + DateTime.Today.ToString("yyyy-MM-dd") + "\",\"DateNextProofOfLife\": \"-\",\"Notes\": \"\", \"Status\": \"../images/validar.png\""),
                ImportFileTests.Field<string>(page, "dataSourceProofOfLife"));
            // Today's point in the line series has a total of at least 1; this year's bar has
            // nothing pending and at least one success.
            Assert.Matches("\\{date: \"" + DateTime.Today.ToString("yyyy-MM-dd") + "\", total: [1-9]", ImportFileTests.Field<string>(page, "dataSourceProofOfLifeLine"));
            Assert.Matches("\\{year: \"" + DateTime.Today.Year + "\", totalPendent: 0, totalSuspended: \\d+, totalSuccess: [1-9]", ImportFileTests.Field<string>(page, "dataSourceProofOfLifeBar"));
        }

        [Fact]
        public void ProofOfLife_OfAnEmployeeInADepartmentNamedWithQuotes_ReadBackAsData()
        {
            // The name holds double quotes, which the data string must escape for it to parse as
            // JSON below.
            var department = new DepartmentDto { Code = Unique("D"), Name = Unique("Dep ") + " \"Norte\"", IdFather = Oids.idDepartment };
            Assert.True(db.AddDepartmentDto(department));
            Assert.True(db.AddEmployeeDto(new EmployeeDto { Name = Unique("P"), Number = Number(), IdDepartment = department.IdDepartment, City = Oids.idCity, Enable = true }));
            var logic = ImportFileTests.SignedInLogic();
            logic.EmployeeDetails.DepartmentList = logic.Database.GetDepartmentListDtoByUser(logic.EmployeeDetails.User.IdUsers, logic.EmployeeDetails.Role.IsAdmin);

            var page = ImportFileTests.NewPage<time.track_portal.Temperature.ProofOfLifeDashboardSource>(logic);
            // No period fields are set, so updateGraphs uses them as the page leaves them.
            page.updateGraphs();

            // The field holds comma-separated objects without brackets, so it is wrapped in [ ]
            // first; a parse failure fails the test.
            var rows = Newtonsoft.Json.Linq.JArray.Parse("[" + ImportFileTests.Field<string>(page, "dataSourceProofOfLife") + "]");
            Assert.Contains(rows, r => (string)r["Department"] == department.Name);
        }
    }
}
