/*
 * Reads and writes employee records and the tables around them: departments, superiors, cost
 * center allocations, cards, biometrics, pictures, lookups and users. Each method builds a SQL
 * statement with named parameters from an anonymous object and hands it to GetDataTable for reads
 * or to Execute for writes. Deleted rows are marked with a deletedAt time rather than removed, so
 * nearly every read filters on deletedAt IS NULL and the removals here set that column. Columns
 * whose values are passed through CryptorEngine.Decrypt can't be compared inside SQL, so birthday
 * and export queries fetch rows first and then decrypt, parse and filter them in memory. The
 * superior tree is walked one level per query until no new subordinates turn up.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using time.track.logic;
using static time.track.utils.Shared;

namespace DataLayer
{
    public partial class DataLayer
    {
        #region Employees

        /// <summary>An employee with its department's name (department) and its user's login.</summary>
        public DataTable getEmployee(string idEmployee, bool p2 = false)
        {
            // The Users join also checks u.deletedAt, so a removed login leaves username and
            // idUsers null instead of dropping the employee. If an employee has more than one live
            // user, the LEFT JOIN returns one row per user.
            return GetDataTable(@"SELECT e.*, d.name AS department, u.username, u.idUsers
                FROM Employees e
                LEFT JOIN Department d ON d.idDepartment = e.idDepartment
                LEFT JOIN Users u ON u.idEmployees = e.idEmployees AND u.deletedAt IS NULL
                WHERE e.deletedAt IS NULL AND e.idEmployees = @IdEmployees", new { IdEmployees = G(idEmployee) });
        }

        /// <summary>The employee with that number; onlyEnabled leaves out the disabled ones.</summary>
        public DataTable GetEmployeeFromNumber(int number, bool onlyEnabled = false, bool p3 = false)
        {
            // The enable filter is appended as a fixed literal, so the number stays a parameter
            // either way; with onlyEnabled false, disabled employees are returned too.
            return GetDataTable(@"SELECT e.*, d.name AS department
                FROM Employees e
                LEFT JOIN Department d ON d.idDepartment = e.idDepartment
                WHERE e.deletedAt IS NULL AND e.number = @Number" + (onlyEnabled ? " AND e.enable = 1" : ""), new { Number = number });
        }

        /// <summary>
        /// The HR number is matched exactly as a string. With onlyEnabled set, a disabled employee
        /// with that number gives an empty table rather than a row.
        /// </summary>
        public DataTable GetEmployeeFromRHNumber(string rhEmployeeNumber, bool onlyEnabled)
        {
            return GetDataTable(@"SELECT e.*, d.name AS department
                FROM Employees e
                LEFT JOIN Department d ON d.idDepartment = e.idDepartment
                WHERE e.deletedAt IS NULL AND e.rhEmployeeNumber = @Rh" + (onlyEnabled ? " AND e.enable = 1" : ""), new { Rh = rhEmployeeNumber });
        }

        /// <summary>Employees whose notes hold exactly that text (imports keep the outside code there).</summary>
        public DataTable GetEmployeeFromNotes(string notes)
        {
            // Only an exact match counts: no trimming or pattern matching, so notes holding extra
            // text around the code are not found.
            return GetDataTable("SELECT e.* FROM Employees e WHERE e.deletedAt IS NULL AND e.notes = @Notes", new { Notes = notes });
        }

        /// <summary>The employee that owns the card, if the card's owner has no user of its own.</summary>
        public DataTable GetEmployeeFromCardNumberWithoutUser(string cardNumber)
        {
            // Both inner joins require a live link and a live card, so a card that was unassigned
            // or deleted finds nobody. The NOT EXISTS drops any employee who still has a live
            // user. If one card number is linked to several employees, each qualifying one is
            // returned.
            return GetDataTable(@"SELECT e.*
                FROM Employees e
                INNER JOIN EmployeesRfidCards erc ON erc.idEmployees = e.idEmployees AND erc.deletedAt IS NULL
                INNER JOIN RfidCards rc ON rc.idRfidCards = erc.idRfidCards AND rc.deletedAt IS NULL
                WHERE e.deletedAt IS NULL AND rc.number = @Number
                  AND NOT EXISTS (SELECT 1 FROM Users u WHERE u.idEmployees = e.idEmployees AND u.deletedAt IS NULL)", new { Number = cardNumber });
        }

        /// <summary>
        /// The department join is a LEFT JOIN, so an employee without a department still comes
        /// back, with name null.
        /// </summary>
        public DataTable GetEmployeeDepartment(string idEmployee)
        {
            // Only three columns are returned: the employee id, the department id and the
            // department name.
            return GetDataTable(@"SELECT e.idEmployees, e.idDepartment, d.name
                FROM Employees e LEFT JOIN Department d ON d.idDepartment = e.idDepartment
                WHERE e.deletedAt IS NULL AND e.idEmployees = @IdEmployees", new { IdEmployees = G(idEmployee) });
        }

        /// <summary>
        /// Only enabled employees count here, ordered by number. The query does not leave out any
        /// particular employee, so a caller wanting colleagues must drop the employee it started
        /// from itself.
        /// </summary>
        public DataTable GetEmployeesFromSameDepartment(string idDepartment)
        {
            // The department id is passed through G before it becomes a parameter, as with every
            // id in this file.
            return GetDataTable("SELECT e.* FROM Employees e WHERE e.deletedAt IS NULL AND e.enable = 1 AND e.idDepartment = @IdDepartment ORDER BY e.number",
                new { IdDepartment = G(idDepartment) });
        }

        /// <summary>Every employee the user sees, with its department's name.</summary>
        public DataTable getAllEmployeesDetails(string idUsers, bool onlyEnabled, bool p3)
        {
            // The fragment from UserEmployeesCondition("e") is spliced into the WHERE clause. The
            // IdUsers and IdRolesAdmin parameters are supplied alongside it so that the fragment
            // can refer to them. The enable filter is added before it as a fixed literal.
            return GetDataTable(@"SELECT e.*, d.name AS department
                FROM Employees e LEFT JOIN Department d ON d.idDepartment = e.idDepartment
                WHERE e.deletedAt IS NULL" + (onlyEnabled ? " AND e.enable = 1" : "") + " AND " + UserEmployeesCondition("e") + " ORDER BY e.number",
                new { IdUsers = G(idUsers), IdRolesAdmin = Oids.idRolesAdmin });
        }

        /// <summary>Every employee the user sees, with the first card and QR code, for the export.</summary>
        public DataTable GetAllEmployeesToExport(string idUsers, bool onlyEnabled)
        {
            // The "first" card and QR code are the lowest values by sort order (MIN), not the
            // earliest assigned. exameDate is the latest aptitude exam date, and each is null when
            // the employee has none.
            return GetDataTable(@"SELECT e.*, d.name AS department,
                    (SELECT MIN(rc.number) FROM EmployeesRfidCards erc INNER JOIN RfidCards rc ON rc.idRfidCards = erc.idRfidCards WHERE erc.idEmployees = e.idEmployees AND erc.deletedAt IS NULL AND rc.deletedAt IS NULL) AS card,
                    (SELECT MIN(q.qrCode) FROM EmployeesQRCode q WHERE q.idEmployees = e.idEmployees AND q.deletedAt IS NULL) AS qrcode,
                    (SELECT MAX(ae.date) FROM AptitudeExamsEmployee ae WHERE ae.idEmployees = e.idEmployees AND ae.deletedAt IS NULL) AS exameDate
                FROM Employees e LEFT JOIN Department d ON d.idDepartment = e.idDepartment
                WHERE e.deletedAt IS NULL" + (onlyEnabled ? " AND e.enable = 1" : "") + " AND " + UserEmployeesCondition("e") + " ORDER BY e.number",
                new { IdUsers = G(idUsers), IdRolesAdmin = Oids.idRolesAdmin });
        }

        /// <summary>The employees of the list with the names of their lookups, their age and years of service.</summary>
        public DataTable GetEmployeesCustomExport(string ids, bool onlyEnabled)
        {
            // The ids string is turned into the IN list by InList, and only the current year is
            // bound as a parameter. vacations is total plus older minus used, with a missing older
            // or used counted as 0. For example, total 22, older 3 and used 10 give 15; a null
            // total gives null. contractName comes from the contract with the latest startDate,
            // and salary from the latest year and month.
            DataTable dt = GetDataTable(@"SELECT e.*, d.name AS department, ad.name AS academicDegreeName, n.name AS nationalityName, c.name AS cityName,
                    (SELECT vr.total + COALESCE(vr.older, 0) - COALESCE(vr.used, 0) FROM VacationsResume vr WHERE vr.idEmployee = e.idEmployees AND vr.year = @Year AND vr.deletedAt IS NULL) AS vacations,
                    (SELECT SUM(t.numberOfHours) FROM Training t WHERE t.idEmployee = e.idEmployees AND t.deletedAt IS NULL) AS training,
                    (SELECT TOP 1 ct.name FROM EmployeeContract ec INNER JOIN Contracts ct ON ct.idContract = ec.idContract WHERE ec.idEmployee = e.idEmployees AND ec.deletedAt IS NULL ORDER BY ec.startDate DESC) AS contractName,
                    (SELECT MAX(ec.startDate) FROM EmployeeContract ec WHERE ec.idEmployee = e.idEmployees AND ec.deletedAt IS NULL) AS contractDate,
                    e.desc_Grupo_Profissional AS category,
                    (SELECT TOP 1 st.name FROM EmployeesSalary es INNER JOIN SalaryType st ON st.idSalaryType = es.idSalaryType WHERE es.idEmployees = e.idEmployees AND es.deletedAt IS NULL ORDER BY es.year DESC, es.month DESC) AS salary
                FROM Employees e
                LEFT JOIN Department d ON d.idDepartment = e.idDepartment
                LEFT JOIN AcademicDegree ad ON ad.idAcademicDegree = e.idAcademicDegree
                LEFT JOIN Nationality n ON n.idNationality = e.nationality
                LEFT JOIN City c ON c.idCity = e.city
                WHERE e.deletedAt IS NULL" + (onlyEnabled ? " AND e.enable = 1" : "") + " AND e.idEmployees IN (" + InList(ids) + ") ORDER BY e.number", new { Year = DateTime.Today.Year });
            // These two columns are added after the query, so they start as DBNull and stay that
            // way for any row whose date doesn't parse below.
            dt.Columns.Add("age", typeof(int));
            dt.Columns.Add("yearsService", typeof(int));
            // Decryption must come before the age and service parsing, since the stored values
            // can't be parsed until they have been passed through Decrypt.
            foreach (DataRow row in dt.Rows)
            {
                // Personal data is kept encrypted (EmployeeDto's *Decrypt accessors): the page reads it plain, dates as those accessors give them.
                foreach (string column in new[] { "dateBirth", "joinDate", "identityTicketDate", "exitDate" })
                    row[column] = SharedUtils.GetDateTime(CryptorEngine.Decrypt(row[column].ToString())).DateTimeToString();
                // These columns are replaced in the row by their decrypted text, so the returned
                // table no longer holds the stored form.
                foreach (string column in new[] { "identityTicket", "fiscalNumber", "socialSecurity", "address", "postalCode", "personalMobilePhone", "personalEmail" })
                    row[column] = CryptorEngine.Decrypt(row[column].ToString());
                // The parse reads the value just rewritten by DateTimeToString, so the two formats
                // have to agree for age to be filled.
                DateTime date;
                if (DateTime.TryParse(row["dateBirth"].ToString(), out date))
                    row["age"] = YearsBetween(date, DateTime.Today);
                // yearsService is counted from joinDate to today with the same whole-year rule as
                // age.
                if (DateTime.TryParse(row["joinDate"].ToString(), out date))
                    row["yearsService"] = YearsBetween(date, DateTime.Today);
            }
            // The row count and order are those of the query; no row is dropped by the decryption
            // pass.
            return dt;
        }

        /// <summary>
        /// Counts the whole years from one date to another, counting a year only once its
        /// anniversary has been reached.
        /// </summary>
        private static int YearsBetween(DateTime from, DateTime to)
        {
            // This starts from the difference of the calendar years and then takes one off if the
            // anniversary in the target year is still ahead.
            int years = to.Year - from.Year;
            // For example, from 15 June to 14 June twenty-four years later: years is 24,
            // from.AddYears(24) falls on 15 June, after to, so the result is 23. A 29 February
            // start is moved by AddYears to 28 February in a non-leap year, so it counts from the
            // 28th.
            if (to < from.AddYears(years))
                years--;
            return years;
        }

        /// <summary>Employees and their access data for the device synchronisation: the device privilege and
        /// whether each has a password, a card, a fingerprint and a face (EmployeesDeviceSync reads them as flags).</summary>
        public DataTable GetEmployeesDetailAccess()
        {
            // There is no user or enable filter, so disabled employees are included and the enable
            // column carries their state. A null devicePrivilege comes out as 0, and a null or
            // empty password gives flag 0. The card flag needs both a live link and a live card,
            // while the fingerprint and face flags need one live row each.
            return GetDataTable(@"SELECT e.idEmployees, e.number, e.name, e.deviceName, COALESCE(e.devicePrivilege, 0) AS privilege, e.enable, e.idDepartment, d.name AS department,
                    CASE WHEN COALESCE(e.password, '') <> '' THEN 1 ELSE 0 END AS password,
                    CASE WHEN EXISTS (SELECT 1 FROM EmployeesRfidCards erc INNER JOIN RfidCards rc ON rc.idRfidCards = erc.idRfidCards WHERE erc.idEmployees = e.idEmployees AND erc.deletedAt IS NULL AND rc.deletedAt IS NULL) THEN 1 ELSE 0 END AS card,
                    CASE WHEN EXISTS (SELECT 1 FROM EmployeesFingerPrint ef WHERE ef.idEmployees = e.idEmployees AND ef.deletedAt IS NULL) THEN 1 ELSE 0 END AS fingerPrint,
                    CASE WHEN EXISTS (SELECT 1 FROM EmployeesFace ea WHERE ea.idEmployees = e.idEmployees AND ea.deletedAt IS NULL) THEN 1 ELSE 0 END AS face
                FROM Employees e LEFT JOIN Department d ON d.idDepartment = e.idDepartment
                WHERE e.deletedAt IS NULL ORDER BY e.number");
        }

        /// <summary>Number, name, department and birth date of the employees (the user sees) born in that month: the birthdays report prints every column.</summary>
        public DataTable GetBirthdaysOfMonth(string idUsers, int month)
        {
            // The month can't be tested in SQL because dateBirth is only usable after Decrypt, so
            // every enabled employee the user sees is fetched and BornOn keeps those of the month.
            DataTable dt = GetDataTable(@"SELECT e.number, e.name, d.name AS department, e.dateBirth
                FROM Employees e LEFT JOIN Department d ON d.idDepartment = e.idDepartment
                WHERE e.deletedAt IS NULL AND e.enable = 1 AND " + UserEmployeesCondition("e") + " ORDER BY e.name",
                new { IdUsers = G(idUsers), IdRolesAdmin = Oids.idRolesAdmin });
            // The lambda captures month. Rows whose decrypted date doesn't parse are dropped
            // rather than failing the report.
            return BornOn(dt, d => d.Month == month);
        }

        /// <summary>Enabled employees whose birthday is on the day of the date.</summary>
        public DataTable GetEmployeesListOfBirthday(DateTime date)
        {
            // All enabled employees are read, with no user scope, and filtered in memory. auxiliar
            // is included so callers can compare it with the year that UpdateEmployeeAuxiliar
            // writes.
            DataTable dt = GetDataTable(@"SELECT e.idEmployees, e.name, e.dateBirth, e.auxiliar, e.photo, d.name AS depName
                FROM Employees e LEFT JOIN Department d ON d.idDepartment = e.idDepartment
                WHERE e.deletedAt IS NULL AND e.enable = 1 ORDER BY e.name");
            // Both month and day must match, so someone born on 29 February only matches when the
            // date passed in is a 29 February.
            return BornOn(dt, d => d.Month == date.Month && d.Day == date.Day);
        }

        /// <summary>
        /// The employees whose birth date passes the test, their dateBirth decrypted: it is kept
        /// encrypted (EmployeeDto.DateBirthDecrypt), and the report and the dashboard read it plain.
        /// </summary>
        private static DataTable BornOn(DataTable dt, Func<DateTime, bool> test)
        {
            // The rows of dt are rewritten in place before filtering, so the caller's table is
            // changed as well as the returned one.
            foreach (DataRow row in dt.Rows)
                row["dateBirth"] = CryptorEngine.Decrypt(row["dateBirth"].ToString());
            // Rows whose dateBirth doesn't parse after decryption fail the test and are left out.
            return Filter(dt, row => { DateTime d; return DateTime.TryParse(row["dateBirth"].ToString(), out d) && test(d); });
        }

        /// <summary>The rows of a table that pass the test, in a table of the same columns.</summary>
        private static DataTable Filter(DataTable dt, Func<DataRow, bool> test)
        {
            // Clone copies the columns and constraints but no rows, so the result starts empty
            // with the same schema.
            DataTable result = dt.Clone();
            foreach (DataRow row in dt.Rows)
                if (test(row))
                    result.ImportRow(row);
            return result;
        }

        /// <summary>Marks the year of the last birthday greeting (Employees.auxiliar).</summary>
        public void UpdateEmployeeAuxiliar(DateTime date, string idEmployee)
        {
            // Only the year is stored, as text. A greeting sent on any day of a year leaves
            // auxiliar holding that year, and the row's updatedAt is set to the current time.
            Execute("UPDATE Employees SET auxiliar = @Auxiliar, updatedAt = @Now WHERE idEmployees = @IdEmployees",
                new { Auxiliar = date.Year.ToString(), Now = DateTime.Now, IdEmployees = G(idEmployee) });
        }

        /// <summary>
        /// Updates an imported employee's number, name, join date and schedule type (minWeekHours,
        /// where AddOrUpdateEmployee writes it); 0 on success, -1 on failure (the CSV Minimal import tests == 0).
        /// </summary>
        public int UpdateEmployee(int number, string name, DateTime joinDate, string scheduleType, string idEmployee)
        {
            // The result of Execute is passed through ZeroOrFail, while the other overload returns
            // Execute's result as it is. joinDate is bound as formatted text, not as a DateTime.
            return ZeroOrFail(Execute(@"UPDATE Employees SET number = @Number, name = @Name, joinDate = @JoinDate, minWeekHours = @MinWeekHours, updatedAt = @Now WHERE idEmployees = @IdEmployees",
                new { Number = number, Name = name, JoinDate = joinDate.ToString("yyyy-MM-dd HH:mm:ss"), MinWeekHours = scheduleType, Now = DateTime.Now, IdEmployees = G(idEmployee) }));
        }

        /// <summary>
        /// Updates an employee from the Talentia import: number, name, birth date, enable, HR number
        /// and gender; -1 on failure, else the rows changed.
        /// </summary>
        public int UpdateEmployee(string idEmployee, int number, string name, DateTime birthdate, bool enable, string rhEmployeeNumber, int gender)
        {
            // enable is bound as a bool and the birth date as "yyyy-MM-dd HH:mm:ss" text. This
            // overload does not check for deleted rows, so it updates the row whatever its
            // deletedAt.
            return Execute(@"UPDATE Employees SET number = @Number, name = @Name, dateBirth = @DateBirth, enable = @Enable, rhEmployeeNumber = @Rh, gender = @Gender, updatedAt = @Now WHERE idEmployees = @IdEmployees",
                new { Number = number, Name = name, DateBirth = birthdate.ToString("yyyy-MM-dd HH:mm:ss"), Enable = enable, Rh = rhEmployeeNumber, Gender = gender, Now = DateTime.Now, IdEmployees = G(idEmployee) });
        }

        /// <summary>
        /// Adds (newEmployee) or updates an employee from an import; returns the employee's id, "-1"
        /// on failure.
        /// </summary>
        public string AddOrUpdateEmployee(int number, string name, int gender, int p_Deficiency, DateTime birth, string department, string fiscalNumber, string ticket, DateTime identityTicketDate, string identityTicketCity, string passportNumber, string passportCountry, DateTime joinDate, string nationality, string address, string postalCode, string companyMobilePhone, string city, string country, string phone, string mobile, string email, string companyPhone, string p_Email, string password, string p_Photo, string emergencyName1, string emergencyPhone1, string emergencyName2, string emergencyPhone2, string bloodType, bool enable, string notes, string idEmployee, bool newemployee, string idProfile, string socStc, string idAcademicDegree, string workType, string deviceName, int devicePrivilege, string minWeekHours, string p_numRHMecanografico, string activeDirName, int hoursPackage, int maritalStatus, string vigilantNumber, string nib, int typeID1, int typeID2, int p_dependenceNumber, string initials, int removeLunchHour, string price, int removeLunchHourWithoutMoviments, string nib2, string nib3, string nib4, string workCity, bool ignoreHolidays, DateTime publicFunctionJoinDate, string professionalSituation, string numberProfessionalSituation, bool ignoreExtraHours, bool generateRandomQrcode, int lunchAllowed, int lunchEntryAllowed, int typeOfApproval, bool differentPackageHoursConfigurations, bool differentParameters, string deviceNumber, bool allowAllZones, bool allowAllTasks, string companyNumber, string idCostCenter, string pharmaceuticalAssociationRegistrationNumber, string pharmaceuticalAssociationProfessionalCard, string insuranceType, string insuranceCompany, string insurancePolicy, DateTime insuranceStartDate, DateTime insuranceEndDate, DateTime exitDate, DateTime a1, bool differentTypeExtraHours, bool dislocated, string measure, string measureDescription, string humanResourcesArea, string humanResourcesAreaDescription, string humanResourcesSubarea, string humanResourcesSubareaDescription, string employeeGroup, string employeeGroupDescription, string employeeSubgroup, string employeeSubgroupDescription, string processingArea, string processingAreaDescription, string position, string positionDescription, string profession, string professionDescription, bool isPensioner, bool isDeceased, bool hasAccess, string companyName, bool allowAllDocumentsType, bool fixedCostCenter)
        {
            // One parameter object serves both the INSERT and the UPDATE, so a column added to one
            // statement needs its P number in the other too. Several names map to other columns:
            // email is written to personalEmail, p_Email to companyEmail, phone to
            // personalHousePhone, mobile to personalMobilePhone, socStc to socialSecurity and
            // p_numRHMecanografico to rhEmployeeNumber. Dates are bound as formatted text, and
            // vigilantNumber is converted with ToInt.
            var values = new { Id = G(idEmployeeValue(idEmployee, newemployee)), P0 = number, P1 = name, P2 = gender, P3 = p_Deficiency, P4 = birth.ToString("yyyy-MM-dd HH:mm:ss"), P5 = G(department), P6 = fiscalNumber, P7 = ticket, P8 = identityTicketDate.ToString("yyyy-MM-dd HH:mm:ss"), P9 = G(identityTicketCity), P10 = passportNumber, P11 = G(passportCountry), P12 = joinDate.ToString("yyyy-MM-dd HH:mm:ss"), P13 = G(nationality), P14 = address, P15 = postalCode, P16 = companyMobilePhone, P17 = G(city), P18 = G(country), P19 = phone, P20 = mobile, P21 = email, P22 = companyPhone, P23 = p_Email, P24 = password, P25 = p_Photo, P26 = emergencyName1, P27 = emergencyPhone1, P28 = emergencyName2, P29 = emergencyPhone2, P30 = bloodType, P31 = enable, P32 = notes, P33 = socStc, P34 = G(idAcademicDegree), P35 = workType, P36 = deviceName, P37 = devicePrivilege, P38 = minWeekHours, P39 = p_numRHMecanografico, P40 = activeDirName, P41 = hoursPackage, P42 = maritalStatus, P43 = ToInt(vigilantNumber), P44 = nib, P45 = typeID1, P46 = typeID2, P47 = p_dependenceNumber, P48 = initials, P49 = removeLunchHour, P50 = price, P51 = removeLunchHourWithoutMoviments, P52 = nib2, P53 = nib3, P54 = nib4, P55 = G(workCity), P56 = ignoreHolidays, P57 = publicFunctionJoinDate.ToString("yyyy-MM-dd HH:mm:ss"), P58 = professionalSituation, P59 = numberProfessionalSituation, P60 = ignoreExtraHours, P61 = measure, P62 = measureDescription, P63 = humanResourcesArea, P64 = humanResourcesAreaDescription, P65 = humanResourcesSubarea, P66 = humanResourcesSubareaDescription, P67 = employeeGroup, P68 = employeeGroupDescription, P69 = employeeSubgroup, P70 = employeeSubgroupDescription, P71 = processingArea, P72 = processingAreaDescription, P73 = position, P74 = positionDescription, P75 = profession, P76 = professionDescription, P77 = G(idProfile), P78 = generateRandomQrcode, P79 = lunchAllowed, P80 = lunchEntryAllowed, P81 = typeOfApproval, P82 = differentPackageHoursConfigurations, P83 = differentParameters, P84 = deviceNumber, P85 = allowAllZones, P86 = allowAllTasks, P87 = companyNumber, P88 = GOrNull(idCostCenter), P89 = pharmaceuticalAssociationRegistrationNumber, P90 = pharmaceuticalAssociationProfessionalCard, P91 = insuranceType, P92 = insuranceCompany, P93 = insurancePolicy, P94 = insuranceStartDate.ToString("yyyy-MM-dd HH:mm:ss"), P95 = insuranceEndDate.ToString("yyyy-MM-dd HH:mm:ss"), P96 = exitDate.ToString("yyyy-MM-dd HH:mm:ss"), P97 = a1, P98 = differentTypeExtraHours, P99 = dislocated, P100 = isPensioner, P101 = isDeceased, P102 = hasAccess, P103 = companyName, P104 = allowAllDocumentsType, P105 = fixedCostCenter, Now = DateTime.Now };
            int result;
            // newemployee alone chooses between insert and update. An existing id with newemployee
            // true is inserted again under that same id.
            if (newemployee)
                result = Execute(@"INSERT INTO Employees (idEmployees, number, name, gender, deficiency, dateBirth, idDepartment, fiscalNumber, identityTicket, identityTicketDate, identityTicketCity, passportNumber, passportCountry, joinDate, nationality, address, postalCode, companyMobilePhone, city, country, personalHousePhone, personalMobilePhone, personalEmail, companyPhone, companyEmail, password, photo, emergencyName1, emergencyPhone1, emergencyName2, emergencyPhone2, bloodType, enable, notes, socialSecurity, idAcademicDegree, workType, deviceName, devicePrivilege, minWeekHours, rhEmployeeNumber, activeDirName, hoursPackage, maritalStatus, vigilantNumber, nib, typeID1, typeID2, dependenceNumber, initials, removeLunchHour, price, removeLunchHourWithoutMoviments, nib2, nib3, nib4, workCity, ignoreHolidays, publicFunctionJoinDate, professionalSituation, numberProfessionalSituation, ignoreExtraHours, measure, measureDescription, humanResourcesArea, humanResourcesAreaDescription, humanResourcesSubarea, humanResourcesSubareaDescription, employeeGroup, employeeGroupDescription, employeeSubgroup, employeeSubgroupDescription, processingArea, processingAreaDescription, position, positionDescription, profession, professionDescription, idProfile, generateRandomQrcode, lunchAllowed, lunchEntryAllowed, typeOfApproval, differentPackageHoursConfigurations, differentParameters, deviceNumber, allowAllZones, allowAllTasks, companyNumber, idCostCenter, pharmaceuticalAssociationRegistrationNumber, pharmaceuticalAssociationProfessionalCard, insuranceType, insuranceCompany, insurancePolicy, insuranceStartDate, insuranceEndDate, exitDate, a1, differentTypeExtraHours, dislocated, isPensioner, isDeceased, hasAccess, companyName, allowAllDocumentsType, fixedCostCenter, createdAt)
                    VALUES (@Id, @P0, @P1, @P2, @P3, @P4, @P5, @P6, @P7, @P8, @P9, @P10, @P11, @P12, @P13, @P14, @P15, @P16, @P17, @P18, @P19, @P20, @P21, @P22, @P23, @P24, @P25, @P26, @P27, @P28, @P29, @P30, @P31, @P32, @P33, @P34, @P35, @P36, @P37, @P38, @P39, @P40, @P41, @P42, @P43, @P44, @P45, @P46, @P47, @P48, @P49, @P50, @P51, @P52, @P53, @P54, @P55, @P56, @P57, @P58, @P59, @P60, @P61, @P62, @P63, @P64, @P65, @P66, @P67, @P68, @P69, @P70, @P71, @P72, @P73, @P74, @P75, @P76, @P77, @P78, @P79, @P80, @P81, @P82, @P83, @P84, @P85, @P86, @P87, @P88, @P89, @P90, @P91, @P92, @P93, @P94, @P95, @P96, @P97, @P98, @P99, @P100, @P101, @P102, @P103, @P104, @P105, @Now)", values);
            else
                result = Execute(@"UPDATE Employees SET number = @P0,
                name = @P1,
                gender = @P2,
                deficiency = @P3,
                dateBirth = @P4,
                idDepartment = @P5,
                fiscalNumber = @P6,
                identityTicket = @P7,
                identityTicketDate = @P8,
                identityTicketCity = @P9,
                passportNumber = @P10,
                passportCountry = @P11,
                joinDate = @P12,
                nationality = @P13,
                address = @P14,
                postalCode = @P15,
                companyMobilePhone = @P16,
                city = @P17,
                country = @P18,
                personalHousePhone = @P19,
                personalMobilePhone = @P20,
                personalEmail = @P21,
                companyPhone = @P22,
                companyEmail = @P23,
                password = @P24,
                photo = @P25,
                emergencyName1 = @P26,
                emergencyPhone1 = @P27,
                emergencyName2 = @P28,
                emergencyPhone2 = @P29,
                bloodType = @P30,
                enable = @P31,
                notes = @P32,
                socialSecurity = @P33,
                idAcademicDegree = @P34,
                workType = @P35,
                deviceName = @P36,
                devicePrivilege = @P37,
                minWeekHours = @P38,
                rhEmployeeNumber = @P39,
                activeDirName = @P40,
                hoursPackage = @P41,
                maritalStatus = @P42,
                vigilantNumber = @P43,
                nib = @P44,
                typeID1 = @P45,
                typeID2 = @P46,
                dependenceNumber = @P47,
                initials = @P48,
                removeLunchHour = @P49,
                price = @P50,
                removeLunchHourWithoutMoviments = @P51,
                nib2 = @P52,
                nib3 = @P53,
                nib4 = @P54,
                workCity = @P55,
                ignoreHolidays = @P56,
                publicFunctionJoinDate = @P57,
                professionalSituation = @P58,
                numberProfessionalSituation = @P59,
                ignoreExtraHours = @P60,
                measure = @P61,
                measureDescription = @P62,
                humanResourcesArea = @P63,
                humanResourcesAreaDescription = @P64,
                humanResourcesSubarea = @P65,
                humanResourcesSubareaDescription = @P66,
                employeeGroup = @P67,
                employeeGroupDescription = @P68,
                employeeSubgroup = @P69,
                employeeSubgroupDescription = @P70,
                processingArea = @P71,
                processingAreaDescription = @P72,
                position = @P73,
                positionDescription = @P74,
                profession = @P75,
                professionDescription = @P76,
                idProfile = @P77,
                generateRandomQrcode = @P78,
                lunchAllowed = @P79,
                lunchEntryAllowed = @P80,
                typeOfApproval = @P81,
                differentPackageHoursConfigurations = @P82,
                differentParameters = @P83,
                deviceNumber = @P84,
                allowAllZones = @P85,
                allowAllTasks = @P86,
                companyNumber = @P87,
                idCostCenter = @P88,
                pharmaceuticalAssociationRegistrationNumber = @P89,
                pharmaceuticalAssociationProfessionalCard = @P90,
                insuranceType = @P91,
                insuranceCompany = @P92,
                insurancePolicy = @P93,
                insuranceStartDate = @P94,
                insuranceEndDate = @P95,
                exitDate = @P96,
                a1 = @P97,
                differentTypeExtraHours = @P98,
                dislocated = @P99,
                isPensioner = @P100,
                isDeceased = @P101,
                hasAccess = @P102,
                companyName = @P103,
                allowAllDocumentsType = @P104,
                fixedCostCenter = @P105,
                updatedAt = @Now WHERE idEmployees = @Id", values);
            // An update that matches no row changes 0 rows and returns "-1", just like a failure.
            // On success the returned id is the string form of G applied to the chosen id.
            return result > 0 ? values.Id.ToString() : "-1";
        }

        /// <summary>
        /// Picks the id to write: a string that parses as a Guid is kept, whatever newEmployee
        /// says. Otherwise a new employee gets NewId(), and an update keeps the text it was given.
        /// For example, "" with newEmployee true gets a fresh id, while "" on an update is passed
        /// on to G unchanged.
        /// </summary>
        private static string idEmployeeValue(string idEmployee, bool newEmployee)
        {
            Guid id;
            return Guid.TryParse(idEmployee, out id) ? idEmployee : (newEmployee ? NewId() : idEmployee);
        }

        private static int ToInt(string value)
        {
            int result;
            // When parsing fails, TryParse sets result to 0. So an empty, null or non-numeric
            // vigilantNumber is stored as 0 and does not throw.
            int.TryParse(value, out result);
            return result;
        }

        public DataTable GetEmployeesParameters(string idEmployee)
        {
            // The employee's parameter rows; only live rows are returned.
            return GetDataTable("SELECT * FROM EmployeesParameters WHERE deletedAt IS NULL AND idEmployees = @IdEmployees",
                new { IdEmployees = G(idEmployee) });
        }

        public DataTable getEmployeesPackageHours(string idEmployee)
        {
            // The employee's package hour rows; only live rows are returned.
            return GetDataTable("SELECT * FROM EmployeesPackageHours WHERE deletedAt IS NULL AND idEmployees = @IdEmployees",
                new { IdEmployees = G(idEmployee) });
        }

        /// <summary>The employee's base cost center (total/used/older kept with it).</summary>
        public DataTable GetEmployeesCostCenter(string idEmployees)
        {
            // Only rows without deletedAt are returned.
            return GetDataTable("SELECT * FROM EmployeesCostCenter WHERE deletedAt IS NULL AND idEmployees = @IdEmployees",
                new { IdEmployees = G(idEmployees) });
        }

        /// <summary>Cost center allocations of the employees (quoted list or one id) that start in the interval.</summary>
        public DataTable GetEmployeesCostCenterAllocation(string idEmployees, DateTime startDate, DateTime endDate)
        {
            // Only the start date is tested, and BETWEEN includes both ends. So an allocation that
            // began before startDate but still runs inside the interval is not returned. The INNER
            // JOIN on Employees does not check e.deletedAt.
            return GetDataTable(@"SELECT a.*, a.idEmployeesCostCenterAllocation AS id, a.changedByEmployee AS manualChange, e.number, e.name, cc.name AS costCenter
                FROM EmployeesCostCenterAllocation a
                INNER JOIN Employees e ON e.idEmployees = a.idEmployees
                LEFT JOIN CostCenter cc ON cc.idCostCenter = a.idCostCenter
                WHERE a.deletedAt IS NULL AND a.idEmployees IN (" + InList(idEmployees) + @")
                  AND a.startDate BETWEEN @Start AND @End
                ORDER BY a.startDate, e.number", new { Start = startDate, End = endDate });
        }

        public void AddEmployeesCostCenterAllocation(string idEmployee, string idCostCenter, DateTime startDate, DateTime endDate)
        {
            // The new row gets a fresh Guid and changedByEmployee 0. A cost center id that GOrNull
            // turns into null is stored as null.
            Execute(@"INSERT INTO EmployeesCostCenterAllocation (idEmployeesCostCenterAllocation, idEmployees, idCostCenter, startDate, endDate, changedByEmployee, createdAt)
                VALUES (@Id, @IdEmployees, @IdCostCenter, @Start, @End, 0, @Now)",
                new { Id = Guid.NewGuid(), IdEmployees = G(idEmployee), IdCostCenter = GOrNull(idCostCenter), Start = startDate, End = endDate, Now = DateTime.Now });
        }

        public void UpdateEmployeesCostCenterAllocation(string id, string idEmployee, string idCostCenter, DateTime startDate, DateTime endDate)
        {
            // Every column is overwritten, including idEmployees, so the caller must send the
            // current values for anything it does not mean to change.
            Execute(@"UPDATE EmployeesCostCenterAllocation SET idEmployees = @IdEmployees, idCostCenter = @IdCostCenter, startDate = @Start, endDate = @End, updatedAt = @Now
                WHERE idEmployeesCostCenterAllocation = @Id",
                new { Id = G(id), IdEmployees = G(idEmployee), IdCostCenter = GOrNull(idCostCenter), Start = startDate, End = endDate, Now = DateTime.Now });
        }

        public void DeleteEmployeesCostCenterAllocation(string id)
        {
            // A soft delete: the row stays in place with deletedAt set, and the allocation reads
            // leave it out.
            Execute("UPDATE EmployeesCostCenterAllocation SET deletedAt = @Now WHERE idEmployeesCostCenterAllocation = @Id", new { Id = G(id), Now = DateTime.Now });
        }

        /// <summary>Cost centers the user may use (all when the user has none of its own).</summary>
        public DataTable GetAllCentrosCusto(string idUsers)
        {
            // If the user has no live UsersCostCenter row, the NOT EXISTS is true and every live
            // cost center is returned. Once the user has even one, only the assigned ones are
            // returned. Results are sorted by name.
            return GetDataTable(@"SELECT cc.* FROM CostCenter cc
                WHERE cc.deletedAt IS NULL
                  AND (NOT EXISTS (SELECT 1 FROM UsersCostCenter ucc WHERE ucc.deletedAt IS NULL AND ucc.idUsers = @IdUsers)
                       OR cc.idCostCenter IN (SELECT ucc.idCostCenter FROM UsersCostCenter ucc WHERE ucc.deletedAt IS NULL AND ucc.idUsers = @IdUsers))
                ORDER BY cc.name", new { IdUsers = G(idUsers) });
        }

        #endregion

        #region Superiors

        /// <summary>The superiors of the employee, by level, with their contacts (the alerts write to them).</summary>
        public DataTable GetEmployeeSuperior(string idEmployee)
        {
            // Superiors that have been deleted are skipped by the e.deletedAt test. Several
            // superiors at the same level come back in no fixed order among themselves.
            return GetDataTable(@"SELECT es.*, e.name, e.number, e.companyEmail, e.personalEmail, e.companyMobilePhone, e.personalMobilePhone
                FROM EmployeeSuperior es
                INNER JOIN Employees e ON e.idEmployees = es.idEmployeesSuperior
                WHERE es.deletedAt IS NULL AND e.deletedAt IS NULL AND es.idEmployees = @IdEmployees
                ORDER BY es.level", new { IdEmployees = G(idEmployee) });
        }

        public void addEmployeeSuperior(string idEmployee, string idEmployeeSuperior, int level, string typeOfLevel)
        {
            // The method doesn't check for duplicates, so the same superior can be added twice at
            // one level. Replacing a set is done by calling DeleteEmployeeSuperior first.
            Execute(@"INSERT INTO EmployeeSuperior (idEmployeeSuperior, idEmployees, idEmployeesSuperior, level, typeOfLevel, createdAt)
                VALUES (@Id, @IdEmployees, @IdSuperior, @Level, @TypeOfLevel, @Now)",
                new { Id = Guid.NewGuid(), IdEmployees = G(idEmployee), IdSuperior = G(idEmployeeSuperior), Level = level, TypeOfLevel = typeOfLevel, Now = DateTime.Now });
        }

        /// <summary>Removes every superior of the employee.</summary>
        public void DeleteEmployeeSuperior(string idEmployee)
        {
            // Only live rows are stamped, so rows deleted earlier keep their original deletedAt.
            Execute("UPDATE EmployeeSuperior SET deletedAt = @Now WHERE idEmployees = @IdEmployees AND deletedAt IS NULL",
                new { IdEmployees = G(idEmployee), Now = DateTime.Now });
        }

        /// <summary>
        /// Everyone below the employee in the superior tree: direct subordinates at level 1, theirs
        /// at level 2, and so on.
        /// </summary>
        public DataTable GetEmployeeDescendants(string idEmployees)
        {
            // The result has just two columns, the subordinate's id and its distance from the
            // starting employee.
            DataTable result = new DataTable();
            result.Columns.Add("idEmployees", typeof(string));
            result.Columns.Add("level", typeof(int));
            // The starting employee goes into seen first, so a cycle that leads back to it, or to
            // anyone already found, ends the walk instead of looping. The ids are compared by
            // their string form.
            HashSet<string> seen = new HashSet<string> { G(idEmployees).ToString() };
            List<string> current = new List<string> { G(idEmployees).ToString() };
            int level = 1;
            // Each pass runs one query for the whole current level. For example, if A is superior
            // of B and C, and B of D, then the first pass gives B and C at level 1, the second
            // gives D at level 2, and the third finds nothing and stops.
            while (current.Count > 0)
            {
                DataTable dt = GetDataTable("SELECT DISTINCT es.idEmployees FROM EmployeeSuperior es WHERE es.deletedAt IS NULL AND es.idEmployeesSuperior IN (" + InList(string.Join(",", current)) + ")");
                List<string> next = new List<string>();
                foreach (DataRow row in dt.Rows)
                {
                    string id = row["idEmployees"].ToString();
                    // Add returns false for an id already seen, so an employee reachable by
                    // several paths is kept only at the first, smallest level.
                    if (seen.Add(id))
                    {
                        next.Add(id);
                        result.Rows.Add(id, level);
                    }
                }
                // Only ids new at this level are searched next, so the loop stops once a level
                // adds no one.
                current = next;
                level++;
            }
            return result;
        }

        /// <summary>Employees of the list with each of their superiors.</summary>
        public DataTable GetAllEmployeeSuperior(string listEmployeesSelected)
        {
            // Employees with no live superior rows are missing here; GetAllEmployeeWithoutSuperior
            // returns those. The result has one row per superior, ordered by employee number and
            // then level.
            return GetDataTable(@"SELECT e.idEmployees, e.number, e.name, d.name AS department, es.level, es.typeOfLevel,
                    s.idEmployees AS idEmployeesSuperior, s.number AS numberSuperior, s.name AS nameSuperior
                FROM EmployeeSuperior es
                INNER JOIN Employees e ON e.idEmployees = es.idEmployees
                INNER JOIN Employees s ON s.idEmployees = es.idEmployeesSuperior
                LEFT JOIN Department d ON d.idDepartment = e.idDepartment
                WHERE es.deletedAt IS NULL AND e.deletedAt IS NULL AND s.deletedAt IS NULL AND e.idEmployees IN (" + InList(listEmployeesSelected) + @")
                ORDER BY e.number, es.level");
        }

        public DataTable GetAllEmployeeWithoutSuperior(string listEmployeesSelected)
        {
            // Only the employee's superior rows are tested, so an employee whose only superior
            // rows are soft-deleted counts as having none.
            return GetDataTable(@"SELECT e.idEmployees, e.number, e.name, d.name AS department
                FROM Employees e LEFT JOIN Department d ON d.idDepartment = e.idDepartment
                WHERE e.deletedAt IS NULL AND e.idEmployees IN (" + InList(listEmployeesSelected) + @")
                  AND NOT EXISTS (SELECT 1 FROM EmployeeSuperior es WHERE es.deletedAt IS NULL AND es.idEmployees = e.idEmployees)
                ORDER BY e.number");
        }

        /// <summary>The subordinates of the superiors of the list.</summary>
        public DataTable GetAllEmployeeSubordinate(string listSuperiors)
        {
            // Rows are grouped by superior number and then by subordinate number. A subordinate
            // under several superiors of the list appears once for each.
            return GetDataTable(@"SELECT e.idEmployees, e.number, e.name, d.name AS department, es.level,
                    s.idEmployees AS idEmployeesSuperior, s.number AS numberSuperior, s.name AS nameSuperior
                FROM EmployeeSuperior es
                INNER JOIN Employees e ON e.idEmployees = es.idEmployees
                INNER JOIN Employees s ON s.idEmployees = es.idEmployeesSuperior
                LEFT JOIN Department d ON d.idDepartment = e.idDepartment
                WHERE es.deletedAt IS NULL AND e.deletedAt IS NULL AND s.idEmployees IN (" + InList(listSuperiors) + @")
                ORDER BY s.number, e.number");
        }

        #endregion

        #region Cards, biometrics, pictures

        public DataTable GetAllEmployeeCardNumber(string idEmployees)
        {
            // Both the link and the card must be live. The link id is returned so callers can
            // remove that assignment.
            return GetDataTable(@"SELECT rc.*, erc.idEmployeesRfidCards, erc.idEmployees
                FROM EmployeesRfidCards erc INNER JOIN RfidCards rc ON rc.idRfidCards = erc.idRfidCards
                WHERE erc.deletedAt IS NULL AND rc.deletedAt IS NULL AND erc.idEmployees = @IdEmployees", new { IdEmployees = G(idEmployees) });
        }

        /// <summary>The number of the employee's first card, "" when it has none.</summary>
        public string getEmployeeCardNumber(string idEmployee)
        {
            // Reuses the card query, which has no ORDER BY, so when the employee has several
            // cards, which one comes first is not fixed.
            DataTable dt = GetAllEmployeeCardNumber(idEmployee);
            return dt.Rows.Count > 0 ? dt.Rows[0]["number"].ToString() : "";
        }

        public DataTable GetEmployeeRfidCards(string idEmployee, bool onlyActive)
        {
            // With onlyActive set, cards whose active column isn't 1 are left out as well.
            return GetDataTable(@"SELECT rc.*, erc.idEmployeesRfidCards
                FROM EmployeesRfidCards erc INNER JOIN RfidCards rc ON rc.idRfidCards = erc.idRfidCards
                WHERE erc.deletedAt IS NULL AND rc.deletedAt IS NULL AND erc.idEmployees = @IdEmployees" + (onlyActive ? " AND rc.active = 1" : ""),
                new { IdEmployees = G(idEmployee) });
        }

        public DataTable GetEmployeeFingerPrint(string idEmployees)
        {
            // The employee's live fingerprint rows.
            return GetDataTable("SELECT * FROM EmployeesFingerPrint WHERE deletedAt IS NULL AND idEmployees = @IdEmployees", new { IdEmployees = G(idEmployees) });
        }

        public DataTable GetEmployeeFaces(string idEmployees)
        {
            // The employee's live face rows.
            return GetDataTable("SELECT * FROM EmployeesFace WHERE deletedAt IS NULL AND idEmployees = @IdEmployees", new { IdEmployees = G(idEmployees) });
        }

        /// <summary>
        /// The bytes of a picture: first the one stored for the employee under that name, else the
        /// file of that name in the pictures folder; null when there is neither.
        /// </summary>
        public byte[] getEmployeeProfilePicture(string photoName, string idEmployee, bool p3 = false)
        {
            // The lookup is by employee and name together, so the same name can hold different
            // pictures for different employees.
            DataTable dt = GetDataTable("SELECT picture FROM EmployeesPicture WHERE deletedAt IS NULL AND idEmployees = @IdEmployees AND name = @Name",
                new { IdEmployees = G(idEmployee), Name = photoName });
            // A null picture column (DBNull) is not a byte[], so it falls through to the folder
            // lookup just as a missing row does.
            if (dt.Rows.Count > 0 && dt.Rows[0]["picture"] is byte[])
                return (byte[])dt.Rows[0]["picture"];
            return getEmployeePicture(photoName);
        }

        /// <summary>The file of that name in the pictures folder; null when there is none.</summary>
        public byte[] getEmployeePicture(string photoName)
        {
            try
            {
                // An empty name or an unset PicturesLocation gives null without touching the disk.
                if (string.IsNullOrEmpty(photoName) || string.IsNullOrEmpty(PicturesLocation))
                    return null;
                string path = Path.Combine(PicturesLocation, photoName);
                // A missing file gives null rather than an exception.
                return File.Exists(path) ? File.ReadAllBytes(path) : null;
            }
            catch (Exception ex)
            {
                // Any read error is logged and turned into null, so callers see it the same way as
                // a missing file.
                Log.Error(ex.Message, ex);
                return null;
            }
        }

        /// <summary>Stores a picture for the employee under that name (replacing the one of the same name).</summary>
        public void saveEmployeeProfilePicture(byte[] picture, string photoName, string idEmployee)
        {
            // The soft delete has to run before the insert: done the other way round, it would
            // also stamp the row just added. After it, at most one live row per employee and name
            // is left by this method.
            Execute("UPDATE EmployeesPicture SET deletedAt = @Now WHERE idEmployees = @IdEmployees AND name = @Name AND deletedAt IS NULL",
                new { IdEmployees = G(idEmployee), Name = photoName, Now = DateTime.Now });
            // Each save inserts a new row with a fresh id; older versions stay in the table as
            // deleted rows.
            Execute("INSERT INTO EmployeesPicture (idEmployeesPictures, idEmployees, name, picture, createdAt) VALUES (@Id, @IdEmployees, @Name, @Picture, @Now)",
                new { Id = Guid.NewGuid(), IdEmployees = G(idEmployee), Name = photoName, Picture = picture, Now = DateTime.Now });
        }

        #endregion

        #region Lookups

        public DataTable getAcademicDegreeById(string id)
        {
            // The id lookups here don't filter deletedAt, so they still find a deleted row, which
            // keeps names resolvable for records pointing at it.
            return GetDataTable("SELECT * FROM AcademicDegree WHERE idAcademicDegree = @Id", new { Id = G(id) });
        }

        public DataTable getCitiesById(string id)
        {
            // Finds the city by id, even when it is soft-deleted.
            return GetDataTable("SELECT * FROM City WHERE idCity = @Id", new { Id = G(id) });
        }

        public DataTable getCitiesByName(string name)
        {
            // The name lookups, unlike the id ones, match only live rows, and the name must match
            // exactly.
            return GetDataTable("SELECT * FROM City WHERE deletedAt IS NULL AND name = @Name", new { Name = name });
        }

        public DataTable getNationalitiesById(string id)
        {
            // Finds the nationality by id, even when it is soft-deleted.
            return GetDataTable("SELECT * FROM Nationality WHERE idNationality = @Id", new { Id = G(id) });
        }

        public DataTable getDepartmentsDetails(string idDepartment)
        {
            // Finds the department by id, even when it is soft-deleted.
            return GetDataTable("SELECT * FROM Department WHERE idDepartment = @Id", new { Id = G(idDepartment) });
        }

        public DataTable getDepartName(string idDepartment)
        {
            // Returns only the name column of the department with that id.
            return GetDataTable("SELECT name FROM Department WHERE idDepartment = @Id", new { Id = G(idDepartment) });
        }

        public DataTable GetDepartmentDataTableByName(string name)
        {
            // Several live departments with the same name are all returned.
            return GetDataTable("SELECT * FROM Department WHERE deletedAt IS NULL AND name = @Name", new { Name = name });
        }

        /// <summary>The career function each employee of the list holds on the date.</summary>
        public DataTable GetCareerFunctionByListOfEmployeesAndDate(string listEmployeesSelected, DateTime date)
        {
            // A function is current when it starts on or before the date and has no end date or
            // ends on or after it, so both ends are inclusive. An employee with two overlapping
            // functions on that date appears twice.
            return GetDataTable(@"SELECT e.idEmployees, e.number, e.name, d.name AS department, cf.name AS careerFunction, ecf.*
                FROM EmployeeCareerFunction ecf
                INNER JOIN Employees e ON e.idEmployees = ecf.idEmployees
                INNER JOIN CareerFunction cf ON cf.idCareerFunction = ecf.idCareerFunction
                LEFT JOIN Department d ON d.idDepartment = e.idDepartment
                WHERE ecf.deletedAt IS NULL AND e.deletedAt IS NULL AND e.idEmployees IN (" + InList(listEmployeesSelected) + @")
                  AND ecf.startDate <= @Date AND (ecf.endDate IS NULL OR ecf.endDate >= @Date)
                ORDER BY e.number", new { Date = date });
        }

        /// <summary>Contracts of the employees (quoted list or one id) that end in the interval.</summary>
        public DataTable GetEmployeeExpiredContractsByDate(string idEmployees, DateTime startDate, DateTime endDate)
        {
            // Contracts with a null endDate never fall in the BETWEEN, so open-ended contracts are
            // not returned. Both ends of the interval are inclusive.
            return GetDataTable(@"SELECT ec.*, ec.idEmployeeContract AS idContract, c.name, e.number, e.name AS employeeName
                FROM EmployeeContract ec
                INNER JOIN Contracts c ON c.idContracts = ec.idContracts
                INNER JOIN Employees e ON e.idEmployees = ec.idEmployees
                WHERE ec.deletedAt IS NULL AND e.deletedAt IS NULL AND ec.idEmployees IN (" + InList(idEmployees) + @")
                  AND ec.endDate BETWEEN @Start AND @End
                ORDER BY ec.endDate", new { Start = startDate, End = endDate });
        }

        /// <summary>Changes of employees' data (requested by the employees), approved or pending, by date.</summary>
        public DataTable getEmployeesDataChanged(bool showApproved, bool showRejected, string order)
        {
            // The WHERE clause is extended by appending fixed text only; none of the arguments is
            // put into the SQL except through the checks below.
            string sql = @"SELECT edc.*, e.name, e.number
                FROM EmployeesDataChanged edc INNER JOIN Employees e ON e.idEmployees = edc.idEmployees
                WHERE edc.deletedAt IS NULL";
            // With showApproved false, only rows with approved = 0 are kept.
            if (!showApproved)
                sql += " AND edc.approved = 0";
            // Only the exact string "DESC" sorts newest first. Anything else, including null or
            // "desc", sorts ascending, so the order argument is never placed in the SQL itself.
            sql += " ORDER BY edc.createdAt " + (order == "DESC" ? "DESC" : "ASC");
            return GetDataTable(sql);
        }

        /// <summary>The schedule changes of the employees (quoted list) in the interval, of any status (Schedules → Changes).</summary>
        public DataTable GetAllChanges(string idsEmployees, DateTime startDate, DateTime endDate)
        {
            // The interval and the employee list are passed on unchanged.
            return GetSchedulesChanges(idsEmployees, startDate, endDate, -1);
        }

        #endregion

        #region Users

        /// <summary>The user with that login and password (stored as its MD5 hash); empty when they don't match.</summary>
        public DataTable getUsers(string username, string password)
        {
            // The password is passed through the same GetMd5Hash that changeUsersPass stores, so
            // the two must keep using the same function or existing logins stop matching.
            return GetDataTable("SELECT * FROM Users WHERE deletedAt IS NULL AND username = @Login AND password = @Password",
                new { Login = username, Password = SharedUtils.GetMd5Hash(password) });
        }

        /// <summary>Sets the user's password; -1 on failure.</summary>
        public int changeUsersPass(string idUsers, string password)
        {
            // Setting a password also clears changePasswordNextLogin, so a user forced to change
            // it is released by this call.
            return Execute("UPDATE Users SET password = @Password, changePasswordNextLogin = 0, updatedAt = @Now WHERE idUsers = @IdUsers",
                new { Password = SharedUtils.GetMd5Hash(password), Now = DateTime.Now, IdUsers = G(idUsers) });
        }

        /// <summary>
        /// The users idUsers may see (all for an administrator; itself and the users without an
        /// employee always), with their employee's number and name.
        /// </summary>
        public DataTable getAllUsers(string idUsers)
        {
            // A user is visible if it is the caller, if it has no employee, or if its employee
            // passes UserEmployeesCondition. Because the conditions are joined with OR, users
            // without an employee are visible to everyone.
            return GetDataTable(@"SELECT u.*, e.number, e.name AS employeeName
                FROM Users u LEFT JOIN Employees e ON e.idEmployees = u.idEmployees
                WHERE u.deletedAt IS NULL AND (u.idUsers = @IdUsers OR e.idEmployees IS NULL OR " + UserEmployeesCondition("e") + @")
                ORDER BY u.username", new { IdUsers = G(idUsers), IdRolesAdmin = Oids.idRolesAdmin });
        }

        public DataTable GetAllUsersEnable()
        {
            // No user scope applies here: every live user with active = 1 is returned, sorted by
            // login.
            return GetDataTable(@"SELECT u.*, e.number, e.name AS employeeName
                FROM Users u LEFT JOIN Employees e ON e.idEmployees = u.idEmployees
                WHERE u.deletedAt IS NULL AND u.active = 1 ORDER BY u.username");
        }

        public DataTable GetUsersPasswordRequestChange(string idUsersPasswordRequestChange)
        {
            // The request row with that id, if it is live.
            return GetDataTable("SELECT * FROM UsersPasswordRequestChange WHERE deletedAt IS NULL AND idUsersPasswordRequestChange = @Id",
                new { Id = G(idUsersPasswordRequestChange) });
        }

        public void UpdateUsersPasswordRequestChange(string idUsersPasswordRequestChange, bool passwordChanged)
        {
            // Only the passwordChanged flag and updatedAt are written, whatever the row's
            // deletedAt.
            Execute("UPDATE UsersPasswordRequestChange SET passwordChanged = @Changed, updatedAt = @Now WHERE idUsersPasswordRequestChange = @Id",
                new { Changed = passwordChanged, Now = DateTime.Now, Id = G(idUsersPasswordRequestChange) });
        }

        #endregion
    }
}
