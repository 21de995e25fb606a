using System;
using System.Collections;
using System.Data;
using time.track.logic;
using System.Linq;

namespace time.track
{
    /// <summary>
    /// An employee's absences, read once into a list and then asked day by day (the schedule
    /// reports); or one absence of a date and length (the absenteeism report).
    /// </summary>
    public class Absences
    {
        private readonly Logic _logic;

        public DateTime StartDate { get; set; }
        public TimeSpan TimeAbsence { get; set; }

        public Absences(Logic logic)
        {
            _logic = logic;
        }

        public Absences(Logic logic, DateTime startDate, DateTime endDate, string idReason, int days, int hours, int minutes) : this(logic)
        {
            StartDate = startDate;
            TimeAbsence = new TimeSpan(days, hours, minutes, 0);
        }

        /// <summary>
        /// The employee's absences that touch the period, one row per absence with its reason's
        /// name, abbreviation and colours.
        /// </summary>
        public ArrayList GetAbsencesArrayList(DateTime start, DateTime stop, string idEmployee, bool onlyApproved)
        {
            ArrayList absences = new ArrayList();
            DataTable dt = _logic.DbMethods.GetEmployeeDatePeriodAbsencesAll(idEmployee, start, stop, onlyApproved);
            if (dt != null)
                absences.AddRange(dt.Rows);
            return absences;
        }

        /// <summary>
        /// True when an absence of the list covers the day; gives its reason's name, colours and
        /// abbreviation, and whether the reason counts as a day off.
        /// </summary>
        public bool IsOnAbsenceForDay(ArrayList absences, DateTime day, out string reasonName, out string textColor, out string backColor, out string abbreviation, out bool countAsDayOff)
        {
            reasonName = textColor = backColor = abbreviation = "";
            countAsDayOff = false;

            foreach (DataRow row in absences)
            {
                if (Convert.ToDateTime(row["startDate"]).Date > day.Date || Convert.ToDateTime(row["endDate"]).Date < day.Date)
                    continue;
                reasonName = row["reasonName"].ToString();
                textColor = row["textColor"].ToString();
                backColor = row["backColor"].ToString();
                abbreviation = row["abbreviation"].ToString();
                var reason = _logic.AuxiliarTables.Reasons?.FirstOrDefault(r => r.IdReasons.ToString() == row["reason"].ToString());
                countAsDayOff = reason != null && reason.CountAsDayOff;
                return true;
            }
            return false;
        }
    }
}
