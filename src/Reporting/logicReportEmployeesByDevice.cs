/*
 * Counts the punches of chosen employees on chosen devices by week. For each dictionary entry,
 * keyed by device id with the name as value, it reads the device's punches and keeps those of the
 * listed employees. It groups them by the Monday of their week and adds one row per week plus a
 * device total. All device totals are summed into total.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using time.track.logic;

namespace Reporting
{
    public class logicReportEmployeesByDevice
    {
        /// <summary>
        /// One row per device and week with the punches the selected employees made on it; the
        /// second table lists the devices with their totals, and total is the sum of all.
        /// idEmployees and idDevices are lists written for SQL ('…', '…').
        /// </summary>
        public static DataTable ConsultData(Logic pLogic, Dictionary<string, string> selectedDevices, ArrayList selectedDepartments, string idEmployees, string idDevices,
            DateTime searchStart, DateTime searchStop, ref DataTable result, ref DataTable devices, ref int total)
        {
            result = new DataTable();
            result.Columns.Add("idDevice", typeof(string));
            result.Columns.Add("device", typeof(string));
            result.Columns.Add("week", typeof(string));
            result.Columns.Add("startDate", typeof(string));
            result.Columns.Add("movements", typeof(Int32));
            devices = new DataTable();
            devices.Columns.Add("idDevice", typeof(string));
            devices.Columns.Add("name", typeof(string));
            devices.Columns.Add("movements", typeof(Int32));
            total = 0;

            // An empty id list makes an empty set, and the filter below then keeps every punch.
            // Matching ignores case.
            var employees = new HashSet<string>(logicReportGeneral.Ids(idEmployees), StringComparer.OrdinalIgnoreCase);
            foreach (var device in selectedDevices)
            {
                DataTable movements = pLogic.DbMethods.GetMovimentsFromDeviceReport(string.Format("'{0}'", device.Key), true, searchStart, searchStop);
                var ofEmployees = movements == null ? new List<DataRow>()
                    : movements.AsEnumerable().Where(m => employees.Count == 0 || employees.Contains(logicReportGeneral.Text(m, "idEmployees"))).ToList();
                // Steps back to Monday: (DayOfWeek + 6) % 7 is 0 for Monday, 2 for Wednesday and 6
                // for Sunday. The week label uses the current culture's calendar with Monday first
                // and the four-day rule.
                foreach (var week in ofEmployees.GroupBy(m => Convert.ToDateTime(m["date"]).Date.AddDays(-(((int)Convert.ToDateTime(m["date"]).DayOfWeek + 6) % 7))))
                {
                    result.Rows.Add(device.Key, device.Value, CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(week.Key, CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday).ToString(),
                        week.Key.ToString("yyyy-MM-dd"), week.Count());
                }
                // Every device gets a devices row, with 0 when it had no matching punches or no
                // punch table.
                devices.Rows.Add(device.Key, device.Value, ofEmployees.Count);
                total += ofEmployees.Count;
            }
            return result;
        }
    }
}
