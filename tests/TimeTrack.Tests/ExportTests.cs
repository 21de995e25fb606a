/*
 * Runs the project's export and import code for one employee at a time on the test database.
 * Records are added through the data layer, then an export class fills a DataTable for an employee
 * id and a period and writes it into a fresh temporary folder. The lines are read back as
 * ISO-8859-1 and compared whole. ExportPageTests signs in to the running portal and checks that
 * each export page answers with its refusal script. ExportPageFileTests builds page objects
 * through ImportFileTests' helpers, sets their controls by reflection and calls the consult
 * handler before the create-file handler, which writes what consult loaded.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Web;
using ClosedXML.Excel;
using DataLayer;
using time.track.logic;
using time.track.logic.Dtos;
using time.track_portal.ImportExport;
using Xunit;

namespace TimeTrack.Tests
{
    /// <summary>
    /// The SAP files and the payroll/ERP export files. The pages sit behind the export
    /// module check, which stays refused here, so their jobs are tried from behind it: the
    /// project's own SAP, LogicImportExport, Primavera and GIAF code that the pages call, on the
    /// test database, with records made through the project's data layer.
    /// </summary>
    [Collection("Database")]
    public class ExportTests
    {
        /// <summary>
        /// The period is March. End is the month's last second, so a record at any hour of the 31st
        /// still falls inside it; the night-work call passes End.Date instead.
        /// </summary>
        static readonly DateTime Start = new DateTime(2024, 3, 1);
        static readonly DateTime End = new DateTime(2024, 3, 31, 23, 59, 59);
        /// <summary>
        /// Every file here is written and read as ISO-8859-1, so accented names and reasons compare
        /// character for character with the expected strings.
        /// </summary>
        static readonly Encoding Latin1 = Encoding.GetEncoding("iso-8859-1");

        /// <summary>
        /// The fixture's data layer inserts the records, and the Logic below reads them through the
        /// same connection string, so both see the same rows.
        /// </summary>
        readonly DataLayerDtos db;
        readonly Logic logic;

        public ExportTests(DatabaseFixture fixture)
        {
            db = fixture.Database;
            logic = new Logic("", "", DatabaseFixture.ConnectionString, false, Path.GetTempPath(), "PT", "1.0.0.0", false);
        }

        /// <summary>
        /// Each call creates its own GUID-named folder, so two files with the same name never
        /// overwrite each other and a folder only ever holds the file the test wrote.
        /// </summary>
        static string TempFile(string name)
        {
            string dir = Path.Combine(Path.GetTempPath(), "timetrack-exports-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return Path.Combine(dir, name);
        }

        /// <summary>
        /// The insert must succeed. AddAbsence then reads IdReasons from the returned object, so
        /// the reason has to be added before the absence that points at it.
        /// </summary>
        ReasonDto AddReason(string code, string name)
        {
            var reason = new ReasonDto { Code = code, Name = name, Description = name };
            Assert.True(db.AddReasonDto(reason));
            return reason;
        }

        /// <summary>
        /// The hours are passed apart from the span: a 9:00 to 17:00 absence is stored with 8. The
        /// absence is approved, and its processing date is its start.
        /// </summary>
        void AddAbsence(EmployeeDto employee, ReasonDto reason, DateTime start, DateTime end, int hours)
        {
            Assert.True(db.AddAbsenceDto(new AbsenceDto { IdEmployees = employee.IdEmployees, Reason = reason.IdReasons, StartDate = start, EndDate = end, DateOfProccess = start, Hours = hours, Approved = true }));
        }

        /// <summary>
        /// Each call adds a new extra-hour type, using the code as both code and description, so
        /// every call needs a code of its own. The CSV test shows that extra hours are written with
        /// an empty reason name.
        /// </summary>
        void AddExtraHours(EmployeeDto employee, string code, DateTime date, decimal hours)
        {
            var type = new TypeExtraHourDto { Code = code, Description = code };
            Assert.True(db.AddTypeExtraHourDto(type));
            Assert.True(db.AddExtraHourDto(new ExtraHourDto { IdEmployees = employee.IdEmployees, IdTypeExtraHours = type.IdTypeExtraHours, Date = date, DateOfProccess = date, Quantity = hours }));
        }

        static string[] Lines(string path)
        {
            return File.ReadAllLines(path, Latin1);
        }

        /// <summary>
        /// One approved absence, 9:00 to 17:00 on the 4th, gives one line: RH number, name, start
        /// and end days as yyyyMMdd, reason name, then reason code.
        /// </summary>
        [Fact]
        public void SAP_AbsencesFileHoldsTheEmployeesAbsences()
        {
            var employee = DatabaseFixture.AddEmployee(db, 9101, "Ana Ausência", "RH9101");
            AddAbsence(employee, AddReason("D91", "Doença"), new DateTime(2024, 3, 4, 9, 0, 0), new DateTime(2024, 3, 4, 17, 0, 0), 8);

            var sap = new SAP(logic);
            DataTable table = sap.getAbsences(employee.IdEmployees.ToString(), Start, End);
            string path = TempFile("3_ausencias.txt");
            sap.generateFileAbsences(path, table);

            Assert.Equal(new[] { "RH9101;Ana Ausência;20240304;20240304;Doença;D91" }, Lines(path));
        }

        /// <summary>
        /// A quantity of 2.5 is written as "2.50", with two decimals and a point, after the date
        /// and the type code.
        /// </summary>
        [Fact]
        public void SAP_ExtraHoursFileHoldsTheEmployeesExtraHours()
        {
            var employee = DatabaseFixture.AddEmployee(db, 9102, "Rui Extra", "RH9102");
            AddExtraHours(employee, "HE92", new DateTime(2024, 3, 5), 2.5m);

            var sap = new SAP(logic);
            DataTable table = sap.getExtraHours(employee.IdEmployees.ToString(), Start, End);
            // The table's date column is checked before the file is written, so a wrong date shows
            // up here rather than only in the file's text.
            Assert.Equal(new DateTime(2024, 3, 5), Convert.ToDateTime(table.Rows[0]["date"]));
            string path = TempFile("6_TrabalhoSuplementar.txt");
            sap.generateFileExtraHours(path, table);

            Assert.Equal(new[] { "RH9102;Rui Extra;20240305;HE92;2.50" }, Lines(path));
        }

        /// <summary>
        /// The time-of-day fields carry durations on a dummy day: 7:30 of effective work becomes
        /// "7.50" in the presences file, and 2:00 of night work becomes "2.00" in the night-work
        /// file.
        /// </summary>
        [Fact]
        public void SAP_PresencesAndNightWorkFilesHoldTheWorkedDays()
        {
            var employee = DatabaseFixture.AddEmployee(db, 9103, "Eva Turno", "RH9103");
            Assert.True(db.AddWorkResumeDto(new WorkResumeDto
            {
                IdEmployee = employee.IdEmployees,
                Date = new DateTime(2024, 3, 6),
                StartOfDay = new DateTime(2024, 3, 6),
                EndOfDay = new DateTime(2024, 3, 6, 23, 59, 59),
                EfectiveWorkHours = new DateTime(2000, 1, 1, 7, 30, 0),
                NightWork = new DateTime(2000, 1, 1, 2, 0, 0)
            }));

            var sap = new SAP(logic);
            string presences = TempFile("4_presencas.txt");
            sap.generateFilePresences(presences, sap.getPresences(employee.IdEmployees.ToString(), Start, End));
            string nightWork = TempFile("7_TrabalhoNocturno.txt");
            // The night-work query gets midnight of the 31st as its end, not End's last second;
            // the worked day here is the 6th, so both bounds include it.
            sap.generateFileNightWork(nightWork, sap.getNightWork(employee.IdEmployees.ToString(), Start, End.Date));

            Assert.Equal(new[] { "RH9103;Eva Turno;20240306;7.50" }, Lines(presences));
            Assert.Equal(new[] { "RH9103;Eva Turno;20240306;2.00" }, Lines(nightWork));
        }

        /// <summary>
        /// Two approved clockings and one ignored one. Only the approved pair appears in the file,
        /// as HHmm times (0858, 1703) with an empty last field.
        /// </summary>
        [Fact]
        public void SAP_MovimentsFileHoldsTheClockings()
        {
            var employee = DatabaseFixture.AddEmployee(db, 9104, "Luís Picagem", "RH9104");
            Assert.True(db.AddMovementDto(new MovementDto { IdEmployee = employee.IdEmployees, Date = new DateTime(2024, 3, 7, 8, 58, 0), Approved = true }));
            Assert.True(db.AddMovementDto(new MovementDto { IdEmployee = employee.IdEmployees, Date = new DateTime(2024, 3, 7, 17, 3, 0), Approved = true }));
            Assert.True(db.AddMovementDto(new MovementDto { IdEmployee = employee.IdEmployees, Date = new DateTime(2024, 3, 7, 12, 0, 0), Ignored = true }));

            var sap = new SAP(logic);
            string path = TempFile("8_marcacoes.txt");
            sap.generateFileMoviments(path, sap.getMoviments(employee.IdEmployees.ToString(), Start, End));

            Assert.Equal(new[] { "RH9104;Luís Picagem;20240307;0858;", "RH9104;Luís Picagem;20240307;1703;" }, Lines(path));
        }

        [Fact]
        public void SAP_IdsAndContingentsFilesHoldTheEmployee()
        {
            var employee = DatabaseFixture.AddEmployee(db, 9105, "Rita Férias", "RH9105");
            // A resume with Total 22, Used 3 and Older 2 for 2024. The contingents line below
            // prints them as 22.00;2.00;3.00, that is Total, then Older, then Used.
            Assert.True(db.AddVacationResumeDto(new VacationResumeDto { IdEmployee = employee.IdEmployees, Year = 2024, Total = 22, Used = 3, Older = 2 }));

            var sap = new SAP(logic);
            string ids = TempFile("9_IDs.txt");
            sap.generateFileIDs(ids, sap.getIDs(employee.IdEmployees.ToString()));
            string contingents = TempFile("5_contigentes.txt");
            sap.generateFileVacations(contingents, sap.getVacations(employee.IdEmployees.ToString(), 2024));

            // The IDs line holds RH number, employee number and name, followed by an empty last
            // field.
            Assert.Equal(new[] { "RH9105;9105;Rita Férias;" }, Lines(ids));
            Assert.Equal(new[] { "RH9105;Rita Férias;2024;22.00;2.00;3.00" }, Lines(contingents));
        }

        [Fact]
        public void SAP_ChangeScaleFileHoldsTheEmployeesScales()
        {
            var employee = DatabaseFixture.AddEmployee(db, 9106, "Nuno Escala", "RH9106");
            var profile = new ProfileDto { Code = "ESC96", Name = "Escala 96", Enabled = true };
            Assert.True(db.AddProfileDto(profile));
            // The scale is assigned for the whole year, so its line carries the first and last day
            // of 2024 in yyyyMMdd form.
            Assert.True(db.AddEmployeeProfileDto(new EmployeeProfileDto { IdEmployee = employee.IdEmployees, IdProfile = profile.IdProfile, DataInit = new DateTime(2024, 1, 1), DataEnd = new DateTime(2024, 12, 31) }));

            string path = TempFile("2_AltHorario.txt");
            new SAP(logic).generateFileChangeScale(path, logic.DbMethods.GetEmployeeAllProfilesSAP(employee.IdEmployees.ToString()));

            Assert.Equal(new[] { "9106;RH9106;Nuno Escala;ESC96;Escala 96;20240101;20241231" }, Lines(path));
        }

        /// <summary>
        /// The CSV opens with a title line. An absence of 3 hours is written as 3.00 and 03:00, and
        /// 1.5 extra hours as 1.50 and 01:30.
        /// </summary>
        [Fact]
        public void SAP_CsvHoldsAbsencesAndExtraHoursUnderATitleLine()
        {
            var employee = DatabaseFixture.AddEmployee(db, 9107, "Sara Csv", "RH9107");
            AddAbsence(employee, AddReason("D97", "Consulta"), new DateTime(2024, 3, 8, 9, 0, 0), new DateTime(2024, 3, 8, 12, 0, 0), 3);
            AddExtraHours(employee, "HE97", new DateTime(2024, 3, 9), 1.5m);

            var sap = new SAP(logic);
            string path = TempFile("SAP.csv");
            sap.GenerateFileAllDataToCsv(path, sap.GetAllDataToCsv(employee.IdEmployees.ToString(), Start, End));

            Assert.Equal(new[]
            {
                "rhEmployeeNumber;emplName;codereason;reasonName;date;quantity;timespan",
                "RH9107;Sara Csv;D97;Consulta;20240308;3.00;03:00",
                "RH9107;Sara Csv;HE97;;20240309;1.50;01:30"
            }, Lines(path));
        }

        [Fact]
        public void SAP_DepartmentsImportAddsThemOnce()
        {
            string path = TempFile("departamentos.txt");
            // A fixed-width file: the first eight characters hold the code and the rest of the
            // line the name. The blank middle line yields no row, so two rows are expected.
            File.WriteAllLines(path, new[] { "DEP00091Produção Norte", "", "DEP00092Armazém" }, Latin1);

            var sap = new SAP(logic);
            DataTable table = sap.importFileDepartments(path);
            Assert.Equal(2, table.Rows.Count);
            Assert.Equal(2, sap.importDataTableDepartments(table));

            var departments = db.GetAllDepartmentDto();
            Assert.Equal("Produção Norte", departments.Single(d => d.Code == "DEP00091").Name);
            // A department read from the file with no parent is placed under Oids.idDepartment.
            Assert.Equal(Oids.idDepartment, departments.Single(d => d.Code == "DEP00092").IdFather);

            // Codes already in use are not added again.
            Assert.Equal(0, sap.importDataTableDepartments(sap.importFileDepartments(path)));
            Assert.Single(db.GetAllDepartmentDto().Where(d => d.Code == "DEP00091"));
        }

        /// <summary>
        /// Only the first line names both a known employee and a known department. The unknown
        /// employee and the unknown department codes are not counted, so one move is expected.
        /// </summary>
        [Fact]
        public void SAP_EmployeesDepartmentsImportMovesTheEmployees()
        {
            var employee = DatabaseFixture.AddEmployee(db, 9108, "Tiago Mudança", "RH9108");
            var department = new DepartmentDto { Code = "DEP00098", Name = "Qualidade", IdFather = Oids.idDepartment };
            Assert.True(db.AddDepartmentDto(department));
            string path = TempFile("funcionarios_departamentos.txt");
            File.WriteAllLines(path, new[] { "RH9108  DEP00098", "RH0000  DEP00098", "RH9108  NOSUCH00" }, Latin1);

            var sap = new SAP(logic);
            Assert.Equal(1, sap.importDataTableEmployeesDepartment(sap.importFileEmployeesDepartment(path)));
            Assert.Equal(department.IdDepartment, db.GetEmployeeDto(employee.IdEmployees).IdDepartment);
        }

        /// <summary>
        /// Each sheet has a title row and one data row. The schedule's MinWorkHours is expected to
        /// be 9:00, the span from its 08:00 entry to its 17:00 exit.
        /// </summary>
        [Fact]
        public void SAP_SchedulesAndScalesSheetsAreImported()
        {
            string schedules = TempFile("horarios.xlsx");
            using (var workbook = new XLWorkbook())
            {
                var sheet = workbook.Worksheets.Add("Horarios");
                sheet.Cell(1, 1).Value = "Código"; sheet.Cell(1, 2).Value = "Nome"; sheet.Cell(1, 3).Value = "Entrada"; sheet.Cell(1, 4).Value = "Saída";
                sheet.Cell(2, 1).Value = "H99"; sheet.Cell(2, 2).Value = "Horário 99"; sheet.Cell(2, 3).Value = "08:00"; sheet.Cell(2, 4).Value = "17:00";
                workbook.SaveAs(schedules);
            }
            string scales = TempFile("escalas.xlsx");
            using (var workbook = new XLWorkbook())
            {
                var sheet = workbook.Worksheets.Add("Escalas");
                sheet.Cell(1, 1).Value = "Código"; sheet.Cell(1, 2).Value = "Nome";
                sheet.Cell(2, 1).Value = "ESC99"; sheet.Cell(2, 2).Value = "Escala 99";
                workbook.SaveAs(scales);
            }

            var sap = new SAP(logic);
            Assert.Equal(1, sap.importDataTableSchedules(sap.importFileSchedules(schedules)));
            Assert.Equal(1, sap.importDataTableScales(sap.importFileScales(scales)));

            var schedule = db.GetAllScheduleDto().Single(s => s.Code == "H99");
            Assert.Equal("Horário 99", schedule.Name);
            Assert.Equal(new TimeSpan(8, 0, 0), schedule.EntryHour.TimeOfDay);
            Assert.Equal(new TimeSpan(9, 0, 0), schedule.MinWorkHours.TimeOfDay);
            Assert.Equal("Escala 99", db.GetAllProfileDto().Single(p => p.Code == "ESC99").Name);
        }

        [Fact]
        public void SAP_EmployeesFileIsReadByItsFixedColumns()
        {
            // Column offsets: number 0 to 7, name 8 to 87, skipped 88 to 209, email 210 to 259,
            // skipped 260 to 491, superior's number 492 to 499. The padded fields are expected
            // back trimmed.
            string line = "00009109" + "Maria Importada".PadRight(80) + new string(' ', 122) + "maria@empresa.pt".PadRight(50) + new string(' ', 232) + "00009101";
            string path = TempFile("funcionarios.txt");
            File.WriteAllLines(path, new[] { line }, Latin1);

            // The page is created without running any constructor, so importFile must work without
            // page or request state.
            var page = (SAPImportEmployees)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(SAPImportEmployees));
            DataTable table = page.importFile(path);

            Assert.Equal("00009109", table.Rows[0]["number"]);
            Assert.Equal("Maria Importada", table.Rows[0]["name"]);
            Assert.Equal("maria@empresa.pt", table.Rows[0]["email"]);
            Assert.Equal("00009101", table.Rows[0]["numberSuperior"]);
        }

        /// <summary>
        /// The same table feeds both the text file and the workbook. Dates are written as
        /// dd-MM-yyyy and the extra-hours row comes before the absence row.
        /// </summary>
        [Fact]
        public void PowerGestAndCentralGestFilesHoldLateExtraHoursAndAbsences()
        {
            var employee = DatabaseFixture.AddEmployee(db, 9110, "Paula Gest", "RH9110");
            AddAbsence(employee, AddReason("D910", "Falta"), new DateTime(2024, 3, 11, 9, 0, 0), new DateTime(2024, 3, 11, 13, 0, 0), 4);
            AddExtraHours(employee, "HE910", new DateTime(2024, 3, 12), 2m);

            var logicImportExport = new LogicImportExport(logic);
            DataTable table = logicImportExport.GetData(employee.IdEmployees.ToString(), Start, End, true, true, true);
            string text = TempFile("PowerGest.txt");
            logicImportExport.GenerateFilePowerGest(text, table);
            string workbookPath = TempFile("CentralGest.xlsx");
            logicImportExport.GenerateFileCentralGest(workbookPath, table);

            // This file is read with ReadAllLines' default encoding rather than Latin1, which
            // works because these lines are plain ASCII.
            Assert.Equal(new[] { "RH9110;Paula Gest;12-03-2024;HE910;;2.00", "RH9110;Paula Gest;11-03-2024;D910;Falta;4.00" }, File.ReadAllLines(text));
            using (var workbook = new XLWorkbook(workbookPath))
            {
                var sheet = workbook.Worksheet(1);
                // Row 1 holds the column titles and row 2 the extra hours, so the absence's code
                // is read from row 3, column 4.
                Assert.Equal("code", sheet.Cell(1, 4).GetString());
                Assert.Equal("D910", sheet.Cell(3, 4).GetString());
            }
            // Only the kinds asked for.
            Assert.Single(logicImportExport.GetData(employee.IdEmployees.ToString(), Start, End, false, false, true).Rows.Cast<DataRow>());
        }

        [Fact]
        public void PrimaveraAndGiafFilesHoldTheRowsInTheirColumns()
        {
            var employee = DatabaseFixture.AddEmployee(db, 9111, "Gil Giaf", "RH9111");
            // The absence spans 2.5 hours but is stored with 2, and GIAF writes "2.00": the stored
            // hours are used, not the span.
            AddAbsence(employee, AddReason("D911", "Falta"), new DateTime(2024, 3, 13, 9, 0, 0), new DateTime(2024, 3, 13, 11, 30, 0), 2);
            var giaf = new GIAF(logic);
            DataTable table = giaf.GetAbsencesAndExtraHours(employee.IdEmployees.ToString(), Start, End);
            string path = TempFile("GIAF.txt");
            giaf.GenerateFileAbsencesAndExtraHours(path, table);
            Assert.Equal(new[] { "F;RH9111;13-03-2024;D911;2.00;1;0;0;0;0" }, File.ReadAllLines(path));

            // Primavera.generateFile takes a table of string columns built by hand. The DateTime
            // in the Data column comes out as dd-MM-yyyy.
            var primavera = new DataTable();
            foreach (var column in new[] { "HorasFaltas", "Funcionario", "Data", "Codigo", "Duracao", "Horas", "Subs.Alimentacao", "Subs.Turno", "ExcluiEstatisticas", "ExcluiProcessamento" })
                primavera.Columns.Add(column, typeof(string));
            primavera.Rows.Add("H", "RH9111", new DateTime(2024, 3, 14), "HE1", "1.50", "1", "0", "0", "0", "0");
            string primaveraPath = TempFile("Primavera.txt");
            new time.track.logic.Primavera().generateFile(primavera, primaveraPath, "", true);
            Assert.Equal(new[] { "H;RH9111;14-03-2024;HE1;1.50;1;0;0;0;0" }, File.ReadAllLines(primaveraPath));
        }
    }

    /// <summary>The export pages in the running portal: signed in as the administrator, they refuse as their code does, the export module not being licensed.</summary>
    [Collection("portal")]
    public class ExportPageTests
    {
        readonly PortalFixture portal;
        public ExportPageTests(PortalFixture portal) { this.portal = portal; }

        [Theory]
        [InlineData("ImportExport/SAPExportAbsences.aspx")]
        [InlineData("ImportExport/SAPImportDepartments.aspx")]
        [InlineData("ImportExport/PowerGest.aspx")]
        [InlineData("ImportExport/Primavera.aspx")]
        public void ExportPageRefusesWithoutTheExportModule(string url)
        {
            var browser = portal.SignedIn();
            browser.Get(url);

            // The resource lookup uses the thread's UI culture, so pt-PT is set before the
            // expected message is read. The text is JavaScript-encoded because the page emits it
            // inside a script.
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("pt-PT");
            Assert.Contains(HttpUtility.JavaScriptStringEncode(time.track.logic.Resources.Localization.Resx.ModuleNotPurchased), browser.Html);
            Assert.Contains("window.location", browser.Html);
        }
    }

    /// <summary>
    /// The export pages from behind the export module check. The page class in a request
    /// with the administrator's logic, the employee chosen in its selection tree and the period in
    /// its date editors; its consult button and then its create-file button, as a user presses
    /// them; the file it writes into the downloads folder holds the employee's records.
    /// </summary>
    [Collection("Database")]
    public class ExportPageFileTests
    {
        readonly DataLayerDtos db;
        readonly Logic logic;

        public ExportPageFileTests(DatabaseFixture fixture)
        {
            db = fixture.Database;
            // The signed-in logic supplies the user id that addMoviment records with each
            // clocking.
            logic = ImportFileTests.SignedInLogic();
        }

        /// <summary>
        /// One approved 4-hour absence on the 11th, 2 extra hours on the 12th and clockings at 8:00
        /// and 17:00 on the 12th, each code suffixed with the number. addMoviment returns "-1" on
        /// failure.
        /// </summary>
        EmployeeDto EmployeeWithRecords(int number)
        {
            var employee = new EmployeeDto { Number = number, Name = "Exp " + number, RhEmployeeNumber = "RH" + number };
            Assert.True(db.AddEmployeeDto(employee));
            var reason = new ReasonDto { Code = "S" + number, Name = "Falta", Description = "Falta" };
            Assert.True(db.AddReasonDto(reason));
            Assert.True(db.AddAbsenceDto(new AbsenceDto { IdEmployees = employee.IdEmployees, Reason = reason.IdReasons, StartDate = new DateTime(2024, 3, 11, 9, 0, 0), EndDate = new DateTime(2024, 3, 11, 13, 0, 0), DateOfProccess = new DateTime(2024, 3, 11), Hours = 4, Approved = true }));
            var type = new TypeExtraHourDto { Code = "H" + number, Description = "HE" };
            Assert.True(db.AddTypeExtraHourDto(type));
            Assert.True(db.AddExtraHourDto(new ExtraHourDto { IdEmployees = employee.IdEmployees, IdTypeExtraHours = type.IdTypeExtraHours, Date = new DateTime(2024, 3, 12), DateOfProccess = new DateTime(2024, 3, 12), Quantity = 2m }));
            // Clockings as the Excel import and the terminals record them.
            foreach (var date in new[] { new DateTime(2024, 3, 12, 8, 0, 0), new DateTime(2024, 3, 12, 17, 0, 0) })
                Assert.NotEqual("-1", logic.DbMethods.addMoviment(date, employee.IdEmployees.ToString(), "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", "1b427d1e-48e0-43b4-b960-30020af78eaa",
                    "", logic.EmployeeDetails.User.IdUsers.ToString(), "", "0", "", "", true, true, false, true, 0, true, ""));
            return employee;
        }

        /// <summary>Presses consult and create file on the export page for the employee and period; returns the page and the folder the file went to.</summary>
        System.Web.UI.Page Export(Type pageType, EmployeeDto employee, DateTime start, DateTime end, out string downloads, string into = null)
        {
            // Single means ImportFileTests must declare exactly one non-public static method named
            // NewPage. It is made generic over the page type and given the signed-in logic.
            var page = (System.Web.UI.Page)typeof(ImportFileTests).GetMethods(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).Single(m => m.Name == "NewPage").MakeGenericMethod(pageType).Invoke(null, new object[] { logic });
            // Passing a folder in lets a second export write next to the first. Otherwise each
            // export gets a fresh folder, so Assert.Single on its files holds.
            downloads = into ?? Path.Combine(Path.GetTempPath(), "timetrack-downloads-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(downloads);
            // The file is written under the session's TimeTrack DownloadsPath, so pointing it at
            // the test folder captures the file.
            var timeTrack = (TimeLogic.TimeTrack)page.Session["timeTrackLogic"];
            timeTrack.DownloadsPath = downloads;
            timeTrack.DownloadsUrl = "/Content/Public/Downloads/";

            ImportFileTests.SelectInTree(page, employee);
            var flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public;
            ((DevExpress.Web.ASPxDateEdit)pageType.GetField("ASPxDateEdit1", flags).GetValue(page)).Date = start;
            ((DevExpress.Web.ASPxDateEdit)pageType.GetField("ASPxDateEdit2", flags).GetValue(page)).Date = end;

            // The kind of records, as the view lists them (0 all, 1 extra hours, 2 absences): all.
            if (pageType.GetField("ASPxRadioButtonList1", flags)?.GetValue(page) is DevExpress.Web.ASPxRadioButtonList kinds)
            {
                // A page object built without its view has an empty list, so the three values are
                // added here before index 0 is chosen.
                foreach (var value in new[] { "0", "1", "2" }) kinds.Items.Add(value, value);
                kinds.SelectedIndex = 0;
            }
            // What Page_Load does on the first visit, after the module check: the result table.
            pageType.GetMethod("LoadInitialData", flags, null, Type.EmptyTypes, null).Invoke(page, null);
            // Consult first, to fill the result table; create-file then writes that table.
            ImportFileTests.Click(page, "ButtonImport_Click");
            ImportFileTests.Click(page, "ButtonCreate_Click");
            return page;
        }

        /// <summary>
        /// {0} is replaced by the employee's number. Each line picks one record the format must
        /// contain, for example CASO's "11/3/2024" with four decimals on the 4 hours.
        /// </summary>
        [Theory]
        [InlineData(typeof(Artsoft), "RH{0},20240312,20240312,H{0}")]
        [InlineData(typeof(CASO), "{0}|11/3/2024|S{0}|4.0000")]
        [InlineData(typeof(DynamicsNav), "RH{0};H{0};12032024;200;H")]
        [InlineData(typeof(MEDIDATA), "{0}|2024/03/11|S{0}|4.0|F")]
        [InlineData(typeof(Sicasal), "{0}20240312080000")]
        [InlineData(typeof(Sirhus), "A;S{0};{0};2024-03-11;4")]
        [InlineData(typeof(ExportMovementsCsv), "{0},")]
        public void ExportPageWritesTheEmployeesRecordsForThePeriod(Type pageType, string line)
        {
            // A random number from 50000 to 89999 keeps employee numbers and the codes built from
            // them apart between runs on the same database.
            int number = 50000 + new Random().Next(40000);
            var employee = EmployeeWithRecords(number);

            var page = Export(pageType, employee, new DateTime(2024, 3, 1), new DateTime(2024, 3, 31), out string downloads);

            Assert.Contains(System.Web.HttpUtility.JavaScriptStringEncode(time.track.logic.Resources.Localization.Resx.FileCreatedSuccess), ImportFileTests.Toast(page));
            // Exactly one file must be written, and its Latin1 text must contain the formatted
            // line.
            string file = Assert.Single(Directory.GetFiles(downloads));
            Assert.Contains(string.Format(line, number), File.ReadAllText(file, Latin1));
        }

        // InfosMulti's DATOS.M: a line a clocking, "@", the device's number as a letter (1 is A), "0", B1 entry or B2 exit,
        // "1", yyMMddHHmm, seven zeros, the company ("00" when empty) and the employee's number.
        [Fact]
        public void InfosMultiFileHoldsTheClockingsWithTheirDeviceAndType()
        {
            // The employee gets no RH number here, only a number used at the end of each line.
            int number = 50000 + new Random().Next(40000);
            var employee = new EmployeeDto { Number = number, Name = "Exp " + number };
            Assert.True(db.AddEmployeeDto(employee));
            // The device has Number 1, which becomes the letter A in each line.
            var device = new DeviceDto { Name = "Multi " + number, Number = 1, Enable = true, IsTimeDevice = true };
            Assert.True(db.AddDeviceDto(device));
            // The first type id is expected to produce B1 and the second B2. The 8:00 clocking on
            // the 12th becomes "2403120800" as yyMMddHHmm.
            foreach (var (date, type) in new[] { (new DateTime(2024, 3, 12, 8, 0, 0), "47dbbf47-5a16-4c7b-85eb-f85f88e83cce"), (new DateTime(2024, 3, 12, 17, 0, 0), "15fdeb65-f005-4af2-bce3-b65007b2044a") })
                Assert.NotEqual("-1", logic.DbMethods.addMoviment(date, employee.IdEmployees.ToString(), type, device.IdDevices.ToString(),
                    "", logic.EmployeeDetails.User.IdUsers.ToString(), "", "0", "", "", true, true, false, true, 0, true, ""));

            var page = Export(typeof(InfosMulti), employee, new DateTime(2024, 3, 1), new DateTime(2024, 3, 31), out string downloads);

            Assert.Contains(System.Web.HttpUtility.JavaScriptStringEncode(time.track.logic.Resources.Localization.Resx.FileCreatedSuccess), ImportFileTests.Toast(page));
            Assert.Equal(new[] { "@A0B112403120800000000000" + number, "@A0B212403121700000000000" + number }, File.ReadAllLines(Path.Combine(downloads, "DATOS.M")));
        }

        /// <summary>
        /// Both exports write into one folder, so two files means the second did not replace the
        /// first. One of them must contain a line that starts with the quoted first number.
        /// </summary>
        [Fact]
        public void MovementsCsvExportsMadeInOneMinuteKeepTheirOwnFiles()
        {
            int number = 50000 + new Random().Next(40000);
            var first = EmployeeWithRecords(number);
            var second = EmployeeWithRecords(number + 1);

            Export(typeof(ExportMovementsCsv), first, new DateTime(2024, 3, 1), new DateTime(2024, 3, 31), out string downloads);
            Export(typeof(ExportMovementsCsv), second, new DateTime(2024, 3, 1), new DateTime(2024, 3, 31), out _, downloads);

            var files = Directory.GetFiles(downloads);
            Assert.Equal(2, files.Length);
            Assert.Contains(files, f => File.ReadAllText(f, Latin1).Contains("\n\"" + number + ","));
        }

        [Fact]
        public void CezanneHRPageWritesTheEmployeesRowsFromTheFourthRow()
        {
            int number = 50000 + new Random().Next(40000);
            var employee = EmployeeWithRecords(number);

            var page = Export(typeof(CezanneHR), employee, new DateTime(2024, 3, 1), new DateTime(2024, 3, 31), out string downloads);

            Assert.Contains(System.Web.HttpUtility.JavaScriptStringEncode(time.track.logic.Resources.Localization.Resx.FileCreatedSuccess), ImportFileTests.Toast(page));
            // The first three rows are left for the template's header: A1 stays empty and the
            // employee's number is in row 4, column 1.
            using (var workbook = new XLWorkbook(Assert.Single(Directory.GetFiles(downloads))))
            {
                var sheet = workbook.Worksheet(1);
                Assert.Equal(number.ToString(), sheet.Cell(4, 1).GetString());
                Assert.True(sheet.Cell(1, 1).IsEmpty());
            }
        }

        /// <summary>
        /// January 2023 holds none of the employee's records, so the page shows its no-data message
        /// and writes no file.
        /// </summary>
        [Fact]
        public void ExportPageOfAPeriodWithNoDataGivesItsMessage()
        {
            var employee = EmployeeWithRecords(50000 + new Random().Next(40000));

            var page = Export(typeof(Sicasal), employee, new DateTime(2023, 1, 1), new DateTime(2023, 1, 31), out string downloads);

            Assert.Contains(System.Web.HttpUtility.JavaScriptStringEncode(time.track.logic.Resources.Localization.Resx.TheTableHasNoData), ImportFileTests.Toast(page));
            Assert.Empty(Directory.GetFiles(downloads));
        }

        static readonly Encoding Latin1 = Encoding.GetEncoding("iso-8859-1");
    }
}
