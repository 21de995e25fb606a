/*
 * Checks an administrator's settings and lookup pages in the running portal. Each test seeds rows
 * directly through the two data-layer objects on the portal's connection (db takes DTOs, dl takes
 * table-style calls). It then drives a signed-in Browser through gets and form posts and reads the
 * stored result back through the same objects. Names carry a fresh GUID fragment, so lookups by
 * name find exactly one row even when other tests share the database. The two-tab tests set the
 * browser's Html back to an earlier page's HTML before posting, so the post comes from that page.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using DataLayer;
using time.track.logic;
using time.track.logic.Dtos;
using Xunit;

namespace TimeTrack.Tests
{
    /// <summary>An administrator's settings and lookup pages, tried in the running portal as a person uses them.</summary>
    [Collection("portal")]
    public class AdminPagesCheckTests
    {
        /// <summary>
        /// Parent node for the plate types the two canteen tests add through AddCanteenPlatesType.
        /// </summary>
        const string PlateTypesRoot = "f218c7c4-a0dc-44e6-9b59-e14d0fc546f0";
        static readonly string connection = PortalFixture.Connection;
        /// <summary>
        /// Built once for the class on the portal's connection, with the second argument passed
        /// empty as it stands.
        /// </summary>
        static readonly DataLayerDtos db = new DataLayerDtos(connection, "");
        static readonly DataLayer.DataLayer dl = new DataLayer.DataLayer("", "", connection, false);
        readonly PortalFixture portal;
        public AdminPagesCheckTests(PortalFixture portal) { this.portal = portal; }

        /// <summary>
        /// The prefix followed by the first 8 hex digits of a new GUID, with no separator. For
        /// example, "CC" becomes "CC3f9a0b1c". This keeps the Single lookups by name below from
        /// meeting rows left by earlier runs.
        /// </summary>
        static string NewName(string prefix) => prefix + Guid.NewGuid().ToString("N").Substring(0, 8);

        // A user of a new employee, with a role of these functions and password "Secret-1".
        static UserDto NewUser(params Guid[] functions) => MovementPanelsTests.NewUser(MovementPanelsTests.NewEmployee(), "Secret-1", functions: functions);

        /// <summary>
        /// Returns the whole &lt;tr&gt; whose data-key is the key, matched lazily up to the first
        /// &lt;/tr&gt;. Singleline lets the match span lines. If no row has that key, the result is
        /// an empty string, so the Contains asserts fail instead of throwing.
        /// </summary>
        static string Row(string html, string key) => Regex.Match(html, @"<tr data-key=""" + key + @""">.*?</tr>", RegexOptions.Singleline).Value;

        [Fact]
        public void CostCenterEditOfARow_OpensItsDetailsAndSavesTheName()
        {
            // Added under the root cost centre, so it appears in the list page.
            var costCenter = new CostCenterDto { Name = NewName("CC"), Code = "C1", IdParent = Oids.idCostCenter };
            Assert.True(db.AddCostCenterDto(costCenter));
            var browser = portal.SignedIn();
            browser.Get("AuxiliaryTables/CostCenterList.aspx");

            // The row's edit button opens the grid's cpEditRedirectUrl with the row's key (portal.js).
            Assert.Contains(@"data-button-id=""editButton""", Row(browser.Html, costCenter.IdCostCenter.ToString()));
            // The edit page's address comes from the grid's attribute rather than being written
            // here. The row's key is appended straight after it, so the attribute's value must end
            // where an id can follow.
            string url = Regex.Match(browser.Html, @"data-cp-edit-redirect-url=""([^""]*)""").Groups[1].Value;
            browser.Get("AuxiliaryTables/" + url + costCenter.IdCostCenter);
            // Only the name is posted. The assert reads the record back by its id, so the rename
            // must land on the row that was opened.
            browser.Post(new Dictionary<string, string> { { "ASPxTextBoxName", costCenter.Name + " renamed" } }, "ButtonSave");
            Assert.Equal(costCenter.Name + " renamed", db.GetCostCenterDto(costCenter.IdCostCenter).Name);
        }

        [Fact]
        public void ContractsOfAUserWithoutTheDeleteFunction_OfferNoRowDelete()
        {
            var contract = new ContractDto { Name = NewName("K") };
            Assert.True(db.AddContractDto(contract));
            // The user's role holds only the contracts function, with no delete function.
            var user = NewUser(Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesContracts);
            var browser = portal.SignedIn(user.Username, "Secret-1");
            browser.Get("AuxiliaryTables/Contracts.aspx");

            string row = Row(browser.Html, contract.IdContract.ToString());
            Assert.Contains(contract.Name, row);
            // No text "Delete" may appear anywhere in the row, whether as a link, a button label
            // or an argument.
            Assert.DoesNotContain("Delete", row);
        }

        // DepartmentList opened by a new user holding only the departments read right and given only the new sub-department.
        Browser DepartmentListOfAReadOnlyUser(out DepartmentDto department)
        {
            // A new sub-department under the root department.
            department = new DepartmentDto { Name = NewName("D"), IdFather = Oids.idDepartment };
            Assert.True(db.AddDepartmentDto(department));
            var user = NewUser(Oids.idFunctionstimetrackPortalConfigurationsDepartmentsRead);
            // The new sub-department is the user's only department, so the list must show it
            // without its parent being granted.
            Assert.True(db.AddUserDepartmentDto(new UserDepartmentDto { IdUsers = user.IdUsers, IdDepartment = department.IdDepartment }));
            var browser = portal.SignedIn(user.Username, "Secret-1");
            browser.Get("Configurations/DepartmentList.aspx");
            return browser;
        }

        [Fact]
        public void DepartmentsOfAUserGivenOnlyASubDepartment_AreListed()
        {
            var browser = DepartmentListOfAReadOnlyUser(out var department);
            // Matching the whole cell keeps the test from passing on the name appearing elsewhere
            // on the page.
            Assert.Contains("<td>" + department.Name + "</td>", browser.Html);
        }

        [Fact]
        public void DepartmentDeletedInTheListByAUserWithOnlyTheReadRight_IsKept()
        {
            var browser = DepartmentListOfAReadOnlyUser(out var department);

            // The row's Delete, then the page's Save, which writes the tree.
            browser.Post(new Dictionary<string, string> { { "__EVENTARGUMENT", "Delete:" + department.IdDepartment } }, "ASPxTreeList1");
            // Save with no fields posts the tree as the page holds it after the row's Delete.
            browser.Post(new Dictionary<string, string>(), "ButtonSave");
            // A DeletedAt that is still null shows that the delete was not written.
            Assert.Null(db.GetDepartmentDto(department.IdDepartment).DeletedAt);
        }

        [Fact]
        public void UserSavedWithoutANewPassword_StillSignsInWithTheOldOne()
        {
            var user = NewUser(Oids.idFunctionstimetrackPortalDashboard);
            var browser = portal.SignedIn();
            browser.Get("Users/UserDetails.aspx?id=" + user.IdUsers);
            // An empty post leaves the password field blank.
            browser.Post(new Dictionary<string, string>(), "ButtonSave");
            // The stored value must still be the MD5 hash of the original password, not the hash
            // of an empty one.
            Assert.Equal(SharedUtils.GetMd5Hash("Secret-1"), db.GetUserDto(user.IdUsers).Password);
            // After signing in with the old password, the browser must not end on the login form.
            Assert.DoesNotContain("FormLogin.aspx", portal.SignedIn(user.Username, "Secret-1").Url);
        }

        [Fact]
        public void ProfilesOpenInTwoTabs_TheFirstTabsSaveRenamesItsOwnRole()
        {
            var first = new RoleDto { Name = NewName("R") };
            var second = new RoleDto { Name = NewName("R") };
            // Because of &&, the second role is not added if the first add fails.
            Assert.True(db.AddRoleDto(first) && db.AddRoleDto(second));
            // Signed in after: the roles are loaded at sign-in.
            var browser = portal.SignedIn();
            // Get returns the page's HTML, which is kept here as the first tab.
            string firstTab = browser.Get("Users/Profile.aspx?idRoles=" + first.IdRoles);
            browser.Get("Users/Profile.aspx?idRoles=" + second.IdRoles);

            // Back in the first tab (its page as it was shown), the new name and Save.
            typeof(Browser).GetProperty("Html").SetValue(browser, firstTab);
            browser.Post(new Dictionary<string, string> { { "TextBoxName", first.Name + " renamed" } }, "ButtonAdd");
            Assert.Equal(first.Name + " renamed", db.GetRoleDto(first.IdRoles).Name);
            // The second role, opened last, keeps its name. This shows the save followed the
            // posted page, not the page opened most recently.
            Assert.Equal(second.Name, db.GetRoleDto(second.IdRoles).Name);
        }

        [Fact]
        public void PlateTypeEditedInTheList_IsSavedUnderItsNewName()
        {
            string name = NewName("PT");
            // 0 is the result these calls return on success.
            Assert.Equal(0, dl.AddCanteenPlatesType(PlateTypesRoot, name));
            // An empty id lists every plate type. The new one is found by its unique name.
            string id = dl.GetCanteenPlatesType("").Rows.Cast<DataRow>().Single(r => r["name"].ToString() == name)["id"].ToString();
            var browser = portal.SignedIn();
            browser.Get("Canteen/CanteenPlatesTypeList.aspx");

            // The row's Edit, the new name and Update, then the page's Save.
            browser.Post(new Dictionary<string, string> { { "__EVENTARGUMENT", "Edit:" + id } }, "ASPxTreeList1");
            // Inside the inline edit row, E1 is the name editor. Update ends the row edit, and
            // only the page's Save that follows writes the tree.
            browser.Post(new Dictionary<string, string> { { "ASPxTreeList1$E1", name + " renamed" }, { "__EVENTARGUMENT", "Update" } }, "ASPxTreeList1");
            browser.Post(new Dictionary<string, string>(), "ButtonSave");
            Assert.Equal(name + " renamed", dl.GetCanteenPlatesType(id).Rows[0]["name"].ToString());
        }

        [Fact]
        public void PlateRenamed_KeepsItsType()
        {
            string typeName = NewName("PT"), plateName = NewName("P");
            Assert.Equal(0, dl.AddCanteenPlatesType(PlateTypesRoot, typeName));
            string typeId = dl.GetCanteenPlatesType("").Rows.Cast<DataRow>().Single(r => r["name"].ToString() == typeName)["id"].ToString();
            // The plate is created under the new type.
            Assert.Equal(0, dl.AddCanteenPlates(typeId, plateName));
            string id = dl.GetCanteenPlates().Rows.Cast<DataRow>().Single(r => r["name"].ToString() == plateName)["id"].ToString();
            var browser = portal.SignedIn();
            browser.Get("Canteen/CanteenPlatesCreateEdit.aspx?id=" + id);
            browser.Post(new Dictionary<string, string> { { "ASPxTextBoxName", plateName + " renamed" } }, "ButtonSave");

            var plate = dl.GetCanteenPlates(id).Rows[0];
            Assert.Equal(plateName + " renamed", plate["name"].ToString());
            // Renaming through the edit page must not change the plate's type id.
            Assert.Equal(typeId, plate["idCanteenPlatesType"].ToString());
        }

        [Fact]
        public void AlertSaved_KeepsItsSpecificEmailAndSendingOptions()
        {
            MovementPanelsTests.NewEmployee();
            string name = NewName("AL");
            var browser = portal.SignedIn();
            browser.Get("Alerts/AlertDetails.aspx");
            // A checkbox posts "on" when it is ticked.
            browser.Post(new Dictionary<string, string> { { "ASPxComboBoxType", Oids.idAlertsTypeLate.ToString() }, { "ASPxTextBoxName", name },
                { "ASPxTextBoxSpecificEmail", "boss@example.com" }, { "ASPxCheckBoxmergeEmailsIntoOne", "on" } }, "ButtonSave");

            // Found by its unique name, since the page gave the new alert its id.
            var alert = db.GetAllAlertDto().Single(a => a.Name == name);
            Assert.Equal("boss@example.com", alert.SendToSpecificEmail);
            Assert.True(alert.MergeEmailsIntoOne);
        }

        // A monthly-lates alert keeps the threshold typed in its properties box, as the other threshold types do, and opens with it.
        [Fact]
        public void AlertOfMonthlyLatesSaved_KeepsItsThresholdAndOpensWithIt()
        {
            MovementPanelsTests.NewEmployee();
            string name = NewName("AL");
            var browser = portal.SignedIn();
            browser.Get("Alerts/AlertDetails.aspx");
            // The type is chosen in a postback of its own first, so the page shows the
            // monthly-lates properties spin box before the save posts into it.
            browser.Post(new Dictionary<string, string> { { "ASPxComboBoxType", Oids.idAlertsTypeMonthLate.ToString() } }, "ASPxComboBoxType");
            browser.Post(new Dictionary<string, string> { { "ASPxTextBoxName", name }, { "ASPxSpinProperties", "3" } }, "ButtonSave");

            var alert = db.GetAllAlertDto().Single(a => a.Name == name);
            Assert.Equal("3", alert.Properties);
            // The alert is reopened by its id. The spin box's input must render the stored 3 as
            // its value.
            Assert.Matches(@"name=""[^""]*\$ASPxSpinProperties""[^>]*value=""3""", browser.Get("Alerts/AlertDetails.aspx?idAlerts=" + alert.IdAlerts));
        }

        // A new alert's templates are prefilled with its own type's wording: extra hours for the monthly extra hours, lates for the late limit.
        [Fact]
        public void AlertNewOfMonthlyExtraHoursOrLateLimit_IsPrefilledWithItsOwnWording()
        {
            var browser = portal.SignedIn();
            browser.Get("Alerts/AlertDetails.aspx");
            browser.Post(new Dictionary<string, string> { { "ASPxComboBoxType", Oids.idAlertsTypeMonthExtraHours.ToString() } }, "ASPxComboBoxType");
            // Choosing a type by postback fills the templates with that type's Portuguese wording.
            Assert.Contains("Atingiu o limite de horas extra mensais", browser.Html);
            // A second type change must replace the wording with the new type's text.
            browser.Post(new Dictionary<string, string> { { "ASPxComboBoxType", Oids.idAlertsTypeLateLimite.ToString() } }, "ASPxComboBoxType");
            Assert.Contains("Atingiu o limite de atrasos mensais", browser.Html);
        }

        [Fact]
        public void AlertsOpenInTwoTabs_TheFirstTabsSaveUpdatesItsOwnAlert()
        {
            // Two late-type alerts with a time and today's date. Each also gets one new employee
            // linked to it.
            var alerts = new[] { NewName("AL"), NewName("AL") }.Select(n => new AlertDto { Name = n, IdAlertType = Oids.idAlertsTypeLate, Time = "08:00", Date = DateTime.Today }).ToArray();
            foreach (var alert in alerts)
                Assert.True(db.AddAlertDto(alert) && db.AddEmployeeAlertDto(new EmployeeAlertDto { IdAlerts = alert.IdAlerts, IdEmployees = MovementPanelsTests.NewEmployee().IdEmployees, LastProcess = DateTime.Today }));
            var browser = portal.SignedIn();
            string firstTab = browser.Get("Alerts/AlertDetails.aspx?idAlerts=" + alerts[0].IdAlerts);
            browser.Get("Alerts/AlertDetails.aspx?idAlerts=" + alerts[1].IdAlerts);

            // Back in the first tab (its page as it was shown), the new name and Save.
            typeof(Browser).GetProperty("Html").SetValue(browser, firstTab);
            browser.Post(new Dictionary<string, string> { { "ASPxTextBoxName", alerts[0].Name + " renamed" } }, "ButtonSave");
            Assert.Equal(alerts[0].Name + " renamed", db.GetAlertDto(alerts[0].IdAlerts).Name);
            Assert.Equal(alerts[1].Name, db.GetAlertDto(alerts[1].IdAlerts).Name);
        }

        [Fact]
        public void AlarmOpened_ShowsItsDevicesTicked()
        {
            // The device number is random in the range 1000 to 9999.
            var device = new DeviceDto { Name = NewName("DV"), Number = new Random().Next(1000, 9999), Enable = true };
            Assert.True(db.AddDeviceDto(device));
            // The alarm is stored with "-1" as its id and with its device list given as ";"
            // followed by the device id. The id it returns is then used to open the alarm.
            string id = dl.AddOrUpdateAlarm("-1", NewName("AM"), "12:30", DateTime.Today, 1, 0, "", 10, false, ";" + device.IdDevices, 1);
            var browser = portal.SignedIn();
            browser.Get("Configurations/AddAlarm.aspx?idAlarm=" + id);
            // The device's checkbox in the list box must carry checked="checked".
            Assert.Matches(@"<input type=""checkbox"" name=""[^""]*\$listBox"" id=""[^""]*"" value=""" + device.IdDevices + @""" checked=""checked""", browser.Html);
        }

        [Fact]
        public void BreakTypeDuration_ShowsAsATime()
        {
            // The duration is stored as today's date at 00:15. Only its time part is the 15
            // minutes.
            var breakType = new BreakTypeDto { Name = NewName("BT"), DefaultDuration = DateTime.Today.AddMinutes(15) };
            Assert.True(db.AddBreakTypeDto(breakType));
            var browser = portal.SignedIn();
            browser.Get("Configurations/BreakTypeList.aspx");
            // The list must show the duration's time part, "00:15", rather than a full date.
            Assert.Contains("<td>00:15</td>", Row(browser.Html, breakType.IdBreaksType.ToString()));
        }
    }
}
