/*
 * Runs raw SQL through GenericRepository for access-schedule listings, employee and user counts,
 * and chat conversations. It also sums an employee count across cloud account databases and
 * upserts per-employee name/value rows. Most methods build a SQL string, bind an anonymous object
 * as parameters, and map rows to DTOs through QueryCustom, QueryScalar or QueryMultipleObjects.
 * Most queries skip soft-deleted rows with deletedAt IS NULL filters. CreateDirectConversation
 * calls GetDirectConversationBetweenEmployees before inserting anything. Both create methods
 * insert the conversation row before its participant rows, because each participant carries
 * conversation.Id.
 */
using DataLayer.Repositories;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using time.track.logic.Dtos;
using static time.track.utils.Shared;
using time.track.logic;
using track.Dtos;

namespace DataLayer
{
    public partial class DataLayerDtos
    {
        /// <summary>
        /// Picks one of six queries by option. The "with schedule" queries join a schedule table to
        /// TimeZones and Devices and return one row per schedule. The "without schedule" queries
        /// return entities that have no undeleted schedule row; they fill Device and Schedule with
        /// empty strings and the dates with NULL. All six therefore share the same column set and
        /// map to AccessScheduleConsultDto.
        /// </summary>
        public List<AccessScheduleConsultDto> GetAccessScheduleConsultListDto(int option)
        {
            string query = string.Empty;

            switch (option)
            {
                // Id is the schedule row's key here, not the employee's key, so one employee with
                // three schedules yields three rows with the same Code and Name.
                case 0: // Employee with schedule
                    query = @"
                SET DATEFORMAT ymd;
                SELECT te.idTimeZonesEmployeesSchedules AS Id,
                       e.number AS Code,
                       e.name AS Name,
                       d.name AS Device,
                       t.name AS Schedule,
                       te.startDate,
                       te.endDate
                FROM TimeZonesEmployeesSchedules te
                INNER JOIN Employees e ON e.idEmployees = te.idEmployees
                INNER JOIN TimeZones t ON t.idTimeZones = te.idTimeZones
                INNER JOIN Devices d ON d.idDevices = te.idDevices
                WHERE e.deletedAt IS NULL
                  AND e.enable = 'true'
                  AND te.deletedAt IS NULL
                  AND t.deletedAt IS NULL
                  AND (e.typeOfApproval IN (0, 3, 4))
                ORDER BY e.number, d.name, te.startDate";
                    break;

                // NOT IN drops an employee who has any live schedule row on any device, so an
                // employee scheduled on only one device is not listed here.
                case 1: // Employee without schedule
                    query = @"
                SET DATEFORMAT ymd;
                SELECT e.idEmployees AS Id,
                       e.number AS Code,
                       e.name AS Name,
                       '' AS Device,
                       '' AS Schedule,
                       NULL AS startDate,
                       NULL AS endDate
                FROM Employees e
                WHERE e.deletedAt IS NULL
                  AND e.enable = 'true'
                  AND e.idEmployees NOT IN (
                      SELECT idEmployees FROM TimeZonesEmployeesSchedules WHERE deletedAt IS NULL
                  )
                  AND (e.typeOfApproval IN (0, 3, 4))
                ORDER BY e.number, e.name";
                    break;

                // Unlike the employee query, this one also filters out deleted devices and does
                // not check an enable or active flag on the visitor.
                case 2: // Visitor with schedule
                    query = @"
                SET DATEFORMAT ymd;
                SELECT te.idTimeZonesVisitorsSchedules AS Id,
                       e.number AS Code,
                       e.name AS Name,
                       d.name AS Device,
                       t.name AS Schedule,
                       te.startDate,
                       te.endDate
                FROM TimeZonesVisitorsSchedules te
                INNER JOIN Visitors e ON e.idVisitors = te.idVisitors
                INNER JOIN TimeZones t ON t.idTimeZones = te.idTimeZones
                INNER JOIN Devices d ON d.idDevices = te.idDevices
                WHERE e.deletedAt IS NULL
                  AND te.deletedAt IS NULL
                  AND t.deletedAt IS NULL
                  AND d.deletedAt IS NULL
                ORDER BY e.number, d.name, te.startDate";
                    break;

                // This query filters on e.active rather than enable and orders by name only.
                case 3: // Visitor without schedule
                    query = @"
                SET DATEFORMAT ymd;
                SELECT e.idVisitors AS Id,
                       e.number AS Code,
                       e.name AS Name,
                       '' AS Device,
                       '' AS Schedule,
                       NULL AS startDate,
                       NULL AS endDate
                FROM Visitors e
                WHERE e.deletedAt IS NULL
                  AND e.active = 'true'
                  AND e.idVisitors NOT IN (
                      SELECT idVisitors FROM TimeZonesVisitorsSchedules WHERE deletedAt IS NULL
                  )
                ORDER BY e.name";
                    break;

                // Groups have no number column, so Code is the constant string '0' to keep the
                // shared column shape.
                case 4: // Group with schedule
                    query = @"
                SET DATEFORMAT ymd;
                SELECT te.idTimeZonesGroupsSchedules AS Id,
                       '0' AS Code,
                       g.name AS Name,
                       d.name AS Device,
                       t.name AS Schedule,
                       te.startDate,
                       te.endDate
                FROM TimeZonesGroupsSchedules te
                INNER JOIN Groups g ON g.idGroups = te.idGroups
                INNER JOIN TimeZones t ON t.idTimeZones = te.idTimeZones
                INNER JOIN Devices d ON d.idDevices = te.idDevices
                WHERE g.deletedAt IS NULL
                  AND te.deletedAt IS NULL
                  AND t.deletedAt IS NULL
                ORDER BY g.name, d.name, te.startDate";
                    break;

                case 5: // Group without schedule
                    query = @"
                SET DATEFORMAT ymd;
                SELECT g.idGroups AS Id,
                       '0' AS Code,
                       g.name AS Name,
                       '' AS Device,
                       '' AS Schedule,
                       NULL AS startDate,
                       NULL AS endDate
                FROM Groups g
                WHERE g.deletedAt IS NULL
                  AND g.idGroups NOT IN (
                      SELECT idGroups FROM TimeZonesGroupsSchedules WHERE deletedAt IS NULL
                  )
                ORDER BY g.name";
                    break;
            }

            // The queries take no parameters, so null is passed. The result is materialized with
            // ToList, so the caller gets a concrete list.
            return GenericRepository.QueryCustom<AccessScheduleConsultDto>(query, null).ToList();
        }

        /// <summary>
        /// Counts undeleted, enabled employees with typeOfApproval 0, 3 or 4, excluding the row
        /// whose id equals Oids.idEmployee.
        /// </summary>
        public int GetEmployeesCount()
        {
            string query = @"SET DATEFORMAT ymd SELECT COUNT(*) FROM Employees WHERE deletedAt IS NULL AND idEmployees <> @ExcludedId AND enable = 'True' AND (typeOfApproval = 0 OR typeOfApproval = 3 OR typeOfApproval = 4) ";

            // The scalar is read as int? and GetValueOrDefault turns a null result into 0.
            return GenericRepository.QueryScalar<int?>(query, new { ExcludedId = Oids.idEmployee }).GetValueOrDefault();
        }

        /// <summary>
        /// Counts active, undeleted users whose linked employee passes the same enable and approval
        /// filters. Because of the inner join, a user with no matching employee row is not counted.
        /// </summary>
        public int GetUsersCount()
        {
            string query = @"SET DATEFORMAT ymd
            SELECT COUNT(*)
            FROM Users as u
            JOIN Employees as e ON e.idEmployees = u.idEmployees
            WHERE  u.deletedAt IS NULL AND e.deletedAt IS NULL AND u.active = 1 
                AND e.enable = 'True' AND (e.typeOfApproval = 0 OR e.typeOfApproval = 3 OR e.typeOfApproval = 4) ";

            return GenericRepository.QueryScalar<int?>(query, null).GetValueOrDefault();
        }

        /// <summary>
        /// Sums an employee count over every qualifying cloud account database. It returns 0 when
        /// CloudConnectionString is blank or when listing the accounts fails. A failure on one
        /// account is logged and skipped, so accounts returning 5, an error and 3 give 8.
        /// </summary>
        public int GetNumberOfUsersCloud()
        {
            int users = 0;
            if (!string.IsNullOrWhiteSpace(CloudConnectionString))
            {
                try
                {
                    // One repository is opened on the central cloud connection to list accounts;
                    // each account then gets its own repository below.
                    GenericRepository utilsRepository = new GenericRepository(CloudConnectionString);
                    // Only accounts of the given type with state above 0 and an ExpirationDate on
                    // or after today's midnight are read.
                    var accountsEnumerable = utilsRepository.QueryCustom<object>(
                        @"SELECT ConnectionString
                          FROM Accounts
                          WHERE AccountType_id = @AccountType
                            AND state > 0
                            AND ExpirationDate >= @Today",
                        new { AccountType = "TIMETRACK_CLOUD", Today = DateTime.Today });
                    // A null query result is treated as an empty list, so the loop simply does
                    // nothing.
                    var accounts = accountsEnumerable?.ToList() ?? new List<object>();

                    foreach (var accountObj in accounts)
                    {
                        // This inner try keeps one bad account connection from stopping the count
                        // of the remaining accounts.
                        try
                        {
                            // The row is only used if it can be cast to IDictionary<string,
                            // object> and has a ConnectionString key. Otherwise connectionString
                            // stays null and the account is skipped.
                            var dict = accountObj as System.Collections.Generic.IDictionary<string, object>;
                            string connectionString = null;
                            if (dict != null && dict.ContainsKey("ConnectionString"))
                            {
                                connectionString = dict["ConnectionString"]?.ToString();
                            }

                            if (string.IsNullOrWhiteSpace(connectionString))
                            {
                                continue;
                            }

                            var repo = new GenericRepository(connectionString);
                            // This count adds number <> 0 and compares enable to 1, so it can
                            // differ from GetEmployeesCount for the same data.
                            var query = @"SELECT COUNT(*)
                                                        FROM Employees
                                                        WHERE deletedAt IS NULL
                                                          AND enable = 1
                                                          AND number <> 0
                                                          AND idEmployees <> @ExcludedId
                                                          AND typeOfApproval IN (0,3,4)";
                            var count = repo.QueryScalar<int?>(query, new { ExcludedId = Oids.idEmployee });
                            // A null count adds 0.
                            users += count.GetValueOrDefault();
                        }
                        catch (Exception ex)
                        {
                            Log.Error("", ex);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any failure in opening the cloud repository or listing accounts lands here,
                    // and the method still returns whatever was summed so far.
                    Log.Error("", ex);
                }
            }

            return users;
        }

        /// <summary>
        /// Writes each name/value pair for the employee: it updates the live row whose name matches
        /// and inserts a new row otherwise. Null or empty entries return true with no database
        /// access. A failed write makes the result false, but the remaining entries are still
        /// processed.
        /// </summary>
        public bool UpsertEmployeeParameters(Guid idEmployees, System.Collections.Generic.IList<System.Collections.Generic.KeyValuePair<string, string>> entries)
        {
            if (entries == null || entries.Count == 0) return true;
            bool result = true;
            foreach (var entry in entries)
            {
                // Null keys and values become empty strings, so they are stored and compared as
                // empty text.
                var name = entry.Key ?? string.Empty;
                var value = entry.Value ?? string.Empty;
                // The name lookup is case-insensitive through LOWER on both sides, so "Rate" finds
                // a stored "rate". The stored name keeps its original casing.
                var existing = GenericRepository.QueryCustom<EmployeeParameterDto>(
                    @"SELECT TOP 1 *
                          FROM EmployeesParameters
                          WHERE deletedAt IS NULL
                            AND idEmployees = @IdEmployees
                            AND LOWER(name) = LOWER(@Name)",
                    new { IdEmployees = idEmployees, Name = name }).FirstOrDefault();
                if (existing != null)
                {
                    // The value comparison is an ordinal, case-sensitive string compare. An
                    // unchanged value causes no write and leaves result untouched. For example, an
                    // existing "1" resent as "1" does nothing, while "1" resent as "2" updates the
                    // row and sets UpdatedAt.
                    if (existing.Value != value)
                    {
                        existing.Value = value;
                        existing.UpdatedAt = DateTime.Now;
                        result &= GenericRepository.Update(existing);
                    }
                }
                else
                {
                    var dto = new EmployeeParameterDto
                    {
                        IdEmployees = idEmployees,
                        Name = name,
                        Value = value,
                        CreatedAt = DateTime.Now
                    };
                    // New rows get CreatedAt only; UpdatedAt is not set on insert.
                    result &= GenericRepository.Insert(dto);
                }
            }
            return result;
        }

        /// <summary>
        /// Same upsert logic as UpsertEmployeeParameters, applied to EmployeesPackageHours rows
        /// through EmployeePackageHourDto.
        /// </summary>
        public bool UpsertEmployeePackageHours(Guid idEmployees, System.Collections.Generic.IList<System.Collections.Generic.KeyValuePair<string, string>> entries)
        {
            if (entries == null || entries.Count == 0) return true;
            bool result = true;
            foreach (var entry in entries)
            {
                var name = entry.Key ?? string.Empty;
                var value = entry.Value ?? string.Empty;
                var existing = GenericRepository.QueryCustom<EmployeePackageHourDto>(
                    @"SELECT TOP 1 *
                          FROM EmployeesPackageHours
                          WHERE deletedAt IS NULL
                            AND idEmployees = @IdEmployees
                            AND LOWER(name) = LOWER(@Name)",
                    new { IdEmployees = idEmployees, Name = name }).FirstOrDefault();
                if (existing != null)
                {
                    if (existing.Value != value)
                    {
                        existing.Value = value;
                        existing.UpdatedAt = DateTime.Now;
                        result &= GenericRepository.Update(existing);
                    }
                }
                else
                {
                    var dto = new EmployeePackageHourDto
                    {
                        IdEmployees = idEmployees,
                        Name = name,
                        Value = value,
                        CreatedAt = DateTime.Now
                    };
                    result &= GenericRepository.Insert(dto);
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the undeleted employee-alert links for one alert.
        /// </summary>
        public List<EmployeeAlertDto> GetEmployeeAlertListDtoByAlert(Guid idAlerts)
        {
            string query = @"
                SET DATEFORMAT ymd
                SELECT ea.*
                FROM EmployeesAlerts ea
                WHERE ea.deletedAt IS NULL 
                  AND ea.idAlerts = @IdAlerts";

            return GenericRepository.QueryCustom<EmployeeAlertDto>(query, new { IdAlerts = idAlerts }).ToList();
        }

        /// <summary>
        /// Lists the employee's live conversations, newest first, each with its creator, the last
        /// message and its sender, one other participant, and the unread count. The SELECT emits
        /// column groups e, e1, c plus UnreadCount, m, e2, separated by the Split1 to Split4 marker
        /// columns. That group order must match the Type array and the mapper indexes below.
        /// UnreadCount sits after c.* so it falls in the conversation group. Unread means messages
        /// not sent by this employee, not deleted, and with no ChatMessageReads row for this
        /// employee. The other participant is the first one returned that is not this employee,
        /// with no ordering given, so in group chats it can be any member.
        /// </summary>
        public List<ChatConversationAggregateDto> GetChatConversationsByEmployee(Guid idEmployees)
        {
            string query = @"
                SET DATEFORMAT ymd;
                SELECT 
                    e.*, 
                    '' AS Split1, 
                    e1.*, 
                    '' AS Split2, 
                    c.*, 
                    ISNULL(unread.Count, 0) AS UnreadCount,
                    '' AS Split3, 
                    m.*, 
                    '' AS Split4, 
                    e2.*
                FROM ChatConversations c
                INNER JOIN ChatConversationParticipants p ON c.Id = p.IdChatConversations
                INNER JOIN Employees e ON e.idemployees = c.idEmployeeWhoCreated
                OUTER APPLY (
                    SELECT TOP 1 *
                    FROM ChatMessages m
                    WHERE m.idChatConversations = c.Id
                    ORDER BY m.sendDate DESC
                ) m
                LEFT JOIN Employees e1 ON e1.idEmployees = m.idEmployeeWhoSent
                OUTER APPLY (
                    SELECT TOP 1 p2.*
                    FROM ChatConversationParticipants p2
                    WHERE p2.IdChatConversations = c.Id 
                      AND p2.IdEmployee <> p.IdEmployee
                ) pOther
                LEFT JOIN Employees e2 ON e2.IdEmployees = pOther.IdEmployee
                OUTER APPLY (
                    SELECT COUNT(*) AS Count
                    FROM ChatMessages m2
                    LEFT JOIN ChatMessageReads r ON m2.Id = r.IdChatMessages AND r.idEmployee = p.IdEmployee
                    WHERE m2.IdChatConversations = c.Id 
                      AND m2.idEmployeeWhoSent <> p.IdEmployee
                      AND m2.DeletedAt IS NULL
                      AND r.Id IS NULL
                ) unread

                WHERE 
                    c.deletedAt IS NULL 
                    AND p.DeletedAt IS NULL
                    AND p.idEmployee = @IdEmployees
                ORDER BY c.lastMessageAt DESC ";


            // The split string names the marker columns that divide each row into the five typed
            // objects, in the same order as the Type array.
            var result = GenericRepository.QueryMultipleObjects(
                query,
                new Type[] { typeof(EmployeeDto), typeof(EmployeeDto),typeof(ChatConversationDto), typeof(ChatMessageDto), typeof(EmployeeDto) },
                objects =>
                {
                    // The creator is cast with as and left as is, so it can be null. The last
                    // sender, last message and other participant fall back to empty DTOs when
                    // their outer-joined columns are absent.
                    var employeeWhoCreated = objects[0] as EmployeeDto;
                    var employeeWhoSendLastMessage = objects[1] as EmployeeDto ?? new EmployeeDto();
                    // The conversation comes from the driving table of the query, so it is cast
                    // directly.
                    var conversation = (ChatConversationDto)objects[2];
                    var lastMessage = objects[3] as ChatMessageDto ?? new ChatMessageDto();
                    var employeeOther = objects[4] as EmployeeDto ?? new EmployeeDto();
                    return new ChatConversationAggregateDto( ) { EmployeeWhoCreated = employeeWhoCreated, EmployeeWhoSendLastMessage = employeeWhoSendLastMessage, EmployeeOther=employeeOther, ChatConversation = conversation, LastChatMessage = lastMessage };
                },
                new { IdEmployees = idEmployees },
                "Split1,Split2,Split3,Split4");

            return result.ToList();
        }

        /// <summary>
        /// A lighter, paged form of the conversation list that returns only ids, names, flags, the
        /// unread count and the last message text. OFFSET and FETCH rely on the ORDER BY by
        /// lastMessageAt. For example, skip 20 and take 10 return the 21st to 30th conversations.
        /// </summary>
        public List<ChatConversationListItemDto> GetChatConversationsByEmployeePaginated(Guid idEmployee, int skip, int take)
        {
            string query = @"
        SET DATEFORMAT ymd;
        SELECT 
            c.Id,
            c.Name,
            c.IsGroup,
            c.LastMessageAt,
            ISNULL(unread.Count, 0) AS UnreadCount,
            m.Content AS LastMessage
        FROM ChatConversations c
        INNER JOIN ChatConversationParticipants p ON c.Id = p.IdChatConversations
        OUTER APPLY (
            SELECT TOP 1 m.Content
            FROM ChatMessages m
            WHERE m.idChatConversations = c.Id
            ORDER BY m.sendDate DESC
        ) m
        OUTER APPLY (
            SELECT COUNT(*) AS Count
            FROM ChatMessages m2
            LEFT JOIN ChatMessageReads r ON m2.Id = r.IdChatMessages AND r.idEmployee = p.IdEmployee
            WHERE m2.IdChatConversations = c.Id 
              AND m2.idEmployeeWhoSent <> p.IdEmployee
              AND m2.DeletedAt IS NULL
              AND r.Id IS NULL
        ) unread
        WHERE 
            c.deletedAt IS NULL 
            AND p.DeletedAt IS NULL
            AND p.idEmployee = @IdEmployee
        ORDER BY c.lastMessageAt DESC
        OFFSET @Skip ROWS FETCH NEXT @Take ROWS ONLY
    ";

            return GenericRepository.QueryCustom<ChatConversationListItemDto>(query, new { IdEmployee = idEmployee, Skip = skip, Take = take }).ToList();
        }

        /// <summary>
        /// Finds a non-group conversation in which both employees are live participants. Each
        /// employee is matched by its own join on participants, so swapping the two arguments finds
        /// the same conversations. It returns the first match or null. Any exception is rethrown
        /// wrapped, with the original as the inner exception.
        /// </summary>
        public ChatConversationDto GetDirectConversationBetweenEmployees(Guid idEmployee1, Guid idEmployee2)
        {
            try
            {
                var query = @"
            SELECT c.*
            FROM ChatConversations c
            INNER JOIN ChatConversationParticipants p1 ON c.Id = p1.IdChatConversations
            INNER JOIN ChatConversationParticipants p2 ON c.Id = p2.IdChatConversations
            WHERE c.IsGroup = 0
            AND p1.idEmployee = @idEmployee1 AND p2.idEmployee = @idEmployee2
            AND c.DeletedAt IS NULL AND p1.DeletedAt IS NULL AND p2.DeletedAt IS NULL";

                var conversation = GenericRepository.QueryCustom<ChatConversationDto>(query, new { idEmployee1, idEmployee2 });
                return conversation.FirstOrDefault();
            }
            catch (Exception ex)
            {
                throw new Exception("Erro ao verificar conversa direta entre funcionários", ex);
            }
        }

        /// <summary>
        /// Returns the id of an existing direct conversation between the two employees, or creates
        /// one with both as participants. The lookup comes first so repeated calls reuse one
        /// conversation instead of creating another.
        /// </summary>
        public Guid CreateDirectConversation(Guid idEmployee1, Guid idEmployee2)
        {
            try
            {
                // Verificar se já existe uma conversa direta entre eles
                var existingConversation = GetDirectConversationBetweenEmployees(idEmployee1, idEmployee2);

                if (existingConversation != null)
                    return existingConversation.Id;

                // The conversation is named after the second employee. If that employee is not
                // found, the fixed fallback text is used.
                var employeeToSendTheMessage = GenericRepository.Get<EmployeeDto>(idEmployee2);
                var conversationName = employeeToSendTheMessage?.Name ?? "Conversa Privada";

                // Criar nova conversa
                var conversation = new ChatConversationDto
                {
                    IdEmployeeWhoCreated = idEmployee1,
                    Name = conversationName,
                    IsGroup = false,
                    LastMessageAt = DateTime.Now
                };

                // The conversation is inserted first. The participants are built from
                // conversation.Id as it stands after this Insert.
                bool inserted = GenericRepository.Insert(conversation);
                if (!inserted)
                    throw new Exception("Erro ao criar conversa");

                // Adicionar participantes
                var participant1 = new ChatConversationParticipantDto
                {
                    IdChatConversations = conversation.Id,
                    IdEmployee = idEmployee1,
                    IsAdmin = true
                };

                // The first employee is admin and the second is not.
                var participant2 = new ChatConversationParticipantDto
                {
                    IdChatConversations = conversation.Id,
                    IdEmployee = idEmployee2,
                    IsAdmin = false
                };

                // The && short-circuits: if the first participant insert fails, the second is not
                // attempted. Rows already inserted are not removed by this method.
                inserted = GenericRepository.Insert(participant1) && GenericRepository.Insert(participant2);
                if (!inserted)
                    throw new Exception("Erro ao adicionar participantes");

                return conversation.Id;
            }
            catch (Exception ex)
            {
                // Every failure, including the exceptions thrown above, is wrapped once more, so
                // callers see this message with the specific cause as the inner exception.
                throw new Exception("Erro ao criar conversa direta", ex);
            }
        }

        /// <summary>
        /// Creates a group conversation and one participant row per id in participantIds. The
        /// creator is only added, and made admin, if creatorId appears in that list. A null list
        /// throws inside the loop and is wrapped. Duplicate ids produce duplicate participant rows.
        /// </summary>
        public Guid CreateGroupConversation(string name, Guid creatorId, List<Guid> participantIds)
        {
            try
            {
                // Criar nova conversa em grupo
                var conversation = new ChatConversationDto
                {
                    IdEmployeeWhoCreated = creatorId,
                    Name = name,
                    IsGroup = true,
                    LastMessageAt = DateTime.Now
                };

                bool inserted = GenericRepository.Insert(conversation);
                if (!inserted)
                    throw new Exception("Erro ao criar grupo");

                // Adicionar todos os participantes
                foreach (var participantId in participantIds)
                {
                    var participant = new ChatConversationParticipantDto
                    {
                        IdChatConversations = conversation.Id,
                        IdEmployee = participantId,
                        // Marcar criador como admin
                        IsAdmin = participantId == creatorId
                    };

                    // The loop stops at the first failed insert. The conversation and any
                    // participants inserted before it stay in place.
                    inserted = GenericRepository.Insert(participant);
                    if (!inserted)
                        throw new Exception($"Erro ao adicionar participante {participantId}");
                }

                return conversation.Id;
            }
            catch (Exception ex)
            {
                throw new Exception("Erro ao criar conversa em grupo", ex);
            }
        }

        /// <summary>
        /// The inner join with Employees adds ParticipantName, and it drops participant rows whose
        /// employee id has no Employees row.
        /// </summary>
        public List<ChatConversationParticipantDto> GetChatConversationParticipants(Guid idConversation)
        {
            try
            {
                var query = @"
            SELECT p.*, e.name as ParticipantName
            FROM ChatConversationParticipants p
            JOIN Employees e ON p.idEmployee = e.IdEmployees
            WHERE p.IdChatConversations = @IdConversation AND p.DeletedAt IS NULL";

                var participants = GenericRepository.QueryCustom<ChatConversationParticipantDto>(query, new { IdConversation = idConversation });
                return participants.ToList();
            }
            catch (Exception ex)
            {
                throw new Exception("Erro ao obter participantes da conversa", ex);
            }
        }

        /// <summary>
        /// Returns true only when at least one undeleted participant row links the employee to the
        /// conversation. The count is read through a dynamic row by its Count alias.
        /// </summary>
        public bool IsUserInConversation(Guid idConversation, Guid idEmployee)
        {
            try
            {
                var query = @"
            SELECT COUNT(1) as Count
            FROM ChatConversationParticipants
            WHERE IdChatConversations = @IdConversation 
            AND idEmployee = @idEmployee
            AND DeletedAt IS NULL";

                var result = GenericRepository.QueryCustom<dynamic>(query, new { IdConversation = idConversation, idEmployee = idEmployee }).FirstOrDefault();
                // A missing row or a count of 0 both give false.
                return result != null && result.Count > 0;
            }
            catch (Exception ex)
            {
                throw new Exception("Erro ao verificar participação na conversa", ex);
            }
        }


    }
}
