using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using time.track.logic.Dtos;
using time.track.utils;
using time.track.utils.Dtos;
using DataLayer;
using log4net;

namespace time.track.logic
{
    public partial class Core
    {
        /// <summary>
        /// Method that run of the salary process useful on EmployeeTimesManager.aspx, EmployeeWorksDaysManager.aspx and open method on Logic
        /// </summary>
        /// <param name="employeesWorkResumeInformation">The employee information with days and breaks</param>
        /// <param name="date">The date of the extra hours to be added</param>
        /// <param name="extraHours">The extra hours to be added</param>
        public void AddExtraHoursWeekSchedule(EmployeesWorkResumeInformation employeesWorkResumeInformation, DateTime date, TimeSpan extraHours)
        {
            //seconds are desconsidered
            extraHours = extraHours.Subtract(TimeSpan.FromSeconds(extraHours.Seconds));

            var employeesDifferentiatedExtraHours = employeesWorkResumeInformation.Employee.DifferentTypeExtraHours;


            double numOfHours;

            if (_logic.Parameters.ParametersDto.RoundParamExtraHours)
            {
                var minuteForExtraHour = Convert.ToInt32(_logic.Parameters.ParametersDto.MinTimeForExtraHours);
                // MinTimeForExtraHours must be a positive number of minutes, because zero makes
                // this division throw.
                var maxTimes = 60 / minuteForExtraHour;
                // Rounds the minutes down to the last whole multiple of MinTimeForExtraHours and
                // leaves exact multiples alone. With 15, 2h40 becomes 2h30 and 0h10 becomes 0h00.
                // Once a step has rounded, the minutes equal a multiple, so no later step matches.
                for (var i = 0; i < maxTimes; i++)
                {
                    if (i == 0)
                    {
                        if (extraHours.Minutes > 0 && extraHours.Minutes < minuteForExtraHour)
                        {
                            extraHours = extraHours.Subtract(TimeSpan.FromMinutes(extraHours.Minutes));
                        }
                    }
                    else if (extraHours.Minutes > minuteForExtraHour * (i) && extraHours.Minutes < minuteForExtraHour * (i + 1))
                    {
                        var remove = extraHours.Minutes;
                        extraHours = extraHours.Add(TimeSpan.FromMinutes(((minuteForExtraHour * i) - remove)));
                    }
                }

                numOfHours = extraHours.TotalHours;
            }
            else
            {
                numOfHours = extraHours.TotalHours;
            }


            // Hours are kept to two decimals, so 20 minutes becomes 0.33.
            numOfHours = Math.Round(numOfHours, 2);

            // Zero also results when rounding removes everything, such as 10 minutes with a
            // 15-minute step.
            if (numOfHours <= 0)
            {
                //Some error occurred, don't add anything
                return;
            }

            // The types are tried in order: until-limit, after-limit, third hour, second hour,
            // then first hour or default. Each step records its share and passes the rest on.
            var extraHoursType = GetEmployeeTypeExtraHour(employeesWorkResumeInformation.Employee.IdEmployees, employeesWorkResumeInformation.Employee.Country, employeesWorkResumeInformation.EmployeeParameters.DifferentTypeExtraHours);

            //Calc extara hours until
            var timeExtraHoursUntil = extraHoursType.FirstOrDefault(x => x.IdTypeExtraHours == Oids.idTypeExtraHoursUntilLimit);
            if (timeExtraHoursUntil != null)
            {
                var hourLimit = timeExtraHoursUntil.NumberHours;
                if (hourLimit > 0)
                {
                    //Get current YTD
                    double currentExtraHours = 0;
                    // FirstDayOfProcessingExtraHoursUntilAndAfterLimit must be a day that exists
                    // in every month, or this constructor throws for short months.
                    var startDate = new DateTime(date.Year, date.Month, _logic.Parameters.ParametersDto.FirstDayOfProcessingExtraHoursUntilAndAfterLimit);

                    // A start day later than date belongs to the previous period. With day 21, a
                    // date of 10 March gives a start of 21 February.
                    if (startDate > date)
                    {
                        //MONTH CHANGE TO PREVIOS
                        startDate = startDate.AddMonths(-1);
                    }

                    // The window ends one second before the day being processed, so hours already
                    // stored for that day do not count toward the cap.
                    var currentDataRows = _logic.DbMethods.GetEmployeeDatePeriodExtraHours(employeesWorkResumeInformation.Employee.IdEmployees.ToString(), startDate, date.Date.AddSeconds(-1), "");
                    for (var i = 0; i < currentDataRows.Rows.Count; i++)
                    {
                        currentExtraHours += SharedUtils.GetDouble(currentDataRows.Rows[i]["quantity"], 0d);
                    }
                    
                    // Splits the new hours across the cap. With a limit of 40, 38 already recorded
                    // and 3 new, 2 go to the until-limit type and 1 carries on to the checks
                    // below.
                    if (currentExtraHours < hourLimit)
                    {
                        //Ainda não ultrapassou o limite

                        if ((currentExtraHours + numOfHours) > hourLimit)
                        {
                            //Só uma parte das extra hour fica until
                            double howMuchOfHourUntil = hourLimit - currentExtraHours;

                            if (howMuchOfHourUntil > 0)
                            {
                                AddExtraHoursDto(employeesWorkResumeInformation.Employee.IdEmployees, date, date, (decimal)howMuchOfHourUntil, timeExtraHoursUntil.IdTypeExtraHours, timeExtraHoursUntil.IdTypeExtraHoursByCountry);
                            }

                            numOfHours -= howMuchOfHourUntil;
                        }
                        else
                        {
                            //Só extra hours até
                            if (numOfHours > 0)
                            {
                                AddExtraHoursDto(employeesWorkResumeInformation.Employee.IdEmployees, date, date, (decimal)numOfHours, timeExtraHoursUntil.IdTypeExtraHours, timeExtraHoursUntil.IdTypeExtraHoursByCountry);
                            }
                            // Everything fit under the cap, so no other type receives any of these
                            // hours.
                            return;
                        }
                    }
                }
            }




            //Calc extara hours after
            var timeExtraHoursAfter = extraHoursType.FirstOrDefault(x => x.IdTypeExtraHours == Oids.idTypeExtraHoursAfterLimit);
            if (timeExtraHoursAfter != null)
            {
                var hourLimit = timeExtraHoursAfter.NumberHours;
                if (hourLimit > 0)
                {
                    //Get current YTD
                    double currentExtraHours = 0;
                    var startDate = new DateTime(date.Year, date.Month, _logic.Parameters.ParametersDto.FirstDayOfProcessingExtraHoursUntilAndAfterLimit);

                    if (startDate > date)
                    {
                        //MONTH CHANGE TO PREVIOS
                        startDate = startDate.AddMonths(-1);
                    }

                    // Unlike the until-limit query, this window ends at date itself, so records on
                    // that day up to that time are included.
                    var currentDataTable = _logic.DbMethods.GetEmployeeDatePeriodExtraHours(employeesWorkResumeInformation.Employee.IdEmployees.ToString(), startDate, date, "");
                    for (var i = 0; i < currentDataTable.Rows.Count; i++)
                    {
                        currentExtraHours += SharedUtils.GetDouble(currentDataTable.Rows[i]["quantity"], 0d);
                    }
                    
                    // The after-limit type takes all the hours only when the cap was already
                    // reached. Otherwise the hours fall through to the hour tiers.
                    if (currentExtraHours >= hourLimit)
                    {
                        //Só extra hours DEPoIS X
                        if (numOfHours > 0)
                        {
                            AddExtraHoursDto(employeesWorkResumeInformation.Employee.IdEmployees, date, date, (decimal)numOfHours, timeExtraHoursAfter.IdTypeExtraHours, timeExtraHoursAfter.IdTypeExtraHoursByCountry);
                        }
                        return;
                    }
                }
            }
            





            //third extra hour
            //We consider 2 extra hours as something that is not related with nº of hours
            //but with how far they are from the schedule hours
            //i.e. extra hours outside the schedule are paid differently

            if (numOfHours > 2)
            {
                // Everything beyond two hours goes here, and numOfHours drops to 2. With 3.5
                // hours, 1.5 goes here, 1 to the second hour and 1 to the first. Without this
                // type, the second-hour type takes everything beyond one hour.
                var timeExtraHoursThirdHour = extraHoursType.FirstOrDefault(x => x.IdTypeExtraHours == Oids.idTypeExtraHoursThirdExtraHour);
                if (timeExtraHoursThirdHour != null)
                {
                    //Falta só o resto das horas
                    var thirdHoursOnly = numOfHours - 2;
                    if (thirdHoursOnly > 0)
                    {
                        AddExtraHoursDto(employeesWorkResumeInformation.Employee.IdEmployees, date, date, (decimal)thirdHoursOnly, timeExtraHoursThirdHour.IdTypeExtraHours, timeExtraHoursThirdHour.IdTypeExtraHoursByCountry);
                    }

                    numOfHours -= thirdHoursOnly;
                }
            }




            //Hora e meia (second extra hour)
            //We consider 1 extra hours as something that is not related with nº of hours

            if (numOfHours > 1)
            {
                // Everything beyond one hour goes here, which leaves at most 1 hour for the
                // first-hour or default type.
                var timeExtraHoursSecondHour = extraHoursType.FirstOrDefault(x => x.IdTypeExtraHours == Oids.idTypeExtraHoursSecondExtraHour);
                if (timeExtraHoursSecondHour != null)
                {
                    //Falta só o resto das horas
                    var secondHoursOnly = numOfHours - 1;
                    if (secondHoursOnly > 0)
                    {
                        AddExtraHoursDto(employeesWorkResumeInformation.Employee.IdEmployees, date, date, (decimal)secondHoursOnly, timeExtraHoursSecondHour.IdTypeExtraHours, timeExtraHoursSecondHour.IdTypeExtraHoursByCountry);
                    }

                    numOfHours -= secondHoursOnly;
                }
            }

            
            




            //Horas descanso
            var timeExtraHoursFirstHour = extraHoursType.FirstOrDefault(x => x.IdTypeExtraHours == Oids.idTypeExtraHoursFirstExtraHour);
            // The first-hour type takes what remains and returns, so the default type is used only
            // when no first-hour type is configured.
            if (timeExtraHoursFirstHour != null)
            {
                if (numOfHours > 0)
                {
                    AddExtraHoursDto(employeesWorkResumeInformation.Employee.IdEmployees, date, date, (decimal)numOfHours, timeExtraHoursFirstHour.IdTypeExtraHours, timeExtraHoursFirstHour.IdTypeExtraHoursByCountry);
                }
                return;
            }

            //Default extra hours
            var timeExtraHoursDefaultHour = extraHoursType.FirstOrDefault(x => x.IdTypeExtraHours == Oids.idTypeExtraHoursDefault);
            if (timeExtraHoursDefaultHour != null)
            {
                if (numOfHours > 0)
                {
                    AddExtraHoursDto(employeesWorkResumeInformation.Employee.IdEmployees, date, date, (decimal)numOfHours, timeExtraHoursDefaultHour.IdTypeExtraHours, timeExtraHoursDefaultHour.IdTypeExtraHoursByCountry);
                }
                return;
            }


            //Não contabilizado, escreve no log
            time.track.utils.Shared.Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "There are " + numOfHours + " extraHours that not be contabelized for employee " + employeesWorkResumeInformation.Employee.IdEmployees + " on day " + Utils.DateTimeToString(date) + "!");

        }

        public TimeSpan CalculateAbsenceTime(ScheduleDto schedule, DateTime day, DateTime absenceStart, DateTime absenceStop, TimeSpan durationOfBreak)
        {
            // A year before 2010 marks a value that carries only a time of day, so it is moved
            // onto day.
            if (absenceStart.Year < 2010)
            {
                absenceStart = new DateTime(day.Year, day.Month, day.Day, absenceStart.Hour, absenceStart.Minute, absenceStart.Second);
            }

            if (absenceStop.Year < 2010)
            {
                absenceStop = new DateTime(day.Year, day.Month, day.Day, absenceStop.Hour, absenceStop.Minute, absenceStop.Second);
            }

            // A stop before the start means the absence runs past midnight, as in 22:00 to 02:00,
            // so the stop moves to the next day.
            if (absenceStop < absenceStart)
            {
                //De Dia para Noite tem de colocar mais um dia que não temos as horas do dia seguinte
                absenceStop = absenceStop.AddDays(1);
            }

            // Without a schedule no absence time is counted.
            if (schedule == null)
            {
                return new TimeSpan();
            }

            DateTime minWorkHours = schedule.MinWorkHours;

            // On weekdays of a week schedule with no daily minimum, the minimum is a fifth of the
            // weekly minutes. 2250 minutes is 37.5 hours, which gives 07:30.
            if (schedule.WeekSchedule && minWorkHours.Hour == 0 && minWorkHours.Minute == 0 && minWorkHours.Second == 0 && day.DayOfWeek != DayOfWeek.Saturday && day.DayOfWeek != DayOfWeek.Sunday)
            {
                TimeSpan defaultMinWeekWorkHours = TimeSpan.FromMinutes(schedule.MinutesMinWeekWorkHours);
                var minHourDay = (defaultMinWeekWorkHours.TotalHours) / 5.0;
                minWorkHours = minWorkHours.AddHours(minHourDay);
            }

            var totalabsenceTime = GetAbsenceDurationWithSchedule(schedule.EntryHourDate, schedule.ExitHourDate, absenceStart, absenceStop, schedule.Isento);

            // The loaded breaks are stored on the schedule object passed in, so later calls with
            // the same object reuse them.
            if (schedule.BreaksList == null)
            {
                //First we need to confirm that the schedule arrives with it's breaks list
                schedule.BreaksList = GetScheduleBreaks(schedule);
            }


            var durationOfAbsenceBreaks = GetTotalBreaksTimeOnAbsence(absenceStart, absenceStop, schedule.BreaksList, durationOfBreak);

            // When the breaks are equal to or longer than the absence, the absence is kept whole
            // rather than reduced.
            if (totalabsenceTime > durationOfAbsenceBreaks)
            {
                //Only remove breaks if absence is bigger than break time
                totalabsenceTime = totalabsenceTime.Subtract(durationOfAbsenceBreaks);
            }
            
            // Only the hour and minute of the minimum count; its date and seconds are ignored.
            var minWorkHoursTimeSpan = new TimeSpan(minWorkHours.Hour, minWorkHours.Minute, 0);

            // The result never exceeds the daily minimum. When that minimum is 00:00, as on a
            // weekend day without one, every absence returns zero.
            if (totalabsenceTime >= minWorkHoursTimeSpan)
            {
                return minWorkHoursTimeSpan;
            }

            return totalabsenceTime;
        }


        /// <summary>
        /// Calculates the difference between two time periods
        /// </summary>
        /// <param name="startScheduleAux">the start hour of the schedule ex:15/10/2020 09:00</param>
        /// <param name="endScheduleAux">the end hour of the schedule ex:15/10/2020 18:00</param>
        /// <param name="absenceStartAux">the start hour of the absence ex:15/10/2020 10:00</param>
        /// <param name="absenceStopAux">the end hour of the absence ex:15/10/2020 11:00</param>
        public TimeSpan GetAbsenceDurationWithSchedule(DateTime startScheduleAux, DateTime endScheduleAux, DateTime absenceStartAux, DateTime absenceStopAux, bool isento)
        {
            TimeSpan difference = TimeSpan.Zero;

            // When isento is set, the raw absence length counts regardless of the schedule bounds.
            if (isento)
            {
                return absenceStopAux.Subtract(absenceStartAux);
            }

            if (absenceStartAux <= startScheduleAux && absenceStopAux >= endScheduleAux)
            {
                TimeSpan total = endScheduleAux.Subtract(startScheduleAux); //15/10/2020 09:00 - 15/10/2020 18:00
                // The result carries one extra day on top of the schedule length, so 09:00–18:00
                // gives 1.09:00:00. A fully covered day therefore always reaches the daily minimum
                // cap in CalculateAbsenceTime. Seconds of the schedule length are dropped.
                return new TimeSpan(1, total.Hours, total.Minutes, 0);
            }
            // The absence begins before the schedule and ends inside it, so it is counted from the
            // schedule start. 08:00–10:00 against 09:00–18:00 gives 1 hour.
            if (absenceStartAux < startScheduleAux && absenceStopAux > startScheduleAux)
            {
                return absenceStopAux.Subtract(startScheduleAux);
            }
            // The absence begins inside the schedule and ends after it, so it is counted up to the
            // schedule end.
            if (absenceStopAux > endScheduleAux && absenceStartAux < endScheduleAux)
            {
                return endScheduleAux.Subtract(absenceStartAux);
            }
            if (startScheduleAux <= absenceStartAux && endScheduleAux >= absenceStopAux)
            {
                return absenceStopAux.Subtract(absenceStartAux);
            }
            if (absenceStopAux > endScheduleAux && absenceStartAux > startScheduleAux && absenceStartAux < endScheduleAux)
            {
                return endScheduleAux.Subtract(absenceStartAux);
            }
            // No overlap counts as zero, as with an absence that ends before the schedule starts.
            return difference;
        }

        /// <summary>
        /// Sums the break time inside the absence. CalculateAbsenceTime subtracts it only when it
        /// is smaller than the absence.
        /// </summary>
        private TimeSpan GetTotalBreaksTimeOnAbsence(DateTime absenceStart, DateTime absenceStop, List<BreakDto> breaksList, TimeSpan durationOfBreak)
        {
            //Faltas
            DateTime absenceStartDateTimeTemp = absenceStart.Date.AddHours(absenceStart.Hour).AddMinutes(absenceStart.Minute);
            // Both absence bounds are reduced to hour and minute on their own dates, so they
            // compare with the breaks placed on the schedule's day.
            DateTime absenceStopDateTimeTemp = absenceStop.Date.AddHours(absenceStop.Hour).AddMinutes(absenceStop.Minute);

            //Final Break time for break type
            TimeSpan durationOfAbsenceBreaks = TimeSpan.Zero;

            foreach (var schedBreak in breaksList)
            {
                //SEE SHOULD PROCESS
                if (schedBreak.ProccessTimeAndMovs == true)
                {
                    // Breaks flagged ProccessTimeAndMovs are never deducted here.
                    continue;
                }

                // A window longer than the break duration is a flexible break. It counts only when
                // durationOfBreak is shorter than the break duration.
                if (schedBreak.TsInterval > schedBreak.TsDuration)
                {
                    //This only happes if schedule and break you save don't work field change is disabled
                    //is applicable when we add several breaks of diffs duration that only matcter the first to metach
                    if (durationOfBreak < schedBreak.TsDuration)
                    {
                        if (absenceStartDateTimeTemp <= schedBreak.EntryHourDate && absenceStopDateTimeTemp >= schedBreak.ExitHourDate)
                        {
                            // A window fully inside the absence counts the break duration, not the
                            // window length.
                            durationOfAbsenceBreaks = durationOfAbsenceBreaks.Add(schedBreak.TsDuration); //sum the maximum guaranted break
                        }
                        else
                        {
                            if (schedBreak.EntryHourDate < absenceStartDateTimeTemp)
                            {
                                // The absence starts inside the earliest possible break. With a
                                // 12:00–14:00 window, a 1 hour duration and an absence from 12:30,
                                // 30 minutes count and the end check is skipped.
                                if (schedBreak.EntryHourDate.AddMinutes(schedBreak.TsDuration.TotalMinutes) > absenceStartDateTimeTemp)
                                {
                                    var atTime = schedBreak.EntryHourDate.AddMinutes(schedBreak.TsDuration.TotalMinutes);
                                    //calc time to remove
                                    var atDuration = atTime.Subtract(absenceStartDateTimeTemp);
                                    durationOfAbsenceBreaks = durationOfAbsenceBreaks.Add(atDuration);
                                    continue;
                                }
                            }

                            if (schedBreak.ExitHourDate > absenceStopDateTimeTemp)
                            {
                                // The absence ends inside the latest possible break. With the same
                                // window and an absence ending at 13:30, 13:00–13:30 gives 30
                                // minutes.
                                if (schedBreak.ExitHourDate.AddMinutes(-schedBreak.TsDuration.TotalMinutes) < absenceStopDateTimeTemp)
                                {
                                    //Calc time to remove
                                    var atTime = schedBreak.ExitHourDate.AddMinutes(-schedBreak.TsDuration.TotalMinutes);

                                    var atDuration = absenceStopDateTimeTemp.Subtract(atTime);
                                    durationOfAbsenceBreaks = durationOfAbsenceBreaks.Add(atDuration);
                                }
                            }
                        }
                    }
                }
                else if (absenceStartDateTimeTemp <= schedBreak.EntryHourDate && absenceStopDateTimeTemp >= schedBreak.ExitHourDate)
                {
                    //Time to add to total = total
                    var breackDuration = schedBreak.ExitHourDate.Subtract(schedBreak.EntryHourDate);

                    // A fixed break is credited at most its duration, even when its entry and exit
                    // span longer.
                    if (breackDuration > schedBreak.TsDuration)
                    {
                        //Time to add to total = schedule duration
                        breackDuration = schedBreak.TsDuration;
                    }
                    durationOfAbsenceBreaks = durationOfAbsenceBreaks.Add(breackDuration);
                }
                else if (schedBreak.EntryHourDate < absenceStartDateTimeTemp && schedBreak.ExitHourDate > absenceStartDateTimeTemp)
                {
                    //Inicio na hora da entrada do break - tem de ser contabilizado X...fim na proxima a seguir a saida do break.
                    var atDuration = schedBreak.ExitHourDate.Subtract(absenceStartDateTimeTemp);
                    // The break is already running when the absence starts, so it is counted from
                    // the absence start to the break exit. A 12:00–13:00 break and an absence from
                    // 12:30 give 30 minutes.
                    durationOfAbsenceBreaks = durationOfAbsenceBreaks.Add(atDuration);
                }
                else if (schedBreak.ExitHourDate > absenceStopDateTimeTemp && schedBreak.EntryHourDate < absenceStopDateTimeTemp)
                {
                    //Inicio na hora da entrada do break, fim na hora de sair do break (contabiliza-se só o início)
                    //from 12:00 to 13:30
                    //17:00 to 18:00
                    var atDuration = absenceStopDateTimeTemp.Subtract(schedBreak.EntryHourDate);
                    // The break is still running when the absence ends, so it is counted from the
                    // break entry to the absence stop. A 12:00–13:00 break and an absence until
                    // 12:20 give 20 minutes.
                    durationOfAbsenceBreaks = durationOfAbsenceBreaks.Add(atDuration);
                }
            }

            return durationOfAbsenceBreaks;
        }
    }
}
