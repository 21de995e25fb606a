/*
 * Computes one employee's day on the partial Core class. It pairs break exits and returns with
 * scheduled breaks, marking those movements as ignored and booking fault absences. It finds the
 * geographic zone a coordinate falls in. It also fills a WorkResumeDto with meal, compensatory
 * break, overtime split, night work, pending-approval flags, display colors and the displayed
 * extra hours. The WorkResumeDto and ScheduleDto are shared state: DetermineColors reads the
 * pending-approval flags that GetApprovalStatus sets, and CalculateCompensatoryBreak takes the
 * minutes that CalculateCompensatoryBreakMinutes returns. Durations are kept both as TimeSpan
 * fields and as DateTime values offset from SharedUtils.GetMinimunDate(). Settings come from
 * _logic.Parameters.ParametersDto and data from _logic.DbMethods and _logic.Database.
 */
using DataLayer;
using log4net;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Linq;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using time.track.utils;
using static System.Net.Mime.MediaTypeNames;

namespace time.track.logic
{
    public partial class Core
    {
        /// <summary>
        /// Processa os tempos e marcações de ponto das pausas que necessitam
        /// </summary>
        /// <param name="idEmployees"></param>
        /// <param name="schedule"></param>
        /// <param name="todayTimeMovementsList"></param>
        /// <param name="listAbsencesOfDay"></param>
        /// <param name="tsTotalAbsences"></param>
        public void ProccessTimeAndMovsFromBreaks(Guid idEmployees, ScheduleDto schedule,
            List<MovementDto> todayTimeMovementsList,
            List<AbsenceWithReasonDto> listAbsencesOfDay, ref TimeSpan tsTotalAbsences)
        {
            // Matches each flagged scheduled break with one exit and return pair among the day's
            // movements. It marks that pair with IgnoreToBreakTime and IgnoreMove and books time
            // beyond the allowed break as a fault absence through CheckIfCanAddAbsence, which also
            // receives tsTotalAbsences by reference. Any exception is logged and swallowed, so
            // flags and absences set before the failure remain.
            try
            {
                // With two or fewer movements there is no inner movement to treat as a break,
                // because the first and last movements are never examined below.
                if (todayTimeMovementsList.Count > 2)
                {
                    if (schedule.BreaksList.Count > 0)
                    {
                        for (int i = 0; i < schedule.BreaksList.Count; i++)
                        {
                            BreakDto breakDto = schedule.BreaksList[i];
                            if (breakDto.ProccessTimeAndMovs)
                            {
                                // Only inner movements are scanned, from the second to the
                                // second-to-last, so the day's first entry and final exit are
                                // never paired with a break.
                                for (int j = 1; j < todayTimeMovementsList.Count - 1; j++)
                                {
                                    MovementDto movementDto = todayTimeMovementsList[j];
                                    // Times come from SharedUtils.GetCorrectMovementDate with the
                                    // IgnoreSecondsOfMovements setting, applied the same way to
                                    // every movement compared below.
                                    DateTime movementTime = SharedUtils.GetCorrectMovementDate(_logic.Parameters.ParametersDto.IgnoreSecondsOfMovements, movementDto);
                                    // Only exit movements start a pair. An entry found here is
                                    // skipped and can only be consumed as the return of the exit
                                    // before it.
                                    if (SharedUtils.IsExitMovement(movementDto.MovimentType))
                                    {
                                        // The window is inclusive at both ends, from
                                        // StartEntryHourDate to StopExitHourDate.
                                        if (movementTime >= breakDto.StartEntryHourDate && movementTime <= breakDto.StopExitHourDate) //Marcação de saída de pausa acontece na hora certa da pausa
                                        {
                                            // The return must also be an inner movement. When the
                                            // following movement is the day's last one, only the
                                            // exit is flagged below and no absence is booked.
                                            if (j + 1 < todayTimeMovementsList.Count - 1)
                                            {
                                                MovementDto movementDto2 = todayTimeMovementsList[j + 1];
                                                DateTime movementTime2 = SharedUtils.GetCorrectMovementDate(_logic.Parameters.ParametersDto.IgnoreSecondsOfMovements, movementDto2);
                                                TimeSpan tsMovementsTimeInterval = movementTime2 - movementTime;

                                                // When the gap is more than twice the break length
                                                // and the return falls after the next break's window
                                                // opens, the pair is left for the next break. In
                                                // that case continue moves on without flagging
                                                // anything. Example: a 30-minute break, exit 12:05
                                                // and return 15:10 with the next window opening at
                                                // 15:00 give a 185-minute gap over 60, so the pair
                                                // is skipped. The return is not checked to be an
                                                // entry here.
                                                if (tsMovementsTimeInterval > breakDto.TsDuration.Add(breakDto.TsDuration) 
                                                    && i + 1 < schedule.BreaksList.Count && movementTime2 > schedule.BreaksList[i + 1].StartEntryHourDate)
                                                    continue;

                                                movementDto2.IgnoreToBreakTime = true;
                                                movementDto2.IgnoreMove = true;
                                                // A window longer than the duration means a flexible
                                                // break, so only the excess over TsDuration is a
                                                // fault, placed to end at the return. Example:
                                                // duration 30 minutes, exit 12:10, return 12:55 give
                                                // 45 minutes, so 15 minutes are booked from 12:40 to
                                                // 12:55.
                                                if (breakDto.TsInterval > breakDto.TsDuration)
                                                {
                                                    if (tsMovementsTimeInterval > breakDto.TsDuration)
                                                    {
                                                        var tsAbsence = tsMovementsTimeInterval - breakDto.TsDuration;
                                                        CheckIfCanAddAbsence(idEmployees, movementTime2.Add(-tsAbsence), movementTime2,
                                                            Oids.idReasonsFault, false, false, schedule, listAbsencesOfDay, ref tsTotalAbsences);
                                                    }
                                                }
                                                else if (movementTime2 > breakDto.StopExitHourDate)
                                                {
                                                    // For a fixed break, where window and duration
                                                    // match, returning after StopExitHourDate books the
                                                    // lateness from the scheduled ExitHourDate to the
                                                    // actual return.
                                                    CheckIfCanAddAbsence(idEmployees, breakDto.ExitHourDate, movementTime2,
                                                        Oids.idReasonsFault, false, false, schedule, listAbsencesOfDay, ref tsTotalAbsences);
                                                }
                                            }
                                            // The exit is flagged even when no return could be
                                            // checked. The break statement ends the scan, so each
                                            // break consumes at most one pair.
                                            movementDto.IgnoreToBreakTime = true;
                                            movementDto.IgnoreMove = true;
                                            break;
                                        }
                                        else if (j + 1 < todayTimeMovementsList.Count - 1)
                                        {
                                            // An exit outside the window still belongs to this
                                            // break when the next inner movement is an entry that
                                            // lands inside the window, or when the pair straddles
                                            // the whole window.
                                            var movDto2 = todayTimeMovementsList[j + 1];
                                            var movTime2 = SharedUtils.GetCorrectMovementDate(_logic.Parameters.ParametersDto.IgnoreSecondsOfMovements, movDto2);
                                            if (SharedUtils.IsEntryMovement(movDto2.MovimentType))
                                            {
                                                if (movTime2 >= breakDto.StartEntryHourDate && movTime2 <= breakDto.StopExitHourDate) //Marcação de entrada de pausa aconteceu dentro da pausa escalada
                                                {
                                                    // Flexible break: the same excess rule as above,
                                                    // measured from the early exit to the return inside
                                                    // the window.
                                                    if (breakDto.TsInterval > breakDto.TsDuration)
                                                    {
                                                        TimeSpan tsBreakTime = movTime2 - movementTime;
                                                        if (tsBreakTime > breakDto.TsDuration)
                                                        {
                                                            var tsAbsence = tsBreakTime - breakDto.TsDuration;
                                                            CheckIfCanAddAbsence(idEmployees, movTime2.Add(-tsAbsence), movTime2,
                                                                Oids.idReasonsFault, false, false, schedule, listAbsencesOfDay, ref tsTotalAbsences);
                                                        }
                                                    }
                                                    else if (movementTime < breakDto.StartEntryHourDate)
                                                    {
                                                        // Fixed break with an early exit: the time from the
                                                        // exit to the scheduled EntryHourDate is the fault.
                                                        CheckIfCanAddAbsence(idEmployees, movementTime, breakDto.EntryHourDate,
                                                            Oids.idReasonsFault, false, false, schedule, listAbsencesOfDay, ref tsTotalAbsences);
                                                    }
                                                    // Both movements of the pair are flagged, and the
                                                    // scan for this break ends.
                                                    movDto2.IgnoreToBreakTime = true;
                                                    movDto2.IgnoreMove = true;
                                                    movementDto.IgnoreToBreakTime = true;
                                                    movementDto.IgnoreMove = true;
                                                    break;
                                                }
                                                else if (movementTime < breakDto.StartEntryHourDate && movTime2 > breakDto.StopExitHourDate) //Marcações de saída e de entrada foram fora da pausa escalada
                                                {
                                                    // For a pair that begins before the window and ends
                                                    // after it, a flexible break again books only the
                                                    // excess over TsDuration, ending at the return.
                                                    if (breakDto.TsInterval > breakDto.TsDuration)
                                                    {
                                                        TimeSpan tsBreakTime = movTime2 - movementTime;
                                                        if (tsBreakTime > breakDto.TsDuration)
                                                        {
                                                            var tsAbsence = tsBreakTime - breakDto.TsDuration;
                                                            CheckIfCanAddAbsence(idEmployees, movTime2.Add(-tsAbsence), movTime2,
                                                                Oids.idReasonsFault, false, false, schedule, listAbsencesOfDay, ref tsTotalAbsences);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // A fixed break books two faults: leaving early,
                                                        // from the exit to EntryHourDate, and returning
                                                        // late, from ExitHourDate to the return. Example:
                                                        // break 12:00 to 13:00, exit 11:50, return 13:20
                                                        // give 10 and 20 minutes.
                                                        CheckIfCanAddAbsence(idEmployees, movementTime, breakDto.EntryHourDate,
                                                            Oids.idReasonsFault, false, false, schedule, listAbsencesOfDay, ref tsTotalAbsences);
                                                        CheckIfCanAddAbsence(idEmployees, breakDto.ExitHourDate, movTime2,
                                                            Oids.idReasonsFault, false, false, schedule, listAbsencesOfDay, ref tsTotalAbsences);
                                                    }
                                                    movDto2.IgnoreToBreakTime = true;
                                                    movDto2.IgnoreMove = true;
                                                    movementDto.IgnoreToBreakTime = true;
                                                    movementDto.IgnoreMove = true;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The client id prefixes the log entry only in cloud mode.
                Shared.Log.Error(_logic.UseCloud ? _logic.ClientId + " " : "", ex);
            }
        }

        /// <summary>
        /// Verifica qual é a zona onde o colaborador está.
        /// </summary>
        /// <param name="latitude"></param>
        /// <param name="longitude"></param>
        /// <param name="idEmployee"></param>
        /// <returns>String - Id da zona, caso não encontre nenhuma retorna empty, ou "-1" caso esteja fora do horário da zona</returns>
        public string CheckActualEmployeeZone(string idEmployee, string latitude, string longitude, bool checkHour = true)
        {
            // Finds the first zone whose circle or polygon contains the point. When an employee is
            // given and checkHour is true, it returns "-1" if the current time is outside that
            // zone's hours. It returns an empty string when the coordinates are missing or "0", or
            // when no shape contains the point.
            Shared.Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Check actual employee zone: " + latitude + " " + longitude);
            List<Polygons> listOfPoly = new List<Polygons>();
            // Stays empty unless a shape matches, and is returned as-is whenever no hour check
            // applies.
            string idMyZone = "";

            DataTable dtEmployeesZones;
            DataTable dtEmployee = null;
            // Without an employee id every zone is searched and dtEmployee stays null, which later
            // skips the hour check.
            if (!string.IsNullOrEmpty(idEmployee))
            {
                dtEmployee = _logic.DbMethods.getEmployee(idEmployee.ToString(), true);
                // An employee limited to assigned zones searches only those rows. Any other
                // allowAllZones value searches every zone.
                if (Convert.ToInt32(dtEmployee.Rows[0]["allowAllZones"]) == (int)Enums.YesNo.No)
                {
                    dtEmployeesZones = _logic.DbMethods.GetEmployeesZones(idEmployee);
                }
                else
                {
                    dtEmployeesZones = _logic.DbMethods.GetZones("", true);
                }
            }
            else
            {
                dtEmployeesZones = _logic.DbMethods.GetZones("", true);
            }

            // Missing coordinates, or a latitude or longitude given exactly as "0", mean no
            // position, so no zone is reported.
            if (string.IsNullOrEmpty(latitude) || string.IsNullOrEmpty(longitude) || latitude == "0" || longitude == "0")
            {
                return "";
            }

            // Each polygon row holds one coordinate string. Rows sharing an idPolygons are
            // therefore grouped into one Polygons entry, with the coordinates kept in row order.
            foreach (DataRow employeeZoneRow in dtEmployeesZones.Rows)
            {
                DataTable dtPolygons = _logic.DbMethods.GetPolygons(employeeZoneRow["idZones"].ToString());
                dtPolygons.Columns.Add("Position", typeof(double));

                foreach (DataRow row in dtPolygons.Rows)
                {
                    // The first row seen for a polygon creates its entry, taking type, zone and
                    // radius from that row. Later rows only append their coordinate.
                    if (!listOfPoly.Where(x => x.idPolygons.Equals(Guid.Parse(row["idPolygons"].ToString()))).Any())
                    {
                        listOfPoly.Add(new Polygons
                        {
                            idPolygons = Guid.Parse(row["idPolygons"].ToString()),
                            idZones = Guid.Parse(row["idZones"].ToString()),
                            type = row["type"].ToString(),
                            coordinates = new List<Coordinates>(),
                            radius = row["radius"].ToString()
                        });

                        listOfPoly.Last().coordinates.Add(new Coordinates
                        {
                            coordinates = row["coordinates"].ToString()
                        });
                    }
                    else if (listOfPoly.Where(x => x.idPolygons.Equals(Guid.Parse(row["idPolygons"].ToString()))).Any())
                    {
                        listOfPoly.Where(x => x.idPolygons.Equals(Guid.Parse(row["idPolygons"].ToString()))).FirstOrDefault().coordinates.Add(new Coordinates
                        {
                            coordinates = row["coordinates"].ToString()
                        });
                    }
                }
            }
            // Shapes are tested in the order they were collected, zone by zone, and the first
            // containing shape decides the zone.
            if (listOfPoly.Count > 0)
            {
                foreach (var poly in listOfPoly)
                {
                    double LatitudePoint = SharedUtils.GetDouble(latitude);
                    double LongitudePoint = SharedUtils.GetDouble(longitude);
                    double polyLat;
                    double polyLon;
                    double polyRa;
                    Guid idTemp;

                    if (poly.type.Equals("circle"))
                    {
                        // A circle uses only its first coordinate string, split at the comma into
                        // latitude and longitude, together with the radius column. The point is
                        // inside when the Utils.GetDistance result times 1000 is below the radius.
                        var splitedCoordinates = poly.coordinates[0].coordinates.Split(',');
                        polyLat = SharedUtils.GetDouble(splitedCoordinates[0].Trim());
                        polyLon = SharedUtils.GetDouble(splitedCoordinates[1].Trim());
                        polyRa = SharedUtils.GetDouble(poly.radius.Trim());

                        if (Utils.GetDistance(LatitudePoint, LongitudePoint, polyLat, polyLon) * 1000 < polyRa)
                        {
                            idTemp = poly.idZones;
                            idMyZone = idTemp.ToString();
                            Shared.Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "idZones: " + idMyZone);
                            break;
                        }
                    }
                    else
                    {
                        // Any other type is a polygon. Its vertices are built in stored order with
                        // latitude as X and longitude as Y, narrowed to float, and tested with
                        // Utils.IsCurrentLocationInPolygon using the same axis order for the
                        // point.
                        var coordinatesArray = new System.Drawing.PointF[poly.coordinates.Count];
                        coordinatesArray.Initialize();

                        foreach (var poly2 in poly.coordinates)
                        {
                            var splitedCoordinates = poly2.coordinates.Split(',');
                            polyLat = SharedUtils.GetDouble(splitedCoordinates[0].Trim());
                            polyLon = SharedUtils.GetDouble(splitedCoordinates[1].Trim());
                            coordinatesArray[poly.coordinates.IndexOf(poly2)] = new System.Drawing.PointF(Convert.ToSingle(polyLat), Convert.ToSingle(polyLon));
                        }

                        if (Utils.IsCurrentLocationInPolygon(coordinatesArray, new System.Drawing.PointF(Convert.ToSingle(LatitudePoint), Convert.ToSingle(LongitudePoint))))
                        {
                            idTemp = poly.idZones;
                            idMyZone = idTemp.ToString();
                            Shared.Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "idZones: " + idMyZone);
                            break;
                        }
                    }
                }
            }

            // The hour check needs a matched zone, a loaded employee and checkHour. Lookups
            // without an employee, and calls with checkHour false, return the zone without it.
            if (!string.IsNullOrEmpty(idMyZone) && dtEmployee != null && dtEmployee.Rows.Count > 0 && dtEmployeesZones != null && dtEmployeesZones.Rows.Count > 0 && checkHour)
            {
                // The zone's row is found by id in the same table the shapes came from, and it
                // supplies startHour and endHour.
                var rowSelected = dtEmployeesZones.Select("idZones = '" + idMyZone + "'");

                if (rowSelected.Length > 0)
                {
                    DateTime startHour = Convert.ToDateTime(rowSelected[0]["startHour"].ToString());
                    DateTime endHour = Convert.ToDateTime(rowSelected[0]["endHour"].ToString());

                    // Only the time of day of startHour and endHour is kept, moved onto today's
                    // date taken from DateTime.Now.
                    startHour = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, startHour.Hour, startHour.Minute, startHour.Second);
                    endHour = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, endHour.Hour, endHour.Minute, endHour.Second);

                    // An overnight window spans two days. Example: 22:00 to 06:00 becomes
                    // today 22:00 to tomorrow 06:00, or yesterday 22:00 to today 06:00 when
                    // checked at or before 06:00.
                    if (endHour < startHour)
                    {
                        if (DateTime.Now <= endHour)
                        {
                            startHour = startHour.AddDays(-1);
                        }
                        else
                        {
                            endHour = endHour.AddDays(1);
                        }
                    }

                    // Both ends are inclusive. Outside the window "-1" is returned instead of the
                    // zone id.
                    if (DateTime.Now >= startHour && DateTime.Now <= endHour)
                    {
                        return idMyZone;
                    }

                    return "-1";
                }
            }

            // Reached when no zone matched, when no hour check applied, or when the zone's row was
            // not found.
            return idMyZone;
        }

        public void CalculateMeal(WorkResumeDto workResume, ScheduleDto schedule)
        {
            // Sets Meal to 1 when effective work passes a threshold, and never sets it back to 0.
            // Scheduled days use MinimumWokTimeToCountMeal and days off use
            // MinimumWokTimeOnDayOffToCountMeal, each only when above zero. Otherwise the day
            // needs more than half of MinWorkHoursTimeSpan. Example: with no thresholds and an
            // 8-hour minimum, 241 effective minutes exceed 240 and earn a meal.
            if (_logic.Parameters.ParametersDto.MinimumWokTimeToCountMeal > 0 &&
                schedule.EmployeeHasSchedule)
            {
                // The comparison is strict, so effective minutes equal to the threshold earn no
                // meal.
                if (workResume.FullEfectiveWorkHoursTimeSpan.TotalMinutes > _logic.Parameters.ParametersDto.MinimumWokTimeToCountMeal)
                {
                    workResume.Meal = 1;
                }
            }
            else if (_logic.Parameters.ParametersDto.MinimumWokTimeOnDayOffToCountMeal > 0 &&
            !schedule.EmployeeHasSchedule)
            {
                if (workResume.FullEfectiveWorkHoursTimeSpan.TotalMinutes > _logic.Parameters.ParametersDto.MinimumWokTimeOnDayOffToCountMeal)
                {
                    workResume.Meal = 1;
                }
            }
            else if ((workResume.MinWorkHoursTimeSpan.TotalMinutes / 2) <
                        workResume.FullEfectiveWorkHoursTimeSpan.TotalMinutes)
            {
                workResume.Meal = 1;
            }
        }

        public void CalculateCompensatoryBreak(EmployeeParameterSettings employeeParameters, ScheduleDto schedule, WorkResumeDto workResume,
            double compensatoryBreakMinutes, TimeSpan discountFromCompensatoryBreakTime)
        {
            // Employees without an hour package, weekly complementary break days and
            // rest-between-shifts mode all take the minutes passed in. CompensatoryBreak
            // accumulates them, while CompensatoryBreakSeconds is overwritten with the same amount
            // in seconds.
            if (!employeeParameters.PackageHourDay || schedule.WeeklyComplementaryBreak || _logic.Parameters.ParametersDto.CompensatoryBreakCalculatedThroughRestHoursBetweenShifts)
            {
                workResume.CompensatoryBreak = workResume.CompensatoryBreak.AddMinutes(compensatoryBreakMinutes);
                workResume.CompensatoryBreakSeconds = (int)(compensatoryBreakMinutes * 60);
            }
            else if (employeeParameters.HourPackageNotCountNightWork)
            {
                // Hour-package employees whose package does not count night work get a quarter of
                // the extra night minutes instead of the passed value. Example: 120 extra night
                // minutes give 30 minutes, or 1800 seconds.
                compensatoryBreakMinutes = workResume.ExtraNightTimeSpan.TotalMinutes * 0.25;
                workResume.CompensatoryBreak = workResume.CompensatoryBreak.AddMinutes(compensatoryBreakMinutes);
                workResume.CompensatoryBreakSeconds = (int)(compensatoryBreakMinutes * 60);
            }
            // The discount is subtracted in every case, including when neither branch ran, so the
            // seconds can go below zero.
            workResume.CompensatoryBreakSeconds -= (int)discountFromCompensatoryBreakTime.TotalSeconds;
        }

        public double CalculateCompensatoryBreakMinutes(WorkResumeDto workResume, ScheduleDto schedule, DateTime date, EmployeesWorkResumeInformation employeesWorkResumeInformation)
        {
            double compensatoryBreakMinutes = 0;
            // In rest-between-shifts mode the break is the shortfall of an 11-hour rest between
            // today's scheduled exit and tomorrow's scheduled entry. The dictionary must hold an
            // entry for the next day, or its indexer throws.
            if (_logic.Parameters.ParametersDto.CompensatoryBreakCalculatedThroughRestHoursBetweenShifts
                    && schedule.EmployeeHasSchedule)
            {
                ScheduleDto tomorrowSchedule = employeesWorkResumeInformation.SchedulesDictionary[date.Date.AddDays(1)];
                if (tomorrowSchedule.EmployeeHasSchedule)
                {
                    DateTime exitHourDateWithRest = schedule.ExitHourDate.AddHours(11);
                    if (exitHourDateWithRest > tomorrowSchedule.EntryHourDate)
                    {
                        // Example: an exit at 23:00 plus 11 hours is 10:00 the next day, so with
                        // tomorrow's entry at 08:00, 120 minutes are returned. A rest of 11 hours
                        // or more returns 0.
                        compensatoryBreakMinutes = (exitHourDateWithRest - tomorrowSchedule.EntryHourDate).TotalMinutes;
                    }
                }
            }
            else
            {
                // Otherwise the result is a quarter of all extra, weekly complementary break and
                // holiday time, both up to and beyond 8 hours. Example: 2 hours of extra daytime
                // plus 2 holiday hours make 240 minutes and give 60.
                compensatoryBreakMinutes =
                    (workResume.ExtraDiurnalTimeSpan.TotalMinutes + workResume.ExtraNightTimeSpan.TotalMinutes +
                    workResume.WeeklyComplementaryBreakUntil8hTimeSpan.TotalMinutes + workResume.WeeklyComplementaryBreakAfter8hTimeSpan.TotalMinutes +
                    workResume.HolidayUntil8hTimeSpan.TotalMinutes + workResume.HolidayAfter8hTimeSpan.TotalMinutes) * 0.25;
            }

            return compensatoryBreakMinutes;
        }

        public void CalculateDateTimes(WorkResumeDto workResume, ScheduleDto schedule, DateTime date,
            EmployeeParameterSettings employeeParameters, DateTime lastMove)
        {
            // Puts the day's effective work into one category, checked in this order: weekly
            // required break, weekly complementary break, holiday, and otherwise overtime beyond
            // MinWorkHoursTimeSpan. Durations are stored as offsets from
            // SharedUtils.GetMinimunDate().
            if (schedule.WeeklyRequiredBreak)
            {
                // 480 minutes is 8 hours, and work beyond it goes to the After8h field. Example:
                // 9.5 hours store 8 hours in Until8h and 1.5 hours in After8h. 7 hours go to
                // Until8h only, and After8h is left untouched.
                if (workResume.FullEfectiveWorkHoursTimeSpan.TotalMinutes > 480)
                {
                    workResume.WeeklyRequiredBreakUntil8h = SharedUtils.GetMinimunDate().AddHours(8);
                    workResume.WeeklyRequiredBreakAfter8h = SharedUtils.GetMinimunDate().Add(workResume.FullEfectiveWorkHoursTimeSpan
                                                                                 .Subtract(TimeSpan
                                                                                     .FromHours(8)));
                }
                else
                {
                    workResume.WeeklyRequiredBreakUntil8h = SharedUtils.GetMinimunDate().Add(workResume.FullEfectiveWorkHoursTimeSpan);
                }
            }
            else if (schedule.WeeklyComplementaryBreak)
            {
                if (workResume.FullEfectiveWorkHoursTimeSpan.TotalMinutes > 480)
                {
                    workResume.WeeklyComplementaryBreakUntil8h = SharedUtils.GetMinimunDate().AddHours(8);
                    workResume.WeeklyComplementaryBreakAfter8h = SharedUtils.GetMinimunDate().Add(workResume.FullEfectiveWorkHoursTimeSpan
                                                                                 .Subtract(TimeSpan
                                                                                     .FromHours(8)));
                }
                else
                {
                    workResume.WeeklyComplementaryBreakUntil8h = SharedUtils.GetMinimunDate().Add(workResume.FullEfectiveWorkHoursTimeSpan);
                }
            }
            else if (workResume.IsHoliday)
            {
                if (workResume.FullEfectiveWorkHoursTimeSpan.TotalMinutes > 480)
                {
                    workResume.HolidayUntil8h = SharedUtils.GetMinimunDate().AddHours(8);
                    workResume.HolidayAfter8h = SharedUtils.GetMinimunDate().Add(workResume.FullEfectiveWorkHoursTimeSpan
                                                                                 .Subtract(TimeSpan
                                                                                     .FromHours(8)));
                }
                else
                {
                    workResume.HolidayUntil8h = SharedUtils.GetMinimunDate().Add(workResume.FullEfectiveWorkHoursTimeSpan);
                }
            }
            else if (workResume.FullEfectiveWorkHoursTimeSpan.TotalMinutes > workResume.MinWorkHoursTimeSpan.TotalMinutes)
            {
                // The surplus over the minimum is split into night and daytime overtime around the
                // hour taken from ExtraHourNightShift, with the night part ending at the last
                // movement.
                var pHHourFreeValueTimeSpan = workResume.FullEfectiveWorkHoursTimeSpan -
                                              workResume.MinWorkHoursTimeSpan;

                var hourFree = date.Date.Add(employeeParameters.ExtraHourNightShift.TimeOfDay);
                // A night-start hour at or before the schedule's StartOfDay belongs to the next
                // day, so it moves one day forward. Example: a day starting at 06:00 with night
                // from 02:00 makes it 02:00 tomorrow.
                if (hourFree <= schedule.StartOfDay)
                {
                    hourFree = hourFree.AddDays(1);
                }

                if (lastMove > hourFree)
                {
                    TimeSpan timeAfterHourFree = lastMove - hourFree;
                    // When the time after the night-start hour covers the whole surplus, all of it
                    // is night overtime ending at lastMove, and the daytime fields are not set.
                    if (timeAfterHourFree.TotalMinutes > pHHourFreeValueTimeSpan.TotalMinutes)
                    {
                        workResume.ExtraNight = SharedUtils.GetMinimunDate().Add(pHHourFreeValueTimeSpan);
                        workResume.ExtraNightEnd = lastMove;
                        workResume.ExtraNightStart = lastMove.Add(-pHHourFreeValueTimeSpan);
                    }
                    else
                    {
                        // Otherwise the night part runs from the night-start hour to lastMove, and
                        // the rest is daytime overtime ending at the night-start hour. Example: a
                        // 3-hour surplus, night from 22:00 and a last move at 23:00 give 1 night
                        // hour from 22:00 to 23:00 and 2 daytime hours from 20:00 to 22:00.
                        workResume.ExtraNight = SharedUtils.GetMinimunDate().Add(timeAfterHourFree);
                        workResume.ExtraNightStart = hourFree;
                        workResume.ExtraNightEnd = lastMove;
                        pHHourFreeValueTimeSpan = pHHourFreeValueTimeSpan.Subtract(timeAfterHourFree);
                        workResume.ExtraDiurnalTimeSpan = pHHourFreeValueTimeSpan;
                        workResume.ExtraEnd = hourFree;
                        workResume.ExtraStart = hourFree.Add(-pHHourFreeValueTimeSpan);
                    }
                }
                else
                {
                    // The last movement is not past the night-start hour, so the whole surplus is
                    // daytime overtime ending at lastMove.
                    workResume.ExtraDiurnalTimeSpan = pHHourFreeValueTimeSpan;
                    workResume.ExtraEnd = lastMove;
                    workResume.ExtraStart = workResume.ExtraEnd.Add(-pHHourFreeValueTimeSpan);
                }
            }
        }

        public void GetApprovalStatus(Guid idEmployees, WorkResumeDto workResume, DateTime date)
        {
            // Sets the four pending-approval flags that DetermineColors reads, so it has to run
            // before that method. Movements, absences and vacations are searched from the work
            // resume's StartOfDay to EndOfDay. Hour packages use the calendar day from midnight to
            // SharedUtils.GetEndDay(date).
            List<Guid> employees = new List<Guid> { idEmployees };
            List<MovementDto> movementsToApprove = _logic.Database.GetMovementListDtoNotApproved(employees, workResume.StartOfDay, workResume.EndOfDay);
            List<AbsenceWithReasonDto> absencesToApprove = _logic.Database.GetAbsencesWithReasonListDtoNotApproved(employees, workResume.StartOfDay, workResume.EndOfDay);
            List<VacationDto> vacationsToApprove = _logic.Database.GetVacationListDtoNotApproved(employees, workResume.StartOfDay, workResume.EndOfDay);
            List<HourPackageResumeDto> hoursPackageToApprove = _logic.Database.GetHourPackageResumeListDtoNotApproved(employees, date.Date, SharedUtils.GetEndDay(date));//Se a lista tiver dados significa que há abonos pendentes

            // A null list counts the same as an empty one: nothing is pending.
            workResume.HasMovementsToApprove = movementsToApprove != null && movementsToApprove.Count > 0;
            workResume.HasAbsencesToApprove = absencesToApprove != null && absencesToApprove.Count > 0;
            workResume.HasVacationsToApprove = vacationsToApprove != null && vacationsToApprove.Count > 0;
            workResume.HasHoursPackageToApprove = hoursPackageToApprove != null && hoursPackageToApprove.Count > 0;
        }

        public void DetermineColors(List<AbsenceWithReasonDto> listAbsencesOfDay, WorkResumeDto workResume, DateTime date, List<MovementDto> todayTimeMovementsList)
        {
            try
            {
                // Absences without a reason are dropped first, and the reassignment only replaces
                // the local reference. Colors then follow a fixed priority: absences, vacation,
                // untreated exceptions, pending approvals, holiday, weekend. When none applies,
                // the colors are left as they were.
                listAbsencesOfDay = listAbsencesOfDay?.Where(a => a.Reason != null).ToList();
                if (listAbsencesOfDay != null && listAbsencesOfDay.Count > 0)
                {
                    bool ok = false;
                    // On a day with movements, the first absence whose reason asks for different
                    // colors when movements exist supplies them.
                    if (todayTimeMovementsList.Count > 0)
                    {
                        foreach (AbsenceWithReasonDto absence in listAbsencesOfDay)
                        {
                            ok = absence.Reason.DifferentColorsWhenMovements == (int)Enums.YesNo.Yes;
                            if (ok)
                            {
                                workResume.BackColor = absence.Reason.BackColorWhenMovements;
                                workResume.TextColor = absence.Reason.TextColorWhenMovements;
                                break;
                            }
                        }
                    }
                    // Without such an absence, or without movements, the first absence's normal
                    // colors are used.
                    if (!ok)
                    {
                        workResume.BackColor = listAbsencesOfDay[0].Reason.BackColor;
                        workResume.TextColor = listAbsencesOfDay[0].Reason.TextColor;
                    }
                }
                else if (workResume.IsOnVacancies)
                {
                    if (todayTimeMovementsList.Count > 0 && _logic.Parameters.ParametersDto.VacationsDifferentColorsWhenMovements)
                    {
                        workResume.BackColor = _logic.Parameters.ParametersDto.VacationsBackColorWhenMovements;
                        workResume.TextColor = _logic.Parameters.ParametersDto.VacationsTextColorWhenMovements;
                    }
                    else
                    {
                        workResume.BackColor = _logic.Parameters.ParametersDto.VacationsBackColor;
                        workResume.TextColor = _logic.Parameters.ParametersDto.VacationsTextColor;
                    }
                    // The vacation label is appended to an existing description with a " | "
                    // separator, or set alone when the description is blank.
                    workResume.AbsenceDescription = workResume.AbsenceDescription.Trim() == "" ? Resx.Vacations : workResume.AbsenceDescription + " | " + Resx.Vacations;
                }
                else if (workResume.NotTratedExceptions)
                {
                    workResume.BackColor = _logic.Parameters.ParametersDto.ExceptionsBackColor;
                    workResume.TextColor = _logic.Parameters.ParametersDto.ExceptionsTextColor;
                }
                else if (workResume.HasMovementsToApprove || workResume.HasAbsencesToApprove || workResume.HasVacationsToApprove || workResume.HasHoursPackageToApprove)
                {
                    workResume.BackColor = _logic.Parameters.ParametersDto.ApprovalsBackColor;
                    workResume.TextColor = _logic.Parameters.ParametersDto.ApprovalsTextColor;
                }
                else if (workResume.IsHoliday)
                {
                    workResume.BackColor = _logic.Parameters.ParametersDto.HolidaysBackColor;
                    workResume.TextColor = _logic.Parameters.ParametersDto.HolidaysTextColor;
                }
                else if (Utils.IsWeekend(date))
                {
                    workResume.BackColor = _logic.Parameters.ParametersDto.WeekendsBackColor;
                    workResume.TextColor = _logic.Parameters.ParametersDto.WeekendsTextColor;
                }
            }
            catch
            {
                // Any exception blanks both colors, overwriting whatever was set before the
                // failure.
                workResume.BackColor = "";
                workResume.TextColor = "";
            }
        }

        public void DetermineExtraHoursToDisplay(WorkResumeDto workResume, bool ignoreExtraHours, EmployeeParameterSettings employeeParameters)
        {
            // A manually entered value always wins and is shown in abbreviated hour format.
            if (workResume.ExtraHoursManual)
            {
                workResume.ExtraHoursToDisplay = Utils.DateTimeToStringOnlyHourAbbreviated(workResume.ExtraHoursManualValue, false);
            }
            else
            {
                // Computed extra hours are shown unless ignoreExtraHours is set, or unless the
                // employee is on an hour package whose settings hide extra hours; in those cases
                // "00:00" is shown. They are rounded first only when RoundExtraHours is on, using
                // MinTimeForExtraHours and the RoundExtraHoursUp direction.
                workResume.ExtraHoursToDisplay = !ignoreExtraHours && (_logic.Parameters.ParametersDto.HourPackageShowExtraHours || !employeeParameters.PackageHourDay) ?
                                    SharedUtils.TimeSpanToHourFormat(_logic.Parameters.ParametersDto.RoundExtraHours ?
                                        SharedUtils.RoundTimeSpan(workResume.ExtraHoursTimeSpan, _logic.Parameters.ParametersDto.MinTimeForExtraHours, _logic.Parameters.ParametersDto.RoundExtraHoursUp) :
                                        workResume.ExtraHoursTimeSpan) :
                                    "00:00";

                // A day marked as extra-hours work with nothing to show falls back to the default
                // work information. Because the display text is compared, any path producing
                // "00:00" triggers it.
                if (workResume.ExtraHoursToDisplay == "00:00" && workResume.IdWorkInformation == Oids.idWorkInformationExtraHours)
                {
                    workResume.IdWorkInformation = Oids.idWorkInformationDefault;
                }
            }
        }

        /// <summary>
        /// Processa o trabalho noturno e seus créditos de horas.
        /// </summary>
        /// <param name="date"></param>
        /// <param name="employeeParameters"></param>
        /// <param name="schedule"></param>
        /// <param name="idEmployees"></param>
        /// <param name="typeExtraHoursList"></param>
        /// <param name="todayTimeMovementsList"></param>
        /// <param name="workResume"></param>
        public void HandleNightWork(DateTime date, EmployeeParameterSettings employeeParameters, ScheduleDto schedule,
                                    Guid idEmployees, List<TypeExtraHourDto> typeExtraHoursList,
                                    List<MovementDto> todayTimeMovementsList, WorkResumeDto workResume)
        {
            // Days under the one-move-a-day setting, or with no movements, get no night work and
            // no extra-hour records, and NightWork is left untouched.
            if (employeeParameters.OneMoveADay || todayTimeMovementsList == null || todayTimeMovementsList.Count == 0)
            {
                return;
            }

            DateTime[] nightPeriods = CalculateNightWorkPeriods(date, employeeParameters, schedule);
            
            double nightHours;
            
            if (schedule.CountAsNightHours)
            {
                // When the schedule counts its hours as night hours, night time is the expected
                // hours capped at the effective work. Example: 8 expected hours and 6.5 effective
                // give 6.5.
                nightHours = (schedule.TsExpectedWorkHours > workResume.FullEfectiveWorkHoursTimeSpan ? workResume.FullEfectiveWorkHoursTimeSpan : schedule.TsExpectedWorkHours).TotalHours;
            }
            else
            {
                // Otherwise night time is the movement time that falls inside the periods from
                // CalculateNightWorkPeriods.
                nightHours = CalculateNightHours(todayTimeMovementsList, nightPeriods).TotalHours;
            }

            // Night time shorter than ToleranceNightWork minutes is discarded. Example: a
            // tolerance of 15 and 10 night minutes give 0, while exactly 15 minutes is kept.
            if (_logic.Parameters.ParametersDto.ToleranceNightWork > 0 &&
                nightHours > 0)
            {
                if (TimeSpan.FromHours(nightHours).TotalMinutes < _logic.Parameters.ParametersDto.ToleranceNightWork)
                {
                    nightHours = 0;
                }
            }

            // Each configured extra-hour type can add one record: the nocturnal type with the
            // night hours, and the holiday, Sunday and Saturday types with all effective hours.
            // The checks are independent, so a Sunday holiday with both types configured gets two
            // records.
            foreach (TypeExtraHourDto typeExtraHour in typeExtraHoursList)
            {
                if (typeExtraHour.IdTypeExtraHours == Oids.idTypeExtraHoursNocturnal && nightHours > 0)
                {
                    AddExtraHoursDto(idEmployees, date, date, (decimal)nightHours,
                        typeExtraHour.IdTypeExtraHours, typeExtraHour.IdTypeExtraHoursByCountry);
                }

                if (typeExtraHour.IdTypeExtraHours == Oids.idTypeExtraHoursWorkOnHolidays && workResume.IsHoliday)
                {
                    AddExtraHoursDto(idEmployees, date, date, (decimal)workResume.FullEfectiveWorkHoursTimeSpan.TotalHours,
                        typeExtraHour.IdTypeExtraHours, typeExtraHour.IdTypeExtraHoursByCountry);
                }

                if (typeExtraHour.IdTypeExtraHours == Oids.idTypeExtraHoursWorkOnSundays && date.DayOfWeek == DayOfWeek.Sunday)
                {
                    AddExtraHoursDto(idEmployees, date, date, (decimal)workResume.FullEfectiveWorkHoursTimeSpan.TotalHours,
                        typeExtraHour.IdTypeExtraHours, typeExtraHour.IdTypeExtraHoursByCountry);
                }

                if (typeExtraHour.IdTypeExtraHours == Oids.idTypeExtraHoursWorkOnSaturdays && date.DayOfWeek == DayOfWeek.Saturday)
                {
                    AddExtraHoursDto(idEmployees, date, date, (decimal)workResume.FullEfectiveWorkHoursTimeSpan.TotalHours,
                        typeExtraHour.IdTypeExtraHours, typeExtraHour.IdTypeExtraHoursByCountry);
                }
            }

            // NightWork stores the final night hours, after tolerance and including zero, as an
            // offset from the minimum date.
            workResume.NightWork = SharedUtils.GetMinimunDate().AddHours(nightHours);
        }

        /// <summary>
        /// Obtém o tipo de hora extra aplicável.
        /// </summary>
        /// <param name="idEmployees"></param>
        /// <param name="employeeParameters"></param>
        /// <param name="idCountry"></param>
        /// <returns>Tupla com (IsSingleRow, DataTable)</returns>
        public (bool IsSingleRow, DataTable ExtraHours) GetExtraHoursType(Guid idEmployees, EmployeeParameterSettings employeeParameters, string idCountry)
        {
            // Chooses the source of the extra-hour types: the employee's own list when
            // DifferentTypeExtraHours is set, every type for the one country id compared below, or
            // otherwise the country's own list. The flag is true only when the country-specific
            // table is returned.
            bool isSingleRow = false;
            DataTable ehTypes;

            if (employeeParameters.DifferentTypeExtraHours)
            {
                ehTypes = _logic.DbMethods.GetEmployeesTypeExtraHours(idEmployees.ToString());
            }
            else if (idCountry == "45eebe60-f844-40e1-92d5-c1cc1527b450")
            {
                ehTypes = _logic.DbMethods.GetAllTypeExtraHours();
            }
            else
            {
                ehTypes = _logic.DbMethods.GetTypeExtraHoursByCountry(idCountry);
                // A null or empty country list falls back to all types and leaves the flag false.
                if (ehTypes == null || ehTypes.Rows.Count == 0)
                {
                    ehTypes = _logic.DbMethods.GetAllTypeExtraHours();
                }
                else
                {
                    isSingleRow = true;
                }
            }

            return (isSingleRow, ehTypes);
        }
    }
}
