/*
 * Turns time-tracking data into SAP exchange files and SAP files back into records. Each export
 * has a get method that reads rows through _logic.DbMethods, copies the needed fields into a new
 * DataTable with its own column names and skips rows that do not qualify; the page shows that
 * table and hands it back to a generateFile method. The shared writer formats each cell through
 * ValueToSAP. Each import has an importFile method that reads a spreadsheet (readSheet) or a
 * fixed-width text file into a table of text columns, and an importDataTable method that checks
 * each row against lists read once from _logic.Database and adds or updates records, counting only
 * the calls that report success.
 */
using ExcelDataReader;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using time.track.logic.Dtos;
using static time.track.utils.Shared;

namespace time.track.logic
{
    /// <summary>
    /// Exchange with SAP by files: the get* methods give the rows an export page shows, the
    /// generateFile* methods write them, one line per row; the importFile* methods read an SAP
    /// file into a table for the preview and the importDataTable* methods save it, returning how
    /// many rows were saved.
    /// SAP files are ISO-8859-1 text, numbers as they are kept in rhEmployeeNumber and dates as
    /// yyyyMMdd, as in the SAP files the import pages read; the fields of a line are separated by
    /// ';'. Schedules, scales and employees' scales come as a spreadsheet (first row: titles).
    /// </summary>
    public class SAP
    {
        /// <summary>
        /// Supplies both the query methods (DbMethods) and the DTO store (Database) that every
        /// export and import goes through.
        /// </summary>
        readonly Logic _logic;

        /// <summary>
        /// Used both to write the exports and to read the fixed-width imports, so both sides use
        /// the same single-byte text.
        /// </summary>
        private static readonly Encoding FileEncoding = Encoding.GetEncoding("iso-8859-1");

        public SAP(Logic logic)
        {
            _logic = logic;
        }

        #region Exports

        /// <summary>Approved absences in the period: rhEmployeeNumber, emplName, startDate, endDate, reasonName, codereason.</summary>
        public DataTable getAbsences(string idEmployee, DateTime startDate, DateTime endDate)
        {
            // Start and end are stored as yyyyMMdd text here rather than DateTime, so the writer
            // only trims them. A start on the fifth of March comes out as the year followed by
            // 0305.
            DataTable dtResult = new DataTable();
            dtResult.Columns.Add("rhEmployeeNumber", typeof(string));
            dtResult.Columns.Add("emplName", typeof(string));
            dtResult.Columns.Add("startDate", typeof(string));
            dtResult.Columns.Add("endDate", typeof(string));
            dtResult.Columns.Add("reasonName", typeof(string));
            dtResult.Columns.Add("codereason", typeof(string));

            DataTable dt = _logic.DbMethods.GetEmployeeDatePeriodAbsencesAll(idEmployee, startDate, endDate, true);
            foreach (DataRow row in dt.Rows)
            {
                // The source columns name and code become emplName and codereason.
                // Convert.ToDateTime throws on a DBNull start or end date, so such a row stops the
                // whole export.
                dtResult.Rows.Add(row["rhEmployeeNumber"].ToString(), row["name"].ToString(),
                    DateToSAP(Convert.ToDateTime(row["startDate"])), DateToSAP(Convert.ToDateTime(row["endDate"])),
                    row["reasonName"].ToString(), row["code"].ToString());
            }
            return dtResult;
        }

        public void generateFileAbsences(string path, DataTable dt)
        {
            generateFile(path, dt);
        }

        /// <summary>The employee's vacation days of the year (contingent): rhEmployeeNumber, emplName, year, total, older, used.</summary>
        public DataTable getVacations(string idEmployee, int year)
        {
            DataTable dtResult = new DataTable();
            dtResult.Columns.Add("rhEmployeeNumber", typeof(string));
            dtResult.Columns.Add("emplName", typeof(string));
            dtResult.Columns.Add("year", typeof(int));
            dtResult.Columns.Add("total", typeof(double));
            dtResult.Columns.Add("older", typeof(double));
            dtResult.Columns.Add("used", typeof(double));

            // The employee is read before the check so its number and name can be repeated on
            // every resume row; with no employee the table comes back empty even if the resume has
            // rows.
            DataTable dtEmployee = _logic.DbMethods.getEmployee(idEmployee);
            DataTable dt = _logic.DbMethods.GetEmployeeYearVacationsResume(idEmployee, year);
            if (dtEmployee.Rows.Count == 0)
                return dtResult;
            foreach (DataRow row in dt.Rows)
            {
                // total, older and used are doubles, so the writer prints them with two decimals,
                // e.g. 22 becomes 22.00 and 1.5 becomes 1.50, even though they count days.
                dtResult.Rows.Add(dtEmployee.Rows[0]["rhEmployeeNumber"].ToString(), dtEmployee.Rows[0]["name"].ToString(), year,
                    Convert.ToDouble(row["total"]), Convert.ToDouble(row["older"]), Convert.ToDouble(row["used"]));
            }
            return dtResult;
        }

        public void generateFileVacations(string path, DataTable dt)
        {
            generateFile(path, dt);
        }

        /// <summary>Days with worked time: rhEmployeeNumber, emplName, date, hours.</summary>
        public DataTable getPresences(string idEmployee, DateTime startDate, DateTime endDate)
        {
            // The end is passed as the caller gave it, unlike getNightWork, which stretches it to
            // the last second of the end day.
            return getWorkResumeHours(idEmployee, startDate, endDate, "efectiveWorkHours");
        }

        public void generateFilePresences(string path, DataTable dt)
        {
            generateFile(path, dt);
        }

        /// <summary>Days with night work: rhEmployeeNumber, emplName, date, hours.</summary>
        public DataTable getNightWork(string idEmployee, DateTime startDate, DateTime endDate)
        {
            // Widens the end to 23:59:59 of its day, so a night shift on the last day falls inside
            // the range whatever time part the caller's end date had.
            return getWorkResumeHours(idEmployee, startDate, endDate.Date.AddDays(1).AddSeconds(-1), "nightWork");
        }

        public void generateFileNightWork(string path, DataTable dt)
        {
            generateFile(path, dt);
        }

        /// <summary>Clockings not ignored: rhEmployeeNumber, emplName, date, hour, movimentType.</summary>
        public DataTable getMoviments(string idEmployee, DateTime startDate, DateTime endDate)
        {
            DataTable dtResult = new DataTable();
            dtResult.Columns.Add("rhEmployeeNumber", typeof(string));
            dtResult.Columns.Add("emplName", typeof(string));
            // The date column keeps only the day (yyyyMMdd on write), while the clock time goes to
            // hour as HHmm text, e.g. 08:05 becomes 0805.
            dtResult.Columns.Add("date", typeof(DateTime));
            dtResult.Columns.Add("hour", typeof(string));
            dtResult.Columns.Add("movimentType", typeof(string));

            DataTable dt = _logic.DbMethods.GetEmployeeAllMovimentsFrominterval(idEmployee, startDate, endDate);
            foreach (DataRow row in dt.Rows)
            {
                // Convert.ToBoolean throws if ignored is DBNull, so that column must always be
                // filled in the query's rows.
                if (Convert.ToBoolean(row["ignored"]))
                    continue;
                DateTime date = Convert.ToDateTime(row["date"]);
                dtResult.Rows.Add(row["rhEmployeeNumber"].ToString(), row["name"].ToString(), date.Date, date.ToString("HHmm"), row["mtName"].ToString());
            }
            return dtResult;
        }

        public void generateFileMoviments(string path, DataTable dt)
        {
            generateFile(path, dt);
        }

        /// <summary>The employee's ids: rhEmployeeNumber, number, emplName, cardNumber.</summary>
        public DataTable getIDs(string idEmployee)
        {
            DataTable dtResult = new DataTable();
            dtResult.Columns.Add("rhEmployeeNumber", typeof(string));
            dtResult.Columns.Add("number", typeof(string));
            dtResult.Columns.Add("emplName", typeof(string));
            dtResult.Columns.Add("cardNumber", typeof(string));

            DataTable dt = _logic.DbMethods.getEmployee(idEmployee);
            foreach (DataRow row in dt.Rows)
            {
                // The card number is looked up by the id passed in, not by the row, so every row
                // of the result gets the same card number.
                dtResult.Rows.Add(row["rhEmployeeNumber"].ToString(), row["number"].ToString(), row["name"].ToString(), _logic.DbMethods.getEmployeeCardNumber(idEmployee));
            }
            return dtResult;
        }

        public void generateFileIDs(string path, DataTable dt)
        {
            generateFile(path, dt);
        }

        /// <summary>Extra hours by type: rhEmployeeNumber, emplName, date, code, quantity (hours).</summary>
        public DataTable getExtraHours(string idEmployee, DateTime startDate, DateTime endDate)
        {
            DataTable dtResult = new DataTable();
            dtResult.Columns.Add("rhEmployeeNumber", typeof(string));
            dtResult.Columns.Add("emplName", typeof(string));
            dtResult.Columns.Add("date", typeof(DateTime));
            dtResult.Columns.Add("code", typeof(string));
            dtResult.Columns.Add("quantity", typeof(double));

            DataTable dt = _logic.DbMethods.GetEmployeeDatePeriodExtraHours(idEmployee, startDate, endDate);
            foreach (DataRow row in dt.Rows)
            {
                // This query names the employee column emplName, unlike the absence query, which
                // uses name.
                dtResult.Rows.Add(row["rhEmployeeNumber"].ToString(), row["emplName"].ToString(), Convert.ToDateTime(row["date"]).Date, row["code"].ToString(), Convert.ToDouble(row["quantity"]));
            }
            return dtResult;
        }

        public void generateFileExtraHours(string path, DataTable dt)
        {
            generateFile(path, dt);
        }

        /// <summary>Schedule substitutions not refused: rhEmployeeNumber, emplName, date, scheduleBefore, scheduleAfter.</summary>
        public DataTable getChangeSchedule(string idEmployee, DateTime startDate, DateTime endDate)
        {
            DataTable dtResult = new DataTable();
            dtResult.Columns.Add("rhEmployeeNumber", typeof(string));
            dtResult.Columns.Add("emplName", typeof(string));
            dtResult.Columns.Add("date", typeof(DateTime));
            dtResult.Columns.Add("scheduleBefore", typeof(string));
            dtResult.Columns.Add("scheduleAfter", typeof(string));

            DataTable dtEmployee = _logic.DbMethods.getEmployee(idEmployee);
            if (dtEmployee.Rows.Count == 0)
                return dtResult;
            // Both ends are widened to whole days: from midnight of the start day to 23:59:59 of
            // the end day.
            DataTable dt = _logic.DbMethods.GetSchedulesChanges(idEmployee, startDate.Date, endDate.Date.AddDays(1).AddSeconds(-1), -1);
            foreach (DataRow row in dt.Rows)
            {
                if (Convert.ToInt32(row["status"]) == 2)
                    continue;
                // The employee number comes from the employee row read above, while the name comes
                // from each change row.
                dtResult.Rows.Add(dtEmployee.Rows[0]["rhEmployeeNumber"].ToString(), row["name"].ToString(), Convert.ToDateTime(row["date"]).Date, row["scheduleBefore"].ToString(), row["scheduleAfter"].ToString());
            }
            return dtResult;
        }

        public void generateFileChangeSchedule(string path, DataTable dt)
        {
            generateFile(path, dt);
        }

        /// <summary>Writes the employees' scale (profile) periods that GetEmployeeAllProfilesSAP gives.</summary>
        public void generateFileChangeScale(string path, DataTable dt)
        {
            // The table is written as the caller built it; each cell's type decides its format in
            // ValueToSAP.
            generateFile(path, dt);
        }

        /// <summary>
        /// Absences and extra hours of the period, one row each: rhEmployeeNumber, emplName,
        /// codereason, reasonName, date, quantity (hours) and timespan.
        /// </summary>
        public DataTable GetAllDataToCsv(string idEmployee, DateTime startDate, DateTime endDate)
        {
            DataTable dtResult = new DataTable();
            dtResult.Columns.Add("rhEmployeeNumber", typeof(string));
            dtResult.Columns.Add("emplName", typeof(string));
            dtResult.Columns.Add("codereason", typeof(string));
            dtResult.Columns.Add("reasonName", typeof(string));
            dtResult.Columns.Add("date", typeof(string));
            dtResult.Columns.Add("quantity", typeof(string));
            // date and quantity are already text, so only timespan gets formatted on write, as
            // total hours and minutes.
            dtResult.Columns.Add("timespan", typeof(TimeSpan));

            DataTable dtAbsences = _logic.DbMethods.GetEmployeeDatePeriodAbsencesAll(idEmployee, startDate, endDate, true);
            foreach (DataRow row in dtAbsences.Rows)
            {
                // The TimeSpan constructor carries extra minutes into hours. For example, 7 hours
                // and 30 minutes gives TotalHours 7.5, so quantity becomes 7.50 and timespan
                // becomes 07:30.
                TimeSpan time = new TimeSpan(Convert.ToInt32(row["hours"]), Convert.ToInt32(row["minutes"]), 0);
                // Only the start date is kept, so an absence over several days gives one row dated
                // on its first day.
                dtResult.Rows.Add(row["rhEmployeeNumber"].ToString(), row["name"].ToString(), row["code"].ToString(), row["reasonName"].ToString(),
                    DateToSAP(Convert.ToDateTime(row["startDate"])), HoursToSAP(time.TotalHours), time);
            }

            DataTable dtExtraHours = _logic.DbMethods.GetEmployeeDatePeriodExtraHours(idEmployee, startDate, endDate);
            foreach (DataRow row in dtExtraHours.Rows)
            {
                // The quantity is in hours. For example, 1.75 becomes the text 1.75 and
                // TimeSpan.FromHours gives 01:45. All extra-hour rows follow all absence rows,
                // with no sorting.
                double quantity = Convert.ToDouble(row["quantity"]);
                dtResult.Rows.Add(row["rhEmployeeNumber"].ToString(), row["emplName"].ToString(), row["code"].ToString(), row["description"].ToString(),
                    DateToSAP(Convert.ToDateTime(row["date"])), HoursToSAP(quantity), TimeSpan.FromHours(quantity));
            }
            return dtResult;
        }

        /// <summary>The CSV: a title line with the column names, then one line per row.</summary>
        public void GenerateFileAllDataToCsv(string path, DataTable dt)
        {
            using (StreamWriter writer = new StreamWriter(path, false, FileEncoding))
            {
                // The title line uses the table's column names as they are, followed by the data
                // lines in the same layout as generateFile.
                writer.WriteLine(string.Join(";", dt.Columns.Cast<DataColumn>().Select(x => x.ColumnName)));
                foreach (DataRow row in dt.Rows)
                {
                    writer.WriteLine(string.Join(";", row.ItemArray.Select(ValueToSAP)));
                }
            }
        }

        /// <summary>
        /// Shared by getPresences and getNightWork; column names the resume field whose time of day
        /// holds the hours.
        /// </summary>
        private DataTable getWorkResumeHours(string idEmployee, DateTime startDate, DateTime endDate, string column)
        {
            DataTable dtResult = new DataTable();
            dtResult.Columns.Add("rhEmployeeNumber", typeof(string));
            dtResult.Columns.Add("emplName", typeof(string));
            dtResult.Columns.Add("date", typeof(DateTime));
            dtResult.Columns.Add("hours", typeof(double));

            DataTable dt = _logic.DbMethods.GetWorkResume(startDate, endDate, idEmployee);
            foreach (DataRow row in dt.Rows)
            {
                // A day with no value for that field gives no row.
                if (row[column] == DBNull.Value)
                    continue;
                // The day's time is kept as the time of day of the value.
                double hours = Convert.ToDateTime(row[column]).TimeOfDay.TotalHours;
                // TimeOfDay is always below 24 hours, so the hours are in the range 0 to 24. Days
                // at zero are left out.
                if (hours <= 0)
                    continue;
                // Rounded to two places, e.g. 7 hours 20 minutes is 7.3333 and becomes 7.33, which
                // the writer prints as 7.33.
                dtResult.Rows.Add(row["rhEmployeeNumber"].ToString(), row["emplName"].ToString(), Convert.ToDateTime(row["date"]).Date, Math.Round(hours, 2));
            }
            return dtResult;
        }

        private static void generateFile(string path, DataTable dt)
        {
            // Opening with append set to false replaces any existing file. No title line is
            // written, and the cells go in the table's column order.
            using (StreamWriter writer = new StreamWriter(path, false, FileEncoding))
            {
                foreach (DataRow row in dt.Rows)
                {
                    writer.WriteLine(string.Join(";", row.ItemArray.Select(ValueToSAP)));
                }
            }
        }

        /// <summary>
        /// The order of the checks decides the format: DateTime, then TimeSpan, then numbers.
        /// Everything else, ints included, goes through Convert.ToString and is trimmed; a DBNull
        /// gives an empty field.
        /// </summary>
        private static string ValueToSAP(object value)
        {
            if (value is DateTime)
                return DateToSAP((DateTime)value);
            if (value is TimeSpan)
            {
                TimeSpan time = (TimeSpan)value;
                // Whole hours are not wrapped into days, so 30 hours and 5 minutes becomes 30:05.
                return ((int)time.TotalHours).ToString("00") + ":" + time.Minutes.ToString("00");
            }
            // double, decimal and float all become two-decimal text, so 8 becomes 8.00.
            if (value is double || value is decimal || value is float)
                return HoursToSAP(Convert.ToDouble(value));
            return Convert.ToString(value).Trim();
        }

        private static string DateToSAP(DateTime date)
        {
            // The time part is dropped, so every time on one day gives the same text.
            return date.ToString("yyyyMMdd");
        }

        private static string HoursToSAP(double hours)
        {
            // The invariant culture keeps a dot as the decimal separator whatever the server's
            // culture; the value is rounded to two places.
            return hours.ToString("0.00", CultureInfo.InvariantCulture);
        }

        #endregion

        #region Imports

        /// <summary>Schedules sheet: code, name, entry hour, exit hour (HH:mm).</summary>
        public DataTable importFileSchedules(string path)
        {
            // The columns are matched by position: the first four columns of the sheet, whatever
            // their titles.
            return readSheet(path, "code", "name", "entryHour", "exitHour");
        }

        /// <summary>Adds each schedule whose code is not in use yet.</summary>
        public int importDataTableSchedules(DataTable dtResult)
        {
            // Read once; each added schedule is put in this list, so a code repeated later in the
            // same sheet is skipped after its first success. Codes are compared exactly, case
            // included.
            List<ScheduleDto> schedules = _logic.Database.GetAllScheduleDto();
            int count = 0;
            foreach (DataRow row in dtResult.Rows)
            {
                string code = row["code"].ToString();
                if (code == "" || schedules.Any(x => x.Code == code))
                    continue;
                // TimeSpan.Parse reads the HH:mm text that readSheet makes from time cells. A cell
                // that does not parse throws and ends the import, and rows saved before it stay
                // saved.
                DateTime entryHour = SharedUtils.GetMinimunDate().Add(TimeSpan.Parse(row["entryHour"].ToString()));
                DateTime exitHour = SharedUtils.GetMinimunDate().Add(TimeSpan.Parse(row["exitHour"].ToString()));
                // A schedule whose exit is not after its entry is taken to run past midnight. For
                // example, 22:00 to 06:00 gives 06:00 the next day minus 22:00, which is 8 hours;
                // equal hours give 24 hours. The four entry and exit window bounds are all set to
                // the exact hours.
                ScheduleDto schedule = new ScheduleDto
                {
                    Code = code,
                    Name = row["name"].ToString(),
                    Abbreviation = code,
                    EntryHour = entryHour,
                    ExitHour = exitHour,
                    MinWorkHours = SharedUtils.GetMinimunDate().Add(exitHour > entryHour ? exitHour - entryHour : exitHour.AddDays(1) - entryHour),
                    StartEntryHour = entryHour,
                    StopEntryHour = entryHour,
                    StartExitHour = exitHour,
                    StopExitHour = exitHour,
                    AvailableToAllDepartments = true,
                    Enabled = true
                };
                // Only a schedule the store reports as added goes into the list and the count.
                if (_logic.Database.AddScheduleDto(schedule))
                {
                    schedules.Add(schedule);
                    count++;
                }
            }
            return count;
        }

        /// <summary>Scales sheet: code, name.</summary>
        public DataTable importFileScales(string path)
        {
            return readSheet(path, "code", "name");
        }

        /// <summary>Adds each scale (profile) whose code is not in use yet.</summary>
        public int importDataTableScales(DataTable dtResult)
        {
            // Follows the same pattern as schedules: one read, exact code match, and the list
            // grows with each addition so repeats in the sheet are skipped.
            List<ProfileDto> profiles = _logic.Database.GetAllProfileDto();
            int count = 0;
            foreach (DataRow row in dtResult.Rows)
            {
                string code = row["code"].ToString();
                if (code == "" || profiles.Any(x => x.Code == code))
                    continue;
                ProfileDto profile = new ProfileDto
                {
                    Code = code,
                    Name = row["name"].ToString(),
                    Description = row["name"].ToString(),
                    AvailableToAllDepartments = true,
                    Enabled = true
                };
                if (_logic.Database.AddProfileDto(profile))
                {
                    profiles.Add(profile);
                    count++;
                }
            }
            return count;
        }

        /// <summary>Employees' scales sheet: number (rhEmployeeNumber), scale code, start date, end date.</summary>
        public DataTable importFileEmployeesScales(string path)
        {
            return readSheet(path, "number", "code", "startDate", "endDate");
        }

        /// <summary>Gives each employee the scale of the code for the period; rows naming an unknown employee or scale are skipped.</summary>
        public int importDataTableEmployeesScales(DataTable dtResult)
        {
            List<ProfileDto> profiles = _logic.Database.GetAllProfileDto();
            int count = 0;
            foreach (DataRow row in dtResult.Rows)
            {
                // Queries the employee for every row, by the number as written in the sheet.
                DataTable dtEmployee = _logic.DbMethods.GetEmployeeFromRHNumber(row["number"].ToString(), false);
                ProfileDto profile = profiles.FirstOrDefault(x => x.Code == row["code"].ToString());
                if (dtEmployee.Rows.Count == 0 || profile == null)
                    continue;
                // DateFromSheet needs yyyyMMdd text, which readSheet produces from date cells. A
                // text cell in another layout, or an empty end date, throws and stops the import.
                EmployeeProfileDto employeeProfile = new EmployeeProfileDto
                {
                    IdEmployee = Guid.Parse(dtEmployee.Rows[0]["idEmployees"].ToString()),
                    IdProfile = profile.IdProfile,
                    DataInit = DateFromSheet(row["startDate"]),
                    DataEnd = DateFromSheet(row["endDate"])
                };
                if (_logic.Database.AddEmployeeProfileDto(employeeProfile))
                    count++;
            }
            return count;
        }

        /// <summary>Employees' departments file: number 1-8, department code 9-16.</summary>
        public DataTable importFileEmployeesDepartment(string path)
        {
            DataTable dtResult = new DataTable();
            dtResult.Columns.Add("number", typeof(string));
            dtResult.Columns.Add("code", typeof(string));

            // Fixed-width text with no title line, read in the same encoding the exports use.
            using (StreamReader reader = new StreamReader(path, FileEncoding))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    // Any non-empty line shorter than 16 characters makes Substring throw. Trim
                    // only removes spaces, so a field written as four spaces and 1234 becomes
                    // 1234, while leading zeros are kept.
                    if (line.Length > 0)
                        dtResult.Rows.Add(line.Substring(0, 8).Trim(), line.Substring(8, 8).Trim());
                }
            }
            return dtResult;
        }

        /// <summary>Moves each employee to the department of the code; rows naming an unknown employee or department are skipped.</summary>
        public int importDataTableEmployeesDepartment(DataTable dtResult)
        {
            // Read once. The code must match a department's code exactly after the trim.
            List<DepartmentDto> departments = _logic.Database.GetAllDepartmentDto();
            int count = 0;
            foreach (DataRow row in dtResult.Rows)
            {
                DataTable dtEmployee = _logic.DbMethods.GetEmployeeFromRHNumber(row["number"].ToString(), false);
                DepartmentDto department = departments.FirstOrDefault(x => x.Code == row["code"].ToString());
                if (dtEmployee.Rows.Count == 0 || department == null)
                    continue;
                // The full employee record is loaded and saved back with only the department
                // changed.
                EmployeeDto employee = _logic.Database.GetEmployeeDto(Guid.Parse(dtEmployee.Rows[0]["idEmployees"].ToString()));
                employee.IdDepartment = department.IdDepartment;
                if (_logic.Database.UpdateEmployeeDto(employee))
                    count++;
            }
            return count;
        }

        /// <summary>Departments file: code 1-8, name 9 to the end of the line.</summary>
        public DataTable importFileDepartments(string path)
        {
            DataTable dtResult = new DataTable();
            dtResult.Columns.Add("code", typeof(string));
            dtResult.Columns.Add("name", typeof(string));

            using (StreamReader reader = new StreamReader(path, FileEncoding))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    // The name is the rest of the line, so a line of exactly 8 characters gives an
                    // empty name; a shorter non-empty line makes Substring throw.
                    if (line.Length > 0)
                        dtResult.Rows.Add(line.Substring(0, 8).Trim(), line.Substring(8).Trim());
                }
            }
            return dtResult;
        }

        /// <summary>Adds each department whose code is not in use yet, under the root department; the cached list gets it too.</summary>
        public int importDataTableDepartments(DataTable dtResult)
        {
            // As with schedules, new departments join this list so a code repeated in the same
            // file is skipped.
            List<DepartmentDto> departments = _logic.Database.GetAllDepartmentDto();
            int count = 0;
            foreach (DataRow row in dtResult.Rows)
            {
                string code = row["code"].ToString();
                if (code == "" || departments.Any(x => x.Code == code))
                    continue;
                DepartmentDto department = new DepartmentDto
                {
                    Code = code,
                    Name = row["name"].ToString(),
                    Description = row["name"].ToString(),
                    IdFather = Oids.idDepartment
                };
                if (_logic.Database.AddDepartmentDto(department))
                {
                    departments.Add(department);
                    // Keeps the shared department cache in step when it has been loaded; a null
                    // cache is left alone.
                    _logic.AuxiliarTables.Departments?.Add(department);
                    count++;
                }
            }
            return count;
        }

        /// <summary>The first sheet's rows after the title row, as text, in the columns given.</summary>
        private static DataTable readSheet(string path, params string[] columns)
        {
            // Every column is text, whatever the cell types, so the import methods do their own
            // parsing.
            DataTable dtResult = new DataTable();
            foreach (string column in columns)
                dtResult.Columns.Add(column, typeof(string));

            using (FileStream stream = File.Open(path, FileMode.Open, FileAccess.Read))
            using (IExcelDataReader reader = ExcelReaderFactory.CreateReader(stream))
            {
                bool title = true;
                while (reader.Read())
                {
                    if (title)
                    {
                        title = false;
                        continue;
                    }
                    object[] values = new object[columns.Length];
                    bool empty = true;
                    for (int i = 0; i < columns.Length; i++)
                    {
                        // Columns missing from a short row read as null, which Convert.ToString
                        // turns into an empty string.
                        object value = i < reader.FieldCount ? reader.GetValue(i) : null;
                        if (value is DateTime)
                            // A cell holding only a time reads as a date of 1899/1900.
                            values[i] = ((DateTime)value).Year < 1901 ? ((DateTime)value).ToString("HH:mm") : ((DateTime)value).ToString("yyyyMMdd");
                        else
                            values[i] = Convert.ToString(value, CultureInfo.InvariantCulture).Trim();
                        if (values[i].ToString() != "")
                            empty = false;
                    }
                    // Only rows with every cell empty are dropped; partly empty rows are kept with
                    // empty strings.
                    if (!empty)
                        dtResult.Rows.Add(values);
                }
            }
            return dtResult;
        }

        private static DateTime DateFromSheet(object value)
        {
            // Accepts only the eight-digit yyyyMMdd text; an empty string or any other layout
            // throws FormatException.
            return DateTime.ParseExact(value.ToString(), "yyyyMMdd", CultureInfo.InvariantCulture);
        }

        #endregion
    }
}
