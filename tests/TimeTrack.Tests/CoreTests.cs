/*
 * Exercises Logic and its Core in three settings: in memory with no database (holiday matching and
 * menu building from the site's menu files), through a running portal driven by a Browser, and on
 * a script-built database reached through DataLayerDtos. Each database test follows the same
 * order. It writes rows through db or DbMethods, signs in again so a fresh Logic loads those rows
 * into its parameters and lookup tables, then calls Core. Last, it reads what Core stored back
 * from the database. Setting a parameter on ParametersDto changes only that Logic instance, so it
 * must come after the last sign-in.
 */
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
    /// Rules of Logic and Core that a job rests on, called through the project's own code.
    /// </summary>
    public class CoreTests
    {
        /// <summary>
        /// Walks up from the test binary's directory, one parent at a time, until it finds a folder
        /// holding site/Content/Menu. It returns that folder's site path with a directory separator
        /// appended.
        /// </summary>
        static string SitePath()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (dir != null && !Directory.Exists(Path.Combine(dir.FullName, "site", "Content", "Menu")))
                dir = dir.Parent;
            return Path.Combine(dir.FullName, "site") + Path.DirectorySeparatorChar;
        }

        /// <summary>
        /// The site path lets GenerateMenuFromXml find the menu files. The empty strings and the
        /// final false are passed as the other tests pass them.
        /// </summary>
        static Logic NewLogic()
        {
            // No database is opened: checkDatabase is false and nothing below reads it.
            return new Logic("", "", "Data Source=127.0.0.1;Initial Catalog=none;User ID=none;Password=none", false, SitePath(), "PT", "1.0.0.0", false);
        }

        /// <summary>
        /// A fixed holiday compares only day and month, so 25/12 stored with year 2000 matches
        /// 2031. A non-fixed one also needs its year, so 10/6 matches in 2024 but not in 2025.
        /// </summary>
        [Fact]
        public void FixedHolidayMatchesEveryYearAndOneYearHolidayOnlyItsYear()
        {
            var logic = NewLogic();
            // Holidays are placed straight on AuxiliarTables, so no load from a database is
            // needed.
            logic.AuxiliarTables.Holidays = new List<HolidayDto>
            {
                new HolidayDto { Day = 25, Month = 12, Year = 2000, Fixed = true },
                new HolidayDto { Day = 10, Month = 6, Year = 2024, Fixed = false },
            };

            Assert.True(logic.IsHoliday(25, 12, 2031));
            Assert.True(logic.IsHoliday(10, 6, 2024));
            Assert.False(logic.IsHoliday(10, 6, 2025));
            // A date next to a holiday in the same year and month does not match.
            Assert.False(logic.IsHoliday(11, 6, 2024));
        }

        /// <summary>
        /// Administrator with no functions and no licensed module: every item not behind a module
        /// shows, and each non-separator item has text.
        /// </summary>
        [Fact]
        public void MenuForAdministratorWithoutLicenceHidesModuleItems()
        {
            var logic = NewLogic();
            // GenerateMenuFromXml writes MenuItems and MenuItemsAccess into EmployeeDetails, so it
            // must exist first.
            logic.EmployeeDetails = new EmployeeDetailsDto();
            // The licence-server stand-in refuses, so every module reads as not licensed.
            var modules = new Licence().GetModuleDictionary();
            // Guards the premise: if a module were licensed, the DoesNotContain checks below would
            // prove nothing.
            Assert.DoesNotContain(true, modules.Values);

            logic.GenerateMenuFromXml(true, new List<FunctionDto>(), modules);

            // Flattens the top-level items and their direct SubItems only; deeper levels are not
            // searched.
            var all = logic.EmployeeDetails.MenuItems.Concat(logic.EmployeeDetails.MenuItems.SelectMany(x => x.SubItems)).ToList();
            Assert.Contains(all, x => x.Id == "Home" && x.Url == "Common/DashboardStack.aspx");
            Assert.Contains(all, x => x.Id == "Employees");
            Assert.All(all.Where(x => !x.IsSeparator), x => Assert.False(string.IsNullOrEmpty(x.Text)));
            // Items behind a module (task management, package hours, BI, import/export) are gone.
            Assert.DoesNotContain(all, x => x.Id == "ParentTaskManagement" || x.Id == "PackageHoursTotal" || x.Id == "DashboardBI" || x.Id == "ParentImportExport");
            Assert.NotEmpty(logic.EmployeeDetails.MenuItemsAccess);
        }

        /// <summary>
        /// A non-administrator holding only the employees-read function gets the employees list but
        /// not employee approval.
        /// </summary>
        [Fact]
        public void MenuForUserShowsOnlyItemsOfItsFunctions()
        {
            var logic = NewLogic();
            logic.EmployeeDetails = new EmployeeDetailsDto();
            var employeesRead = new FunctionDto { IdFunctions = Oids.idFunctionstimetrackPortalEmployeesRead };

            logic.GenerateMenuFromXml(false, new List<FunctionDto> { employeesRead }, new Licence().GetModuleDictionary());

            // Single also fails if the parent item is missing or appears twice.
            var employees = logic.EmployeeDetails.MenuItems.Single(x => x.Id == "ParentEmployees");
            Assert.Contains(employees.SubItems, x => x.Id == "Employees");
            Assert.DoesNotContain(employees.SubItems, x => x.Id == "ApproveEmployee");
            var visible = logic.EmployeeDetails.MenuItems.Concat(logic.EmployeeDetails.MenuItems.SelectMany(x => x.SubItems)).Where(x => !x.IsSeparator);
            // The role check is a text search: an item passes when it has no Roles or when its
            // Roles text contains the function id as a string.
            Assert.All(visible, x => Assert.True(string.IsNullOrEmpty(x.Roles) || x.Roles.Contains(employeesRead.IdFunctions.ToString())));
        }
    }

    /// <summary>The menu Site.Master renders from menu.xml in the running portal, and the pages' own function checks.</summary>
    [Collection("portal")]
    public class CorePortalTests
    {
        /// <summary>
        /// Shared through the "portal" collection, so the portal is started once for these tests.
        /// </summary>
        readonly PortalFixture portal;

        public CorePortalTests(PortalFixture portal)
        {
            this.portal = portal;
        }

        static List<string> MenuLinks(string html)
        {
            return System.Text.RegularExpressions.Regex.Matches(html, "href='(http[^']*)'").Cast<System.Text.RegularExpressions.Match>().Select(m => m.Groups[1].Value).ToList();
        }

        /// <summary>
        /// Signs in with the fixture's default credentials and expects to land on the dashboard
        /// page.
        /// </summary>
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

        /// <summary>
        /// The menu hides pages the user lacks functions for, and each page also makes its own
        /// check. Requesting UserList.aspx directly shows the refusal text even though the link was
        /// never offered.
        /// </summary>
        [Fact]
        public void UserWithSomeFunctionsSeesOnlyTheirItemsAndIsRefusedElsewhere()
        {
            // The role, employee and user, made with the project's data layer on the portal's database.
            string login = MovementPanelsTests.NewUser(MovementPanelsTests.NewEmployee("limited"), "Secret-1", functions: new[] { Oids.idFunctionstimetrackPortalEmployeesRead }).Username;

            // A fresh Browser keeps this sign-in apart from any other test's session.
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
        /// <summary>
        /// The fixture's data layer, shared by every test in the "Database" collection. Rows
        /// written here persist across tests, which is why names and numbers below are randomised.
        /// </summary>
        readonly DataLayerDtos db;

        public CoreDatabaseTests(DatabaseFixture fixture)
        {
            db = fixture.Database;
        }

        // A sign-in's Logic: parameters and lookup tables (schedules among them) loaded from the database.
        internal static Logic SignIn()
        {
            // Logic with the real connection string; the temp path stands as the site path because
            // these tests build no menu.
            var logic = new Logic("", "", DatabaseFixture.ConnectionString, false, Path.GetTempPath(), "PT", "1.0.0.0", false);
            // Parameters and lookup tables are read here, once. Rows added after this call are
            // unseen until the next SignIn.
            logic.LoadParameters(Path.GetTempPath());
            return logic;
        }

        EmployeeDto AddEmployee()
        {
            // A six-character GUID suffix and a six-digit random number keep employees apart on
            // the shared database. Later code reads IdEmployees, so AddEmployeeDto is relied on to
            // fill it in.
            var employee = new EmployeeDto { Name = "Core " + Guid.NewGuid().ToString("N").Substring(0, 6), Number = new Random().Next(100000, 999999), IdDepartment = Oids.idDepartment, City = Oids.idCity, Enable = true };
            Assert.True(db.AddEmployeeDto(employee));
            return employee;
        }

        // Schedule 09:00-18:00 (8 h) on every day of the month, through a profile given to the employee.
        ScheduleDto AddEmployeeWithSchedule(Logic logic, EmployeeDto employee, DateTime month)
        {
            // Only the time of day matters, so every hour is an offset from 2000-01-01. Durations
            // are stored the same way: MinWorkHours of 8 h is 08:00.
            var day = new DateTime(2000, 1, 1);
            // Tolerances work out as follows: entry window from 07:00 (09:00 less StartEntryHour 2
            // h); late after 09:05 (StopEntryHour 5 min); exit window 17:55–20:00 (StartExitHour 5
            // min before and StopExitHour 2 h after 18:00).
            var schedule = new ScheduleDto { Name = "Core 9-18", Code = "C918", Enabled = true, EntryHour = day.AddHours(9), ExitHour = day.AddHours(18), MinWorkHours = day.AddHours(8), HourToChangeDay = day.AddHours(4), StopEntryHour = day.AddMinutes(5), StopExitHour = day.AddHours(2), StartEntryHour = day.AddHours(2), StartExitHour = day.AddMinutes(5) };
            Assert.True(db.AddScheduleDto(schedule));
            var profile = new ProfileDto { Name = "Core profile", Enabled = true };
            Assert.True(db.AddProfileDto(profile));
            string id = schedule.IdSchedules.ToString();
            // One schedule id for each day of the month, all the same. The call returns the new
            // month plan's id as a string.
            string idMonth = logic.DbMethods.addMonthSchedules(id, id, id, id, id, id, id, id, id, id, id, id, id, id, id, id, id, id, id, id, id, id, id, id, id, id, id, id, id, id, id);
            // These DbMethods calls return 0 on success. The profile covers the month's first day
            // up to midnight of its last: 2024-03-01 gives 2024-03-01 to 2024-03-31.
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
            // Signs in again so the new schedule, profile and assignment are in Logic's tables.
            logic = SignIn();

            // Resolves the employee's profile assignment for the date, then the plan of that
            // month, then the schedule of the day.
            var ofDay = logic.Core.GetScheduleFromDate(employee.IdEmployees, new DateTime(2024, 3, 12));

            Assert.Equal(schedule.IdSchedules, ofDay.IdSchedules);
            Assert.True(ofDay.EmployeeHasSchedule);
            // EntryHourDate and ExitHourDate put the schedule's time of day on the asked date:
            // 2024-03-12 plus 09:00.
            Assert.Equal(new DateTime(2024, 3, 12, 9, 0, 0), ofDay.EntryHourDate);
            Assert.Equal(new DateTime(2024, 3, 12, 18, 0, 0), ofDay.ExitHourDate);
            Assert.Equal(TimeSpan.FromHours(8), ofDay.TsExpectedWorkHours);
            // Outside the profile's month the default "no schedule" applies.
            Assert.False(logic.Core.GetScheduleFromDate(employee.IdEmployees, new DateTime(2024, 4, 12)).EmployeeHasSchedule);
        }

        [Fact]
        public void SchedulesOfAWeekFromATimeOfDayOverTheMonthEnd_AreTheProfilesSchedules()
        {
            var logic = SignIn();
            var employee = AddEmployee();
            var schedule = AddEmployeeWithSchedule(logic, employee, new DateTime(2024, 3, 1));
            // The same plan for April, and a profile that runs through both months.
            var profile = db.GetEmployeeProfileListDto(new List<Guid> { employee.IdEmployees }, new DateTime(2024, 3, 1), new DateTime(2024, 3, 2)).Single();
            string id = schedule.IdSchedules.ToString();
            string idMonth = logic.DbMethods.addMonthSchedules(id, id, id, id, id, id, id, id, id, id, id, id, id, id, id, id, id, id, id, id, id, id, id, id, id, id, id, id, id, id, id);
            Assert.Equal(0, logic.DbMethods.addProfileMonthSchedule(2024, 4, profile.IdProfile.ToString(), idMonth));
            // A second assignment of the same profile from 31 March to 23:59:59 on 30 April, so
            // April's days resolve to the April plan.
            Assert.Equal(0, logic.DbMethods.addEmployeeProfile(employee.IdEmployees.ToString(), profile.IdProfile.ToString(), new DateTime(2024, 3, 31), new DateTime(2024, 4, 30, 23, 59, 59)));
            logic = SignIn();

            // The weekly dashboard's week starts at the time of day it is asked.
            var start = new DateTime(2024, 3, 28, 10, 0, 0);
            // The range runs from 2024-03-28 10:00 to 2024-04-04 09:59:59. The loop then checks
            // seven date keys, 28 March to 3 April, so the first day must be keyed by its date
            // even though the range starts mid-morning.
            var week = logic.Core.GetSchedulesDictionary(employee.IdEmployees, start, start.AddDays(7).AddSeconds(-1));

            for (var day = start.Date; day < start.Date.AddDays(7); day = day.AddDays(1))
                Assert.Equal(schedule.IdSchedules, week[day].IdSchedules);
        }

        // The administrator signed in, as the portal's pages have it.
        static Logic SignInAdministrator()
        {
            var logic = SignIn();
            // Loads the user Oids.idUsers as the signed-in user on the Logic that Core will use.
            logic.LoadEmployeeDetails("Portal", null, Oids.idUsers, true);
            return logic;
        }

        // A 13:00-14:00 lunch break on the schedule, as ScheduleDetails stores it (leaves at ExitHour, back at EntryHour).
        void AddLunchBreak(ScheduleDto schedule)
        {
            var day = new DateTime(2000, 1, 1);
            // Times use the same 2000-01-01 base as the schedule: out at 13:00, back at 14:00,
            // Duration 1 h stored as 01:00. The windows are zero, and CountToRemoveLunchHour is
            // set so this break is the lunch that employees with RemoveLunchHour have deducted.
            Assert.True(db.AddBreakDto(new BreakDto { IdSchedules = schedule.IdSchedules, BreakType = Oids.idBreakType, ExitHour = day.AddHours(13), EntryHour = day.AddHours(14), Duration = day.AddHours(1), StartExitHour = day, StopExitHour = day, StartEntryHour = day, StopEntryHour = day, CountToRemoveLunchHour = true, ProccessTimeAndMovs = false }));
        }

        // Clockings in and out by turns, each of its type as the make-movement panel records them.
        void Clock(Logic logic, EmployeeDto employee, params DateTime[] times)
        {
            // Even indexes are work entries and odd ones work exits, so times must alternate
            // starting with an entry. addMoviment returns "-1" on failure.
            for (int i = 0; i < times.Length; i++)
                Assert.NotEqual("-1", logic.DbMethods.addMoviment(times[i], employee.IdEmployees.ToString(), (i % 2 == 0 ? Oids.idMovimentsTypeEntryWork : Oids.idMovimentsTypeExitWork).ToString(), "1b427d1e-48e0-43b4-b960-30020af78eaa", "", Oids.idUsers.ToString(), "", "0", "", "", true, true, false, true));
        }

        WorkResumeDto StoredResume(EmployeeDto employee, DateTime day)
        {
            // Reads the day's stored resume over [day, day + 1 day − 1 s]; Assert.Single fails on
            // none or several.
            return Assert.Single(db.GetWorkResumeListDto(new List<Guid> { employee.IdEmployees }, day, day.AddDays(1).AddSeconds(-1)));
        }

        // An employee on the 09:00-18:00 schedule with a 13:00-14:00 lunch that is taken off when not clocked.
        EmployeeDto AddEmployeeOnScheduleWithLunch(Logic logic, DateTime month)
        {
            var employee = AddEmployee();
            // Saved before the schedule is added, so the lunch rule applies when the day is
            // recalculated.
            employee.RemoveLunchHour = 1;
            Assert.True(db.UpdateEmployeeDto(employee));
            AddLunchBreak(AddEmployeeWithSchedule(logic, employee, month));
            return employee;
        }

        [Fact]
        public void DaysWorkResumeFromItsMovementsHasWorkedLateAndExtraHours()
        {
            var logic = SignInAdministrator();
            var day = new DateTime(2024, 3, 12);
            var employee = AddEmployeeOnScheduleWithLunch(logic, day);
            // Clocked 09:10 to 18:30.
            Clock(logic, employee, day.AddHours(9).AddMinutes(10), day.AddHours(18).AddMinutes(30));
            logic = SignInAdministrator();

            // Recalculates the one day from its movements and writes the work resume that
            // StoredResume reads.
            logic.Core.RecalcData(null, employee.IdEmployees.ToString(), day, day, true, null, null);

            var resume = StoredResume(employee, day);
            Assert.Equal(day.AddHours(9).AddMinutes(10), resume.M1);
            Assert.Equal(day.AddHours(18).AddMinutes(30), resume.M2);
            // 9h20 clocked less the unclocked lunch: 8h20 worked, 8h of them effective, 20 min extra.
            Assert.Equal(new TimeSpan(8, 20, 0), resume.FullEfectiveWorkHoursTimeSpan);
            Assert.Equal(TimeSpan.FromHours(8), resume.EfectiveWorkHoursTimeSpan);
            Assert.Equal(TimeSpan.FromMinutes(20), resume.ExtraHoursTimeSpan);
            Assert.Equal(Oids.idWorkInformationExtraHours, resume.IdWorkInformation);
            // Late is counted from the end of the schedule's 5-minute entry tolerance (09:05).
            Assert.True(resume.Late);
            // 09:10 less 09:05 gives 5 minutes late.
            Assert.Equal(TimeSpan.FromMinutes(5), resume.LateTimeTimeSpan);
            Assert.False(resume.Fault);
        }

        // A clocking (attState 0 entry, 1 exit) from the portal's terminal, as NewMoviment takes it; the employee's clockings of the day after it.
        List<MovementDto> NewClocking(Logic logic, EmployeeDto employee, DateTime at, int attState)
        {
            // attState 0 records an entry and 1 an exit. The list covers the clocking's whole day,
            // and the tests read the new clocking as its last item.
            Assert.True(logic.Core.NewMoviment(Oids.idDevices.ToString(), 0, at, employee.Number, attState, false, "", false, -1, employee.IdEmployees.ToString(), employee.Name));
            return db.GetMovementListDto(new List<Guid> { employee.IdEmployees }, at.Date, at.Date.AddDays(1));
        }

        // With the schedule's fixed hours, an exit in the exit window (17:55-20:00) after an entry in its window,
        // an entry before the entry window (07:00) or a break exit is stored at the schedule's exit hour.
        // Without them, one after an extra-time exit before the window is the schedule exit at the clocked time.
        [Theory]
        [InlineData(9, 10, "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", true)]
        [InlineData(6, 30, "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", true)]
        [InlineData(13, 0, "0570cc01-35b1-4060-a64b-dc047fcb5276", true)]
        [InlineData(12, 0, "537680e4-965b-4464-a75d-9571fca36bb5", false)]
        public void ExitInTheExitWindowIsStoredAtTheExitHourWithFixedHoursElseAtItsClockedTime(int hour, int minute, string earlierType, bool fixedHours)
        {
            var logic = SignInAdministrator();
            var day = new DateTime(2024, 3, 18);
            var employee = AddEmployee();
            AddEmployeeWithSchedule(logic, employee, day);
            // The earlier movement of the row's type, written directly at the row's hour and
            // minute before the 18:30 exit arrives.
            Assert.NotEqual("-1", logic.DbMethods.addMoviment(day.AddHours(hour).AddMinutes(minute), employee.IdEmployees.ToString(), earlierType, Oids.idDevices.ToString(), "", Oids.idUsers.ToString(), "", "0", "", "", true, true, false, true));
            logic = SignInAdministrator();
            // Set on the Logic just signed in, so it only holds for this instance and is not
            // overwritten by the load.
            logic.Parameters.ParametersDto.ScheduleEntryAndExitHourFixed = fixedHours;

            var exit = NewClocking(logic, employee, day.AddHours(18).AddMinutes(30), 1).Last();

            // With fixed hours 18:30 becomes 18:00; without them, it keeps its clocked time.
            Assert.Equal(fixedHours ? day.AddHours(18) : day.AddHours(18).AddMinutes(30), exit.Date);
            Assert.Equal(Oids.idMovimentsTypeExitWork, exit.MovimentType);
        }

        // Without fixed hours, an entry after an exit in the exit window is extra time at the clocked time.
        [Fact]
        public void EntryAfterAnExitInTheExitWindowIsExtraTimeWithoutFixedHours()
        {
            var logic = SignInAdministrator();
            var day = new DateTime(2024, 3, 19);
            var employee = AddEmployee();
            AddEmployeeWithSchedule(logic, employee, day);
            Clock(logic, employee, day.AddHours(9), day.AddHours(18));
            logic = SignInAdministrator();

            // 18:30 is within the 17:55–20:00 exit window, and the last movement is the 18:00
            // exit. ScheduleEntryAndExitHourFixed is left as loaded from the database.
            var entry = NewClocking(logic, employee, day.AddHours(18).AddMinutes(30), 0).Last();

            Assert.Equal(day.AddHours(18).AddMinutes(30), entry.Date);
            Assert.Equal(Oids.idMovimentsTypeEntryExtraHours, entry.MovimentType);
        }

        // With only a second-hour percentage, 90 extra minutes credit the first hour as it is and 30 minutes at 150%.
        [Fact]
        public void PackageHoursCountTheFirstHourWhenOnlyTheSecondHourHasAPercentage()
        {
            var logic = SignInAdministrator();
            var day = new DateTime(2024, 3, 11);
            var employee = AddEmployee();
            // Turned on only in this Logic's parameters; the employee's settings below supply the
            // rest.
            logic.Parameters.ParametersDto.UseHourPackage = true;
            var parameters = new EmployeeParameterSettings { HoursPackage = true, HourPackageDayToUse = "1234567", HourPackageDayToUseNegative = "", HourPackageSecondHourPercentage = 150 };

            // Only ExtraHoursTimeSpan is set on the resume; the schedule is empty.
            logic.Core.ResumePackageHours(day, employee, new ScheduleDto(), new WorkResumeDto { ExtraHoursTimeSpan = TimeSpan.FromMinutes(90) }, parameters, null);

            // 90 extra minutes: the first 60 count as 60, and the remaining 30 at 150 % count as
            // 45, for a Total of 105.
            Assert.Equal(105, (int)db.GetHourPackageResumeListDto(new List<Guid> { employee.IdEmployees }, day, day.AddDays(1).AddSeconds(-1)).Single().Total);
        }

        [Fact]
        public void AbsenceOverPartOfADayCoversItsMissingTime()
        {
            var logic = SignInAdministrator();
            var day = new DateTime(2024, 3, 13);
            var employee = AddEmployeeOnScheduleWithLunch(logic, day);
            // DiscountFromExpectedHours makes this reason's time come off the day's expected
            // hours, as the after-values below show.
            var reason = new ReasonDto { Name = "Consulta " + Guid.NewGuid().ToString("N").Substring(0, 6), Code = "C" + new Random().Next(1000, 9999), DiscountFromExpectedHours = 1 };
            Assert.True(db.AddReasonDto(reason));
            // Added before the next sign-in so the reason is among the loaded tables.
            Clock(logic, employee, day.AddHours(11), day.AddHours(18));
            logic = SignInAdministrator();
            logic.Core.RecalcData(null, employee.IdEmployees.ToString(), day, day, true, null, null);
            var before = StoredResume(employee, day);

            var schedule = logic.Core.GetScheduleFromDate(employee.IdEmployees, day);
            // 12:00–15:00 is 3 h; the 13:00–14:00 lunch inside it leaves 2 h.
            var overLunch = logic.Core.CalculateAbsenceTime(schedule, day, day.AddHours(12), day.AddHours(15), TimeSpan.Zero);
            // Returns one item per attempt, an AbsenceDto when written, and the new absence ids
            // through the out list.
            var added = logic.Core.ProcessAbsencesToDB(employee.IdEmployees, day.AddHours(9), day.AddHours(11), reason.IdReasons, "", true, true, Guid.Empty, false, "", true, true, out List<Guid> ids, "", "");
            // Recalculates with the same Logic, so the absence just written is read back from the
            // database.
            logic.Core.RecalcData(null, employee.IdEmployees.ToString(), day, day, true, null, null);
            var after = StoredResume(employee, day);

            // Without the absence the day misses 2 hours: 6h effective (11:00-18:00 less lunch) against 8h, late from 09:05.
            Assert.Equal(TimeSpan.FromHours(6), before.EfectiveWorkHoursTimeSpan);
            Assert.Equal(Oids.idWorkInformationIncomplet, before.IdWorkInformation);
            Assert.True(before.Late);
            // 11:00 less the 09:05 limit gives 1 h 55 min.
            Assert.Equal(new TimeSpan(1, 55, 0), before.LateTimeTimeSpan);
            // An absence's time leaves out the schedule's lunch it spans: 12:00-15:00 counts 2 hours.
            Assert.Equal(TimeSpan.FromHours(2), overLunch);
            var absence = Assert.IsType<AbsenceDto>(Assert.Single(added.Cast<object>()));
            Assert.Equal(absence.IdAbsences, Assert.Single(ids));
            // 09:00–11:00 is 2 h, stored as 2 hours and 0 minutes.
            Assert.Equal(2, absence.Hours);
            Assert.Equal(0, absence.Minutes);
            // With the 09:00-11:00 absence the 6 hours worked make the day: expected 8h less 2h, nothing late, nothing extra.
            Assert.True(after.IsOnAbsences);
            Assert.Equal(Oids.idWorkInformationNormal, after.IdWorkInformation);
            Assert.Equal(TimeSpan.FromHours(6), after.EfectiveWorkHoursTimeSpan);
            Assert.False(after.Late);
            Assert.Equal(TimeSpan.Zero, after.ExtraHoursTimeSpan);
            Assert.False(after.Fault);
            // The description is the reason name followed by the absence time as hh:mm.
            Assert.Equal(reason.Name + " - 02:00", after.AbsenceDescription);
        }

        // Each day of an absence over several days is checked for its own holiday, so the holiday between gets none.
        [Fact]
        public void AbsenceOverSeveralDaysLeavesOutTheHolidayBetween()
        {
            // Builds the schedule, holiday and reason first, then signs in again so all three are
            // loaded.
            var logic = SignInAdministrator();
            var holiday = new DateTime(2033, 5, 18);
            var employee = AddEmployee();
            AddEmployeeWithSchedule(logic, employee, new DateTime(2033, 5, 1));
            // The holiday is tied to Oids.idCity, the city AddEmployee gives every employee.
            Assert.True(db.AddHolidayDto(new HolidayDto { Name = "Core holiday", Date = holiday, Day = 18, Month = 5, Year = 2033, HolidayCity = Oids.idCity }));
            var reason = new ReasonDto { Name = "Doença " + Guid.NewGuid().ToString("N").Substring(0, 6), Code = "D" + new Random().Next(1000, 9999) };
            Assert.True(db.AddReasonDto(reason));
            logic = SignInAdministrator();

            // 17 May 09:00 to 19 May 18:00, so the range spans the holiday on the 18th.
            logic.Core.ProcessAbsencesToDB(employee.IdEmployees, holiday.AddDays(-1).AddHours(9), holiday.AddDays(1).AddHours(18), reason.IdReasons, "", true, true, Guid.Empty, false, "", true, true, out List<Guid> ids, "", "");

            // Searches 17 to 20 May and keeps each absence's start date, sorted.
            var days = db.GetAbsencesWithReasonListDto(new List<Guid> { employee.IdEmployees }, holiday.AddDays(-1), holiday.AddDays(2)).Select(x => x.Absence.StartDate.Date).OrderBy(d => d);
            Assert.Equal(new[] { holiday.AddDays(-1), holiday.AddDays(1) }, days);
        }

        [Fact]
        public void LockedDayRefusesChangesAndKeepsItsResume()
        {
            var logic = SignInAdministrator();
            var day = new DateTime(2024, 3, 14);
            var employee = AddEmployeeOnScheduleWithLunch(logic, day);
            Clock(logic, employee, day.AddHours(9), day.AddHours(18));
            logic = SignInAdministrator();
            logic.Core.RecalcData(null, employee.IdEmployees.ToString(), day, day, true, null, null);
            var resume = StoredResume(employee, day);
            string id = employee.IdEmployees.ToString();
            // Unlocked at first, so the checks after the lock show a change.
            Assert.False(logic.DbMethods.CheckIfDayIsLocked(id, day.AddHours(10)));

            // As EmployeeWorkResumeNew locks the day.
            logic.DbMethods.changeWorkResumeClosedState(resume.IdWorkResume.ToString(), true);

            // The lock covers only that day; the next day stays open.
            Assert.True(logic.DbMethods.CheckIfDayIsLocked(id, day.AddHours(10)));
            Assert.False(logic.DbMethods.CheckIfDayIsLocked(id, day.AddDays(1).AddHours(10)));
            var added = logic.Core.ProcessAbsencesToDB(employee.IdEmployees, day.AddHours(9), day.AddHours(11), Oids.idReasonsFault, "", true, true, Guid.Empty, false, "", true, true, out List<Guid> ids, "", "");
            // These clockings still save, since Clock asserts that addMoviment did not return
            // "-1". Only the recalculation ignores them.
            Clock(logic, employee, day.AddHours(19), day.AddHours(20));
            logic.Core.RecalcData(null, id, day, day, true, null, null);
            var after = StoredResume(employee, day);
            // The absence is refused for the locked day (-6) and nothing is written; the recalculation leaves the day as it was.
            Assert.Equal(new object[] { -6 }, added.Cast<object>());
            Assert.Empty(ids);
            Assert.Empty(db.GetAbsencesWithReasonListDto(new List<Guid> { employee.IdEmployees }, day, day.AddDays(1)));
            Assert.True(after.Closed);
            Assert.Equal(resume.EfectiveWorkHoursTimeSpan, after.EfectiveWorkHoursTimeSpan);
            // M3 stays at the minimum date, the empty value, so the 19:00 clocking was not taken
            // into the resume.
            Assert.Equal(SharedUtils.GetMinimunDate(), after.M3);
        }

        [Fact]
        public void VacationsResumeOfAYearCarriesLastYearsDaysOver()
        {
            var logic = SignIn();
            var employee = AddEmployee();
            // The year comes from the clock, so the stored rows depend on when the test runs.
            int year = DateTime.Now.Year;
            // The previous year: 22 days, 3 older days marked approved, and 20 days used.
            Assert.True(db.AddVacationResumeDto(new VacationResumeDto { IdEmployee = employee.IdEmployees, Year = year - 1, Total = 22, Older = 3, OlderApproved = true, Used = 20 }));

            // Computes the year's resume and stores it, as the database read at the end shows.
            var resume = logic.Core.CalcVacationsResume(employee.IdEmployees, year);

            // The expected 5 equals the previous year's Total plus Older less Used: 22 + 3 − 20.
            Assert.Equal(5f, resume.Older);
            Assert.Equal(5f, db.GetVacationResumeDtoByEmployeeAndYear(employee.IdEmployees, year).Older);
        }
    }
}
