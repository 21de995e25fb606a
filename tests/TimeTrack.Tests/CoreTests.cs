using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DataLayer;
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

    /// <summary>The menu Site.Master renders from menu.xml in the running portal, and the pages' own function checks.</summary>
    [Collection("portal")]
    public class CorePortalTests
    {
        readonly PortalFixture portal;

        public CorePortalTests(PortalFixture portal)
        {
            this.portal = portal;
        }

        static List<string> MenuLinks(string html)
        {
            return System.Text.RegularExpressions.Regex.Matches(html, "href='(http[^']*)'").Cast<System.Text.RegularExpressions.Match>().Select(m => m.Groups[1].Value).ToList();
        }

        [Fact]
        public void AdministratorHomeShowsTheMenuWithLinksToThePages()
        {
            var browser = new Browser(portal.BaseUrl);
            portal.SignIn(browser);
            Assert.EndsWith("Common/DashboardStack.aspx", browser.Url);

            var links = MenuLinks(browser.Html);
            Assert.Contains(portal.BaseUrl + "Employees/EmployeeList.aspx", links);
            Assert.Contains(portal.BaseUrl + "Users/UserList.aspx", links);
            // Module items stay hidden: no module is licensed.
            Assert.DoesNotContain(links, l => l.Contains("TaskManagement/") || l.Contains("ImportExport/"));
            // Every link leads to a view under site/.
            Assert.All(links, l => Assert.True(File.Exists(Path.Combine(PortalFixture.Root, "site", new Uri(l).AbsolutePath.TrimStart('/'))), l));
        }

        [Fact]
        public void UserWithSomeFunctionsSeesOnlyTheirItemsAndIsRefusedElsewhere()
        {
            // The role, employee and user, made with the project's data layer on the portal's database.
            var db = new DataLayerDtos("Data Source=127.0.0.1;User ID=postgres;Password=postgres;Initial Catalog=" + PortalFixture.Database, "");
            string login = "limited" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var role = new RoleDto { Name = login };
            Assert.True(db.AddRoleDto(role));
            Assert.True(db.AddFunctionRoleDto(new FunctionRoleDto { IdRoles = role.IdRoles, IdFunctions = Oids.idFunctionstimetrackPortalEmployeesRead }));
            var employee = new EmployeeDto { Name = login, Number = new Random().Next(100000, 999999), IdDepartment = Oids.idDepartment, City = Oids.idCity, Enable = true };
            Assert.True(db.AddEmployeeDto(employee));
            var user = new UserDto { IdEmployees = employee.IdEmployees, Name = login, Username = login, Password = SharedUtils.GetMd5Hash("Secret-1") };
            Assert.True(db.AddUserDto(user));
            Assert.True(db.AddUserRoleDto(new UserRoleDto { IdUsers = user.IdUsers, IdRoles = role.IdRoles }));

            var browser = new Browser(portal.BaseUrl);
            portal.SignIn(browser, login, "Secret-1");
            var links = MenuLinks(browser.Html);
            Assert.Contains(portal.BaseUrl + "Employees/EmployeeList.aspx", links);
            Assert.DoesNotContain(portal.BaseUrl + "Users/UserList.aspx", links);
            Assert.DoesNotContain(portal.BaseUrl + "Employees/ApproveEmployees.aspx", links);

            browser.Get("Employees/EmployeeList.aspx");
            Assert.DoesNotContain("You are not allowed to access this page", browser.Html);
            browser.Get("Users/UserList.aspx");
            Assert.Contains("You are not allowed to access this page", browser.Html);
        }
    }

    /// <summary>Core's rules on a database made by the scripts, called as the pages call them.</summary>
    [Collection("Database")]
    public class CoreDatabaseTests
    {
        readonly DataLayerDtos db;

        public CoreDatabaseTests(DatabaseFixture fixture)
        {
            db = fixture.Database;
        }

        // A sign-in's Logic: parameters and lookup tables (schedules among them) loaded from the database.
        static Logic SignIn()
        {
            var logic = new Logic("", "", DatabaseFixture.ConnectionString, false, Path.GetTempPath(), "PT", "1.0.0.0", false);
            logic.LoadParameters(Path.GetTempPath());
            return logic;
        }

        EmployeeDto AddEmployee()
        {
            var employee = new EmployeeDto { Name = "Core " + Guid.NewGuid().ToString("N").Substring(0, 6), Number = new Random().Next(100000, 999999), IdDepartment = Oids.idDepartment, City = Oids.idCity, Enable = true };
            Assert.True(db.AddEmployeeDto(employee));
            return employee;
        }

        // Schedule 09:00-18:00 (8 h) on every day of the month, through a profile given to the employee.
        ScheduleDto AddEmployeeWithSchedule(Logic logic, EmployeeDto employee, DateTime month)
        {
            var day = new DateTime(2000, 1, 1);
            var schedule = new ScheduleDto { Name = "Core 9-18", Code = "C918", Enabled = true, EntryHour = day.AddHours(9), ExitHour = day.AddHours(18), MinWorkHours = day.AddHours(8), HourToChangeDay = day.AddHours(4), StopEntryHour = day.AddMinutes(5), StopExitHour = day.AddHours(2), StartEntryHour = day.AddHours(2), StartExitHour = day.AddMinutes(5) };
            Assert.True(db.AddScheduleDto(schedule));
            var profile = new ProfileDto { Name = "Core profile", Enabled = true };
            Assert.True(db.AddProfileDto(profile));
            string id = schedule.IdSchedules.ToString();
            string idMonth = logic.DbMethods.addMonthSchedules(id, id, id, id, id, id, id, id, id, id, id, id, id, id, id, id, id, id, id, id, id, id, id, id, id, id, id, id, id, id, id);
            Assert.Equal(0, logic.DbMethods.addProfileMonthSchedule(month.Year, month.Month, profile.IdProfile.ToString(), idMonth));
            Assert.Equal(0, logic.DbMethods.addEmployeeProfile(employee.IdEmployees.ToString(), profile.IdProfile.ToString(), month, month.AddMonths(1).AddDays(-1)));
            return schedule;
        }

        [Fact]
        public void ScheduleOfADateComesFromTheEmployeesProfile()
        {
            var logic = SignIn();
            var employee = AddEmployee();
            var schedule = AddEmployeeWithSchedule(logic, employee, new DateTime(2024, 3, 1));
            logic = SignIn();

            var ofDay = logic.Core.GetScheduleFromDate(employee.IdEmployees, new DateTime(2024, 3, 12));

            Assert.Equal(schedule.IdSchedules, ofDay.IdSchedules);
            Assert.True(ofDay.EmployeeHasSchedule);
            Assert.Equal(new DateTime(2024, 3, 12, 9, 0, 0), ofDay.EntryHourDate);
            Assert.Equal(new DateTime(2024, 3, 12, 18, 0, 0), ofDay.ExitHourDate);
            Assert.Equal(TimeSpan.FromHours(8), ofDay.TsExpectedWorkHours);
            // Outside the profile's month the default "no schedule" applies.
            Assert.False(logic.Core.GetScheduleFromDate(employee.IdEmployees, new DateTime(2024, 4, 12)).EmployeeHasSchedule);
        }

        [Fact]
        public void VacationsResumeOfAYearCarriesLastYearsDaysOver()
        {
            var logic = SignIn();
            var employee = AddEmployee();
            int year = DateTime.Now.Year;
            Assert.True(db.AddVacationResumeDto(new VacationResumeDto { IdEmployee = employee.IdEmployees, Year = year - 1, Total = 22, Older = 3, OlderApproved = true, Used = 20 }));

            var resume = logic.Core.CalcVacationsResume(employee.IdEmployees, year);

            Assert.Equal(5f, resume.Older);
            Assert.Equal(5f, db.GetVacationResumeDtoByEmployeeAndYear(employee.IdEmployees, year).Older);
        }
    }
}
