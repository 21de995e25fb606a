/*
 * Builds a per-employee, per-day summary of clock movements over a date range, with expected
 * hours, attendance time and task time for each day. One database call fetches the movements for
 * every listed employee, and each day's rows are then picked out of that table in memory. For each
 * employee found and each calendar day, the employee's schedule can move the day boundary. The
 * movements inside that window are paired into intervals and split into attendance and task
 * totals. The totals are then rounded and formatted as text columns.
 */
using System;
using System.Data;
using time.track.logic;
using static time.track.utils.Shared;

namespace Reporting
{
    public class logicReportTaskManagementDayResume
    {
        /// <summary>
        /// The result parameter is replaced by a new table and also returned, so the caller's ref
        /// variable and the return value point to the same table. idEmployees is a comma-separated
        /// list that may contain quotes and spaces.
        /// </summary>
        public static DataTable ConsultData(Logic pLogic, string idEmployees, DateTime searchStart, DateTime searchStop, ref DataTable result)
        {
            result = new DataTable();

            result.Columns.Add("idEmployees", typeof(String));
            result.Columns.Add("number", typeof(Int32));
            result.Columns.Add("name", typeof(String));
            result.Columns.Add("date", typeof(String));            
            result.Columns.Add("moviments", typeof(String));       
            result.Columns.Add("expectedHours", typeof(String));          
            result.Columns.Add("timeHours", typeof(String));
            result.Columns.Add("taskHours", typeof(String));          

            try
            {
                // The raw list, with quotes still in it, goes to the database call. It is cleaned
                // only afterwards for the per-employee loop.
                DataTable data = pLogic.DbMethods.GetEmployeeAllMovimentsByListIdEmployeesAndInterval(idEmployees, searchStart, searchStop);

                // For example, "'12', '15'" becomes "12,15" and splits into "12" and "15".
                idEmployees = idEmployees.Replace("'", "").Replace(" ", "");
                string[] array = idEmployees.Split(',');

                foreach (String idEmployee in array)
                {
                    // An id with no employee record produces no rows at all.
                    DataTable employee = pLogic.DbMethods.getEmployee(idEmployee, false);
                    if (employee != null && employee.Rows.Count > 0)
                    {
                        int number = Convert.ToInt32(employee.Rows[0]["number"]);
                        string name = employee.Rows[0]["name"].ToString();

                        // The stop date is exclusive. A start at midnight and a stop at midnight
                        // three days later yields three rows per employee.
                        for (DateTime dt = searchStart; dt < searchStop; dt = dt.AddDays(1))
                        {
                            // Without a schedule these stay zero, so expectedHours shows "00:00".
                            TimeSpan minWorkHours = new TimeSpan();
                            TimeSpan effectiveHours = new TimeSpan();
                            TimeSpan totalTaskHours = new TimeSpan();

                            string moviments = "";
                          
                            //Tentar verificar se existe um horário associado
                            DateTime hourToChangeDay = new DateTime(dt.Year, dt.Month, dt.Day, 0, 0, 0);
                            bool startPreviousDay = false;
                            DataTable dtEmployeeSchedule;
                            bool isExemptionSchedule;

                            if (pLogic.Core.HasEmployeeSchedule(idEmployee, dt, out dtEmployeeSchedule, out isExemptionSchedule, out bool isHolidayExemption))
                            {
                                // minWorkHours is stored as a date-time value, and only its time
                                // of day is kept as the expected duration.
                                minWorkHours = TimeSpan.Parse(Convert.ToDateTime(dtEmployeeSchedule.Rows[0]["minWorkHours"]).ToString("HH:mm:ss"));

                                // If the value fails to convert, the midnight default set above
                                // stays in effect.
                                try { hourToChangeDay = Convert.ToDateTime(dtEmployeeSchedule.Rows[0]["hourToChangeDay"]); }
                                catch (Exception exc)
                                {
                                    Log.Error("Error: hourToChangeDay not defined. Use default (00:00)", exc);
                                };

                                try
                                {
                                    startPreviousDay = Convert.ToBoolean(dtEmployeeSchedule.Rows[0]["startPreviousDay"]);
                                }
                                catch (Exception exc)
                                { 
                                    startPreviousDay = false;
                                    Log.Error("Error: startPreviousDay not defined. Use default false", exc);
                                }
                            }

                            // The window starts at the boundary hour on the day being reported.
                            // With a boundary of 06:30 the day runs from 06:30 to 06:30 the next
                            // day. With startPreviousDay set, it runs from 06:30 the previous day
                            // to 06:30 on dt.
                            DateTime dayStart = dt.Date.AddHours(hourToChangeDay.Hour).AddMinutes(hourToChangeDay.Minute);
                            if (startPreviousDay)
                            {
                                dayStart = dayStart.AddDays(-1);
                            }

                            DateTime dayStop = dayStart.AddDays(1);

                            // The start bound is inclusive and dayStop, the next day's start, is
                            // exclusive, so every movement falls into exactly one day.
                            DataRow[] foundRows = data.Select(string.Format("idEmployees = '{0}' AND date >= '{1}' AND date < '{2}'", idEmployee, Utils.DateTimeToString(dayStart), Utils.DateTimeToString(dayStop)));
                            if (foundRows.Length > 0)
                            {
                                DateTime firstMovimentTime = new DateTime();
                                bool hasFirstMovimentOpen = false;

                                DateTime firstTaskMovimentTime = new DateTime();
                                bool hasFirstTaskMovimentOpen = false;

                                // Consecutive movements of each kind are paired in the order
                                // Select returns them. Attendance and task movements keep separate
                                // open/closed states, so they can interleave.
                                foreach (DataRow row in foundRows)
                                {
                                    DateTime date = SharedUtils.GetDateTime(row["date"], pLogic.Parameters.ParametersDto.IgnoreSecondsOfMovements);
                                    String workCode = row["workCode"].ToString();

                                    if (moviments != "")
                                    {
                                        moviments += " | ";
                                    }

                                    // The text builds up as, for example, "08:00:00(A) |
                                    // 12:00:00(A)", with (A) marking attendance and (T) marking
                                    // tasks.
                                    moviments += date.ToString("HH:mm:ss");
                                    if (!SharedUtils.IsWorkCodeMovement(workCode))
                                    {
                                        //Registo de PONTO
                                        moviments += "(A)";

                                        //Contagem de tempo efetivo
                                        if (hasFirstMovimentOpen)
                                        {
                                            // A movement at 12:00 that closes one opened at 08:00
                                            // adds 4 hours. With an odd count, the last movement
                                            // stays open.
                                            effectiveHours += (date - firstMovimentTime); //adicionar este intervalo de tempo
                                            hasFirstMovimentOpen = false;
                                        }
                                        else
                                        {
                                            firstMovimentTime = date;
                                            hasFirstMovimentOpen = true;
                                        }
                                    }
                                    else
                                    {
                                        moviments += "(T)";

                                        //Conta tempo registado em tarefas
                                        if (hasFirstTaskMovimentOpen)
                                        {
                                            totalTaskHours += (date - firstTaskMovimentTime); //adicionar este intervalo de tempo à variável para soma
                                            hasFirstTaskMovimentOpen = false;
                                        }
                                        else
                                        {
                                            firstTaskMovimentTime = date;
                                            hasFirstTaskMovimentOpen = true;
                                        }
                                    }
                                }

                                // Only for the current calendar date is an unpaired movement
                                // closed at the present time. On past days an unmatched final
                                // movement adds nothing.
                                if (dt.Date == DateTime.Now.Date)
                                {
                                    //Caso seja o dia de hoje fazer conta considerando o tempo atual
                                    if (hasFirstMovimentOpen)
                                    {
                                        effectiveHours += (DateTime.Now - firstMovimentTime);
                                    }

                                    if (hasFirstTaskMovimentOpen)
                                    {
                                        totalTaskHours += (DateTime.Now - firstTaskMovimentTime);
                                    }
                                }
                            }

                            // Rounding is applied to the totals rather than to each interval,
                            // following rules held by Utils and the logic parameters.
                            effectiveHours = Utils.RoundEffectiveHours(pLogic, effectiveHours);
                            totalTaskHours = Utils.RoundTaskTime(pLogic, totalTaskHours);

                            // TimeSpan.ToString gives "hh:mm:ss", and the first five characters
                            // keep hours and minutes, so "07:30:00" becomes "07:30".
                            result.Rows.Add(new object[] { idEmployee, number, name, dt.ToString("yyyy-MM-dd"), moviments, minWorkHours.ToString().Substring(0, 5), effectiveHours.ToString().Substring(0, 5), totalTaskHours.ToString().Substring(0, 5) });
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // Any exception stops all further processing. Rows added before the failure remain
                // in the returned table.
                Log.Error("", exc);
            }
            return result;
        }
    }
}
