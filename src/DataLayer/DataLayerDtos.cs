/*
 * Reads employees, users, roles, functions, movements, absences and vacations for the
 * time-tracking program by building SQL text and handing it to GenericRepository, which runs it
 * and maps the rows onto DTOs. The constructor builds that repository from the connection string,
 * and every query here goes through it. Methods that take a list of employee ids return an empty
 * list at once for null or empty input, except GetEmployeeToApproveListDto, which drops the id
 * filter instead. Each SQL text written here keeps only rows of its main table whose deletedAt is
 * NULL.
 */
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
        /// The setter lets the repository be replaced after construction, while ConnectionString
        /// stays the value given to the constructor.
        /// </summary>
        public Repositories.GenericRepository GenericRepository { get; set; }
        public string ConnectionString { get; }
        public string CloudConnectionString { get; set; }
        /// <summary>
        /// The SQL connection string is stored first and the repository is built from it; the cloud
        /// connection string is only kept in its property.
        /// </summary>
        public DataLayerDtos(string sqlConnectionString, string cloudConnectionString)
        {
            ConnectionString = sqlConnectionString;
            GenericRepository = new Repositories.GenericRepository(ConnectionString);
            CloudConnectionString = cloudConnectionString;
        }

        public EmployeeDetailsDto GetEmployeeDetailsDto(Guid idEmployees)
        {
            // The empty Split1 column sits between the employee and department columns, and its
            // name is passed as splitOn, so each row is cut there into an EmployeeDto and a
            // DepartmentDto in the order of the Type array. Because of the INNER JOIN, an employee
            // whose idDepartment matches no department gives no row, and FirstOrDefault then
            // returns null.
            var sql = $@"
                SET DATEFORMAT ymd;
                SELECT e.*, '' AS Split1, d.*
                FROM Employees e
                INNER JOIN Department d ON e.idDepartment = d.idDepartment
                WHERE e.deletedAt IS NULL AND e.idEmployees = '{idEmployees}' ";

            var result = GenericRepository.QueryMultipleObjects<EmployeeDetailsDto>(sql,
                new Type[] { typeof(EmployeeDto), typeof(DepartmentDto) },
                objects =>
                {
                    // objects holds one mapped object per entry of the Type array, in the same
                    // order, so index 0 is the employee and index 1 the department.
                    var employee = (EmployeeDto)objects[0];
                    var department = (DepartmentDto)objects[1];

                    return new EmployeeDetailsDto
                    {
                        Employee = employee,
                        Department = department
                    };
                },
                splitOn: "Split1").FirstOrDefault();

            return result;
        }
        public List<EmployeeAggregateDto> GetEmployeeAggregateDto(List<Guid> idEmployeesList)
        {
            if (idEmployeesList == null || !idEmployeesList.Any())
            {
                return new List<EmployeeAggregateDto>();
            }

            // This uses the same split mapping as GetEmployeeDetailsDto, but for the ids
            // SharedUtils.ListGuidToStringSql writes into the IN list. Ids with no live employee
            // give no entry, so the result can be shorter than the input.
            var sql = @"
                SET DATEFORMAT ymd;
                SELECT e.*, '' AS Split1, d.*
                FROM Employees e
                INNER JOIN Department d ON e.idDepartment = d.idDepartment
                WHERE e.deletedAt IS NULL AND e.idEmployees in (" + SharedUtils.ListGuidToStringSql(idEmployeesList) + ") ";

            var result = GenericRepository.QueryMultipleObjects<EmployeeAggregateDto>(sql,
                new Type[] { typeof(EmployeeDto), typeof(DepartmentDto) },
                objects =>
                {
                    var employee = (EmployeeDto)objects[0];
                    var department = (DepartmentDto)objects[1];

                    return new EmployeeAggregateDto
                    {
                        Employee = employee,
                        Department = department
                    };
                },
                splitOn: "Split1").ToList();

            return result;
        }

        /// <summary>
        /// The arguments are tried in a fixed order, and only the first that applies is used:
        /// idUsers, then login with password, then login alone, then idEmployee. For example, a
        /// call with both idUsers and login looks up by idUsers and ignores login. With none of
        /// them given, the result is null.
        /// </summary>
        public UserDto GetUserDto(Guid? idUsers = null, string login = "", string password = "", Guid? idEmployee = null)
        {
            if (idUsers != null)
            {
                return GenericRepository.Get<UserDto>(idUsers);
            }
            else if (!String.IsNullOrEmpty(login) && !String.IsNullOrEmpty(password))
            {
                // The password goes through SharedUtils.GetMd5Hash before the comparison, so
                // Users.password must hold values in that form. A known login with a wrong
                // password gives null here.
                return GenericRepository.QueryCustom<UserDto>(
                    @"SELECT * FROM Users WHERE deletedAt IS NULL AND password = @Password AND username = @Login",
                    new { Login = login, Password = SharedUtils.GetMd5Hash(password) })
                    .FirstOrDefault();
            }
            else if (!String.IsNullOrEmpty(login))
            {
                // Without a password, the login may match either username or usernameAD, and the
                // first row returned is taken.
                return GenericRepository.QueryCustom<UserDto>(
                    "SELECT * FROM Users WHERE deletedAt IS NULL AND (username = @Login OR usernameAD = @Login)",
                    new { Login = login })
                    .FirstOrDefault();
            }
            else if (idEmployee != null)
            {
                return GenericRepository.QueryCustom<UserDto>(
                    "SELECT * FROM Users WHERE deletedAt IS NULL AND (idEmployees = @IdEmployee)",
                    new { IdEmployee = idEmployee })
                    .FirstOrDefault();
            }

            return null;
        }

        public List<MovementDto> GetMovementListDto(List<Guid> idEmployeesList, DateTime startDate, DateTime endDate, bool onlyTimeMovements = true, bool onlyAccessMovements = false, bool getIgnored = false)
        {
            if (idEmployeesList == null || !idEmployeesList.Any())
            {
                return new List<MovementDto>();
            }

            // When onlyAccessMovements is true, it replaces the time filter whatever
            // onlyTimeMovements says. With both false, no type filter is added. A NULL flag counts
            // as a match in either filter.
            var conditionMoviments = onlyTimeMovements ? "AND (m.isTimeMoviment = 'True' OR m.isTimeMoviment IS NULL)   " : String.Empty;
            if (onlyAccessMovements)
            {
                conditionMoviments = "AND (m.isAccessMoviment = 'True' OR m.isAccessMoviment IS NULL) ";
            }

            // SET DATEFORMAT ymd makes SQL Server read the 'yyyy-MM-dd HH:mm:ss' literals below as
            // year, month, day whatever the session language. BETWEEN includes both ends, so a
            // movement stamped exactly at endDate is returned. Only movements approved, or with
            // approved still NULL, and approved by a superior come back, oldest first.
            var sql = @"
                SET DATEFORMAT ymd;
                SELECT m.*
                FROM Moviments AS m
                WHERE m.deletedAt IS NULL
                    " + conditionMoviments + @"
                    AND m.idEmployee IN (" + SharedUtils.ListGuidToStringSql(idEmployeesList) + @")
                    " + (getIgnored ? "" : "AND m.ignored = 0") + @"
                    AND m.date BETWEEN '" + SharedUtils.DateTimeToString(startDate, "yyyy-MM-dd HH:mm:ss") + "' AND '" + SharedUtils.DateTimeToString(endDate, "yyyy-MM-dd HH:mm:ss") + @"'
                    AND (m.approved IS NULL OR m.approved = 'True')
                    AND m.approvedBySuperior = 1
                ORDER BY m.date ASC";

            // No parameters object is passed, as every value is already written into the SQL text.
            return GenericRepository.QueryCustom<MovementDto>(sql).ToList();
        }
        public List<MovementDto> GetMovementListDtoNotApproved(List<Guid> idEmployeesList, DateTime startDate, DateTime endDate)
        {
            if (idEmployeesList == null || !idEmployeesList.Any())
            {
                return new List<MovementDto>();
            }
            // This is the counterpart of GetMovementListDto for time movements waiting for
            // approval: a row matches when approved or approvedBySuperior is 0, and ignored
            // movements are always left out. A row with approved NULL and approvedBySuperior 1
            // matches neither flag test here, so it appears only in GetMovementListDto.
            var sql = @"
                SET DATEFORMAT ymd;
                SELECT m.*
                FROM Moviments AS m
                WHERE m.deletedAt IS NULL
                    AND (m.isTimeMoviment = 'True' OR m.isTimeMoviment IS NULL)                     
                    AND m.idEmployee IN (" + SharedUtils.ListGuidToStringSql(idEmployeesList) + @")
                    AND m.ignored = 0
                    AND m.date BETWEEN '" + SharedUtils.DateTimeToString(startDate, "yyyy-MM-dd HH:mm:ss") + "' AND '" + SharedUtils.DateTimeToString(endDate, "yyyy-MM-dd HH:mm:ss") + @"'
                    AND (m.approved = 0 OR m.approvedBySuperior = 0)
                ORDER BY m.date ASC";

            return GenericRepository.QueryCustom<MovementDto>(sql).ToList();
        }
        public RoleDto GetRoleByUserDto(Guid idUsers)
        {
            var sql = $@"
                SET DATEFORMAT ymd;
                SELECT r.*
                FROM Roles AS r
                INNER JOIN UsersRoles AS ur ON ur.idRoles = r.idRoles
                WHERE r.deletedAt IS NULL
                  AND ur.deletedAt IS NULL
                  AND ur.idUsers = @IdUsers";

            // If the user has several live role links, only the first row is kept; the query has
            // no ORDER BY, so the database decides which one comes first.
            var result = GenericRepository.QueryCustom<RoleDto>(sql, new { IdUsers = idUsers })
                .FirstOrDefault();

            if (result != null)
            {
                // IsAdmin is not read from the database but worked out here by comparing the role
                // id with Oids.idRolesAdmin.
                result.IsAdmin = result.IdRoles == Oids.idRolesAdmin;
            }

            return result;
        }
        public UserRoleDto GetUserRoleByUserDto(Guid idUsers)
        {
            var sql = $@"
                SET DATEFORMAT ymd;
                SELECT ur.*
                FROM UsersRoles ur
                WHERE ur.deletedAt IS NULL
                  AND ur.idUsers = @IdUsers";

            return GenericRepository.QueryCustom<UserRoleDto>(sql, new { IdUsers = idUsers })
                .FirstOrDefault();
        }

        public EmployeePictureDto GetEmployeePictureDtoByEmployee(Guid idEmployees)
        {
            var sql = $@"
                SET DATEFORMAT ymd;
                SELECT ep.*
                FROM EmployeesPicture AS ep
                WHERE ep.deletedAt IS NULL
                  AND ep.idEmployee = '{idEmployees}'";

            // An employee with several live pictures gives only the first row returned, and one
            // with none gives null.
            return GenericRepository.QueryCustom<EmployeePictureDto>(sql).FirstOrDefault();
        }

        public List<FunctionDto> GetFunctionListDto(Guid idRoles)
        {
            string sql;
            object parameters = null;

            // The admin role gets every live function except those whose names match the four
            // patterns, whatever FunctionsRoles holds. Any other role gets only the functions
            // linked to it in FunctionsRoles.
            if (idRoles == Oids.idRolesAdmin)
            {
                sql = @"
                    SET DATEFORMAT ymd;
                    SELECT *
                    FROM Functions
                    WHERE deletedAt IS NULL
                      AND name NOT LIKE 'APP access%'
                      AND name NOT LIKE 'Funcionário'
                      AND name NOT LIKE 'Gestor'
                      AND name NOT LIKE 'Total'
                    ORDER BY Name";
            }
            else
            {
                sql = @"
                    SET DATEFORMAT ymd;
                    SELECT f.*
                    FROM FunctionsRoles AS fr
                    INNER JOIN Functions AS f ON fr.idFunctions = f.idFunctions
                    WHERE fr.deletedAt IS NULL
                      AND f.deletedAt IS NULL
                      AND fr.idRoles = @IdRoles";
                // Only this branch has a parameter; the admin query is run with null, as its SQL
                // has no placeholders.
                parameters = new { IdRoles = idRoles };
            }
            return GenericRepository.QueryCustom<FunctionDto>(sql, parameters).ToList();
        }

        public List<EmployeeDto> GetEmployeeListDto(List<Guid> idEmployeesList)
        {
            if (idEmployeesList == null || !idEmployeesList.Any())
            {
                return new List<EmployeeDto>();
            }
            // The rows are ordered by e.number. Ids with no live employee are left out, so the
            // list can be shorter than the input.
            var sql = @"
                SET DATEFORMAT ymd;
                SELECT e.*
                FROM Employees e
                WHERE e.deletedAt IS NULL
                  AND e.idEmployees IN (" + SharedUtils.ListGuidToStringSql(idEmployeesList) + @")
                ORDER BY e.number";
            return GenericRepository.QueryCustom<EmployeeDto>(sql).ToList();
        }
        public List<EmployeeDto> GetEmployeeDtoByGroup(Guid idGroup)
        {
            // Both the employee and its group link must have no deletedAt for the employee to be
            // listed.
            var sql = $@"
                SET DATEFORMAT ymd;
                SELECT e.*
                FROM Employees e
                JOIN GroupsEmployees ge ON ge.idEmployees = e.idEmployees
                WHERE e.deletedAt IS NULL AND ge.deletedAt IS NULL
                  AND ge.idGroups = '{idGroup}'
                ORDER BY e.number ";
            return GenericRepository.QueryCustom<EmployeeDto>(sql).ToList();

        }
        public List<EmployeeDto> GetEmployeeToApproveListDto(List<Guid> idEmployeesList = null)
        {
            // Unlike the other list methods, a null or empty id list does not give an empty
            // result. It drops the IN filter, so every live employee with typeOfApproval other
            // than 0 is returned.
            var condition = idEmployeesList != null && idEmployeesList.Any()
                            ? "AND e.idEmployees IN (" + SharedUtils.ListGuidToStringSql(idEmployeesList) + ")"
                            : string.Empty;

            var sql = @"
                SET DATEFORMAT ymd;
                SELECT e.*
                FROM Employees e
                WHERE e.deletedAt IS NULL AND typeOfApproval <> 0 
                  " + condition + @"
                ORDER BY e.number";
            return GenericRepository.QueryCustom<EmployeeDto>(sql).ToList();
        }

        public List<AbsenceDto> GetAbsenceListDto(List<Guid> idEmployeesList, DateTime startDate, DateTime endDate)
        {
            if (idEmployeesList == null || !idEmployeesList.Any())
            {
                return new List<AbsenceDto>();
            }

            // A row matches if it starts inside the range, ends inside it, or spans all of it.
            // With a range of 1 to 31 March, an absence from 25 February to 5 March matches by its
            // end, and one from 1 February to 30 April matches by the third case. Results are
            // grouped by employee and then ordered by start date.
            var sql = @"
                SET DATEFORMAT ymd;
                SELECT a.*
                FROM Absences a
                WHERE a.deletedAt IS NULL
                  AND a.idEmployees IN (" + SharedUtils.ListGuidToStringSql(idEmployeesList) + @")
                  AND (
                      a.startDate BETWEEN '" + SharedUtils.DateTimeToString(startDate, "yyyy-MM-dd HH:mm:ss") + "' AND '" + SharedUtils.DateTimeToString(endDate, "yyyy-MM-dd HH:mm:ss") + @"'
                      OR a.endDate BETWEEN '" + SharedUtils.DateTimeToString(startDate, "yyyy-MM-dd HH:mm:ss") + "' AND '" + SharedUtils.DateTimeToString(endDate, "yyyy-MM-dd HH:mm:ss") + @"'
                      OR (a.startDate <= '" + SharedUtils.DateTimeToString(startDate, "yyyy-MM-dd HH:mm:ss") + "' AND a.endDate >= '" + SharedUtils.DateTimeToString(endDate, "yyyy-MM-dd HH:mm:ss") + @"')
                  )
                ORDER BY a.idEmployees, a.startDate";

            return GenericRepository.QueryCustom<AbsenceDto>(sql).ToList();
        }
        public List<VacationDto> GetVacationListDto(List<Guid> idEmployeesList, DateTime startDate, DateTime endDate)
        {
            if (idEmployeesList == null || !idEmployeesList.Any())
            {
                return new List<VacationDto>();
            }
            // This uses the same overlap test as GetAbsenceListDto, kept to vacations approved
            // both directly and by a superior.
            var sql = @"
                SET DATEFORMAT ymd;
                SELECT v.*
                FROM Vacations v
                WHERE v.deletedAt IS NULL
                  AND v.idEmployees IN (" + SharedUtils.ListGuidToStringSql(idEmployeesList) + @")
                  AND (
                      v.startDate BETWEEN '" + SharedUtils.DateTimeToString(startDate, "yyyy-MM-dd HH:mm:ss") + "' AND '" + SharedUtils.DateTimeToString(endDate, "yyyy-MM-dd HH:mm:ss") + @"'
                      OR v.endDate BETWEEN '" + SharedUtils.DateTimeToString(startDate, "yyyy-MM-dd HH:mm:ss") + "' AND '" + SharedUtils.DateTimeToString(endDate, "yyyy-MM-dd HH:mm:ss") + @"'
                      OR (v.startDate <= '" + SharedUtils.DateTimeToString(startDate, "yyyy-MM-dd HH:mm:ss") + "' AND v.endDate >= '" + SharedUtils.DateTimeToString(endDate, "yyyy-MM-dd HH:mm:ss") + @"')
                  )
                  AND v.approved = 1
                  AND v.approvedBySuperior = 1
                ORDER BY v.idEmployees, v.startDate";

            return GenericRepository.QueryCustom<VacationDto>(sql).ToList();
        }

        public List<VacationDto> GetVacationListDtoNotApproved(List<Guid> idEmployeesList, DateTime startDate, DateTime endDate)
        {
            if (idEmployeesList == null || !idEmployeesList.Any())
            {
                return new List<VacationDto>();
            }
            // Besides the overlap test, a vacation also matches when its dateOfProccess falls in
            // the range, even if its own dates lie outside it. It must also lack at least one of
            // the two approvals.
            var sql = @"
                SET DATEFORMAT ymd;
                SELECT v.*
                FROM Vacations v
                WHERE v.deletedAt IS NULL
                  AND v.idEmployees IN (" + SharedUtils.ListGuidToStringSql(idEmployeesList) + @")
                  AND (
                      v.startDate BETWEEN '" + SharedUtils.DateTimeToString(startDate, "yyyy-MM-dd HH:mm:ss") + "' AND '" + SharedUtils.DateTimeToString(endDate, "yyyy-MM-dd HH:mm:ss") + @"'
                      OR v.endDate BETWEEN '" + SharedUtils.DateTimeToString(startDate, "yyyy-MM-dd HH:mm:ss") + "' AND '" + SharedUtils.DateTimeToString(endDate, "yyyy-MM-dd HH:mm:ss") + @"'
                      OR v.dateOfProccess BETWEEN '" + SharedUtils.DateTimeToString(startDate, "yyyy-MM-dd HH:mm:ss") + "' AND '" + SharedUtils.DateTimeToString(endDate, "yyyy-MM-dd HH:mm:ss") + @"'
                      OR (v.startDate <= '" + SharedUtils.DateTimeToString(startDate, "yyyy-MM-dd HH:mm:ss") + "' AND v.endDate >= '" + SharedUtils.DateTimeToString(endDate, "yyyy-MM-dd HH:mm:ss") + @"')
                  )
                  AND (v.approved = 0 OR v.approvedBySuperior = 0)
                ORDER BY v.idEmployees, v.startDate";

            return GenericRepository.QueryCustom<VacationDto>(sql).ToList();
        }
    }
}
