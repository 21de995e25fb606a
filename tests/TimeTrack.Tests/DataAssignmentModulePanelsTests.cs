/*
 * Tests that assign a document type and a task to a set of employees through the
 * EmployeesDataAssignment panels, then check the saved rows through DataLayerDtos. The
 * document-type test works over HTTP in one Browser. It opens the opener page, ticks two of three
 * new employees and posts the action that calls the panel. Only then does it open the panel and
 * save a ticked type, so these requests must run in that order. The task test builds PanelTasks in
 * process, puts the employee ids in its session, binds and ticks its private grid by reflection,
 * and calls the save handler.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Web.UI;
using DataLayer;
using DevExpress.Web;
using time.track.logic;
using time.track.logic.Dtos;
using time.track_portal.EmployeesDataAssignment;
using Xunit;

namespace TimeTrack.Tests
{
    /// <summary>
    /// EmployeesDataAssignment's panels for the types of documents (through the running portal, two employees
    /// ticked in the opener) and the tasks (behind the task management module, never licensed: tried from behind the check).
    /// </summary>
    [Collection("portal")]
    public class DataAssignmentModulePanelsTests
    {
        /// <summary>
        /// Static, so one instance serves every test in the class, both to seed the document type
        /// and to read back what the portal's posts saved.
        /// </summary>
        static readonly DataLayerDtos db = new DataLayerDtos(PortalFixture.Connection, "");

        readonly PortalFixture portal;
        /// <summary>
        /// xUnit injects the shared fixture of the "portal" collection, which supplies BaseUrl and
        /// SignIn.
        /// </summary>
        public DataAssignmentModulePanelsTests(PortalFixture portal) { this.portal = portal; }

        // The index of the grid row that shows the text, as its select check box posts it.
        static string Row(string html, string text) =>
            Regex.Match(Regex.Matches(html, "<tr data-key.*?</tr>", RegexOptions.Singleline).Cast<Match>().First(m => m.Value.Contains(text)).Value, @"\$S"" value=""(\d+)""").Groups[1].Value;

        [Fact]
        public void DocumentsType_TickedForTwoEmployees_EachHasItAndNoLongerAllowsAllTypes()
        {
            // Three employees are made but only the first two are ticked, so the third is the
            // control that must end with no document type.
            var employees = Enumerable.Range(0, 3).Select(i => MovementPanelsTests.NewEmployee()).ToList();
            // The type's name carries the first employee's name, so Row can pick this type's grid
            // row by text on the panel page.
            var type = new DocumentTypeDto { Name = "Tipo " + employees[0].Name };
            // The check on type.Id further down relies on this add having set the id on the DTO.
            Assert.True(db.AddDocumentTypeDto(type));
            var browser = new Browser(portal.BaseUrl);
            portal.SignIn(browser);

            // Row reads the rendered grid, so the employees can only be ticked after this Get has
            // filled browser.Html.
            browser.Get("Employees/EmployeesDataAssignment.aspx");
            foreach (var employee in employees.Take(2))
                browser.Tick("ASPxGridView1$S", Row(browser.Html, employee.Name));
            // Posting action value 18 with Button1 is what makes the page answer with the
            // showPanelDocumentsType script, as the next assertion checks.
            browser.Post(new Dictionary<string, string> { { "ctl00$MainContent$ASPxComboBoxAction", "18" } }, "Button1");
            Assert.Contains("showPanelDocumentsType();", browser.Html);
            // The panel's URL carries no employee ids, so it depends on what the previous post
            // left in this browser's session.
            browser.Get("EmployeesDataAssignment/PanelDocumentsType.aspx");
            // Row returns the row index as text, for example "2", and the post sends it under the
            // grid's select field name so that row counts as ticked.
            browser.Post(new Dictionary<string, string> { { "ctl00$MainContent$ASPxGridView1$S", Row(browser.Html, type.Name) } }, "ButtonSave");

            foreach (var employee in employees.Take(2))
            {
                // Single also proves that exactly one document type was linked to each ticked
                // employee.
                Assert.Equal(type.Id, db.GetEmployeeDocumentTypeListDto(new List<Guid> { employee.IdEmployees }).Single().IdDocumentsType);
                Assert.False(db.GetEmployeeDto(employee.IdEmployees).AllowAllDocumentsType);
            }
            Assert.Empty(db.GetEmployeeDocumentTypeListDto(new List<Guid> { employees[2].IdEmployees }));
        }
    }

    /// <summary>
    /// Runs on the Database fixture rather than the portal. It calls the page object's own methods
    /// in process instead of making requests.
    /// </summary>
    [Collection("Database")]
    public class DataAssignmentTasksPanelTests
    {
        readonly DataLayerDtos db;
        /// <summary>
        /// The DataLayerDtos comes from the fixture and is shared across the collection.
        /// </summary>
        public DataAssignmentTasksPanelTests(DatabaseFixture fixture) { db = fixture.Database; }

        [Fact]
        public void Tasks_TickedForTheSelectedEmployees_FromBehindTheModuleCheck()
        {
            // Each name is "TK" plus the first 8 hex digits of a new Guid, for example
            // "TK3f2a9c1b".
            var employees = Enumerable.Range(0, 2).Select(i => new EmployeeDto { Name = "TK" + Guid.NewGuid().ToString("N").Substring(0, 8), Number = new Random().Next(100000, 999999), IdDepartment = Oids.idDepartment, City = Oids.idCity, Enable = true }).ToList();
            // The adds must fill IdEmployees, because the session list and the final checks both
            // use it.
            employees.ForEach(e => Assert.True(db.AddEmployeeDto(e)));
            var logic = ImportFileTests.SignedInLogic();
            // A task as TaskManagementDetails saves it (that page sits behind the same module).
            var idTask = Guid.Parse(logic.DbMethods.AddOrUpdateTaskManagement("-1", "T" + employees[0].Number, "Tarefa " + employees[0].Name, "", 1, "", "", "", "", 0, 0, 0, 0,
                Oids.idCostCenter.ToString(), "", "", new DateTime(2000, 1, 1), "", "", null, "", ""));

            var page = ImportFileTests.NewPage<PanelTasks>(logic);
            // The page takes its employees from this session entry, as a list of id strings.
            page.Session["idsValues"] = employees.Select(e => e.IdEmployees.ToString()).ToList();
            // The grid as the view gives it, bound as the page binds it, with the task's row ticked as a post back ticks it.
            var grid = (ASPxGridView)typeof(PanelTasks).GetField("ASPxGridView1", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(page);
            // The ID, key field and select column are set by hand here because the view gives the
            // grid without them. The key field lets GetRowValues read idTaskManagement.
            grid.ID = "ASPxGridView1";
            grid.KeyFieldName = "idTaskManagement";
            grid.Columns.Add(new GridViewCommandColumn { ShowSelectCheckbox = true });
            // BindGridView is private and is called by reflection, so that the grid holds rows
            // before a row index is looked up.
            typeof(PanelTasks).GetMethod("BindGridView", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(page, null);
            // This finds the visible row whose key is the new task. Single throws if the task is
            // missing from the bound rows or appears twice.
            int row = Enumerable.Range(0, grid.VisibleRowCount).Single(i => (Guid)grid.GetRowValues(i, "idTaskManagement") == idTask);
            ((IPostBackDataHandler)grid).LoadPostData(grid.UniqueID, new NameValueCollection { { grid.UniqueID + "$S", row.ToString() } });
            // ButtonSave_Click reads the ticked row from the grid and the employees from the
            // session set above.
            ImportFileTests.Click(page, "ButtonSave_Click");

            foreach (var employee in employees)
            {
                Assert.Equal(idTask, db.GetEmployeeTaskManagementListDto(new List<Guid> { employee.IdEmployees }).Single().IdTaskManagement);
                // AllowAllTasks is compared as the number 0 after the assignment, where the
                // document type's flag is a bool.
                Assert.Equal(0, db.GetEmployeeDto(employee.IdEmployees).AllowAllTasks);
            }
        }
    }
}
