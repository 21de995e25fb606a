/*
 * Builds a per-zone entries report by copying the chosen zones' rows out of the zone table, then
 * keeping only the database's entry totals whose zone name matches one of them.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using time.track.logic;

namespace Reporting
{
    public class logicReportAccumulatedPerZone
    {
        /// <summary>
        /// The distinct entries of each selected zone over the period, as the database counts them;
        /// the second table holds the selected zones' rows of dtZones.
        /// </summary>
        public static DataTable ConsultData(Logic pLogic, ArrayList selectedIdZones, DataTable dtZones, DateTime searchStart, DateTime searchStop, ref DataTable result, ref DataTable selectedZones, ref DataTable selectedEmployees)
        {
            selectedZones = dtZones.Clone();
            foreach (object id in selectedIdZones)
            {
                // An id repeated in the list imports its zone twice; an id matching no row adds
                // nothing.
                foreach (DataRow zone in dtZones.Select(string.Format("idZones = '{0}'", id)))
                {
                    selectedZones.ImportRow(zone);
                }
            }
            var names = selectedZones.AsEnumerable().Select(z => z["name"].ToString()).ToList();

            // A null result becomes an empty table, so the clone and loop below yield an empty
            // result.
            DataTable entries = pLogic.DbMethods.GetTotalDistinctEntriesByZones(searchStart, searchStop) ?? new DataTable();
            result = entries.Clone();
            foreach (DataRow row in entries.Rows)
            {
                // Rows are matched by zone name, not id, so zones sharing a name all match.
                if (names.Contains(row["name"].ToString()))
                {
                    result.ImportRow(row);
                }
            }
            selectedEmployees = logicReportGeneral.EmployeesTable();
            return result;
        }
    }
}
