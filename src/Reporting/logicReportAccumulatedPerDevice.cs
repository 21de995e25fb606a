/*
 * Counts punches per device and day. For each selected id it finds a display name, lists the
 * device, reads its punches in the interval and adds one row per distinct day. The table assigned
 * to the ref parameter is also the one returned.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using time.track.logic;

namespace Reporting
{
    public class logicReportAccumulatedPerDevice
    {
        /// <summary>
        /// One row per device and day with the number of punches the device took that day.
        /// </summary>
        public static DataTable ConsultData(Logic pLogic, ArrayList selectedIdDevices, DateTime searchStart, DateTime searchStop, ref DataTable result, ref DataTable selectedDevices)
        {
            result = new DataTable();
            result.Columns.Add("idDevice", typeof(string));
            result.Columns.Add("device", typeof(string));
            result.Columns.Add("date", typeof(string));
            result.Columns.Add("movements", typeof(Int32));
            selectedDevices = new DataTable();
            selectedDevices.Columns.Add("idDevice", typeof(string));
            selectedDevices.Columns.Add("name", typeof(string));

            foreach (object id in selectedIdDevices)
            {
                string idDevice = id.ToString();
                DataTable device = pLogic.DbMethods.getDevicesById(idDevice);
                // A device with no record is named by its id.
                string name = device != null && device.Rows.Count > 0 ? device.Rows[0]["name"].ToString() : idDevice;
                selectedDevices.Rows.Add(idDevice, name);

                DataTable movements = pLogic.DbMethods.GetMovimentsFromDeviceReport(string.Format("'{0}'", idDevice), true, searchStart, searchStop);
                // A null punch table skips only the counts, because the device is already listed.
                if (movements == null)
                {
                    continue;
                }
                // Punches are grouped by calendar date, so three punches on one day and one on the
                // next give rows with 3 and 1. A day without punches gets no row.
                foreach (var day in movements.AsEnumerable().GroupBy(m => Convert.ToDateTime(m["date"]).ToString("yyyy-MM-dd")))
                {
                    result.Rows.Add(idDevice, name, day.Key, day.Count());
                }
            }
            return result;
        }
    }
}
