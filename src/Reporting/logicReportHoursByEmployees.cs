/*
 * Builds a report with one row per employee, per day and per work code, showing punch times and
 * worked time. For each selected employee it reads the work-resume days and fetches each day's
 * punches. It drops work codes "0" to "10", groups the rest by code, pairs consecutive punches
 * into intervals and sums them. A break deduction may apply when the day has exactly two
 * qualifying punches. The total is then rounded and written, with the task name shown in place of
 * the code when one is found. A second table gets one line for each employee that has any
 * work-resume rows, and both tables are rebuilt on every call.
 */
using DataLayer;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using time.track.utils;
using time.track.logic;
using Shared = time.track.utils.Shared;

namespace Reporting
{
    public class logicReportHoursByEmployees
    {
        /// <summary>
        /// Ids are parsed before the try, so a value that is not a GUID throws to the caller with
        /// both ref tables untouched. Any later exception is logged and the partly filled result is
        /// returned. Because the catch sits outside the employee loop, the remaining employees are
        /// then not processed.
        /// </summary>
        public static DataTable ConsultData(Logic pLogic, ArrayList selectedIdEmployees, DateTime searchStart, DateTime searchStop, ref DataTable result, ref DataTable selectedEmployees)
        {
            List<Guid> selectedIdSchedules = selectedIdEmployees.Cast<object>().Select(x => Guid.Parse(x.ToString())).ToList();

            // Rows are added by position, so this column order must match Rows.Add below. The ten
            // punch strings fill movEntry1, movExit1 and so on up to movExit5, efectiveHours gets
            // the summed time and extraInfo the task name or code.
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

            // Holds one line per employee. rhEmployeeNumber is a fifth column here but is absent
            // from result.
            selectedEmployees = new DataTable();
            selectedEmployees.Columns.Add("idEmployee", typeof(string));
            selectedEmployees.Columns.Add("number", typeof(Int32));
            selectedEmployees.Columns.Add("name", typeof(string));
            selectedEmployees.Columns.Add("depName", typeof(string));
            selectedEmployees.Columns.Add("rhEmployeeNumber", typeof(string));
            

            try
            {
                foreach (Guid idEmployee in selectedIdSchedules)
                {
                    string idEmpl = idEmployee.ToString();
                    // Each returned row is handled as one day. Its date, startOfDay and endOfDay
                    // drive the punch lookup, and its employee columns and break settings are read
                    // below.
                    var dt = pLogic.DbMethods.GetWorkResume(searchStart, searchStop, idEmpl, "", false, false, false, false, false, false);
                    int number = 0;
                    string name = string.Empty;
                    string dep = string.Empty;
                    string company = string.Empty;
                    string employeeNumberRH = string.Empty;
                    if (dt != null)
                    {
                        for (int j = 0; j < dt.Rows.Count; j++)
                        {
                            // Employee fields are overwritten on every day row, so the summary
                            // line added after the loop carries the last row's values. A DBNull
                            // number throws here and ends the whole report through the outer
                            // catch.
                            number = Convert.ToInt32(dt.Rows[j]["number"]);
                            name = dt.Rows[j]["emplName"].ToString();
                            dep = dt.Rows[j]["depName"].ToString();
                            employeeNumberRH = dt.Rows[j]["rhEmployeeNumber"].ToString();

                            DateTime date = Convert.ToDateTime(dt.Rows[j]["date"]);
                            string weekDayName = Utils.GetWeekDayName(date);
                            string mov1 = string.Empty;
                            string mov2 = string.Empty;
                            string mov3 = string.Empty;
                            string mov4 = string.Empty;
                            string mov5 = string.Empty;
                            string mov6 = string.Empty;
                            string mov7 = string.Empty;
                            string mov8 = string.Empty;
                            string mov9 = string.Empty;
                            string mov10 = string.Empty;
                            string extraInfo = Utils.DateTimeToStringOnlyHourAbbreviated(new DateTime(1999, 1, 1, 0, 0, 0));
                            string workCode = "";

                            DateTime startOfDay = Convert.ToDateTime(dt.Rows[j]["startOfDay"]);
                            DateTime endOfDay = Convert.ToDateTime(dt.Rows[j]["endOfDay"]);
                            // Punches are fetched per day between that row's startOfDay and
                            // endOfDay, not by calendar date.
                            DataTable dtMovements = pLogic.DbMethods.GetLastEmployeeMovimentsFrominterval(idEmpl, startOfDay, endOfDay, true);
                            int movements = 0;

                            Dictionary<string, List<DateTime>> dict = new Dictionary<string, List<DateTime>>();

                            if (dtMovements != null)
                            {
                                
                                // Excludes the eleven codes "0" through "10". Every other code,
                                // whatever its text, is kept and reported as its own line.
                                var res = dtMovements.Select("workcode <> '0' AND workcode <> '1' AND workcode <> '2' AND workcode <> '3' AND workcode <> '4' AND workcode <> '5' AND workcode <> '6' AND workcode <> '7' AND workcode <> '8' AND workcode <> '9' AND workcode <> '10'");

                                // This counts qualifying punches across all codes of the day. The
                                // break rule below tests this total, not a per-code count.
                                movements = res.Length;

                                for (int i = 0; i < res.Length; i++)
                                {
                                    string movementType = res[i]["movimentType"].ToString();
                                    // Dates pass through SharedUtils.GetDateTime with the
                                    // IgnoreSecondsOfMovements setting, and the interval
                                    // arithmetic below uses whatever that returns.
                                    DateTime d = SharedUtils.GetDateTime(res[i]["date"], pLogic.Parameters.ParametersDto.IgnoreSecondsOfMovements);
                                    string wCode = res[i]["workCode"].ToString();

                                    // Punches are grouped by work code in the order Select
                                    // returned them. The pairing below takes them two by two in
                                    // that order and never looks at movementType.
                                    if(!dict.ContainsKey(wCode))
                                    {
                                        dict.Add(wCode, new List<DateTime>());
                                    }

                                    dict[wCode].Add(d);
                                }
                            }

                            // Each code found on the day becomes one result row with its own ten
                            // punch slots and total.
                            foreach(string wCode in dict.Keys)
                            {
                                TimeSpan auxTs = new TimeSpan(0, 0, 0);
                                bool isEntry = false;
                                mov1 = string.Empty;
                                mov2 = string.Empty;
                                mov3 = string.Empty;
                                mov4 = string.Empty;
                                mov5 = string.Empty;
                                mov6 = string.Empty;
                                mov7 = string.Empty;
                                mov8 = string.Empty;
                                mov9 = string.Empty;
                                mov10 = string.Empty;

                                // Punches are paired as (0,1), (2,3) and so on. isEntry is true at
                                // every odd index, where the gap from the previous punch is added.
                                // Example: 08:00, 12:00, 13:00, 17:30 gives 4:00 + 4:30 = 8:30. An
                                // odd count leaves the last punch unpaired and uncounted. Punches
                                // past the tenth are still summed but have no slot.
                                for (int i = 0; i < dict[wCode].Count; i++)
                                {
                                    if(isEntry)
                                    {
                                        auxTs = auxTs.Add(dict[wCode][i] - dict[wCode][i - 1]);
                                    }

                                    isEntry = !isEntry;

                                    switch (i)
                                    {
                                        case 0:
                                            mov1 = Utils.DateTimeToStringOnlyHourAbbreviated(dict[wCode][i]);
                                            break;
                                        case 1:
                                            mov2 = Utils.DateTimeToStringOnlyHourAbbreviated(dict[wCode][i]);
                                            break;
                                        case 2:
                                            mov3 = Utils.DateTimeToStringOnlyHourAbbreviated(dict[wCode][i]);
                                            break;
                                        case 3:
                                            mov4 = Utils.DateTimeToStringOnlyHourAbbreviated(dict[wCode][i]);
                                            break;
                                        case 4:
                                            mov5 = Utils.DateTimeToStringOnlyHourAbbreviated(dict[wCode][i]);
                                            break;
                                        case 5:
                                            mov6 = Utils.DateTimeToStringOnlyHourAbbreviated(dict[wCode][i]);
                                            break;
                                        case 6:
                                            mov7 = Utils.DateTimeToStringOnlyHourAbbreviated(dict[wCode][i]);
                                            break;
                                        case 7:
                                            mov8 = Utils.DateTimeToStringOnlyHourAbbreviated(dict[wCode][i]);
                                            break;
                                        case 8:
                                            mov9 = Utils.DateTimeToStringOnlyHourAbbreviated(dict[wCode][i]);
                                            break;
                                        case 9:
                                            mov10 = Utils.DateTimeToStringOnlyHourAbbreviated(dict[wCode][i]);
                                            break;
                                    }
                                }

                                try
                                {
                                    // Applies only when the day has exactly two qualifying punches
                                    // in total. Reading the lunch flags may throw when a flag is
                                    // null; that is logged and treated as false.
                                    if (movements == 2)
                                    {
                                        bool removeLunchHour = false;
                                        bool removeLunchHourWithoutMoviments = false;

                                        try
                                        {
                                            removeLunchHour = Convert.ToBoolean(dt.Rows[j]["removeLunchHour"]);
                                        }
                                        catch(Exception argEx)
                                        {
                                            removeLunchHour = false;
                                            Shared.Log.Error("removeLunchHour not defined for employee (id):  " + idEmployee, argEx);
                                        }


                                        try
                                        {
                                            removeLunchHourWithoutMoviments = Convert.ToBoolean(dt.Rows[j]["removeLunchHourWithoutMoviments"]);
                                        }
                                        catch (Exception argEx)
                                        {
                                            removeLunchHourWithoutMoviments = false;
                                            Shared.Log.Error("removeLunchHourWithoutMoviments not defined for employee (id):  " + idEmployee, argEx);
                                        }

                                        // The deduction applies when either flag is set and the
                                        // day's schedule id differs from this fixed id.
                                        string idSchedule = dt.Rows[j]["idSchedule"].ToString();
                                        
                                        if ((removeLunchHour || removeLunchHourWithoutMoviments) && idSchedule != "0c4ee874-5dfc-4f9d-8b8f-be71e65fb8af")
                                        {
                                            // The break shortfall (expected break minus recorded
                                            // break) is subtracted from the worked time, floored
                                            // at zero. Example: expected 01:00 and recorded 00:15
                                            // take 00:45 off, so 08:30 becomes 07:45. A worked
                                            // time of 00:30 would become 00:00.
                                            DateTime d1 = Convert.ToDateTime(dt.Rows[j]["expectedBreakHours"]);
                                            DateTime d2 = Convert.ToDateTime(dt.Rows[j]["breakHours"]);
                                            if(d1 > d2)
                                            {
                                                auxTs = auxTs > (d1 - d2) ? auxTs.Subtract(d1 - d2) : TimeSpan.Zero;
                                            }

                                            
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Any other failure in this block, such as a missing schedule
                                    // or break column or an unconvertible date, is logged. The
                                    // worked time is then kept without deduction.
                                    Shared.Log.Error("", ex);
                                }

                                // Rounding happens after the deduction. The hh:mm format shows
                                // only the hours component, so the days part of a total of 24
                                // hours or more is not shown.
                                auxTs = Utils.RoundTaskTime(pLogic, auxTs);
                                string auxTime = auxTs.ToString("hh\\:mm");
                                
                                string taskCode = wCode;
                                // The code is looked up for each row. When a match exists, its
                                // name column replaces the code in extraInfo; otherwise the raw
                                // code is shown.
                                var taskMan = pLogic.DbMethods.getTaskManagementByCode(wCode);
                                if(taskMan != null && taskMan.Rows.Count > 0)
                                {
                                    taskCode = taskMan.Rows[0]["name"].ToString();
                                }

                                result.Rows.Add(idEmpl, number, name, dep, Utils.DateTimeToStringToShowToUser(date), weekDayName, mov1, mov2, mov3, mov4,
                                       mov5, mov6, mov7, mov8, mov9, mov10, auxTime, taskCode);
                                 
                            }

                        }

                        // An employee is listed here whenever GetWorkResume returned at least one
                        // row, even if none of those days had qualifying punches.
                        if(dt.Rows.Count > 0)
                        {
                            selectedEmployees.Rows.Add(idEmpl, number, name, dep, employeeNumberRH);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Shared.Log.Error("", ex);
            }

            return result;
        }

    }
}
