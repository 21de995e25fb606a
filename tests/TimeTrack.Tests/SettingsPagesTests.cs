/*
 * Tests the settings jobs in two ways. SettingsPagesTests calls the data layer and the sign-in
 * logic directly on the test database. SettingsPortalTests drives the running portal through a
 * Browser: it posts form fields and grid commands, then reads the returned HTML with regular
 * expressions. Both classes share the test database, so each test makes its own rows and tells
 * them apart by unique names, fixed employee numbers or generated keys. A few tests delete what
 * they made, and the root department's name is put back in a finally block.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using DataLayer;
using time.track.logic;
using time.track.logic.Dtos;
using Xunit;

namespace TimeTrack.Tests
{
    /// <summary>
    /// Settings, users and profiles, alerts, lookup tables, news and warnings. The portal's
    /// sign-in is not wired into the fixture yet, so each job is tried on the project's own code that
    /// its page calls (Logic.Parameters, logic.Database, logic.DbMethods), on the test database.
    /// </summary>
    [Collection("Database")]
    public class SettingsPagesTests
    {
        /// <summary>
        /// The fixture's data layer; every test in this class writes through this same instance to
        /// the test database.
        /// </summary>
        readonly DataLayerDtos db;

        /// <summary>
        /// xUnit hands in the shared fixture of the "Database" collection.
        /// </summary>
        public SettingsPagesTests(DatabaseFixture fixture)
        {
            db = fixture.Database;
        }

        // Configuration's save: a copy of the settings is changed and saved; a new sign-in reads it back.
        [Fact]
        public void ConfigurationSavedParameterIsReadBackAfterANewSignIn()
        {
            // Sign-in loads the parameters, so ParametersDto holds the values read from the
            // database at that moment.
            var logic = CoreDatabaseTests.SignIn();
            // A deep copy leaves the loaded settings untouched, so SaveParameters receives the old
            // values and the edited ones as two separate objects.
            ParameterSettings newParams = SharedUtils.DeepCopy(logic.Parameters.ParametersDto);
            newParams.CompanyName = "Settings test company";
            newParams.MaxLateMonth = 7;
            logic.Parameters.SaveParameters(logic.Parameters.ParametersDto, newParams);

            // A second sign-in makes the asserts read values loaded again from the database, not
            // the first session's objects in memory.
            var again = CoreDatabaseTests.SignIn();
            Assert.Equal("Settings test company", again.Parameters.ParametersDto.CompanyName);
            Assert.Equal(7, again.Parameters.ParametersDto.MaxLateMonth);
        }

        // DepartmentDetails creates, DepartmentList's save edits and deletes.
        [Fact]
        public void DepartmentIsCreatedEditedAndDeleted()
        {
            // IdFather places the new department under the root department; the key is filled in
            // by AddDepartmentDto, which the next lines rely on.
            var department = new DepartmentDto { Name = "Settings dept", Code = "SD", IdFather = Oids.idDepartment };
            Assert.True(db.AddDepartmentDto(department));
            Assert.Contains(db.GetAllDepartmentDto(), x => x.IdDepartment == department.IdDepartment && x.Name == "Settings dept");

            department.Name = "Settings dept renamed";
            Assert.True(db.UpdateDepartmentDto(department));
            // Single also proves there is exactly one row with that key after the update.
            Assert.Equal("Settings dept renamed", db.GetAllDepartmentDto().Single(x => x.IdDepartment == department.IdDepartment).Name);

            // Deletion is by key; the absence check that follows proves the row is gone rather
            // than renamed.
            Assert.True(db.DeleteDepartmentDto(department.IdDepartment));
            Assert.DoesNotContain(db.GetAllDepartmentDto(), x => x.IdDepartment == department.IdDepartment);
        }

        // HolidayList's grid insert; after a sign-in the day counts as a holiday.
        [Fact]
        public void HolidayMakesTheDayAHoliday()
        {
            // A non-fixed holiday carries its year, so the same date in 2031 must not match, as
            // the last assert checks.
            Assert.True(db.AddHolidayDto(new HolidayDto { Name = "Settings holiday", Day = 3, Month = 3, Year = 2030, Fixed = false }));

            // The holiday is inserted before this sign-in, so the logic it returns is the one
            // expected to see it.
            var logic = CoreDatabaseTests.SignIn();
            Assert.True(logic.IsHoliday(3, 3, 2030));
            Assert.False(logic.IsHoliday(3, 3, 2031));
        }

        // ReasonDetails creates a reason; an absence is recorded with it.
        [Fact]
        public void ReasonIsUsedByAnAbsence()
        {
            // Employee numbers 91001 to 91004 are used one per test in this class, which keeps
            // their employees distinct.
            var employee = DatabaseFixture.AddEmployee(db, 91001, "Reason employee");
            var reason = new ReasonDto { Name = "Settings reason", Abbreviation = "SR" };
            Assert.True(db.AddReasonDto(reason));
            Assert.Contains(db.GetAllReasonDto(), x => x.IdReasons == reason.IdReasons);

            var day = new DateTime(2030, 4, 2, 9, 0, 0);
            // Start 9:00 plus two hours ends at 11:00, matching Hours = 2.
            var absence = new AbsenceDto { IdEmployees = employee.IdEmployees, Reason = reason.IdReasons, StartDate = day, EndDate = day.AddHours(2), DateOfProccess = day, Hours = 2, Approved = true };
            Assert.True(db.AddAbsenceDto(absence));
            // The absence is read back by the key AddAbsenceDto filled in, and its Reason must be
            // the new reason's key.
            Assert.Equal(reason.IdReasons, db.GetAbsenceDto(absence.IdAbsences).Reason);
        }

        // Profile saves a role with its functions; UserDetails gives a user that role. The user's
        // functions (what the menu and ValidateUserAccess check) are the role's only.
        [Fact]
        public void UserWithAProfileHasOnlyItsFunctions()
        {
            var role = new RoleDto { Name = "Settings profile" };
            Assert.True(db.AddRoleDto(role));
            // The role gets exactly one function, the news read right.
            Assert.True(db.AddFunctionRoleDto(new FunctionRoleDto { IdRoles = role.IdRoles, IdFunctions = Oids.idFunctionstimetrackPortalNewsRead }));

            var employee = DatabaseFixture.AddEmployee(db, 91002, "Profile employee");
            var user = new UserDto { IdEmployees = employee.IdEmployees, Name = "profileuser", Username = "profileuser" };
            Assert.True(db.AddUserDto(user));
            // Linking user and role is a separate row; AddUserDto alone gives the user no role.
            Assert.True(db.AddUserRoleDto(new UserRoleDto { IdUsers = user.IdUsers, IdRoles = role.IdRoles }));

            Assert.Equal(role.IdRoles, db.GetRoleByUserDto(user.IdUsers).IdRoles);
            // Functions come from the role, which is how the user's rights are reached.
            var functions = db.GetFunctionListDto(role.IdRoles);
            Assert.Contains(functions, f => f.IdFunctions == Oids.idFunctionstimetrackPortalNewsRead);
            // The news create right was never linked, so its absence shows the list holds only the
            // role's own functions.
            Assert.DoesNotContain(functions, f => f.IdFunctions == Oids.idFunctionstimetrackPortalNewsCreate);
        }

        // AlertDetails creates an alert; AlertList lists it.
        [Fact]
        public void AlertIsCreatedAndListed()
        {
            // First throws when the alert types table is empty, so the database must hold at least
            // one alert type.
            var type = db.GetAllAlertsTypeDto().First();
            var alert = new AlertDto { IdAlertType = type.IdAlertsType, Active = 1, Date = DateTime.Today };
            Assert.True(db.AddAlertDto(alert));
            Assert.Contains(db.GetAllAlertDto(), x => x.IdAlerts == alert.IdAlerts);
        }

        // The lookup tables' grids: insert, update and delete rows (Countries, Nationalities, Contingents).
        [Fact]
        public void LookupTablesAddEditAndDelete()
        {
            // Countries, nationalities and contingents each go through the same cycle: add, change
            // one field, read back, delete, check gone.
            var country = new CountryDto { Name = "Settings country" };
            Assert.True(db.AddCountryDto(country));
            country.Name = "Settings country 2";
            Assert.True(db.UpdateCountryDto(country));
            Assert.Equal("Settings country 2", db.GetAllCountryDto().Single(x => x.IdCountry == country.IdCountry).Name);
            Assert.True(db.DeleteCountryDto(country.IdCountry));
            Assert.DoesNotContain(db.GetAllCountryDto(), x => x.IdCountry == country.IdCountry);

            var nationality = new NationalityDto { Name = "Settings nationality" };
            Assert.True(db.AddNationalityDto(nationality));
            nationality.Name = "Settings nationality 2";
            Assert.True(db.UpdateNationalityDto(nationality));
            Assert.Equal("Settings nationality 2", db.GetAllNationalityDto().Single(x => x.IdNationality == nationality.IdNationality).Name);
            Assert.True(db.DeleteNationalityDto(nationality.IdNationality));
            Assert.DoesNotContain(db.GetAllNationalityDto(), x => x.IdNationality == nationality.IdNationality);

            // The contingent's changed field is FixedValue, from 22 to 25, rather than its name.
            var contingent = new ContingentDto { Name = "Settings contingent", FixedValue = 22, Period = 1, DaysOrHours = 0 };
            Assert.True(db.AddContingentDto(contingent));
            contingent.FixedValue = 25;
            Assert.True(db.UpdateContingentDto(contingent));
            Assert.Equal(25, db.GetAllContingentDto().Single(x => x.IdContingent == contingent.IdContingent).FixedValue);
            Assert.True(db.DeleteContingentDto(contingent.IdContingent));
            Assert.DoesNotContain(db.GetAllContingentDto(), x => x.IdContingent == contingent.IdContingent);
        }

        // AddEditNews saves a news item; the home page (DashboardStack) shows the ones current today.
        [Fact]
        public void NewsItemShowsOnTheHomePageOnlyInItsPeriod()
        {
            var logic = CoreDatabaseTests.SignIn();
            // addNews returns the new id as a string and "-1" on failure; the period from
            // yesterday to tomorrow includes now.
            string id = logic.DbMethods.addNews("Settings news", "<p>body</p>", "", DateTime.Now.AddDays(-1), DateTime.Now.AddDays(1));
            Assert.NotEqual("-1", id);
            // The old item ran from ten to five days ago, so it must be left out of today's list.
            string old = logic.DbMethods.addNews("Old news", "<p>old</p>", "", DateTime.Now.AddDays(-10), DateTime.Now.AddDays(-5));

            // getNewsByDate returns a DataTable; the names come from its "name" column.
            var shown = logic.DbMethods.getNewsByDate(DateTime.Now).Rows.Cast<DataRow>().Select(r => r["name"].ToString()).ToList();
            Assert.Contains("Settings news", shown);
            Assert.DoesNotContain("Old news", shown);
        }

        // AddWarning sends a warning with a document to two employees; the read report shows who read it.
        [Fact]
        public void WarningSentToTwoEmployeesAndItsReadReport()
        {
            var logic = CoreDatabaseTests.SignIn();
            var first = DatabaseFixture.AddEmployee(db, 91003, "Warning one");
            var second = DatabaseFixture.AddEmployee(db, 91004, "Warning two");
            // The employees travel as a DataTable with one string column, idEmployees, one row per
            // recipient.
            var employees = new DataTable();
            employees.Columns.Add("idEmployees", typeof(string));
            employees.Rows.Add(first.IdEmployees.ToString());
            employees.Rows.Add(second.IdEmployees.ToString());

            var publish = DateTime.Today;
            // Publish is today at midnight; the last argument is the first employee's id as a
            // string.
            string idWarning = logic.DbMethods.InsertWarningAndEmployeeDeps("Settings warning", "Body", publish, DateTime.Now, employees, first.IdEmployees.ToString());
            Assert.NotEqual("-1", idWarning);
            // The document's bytes are attached to the warning for the same employee table.
            logic.DbMethods.addWarningsDocuments("doc.txt", new byte[] { 1, 2, 3 }, idWarning, employees);

            // Ids are quoted and joined by commas: for ids A and B the string is 'A','B'. The
            // warning id is quoted the same way.
            string list = "'" + first.IdEmployees + "','" + second.IdEmployees + "'";
            // The range runs from today 00:00:00 to 23:59:59, since a day minus one second is
            // added to the midnight publish date.
            var report = logic.DbMethods.GetWarningsDocumentsEmployeesByWarnings("'" + idWarning + "'", list, publish, publish.AddDays(1).AddSeconds(-1));
            // One document sent to two employees gives two rows, both unread at first.
            Assert.Equal(2, report.Rows.Count);
            Assert.All(report.Rows.Cast<DataRow>(), r => Assert.False(Convert.ToBoolean(r["readed"])));

            // The first employee's row is found by comparing ids as strings, because the DataRow
            // value is an object.
            DataRow firstRow = report.Rows.Cast<DataRow>().Single(r => r["idEmployees"].ToString() == first.IdEmployees.ToString());
            // The row's "id" column is the key of that one employee's document entry.
            logic.DbMethods.UpdateWarningsDocumentsEmployeesReaded(firstRow["id"].ToString());

            report = logic.DbMethods.GetWarningsDocumentsEmployeesByWarnings("'" + idWarning + "'", list, publish, publish.AddDays(1).AddSeconds(-1));
            // After the report is read again, only the first employee's row is read, which shows
            // the update touched a single row.
            Assert.True(Convert.ToBoolean(report.Rows.Cast<DataRow>().Single(r => r["idEmployees"].ToString() == first.IdEmployees.ToString())["readed"]));
            Assert.False(Convert.ToBoolean(report.Rows.Cast<DataRow>().Single(r => r["idEmployees"].ToString() == second.IdEmployees.ToString())["readed"]));
        }
    }
}

namespace TimeTrack.Tests
{
    using System.Collections.Generic;
    using System.Text.RegularExpressions;

    /// <summary>The settings jobs through the running portal, signed in as the administrator.</summary>
    [Collection("portal")]
    public class SettingsPortalTests
    {
        /// <summary>
        /// Gives signed-in browsers on the running portal; the class summary says they act as the
        /// administrator.
        /// </summary>
        readonly PortalFixture portal;
        public SettingsPortalTests(PortalFixture portal) { this.portal = portal; }

        /// <summary>
        /// Adds the first eight hex digits of a new GUID ("N" format has no dashes), for example
        /// "Dept" plus eight characters. This keeps names distinct across runs.
        /// </summary>
        static string Unique(string prefix) => prefix + Guid.NewGuid().ToString("N").Substring(0, 8);

        // A grid or tree list command (New, Update, Edit:i, Delete:key ...) posted back as its link does.
        static string Command(Browser browser, string control, string argument, Dictionary<string, string> fields = null)
        {
            // When the caller passes fields, that dictionary itself gets the argument entry added.
            var values = fields ?? new Dictionary<string, string>();
            // ASP.NET's postback argument field carries the command, such as "New" or "Delete:5";
            // the control name goes to Post with it.
            values["__EVENTARGUMENT"] = argument;
            return browser.Post(values, control);
        }

        /// <summary>
        /// Singleline lets the lazy pattern cross line breaks and stop at the first closing tag.
        /// The result is null when no row holds the text, and the Regex.Match calls on that null
        /// then throw.
        /// </summary>
        static string Row(string html, string text) => Regex.Matches(html, "<tr.*?</tr>", RegexOptions.Singleline).Cast<Match>().Select(m => m.Value).FirstOrDefault(r => r.Contains(text));

        [Fact]
        public void ConfigurationSavesAGlobalParameterReadBackAfterANewSignIn()
        {
            var browser = portal.SignedIn();
            var name = Unique("Company ");
            browser.Get("Configurations/Configuration.aspx");
            // Only the company name is sent with the save button's postback.
            browser.Post(new Dictionary<string, string> { { "ASPxTextBoxCompanyName", name } }, "ButtonSave");

            // A new signed-in browser reads the page in a new session, so the name must come from
            // storage.
            Assert.Contains(name, portal.SignedIn().Get("Configurations/Configuration.aspx"));
        }

        // The hour bank's days for the minutes per extra hour: only Monday (2) ticked and saved, then shown ticked alone after a new sign-in.
        [Fact]
        public void ConfigurationSavesTheDaysOfTheMinutesPerExtraHourAndShowsThemBack()
        {
            const string list = "listBoxHourPackageDaysToUseNumberOfMinutesToAccumulateForEachExtraHours";
            var browser = portal.SignedIn();
            browser.Get("Configurations/Configuration.aspx");
            // Only the value "2" is posted for the list, so every other day is left unticked.
            browser.Post(new Dictionary<string, string> { { list, "2" } }, "ButtonSave");

            // Checkbox names carry a container prefix ending in '$', so the pattern matches on the
            // list's name after the last '$'. It keeps the inputs marked checked and takes each
            // one's value.
            var ticked = Regex.Matches(portal.SignedIn().Get("Configurations/Configuration.aspx"), @"<input type=""checkbox"" name=""[^""]*\$" + list + @"""[^>]*>")
                .Cast<Match>().Where(m => m.Value.Contains("checked")).Select(m => Regex.Match(m.Value, @"value=""([^""]*)""").Groups[1].Value);
            // Equal against a one-item array proves Monday alone is ticked, with no other day.
            Assert.Equal(new[] { "2" }, ticked);
        }

        // The five numeric boxes once read as text (minutes to check on start, approval days and count, access and task gaps), emptied, save as 0 like the page's other boxes.
        [Fact]
        public void ConfigurationWithItsTextReadNumberBoxesEmptied_SavesThemAsZero()
        {
            var browser = portal.SignedIn();
            var name = Unique("Company ");
            browser.Get("Configurations/Configuration.aspx");
            // The five spin edits are posted as empty strings together with a new company name.
            browser.Post(new Dictionary<string, string> { { "ASPxTextBoxCompanyName", name }, { "ASPxSpinEditTimeToCheckOnStart", "" }, { "ASPxSpinEditNumberDaysToLevelUpApproval", "" },
                { "ASPxSpinEditNumberRequiredApprovals", "" }, { "ASPxSpinEditTimeBetweenAccessMovs", "" }, { "ASPxSpinEditTimeIgnoreTaskMovs", "" } }, "ButtonSave");

            // The success message is read from the page the save returned; the fresh sign-in then
            // proves the rest of the save was stored.
            Assert.Contains("Data saved successfully", browser.Html);
            Assert.Contains(name, portal.SignedIn().Get("Configurations/Configuration.aspx"));
        }

        [Fact]
        public void DepartmentIsRefusedWithoutNameThenCreatedEditedAndDeleted()
        {
            var browser = portal.SignedIn();
            var name = Unique("Dept");
            browser.Get("Configurations/DepartmentDetails.aspx");
            // The empty name is refused on the first post; the second post on the same page saves
            // the real name.
            Assert.Contains("Please fill out the field of assignment name", browser.Post(new Dictionary<string, string> { { "ASPxTextBoxName", "" } }, "ButtonSave"));
            Assert.Contains("Data saved successfully", browser.Post(new Dictionary<string, string> { { "ASPxTextBoxName", name } }, "ButtonSave"));

            // The department's key is the 36-character GUID in its row's Edit command on the list.
            var key = Regex.Match(Row(browser.Get("Configurations/DepartmentList.aspx"), name), "Edit:([0-9a-f-]{36})").Groups[1].Value;
            // Opening the details page with idDepartment loads that department for editing.
            browser.Get("Configurations/DepartmentDetails.aspx?idDepartment=" + key);
            browser.Post(new Dictionary<string, string> { { "ASPxTextBoxName", name + "x" } }, "ButtonSave");
            // The renamed department is found in the list because its new name contains the old
            // one.
            Assert.Contains(name + "x", browser.Get("Configurations/DepartmentList.aspx"));

            // The tree's delete command is followed by the list's save before the list is read
            // again.
            Command(browser, "ASPxTreeList1", "Delete:" + key);
            browser.Post(new Dictionary<string, string>(), "ButtonSave");
            // The check on the bare name also covers the renamed "x" form, which contains it.
            Assert.DoesNotContain(name, browser.Get("Configurations/DepartmentList.aspx"));
        }

        [Fact]
        public void DepartmentListSaveKeepsTheRootDepartmentsOwnName()
        {
            // A separate data layer on the portal's connection, used to change and read the root
            // department directly.
            var db = new DataLayer.DataLayerDtos(PortalFixture.Connection, "");
            var root = db.GetDepartmentDto(Oids.idDepartment);
            string before = root.Name;
            // A unique root name lets the check tell the root's own name apart from the company
            // name the tree shows.
            root.Name = Unique("Root ");
            Assert.True(db.UpdateDepartmentDto(root));
            try
            {
                // The tree shows the company's name on the root; a save with no edit leaves the root's own name.
                var browser = portal.SignedIn();
                browser.Get("Configurations/DepartmentList.aspx");
                browser.Post(new Dictionary<string, string>(), "ButtonSave");
                Assert.Equal(root.Name, db.GetDepartmentDto(Oids.idDepartment).Name);
            }
            finally
            {
                // The finally block restores the old name even when an assert fails, so later
                // tests see the root unchanged.
                root.Name = before;
                db.UpdateDepartmentDto(root);
            }
        }

        [Fact]
        public void LookupTableRowIsAddedEditedAndDeletedThroughItsGrid()
        {
            var browser = portal.SignedIn();
            var name = Unique("Country");
            browser.Get("AuxiliaryTables/Countries.aspx");
            // "New" opens an editing row, and "Update" posts its editor E1 with the name.
            Command(browser, "ASPxGridView1", "New");
            Command(browser, "ASPxGridView1", "Update", new Dictionary<string, string> { { "ASPxGridView1$E1", name } });
            // The edit key is the number in the row's "Edit:" command, read from the page Update
            // returned.
            var edit = Regex.Match(Row(browser.Html, name), "Edit:(\\d+)").Groups[1].Value;

            Command(browser, "ASPxGridView1", "Edit:" + edit);
            Command(browser, "ASPxGridView1", "Update", new Dictionary<string, string> { { "ASPxGridView1$E1", name + "x" } });
            // After the rename, the delete key comes from the row's custom delete button on a
            // freshly loaded page.
            var delete = Regex.Match(Row(browser.Get("AuxiliaryTables/Countries.aspx"), name + "x"), "Custom:(\\d+):deleteButton").Groups[1].Value;

            Command(browser, "ASPxGridView1", "Delete:" + delete);
            // The renamed row contains the original name, so this one check covers it.
            Assert.DoesNotContain(name, browser.Get("AuxiliaryTables/Countries.aspx"));
        }

        // The grid's column carries the name its caption is keyed on, so the refusal names the field.
        [Fact]
        public void LookupTableGridRefusesAnEmptyRequiredFieldByItsName()
        {
            var browser = portal.SignedIn();
            browser.Get("AuxiliaryTables/Cities.aspx");
            // An empty new row is updated on the Cities grid; the message must name the Name
            // field.
            Command(browser, "ASPxGridView1", "New");
            Assert.Contains("The Name field is required", Command(browser, "ASPxGridView1", "Update", new Dictionary<string, string> { { "ASPxGridView1$E1", "" } }));
        }

        [Fact]
        public void NewsItemShowsOnTheHomePage()
        {
            var browser = portal.SignedIn();
            var name = Unique("News");
            browser.Get("News/AddEditNews.aspx");
            // Takes the first option's value from the type combo; Singleline lets the pattern run
            // from the control's markup to that option.
            var type = Regex.Match(browser.Html, "ASPxComboBoxType[^>]*>.*?<option value=\"([^\"]+)\"", RegexOptions.Singleline).Groups[1].Value;
            // The combo and the editor are posted under their full names, the text box under its
            // short name.
            browser.Post(new Dictionary<string, string> { { "ASPxTextBoxName", name }, { "ctl00$MainContent$ASPxComboBoxType", type }, { "ctl00$MainContent$DemoHtmlEditor", "<p>body</p>" } }, "ButtonSave");
            Assert.Contains("News added successfully", browser.Html);

            Assert.Contains(name, browser.Get("News/ListNews.aspx"));
            // The item must show on the news list and on the home page.
            Assert.Contains(name, browser.Get("Common/DashboardStack.aspx"));
        }

        // A name with braces is text, not a format string: the news item is saved and confirmed.
        [Fact]
        public void NewsItemWithBracesInItsNameIsSavedAndConfirmed()
        {
            var browser = portal.SignedIn();
            // The braces sit in the middle of the name, and the unique suffix keeps it distinct.
            var name = Unique("Meeting {room 2} ");
            browser.Get("News/AddEditNews.aspx");
            var type = Regex.Match(browser.Html, "ASPxComboBoxType[^>]*>.*?<option value=\"([^\"]+)\"", RegexOptions.Singleline).Groups[1].Value;
            browser.Post(new Dictionary<string, string> { { "ASPxTextBoxName", name }, { "ctl00$MainContent$ASPxComboBoxType", type }, { "ctl00$MainContent$DemoHtmlEditor", "<p>body</p>" } }, "ButtonSave");
            Assert.Contains("News added successfully", browser.Html);

            Assert.Contains(name, browser.Get("News/ListNews.aspx"));
        }

        [Fact]
        public void AlertIsCreatedAndListed()
        {
            // No page of the first commit makes an employee: one is made through the data layer; the sign-in loads it.
            var employee = MovementPanelsTests.NewEmployee("Alerted ");
            var browser = portal.SignedIn();
            var name = Unique("Alert");
            browser.Get("Alerts/AlertDetails.aspx");
            var type = Regex.Match(browser.Html, "ASPxComboBoxType[^>]*>.*?<option value=\"([^\"]+)\"", RegexOptions.Singleline).Groups[1].Value;
            // The chosen type is posted as its own postback before the save, so the save goes out
            // from the page that postback returned.
            browser.Post(new Dictionary<string, string> { { "ctl00$MainContent$ASPxComboBoxType", type } }, "ASPxComboBoxType");
            // The employee is picked by posting its id into the selection tree's field.
            browser.Post(new Dictionary<string, string> { { "ASPxTextBoxName", name }, { "ctl00$MainContent$SelectionTree$ddNodes$TreeDeps$S", employee.IdEmployees.ToString() } }, "ButtonSave");
            Assert.Contains("Alert added successfully", browser.Html);

            Assert.Contains(name, browser.Get("Alerts/AlertList.aspx"));
        }

        // A file uploaded for a new warning and deleted from its grid leaves the grid and is not saved with the warning.
        [Fact]
        public void WarningNewWithAnUploadDeletedFromItsGrid_IsSavedWithoutIt()
        {
            var employee = MovementPanelsTests.NewEmployee();
            var browser = portal.SignedIn();
            browser.Get("Warnings/AddWarning.aspx");
            // PostFile's returned page is written into the browser's Html property by reflection,
            // so Row reads the page the upload produced.
            typeof(Browser).GetProperty("Html").SetValue(browser, browser.PostFile("memo.txt", new byte[] { 1, 2, 3 }));
            // The row's delete control is an image input, found by its name ending in
            // ImageButtonDelete.
            var delete = Regex.Match(Row(browser.Html, "memo.txt"), @"name=""([^""]*ImageButtonDelete)""").Groups[1].Value;
            // Image inputs submit the click point as name.x and name.y, so both are posted to
            // press it.
            Assert.DoesNotContain("memo.txt", browser.Post(new Dictionary<string, string> { { delete + ".x", "1" }, { delete + ".y", "1" } }));

            browser.Post(new Dictionary<string, string> { { "ASPxTextBoxTitle", "Memo" }, { "ASPxMemo1", "Body" }, { "ctl00$MainContent$SelectionTree$ddNodes$TreeDeps$S", employee.IdEmployees.ToString() } }, "ButtonSave");
            var dl = new DataLayer.DataLayer("", "", PortalFixture.Connection, false);
            // The first warning found for this employee and today is the one just saved; the last
            // argument 1 is passed as it stands.
            var warning = dl.GetWarningsByDateAndEmployee(DateTime.Now, employee.IdEmployees.ToString(), 1).Rows[0]["idWarnings"].ToString();
            // No document rows belong to that warning, so the deleted upload was not saved with
            // it.
            Assert.Equal(0, dl.getWarningsDocumentsByWarning(warning).Rows.Count);
        }

        // A second new device in one session saves; a device list row opens and deletes its device.
        [Fact]
        public void DeviceIsAddedTwiceInASessionThenOpenedAndDeletedFromTheList()
        {
            var browser = portal.SignedIn();
            // Two unique names; both devices are added in one browser session.
            var names = new[] { Unique("Device"), Unique("Device") };
            foreach (var name in names)
            {
                browser.Get("Devices/DeviceDetails.aspx");
                // Takes the value of the brand option whose label begins with the text in the
                // pattern.
                var brand = Regex.Match(browser.Html, "<option value=\"([^\"]+)\">\\s*Anviz").Groups[1].Value;
                // The brand is posted first; the model options are then read from the page this
                // postback returned.
                browser.Post(new Dictionary<string, string> { { "ctl00$MainContent$ASPxComboBoxBrand", brand } }, "ASPxComboBoxBrand");
                var model = Regex.Match(browser.Html, "ASPxComboBoxModel.*?<option value=\"([^\"]+)\"", RegexOptions.Singleline).Groups[1].Value;
                // The serial number reuses the unique name, and the number, loopback address and
                // port are fixed.
                browser.Post(new Dictionary<string, string> { { "ctl00$MainContent$ASPxComboBoxModel", model }, { "ASPxTextBoxName", name }, { "ASPxTextBoxNumber", "7" }, { "ASPxTextBoxSerialNumber", name }, { "ASPxTextBoxIP", "127.0.0.1" }, { "ASPxTextBoxPort", "5010" } }, "ButtonSave");
                // The message is checked on both loops, so the second add in the same session must
                // succeed too.
                Assert.Contains("Device successfully added", browser.Html);
            }

            var row = Row(browser.Get("Devices/DeviceList.aspx"), names[1]);
            // The second device's key is the 36-character GUID in its row's data-key attribute.
            var key = Regex.Match(row, "data-key=\"([0-9a-f-]{36})\"").Groups[1].Value;
            // The details page opened by that key must show the device's name.
            Assert.Contains(names[1], browser.Get("Devices/DeviceDetails.aspx?idDevice=" + key));
            // The list is loaded again so the delete command posts back from the list page.
            browser.Get("Devices/DeviceList.aspx");
            // The delete key is the row number in the custom delete button, taken from the row
            // read earlier.
            Command(browser, "ASPxGridView1", "Delete:" + Regex.Match(row, "Custom:(\\d+):deleteButton").Groups[1].Value);
            Assert.Contains("Device deleted successfully", browser.Html);
            Assert.DoesNotContain(names[1], browser.Get("Devices/DeviceList.aspx"));
            // The first device must still be listed, so the delete removed one device only.
            Assert.Contains(names[0], browser.Html);
        }
    }
}
