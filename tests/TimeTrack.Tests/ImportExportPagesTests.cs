/*
 * Runs the remaining import and export page classes as objects on the test database, each with a
 * signed-in session. Page builds the page, points the session's download and Excel folders at a
 * new temp folder, sets the tree, date editors and optional controls by reflection, then runs
 * LoadInitialData or LoadData. Tests then call handlers by name through ImportFileTests.Click and
 * read the toast, the written file or the database. Employee builds one number's March records;
 * TwoEmployees adds number and number+1, which the expected lines use as {0} and {1}. The SAP
 * pages get a new HttpContext whose site root is the downloads folder, with the old session
 * carried over.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using DataLayer;
using time.track.logic;
using time.track.logic.Dtos;
using time.track_portal.ImportExport;
using Xunit;

namespace TimeTrack.Tests
{
    /// <summary>
    /// The remaining import/export pages from behind the export module check, as
    /// ExportPageFileTests does: the page class with the controls its view gives it, the two
    /// employees chosen in its selection tree and March 2024 in its date editors; its consult
    /// button, then the button that writes the file (or imports the rows); the file or rows hold
    /// the employees' records made through the project's data layer.
    /// </summary>
    [Collection("Database")]
    public class ImportExportPagesTests
    {
        /// <summary>A request whose site folder is the given folder, as the host maps it.</summary>
        class SiteRequest : System.Web.Hosting.SimpleWorkerRequest
        {
            readonly string site;
            /// <summary>
            /// The physical path ends with a separator, and anything the request writes goes into a
            /// StringWriter that nothing reads.
            /// </summary>
            public SiteRequest(string site) : base("/", site + Path.DirectorySeparatorChar, "page.aspx", "", new StringWriter()) { this.site = site; }
            /// <summary>
            /// Leading '/' and '~' are stripped before joining, so "~/x" and "/x" both map to
            /// site/x, and "~" maps to the site folder itself.
            /// </summary>
            public override string MapPath(string path) => Path.Combine(site, path.TrimStart('/', '~'));
        }

        /// <summary>
        /// Non-public is included so that fields and handlers the pages declare as protected or
        /// private are found by name.
        /// </summary>
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        static readonly Encoding Latin1 = Encoding.GetEncoding("iso-8859-1");
        /// <summary>
        /// Here End is midnight of the 31st. Every record Employee adds falls before it.
        /// </summary>
        static readonly DateTime Start = new DateTime(2024, 3, 1), End = new DateTime(2024, 3, 31);

        readonly DataLayerDtos db;
        readonly Logic logic;

        public ImportExportPagesTests(DatabaseFixture fixture)
        {
            db = fixture.Database;
            logic = ImportFileTests.SignedInLogic();
            // The month and year lists the sign-in builds.
            logic.Parameters.LoadAuxiliarParameters();
        }

        /// <summary>An employee with two clockings, an absence, extra hours, a day's work resume and a month on a schedule, in March 2024.</summary>
        EmployeeDto Employee(int number)
        {
            // The employee is enabled and placed under Oids.idDepartment. The RH number and all
            // codes carry the number, so expected lines can be built from it.
            var employee = new EmployeeDto { Number = number, Name = "Emp " + number, RhEmployeeNumber = "RH" + number, IdDepartment = Oids.idDepartment, Enable = true };
            Assert.True(db.AddEmployeeDto(employee));
            var reason = new ReasonDto { Code = "S" + number, Name = "Falta", Description = "Falta", Abbreviation = "F" };
            Assert.True(db.AddReasonDto(reason));
            Assert.True(db.AddAbsenceDto(new AbsenceDto { IdEmployees = employee.IdEmployees, Reason = reason.IdReasons, StartDate = new DateTime(2024, 3, 11, 9, 0, 0), EndDate = new DateTime(2024, 3, 11, 13, 0, 0), DateOfProccess = new DateTime(2024, 3, 11), Hours = 4, Approved = true }));
            var type = new TypeExtraHourDto { Code = "H" + number, Description = "HE" };
            Assert.True(db.AddTypeExtraHourDto(type));
            Assert.True(db.AddExtraHourDto(new ExtraHourDto { IdEmployees = employee.IdEmployees, IdTypeExtraHours = type.IdTypeExtraHours, Date = new DateTime(2024, 3, 12), DateOfProccess = new DateTime(2024, 3, 12), Quantity = 2m }));
            // Entry and exit work, then the start and stop of a task.
            var task = new TaskManagementDto { Code = "T" + number, Name = "Tarefa " + number };
            Assert.True(db.AddTaskManagementDto(task));
            // Two clockings on the 12th with work code "0", then two on the 13th with the task's
            // code; Calvafen's expected 02,50 is the 9:00 to 11:30 span.
            foreach (var (date, movementType, workCode) in new[] { (new DateTime(2024, 3, 12, 8, 0, 0), "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", "0"), (new DateTime(2024, 3, 12, 18, 0, 0), "15fdeb65-f005-4af2-bce3-b65007b2044a", "0"),
                (new DateTime(2024, 3, 13, 9, 0, 0), "84d060d0-e5a8-45f9-b867-5f3553d9418c", task.Code), (new DateTime(2024, 3, 13, 11, 30, 0), "414bd01e-d4f4-4873-a2f2-30b748b36440", task.Code) })
                Assert.NotEqual("-1", logic.DbMethods.addMoviment(date, employee.IdEmployees.ToString(), movementType, "1b427d1e-48e0-43b4-b960-30020af78eaa",
                    "", logic.EmployeeDetails.User.IdUsers.ToString(), "", workCode, "", "", true, true, false, true, 0, true, ""));
            var schedule = new ScheduleDto { Code = "C" + number, Abbreviation = "A" + number, Name = "Horario " + number, Enabled = true, AvailableToAllDepartments = true, EntryHour = new DateTime(2000, 1, 1, 9, 0, 0), ExitHour = new DateTime(2000, 1, 1, 17, 0, 0), MinWorkHours = new DateTime(2000, 1, 1, 8, 0, 0) };
            Assert.True(db.AddScheduleDto(schedule));
            var profile = new ProfileDto { Code = "P" + number, Name = "Escala " + number, Enabled = true, AvailableToAllDepartments = true };
            Assert.True(db.AddProfileDto(profile));
            // The same schedule id for all 31 days. addMonthSchedules takes one argument per day
            // and returns the month's id, which is then tied to the profile for March.
            var d = Enumerable.Repeat(schedule.IdSchedules.ToString(), 31).ToArray();
            string idMonth = logic.DbMethods.addMonthSchedules(d[0], d[1], d[2], d[3], d[4], d[5], d[6], d[7], d[8], d[9], d[10], d[11], d[12], d[13], d[14], d[15], d[16], d[17], d[18], d[19], d[20], d[21], d[22], d[23], d[24], d[25], d[26], d[27], d[28], d[29], d[30]);
            // These calls return 0 on success. The profile covers all of March up to its last
            // second.
            Assert.Equal(0, logic.DbMethods.addProfileMonthSchedule(2024, 3, profile.IdProfile.ToString(), idMonth));
            Assert.Equal(0, logic.DbMethods.addEmployeeProfile(employee.IdEmployees.ToString(), profile.IdProfile.ToString(), Start, new DateTime(2024, 3, 31, 23, 59, 59)));
            // A closed resume for the 12th: 9:00 effective, 1:00 night work, 1:00 approved extra
            // hours. The SAP presences and night-work lines expect 9.00 and 1.00.
            Assert.True(db.AddWorkResumeDto(new WorkResumeDto
            {
                IdEmployee = employee.IdEmployees, IdSchedule = schedule.IdSchedules, Date = new DateTime(2024, 3, 12), StartOfDay = new DateTime(2024, 3, 12), EndOfDay = new DateTime(2024, 3, 12, 23, 59, 59),
                EfectiveWorkHours = new DateTime(2000, 1, 1, 9, 0, 0), NightWork = new DateTime(2000, 1, 1, 1, 0, 0), ExtraHours = new DateTime(2000, 1, 1, 1, 0, 0), ExtraHoursAproved = true, Closed = true
            }));
            // A 22:00 to 6:00 schedule for the change on the 14th, which SAPExportChangeSchedule
            // writes as the old and new schedule names.
            var night = new ScheduleDto { Code = "N" + number, Name = "Noite " + number, Enabled = true, EntryHour = new DateTime(2000, 1, 1, 22, 0, 0), ExitHour = new DateTime(2000, 1, 1, 6, 0, 0) };
            Assert.True(db.AddScheduleDto(night));
            Assert.True(db.AddScheduleChangeDto(new ScheduleChangeDto { IdEmployee = employee.IdEmployees, Date = new DateTime(2024, 3, 14), Day = 14, Month = 3, Year = 2024, IdScheduleBefore = schedule.IdSchedules, IdScheduleAfter = night.IdSchedules, Status = 1 }));
            // Two approved vacation days, the 20th and 21st, and a 2024 resume of 22 total, 3 used
            // and 2 older, for the vacation and contingent exports.
            Assert.True(db.AddVacationDto(new VacationDto { IdEmployees = employee.IdEmployees, StartDate = new DateTime(2024, 3, 20), EndDate = new DateTime(2024, 3, 21, 23, 59, 59), DateOfProccess = new DateTime(2024, 3, 20), NumberDays = 2, Approved = true, ApprovedBySuperior = true }));
            Assert.True(db.AddVacationResumeDto(new VacationResumeDto { IdEmployee = employee.IdEmployees, Year = 2024, Total = 22, Used = 3, Older = 2 }));
            return employee;
        }

        /// <summary>The page in a request, the employees chosen in its tree, the period in its date editors; LoadInitialData as Page_Load runs it.</summary>
        System.Web.UI.Page Page(Type pageType, EmployeeDto[] employees, out string downloads)
        {
            // Only the one-parameter NewPage overload is taken and made generic over the page
            // type.
            var page = (System.Web.UI.Page)typeof(ImportFileTests).GetMethods(BindingFlags.Static | BindingFlags.NonPublic).Single(m => m.Name == "NewPage" && m.GetParameters().Length == 1).MakeGenericMethod(pageType).Invoke(null, new object[] { logic });
            downloads = Path.Combine(Path.GetTempPath(), "timetrack-downloads-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(downloads);
            var timeTrack = (TimeLogic.TimeTrack)page.Session["timeTrackLogic"];
            timeTrack.DownloadsPath = downloads;
            timeTrack.DownloadsUrl = "/Content/Public/Downloads/";
            // ExcelPath points at the same folder, so the Excel pages' output is found where the
            // text files go.
            timeTrack.ExcelPath = downloads;

            ImportFileTests.SelectInTree(page, employees);
            // The ?. and pattern tests let pages without one of these controls skip that step
            // rather than fail.
            if (pageType.GetField("ASPxDateEdit1", Flags)?.GetValue(page) is DevExpress.Web.ASPxDateEdit from) from.Date = Start;
            if (pageType.GetField("ASPxDateEdit2", Flags)?.GetValue(page) is DevExpress.Web.ASPxDateEdit to) to.Date = End;
            // The kind of records, as the views list them (0 all, 1 extra hours, 2 absences, 3 vacations): all.
            if (pageType.GetField("ASPxRadioButtonList1", Flags)?.GetValue(page) is DevExpress.Web.ASPxRadioButtonList kinds)
            {
                // Four kinds here, one more than ExportPageFileTests adds: the views' list
                // includes vacations.
                foreach (var value in new[] { "0", "1", "2", "3" }) kinds.Items.Add(value, value);
                kinds.SelectedIndex = 0;
            }
            // The Gerhup pages' extra fields (the employee's name) ticked.
            if (pageType.GetField("ASPxCheckBoxDiscount", Flags)?.GetValue(page) is DevExpress.Web.ASPxCheckBox extraFields) extraFields.Checked = true;
            // The SAP pages: what Page_Load sets after the module check; they write under the site's
            // folder (Server.MapPath("~")), for which the downloads folder stands.
            if (pageType.GetField("sap", Flags) != null)
            {
                pageType.GetField("sap", Flags).SetValue(page, new SAP(logic));
                var old = System.Web.HttpContext.Current;
                // Setting these AppDomain keys makes the runtime's application path the downloads
                // folder, so Server.MapPath("~") resolves there.
                AppDomain.CurrentDomain.SetData(".appVPath", "/");
                AppDomain.CurrentDomain.SetData(".appPath", downloads + Path.DirectorySeparatorChar);
                var context = new System.Web.HttpContext(new SiteRequest(downloads));
                // The session is copied into the new context so page.Session and the TimeTrack set
                // above stay reachable. The old context is not restored afterwards.
                context.Items["AspSession"] = old.Items["AspSession"];
                System.Web.SessionState.SessionStateUtility.AddHttpSessionStateToContext(context, (System.Web.SessionState.IHttpSessionState)typeof(System.Web.SessionState.SessionStateUtility).GetMethod("GetHttpSessionStateFromContext").Invoke(null, new object[] { old }));
                System.Web.HttpContext.Current = context;
            }
            (pageType.GetMethod("LoadInitialData", Flags, null, Type.EmptyTypes, null) ?? pageType.GetMethod("LoadData", Flags, null, Type.EmptyTypes, null))?.Invoke(page, null);
            return page;
        }

        /// <summary>A workbook's first sheet as text: a line a row, its cells separated by '|'.</summary>
        static string Cells(string path)
        {
            using (var workbook = new ClosedXML.Excel.XLWorkbook(path))
                return string.Join("\n", workbook.Worksheet(1).RowsUsed().Select(r => string.Join("|", r.Cells(1, r.LastCellUsed().Address.ColumnNumber).Select(c => c.GetFormattedString()))));
        }

        EmployeeDto[] TwoEmployees(out int number)
        {
            // A random number from 10000 to 89999. The second employee takes number+1, so both fit
            // in one random draw.
            number = 10000 + new Random().Next(80000);
            var employees = new[] { Employee(number), Employee(number + 1) };
            // The lists the signed-in logic keeps, as the schedule and scale pages renew them on saving.
            logic.AuxiliarTables.Schedules = db.GetAllScheduleDto();
            // The cached lists are reloaded because the schedules and profiles Employee just added
            // would otherwise be missing from them.
            logic.AuxiliarTables.Profiles = db.GetAllProfileDto();
            return employees;
        }

        /// <summary>
        /// {0} is the first employee's number and {1} the second's. Some rows check two lines of
        /// one employee, and Phc is checked twice, pairing the first employee's extra hours with
        /// the second's absence.
        /// </summary>
        [Theory]
        [InlineData(typeof(Artsoft2), "RH{0}\t20240311\t20240311\tF\tS{0}\t09:00\t13:00", "RH{1}\t20240312\t20240312\t2.0000\tH{1}")]
        [InlineData(typeof(Calvafen), "T{0}|13032024|090000|02,50|000{0}|Tarefa {0}", "T{1}|13032024|090000|02,50|000{1}|Tarefa {1}")]
        [InlineData(typeof(Drarilin), "45240312080000", "53240312180000")]
        [InlineData(typeof(time.track_portal.ImportExport.Eticadata), "RH{0};11032024;S{0};004.00", "RH{1};11032024;S{1};004.00")]
        [InlineData(typeof(GiafExportAbsences), "H;RH{0};12-03-2024;H{0};2.00", "F;RH{1};11-03-2024;S{1};4.00")]
        [InlineData(typeof(MedidataVacations), "{0}|2024/03/20|2024/03/21|2.0|", "{1}|2024/03/20|2024/03/21|2.0|")]
        [InlineData(typeof(MinimalExportMovements), "RH{0};2024-03-12;08:00:00;X;;2024-03-1208:00:00;PD;2024-03-12", "RH{1};2024-03-12;18:00:00;X;;2024-03-1218:00:00;PD;2024-03-12")]
        [InlineData(typeof(Phc), "RH{0} Emp {0}            2024-03-11 01 0000000040", "RH{1} Emp {1}            2024-03-11 01 0000000040")]
        [InlineData(typeof(Phc), "RH{0} Emp {0}            2024-03-12 02 0000000020", "RH{1} Emp {1}            2024-03-11 01 0000000040")]
        [InlineData(typeof(PrimaveraTaskManagement), "RH{0};2024-03-13 09:00:00;2;T{0}", "RH{1};2024-03-13 11:30:00;3;T{1}")]
        [InlineData(typeof(SAPExportChangeScale), "{0};RH{0};Emp {0};P{0};Escala {0};20240301;20240331", "{1};RH{1};Emp {1};P{1};Escala {1};20240301;20240331")]
        [InlineData(typeof(SAPExportChangeSchedule), "RH{1};Emp {1};20240314;", "Horario {1};Noite {1}")]
        [InlineData(typeof(SAPExportChangeSchedule), "RH{0};Emp {0};20240314;Horario {0};Noite {0}", "RH{1};Emp {1};20240314;Horario {1};Noite {1}")]
        [InlineData(typeof(SAPExportExtraHours), "RH{0};Emp {0};20240312;H{0};2.00", "RH{1};Emp {1};20240312;H{1};2.00")]
        [InlineData(typeof(SageForAccountants), "RH{0};20032024;", "RH{1};11032024;S{1};0004.0")]
        [InlineData(typeof(GerhupAbsences), "|11.03.2024|11.03.2024|S{0}||09:00|13:00|||Emp {0}", "|11.03.2024|11.03.2024|S{1}||09:00|13:00|||Emp {1}")]
        [InlineData(typeof(MicrosoftExcelAbsencesExtraHours), "RH{0}|Emp {0}|S{0}|Falta|4:00:00", "RH{1}|Emp {1}|H{1}||2:00:00")]
        [InlineData(typeof(GerhupPresences), "|12.03.2024|12.03.2024|0000||08:00|09:00|||Emp {0}", "|12.03.2024|12.03.2024|0000||17:00|18:00|||Emp {1}")]
        [InlineData(typeof(SAPExportContingentes), "RH{0};Emp {0};2024;22.00;2.00;3.00", "RH{1};Emp {1};2024;22.00;2.00;3.00")]
        [InlineData(typeof(SAPExportCsvAll), "RH{0};Emp {0};S{0};Falta;20240311;4.00;04:00", "RH{1};Emp {1};H{1};;20240312;2.00;02:00")]
        [InlineData(typeof(SAPExportIds), "RH{0};{0};Emp {0};", "RH{1};{1};Emp {1};")]
        [InlineData(typeof(SAPExportMoviments), "RH{0};Emp {0};20240312;0800;Entrada", "RH{1};Emp {1};20240312;1800;Saída")]
        [InlineData(typeof(SAPExportNightWork), "RH{0};Emp {0};20240312;1.00", "RH{1};Emp {1};20240312;1.00")]
        [InlineData(typeof(SAPExportPresences), "RH{0};Emp {0};20240312;9.00", "RH{1};Emp {1};20240312;9.00")]
        [InlineData(typeof(SendysExport), ",,{0},S{0},0.00,0.0000,-4.0000,0.0,0.00,", ",,{1},S{1},0.00,0.0000,-4.0000,0.0,0.00,")]
        [InlineData(typeof(WinGSL), "{0}202403FS{0}004.0000000000", "{1}202403HHE 001.0000000000")]
        [InlineData(typeof(Wintouch), "F;RH{0};11-03-2024;S{0};4;1;0;0;0;0", "F;RH{1};11-03-2024;S{1};4;1;0;0;0;0")]
        public void ExportPageWritesTheEmployeesRecords(Type pageType, string first, string second)
        {
            var employees = TwoEmployees(out int number);
            var page = Page(pageType, employees, out string downloads);
            ImportFileTests.Click(page, "ButtonImport_Click");
            // Pages without ButtonCreate_Click write their file through
            // ASPxButtonCreateExcel_Click.
            ImportFileTests.Click(page, pageType.GetMethod("ButtonCreate_Click", Flags) != null ? "ButtonCreate_Click" : "ASPxButtonCreateExcel_Click");
            // The Excel pages open the file they wrote with no toast.
            if (page.ClientScript.IsStartupScriptRegistered(page.GetType(), "SweetAlertToast"))
                Assert.Contains(System.Web.HttpUtility.JavaScriptStringEncode(time.track.logic.Resources.Localization.Resx.FileCreatedSuccess), ImportFileTests.Toast(page));
            // The search covers subfolders because the SAP pages write below the site folder.
            // Exactly one file must exist.
            string file = Assert.Single(Directory.GetFiles(downloads, "*", SearchOption.AllDirectories));
            // Workbooks are flattened through Cells so the same Contains checks apply to them as
            // to text files.
            string text = file.EndsWith(".xlsx") ? Cells(file) : File.ReadAllText(file, Latin1);
            Assert.Contains(string.Format(first, number, number + 1), text);
            Assert.Contains(string.Format(second, number, number + 1), text);
        }

        /// <summary>WinGSL's consult is a postback after the first visit: a new page object, whose own tables start empty (the session stays).</summary>
        [Fact]
        public void WinGSLConsultsOnAPostbackAfterTheFirstVisit()
        {
            var page = Page(typeof(WinGSL), TwoEmployees(out int number), out string downloads);
            // Every DataTable field WinGSL declares is nulled, as on a fresh page object. The
            // consult must rebuild from the session, and the file still needs the first employee's
            // line.
            foreach (var field in typeof(WinGSL).GetFields(Flags | BindingFlags.DeclaredOnly).Where(f => f.FieldType == typeof(DataTable)))
                field.SetValue(page, null);
            ImportFileTests.Click(page, "ButtonImport_Click");
            ImportFileTests.Click(page, "ButtonCreate_Click");
            Assert.Contains(string.Format("{0}202403FS{0}004.0000000000", number), File.ReadAllText(Assert.Single(Directory.GetFiles(downloads)), Latin1));
        }

        /// <summary>Wintouch's consult and file of the two employees, with the page set by the given step first; the file's text.</summary>
        string Wintouch(EmployeeDto[] employees, Action<System.Web.UI.Page> set)
        {
            var page = Page(typeof(Wintouch), employees, out string downloads);
            set(page);
            ImportFileTests.Click(page, "ButtonImport_Click");
            ImportFileTests.Click(page, "ButtonCreate_Click");
            return File.ReadAllText(Assert.Single(Directory.GetFiles(downloads)), Latin1);
        }

        [Fact]
        public void WintouchExportsAHalfDayVacationInItsHours()
        {
            var employees = TwoEmployees(out int number);
            // A morning off, as PanelAddVacations books a half day: 09:00 to 13:00 of one day.
            Assert.True(db.AddVacationDto(new VacationDto { IdEmployees = employees[0].IdEmployees, StartDate = new DateTime(2024, 3, 25, 9, 0, 0), EndDate = new DateTime(2024, 3, 25, 13, 0, 0), DateOfProccess = new DateTime(2024, 3, 25), NumberDays = 0.5f, Approved = true, ApprovedBySuperior = true }));
            string text = Wintouch(employees, page => { });
            Assert.Matches("F;RH" + number + ";25-03-2024;[^;]*;4;1;", text);
            Assert.Matches("F;RH" + number + ";21-03-2024;[^;]*;8;1;", text);
        }

        [Fact]
        public void WintouchPutsTheAbsencesOnTheChosenMonthsWorkingDays()
        {
            var employees = TwoEmployees(out int number);
            string text = Wintouch(employees, page =>
            {
                // Index 2 picks the absences kind. With the month box ticked, month index 2 is
                // March, since the list is 0-based.
                ImportFileTests.Field<DevExpress.Web.ASPxRadioButtonList>(page, "ASPxRadioButtonList1").SelectedIndex = 2;
                ImportFileTests.Field<DevExpress.Web.ASPxCheckBox>(page, "ASPxCheckBoxMonthToExport").Checked = true;
                ImportFileTests.Field<DevExpress.Web.ASPxComboBox>(page, "ASPxComboBoxMonth").SelectedIndex = 2;
                // The year list ends at the current year (index 10).
                ImportFileTests.Field<DevExpress.Web.ASPxComboBox>(page, "ASPxComboBoxYear").SelectedIndex = 2034 - DateTime.Now.Year;
            });
            // March 2024 starts on a Friday, its first working day.
            Assert.Contains("F;RH" + number + ";01-03-2024;S" + number + ";4;1;", text);
        }

        /// <summary>The import page with the rows its upload handler reads from the file (what the grid shows), then its import button; returns the toast.</summary>
        string Import(Type pageType, string rowsProperty, Func<System.Web.UI.Page, DataTable> read)
        {
            var page = Page(pageType, new EmployeeDto[0], out string downloads);
            pageType.GetProperty(rowsProperty).SetValue(page, read(page));
            ImportFileTests.Click(page, "ButtonImport_Click");
            return ImportFileTests.Toast(page);
        }

        static string TextFile(params string[] lines)
        {
            // Input files are written to the temp root, not the downloads folder, so they never
            // count as page output.
            string path = Path.Combine(Path.GetTempPath(), "import-" + Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllLines(path, lines, Latin1);
            return path;
        }

        static string Workbook(params object[][] rows)
        {
            string path = Path.Combine(Path.GetTempPath(), "import-" + Guid.NewGuid().ToString("N") + ".xlsx");
            using (var workbook = new ClosedXML.Excel.XLWorkbook())
            {
                var sheet = workbook.AddWorksheet("Folha1");
                for (int r = 0; r < rows.Length; r++)
                    for (int c = 0; c < rows[r].Length; c++)
                        sheet.Cell(r + 1, c + 1).Value = ClosedXML.Excel.XLCellValue.FromObject(rows[r][c]);
                workbook.SaveAs(path);
            }
            return path;
        }

        [Fact]
        public void SAPImportEmployeesDepartmentsMovesBothEmployees()
        {
            var employees = TwoEmployees(out int number);
            var department = new DepartmentDto { Code = "D" + number, Name = "Dep " + number, IdFather = Oids.idDepartment };
            Assert.True(db.AddDepartmentDto(department));
            // Each line is the RH number padded to 8 characters, followed by the department code
            // padded to 8.
            string file = TextFile(("RH" + number).PadRight(8) + department.Code.PadRight(8), ("RH" + (number + 1)).PadRight(8) + department.Code.PadRight(8));

            string toast = Import(typeof(SAPImportEmployeesDepartments), "dtExcel14", page => new SAP(logic).importFileEmployeesDepartment(file));

            // The toast is expected to carry the count followed by "! ", here 2 for the two moved
            // employees.
            Assert.Contains("2! ", toast);
            Assert.All(employees, e => Assert.Equal(department.IdDepartment, db.GetEmployeeDto(e.IdEmployees).IdDepartment));
        }

        [Fact]
        public void SAPImportSchedulesAndScalesAddThem()
        {
            // A random code keeps the schedule and the scale from clashing with other runs; both
            // use the same code.
            string code = "I" + new Random().Next(100000);
            string schedules = Workbook(new object[] { "Código", "Nome", "Entrada", "Saída" }, new object[] { code, "Horário " + code, "07:30", "16:00" });
            string scales = Workbook(new object[] { "Código", "Nome" }, new object[] { code, "Escala " + code });

            Assert.Contains(" 1!", Import(typeof(SAPImportSchedules), "dtExcel9", page => new SAP(logic).importFileSchedules(schedules)));
            Assert.Contains(" 1!", Import(typeof(SAPImportScales), "dtExcel11", page => new SAP(logic).importFileScales(scales)));

            var schedule = db.GetAllScheduleDto().Single(x => x.Code == code);
            Assert.Equal(new TimeSpan(7, 30, 0), schedule.EntryHour.TimeOfDay);
            Assert.Equal("Escala " + code, db.GetAllProfileDto().Single(x => x.Code == code).Name);
        }

        [Fact]
        public void SAPImportEmployeesScalesGivesBothEmployeesTheScale()
        {
            var employees = TwoEmployees(out int number);
            // A title row, then one row per employee naming the first employee's scale with
            // yyyyMMdd start and end strings.
            string file = Workbook(new object[] { "Número", "Escala", "Início", "Fim" }, new object[] { "RH" + number, "P" + number, "20240401", "20240430" }, new object[] { "RH" + (number + 1), "P" + number, "20240401", "20240430" });

            Assert.Contains(" 2!", Import(typeof(SAPImportEmployeesScales), "dtExcel12", page => new SAP(logic).importFileEmployeesScales(file)));

            var profiles = logic.DbMethods.GetEmployeeAllProfilesSAP(employees[1].IdEmployees.ToString()).Rows.Cast<DataRow>().ToList();
            // The second employee's profile rows must include one with the code and a date on 1
            // April.
            Assert.Contains(profiles, r => r.ItemArray.Contains("P" + number) && r.ItemArray.Any(v => v is DateTime d && d.Date == new DateTime(2024, 4, 1)));
        }

        [Fact]
        public void SAPImportVacationsAddsTheDaysTheBalanceHolds()
        {
            var employees = TwoEmployees(out int number);
            // The first employee has 1 day left in 2024 (3, of which the 2 of March are used); the file asks 3 for them.
            string id = employees[0].IdEmployees.ToString();
            logic.DbMethods.UpdateVacationsResume(logic.DbMethods.GetEmployeeYearVacationsResume(id, 2024).Rows[0]["idVacationsResume"].ToString(), id, 2024, 3, 2, 0, "", "");
            // Each line is the RH number padded to 8, then start and end as yyyyMMdd: three April
            // days for the first employee and one for the second.
            string file = TextFile(("RH" + number).PadRight(8) + "2024040220240404", ("RH" + (number + 1)).PadRight(8) + "2024040420240404");

            Assert.Contains(" 2!", Import(typeof(SAPImportVacations), "dtExcel15", page => ((SAPImportVacations)page).importFile(file)));

            // The first employee ends up with exactly one vacation row in April, and the second's
            // row starts on the 4th.
            Assert.Equal(1, logic.DbMethods.getEmployeeVacationsByPeriod(employees[0].IdEmployees.ToString(), new DateTime(2024, 4, 1), new DateTime(2024, 4, 30)).Rows.Count);
            Assert.Equal(new DateTime(2024, 4, 4), Convert.ToDateTime(logic.DbMethods.getEmployeeVacationsByPeriod(employees[1].IdEmployees.ToString(), new DateTime(2024, 4, 1), new DateTime(2024, 4, 30)).Rows[0]["startDate"]).Date);
        }

        /// <summary>A postback of the page's file box with the file chosen, as upload.js posts it.</summary>
        class UploadRequest : SiteRequest
        {
            readonly byte[] body;
            /// <summary>
            /// A multipart body with boundary "b": a single file part named FileUploadDocument,
            /// holding the given name and text, encoded as Latin1.
            /// </summary>
            public UploadRequest(string site, string name, string text) : base(site) =>
                body = Latin1.GetBytes("--b\r\nContent-Disposition: form-data; name=\"FileUploadDocument\"; filename=\"" + name + "\"\r\n\r\n" + text + "\r\n--b--\r\n");
            public override string GetHttpVerbName() => "POST";
            /// <summary>
            /// Only the content type and length headers are answered. The length matches the
            /// preloaded body, so the runtime reads the whole form from it.
            /// </summary>
            public override string GetKnownRequestHeader(int index) => index == HeaderContentType ? "multipart/form-data; boundary=b" : index == HeaderContentLength ? body.Length.ToString() : null;
            public override byte[] GetPreloadedEntityBody() => body;
            public override bool IsEntireEntityBodyIsPreloaded() => true;
        }

        /// <summary>A file that fails to parse, loaded after an earlier one: its rows are dropped, Import is off, the error shows; the page deletes the file it saved.</summary>
        [Theory]
        [InlineData(typeof(SAPImportEmployees), "dtExcel10", false)]
        [InlineData(typeof(SAPImportEmployeesDepartments), "dtExcel14", false)]
        [InlineData(typeof(SAPImportVacations), "dtExcel15", true)]
        [InlineData(typeof(SAPImportDepartments), "dtExcel13", true)]
        public void SAPImportOfAFileThatFailsToParseKeepsNoRowsOfTheEarlierFile(Type pageType, string rowsProperty, bool deleted)
        {
            // The page is cast to BasePage so its tempPath, where the upload is saved, can point
            // at the downloads folder.
            var page = (BasePage)Page(pageType, new EmployeeDto[0], out string downloads);
            // The rows of an earlier upload.
            pageType.GetProperty(rowsProperty).SetValue(page, new DataTable());
            page.tempPath = downloads;
            var old = System.Web.HttpContext.Current;
            System.Web.HttpContext.Current = new System.Web.HttpContext(new UploadRequest(downloads, "SAP.txt", "RH1"));
            // The upload context carries the old session, so the page can still reach its
            // TimeTrack logic during the handler.
            System.Web.SessionState.SessionStateUtility.AddHttpSessionStateToContext(System.Web.HttpContext.Current, System.Web.SessionState.SessionStateUtility.GetHttpSessionStateFromContext(old));
            var box = ImportFileTests.Field<System.Web.UI.Control>(page, "FileUploadDocument");
            // ID and Page are set so the control's name matches the form field and the posted file
            // is found.
            box.ID = "FileUploadDocument";
            box.Page = page;
            // The private isPostBack flag is set, so the page takes the upload as a postback.
            typeof(System.Web.UI.Page).GetField("isPostBack", Flags).SetValue(page, true);

            ImportFileTests.Click(page, "UploadFile");

            // After the failed parse the rows property is null, even though a table was set
            // before.
            Assert.Null(pageType.GetProperty(rowsProperty).GetValue(page));
            Assert.False(ImportFileTests.Field<DevExpress.Web.ASPxButton>(page, "ButtonImport").Enabled);
            Assert.Contains(System.Web.HttpUtility.JavaScriptStringEncode(time.track.logic.Resources.Localization.Resx.ErrorImportingFile), ImportFileTests.Toast(page));
            // Only the pages marked deleted are expected to remove the saved upload from the
            // folder.
            if (deleted) Assert.Empty(Directory.GetFiles(downloads));
        }

        [Fact]
        public void GiafImportEmployeesAddsThem()
        {
            // A random number from 100000 to 899999 keeps these employees away from other tests'
            // numbers.
            int number = 100000 + new Random().Next(800000);
            var page = Page(typeof(GiafImportEmployees), new EmployeeDto[0], out string downloads);
            ((GiafImportEmployees)page).GiafImportEmployeesFileName = TextFile("Numero;Nome;Admissao;Saida", number + ";Giaf Um;2020-03-01;", (number + 1) + ";Giaf Dois;2021-06-15;2023-01-31");
            ImportFileTests.Click(page, "ASPxButtonConsult_Click");
            ImportFileTests.Click(page, "ButtonImport_Click");

            Assert.Contains("2", ImportFileTests.Toast(page));
            Assert.Equal("Giaf Um", logic.DbMethods.GetEmployeeFromNumber(number, false, false).Rows[0]["name"]);
            var second = db.GetEmployeeDto(Guid.Parse(logic.DbMethods.GetEmployeeFromNumber(number + 1, false, false).Rows[0]["idEmployees"].ToString()));
            Assert.Equal(new DateTime(2023, 1, 31), second.ExitDateDecrypt.Date);
        }

        /// <summary>
        /// Sets the Text of each named ASPxTextBox field on the page.
        /// </summary>
        static void Fill(System.Web.UI.Page page, params (string Field, string Text)[] boxes)
        {
            foreach (var box in boxes)
                ((DevExpress.Web.ASPxTextBox)page.GetType().GetField(box.Field, Flags).GetValue(page)).Text = box.Text;
        }

        [Fact]
        public void EticadataEmployeesArePulledFromTheStandInAndAdded()
        {
            int number = 100000 + new Random().Next(800000);
            // A local service on a free port, holding two employees. Disposing it at the end of
            // the using block stops it after the create step.
            using (var eticadata = new Eticadata.EticadataService(ImportTests.FreePort(), "portal", "secret", "EMP1"))
            {
                eticadata.AddEmployee(number, "Ana Maria Silva", "Rua A", "1000-001", "Lisboa", "210000000", "910000000", "ana@empresa.pt", false);
                // This employee, added with the last argument true, is expected to be stored
                // disabled.
                eticadata.AddEmployee(number + 1, "Rui Costa", "Rua B", "4000-001", "Porto", "220000000", "920000000", "rui@empresa.pt", true);
                eticadata.Start();

                var page = Page(typeof(EticadataApiImportEmployees), new EmployeeDto[0], out string downloads);
                Fill(page, ("ASPxTextBoxURLLogin", eticadata.LoginUrl), ("ASPxTextBoxURLOpen", eticadata.OpenUrl), ("ASPxTextBoxURLEmployees", eticadata.EmployeesUrl),
                    ("ASPxTextBoxLogin", "portal"), ("ASPxTextBoxPassword", "secret"), ("ASPxTextBoxServer", "EMP1"), ("ASPxTextBoxSystem", "EX 2021"));
                ImportFileTests.Click(page, "ButtonImport_Click");
                // The consult must list both employees before create adds them.
                Assert.Equal(2, ((EticadataApiImportEmployees)page).finalresult.Rows.Count);
                ImportFileTests.Click(page, "ButtonCreate_Click");
            }

            var first = db.GetEmployeeDto(Guid.Parse(logic.DbMethods.GetEmployeeFromNumber(number, false, false).Rows[0]["idEmployees"].ToString()));
            Assert.Equal("Ana Maria Silva", first.Name);
            Assert.Equal("1000-001", first.PostalCodeDecrypt);
            Assert.False(db.GetEmployeeDto(Guid.Parse(logic.DbMethods.GetEmployeeFromNumber(number + 1, false, false).Rows[0]["idEmployees"].ToString())).Enable);
        }

        [Fact]
        public void TalentiaEmployeesArePulledFromTheStandInAndAdded()
        {
            int number = 100000 + new Random().Next(800000);
            using (var talentia = new Talentia.TalentiaService(ImportTests.FreePort(), "portal", "secret"))
            {
                // The second person's last date is in 2001; the import must still add them, and
                // the assertions check the first person's decrypted birth date.
                talentia.AddPerson("P1", number.ToString(), "Eva Sousa", "F", "1990-05-04", new DateTime(2020, 3, 1), new DateTime(2030, 12, 31));
                talentia.AddPerson("P2", (number + 1).ToString(), "Luis Neves", "M", "1985-01-20", new DateTime(2021, 6, 15), new DateTime(2001, 1, 1));
                talentia.Start();

                var page = Page(typeof(TalentiaApiImportEmployees), new EmployeeDto[0], out string downloads);
                Fill(page, ("ASPxTextBoxWS", talentia.Url), ("ASPxTextBoxLogin", "portal"), ("ASPxTextBoxPassword", "secret"));
                ImportFileTests.Click(page, "ButtonImport_Click");
                Assert.Equal(2, ((TalentiaApiImportEmployees)page).TalentiaApiImportEmployeesList.Rows.Count);
                ImportFileTests.Click(page, "ButtonCreate_Click");
            }

            var first = db.GetEmployeeDto(Guid.Parse(logic.DbMethods.GetEmployeeFromNumber(number, false, false).Rows[0]["idEmployees"].ToString()));
            Assert.Equal("Eva Sousa", first.Name);
            Assert.Equal(new DateTime(1990, 5, 4), first.DateBirthDecrypt.Date);
            Assert.Equal("Luis Neves", logic.DbMethods.GetEmployeeFromNumber(number + 1, false, false).Rows[0]["name"]);
        }

        [Fact]
        public void TalentiaClockingsArePushedToTheStandIn()
        {
            var employees = TwoEmployees(out int number);
            using (var talentia = new Talentia.TalentiaService(ImportTests.FreePort(), "portal", "secret"))
            {
                talentia.Start();

                var page = Page(typeof(TalentiaApiExportMovements), employees, out string downloads);
                Fill(page, ("ASPxTextBoxWS", talentia.Url), ("ASPxTextBoxLogin", "portal"), ("ASPxTextBoxPassword", "secret"));
                ImportFileTests.Click(page, "ButtonImport_Click");
                ImportFileTests.Click(page, "ButtonCreate_Click");

                // Each pushed movement is a pair: the 8:00 entry and 18:00 exit on the 12th become
                // one record's start and end dates.
                var received = talentia.Movements;
                Assert.Contains(received, m => (string)m["UserIdentifier"] == number.ToString() && (string)m["Startdate"] == "2024-03-12 08:00:00" && (string)m["Enddate"] == "2024-03-12 18:00:00");
                Assert.Contains(received, m => (string)m["UserIdentifier"] == (number + 1).ToString() && (string)m["Enddate"] == "2024-03-12 18:00:00");
            }
        }

        [Fact]
        public void TalentiaExportPairsNoExitWithAnEarlierExit()
        {
            int number = 100000 + new Random().Next(800000);
            var employee = new EmployeeDto { Number = number, Name = "Emp " + number, RhEmployeeNumber = "RH" + number, IdDepartment = Oids.idDepartment, Enable = true };
            Assert.True(db.AddEmployeeDto(employee));
            // Entry 8:00, exit 12:00, then exits at 13:00 and 18:00 (the afternoon entry forgotten).
            foreach (var (hour, type) in new[] { (8, "47dbbf47-5a16-4c7b-85eb-f85f88e83cce"), (12, "15fdeb65-f005-4af2-bce3-b65007b2044a"), (13, "15fdeb65-f005-4af2-bce3-b65007b2044a"), (18, "15fdeb65-f005-4af2-bce3-b65007b2044a") })
                Assert.NotEqual("-1", logic.DbMethods.addMoviment(new DateTime(2024, 3, 12, hour, 0, 0), employee.IdEmployees.ToString(), type, "1b427d1e-48e0-43b4-b960-30020af78eaa",
                    "", logic.EmployeeDetails.User.IdUsers.ToString(), "", "0", "", "", true, true, false, true, 0, true, ""));

            var page = (TalentiaApiExportMovements)Page(typeof(TalentiaApiExportMovements), new[] { employee }, out string downloads);
            ImportFileTests.Click(page, "ButtonImport_Click");

            Assert.Equal(new[] { "2024-03-12 08:00:00 2024-03-12 12:00:00" }, page.TalentiaApiExportMovementsList.Rows.Cast<DataRow>().Select(r => r["entry"] + " " + r["exit"]));
        }

        [Fact]
        public void TalentiaImportStoppedByARowSaysSoAndDisablesAPastInactivation()
        {
            int number = 100000 + new Random().Next(800000);
            var page = (TalentiaApiImportEmployees)Page(typeof(TalentiaApiImportEmployees), new EmployeeDto[0], out string downloads);
            var rows = new DataTable();
            // The table has the columns the consult would fill; the test sets it directly and
            // skips the service.
            foreach (var column in new[] { "id", "number", "name", "gender", "birthdate", "admissionDate", "lastDate" }) rows.Columns.Add(column);
            // Inactivated in 2001; then a number that is not a number, which stops the import.
            rows.Rows.Add("P1", number, "Ana Reis", "F", "1990-05-04", "2020-03-01", "2001-01-01");
            rows.Rows.Add("P2", "X" + number, "Rui Reis", "M", "1985-01-20", "2021-06-15", "2030-12-31");
            page.TalentiaApiImportEmployeesList = rows;
            ImportFileTests.Click(page, "ButtonCreate_Click");

            string toast = ImportFileTests.Toast(page);
            Assert.Contains(System.Web.HttpUtility.JavaScriptStringEncode(time.track.logic.Resources.Localization.Resx.ErrorProcessingInformation), toast);
            Assert.DoesNotContain(System.Web.HttpUtility.JavaScriptStringEncode(time.track.logic.Resources.Localization.Resx.ProcessImportCompleted), toast);
            // The first row was processed before the error, and its 2001 last date left the
            // employee disabled (enable 0).
            Assert.Equal(0, Convert.ToInt32(logic.DbMethods.GetEmployeeFromNumber(number, false, false).Rows[0]["enable"]));
        }

        [Fact]
        public void ImportTasksTxtAddsTheTasks()
        {
            int code = 100000 + new Random().Next(800000);
            var page = Page(typeof(ImportTasksTxt), new EmployeeDto[0], out string downloads);
            ((ImportTasksTxt)page).ImportTasksTxtFileName = TextFile("Codigo|Nome|Observacoes|Horas", code + "|Montagem " + code + "|Linha 1|02:30", (code + 1) + "|Pintura " + code + "|Linha 2|01:15");
            ImportFileTests.Click(page, "ASPxButtonConsult_Click");
            ImportFileTests.Click(page, "ButtonImport_Click");

            Assert.Contains(System.Web.HttpUtility.JavaScriptStringEncode(time.track.logic.Resources.Localization.Resx.ProcessImportCompleted), ImportFileTests.Toast(page));
            Assert.Equal("Montagem " + code, logic.DbMethods.getTaskManagementByCode(code.ToString()).Rows[0]["name"]);
            Assert.Equal(new TimeSpan(1, 15, 0), Convert.ToDateTime(logic.DbMethods.getTaskManagementByCode((code + 1).ToString()).Rows[0]["expectedHours"]).TimeOfDay);
        }

        [Fact]
        public void ImportTasksTxtAddsTheOneTaskOfAOneLineFile()
        {
            int code = 100000 + new Random().Next(800000);
            var page = Page(typeof(ImportTasksTxt), new EmployeeDto[0], out string downloads);
            ((ImportTasksTxt)page).ImportTasksTxtFileName = TextFile(code + "|Montagem " + code + "|Linha 1|02:30");
            ImportFileTests.Click(page, "ASPxButtonConsult_Click");
            ImportFileTests.Click(page, "ButtonImport_Click");

            Assert.Contains(System.Web.HttpUtility.JavaScriptStringEncode(time.track.logic.Resources.Localization.Resx.ProcessImportCompleted), ImportFileTests.Toast(page));
            Assert.Equal("Montagem " + code, logic.DbMethods.getTaskManagementByCode(code.ToString()).Rows[0]["name"]);
        }

        [Fact]
        public void IntegrationScalesExcelGivesBothEmployeesTheMonthOfSchedules()
        {
            var employees = TwoEmployees(out int number);
            var page = Page(typeof(IntegrationScalesExcel), new EmployeeDto[0], out string downloads);
            // April 2024: the month combo is 0-based, the year combo counts from ten years ago.
            ((DevExpress.Web.ASPxComboBox)typeof(IntegrationScalesExcel).GetField("ASPxComboBoxMonth", Flags).GetValue(page)).SelectedIndex = 3;
            ((DevExpress.Web.ASPxComboBox)typeof(IntegrationScalesExcel).GetField("ASPxComboBoxYear", Flags).GetValue(page)).SelectedIndex = 2024 - (DateTime.Now.Year - 10);
            ((IntegrationScalesExcel)page).IntegrationScalesExcelFileName = Workbook(
                new object[] { "Número", 1, 2, 3 },
                new object[] { number, "A" + number, "A" + number, "" },
                new object[] { number + 1, "", "A" + number, "A" + number });
            ImportFileTests.Click(page, "ASPxButtonConsult_Click");
            ImportFileTests.Click(page, "ButtonImport_Click");

            string Day(EmployeeDto employee, int day) => logic.DbMethods.GetEmployeeScheduleFromDate(employee.IdEmployees.ToString(), new DateTime(2024, 4, day)).Rows[0]["name"].ToString();
            // The first employee's 2nd and the second's 3rd both name the schedule.
            Assert.Equal("Horario " + number, Day(employees[0], 2));
            Assert.Equal("Horario " + number, Day(employees[1], 3));
        }

        [Fact]
        public void IntegrationTOConlineExportFillsTheTemplateWithBothEmployeesRecords()
        {
            var employees = TwoEmployees(out int number);
            // The TOConline template: its first sheet takes the rows from row 5; the other sheets list what the rows may name.
            string template = Path.Combine(Path.GetTempPath(), "toc-" + Guid.NewGuid().ToString("N") + ".xlsx");
            // Made with EPPlus, as the page reads it (EPPlus reads the application settings: no request yet).
            System.Web.HttpContext.Current = null;
            using (var package = new OfficeOpenXml.ExcelPackage(new FileInfo(template)))
            {
                package.Workbook.Worksheets.Add("import");
                var items = package.Workbook.Worksheets.Add("items");
                var people = package.Workbook.Worksheets.Add("employees");
                // For each employee, an absence item and an extra-hours item, written "code -
                // name" with unit "h", and an employee label, written "RH number - name".
                for (int i = 0; i < 2; i++)
                {
                    items.Cells[2 * i + 1, 1].Value = "S" + (number + i) + " - Falta"; items.Cells[2 * i + 1, 2].Value = "h";
                    items.Cells[2 * i + 2, 1].Value = "H" + (number + i) + " - Extra"; items.Cells[2 * i + 2, 2].Value = "h";
                    people.Cells[i + 1, 1].Value = "RH" + (number + i) + " - Emp " + (number + i);
                }
                var years = package.Workbook.Worksheets.Add("years");
                // The year and month lists hold the reference month and the current one, so the
                // written row can name both.
                years.Cells[1, 1].Value = "2024"; years.Cells[2, 1].Value = DateTime.Now.Year.ToString();
                var months = package.Workbook.Worksheets.Add("months");
                months.Cells[1, 1].Value = Utils.GetMonthFromInt(3); months.Cells[2, 1].Value = Utils.GetMonthFromInt(DateTime.Now.Month);
                package.Save();
            }

            var page = (IntegrationTOConlineExport)Page(typeof(IntegrationTOConlineExport), employees, out string downloads);
            // The grid's table, as the first visit builds it after the module check.
            page.dtTOConline = new DataTable();
            foreach (var column in new[] { "number", "code", "value", "unit", "year", "month", "yearRef", "monthRef" })
                page.dtTOConline.Columns.Add(column, typeof(string));
            page.fullPathTocExport = template;
            page.filenameTocExport = "TOConline.xlsx";
            ImportFileTests.Click(page, "ASPxButtonConsult_Click");
            // EPPlus reads the application settings, which Mono's web configuration can't give in a
            // request without a host: the page keeps its request, the thread runs without one.
            typeof(System.Web.UI.Page).GetFields(Flags).Single(f => f.FieldType == typeof(System.Web.HttpContext)).SetValue(page, System.Web.HttpContext.Current);
            System.Web.HttpContext.Current = null;
            ImportFileTests.Click(page, "ASPxButtonExport_Click");

            string text = Cells(Assert.Single(Directory.GetFiles(downloads, "*.xlsx", SearchOption.AllDirectories)));
            // The first employee's 4-hour absence, unit h, then the current year and month, then
            // 2024 and March as the reference period.
            Assert.Contains("RH" + number + " - Emp " + number + "|S" + number + " - Falta|4|h|" + DateTime.Now.Year + "|" + Utils.GetMonthFromInt(DateTime.Now.Month) + "|2024|" + Utils.GetMonthFromInt(3), text);
            Assert.Contains("RH" + (number + 1) + " - Emp " + (number + 1) + "|H" + (number + 1) + " - Extra|2", text);
        }

        [Fact]
        public void IntegrationTOConlineImportReadsTheFileButTheLicenceUserLimitRefusesTheEmployees()
        {
            TwoEmployees(out int number);
            // Adding 900000 gives numbers above any TwoEmployees uses, so neither employee exists
            // yet. TwoEmployees only provides the number.
            number += 900000;
            logic.Parameters.TimeTrackPermitions = new time.track.logic.Version();
            var page = (IntegrationTOConlineImport)Page(typeof(IntegrationTOConlineImport), new EmployeeDto[0], out string downloads);
            // The licence-server stand-in refuses: no user is licensed, and the limit stays in force.
            typeof(TimeLogic.TimeTrack).GetField("<fLicence>k__BackingField", Flags).SetValue(page.Session["timeTrackLogic"], new time.track.framework.Licence());
            page.IntegrationTOConlineImportFileName = Workbook(new object[] { "Número", "Nome" }, new object[] { number, "Toc Um" }, new object[] { number + 1, "Toc Dois" });
            ImportFileTests.Click(page, "ASPxButtonConsult_Click");
            // Row 0 of the consult's table holds the titles, so the second employee is in row 2,
            // column 1.
            Assert.Equal("Toc Dois", page.dtTOConline.Rows[2][1].ToString());
            ImportFileTests.Click(page, "ButtonImport_Click");

            // The refusal message is formatted with the version's name and a limit of 0, and the
            // first employee is not added.
            Assert.Contains(System.Web.HttpUtility.JavaScriptStringEncode(string.Format(time.track.logic.Resources.Localization.Resx.YouAreTryingToImportNewEmployeesThatExceedTheLicenseLimitEliminateTheseFileEmployeesOrContactTheSupplier, logic.Parameters.TimeTrackPermitions.AppVersionName, 0)), ImportFileTests.Toast(page));
            Assert.Equal(0, logic.DbMethods.GetEmployeeFromNumber(number, false, false).Rows.Count);
        }
    }
}
