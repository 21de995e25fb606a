using System;
using System.IO;
using time.track.logic;
using time.track.logic.Dtos;
using Xunit;

namespace TimeTrack.Tests
{
    /// <summary>
    /// Issue 13's BI dashboard and the dashboards' data endpoints, through the running portal: DashboardBI checks only
    /// the sign-in (its module hides only its menu item), and the endpoints check no module.
    /// </summary>
    [Collection("portal")]
    public class DashboardJobsTests
    {
        readonly PortalFixture portal;
        public DashboardJobsTests(PortalFixture portal) { this.portal = portal; }

        static readonly string Connection = "Data Source=127.0.0.1;User ID=postgres;Password=postgres;Initial Catalog=" + PortalFixture.Database;
        static readonly DataLayer.DataLayerDtos db = new DataLayer.DataLayerDtos(Connection, "");
        static readonly DataLayer.DataLayer dl = new DataLayer.DataLayer("", "", Connection, false);

        Browser SignIn()
        {
            var browser = new Browser(portal.BaseUrl);
            portal.SignIn(browser);
            Assert.DoesNotContain("FormLogin.aspx", browser.Url);
            return browser;
        }

        [Fact]
        public void DashboardBI_CopiesTheGenericTemplatesToTheClientFolder_AndListsItsDataSources()
        {
            string template = "Generic" + Guid.NewGuid().ToString("N");
            File.WriteAllText(Path.Combine(portal.Site, "DashboardBI", "GenericTemplates", template + ".xml"), "<Dashboard />");

            string html = SignIn().Get("DashboardBI.aspx");

            Assert.True(File.Exists(Path.Combine(portal.Site, "DashboardBI", "ClientTemplates", template + ".xml")));
            Assert.Contains("<li>" + template + "</li>", html);
            Assert.Contains("<li>Movimentos: DashboardMovements</li>", html);
            Assert.Contains("<li>Terminais: Devices</li>", html);
        }

        [Fact]
        public void TeleworkDashboardSource_ListsATeleworkMovement_WithItsPicturesCount()
        {
            var employee = new EmployeeDto { Name = "T" + Guid.NewGuid().ToString("N").Substring(0, 8), Number = new Random().Next(100000, 999999), IdDepartment = Oids.idDepartment, City = Oids.idCity, Enable = true };
            Assert.True(db.AddEmployeeDto(employee));
            // A telework clocking, as the telework app leaves it: the entry and its picture (of type 1: the dashboard's
            // last-picture file of a type 0 one is written by GDI+, which gets the portal's backslash path unmapped on Mono).
            var date = DateTime.Now.AddMinutes(-1);
            date = date.AddTicks(-(date.Ticks % TimeSpan.TicksPerSecond));
            string idMovement = dl.addMoviment(date, employee.IdEmployees.ToString(), "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", "", "", "", "", "0", "38.7", "-9.1", true, true);
            Assert.True(db.AddTeleworkPictureDto(new TeleworkPictureDto { IdEmployees = employee.IdEmployees, IdMoviments = Guid.Parse(idMovement), Date = date, ImageName = "t", Type = 1 }));

            string json = SignIn().Get("Telework/DashTeleworkSource.aspx");

            Assert.StartsWith("[{", json);
            Assert.Contains("{\"ID\": \"" + idMovement + "\",\"idEmployee\": \"" + employee.IdEmployees + "\",\"divMovimentType\": \"divMovimentType\",\"EmployeeClass\": \"green\", \"Name\": \"" + employee.Name + "\"", json);
            Assert.Contains("\"Coordinates\": \"38.7, -9.1\"", json);
            Assert.Contains("\"TotalImages\": \"1\"", json);
        }
    }
}
