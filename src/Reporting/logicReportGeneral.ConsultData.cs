/*
 * Builds the per-employee, per-day table that the other reports reuse, plus filtered copies of it.
 * ConsultData reads each selected employee's work-resume days and takes the employee's details
 * from the first day. For every day it reads the punches between the day's start and end, formats
 * them into up to ten slots and a joined detail text, and adds a row. After the loop it derives
 * the overtime, late and fault tables with Days and the matching employees with EmployeesOf. Text,
 * Flag, Hours and DecimalHours read day columns so that a missing column or DBNull becomes an
 * empty or zero value.
 */
using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Linq;
using time.track.logic;
using static time.track.utils.Shared;

namespace Reporting
{
    public partial class logicReportGeneral
    {
        /// <summary>
        /// One row per employee and day of the work resume in the interval. The ten tables come back
        /// in this order: the days; (none); the days with overtime; the days with lateness; the days
        /// with a fault (and, with includeLateOnFault, the late days); the employees of the days;
        /// (none); the employees of the overtime, lateness and fault days.
        /// </summary>
        public static DataTable ConsultData(Logic pLogic, ArrayList selectedIdEmployees, DateTime searchStart, DateTime searchStop,
            bool showAbsencesColor, bool showJustification, bool notUsed1, bool notUsed2, bool showMovementsDetails, bool showMovementsDetailsInObservations,
            ref DataTable result, ref DataTable notUsedTable1, ref DataTable extraHoursDays, ref DataTable lateDays, ref DataTable faultDays,
            ref DataTable selectedEmployees, ref DataTable notUsedTable2, ref DataTable extraHoursEmployees, ref DataTable lateEmployees, ref DataTable faultEmployees,
            bool notUsed3 = false, bool notUsed4 = false, bool showMovementsLocation = false, bool showZones = false, bool includeLateOnFault = false, bool notUsed5 = false, bool notUsed6 = false)
        {
            // All columns are text except number and the five flags. Days and EmployeesOf keep
            // this schema by cloning it.
            result = new DataTable();
            foreach (string column in new[] { "idEmployee", "name", "depName", "date", "dateStr", "weekDayName", "weekCalc",
                "movEntry1", "movExit1", "movEntry2", "movExit2", "movEntry3", "movExit3", "movEntry4", "movExit4", "movEntry5", "movExit5",
                "expectedHours", "efectiveHoursOriginal", "extraHours", "late", "extraInfo", "absenceInfo", "hasErrors",
                "HoursExpectedWork", "HoursEfectiveWork", "HoursLateTime", "HoursExtra", "textColor", "backColor", "rhEmployeeNumber", "scheduleInfo",
                "packageHoursMonthBefore", "packageHoursBalanceDay", "packageHoursBalanceMonth", "packageHoursBalanceMonthAccumulated", "idWorkResume",
                "m1", "m2", "m3", "m4", "m5", "m6", "m7", "m8", "m9", "m10", "startOfDay", "endOfDay", "nightWork",
                "extraHoursOriginalValue", "extraHoursManualValue", "packageHoursBalanceDayManual", "idHoursPackageResume", "packageHoursBalanceDayOriginal",
                "movementsDetails", "extraHoursDefault", "extraHoursFirstExtraHour", "extraHoursSecondExtraHour", "extraHoursThirdExtraHour",
                "extraHoursSaturdays", "extraHoursSundays", "extraHoursHolidays", "extraHoursDay", "extraHoursNight", "extraHoursNocturnal",
                "extraHoursUntilLimit", "extraHoursAfterLimit", "extraHoursOnDayOff", "extraHoursWorkOnHolidays", "extraHoursWorkOnSundays",
                "extraHoursWorkOnSaturdays", "extraHoursFirstExtraHourNight", "extraHoursSecondExtraHourNight", "extraHoursOnDayOffNight",
                "zones", "efectiveWorkHoursManualValue", "efectiveHours", "fullEfectiveWorkHours", "observations", "diurnalWork",
                "hasVacations", "hasAbsences", "isDayOff" })
            {
                result.Columns.Add(column, typeof(string));
            }
            result.Columns.Add("number", typeof(Int32));
            // faults must hold a bool on every row, because the fault filter below casts it
            // directly.
            foreach (string column in new[] { "closed", "exists", "faults", "efectiveWorkHoursManual", "closedToEmployees" })
            {
                result.Columns.Add(column, typeof(bool));
            }

            selectedEmployees = EmployeesTable();
            // The unused slots still get empty tables, so callers receive a table there rather
            // than null.
            notUsedTable1 = new DataTable();
            notUsedTable2 = new DataTable();

            // An exception anywhere in the loop is logged below and not rethrown. Rows added so
            // far stay, and the derived tables are still built from them.
            try
            {
                foreach (object id in selectedIdEmployees)
                {
                    string idEmployee = id.ToString();
                    DataTable days = pLogic.DbMethods.GetWorkResume(searchStart, searchStop, idEmployee, "", false, false, false, false, false, false);
                    // An employee without work-resume days is skipped, so it is absent from
                    // selectedEmployees and from every derived table. A duplicate id adds the
                    // employee and its days twice.
                    if (days == null || days.Rows.Count == 0)
                    {
                        continue;
                    }

                    DataRow first = days.Rows[0];
                    // The first day supplies number, name, department and rhEmployeeNumber, in
                    // EmployeesTable's column order.
                    selectedEmployees.Rows.Add(idEmployee, Convert.ToInt32(first["number"]), first["emplName"].ToString(), first["depName"].ToString(), first["rhEmployeeNumber"].ToString());

                    string zones = "";
                    // Zone names are joined as "A, B" once per employee and copied to each of its
                    // days. With showZones off or no zone table, they stay empty.
                    if (showZones)
                    {
                        DataTable dtZones = pLogic.DbMethods.GetEmployeesZones(idEmployee);
                        zones = dtZones == null ? "" : string.Join(", ", dtZones.AsEnumerable().Select(z => z["name"].ToString()));
                    }

                    foreach (DataRow day in days.Rows)
                    {
                        DateTime date = Convert.ToDateTime(day["date"]);
                        DateTime startOfDay = Convert.ToDateTime(day["startOfDay"]);
                        DateTime endOfDay = Convert.ToDateTime(day["endOfDay"]);

                        // The day's punches, in pairs of entry and exit; a sixth pair and beyond
                        // only reach the movement details.
                        DataTable dtMovements = pLogic.DbMethods.GetLastEmployeeMovimentsFrominterval(idEmployee, startOfDay, endOfDay, true);
                        // Slots past the day's last punch leave movs null, and m keeps the fixed
                        // timestamp it starts with.
                        string[] movs = new string[10];
                        string[] m = Enumerable.Repeat("2021-01-01 00:00:00", 10).ToArray();
                        string details = "";
                        if (dtMovements != null)
                        {
                            for (int i = 0; i < dtMovements.Rows.Count; i++)
                            {
                                DataRow mov = dtMovements.Rows[i];
                                DateTime movDate = Convert.ToDateTime(mov["date"]);
                                // Each punch becomes HH:mm, followed by what GetMovementLocation
                                // returns if asked, then a space and the justification when one
                                // exists: "08:02 X".
                                string text = movDate.ToString("HH:mm");
                                if (showMovementsLocation)
                                {
                                    text += GetMovementLocation(dtMovements, movDate);
                                }
                                if (showJustification && mov["justification"].ToString() != "")
                                {
                                    text += " " + mov["justification"];
                                }
                                // Only the first ten punches get a slot; every punch, however
                                // many, goes into details.
                                if (i < 10)
                                {
                                    movs[i] = text;
                                    m[i] = movDate.ToString("yyyy-MM-dd HH:mm:ss");
                                }
                                // Joins with " | ", so three punches read "08:00 | 12:30 | 13:30".
                                details += (details == "" ? "" : " | ") + text;
                            }
                        }

                        string observations = Text(day, "observations");
                        if (showMovementsDetailsInObservations && details != "")
                        {
                            // The punch text is added after the day's own observations, or stands
                            // alone when those are empty.
                            observations = observations == "" ? details : observations + " | " + details;
                        }

                        // Read once because it feeds both hasErrors ("S" or "N") and the faults
                        // flag.
                        bool fault = Flag(day, "fault");
                        // The HH:mm columns come from Hours, while the Hours* columns come from
                        // DecimalHours so reports can sum them. The week number follows the
                        // current culture's calendar with Monday first and the four-day rule. The
                        // four package-hour values are left empty.
                        AddRow(result, idEmployee, Convert.ToInt32(day["number"]), day["emplName"].ToString(), day["depName"].ToString(),
                            date.ToString("yyyy-MM-dd"), date.ToString("dd-MM-yyyy"), Utils.GetWeekDayName(date),
                            CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(date, CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday).ToString(),
                            movs[0], movs[1], movs[2], movs[3], movs[4], movs[5], movs[6], movs[7], movs[8], movs[9],
                            Hours(day, "minWorkHours"), Hours(day, "efectiveWorkHours"), Hours(day, "extraHours"), Hours(day, "lateTime"),
                            Text(day, "extraHoursToDisplay"), Text(day, "absenceDescription"), fault ? "S" : "N",
                            DecimalHours(day, "minWorkHours"), DecimalHours(day, "efectiveWorkHours"), DecimalHours(day, "lateTime"), DecimalHours(day, "extraHours"),
                            showAbsencesColor ? Text(day, "textColor") : "", showAbsencesColor ? Text(day, "backColor") : "",
                            day["rhEmployeeNumber"].ToString(), Text(day, "scheduleName"), "", "", "", "", Text(day, "idWorkResume"),
                            m[0], m[1], m[2], m[3], m[4], m[5], m[6], m[7], m[8], m[9],
                            startOfDay.ToString("yyyy-MM-dd HH:mm:ss"), endOfDay.ToString("yyyy-MM-dd HH:mm:ss"),
                            nightWork: Hours(day, "extraNight"),
                            extraHoursOriginalValue: Hours(day, "extraHours"),
                            extraHoursManualValue: Hours(day, "extraHoursManualValue"),
                            efectiveHours: Hours(day, "efectiveWorkHours"),
                            fullEfectiveWorkHours: Hours(day, "fullEfectiveWorkHours"),
                            closed: Flag(day, "closed"),
                            movementsDetails: showMovementsDetails || showMovementsDetailsInObservations ? details : "",
                            exists: true,
                            faults: fault,
                            zones: zones,
                            efectiveWorkHoursManual: Flag(day, "efectiveWorkHoursManual"),
                            efectiveWorkHoursManualValue: Hours(day, "efectiveWorkHoursManualValue"),
                            closedToEmployees: Flag(day, "closedToEmployees"),
                            observations: observations,
                            diurnalWork: Hours(day, "extraDiurnal"),
                            hasVacations: Flag(day, "isOnVacancies") ? "S" : "N",
                            hasAbsences: Flag(day, "isOnAbsences") ? "S" : "N",
                            isDayOff: Flag(day, "isHoliday") ? "S" : "N");
                    }
                }
            }
            catch (Exception ex)
            {
                // The return value does not show callers that the loop stopped early.
                Log.Error("Error " + ex.Message, ex);
            }

            // A day counts as overtime or late when its HH:mm text is neither empty nor 00:00. A
            // fault day has faults set or, with includeLateOnFault, any lateness.
            extraHoursDays = Days(result, r => IsTime(r["extraHours"]));
            lateDays = Days(result, r => IsTime(r["late"]));
            faultDays = Days(result, r => (bool)r["faults"] || (includeLateOnFault && IsTime(r["late"])));
            // Each employee table keeps only the employees with at least one row in the matching
            // day table.
            extraHoursEmployees = EmployeesOf(selectedEmployees, extraHoursDays);
            lateEmployees = EmployeesOf(selectedEmployees, lateDays);
            faultEmployees = EmployeesOf(selectedEmployees, faultDays);
            // The returned table is the same object as the result parameter.
            return result;
        }

        /// <summary>
        /// The employee table the reports are grouped by.
        /// </summary>
        internal static DataTable EmployeesTable()
        {
            // Column order matters, because the Rows.Add calls in ConsultData and AddEmployee pass
            // values by position.
            DataTable employees = new DataTable();
            employees.Columns.Add("idEmployee", typeof(string));
            employees.Columns.Add("number", typeof(Int32));
            employees.Columns.Add("name", typeof(string));
            employees.Columns.Add("depName", typeof(string));
            employees.Columns.Add("rhEmployeeNumber", typeof(string));
            return employees;
        }

        /// <summary>
        /// Adds the employee from the employee record, once.
        /// </summary>
        internal static void AddEmployee(Logic pLogic, DataTable employees, string idEmployee)
        {
            // Returns early when the id is already listed, so calling twice adds one row. An
            // employee with no record adds none.
            if (employees.Select(string.Format("idEmployee = '{0}'", idEmployee)).Length > 0)
            {
                return;
            }
            DataTable employee = pLogic.DbMethods.getEmployee(idEmployee, false);
            if (employee != null && employee.Rows.Count > 0)
            {
                // department and rhEmployeeNumber go through Text, so a record without those
                // columns gives empty text.
                employees.Rows.Add(idEmployee, Convert.ToInt32(employee.Rows[0]["number"]), employee.Rows[0]["name"].ToString(), Text(employee.Rows[0], "department"), Text(employee.Rows[0], "rhEmployeeNumber"));
            }
        }

        /// <summary>
        /// A clock-time column as "HH:mm"; empty when the row has no such value.
        /// </summary>
        internal static string Hours(DataRow row, string column)
        {
            // Text turns a missing column or DBNull into "", which is checked before conversion.
            // Otherwise only the time of day is kept, so 07:45 on any date gives "07:45".
            string text = Text(row, column);
            return text == "" ? "" : Convert.ToDateTime(row[column]).ToString("HH:mm");
        }

        /// <summary>
        /// A span as hours and minutes, hours past 24 kept: 26:05.
        /// </summary>
        internal static string TotalText(TimeSpan span)
        {
            // Hours are truncated toward zero, minutes are taken as absolute values, and seconds
            // are dropped. So -1.5 hours gives -01:30 but -0.5 gives 00:30, which is why callers
            // pass Duration() and add the sign themselves.
            return string.Format("{0:00}:{1:00}", (int)span.TotalHours, Math.Abs(span.Minutes));
        }

        /// <summary>
        /// The ids of a list written for SQL, as '…', '…'.
        /// </summary>
        internal static string[] Ids(string quotedList)
        {
            // All quotes and spaces are removed before splitting on commas, and empty pieces are
            // dropped: 'a', 'b' gives a and b, and an empty string gives none.
            return quotedList.Replace("'", "").Replace(" ", "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        }

        internal static string Text(DataRow row, string column)
        {
            // A missing column gives "", and DBNull also prints as "".
            return row.Table.Columns.Contains(column) ? row[column].ToString() : "";
        }

        private static bool Flag(DataRow row, string column)
        {
            // Returns false for a missing or empty value; otherwise Convert.ToBoolean decides.
            return Text(row, column) != "" && Convert.ToBoolean(row[column]);
        }

        private static string DecimalHours(DataRow row, string column)
        {
            string text = Text(row, column);
            // Gives the time of day as decimal hours, up to four decimals in the current culture:
            // 07:30 gives 7.5 and 08:20 gives 8.3333. An empty value gives "0".
            return text == "" ? "0" : Convert.ToDateTime(row[column]).TimeOfDay.TotalHours.ToString("0.####");
        }

        private static bool IsTime(object value)
        {
            // The HH:mm text 00:00 counts as no time, the same as empty.
            string text = value.ToString();
            return text != "" && text != "00:00";
        }

        private static DataTable Days(DataTable result, Func<DataRow, bool> filter)
        {
            // Clone copies the columns without rows, and matching rows are imported in result
            // order.
            DataTable days = result.Clone();
            foreach (DataRow row in result.Rows)
            {
                if (filter(row))
                {
                    days.ImportRow(row);
                }
            }
            return days;
        }

        private static DataTable EmployeesOf(DataTable employees, DataTable days)
        {
            // Follows the same pattern as Days, keeping each employee with at least one day row
            // under its id.
            DataTable of = employees.Clone();
            foreach (DataRow employee in employees.Rows)
            {
                if (days.Select(string.Format("idEmployee = '{0}'", employee["idEmployee"])).Length > 0)
                {
                    of.ImportRow(employee);
                }
            }
            return of;
        }
    }
}
