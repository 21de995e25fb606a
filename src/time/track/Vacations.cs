using System;
using System.Collections;
using System.Data;
using time.track.logic;

namespace time.track
{
    /// <summary>
    /// An employee's vacations, read once into a list and then asked day by day (the schedule
    /// reports).
    /// </summary>
    public class Vacations
    {
        private readonly Logic _logic;

        public Vacations(Logic logic)
        {
            _logic = logic;
        }

        /// <summary>
        /// The employee's vacations, one row per entry.
        /// </summary>
        public ArrayList GetVacations(string idEmployee, bool onlyApproved)
        {
            ArrayList vacations = new ArrayList();
            DataTable dt = _logic.DbMethods.getEmployeeVacations(idEmployee, onlyApproved);
            if (dt != null)
                vacations.AddRange(dt.Rows);
            return vacations;
        }

        /// <summary>
        /// True when a vacation of the list covers the date; gives its approval, the vacation
        /// colours and whether it is a half day (not a full day).
        /// </summary>
        public bool IsOnVacationForDate(ArrayList vacations, DateTime date, bool onlyApproved, out bool approved, out string textColor, out string backColor, out bool isHalfDay)
        {
            approved = false;
            textColor = _logic.Parameters.ParametersDto.VacationsTextColor;
            backColor = _logic.Parameters.ParametersDto.VacationsBackColor;
            isHalfDay = false;

            foreach (DataRow row in vacations)
            {
                if (Convert.ToDateTime(row["startDate"]).Date > date.Date || Convert.ToDateTime(row["endDate"]).Date < date.Date)
                    continue;
                approved = SharedUtils.GetBool(row["approved"], false);
                if (onlyApproved && !approved)
                    continue;
                isHalfDay = !SharedUtils.GetBool(row["fullDay"], true);
                return true;
            }
            return false;
        }
    }
}
