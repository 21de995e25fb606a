/*
 * Drives the running portal as a signed-in administrator, posting form fields to its pages and
 * checking the returned HTML. Two data-layer objects on the same connection read back the ids the
 * pages created, and one seeds a device command directly. Unique gives each test its own names, so
 * the `Single` lookups and `Contains` checks match only that test's rows. Device creation is
 * shared by three tests as a precondition. The canteen test runs in a fixed order: plate type,
 * plate, menu, menu build, reservation and report, with each step's id feeding the next.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using time.track.logic;
using time.track.logic.Dtos;
using Xunit;

namespace TimeTrack.Tests
{
    /// <summary>
    /// The operations jobs run through the portal as the administrator: a device created and listed, an employee
    /// sync whose commands the comms page lists, an authentication path, and the canteen's plate type, plate,
    /// week's menu, an employee's reservation and the reservations report.
    /// </summary>
    [Collection("portal")]
    public class OperationsJobsTests
    {
        /// <summary>
        /// Shared by every class in the "portal" collection; each test takes its own signed-in
        /// browser from it.
        /// </summary>
        readonly PortalFixture portal;
        public OperationsJobsTests(PortalFixture portal) { this.portal = portal; }

        /// <summary>
        /// Static and shared by all tests; both data-layer objects point at the portal's database,
        /// so rows the pages write can be read back here.
        /// </summary>
        static readonly string Connection = PortalFixture.Connection;
        static readonly DataLayer.DataLayerDtos db = new DataLayer.DataLayerDtos(Connection, "");
        static readonly DataLayer.DataLayer dl = new DataLayer.DataLayer("", "", Connection, false);

        /// <summary>
        /// Prefix plus the first 8 hex digits of a new Guid, e.g. "Terminal 3f2a9c1b", so repeated
        /// runs on the same database don't make the name lookups find several rows.
        /// </summary>
        static string Unique(string prefix) => prefix + " " + Guid.NewGuid().ToString("N").Substring(0, 8);

        /// <summary>
        /// Finds the select whose name ends with `select` and takes its inner HTML (Singleline lets
        /// `.` cross line breaks). It returns the value of the option at zero-based `index`; with
        /// fewer options, the indexer throws.
        /// </summary>
        static string Option(string html, string select, int index) =>
            Regex.Matches(Regex.Match(html, @"<select name=""[^""]*" + select + @"""[^>]*>(.*?)</select>", RegexOptions.Singleline).Groups[1].Value, @"<option[^>]*value=""([^""]*)""")[index].Groups[1].Value;

        /// <summary>
        /// Matches the page's success popup script exactly, including its newline and indentation;
        /// line endings are normalised to LF first, so CRLF output still matches.
        /// </summary>
        internal static void Success(Browser browser, string text) =>
            Assert.Contains("icon: 'success',\n          title: '" + text + "'", browser.Html.Replace("\r\n", "\n"));

        // DeviceDetails: the ZK brand chosen (its models are bound on the postback), model ASMA300, saved.
        static void NewDevice(Browser browser, string name)
        {
            browser.Get("Devices/DeviceDetails.aspx");
            // The first postback sends only the brand, with the brand combo as event target, so
            // the page binds that brand's models; the next line checks that the ASMA300 id is now
            // on the page before it is chosen.
            browser.Post(new Dictionary<string, string> { { "ASPxComboBoxBrand", Oids.idDevicesTypeBrandZK.ToString() } }, "ASPxComboBoxBrand");
            Assert.Contains(Oids.idDevicesTypeModelASMA300.ToString(), browser.Html);
            // IP, port, number and serial are fixed; only the name differs between calls.
            browser.Post(new Dictionary<string, string> { { "ASPxComboBoxBrand", Oids.idDevicesTypeBrandZK.ToString() }, { "ASPxComboBoxModel", Oids.idDevicesTypeModelASMA300.ToString() }, { "ASPxTextBoxName", name }, { "ASPxTextBoxIP", "10.0.0.13" }, { "ASPxTextBoxPort", "4370" }, { "ASPxTextBoxNumber", "13" }, { "ASPxTextBoxSerialNumber", "SN13" }, { "ASPxCheckBoxEnable", "on" } }, "ButtonSave");
            Success(browser, time.track.logic.Resources.Localization.Resx.DeviceSuccessfullyAdded);
        }

        [Fact]
        public void Device_CreatedInDetailsAndListed()
        {
            string name = Unique("Terminal");
            var browser = portal.SignedIn();
            NewDevice(browser, name);
            browser.Get("Devices/DeviceList.aspx");
            Assert.Contains(name, browser.Html);
        }

        [Fact]
        public void EmployeeSync_QueuesSendUserCommandsThatCommsLists()
        {
            var employee = MovementPanelsTests.NewEmployee();
            var browser = portal.SignedIn();
            string device = Unique("Terminal");
            NewDevice(browser, device);

            browser.Get("Devices/EmployeesDeviceSync.aspx");
            // The device's id is the value of the list-box input whose label is the new device's
            // name; Regex.Escape keeps the name's characters literal. If nothing matches, this is
            // an empty string.
            string idDevice = Regex.Match(browser.Html, @"listBox"" id=""[^""]*"" value=""([^""]*)""[^>]*/>\s*<label[^>]*>" + Regex.Escape(device)).Groups[1].Value;
            // The grid's selection value for the row with the employee's number; the negative
            // lookahead stops the match at `</tr>`, so it cannot take a value from an earlier row.
            string row = Regex.Match(browser.Html, @"ASPxGridView1\$S"" value=""(\d+)"" />(?:(?!</tr>).)*<td>" + employee.Number + "</td>", RegexOptions.Singleline).Groups[1].Value;
            // Sync sends the chosen device, the selected employee row and the send-password flag
            // through Button1.
            browser.Post(new Dictionary<string, string> { { "ctl00$MainContent$ASPxDropDownEdit1$listBox", idDevice }, { "ctl00$MainContent$ASPxGridView1$S", row }, { "ASPxCheckBoxSendPassword", "on" } }, "Button1");
            Success(browser, time.track.logic.Resources.Localization.Resx.ProcessFinished);

            browser.Get("Devices/EmployeesDeviceComms.aspx");
            // ButtonImport lists the comms queue for the same device.
            browser.Post(new Dictionary<string, string> { { "ctl00$MainContent$ASPxDropDownEdit1$listBox", idDevice } }, "ButtonImport");
            // The expected queue line is compared HTML-encoded, with ú written as the numeric
            // entity `&#250;`, as the page renders it.
            Assert.Contains(WebUtility.HtmlEncode(string.Format("Enviar utilizador número {0} para o terminal", employee.Number)).Replace("ú", "&#250;"), browser.Html);
        }

        [Fact]
        public void Comms_FirstViewListsTodaysPortalCommands()
        {
            // A command queued today that names the portal's device, as the first view's query asks for.
            string task = Unique("Tarefa " + Oids.idDevices);
            // The task text carries the device id and is unique, so the comms page's assertion
            // matches only this command.
            dl.AddWorkCodeToDevice("77", task, "", Oids.idDevices.ToString(), "");
            var browser = portal.SignedIn();
            browser.Get("Devices/EmployeesDeviceComms.aspx");
            Assert.Contains(task, browser.Html);
        }

        [Fact]
        public void AuthenticationPath_WithAControlTerminalSavedAndListed()
        {
            var browser = portal.SignedIn();
            string device = Unique("Terminal");
            NewDevice(browser, device);
            // The name is unique, so `Single` finds exactly the device just created and gives its
            // id for the grid fields.
            string idDevice = db.GetAllDeviceDto().Single(d => d.Name == device).IdDevices.ToString();

            browser.Get("Devices/AuthenticationPathDetails.aspx");
            // "New" as the grid's event argument opens its new-row editor.
            browser.Post(new Dictionary<string, string> { { "__EVENTARGUMENT", "New" } }, "ASPxGridView1");
            // Editor fields E2 and E4 both take the new device and E3 takes 0; "Update" commits
            // the row, after which the grid shows the control-terminal label.
            browser.Post(new Dictionary<string, string> { { "ASPxGridView1$E2", idDevice }, { "ASPxGridView1$E3", "0" }, { "ASPxGridView1$E4", idDevice }, { "__EVENTARGUMENT", "Update" } }, "ASPxGridView1");
            Assert.Contains("Terminal de controlo", browser.Html);
            string name = Unique("Percurso");
            // Saves the path with movement rule 0; the page reports it with the same message as a
            // device add.
            browser.Post(new Dictionary<string, string> { { "ASPxTextBoxName", name }, { "ASPxComboBoxMovementsRules", "0" } }, "ButtonSave");
            Success(browser, time.track.logic.Resources.Localization.Resx.DeviceSuccessfullyAdded);

            browser.Get("Devices/AuthenticationPathList.aspx");
            Assert.Contains(name, browser.Html);
        }

        [Fact]
        public void CanteenReservationList_WeeksOfAMonthStartingOnSundayCoverItsFirstAndLastDays()
        {
            // A month of this year whose 1st is a Sunday (every year has one).
            int year = DateTime.Today.Year;
            // First month of the year whose 1st is a Sunday, e.g. January when 1 January is a
            // Sunday.
            DateTime first = Enumerable.Range(1, 12).Select(m => new DateTime(year, m, 1)).First(d => d.DayOfWeek == DayOfWeek.Sunday);
            // Last day of that month: the 1st of the next month minus one day, e.g. 1 Jan → 1 Feb
            // → 31 Jan.
            DateTime last = first.AddMonths(1).AddDays(-1);
            var browser = portal.SignedIn();
            browser.Get("Canteen/ListCanteenMenuReservation.aspx");
            // Posting year and month with the month combo as event target rebuilds the week list
            // for that month.
            browser.Post(new Dictionary<string, string> { { "ASPxComboBoxYear", year.ToString() }, { "ASPxComboBoxMonth", first.Month.ToString() } }, "ASPxComboBoxMonth");
            string weeks = Regex.Match(browser.Html, @"<select name=""[^""]*ASPxComboBoxWeek""[^>]*>(.*?)</select>", RegexOptions.Singleline).Groups[1].Value;
            // Each "yyyy-MM-dd - yyyy-MM-dd" option becomes a (start, end) pair; the asserts need
            // some week holding the 1st and some week holding the last day.
            var intervals = Regex.Matches(weeks, @"(\d{4}-\d\d-\d\d) - (\d{4}-\d\d-\d\d)").Cast<Match>()
                .Select(m => (DateTime.ParseExact(m.Groups[1].Value, "yyyy-MM-dd", null), DateTime.ParseExact(m.Groups[2].Value, "yyyy-MM-dd", null))).ToList();
            Assert.Contains(intervals, w => w.Item1 <= first && first <= w.Item2);
            Assert.Contains(intervals, w => w.Item1 <= last && last <= w.Item2);
        }

        [Fact]
        public void CanteenMenuBuild_ListsTheWeeksReservationBooksForAMonthStartingOnSunday()
        {
            // A month of this year whose 1st is a Sunday: the weeks planned are the weeks booked, and the 1st is in one.
            int year = DateTime.Today.Year;
            DateTime first = Enumerable.Range(1, 12).Select(m => new DateTime(year, m, 1)).First(d => d.DayOfWeek == DayOfWeek.Sunday);
            var browser = portal.SignedIn();
            var weeks = new List<string>();
            foreach (string page in new[] { "Canteen/CanteenMenuBuild.aspx", "Canteen/CanteenMenuReservation.aspx" })
            {
                browser.Get(page);
                browser.Post(new Dictionary<string, string> { { "ASPxComboBoxYear", year.ToString() }, { "ASPxComboBoxMonth", first.Month.ToString() } }, "ASPxComboBoxMonth");
                // The selected attribute is removed, so the two pages' lists compare equal even if
                // each preselects a different week.
                weeks.Add(Regex.Match(browser.Html, @"<select name=""[^""]*ASPxComboBoxWeek""[^>]*>(.*?)</select>", RegexOptions.Singleline).Groups[1].Value.Replace(" selected=\"selected\"", ""));
            }
            // The Sunday 1st closes a week that starts on the Monday six days before, e.g. a
            // 2023-01-01 start gives "2022-12-26 - 2023-01-01".
            Assert.Contains(first.AddDays(-6).ToString("yyyy-MM-dd") + " - " + first.ToString("yyyy-MM-dd"), weeks[0]);
            Assert.Equal(weeks[1], weeks[0]);
        }

        [Fact]
        public void Canteen_PlateTypePlateWeekMenuReservationAndReport()
        {
            var employee = MovementPanelsTests.NewEmployee();
            var browser = portal.SignedIn();
            string type = Unique("Sopas"), plate = Unique("Sopa"), menu = Unique("Almoço");

            browser.Get("Canteen/CanteenPlatesTypeCreateEdit.aspx");
            browser.Post(new Dictionary<string, string> { { "ASPxTextBoxName", type } }, "ButtonSave");
            browser.Get("Canteen/CanteenPlatesTypeList.aspx");
            Assert.Contains(type, browser.Html);
            // The list page shows only names, so the type's id is read from the database by its
            // unique name.
            string idType = dl.GetCanteenPlatesType().Rows.Cast<DataRow>().Single(r => r["name"].ToString() == type)["id"].ToString();

            // CanteenPlatesCreateEdit: the plate under its type, focused in the plate-type tree.
            browser.Get("Canteen/CanteenPlatesCreateEdit.aspx");
            // The tree's F field carries the focused type id, which puts the plate under that
            // type.
            browser.Post(new Dictionary<string, string> { { "ctl00$MainContent$SelectionTree$ddNodes$TreeDeps$F", idType }, { "ASPxTextBoxName", plate } }, "ButtonSave");
            Success(browser, "Prato adicionado com sucesso!");
            // The type is new, so exactly one plate is found under it; its id is passed quoted, as
            // the call's second argument takes it.
            string idPlate = dl.GetCanteenPlates("", "'" + idType + "'").Rows.Cast<DataRow>().Single()["id"].ToString();

            browser.Get("Canteen/CanteenMenuCreateEdit.aspx");
            // Lunch from 12:00 to 14:00, with individual plates allowed and zero minimum days to
            // book or cancel, so next month's days can be booked.
            browser.Post(new Dictionary<string, string> { { "ASPxTextBoxName", menu }, { "ASPxTimeEditStartTime", "12:00" }, { "ASPxTimeEditEndTime", "14:00" }, { "ASPxCheckBoxallowSelectIndividualPlates", "on" }, { "ASPxSpinEditMinNumberDaysToMakeReservation", "0" }, { "ASPxSpinEditMinNumberOfDaysToCancel", "0" } }, "ButtonSave");
            Success(browser, "Menu adicionado com sucesso!");
            string idMenu = dl.GetCanteenMenu("").Rows.Cast<DataRow>().Single(r => r["name"].ToString() == menu)["id"].ToString();
            browser.Get("Canteen/CanteenMenuList.aspx");
            // The name is compared HTML-encoded, as the list renders it.
            Assert.Contains(WebUtility.HtmlEncode(menu), browser.Html);

            // CanteenMenuBuild: the plate on Monday to Friday of next month's second week (always ahead).
            DateTime next = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(1);
            // Reused on the build and reservation pages, so both show the same menu, year and
            // month.
            var period = new Dictionary<string, string> { { "ASPxComboBoxMenu", idMenu }, { "ASPxComboBoxYear", next.Year.ToString() }, { "ASPxComboBoxMonth", next.Month.ToString() } };
            browser.Get("Canteen/CanteenMenuBuild.aspx");
            browser.Post(period, "ASPxComboBoxMonth");
            // Index 1 is the month's second week option.
            string week = Option(browser.Html, "ASPxComboBoxWeek", 1);
            // Days 0 to 4 are the week's Monday to Friday; each post adds submenu 1 with the plate
            // selected in the tree's S field.
            for (int day = 0; day < 5; day++)
                browser.Post(new Dictionary<string, string> { { "ASPxComboBoxMenu", idMenu }, { "ASPxComboBoxWeek", week }, { "ASPxComboBoxDate", day.ToString() }, { "ASPxSpinEditSubmenuNumber", "1" }, { "ctl00$MainContent$SelectionTree$ddNodes$TreeDeps$S", idPlate } }, "ASPxButtonAddMenu");
            // Five grid rows of date, submenu 1 and the type's name, one per posted day.
            Assert.Equal(5, Regex.Matches(browser.Html, @"<td>\d\d/\d\d/\d{4}</td><td>1</td><td>" + Regex.Escape(WebUtility.HtmlEncode(type))).Count);
            Assert.Equal(5, dl.GetCanteenMenuPlates(idMenu, next, next.AddMonths(1)).Rows.Count);

            // CanteenMenuReservation: the employee picked in the tree, the week consulted, the first day booked.
            browser.Get("Canteen/CanteenMenuReservation.aspx");
            browser.Post(period, "ASPxComboBoxMonth");
            var consult = new Dictionary<string, string> { { "ASPxComboBoxMenu", idMenu }, { "ASPxComboBoxWeek", week }, { "ctl00$MainContent$SelectionTree$ddNodes$TreeDeps$F", employee.IdEmployees.ToString() } };
            browser.Post(consult, "ASPxButtonConsult");
            // The reserve image button's name for the first bookable day; the next assert fails
            // the test if none was rendered.
            string book = Regex.Match(browser.Html, @"name=""([^""]*ImageMakereservation)""").Groups[1].Value;
            Assert.NotEqual("", book);
            // Resends the consult fields and adds the .x/.y click coordinates an image button
            // submits.
            browser.Post(new Dictionary<string, string>(consult) { { book + ".x", "1" }, { book + ".y", "1" } });
            Success(browser, "Reserva feita com sucesso!");

            // ReportCanteenMenuReservation: the booking in the week's report (4 = every booking).
            DateTime monday = DateTime.ParseExact(Regex.Match(browser.Html, @"(\d\d/\d\d/\d{4})").Groups[1].Value, "dd/MM/yyyy", null);
            // The menu is new, so the employee's booking is the only row.
            DataRow booked = Assert.Single(dl.GetListCanteenMenuReservations(idMenu, monday, monday.AddDays(7), 4).Rows.Cast<DataRow>());
            Assert.Equal(employee.Name, booked["name"].ToString());
            browser.Get("Canteen/ReportCanteenMenuReservation.aspx");
            // Report range from that day to six days later, the week's seven days inclusive.
            browser.Post(new Dictionary<string, string> { { "ASPxComboBoxMenu", idMenu }, { "ASPxDateEditStartDate", monday.ToString("dd/MM/yyyy") }, { "ASPxDateEditEndDate", monday.AddDays(6).ToString("dd/MM/yyyy") } }, "ASPxButtonConsult");
            Assert.DoesNotContain("Server Error", browser.Html);
            // Fails if the page shows the report's no-data message, which would mean the booking
            // was not picked up.
            Assert.DoesNotContain(time.track.logic.Resources.Localization.Resx.ThereArentDataToGenerateTheReport, browser.Html);
        }
    }
}
