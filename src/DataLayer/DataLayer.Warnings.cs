/*
 * Reads and writes the rows behind alert e-mails and SMS, mailbox messages, news, alarms, and
 * warnings with their attached documents and per-employee readings. Each method turns its string
 * ids into Guids through G or GOrNull and runs one or more parameterised statements through
 * Execute or GetDataTable. Writes report through Execute's row count, where -1 means the statement
 * threw; reads give an empty table on failure. Deletes stamp deletedAt instead of removing rows,
 * and many reads filter on deletedAt IS NULL. A warning's recipients live in EmployeesWarnings,
 * which InsertWarningAndEmployeeDeps fills and UpdateWarningDeps reconciles, both through the
 * shared AddWarningEmployees helper.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace DataLayer
{
    public partial class DataLayer
    {
        /// <summary>A warning with the name of the employee who wrote it.</summary>
        private const string WarningSelect = @"SELECT w.*, e.name FROM Warnings w LEFT JOIN Employees e ON e.idEmployees = w.idEmployees WHERE w.deletedAt IS NULL ";

        /// <summary>Queues an e-mail of an employee's alert (idEmployeesAlerts; all zeros when none).</summary>
        public void AddAlertsEmail(string idEmployeesAlerts, string sendtoemail, string strEmployeeEmailSubject, string strEmployeeEmailBody, string attachment, bool sended, bool error, bool mergeEmailsIntoOne)
        {
            // One @Now fills both date and createdAt, so the two columns always hold the same
            // instant. A null attachment is stored as an empty string, and an idEmployeesAlerts
            // that is not a Guid is stored as Guid.Empty through G. A failure is only logged by
            // Execute, since the method returns nothing.
            Execute(@"INSERT INTO AlertsEmail (idAlertsEmail, idEmployeesAlerts, sendTo, subject, body, attachment, sended, error, mergeEmailsIntoOne, date, createdAt)
                VALUES (@Id, @IdEmployeesAlerts, @SendTo, @Subject, @Body, @Attachment, @Sended, @Error, @Merge, @Now, @Now)",
                new { Id = Guid.NewGuid(), IdEmployeesAlerts = G(idEmployeesAlerts), SendTo = sendtoemail, Subject = strEmployeeEmailSubject, Body = strEmployeeEmailBody, Attachment = attachment ?? "", Sended = sended, Error = error, Merge = mergeEmailsIntoOne, Now = DateTime.Now });
        }

        /// <summary>Queues an SMS of an employee's alert.</summary>
        public void AddAlertsSMS(string idEmployeesAlerts, string sendtomobile, string strEmployeeEmailBody, bool sended)
        {
            // As in AddAlertsEmail, date and createdAt share one @Now. The result of Execute is
            // dropped, so a failed insert shows only in the log.
            Execute(@"INSERT INTO AlertsSMS (idAlertsSMS, idEmployeesAlerts, sendTo, message, sended, date, createdAt)
                VALUES (@Id, @IdEmployeesAlerts, @SendTo, @Message, @Sended, @Now, @Now)",
                new { Id = Guid.NewGuid(), IdEmployeesAlerts = G(idEmployeesAlerts), SendTo = sendtomobile, Message = strEmployeeEmailBody, Sended = sended, Now = DateTime.Now });
        }

        /// <summary>Puts a message in the employee's mailbox; sendEmail marks it to be mailed too.</summary>
        public void AddMailBox(string idEmployee, string idAlertsType, DateTime occurrenceDate, string message, bool sendEmail)
        {
            // Every new message starts unread (readed = 0) until UpdateMailBoxReaded sets it. The
            // employee id goes through G, but idAlertsType goes through GOrNull, so an empty or
            // malformed type is stored as NULL rather than as a Guid.
            Execute(@"INSERT INTO MailBox (idMailBox, idEmployees, idAlertsType, occurrenceDate, message, readed, sendEmail, createdAt)
                VALUES (@Id, @IdEmployees, @IdAlertsType, @Date, @Message, 0, @SendEmail, @Now)",
                new { Id = Guid.NewGuid(), IdEmployees = G(idEmployee), IdAlertsType = GOrNull(idAlertsType), Date = occurrenceDate, Message = message, SendEmail = sendEmail, Now = DateTime.Now });
        }

        /// <summary>A news item shown from start to stop; its id, "-1" on failure.</summary>
        public string addNews(string name, string html, string idNewsType, DateTime start, DateTime stop)
        {
            // The id is generated here, before the insert, so it can be returned without reading
            // the row back.
            Guid id = Guid.NewGuid();
            int result = Execute("INSERT INTO News (idNews, name, description, idNewsType, start, stop, createdAt) VALUES (@Id, @Name, @Description, @IdNewsType, @Start, @Stop, @Now)",
                new { Id = id, Name = name, Description = html, IdNewsType = GOrNull(idNewsType), Start = start, Stop = stop, Now = DateTime.Now });
            // Execute gives -1 when the insert throws and 0 when nothing is written, so only a
            // count of 1 or more returns the new id.
            return result > 0 ? id.ToString() : "-1";
        }

        /// <summary>Adds the alarm (idAlarm "-1") or rewrites it; its id, "-1" on failure.</summary>
        public string AddOrUpdateAlarm(string idAlarm, string name, string time, DateTime date, int active, int repeat, string daysChecked, int secondsToPlay, bool allDevices, string devices, int relay)
        {
            // Only the exact string "-1" selects the insert branch. Any other value is parsed by
            // G, so a malformed id is looked up as Guid.Empty in the UPDATE.
            bool add = idAlarm == "-1";
            Guid id = add ? Guid.NewGuid() : G(idAlarm);
            // One parameter object serves both statements. The UPDATE writes Now to updatedAt and
            // never touches createdAt, so the row's creation time is kept.
            var param = new { Id = id, Name = name, Time = time, Date = date, Active = active, Repeat = repeat, DaysToRepeat = daysChecked, SecondsToPlay = secondsToPlay, AllDevices = allDevices, Devices = devices, Relay = relay, Now = DateTime.Now };
            int result = add
                ? Execute(@"INSERT INTO Alarms (idAlarms, name, time, date, active, repeat, daysToRepeat, secondsToPlay, allDevices, devices, relay, createdAt)
                    VALUES (@Id, @Name, @Time, @Date, @Active, @Repeat, @DaysToRepeat, @SecondsToPlay, @AllDevices, @Devices, @Relay, @Now)", param)
                : Execute(@"UPDATE Alarms SET name = @Name, time = @Time, date = @Date, active = @Active, repeat = @Repeat, daysToRepeat = @DaysToRepeat, secondsToPlay = @SecondsToPlay,
                    allDevices = @AllDevices, devices = @Devices, relay = @Relay, updatedAt = @Now WHERE idAlarms = @Id", param);
            // On an update the id passed in is returned re-formatted by Guid.ToString, in
            // lower-case hyphenated form, not the caller's original string.
            return result > 0 ? id.ToString() : "-1";
        }

        /// <summary>Attaches a document to the warning, with one read/download row per employee (column idEmployees).</summary>
        public void addWarningsDocuments(string documentName, byte[] bytes, string idWarning, DataTable dtEmployees)
        {
            // The document id is made first because every employee reading row below points to it.
            Guid idDocument = Guid.NewGuid();
            // Reading rows are created only after the document row is written. If the insert fails
            // or writes nothing, or no employee table is given, the method stops; when the table
            // is null, the document itself still exists.
            if (Execute("INSERT INTO WarningsDocuments (idWarningsDocuments, idWarnings, documentBytes, documentName, createdAt) VALUES (@Id, @IdWarnings, @Bytes, @Name, @Now)",
                new { Id = idDocument, IdWarnings = G(idWarning), Bytes = bytes, Name = documentName, Now = DateTime.Now }) <= 0 || dtEmployees == null)
                return;
            // Each table row yields its own unread, not-downloaded row. The table is not
            // de-duplicated, so an employee listed twice gets two rows, and each insert's result
            // is ignored.
            foreach (DataRow row in dtEmployees.Rows)
                Execute(@"INSERT INTO WarningsDocumentsEmployees (idWarningsDocumentsEmployees, idWarningsDocuments, idEmployees, readed, downloaded, createdAt)
                    VALUES (@Id, @IdDocument, @IdEmployees, 0, 0, @Now)",
                    new { Id = Guid.NewGuid(), IdDocument = idDocument, IdEmployees = G(row["idEmployees"].ToString()), Now = DateTime.Now });
        }

        /// <summary>0 on success, -1 on failure.</summary>
        public int changeNews(string idNews, string name, string html, string idNewsType, DateTime start, DateTime stop)
        {
            // GOrNull lets an empty news type clear the column, while the row itself is addressed
            // through G(idNews).
            return ZeroOrFail(Execute("UPDATE News SET name = @Name, description = @Description, idNewsType = @IdNewsType, start = @Start, stop = @Stop, updatedAt = @Now WHERE idNews = @Id",
                new { Name = name, Description = html, IdNewsType = GOrNull(idNewsType), Start = start, Stop = stop, Now = DateTime.Now, Id = G(idNews) }));
        }

        /// <summary>0 on success, -1 on failure.</summary>
        public int deleteNews(string idNews)
        {
            // A soft delete: the row keeps its data and only gains deletedAt, which getAllNews,
            // getNewsByDate and getNewsType's style of filter leave out.
            return ZeroOrFail(Execute("UPDATE News SET deletedAt = @Now WHERE idNews = @Id", new { Now = DateTime.Now, Id = G(idNews) }));
        }

        /// <summary>Deletes the warning; rows deleted, -1 on failure.</summary>
        public int DeleteWarnings(string id)
        {
            // Returns Execute's raw count, so 0 means no warning had that id. The warning's
            // EmployeesWarnings and document rows are not touched here.
            return Execute("UPDATE Warnings SET deletedAt = @Now WHERE idWarnings = @Id", new { Now = DateTime.Now, Id = G(id) });
        }

        /// <summary>Deletes an attached document (by its id).</summary>
        public void deleteWarningsDocuments(string idWarning)
        {
            // Both statements share one parameter object, so the document and its reading rows get
            // the same deletedAt timestamp.
            var param = new { Now = DateTime.Now, Id = G(idWarning) };
            Execute("UPDATE WarningsDocuments SET deletedAt = @Now WHERE idWarningsDocuments = @Id", param);
            // The deletedAt IS NULL guard keeps reading rows that were removed earlier at their
            // first timestamp. This runs even when the first statement failed.
            Execute("UPDATE WarningsDocumentsEmployees SET deletedAt = @Now WHERE deletedAt IS NULL AND idWarningsDocuments = @Id", param);
        }

        /// <summary>
        /// The devices column comes back a second time under the alias devicesIds. No deletedAt
        /// filter is applied to this lookup.
        /// </summary>
        public DataTable getAlarmByID(string idAlarm)
        {
            return GetDataTable("SELECT *, devices AS devicesIds FROM Alarms WHERE idAlarms = @Id", new { Id = G(idAlarm) });
        }

        /// <summary>Every news item, with its type's name (type).</summary>
        public DataTable getAllNews()
        {
            // The LEFT JOIN keeps news without a type, with type NULL; the newest start date comes
            // first.
            return GetDataTable("SELECT n.*, nt.name AS type FROM News n LEFT JOIN NewsType nt ON nt.idNewsType = n.idNewsType WHERE n.deletedAt IS NULL ORDER BY n.start DESC");
        }

        /// <summary>Every warning, newest first (the employee argument is who asks: all are shown).</summary>
        public DataTable GetAllWarnings(string idEmployees)
        {
            // WarningSelect already ends with an open WHERE clause and a trailing space, so only
            // the ORDER BY is appended.
            return GetDataTable(WarningSelect + "ORDER BY w.publishDate DESC");
        }

        /// <summary>The alert e-mails queued for the employees (quoted id list) in the interval.</summary>
        public DataTable GetEmailsSentByEmployeesAndDate(string listEmployees, DateTime startDate, DateTime endDate)
        {
            // listEmployees is rebuilt by InList, so only entries that parse as Guids reach the
            // SQL text. BETWEEN includes both ends, so an endDate at midnight leaves out mails
            // sent later that same day.
            return GetDataTable(@"SELECT ae.*, e.idEmployees, e.number, e.name
                FROM AlertsEmail ae
                INNER JOIN EmployeesAlerts ea ON ea.idEmployeesAlerts = ae.idEmployeesAlerts
                INNER JOIN Employees e ON e.idEmployees = ea.idEmployees
                WHERE ae.deletedAt IS NULL AND ae.date BETWEEN @Start AND @End AND e.idEmployees IN (" + InList(listEmployees) + @")
                ORDER BY ae.date, e.number", new { Start = startDate, End = endDate });
        }

        /// <summary>The active alerts of the type the employee is given, with the alert's settings and templates.</summary>
        public DataTable getEmployeesAlertsByEmployeeAndType(string idEmployee, string idAlertsType)
        {
            // The link row and the alert must both be undeleted and the alert active. The link's
            // idEmployeesAlerts and lastProcess are added to a.* for the caller.
            return GetDataTable(@"SELECT a.*, ea.idEmployeesAlerts, ea.idEmployees, ea.lastProcess
                FROM EmployeesAlerts ea INNER JOIN Alerts a ON a.idAlerts = ea.idAlerts
                WHERE ea.deletedAt IS NULL AND a.deletedAt IS NULL AND a.active = 1 AND ea.idEmployees = @IdEmployees AND a.idAlertType = @IdAlertType",
                new { IdEmployees = G(idEmployee), IdAlertType = G(idAlertsType) });
        }

        /// <summary>The employees the warning is sent to (idEmployees, name).</summary>
        public DataTable GetEmployeesByWarning(string id)
        {
            return GetDataTable(@"SELECT ew.idEmployeesWarnings, e.idEmployees, e.number, e.name, e.idDepartment
                FROM EmployeesWarnings ew INNER JOIN Employees e ON e.idEmployees = ew.idEmployees
                WHERE ew.deletedAt IS NULL AND ew.idWarnings = @Id ORDER BY e.name", new { Id = G(id) });
        }

        /// <summary>The employee's messages, newest first; the read ones only when asked; maxRows -1 = all.</summary>
        public DataTable GetMailBox(string idEmployees, bool showReaded, int maxRows = -1)
        {
            // When showReaded is false, the readed = 0 filter keeps only unread messages. The row
            // limit is applied by Take to the loaded table, not in SQL, so every matching message
            // is read first.
            return Take(GetDataTable("SELECT * FROM MailBox WHERE deletedAt IS NULL AND idEmployees = @IdEmployees" + (showReaded ? "" : " AND readed = 0") + " ORDER BY occurrenceDate DESC",
                new { IdEmployees = G(idEmployees) }), maxRows);
        }

        /// <summary>The news shown on the date, with its type's name (type).</summary>
        public DataTable getNewsByDate(DateTime now)
        {
            // An item shows when now lies between start and stop, both ends included. For example,
            // a stop at midnight hides the item for the rest of that day.
            return GetDataTable(@"SELECT n.*, nt.name AS type FROM News n LEFT JOIN NewsType nt ON nt.idNewsType = n.idNewsType
                WHERE n.deletedAt IS NULL AND @Now BETWEEN n.start AND n.stop ORDER BY n.start DESC", new { Now = now });
        }

        public DataTable getNewsDetails(string idNews)
        {
            // No deletedAt filter is applied, so a deleted news item can still be opened by its
            // id.
            return GetDataTable("SELECT * FROM News WHERE idNews = @Id", new { Id = G(idNews) });
        }

        public DataTable getNewsType()
        {
            return GetDataTable("SELECT * FROM NewsType WHERE deletedAt IS NULL ORDER BY name");
        }

        public DataTable GetWarningById(string id)
        {
            // The condition is appended to WarningSelect's WHERE, so a deleted warning comes back
            // as an empty table.
            return GetDataTable(WarningSelect + "AND w.idWarnings = @Id", new { Id = G(id) });
        }

        /// <summary>The last maxRows warnings published by the date.</summary>
        public DataTable GetWarningsByDate(DateTime now, int maxRows)
        {
            // Warnings with a future publishDate are left out. maxRows is applied only after every
            // published warning has been loaded.
            return Take(GetDataTable(WarningSelect + "AND w.publishDate <= @Now ORDER BY w.publishDate DESC", new { Now = now }), maxRows);
        }

        /// <summary>The last maxRows warnings published by the date to the employee, with its reading (idEmployeeWarnings, readed).</summary>
        public DataTable GetWarningsByDateAndEmployee(DateTime now, string idEmployees, int maxRows)
        {
            // The INNER JOIN keeps only warnings addressed to this employee through an undeleted
            // link, and the reading columns come from that link. Its key, renamed
            // idEmployeeWarnings, is the id UpdateWarningsEmployeesReaded takes.
            return Take(GetDataTable(@"SELECT w.*, e.name, ew.idEmployeesWarnings AS idEmployeeWarnings, ew.readed
                FROM Warnings w
                INNER JOIN EmployeesWarnings ew ON ew.idWarnings = w.idWarnings AND ew.deletedAt IS NULL
                LEFT JOIN Employees e ON e.idEmployees = w.idEmployees
                WHERE w.deletedAt IS NULL AND w.publishDate <= @Now AND ew.idEmployees = @IdEmployees ORDER BY w.publishDate DESC",
                new { Now = now, IdEmployees = G(idEmployees) }), maxRows);
        }

        /// <summary>The warnings the employee wrote.</summary>
        public DataTable GetWarningsByEmployee(string idEmployees)
        {
            // Here idEmployees is matched against the warning's author column, not against its
            // recipients.
            return GetDataTable(WarningSelect + "AND w.idEmployees = @IdEmployees ORDER BY w.publishDate DESC", new { IdEmployees = G(idEmployees) });
        }

        /// <summary>An attached document (idWarningsDocuments, idWarnings, documentBytes, documentName).</summary>
        public DataTable getWarningsDocumentsById(string idWarning)
        {
            // The argument named idWarning is matched against the document's own key, as in
            // deleteWarningsDocuments.
            return GetDataTable("SELECT idWarningsDocuments, idWarnings, documentBytes, documentName FROM WarningsDocuments WHERE idWarningsDocuments = @Id", new { Id = G(idWarning) });
        }

        /// <summary>The documents of the warning, in the column order the warning page adds new ones (idWarnings as text: a new warning's files carry "-1").</summary>
        public DataTable getWarningsDocumentsByWarning(string id)
        {
            // ORDER BY createdAt lists the documents in the order they were attached.
            return GetDataTable("SELECT idWarningsDocuments, CAST(idWarnings AS VARCHAR(36)) AS idWarnings, documentBytes, documentName FROM WarningsDocuments WHERE deletedAt IS NULL AND idWarnings = @Id ORDER BY createdAt",
                new { Id = G(id) });
        }

        /// <summary>The employee's reading of the document (id, readed, downloaded).</summary>
        public DataTable GetWarningsDocumentsEmployees(string idDocument, string idEmployees)
        {
            // The key is aliased to id. An employee with no reading row for the document gets an
            // empty table.
            return GetDataTable(@"SELECT idWarningsDocumentsEmployees AS id, idWarningsDocuments, idEmployees, readed, readDate, downloaded, downloadDate
                FROM WarningsDocumentsEmployees WHERE deletedAt IS NULL AND idWarningsDocuments = @IdDocument AND idEmployees = @IdEmployees",
                new { IdDocument = G(idDocument), IdEmployees = G(idEmployees) });
        }

        /// <summary>
        /// Who read and downloaded the documents of the warnings (quoted id list), for the employees
        /// (quoted id list), of the warnings published in the interval.
        /// </summary>
        public DataTable GetWarningsDocumentsEmployeesByWarnings(string idWarnings, string employeeList, DateTime startDate, DateTime endDate)
        {
            // Both id lists go through InList. downloaded appears twice, once as download. The
            // INNER JOINs drop rows whose document or warning has been deleted.
            return GetDataTable(@"SELECT wde.idWarningsDocumentsEmployees AS id, wde.readed, wde.readDate, wde.downloaded, wde.downloaded AS download, wde.downloadDate,
                w.idWarnings, w.title, w.publishDate, wd.documentName, e.idEmployees, e.number, e.name
                FROM WarningsDocumentsEmployees wde
                INNER JOIN WarningsDocuments wd ON wd.idWarningsDocuments = wde.idWarningsDocuments AND wd.deletedAt IS NULL
                INNER JOIN Warnings w ON w.idWarnings = wd.idWarnings AND w.deletedAt IS NULL
                INNER JOIN Employees e ON e.idEmployees = wde.idEmployees
                WHERE wde.deletedAt IS NULL AND w.idWarnings IN (" + InList(idWarnings) + ") AND e.idEmployees IN (" + InList(employeeList) + @")
                AND w.publishDate BETWEEN @Start AND @End ORDER BY w.publishDate, wd.documentName, e.number",
                new { Start = startDate, End = endDate });
        }

        /// <summary>Adds the employees (column idEmployees) to the warning, the ones it has already kept.</summary>
        private void AddWarningEmployees(Guid idWarning, DataTable dtEmployees, HashSet<Guid> present)
        {
            // A null table adds nobody, so the caller may pass no recipients.
            if (dtEmployees == null)
                return;
            foreach (DataRow row in dtEmployees.Rows)
            {
                Guid idEmployee = G(row["idEmployees"].ToString());
                // present holds the ids that already have a live link. HashSet.Add returns false
                // for those and for an id repeated in the table, so each employee gets at most one
                // new row. For example, rows A, B, A with present {B} insert A once.
                if (!present.Add(idEmployee))
                    continue;
                // Each recipient starts unread. An insert failure is logged by Execute and not
                // reported to the caller.
                Execute("INSERT INTO EmployeesWarnings (idEmployeesWarnings, idWarnings, idEmployees, readed, createdAt) VALUES (@Id, @IdWarnings, @IdEmployees, 0, @Now)",
                    new { Id = Guid.NewGuid(), IdWarnings = idWarning, IdEmployees = idEmployee, Now = DateTime.Now });
            }
        }

        /// <summary>A warning written by idEmployees, published on publishDate, sent to the employees; its id, "-1" on failure.</summary>
        public string InsertWarningAndEmployeeDeps(object title, object description, DateTime publishDate, DateTime now, DataTable dtEmployees, string idEmployees)
        {
            Guid id = Guid.NewGuid();
            // Convert.ToString turns a null title or description into an empty string. createdAt
            // takes the caller's now rather than DateTime.Now, and an author id that is not a Guid
            // is stored as NULL through GOrNull.
            if (Execute("INSERT INTO Warnings (idWarnings, title, description, publishDate, idEmployees, createdAt) VALUES (@Id, @Title, @Description, @PublishDate, @IdEmployees, @Now)",
                new { Id = id, Title = Convert.ToString(title), Description = Convert.ToString(description), PublishDate = publishDate, IdEmployees = GOrNull(idEmployees), Now = now }) <= 0)
                return "-1";
            // Recipients are added only after the warning row exists. The fresh empty set means
            // every distinct employee in the table is inserted.
            AddWarningEmployees(id, dtEmployees, new HashSet<Guid>());
            return id.ToString();
        }

        public void UpdateMailBoxReaded(string idMailBox)
        {
            // Only readed is set here; unlike the warning readings, no read date is written.
            Execute("UPDATE MailBox SET readed = 1, updatedAt = @Now WHERE idMailBox = @Id", new { Now = DateTime.Now, Id = G(idMailBox) });
        }

        /// <summary>
        /// Rewrites the warning and sends it to exactly the employees of the table (the ones kept keep
        /// their reading); -1 on failure.
        /// </summary>
        public int UpdateWarningDeps(string idWarning, object title, object description, DateTime publishDate, DataTable dtEmployees)
        {
            Guid id = G(idWarning);
            int result = Execute("UPDATE Warnings SET title = @Title, description = @Description, publishDate = @PublishDate, updatedAt = @Now WHERE idWarnings = @Id",
                new { Title = Convert.ToString(title), Description = Convert.ToString(description), PublishDate = publishDate, Now = DateTime.Now, Id = id });
            // Only a thrown statement (-1) stops here. A count of 0, when no warning has that id,
            // still goes on to reconcile recipients.
            if (result < 0)
                return -1;
            // wanted is the target set of recipients, with duplicates collapsed. A null table
            // empties it, so every current recipient is removed.
            var wanted = new HashSet<Guid>(dtEmployees == null ? new Guid[0] : dtEmployees.Rows.Cast<DataRow>().Select(r => G(r["idEmployees"].ToString())));
            var present = new HashSet<Guid>();
            // Walks the current live links. A wanted employee is recorded in present so its row
            // and reading stay; any other link is soft deleted by its own key.
            foreach (DataRow row in GetDataTable("SELECT idEmployeesWarnings, idEmployees FROM EmployeesWarnings WHERE deletedAt IS NULL AND idWarnings = @Id", new { Id = id }).Rows)
            {
                // The direct cast requires the column to be read back as a Guid value.
                Guid idEmployee = (Guid)row["idEmployees"];
                if (wanted.Contains(idEmployee))
                    present.Add(idEmployee);
                else
                    Execute("UPDATE EmployeesWarnings SET deletedAt = @Now WHERE idEmployeesWarnings = @IdRow", new { Now = DateTime.Now, IdRow = row["idEmployeesWarnings"] });
            }
            // With present filled, AddWarningEmployees inserts only wanted employees that had no
            // live link. For example, current A and B with table rows B and C deletes A, keeps B
            // with its readed value, and inserts C.
            AddWarningEmployees(id, dtEmployees, present);
            // Returns the count from the warning UPDATE, not the number of recipient changes.
            return result;
        }

        public void UpdateWarningsDocumentsEmployeesDownload(string id)
        {
            // There is no guard on an earlier download, so calling this again overwrites
            // downloadDate with the latest time.
            Execute("UPDATE WarningsDocumentsEmployees SET downloaded = 1, downloadDate = @Now, updatedAt = @Now WHERE idWarningsDocumentsEmployees = @Id", new { Now = DateTime.Now, Id = G(id) });
        }

        public void UpdateWarningsDocumentsEmployeesReaded(string id)
        {
            // Calling this again moves readDate to the latest call, because readed is not checked
            // first.
            Execute("UPDATE WarningsDocumentsEmployees SET readed = 1, readDate = @Now, updatedAt = @Now WHERE idWarningsDocumentsEmployees = @Id", new { Now = DateTime.Now, Id = G(id) });
        }

        public void UpdateWarningsEmployeesReaded(string id)
        {
            // Like the document readings, a repeated call replaces readDate with the newest time.
            Execute("UPDATE EmployeesWarnings SET readed = 1, readDate = @Now, updatedAt = @Now WHERE idEmployeesWarnings = @Id", new { Now = DateTime.Now, Id = G(id) });
        }
    }
}
