using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using time.track.framework;
using time.track.logic;
using time.track.logic.Dtos;
using Xunit;

namespace TimeTrack.Tests
{
    /// <summary>
    /// Rules of part 005 (Logic, Core) that a job rests on, called through the project's own code.
    /// </summary>
    public class CoreTests
    {
        static string SitePath()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (dir != null && !Directory.Exists(Path.Combine(dir.FullName, "site", "Content", "Menu")))
                dir = dir.Parent;
            return Path.Combine(dir.FullName, "site") + Path.DirectorySeparatorChar;
        }

        static Logic NewLogic()
        {
            // No database is opened: checkDatabase is false and nothing below reads it.
            return new Logic("", "", "Data Source=127.0.0.1;Initial Catalog=none;User ID=none;Password=none", false, SitePath(), "PT", "1.0.0.0", false);
        }

        [Fact]
        public void FixedHolidayMatchesEveryYearAndOneYearHolidayOnlyItsYear()
        {
            var logic = NewLogic();
            logic.AuxiliarTables.Holidays = new List<HolidayDto>
            {
                new HolidayDto { Day = 25, Month = 12, Year = 2000, Fixed = true },
                new HolidayDto { Day = 10, Month = 6, Year = 2024, Fixed = false },
            };

            Assert.True(logic.IsHoliday(25, 12, 2031));
            Assert.True(logic.IsHoliday(10, 6, 2024));
            Assert.False(logic.IsHoliday(10, 6, 2025));
            Assert.False(logic.IsHoliday(11, 6, 2024));
        }

        [Fact]
        public void MenuForAdministratorWithoutLicenceHidesModuleItems()
        {
            var logic = NewLogic();
            logic.EmployeeDetails = new EmployeeDetailsDto();
            // The licence-server stand-in refuses, so every module reads as not licensed.
            var modules = new Licence().GetModuleDictionary();
            Assert.DoesNotContain(true, modules.Values);

            logic.GenerateMenuFromXml(true, new List<FunctionDto>(), modules);

            var all = logic.EmployeeDetails.MenuItems.Concat(logic.EmployeeDetails.MenuItems.SelectMany(x => x.SubItems)).ToList();
            Assert.Contains(all, x => x.Id == "Home" && x.Url == "Common/DashboardStack.aspx");
            Assert.Contains(all, x => x.Id == "Employees");
            Assert.All(all.Where(x => !x.IsSeparator), x => Assert.False(string.IsNullOrEmpty(x.Text)));
            // Items behind a module (task management, package hours, BI, import/export) are gone.
            Assert.DoesNotContain(all, x => x.Id == "ParentTaskManagement" || x.Id == "PackageHoursTotal" || x.Id == "DashboardBI" || x.Id == "ParentImportExport");
            Assert.NotEmpty(logic.EmployeeDetails.MenuItemsAccess);
        }

        [Fact]
        public void MenuForUserShowsOnlyItemsOfItsFunctions()
        {
            var logic = NewLogic();
            logic.EmployeeDetails = new EmployeeDetailsDto();
            var employeesRead = new FunctionDto { IdFunctions = Oids.idFunctionstimetrackPortalEmployeesRead };

            logic.GenerateMenuFromXml(false, new List<FunctionDto> { employeesRead }, new Licence().GetModuleDictionary());

            var employees = logic.EmployeeDetails.MenuItems.Single(x => x.Id == "ParentEmployees");
            Assert.Contains(employees.SubItems, x => x.Id == "Employees");
            Assert.DoesNotContain(employees.SubItems, x => x.Id == "ApproveEmployee");
            var visible = logic.EmployeeDetails.MenuItems.Concat(logic.EmployeeDetails.MenuItems.SelectMany(x => x.SubItems)).Where(x => !x.IsSeparator);
            Assert.All(visible, x => Assert.True(string.IsNullOrEmpty(x.Roles) || x.Roles.Contains(employeesRead.IdFunctions.ToString())));
        }
    }
}
