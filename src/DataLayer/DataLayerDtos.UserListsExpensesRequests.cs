/*
 * Builds SQL Server query text for lookup lists and runs it through GenericRepository, which maps
 * the rows onto DTOs. The lists cover profiles, schedules, departments, cost centers, devices,
 * employees, expenses, material requests, zones and more. Each method puts its filter values
 * straight into the SQL string, and most queries start with SET DATEFORMAT ymd so quoted date
 * literals are read in year-month-day order. Several methods take an isAdmin flag that picks
 * between a plain table read and a join through a per-user link table. Queries that fill several
 * DTOs per row use QueryMultipleObjects, with blank marker columns named Split1, Split2 and Split3
 * that tell it where to cut each row.
 */
using DataLayer.Repositories;
using System;
using System.Collections.Generic;
using System.Linq;
using time.track.logic;
using time.track.logic.Dtos;

namespace DataLayer
{
    public partial class DataLayerDtos
    {
        /// <summary>
        /// An empty department list adds no filter and returns every non-deleted profile. Otherwise
        /// a profile is kept if it is available to all departments, has the fixed id below, or is
        /// linked through ProfileDepartments to any listed department. Count is read directly, so
        /// the list must not be null.
        /// </summary>
        public List<ProfileDto> GetProfileListDtos(List<Guid> idDepartmentList)
        {
            // The clause starts with AND so it can follow "deletedAt IS NULL" in the main query.
            // With two department ids, ListGuidToStringSql fills the IN list from both.
            var where = idDepartmentList.Count == 0 ? string.Empty : $"AND (availableToAllDepartments = 1 OR idProfile = '88ef540a-3a00-4187-9cd8-89bd5877e692' OR idProfile in (SELECT idProfile FROM ProfileDepartments WHERE idDepartment in ({SharedUtils.ListGuidToStringSql(idDepartmentList)})))";
            var sql = $@"
                SET DATEFORMAT ymd;
                SELECT *
                FROM Profile 
                WHERE deletedAt IS NULL 
                {where}
                ORDER BY name ";
            return GenericRepository.QueryCustom<ProfileDto>(sql).ToList();
        }

        /// <summary>
        /// Same rule as GetProfileListDtos, applied to schedules: an empty list returns all of
        /// them, and otherwise the result is schedules available to all, the fixed schedule id, or
        /// schedules linked through SchedulesDepartments.
        /// </summary>
        public List<ScheduleDto> GetScheduleListDtos(List<Guid> idDepartmentList)
        {
            var where = idDepartmentList.Count == 0 ? string.Empty : $"AND (availableToAllDepartments = 1 OR idSchedules = '0c4ee874-5dfc-4f9d-8b8f-be71e65fb8af' OR idSchedules in (SELECT idSchedules FROM SchedulesDepartments WHERE idDepartment in ({SharedUtils.ListGuidToStringSql(idDepartmentList)})))";
            var sql = $@"
                SET DATEFORMAT ymd;
                SELECT *
                FROM Schedules 
                WHERE deletedAt IS NULL 
                {where}
                ORDER BY name ";
            return GenericRepository.QueryCustom<ScheduleDto>(sql).ToList();
        }

        /// <summary>
        /// Returns the non-deleted department links of one profile, in no particular order.
        /// </summary>
        public List<ProfileDepartmentDto> GetProfileDepartmentListDtoByProfile(Guid idProfile)
        {
            var sql = $@"
                SET DATEFORMAT ymd;
                SELECT *
                FROM ProfileDepartments
                WHERE deletedAt IS NULL
                    AND idProfile = '{idProfile}' ";
            return GenericRepository.QueryCustom<ProfileDepartmentDto>(sql).ToList();
        }

        /// <summary>
        /// When isAdmin is true, idUsers is ignored and every non-deleted cost center is returned.
        /// Otherwise only the cost centers linked to the user through UsersCostCenter are returned.
        /// </summary>
        public List<CostCenterDto> GetCostCenterListDtoByUser(Guid idUsers, bool isAdmin)
        {
            string sql;

            if (isAdmin)
            {
                sql = @"
                SELECT *
                FROM CostCenter
                WHERE deletedAt IS NULL
                ORDER BY name";
            }
            else
            {
                // The link row and the cost center must both be non-deleted, so removing either
                // one hides the cost center from this user.
                sql = $@"
                SELECT cc.*
                FROM CostCenter cc
                JOIN UsersCostCenter ucc ON cc.idCostCenter = ucc.idCostCenter
                WHERE cc.deletedAt IS NULL AND ucc.deletedAt IS NULL AND ucc.idUsers = '{idUsers}'
                ORDER BY cc.name";
            }

            return GenericRepository.QueryCustom<CostCenterDto>(sql).ToList();
        }

        /// <summary>
        /// Same admin/non-admin split as the cost center list, using UsersDepartment as the link
        /// table.
        /// </summary>
        public List<DepartmentDto> GetDepartmentListDtoByUser(Guid idUsers, bool isAdmin)
        {
            string sql;

            if (isAdmin)
            {
                sql = @"
                SELECT *
                FROM Department
                WHERE deletedAt IS NULL
                ORDER BY name";
            }
            else
            {
                sql = $@"
                SELECT d.*
                FROM Department d
                JOIN UsersDepartment ud ON d.idDepartment = ud.idDepartment
                WHERE d.deletedAt IS NULL AND ud.deletedAt IS NULL AND ud.idUsers = '{idUsers}'
                ORDER BY d.name";
            }

            return GenericRepository.QueryCustom<DepartmentDto>(sql).ToList();
        }

        /// <summary>
        /// Same admin/non-admin split, using UsersDevices as the link table.
        /// </summary>
        public List<DeviceDto> GetDeviceListDtoByUser(Guid idUsers, bool isAdmin)
        {
            string sql;

            if (isAdmin)
            {
                sql = @"
                SELECT *
                FROM Devices
                WHERE deletedAt IS NULL
                ORDER BY name";
            }
            else
            {
                sql = $@"
                SELECT d.*
                FROM Devices d
                JOIN UsersDevices ud ON d.idDevices = ud.idDevices
                WHERE d.deletedAt IS NULL AND ud.deletedAt IS NULL AND ud.idUsers = '{idUsers}'
                ORDER BY d.name";
            }

            return GenericRepository.QueryCustom<DeviceDto>(sql).ToList();
        }

        /// <summary>
        /// Picks one of three queries, and the checks run in order: isAdmin wins over onlyIsData,
        /// which wins over the scoped query. All three share the same select list and joins. The
        /// INNER JOINs to Department and City leave out employees without a matching department or
        /// city row. OUTER APPLY takes at most one EmployeeProfile row whose dataInit to dataEnd
        /// window contains the current time. The LEFT JOIN then gives null profile columns when no
        /// such row exists.
        /// </summary>
        public List<EmployeeAggregateDto> GetEmployeeListDtoByUser(Guid idUsers, bool isAdmin, bool onlyIsData, Guid idEmployees) 
        {
            string sql;
            // The admin query keeps employees with typeOfApproval 0, 3 or 4 and leaves out the
            // employee whose id is Oids.idEmployee.
            if (isAdmin)
            {
                sql = $@"
                SET DATEFORMAT ymd;
                SELECT e.*, '' AS Split1, d.*, '' AS Split2, c.*, '' AS Split3, p.*
                FROM Employees e
                INNER JOIN Department d ON e.idDepartment = d.idDepartment
                INNER JOIN City c ON e.city = c.idCity
                OUTER APPLY (
                    SELECT TOP 1 ep.idProfile
                    FROM EmployeeProfile ep
                    WHERE ep.deletedAt IS NULL 
                      AND ep.idEmployee = e.idEmployees
                      AND '{SharedUtils.DateTimeNowToString("yyyy-MM-dd HH:mm:ss")}' BETWEEN ep.dataInit AND ep.dataEnd
                ) ep
                LEFT JOIN Profile p ON p.idProfile = ep.idProfile AND p.deletedAt IS NULL

                WHERE e.deletedAt IS NULL
                    AND (e.typeOfApproval = 0 OR e.typeOfApproval = 3 OR e.typeOfApproval = 4)
                    AND e.idEmployees <> '{Oids.idEmployee}'
                ORDER BY e.number";
            }
            else if (onlyIsData)
            {
                // Returns only the employee with the given idEmployees, whatever its
                // typeOfApproval.
                sql = $@"
                SET DATEFORMAT ymd;
                SELECT e.*, '' AS Split1, d.*, '' AS Split2, c.*, '' AS Split3, p.*
                FROM Employees e
                INNER JOIN Department d ON e.idDepartment = d.idDepartment
                INNER JOIN City c ON e.city = c.idCity
                OUTER APPLY (
                    SELECT TOP 1 ep.idProfile
                    FROM EmployeeProfile ep
                    WHERE ep.deletedAt IS NULL 
                      AND ep.idEmployee = e.idEmployees
                      AND '{SharedUtils.DateTimeNowToString("yyyy-MM-dd HH:mm:ss")}' BETWEEN ep.dataInit AND ep.dataEnd
                ) ep
                LEFT JOIN Profile p ON p.idProfile = ep.idProfile AND p.deletedAt IS NULL

                WHERE e.deletedAt IS NULL
                    AND e.idEmployees = '{idEmployees}'
                ORDER BY e.number";
            }
            else
            {
                // The scoped query keeps an employee in three cases: it belongs to one of the
                // user's departments, it is linked in EmployeeSuperior with idEmployees as its
                // superior, or it is idEmployees itself. idEmployees therefore serves both as the
                // caller's own employee id and as the superior id. The typeOfApproval filter
                // applies to all three cases, including the self case.
                sql = $@"
                SET DATEFORMAT ymd;
                SELECT e.*, '' AS Split1, d.*, '' AS Split2, c.*, '' AS Split3, p.*
                FROM Employees e
                INNER JOIN Department d ON e.idDepartment = d.idDepartment
                INNER JOIN City c ON e.city = c.idCity
                OUTER APPLY (
                    SELECT TOP 1 ep.idProfile
                    FROM EmployeeProfile ep
                    WHERE ep.deletedAt IS NULL 
                      AND ep.idEmployee = e.idEmployees
                      AND '{SharedUtils.DateTimeNowToString("yyyy-MM-dd HH:mm:ss")}' BETWEEN ep.dataInit AND ep.dataEnd
                ) ep
                LEFT JOIN Profile p ON p.idProfile = ep.idProfile AND p.deletedAt IS NULL

                WHERE e.deletedAt IS NULL 
                    AND (e.typeOfApproval = 0 OR e.typeOfApproval = 3 OR e.typeOfApproval = 4)
                    AND (
                        e.idDepartment IN (SELECT idDepartment FROM UsersDepartment WHERE deletedAt IS NULL AND idUsers = '{idUsers}')
                        OR e.idEmployees IN (SELECT idEmployees FROM EmployeeSuperior WHERE deletedAt IS NULL AND idEmployeesSuperior = '{idEmployees}')
                        OR e.idEmployees = '{idEmployees}'
                    )      
                ORDER BY e.number";
            }


            // QueryMultipleObjects cuts each row at every column named in splitOn. The Type array
            // must therefore list the DTOs in the same order as the column groups e.*, d.*, c.*
            // and p.* in the SELECT.
            var employees = GenericRepository.QueryMultipleObjects(sql, new Type[] { typeof(EmployeeDto), typeof(DepartmentDto), typeof(CityDto), typeof(ProfileDto) }, (objects) =>
            {
                var employee = (EmployeeDto)objects[0];
                var department = (DepartmentDto)objects[1];
                var city = (CityDto)objects[2];
                // The profile object can be null when no current profile assignment matched. It is
                // replaced with an empty ProfileDto so callers can read Profile without a null
                // check.
                var profile = (ProfileDto)objects[3] ?? new ProfileDto();

                return new EmployeeAggregateDto
                {
                    Employee = employee,
                    Department = department,
                    City = city,
                    Profile = profile,
                };
            }, splitOn: "Split1,Split2,Split3").ToList();

            return employees;
        }

        /// <summary>
        /// Returns the non-deleted departments linked to one schedule. The link row and the
        /// department must both be non-deleted.
        /// </summary>
        public List<DepartmentDto> GetDepartmentListDtoBySchedule(Guid idSchedules)
        {
            string sql = $@"
                SET DATEFORMAT ymd;
                SELECT d.*
                FROM SchedulesDepartments sd
                JOIN Department d ON sd.idDepartment = d.idDepartment
                WHERE sd.deletedAt IS NULL AND d.deletedAt IS NULL
                    AND sd.idSchedules = '{idSchedules}' ";

            return GenericRepository.QueryCustom<DepartmentDto>(sql).ToList();
        }

        /// <summary>
        /// A null or empty employee list returns an empty list without querying. This also avoids
        /// producing an empty IN () clause. option 1 to 3 filter on status, and 4 filters on paid
        /// whatever the status. Any other value, such as 0, adds no extra filter.
        /// </summary>
        public List<ExpenseWithApprovalsDto> GetExpenseListDto(List<Guid> idEmployeesList, DateTime startDate, DateTime endDate, int option)
        {
            if (idEmployeesList == null || !idEmployeesList.Any())
            {
                return new List<ExpenseWithApprovalsDto>();
            }

            string whereCondition = string.Empty;

            if (option == 1)
            {
                whereCondition = "AND e.status = 0"; // Pendente
            }
            else if (option == 2)
            {
                whereCondition = "AND e.status = 1"; // Autorizado
            }
            else if (option == 3)
            {
                whereCondition = "AND e.status = 2"; // Recusado
            }
            else if (option == 4)
            {
                whereCondition = "AND e.paid = 1"; // Pago
            }

            // Approvals joins every approval of the expense into one text, oldest first. Each
            // entry starts with CHAR(10), and STUFF removes the first character, so entries end up
            // separated by newlines. For example, two approvals give "A (Aprovado em ...)" then a
            // newline, then "B (Rejeitado em ...)". Any approvalStatus other than 1 is labelled
            // Rejeitado. CONVERT style 120 writes the date as yyyy-mm-dd hh:mi:ss. An expense with
            // no approvals gets a null Approvals. The BETWEEN on requestDate includes both
            // endpoints.
            string sql = $@"
                SET DATEFORMAT ymd;
                SELECT 
                    e.id AS IdExpenses,
                    e.idEmployees AS IdEmployees,
                    e.idExpenseTypes AS IdExpenseTypes,
                    emp.number AS EmployeeNumber,
                    emp.name AS EmployeeName,
                    d.name AS DepartmentName,
                    et.name AS ExpenseType,
                    e.status AS Status,
                    e.description AS Description,
                    e.requestedValue AS RequestedValue,
                    e.approvedValue AS ApprovedValue,
                    e.approvalLevel AS ApprovalLevel,
                    e.expectedPaymentDate AS ExpectedPaymentDate,
                    e.paid AS Paid,
                    e.RequestDate AS RequestDate,
                    STUFF(
                        (
                            SELECT CHAR(10) + approver.name + ' (' + 
                                    CASE WHEN ea.approvalStatus = 1 THEN 'Aprovado' ELSE 'Rejeitado' END + 
                                    ' em ' + CONVERT(VARCHAR, ea.approvalDate, 120) + ')'
                            FROM ExpenseApprovals ea
                            LEFT JOIN Employees approver ON ea.idEmployees = approver.idEmployees
                            WHERE ea.idExpenses = e.id
                            ORDER BY ea.approvalDate ASC 
                            FOR XML PATH(''), TYPE
                        ).value('.', 'NVARCHAR(MAX)'), 1, 1, ''
                    ) AS Approvals
                FROM Expenses e
                JOIN Employees emp ON e.idEmployees = emp.idEmployees
                JOIN ExpenseTypes et ON e.idExpenseTypes = et.id
                JOIN Department d ON emp.idDepartment = d.idDepartment
                WHERE e.deletedAt IS NULL
                    AND e.idEmployees IN ({SharedUtils.ListGuidToStringSql(idEmployeesList)})
                    AND e.requestDate BETWEEN '{SharedUtils.DateTimeToString(startDate)}' AND '{SharedUtils.DateTimeToString(endDate)}'
                    {whereCondition}
                ORDER BY e.idEmployees, e.requestDate";

            return GenericRepository.QueryCustom<ExpenseWithApprovalsDto>(sql).ToList();
        }


        /// <summary>
        /// Returns the non-deleted attachments of one expense, in no set order.
        /// </summary>
        public List<ExpenseAttachmentDto> GetExpenseAttachmentListDtoByExpense(Guid id)
        {
            string sql = $@"
                SET DATEFORMAT ymd;
                SELECT ea.*
                FROM ExpenseAttachments ea
                WHERE ea.deletedAt IS NULL 
                    AND ea.idExpenses = '{id}' ";
            return GenericRepository.QueryCustom<ExpenseAttachmentDto>(sql).ToList();
        }


        /// <summary>
        /// Returns the superior links where the given employee is the subordinate.
        /// </summary>
        public List<EmployeeSuperiorDto> GetEmployeeSuperiorListDtoByEmployee(Guid idEmployees)
        {
            string sql = $@"
                SET DATEFORMAT ymd;
                SELECT *
                FROM EmployeeSuperior
                WHERE deletedAt IS NULL
                    AND idEmployees = '{idEmployees}' ";
            return GenericRepository.QueryCustom<EmployeeSuperiorDto>(sql).ToList();
        }

        /// <summary>
        /// Returns the reverse lookup: the links where the given employee is the superior.
        /// </summary>
        public List<EmployeeSuperiorDto> GetEmployeeSuperiorListDtoBySuperior(Guid idEmployeesSuperior)
        {
            string sql = $@"
                SET DATEFORMAT ymd;
                SELECT *
                FROM EmployeeSuperior
                WHERE deletedAt IS NULL
                    AND idEmployeesSuperior = '{idEmployeesSuperior}' ";
            return GenericRepository.QueryCustom<EmployeeSuperiorDto>(sql).ToList();
        }

        /// <summary>
        /// Single quotes are doubled so the value stays inside its SQL literal. LIKE with % on both
        /// sides matches any typeOfLevel that contains the text. A null typeOfLevel interpolates as
        /// empty, giving '%%', which matches every non-null typeOfLevel. Results are ordered by
        /// level, ascending.
        /// </summary>
        public List<EmployeeSuperiorDto> GetEmployeeSuperiorListDtoByEmployeeAndType(Guid idEmployees, string typeOfLevel)
        {
            string escapedTypeOfLevel = typeOfLevel?.Replace("'", "''");
            string sql = $@"
                SET DATEFORMAT ymd;
                SELECT *
                FROM EmployeeSuperior
                WHERE deletedAt IS NULL
                    AND idEmployees = '{idEmployees}' 
                    AND typeOfLevel like '%{escapedTypeOfLevel}%'
                ORDER BY level";
            return GenericRepository.QueryCustom<EmployeeSuperiorDto>(sql).ToList();
        }

        /// <summary>
        /// Merges two kinds of history rows for the listed employees. Department rows have an empty
        /// relatedNumber, and relatedName is the department from DepartmentHistory, while
        /// department holds the current one. Superior rows take their start and end from the
        /// EmployeeSuperior row's createdAt and deletedAt, and there is no deletedAt filter, so
        /// ended links still appear with an end date. The superior must be enabled with
        /// typeOfApproval 0, 3 or 4. UNION removes duplicate rows, and the final ORDER BY sorts the
        /// combined result. A null or empty list returns an empty list without querying.
        /// </summary>
        public List<EmployeeChangeHistory> GetEmployeeChangeHistoryDto(List<Guid> idEmployeesList, DateTime startDate, DateTime endDate)
        {
            if (idEmployeesList == null || !idEmployeesList.Any())
            {
                return new List<EmployeeChangeHistory>();
            }

            string sql = $@"
            SET DATEFORMAT ymd;
            SELECT e1.number, e1.name, d.name AS department, '' AS relatedNumber, d2.name AS relatedName, dh.startDate AS startDate, dh.endDate AS endDate, 'Departamento' AS type
            FROM Employees e1
            INNER JOIN Department d ON e1.idDepartment = d.idDepartment
            INNER JOIN DepartmentHistory dh ON e1.idEmployees = dh.idEmployee
            INNER JOIN Department d2 ON dh.idDepartment = d2.idDepartment
            WHERE e1.idEmployees IN ({SharedUtils.ListGuidToStringSql(idEmployeesList)})
            AND dh.startDate BETWEEN '{SharedUtils.DateTimeToString(startDate)}' AND '{SharedUtils.DateTimeToString(endDate)}'

            UNION

            SELECT e1.number, e1.name, d.name AS department, e2.number AS relatedNumber, e2.name AS relatedName, es.createdAt AS startDate, es.deletedAt AS endDate, 'Chefia' AS type
            FROM Employees e1
            INNER JOIN Department d ON e1.idDepartment = d.idDepartment
            INNER JOIN EmployeeSuperior es ON e1.idEmployees = es.idEmployees
            INNER JOIN Employees e2 ON es.idEmployeesSuperior = e2.idEmployees
            WHERE e2.enable = 'True' AND e2.typeOfApproval IN (0, 3, 4)
            AND e1.idEmployees IN ({SharedUtils.ListGuidToStringSql(idEmployeesList)})
            AND es.createdAt BETWEEN '{SharedUtils.DateTimeToString(startDate)}' AND '{SharedUtils.DateTimeToString(endDate)}'

            ORDER BY number, startDate;";

            return GenericRepository.QueryCustom<EmployeeChangeHistory>(sql).ToList();
        }

        /// <summary>
        /// Several rows can share an idGeneral. Sorting by createdAt descending makes
        /// FirstOrDefault return the newest one, or null if there are none.
        /// </summary>
        public TrackingRequestDto GetTrackingRequestDtoByIdGeneral(Guid idGeneral)
        {
            string sql = $@"
                SET DATEFORMAT ymd;
                SELECT t.*
                FROM TrackingRequests AS t
                WHERE t.deletedAt IS NULL                 
                    AND t.idGeneral = '{idGeneral}'
                ORDER BY createdAt DESC ";
            return GenericRepository.QueryCustom<TrackingRequestDto>(sql).FirstOrDefault();
        }

        /// <summary>
        /// With deleted false, only non-deleted rows are returned. With deleted true, the deletedAt
        /// filter is dropped, so deleted and non-deleted rows are both returned. The where fragment
        /// ends with AND so it joins the approved condition. approved is converted by BoolToInt and
        /// compared as a quoted value.
        /// </summary>
        public List<EmployeeDataChangedDto> GetEmployeeDataChangedListDto(bool approved, bool deleted, string order)
        {
            string where = "";
            if (!deleted)
            {
                where = "edc.deletedAt IS NULL AND";
            }
            // Only "DESC", trimmed and in any letter case, gives descending order. Null or any
            // other text gives ASC, so only these two keywords ever reach the ORDER BY.
            string orderDirection = string.Equals(order?.Trim(), "DESC", StringComparison.OrdinalIgnoreCase) ? "DESC" : "ASC";
            string sql = $@"
                SET DATEFORMAT ymd;
                SELECT edc.*
                FROM EmployeesDataChanged edc
                WHERE {where} edc.approved = '{SharedUtils.BoolToInt(approved)}' 
                ORDER BY edc.createdAt {orderDirection} ";
            return GenericRepository.QueryCustom<EmployeeDataChangedDto>(sql).ToList();
        }


        /// <summary>
        /// A null or empty employee list returns an empty list without querying. option 1 to 3
        /// filter on status, and any other value returns every status. The employee filter sits in
        /// the INNER JOIN condition, which has the same effect as placing it in WHERE.
        /// </summary>
        public List<MaterialRequestDto> GetMaterialRequestListDtoByEmployees(List<Guid> idEmployeesList, DateTime startDate, DateTime endDate, int option)
        {
            if (idEmployeesList == null || !idEmployeesList.Any())
            {
                return new List<MaterialRequestDto>();
            }

            string where = "";
            if (option == 1)
            {
                where = "AND mr.status = 0"; // Pendente
            }
            else if (option == 2)
            {
                where = "AND mr.status = 1"; // Autorizado
            }
            else if (option == 3)
            {
                where = "AND mr.status = 2"; // Recusado
            }

            // SET DATEFORMAT has no semicolon here and relies on the line break before SELECT to
            // end the statement. createdAt BETWEEN includes both endpoints.
            string sql = $@"SET DATEFORMAT ymd 
            SELECT mr.*
            FROM MaterialRequest mr
            INNER JOIN Employees e ON mr.idEmployees = e.idEmployees AND e.idEmployees in ({SharedUtils.ListGuidToStringSql(idEmployeesList)})
            WHERE mr.deletedAt IS NULL AND mr.createdAt BETWEEN '{SharedUtils.DateTimeToString(startDate)}' AND '{SharedUtils.DateTimeToString(endDate)}' {where}
            ORDER BY mr.createdAt ";
            return GenericRepository.QueryCustom<MaterialRequestDto>(sql).ToList();
        }


        /// <summary>
        /// Returns the non-deleted files of one material request, sorted by file name.
        /// </summary>
        public List<MaterialRequestFileDto> GetMaterialRequestFileListDtoByMaterialRequest(Guid idMaterialRequest)
        {
            string sql = $@"SET DATEFORMAT ymd 
            SELECT mr.*
            FROM MaterialRequestFiles mr
            WHERE mr.deletedAt IS NULL AND mr.idMaterialRequest = '{idMaterialRequest}' 
            ORDER BY mr.fileName ";
            return GenericRepository.QueryCustom<MaterialRequestFileDto>(sql).ToList();
        }

        /// <summary>
        /// Returns the non-deleted messages of one material request, oldest first.
        /// </summary>
        public List<MaterialRequestMessageDto> GetMaterialRequestMessageListDtoByMaterialRequest(Guid idMaterialRequest)
        {
            string sql = $@"SET DATEFORMAT ymd 
            SELECT mr.*
            FROM MaterialRequestMessages mr
            WHERE mr.deletedAt IS NULL AND mr.idMaterialRequest = '{idMaterialRequest}' 
            ORDER BY mr.createdAt ";
            return GenericRepository.QueryCustom<MaterialRequestMessageDto>(sql).ToList();
        }

        public List<HourPackageResumeDto> GetHourPackageResumeListDtoToApproveByEmployees(List<Guid> idEmployeesList, bool deleted)
        {
            // With deleted true, the query returns approved rows whose real type is
            // Oids.idTypeHoursPackageRealIgnore. With deleted false, it returns rows not yet
            // approved. Both cases require justificationByEmployee to be true, and rows are sorted
            // by employee number and then date.
            string where = deleted ? $"AND hpr.approved = 'true' AND hpr.idTypeHourPackageReal = '{Oids.idTypeHoursPackageRealIgnore}'" : "AND hpr.approved = 'false'";
            string sql = $@"SET DATEFORMAT ymd 
            SELECT hpr.*
            FROM HoursPackageResume hpr
            INNER JOIN Employees e ON hpr.idEmployee = e.idEmployees AND e.idEmployees in ({SharedUtils.ListGuidToStringSql(idEmployeesList)})
            WHERE hpr.deletedAt IS NULL AND hpr.justificationByEmployee = 'true' {where}
            ORDER BY e.number, hpr.date ";
            return GenericRepository.QueryCustom<HourPackageResumeDto>(sql).ToList();
        }

        /// <summary>
        /// Returns the non-deleted justifications of one absence, sorted by justificationName.
        /// </summary>
        public List<AbsencesJustificationDto> GetAbsencesJustificationListDtoByAbsence(Guid idAbsence)
        {
            string sql = $@"
                SET DATEFORMAT ymd;
                SELECT a.*
                FROM AbsencesJustification a
                WHERE a.deletedAt IS NULL 
                    AND a.idAbsences = '{idAbsence}'
                ORDER BY a.justificationName";
            return GenericRepository.QueryCustom<AbsencesJustificationDto>(sql).ToList();
        }

        /// <summary>
        /// Ordering by idPolygons and then createdAt keeps each polygon's rows together, in the
        /// order they were created.
        /// </summary>
        public List<ZoneGeofenceDto> GetZoneGeofenceListDtoByZone(Guid idZones)
        {
            string sql = $@"
                SET DATEFORMAT ymd;
                SELECT z.*
                FROM ZonesGeofences z
                WHERE z.deletedAt IS NULL 
                    AND z.idZones = '{idZones}'
                ORDER BY z.idPolygons, z.createdAt";
            return GenericRepository.QueryCustom<ZoneGeofenceDto>(sql).ToList();
        }

        /// <summary>
        /// Returns the non-deleted task-management rows of one zone, with no ORDER BY.
        /// </summary>
        public List<ZoneTaskManagementDto> GetZoneTaskManagementListDtoByZone(Guid idZones)
        {
            string sql = $@"
                SET DATEFORMAT ymd;
                SELECT z.*
                FROM ZonesTaskManagement z
                WHERE z.deletedAt IS NULL 
                    AND z.idZones = '{idZones}'";
            return GenericRepository.QueryCustom<ZoneTaskManagementDto>(sql).ToList();
        }

        /// <summary>
        /// The result has one item per user-role pair, so a user with two roles appears twice. A
        /// user with no non-deleted role does not appear. The user, the link and the role must all
        /// be non-deleted.
        /// </summary>
        public List<UserWithRoleDto> GetUserWithRoleListDto()
        {

            string sql = $@"
                SET DATEFORMAT ymd;
                SELECT u.*, '' AS Split1, r.*
                FROM Users u
                JOIN UsersRoles ur ON u.idUsers = ur.idUsers
                JOIN Roles r ON ur.idRoles = r.idRoles
                WHERE u.deletedAt IS NULL AND ur.deletedAt IS NULL AND r.deletedAt IS NULL ";

            // splitOn "Split1" ends the UserDto columns at the marker, and the remaining columns
            // fill the RoleDto.
            return GenericRepository.QueryMultipleObjects(sql, new Type[] { typeof(UserDto), typeof(RoleDto) }, (objects) =>
            {
                var user = (UserDto)objects[0];
                var role = (RoleDto)objects[1];

                return new UserWithRoleDto
                {
                    User = user,
                    Role = role,
                };
            }, splitOn: "Split1").ToList();
        }

        public int GetMaxEmployeeSuperior()
        {
            string sql = $"SELECT MAX(level) FROM EmployeeSuperior WHERE deletedAt IS NULL";
            // MAX returns NULL when no rows match. Reading the result as int? lets ?? turn that
            // case into 0.
            return GenericRepository.QueryScalar<int?>(sql) ?? 0;
        }

        public int GetMaxEmployeeNumber()
        {
            string sql = $"SELECT MAX(number) FROM Employees WHERE deletedAt IS NULL";
            // Uses the same NULL-to-0 rule. With no employees the method returns 0, and otherwise
            // it returns the highest number among non-deleted employees.
            return GenericRepository.QueryScalar<int?>(sql) ?? 0;
        }

        public List<AuthenticationPathDeviceDto> GetAuthenticationPathDeviceListDtoByAuthenticationPath(Guid idAuthenticationPath)
        {
            // Returns the devices of one authentication path, sorted by orderPath.
            string sql = $@"
                SET DATEFORMAT ymd;
                SELECT a.*
                FROM AuthenticationPathDevices a
                WHERE a.deletedAt IS NULL 
                    AND a.idAuthenticationPath = '{idAuthenticationPath}'
                ORDER BY a.orderPath";
            return GenericRepository.QueryCustom<AuthenticationPathDeviceDto>(sql).ToList();
        }

        public List<TimeZoneScheduleDto> GetTimeZoneScheduleListDtoByTimeZone(Guid idTimeZones)
        {
            // Returns the non-deleted schedule rows of one time zone, with no ORDER BY.
            string sql = $@"
                SET DATEFORMAT ymd;
                SELECT a.*
                FROM TimeZonesSchedules a
                WHERE a.deletedAt IS NULL 
                    AND a.idTimeZones = '{idTimeZones}' ";
            return GenericRepository.QueryCustom<TimeZoneScheduleDto>(sql).ToList();
        }
    }
}
