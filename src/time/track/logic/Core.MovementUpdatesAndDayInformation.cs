/*
 * Approves and reclassifies one stored clocking after its type changes, finds the time window of
 * an employee's working day, adds automatic start and close clockings around readings, and builds
 * a per-day summary of holidays, vacations, absences and scheduled employees. UpdateMovement reads
 * the stored row for the employee and date, writes the new type, may mark it unapproved when it
 * falls outside the schedule, may record an absence for the gap between the schedule and a
 * work-code clocking, and then decides between time and access classification.
 * GetMovimentsFromDate takes the day boundary from the schedule of that day, the day before, or
 * two days before on Sundays, and queries a 24-hour window. CheckMovementsParameters inserts
 * clockings one second before a reading to open attendance or close a forgotten task.
 * LoadDayInformation gathers per-user lists for a date unless a holiday applies, and most paths
 * log and swallow exceptions.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using time.track.logic.Dtos;
using System.Linq;
using static time.track.utils.Shared;
using System.Linq.Expressions;
using log4net.Appender;
using static SharedUtils;
using System.Security.Cryptography;
namespace time.track.logic
{
	public partial class Core
	{
		/// <summary>
		/// Returns "-1" when no stored movement matches the employee and date. Otherwise it returns
		/// the movement id even if a later step failed, because exceptions in the classification
		/// part are logged and swallowed.
		/// </summary>
		public string UpdateMovement(DateTime movementDate, string idEmployees, string movementType, ScheduleDto schedule, ReasonDto reasonDto)
		{
      DataTable dtMovement = _logic.DbMethods.GetMoviment(idEmployees, movementDate);
      if (dtMovement == null || dtMovement.Rows.Count == 0)
      {
        return "-1";
      }

      // Only the first matching row is used; any further rows for the same employee and date are
      // ignored here.
      var movementRow = dtMovement.Rows[0];
      var idMovement = movementRow["idMoviments"].ToString();
      var approvalLevel = movementRow["aprovmentLevel"].ToString();
      var workCode = movementRow["workCode"].ToString();
      var manualyClassified = SharedUtils.GetBool(movementRow["manualyClassified"], true);
      var isTimeMoviment = SharedUtils.GetBool(movementRow["isTimeMoviment"], true);
      var isAccessMoviment = SharedUtils.GetBool(movementRow["isAccessMoviment"], false);
      var insertType = movementRow["insertType"].ToString();
      var differentParameters = SharedUtils.GetBool(movementRow["differentParameters"], false);
      // The new type is saved before approval and classification run. The later steps use the
      // movementType argument, not a re-read of the row.
      _logic.DbMethods.updateMovimentType(idMovement, movementType);
      // Approval is checked only at approval level "0" and only for employees with a schedule. In
      // every other case the stored approved flag is left as it is.
      if (approvalLevel == "0" && schedule.EmployeeHasSchedule)
      {
        bool movementApproved = true;
        bool requiredApprovalMovementsOutsideSchedule = _logic.Parameters.ParametersDto.RequiredApprovalMovementsOutsideSchedule;
        // When the row sets differentParameters, an employee-level
        // "requiredApprovalMovementsOutsideSchedule" entry overrides the global parameter. With no
        // such entry, the global value stands.
        if (differentParameters)
        {
          DataTable dtEmpPar = _logic.DbMethods.GetEmployeesParameters(idEmployees);
          if (dtEmpPar != null)
          {
            DataRow masterParameterRow = dtEmpPar.AsEnumerable().FirstOrDefault(r => r.Field<string>("name") == "requiredApprovalMovementsOutsideSchedule");
            if (masterParameterRow != null)
            {
              requiredApprovalMovementsOutsideSchedule = SharedUtils.GetBool(masterParameterRow["value"], false);
            }
          }
        }
        // Employees with Isento set skip the check. The approved flag is written at the end of
        // this block, so a skipped check writes nothing.
        if (requiredApprovalMovementsOutsideSchedule && !schedule.Isento)
        {
          // A clocking outside the whole schedule window is unapproved. Example: with a window of
          // 08:00–18:30, a clocking at 07:45 sets false.
          if (movementDate < schedule.StartEntryHourDate || movementDate > schedule.StopExitHourDate)
          {
            movementApproved = false;
          }
          else if (movementType == "e1129b5a-e175-4e50-8a4c-01a4f89d5a53" || movementType == "0570cc01-35b1-4060-a64b-dc047fcb5276")
          {
            // For the two listed types inside the day window, the loop sets false for every break
            // that does not contain the clocking and sets this flag for any break that does. The
            // check below then restores true, so the net result is approved exactly when the
            // clocking lies in at least one break. Example: breaks 12:00–13:00 and 16:00–16:15
            // with a clocking at 12:30 ends as approved. With no breaks at all, the value stays
            // true.
            var existeDentroASaidaAlmoco = false;
            if (schedule.BreaksList.Count == 0)
            {
              // Breaks are loaded only when the list is empty and are stored back on the caller's
              // ScheduleDto, so later uses of the same schedule reuse them.
              schedule.BreaksList = GetScheduleBreaks(schedule);
            }
            foreach (var br in schedule.BreaksList)
            {
              if (movementDate < br.StartEntryHourDate || movementDate > br.StopExitHourDate)
              {
                movementApproved = false;
              }
              else
              {
                existeDentroASaidaAlmoco = true;
              }
            }
            if (existeDentroASaidaAlmoco && !movementApproved)
            {
              movementApproved = true;
            }
          }
          _logic.DbMethods.updateMovimentApproved(idMovement, movementApproved);
        }
      }

      // The absence step runs only for work-code movements, only when a reason is supplied, and
      // only for employees with a schedule.
      if (IsWorkCodeMovement(workCode) && reasonDto != null && schedule.EmployeeHasSchedule)
      {
        Guid idReason = reasonDto.IdReasons;
        List<Guid> idReasons;

        if (IsEntryMovement(movementType))
        {
          // Looks for non-work-code clockings from the start of the day up to one second before
          // this one, so the movement itself is not counted. If there are none and the clocking is
          // after the scheduled entry, the gap becomes a candidate absence. Example: entry 09:00,
          // clocking 09:40 gives an absence of 09:00–09:40.
          var dtTest = _logic.DbMethods.GetLastEmployeeMovimentsWithoutWorkCodeFrominterval(idEmployees, schedule.StartOfDay, movementDate.AddSeconds(-1),false);
          if (dtTest != null && dtTest.Rows.Count == 0 && movementDate > schedule.EntryHourDate)
          {
            var dt2 = _logic.DbMethods.GetEmployeeDatePeriodAbsencesWithInclude(idEmployees, schedule.EntryHourDate, movementDate);
            // The absence is written only if no absence overlaps the gap and
            // CheckReasonsContingent returns an empty string; any other text blocks it. The
            // idReasons output is not used afterwards.
            if ((dt2 == null || dt2.Rows.Count == 0) && CheckReasonsContingent(idEmployees, "", idReason.ToString(), schedule.EntryHourDate, movementDate, false, true, false) == "")
            {
              ProcessAbsencesToDB(Guid.Parse(idEmployees), schedule.EntryHourDate, movementDate, idReason, "", true, true, Guid.Empty, false, "", true, true, out idReasons);
            }
          }
        }
        else if (IsExitMovement(movementType))
        {
          // This mirrors the entry case. It requires no later non-work-code clocking up to the end
          // of the day and a clocking before the scheduled exit, and the absence then runs from
          // the clocking to the scheduled exit.
          var dtTest = _logic.DbMethods.GetLastEmployeeMovimentsWithoutWorkCodeFrominterval(idEmployees, movementDate.AddSeconds(1), schedule.EndOfDay, false);
          if (dtTest != null && dtTest.Rows.Count == 0 && movementDate < schedule.ExitHourDate)
          {
            var dt3 = _logic.DbMethods.GetEmployeeDatePeriodAbsencesWithInclude(idEmployees, movementDate, schedule.ExitHourDate);
            if (dt3 == null || dt3.Rows.Count == 0)
            {
              if ( CheckReasonsContingent(idEmployees, "", idReason.ToString(), movementDate, schedule.ExitHourDate, false, true, false) == "")
              {
                ProcessAbsencesToDB(Guid.Parse(idEmployees), movementDate, schedule.ExitHourDate, idReason, "", true, true, Guid.Empty, false, "", true, true, out idReasons);
              }
            }
          }
        }
      }

      try
      {
        // aux is the numeric argument passed to updateMovimentInsertType in the third branch. It
        // is 1 when the movement stays a time movement and 0 otherwise.
        int aux = 0;
        #region Access Moviment Classifications
        
        // The three branches are exclusive and apply only to movements that are not manually
        // classified and are flagged as both time and access. In this first branch, any work code
        // other than "0", "1", "" or "-1" reclassifies the movement to the fixed type id used
        // throughout this region.
        if (manualyClassified == false & isTimeMoviment == true && isAccessMoviment == true && _logic.Parameters.ParametersDto.AccessTimeMovimentWithWorkCode == true)
        {
          if (workCode != "0" && workCode != "1" && workCode != "" && workCode != "-1")
          {
            _logic.DbMethods.updateMovimentInsertType(idMovement, 0, false, true, "36fed3ea-aede-4fa4-b826-b2e647d372b4");
          }
        }
        else if (manualyClassified == false & isTimeMoviment == true && isAccessMoviment == true && _logic.Parameters.ParametersDto.TimeBetweenAccessMovs > 0)
        {
          Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "TimeBetweenAccessMovs has value:" + _logic.Parameters.ParametersDto.TimeBetweenAccessMovs.ToString());
          // Only exits are examined. The search window runs from one second after the clocking to
          // TimeBetweenAccessMovs minutes later. Example: 5 minutes and an exit at 17:00:00 give
          // 17:00:01–17:05:00.
          if (IsExitMovement(movementType))
          {
            var dt = _logic.DbMethods.GetLastEmployeeMovimentsFromintervalAll(idEmployees, movementDate.AddSeconds(1), movementDate.AddMinutes(_logic.Parameters.ParametersDto.TimeBetweenAccessMovs),true,movementDate);
            if (dt != null && dt.Rows.Count > 0)
            {
              // The flag turns true at the first row not manually classified. Only that row is
              // reclassified because of the break, and then the current movement is reclassified
              // as well. If every row is manual, nothing changes.
              bool allNotManual = false;
              Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "Employee has moviments in period of time access. Update moviments to access only");
              foreach(DataRow r in dt.Rows)
              {
                if (!Convert.ToBoolean(r["manualyClassified"]))
                {
                  Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "Movs are not manualyClassified");
                  allNotManual = true;
                  _logic.DbMethods.updateMovimentInsertType(r["idMoviments"].ToString(), 0, false, true, "36fed3ea-aede-4fa4-b826-b2e647d372b4");
                  break;
                }
              }
              if(allNotManual)
              {
                _logic.DbMethods.updateMovimentInsertType(idMovement, 0, false, true, "36fed3ea-aede-4fa4-b826-b2e647d372b4");
              }
              else
              {
                Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "There are no movs not manualy classified in DataTable interval");
              }
            }
            else
            {
              Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "Employee does not have moviments in the selected time, moviment will be time moviment");
            }
          }
          else
          {
            Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "Moviment is entry, don't check if is access mov");
          }
        }
        else if ((insertType == "1" || approvalLevel == "0") && manualyClassified == false && isTimeMoviment == true && isAccessMoviment == true)
        {
          try
          {
            // In the third branch, the movement stays a time movement only in three cases: it is
            // at or before the first non-work-code clocking of the schedule day, it is at or after
            // the last one, or the day has none. A movement in between becomes a non-time movement
            // with the fixed type. Example: with clockings at 08:00, 12:00 and 17:00, a movement
            // at 10:00 becomes non-time, while one at 07:50 stays a time movement.
            if (isTimeMoviment == true && isAccessMoviment == true)
            {
              isTimeMoviment = false;
              // The first row is read as the earliest clocking and the last row as the latest, so
              // the query result is relied on to be ordered by date.
              DataTable dtInterval = _logic.DbMethods.GetLastEmployeeMovimentsWithoutWorkCodeFrominterval(idEmployees, schedule.StartOfDay, schedule.EndOfDay, false);
              if (dtInterval.Rows.Count > 0)
              {
                DateTime dt1 = Convert.ToDateTime(dtInterval.Rows[0]["date"]);
                DateTime dt2 = Convert.ToDateTime(dtInterval.Rows[dtInterval.Rows.Count - 1]["date"]);
                if (movementDate <= dt1)
                {
                  isTimeMoviment = true;
                  aux = 1;
                  // A new earlier edge pushes the old first clocking inward, so that one is
                  // reclassified if its insertType is "1". The dt1 != dt2 check leaves a
                  // single-clocking day alone. The movementDate != dt1 check leaves alone a row at
                  // the same instant, which may be this movement.
                  if (dtInterval.Rows[0]["insertType"].ToString() == "1" && dt1 != dt2 && movementDate != dt1)
                  {
                    _logic.DbMethods.updateMovimentInsertType(dtInterval.Rows[0]["idMoviments"].ToString(), 0, false, true, "36fed3ea-aede-4fa4-b826-b2e647d372b4");
                  }
                }
                else if (movementDate >= dt2)
                {
                  isTimeMoviment = true;
                  aux = 1;
                  if (dtInterval.Rows[dtInterval.Rows.Count - 1]["insertType"].ToString() == "1" && dt1 != dt2 && movementDate != dt2)
                  {
                    _logic.DbMethods.updateMovimentInsertType(dtInterval.Rows[dtInterval.Rows.Count - 1]["idMoviments"].ToString(), 0, false, true, "36fed3ea-aede-4fa4-b826-b2e647d372b4");
                  }
                }
              }
              else
              {
                isTimeMoviment = true;
                aux = 1;
              }
              if (!isTimeMoviment)
              {
                movementType = "36fed3ea-aede-4fa4-b826-b2e647d372b4";
              }
              // isAccessMoviment is passed through unchanged; only the time flag, aux and possibly
              // the type differ.
              _logic.DbMethods.updateMovimentInsertType(idMovement, aux, isTimeMoviment, isAccessMoviment, movementType);
            }
          }
          catch (Exception ex1)
          {
            // Errors here are logged, and the method still returns the movement id.
            Log.Error("", ex1);
          }
        }
        #endregion
      }
      catch (Exception ex)
      {
        Log.Error("", ex);
      }
      return idMovement;
		}

    /// <summary>
    /// When needCheckSchedule is false, the hourToChangeDaySchedule and startPreviousDay values
    /// passed in decide the window. The start and stop arguments are always recomputed, so their
    /// input values have no effect. Returns null if anything throws.
    /// </summary>
    public DataTable GetMovimentsFromDate(DateTime date, string idEmployees, bool needCheckSchedule, DateTime hourToChangeDaySchedule, DateTime start, DateTime stop, bool startPreviousDay, ref DataTable dtSchedule)
    {
      DataTable dt = null;
      try
      {
        if (needCheckSchedule)
        {
          // The defaults are a midnight boundary with no previous-day start. They hold whenever no
          // schedule supplies other values.
          hourToChangeDaySchedule = new DateTime(date.Year, date.Month, date.Day, 0, 0, 0);
          start = new DateTime(date.Year, date.Month, date.Day, 0, 0, 0);
          stop = new DateTime(date.Year, date.Month, date.Day, 23, 59, 59);
          startPreviousDay = false;
          bool firstFlag, secondFlag;
          if (HasEmployeeSchedule(idEmployees, date, out dtSchedule, out firstFlag, out secondFlag))
          {
            if (dtSchedule != null && dtSchedule.Rows.Count > 0)
            {
              // A value that fails to convert keeps the midnight default without logging, while a
              // startPreviousDay failure is logged.
              try { hourToChangeDaySchedule = Convert.ToDateTime(dtSchedule.Rows[0]["hourToChangeDay"]); } catch { }

              try { startPreviousDay = Convert.ToBoolean(dtSchedule.Rows[0]["startPreviousDay"]); } catch (Exception ex1) { Log.Error("Error: startPreviousDay not defined. Use default (false)", ex1); }
            }
          }
          else
          {
            DataTable dt1Day;
            // With no schedule on the date, the previous day's schedule supplies the boundary. On
            // a Sunday with neither, the schedule from two days earlier is used.
            if (HasEmployeeSchedule(idEmployees, date.AddDays(-1), out dt1Day, out secondFlag, out firstFlag))
            {
              if (dt1Day != null && dt1Day.Rows.Count > 0)
              {
                try { hourToChangeDaySchedule = Convert.ToDateTime(dt1Day.Rows[0]["hourToChangeDay"]); } catch { }

                try { startPreviousDay = Convert.ToBoolean(dt1Day.Rows[0]["startPreviousDay"]); } catch (Exception ex1) { Log.Error("Error: startPreviousDay not defined. Use default (false)", ex1); }
              }
            }
            else if (date.DayOfWeek == DayOfWeek.Sunday)
            {
              if (HasEmployeeSchedule(idEmployees, date.AddDays(-2), out dt1Day, out firstFlag, out secondFlag) && dt1Day != null && dt1Day.Rows.Count > 0)
              {
                try { hourToChangeDaySchedule = Convert.ToDateTime(dt1Day.Rows[0]["hourToChangeDay"]); } catch { }

                try { startPreviousDay = Convert.ToBoolean(dt1Day.Rows[0]["startPreviousDay"]); } catch (Exception ex1) { Log.Error("Error: startPreviousDay not defined. Use default (false)", ex1); }
              }
            }
          }
        }
        start = new DateTime(date.Year, date.Month, date.Day, 0, 0, 0);
        // Only the hour and minute of hourToChangeDaySchedule are used; its date and seconds are
        // ignored.
        start = start.AddHours(hourToChangeDaySchedule.Hour).AddMinutes(hourToChangeDaySchedule.Minute);
        if (startPreviousDay)
        {
          start = start.AddDays(-1);
        }
        // Example: for the 10th, with hourToChangeDay at 06:00 and startPreviousDay true, the
        // window is the 9th at 06:00 to the 10th at 05:59:59.
        stop = start.AddDays(1).AddSeconds(-1);
        dt = _logic.DbMethods.GetLastEmployeeMovimentsWithoutWorkCodeFrominterval(idEmployees, start, stop, false);

      }
      catch (Exception ex)
      {
        Log.Error("", ex);
      }
      return dt;
    }

    /// <summary>
    /// Does nothing for unapproved clockings. Errors are logged with the client prefix and
    /// swallowed.
    /// </summary>
    /// <summary>
    /// A device reading: no coordinates, and it counts as approved.
    /// </summary>
    public void CheckMovementsParameters(string idEmployees, string workCode, DateTime date, string idDevices, string nameEmployee, string idSiren, ScheduleDto schedule)
    {
      CheckMovementsParameters(idEmployees, workCode, date, idDevices, "", "", schedule, true);
    }

    /// <summary>
    /// Unapproved readings return at once. A missing schedule is loaded from the employee and date,
    /// which needs idEmployees to parse as a Guid. The start and close parts below run
    /// independently, and both may act on the same call.
    /// </summary>
    public void CheckMovementsParameters(string idEmployees, string workCode, DateTime date, string idDevices, string latitude, string longitude, ScheduleDto schedule, bool approved)
    {
      try
      {
        if (!approved)
        {
          return;
        }
        if (schedule == null)
        {
          schedule = GetScheduleFromMovementDate(Guid.Parse(idEmployees), date);
        }
        Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "CheckMovementsParameters");
        #region Check Initialize Activity

        // For work-code readings with AutomaticStartAssiduity, the method checks for non-work-code
        // clockings from the start of the day up to the reading. When there are none and there are
        // also no earlier work-code clockings, it inserts a start clocking one second before.
        // Example: a first reading at 08:30:00 inserts one at 08:29:59.
        if (_logic.Parameters.ParametersDto.AutomaticStartAssiduity && IsWorkCodeMovement(workCode))
        {
          var dt = _logic.DbMethods.GetLastEmployeeMovimentsWithoutWorkCodeFrominterval(idEmployees, schedule.StartOfDay, date, false);
          if (dt != null && dt.Rows.Count == 0)
          {
            var dt1 = _logic.DbMethods.GetLastEmployeeMovimentsWorkCodeFrominterval(idEmployees, schedule.StartOfDay, date.AddSeconds(-1));
            if (dt1 != null && dt1.Rows.Count == 0)
            {
              var dateMov1 = date.AddSeconds(-1);
              // The duplicate check on that exact second stops a second insert when the same
              // reading is processed again.
              if (!_logic.Core.IsDuplicatedMoviment(dateMov1, idEmployees, false))
              {
                Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "CheckMovementsParameters result addMov: " + _logic.DbMethods.addMoviment(dateMov1, idEmployees, "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", "1b427d1e-48e0-43b4-b960-30020af78eaa", "", "4a4ba34f-3395-4544-843c-db227dd9c1fb", "Inicio de assiduidade automático", "0", latitude, longitude, true, true, false, true, 0));
              }
            }
          }
          else
          {
            // When the day already has clockings, a start is added only if the latest one is an
            // exit and no work-code clocking falls between one second after that exit and one
            // second before this reading.
            if (IsExitMovement(dt.Rows[dt.Rows.Count - 1]["movimentType"].ToString()))
            {
              var dateExit = Convert.ToDateTime(dt.Rows[dt.Rows.Count - 1]["date"]);
              var dt1 = _logic.DbMethods.GetLastEmployeeMovimentsWorkCodeFrominterval(idEmployees, dateExit.AddSeconds(1), date.AddSeconds(-1));
              if (dt1 != null && dt1.Rows.Count == 0)
              {
                var dateMov1 = date.AddSeconds(-1);
                if (!_logic.Core.IsDuplicatedMoviment(dateMov1, idEmployees, false))
                {
                  Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "CheckMovementsParameters result addMov: " + _logic.DbMethods.addMoviment(dateMov1, idEmployees, "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", "1b427d1e-48e0-43b4-b960-30020af78eaa", "", "4a4ba34f-3395-4544-843c-db227dd9c1fb", "Inicio de assiduidade automático", "0", latitude, longitude, true, true, false, true, 0));
                }
              }
            }
          }
        }

        #endregion
        #region Check close activity(forgot to close activitys)
        // Closing applies only to non-work-code readings from a device whose isTimeDevice column
        // is true.
        if (_logic.Parameters.ParametersDto.AutomaticCloseTask && !IsWorkCodeMovement(workCode))
        {
          var dt = _logic.DbMethods.getDevicesById(idDevices);
          if(dt != null && dt.Rows.Count > 0 && Convert.ToBoolean(dt.Rows[0]["isTimeDevice"]) == true)
          {
            var dt1 = _logic.DbMethods.GetLastMovimentFromDateTime(1, idEmployees, date);
            // The last clocking before the reading must fall after the start of the schedule day,
            // and its type must be one of the two listed ids. A closing clocking is then inserted
            // one second before the reading, using that clocking's work code.
            if (dt1 != null && dt1.Rows.Count > 0 && Convert.ToDateTime(dt1.Rows[0]["date"]) > schedule.StartOfDay)
            {
              string lastMovimentType = dt1.Rows[0]["movimentType"].ToString();
              if (lastMovimentType == "9143b070-d77b-4109-9998-0f3fa0d3e3f6" || lastMovimentType == "84d060d0-e5a8-45f9-b867-5f3553d9418c")
              {
                Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "Last employee moviment is entry task, forgot to close task. Automatic close");

                string workcodeUsed = dt1.Rows[0]["workCode"].ToString();
                var dateMov1 = date.AddSeconds(-1);
                if (!IsDuplicatedMoviment(dateMov1, idEmployees, false))
                {
                  Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "CheckMovementsParameters result addMov: " + _logic.DbMethods.addMoviment(dateMov1, idEmployees, "414bd01e-d4f4-4873-a2f2-30b748b36440", "1b427d1e-48e0-43b4-b960-30020af78eaa", "", "4a4ba34f-3395-4544-843c-db227dd9c1fb", "Fecho de tarefa automático com movimento de assiduidade", workcodeUsed, latitude, longitude, true, true, false, true, 0));
                }
              }
            }
            // Running task or machine records are closed at one second before the reading,
            // whatever the outcome of the check above.
            DataTable dtRunningActivites = _logic.DbMethods.GetEmployeesOrMachinesRunningByEmployeeToClose(idEmployees);
            if (dtRunningActivites != null && dtRunningActivites.Rows.Count > 0)
            {
              foreach (DataRow r in dtRunningActivites.Rows)
              {
                _logic.DbMethods.UpdateTaskManagementEmployeesOrMachinesMovementsDone(r["idTaskManagementEmployeesOrMachinesMovements"].ToString(), idEmployees, date.AddSeconds(-1), false);
              }
            }
          }
        }
        #endregion
      }
      catch (Exception ex)
      {
        string methodName = System.Reflection.MethodBase.GetCurrentMethod().Name;
        // The message carries the client prefix, the method name found by reflection, and the
        // stack trace.
        string message = (_logic.ClientId != "" ? _logic.ClientId + " " : "") + "Error on " + methodName + ": " + ex.Message + " | StackTrace: " + ex.StackTrace;
        Log.Error(message, ex);
      }
    }


		public ArrayList Operations { get; set; }
		//Atributos de manipulação de dados
		public DateTime DateToday { get; set; }
		public ArrayList EmployeesIN { get; set; }
		public ArrayList EmployeesLATE { get; set; }
		public ArrayList EmployeesLATEOUT { get; set; }
		public ArrayList EmployeesFAULTS { get; set; }
		public ArrayList EmployeesONBREAK { get; set; }
		public ArrayList EmployeesEXTRAHOURS { get; set; }
		public ArrayList EmployeesOthers { get; set; }
		public ArrayList EmployeesVACANCIES { get; set; }
		public ArrayList EmployeesABCENSES { get; set; }
    
    //Core - Method for load days information
    public DaysInformation LoadDayInformation(DateTime date)
    {
      // When the date matches a holiday and IgnoreHolidays is off, only HolidaysList is filled and
      // every other list keeps its constructor value. Holidays marked Fixed match the day and
      // month in any year.
      DaysInformation daysInformation = new DaysInformation(date);
      daysInformation.HolidaysList = _logic.AuxiliarTables.Holidays.Where(x => (x.Day == date.Day && x.Month == date.Month && (x.Year == date.Year || x.Fixed))).ToList();
      if (daysInformation.HolidaysList.Count == 0 || _logic.Parameters.ParametersDto.IgnoreHolidays)
      {
        // The vacation and absence queries are scoped to the current user's id.
        DataTable dtVac = _logic.DbMethods.GetEmployeesOnVacationsFromDate(date, _logic.EmployeeDetails.User.IdUsers.ToString());
        if (dtVac != null)
        {
          ArrayList vacationsList = new ArrayList();
          for (int i = 0; i < dtVac.Rows.Count; i++)
          {
            // The first column of each row is added as text, and repeated values are kept, unlike
            // the absence lists below.
            vacationsList.Add(dtVac.Rows[i][0].ToString());
          }
          daysInformation.EmployeesOnVacations = vacationsList;
        }
        DataTable dtAbs = _logic.DbMethods.GetEmployeesOnAbsencesFromDate(date, _logic.EmployeeDetails.User.IdUsers.ToString());
        if (dtAbs != null)
        {
          ArrayList absencesList = new ArrayList();
          ArrayList absencesListFault = new ArrayList();
          for (int i = 0; i < dtAbs.Rows.Count; i++)
          {
            // Rows are split by IsSystemFault on the reason column. Each value appears at most
            // once per list, but the same value can appear in both lists.
            if(!SharedUtils.IsSystemFault(dtAbs.Rows[i]["reason"].ToString()))
            {
              if (!absencesList.Contains(dtAbs.Rows[i][0].ToString()))
              {
                absencesList.Add(dtAbs.Rows[i][0].ToString());
              }
            }
            else
            {
              if (!absencesListFault.Contains(dtAbs.Rows[i][0].ToString()))
              {
                absencesListFault.Add(dtAbs.Rows[i][0].ToString());
              }
            }
            
          }
          daysInformation.EmployeesOnAbsences = absencesList;
          daysInformation.EmployeesFault = absencesListFault;
        }
        DataTable dtSch = _logic.DbMethods.GetDateIdSchedules(date);//Get IdSchedules,StartInterval e ExitInterval from schedules for specific day
        if (dtSch != null)
        {
          // LoadDateSchedulesInfo returns the object that is used from here on, so later
          // assignments apply to its result.
          daysInformation = LoadDateSchedulesInfo(dtSch, daysInformation, date);
        }
        daysInformation.Employees = LoadAllEmployeesOnSchedules(daysInformation.CoreSchedules);
      }
      return daysInformation;
    }

    /// <summary>
    /// Concatenates the employee lists of all schedules without removing duplicates, so an employee
    /// on two schedules appears twice.
    /// </summary>
    private ArrayList LoadAllEmployeesOnSchedules(ArrayList coreSchedules)
    {
      ArrayList result = new ArrayList();
      for (int i = 0; i < coreSchedules.Count; i++)
      {
        CoreSchedules coreSchedule = (CoreSchedules)coreSchedules[i];
        result.AddRange(coreSchedule.Employees);
      }
      return result;
    }
  }
}
