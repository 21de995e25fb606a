/*
 * Exercises the movement panels end to end through the running portal. The sectors' task-movement
 * pages are called directly, since the task module reads as not purchased. Helpers create
 * employees, roles and users in the portal's database and build the post data for an image button
 * in a grid row; other test classes reuse NewEmployee, NewUser and ClickInRow. The clocking test
 * sets the shared automaticRecalcData parameter to True for its run and back to False in finally.
 * Pages are driven through Browser, and results are checked with DataLayerDtos and the DataTable
 * queries of DataLayer.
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
    /// The movement panels through the running portal as the administrator: a clocking's edit
    /// (EmployeeMovements' New and Edit, ApproveMovimentsAdmin's Edit), and the sectors' task movements
    /// from behind the task module's check.
    /// </summary>
    [Collection("portal")]
    public class MovementPanelsTests
    {
        /// <summary>
        /// Type ids posted as the type combo's value, for the entry and the exit clocking.
        /// </summary>
        const string EntryWork = "47dbbf47-5a16-4c7b-85eb-f85f88e83cce";
        const string ExitWork = "15fdeb65-f005-4af2-bce3-b65007b2044a";
        const string Tree = "ctl00$MainContent$SelectionTree$ddNodes$TreeDeps$S";
        /// <summary>
        /// EmployeeMovements takes the employee under this field (suffix F), while the other lists
        /// use Tree (suffix S).
        /// </summary>
        const string TreeOne = "ctl00$MainContent$SelectionTree$ddNodes$TreeDeps$F";

        static readonly string connection = PortalFixture.Connection;
        static readonly DataLayerDtos db = new DataLayerDtos(connection, "");
        /// <summary>
        /// Answers the DataTable queries: movements of an interval, the work resume and task
        /// movements.
        /// </summary>
        static readonly DataLayer.DataLayer dl = new DataLayer.DataLayer("", "", connection, false);

        readonly PortalFixture portal;
        public MovementPanelsTests(PortalFixture portal) { this.portal = portal; }

        // No page of the first commit makes an employee, a role or a user: the data layer does, before the sign-in loads them.
        internal static EmployeeDto NewEmployee(string prefix = "M", Guid? department = null, DateTime? birth = null, string email = "", bool enable = true)
        {
            // The name is the prefix plus eight hex digits, so rows can be found by name; the
            // number is six random digits.
            var employee = new EmployeeDto { Name = prefix + Guid.NewGuid().ToString("N").Substring(0, 8), Number = new Random().Next(100000, 999999), IdDepartment = department ?? Oids.idDepartment, City = Oids.idCity, Enable = enable, CompanyEmail = email };
            // The birth date is set only when given.
            if (birth != null) employee.DateBirthDecrypt = birth.Value;
            Assert.True(db.AddEmployeeDto(employee));
            return employee;
        }

        /// <summary>
        /// A user of the employee who signs in with the login (the employee's name unless given) and the password, in the role
        /// given, or else in a new role of the login's name that has these functions and sees its own data only when onlyIsData.
        /// </summary>
        internal static UserDto NewUser(EmployeeDto employee, string password, string login = null, Guid? role = null, bool onlyIsData = false, params Guid[] functions)
        {
            // Without a login the employee's name is the user name, so sign-in uses the name.
            login = login ?? employee.Name;
            if (role == null)
            {
                var newRole = new RoleDto { Name = login, OnlyIsDataBool = onlyIsData };
                Assert.True(db.AddRoleDto(newRole));
                foreach (var f in functions)
                    Assert.True(db.AddFunctionRoleDto(new FunctionRoleDto { IdRoles = newRole.IdRoles, IdFunctions = f }));
                role = newRole.IdRoles;
            }
            // Stores the MD5 hash of the password through SharedUtils, the form sign-in accepts
            // for the plain password.
            var user = new UserDto { IdEmployees = employee.IdEmployees, Name = login, Username = login, Password = SharedUtils.GetMd5Hash(password) };
            // With &&, a failed user insert skips the role link, and the assertion fails either
            // way.
            Assert.True(db.AddUserDto(user) && db.AddUserRoleDto(new UserRoleDto { IdUsers = user.IdUsers, IdRoles = role.Value }));
            return user;
        }

        // A press of the image button of the grid row with that key.
        internal static Dictionary<string, string> ClickInRow(string html, string key, string button)
        {
            // The key must equal the data-key exactly; with no match the row is empty and the
            // assertion below fails.
            string row = Regex.Match(html, @"<tr data-key=""" + key + @""">.*?</tr>", RegexOptions.Singleline).Value;
            // The control's name ends in $ followed by the button's id.
            string name = Regex.Match(row, @"name=""([^""]*\$" + button + @")""").Groups[1].Value;
            Assert.NotEqual("", name);
            // An image button posts its click as name.x and name.y coordinates; any values do.
            return new Dictionary<string, string> { { name + ".x", "1" }, { name + ".y", "1" } };
        }

        /// <summary>
        /// The toast text sits inside a script string, so it is JavaScript-encoded before
        /// searching.
        /// </summary>
        static void Toast(Browser browser, string text) => Assert.Contains(HttpUtility.JavaScriptStringEncode(text), browser.Html);

        [Fact]
        public void ClockingEdit_FromApproveMovimentsAdminAndEmployeeMovements_ChangesTheRowAndTheDaysResume()
        {
            // The day is recalculated after a change only with the automatic recalculation set (Configuration).
            var recalc = db.GetAllParameterDto().Single(p => p.Name == "automaticRecalcData");
            recalc.Value = "True";
            Assert.True(db.UpdateParameterDto(recalc));
            // The finally block restores the parameter even when an assertion fails.
            try
            {
                var employee = NewEmployee();
                string id = employee.IdEmployees.ToString();
                var day = new DateTime(2025, 3, 12);
                var browser = new Browser(portal.BaseUrl);
                portal.SignIn(browser);

                // EmployeeMovements' New opens PanelAddMovimentsMultipleEmployees on the employee: an approved entry, an exit to approve.
                foreach (var clocking in new[] { new { Time = "09:00", Type = EntryWork, Approved = true }, new { Time = "17:00", Type = ExitWork, Approved = false } })
                {
                    browser.Get("Attendance/EmployeeMovements.aspx");
                    // With the employee ticked, New only renders the script that opens the panel,
                    // so the panel page is fetched next as that script would open it.
                    browser.Post(new Dictionary<string, string> { { TreeOne, id } }, "ASPxButtonNew");
                    Assert.Contains("showPanelNew();", browser.Html);
                    browser.Get("Employees/PanelAddMovimentsMultipleEmployees.aspx?dataassignment=true");
                    var fields = new Dictionary<string, string> { { "ASPxDateEdit", "12/03/2025" }, { "ASPxTimeEdit1", clocking.Time }, { "ctl00$MainContent$ASPxComboBoxType1", clocking.Type } };
                    // An unticked check box posts nothing, so the field is added only for the
                    // approved entry.
                    if (clocking.Approved) fields["ctl00$MainContent$ASPxCheckBoxApproved"] = "on";
                    browser.Post(fields, "ButtonSave");
                    Toast(browser, Resx.SuccessfullyAddedMovement);
                }
                // The day's clockings up to 23:59:59; the test takes index 0 as the 09:00 entry
                // and 1 as the 17:00 exit.
                var clockings = dl.GetLastEmployeeMovimentsFrominterval(id, day, day.AddDays(1).AddSeconds(-1), false).Rows.Cast<DataRow>().Select(r => r["idMoviments"].ToString()).ToList();
                Assert.Equal(2, clockings.Count);

                // ApproveMovimentsAdmin: the exit's edit sets it to 18:30; approved, it is in the day's resume.
                var tick = new Dictionary<string, string> { { Tree, id } };
                browser.Get("Employees/ApproveMovimentsAdmin.aspx");
                // ASPxButton2 consults the ticked employee, listing rows keyed by movement id.
                browser.Post(tick, "ASPxButton2");
                browser.Post(ClickInRow(browser.Html, clockings[1], "ImageButtonEditPanel"));
                Assert.Contains("showPanelNew();", browser.Html);
                browser.Get("Employees/PanelEditMoviments.aspx");
                Assert.Contains(employee.Name, browser.Html);
                browser.Post(new Dictionary<string, string> { { "ASPxTimeEdit1", "18:30" } }, "ButtonSave");
                Toast(browser, Resx.DataUpdatedSuccessfully);
                // 18:30 is the day plus 18.5 hours.
                Assert.Equal(day.AddHours(18.5), db.GetMovementDto(Guid.Parse(clockings[1])).Date);
                browser.Get("Employees/ApproveMovimentsAdmin.aspx");
                browser.Post(tick, "ASPxButton2");
                // Approving the edited exit puts 18:30 into m2 of the day's resume.
                browser.Post(ClickInRow(browser.Html, clockings[1], "ButtonAprovar"));
                var resume = dl.GetWorkResume(day, day, id, false, false, false, false, false, false).Rows.Cast<DataRow>().Single();
                Assert.Equal(day.AddHours(18.5), Convert.ToDateTime(resume["m2"]));

                // EmployeeMovements' Edit of that day: the entry's edit sets it to 08:30, and the panel recalculates the day.
                browser.Get("Attendance/EmployeeMovements.aspx");
                browser.Post(new Dictionary<string, string> { { TreeOne, id }, { "ctl00$MainContent$ASPxComboBoxYear", "2025" }, { "ctl00$MainContent$ASPxComboBoxMonth", "3" } }, "ASPxButtonConsult");
                // The month grid's row with key 11 opens the day panel (showPanel rather than
                // showPanelNew).
                browser.Post(ClickInRow(browser.Html, "11", "ImageButtonEditPanel"));
                Assert.Contains("showPanel();", browser.Html);
                browser.Get("Employees/PanelEditMoviments.aspx?day=true");
                browser.Post(ClickInRow(browser.Html, clockings[0], "ImageButtonEdit"));
                browser.Post(new Dictionary<string, string> { { "ASPxTimeEdit1", "08:30" } }, "ButtonSave");
                Toast(browser, Resx.DataUpdatedSuccessfully);
                Assert.Equal(day.AddHours(8.5), db.GetMovementDto(Guid.Parse(clockings[0])).Date);
                resume = dl.GetWorkResume(day, day, id, false, false, false, false, false, false).Rows.Cast<DataRow>().Single();
                Assert.Equal(day.AddHours(8.5), Convert.ToDateTime(resume["m1"]));
                // From 08:30 to 18:30 gives 10 hours of effective work, read as the time of day of
                // the stored value.
                Assert.Equal(new TimeSpan(10, 0, 0), Convert.ToDateTime(resume["fullEfectiveWorkHours"]).TimeOfDay);
            }
            finally
            {
                // Set to False afterwards, whatever the value was before the test.
                recalc.Value = "False";
                db.UpdateParameterDto(recalc);
            }
        }

        [Fact]
        public void TaskMovement_RefusedByItsModule_AddedAndChangedFromBehindTheCheck()
        {
            var browser = new Browser(portal.BaseUrl);
            portal.SignIn(browser);
            browser.Get("TaskManagement/PanelSectorsMovements.aspx");
            // Through the browser the page only shows the module-not-purchased toast, so the rest
            // calls the page class directly.
            Toast(browser, Resx.ModuleNotPurchased);

            // A task in a sector, as TaskManagementSectors lists it, and an employee to work on it.
            var employee = NewEmployee();
            var sector = new SectorDto { Name = "S" + Guid.NewGuid().ToString("N").Substring(0, 8) };
            var task = new TaskManagementDto { Code = "T" + Guid.NewGuid().ToString("N").Substring(0, 6), Name = "Montagem", Active = 1 };
            Assert.True(db.AddSectorDto(sector) && db.AddTaskManagementDto(task));
            var taskSector = new TaskManagementSectorDto { IdTaskManagement = task.IdTaskManagement, IdSectors = sector.IdSectors };
            Assert.True(db.AddTaskManagementSectorDto(taskSector));

            // The administrator's logic on the portal's database.
            var logic = ImportFileTests.SignedInLogic(connection);
            var flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
            // The page reads its opener's query string (none here: TaskManagementSectors' and TaskManagementSectorsMovements' Edit).
            TaskManagement_PanelSectorsMovements NewPage()
            {
                var panel = ImportFileTests.NewPage<TaskManagement_PanelSectorsMovements>(logic);
                // Sets the page's private HttpRequest field to the current request, so the page
                // reads its empty query string from there.
                typeof(System.Web.UI.Page).GetFields(flags).Single(f => f.FieldType == typeof(HttpRequest)).SetValue(panel, HttpContext.Current.Request);
                return panel;
            }

            // TaskManagementSectors' Edit on that row: the employee's work from 08:00 to 12:00, added.
            var page = NewPage();
            // The session key names the record the panel works on; with the task-sector link's id,
            // the save reports an added movement.
            page.Session["idTaskManagementEmployeesOrMachinesMovements"] = taskSector.IdTaskManagementSectors.ToString();
            var employees = ImportFileTests.Field<DevExpress.Web.ASPxComboBox>(page, "ASPxComboBoxEmployee");
            // No view fills the combo, so the employee is added as its only item.
            employees.Items.Add(employee.Name, employee.IdEmployees);
            employees.Value = employee.IdEmployees;
            ImportFileTests.Field<DevExpress.Web.ASPxDateEdit>(page, "ASPxDateEditStartDate").Date = new DateTime(2025, 5, 6, 8, 0, 0);
            ImportFileTests.Field<DevExpress.Web.ASPxDateEdit>(page, "ASPxDateEditEndDate").Date = new DateTime(2025, 5, 6, 12, 0, 0);
            ImportFileTests.Click(page, "ButtonSave_Click");
            Assert.Contains(HttpUtility.JavaScriptStringEncode(Resx.SuccessfullyAddedMovement), ImportFileTests.Toast(page));
            var work = dl.GetTaskManagementEmployeesOrMachinesMovements(employee.IdEmployees.ToString(), "", task.IdTaskManagement.ToString(), sector.IdSectors.ToString()).Rows.Cast<DataRow>().Single();
            Assert.Equal(new DateTime(2025, 5, 6, 8, 0, 0), Convert.ToDateTime(work["startDate"]));
            // Work by an employee has no machine.
            Assert.Equal(DBNull.Value, work["idMachines"]);

            // TaskManagementSectorsMovements' Edit on that work: ended at 12:30 and done, with a note.
            page = NewPage();
            // Now the key is the work's own id, so the save updates that work.
            page.Session["idTaskManagementEmployeesOrMachinesMovements"] = work["idTaskManagementEmployeesOrMachinesMovements"].ToString();
            ImportFileTests.Field<DevExpress.Web.ASPxDateEdit>(page, "ASPxDateEditStartDate").Date = new DateTime(2025, 5, 6, 8, 0, 0);
            ImportFileTests.Field<DevExpress.Web.ASPxDateEdit>(page, "ASPxDateEditEndDate").Date = new DateTime(2025, 5, 6, 12, 30, 0);
            ImportFileTests.Field<DevExpress.Web.ASPxCheckBox>(page, "ASPxCheckBoxDone").Checked = true;
            ImportFileTests.Field<DevExpress.Web.ASPxMemo>(page, "ASPxMemoobservations").Text = "Peças 1 a 20";
            ImportFileTests.Click(page, "ButtonSave_Click");
            Assert.Contains(HttpUtility.JavaScriptStringEncode(Resx.DataUpdatedSuccessfully), ImportFileTests.Toast(page));
            var changed = db.GetTaskManagementEmployeeOrMachineMovementDto((Guid)work["idTaskManagementEmployeesOrMachinesMovements"]);
            Assert.Equal(new DateTime(2025, 5, 6, 12, 30, 0), changed.EndDate);
            Assert.True(changed.Done);
            Assert.Equal("Peças 1 a 20", changed.Observations);
            Assert.Equal(employee.IdEmployees, changed.IdEmployees);
            // Once done, the work no longer appears in the query for these ids.
            Assert.Empty(dl.GetTaskManagementEmployeesOrMachinesMovements(employee.IdEmployees.ToString(), "", task.IdTaskManagement.ToString(), sector.IdSectors.ToString()).Rows);
        }

        [Fact]
        public void SectorsMovements_TheAdministratorSeesTheSectorsWork_AManagerOnlyHisDepartmentsWork()
        {
            // Two employees of two departments at work on a task in a sector; a manager (not an administrator) of the first
            // department and of a third one.
            var departments = Enumerable.Range(0, 3).Select(i => Guid.NewGuid().ToString("N").Substring(0, 8)).Select(tag => new DepartmentDto { Name = "D" + tag, Code = tag, IdFather = Oids.idDepartment }).ToList();
            Assert.All(departments, d => Assert.True(db.AddDepartmentDto(d)));
            var ours = NewEmployee(department: departments[0].IdDepartment);
            var theirs = NewEmployee(department: departments[1].IdDepartment);
            var sector = new SectorDto { Name = "S" + Guid.NewGuid().ToString("N").Substring(0, 8) };
            var task = new TaskManagementDto { Code = "T" + Guid.NewGuid().ToString("N").Substring(0, 6), Name = "Montagem", Active = 1 };
            Assert.True(db.AddSectorDto(sector) && db.AddTaskManagementDto(task));
            foreach (var employee in new[] { ours, theirs })
                Assert.True(db.AddTaskManagementEmployeeOrMachineMovementDto(new TaskManagementEmployeeOrMachineMovementDto { IdTaskManagement = task.IdTaskManagement, IdEmployees = employee.IdEmployees, IdSectors = sector.IdSectors, StartDate = new DateTime(2025, 5, 6, 8, 0, 0) }));
            // Password "admin", a new role with only the movement-update function, and not an
            // administrator.
            var manager = NewUser(NewEmployee(department: departments[0].IdDepartment), "admin", functions: Oids.idFunctionstimetrackPortalMovimentsUpdate);
            // Linked to departments 0 and 2 only, so the work in department 1 is outside this
            // manager's reach.
            Assert.True(db.AddUserDepartmentDto(new UserDepartmentDto { IdUsers = manager.IdUsers, IdDepartment = departments[0].IdDepartment }));
            Assert.True(db.AddUserDepartmentDto(new UserDepartmentDto { IdUsers = manager.IdUsers, IdDepartment = departments[2].IdDepartment }));

            // The sector chosen and consulted (from behind the task module's check), as signed in.
            List<string> WorkSeen(Logic logic)
            {
                var page = ImportFileTests.NewPage<time.track.portal.TaskManagement_SectorsMovements>(logic);
                var sectors = ImportFileTests.Field<DevExpress.Web.ASPxComboBox>(page, "ASPxComboBoxSector");
                sectors.Items.Add(sector.Name, sector.IdSectors.ToString());
                sectors.Value = sector.IdSectors.ToString();
                ImportFileTests.Click(page, "ButtonConsult_Click");
                // The consult leaves its table in the session under dtSectorsMovements; its
                // employee column gives the names.
                return ((DataTable)page.Session["dtSectorsMovements"]).Rows.Cast<DataRow>().Select(r => r["employee"].ToString()).ToList();
            }

            // The administrator, with details loaded, sees both employees, compared after sorting.
            Assert.Equal(new[] { ours.Name, theirs.Name }.OrderBy(n => n), WorkSeen(ImportFileTests.SignedInLogic(connection, details: true)).OrderBy(n => n));
            var managers = ImportFileTests.SignedInLogic(connection);
            // Loads the manager's Portal details and then LoadDetails(true); only the department 0
            // employee is seen, since department 2 has no work.
            managers.LoadEmployeeDetails("Portal", manager);
            managers.LoadDetails(true);
            Assert.Equal(new[] { ours.Name }, WorkSeen(managers));
        }
    }
}
