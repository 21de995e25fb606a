namespace time.track.logic
{
    /// <summary>
    /// Enums of the logic that time.track.utils.Enums does not have. Values are those stored in
    /// the database and in the lookup lists (e.g. ContingentPeriodDto.GetData).
    /// </summary>
    public class Enums
    {
        public enum YesNo
        {
            No = 0,
            Yes = 1
        }

        public enum BoolState
        {
            False = 0,
            True = 1
        }

        public enum NeedContingentReason
        {
            No = 0,
            Yes = 1
        }

        /// <summary>
        /// Employees.typeOfApproval.
        /// </summary>
        public enum ApprovalEmployeeType
        {
            Confirmed = 0,
            New = 1,
            Edite = 2,
            Delete = 3,
            Under = 4
        }

        /// <summary>
        /// Contingents.period, as in ContingentPeriodDto.GetData.
        /// </summary>
        public enum ContingentPeriod
        {
            Monthly = 1,
            BiMonthly = 2,
            Quarterly = 3,
            HalfYearly = 4,
            Yearly = 5,
            AllPeriod = 7
        }

        /// <summary>
        /// Contingents.daysOrHours, as in ContingentDaysOrHoursDto.GetData.
        /// </summary>
        public enum DaysOrHours
        {
            Days = 1,
            Hours = 2
        }

        /// <summary>
        /// Contingents.calcValues, as in ContingentCalcValuesDto.GetData.
        /// </summary>
        public enum CalcValues
        {
            FixedValue = 1,
            ExtraHoursOnSunday = 2,
            ExtraHoursOnWeekDays = 3,
            ExtraHoursOnPeriod = 4,
            IncentiveNoNegative = 5,
            MonthBeforeBasicSchedule = 6
        }

        /// <summary>
        /// Pages named in audit entries (the name is the resource key of the page).
        /// </summary>
        public enum Pages
        {
            ApproveEmployeeChanges
        }
    }
}
