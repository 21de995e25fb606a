/*
 * Builds a per-employee, per-day, per-work-code punch report that needs no schedule. All punches
 * for the whole interval are fetched once per employee and then walked day by day. Within a day,
 * punches are grouped by work code, placed into ten alternating entry and exit slots by movement
 * type, and the filled pairs are summed into a worked time. A day ending with an open entry may
 * take the first exit of the same code from the next day, marked with "*". Processed punches are
 * deleted from the in-memory table so later days cannot count them again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using time.track.utils;
using time.track.logic;
using DataLayer;
using Shared = time.track.utils.Shared;

namespace Reporting
{
    /// <summary>
    /// One punch held during grouping: its id, timestamp and movement type. The id is kept so the
    /// source row can later be deleted.
    /// </summary>
    public class MovementObject
    {
        /// <summary>
        /// Value of the idMoviments column, used to find and remove the source row.
        /// </summary>
        public string id { get; set; }
        /// <summary>
        /// Timestamp as read by Convert.ToDateTime, with seconds kept.
        /// </summary>
        public DateTime date { get; set; }
        /// <summary>
        /// movimentType id that decides whether the punch fills an entry slot or an exit slot.
        /// </summary>
        public string movementType { get; set; }
    }
    
    public class logicReportHoursByEmployeesWhitoutSchedule
    {
        /// <summary>
        /// Builds the same table shapes as the scheduled report, except that selectedEmployees has
        /// no rhEmployeeNumber column. A non-GUID id throws before the try. Later failures are
        /// logged and the partial result is returned, leaving the remaining employees unprocessed.
        /// </summary>
        public static DataTable ConsultData(Logic pLogic, ArrayList selectedIdEmployees, DateTime searchStart, DateTime searchStop, ref DataTable result, ref DataTable selectedEmployees)
        {
            List<Guid> selectedIdSchedules = selectedIdEmployees.Cast<object>().Select(x => Guid.Parse(x.ToString())).ToList();

            result = new DataTable();

            result.Columns.Add("idEmployee", typeof(string));
            result.Columns.Add("number", typeof(Int32));
            result.Columns.Add("name", typeof(string));
            result.Columns.Add("depName", typeof(string));
            result.Columns.Add("date");
            result.Columns.Add("weekDayName", typeof(string));
            result.Columns.Add("movEntry1", typeof(string));
            result.Columns.Add("movExit1", typeof(string));
            result.Columns.Add("movEntry2", typeof(string));
            result.Columns.Add("movExit2", typeof(string));
            result.Columns.Add("movEntry3", typeof(string));
            result.Columns.Add("movExit3", typeof(string));
            result.Columns.Add("movEntry4", typeof(string));
            result.Columns.Add("movExit4", typeof(string));
            result.Columns.Add("movEntry5", typeof(string));
            result.Columns.Add("movExit5", typeof(string));
            result.Columns.Add("efectiveHours", typeof(string));
            result.Columns.Add("extraInfo", typeof(string));

            selectedEmployees = new DataTable();
            selectedEmployees.Columns.Add("idEmployee", typeof(string));
            selectedEmployees.Columns.Add("number", typeof(Int32));
            selectedEmployees.Columns.Add("name", typeof(string));
            selectedEmployees.Columns.Add("depName", typeof(string));

            try
            {
                foreach (Guid idEmployee in selectedIdSchedules)
                {
                    string idEmpl = idEmployee.ToString();

                    DateTime dateStart = searchStart;
                    DateTime dateEnd = searchStop;

                    // One query per employee covers the whole interval. An employee with no
                    // punches gets neither a summary line nor day rows, even when AllDaysInReports
                    // is on.
                    DataTable dtAllMovements = pLogic.DbMethods.GetLastEmployeeMovimentsWorkCodeFrominterval(idEmpl, searchStart, searchStop);
                    if (dtAllMovements != null && dtAllMovements.Rows.Count > 0)
                    {
                        // Employee details come from the first punch row. selectedEmployees stores
                        // its idEmployees column, while result rows use the requested id.
                        string idEmployees = dtAllMovements.Rows[0]["idEmployees"].ToString();
                        int number = Convert.ToInt32(dtAllMovements.Rows[0]["number"]);
                        string name = dtAllMovements.Rows[0]["name"].ToString();
                        string dep = dtAllMovements.Rows[0]["depName"].ToString();

                        selectedEmployees.Rows.Add(idEmployees, number, name, dep);

                        // Days are stepped from searchStart in 24-hour windows while the window
                        // start is before searchStop. A time of day on searchStart therefore
                        // shifts every window by that amount.
                        while (dateStart < dateEnd)
                        {
                            // The start bound is inclusive and the end bound exclusive, so every
                            // punch falls into exactly one day.
                            DataRow[] dtMovements = dtAllMovements.Select(string.Format("date >= '{0}' AND date < '{1}' ", Utils.DateTimeToString(dateStart), Utils.DateTimeToString(dateStart.AddDays(1))));

                            // The AllDaysInReports row applies only to days with no punches at
                            // all. A day whose punches are all of other movement types produces no
                            // row.
                            if (dtMovements.Length > 0)
                            {
                                // The group key is the workCode text. A null code becomes the
                                // empty string, which the next-day lookup matches through ISNULL.
                                Dictionary<string, List<MovementObject>> dict = new Dictionary<string, List<MovementObject>>();

                                for (int i = 0; i < dtMovements.Length; i++)
                                {
                                    string movementType = dtMovements[i]["movimentType"].ToString();
                                    DateTime d = Convert.ToDateTime(dtMovements[i]["date"]);
                                    string auxworkCode = dtMovements[i]["workCode"].ToString();

                                    if (!dict.ContainsKey(auxworkCode))
                                    {
                                        dict.Add(auxworkCode, new List<MovementObject>());
                                    }

                                    dict[auxworkCode].Add(new MovementObject() { id = dtMovements[i]["idMoviments"].ToString(), date = d, movementType = movementType });
                                }

                                foreach (string wCode in dict.Keys)
                                {
                                    TimeSpan auxTS = new TimeSpan(0, 0, 0);
                                    DateTime mov1 = new DateTime(2000, 1, 1);
                                    DateTime mov2 = new DateTime(2000, 1, 1);
                                    DateTime mov3 = new DateTime(2000, 1, 1);
                                    DateTime mov4 = new DateTime(2000, 1, 1);
                                    DateTime mov5 = new DateTime(2000, 1, 1);
                                    DateTime mov6 = new DateTime(2000, 1, 1);
                                    DateTime mov7 = new DateTime(2000, 1, 1);
                                    DateTime mov8 = new DateTime(2000, 1, 1);
                                    DateTime mov9 = new DateTime(2000, 1, 1);
                                    DateTime mov10 = new DateTime(2000, 1, 1);

                                    string movm1 = "";
                                    string movm2 = "";
                                    string movm3 = "";
                                    string movm4 = ""; 
                                    string movm5 = "";
                                    string movm6 = ""; 
                                    string movm7 = ""; 
                                    string movm8 = "";
                                    string movm9 = ""; 
                                    string movm10 = "";

                                    int movementsCounter = 0;

                                    // movementsCounter holds the number of the last slot filled,
                                    // with 0 meaning none. Each punch is placed by its type alone,
                                    // in the order Select returned them. Types other than the four
                                    // listed are skipped but still removed from the table.
                                    for (int i = 0; i < dict[wCode].Count; i++)
                                    {
                                        DateTime date = dict[wCode][i].date;

                                        string movementType = dict[wCode][i].movementType;

                                        // These two type ids fill the odd slots. An entry after an
                                        // entry (counter 1) or after an exit (counter 2) both go
                                        // to the next odd slot, so a repeated entry leaves the
                                        // exit between them empty. At counter 9 or 10 an entry is
                                        // dropped.
                                        if (movementType == "84d060d0-e5a8-45f9-b867-5f3553d9418c" || movementType == "9143b070-d77b-4109-9998-0f3fa0d3e3f6")
                                        {
                                            switch (movementsCounter)
                                            {
                                                case 0:
                                                    mov1 = date;
                                                    movm1 = date.ToString("HH:mm");
                                                    movementsCounter = 1;
                                                    break;
                                                case 1:
                                                case 2:
                                                    mov3 = date;
                                                    movm3 = date.ToString("HH:mm");
                                                    movementsCounter = 3;
                                                    break;
                                                case 3:
                                                case 4:
                                                    mov5 = date;
                                                    movm5 = date.ToString("HH:mm");
                                                    movementsCounter = 5;
                                                    break;
                                                case 5:
                                                case 6:
                                                    mov7 = date;
                                                    movm7 = date.ToString("HH:mm");
                                                    movementsCounter = 7;
                                                    break;
                                                case 7:
                                                case 8:
                                                    mov9 = date;
                                                    movm9 = date.ToString("HH:mm");
                                                    movementsCounter = 9;
                                                    break;
                                            }
                                            
                                        }

                                        // These two ids fill the even slots, also skipping
                                        // forward: from counter 0 or 1 to slot 2, from 2 or 3 to
                                        // slot 4, and so on. At counter 10 an exit is dropped.
                                        // Example: entry 08:00, exit 12:00, exit 12:05 fills slots
                                        // 1, 2 and 4, leaving slot 3 empty.
                                        if (movementType == "414bd01e-d4f4-4873-a2f2-30b748b36440" || movementType == "85c61383-cda8-4aed-a743-0a4c2c2eb03b")
                                        {
                                            switch (movementsCounter)
                                            {
                                                case 0:
                                                case 1:
                                                    mov2 = date;
                                                    movm2 = date.ToString("HH:mm");
                                                    movementsCounter = 2;
                                                    break;
                                                case 2:
                                                case 3:
                                                    mov4 = date;
                                                    movm4 = date.ToString("HH:mm");
                                                    movementsCounter = 4;
                                                    break;
                                                case 4:
                                                case 5:
                                                    mov6 = date;
                                                    movm6 = date.ToString("HH:mm");
                                                    movementsCounter = 6;
                                                    break;
                                                case 6:
                                                case 7:
                                                    mov8 = date;
                                                    movm8 = date.ToString("HH:mm");
                                                    movementsCounter = 8;
                                                    break;
                                                case 8:
                                                case 9:
                                                    mov10 = date;
                                                    movm10 = date.ToString("HH:mm");
                                                    movementsCounter = 10;
                                                    break;
                                            }
                                        }

                                        // The punch is deleted from dtAllMovements once placed or
                                        // skipped, so later Select calls on that table no longer
                                        // see it.
                                        var delR = dtAllMovements.Select("idMoviments = '" + dict[wCode][i].id + "'");
                                        if(delR.Length> 0)
                                        {
                                            dtAllMovements.Rows.Remove(delR[0]);
                                        }

                                    }

                                    // An odd counter means the last filled slot is an entry with
                                    // no exit after it. The lookup covers the next 24-hour window
                                    // for the same work code, with single quotes doubled for the
                                    // filter literal and null codes compared as empty.
                                    if(movementsCounter == 1 || movementsCounter == 3 || movementsCounter == 5 || movementsCounter == 7 || movementsCounter == 9)
                                    {
                                        //Possivel trabalho noturno ...
                                        DataRow[] dtMovements2 = dtAllMovements.Select(string.Format("date >= '{0}' AND date < '{1}' AND ISNULL(workCode, '') = '{2}' ", Utils.DateTimeToString(dateStart.AddDays(1)), Utils.DateTimeToString(dateStart.AddDays(2)), wCode.Replace("'", "''")));
                                        // Only the first row the next-day filter returns is
                                        // considered, and only if it has an exit type. Otherwise
                                        // the entry stays open and its pair adds nothing.
                                        if(dtMovements2.Length > 0)
                                        {
                                            // The borrowed exit goes to the slot after the open
                                            // entry, with "*" appended to the shown time. Example:
                                            // entry 22:00 and next-day exit 06:00 show "06:00*"
                                            // and give a worked time of 08:00:00.
                                            if(dtMovements2[0]["movimentType"].ToString() == "414bd01e-d4f4-4873-a2f2-30b748b36440" || dtMovements2[0]["movimentType"].ToString() == "85c61383-cda8-4aed-a743-0a4c2c2eb03b")
                                            {
                                                DateTime date = Convert.ToDateTime(dtMovements2[0]["date"]);
                                                switch (movementsCounter)
                                                {
                                                    case 0:
                                                    case 1:
                                                        mov2 = date;
                                                        movm2 = date.ToString("HH:mm") +"*";
                                                        movementsCounter = 2;
                                                        break;
                                                    case 2:
                                                    case 3:
                                                        mov4 = date;
                                                        movm4 = date.ToString("HH:mm") + "*";
                                                        movementsCounter = 4;
                                                        break;
                                                    case 4:
                                                    case 5:
                                                        mov6 = date;
                                                        movm6 = date.ToString("HH:mm") + "*";
                                                        movementsCounter = 6;
                                                        break;
                                                    case 6:
                                                    case 7:
                                                        mov8 = date;
                                                        movm8 = date.ToString("HH:mm") + "*";
                                                        movementsCounter = 8;
                                                        break;
                                                    case 8:
                                                    case 9:
                                                        mov10 = date;
                                                        movm10 = date.ToString("HH:mm") + "*";
                                                        movementsCounter = 10;
                                                        break;
                                                }
                                                // Removing the borrowed exit keeps the next day from
                                                // counting it again, because that day's Select runs
                                                // after this removal.
                                                dtAllMovements.Rows.Remove(dtMovements2[0]);
                                            }
                                        }
                                    }

                                    // A row is written for this code only if at least one entry or
                                    // exit slot was filled.
                                    if (movementsCounter > 0)
                                    {
                                        TimeSpan ts;
                                        ts = new TimeSpan();
                                        // Each pair counts only when both of its slots were
                                        // filled. A slot still holding its year-2000 initial value
                                        // is treated as empty, so an unmatched entry or exit adds
                                        // nothing.
                                        if (movementsCounter >= 2 && mov1.Year != 2000 && mov2.Year != 2000)
                                        {
                                            ts = ts + (mov2 - mov1);
                                        }

                                        if (movementsCounter >= 4 && mov3.Year != 2000 && mov4.Year != 2000)
                                        {
                                            ts = ts + (mov4 - mov3);
                                        }

                                        if (movementsCounter >= 6 && mov5.Year != 2000 && mov6.Year != 2000)
                                        {
                                            ts = ts + (mov6 - mov5);
                                        }

                                        if (movementsCounter >= 8 && mov7.Year != 2000 && mov8.Year != 2000)
                                        {
                                            ts = ts + (mov8 - mov7);
                                        }

                                        if (movementsCounter >= 10 && mov9.Year != 2000 && mov10.Year != 2000)
                                        {
                                            ts = ts + (mov10 - mov9);
                                        }

                                        // Columns are filled by position: movm1 to movm10 go to
                                        // movEntry1 through movExit5. efectiveHours gets the total
                                        // as hh:mm:ss, which shows only the hours component, and
                                        // extraInfo gets the raw work code with no task-name
                                        // lookup.
                                        result.Rows.Add(idEmpl, number, name, dep, Utils.DateTimeToStringToShowToUser(dateStart), Utils.GetWeekDayName(dateStart), movm1, movm2, movm3,
                                            movm4, movm5, movm6, movm7, movm8, movm9, movm10, ts.ToString("hh\\:mm\\:ss") , wCode);
                                    }
                                    
                                }
                            }
                            else if(pLogic.Parameters.ParametersDto.AllDaysInReports)
                            {
                                // Row for a day with no punches: employee and date filled, every
                                // slot empty, time "00:00" and no code.
                                result.Rows.Add(idEmpl, number, name, dep, Utils.DateTimeToStringToShowToUser(dateStart), Utils.GetWeekDayName(dateStart), "", "", "", "", "", "", "", "", "", "", "00:00", "");
                            }
                            // Advancing after both branches makes the loop end once dateStart
                            // reaches searchStop.
                            dateStart = dateStart.AddDays(1);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs the exception and falls through to return whatever result holds, which the
                // caller also sees through the ref parameter.
                Shared.Log.Error("",ex);
            }

            return result;
        }
    }
}
