/*
 * Runs scheduled employee bookkeeping in three areas. Automatic in/out rules are replayed day by
 * day from their last run, adding entry, exit or break movements and optionally recalculating
 * data. A yearly vacation summary is built or refreshed from carried-over balance, seniority
 * configuration and absence discounts. Contingent value rows are kept per period, with a balance
 * from fixed values or worked extra hours, and their used days or hours are adjusted when absences
 * tied to a reason are removed or recalculated. All methods work through _logic's Database and
 * DbMethods layers and share its parameters and cloud client id for logging. Each public method
 * wraps its whole body in a catch that logs the exception, so a failure ends the rest of that call
 * without reaching the caller.
 */
using DataLayer;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using time.track.logic.Dtos;
using time.track.utils;
using static time.track.utils.Shared;

namespace time.track.logic
{
  public partial class Core
    {
    /// <summary>
    /// Processes automatic in/out rules for the single employee given, or passes an empty employee
    /// list to the database query when idEmployees is null. It returns true in every case,
    /// including after a logged exception, so the result does not tell the caller whether any rule
    /// was processed.
    /// </summary>
    public bool CheckAutomaticInsOuts(Guid? idEmployees = null)
    {
      try
      {
        List<Guid> listEmployees = new List<Guid>();
        if (idEmployees != null)
        {
          listEmployees.Add((Guid)idEmployees);
        }

        // A null list means no rule is processed and nothing is written back.
        List<EmployeeAutomaticInOutDto> list = _logic.Database.GetEmployeeAutomaticInOutListDtoToProcess(listEmployees);
        if (list != null)
        {
          

          foreach (var employeeAutomaticInOutDto in list)
          {
            // Each log line is prefixed with the client id only in cloud mode. The whole rule is
            // written to the debug log as JSON before its days are processed.
            Log.Debug(((_logic.UseCloud) ? _logic.ClientId + " " : "") + Newtonsoft.Json.JsonConvert.SerializeObject(employeeAutomaticInOutDto));

            // LastRun holds the last day already processed, so work starts the day after it, at
            // the end-of-day time from GetEndDay. EndDate is moved to its end of day so its own
            // day still passes the <= test in the loop below. Example: a LastRun on the 10th gives
            // a first candidate of the 11th at end of day.
            employeeAutomaticInOutDto.LastRun = employeeAutomaticInOutDto.LastRun.AddDays(+1).GetEndDay();
            employeeAutomaticInOutDto.EndDate = employeeAutomaticInOutDto.EndDate.GetEndDay();
            // LastRun moves forward in whole days, keeping its end-of-day time, until it is no
            // earlier than BeginDate.
            while (employeeAutomaticInOutDto.LastRun < employeeAutomaticInOutDto.BeginDate)
            {
              employeeAutomaticInOutDto.LastRun = employeeAutomaticInOutDto.LastRun.AddDays(+1);
            }

            // One pass per day. Because LastRun is an end-of-day time, today is not processed
            // until it has ended; the loop also stops after the EndDate day.
            while (employeeAutomaticInOutDto.LastRun < DateTime.Now && employeeAutomaticInOutDto.LastRun <= employeeAutomaticInOutDto.EndDate)
            {

              // Holidays and vacation days add nothing, but LastRun still advances past them at
              // the bottom of the loop.
              bool verifyHolidays = VerifyHolidays(employeeAutomaticInOutDto.LastRun, employeeAutomaticInOutDto.IdEmployee.ToString());
              bool isEmployeeOnVacations = IsEmployeeOnVacations(employeeAutomaticInOutDto.IdEmployee.ToString(), employeeAutomaticInOutDto.LastRun, out _);

              if (!verifyHolidays && !isEmployeeOnVacations)
              {
                string weekDay = string.Empty;
                bool runToday = false;
                // DayOfWeek.ToString yields the enum names, so each day maps to one digit, from
                // Sunday as "1" through Saturday as "7".
                switch (employeeAutomaticInOutDto.LastRun.DayOfWeek.ToString())
                {
                  case "Sunday":
                    weekDay = "1";
                    break;
                  case "Monday":
                    weekDay = "2";
                    break;
                  case "Tuesday":
                    weekDay = "3";
                    break;
                  case "Wednesday":
                    weekDay = "4";
                    break;
                  case "Thursday":
                    weekDay = "5";
                    break;
                  case "Friday":
                    weekDay = "6";
                    break;
                  case "Saturday":
                    weekDay = "7";
                    break;
                }

                // DaysToRepeat is searched as a substring. For example, "246" selects Monday,
                // Wednesday and Friday.
                if (employeeAutomaticInOutDto.DaysToRepeat.Contains(weekDay))
                {
                  runToday = true;
                }

                Log.Debug(((_logic.UseCloud) ? _logic.ClientId + " " : "") + "runToday: " + runToday.ToString());

                if (runToday)
                {
                  bool addMovs = true;
                  // With OnlyAddIfHaveMovements, movements are added only when the employee
                  // already has at least one movement from the start of that day up to LastRun
                  // whose Device differs from Oids.idDevices. Movements from that device alone do
                  // not count.
                  if (employeeAutomaticInOutDto.OnlyAddIfHaveMovements)
                  {
                    addMovs = false;
                    List<MovementDto> movs = _logic.Database.GetMovementListDto(
                       new List<Guid>() { employeeAutomaticInOutDto.IdEmployee },
                       employeeAutomaticInOutDto.LastRun.Date, employeeAutomaticInOutDto.LastRun, true);

                    if (movs != null && movs.Count > 0)
                    {
                      foreach (var mov in movs)
                      {
                        if (mov.Device != Oids.idDevices)
                        {
                          addMovs = true;
                          break;
                        }
                      }
                    }
                  }

                  if (addMovs)
                  {

                    Log.Debug(((_logic.UseCloud) ? _logic.ClientId + " " : "") + "Run today");
                    // An AccordingToSchedule value of 1 takes times from the day's schedule. Any
                    // other value uses the fixed Time string together with MovimentType.
                    if (employeeAutomaticInOutDto.AccordingToSchedule == 1)
                    {
                      Log.Debug(((_logic.UseCloud) ? _logic.ClientId + " " : "") + "accordingToSchedule");
                      var schedulesDictionary =
                      this.GetSchedulesDictionary(employeeAutomaticInOutDto.IdEmployee, employeeAutomaticInOutDto.LastRun.Date, employeeAutomaticInOutDto.LastRun);
                      ScheduleDto schedule = schedulesDictionary[employeeAutomaticInOutDto.LastRun.Date];
                      // Movements and recalculation happen only when a schedule exists for the day
                      // and Isento is false. Otherwise the day passes with nothing added.
                      if (schedule != null && schedule.EmployeeHasSchedule && !schedule.Isento)
                      {
                        Log.Debug(((_logic.UseCloud) ? _logic.ClientId + " " : "") + "has schedule: ");
                        if (employeeAutomaticInOutDto.AddEntryExitMovements)
                        {
                          // Entry and exit are placed at the schedule's entry and exit times, with
                          // the rule's RandomTime passed along. The flag after the movement type
                          // is true for the entry call and false for the exit call, and the last
                          // flag is true here but false in the break calls below.
                          CheckAddMovementAutomaticInsOuts(employeeAutomaticInOutDto.IdEmployee, schedule.EntryHourDate,
                            employeeAutomaticInOutDto.RandomTime, Oids.idMovimentsTypeEntryWork, true, true);
                          CheckAddMovementAutomaticInsOuts(employeeAutomaticInOutDto.IdEmployee, schedule.ExitHourDate,
                            employeeAutomaticInOutDto.RandomTime, Oids.idMovimentsTypeExitWork, false, true);
                        }

                        if (employeeAutomaticInOutDto.AddBreakMovements)
                        {
                          foreach (BreakDto breakItem in schedule.BreaksList)
                          {
                            // Breaks with ProccessTimeAndMovs set get no automatic movements here;
                            // only the other breaks are added.
                            if (!breakItem.ProccessTimeAndMovs)
                            {
                              DateTime entryDay = breakItem.EntryHourDate;
                              DateTime exitDay = breakItem.ExitHourDate;
                              // When the break is shorter than its interval, its start is shifted
                              // by a random whole number of minutes so the full duration still
                              // fits inside the window. Example: a 12:00–14:00 window with a
                              // 60-minute duration gives an offset from Utils.RandomInt(0, 60),
                              // and an offset of 37 yields 12:37 to 13:37.
                              if (breakItem.TsDuration < breakItem.TsInterval)
                              {
                                double randomTime = Utils.RandomInt(0, (int)(breakItem.ExitHourDate - breakItem.EntryHourDate - breakItem.TsDuration).TotalMinutes);
                                entryDay = breakItem.EntryHourDate.AddMinutes(randomTime);
                                exitDay = entryDay.Add(breakItem.TsDuration);
                              }

                              // Leaving for the break uses the exit-for-break type with the entry
                              // flag false. Returning uses the entry-after-break type with the
                              // flag true.
                              CheckAddMovementAutomaticInsOuts(employeeAutomaticInOutDto.IdEmployee, entryDay,
                           employeeAutomaticInOutDto.RandomTime, Oids.idMovimentsTypeExitForBreak, false, false);
                              CheckAddMovementAutomaticInsOuts(employeeAutomaticInOutDto.IdEmployee, exitDay,
                                employeeAutomaticInOutDto.RandomTime, Oids.idMovimentsTypeEntryAfterBreak, true, false);
                            }
                          }
                        }

                        // Recalculation runs only when a schedule was found. It covers this one
                        // employee from the start of the processed day up to LastRun.
                        if (_logic.Parameters.ParametersDto.AutomaticRecalcData)
                        {
                          string error = string.Empty;
                          RecalcData(null, error, employeeAutomaticInOutDto.LastRun.Date, employeeAutomaticInOutDto.LastRun, true, idEmployeesList: new List<Guid>() { employeeAutomaticInOutDto.IdEmployee });
                        }

                      }
                    }
                    else
                    {
                      Log.Debug(((_logic.UseCloud) ? _logic.ClientId + " " : "") + "not accordingToSchedule");
                      // Time is read as hours, minutes and optional seconds separated by colons;
                      // "08:30" gives 08:30:00 on the processed day. With fewer than two parts the
                      // day is passed over. A non-numeric part makes Convert.ToInt32 throw, which
                      // leaves this method through the outer catch.
                      string[] splitTime = employeeAutomaticInOutDto.Time.Split(':');
                      if (splitTime.Length >= 2)
                      {
                        int hour = Convert.ToInt32(splitTime[0]);
                        int minutes = Convert.ToInt32(splitTime[1]);
                        int seconds = splitTime.Length > 2 ? Convert.ToInt32(splitTime[2]) : 0;

                        DateTime dateToAdd = employeeAutomaticInOutDto.LastRun.Date;
                        dateToAdd = dateToAdd.Add(new TimeSpan(hour, minutes, seconds));

                        // Whether the movement counts as an entry is derived from MovimentType
                        // through IsEntryMovement rather than taken from a setting.
                        CheckAddMovementAutomaticInsOuts(employeeAutomaticInOutDto.IdEmployee, dateToAdd,
                           employeeAutomaticInOutDto.RandomTime, employeeAutomaticInOutDto.MovimentType, employeeAutomaticInOutDto.MovimentType.IsEntryMovement(false));

                        if (_logic.Parameters.ParametersDto.AutomaticRecalcData)
                        {
                          string error = string.Empty;
                          RecalcData(null, error, employeeAutomaticInOutDto.LastRun.Date, employeeAutomaticInOutDto.LastRun, true, idEmployeesList: new List<Guid>() { employeeAutomaticInOutDto.IdEmployee });
                        }
                      }
                    }
                  }
                }
              }

              employeeAutomaticInOutDto.LastRun = employeeAutomaticInOutDto.LastRun.AddDays(1);
            }
            // The loop exits one day past the last day it handled, so stepping back one day stores
            // the last processed day for the next call to start after. If nothing was due, LastRun
            // returns to its stored value, or to the day before BeginDate if it was moved up to
            // BeginDate.
            employeeAutomaticInOutDto.LastRun = employeeAutomaticInOutDto.LastRun.AddDays(-1);
            // Progress is written per rule, so rules finished before an exception keep their
            // updated LastRun.
            _logic.Database.UpdateEmployeeAutomaticInOutDto(employeeAutomaticInOutDto);
          }
        }
      }
      catch (Exception ex)
      {
        Log.Error(((_logic.UseCloud) ? _logic.ClientId + " " : "") + "verifyAutomaticInsOuts error ", ex);
      }
      return true;
    }


        /// <summary>
        /// Creates or updates one employee's vacation summary for a year from three values. The
        /// balance carried from the previous year, the year's total (a manual value, or
        /// configuration days less absence discounts) and the used value already stored.
        /// </summary>
        public void CalcVacationsResume(string idEmployee, int year)
    {
      try
      {
        

        // The current row is read first. It decides the manual flag and whether the result is an
        // update or an insert.
        DataTable dtVacationsResume = _logic.DbMethods.GetEmployeeYearVacationsResume(idEmployee, year);

        // A past year with no row gets a row of zeros with empty texts and the last flag true, and
        // nothing else is computed.
        if (year < DateTime.Now.Year && dtVacationsResume.Rows.Count == 0)
        {
          _logic.DbMethods.AddVacationsResume(idEmployee, year, 0, 0, 0, "", "", true);
          return;
        }

        double olderVacations = 0;

        // The carry-over is the previous year's total plus its older balance, minus used. The
        // older balance counts only when olderApproved is true. Example: total 22, older 3
        // approved and used 20 gives 5; with older not approved it gives 2, and the result can be
        // negative.
        DataTable dtVacationsResumePreviousYear = _logic.DbMethods.GetEmployeeYearVacationsResume(idEmployee, year - 1);

        if (dtVacationsResumePreviousYear != null && dtVacationsResumePreviousYear.Rows.Count > 0)
        {
          double total = dtVacationsResumePreviousYear.Rows[0]["total"].GetDouble(0);
          double used = dtVacationsResumePreviousYear.Rows[0]["used"].GetDouble(0);
          double older = dtVacationsResumePreviousYear.Rows[0]["older"].GetDouble(0);
          if (!Convert.ToBoolean(dtVacationsResumePreviousYear.Rows[0]["olderApproved"]))
          {
            older = 0;
          }

          olderVacations = (total + older) - used;
        }

        // This is the default entitlement from parameters, which the manual value or the
        // configuration rows may replace or add to.
        double totalVacations = _logic.Parameters.ParametersDto.VacationsDays;

        bool manual = false;
        if (dtVacationsResume != null && dtVacationsResume.Rows.Count > 0)
        {
          manual = Convert.ToBoolean(dtVacationsResume.Rows[0]["manualyClassified"]);

          if (manual)
          {
            // A fractional manual total is kept as stored. Manual rows skip
            // the configuration and the absence discounts, but their carry-over is still
            // recomputed.
            totalVacations = dtVacationsResume.Rows[0]["total"].GetDouble(0);
          }
        }

        if (!manual)
        {

          DataTable dtVacationsConfiguration = _logic.DbMethods.GetAllVacationsConfiguration();
          if (dtVacationsConfiguration != null && dtVacationsConfiguration.Rows.Count > 0)
          {
            //Calcular os dias de ferias
            DataTable dtEmployee = _logic.DbMethods.getEmployee(idEmployee, false);
            if (dtEmployee != null && dtEmployee.Rows.Count > 0)
            {
              // Both join dates are decrypted and then parsed by SharedUtils.GetDateTime, which is
              // given DateTime.Now.
              DateTime funcJoinDate = SharedUtils.GetDateTime(dtEmployee.Rows[0]["publicFunctionJoinDate"].ToString().Decrypt(), DateTime.Now, false);
              DateTime admJoinDate = SharedUtils.GetDateTime(dtEmployee.Rows[0]["joinDate"].ToString().Decrypt(), DateTime.Now, false);

              // A public-function join date before 1940 is treated as absent, and seniority is
              // counted from the admission date instead.
              if (funcJoinDate.Year < 1940)
              {
                funcJoinDate = admJoinDate;
              }

              // Seniority is measured up to today, not up to the year being calculated.
              int years = Utils.CalculateYearsToDate(funcJoinDate, DateTime.Now);

              // Every configuration row whose range, firstYear inclusive to lastYear exclusive,
              // contains the seniority applies. Overlapping rows therefore add their days
              // together.
              for (int i = 0; i < dtVacationsConfiguration.Rows.Count; i++)
              {
                int firstYear = Convert.ToInt32(dtVacationsConfiguration.Rows[i]["firstYear"]);
                int lastYear = Convert.ToInt32(dtVacationsConfiguration.Rows[i]["lastYear"]);
                int numberDaysToAdd = Convert.ToInt32(dtVacationsConfiguration.Rows[i]["numberDaysToAdd"]);
                bool twoDayForEachMonthOfWork = Convert.ToBoolean(dtVacationsConfiguration.Rows[i]["twoDayForEachMonthOfWork"]);
                bool oneDayForEachMonthOfWork = Convert.ToBoolean(dtVacationsConfiguration.Rows[i]["oneDayForEachMonthOfWork"]);
                if (years >= firstYear && years < lastYear)
                {
                  // In the admission year the total is replaced by an accrual over the months
                  // after the joining month, at two days per month capped at 20, or one day per
                  // month. Example: joining in March gives (12-3)*2 = 18, or 9 with one day per
                  // month. Joining in January gives 22, which is capped to 20, and the configured
                  // days are then added.
                  if (twoDayForEachMonthOfWork)
                  {
                    if (admJoinDate.Year == year)
                    {
                      totalVacations = 0;
                      int months = (12 - admJoinDate.Month) * 2;
                      if (months > 20)
                      {
                        months = 20;
                      }
                      totalVacations = months;
                    }
                  }
                  else if (oneDayForEachMonthOfWork)
                  {
                    if (admJoinDate.Year == year)
                    {
                      totalVacations = 12 - admJoinDate.Month;
                    }
                  }
                  //add configured days
                  totalVacations += numberDaysToAdd;
                }
              }
            }
          }

          // Each of the previous year's absences flagged to discount next year's vacation removes
          // one day when it is longer than 300 minutes, and half a day otherwise. Example:
          // absences of 6 h, 3 h and exactly 5 h remove 1 + 0.5 + 0.5 = 2 days.
          DataTable getEmployeeAbsencesDiscountVacationsNextYear = _logic.DbMethods.GetEmployeeAbsencesDiscountVacationsNextYear(idEmployee, year - 1, -1);
          double discountVacations = 0;

          if (getEmployeeAbsencesDiscountVacationsNextYear != null)
          {
            foreach (DataRow row in getEmployeeAbsencesDiscountVacationsNextYear.Rows)
            {
              TimeSpan tsDuration = new TimeSpan(Convert.ToInt32(row["hours"]), Convert.ToInt32(row["minutes"]), 0);
              if (tsDuration.TotalMinutes > 5 * 60)
              {
                discountVacations++;
              }
              else
              {
                discountVacations += 0.5;
              }
            }
          }

          totalVacations -= discountVacations;

        }

        // An existing row keeps its used, code and notes values, and only total and older are
        // rewritten. A new row starts with used at zero, and its final flag is the negation of
        // ApprovalOlderVacationsRequired.
        if (dtVacationsResume != null && dtVacationsResume.Rows.Count > 0)
        {
          _logic.DbMethods.UpdateVacationsResume(dtVacationsResume.Rows[0]["idVacationsResume"].ToString(), idEmployee, year, totalVacations,
                dtVacationsResume.Rows[0]["used"].GetDouble(0),
                olderVacations, dtVacationsResume.Rows[0]["code"].ToString(), dtVacationsResume.Rows[0]["notes"].ToString());

        }
        else
        {
          _logic.DbMethods.AddVacationsResume(idEmployee, year, totalVacations, 0, olderVacations, "", "", !_logic.Parameters.ParametersDto.ApprovalOlderVacationsRequired);
        }
      }
      catch (Exception ex)
      {
        Log.Error(((_logic.UseCloud) ? _logic.ClientId + " " : "") + "", ex);
      }
    }

        /// <summary>
        /// Handles each of the employee's contingents that is active at dateCalc. It finds the
        /// value row covering dateCalc, or works out the period for a new one, computes a balance
        /// according to CalcValues, and updates or inserts that row. The same number is stored in
        /// both BalanceDays and BalanceHours. Passing null for employeeContingents loads them for
        /// the employee.
        /// </summary>
        public void CalcEmployeeContingent(EmployeeDto employee, List<EmployeeContingentDto> employeeContingents, DateTime dateCalc)
    {


      try
      {

        if (employeeContingents == null)
        {
          employeeContingents = _logic.Database.GetEmployeeContingentListDto(new List<Guid>() { employee.IdEmployees });
        }

        foreach (EmployeeContingentDto employeeContingent in employeeContingents)
        {
          DateTime _beginDate = employeeContingent.StartDate;
          DateTime _endDate = employeeContingent.EndDate;
          int calcValues = employeeContingent.CalcValues;
          float fixedValue = employeeContingent.FixedValue;
          int period = employeeContingent.Period;
          int daysOrHours = employeeContingent.DaysOrHours;
          Guid idEmployeesContingent = employeeContingent.IdEmployeesContingent;
          Guid idContingent = employeeContingent.IdContingent;

          // The comparisons are strict, so a dateCalc equal to the contingent's start or end is
          // ignored.
          if (dateCalc > _beginDate && dateCalc < _endDate)
          {
            bool add = true;
            EmployeeContingentValueDto employeeContingentValue = null;
            DateTime beginDate = new DateTime(), endDate = new DateTime();

            // This overload takes the employee-contingent id and returns its stored value rows.
            List<EmployeeContingentValueDto> employeeContingentValues = _logic.Database.GetEmployeeContingentListDto(idEmployeesContingent);
            if (employeeContingentValues != null && employeeContingentValues.Count > 0)
            {
              //wait until date the equall, because the insert the next day start at 00:00am and so it dont change the last
              foreach (EmployeeContingentValueDto employeeContingentValuesTmp in employeeContingentValues)
              {
                beginDate = employeeContingentValuesTmp.StartDate;
                endDate = employeeContingentValuesTmp.EndDate;
                // For IncentiveNoNegative, a row matches only when its StartDate equals dateCalc
                // exactly. Other kinds match any row whose range includes dateCalc. The first
                // match wins and turns the later write into an update instead of an insert.
                if (calcValues == (int)Enums.CalcValues.IncentiveNoNegative)
                {
                  if (dateCalc == beginDate)
                  {
                    employeeContingentValue = employeeContingentValuesTmp;
                    add = false;
                    break;
                  }
                }
                else if (dateCalc >= beginDate && dateCalc <= endDate)
                {
                  employeeContingentValue = employeeContingentValuesTmp;
                  add = false;
                  break;
                }
              }
            }

            float configuredValue = 0;

            if (add)
            {
              DateTime beginDate1 = _beginDate;
              DateTime endDate1 = _endDate;

              // Number of months per period. AllPeriod and any unlisted value keep -1, and
              // AllPeriod then uses the contingent's own start and end.
              int addPeriod = -1;
              switch (period)
              {
                case (int)Enums.ContingentPeriod.Monthly:
                  addPeriod = 1;
                  break;
                case (int)Enums.ContingentPeriod.BiMonthly:
                  addPeriod = 2;
                  break;
                case (int)Enums.ContingentPeriod.Quarterly:
                  addPeriod = 3;
                  break;
                case (int)Enums.ContingentPeriod.HalfYearly:
                  addPeriod = 6;
                  break;
                case (int)Enums.ContingentPeriod.Yearly:
                  addPeriod = 12;
                  break;
                case (int)Enums.ContingentPeriod.AllPeriod:
                  break;
              }

              // The period start is stepped forward from the contingent start until the period
              // containing dateCalc is reached. The period then ends one second before the next
              // start, clipped to the contingent end. Example: monthly from 1 Jan with dateCalc 15
              // Mar moves to 1 Feb, then to 1 Mar, and stops because 1 Apr minus a second is not
              // before 15 Mar, giving 1 Mar to 31 Mar 23:59:59.
              if (period != (int)Enums.ContingentPeriod.AllPeriod)
              {
                while (beginDate1.AddMonths(addPeriod).AddSeconds(-1) < dateCalc && addPeriod != -1)
                {
                  beginDate1 = beginDate1.AddMonths(addPeriod);
                }
                endDate1 = beginDate1.AddMonths(addPeriod);
                if (endDate1 > _endDate)
                {
                  endDate1 = _endDate;
                }
                endDate1 = endDate1.AddSeconds(-1);

                // A period value outside the switch leaves addPeriod at -1. The stepping loop then
                // never runs, and the calendar year of dateCalc is used as the range instead.
                if (addPeriod == -1)
                {
                  beginDate1 = new DateTime(dateCalc.Year, 1, 1);
                  endDate1 = new DateTime(dateCalc.Year, 12, 31);
                }
              }

              beginDate = beginDate1;
              endDate = endDate1;
            }

            // FixedValue stores fixedValue as it is. The extra-hours kinds below sum the
            // ExtraHoursTimeSpan minutes of the period's work-resume days and convert the total to
            // hours.
            if (calcValues == (int)Enums.CalcValues.FixedValue)
            {
              //Fixed Value
              configuredValue = fixedValue;
            }
            else if (calcValues == (int)Enums.CalcValues.ExtraHoursOnSunday)
            {
              //Total in Hours - Sundays                           
              List<WorkResumeDto> workResumeList = _logic.Database.GetWorkResumeListDto(new List<Guid>() { employee.IdEmployees },
                       beginDate, endDate);
              if (workResumeList != null)
              {
                foreach (WorkResumeDto workResume in workResumeList)
                {
                  // Only Sundays count here.
                  if (workResume.Date.DayOfWeek == DayOfWeek.Sunday)
                  {
                    configuredValue += Convert.ToSingle(workResume.ExtraHoursTimeSpan.TotalMinutes);
                  }
                }
              }
              if (configuredValue > 0)
                configuredValue /= 60;
            }
            else if (calcValues == (int)Enums.CalcValues.ExtraHoursOnWeekDays)
            {
              //Total in Hours - Weekdays                           
              List<WorkResumeDto> workResumeList = _logic.Database.GetWorkResumeListDto(new List<Guid>() { employee.IdEmployees },
                       beginDate, endDate);
              if (workResumeList != null)
              {
                foreach (WorkResumeDto workResume in workResumeList)
                {
                  // Monday to Friday count, and so does any day marked IsHoliday, including a
                  // holiday that falls on a weekend.
                  if (workResume.Date.DayOfWeek == DayOfWeek.Monday || workResume.Date.DayOfWeek == DayOfWeek.Tuesday
                    || workResume.Date.DayOfWeek == DayOfWeek.Wednesday || workResume.Date.DayOfWeek == DayOfWeek.Thursday ||
                    workResume.Date.DayOfWeek == DayOfWeek.Friday || workResume.IsHoliday)
                  {
                    configuredValue += Convert.ToSingle(workResume.ExtraHoursTimeSpan.TotalMinutes);
                  }
                }
              }
              if (configuredValue > 0)
                configuredValue /= 60;
            }
            else if (calcValues == (int)Enums.CalcValues.ExtraHoursOnPeriod)
            {
              //Total in Hours - Any Day - any extra hours type                         
              List<WorkResumeDto> workResumeList = _logic.Database.GetWorkResumeListDto(new List<Guid>() { employee.IdEmployees },
                       beginDate, endDate);
              if (workResumeList != null)
              {
                foreach (WorkResumeDto workResume in workResumeList)
                {
                  // Every day in the period counts here, whatever its weekday.
                  configuredValue += Convert.ToSingle(workResume.ExtraHoursTimeSpan.TotalMinutes);
                }
              }
              if (configuredValue > 0)
                configuredValue /= 60;
            }
            else if (calcValues == (int)Enums.CalcValues.MonthBeforeBasicSchedule)
            {
              //Total in Hours - Month before - is not monthly or basic
              DateTime dateToCalc = beginDate;
              dateToCalc = dateToCalc.AddMonths(-1);
              dateToCalc = new DateTime(dateToCalc.Year, dateToCalc.Month, 1);
              List<WorkResumeDto> workResumeList = _logic.Database.GetWorkResumeListDto(new List<Guid>() { employee.IdEmployees },
                       dateToCalc, dateToCalc.AddMonths(1).AddSeconds(-1));

              int minWorkHours = 0;
              int efectiveHours = 0;
              if (workResumeList != null)
              {
                foreach (WorkResumeDto workResume in workResumeList)
                {
                  {
                    minWorkHours += (int)workResume.MinWorkHoursTimeSpan.TotalMinutes;
                    efectiveHours += (int)workResume.EfectiveWorkHoursTimeSpan.TotalMinutes;
                    // Extra hours that are not yet approved are added to effective time, while
                    // approved ones are left out.
                    if (!workResume.ExtraHoursAproved)
                    {
                      efectiveHours += (int)workResume.ExtraHoursTimeSpan.TotalMinutes;
                    }
                  }
                }
              }

              // The surplus in minutes is clamped to the range 0 to 420 and then converted to
              // hours. Example: 9600 effective minus 9300 minimum is 300 minutes, or 5 hours,
              // while a 600-minute surplus becomes 7 hours.
              configuredValue = efectiveHours - minWorkHours;
              //Can not go up 7 hours or it dont appelate
              if (configuredValue < 0)
              {
                configuredValue = 0;
              }

              if (configuredValue > 7 * 60)
              {
                configuredValue = 7 * 60;
              }

              if (configuredValue > 0)
              {
                configuredValue /= 60;
              }
            }
            else if (calcValues == (int)Enums.CalcValues.IncentiveNoNegative)
            {
              //Incentives50 - balance is BigInt
              //need to recalc daily                       
              if (employee != null)
              {
                // With FixedCostCenter set, only the employee's IdCostCenter is used. Otherwise
                // every assigned cost center is collected.
                bool notSigned = employee.FixedCostCenter;
                List<Guid> listCostCenters = new List<Guid>();
                if (notSigned)
                {
                  listCostCenters.Add((Guid)employee.IdCostCenter);
                }
                else
                {
                  List<EmployeeCostCenterDto> employeeCostCenters = _logic.Database.GetEmployeeCostCenterListDto(new List<Guid>() { employee.IdEmployees });
                  if (employeeCostCenters != null && employeeCostCenters.Count > 0)
                  {
                    foreach (var costCenter in employeeCostCenters)
                    {
                      listCostCenters.Add(costCenter.IdCostCenter);
                    }
                  }
                }

                if (listCostCenters.Count > 0)
                {
                  //Enters 90 days before - only if is starting now                               
                  DateTime datePeriod = dateCalc.Date.AddDays(-90);
                  // The 90-day look-back window never starts before the contingent itself.
                  if (datePeriod < _beginDate)
                  {
                    datePeriod = _beginDate;
                  }

                  // This skips only the current contingent, and the remaining contingents are still
                  // calculated. It happens whenever any contingent in employeeContingents, not only this
                  // one, starts between datePeriod and dateCalc.
                  if (employeeContingents.Any(x => x.StartDate >= datePeriod && x.StartDate <= dateCalc))
                  {
                    continue;
                  }
                  else
                  {
                    List<MovementAggregateDto> movements = _logic.Database.GetMovementAggregateListDto(new List<Guid>() { employee.IdEmployees }, datePeriod, dateCalc.GetEndDay());

                    // The fixed value is granted only when all three hold. There are movements in
                    // the window. None of them is at a device whose IdCostCenterAffectation is one
                    // of the employee's cost centers. And the first movement in the returned list
                    // is earlier than one day after datePeriod.
                    if (movements != null && movements.Count > 0 && movements.Where(m => listCostCenters.Contains(m.Device.IdCostCenterAffectation)).ToList().Count == 0 && movements[0].Movement.Date < datePeriod.AddDays(1))
                    {
                      configuredValue = fixedValue;
                      
                      {
                        // For this kind the write happens here, because the shared write block
                        // below excludes IncentiveNoNegative.
                        if (!add)
                        {
                          employeeContingentValue.BalanceDays = configuredValue;
                          employeeContingentValue.BalanceHours = configuredValue;
                          _logic.Database.UpdateEmployeeContingentValueDto(employeeContingentValue);
                        }
                        else
                        {
                          //insert
                          employeeContingentValue = new EmployeeContingentValueDto()
                          {
                            IdContingent = idContingent,
                            IdEmployees = employee.IdEmployees,
                            IdEmployeesContingent = idEmployeesContingent,
                            StartDate = dateCalc,
                            EndDate = endDate,
                            BalanceDays = configuredValue,
                            BalanceHours = configuredValue
                          };
                          _logic.Database.AddEmployeeContingentValueDto(employeeContingentValue);
                        }
                      }
                    }
                  }

                }
              }
              // When nothing was granted, the row found for dateCalc is deleted, so such a row
              // remains only while the condition holds.
              if (configuredValue == 0)
              {
                if (!add)
                {
                  _logic.Database.DeleteEmployeeContingentValueDto(employeeContingentValue.IdEmployeesContingentValues);
                }
              }


            }

            //not  calcvalues = 6                              
            if (calcValues != (int)Enums.CalcValues.IncentiveNoNegative)
            {
              // Other kinds update the matched row or insert a new one. A new row starts at
              // dateCalc rather than at the period start, and ends at the computed period end.
              if (!add)
              {
                employeeContingentValue.BalanceDays = configuredValue;
                employeeContingentValue.BalanceHours = configuredValue;
                _logic.Database.UpdateEmployeeContingentValueDto(employeeContingentValue);
              }
              else
              {
                //insert
                employeeContingentValue = new EmployeeContingentValueDto()
                {
                  IdContingent = idContingent,
                  IdEmployees = employee.IdEmployees,
                  IdEmployeesContingent = idEmployeesContingent,
                  StartDate = dateCalc,
                  EndDate = endDate,
                  BalanceDays = configuredValue,
                  BalanceHours = configuredValue
                };
                _logic.Database.AddEmployeeContingentValueDto(employeeContingentValue);
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        Log.Error(((_logic.UseCloud) ? _logic.ClientId + " " : "") + "", ex);
      }
    }

        /// <summary>
        /// Returns contingent usage when an absence for a reason that needs a contingent is
        /// removed. For each contingent linked to the reason, the employee's value rows valid at
        /// startDate have usedDays lowered by one. Hour-based rows instead have usedHours lowered
        /// by the absence hours, recomputed day by day.
        /// </summary>
        public void DeleteEmployeeContingent(string idReasons, string idEmployee, DateTime startDate, DateTime endDate, bool diasSeguidos)
    {
      try
      {
        ReasonDto reason = _logic.AuxiliarTables.Reasons.Where(x => x.IdReasons == Guid.Parse(idReasons)).FirstOrDefault();
        if (reason != null && reason.NeedContingent == (int)Enums.NeedContingentReason.Yes)
        {
          DataTable getEmployeeContingentValues = _logic.DbMethods.getEmployeeContingentValuesByDate(idEmployee, startDate);
          DataTable getReasonsContingentReason = _logic.DbMethods.getReasonsContingent(idReasons);
          foreach (DataRow row in getReasonsContingentReason.Rows)
          {
            // The rows are filtered by building a DataTable.Select expression from the reason's
            // idContingent.
            DataRow[] contingentsRowReasons = getEmployeeContingentValues.Select(string.Format("idContingent = '{0}' ", row["idContingent"]));
            if (contingentsRowReasons.Length > 0)
            {

              foreach (DataRow contingentReasons in contingentsRowReasons)
              {
                if (contingentReasons["daysOrHours"].ToString() == ((int)Enums.DaysOrHours.Days).ToString())
                {
                  // Day-based contingents always subtract exactly one, however many days startDate
                  // to endDate spans.
                  _logic.DbMethods.updateEmployeeContingentValues(contingentReasons["idEmployeesContingentValues"].ToString(), contingentReasons["usedDays"].GetDouble(0) - 1);
                }
                else
                {
                  double totalHours = 0;
                  DateTime dateTmp = startDate;
                  TimeSpan timeSpanMinimum = new TimeSpan(7, 0, 0);
                  // Simple looping, Subtracting 
                  while (dateTmp <= endDate)
                  {
                    //Return Schedule employee
                    Schedules schedule = new Schedules(_logic, idEmployee, dateTmp, true, false, false, false);
                    // A day counts when the employee has a schedule that day or when diasSeguidos
                    // is set. Holidays are passed over only when diasSeguidos is not set.
                    if (schedule.SchedulesDto.EmployeeHasSchedule || diasSeguidos)
                    {
                      //verify if in  Holiday
                      if (VerifyHolidays(dateTmp, idEmployee) && !diasSeguidos)
                      {
                        dateTmp = dateTmp.AddDays(1);
                        continue;
                      }

                      DateTime startDateTime = startDate;
                      DateTime endDateTime = endDate;
                      TimeSpan tsDurationTemp = new TimeSpan(0, 0, 0, 0);
                      // Without diasSeguidos, the day's time comes from CalculateAbsenceTime over
                      // that day's schedule and the absence bounds. With diasSeguidos, every day
                      // counts as a flat 7 hours, so three days subtract 21 hours.
                      if (!diasSeguidos)
                      {
                        tsDurationTemp = CalculateAbsenceTime(schedule.SchedulesDto, dateTmp, startDateTime, endDateTime, TimeSpan.FromSeconds(0));
                      }
                      else
                      {
                        tsDurationTemp = timeSpanMinimum;
                      }

                      // Whole days are dropped from the duration, keeping only the part under 24
                      // hours. For example, 1 day 2 h counts as 2 h.
                      if (tsDurationTemp.Days >= 1)
                      {
                        tsDurationTemp = tsDurationTemp.Subtract(new TimeSpan(tsDurationTemp.Days, 0, 0, 0));
                      }

                      totalHours += tsDurationTemp.TotalHours;
                    }
                    dateTmp = dateTmp.AddDays(1);
                  }
                  // The summed hours are taken off the stored usedHours in a single update per
                  // value row.
                  _logic.DbMethods.updateEmployeeContingentValues(contingentReasons["idEmployeesContingentValues"].ToString(), contingentReasons["usedHours"].GetDouble(0) - totalHours);
                }
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        Log.Error(((_logic.UseCloud) ? _logic.ClientId + " " : "") + "", ex);
      }
    }

        /// <summary>
        /// Recomputes from scratch the used amount of each contingent value row linked to the
        /// reason that covers date. It counts the employee's absences for that reason within the
        /// row's own dates, and writes the total through the same updateEmployeeContingentValues
        /// call that DeleteEmployeeContingent uses.
        /// </summary>
        public void RecalcEmployeeContingentValues(Guid idEmployees, DateTime date, Guid idReasons)
    {
      try
      {
        DataTable getEmployeeContingentValues = _logic.DbMethods.getEmployeeContingentValuesByDate(idEmployees.ToString(), date);
        DataTable getReasonsContingentReason = _logic.DbMethods.getReasonsContingent(idReasons.ToString());
        foreach (DataRow row in getReasonsContingentReason.Rows)
        {
          DataRow[] contingentsRowReasons = getEmployeeContingentValues.Select(string.Format("idContingent = '{0}' ", row["idContingent"]));
          if (contingentsRowReasons.Length > 0)
          {

            foreach (DataRow contingentReasons in contingentsRowReasons)
            {
              DateTime beginDate = Convert.ToDateTime(contingentReasons["startDate"]);
              DateTime endDate = Convert.ToDateTime(contingentReasons["endDate"]);
              // The comparison is strict, so a date equal to the row's start or end leaves that
              // row unchanged.
              if (date > beginDate && date < endDate)
              {

                double totalHours = 0;
                bool days = false;
                if (contingentReasons["daysOrHours"].ToString() == ((int)Enums.DaysOrHours.Days).ToString())
                {
                  days = true;
                }

                DataTable getEmployeeAbsenceList = _logic.DbMethods.GetEmployeeDatePeriodAbsencesByReason(idEmployees.ToString(), beginDate, endDate, idReasons.ToString());
                if (getEmployeeAbsenceList != null && getEmployeeAbsenceList.Rows.Count > 0)
                {
                  foreach (DataRow rowEmployeeAbsence in getEmployeeAbsenceList.Rows)
                  {
                    // In day mode each absence row counts as one, whatever its length. In hour
                    // mode 2 h 30 min adds 2.5.
                    if (days)
                    {
                      totalHours++;
                    }
                    else
                    {
                      int hours = Convert.ToInt32(rowEmployeeAbsence["hours"]);
                      int minutes = Convert.ToInt32(rowEmployeeAbsence["minutes"]);

                      totalHours += hours;
                      // Dividing by 60.0 keeps the fraction, which integer division would drop.
                      // With integer division, 30 minutes would add 0.
                      totalHours += minutes / 60.0;
                    }
                  }
                }
                // The total is rounded to two decimals before it is stored, so 20 minutes is
                // stored as 0.33 hours.
                totalHours = Math.Round(totalHours, 2);
                _logic.DbMethods.updateEmployeeContingentValues(contingentReasons["idEmployeesContingentValues"].ToString(), totalHours);
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        Log.Error(((_logic.UseCloud) ? _logic.ClientId + " " : "") + "", ex);
      }
    }
  }
}
