/*
 * Static helpers that turn loosely typed values into typed ones, do date and schedule arithmetic,
 * classify movement, reason and device ids, and fill DTOs from data rows. The loosely typed values
 * are database cells that may be null or DBNull, and strings. Each object-taking GetX method
 * returns a default for null or DBNull and otherwise passes ToString() to the matching
 * GetXFromString, so each parse rule lives in one place. MapDataRowToObject reads the four
 * type-keyed column tables declared below and calls GetDateTime, GetBool and CryptorEngine.Decrypt
 * on selected columns. Several helpers build quoted, comma-separated id lists for SQL IN clauses.
 * The door helpers convert between door numbers, a 4-bit mask and the list of masks that share a
 * door.
 */
using Force.DeepCloner;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.utils.Enums;

public static class SharedUtils
{
    public static DateTime GetMinimunDate()
    {
        // Also the fallback result of every GetDateTime and GetDateTimeFromString overload that
        // takes no explicit default, so callers can compare against it to detect a missing or
        // unparsable date.
        return new DateTime(2000, 1, 1);
    }
    public static DateTime GetMinimunDateEndDay()
    {
        return new DateTime(2000, 1, 1, 23, 59, 59);
    }
    public static DateTime GetEndDay(this DateTime date)
    {
        // Last second of the same day: midnight of the next day minus one second, e.g. any time on
        // a given day gives 23:59:59 of that day. Sub-second precision is not kept.
        return date.Date.AddDays(1).AddSeconds(-1);
    }

    public static TimeSpan GetTimeSpan(object obj)
    {
        // Null and DBNull both count as no time at all.
        if (obj == null || obj == DBNull.Value)
        {
            return TimeSpan.Zero;
        }

        return GetTimeSpanFromString(obj.ToString());
    }
    /// <summary>
    /// Splits on ':' and reads up to three parts as hours, minutes and seconds; any missing or
    /// non-numeric part counts as 0. Example: "08:30" gives 8h30m0s, "abc" gives zero and "7" gives
    /// 7 hours. Extra parts after the third are ignored. The argument must not be null because
    /// Split is called on it directly.
    /// </summary>
    public static TimeSpan GetTimeSpanFromString(string time)
    {
        string[] timeParts = time.Split(':');

        int hours = 0, minutes = 0, seconds = 0;

        if (timeParts.Length > 0 && int.TryParse(timeParts[0], out int h))
            hours = h;

        if (timeParts.Length > 1 && int.TryParse(timeParts[1], out int m))
            minutes = m;

        if (timeParts.Length > 2 && int.TryParse(timeParts[2], out int s))
            seconds = s;

        return new TimeSpan(hours, minutes, seconds);
    }


    /// <summary>
    /// Computes the next moment a scheduled job should run, relative to DateTime.Now. When no run
    /// can be found it returns a date 50 years ahead. The date parameter is used only in the
    /// non-repeating, not-monthly case.
    /// </summary>
    public static DateTime GetNextRunDate(bool repeat, DateTime date, string daysToRepeat, string time, bool repeatTime, string timeToRepeat, string repeatDuration, bool oneTimePerMonth, int dayOfMonth)
    {
        TimeSpan timeDefaults = GetTimeSpanFromString(time);
        if (!repeat)
        {
            if (oneTimePerMonth)
            {
                // Clamps dayOfMonth to the length of the current month, e.g. 31 in a 28-day month
                // becomes 28. A value below 1 makes the DateTime constructor throw.
                var daysInMonth = DateTime.DaysInMonth(DateTime.Now.Year, DateTime.Now.Month);
                if (dayOfMonth > daysInMonth)
                {
                    dayOfMonth = daysInMonth;
                }
                var dateNextMonth = new DateTime(DateTime.Now.Year, DateTime.Now.Month, dayOfMonth);
                // The check uses midnight of the chosen day, before the time is added, so a
                // dayOfMonth equal to today moves to next month. AddMonths keeps the clamped day:
                // 31 clamped to 28 gives the 28th of the following month.
                if (dateNextMonth < DateTime.Now)
                {
                    dateNextMonth = dateNextMonth.AddMonths(1);
                }
                return dateNextMonth.Date.Add(timeDefaults);
            }
            else
            {
                return date.Date.Add(timeDefaults);
            }
        }
        else
        {
            if (String.IsNullOrEmpty(daysToRepeat))
            {
                // With repeat on but no weekdays selected there is never a run.
                return DateTime.Now.Date.AddYears(50);
            }
            // Interval and duration only matter when repeatTime is set. A zero or unparsable
            // interval falls back to one run per matching day at the base time.
            TimeSpan interval = repeatTime ? GetTimeSpanFromString(timeToRepeat) : TimeSpan.Zero;
            var duration = repeatTime ? GetTimeSpanFromString(repeatDuration) : TimeSpan.Zero;
            var now = DateTime.Now;
            // Eight days are checked, today through the same weekday next week, so a weekday whose
            // run today has already passed is still found a week later.
            for (int i = 0; i < 8; i++)
            {
                DateTime d = now.Date.AddDays(i).Add(timeDefaults);
                // Weekdays are numbered Sunday = 1 to Saturday = 7, the same numbering
                // GetDayOhWeek returns, and daysToRepeat is matched by substring. For example
                // "2,4" matches Monday and Wednesday.
                if (daysToRepeat.Contains(((int)d.DayOfWeek + 1).ToString()))
                {
                    if (repeatTime && interval > TimeSpan.Zero)
                    {
                        // Steps from the base time in interval steps while still inside the
                        // duration window, returning the first slot after now. Example: time
                        // 09:00, interval 02:00 and duration 06:00 give 09:00, 11:00 and 13:00; at
                        // 10:30 the result is 11:00 today.
                        for (var current = d; current < d + duration; current = current.Add(interval))
                        {
                            if (current > now)
                                return current;
                        }
                    }
                    else
                    {
                        if (d > now)
                            return d;
                    }
                }
            }
            return DateTime.Now.Date.AddYears(50);
        }
    }

    public static string HoursMinutesToHourFormat(int hours, int minutes)
    {
        return TimeSpanToHourFormat(new TimeSpan(hours, minutes, 0));
    }

    public static string MinutesToHourFormat(int minutes)
    {
        return TimeSpanToHourFormat(TimeSpan.FromMinutes(minutes));
    }

    public static string HoursToHourFormat(double hours)
    {
        return TimeSpanToHourFormat(TimeSpan.FromHours(hours));
    }
    public static string TimeSpanToHourFormat(TimeSpan ts)
    {
        // Days are folded into the hour count so spans over a day keep counting hours: 1 day 2h30m
        // gives "26:30". Seconds are dropped without rounding, and hours and minutes are padded to
        // two digits.
        var signal = ts.Days * 24 + ts.Hours;
        var h = signal.ToString();
        if (h.Length < 2)
            h = "0" + h;
        var minutes = ts.Minutes.ToString();
        if (minutes.Length < 2)
            minutes = "0" + minutes;
        return h + ":" + minutes;
    }


    /// <summary>
    /// A roundToMinutes of zero or less returns the span unchanged. Otherwise the span is truncated
    /// to whole steps and, if asked, the remainder is rounded. Example with 15: 37 minutes gives 30
    /// because the remainder is 7/15, about 0.47; 38 minutes gives 45 because the remainder is
    /// about 0.53, which is at least 0.5. Seconds below a whole step are lost.
    /// </summary>
    public static TimeSpan RoundTimeSpan(TimeSpan timeSpan, int roundToMinutes, bool roundUpIfHalfOrMore)
    {
        if (roundToMinutes <= 0)
        {
            return timeSpan;
        }
        int totalMinutes = (int)(timeSpan.TotalMinutes / roundToMinutes) * roundToMinutes;
        if (roundUpIfHalfOrMore && ((timeSpan.TotalMinutes % roundToMinutes) / roundToMinutes) >= 0.5)
        {
            totalMinutes += roundToMinutes;
        }
        return TimeSpan.FromMinutes(totalMinutes);
    }



    public static Guid GetGuid(object obj, Guid? defaultValue = null)
    {
        // The default cannot be declared as Guid.Empty in the signature, so null stands for it
        // here.
        if (defaultValue == null)
        {
            defaultValue = Guid.Empty;
        }
        if (obj == null || obj == DBNull.Value)
        {
            return defaultValue.Value;
        }
        return GetGuidFromString(obj.ToString(), defaultValue.Value);
    }
    public static Guid GetGuidFromString(string valueStr, Guid defaultValue)
    {
        if (string.IsNullOrEmpty(valueStr))
        {
            return defaultValue;
        }
        if (Guid.TryParse(valueStr, out Guid id))
        {
            return id;
        }
        return defaultValue;
    }
    public static int GetInt(object obj, int defaultValue = 0)
    {
        if (obj == null || obj == DBNull.Value)
        {
            return defaultValue;
        }
        return GetIntFromString(obj.ToString(), defaultValue);
    }
    /// <summary>
    /// Accepts only whole numbers in int range: "12.5", "1e3" and overflowing values all return
    /// defaultValue.
    /// </summary>
    public static int GetIntFromString(string valueStr, int defaultValue = 0)
    {
        if (string.IsNullOrEmpty(valueStr))
        {
            return defaultValue;
        }
        if (int.TryParse(valueStr, out int val))
        {
            return val;
        }
        return defaultValue;
    }
    /// <summary>
    /// The default is true, so a missing or unrecognised value reads as true unless the caller
    /// passes false.
    /// </summary>
    public static bool GetBool(this object obj, bool defaultValue = true)
    {
        if (obj == null || obj == DBNull.Value)
        {
            return defaultValue;
        }
        return GetBoolFromString(obj.ToString(), defaultValue);
    }
    /// <summary>
    /// Tries bool.TryParse first ("True" and "false" in any case), then the integers 0 and 1, then
    /// the yes/no words after trimming and lower-casing. Any other integer, such as "2", falls
    /// through to the words, matches none and returns defaultValue.
    /// </summary>
    public static bool GetBoolFromString(string valueStr, bool defaultValue = true)
    {
        if (string.IsNullOrEmpty(valueStr))
        {
            return defaultValue;
        }

        if (bool.TryParse(valueStr, out bool boolResult))
        {
            return boolResult;
        }

        if (int.TryParse(valueStr, out int intResult))
        {
            if (intResult == 0 || intResult == 1)
            {
                return intResult == 1;
            }
        }

        valueStr = valueStr.Trim().ToLower();
        if (valueStr == "yes" || valueStr == "y" || valueStr == "true" || valueStr == "t" || valueStr == "sim" || valueStr == "s")
        {
            return true;
        }
        else if (valueStr == "no" || valueStr == "n" || valueStr == "false" || valueStr == "f" || valueStr == "não" || valueStr == "n")
        {
            return false;
        }

        return defaultValue;
    }



    public static DateTime GetDateTime(this object obj, bool ignoreSeconds = false)
    {
        return GetDateTime(obj, GetMinimunDate(), ignoreSeconds);
    }
    /// <summary>
    /// Null or DBNull returns defaultValue as is; it is not passed through the ignoreSeconds step.
    /// </summary>
    public static DateTime GetDateTime(object obj, DateTime defaultValue, bool ignoreSeconds = false)
    {
        if (obj == null || obj == DBNull.Value)
        {
            return defaultValue;
        }
        return GetDateTimeFromString(obj.ToString(), defaultValue, ignoreSeconds);
    }

    public static DateTime GetDateTimeFromString(string valueStr, bool ignoreSeconds = false)
    {
        return GetDateTimeFromString(valueStr, GetMinimunDate(), ignoreSeconds);
    }

    /// <summary>
    /// Uses current-culture parsing, so day and month order in the input follows the machine's
    /// culture. Only strings DateTime rejects reach the TimeSpan branch. There the time is placed
    /// on the same fixed 2000-01-01 day that GetMinimunDate returns, and any day part of the span
    /// is dropped, e.g. "1.08:15" gives 08:15 on that day.
    /// </summary>
    public static DateTime GetDateTimeFromString(string valueStr, DateTime defaultValue, bool ignoreSeconds = false)
    {
        if (string.IsNullOrEmpty(valueStr))
        {
            return defaultValue;
        }
        if (DateTime.TryParse(valueStr, out DateTime val))
        {
            if (ignoreSeconds)
            {
                return IgnoreSeconds(val);
            }
            return val;
        }

        if (TimeSpan.TryParse(valueStr, out TimeSpan time))
        {
            if (ignoreSeconds)
            {
                return new DateTime(2000, 1, 1, time.Hours, time.Minutes, 0); ;
            }
            return new DateTime(2000, 1, 1, time.Hours, time.Minutes, time.Seconds);
        }
        return defaultValue;
    }

    public static DateTime IgnoreSeconds(DateTime dateTime)
    {
        // Zeros both seconds and milliseconds, keeping date, hour and minute. The result's Kind is
        // Unspecified.
        return new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, dateTime.Minute, 0, 0);
    }

    public static double GetDouble(this object obj, double defaultValue = 0)
    {
        if (obj == null || obj == DBNull.Value)
        {
            return defaultValue;
        }
        return GetDoubleFromString(obj.ToString(), defaultValue);
    }
    /// <summary>
    /// Commas are turned into dots before an invariant-culture parse, so "1,5" and "1.5" both give
    /// 1.5. A string with both separators, e.g. "1.234,5", becomes "1.234.5" and falls back to
    /// defaultValue.
    /// </summary>
    public static double GetDoubleFromString(string valueStr, double defaultValue = 0)
    {
        if (string.IsNullOrEmpty(valueStr))
        {
            return defaultValue;
        }
        if (double.TryParse(valueStr.Replace(",", "."), NumberStyles.Any, CultureInfo.InvariantCulture, out double val))
        {
            return val;
        }
        return defaultValue;
    }
    public static decimal GetDecimal(object obj, decimal defaultValue = 0)
    {
        if (obj == null || obj == DBNull.Value)
        {
            return defaultValue;
        }
        return GetDecimalFromString(obj.ToString(), defaultValue);
    }
    /// <summary>
    /// Same comma-to-dot rule as GetDoubleFromString, parsed as decimal.
    /// </summary>
    public static decimal GetDecimalFromString(string valueStr, decimal defaultValue = 0)
    {
        if (string.IsNullOrEmpty(valueStr))
        {
            return defaultValue;
        }
        if (decimal.TryParse(valueStr.Replace(",", "."), NumberStyles.Any, CultureInfo.InvariantCulture, out decimal val))
        {
            return val;
        }
        return defaultValue;
    }

    /// <summary>
    /// Same comma-to-dot rule as GetDoubleFromString, parsed as float.
    /// </summary>
    public static float GetFloatFromString(string valueStr, float defaultValue = 0)
    {
        if (string.IsNullOrEmpty(valueStr))
        {
            return defaultValue;
        }
        if (float.TryParse(valueStr.Replace(",", "."), NumberStyles.Any, CultureInfo.InvariantCulture, out float val))
        {
            return val;
        }
        return defaultValue;
    }
    /// <summary>
    /// Date as shown to the user, for example 31/12/2024 (as Utils.DateTimeToStringToShowToUser).
    /// </summary>
    public static string DateTimeToStringToShowToUser(this DateTime date)
    {
        return date.ToString("dd/MM/yyyy");
    }
    /// <summary>
    /// Years before 1900 are replaced by 2000, keeping month, day and time, so DateTime.MinValue
    /// formats as "2000-01-01 00:00:00" instead of a year-1 date.
    /// </summary>
    public static string DateTimeToString(this DateTime date, string format = "yyyy-MM-dd HH:mm:ss")
    {
        if (date.Year < 1900)
        {
            date = new DateTime(2000, date.Month, date.Day, date.Hour, date.Minute, date.Second);
        }
        return date.ToString(format);
    }

    public static string DateTimeNowToString(string format = "yyyy-MM-dd HH:mm:ss", bool ignoreHours = false)
    {
        // The ignoreHours flag passes today at midnight, so the default format shows 00:00:00.
        return DateTimeToString(ignoreHours ? DateTime.Now.Date : DateTime.Now, format);
    }
    public static string DateTimeToStringOnlyHour(DateTime date)
    {
        return DateTimeToString(date, "HH:mm:ss");
    }
    public static string DateTimeToStringOnlyHourAbbreviated(DateTime date)
    {
        return DateTimeToString(date, "HH:mm");
    }
    public static string DateTimeToStringOnlyDate(DateTime date)
    {
        return DateTimeToString(date, "yyyy-MM-dd");
    }
    public static int BoolToInt(bool value)
    {
        return value ? 1 : 0;
    }

    /// <summary>
    /// Whole years from date to date2, with date2 capped at now. One year is taken off when date2's
    /// month and day come before date's: from the 15th of June to the 14th of June 34 years later
    /// gives 33.
    /// </summary>
    public static int CalculateYearsToDate(DateTime date, DateTime date2)
    {
        if (date2 > DateTime.Now)
        {
            date2 = DateTime.Now;
        }
        int age = date2.Year - date.Year;
        if (date2.Month < date.Month || (date2.Month == date.Month && date2.Day < date.Day))
            age--;
        return age;
    }


    /// <summary>
    /// Moves the time of day from date onto startOfDay's calendar day, then shifts it at most one
    /// day each way so it falls between startOfDay and endOfDay. Example: a shift from 22:00 to
    /// 06:00 the next day puts 02:00 first on the start day, which is before 22:00, so it moves one
    /// day forward.
    /// </summary>
    public static DateTime CorrectDate(DateTime date, DateTime startOfDay, DateTime endOfDay)
    {
        date = new DateTime(startOfDay.Year, startOfDay.Month, startOfDay.Day, date.Hour, date.Minute, date.Second);
        if (date < startOfDay)
        {
            date = date.AddDays(1);
        }
        if (date > endOfDay)
        {
            date = date.AddDays(-1);
        }

        return date;
    }

    public static bool IsTypeExtraHoursToIgnoreApproved(string idTypeExtraHours)
    {
        // Exact, case-sensitive string comparison against four fixed ids; an upper-case or braced
        // form of the same id returns false.
        if (
            idTypeExtraHours == "20bc091b-dfce-43d9-b09d-d45a989ff210" ||
            idTypeExtraHours == "20bc091b-dfce-43d9-b09d-d45a989ff214" ||
            idTypeExtraHours == "20bc091b-dfce-43d9-b09d-d45a989ff216" ||
            idTypeExtraHours == "20bc091b-dfce-43d9-b09d-d45a989ff215")
        {
            return true;
        }
        return false;
    }
    public static bool IsEntryMovement(string idMovimentsType, bool includeTasks = false)
    {
        // Matching is exact and case-sensitive. The task-start id counts as an entry only when
        // includeTasks is set.
        switch (idMovimentsType)
        {
            case "47dbbf47-5a16-4c7b-85eb-f85f88e83cce": //Entrada
            case "e1129b5a-e175-4e50-8a4c-01a4f89d5a53": //Entrada Pós-Pausa
            case "efbee471-0088-4938-b963-2d3ef7b63a55": //Entrada - Horas Extraordinárias
                return true;
            case "84d060d0-e5a8-45f9-b867-5f3553d9418c": //Iniciar Tarefa
                return includeTasks;
            default:
                return false;
        }
    }
    /// <summary>
    /// Guid overload of the string version above, comparing against the Oids constants.
    /// </summary>
    public static bool IsEntryMovement(this Guid idMovimentsType, bool includeTasks = false)
    {
        if (idMovimentsType == Oids.idMovimentsTypeEntryWork || idMovimentsType == Oids.idMovimentsTypeEntryAfterBreak || idMovimentsType == Oids.idMovimentsTypeEntryExtraHours)
        {
            return true;
        }
        else if (idMovimentsType == Oids.idMovimentsTypeTaskStart)
        {
            return includeTasks;
        }
        return false;
    }
    public static bool IsExitMovement(string idMovimentsType, bool includeTasks = false)
    {
        // Exact, case-sensitive match; the task-stop id counts only when includeTasks is set.
        switch (idMovimentsType)
        {
            case "15fdeb65-f005-4af2-bce3-b65007b2044a": //Saída
            case "0570cc01-35b1-4060-a64b-dc047fcb5276": //Saída para Pausa
            case "537680e4-965b-4464-a75d-9571fca36bb5": //Saída Temp.
                return true;
            case "414bd01e-d4f4-4873-a2f2-30b748b36440": //Finalizar Tarefa
                return includeTasks;
            default:
                return false;
        }
    }
    /// <summary>
    /// Guid overload, comparing against the Oids exit and task-stop constants; unlike the entry
    /// overload it is not an extension method.
    /// </summary>
    public static bool IsExitMovement(Guid idMovimentsType, bool includeTasks = false)
    {
        if (idMovimentsType == Oids.idMovimentsTypeExitWork || idMovimentsType == Oids.idMovimentsTypeExitForBreak || idMovimentsType == Oids.idMovimentsTypeExitExtraHours)
        {
            return true;
        }
        else if (idMovimentsType == Oids.idMovimentsTypeTaskStop)
        {
            return includeTasks;
        }
        return false;
    }
    public static bool IsTaskMovement(string idMovimentsType)
    {
        // Four fixed ids count as task movements regardless of any flag, matched exactly and
        // case-sensitively.
        if (idMovimentsType == "84d060d0-e5a8-45f9-b867-5f3553d9418c" //Iniciar Tarefa
            || idMovimentsType == "414bd01e-d4f4-4873-a2f2-30b748b36440" //Finalizar Tarefa
             || idMovimentsType == "9143b070-d77b-4109-9998-0f3fa0d3e3f6" //Saída Fora
              || idMovimentsType == "85c61383-cda8-4aed-a743-0a4c2c2eb03b" //Entrada Fora Trabalho
            )
        {
            return true;
        }
        return false;
    }
    public static bool IsTaskMovement(Guid idMovimentsType)
    {
        if (idMovimentsType == Oids.idMovimentsTypeTaskStart || idMovimentsType == Oids.idMovimentsTypeTaskStop || idMovimentsType == Oids.idMovimentsTypeExitToExteriorWork || idMovimentsType == Oids.idMovimentsTypeEntryAfterExteriorWork)
        {
            return true;
        }
        return false;
    }
    public static bool IsSystemFault(this string idReasons, bool includePackageHours = false)
    {
        // Five ids always count; one more counts only when includePackageHours is set.
        switch (idReasons)
        {
            case "64696ecc-4ffd-4e76-b646-67b947444cbe": //Saída Antecipada 
            case "64696ecc-4ffd-4e76-b646-67b947444cbb": //Falta
            case "64696ecc-4ffd-4e76-b646-67b947444cbc": //Falta Fixação Horário
            case "de0032ab-357b-42e9-9188-d61592dbe2c5": //Falta Mês
            case "64696ecc-4ffd-4e76-b646-67b947444cbd": //Chegada Atrasada
                return true;
            case "ecc9338f-64ed-4ce0-84df-4be195cd4757": //Horas a Crédito
                return includePackageHours;
            default:
                return false;
        }
    }
    public static bool IsSystemFault(Guid idReasons, bool includePackageHours = false)
    {
        if (idReasons == Oids.idReasonsEarlyExit || idReasons == Oids.idReasonsFault || idReasons == Oids.idReasonsFaultFixedSchedule || idReasons == Oids.idReasonsLate || idReasons == Oids.idReasonsMonthAbsence)
        {
            return true;
        }
        else if (idReasons == Oids.idReasonsHoursBalance)
        {
            return includePackageHours;
        }
        return false;
    }
    public static string GetQuerySystemFault()
    {
        // Returns the ids as a quoted list ready for an SQL IN clause. It holds all six ids from
        // the string IsSystemFault, including the one that method counts only when
        // includePackageHours is set.
        return "'64696ecc-4ffd-4e76-b646-67b947444cbe', '64696ecc-4ffd-4e76-b646-67b947444cbb', '64696ecc-4ffd-4e76-b646-67b947444cbc', 'ecc9338f-64ed-4ce0-84df-4be195cd4757', 'de0032ab-357b-42e9-9188-d61592dbe2c5', '64696ecc-4ffd-4e76-b646-67b947444cbd'";
    }
    /// <summary>
    /// Adds a single quote at either end if it is missing, e.g. "a','b" becomes "'a','b'". An empty
    /// string is returned unchanged, and a null argument throws because StartsWith is called on it.
    /// </summary>
    public static string CheckGuidStartAndEndChars(string listGuid)
    {
        if (listGuid != "")
        {
            if (!listGuid.StartsWith("'"))
            {
                listGuid = "'" + listGuid;
            }
            if (!listGuid.EndsWith("'"))
            {
                listGuid = listGuid + "'";
            }
        }
        return listGuid;
    }
    public static string ConvertDataTableToListString(DataTable dataTable, string columnName)
    {
        if (dataTable == null || dataTable.Rows.Count == 0 || !dataTable.Columns.Contains(columnName))
        {
            return string.Empty;
        }
        // Each value is wrapped in single quotes with inner quotes doubled, so "it's" becomes
        // 'it''s' and a DBNull cell becomes ''. Values are joined with ", ".
        var values = dataTable.Rows
            .Cast<DataRow>()
            .Select(row => $"'{Convert.ToString(row[columnName]).Replace("'", "''")}'")
            .ToArray();

        return string.Join(", ", values);
    }

    /// <summary>
    /// Same quoting and joining as ConvertDataTableToListString, applied to each item's string
    /// form.
    /// </summary>
    public static string ConvertArrayListToString(ArrayList arrayList)
    {
        if (arrayList == null || arrayList.Count == 0)
        {
            return string.Empty;
        }
        var values = arrayList
            .Cast<object>()
            .Select(item => $"'{Convert.ToString(item).Replace("'", "''")}'")
            .ToArray();

        return string.Join(", ", values);

    }
    /// <summary>
    /// A holiday overrides the weekday and returns "8". Otherwise Sunday = 1 through Saturday = 7,
    /// the numbering GetNextRunDate looks for in daysToRepeat.
    /// </summary>
    public static string GetDayOhWeek(bool isHoliday, DateTime date)
    {
        if (isHoliday)
        {
            return "8"; //FERIADO
        }

        switch (date.DayOfWeek)
        {
            case DayOfWeek.Monday:
                return "2"; // MONDAY
            case DayOfWeek.Tuesday:
                return "3"; // TUESDAY
            case DayOfWeek.Wednesday:
                return "4"; // WEDNESDAY
            case DayOfWeek.Thursday:
                return "5"; // THURSDAY
            case DayOfWeek.Friday:
                return "6"; //FRIDAY
            case DayOfWeek.Saturday:
                return "7"; //SATURDAY
            case DayOfWeek.Sunday:
                return "1"; //SUNDAY

            default:
                return "1"; //SUNDAY

        }
    }

    /// <summary>
    /// Floors to a multiple of roundto, toward negative infinity: 7.3 to 0.5 gives 7.0 and -7.3
    /// gives -7.5. A step of zero returns the number unchanged.
    /// </summary>
    public static double RoundDownToNearest(double passednumber, double roundto)
    {
        if (roundto == 0.0)
        {
            return passednumber;
        }
        else
        {
            return Math.Floor(passednumber / roundto) * roundto;
        }
    }

    /// <summary>
    /// Columns of each DTO type that hold encrypted text. They are decrypted only when
    /// MapDataRowToObject is called with decrypt set.
    /// </summary>
    private static readonly Dictionary<Type, List<string>> DecryptColumnsByType = new Dictionary<Type, List<string>>
    {
       {
        typeof(EmployeeDto),
        new List<string> { "dateBirth",
            "fiscalNumber", "identityTicket", "identityTicketDate", "passportNumber", "joinDate", "address", "postalCode", "companyMobilePhone", "personalHousePhone", "personalMobilePhone", "personalEmail", "companyPhone", "companyEmail", "emergencyName1", "emergencyPhone1", "emergencyName2", "emergencyPhone2", "bloodType", "notes", "socialSecurity", "nib", "nib2", "nib3", "nib4", "dependenceNumber", "publicFunctionJoinDate", "professionalSituation", "numberProfessionalSituation", "pharmaceuticalAssociationRegistrationNumber", "pharmaceuticalAssociationProfessionalCard", "insuranceType", "insuranceCompany", "insurancePolicy", "insuranceStartDate", "insuranceEndDate", "companyName", "exitDate"
        } }
         };

    /// <summary>
    /// Columns that MapDataRowToObject parses with GetDateTime instead of Convert.ChangeType, so
    /// string cells such as a time of day can fill a DateTime property.
    /// </summary>
    private static readonly Dictionary<Type, List<string>> ConvertDateTimeColumnsByType = new Dictionary<Type, List<string>>
    {
       {
        typeof(ScheduleDto),
        new List<string> { "hourToChangeDay"
        } }
         };
    /// <summary>
    /// Columns that MapDataRowToObject parses with GetBool, default true, so values like "1", "s"
    /// or "yes" fill a bool property.
    /// </summary>
    private static readonly Dictionary<Type, List<string>> ConvertBoolColumnsByType = new Dictionary<Type, List<string>>
    {
       {
        typeof(ScheduleDto),
        new List<string> { "ignoreBreakHours"
        } }
         };

    /// <summary>
    /// Columns MapDataRowToObject skips for each type, leaving those properties at their
    /// constructor values.
    /// </summary>
    private static readonly Dictionary<Type, List<string>> IgnoredColumnsByType = new Dictionary<Type, List<string>>
        {
            {
                typeof(EmployeeDto),
                new List<string>{ "department"
        } },
            {
                typeof(UserDto),
                new List<string>{ "createdAt", "updatedAt", "deletedAt"
        } }
        };

    /// <summary>
    /// Fills a new T by matching each column name to a public instance property, ignoring case.
    /// Columns with no property, or with a DBNull cell, leave the property as new T() set it. All
    /// column-list lookups ignore case. The whole loop is in one try, so the first failing column
    /// stops the mapping: the error is logged and the partly filled object is returned.
    /// </summary>
    public static T MapDataRowToObject<T>(DataRow row, bool decrypt = false) where T : new()
    {
        var obj = new T();

        try
        {
            var type = typeof(T);
            var ignoredColumns = IgnoredColumnsByType.ContainsKey(type) ? IgnoredColumnsByType[type] : new List<string>();
            var decryptColumns = decrypt && DecryptColumnsByType.ContainsKey(type) ? DecryptColumnsByType[type] : new List<string>();
            var convertDateTimeColumns = ConvertDateTimeColumnsByType.ContainsKey(type) ? ConvertDateTimeColumnsByType[type] : new List<string>();
            var convertBoolColumns = ConvertBoolColumnsByType.ContainsKey(type) ? ConvertBoolColumnsByType[type] : new List<string>();

            foreach (DataColumn column in row.Table.Columns)
            {
                if (ignoredColumns.Contains(column.ColumnName, StringComparer.OrdinalIgnoreCase))
                {
                    continue;
                }
                var propertyName = column.ColumnName;
                var propertyInfo = type.GetProperty(propertyName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);

                if (propertyInfo != null && row[column] != DBNull.Value)
                {

                    // An encrypted date column is decrypted and then parsed. Text that does not
                    // parse becomes the 2000-01-01 fallback.
                    if (decryptColumns.Contains(column.ColumnName, StringComparer.OrdinalIgnoreCase) && propertyInfo.PropertyType == typeof(DateTime))
                    {
                        var value = GetDateTime(CryptorEngine.Decrypt(row[column].ToString()));
                        propertyInfo.SetValue(obj, value, null);
                          
                    } else if (decryptColumns.Contains(column.ColumnName, StringComparer.OrdinalIgnoreCase))
                    {
                        // Other encrypted columns are assigned as decrypted strings, so the
                        // property must accept a string; otherwise SetValue throws and the outer
                        // catch ends the mapping.
                        propertyInfo.SetValue(obj, CryptorEngine.Decrypt(row[column].ToString()), null);
                    }
                    else
                    {
                        // For a nullable property the conversion targets the underlying type, e.g.
                        // int? converts to int.
                        var targetType = Nullable.GetUnderlyingType(propertyInfo.PropertyType) ?? propertyInfo.PropertyType;


                        object value;
                        if (convertDateTimeColumns.Contains(column.ColumnName, StringComparer.OrdinalIgnoreCase))
                        {
                            value = row[column] == DBNull.Value ? (DateTime?)null : GetDateTime(row[column]);
                        }
                        else if (convertBoolColumns.Contains(column.ColumnName, StringComparer.OrdinalIgnoreCase))
                        {
                            value = row[column] == DBNull.Value ? (bool?)null : GetBool(row[column], true);
                        }
                        else
                        {
                            value = row[column] == DBNull.Value ? null : Convert.ChangeType(row[column], targetType);
                        }
                        propertyInfo.SetValue(obj, value, null);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            time.track.utils.Shared.Log.Error("Error " + ex.Message, ex);
        }

        return obj;
    }

    /// <summary>
    /// One item per row, in table order. Since MapDataRowToObject catches its own errors, a bad row
    /// still adds a partly filled item; a null table is caught here and an empty list is returned.
    /// </summary>
    public static List<T> MapDataTableToList<T>(DataTable table, bool decrypt = false) where T : new()
    {
        var list = new List<T>();

        try
        {
            foreach (DataRow row in table.Rows)
            {
                var item = MapDataRowToObject<T>(row, decrypt);
                list.Add(item);
            }
        }
        catch (Exception ex)
        {
            time.track.utils.Shared.Log.Error("Error mapping DataTable to List: " + ex.Message, ex);
        }

        return list;
    }

    /// <summary>
    /// Needs a public parameterless constructor on T. Each writable public property is read and
    /// assigned as is, so reference-type members are shared between the original and the copy.
    /// Properties declared only on a derived runtime type are not copied.
    /// </summary>
    public static T DeepCopy<T>(T original)
    {
        if (original == null)
        {
            return default;
        }

        T copy = (T)Activator.CreateInstance(typeof(T));

        foreach (var property in typeof(T).GetProperties())
        {
            if (property.CanWrite)
            {
                property.SetValue(copy, property.GetValue(original));
            }
        }

        return copy;
    }

    /// <summary>
    /// Compares each public property with object.Equals, so reference-type values that do not
    /// override Equals count as modified unless they are the same instance. Both arguments must be
    /// non-null, since GetValue is called on each.
    /// </summary>
    public static List<string> GetModifiedProperties<T>(T original, T updated)
    {
        var modifiedProperties = new List<string>();

        foreach (var property in typeof(T).GetProperties())
        {
            var originalValue = property.GetValue(original);
            var updatedValue = property.GetValue(updated);

            if (!Equals(originalValue, updatedValue))
            {
                modifiedProperties.Add(property.Name);
            }
        }

        return modifiedProperties;
    }

    /// <summary>
    /// Two nulls are equal and one null is not. Otherwise the first property whose values differ
    /// under object.Equals ends the comparison with false; boxed value types compare by value.
    /// </summary>
    public static bool AreObjectsEqual<T>(T obj1, T obj2)
    {
        if (obj1 == null && obj2 == null)
        {
            return true;
        }
        if (obj1 == null || obj2 == null)
        {
            return false;
        }

        var properties = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance);

        foreach (var property in properties)
        {
            var value1 = property.GetValue(obj1);
            var value2 = property.GetValue(obj2);

            if (!Equals(value1, value2))
            {
                return false;
            }
        }

        return true;
    }

    public static T DeepClone<T>(this T original) where T : class
    {
        // Delegates to the DeepCloner library, which copies the whole object graph, unlike
        // DeepCopy above.
        return DeepClonerExtensions.DeepClone(original);
    }

    public static void SetPropertyValueIgnoreCase<T>(T dto, string propertyName, object value)
    {
        // The first public property whose name matches ignoring case is chosen. Read-only or
        // missing properties are skipped.
        var prop = typeof(T).GetProperties().FirstOrDefault(p => string.Equals(p.Name, propertyName, StringComparison.OrdinalIgnoreCase));

        if (prop != null && prop.CanWrite)
        {
            var targetType = Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType;
            // Any conversion or assignment failure is swallowed and leaves the property unchanged.
            // This includes null for a value-type property, since Convert.ChangeType cannot turn
            // null into a value type.
            try
            {
                var convValue = Convert.ChangeType(value, targetType);
                prop.SetValue(dto, convValue);
            }
            catch
            {
            }
        }
    }

    public static string GetMd5Hash(string input)
    {
        MD5 md5Hash = MD5.Create();

        // Encoding.Default depends on the machine's settings, so hashes of non-ASCII text can
        // differ between machines.
        byte[] data = md5Hash.ComputeHash(Encoding.Default.GetBytes(input));

        var sBuilder = new StringBuilder();

        for (int i = 0; i < data.Length; i++)
        {
            // Two lower-case hex digits per byte give the 32-character hash string.
            sBuilder.Append(data[i].ToString("x2"));
        }

        return sBuilder.ToString();
    }

    public static bool VerifyMd5Hash(string input, string hash)
    {
        string hashOfInput = GetMd5Hash(input);

        StringComparer comparer = StringComparer.OrdinalIgnoreCase;

        // Comparison ignores case, so a stored upper-case hash still matches.
        if (comparer.Compare(hashOfInput, hash) == 0)
        {
            return true;
        }
        return false;
    }

    public static bool IsWorkCodeMovement(string workCode)
    {
        // Returns true for any code outside "0" to "10", "-1" and the empty string. For example
        // "11" gives true and "5" gives false; null is not in the set, so it also gives true.
        var keyValueWorkCodes = new HashSet<string>{
            "0", "1", "-1", "2", "3", "4", "5", "6", "7", "8", "9", "10", ""};
        return !keyValueWorkCodes.Contains(workCode);
    }
    public static bool IsOfflineMovement(MovementSource movementSource)
    {
        // Nine offline sources across desktop, Android and iOS; any other source returns false.
        var keyValueMovementSources = new HashSet<MovementSource>{
            MovementSource.DesktopBiometricOffline,
            MovementSource.DesktopManualOffline,
            MovementSource.DesktopOffline,
            MovementSource.MobileAndroidBiometricOffline,
            MovementSource.MobileAndroidManualOffline,
            MovementSource.MobileAndroidOffline,
            MovementSource.MobileIOsBiometricOffline,
            MovementSource.MobileIOsManualOffline,
            MovementSource.MobileIOsOffline
        };
        return keyValueMovementSources.Contains(movementSource);
    }
    public static bool IsManualMovement(MovementSource movementSource)
    {
        // Seven manual sources, including PortalManual.
        var keyValueMovementSources = new HashSet<MovementSource>{
            MovementSource.DesktopManual,
            MovementSource.DesktopManualOffline,
            MovementSource.MobileAndroidManual,
            MovementSource.MobileAndroidManualOffline,
            MovementSource.MobileIOsManual,
            MovementSource.MobileIOsManualOffline,
            MovementSource.PortalManual
        };
        return keyValueMovementSources.Contains(movementSource);
    }
    public static bool IsMobileMovement(MovementSource movementSource)
    {
        // Holds the Desktop variants as well as the Android and iOS ones, but no Portal source, so
        // PortalManual returns false.
        var keyValueMovementSources = new HashSet<MovementSource>{
            MovementSource.Desktop,
            MovementSource.DesktopOffline,
            MovementSource.DesktopManual,
            MovementSource.DesktopManualOffline,
            MovementSource.DesktopBiometric,
            MovementSource.DesktopBiometricOffline,
            MovementSource.DesktopAutomatic,
            MovementSource.MobileAndroid,
            MovementSource.MobileAndroidOffline,
            MovementSource.MobileAndroidManual,
            MovementSource.MobileAndroidManualOffline,
            MovementSource.MobileAndroidBiometric,
            MovementSource.MobileAndroidBiometricOffline,
            MovementSource.MobileAndroidAutomatic,
            MovementSource.MobileIOs,
            MovementSource.MobileIOsOffline,
            MovementSource.MobileIOsManual,
            MovementSource.MobileIOsManualOffline,
            MovementSource.MobileIOsBiometric,
            MovementSource.MobileIOsBiometricOffline,
            MovementSource.MobileIOsAutomatic
        };
        return keyValueMovementSources.Contains(movementSource);
    }

    /// <summary>
    /// Null or empty gives Color.Empty; any other text goes to ColorTranslator.FromHtml, e.g.
    /// "#FF0000" or a known color name.
    /// </summary>
    public static Color ConvertToColor(string colorString)
    {
        if (!string.IsNullOrEmpty(colorString))
        {
            return ColorTranslator.FromHtml(colorString);
        }
        return Color.Empty;
    }

    public static string ConvertToString(Color color)
    {
        return ColorTranslator.ToHtml(color);
    }

    public static void GenerateAuditReport(AuditLogDto auditLog)
    {
        Console.WriteLine($"Action: {auditLog.Action}");
        Console.WriteLine($"User: {auditLog.IdEmployees}");
        Console.WriteLine($"Date: {auditLog.ActionDate}");
        Console.WriteLine($"Table: {auditLog.TableName}");
        Console.WriteLine($"Record ID: {auditLog.RecordId}");

        // OldValues and NewValues are JSON objects. Which of them is present picks the branch
        // below: both present for an update, only new for an insert, only old for a delete.
        var oldValues = auditLog.OldValues != null ? JsonConvert.DeserializeObject<Dictionary<string, object>>(auditLog.OldValues) : null;
        var newValues = auditLog.NewValues != null ? JsonConvert.DeserializeObject<Dictionary<string, object>>(auditLog.NewValues) : null;

        Console.WriteLine($"\nChanges:");

        if (oldValues != null && newValues != null)
        {
            // UPDATE operation
            foreach (var key in oldValues.Keys)
            {
                // Values are compared as strings, and a key missing from the new values prints as
                // NULL. Keys present only in the new values are not printed in this branch.
                string oldValue = oldValues[key]?.ToString() ?? "NULL";
                string newValue = newValues.ContainsKey(key) ? (newValues[key]?.ToString() ?? "NULL") : "NULL";

                if (oldValue != newValue)
                {
                    Console.WriteLine($"  {key}: '{oldValue}' -> '{newValue}'");
                }
            }
        }
        else if (newValues != null)
        {
            // INSERT operation
            Console.WriteLine($"  Inserted:");
            foreach (var key in newValues.Keys)
            {
                Console.WriteLine($"  {key}: '{newValues[key]}'");
            }
        }
        else if (oldValues != null)
        {
            Console.WriteLine($"  Deleted:");
            foreach (var key in oldValues.Keys)
            {
                Console.WriteLine($"  {key}: '{oldValues[key]}'");
            }
        }
    }

    public static string GetBrowserInfo()
    {
        // HttpContext.Current is null outside an ASP.NET request, which is what selects the
        // fallback text.
        if (HttpContext.Current != null)
        {
            var browser = HttpContext.Current.Request.Browser;
            return $"{browser.Browser} {browser.Version} ({browser.Platform})";
        }
        return "Desktop Application";
    }

    public static string GetDeviceInfo()
    {
        if (HttpContext.Current != null)
        {
            // Outside a request this reports the machine name and OS version instead.
            return HttpContext.Current.Request.UserAgent ?? "Unknown Device";
        }
        return $"{Environment.MachineName} ({Environment.OSVersion.VersionString})";
    }

    public static string ListGuidToStringSql(this List<Guid> guids)
    {
        // Guids in default hyphenated form, each quoted and joined by commas without spaces; an
        // empty list gives an empty string.
        return string.Join(",", guids.Select(id => $"'{id}'"));
    }

    public static DateTime GetCorrectMovementDate(bool ignoreSeconds, MovementDto movement)
    {
        return ignoreSeconds ? movement.DateWithoutSeconds : movement.Date;
    }

    public static bool IsInbio(Guid type)
    {
        return type == Oids.idDevicesTypeZKInbio || type == Oids.idDevicesTypeZKC3;
    }

    public static int DoorToBit(string doorNumber)
    {
        // Door "1" to "4" map to bits 1, 2, 4 and 8; anything else gives 0, which adds nothing to
        // a mask.
        if (!int.TryParse(doorNumber, out var door) || door < 1 || door > 4) return 0;
        return 1 << (door - 1);
    }

    public static List<DeviceDoorsSelectionDto> BuildDoorsInbioList(IEnumerable<DeviceWithInbioDto> selected)
    {
        var result = new List<DeviceDoorsSelectionDto>();
        // Rows are grouped per device, and the device type is taken from the group's first row.
        foreach (var grp in selected.GroupBy(x => x.IdDevices))
        {
            var first = grp.First();
            // A device without the door model always gets 15, all four doors. A door-model device
            // gets the OR of its rows' door bits: doors "1" and "3" give 1|4 = 5, and no valid
            // door gives 0.
            int mask = IsInbio(first.Type) ? 0 : 15;
            if (IsInbio(first.Type))
            {
                foreach (var item in grp)
                    mask |= DoorToBit(item.DoorNumber);
            }
            result.Add(new DeviceDoorsSelectionDto
            {
                IdDevices = first.IdDevices,
                DoorsInbio = mask
            });
        }
        return result;
    }
    /// <summary>
    /// Lists every mask value from 1 to 15 that shares at least one door with doorsInbio, as text
    /// for an SQL IN clause. Each doorGroups entry holds the values with that door's bit set. Mask
    /// 5 (doors 1 and 3) gives "1, 3, 4, 5, 6, 7, 9, 11, 12, 13, 14, 15". A mask of 0 or outside 1
    /// to 15 gives an empty string.
    /// </summary>
    public static string GetDoorsInbioToQuery(this int doorsInbio)
    {
        (bool door1, bool door2, bool door3, bool door4) = GetDoorsFromInbioDoors(doorsInbio);
        var doorGroups = new Dictionary<int, string[]>
        {
            { 1, new[] { "1", "3", "5", "7", "9", "11", "13", "15" } },
            { 2, new[] { "2", "3", "6", "7", "10", "11", "14", "15" } },
            { 3, new[] { "4", "5", "6", "7", "12", "13", "14", "15" } },
            { 4, new[] { "8", "9", "10", "11", "12", "13", "14", "15" } }
        };


        HashSet<string> selectedDoors = new HashSet<string>();

        if (door1) selectedDoors.UnionWith(doorGroups[1]);
        if (door2) selectedDoors.UnionWith(doorGroups[2]);
        if (door3) selectedDoors.UnionWith(doorGroups[3]);
        if (door4) selectedDoors.UnionWith(doorGroups[4]);

        return string.Join(", ", selectedDoors.OrderBy(x => int.Parse(x)));
    }

    public static (bool door1, bool door2, bool door3, bool door4) GetDoorsFromInbioDoors(int doorsInBio)
    {
        bool door1 = false, door2 = false, door3 = false, door4 = false;

        // Each case sets door k when bit k-1 is set, e.g. 13 (binary 1101) means doors 1, 3 and 4.
        // Values with no case, such as 0, negatives or anything above 15, leave all four false.
        switch (doorsInBio)
        {
            case 15: door1 = true; door2 = true; door3 = true; door4 = true; break;
            case 14: door1 = false; door2 = true; door3 = true; door4 = true; break;
            case 13: door1 = true; door2 = false; door3 = true; door4 = true; break;
            case 12: door1 = false; door2 = false; door3 = true; door4 = true; break;
            case 11: door1 = true; door2 = true; door3 = false; door4 = true; break;
            case 10: door1 = false; door2 = true; door3 = false; door4 = true; break;
            case 9: door1 = true; door2 = false; door3 = false; door4 = true; break;
            case 8: door1 = false; door2 = false; door3 = false; door4 = true; break;
            case 7: door1 = true; door2 = true; door3 = true; door4 = false; break;
            case 6: door1 = false; door2 = true; door3 = true; door4 = false; break;
            case 5: door1 = true; door2 = false; door3 = true; door4 = false; break;
            case 4: door1 = false; door2 = false; door3 = true; door4 = false; break;
            case 3: door1 = true; door2 = true; door3 = false; door4 = false; break;
            case 2: door1 = false; door2 = true; door3 = false; door4 = false; break;
            case 1: door1 = true; door2 = false; door3 = false; door4 = false; break;
        }

        return (door1, door2, door3, door4);
    }

}
