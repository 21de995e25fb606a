/*
 * Exercises the employee and qualification detail pages in two ways. The first class works through
 * the running portal: it posts forms, follows redirects and checks toasts and list contents. The
 * second class runs in the Database collection and builds the page classes directly through
 * ImportFileTests helpers. It fills their controls, then calls the handlers or the save methods
 * behind the licence check. Names from Unique and random employee numbers keep repeated runs from
 * colliding with earlier data.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using ClosedXML.Excel;
using DataLayer;
using DevExpress.Web;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using Xunit;

namespace TimeTrack.Tests
{
    /// <summary>
    /// The linked detail pages through the running portal: the employee list's New (refused by the licence's
    /// employee limit) and a row's edit, and a qualification made in QualificationsDetails.
    /// </summary>
    [Collection("portal")]
    public class LinkedDetailPagesTests
    {
        /// <summary>
        /// The selection tree's posted field; consulting with the root department lists that
        /// department's employees.
        /// </summary>
        const string Tree = "ctl00$MainContent$SelectionTree$ddNodes$TreeDeps$S";

        static readonly DataLayerDtos db = new DataLayerDtos(PortalFixture.Connection, "");

        readonly PortalFixture portal;
        public LinkedDetailPagesTests(PortalFixture portal) { this.portal = portal; }

        /// <summary>
        /// The prefix followed by the first 8 hex digits of a new Guid, for example "N" +
        /// "3f2a9c01".
        /// </summary>
        static string Unique(string prefix) => prefix + Guid.NewGuid().ToString("N").Substring(0, 8);

        [Fact]
        public void EmployeeList_New_IsRefusedByTheLicenceLimit_AndNothingIsAdded()
        {
            // Random.Next excludes its upper bound, so the number falls between 100000 and 999998.
            int number = new Random().Next(100000, 999999);
            var browser = new Browser(portal.BaseUrl);
            portal.SignIn(browser);
            browser.Get("Employees/EmployeeList.aspx");
            // New is posted with no fields, and the portal redirects to EmployeeDetails.
            browser.Post(new Dictionary<string, string>(), "ASPxButtonNew");
            Assert.EndsWith("Employees/EmployeeDetails.aspx", browser.Url);

            browser.Post(new Dictionary<string, string> { { "ASPxTextBoxNumber", number.ToString() }, { "ASPxTextBoxName", Unique("N") } }, "ButtonSave");

            // The expected message is formatted with "" and 0 and JavaScript-encoded, as it
            // appears inside the page's script.
            Assert.Contains(HttpUtility.JavaScriptStringEncode(string.Format(Resx.YouAreTryingToImportNewEmployeesThatExceedTheLicenseLimitEliminateTheseFileEmployeesOrContactTheSupplier, "", 0)), browser.Html);
            // No employee with the posted number exists, so the refusal wrote nothing.
            Assert.DoesNotContain(db.GetAllEmployeeDto(), x => x.Number == number);
        }

        [Fact]
        public void EmployeeList_RowEdit_OpensTheEmployee_AndTheChangedNameShowsInTheList()
        {
            var employee = MovementPanelsTests.NewEmployee();
            var browser = new Browser(portal.BaseUrl);
            portal.SignIn(browser);
            browser.Get("Employees/EmployeeList.aspx");
            browser.Post(new Dictionary<string, string> { { Tree, Oids.idDepartment.ToString() } }, "ASPxButtonConsult");

            // As the view's script opens it: the grid's cpEditRedirectUrl and the row's key.
            string url = Regex.Match(browser.Html, "data-cp-edit-redirect-url=\"([^\"]*)\"").Groups[1].Value;
            // The list must carry the new employee's row, keyed by its id.
            Assert.Contains("<tr data-key=\"" + employee.IdEmployees + "\"", browser.Html);
            // The attribute value is HTML-encoded, so it is decoded before the employee id is
            // appended to form the edit URL.
            browser.Get("Employees/" + WebUtility.HtmlDecode(url) + employee.IdEmployees);
            Assert.Contains("value=\"" + employee.Name + "\"", browser.Html);

            string name = Unique("Changed");
            // An empty name is posted first and must be refused with the required-fields toast
            // before the valid save.
            browser.Post(new Dictionary<string, string> { { "ASPxTextBoxName", "" } }, "ButtonSave");
            Assert.Contains(HttpUtility.JavaScriptStringEncode(Resx.RequiredFields), browser.Html);
            browser.Post(new Dictionary<string, string> { { "ASPxTextBoxName", name } }, "ButtonSave");
            // The rename is checked in the database, not only in the page.
            Assert.Equal(name, db.GetEmployeeDto(employee.IdEmployees).Name);

            browser.Get("Employees/EmployeeList.aspx");
            // Consulting the same department again shows the list now carries the new name.
            browser.Post(new Dictionary<string, string> { { Tree, Oids.idDepartment.ToString() } }, "ASPxButtonConsult");
            Assert.Contains(name, browser.Html);
        }

        [Fact]
        public void Qualifications_New_MakesAQualification_ShownInQualifications()
        {
            var browser = new Browser(portal.BaseUrl);
            portal.SignIn(browser);
            browser.Get("AuxiliaryTables/Qualifications.aspx");
            browser.Post(new Dictionary<string, string>(), "ButtonNew");
            Assert.EndsWith("AuxiliaryTables/QualificationsDetails.aspx", browser.Url);

            // An empty name must be refused before the real save.
            browser.Post(new Dictionary<string, string> { { "ASPxTextBoxName", "" } }, "ButtonSave");
            Assert.Contains(HttpUtility.JavaScriptStringEncode(Resx.PleaseFillOutTheFieldOfAssignmentName), browser.Html);
            string name = Unique("Q");
            browser.Post(new Dictionary<string, string> { { "ASPxTextBoxName", name }, { "ASPxTextBoxDescription", "Mestrado" } }, "ButtonSave");

            // Browser.Get returns the page's HTML, so the list is checked straight from it.
            Assert.Contains(name, browser.Get("AuxiliaryTables/Qualifications.aspx"));
        }
    }

    /// <summary>
    /// The linked detail pages' licence-gated jobs, tried from behind their check: the page class with the controls its
    /// view gives and the administrator's logic, what its save or import runs once the check has passed.
    /// </summary>
    [Collection("Database")]
    public class LinkedDetailPagesBehindTheCheckTests
    {
        /// <summary>
        /// Comes from the Database collection's fixture, not the portal's.
        /// </summary>
        readonly DataLayerDtos db;
        public LinkedDetailPagesBehindTheCheckTests(DatabaseFixture fixture) { db = fixture.Database; }

        static string Unique(string prefix) => prefix + Guid.NewGuid().ToString("N").Substring(0, 8);

        // The page in its request (a new record: no id in the query), as the handlers read Request.
        static T NewPage<T>() where T : Page
        {
            var page = ImportFileTests.NewPage<T>(ImportFileTests.SignedInLogic());
            // Sets Page's private HttpRequest field, found by its type, to the current context's
            // request so the handlers can read Request. Single throws unless exactly one such
            // field exists.
            typeof(Page).GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Single(f => f.FieldType == typeof(HttpRequest)).SetValue(page, HttpContext.Current.Request);
            return page;
        }

        [Fact]
        public void NewEmployee_Saved_AndWithoutANameRefused()
        {
            // A random six-digit number that identifies the employee afterwards.
            int number = new Random().Next(100000, 999999);
            var page = NewPage<time.track.portal.EmployeeDetails>();
            ImportFileTests.Field<ASPxTextBox>(page, "ASPxTextBoxNumber").Text = number.ToString();
            // With only the number set, the handler must answer with the required-fields toast.
            ImportFileTests.Click(page, "ButtonSave_Click");
            Assert.Contains(HttpUtility.JavaScriptStringEncode(Resx.RequiredFields), ImportFileTests.Toast(page));

            string name = Unique("Novo");
            ImportFileTests.Field<ASPxTextBox>(page, "ASPxTextBoxName").Text = name;
            ImportFileTests.Field<ASPxCheckBox>(page, "ASPxCheckBoxEnable").Checked = true;
            ImportFileTests.Field<ASPxDateEdit>(page, "ASPxDateEditJoinDate").Date = new DateTime(2024, 3, 1);
            // SaveEmployee is called directly with true, so it runs the save that the portal's New
            // refused under the licence limit.
            ImportFileTests.Call(page, "SaveEmployee", true);

            var employee = db.GetAllEmployeeDto().Single(x => x.Number == number);
            // Comparing arrays reports all four values in one assertion. The department is
            // expected to be the root, Oids.idDepartment, and the join date is read decrypted.
            Assert.Equal(new object[] { name, Oids.idDepartment, true, new DateTime(2024, 3, 1) }, new object[] { employee.Name, employee.IdDepartment, employee.Enable, employee.JoinDateDecrypt });
        }

        [Fact]
        public void ScheduledService_Saved_AsTheServicesListReadsIt_AndWithoutANameRefused()
        {
            var page = NewPage<AddService>();
            // With no name set, the save must be refused.
            ImportFileTests.Click(page, "ButtonSave_Click");
            Assert.Contains(HttpUtility.JavaScriptStringEncode(Resx.PleaseFillOutTheFieldOfAssignmentName), ImportFileTests.Toast(page));

            string name = Unique("S");
            ImportFileTests.Field<ASPxTextBox>(page, "ASPxTextBoxName").Text = name;
            ImportFileTests.Field<ASPxCheckBox>(page, "ASPxCheckBoxActive").Checked = true;
            ImportFileTests.Field<ASPxCheckBox>(page, "ASPxCheckBoxRepeat").Checked = true;
            var days = ImportFileTests.Field<ASPxCheckBoxList>(page, "ASPxCheckBoxListDaysToRepeat");
            // Items with values "2" and "4" are added and selected, as a post back would tick
            // them.
            days.Items.Add("", "2").Selected = true;
            days.Items.Add("", "4").Selected = true;
            ImportFileTests.Click(page, "ButtonSave_Click");

            var row = ImportFileTests.SignedInLogic().DbMethods.getAllService().Rows.Cast<DataRow>().Single(r => r["name"].ToString() == name);
            // The services list reads active and repeat as "1", the ticked days joined as "2,4",
            // and repeatTime as "False".
            Assert.Equal(new[] { "1", "1", "2,4", "False" }, new[] { row["active"].ToString(), row["repeat"].ToString(), row["daysToRepeat"].ToString(), row["repeatTime"].ToString() });
        }

        [Fact]
        public void ScaleService_Saved_AndWithoutANameRefused()
        {
            var page = NewPage<ServiceScales_AddServices>();
            // With no name set, the save must be refused.
            ImportFileTests.Click(page, "ButtonSave_Click");
            Assert.Contains(HttpUtility.JavaScriptStringEncode(Resx.PleaseFillOutTheFieldOfAssignmentName), ImportFileTests.Toast(page));

            string name = Unique("Escala");
            ImportFileTests.Field<ASPxTextBox>(page, "ASPxTextBoxName").Text = name;
            ImportFileTests.Click(page, "ButtonSave_Click");

            // Only the name is set; the saved scale service must then appear in the full list.
            Assert.Contains(ImportFileTests.SignedInLogic().DbMethods.GetAllscalesServices().Rows.Cast<DataRow>(), r => r["name"].ToString() == name);
        }

        [Fact]
        public void ExcelEmployees_TheSelectedRowsAdded_InTheirDepartment_ARowWithoutANameLeftOut()
        {
            // A new department under the root, named uniquely so the sheet can point to it.
            var department = new DepartmentDto { Name = Unique("Dep"), IdFather = Oids.idDepartment };
            Assert.True(db.AddDepartmentDto(department));
            // The upper bound stays under 900000 so number + 2 is still six digits.
            int number = new Random().Next(100000, 899999);
            string file = Path.Combine(Path.GetTempPath(), "employees-" + Guid.NewGuid().ToString("N") + ".xlsx");
            using (var workbook = new XLWorkbook())
            {
                var sheet = workbook.AddWorksheet("Funcionarios");
                // The sheet has a header row. Row 2 names the new department, row 3 has an empty
                // name, and row 4 gives no department.
                sheet.Cell(1, 1).Value = "Número"; sheet.Cell(1, 2).Value = "Nome"; sheet.Cell(1, 3).Value = "Departamento";
                sheet.Cell(2, 1).Value = number; sheet.Cell(2, 2).Value = "Excel Um"; sheet.Cell(2, 3).Value = department.Name;
                sheet.Cell(3, 1).Value = number + 1; sheet.Cell(3, 2).Value = "";
                sheet.Cell(4, 1).Value = number + 2; sheet.Cell(4, 2).Value = "Excel Tres";
                workbook.SaveAs(file);
            }

            var page = ImportFileTests.NewPage<time.track_portal.ImportExport.IntegrationExcel>(ImportFileTests.SignedInLogic());
            var grid = ImportFileTests.Field<ASPxGridView>(page, "ASPxGridView1");
            // The grid gets its ID so its UniqueID is known for the posted selection keys.
            grid.ID = "ASPxGridView1";
            page.IntegrationExcelFileName = file;
            // Consult loads the file named in IntegrationExcelFileName into the grid.
            ImportFileTests.Click(page, "ASPxButtonConsult_Click");
            // Rows 1 and 2 ticked (the file's first two employees), as a post back ticks them.
            ((IPostBackDataHandler)grid).LoadPostData(grid.UniqueID, new NameValueCollection { { grid.UniqueID + "$S", "1" }, { grid.UniqueID + "$S", "2" } });
            // NewEmployeeRows' result is passed to AddEmployees, the import run once the licence
            // check has passed.
            ImportFileTests.Call(page, "AddEmployees", ImportFileTests.Call(page, "NewEmployeeRows"));

            var employees = db.GetAllEmployeeDto().Where(x => x.Number >= number && x.Number <= number + 2).ToList();
            // Of the three numbers, only the first must exist: "Excel Um" in the new department.
            // The nameless row is left out, and the third row was never selected.
            Assert.Equal(new object[] { number, "Excel Um", department.IdDepartment }, new object[] { employees.Single().Number, employees.Single().Name, employees.Single().IdDepartment });
            File.Delete(file);
        }
    }
}
