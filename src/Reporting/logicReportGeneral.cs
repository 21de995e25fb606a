/*
 * GetMovementLocation turns one punch into a short origin label by looking it up in a movements
 * table. AddRow copies a long list of per-day values into a new row of a DataTable built by the
 * caller. The two methods share no state, and each works only on the tables passed to it. AddRow
 * needs the target table to already have every column it writes, with compatible types. When a
 * column is missing it logs the error instead of throwing, so the caller is left with a skipped
 * row and no error.
 */
using DataLayer;
using System;
using System.Data;
using System.Linq;
using time.track.utils;
using time.track.logic;
using Shared = time.track.utils.Shared;

namespace Reporting
{
    public partial class logicReportGeneral
    {
        /// <summary>
        /// Returns "(T)", "(A)" or "(M)" for the movement whose date matches exactly. It returns an
        /// empty string when the table is null or no row matches. Only the first matching row is
        /// read, so duplicate timestamps resolve to whichever row Select returns first.
        /// </summary>
        public static string GetMovementLocation(DataTable dtMovements, DateTime movement)
        {
            string movementsLocation = "";
            if (dtMovements != null)
            {
                // The filter compares the date column with the movement formatted as yyyy-MM-dd
                // HH:mm:ss.fff, so a stored date must equal the movement to the millisecond to
                // match.
                var resL = dtMovements.Select(string.Format("date = '{0:yyyy-MM-dd HH:mm:ss.fff}'", movement));
                if (resL != null && resL.Length > 0)
                {
                    // Both values are read with ToString, so a DBNull cell becomes an empty string
                    // rather than throwing. The table must still contain columns named device and
                    // justification, or the row indexer throws.
                    string deviceId = resL[0]["device"].ToString();
                    string justification = resL[0]["justification"].ToString();
                    // Any device other than this fixed id yields "(T)". Only rows from that one
                    // device go on to the justification check.
                    if (deviceId != "1b427d1e-48e0-43b4-b960-30020af78eaa")
                    {
                        movementsLocation = "(T)";
                    }
                    else
                    {
                        // For that device, an exact, case-sensitive match on this justification
                        // text gives "(A)". Any other text, including an empty one, gives "(M)".
                        if (justification == "Marcação Automática")
                        {
                            movementsLocation = "(A)";
                        }
                        else
                        {
                            movementsLocation = "(M)";
                        }
                    }
                }
            }
            return movementsLocation;
        }

        /// <summary>
        /// Builds one row from result's schema and appends it. Every name written below must exist
        /// as a column of result. A missing column, or a value the column type rejects, throws
        /// inside the try; the error is logged and the row is dropped. Optional arguments have
        /// fixed defaults: m1 to m10 and startOfDay use midnight of a fixed day, endOfDay the last
        /// second of that day, the three has/is flags "N", and the text fields empty.
        /// </summary>
        private static void AddRow(DataTable result, 
            string idEmployee, 
            int number, 
            string name, 
            string depName, 
            string date, 
            string dateStr,
            string weekDayName, 
            string weekCalc, 
            string movEntry1, 
            string movExit1, 
            string movEntry2, 
            string movExit2, 
            string movEntry3, 
            string movExit3, 
            string movEntry4, 
            string movExit4, 
            string movEntry5, 
            string movExit5, 
            string expectedHours, 
            string efectiveHoursOriginal, 
            string extraHours, 
            string late, 
            string extraInfo, 
            string absenceInfo, 
            string hasErrors, 
            string hoursExpectedWork, 
            string hoursEfectiveWork, 
            string hoursLateTime, 
            string hoursExtra, 
            string textColor, 
            string backColor, 
            string rhEmployeeNumber, 
            string scheduleInfo, 
            string packageHoursMonthBefore, 
            string packageHoursBalanceDay, 
            string packageHoursBalanceMonth, 
            string packageHoursBalanceMonthAccumulated, 
            string idWorkResume, 
            string m1 = "2021-01-01 00:00:00", 
            string m2 = "2021-01-01 00:00:00", 
            string m3 = "2021-01-01 00:00:00", 
            string m4 = "2021-01-01 00:00:00", 
            string m5 = "2021-01-01 00:00:00", 
            string m6 = "2021-01-01 00:00:00", 
            string m7 = "2021-01-01 00:00:00", 
            string m8 = "2021-01-01 00:00:00", 
            string m9 = "2021-01-01 00:00:00", 
            string m10 = "2021-01-01 00:00:00", 
            string startOfDay = "2021-01-01 00:00:00", 
            string endOfDay = "2021-01-01 23:59:59", 
            string nightWork = "", 
            string extraHoursOriginalValue = "", 
            string extraHoursManualValue = "", 
            string packageHoursBalanceDayManual = "", 
            string idHoursPackageResume = "", 
            string packageHoursBalanceDayOriginal = "", 
            string efectiveHours = "", 
            string fullEfectiveWorkHours = "", 
            bool closed = false, 
            string movementsDetails = "", 
            bool exists = false, 
            bool faults = false, 
            string extraHoursDefault = "",
            string extraHoursFirstExtraHour = "",
            string extraHoursSecondExtraHour = "",
            string extraHoursThirdExtraHour = "",
            string extraHoursSaturdays = "",
            string extraHoursSundays = "",
            string extraHoursHolidays = "",
            string extraHoursDay = "",
            string extraHoursNight = "",
            string extraHoursNocturnal = "",
            string extraHoursUntilLimit = "",
            string extraHoursAfterLimit = "",
            string extraHoursOnDayOff = "",
            string extraHoursWorkOnHolidays = "",
            string extraHoursWorkOnSundays = "",
            string extraHoursWorkOnSaturdays = "",

            string extraHoursFirstExtraHourNight = "",
            string extraHoursSecondExtraHourNight = "",
            string extraHoursOnDayOffNight = "",

            string zones = "",
            bool efectiveWorkHoursManual = false,
            string efectiveWorkHoursManualValue = "",
            bool closedToEmployees = false,
            string observations = "",
            string diurnalWork = "",
            string hasVacations = "N",
            string hasAbsences = "N",
            string isDayOff = "N")
        {
            try
            {
                // NewRow only creates the row; it is not part of result until Rows.Add at the end.
                // An exception part way through therefore leaves result unchanged.
                System.Data.DataRow rowLine = result.NewRow();
                rowLine["idEmployee"] = idEmployee;
                rowLine["number"] = number;
                rowLine["name"] = name;
                rowLine["depName"] = depName;
                rowLine["date"] = date;
                rowLine["dateStr"] = dateStr;
                rowLine["weekDayName"] = weekDayName;
                rowLine["weekCalc"] = weekCalc;
                rowLine["movEntry1"] = movEntry1;
                rowLine["movExit1"] = movExit1;
                rowLine["movEntry2"] = movEntry2;
                rowLine["movExit2"] = movExit2;
                rowLine["movEntry3"] = movEntry3;
                rowLine["movExit3"] = movExit3;
                rowLine["movEntry4"] = movEntry4;
                rowLine["movExit4"] = movExit4;
                rowLine["movEntry5"] = movEntry5;
                rowLine["movExit5"] = movExit5;
                rowLine["expectedHours"] = expectedHours;
                rowLine["efectiveHoursOriginal"] = efectiveHoursOriginal;
                rowLine["extraHours"] = extraHours;
                rowLine["late"] = late;
                rowLine["extraInfo"] = extraInfo;
                rowLine["absenceInfo"] = absenceInfo;
                rowLine["hasErrors"] = hasErrors;
                rowLine["HoursExpectedWork"] = hoursExpectedWork;
                rowLine["HoursEfectiveWork"] = hoursEfectiveWork;
                rowLine["HoursLateTime"] = hoursLateTime;
                rowLine["HoursExtra"] = hoursExtra;
                rowLine["textColor"] = textColor;
                rowLine["backColor"] = backColor;
                rowLine["rhEmployeeNumber"] = rhEmployeeNumber;
                rowLine["scheduleInfo"] = scheduleInfo;
                rowLine["packageHoursMonthBefore"] = packageHoursMonthBefore;
                rowLine["packageHoursBalanceDay"] = packageHoursBalanceDay;
                rowLine["packageHoursBalanceMonth"] = packageHoursBalanceMonth;
                rowLine["packageHoursBalanceMonthAccumulated"] = packageHoursBalanceMonthAccumulated;
                rowLine["idWorkResume"] = idWorkResume;
                rowLine["m1"] = m1;
                rowLine["m2"] = m2;
                rowLine["m3"] = m3;
                rowLine["m4"] = m4;
                rowLine["m5"] = m5;
                rowLine["m6"] = m6;
                rowLine["m7"] = m7;
                rowLine["m8"] = m8;
                rowLine["m9"] = m9;
                rowLine["m10"] = m10;
                rowLine["startOfDay"] = startOfDay;
                rowLine["endOfDay"] = endOfDay;
                rowLine["nightWork"] = nightWork;
                rowLine["extraHoursOriginalValue"] = extraHoursOriginalValue;
                rowLine["extraHoursManualValue"] = extraHoursManualValue;
                rowLine["packageHoursBalanceDayManual"] = packageHoursBalanceDayManual;
                rowLine["idHoursPackageResume"] = idHoursPackageResume;
                rowLine["packageHoursBalanceDayOriginal"] = packageHoursBalanceDayOriginal;
                // closed, exists and faults are passed as bool values, not strings, so the
                // matching columns receive booleans.
                rowLine["closed"] = closed;
                rowLine["movementsDetails"] = movementsDetails;
                rowLine["exists"] = exists;
                rowLine["faults"] = faults;

                // The extra-hours breakdown and its three night variants default to empty strings.
                // A caller that only knows the total extraHours can leave them out.
                rowLine["extraHoursDefault"] = extraHoursDefault;
                rowLine["extraHoursFirstExtraHour"] = extraHoursFirstExtraHour;
                rowLine["extraHoursSecondExtraHour"] = extraHoursSecondExtraHour;
                rowLine["extraHoursThirdExtraHour"] = extraHoursThirdExtraHour;
                rowLine["extraHoursSaturdays"] = extraHoursSaturdays;
                rowLine["extraHoursSundays"] = extraHoursSundays;
                rowLine["extraHoursHolidays"] = extraHoursHolidays;
                rowLine["extraHoursDay"] = extraHoursDay;
                rowLine["extraHoursNight"] = extraHoursNight;
                rowLine["extraHoursNocturnal"] = extraHoursNocturnal;
                rowLine["extraHoursUntilLimit"] = extraHoursUntilLimit;
                rowLine["extraHoursAfterLimit"] = extraHoursAfterLimit;
                rowLine["extraHoursOnDayOff"] = extraHoursOnDayOff;
                rowLine["extraHoursWorkOnHolidays"] = extraHoursWorkOnHolidays;
                rowLine["extraHoursWorkOnSundays"] = extraHoursWorkOnSundays;
                rowLine["extraHoursWorkOnSaturdays"] = extraHoursWorkOnSaturdays;

                rowLine["extraHoursFirstExtraHourNight"] = extraHoursFirstExtraHourNight;
                rowLine["extraHoursSecondExtraHourNight"] = extraHoursSecondExtraHourNight;
                rowLine["extraHoursOnDayOffNight"] = extraHoursOnDayOffNight;
                
                rowLine["zones"] = zones;
                // efectiveWorkHoursManual and closedToEmployees are the other two bool values in
                // this block; the rest are strings.
                rowLine["efectiveWorkHoursManual"] = efectiveWorkHoursManual;
                rowLine["efectiveWorkHoursManualValue"] = efectiveWorkHoursManualValue;
                rowLine["efectiveHours"] = efectiveHours;
                rowLine["fullEfectiveWorkHours"] = fullEfectiveWorkHours;
                rowLine["closedToEmployees"] = closedToEmployees;

                rowLine["observations"] = observations;
                rowLine["diurnalWork"] = diurnalWork;
                // These three flags default to "N" rather than empty, so rows built without them
                // still carry an explicit value.
                rowLine["hasVacations"] = hasVacations;
                rowLine["hasAbsences"] = hasAbsences;
                rowLine["isDayOff"] = isDayOff;

                // This is reached only when every assignment above succeeded; from here on the row
                // belongs to result.
                result.Rows.Add(rowLine);
            }
            catch (Exception ex)
            {
                // Logs the message plus the exception and returns normally. A caller counting rows
                // cannot assume each call added one.
                Shared.Log.Error("Error " + ex.Message, ex);
            }
        }

    }
}
