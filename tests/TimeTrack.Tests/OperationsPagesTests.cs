/*
 * Runs the canteen and device jobs directly on the data layer against the test database, without
 * the portal. IdByName turns a unique name back into its row id, and the menu and plate helpers
 * create rows and return ids that way. Reserve maps an offer row's booking rules onto the
 * reservation call. Reservation codes are 0 for a booking and negative for a refusal, as asserted.
 * A second class posts JSON to page methods of the running portal and checks the database
 * afterwards.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.RegularExpressions;
using DataLayer;
using time.track.logic;
using time.track.logic.Dtos;
using Xunit;

namespace TimeTrack.Tests
{
    /// <summary>
    /// Canteen, devices and the operational modules. The portal's sign-in is not wired
    /// into the fixture yet, so the jobs are tried on the project's own data layer that the pages
    /// call (logic.DbMethods / logic.Database), on the test database.
    /// </summary>
    [Collection("Database")]
    public class OperationsPagesTests
    {
        readonly DataLayerDtos db;
        readonly Logic logic;

        public OperationsPagesTests(DatabaseFixture fixture)
        {
            db = fixture.Database;
            // Built per test instance on the fixture's connection string, so every call below
            // works on the test database.
            logic = new Logic("", "", DatabaseFixture.ConnectionString, false, Path.GetTempPath(), "PT", "1.0.0.0", false);
        }

        static string IdByName(DataTable table, string name)
        {
            // `Single` throws if no row, or several rows, have the name; the fixed names used
            // below need the database not to hold them already.
            return table.Rows.Cast<DataRow>().Single(r => r["name"].ToString() == name)["id"].ToString();
        }

        // CanteenMenuCreateEdit's save: a menu whose bookings close minDays before the day at 00:00.
        string AddMenu(string name, bool onlyOnePlateType, bool allowIndividualPlates, int minDays)
        {
            // The menu runs from today at 00:00 to 14:00, and the add call returns 0 on success.
            Assert.Equal(0, logic.DbMethods.AddCanteenMenu(name, onlyOnePlateType, allowIndividualPlates, DateTime.Today, DateTime.Today.AddHours(14), false, 5, minDays, 0));
            return IdByName(logic.DbMethods.GetCanteenMenu(""), name);
        }

        string AddPlate(string typeName, string plateName)
        {
            Assert.Equal(0, logic.DbMethods.AddCanteenPlatesType("", typeName));
            string idType = IdByName(logic.DbMethods.GetCanteenPlatesType(""), typeName);
            Assert.Equal(0, logic.DbMethods.AddCanteenPlates(idType, plateName));
            // The plate is looked up within its own type, so the same plate name under another
            // type does not collide.
            return IdByName(logic.DbMethods.GetCanteenPlates("", idType), plateName);
        }

        // CanteenMenuReservation's reserve button, with the booking rules read from the menu's row.
        int Reserve(EmployeeDto employee, DataRow row)
        {
            // Each rule column of the offer row must be present and convertible; a null one makes
            // the Convert call throw.
            return logic.DbMethods.MakeCanteenMenuReservations(employee.IdEmployees.ToString(), row["id"].ToString(),
                Convert.ToDateTime(row["date"]), Convert.ToBoolean(row["onlyOnePlateType"]), Convert.ToBoolean(row["allowSelectIndividualPlates"]),
                Convert.ToBoolean(row["reservationsNeedToBeInWeekBefore"]), Convert.ToInt32(row["dayOfWeekUntilAllowReservation"]),
                Convert.ToInt32(row["minNumberDaysToMakeReservation"]), Convert.ToDateTime(row["startTime"]));
        }

        [Fact]
        public void Canteen_PlateTypePlateWeekMenuReservationAndReport()
        {
            string idPlate = AddPlate("Sopas 13", "Sopa de legumes 13");
            string idMenu = AddMenu("Almoço 13", false, true, 0);
            DateTime day = DateTime.Today.AddDays(7);
            // `(DayOfWeek + 6) % 7` is the number of days since Monday: Sunday 0→6, Monday 1→0,
            // Wednesday 3→2. weekEnd is the following Sunday at 23:59:59.
            DateTime weekStart = day.AddDays(-(((int)day.DayOfWeek + 6) % 7)), weekEnd = weekStart.AddDays(7).AddSeconds(-1);

            // CanteenMenuBuild: the plate on one day of the week's menu.
            logic.DbMethods.AddCanteenMenuPlates(idMenu, new System.Collections.Generic.List<string> { idPlate }, day, 1);
            DataTable week = logic.DbMethods.GetCanteenMenuPlates(idMenu, weekStart, weekEnd);
            Assert.Single(week.Rows);

            var employee = DatabaseFixture.AddEmployee(db, 1301, "Reserva Cantina");
            DataTable offer = logic.DbMethods.GetCanteenMenuReservations(idMenu, employee.IdEmployees.ToString(), weekStart, weekEnd);
            // The offer row's reserved flag goes from 0 before the booking to 1 after it.
            Assert.Equal(0, Convert.ToInt32(offer.Rows[0]["reserved"]));
            Assert.Equal(0, Reserve(employee, offer.Rows[0]));

            offer = logic.DbMethods.GetCanteenMenuReservations(idMenu, employee.IdEmployees.ToString(), weekStart, weekEnd);
            Assert.Equal(1, Convert.ToInt32(offer.Rows[0]["reserved"]));

            // ListCanteenMenuReservation / ReportCanteenMenuReservation (4 = all, 3 = checked in).
            DataTable report = logic.DbMethods.GetListCanteenMenuReservations(idMenu, weekStart, weekEnd, 4);
            DataRow booked = Assert.Single(report.Rows.Cast<DataRow>());
            Assert.Equal("Reserva Cantina", booked["name"].ToString());
            Assert.Equal("Sopa de legumes 13", booked["plate"].ToString());
            // No one has checked in, so the checked-in report is empty.
            Assert.Empty(logic.DbMethods.GetListCanteenMenuReservations(idMenu, weekStart, weekEnd, 3).Rows);
            // The plate count for the week is 1, the single booking.
            Assert.Equal(1, Convert.ToInt32(logic.DbMethods.GetCanteenMenuReservationsPlates(idMenu, weekStart, weekEnd, 4).Rows[0]["total"]));
        }

        [Fact]
        public void Canteen_ReservationRules()
        {
            // Ten days ahead: past a 0-day deadline but inside the 30-day one below.
            DateTime day = DateTime.Today.AddDays(10);
            var employee = DatabaseFixture.AddEmployee(db, 1302, "Regras Cantina");

            // A menu without individual plates takes one booking per day (-4).
            string soup = AddPlate("Tipo A 13", "Prato A 13");
            string fish = AddPlate("Tipo B 13", "Prato B 13");
            string single = AddMenu("Menu único 13", false, false, 0);
            // Two plates on the same day give two offer rows; the first booking takes the day and
            // the second is refused.
            logic.DbMethods.AddCanteenMenuPlates(single, new System.Collections.Generic.List<string> { soup, fish }, day, 1);
            DataTable rows = logic.DbMethods.GetCanteenMenuReservations(single, employee.IdEmployees.ToString(), day, day.AddDays(1));
            Assert.Equal(0, Reserve(employee, rows.Rows[0]));
            Assert.Equal(-4, Reserve(employee, rows.Rows[1]));

            // onlyOnePlateType refuses a second plate of a type already booked that day (-3).
            string idType = IdByName(logic.DbMethods.GetCanteenPlatesType(""), "Tipo A 13");
            Assert.Equal(0, logic.DbMethods.AddCanteenPlates(idType, "Prato A2 13"));
            string soup2 = IdByName(logic.DbMethods.GetCanteenPlates("", idType), "Prato A2 13");
            string byType = AddMenu("Menu por tipo 13", true, true, 0);
            // Both plates are of type A, so the second booking breaks the one-plate-per-type rule.
            logic.DbMethods.AddCanteenMenuPlates(byType, new System.Collections.Generic.List<string> { soup, soup2 }, day, 1);
            rows = logic.DbMethods.GetCanteenMenuReservations(byType, employee.IdEmployees.ToString(), day, day.AddDays(1));
            Assert.Equal(0, Reserve(employee, rows.Rows[0]));
            Assert.Equal(-3, Reserve(employee, rows.Rows[1]));

            // Past the menu's deadline (minDays before the day) the booking is refused (-2).
            string late = AddMenu("Menu tardio 13", false, true, 30);
            logic.DbMethods.AddCanteenMenuPlates(late, new System.Collections.Generic.List<string> { fish }, day, 1);
            rows = logic.DbMethods.GetCanteenMenuReservations(late, employee.IdEmployees.ToString(), day, day.AddDays(1));
            // Bookings close 30 days before the day, and the day is only 10 days away.
            Assert.Equal(-2, Reserve(employee, rows.Rows[0]));
        }

        [Fact]
        public void Devices_DeviceCreatedAndReadBack()
        {
            // DeviceDetails' save on a new device.
            var device = new DeviceDto { Name = "Terminal 13", IpAddress = "10.0.0.13", Port = 4370, Number = 13, Enable = true };
            Assert.True(logic.Database.AddDeviceDto(device));

            // Read back by the id the DTO carries after the add.
            DataTable row = logic.DbMethods.getDevicesById(device.IdDevices.ToString());
            Assert.Equal("Terminal 13", Assert.Single(row.Rows.Cast<DataRow>())["name"].ToString());
        }
    }

    /// <summary>
    /// Jobs of the operations pages that only their views' scripts reach, in the running portal: a plate type
    /// deleted from its row through CanteenPlatesTypeList.DeleteDepartment, a zone's area entered by hand
    /// through ZoneDetails.AddPolygons and saved with the zone.
    /// </summary>
    [Collection("portal")]
    public class OperationsPortalTests
    {
        readonly PortalFixture portal;
        public OperationsPortalTests(PortalFixture portal) { this.portal = portal; }

        static readonly string Connection = PortalFixture.Connection;

        [Fact]
        public void PlateType_DeletedFromItsRowThroughThePageMethod()
        {
            string type = "Sobremesas " + Guid.NewGuid().ToString("N").Substring(0, 6);
            var browser = portal.SignedIn();
            browser.Get("Canteen/CanteenPlatesTypeCreateEdit.aspx");
            browser.Post(new Dictionary<string, string> { { "ASPxTextBoxName", type } }, "ButtonSave");
            browser.Get("Canteen/CanteenPlatesTypeList.aspx");
            // The delete link's data-key in the same row as the type's name; Regex.Escape keeps
            // the name literal.
            string key = Regex.Match(browser.Html, @"data-button-id=""btnDeleteDepartment"" data-key=""([^""]*)"">[^<]*</a> </td><td>" + Regex.Escape(type)).Groups[1].Value;

            // Page methods wrap their result in "d"; 1 is the delete's result for this row.
            Assert.Equal("{\"d\":1}", browser.PostJson("Canteen/CanteenPlatesTypeList.aspx/DeleteDepartment", "{\"id\":\"" + key + "\"}").Content.ReadAsStringAsync().Result);

            browser.Get("Canteen/CanteenPlatesTypeList.aspx");
            Assert.DoesNotContain(type, browser.Html);
        }

        [Fact]
        public void PlateType_NotDeletedThroughThePageMethodWithoutASignIn()
        {
            var dl = new DataLayer.DataLayer("", "", Connection, false);
            string type = "Sobremesas " + Guid.NewGuid().ToString("N").Substring(0, 6);
            // Created directly through the data layer with 0 on success, so the portal's sign-in
            // plays no part in the setup.
            Assert.Equal(0, dl.AddCanteenPlatesType("f218c7c4-a0dc-44e6-9b59-e14d0fc546f0", type));
            string key = dl.GetCanteenPlatesType().Rows.Cast<DataRow>().Single(r => r["name"].ToString() == type)["id"].ToString();

            // A browser that opened the sign-in page (which loads the program into its session) and did not sign in.
            var browser = new Browser(portal.BaseUrl);
            browser.Get("Common/FormLogin.aspx");
            browser.PostJson("Canteen/CanteenPlatesTypeList.aspx/DeleteDepartment", "{\"id\":\"" + key + "\"}");
            // The row is still there after the unsigned call.
            Assert.Equal(1, dl.GetCanteenPlatesType(key).Rows.Count);
        }

        [Fact]
        public void Zone_AreaEnteredByHandSavedWithTheZone()
        {
            string name = "Zona " + Guid.NewGuid().ToString("N").Substring(0, 6);
            var browser = portal.SignedIn();
            browser.Get("Zones/ZoneDetails.aspx");
            // A three-point polygon entered by hand goes to the page method before Save, with no
            // centre or radius.
            browser.PostJson("Zones/ZoneDetails.aspx/AddPolygons", "{\"coords\":[[{\"lat\":38.7,\"lng\":-9.1},{\"lat\":38.71,\"lng\":-9.1},{\"lat\":38.71,\"lng\":-9.11}]],\"latLong\":null,\"radius\":null}");
            browser.Post(new Dictionary<string, string> { { "ASPxTextBoxName", name }, { "ASPxTimeEditStartHour", "00:00" }, { "ASPxTimeEditEndHour", "23:59" }, { "ASPxCheckBoxActive", "on" } }, "ButtonSave");

            var db = new DataLayerDtos(Connection, "");
            var zone = db.GetAllZoneDto().Single(z => z.Name == name);
            // Each point is stored as "lat, lng"; sorting makes the comparison independent of the
            // order the rows come back.
            Assert.Equal(new[] { "38.7, -9.1", "38.71, -9.1", "38.71, -9.11" }, db.GetZoneGeofenceListDtoByZone(zone.IdZones).Select(g => g.Coordinates).OrderBy(c => c).ToArray());
        }

        // A zone page opened before signing out and in again (a new session, which holds no areas of the page): Save confirms and keeps the zone's area.
        [Fact]
        public void Zone_SavedFromAPageOpenedBeforeSigningInAgain_ConfirmsAndKeepsItsArea()
        {
            var db = new DataLayerDtos(Connection, "");
            var zone = new ZoneDto { Name = "Zona " + Guid.NewGuid().ToString("N").Substring(0, 6) };
            // Seeds a zone with one area directly, so the page opens an existing zone.
            Assert.True(db.AddZoneDto(zone) && db.AddZoneGeofenceDto(new ZoneGeofenceDto { IdZones = zone.IdZones, Type = "polygon", Coordinates = "38.7, -9.1" }));
            var browser = portal.SignedIn();
            // Keeps the zone page's HTML from the first session.
            string page = browser.Get("Zones/ZoneDetails.aspx?idZones=" + zone.IdZones);
            browser.Get("Common/Logout.aspx");
            portal.SignIn(browser);
            browser.Get("Zones/ZoneList.aspx");

            // Html is set by reflection so the Save below submits the form from the earlier
            // session.
            typeof(Browser).GetProperty("Html").SetValue(browser, page);
            // Post returns the response HTML, which must hold the update confirmation.
            Assert.Contains("Zones updating success", browser.Post(new Dictionary<string, string>(), "ButtonSave"));
            // The zone still has exactly its one seeded area.
            Assert.Equal("38.7, -9.1", Assert.Single(db.GetZoneGeofenceListDtoByZone(zone.IdZones)).Coordinates);
        }
    }
}
