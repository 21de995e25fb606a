/*
 * Reads time-tracking records for users and employees from SQL Server and returns them as DTO
 * lists or single DTOs. Each method builds one SQL text and hands it to
 * GenericRepository.QueryCustom, or to QueryMultipleObjects when one row is split into several
 * DTOs. Each text starts with SET DATEFORMAT ymd, so date literals written year-month-day are read
 * in that order. Each text keeps only rows whose deletedAt is null. Every method that takes a list
 * of employee ids, except GetEmployeeAutomaticInOutListDtoToProcess, returns an empty list for a
 * null or empty list before any query runs. The methods share no state and need no call order.
 */
using Dapper;
using DataLayer.Repositories;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using time.track.logic.Dtos;

namespace DataLayer {
    public partial class DataLayerDtos {
        /// <summary>
        /// Returns the user's sector link rows, not the sectors; a link is live when its deletedAt
        /// is null, and a user with no live links gets an empty list.
        /// </summary>
        public List<UserSectorDto> GetUserSectorListDtoByUser(Guid idUsers) {
            string query = $@"
                SET DATEFORMAT ymd;
                SELECT ur.*
                FROM UsersSectors AS ur 
                WHERE ur.deletedAt IS NULL AND ur.idUsers = '{idUsers}'";

            return GenericRepository.QueryCustom<UserSectorDto>(query).ToList();
        }
        /// <summary>
        /// Same shape as the sector lookup, over the user-to-scale link table.
        /// </summary>
        public List<UserScaleDto> GetUserScaleListDtoByUser(Guid idUsers) {
            string query = $@"
                SET DATEFORMAT ymd;
                SELECT ur.*
                FROM UsersScales AS ur 
                WHERE ur.deletedAt IS NULL AND ur.idUsers = '{idUsers}'";

            return GenericRepository.QueryCustom<UserScaleDto>(query).ToList();
        }
        /// <summary>
        /// Same shape as the sector lookup, over the user-to-department link table.
        /// </summary>
        public List<UserDepartmentDto> GetUserDepartmentListDtoByUser(Guid idUsers) {
            string query = $@"
                SET DATEFORMAT ymd;
                SELECT ur.*
                FROM UsersDepartment AS ur 
                WHERE ur.deletedAt IS NULL AND ur.idUsers = '{idUsers}'";

            return GenericRepository.QueryCustom<UserDepartmentDto>(query).ToList();
        }
        /// <summary>
        /// Same shape as the sector lookup, over the user-to-cost-center link table.
        /// </summary>
        public List<UserCostCenterDto> GetUserCostCenterListDtoByUser(Guid idUsers) {
            string query = $@"
                SET DATEFORMAT ymd;
                SELECT ur.*
                FROM UsersCostCenter AS ur 
                WHERE ur.deletedAt IS NULL AND ur.idUsers = '{idUsers}'";

            return GenericRepository.QueryCustom<UserCostCenterDto>(query).ToList();
        }
        /// <summary>
        /// Same shape as the sector lookup, over the user-to-device link table.
        /// </summary>
        public List<UserDeviceDto> GetUserDeviceListDtoByUser(Guid idUsers) {
            string query = $@"
                SET DATEFORMAT ymd;
                SELECT ur.*
                FROM UsersDevices AS ur 
                WHERE ur.deletedAt IS NULL AND ur.idUsers = '{idUsers}'";

            return GenericRepository.QueryCustom<UserDeviceDto>(query).ToList();
        }
        /// <summary>
        /// Returns the sectors themselves, sorted by name. Both the sector and the link must have a
        /// null deletedAt, so a deleted link hides a live sector. Because this is an inner join, a
        /// sector linked twice to the same user appears twice.
        /// </summary>
        public List<SectorDto> GetSectorListDtoByUser(Guid idUsers) {
            string query = $@"
                SET DATEFORMAT ymd;
                SELECT s.*
                FROM Sectors AS s
                JOIN UsersSectors AS us ON s.idSectors = us.idSectors
                WHERE s.deletedAt IS NULL AND us.deletedAt IS NULL AND us.idUsers = '{idUsers}'
                ORDER BY s.name";

            return GenericRepository.QueryCustom<SectorDto>(query).ToList();
        }
        /// <summary>
        /// Works like GetSectorListDtoByUser, but joins scale services through the user-to-scale
        /// links on id_ScalesServices.
        /// </summary>
        public List<ScaleServiceDto> GetScaleServiceListDtoByUser(Guid idUsers) {
            string query = $@"
                SET DATEFORMAT ymd;
                SELECT s.*
                FROM ScalesServices AS s
                JOIN UsersScales AS us ON s.id_ScalesServices = us.id_ScalesServices
                WHERE s.deletedAt IS NULL AND us.deletedAt IS NULL AND us.idUsers = '{idUsers}'
                ORDER BY s.name";

            return GenericRepository.QueryCustom<ScaleServiceDto>(query).ToList();
        }
        /// <summary>
        /// Returns the live contingent rows tied to one reason;
        /// GetReasonContingentListDtoByContingent does the same lookup keyed by contingent.
        /// </summary>
        public List<ReasonContingentDto> GetReasonContingentListDtoByReason(Guid idReasons) {
            string query = $@"
                SET DATEFORMAT ymd;
                SELECT r.*
                FROM ReasonsContingent AS r
                WHERE r.deletedAt IS NULL AND r.idReasons = '{idReasons}'";

            return GenericRepository.QueryCustom<ReasonContingentDto>(query).ToList();
        }

        /// <summary>
        /// Each filter applies only when its argument is given, so calling this with no arguments
        /// returns the whole audit log in date order.
        /// </summary>
        public List<AuditLogDto> GetAuditLogDto(DateTime? startDate = null, DateTime? endDate = null, string actionFilter = null) {
            // WHERE 1 = 1 lets every optional filter below be appended as " AND ..." without
            // checking whether it is the first condition.
            string query = @"
            SET DATEFORMAT ymd;
            SELECT * 
            FROM AuditLog
            WHERE 1 = 1";

            // The start bound is inclusive; a row stamped exactly at startDate is kept.
            if (startDate.HasValue)
                query += " AND ActionDate >= @StartDate";
            if (endDate.HasValue)
                query += " AND ActionDate <= @EndDate";
            // An empty string skips the action filter just as null does, so it cannot be used to
            // match rows with an empty action.
            if (!string.IsNullOrEmpty(actionFilter))
                query += " AND Action = @ActionFilter";

            query += " ORDER BY actionDate";

            // One object supplies all three parameters every time; only the names appended above
            // occur in the SQL text.
            return GenericRepository.QueryCustom<AuditLogDto>(query, new { StartDate = startDate, EndDate = endDate, ActionFilter = actionFilter }).ToList();
        }
        /// <summary>
        /// A contract link is returned only while both it and its contract have a null deletedAt.
        /// Links for all requested employees come back in a single list ordered by start date, not
        /// grouped by employee.
        /// </summary>
        public List<EmployeeContractDto> GetEmployeeContractListDto(List<Guid> idEmployeesList) {
            if (idEmployeesList == null || !idEmployeesList.Any())
                return new List<EmployeeContractDto>();

            string query = $@"
                SET DATEFORMAT ymd;
                SELECT ec.*
                FROM EmployeeContract ec
                JOIN Contracts c ON c.idContract = ec.idContract
                WHERE ec.deletedAt IS NULL AND c.deletedAt IS NULL AND ec.idEmployee IN ({idEmployeesList.ListGuidToStringSql()})
                ORDER BY ec.startDate ";

            return GenericRepository.QueryCustom<EmployeeContractDto>(query).ToList();
        }

        /// <summary>
        /// Returns every live parameter row for one employee in no set order.
        /// </summary>
        public List<EmployeeParameterDto> GetEmployeeParameterListDto(Guid idEmployees) {
            string query = $@"
                SET DATEFORMAT ymd;
                SELECT ec.*
                FROM EmployeesParameters ec
                WHERE ec.deletedAt IS NULL AND ec.idEmployees = '{idEmployees}' ";

            return GenericRepository.QueryCustom<EmployeeParameterDto>(query).ToList();
        }

        /// <summary>
        /// Returns every live hour-package row for one employee in no set order.
        /// </summary>
        public List<EmployeePackageHourDto> GetEmployeePackageHourListDto(Guid idEmployees) {
            string query = $@"
                SET DATEFORMAT ymd;
                SELECT ec.*
                FROM EmployeesPackageHours ec
                WHERE ec.deletedAt IS NULL AND ec.idEmployees = '{idEmployees}' ";

            return GenericRepository.QueryCustom<EmployeePackageHourDto>(query).ToList();
        }

        /// <summary>
        /// Pairs each live contract link of one employee with its live contract, one aggregate per
        /// joined row.
        /// </summary>
        public List<EmployeeContractAggregateDto> GetEmployeeContractAggregateListDto(Guid idEmployees) {
            // The empty column Split1 marks where the contract columns begin. Columns before it
            // fill the EmployeeContractDto and columns after it fill the ContractDto, so moving or
            // renaming it changes the mapping.
            string query = $@"
                SET DATEFORMAT ymd;
                SELECT ec.*, '' AS Split1, c.*
                FROM EmployeeContract ec
                INNER JOIN Contracts c ON ec.idContract = c.idContract
                WHERE ec.deletedAt IS NULL AND c.deletedAt IS NULL AND ec.idEmployee = '{idEmployees}' ";

            var result = GenericRepository.QueryMultipleObjects<EmployeeContractAggregateDto>(
                query,
                new Type[] { typeof(EmployeeContractDto), typeof(ContractDto) },
                objects => {
                    // The objects array follows the order of the Type array above, so index 0 is
                    // the link and index 1 the contract.
                    var employeeContractDto = (EmployeeContractDto)objects[0];
                    var contractDto = (ContractDto)objects[1];

                    return new EmployeeContractAggregateDto {
                        EmployeeContract = employeeContractDto,
                        Contract = contractDto,
                    };
                },
                null,
                "Split1")
                .ToList();

            return result;
        }

        /// <summary>
        /// Looks for a movement of the employee at exactly the same second as date, rendered as
        /// yyyy-MM-dd HH:mm:ss. A movement one second apart does not match, and the result is the
        /// default value when no row matches.
        /// </summary>
        public MovementDto GetDuplicatedMovementDto(Guid idEmployees, DateTime date) {
            string query = $@"
                SET DATEFORMAT ymd;
                SELECT m.*
                FROM Moviments AS m
                WHERE m.deletedAt IS NULL                 
                    AND m.idEmployee = '{idEmployees}'
                    AND m.date = '{SharedUtils.DateTimeToString(date, "yyyy-MM-dd HH:mm:ss")}'";

            return GenericRepository.QueryCustom<MovementDto>(query).FirstOrDefault();
        }

        /// <summary>
        /// The code is passed as a parameter. A null code is sent as an empty string, so it matches
        /// only tasks whose code is empty, and the first match is returned.
        /// </summary>
        public TaskManagementDto GetTaskManagementDtoByCode(string code) {
            string query = @"
                SET DATEFORMAT ymd;
                SELECT t.*
                FROM TaskManagement AS t
                WHERE t.deletedAt IS NULL                 
                    AND t.code = @code";

            return GenericRepository.QueryCustom<TaskManagementDto>(query, new { code = code ?? string.Empty }).FirstOrDefault();
        }

        /// <summary>
        /// BETWEEN keeps both bounds. For example, an endDate at 00:00:00 keeps only that day's
        /// rows stamped exactly at midnight, so later rows of that day are left out. Rows come back
        /// grouped by employee and then by date.
        /// </summary>
        public List<WorkResumeDto> GetWorkResumeListDto(List<Guid> idEmployeesList, DateTime startDate, DateTime endDate) {
            if (idEmployeesList == null || !idEmployeesList.Any())
                return new List<WorkResumeDto>();

            string query = $@"
                SET DATEFORMAT ymd;
                SELECT w.*
                FROM WorkResume w
                WHERE w.deletedAt IS NULL
                  AND w.idEmployee IN ({idEmployeesList.ListGuidToStringSql()})
                  AND w.date BETWEEN '{SharedUtils.DateTimeToString(startDate, "yyyy-MM-dd HH:mm:ss")}' AND '{SharedUtils.DateTimeToString(endDate, "yyyy-MM-dd HH:mm:ss")}'
                ORDER BY w.idEmployee, w.date";

            return GenericRepository.QueryCustom<WorkResumeDto>(query).ToList();
        }

        /// <summary>
        /// Same bounds and ordering as GetWorkResumeListDto, over the hour-package summary table.
        /// </summary>
        public List<HourPackageResumeDto> GetHourPackageResumeListDto(List<Guid> idEmployeesList, DateTime startDate, DateTime endDate) {
            if (idEmployeesList == null || !idEmployeesList.Any())
                return new List<HourPackageResumeDto>();

            string query = $@"
                SET DATEFORMAT ymd;
                SELECT *
                FROM HoursPackageResume 
                WHERE deletedAt IS NULL
                  AND idEmployee IN ({idEmployeesList.ListGuidToStringSql()})
                  AND date BETWEEN '{SharedUtils.DateTimeToString(startDate, "yyyy-MM-dd HH:mm:ss")}' AND '{SharedUtils.DateTimeToString(endDate, "yyyy-MM-dd HH:mm:ss")}'
                ORDER BY idEmployee, date";

            return GenericRepository.QueryCustom<HourPackageResumeDto>(query).ToList();
        }

        /// <summary>
        /// The date range applies only when both bounds are given. If only one is given, it is
        /// ignored and every live row of the employees is returned.
        /// </summary>
        public List<HourPackageDto> GetHourPackageListDto(List<Guid> idEmployeesList, DateTime? startDate = null, DateTime? endDate = null) {
            if (idEmployeesList == null || !idEmployeesList.Any())
                return new List<HourPackageDto>();

            string whereDates = string.Empty;
            if (startDate != null && endDate != null) {
                whereDates = $@"AND date BETWEEN '{SharedUtils.DateTimeToString(startDate.Value, "yyyy-MM-dd HH:mm:ss")}' AND '{SharedUtils.DateTimeToString(endDate.Value, "yyyy-MM-dd HH:mm:ss")}'";
            }
            string query = $@"
                SET DATEFORMAT ymd;
                SELECT *
                FROM HoursPackage 
                WHERE deletedAt IS NULL
                  AND idEmployee IN ({idEmployeesList.ListGuidToStringSql()})
                  {whereDates}
                ORDER BY idEmployee, date";

            return GenericRepository.QueryCustom<HourPackageDto>(query).ToList();
        }

        /// <summary>
        /// Filters on year and month columns, so the day and time of both bounds are ignored. For
        /// example, a start in month 11 of year A and an end in month 2 of year A+1 give year &gt;
        /// A or month &gt;= 11 in A, and year &lt; A+1 or month &lt;= 2 in A+1. That covers month
        /// 11 of A through month 2 of A+1. The employee column here is idEmployees, not idEmployee.
        /// </summary>
        public List<HourPackageManualAdjustmentDto> GetHourPackageManualAdjustmentListDto(List<Guid> idEmployeesList, DateTime startDate, DateTime endDate) {
            if (idEmployeesList == null || !idEmployeesList.Any())
                return new List<HourPackageManualAdjustmentDto>();

            string query = $@"
                SET DATEFORMAT ymd;
                SELECT *
                FROM HoursPackageManualAdjustments 
                WHERE deletedAt IS NULL
                  AND idEmployees IN ({idEmployeesList.ListGuidToStringSql()})
                  AND (year > {startDate.Year} OR (year = {startDate.Year} AND month >= {startDate.Month}))
                  AND (year < {endDate.Year} OR (year = {endDate.Year} AND month <= {endDate.Month}))
                ORDER BY idEmployees, year, month";

            return GenericRepository.QueryCustom<HourPackageManualAdjustmentDto>(query).ToList();
        }

        /// <summary>
        /// Returns the first live vacation summary of the employee for that year, or the default
        /// value when none exists.
        /// </summary>
        public VacationResumeDto GetVacationResumeDtoByEmployeeAndYear(Guid idEmployees, int year) {
            string query = $@"
                SET DATEFORMAT ymd;
                SELECT vr.*
                FROM VacationsResume vr
                WHERE vr.deletedAt IS NULL
                  AND vr.idEmployee = '{idEmployees}'
                  AND vr.year = '{year}'";

            return GenericRepository.QueryCustom<VacationResumeDto>(query).FirstOrDefault();
        }

        /// <summary>
        /// Narrows the hour-package summaries to rows still not approved (approved = 0) that carry
        /// an employee justification (justificationByEmployee = 1).
        /// </summary>
        public List<HourPackageResumeDto> GetHourPackageResumeListDtoNotApproved(List<Guid> idEmployeesList, DateTime startDate, DateTime endDate) {
            if (idEmployeesList == null || !idEmployeesList.Any())
                return new List<HourPackageResumeDto>();

            string query = $@"
                SET DATEFORMAT ymd;
                SELECT hpr.*
                FROM HoursPackageResume hpr
                WHERE hpr.deletedAt IS NULL
                    AND hpr.idEmployee IN ({idEmployeesList.ListGuidToStringSql()})
                    AND hpr.date BETWEEN '{SharedUtils.DateTimeToString(startDate, "yyyy-MM-dd HH:mm:ss")}' AND '{SharedUtils.DateTimeToString(endDate, "yyyy-MM-dd HH:mm:ss")}'
                    AND hpr.approved = 0 
                    AND hpr.justificationByEmployee = 1
                ORDER BY hpr.idEmployee, hpr.date";

            return GenericRepository.QueryCustom<HourPackageResumeDto>(query).ToList();
        }

        /// <summary>
        /// The id list is written twice, so a task movement qualifies when the employee is either
        /// the assigned one or the one who started it. Only movements not done and started inside
        /// the inclusive range are returned.
        /// </summary>
        public List<TaskManagementEmployeeOrMachineMovementDto> GetTaskManagementEmployeeOrMachineMovementListDtoToClose(List<Guid> idEmployeesList, DateTime startDate, DateTime endDate) {
            if (idEmployeesList == null || !idEmployeesList.Any())
                return new List<TaskManagementEmployeeOrMachineMovementDto>();

            string query = $@"
                SET DATEFORMAT ymd;
                SELECT tmemm.*
                FROM TaskManagementEmployeesOrMachinesMovements tmemm
                WHERE tmemm.deletedAt IS NULL
                    AND (tmemm.idEmployees IN ({idEmployeesList.ListGuidToStringSql()}) OR tmemm.idEmployeesThatStarted IN ({idEmployeesList.ListGuidToStringSql()}))
                    AND tmemm.startDate BETWEEN '{SharedUtils.DateTimeToString(startDate, "yyyy-MM-dd HH:mm:ss")}' AND '{SharedUtils.DateTimeToString(endDate, "yyyy-MM-dd HH:mm:ss")}'
                    AND tmemm.done = 0 
                ORDER BY tmemm.idEmployees, tmemm.startDate";

            return GenericRepository.QueryCustom<TaskManagementEmployeeOrMachineMovementDto>(query).ToList();
        }

        /// <summary>
        /// Contingent links count only while their contingent is also live; the rows are ordered
        /// per employee by start date.
        /// </summary>
        public List<EmployeeContingentDto> GetEmployeeContingentListDto(List<Guid> idEmployeesList) {
            if (idEmployeesList == null || !idEmployeesList.Any())
                return new List<EmployeeContingentDto>();

            string query = $@"
                SET DATEFORMAT ymd;
                SELECT ec.*
                FROM EmployeesContingent ec
                JOIN Contingent c ON c.idContingent = ec.idContingent
                WHERE ec.deletedAt IS NULL AND c.deletedAt IS NULL 
                    AND ec.idEmployees IN ({idEmployeesList.ListGuidToStringSql()})
                ORDER BY ec.idEmployees, ec.startDate";

            return GenericRepository.QueryCustom<EmployeeContingentDto>(query).ToList();
        }

        /// <summary>
        /// A value row is kept only when the value, its employee-contingent link and its contingent
        /// all have a null deletedAt.
        /// </summary>
        public List<EmployeeContingentValueDto> GetEmployeeContingentValueListDto(List<Guid> idEmployeesList) {
            if (idEmployeesList == null || !idEmployeesList.Any())
                return new List<EmployeeContingentValueDto>();

            string query = $@"
                SET DATEFORMAT ymd;
                SELECT ecv.*
                FROM EmployeesContingentValues ecv
                JOIN EmployeesContingent ec ON ec.idEmployeesContingent = ecv.idEmployeesContingent
                JOIN Contingent c ON c.idContingent = ecv.idContingent
                WHERE ecv.deletedAt IS NULL AND ec.deletedAt IS NULL AND c.deletedAt IS NULL 
                    AND ecv.idEmployees IN ({idEmployeesList.ListGuidToStringSql()})
                ORDER BY ecv.idEmployees, ecv.startDate";

            return GenericRepository.QueryCustom<EmployeeContingentValueDto>(query).ToList();
        }

        /// <summary>
        /// Despite taking a link id, this returns value rows, not contingent links. It applies the
        /// same three deletedAt checks as GetEmployeeContingentValueListDto, for the one
        /// employee-contingent link given.
        /// </summary>
        public List<EmployeeContingentValueDto> GetEmployeeContingentListDto(Guid idEmployeesContingent) {
            string query = $@"
                SET DATEFORMAT ymd;
                SELECT ecv.*
                FROM EmployeesContingentValues ecv
                JOIN EmployeesContingent ec ON ec.idEmployeesContingent = ecv.idEmployeesContingent
                JOIN Contingent c ON c.idContingent = ecv.idContingent
                WHERE ecv.deletedAt IS NULL AND ec.deletedAt IS NULL AND c.deletedAt IS NULL 
                    AND ecv.idEmployeesContingent = '{idEmployeesContingent}' ";

            return GenericRepository.QueryCustom<EmployeeContingentValueDto>(query).ToList();
        }

        public List<ReasonContingentDto> GetReasonContingentListDtoByContingent(Guid idContingent) {
            string query = $@"
                SET DATEFORMAT ymd;
                SELECT rc.*
                FROM ReasonsContingent rc
                WHERE rc.deletedAt IS NULL
                    AND rc.idContingent = '{idContingent}' ";

            return GenericRepository.QueryCustom<ReasonContingentDto>(query).ToList();
        }

        /// <summary>
        /// Cost-center links are returned only while the cost center itself is live, grouped by
        /// employee in no set order within each employee.
        /// </summary>
        public List<EmployeeCostCenterDto> GetEmployeeCostCenterListDto(List<Guid> idEmployeesList) {
            if (idEmployeesList == null || !idEmployeesList.Any())
                return new List<EmployeeCostCenterDto>();

            string query = $@"
                SET DATEFORMAT ymd;
                SELECT ecc.*
                FROM EmployeesCostCenter ecc
                JOIN CostCenter c ON c.idCostCenter = ecc.idCostCenter
                WHERE ecc.deletedAt IS NULL AND c.deletedAt IS NULL
                    AND ecc.idEmployees IN ({idEmployeesList.ListGuidToStringSql()})
                ORDER BY ecc.idEmployees ";

            return GenericRepository.QueryCustom<EmployeeCostCenterDto>(query).ToList();
        }

        /// <summary>
        /// Returns movements of the employees inside the inclusive range, in date order across all
        /// employees. Each movement comes with its employee and its device, and movements without a
        /// matching employee or device row are dropped by the inner joins.
        /// </summary>
        public List<MovementAggregateDto> GetMovementAggregateListDto(List<Guid> idEmployeesList, DateTime startDate, DateTime endDate) {
            if (idEmployeesList == null || !idEmployeesList.Any())
                return new List<MovementAggregateDto>();

            // Split1 and Split2 cut each row into three objects: employee columns, then movement
            // columns, then device columns. The select order must match the Type array below.
            string query = $@"                
                SET DATEFORMAT ymd;
                SELECT e.*, '' AS Split1, m.*, '' AS Split2, d.*
                FROM Moviments AS m
                JOIN Employees e ON e.idEmployees = m.idEmployee
                JOIN Devices d ON d.idDevices = m.device
                WHERE m.deletedAt IS NULL 
                    AND m.idEmployee IN ({idEmployeesList.ListGuidToStringSql()})
                    AND m.ignored = 0
                    AND m.date BETWEEN '{SharedUtils.DateTimeToString(startDate, "yyyy-MM-dd HH:mm:ss")}' AND '{SharedUtils.DateTimeToString(endDate, "yyyy-MM-dd HH:mm:ss")}'
                    AND (m.approved IS NULL OR m.approved = 'True')
                    AND m.approvedBySuperior = 1
                ORDER BY m.date ASC";

            var result = GenericRepository.QueryMultipleObjects<MovementAggregateDto>(
                query,
                new Type[] { typeof(EmployeeDto), typeof(MovementDto), typeof(DeviceDto) },
                objects => {
                    // Indices follow the Type array, so 0 is the employee, 1 the movement and 2
                    // the device.
                    var employeeDto = (EmployeeDto)objects[0];
                    var movementDto = (MovementDto)objects[1];
                    var deviceDto = (DeviceDto)objects[2];

                    return new MovementAggregateDto {
                        Employee = employeeDto,
                        Movement = movementDto,
                        Device = deviceDto,
                    };
                },
                null,
                "Split1,Split2")
                .ToList();

            return result;
        }

        /// <summary>
        /// Unlike the other list lookups, an empty list is not a short cut. A null list returns
        /// nothing, but an empty list drops the employee filter and returns matching rows for all
        /// employees.
        /// </summary>
        public List<EmployeeAutomaticInOutDto> GetEmployeeAutomaticInOutListDtoToProcess(List<Guid> idEmployeesList) {
            if (idEmployeesList == null)
                return new List<EmployeeAutomaticInOutDto>();

            var whereEmployees = idEmployeesList.Count == 0 ? string.Empty : $"AND eaio.idEmployee IN ({idEmployeesList.ListGuidToStringSql()})";

            // The row's lastRun must be before its own endDate column and before 23:59:59 of
            // yesterday. For example, if the method is called at any time on day D, the cutoff is
            // D-1 at 23:59:59, so a row last run on D-1 at 23:59:59 or later is skipped. The
            // employee must be enabled and have typeOfApproval 0, 3 or 4.
            string query = $@"
                SET DATEFORMAT ymd;
                SELECT eaio.*
                FROM EmployeesAutomaticInsOuts eaio
                JOIN Employees e ON e.idEmployees = eaio.idEmployee
                WHERE eaio.deletedAt IS NULL
                    AND eaio.active = 1 
                    AND eaio.lastRun < endDate
                    AND eaio.lastRun < '{SharedUtils.DateTimeToString(DateTime.Now.Date.AddSeconds(-1), "yyyy-MM-dd HH:mm:ss")}'
                    AND e.enable = 1 AND (e.typeOfApproval = 0 OR e.typeOfApproval = 3 OR e.typeOfApproval = 4)
                    {whereEmployees}
                ORDER BY eaio.idEmployee, eaio.time ";

            return GenericRepository.QueryCustom<EmployeeAutomaticInOutDto>(query).ToList();
        }

        /// <summary>
        /// Returns the live extra-hour types of the employees, ordered by employee and then by
        /// code.
        /// </summary>
        public List<EmployeeTypeExtraHourDto> GetEmployeeTypeExtraHourListDto(List<Guid> idEmployeesList) {
            if (idEmployeesList == null || !idEmployeesList.Any())
                return new List<EmployeeTypeExtraHourDto>();

            string query = $@"
                SET DATEFORMAT ymd;
                SELECT etee.*
                FROM EmployeesTypeExtraHours etee
                WHERE etee.deletedAt IS NULL AND etee.idEmployees IN ({idEmployeesList.ListGuidToStringSql()})
                ORDER BY etee.idEmployees, etee.code ";

            return GenericRepository.QueryCustom<EmployeeTypeExtraHourDto>(query).ToList();
        }
    }
}
