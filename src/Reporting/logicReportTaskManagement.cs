/*
 * Builds the task-management report. For each selected task the database finds, it lists the task
 * in the second table and reads its employee or machine movements over the period. It then adds
 * one result row per start day, with the summed time both as text and as whole minutes. A task
 * that is not found is left out of both tables; a task without movements appears only in the task
 * list.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using time.track.logic;

namespace Reporting
{
    public class logicReportTaskManagement
    {
        /// <summary>
        /// One row per task and day with the time its registrations span (end less start; an open
        /// registration counts nothing); the second table lists the tasks.
        /// </summary>
        public static DataTable ConsultData(Logic pLogic, ArrayList selectedIdTasks, DateTime searchStart, DateTime searchStop, ref DataTable result, ref DataTable selectedTasks)
        {
            result = new DataTable();
            result.Columns.Add("idTaskManagement", typeof(string));
            result.Columns.Add("code", typeof(string));
            result.Columns.Add("name", typeof(string));
            result.Columns.Add("date", typeof(string));
            result.Columns.Add("efectiveHours", typeof(string));
            result.Columns.Add("efectiveMinutes", typeof(string));
            selectedTasks = new DataTable();
            selectedTasks.Columns.Add("idTaskManagement", typeof(string));
            selectedTasks.Columns.Add("code", typeof(string));
            selectedTasks.Columns.Add("name", typeof(string));

            foreach (object id in selectedIdTasks)
            {
                string idTask = id.ToString();
                DataTable task = pLogic.DbMethods.getTaskManagementById(idTask);
                if (task == null || task.Rows.Count == 0)
                {
                    continue;
                }
                string code = task.Rows[0]["code"].ToString();
                string name = task.Rows[0]["name"].ToString();
                selectedTasks.Rows.Add(idTask, code, name);

                DataTable movements = pLogic.DbMethods.GetTaskManagementEmployeesOrMachinesMovements(string.Format("'{0}'", idTask), searchStart, searchStop);
                if (movements == null)
                {
                    continue;
                }
                // Movements are grouped by the calendar day of their start, so a movement that
                // crosses midnight counts wholly on its start day.
                foreach (var day in movements.AsEnumerable().GroupBy(m => Convert.ToDateTime(m["startDate"]).ToString("yyyy-MM-dd")))
                {
                    // A movement with an empty end adds zero ticks. For example, 08:00–10:30 and
                    // 14:00–15:00 on one day give 3 h 30 min, so efectiveMinutes is 210.
                    TimeSpan time = TimeSpan.FromTicks(day.Sum(m => m["endDate"].ToString() == "" ? 0 : (Convert.ToDateTime(m["endDate"]) - Convert.ToDateTime(m["startDate"])).Ticks));
                    result.Rows.Add(idTask, code, name, day.Key, logicReportGeneral.TotalText(time), ((int)time.TotalMinutes).ToString());
                }
            }
            return result;
        }
    }
}
