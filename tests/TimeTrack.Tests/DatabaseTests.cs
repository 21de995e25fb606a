/*
 * Builds one database for a test collection and checks the data layer against it. DatabaseFixture
 * drops any database of the configured name and finds the folder that holds site/Scripts by
 * walking up from the test binaries. It then creates the database, runs script sets 0, 1, 2 and 4,
 * stamps version 1.2.3 and opens a DataLayerDtos on the result. xUnit builds the fixture once for
 * every class marked [Collection("Database")], so all those tests share the same rows. The tests
 * therefore use new Guids or random numbers, and they check only the rows they added, never table
 * totals.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DataLayer;
using DataLayer.Repositories;
using time.track.logic;
using time.track.logic.Dtos;
using Xunit;

namespace TimeTrack.Tests
{
    /// <summary>
    /// A fresh database made as FormDatabase makes it (CreateDatabase, then script sets 0, 1, 2
    /// and 4), on PostgreSQL through the SQL Server stand-in that App.config registers.
    /// </summary>
    public class DatabaseFixture
    {
        public const string Server = "Data Source=localhost;User ID=postgres;Password=postgres";
        /// <summary>
        /// The environment variable TIMETRACK_TEST_DB overrides the default name. ConnectionString
        /// adds an Initial Catalog, while Server alone connects with no database selected, which is
        /// what dropping and creating need.
        /// </summary>
        public static readonly string Name = Environment.GetEnvironmentVariable("TIMETRACK_TEST_DB") ?? "timetrack_tests";
        public static readonly string ConnectionString = Server + ";Initial Catalog=" + Name;

        public DataLayerDtos Database { get; }

        public DatabaseFixture()
        {
            // This uses the catalog-less server string because the target database is about to be
            // dropped. IF EXISTS lets the first run on an empty server go through, and later runs
            // start from a clean database.
            using (var connection = GenericRepository.OpenConnection(Server))
            using (var command = connection.CreateCommand())
            {
                command.CommandText = "DROP DATABASE IF EXISTS [" + Name + "]";
                command.ExecuteNonQuery();
            }

            // Each pass goes up one directory. The trailing separator is trimmed first, otherwise
            // GetDirectoryName would return the same folder. If no ancestor holds site/Scripts,
            // GetDirectoryName ends at null and Path.Combine throws.
            string site = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(site, "site", "Scripts")))
                site = Path.GetDirectoryName(site.TrimEnd(Path.DirectorySeparatorChar));
            site = Path.Combine(site, "site");

            // The order is create, then scripts, then version stamp. CreateDatabase must return 0
            // and each script set a non-negative count, and the set number goes into the message
            // so a failure names its set.
            Assert.Equal(0, UtilsDatabase.CreateDatabase(Server, Name));
            foreach (int set in new[] { 0, 1, 2, 4 })
                Assert.True(UtilsDatabase.RunScripts(ConnectionString, set, site, "PT", Name) >= 0, "script set " + set);
            // The version is stamped after the scripts, so FreshDatabase_ExistsWithItsVersion
            // reads exactly "1.2.3" back.
            UtilsDatabase.UpdateDatabaseVersion(ConnectionString, "1.2.3");

            Database = new DataLayerDtos(ConnectionString, "");
        }

        /// <summary>An employee of that number and name (and RH number, if given), made by the data layer on the database.</summary>
        internal static EmployeeDto AddEmployee(DataLayerDtos db, int number, string name, string rhEmployeeNumber = "")
        {
            var employee = new EmployeeDto { Number = number, Name = name, RhEmployeeNumber = rhEmployeeNumber };
            Assert.True(db.AddEmployeeDto(employee));
            return employee;
        }
    }

    /// <summary>
    /// Binds the name "Database" to DatabaseFixture. Classes in other files that carry the same
    /// collection name share this one instance and do not run in parallel with each other.
    /// </summary>
    [CollectionDefinition("Database")]
    public class DatabaseCollection : ICollectionFixture<DatabaseFixture>
    {
    }

    [Collection("Database")]
    public class DatabaseTests
    {
        private readonly DataLayerDtos db;

        public DatabaseTests(DatabaseFixture fixture)
        {
            db = fixture.Database;
        }

        [Fact]
        public void FreshDatabase_ExistsWithItsVersion()
        {
            // Covers the server reachability check, the existence check both ways (the created
            // database and a name never created), and the version the fixture stamped.
            Assert.True(UtilsDatabase.TestSqlConnection(DatabaseFixture.Server));
            Assert.True(UtilsDatabase.CheckDatabaseExists(DatabaseFixture.Server, DatabaseFixture.Name));
            Assert.False(UtilsDatabase.CheckDatabaseExists(DatabaseFixture.Server, "timetrack_no_such_database"));
            Assert.Equal("1.2.3", UtilsDatabase.GetDatabaseVersion(DatabaseFixture.ConnectionString));
        }

        [Fact]
        public void GenericRepository_InsertGetGetAllUpdateDelete()
        {
            // Two rows are needed to test the onlyEnable filter: one enabled row with times and
            // one disabled row with none.
            var enabled = new AccessScheduleDto { Name = "Manhã", Code = "M", Enable = true, Start = new DateTime(2024, 1, 1, 8, 0, 0), Stop = new DateTime(2024, 1, 1, 12, 0, 0) };
            var disabled = new AccessScheduleDto { Name = "Noite", Code = "N", Enable = false };
            Assert.True(db.AddAccessScheduleDto(enabled));
            Assert.True(db.AddAccessScheduleDto(disabled));

            var read = db.GetAccessScheduleDto(enabled.IdAccessSchedules);
            Assert.Equal("Manhã", read.Name);
            Assert.True(read.Enable);
            Assert.Equal(new DateTime(2024, 1, 1, 8, 0, 0), read.Start);

            var onlyEnabled = db.GetAllAccessScheduleDto(onlyEnable: true).Select(x => x.IdAccessSchedules).ToList();
            Assert.Contains(enabled.IdAccessSchedules, onlyEnabled);
            Assert.DoesNotContain(disabled.IdAccessSchedules, onlyEnabled);

            read.Name = "Manhã cedo";
            Assert.True(db.UpdateAccessScheduleDto(read));
            Assert.Equal("Manhã cedo", db.GetAccessScheduleDto(enabled.IdAccessSchedules).Name);

            // Deletion is soft: the row can still be read by id with DeletedAt set, but GetAll
            // leaves it out.
            Assert.True(db.DeleteAccessScheduleDto(enabled.IdAccessSchedules));
            Assert.NotNull(db.GetAccessScheduleDto(enabled.IdAccessSchedules).DeletedAt);
            Assert.DoesNotContain(enabled.IdAccessSchedules, db.GetAllAccessScheduleDto().Select(x => x.IdAccessSchedules));

            // Exactly three audit entries, in this order, are expected for the record: each write
            // logs once and the reads log nothing.
            var audit = db.GetAuditLogDto().Where(a => a.RecordId == enabled.IdAccessSchedules.ToString()).Select(a => a.Action).ToList();
            Assert.Equal(new[] { "Insert", "Update", "Delete" }, audit);
        }

        [Fact]
        public void GetUserDto_ChecksThePassword()
        {
            // The admin/admin account and its Oids.idUsers id come from the scripts the fixture
            // ran. A wrong password yields null, not an exception.
            Assert.Equal(Oids.idUsers, db.GetUserDto(login: "admin", password: "admin").IdUsers);
            Assert.Null(db.GetUserDto(login: "admin", password: "wrong"));
        }

        // Given SQL, one query per T-SQL idiom the stand-in rewrites.

        [Fact]
        public void SetDateFormat_RoleOfTheAdministrator()
        {
            Assert.True(db.GetRoleByUserDto(Oids.idUsers).IsAdmin);
        }

        [Fact]
        public void UpdateFrom_DeletesTheFunctionsOfARole()
        {
            // The second row, under another role, proves that the delete is limited to the role it
            // is given.
            var idRoles = Guid.NewGuid();
            var other = new FunctionRoleDto { IdRoles = Guid.NewGuid(), IdFunctions = Guid.NewGuid() };
            Assert.True(db.AddFunctionRoleDto(new FunctionRoleDto { IdRoles = idRoles, IdFunctions = Guid.NewGuid() }));
            Assert.True(db.AddFunctionRoleDto(other));

            Assert.True(db.DeleteFunctionRoleDtoByRole(idRoles));

            var left = db.GetAllFunctionRoleDto();
            Assert.DoesNotContain(left, x => x.IdRoles == idRoles);
            Assert.Contains(left, x => x.IdFunctionsRoles == other.IdFunctionsRoles);
        }

        [Fact]
        public void OuterApplyTop1_EmployeeWithTheCurrentProfile()
        {
            // The profile runs from yesterday to tomorrow, so DateTime.Now falls inside it and it
            // is the current profile.
            var employee = new EmployeeDto { Name = "Ana", Number = 7, IdDepartment = Oids.idDepartment, City = Oids.idCity, Enable = true, TypeOfApproval = 0 };
            Assert.True(db.AddEmployeeDto(employee));
            var profile = new EmployeeProfileDto { IdEmployee = employee.IdEmployees, IdProfile = Oids.idProfile, DataInit = DateTime.Now.AddDays(-1), DataEnd = DateTime.Now.AddDays(1) };
            Assert.True(db.AddEmployeeProfileDto(profile));

            // Oids.idEmployee is passed as the last argument, and the result leaves that employee
            // out, as the final assertion checks.
            var list = db.GetEmployeeListDtoByUser(Oids.idUsers, true, false, Oids.idEmployee);

            var ana = list.Single(x => x.IdEmployees == employee.IdEmployees);
            Assert.Equal(Oids.idProfile, ana.Profile.IdProfile);
            Assert.DoesNotContain(list, x => x.IdEmployees == Oids.idEmployee);
        }

        [Fact]
        public void OffsetFetchIsNullAndStringConcat_ChatConversations()
        {
            // The message comes from the other employee, so for the first employee the
            // conversation has one unread message.
            var me = new EmployeeDto { Name = "Rui", Number = 8, IdDepartment = Oids.idDepartment, City = Oids.idCity, Enable = true };
            var other = new EmployeeDto { Name = "Eva", Number = 9, IdDepartment = Oids.idDepartment, City = Oids.idCity, Enable = true };
            Assert.True(db.AddEmployeeDto(me) && db.AddEmployeeDto(other));
            var idConversation = db.CreateGroupConversation("Projeto Norte", me.IdEmployees, new List<Guid> { me.IdEmployees, other.IdEmployees });
            Assert.True(db.AddChatMessageDto(new ChatMessageDto { IdChatConversations = idConversation, IdEmployeeWhoSent = other.IdEmployees, Content = "olá", SendDate = DateTime.Now }));

            // ISNULL, OUTER APPLY with TOP 1, OFFSET @Skip ROWS FETCH NEXT @Take ROWS ONLY
            var page = db.GetChatConversationsByEmployeePaginated(me.IdEmployees, 0, 10);
            var item = page.Single(x => x.Id == idConversation);
            Assert.Equal(1, item.UnreadCount);
            Assert.Equal("olá", item.LastMessage);
            // The employee is in only one conversation, so asking for the next page with the same
            // size returns nothing.
            Assert.Empty(db.GetChatConversationsByEmployeePaginated(me.IdEmployees, 1, 10));

            // OFFSET {0} ROWS FETCH NEXT {1} ROWS ONLY
            Assert.Equal("olá", db.GetChatConversationMessages(idConversation, 0, 5, me.IdEmployees).Single().Content);

            // LIKE '%' + @SearchTerm + '%'
            Assert.Contains(db.SearchChatConversations(me.IdEmployees, "Norte"), x => x.Id == idConversation);
            // A term that appears nowhere in the title matches no conversation.
            Assert.Empty(db.SearchChatConversations(me.IdEmployees, "Sul"));
        }
    }
}
