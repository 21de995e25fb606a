/*
 * Exercises import and export code without a browser: a camera connector against a local HTTP
 * camera server, a semicolon-separated employee-file reader, and import pages created outside
 * ASP.NET. ImportFileTests.NewPage makes a page object without running its constructor. It gives
 * the page a request, a session whose TimeTrack wraps a signed-in Logic, script managers and new
 * instances of its control fields. Tests then set file names or text boxes, invoke handlers by
 * reflection through Click, and read back the registered toast script through Toast.
 * ImportPageTests instead requests the real pages of a running portal. The database classes share
 * DatabaseFixture, so each test keys its rows by random numbers or Guids.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Web;
using System.Web.SessionState;
using ClosedXML.Excel;
using DevExpress.Web;
using DeviceConnections;
using log4net;
using log4net.Appender;
using log4net.Config;
using time.track.logic;
using time.track_portal.ImportExport;
using Xunit;

namespace TimeTrack.Tests
{
    /// <summary>
    /// The Safire camera's connector against its stand-in, and the GIAF employee file
    /// reader. The uMan pages are tried with the file imports, from behind the export module check.
    /// </summary>
    public class ImportTests
    {
        /// <summary>
        /// Binding port 0 makes the OS pick a free loopback port. The port is read from the bound
        /// endpoint and the listener stopped, so the caller can bind that number itself.
        /// </summary>
        internal static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// Attaches an in-memory appender to the log4net repository of DeviceConnection's assembly,
        /// so tests can search the messages the connector logs.
        /// </summary>
        static MemoryAppender CaptureConnectorLog()
        {
            var memory = new MemoryAppender();
            BasicConfigurator.Configure(LogManager.GetRepository(typeof(DeviceConnection).Assembly), memory);
            return memory;
        }

        static SafireConnector.SafireConnector NewConnector(int port, string login, string password)
        {
            return new SafireConnector.SafireConnector("dev-1", "Entrada", "Loja", "127.0.0.1", port, "127.0.0.1", 9000, "", "", true,
                login, password, false, false, false, false, false, false, 0, false, 0, 0, 0, false, false, 0, false);
        }

        /// <summary>
        /// Polls every 200 ms until the deadline, then checks once more, so a condition that turns
        /// true right at the end still counts. With 15 seconds that is about 75 polls plus the last
        /// check.
        /// </summary>
        static bool WaitFor(Func<bool> condition, int seconds)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (DateTime.Now < end)
            {
                if (condition()) return true;
                Thread.Sleep(200);
            }
            return condition();
        }

        [Fact]
        public void Safire_ConnectorSubscribesToTheCameraAndReadsEnterAndExitCounts()
        {
            var log = CaptureConnectorLog();
            // Two separate free ports are taken; only HttpPort is handed to the connector.
            using (var camera = new Safire.SafireCamera(FreePort(), FreePort(), "admin", "cam-pass"))
            {
                camera.Start();
                var connector = NewConnector(camera.HttpPort, "admin", "cam-pass");

                // A successful ConnectEthernet must also subscribe the camera, pointing its alarm
                // server at the address given in NewConnector.
                Assert.True(connector.ConnectEthernet());
                Assert.True(connector.Connected);
                Assert.True(camera.Subscribed);
                Assert.Equal("127.0.0.1:9000", camera.AlarmServer);

                Thread.Sleep(1000);
                camera.PersonEntered();
                camera.PersonEntered();
                camera.PersonExited();

                // Two entries and one exit must show up in one logged summary. Disconnect runs
                // before the assertion so the connector stops even when it fails, and the failure
                // message lists every captured log line.
                bool read = WaitFor(() => log.GetEvents().Any(e => e.RenderedMessage.Contains("Entradas: 2, Saídas: 1")), 15);
                connector.Disconnect();
                Assert.True(read, string.Join("\n", log.GetEvents().Select(e => e.RenderedMessage)));
                Assert.False(connector.Connected);
            }
        }

        [Fact]
        public void Safire_WrongPasswordDoesNotConnect()
        {
            using (var camera = new Safire.SafireCamera(FreePort(), FreePort(), "admin", "cam-pass"))
            {
                camera.Start();
                var connector = NewConnector(camera.HttpPort, "admin", "wrong");

                // With a wrong password, connecting fails and the camera records no subscription.
                Assert.False(connector.ConnectEthernet());
                Assert.False(connector.Connected);
                Assert.False(camera.Subscribed);
            }
        }

        [Fact]
        public void Safire_UnsupportedOperationRaisesNotLicensedError()
        {
            // Port 1 with no camera: neither call below reaches the network. Each raises
            // DeviceError once, so two calls give two errors, both tagged with the device id
            // "dev-1".
            var connector = NewConnector(1, "admin", "cam-pass");
            var errors = new List<DeviceConnErrorEventArgs>();
            connector.DeviceError += (s, e) => errors.Add(e);

            connector.Beep(100);
            DataTable users = connector.GetAllUserInfo(false, false, false);

            Assert.Equal(2, errors.Count);
            Assert.All(errors, e => Assert.Equal("Operação não licenciada para este equipamento", e.Message));
            Assert.Equal("dev-1", errors[0].IdDevice);
            Assert.Equal(0, users.Rows.Count);
            // Even when refused, GetAllUserInfo returns an empty table that still has its columns,
            // among them EnrollNumber.
            Assert.Contains("EnrollNumber", users.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
        }

        [Fact]
        public void GiafEmployeeFileIsReadAndAnIncoherentLineRefused()
        {
            // The header line is not a row, so three lines give two employees. An empty exit date
            // reads as 31 Dec 2100, and a filled one is kept. A line with only two fields makes
            // the reader throw.
            string file = Path.GetTempFileName();
            File.WriteAllLines(file, new[] { "Numero;Nome;Admissao;Saida", "12;Ana Silva;2020-03-01;", "13;Rui Costa;2021-06-15;2023-01-31" });
            DataTable employees = new GIAF(null).ImportFileEmployees(file);
            Assert.Equal(2, employees.Rows.Count);
            Assert.Equal(new DateTime(2100, 12, 31), employees.Rows[0]["exitDate"]);
            Assert.Equal(new DateTime(2023, 1, 31), employees.Rows[1]["exitDate"]);

            File.WriteAllLines(file, new[] { "14;Eva Sousa" });
            Assert.ThrowsAny<Exception>(() => new GIAF(null).ImportFileEmployees(file));
            File.Delete(file);
        }
    }

    /// <summary>
    /// The user-limit rule of the employee imports, tried from behind the export module check:
    /// the Sendys page with its file rows, on a database the test scripts create, signed in as
    /// nobody in particular (the check needs only the logic and the licence).
    /// </summary>
    [Collection("Database")]
    public class ImportLicenceLimitTests
    {
        [Fact]
        public void Sendys_ImportOverTheLicenceUserLimitIsRefused()
        {
            // The fresh Version and Licence give no licensed users. Licence replaces the fLicence
            // property's storage field by reflection, so the page's limit check sees UsersLimit 0.
            var logic = new Logic("", "", DatabaseFixture.ConnectionString, false, Path.GetTempPath(), "PT", "1.0.0.0", false);
            logic.Parameters.TimeTrackPermitions = new time.track.logic.Version();
            var page = ImportFileTests.NewPage<SendysImport>(logic);
            var timeTrack = (TimeLogic.TimeTrack)page.Session["timeTrackLogic"];
            typeof(TimeLogic.TimeTrack).GetField("<fLicence>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic)
                .SetValue(timeTrack, new time.track.framework.Licence());
            // The licence-server stand-in refuses: no user is licensed.
            Assert.Equal(0, timeTrack.fLicence.UsersLimit);

            // A Sendys file of one line, a new employee 9001, read by the page's consult as Page_Load's first visit prepares it.
            page.SendysImportFileName = Path.GetTempFileName();
            // Fields are read by position, so each PadRight keeps a field at its width:
            // 8+9+60+8+8+10+10+2+19 gives a 134-character line with the number 9001 and the name
            // in the 60-character field.
            File.WriteAllText(page.SendysImportFileName, "1   2024" + "9001".PadRight(9) + "Novo Funcionario".PadRight(60) + "10".PadRight(8) + "1".PadRight(8) + "2024-01-02" + new string(' ', 10) + "1 " + new string(' ', 19) + "\n");
            // LoadInitialData must run before Consult, as on the page's first load. Consult then
            // fills dtExcel7 with the one file row.
            typeof(SendysImport).GetMethod("LoadInitialData", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(page, null);
            ImportFileTests.Click(page, "ASPxButtonConsult_Click");
            Assert.Equal("Novo Funcionario", page.dtExcel7.Rows.Cast<DataRow>().Single()["NomeEmp"]);
            ImportFileTests.Click(page, "ButtonImport_Click");

            // The expected refusal is formatted with the version name and a limit of 0. It is
            // JavaScript-encoded because the toast carries it inside a script. Afterwards employee
            // 9001 must not exist, whether the lookup returns null or an empty table.
            string refusal = string.Format(time.track.logic.Resources.Localization.Resx.YouAreTryingToImportNewEmployeesThatExceedTheLicenseLimitEliminateTheseFileEmployeesOrContactTheSupplier, logic.Parameters.TimeTrackPermitions.AppVersionName, 0);
            Assert.Contains(HttpUtility.JavaScriptStringEncode(refusal), ImportFileTests.Toast(page));
            DataTable employee = logic.DbMethods.GetEmployeeFromNumber(9001, false, false);
            Assert.True(employee == null || employee.Rows.Count == 0);
        }

        [Fact]
        public void Sendys_ALineWithNoNumberDoesNotStopTheImport()
        {
            var logic = new Logic("", "", DatabaseFixture.ConnectionString, false, Path.GetTempPath(), "PT", "1.0.0.0", false);
            logic.Parameters.TimeTrackPermitions = new time.track.logic.Version();
            var page = ImportFileTests.NewPage<SendysImport>(logic);
            typeof(TimeLogic.TimeTrack).GetField("<fLicence>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic)
                .SetValue(page.Session["timeTrackLogic"], new time.track.framework.Licence());
            // A Sendys line whose number field is blank.
            page.SendysImportFileName = Path.GetTempFileName();
            // The 9-character number field is blank, and the 57 trailing spaces (8+8+10+10+2+19)
            // keep the line at the same 134 width as a full one. The consult reads the number as
            // an empty string.
            File.WriteAllText(page.SendysImportFileName, "1   2024" + new string(' ', 9) + "Sem Numero".PadRight(60) + new string(' ', 57) + "\n");
            typeof(SendysImport).GetMethod("LoadInitialData", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(page, null);
            ImportFileTests.Click(page, "ASPxButtonConsult_Click");
            Assert.Equal("", page.dtExcel7.Rows.Cast<DataRow>().Single()["NumEmp"]);
            // The import ends with its toast (its result or the licence's refusal), not an exception.
            ImportFileTests.Click(page, "ButtonImport_Click");
            // Only a toast is required here, because with no licensed users the import may end in
            // the refusal instead of a result.
            Assert.NotEmpty(ImportFileTests.Toast(page));
        }
    }

    /// <summary>
    /// The file imports, tried from behind the export module check: the page class in a
    /// request with the administrator's logic in its session and the controls its view would give
    /// it; the uploaded file is read by the page's own consult handler and imported by its import
    /// handler, on the test database.
    /// </summary>
    [Collection("Database")]
    public class ImportFileTests
    {
        /// <summary>
        /// xUnit creates a new instance for every test, so each test gets its own signed-in Logic
        /// on the shared database.
        /// </summary>
        readonly DataLayer.DataLayerDtos db;
        readonly Logic logic;

        public ImportFileTests(DatabaseFixture fixture)
        {
            db = fixture.Database;
            logic = SignedInLogic();
        }

        /// <summary>
        /// The project's logic on the test database (or the database given), signed in as the administrator as FormLogin signs in;
        /// with details, also the user's lists and menus that the sign-in loads next (LoadDetails).
        /// </summary>
        internal static Logic SignedInLogic(string connection = null, bool details = false)
        {
            // The site path ends in a slash and points into the site folder found under
            // PortalFixture.Root. Employee details are loaded for the admin user that the scripts
            // create. If that lookup fails, EmployeeDetails stays null and the assertion stops the
            // test here.
            var logic = new Logic("", "", connection ?? DatabaseFixture.ConnectionString, false, Path.Combine(PortalFixture.Root, "site") + "/", "PT", "1.0.0.0", false);
            // As TimeTrack.LoadParameters loads them at sign-in: the lookup tables, then the parameters.
            logic.Parameters.AllAuxTab = logic.DbMethods.getAllAuxTables("4a4ba34f-3395-4544-843c-db227dd9c1fb");
            logic.LoadParameters(Path.GetTempPath());
            logic.LoadEmployeeDetails("Portal", logic.Database.GetUserDto(login: "admin", password: "admin"));
            if (details) logic.LoadDetails(true);
            Assert.NotNull(logic.EmployeeDetails);
            return logic;
        }

        T NewPage<T>() where T : System.Web.UI.Page
        {
            return NewPage<T>(logic);
        }

        /// <summary>The page in a request whose session holds the given logic, with new controls in its control fields.</summary>
        internal static T NewPage<T>(Logic logic) where T : System.Web.UI.Page
        {
            // Precondition: the shared log must already be set up before any page code runs.
            Assert.NotNull(time.track.utils.Shared.Log);
            // The response writes into a StringWriter. The session is an in-process container with
            // a 20-minute timeout, attached to the context so page.Session resolves to it.
            var context = new HttpContext(new HttpRequest("page.aspx", "http://127.0.0.1/ImportExport/page.aspx", ""), new HttpResponse(new StringWriter()));
            SessionStateUtility.AddHttpSessionStateToContext(context, new HttpSessionStateContainer("test", new SessionStateItemCollection(),
                new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
            // GetUninitializedObject skips the page constructor and field initialisers, so
            // everything the handlers use is set by hand. That means the Page self-reference, the
            // one private ClientScriptManager field (built through its non-public constructor) and
            // a ScriptManager registered as current through its non-public static SetCurrent.
            var page = (T)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(T));
            HttpContext.Current = context;
            page.Page = page;
            typeof(System.Web.UI.Page).GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Single(f => f.FieldType == typeof(System.Web.UI.ClientScriptManager))
                .SetValue(page, Activator.CreateInstance(typeof(System.Web.UI.ClientScriptManager), BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { page }, null));
            Type scriptManager = Type.GetType("System.Web.UI.ScriptManager, System.Web.Extensions, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35", true);
            scriptManager.GetMethod("SetCurrent", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { page, Activator.CreateInstance(scriptManager) });
            // TimeTrack is also created uninitialised, with only Logic set. It is stored under
            // "timeTrackLogic", the key the licence tests read it back from.
            var timeTrack = (TimeLogic.TimeTrack)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(TimeLogic.TimeTrack));
            timeTrack.Logic = logic;
            page.Session["timeTrackLogic"] = timeTrack;
            // Only fields the page type itself declares, and whose types are concrete Controls,
            // get new instances, as its view's markup would give them. Inherited fields and
            // non-control fields keep their defaults.
            foreach (var field in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (typeof(System.Web.UI.Control).IsAssignableFrom(field.FieldType) && !field.FieldType.IsAbstract)
                    field.SetValue(page, Activator.CreateInstance(field.FieldType));
            return page;
        }

        /// <summary>A field of the page: a control its view declares.</summary>
        internal static T Field<T>(object page, string name) => (T)page.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(page);

        /// <summary>Calls a method of the page, throwing what it throws.</summary>
        internal static object Call(object page, string method, params object[] args)
        {
            // Handlers are looked up by name, public or not. A TargetInvocationException is
            // unwrapped and its inner exception rethrown with its original stack, so tests see the
            // handler's own exception type.
            try
            {
                return page.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(page, args);
            }
            catch (TargetInvocationException ex)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                throw;
            }
        }

        /// <summary>
        /// The page is passed as sender with EventArgs.Empty, matching the usual event-handler
        /// signature.
        /// </summary>
        internal static void Click(object page, string handler) => Call(page, handler, page, EventArgs.Empty);

        /// <summary>The scripts the page registered to run at start-up: the toast of ShowAlertBox.</summary>
        internal static string Toast(System.Web.UI.Page page)
        {
            // The page must have registered the "SweetAlertToast" script. Every startup script is
            // then collected by walking ClientScriptManager's private startupScriptBlocks list
            // through each entry's Next field, so the result can hold more than that one script.
            Assert.True(page.ClientScript.IsStartupScriptRegistered(page.GetType(), "SweetAlertToast"));
            var scripts = new List<string>();
            for (object entry = typeof(System.Web.UI.ClientScriptManager).GetField("startupScriptBlocks", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(page.ClientScript);
                entry != null; entry = entry.GetType().GetField("Next").GetValue(entry))
                scripts.Add((string)entry.GetType().GetField("Script").GetValue(entry));
            return string.Join("\n", scripts);
        }

        static string Workbook(string sheetName, params object[][] rows)
        {
            // Each workbook gets a unique temp file name. Cells are 1-based, so rows[0] becomes
            // the header row. FromObject keeps numbers as numbers and strings as text, so employee
            // numbers are numeric while date-times stay as text.
            string file = Path.Combine(Path.GetTempPath(), "import-" + Guid.NewGuid().ToString("N") + ".xlsx");
            using (var workbook = new XLWorkbook())
            {
                var sheet = workbook.AddWorksheet(sheetName);
                for (int r = 0; r < rows.Length; r++)
                    for (int c = 0; c < rows[r].Length; c++)
                        sheet.Cell(r + 1, c + 1).Value = XLCellValue.FromObject(rows[r][c]);
                workbook.SaveAs(file);
            }
            return file;
        }

        /// <summary>
        /// A template that only adds the given control to its container, so the selection tree's
        /// dropdown yields the prepared tree list when it is instantiated.
        /// </summary>
        class TreeTemplate : System.Web.UI.ITemplate
        {
            public System.Web.UI.Control Tree;
            public void InstantiateIn(System.Web.UI.Control container) { container.Controls.Add(Tree); }
        }

        /// <summary>The page's selection tree (where it has one) holding the employees, all of them ticked, as a user ticks them.</summary>
        internal static void SelectInTree(System.Web.UI.Page page, params time.track.logic.Dtos.EmployeeDto[] employees)
        {
            // Builds a flat tree (Id and FatherId keys) with one employee-type node per employee,
            // carrying number, name and RH number, and ticks every node. The SelectionTree is
            // created uninitialised with only its ddNodes dropdown set, and it is placed on the
            // page only when the page has a SelectionTree field.
            var tree = new DevExpress.Web.ASPxTreeList.ASPxTreeList { ID = "TreeDeps", KeyFieldName = "Id", ParentFieldName = "FatherId" };
            tree.DataSource = employees.Select(e => new time.track.logic.Dtos.TreeDto { Id = e.IdEmployees, Number = e.Number.ToString(), Name = e.Name, Type = time.track.utils.Enums.TreeChildType.Employee, RhNumber = e.RhEmployeeNumber }).ToList();
            tree.DataBind();
            foreach (DevExpress.Web.ASPxTreeList.TreeListNode node in tree.Nodes)
                node.Selected = true;
            var selectionTree = (SelectionTree)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(SelectionTree));
            typeof(SelectionTree).GetField("ddNodes", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(selectionTree, new ASPxDropDownEdit { DropDownWindowTemplate = new TreeTemplate { Tree = tree } });
            page.GetType().GetField("SelectionTree", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)?.SetValue(page, selectionTree);
        }

        /// <summary>The uMan page with the service's address, login "portal" and the password in its boxes.</summary>
        static T UManPage<T>(Logic logic, string url, string password) where T : System.Web.UI.Page
        {
            // As the log (NewPage), ServicePointManager reads the configuration on first use, which Mono can't once a request without a host is current.
            HttpContext.Current = null;
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(System.Net.ServicePointManager).TypeHandle);
            var page = NewPage<T>(logic);
            // Each tuple pairs a text-box field with its text. The login is always "portal", the
            // account the test services are created with.
            foreach (var box in new[] { ("ASPxTextBoxWS", url), ("ASPxTextBoxLogin", "portal"), ("ASPxTextBoxPassword", password) })
                ((ASPxTextBox)typeof(T).GetField(box.Item1, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(page)).Text = box.Item2;
            return page;
        }

        [Fact]
        public void UMan_EmployeesArePulledFromTheStandIn()
        {
            // Next(9999) gives 0 to 9998, so numbers fall in 60000 to 69998 and are unlikely to
            // collide with earlier runs on the shared database.
            int number = 60000 + new Random().Next(9999);
            using (var uman = new uMan.UManService(ImportTests.FreePort(), "portal", "secret"))
            {
                // The second employee gets a real exit date (31 Jan 2023), while the first gets 1
                // Jan 1900. The import is expected to enable the first and disable the second.
                uman.AddEmployee(number.ToString(), "Ana Silva", "U" + number, "Produção", new DateTime(2020, 3, 1), new DateTime(1900, 1, 1), "C1");
                uman.AddEmployee((number + 1).ToString(), "Rui Costa", "U" + number, "Produção", new DateTime(2021, 6, 15), new DateTime(2023, 1, 31), "C1");
                uman.Start();

                var page = UManPage<uManWSImportEmployees>(logic, uman.Url, "secret");
                // Import fetches the service's employees, and Create writes them, ending in the
                // completion toast.
                Click(page, "ButtonImport_Click");
                Click(page, "ButtonCreate_Click");
                Assert.Contains(HttpUtility.JavaScriptStringEncode(time.track.logic.Resources.Localization.Resx.ProcessImportCompleted), Toast(page));
            }

            DataRow ana = logic.DbMethods.GetEmployeeFromNumber(number, false, false).Rows.Cast<DataRow>().Single();
            // Convert.ToInt32 lets the enable column compare as 1 or 0 whether it holds a bool or
            // a number.
            Assert.Equal(new object[] { "Ana Silva", "Produção", 1 }, new[] { ana["name"], ana["department"], Convert.ToInt32(ana["enable"]) });
            // Rui left in 2023: imported as disabled.
            DataRow rui = logic.DbMethods.GetEmployeeFromNumber(number + 1, false, false).Rows.Cast<DataRow>().Single();
            Assert.Equal(new object[] { "Rui Costa", 0 }, new[] { rui["name"], Convert.ToInt32(rui["enable"]) });
        }

        /// <summary>The uMan export page for an employee's two clockings of 2 May 2024: the employee chosen in its tree, Consult, then Export with the password.</summary>
        uManWSExportMovements ExportClockings(string url, string password, out string rhNumber)
        {
            // The employee's RH number and company "C1" are what the export must send. addMoviment
            // returning "-1" counts as failure, so each of the two clockings, at 08:58 and 17:03,
            // must be stored.
            int number = 60000 + new Random().Next(9999);
            var employee = new time.track.logic.Dtos.EmployeeDto { Number = number, Name = "uMan " + number, RhEmployeeNumber = rhNumber = "RH" + number, CompanyNumber = "C1" };
            Assert.True(db.AddEmployeeDto(employee));
            foreach (var date in new[] { new DateTime(2024, 5, 2, 8, 58, 0), new DateTime(2024, 5, 2, 17, 3, 0) })
                Assert.NotEqual("-1", logic.DbMethods.addMoviment(date, employee.IdEmployees.ToString(), "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", "1b427d1e-48e0-43b4-b960-30020af78eaa",
                    "", logic.EmployeeDetails.User.IdUsers.ToString(), "", "0", "", "", true, true, false, true, 0, true, ""));

            var page = UManPage<uManWSExportMovements>(logic, url, password);
            SelectInTree(page, employee);
            // Both date edits are set to 2 May 2024, so the consult covers exactly the day of the
            // two clockings.
            foreach (var edit in new[] { "ASPxDateEdit1", "ASPxDateEdit2" })
                ((ASPxDateEdit)typeof(uManWSExportMovements).GetField(edit, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(page)).Date = new DateTime(2024, 5, 2);
            Click(page, "ButtonImport_Click");
            Click(page, "ButtonCreate_Click");
            return page;
        }

        [Fact]
        public void UMan_ClockingsArePushedToTheStandIn()
        {
            using (var uman = new uMan.UManService(ImportTests.FreePort(), "portal", "secret"))
            {
                uman.Start();
                var page = ExportClockings(uman.Url, "secret", out string rhNumber);

                Assert.Contains(HttpUtility.JavaScriptStringEncode(time.track.logic.Resources.Localization.Resx.ProcessImportCompleted), Toast(page));
                var received = uman.Movements;
                // The service must receive both clockings in order, each keyed by the employee's
                // RH number, with the exact timestamps and the company "C1".
                Assert.Equal(new[] { rhNumber, rhNumber }, received.Select(m => (string)m["EmployeeId"]).ToArray());
                Assert.Equal(new[] { new DateTime(2024, 5, 2, 8, 58, 0), new DateTime(2024, 5, 2, 17, 3, 0) }, received.Select(m => (DateTime)m["Timestamp"]).ToArray());
                Assert.Equal("C1", (string)received[0]["EmployeeCompany"]);
            }
        }

        [Fact]
        public void UMan_WrongPasswordIsRefusedByTheService()
        {
            using (var uman = new uMan.UManService(ImportTests.FreePort(), "portal", "secret"))
            {
                uman.Start();
                var page = ExportClockings(uman.Url, "wrong", out _);

                // The service answers 401 to the wrong password, the page reports it in its toast,
                // and no movement is stored.
                Assert.Contains("Erro ao enviar movimentos: uMan POST movements: 401", Toast(page));
                Assert.Empty(uman.Movements);
            }
        }

        [Fact]
        public void ExcelClockingsAreImportedAndSeenInTheMovements()
        {
            // Number range 70000 to 79998, apart from the export tests' range. The name carries a
            // Guid so the employee is new on every run.
            int number = 70000 + new Random().Next(9999);
            var employee = new time.track.logic.Dtos.EmployeeDto { Number = number, Name = "Excel " + Guid.NewGuid().ToString("N") };
            Assert.True(db.AddEmployeeDto(employee));
            string file = Workbook("Movimentos",
                new object[] { "Código da tarefa", "Nº Funcionário", "Data - Hora", "Entrada/Saída" },
                new object[] { "0", number, "2024-05-02 08:58", "0" },
                new object[] { "0", number, "2024-05-02 17:03", "1" });

            var page = NewPage<IntegrationMovementsExcel>();
            page.IntegrationMovementsExcelFileName = file;
            Click(page, "ASPxButtonConsult_Click");
            // The consult table holds three rows for two clockings: the header row is read in as
            // well.
            Assert.Equal(3, page.dtExcel.Rows.Count);
            Click(page, "ButtonImport_Click");

            Assert.Contains(HttpUtility.JavaScriptStringEncode(time.track.logic.Resources.Localization.Resx.ProcessImportCompleted), Toast(page));
            // The query spans the whole of 2 May, and the dates are sorted before comparing, so
            // the order movements come back in does not matter.
            DataTable movements = logic.DbMethods.GetAllEmployeesMovements(employee.IdEmployees.ToString(), new DateTime(2024, 5, 2), new DateTime(2024, 5, 2, 23, 59, 59));
            Assert.Equal(new[] { new DateTime(2024, 5, 2, 8, 58, 0), new DateTime(2024, 5, 2, 17, 3, 0) },
                movements.Rows.Cast<DataRow>().Select(r => Convert.ToDateTime(r["date"])).OrderBy(d => d).ToArray());
        }

        [Fact]
        public void ExcelClockingsOfAnUnknownEmployeeAreReportedByRow()
        {
            // The employee number 999999 is one no test creates.
            string file = Workbook("Movimentos",
                new object[] { "Código da tarefa", "Nº Funcionário", "Data - Hora", "Entrada/Saída" },
                new object[] { "0", 999999, "2024-05-02 08:58", "0" });
            var page = NewPage<IntegrationMovementsExcel>();
            page.IntegrationMovementsExcelFileName = file;
            Click(page, "ASPxButtonConsult_Click");
            Click(page, "ButtonImport_Click");
            // One toast a page: the summary that errors were found comes first and stays.
            Assert.Contains(HttpUtility.JavaScriptStringEncode("Processo concluído, no entanto foram encontrados os seguintes erros"), Toast(page));
            // The import does not throw: it ends with the summary message and an 'info' toast.
            Assert.Contains("'info'", Toast(page));
        }

        [Fact]
        public void ExcelReasonsAreImported()
        {
            // The code is "X" plus 6 hex characters, so Assert.Single finds exactly the reason
            // this run imported.
            string code = "X" + Guid.NewGuid().ToString("N").Substring(0, 6);
            string file = Workbook("Motivos",
                new object[] { "Código", "Nome", "Descrição", "Abreviatura" },
                new object[] { code, "Formação externa", "Formação fora da empresa", "FE" });

            var page = NewPage<IntegrationExcelReasons>();
            page.IntegrationExcelReasonsFileName = file;
            Click(page, "ASPxButtonConsult_Click");
            Click(page, "ButtonImport_Click");

            Assert.Contains(HttpUtility.JavaScriptStringEncode(time.track.logic.Resources.Localization.Resx.ProcessImportCompleted), Toast(page));
            var reason = Assert.Single(db.GetAllReasonDto().Where(r => r.Code == code));
            Assert.Equal("Formação externa", reason.Name);
            Assert.Equal("Formação fora da empresa", reason.Description);
            Assert.Equal("FE", reason.Abbreviation);
        }

        [Fact]
        public void TsrDailyPlansXmlIsImportedAsSchedules()
        {
            string name = "TSR" + Guid.NewGuid().ToString("N").Substring(0, 6);
            string file = Path.Combine(Path.GetTempPath(), "tsr-" + Guid.NewGuid().ToString("N") + ".xml");
            File.WriteAllText(file, "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<dataroot>\n  <Chorários>\n    <CódigoSectTurno>" + name + "</CódigoSectTurno>\n" +
                "    <Expr1>1899-12-30T08:00:00</Expr1>\n    <Expr2>1899-12-30T09:00:00</Expr2>\n    <Expr3>1899-12-30T17:00:00</Expr3>\n    <Expr4>1899-12-30T00:00:00</Expr4>\n  </Chorários>\n</dataroot>\n");

            var page = NewPage<TSRImport>();
            // The uninitialised page has no dtExcel5, so the table is built with the columns the
            // consult fills: id, name and h1 to h4.
            page.dtExcel5 = new DataTable();
            page.dtExcel5.Columns.Add("id", typeof(int));
            page.dtExcel5.Columns.Add("name", typeof(string));
            foreach (var column in new[] { "h1", "h2", "h3", "h4" })
                page.dtExcel5.Columns.Add(column, typeof(DateTime));
            page.TSRImportFileName1 = file;
            Click(page, "ASPxButtonConsult1_Click");
            // The file has one schedule element, so the consult yields a single row named after
            // its sector-shift code.
            Assert.Equal(name, Assert.Single(page.dtExcel5.Rows.Cast<DataRow>())["name"]);
            Click(page, "ButtonImport_Click");

            Assert.Contains(HttpUtility.JavaScriptStringEncode(time.track.logic.Resources.Localization.Resx.DataAddedSuccessfully), Toast(page));
            DataTable schedule = logic.DbMethods.GetScheduleByName(name);
            Assert.Equal(1, schedule.Rows.Count);
        }

        [Fact]
        public void SapEmployeesFileImportAddsTheEmployees()
        {
            // The number is 80000000 plus 0 to 998998, always 8 digits. The line is fixed-width:
            // the number, the name padded to 80, 122 spaces and an e-mail field of 50, written in
            // ISO-8859-1.
            string number = (80000000 + new Random().Next(999999)).ToString();
            string name = "Sap " + Guid.NewGuid().ToString("N").Substring(0, 10);
            string file = Path.Combine(Path.GetTempPath(), "sap-" + Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllLines(file, new[] { number + name.PadRight(80) + new string(' ', 122) + "sap@empresa.pt".PadRight(50) }, System.Text.Encoding.GetEncoding("iso-8859-1"));

            var page = NewPage<SAPImportEmployees>();
            // This page's file is parsed by calling importFile directly rather than through a
            // consult handler.
            page.dtExcel10 = page.importFile(file);
            Click(page, "ButtonImport_Click");

            Assert.Contains("'success'", Toast(page));
            DataTable employee = logic.DbMethods.GetEmployeeFromNumber(Convert.ToInt32(number), false, false);
            Assert.Equal(name, Assert.Single(employee.Rows.Cast<DataRow>())["name"]);
        }
    }

    /// <summary>The import and web-service pages in the running portal: signed in as the administrator, they refuse as their code does, the export module not being licensed.</summary>
    [Collection("portal")]
    public class ImportPageTests
    {
        /// <summary>
        /// These tests sign in through a browser session against the running portal. Since the
        /// export module is not licensed, every page must answer with the refusal and a redirect
        /// script.
        /// </summary>
        readonly PortalFixture portal;
        public ImportPageTests(PortalFixture portal) { this.portal = portal; }

        [Theory]
        [InlineData("ImportExport/IntegrationMovementsExcel.aspx")]
        [InlineData("ImportExport/IntegrationExcelReasons.aspx")]
        [InlineData("ImportExport/TSRImport.aspx")]
        [InlineData("ImportExport/SendysImport.aspx")]
        [InlineData("ImportExport/uManWSImportEmployees.aspx")]
        [InlineData("ImportExport/uManWSExportMovements.aspx")]
        public void ImportPageRefusesWithoutTheExportModule(string url)
        {
            var browser = new Browser(portal.BaseUrl);
            portal.SignIn(browser);
            browser.Get(url);

            // The test thread's UI culture is set to pt-PT so the resource string resolves in the
            // same language as the page it is compared with. It is JavaScript-encoded because the
            // page emits it inside a script.
            System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("pt-PT");
            Assert.Contains(HttpUtility.JavaScriptStringEncode(time.track.logic.Resources.Localization.Resx.ModuleNotPurchased), browser.Html);
            Assert.Contains("window.location", browser.Html);
        }
    }
}
