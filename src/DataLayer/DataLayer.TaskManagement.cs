using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;

namespace DataLayer
{
    /// <summary>
    /// Tasks (TaskManagement, children by idParent), machines, sectors (the machines and the sectors
    /// each depends on), the sectors a task goes through (TaskManagementSectors) and the work of
    /// employees or machines on a task in a sector (TaskManagementEmployeesOrMachinesMovements).
    /// </summary>
    public partial class DataLayer
    {
        /// <summary>Work on tasks with the task (code, codeAuxiliar, name), the sector, the employee and the machine.</summary>
        private const string TaskWorkSelect = @"SELECT tmm.*, tm.code, tm.codeAuxiliar, tm.name, tm.observations AS taskObservations, tm.idParent,
                s.name AS sector, s.number AS sectorNumber, e.number, e.name AS employee, e.price AS employeePrice, mc.name AS machine, mc.price AS machinePrice, mc.canWorkWithoutEmployee
                FROM TaskManagementEmployeesOrMachinesMovements tmm
                INNER JOIN TaskManagement tm ON tm.idTaskManagement = tmm.idTaskManagement
                LEFT JOIN Sectors s ON s.idSectors = tmm.idSectors
                LEFT JOIN Employees e ON e.idEmployees = tmm.idEmployees
                LEFT JOIN Machines mc ON mc.idMachines = tmm.idMachines
                WHERE tmm.deletedAt IS NULL ";

        /// <summary>
        /// Adds to work rows their day, their minutes (start to end, or to now while running) and
        /// their cost (the hours at the machine's price, else the employee's).
        /// </summary>
        private static DataTable WithMinutes(DataTable dt)
        {
            if (!dt.Columns.Contains("startDate"))
                return dt;
            dt.Columns.Add("day", typeof(DateTime));
            dt.Columns.Add("totalMinutes", typeof(int));
            dt.Columns.Add("cost", typeof(double));
            foreach (DataRow row in dt.Rows)
            {
                DateTime start = Convert.ToDateTime(row["startDate"]);
                DateTime end = row["endDate"] == DBNull.Value ? DateTime.Now : Convert.ToDateTime(row["endDate"]);
                int minutes = end > start ? (int)(end - start).TotalMinutes : 0;
                double price;
                string priceText = Convert.ToString(dt.Columns.Contains("machinePrice") && row["machinePrice"] != DBNull.Value && row["idMachines"] != DBNull.Value ? row["machinePrice"] : dt.Columns.Contains("employeePrice") ? row["employeePrice"] : null);
                if (!double.TryParse((priceText ?? "").Replace(',', '.'), NumberStyles.Any, CultureInfo.InvariantCulture, out price))
                    price = 0;
                row["day"] = start.Date;
                row["totalMinutes"] = minutes;
                row["cost"] = Math.Round(minutes / 60.0 * price, 2);
            }
            return dt;
        }

        /// <summary>Adds the machine (idMachines "-1") or rewrites it; its id, "-1" on failure.</summary>
        public string AddOrUpdateMachines(string idMachines, string code, string name, string price, int active, string nameDevice, string card, string serialNumber, string iconFileName, object iconFileBytes, bool canWorkWithoutEmployee)
        {
            bool add = string.IsNullOrEmpty(idMachines) || idMachines == "-1";
            Guid id = add ? Guid.NewGuid() : G(idMachines);
            var param = new { Id = id, Code = code, Name = name, Price = price, Active = active, NameDevice = nameDevice, Card = card, SerialNumber = serialNumber, IconName = iconFileName, IconBytes = iconFileBytes ?? DBNull.Value, CanWork = canWorkWithoutEmployee, Now = DateTime.Now };
            int result = add
                ? Execute(@"INSERT INTO Machines (idMachines, code, name, price, active, nameDevice, card, serialNumber, iconName, iconBytes, canWorkWithoutEmployee, createdAt)
                    VALUES (@Id, @Code, @Name, @Price, @Active, @NameDevice, @Card, @SerialNumber, @IconName, @IconBytes, @CanWork, @Now)", param)
                : Execute(@"UPDATE Machines SET code = @Code, name = @Name, price = @Price, active = @Active, nameDevice = @NameDevice, card = @Card, serialNumber = @SerialNumber,
                    iconName = @IconName, iconBytes = @IconBytes, canWorkWithoutEmployee = @CanWork, updatedAt = @Now WHERE idMachines = @Id", param);
            return result > 0 ? id.ToString() : "-1";
        }

        /// <summary>Adds the sector (idSectors "-1" or "") or rewrites it; its id, "-1" on failure.</summary>
        public string AddOrUpdateSectors(string idSectors, int number, object sector, bool active, bool lastSector, string codeEticadata)
        {
            bool add = string.IsNullOrEmpty(idSectors) || idSectors == "-1";
            Guid id = add ? Guid.NewGuid() : G(idSectors);
            var param = new { Id = id, Number = number, Name = Convert.ToString(sector), Active = active, LastSector = lastSector, Code = codeEticadata, Now = DateTime.Now };
            int result = add
                ? Execute("INSERT INTO Sectors (idSectors, number, name, active, lastSector, codeEticadata, createdAt) VALUES (@Id, @Number, @Name, @Active, @LastSector, @Code, @Now)", param)
                : Execute("UPDATE Sectors SET number = @Number, name = @Name, active = @Active, lastSector = @LastSector, codeEticadata = @Code, updatedAt = @Now WHERE idSectors = @Id", param);
            return result > 0 ? id.ToString() : "-1";
        }

        /// <summary>
        /// Adds the task (idTaskManagement "-1") or rewrites it; idParent is the parent task, codeAuxiliar the
        /// auxiliary code, idEmployees the employee in charge. The temporary file and reference
        /// arguments after it are passed empty by every caller. Its id, "-1" on failure.
        /// </summary>
        public string AddOrUpdateTaskManagement(string idTaskManagement, string code, string name, string profile, int active, string taskNumber, string idParent, string idMachines, string unit, int minEmployees, int maxEmployees, int idTaskManagementIndexType, double taskManagementIndexValue, string strIdCostCenter, string nameDevice, string observations, DateTime expectedHours, string card, string iconFileName, byte[] iconFileBytes, string codeAuxiliar, string idEmployees, string idEmployeesTmp = "", string nameCompleteFileTmp = "", string reference = "", string name2Reference = "", string extensionReference = "", string nameCompleteFileTmpReference = "", string idEmployeesTmpReference = "", string p30 = "", bool p31 = false)
        {
            bool add = string.IsNullOrEmpty(idTaskManagement) || idTaskManagement == "-1";
            Guid id = add ? Guid.NewGuid() : G(idTaskManagement);
            var param = new
            {
                Id = id, Code = code, Name = name, IdProfile = GOrNull(profile), Active = active, Barcode = taskNumber, IdParent = GOrNull(idParent), IdMachine = GOrNull(idMachines),
                IdUnits = GOrNull(unit), MinEmployees = minEmployees, MaxEmployees = maxEmployees, IndexType = idTaskManagementIndexType, IndexValue = taskManagementIndexValue,
                IdCostCenter = GOrNull(strIdCostCenter), NameDevice = nameDevice, Observations = observations, ExpectedHours = expectedHours, Card = card,
                IconName = iconFileName, IconBytes = (object)iconFileBytes ?? DBNull.Value, CodeAuxiliar = codeAuxiliar, IdEmployees = GOrNull(idEmployees), Now = DateTime.Now
            };
            int result = add
                ? Execute(@"INSERT INTO TaskManagement (idTaskManagement, code, name, idTaskManagementProfile, active, barcodeNumber, idParent, idMachine, idTaskManagementUnits,
                    minNumberEmployees, maxNumberEmployees, taskManagementIndexType, taskManagementIndexValue, idCostCenter, nameDevice, observations, expectedHours, card,
                    iconName, iconBytes, codeAuxiliar, idEmployees, onPause, createdAt)
                    VALUES (@Id, @Code, @Name, @IdProfile, @Active, @Barcode, @IdParent, @IdMachine, @IdUnits, @MinEmployees, @MaxEmployees, @IndexType, @IndexValue, @IdCostCenter,
                    @NameDevice, @Observations, @ExpectedHours, @Card, @IconName, @IconBytes, @CodeAuxiliar, @IdEmployees, 0, @Now)", param)
                : Execute(@"UPDATE TaskManagement SET code = @Code, name = @Name, idTaskManagementProfile = @IdProfile, active = @Active, barcodeNumber = @Barcode, idParent = @IdParent,
                    idMachine = @IdMachine, idTaskManagementUnits = @IdUnits, minNumberEmployees = @MinEmployees, maxNumberEmployees = @MaxEmployees, taskManagementIndexType = @IndexType,
                    taskManagementIndexValue = @IndexValue, idCostCenter = @IdCostCenter, nameDevice = @NameDevice, observations = @Observations, expectedHours = @ExpectedHours,
                    card = @Card, iconName = @IconName, iconBytes = @IconBytes, codeAuxiliar = @CodeAuxiliar, idEmployees = @IdEmployees, updatedAt = @Now WHERE idTaskManagement = @Id", param);
            return result > 0 ? id.ToString() : "-1";
        }

        /// <summary>The sector idSectors depends on the sector idSectorsMain.</summary>
        public void AddSectorsDependent(string idSectorsMain, string idSectors)
        {
            Execute("INSERT INTO SectorsDependent (idSectorsDependent, idSectorsMain, idSectorsSecondary, createdAt) VALUES (@Id, @Main, @Secondary, @Now)",
                new { Id = Guid.NewGuid(), Main = G(idSectorsMain), Secondary = G(idSectors), Now = DateTime.Now });
        }

        public void AddSectorsMachines(string idSectors, string idMachines)
        {
            Execute("INSERT INTO SectorsMachines (idSectorsMachines, idSectors, idMachines, createdAt) VALUES (@Id, @IdSectors, @IdMachines, @Now)",
                new { Id = Guid.NewGuid(), IdSectors = G(idSectors), IdMachines = G(idMachines), Now = DateTime.Now });
        }

        /// <summary>The task goes through the sector, orderSectors its place in the order.</summary>
        public void AddTaskManagementSectors(string idTaskManagement, string idSector, int orderSectors)
        {
            Execute(@"INSERT INTO TaskManagementSectors (idTaskManagementSectors, idTaskManagement, idSectors, orderSectors, done, isAvailable, createdAt)
                VALUES (@Id, @IdTask, @IdSectors, @Order, 0, 1, @Now)",
                new { Id = Guid.NewGuid(), IdTask = G(idTaskManagement), IdSectors = G(idSector), Order = orderSectors, Now = DateTime.Now });
        }

        /// <summary>True when someone or some machine is still working on the task in the sector (idSectors).</summary>
        public bool CheckIfTaskHasOpenMovements(string idSectors, string idTaskManagement)
        {
            object count = Scalar("SELECT COUNT(*) FROM TaskManagementEmployeesOrMachinesMovements WHERE deletedAt IS NULL AND done = 0 AND idSectors = @IdSectors AND idTaskManagement = @IdTask",
                new { IdSectors = G(idSectors), IdTask = G(idTaskManagement) });
            return count != null && Convert.ToInt32(count) > 0;
        }

        /// <summary>Sets the machine active (1) or not (0, also its delete); 0 on success, -1 on failure.</summary>
        public int deleteMachine(string idMachines, int flagDeleted)
        {
            return ZeroOrFail(Execute("UPDATE Machines SET active = @Active, updatedAt = @Now WHERE idMachines = @Id", new { Active = flagDeleted, Now = DateTime.Now, Id = G(idMachines) }));
        }

        public void DeleteSectorsDependent(string idSectors)
        {
            Execute("UPDATE SectorsDependent SET deletedAt = @Now WHERE deletedAt IS NULL AND idSectorsSecondary = @Id", new { Now = DateTime.Now, Id = G(idSectors) });
        }

        public void DeleteSectorsMachines(string idSectors)
        {
            Execute("UPDATE SectorsMachines SET deletedAt = @Now WHERE deletedAt IS NULL AND idSectors = @Id", new { Now = DateTime.Now, Id = G(idSectors) });
        }

        /// <summary>Sets the task active (1) or not (0); rows changed, -1 on failure.</summary>
        public int deleteTaskManagement(string id, int active)
        {
            return Execute("UPDATE TaskManagement SET active = @Active, updatedAt = @Now WHERE idTaskManagement = @Id", new { Active = active, Now = DateTime.Now, Id = G(id) });
        }

        public void deleteTaskManagementChildrens(string idTaskManagement)
        {
            Execute("UPDATE TaskManagement SET deletedAt = @Now WHERE deletedAt IS NULL AND idParent = @Id", new { Now = DateTime.Now, Id = G(idTaskManagement) });
        }

        public void DeleteTaskManagementEmployeesOrMachinesMovementsById(string commandArgument)
        {
            Execute("UPDATE TaskManagementEmployeesOrMachinesMovements SET deletedAt = @Now WHERE idTaskManagementEmployeesOrMachinesMovements = @Id", new { Now = DateTime.Now, Id = G(commandArgument) });
        }

        public void DeleteTaskManagementSectors(string idTaskManagement, string idSector)
        {
            Execute("UPDATE TaskManagementSectors SET deletedAt = @Now WHERE deletedAt IS NULL AND idTaskManagement = @IdTask AND idSectors = @IdSectors",
                new { Now = DateTime.Now, IdTask = G(idTaskManagement), IdSectors = G(idSector) });
        }

        /// <summary>Marks the task done in the sector (idSectors).</summary>
        public void FinishTaskManagementSectors(string idTaskManagement, string idSectors)
        {
            Execute("UPDATE TaskManagementSectors SET done = 1, updatedAt = @Now WHERE deletedAt IS NULL AND idTaskManagement = @IdTask AND idSectors = @IdSectors",
                new { Now = DateTime.Now, IdTask = G(idTaskManagement), IdSectors = G(idSectors) });
        }

        /// <summary>The employees the user may see (only the enabled ones with onlyEnabled) that are free to work in the sector.</summary>
        public DataTable GetAllEmployeesByUserAndSector(string idUsers, string idSectors, bool onlyEnabled)
        {
            return GetDataTable(@"SELECT e.idEmployees, e.number, e.name, e.idDepartment FROM Employees e
                WHERE e.deletedAt IS NULL" + (onlyEnabled ? " AND e.enable = 1" : "") + " AND " + UserEmployeesCondition("e") + @"
                AND e.idEmployees NOT IN (SELECT tmm.idEmployees FROM TaskManagementEmployeesOrMachinesMovements tmm
                    WHERE tmm.deletedAt IS NULL AND tmm.done = 0 AND tmm.idEmployees IS NOT NULL AND tmm.idSectors <> @IdSectors)
                ORDER BY e.number", new { IdUsers = G(idUsers), IdRolesAdmin = time.track.logic.Oids.idRolesAdmin, IdSectors = G(idSectors) });
        }

        public DataTable getAllMachines()
        {
            return GetDataTable("SELECT * FROM Machines WHERE deletedAt IS NULL ORDER BY name");
        }

        public DataTable getAllMachinesEnabled()
        {
            return GetDataTable("SELECT * FROM Machines WHERE deletedAt IS NULL AND active = 1 ORDER BY name");
        }

        /// <summary>
        /// The tasks: idParent a parent ("" = top tasks), p2 also the children, the user's (idUsers) tasks
        /// unless p4 (all), p5 only the active ones, p6 only those with a barcode.
        /// </summary>
        public DataTable getAllTaskManagement(string idParent, bool p2, string idUsers, bool p4, bool p5 = false, bool p6 = false)
        {
            string sql = @"SELECT tm.*, CONCAT(tm.code, ' - ', tm.name) AS codeName, tmp.name AS profile, tmu.name AS unit, cc.name AS costCenter FROM TaskManagement tm
                LEFT JOIN TaskManagementProfile tmp ON tmp.idTaskManagementProfile = tm.idTaskManagementProfile
                LEFT JOIN TaskManagementUnits tmu ON tmu.idTaskManagementUnits = tm.idTaskManagementUnits
                LEFT JOIN CostCenter cc ON cc.idCostCenter = tm.idCostCenter
                WHERE tm.deletedAt IS NULL";
            if (!string.IsNullOrEmpty(idParent))
                sql += " AND tm.idParent = @IdParent";
            else if (!p2)
                sql += " AND tm.idParent IS NULL";
            if (!p4)
                sql += " AND tm.idEmployees IN (SELECT u.idEmployees FROM Users u WHERE u.idUsers = @IdUsers)";
            if (p5)
                sql += " AND tm.active = 1";
            if (p6)
                sql += " AND tm.barcodeNumber <> ''";
            return GetDataTable(sql + " ORDER BY tm.code", new { IdParent = G(idParent), IdUsers = G(idUsers) });
        }

        /// <summary>The enabled employees (of the department, or the one employee) not working on any task now.</summary>
        public DataTable GetEmployeesBySectorAvailable(string idDepartment, string idEmployee)
        {
            string sql = @"SELECT e.idEmployees, e.number, e.name, e.idDepartment, e.rhEmployeeNumber FROM Employees e WHERE e.deletedAt IS NULL AND e.enable = 1
                AND e.idEmployees NOT IN (SELECT tmm.idEmployees FROM TaskManagementEmployeesOrMachinesMovements tmm WHERE tmm.deletedAt IS NULL AND tmm.done = 0 AND tmm.idEmployees IS NOT NULL)";
            if (!string.IsNullOrEmpty(idDepartment))
                sql += " AND e.idDepartment = @IdDepartment";
            if (!string.IsNullOrEmpty(idEmployee))
                sql += " AND e.idEmployees = @IdEmployees";
            return GetDataTable(sql + " ORDER BY e.number", new { IdDepartment = G(idDepartment), IdEmployees = G(idEmployee) });
        }

        /// <summary>The employees' (quoted id list) work on tasks started in the interval, with minutes and cost.</summary>
        public DataTable GetEmployeeSector(string nodesCodes, DateTime startDate, DateTime endDate)
        {
            return WithMinutes(GetDataTable(TaskWorkSelect + "AND tmm.idEmployees IN (" + InList(nodesCodes) + ") AND tmm.startDate BETWEEN @Start AND @End ORDER BY e.number, tmm.startDate",
                new { Start = startDate, End = endDate }));
        }

        /// <summary>The employee's running work, and the machines' he started, to close on his clocking.</summary>
        public DataTable GetEmployeesOrMachinesRunningByEmployeeToClose(string idEmployees)
        {
            return GetDataTable(@"SELECT * FROM TaskManagementEmployeesOrMachinesMovements WHERE deletedAt IS NULL AND done = 0
                AND (idEmployees = @IdEmployees OR (idEmployees IS NULL AND idEmployeesThatStarted = @IdEmployees))", new { IdEmployees = G(idEmployees) });
        }

        /// <summary>The tasks the employee is given (with the task's code and name).</summary>
        public DataTable GetEmployeesTaskManagement(string idEmployees)
        {
            return GetDataTable(@"SELECT etm.*, tm.code, tm.name, CONCAT(tm.code, ' - ', tm.name) AS codeName, tm.barcodeNumber FROM EmployeesTaskManagement etm INNER JOIN TaskManagement tm ON tm.idTaskManagement = etm.idTaskManagement
                WHERE etm.deletedAt IS NULL AND tm.deletedAt IS NULL AND tm.active = 1 AND etm.idEmployees = @IdEmployees ORDER BY tm.code", new { IdEmployees = G(idEmployees) });
        }

        /// <summary>The employee's production index settings for the task (taskManagementIndexType, taskManagementIndexValue).</summary>
        public DataTable getEmployeesTaskManagementIndexByTaskManagement(string idEmployees, string idTaskManagement)
        {
            return GetDataTable("SELECT * FROM EmployeesTaskManagement WHERE deletedAt IS NULL AND idEmployees = @IdEmployees AND idTaskManagement = @IdTask",
                new { IdEmployees = G(idEmployees), IdTask = G(idTaskManagement) });
        }

        /// <summary>The last maxRows time clockings of the interval that carry no task yet, newest first.</summary>
        public DataTable GetLastMovimentsExclusiveOfTaskdevices(int maxRows, DateTime startDate, DateTime movementDate)
        {
            return Take(GetDataTable(MovementSelect + "AND m.isTimeMoviment = 1 AND (m.workCode IS NULL OR m.workCode = '' OR m.workCode = '0') AND m.date BETWEEN @Start AND @End ORDER BY m.date DESC",
                new { Start = startDate, End = movementDate }), maxRows);
        }

        public DataTable getMachineById(string idMachines)
        {
            return GetDataTable("SELECT * FROM Machines WHERE idMachines = @Id", new { Id = G(idMachines) });
        }

        /// <summary>The active machines of the sector not working on any task now.</summary>
        public DataTable GetMachinesBySectorAvailable(string idSectors)
        {
            return GetDataTable(@"SELECT mc.* FROM Machines mc INNER JOIN SectorsMachines sm ON sm.idMachines = mc.idMachines AND sm.deletedAt IS NULL
                WHERE mc.deletedAt IS NULL AND mc.active = 1 AND sm.idSectors = @IdSectors
                AND mc.idMachines NOT IN (SELECT tmm.idMachines FROM TaskManagementEmployeesOrMachinesMovements tmm WHERE tmm.deletedAt IS NULL AND tmm.done = 0 AND tmm.idMachines IS NOT NULL)
                ORDER BY mc.name", new { IdSectors = G(idSectors) });
        }

        /// <summary>The machines in no sector but this one.</summary>
        public DataTable GetMachinesNotInSectors(string idSectors)
        {
            return GetDataTable(@"SELECT mc.* FROM Machines mc WHERE mc.deletedAt IS NULL
                AND mc.idMachines NOT IN (SELECT sm.idMachines FROM SectorsMachines sm WHERE sm.deletedAt IS NULL AND sm.idSectors <> @IdSectors) ORDER BY mc.name",
                new { IdSectors = G(idSectors) });
        }

        /// <summary>The machines the employee started on the task (idTaskManagement) in the sector (idSectors) that are on a break.</summary>
        public DataTable GetMachinesOnBreakByEmployees(string idEmployees, string idTaskManagement, string idSectors)
        {
            return GetDataTable(TaskWorkSelect + @"AND tmm.idMachines IS NOT NULL AND tmm.done = 0 AND tmm.onBreak = 1 AND tmm.idEmployeesThatStarted = @IdEmployees
                AND tmm.idTaskManagement = @IdTask AND tmm.idSectors = @IdSectors", new { IdEmployees = G(idEmployees), IdTask = G(idTaskManagement), IdSectors = G(idSectors) });
        }

        /// <summary>The machine's work on tasks started in the interval, with minutes and cost.</summary>
        public DataTable GetMachinesSector(string idMachine, DateTime startDate, DateTime endDate)
        {
            return WithMinutes(GetDataTable(TaskWorkSelect + "AND tmm.idMachines = @IdMachines AND tmm.startDate BETWEEN @Start AND @End ORDER BY tmm.startDate",
                new { IdMachines = G(idMachine), Start = startDate, End = endDate }));
        }

        /// <summary>The machines the employee started on the task (idTaskManagement) in the sector (idSectors) that are still running.</summary>
        public DataTable GetMachinesStartedByEmployees(string idEmployees, string idTaskManagement, string idSectors)
        {
            return GetDataTable(TaskWorkSelect + @"AND tmm.idMachines IS NOT NULL AND tmm.done = 0 AND tmm.onBreak = 0 AND tmm.idEmployeesThatStarted = @IdEmployees
                AND tmm.idTaskManagement = @IdTask AND tmm.idSectors = @IdSectors", new { IdEmployees = G(idEmployees), IdTask = G(idTaskManagement), IdSectors = G(idSectors) });
        }

        /// <summary>The sectors: those of the machine, the one numbered, or all (number &lt;= 0).</summary>
        public DataTable GetSectors(string idMachines = "", int number = 0)
        {
            string sql = "SELECT s.* FROM Sectors s WHERE s.deletedAt IS NULL";
            if (!string.IsNullOrEmpty(idMachines))
                sql += " AND s.idSectors IN (SELECT sm.idSectors FROM SectorsMachines sm WHERE sm.deletedAt IS NULL AND sm.idMachines = @IdMachines)";
            if (number > 0)
                sql += " AND s.number = @Number";
            return GetDataTable(sql + " ORDER BY s.number", new { IdMachines = G(idMachines), Number = number });
        }

        /// <summary>The sectors idSectors depends on (idSectorsMain).</summary>
        public DataTable GetSectorsDependent(string idSectors)
        {
            return GetDataTable("SELECT * FROM SectorsDependent WHERE deletedAt IS NULL AND idSectorsSecondary = @Id", new { Id = G(idSectors) });
        }

        public DataTable GetSectorsMachines(string idSectors)
        {
            return GetDataTable(@"SELECT sm.*, mc.name FROM SectorsMachines sm INNER JOIN Machines mc ON mc.idMachines = sm.idMachines
                WHERE sm.deletedAt IS NULL AND mc.deletedAt IS NULL AND sm.idSectors = @Id", new { Id = G(idSectors) });
        }

        /// <summary>The other sectors, that idSectors may depend on.</summary>
        public DataTable GetSectorsNotDependent(string idSectors)
        {
            return GetDataTable("SELECT * FROM Sectors WHERE deletedAt IS NULL AND idSectors <> @Id ORDER BY number", new { Id = G(idSectors) });
        }

        /// <summary>
        /// The tasks open in the sector with the work done on them in the interval; without
        /// showAllTasks only the tasks in charge of the employee.
        /// </summary>
        public DataTable GetSectorsTasksAndMovements(string idSectors, DateTime startDate, DateTime endDate, object showAllTasks, string idEmployees)
        {
            return GetDataTable(@"SELECT tms.idTaskManagementSectors AS id, tms.idSectors, tms.orderSectors, tms.done AS sectorDone, tm.idTaskManagement, tm.code, tm.codeAuxiliar, tm.name, tm.observations,
                tmm.idTaskManagementEmployeesOrMachinesMovements, tmm.idEmployees, tmm.idMachines, tmm.startDate, tmm.endDate, tmm.done, tmm.onBreak, e.name AS employee, mc.name AS machine
                FROM TaskManagementSectors tms
                INNER JOIN TaskManagement tm ON tm.idTaskManagement = tms.idTaskManagement AND tm.deletedAt IS NULL AND tm.active = 1
                LEFT JOIN TaskManagementEmployeesOrMachinesMovements tmm ON tmm.idTaskManagement = tms.idTaskManagement AND tmm.idSectors = tms.idSectors AND tmm.deletedAt IS NULL
                    AND tmm.startDate BETWEEN @Start AND @End
                LEFT JOIN Employees e ON e.idEmployees = tmm.idEmployees
                LEFT JOIN Machines mc ON mc.idMachines = tmm.idMachines
                WHERE tms.deletedAt IS NULL AND tms.done = 0 AND tms.idSectors = @IdSectors" + (Convert.ToBoolean(showAllTasks) ? "" : " AND tm.idEmployees = @IdEmployees") + @"
                ORDER BY tm.code, tmm.startDate", new { Start = startDate, End = endDate, IdSectors = G(idSectors), IdEmployees = G(idEmployees) });
        }

        /// <summary>The minutes worked per sector (quoted id list) in the interval; p4 counts the machines' work too.</summary>
        public DataTable GetSectorTime(string nodesCodes, DateTime startDate, DateTime endDate, bool p4)
        {
            DataTable work = WithMinutes(GetDataTable(TaskWorkSelect + "AND tmm.idSectors IN (" + InList(nodesCodes) + ") AND tmm.startDate BETWEEN @Start AND @End" +
                (p4 ? "" : " AND tmm.idEmployees IS NOT NULL"), new { Start = startDate, End = endDate }));
            DataTable result = new DataTable();
            result.Columns.Add("idSectors", typeof(string));
            result.Columns.Add("name", typeof(string));
            result.Columns.Add("totalMinutes", typeof(int));
            var rows = new Dictionary<string, DataRow>();
            foreach (DataRow row in work.Rows)
            {
                string idSector = row["idSectors"].ToString();
                DataRow sector;
                if (!rows.TryGetValue(idSector, out sector))
                    rows[idSector] = sector = result.Rows.Add(idSector, row["sector"].ToString(), 0);
                sector["totalMinutes"] = (int)sector["totalMinutes"] + (int)row["totalMinutes"];
            }
            return result;
        }

        /// <summary>The work in the interval on the tasks, sectors or employees chosen (one quoted id list), with minutes and cost.</summary>
        public DataTable GetTaskDetailsWithSectors(string nodesCodes, DateTime startDate, DateTime endDate)
        {
            string ids = InList(nodesCodes);
            return WithMinutes(GetDataTable(TaskWorkSelect + "AND (tmm.idTaskManagement IN (" + ids + ") OR tmm.idSectors IN (" + ids + ") OR tmm.idEmployees IN (" + ids + @"))
                AND tmm.startDate BETWEEN @Start AND @End ORDER BY tm.code, s.number, tmm.startDate", new { Start = startDate, End = endDate }));
        }

        public DataTable getTaskManagementByBarcodeNumber(string taskNumber)
        {
            return GetDataTable("SELECT * FROM TaskManagement WHERE deletedAt IS NULL AND barcodeNumber = @Barcode", new { Barcode = taskNumber });
        }

        public DataTable getTaskManagementByCode(string code)
        {
            return GetDataTable("SELECT * FROM TaskManagement WHERE deletedAt IS NULL AND code = @Code", new { Code = code });
        }

        public DataTable getTaskManagementById(string idTaskManagement)
        {
            return GetDataTable("SELECT * FROM TaskManagement WHERE idTaskManagement = @Id", new { Id = G(idTaskManagement) });
        }

        public DataTable getTaskManagementChildrens(string idTaskManagement)
        {
            return GetDataTable("SELECT * FROM TaskManagement WHERE deletedAt IS NULL AND idParent = @Id ORDER BY code", new { Id = G(idTaskManagement) });
        }

        /// <summary>The work on the tasks (quoted id list; "" = all) started in the interval, with minutes and cost.</summary>
        public DataTable GetTaskManagementEmployeesOrMachinesMovements(string tasksIdsSelected, DateTime startDate, DateTime endDate)
        {
            return WithMinutes(GetDataTable(TaskWorkSelect + (string.IsNullOrEmpty(tasksIdsSelected) ? "" : "AND tmm.idTaskManagement IN (" + InList(tasksIdsSelected) + ") ") +
                "AND tmm.startDate BETWEEN @Start AND @End ORDER BY tm.code, tmm.startDate", new { Start = startDate, End = endDate }));
        }

        /// <summary>The finished work on the task to validate in the days of the interval: showApproved also the approved, showAll also the running.</summary>
        public DataTable GetTaskManagementEmployeesOrMachinesMovements(string idTaskManagement, bool showApproved, bool showAll, DateTime startDate, DateTime endDate)
        {
            return WithMinutes(GetDataTable(TaskWorkSelect + "AND tmm.idTaskManagement = @IdTask" + (showApproved ? "" : " AND tmm.approved = 0") + (showAll ? "" : " AND tmm.done = 1") +
                " AND tmm.startDate BETWEEN @Start AND @End ORDER BY tmm.startDate", new { IdTask = G(idTaskManagement), Start = startDate.Date, End = endDate.Date.AddDays(1).AddSeconds(-1) }));
        }

        /// <summary>The running work of the employee (or of the machine, when given) on the task in the sector.</summary>
        public DataTable GetTaskManagementEmployeesOrMachinesMovements(string idEmployees, string idMachines, string idTaskManagement, string idSectors)
        {
            return WithMinutes(GetDataTable(TaskWorkSelect + "AND tmm.done = 0 AND tmm.idTaskManagement = @IdTask AND tmm.idSectors = @IdSectors" +
                (string.IsNullOrEmpty(idMachines) ? " AND tmm.idEmployees = @IdEmployees" : " AND tmm.idMachines = @IdMachines"),
                new { IdEmployees = G(idEmployees), IdMachines = G(idMachines), IdTask = G(idTaskManagement), IdSectors = G(idSectors) }));
        }

        /// <summary>
        /// The work in the sectors (quoted id list) of the employees (quoted id list; "" = all)
        /// started in the interval; p5 only the running work.
        /// </summary>
        public DataTable GetTaskManagementEmployeesOrMachinesMovementsBySectorsAndTask(string sectors, string treeDeps, DateTime startDate, DateTime endDate, bool p5)
        {
            string sql = TaskWorkSelect + "AND tmm.idSectors IN (" + InList(sectors) + ") AND tmm.startDate BETWEEN @Start AND @End";
            if (!string.IsNullOrEmpty(treeDeps))
                sql += " AND (tmm.idEmployees IN (" + InList(treeDeps) + ") OR tmm.idTaskManagement IN (" + InList(treeDeps) + "))";
            if (p5)
                sql += " AND tmm.done = 0";
            return WithMinutes(GetDataTable(sql + " ORDER BY tmm.startDate", new { Start = startDate, End = endDate }));
        }

        /// <summary>The employees' (quoted id list) clockings of the interval made on a task (task = the task's name).</summary>
        public DataTable GetTaskManagementMovements(string idEmployees, DateTime startDate, DateTime endDate)
        {
            return GetDataTable(MovementSelect.Replace("tm.name AS taskName", "tm.name AS taskName, tm.name AS task") +
                "AND tm.idTaskManagement IS NOT NULL AND m.idEmployee IN (" + InList(idEmployees) + ") AND m.date BETWEEN @Start AND @End ORDER BY m.idEmployee, m.date",
                new { Start = startDate, End = endDate });
        }

        /// <summary>The employees' (quoted id list) finished work of the interval per task, with the average minutes per piece of work (average).</summary>
        public DataTable getTaskManagementProductionByDateAndIdEmployees(DateTime startDateIndex, DateTime endDate, string idEmployees)
        {
            DataTable work = WithMinutes(GetDataTable(TaskWorkSelect + "AND tmm.done = 1 AND tmm.idEmployees IN (" + InList(idEmployees) + ") AND tmm.startDate BETWEEN @Start AND @End",
                new { Start = startDateIndex, End = endDate }));
            DataTable result = new DataTable();
            result.Columns.Add("idTaskManagement", typeof(string));
            result.Columns.Add("code", typeof(string));
            result.Columns.Add("count", typeof(int));
            result.Columns.Add("totalMinutes", typeof(int));
            result.Columns.Add("average", typeof(double));
            var rows = new Dictionary<string, DataRow>();
            foreach (DataRow row in work.Rows)
            {
                string idTask = row["idTaskManagement"].ToString();
                DataRow task;
                if (!rows.TryGetValue(idTask, out task))
                    rows[idTask] = task = result.Rows.Add(idTask, row["code"].ToString(), 0, 0, 0.0);
                task["count"] = (int)task["count"] + 1;
                task["totalMinutes"] = (int)task["totalMinutes"] + (int)row["totalMinutes"];
                task["average"] = (double)(int)task["totalMinutes"] / (int)task["count"];
            }
            return result;
        }

        /// <summary>The sectors the task goes through, in order.</summary>
        public DataTable GetTaskManagementSectors(string idTaskManagement)
        {
            return GetDataTable(@"SELECT tms.*, s.name, s.number FROM TaskManagementSectors tms INNER JOIN Sectors s ON s.idSectors = tms.idSectors
                WHERE tms.deletedAt IS NULL AND tms.idTaskManagement = @Id ORDER BY tms.orderSectors", new { Id = G(idTaskManagement) });
        }

        /// <summary>The sectors of the tasks (quoted id list; "" = all), with the task and the sector (id = the task's sector).</summary>
        public DataTable GetTaskManagementSectorsDetails(string treeDeps)
        {
            return GetDataTable(@"SELECT tms.idTaskManagementSectors AS id, tms.*, tm.code, tm.name, s.name AS sector, s.number AS sectorNumber
                FROM TaskManagementSectors tms
                INNER JOIN TaskManagement tm ON tm.idTaskManagement = tms.idTaskManagement AND tm.deletedAt IS NULL
                INNER JOIN Sectors s ON s.idSectors = tms.idSectors
                WHERE tms.deletedAt IS NULL" + (string.IsNullOrEmpty(treeDeps) ? "" : " AND tms.idTaskManagement IN (" + InList(treeDeps) + ")") +
                " ORDER BY tm.code, tms.orderSectors");
        }

        /// <summary>
        /// The work in the sector idSectors of the departments' (list) or the listed employees (id = the work), with
        /// the task; p4 also the finished work, p5 also the tasks done in the sector.
        /// </summary>
        public DataTable GetTaskManagementSectorsGridInformation(string idSectors, string idDepartment, string idEmployees, bool p4, bool p5)
        {
            string sql = TaskWorkSelect.Replace("SELECT tmm.*", "SELECT tmm.idTaskManagementEmployeesOrMachinesMovements AS id, tmm.*, tms.done AS sectorDone")
                .Replace("LEFT JOIN Sectors s", "LEFT JOIN TaskManagementSectors tms ON tms.idTaskManagement = tmm.idTaskManagement AND tms.idSectors = tmm.idSectors AND tms.deletedAt IS NULL LEFT JOIN Sectors s") +
                "AND tmm.idSectors = @IdSectors";
            if (!string.IsNullOrEmpty(idDepartment))
                sql += " AND e.idDepartment IN (" + InList(idDepartment) + ")";
            if (!string.IsNullOrEmpty(idEmployees))
                sql += " AND tmm.idEmployees IN (" + InList(idEmployees) + ")";
            if (!p4)
                sql += " AND tmm.done = 0";
            if (!p5)
                sql += " AND (tms.done IS NULL OR tms.done = 0)";
            return WithMinutes(GetDataTable(sql + " ORDER BY tmm.startDate", new { IdSectors = G(idSectors), IdDepartment = G(idDepartment) }));
        }

        /// <summary>The tasks with finished work to validate: p1 also the approved work, p2 also the running work; hasTasksToApprove while some work waits.</summary>
        public DataTable GetTaskManagementSectorsValidation(bool p1, bool p2)
        {
            return GetDataTable(@"SELECT tm.idTaskManagement, tm.code, tm.codeAuxiliar, tm.name, tm.observations,
                CASE WHEN EXISTS (SELECT 1 FROM TaskManagementEmployeesOrMachinesMovements tma WHERE tma.deletedAt IS NULL AND tma.idTaskManagement = tm.idTaskManagement AND tma.approved = 0) THEN 1 ELSE 0 END AS hasTasksToApprove FROM TaskManagement tm
                WHERE tm.deletedAt IS NULL AND EXISTS (SELECT 1 FROM TaskManagementEmployeesOrMachinesMovements tmm WHERE tmm.deletedAt IS NULL AND tmm.idTaskManagement = tm.idTaskManagement" +
                (p1 ? "" : " AND tmm.approved = 0") + (p2 ? "" : " AND tmm.done = 1") + ") ORDER BY tm.code");
        }

        /// <summary>The task readings of the card readers not yet handled (imported below the given imported value), of the reader at ip ("" = all).</summary>
        public DataTable GetTaskMoviments(int imported, string ip)
        {
            return GetDataTable("SELECT * FROM TaskManagementMoviments WHERE deletedAt IS NULL AND (imported IS NULL OR imported < @Imported)" +
                (string.IsNullOrEmpty(ip) ? "" : " AND ip = @Ip") + " ORDER BY date", new { Imported = imported, Ip = ip });
        }

        /// <summary>The open tasks that go through the sector.</summary>
        public DataTable GetTasksInSector(string idSectors)
        {
            return GetDataTable(@"SELECT tm.idTaskManagement, tm.code, tm.name, tms.orderSectors FROM TaskManagementSectors tms
                INNER JOIN TaskManagement tm ON tm.idTaskManagement = tms.idTaskManagement AND tm.deletedAt IS NULL AND tm.active = 1
                WHERE tms.deletedAt IS NULL AND tms.done = 0 AND tms.idSectors = @IdSectors ORDER BY tm.code", new { IdSectors = G(idSectors) });
        }

        /// <summary>The sectors the user is given (idSectors, name …).</summary>
        public DataTable GetUsersSectors(string idUsers)
        {
            return GetDataTable(@"SELECT s.* FROM Sectors s INNER JOIN UsersSectors us ON us.idSectors = s.idSectors
                WHERE s.deletedAt IS NULL AND us.deletedAt IS NULL AND us.idUsers = @IdUsers ORDER BY s.number", new { IdUsers = G(idUsers) });
        }

        /// <summary>The tasks of the zone (code, name).</summary>
        public DataTable GetZonesTaskManagementByZone(string idZone)
        {
            return GetDataTable(@"SELECT ztm.*, tm.code, tm.name FROM ZonesTaskManagement ztm INNER JOIN TaskManagement tm ON tm.idTaskManagement = ztm.idTaskManagement
                WHERE ztm.deletedAt IS NULL AND tm.deletedAt IS NULL AND ztm.idZones = @IdZones ORDER BY tm.code", new { IdZones = G(idZone) });
        }

        /// <summary>
        /// Records work on the task idTaskManagement by the employee (idEmployees) or the machine (idMachines) in the sector
        /// idSectors, from startDate to endDate; done ("true"), approved, onBreak, then the extra, break and
        /// drive hours and the observations.
        /// </summary>
        public void InsertTaskManagementEmployeesOrMachinesMovements(string idTaskManagement, string idEmployees, string idMachines, string idSectors, string idEmployeesThatStarted, string idEmployeesThatFinished, DateTime startDate, DateTime endDate, string done, bool approved, bool onBreak, DateTime extraHours, DateTime breakHours, DateTime driveHours, string observations)
        {
            Execute(@"INSERT INTO TaskManagementEmployeesOrMachinesMovements (idTaskManagementEmployeesOrMachinesMovements, idTaskManagement, idEmployees, idMachines, idSectors,
                idEmployeesThatStarted, idEmployeesThatFinished, startDate, endDate, done, approved, onBreak, extraHours, breakHours, driveHours, observations, createdAt)
                VALUES (@Id, @IdTask, @IdEmployees, @IdMachines, @IdSectors, @Started, @Finished, @Start, @End, @Done, @Approved, @OnBreak, @Extra, @Break, @Drive, @Observations, @Now)",
                new { Id = Guid.NewGuid(), IdTask = G(idTaskManagement), IdEmployees = GOrNull(idEmployees), IdMachines = GOrNull(idMachines), IdSectors = G(idSectors), Started = GOrNull(idEmployeesThatStarted), Finished = GOrNull(idEmployeesThatFinished), Start = startDate, End = endDate,
                    Done = string.Equals(done, "true", StringComparison.OrdinalIgnoreCase), Approved = approved, OnBreak = onBreak, Extra = extraHours, Break = breakHours, Drive = driveHours, Observations = observations ?? "", Now = DateTime.Now });
        }

        /// <summary>
        /// Starts work (idTaskManagementEmployeesOrMachinesMovements "-1") or rewrites it: task idTaskManagement, employee, machine idMachines, sector idSectors, started and
        /// finished by, from startDate to endDate, done ("true"), on break, approved, the extra, break and
        /// drive hours and the observations.
        /// </summary>
        public void NewOrUpdateTaskManagementMoviment(string idTaskManagementEmployeesOrMachinesMovements, string idTaskManagement, string idEmployees, string idMachines, string idSectors, string idEmployeesThatStarted, string idEmployeesThatFinished, DateTime startDate, DateTime endDate, string done, bool onBreak, object needTaskManagementSectorsMovementsApproval, DateTime extraHours, DateTime breakHours, DateTime driveHours, string observations)
        {
            var param = new
            {
                Id = idTaskManagementEmployeesOrMachinesMovements == "-1" ? Guid.NewGuid() : G(idTaskManagementEmployeesOrMachinesMovements), IdTask = G(idTaskManagement), IdEmployees = GOrNull(idEmployees), IdMachines = GOrNull(idMachines), IdSectors = G(idSectors), Started = GOrNull(idEmployeesThatStarted), Finished = GOrNull(idEmployeesThatFinished),
                Start = startDate, End = endDate, Done = string.Equals(done, "true", StringComparison.OrdinalIgnoreCase), OnBreak = onBreak, Approved = Convert.ToBoolean(needTaskManagementSectorsMovementsApproval),
                Extra = extraHours, Break = breakHours, Drive = driveHours, Observations = observations ?? "", Now = DateTime.Now
            };
            if (idTaskManagementEmployeesOrMachinesMovements == "-1")
                Execute(@"INSERT INTO TaskManagementEmployeesOrMachinesMovements (idTaskManagementEmployeesOrMachinesMovements, idTaskManagement, idEmployees, idMachines, idSectors,
                    idEmployeesThatStarted, idEmployeesThatFinished, startDate, endDate, done, onBreak, approved, extraHours, breakHours, driveHours, observations, createdAt)
                    VALUES (@Id, @IdTask, @IdEmployees, @IdMachines, @IdSectors, @Started, @Finished, @Start, @End, @Done, @OnBreak, @Approved, @Extra, @Break, @Drive, @Observations, @Now)", param);
            else
                Execute(@"UPDATE TaskManagementEmployeesOrMachinesMovements SET idTaskManagement = @IdTask, idEmployees = @IdEmployees, idMachines = @IdMachines, idSectors = @IdSectors,
                    idEmployeesThatStarted = @Started, idEmployeesThatFinished = @Finished, startDate = @Start, endDate = @End, done = @Done, onBreak = @OnBreak, approved = @Approved,
                    extraHours = @Extra, breakHours = @Break, driveHours = @Drive, observations = @Observations, updatedAt = @Now
                    WHERE idTaskManagementEmployeesOrMachinesMovements = @Id", param);
        }

        /// <summary>Rows changed, -1 on failure.</summary>
        public int UpdateSectorsActiveState(string idSector, bool active)
        {
            return Execute("UPDATE Sectors SET active = @Active, updatedAt = @Now WHERE idSectors = @Id", new { Active = active, Now = DateTime.Now, Id = G(idSector) });
        }

        public void UpdateTaskManagementEmployeesOrMachinesMovementsApproved(string commandArgument, bool approved)
        {
            Execute("UPDATE TaskManagementEmployeesOrMachinesMovements SET approved = @Approved, updatedAt = @Now WHERE idTaskManagementEmployeesOrMachinesMovements = @Id",
                new { Approved = approved, Now = DateTime.Now, Id = G(commandArgument) });
        }

        /// <summary>Ends the work at the date, finished by the employee; onBreak is its on-break state after.</summary>
        public void UpdateTaskManagementEmployeesOrMachinesMovementsDone(string idTaskManagementEmployeesOrMachines, string idEmployees, DateTime now, bool onBreak)
        {
            Execute(@"UPDATE TaskManagementEmployeesOrMachinesMovements SET done = 1, endDate = @End, idEmployeesThatFinished = @Finished, onBreak = @OnBreak, updatedAt = @Now
                WHERE idTaskManagementEmployeesOrMachinesMovements = @Id",
                new { End = now, Finished = GOrNull(idEmployees), OnBreak = onBreak, Now = DateTime.Now, Id = G(idTaskManagementEmployeesOrMachines) });
        }

        public void UpdateTaskManagementEmployeesOrMachinesMovementsNormalHours(string idTaskManagementEmployeesOrMachinesMovements, DateTime normalHours)
        {
            Execute("UPDATE TaskManagementEmployeesOrMachinesMovements SET normalHours = @NormalHours, updatedAt = @Now WHERE idTaskManagementEmployeesOrMachinesMovements = @Id",
                new { NormalHours = normalHours, Now = DateTime.Now, Id = G(idTaskManagementEmployeesOrMachinesMovements) });
        }

        public void UpdateTaskManagementEmployeesOrMachinesMovementsOnBreak(string idTaskManagementEmployeesOrMachinesMovements, bool onBreak)
        {
            Execute("UPDATE TaskManagementEmployeesOrMachinesMovements SET onBreak = @OnBreak, updatedAt = @Now WHERE idTaskManagementEmployeesOrMachinesMovements = @Id",
                new { OnBreak = onBreak, Now = DateTime.Now, Id = G(idTaskManagementEmployeesOrMachinesMovements) });
        }

        public void UpdateTaskManagementEmployeesOrMachinesMovementsValidation(string idTaskManagementEmployeesOrMachinesMovements, DateTime startDate, DateTime endDate, DateTime normalHours, DateTime extraHours, DateTime breakHours, DateTime driveHours, string observations, bool approved)
        {
            Execute(@"UPDATE TaskManagementEmployeesOrMachinesMovements SET startDate = @Start, endDate = @End, normalHours = @Normal, extraHours = @Extra, breakHours = @Break,
                driveHours = @Drive, observations = @Observations, approved = @Approved, updatedAt = @Now WHERE idTaskManagementEmployeesOrMachinesMovements = @Id",
                new { Start = startDate, End = endDate, Normal = normalHours, Extra = extraHours, Break = breakHours, Drive = driveHours, Observations = observations, Approved = approved, Now = DateTime.Now, Id = G(idTaskManagementEmployeesOrMachinesMovements) });
        }

        /// <summary>Marks a card reader's task reading handled (imported: 1 done, 2 failed).</summary>
        public void UpdateTaskManagementMoviments(string idTaskManagementMoviments, int imported)
        {
            Execute("UPDATE TaskManagementMoviments SET imported = @Imported, updatedAt = @Now WHERE idTaskManagementMoviments = @Id", new { Imported = imported, Now = DateTime.Now, Id = G(idTaskManagementMoviments) });
        }

        /// <summary>Sets a task's sector (its TaskManagementSectors id) done or not; rows changed, -1 on failure.</summary>
        public int UpdateTaskManagementSectorsDone(string idTaskManagementSectors, bool done)
        {
            return Execute("UPDATE TaskManagementSectors SET done = @Done, updatedAt = @Now WHERE idTaskManagementSectors = @Id", new { Done = done, Now = DateTime.Now, Id = G(idTaskManagementSectors) });
        }
    }
}
