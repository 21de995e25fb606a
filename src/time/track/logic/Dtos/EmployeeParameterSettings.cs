/*
 * Per-employee settings bag for movement rules, extra hours and an hours package, held as plain
 * properties with no behaviour. Numeric limits and percentages default to 0 and flags default to
 * false, which matches the language defaults. An instance built without values therefore reads as
 * one with every setting off. The string fields have no initializer and start null rather than
 * empty.
 */
using System;

namespace time.track.logic.Dtos
{
    public class EmployeeParameterSettings
    {
        public bool MandatoryToMake2Movements { get; set; }
        public bool MandatoryToMake4Movements { get; set; }
        public bool MandatoryChooseTask { get; set; }
        public bool OneMoveADay { get; set; }
        public bool TwoMovesADay { get; set; }
        public bool FourMovesADay { get; set; }

        /// <summary>
        /// default(DateTime) is DateTime.MinValue, so both ends of this pair start at that value
        /// until assigned.
        /// </summary>
        public DateTime ExtraHourNightShift { get; set; } = default;
        public DateTime ExtraHourNightShiftEnd { get; set; } = default;

        public bool DifferentTypeExtraHours { get; set; }
        public bool DifferentParameters { get; set; }
        public bool DifferentPackageHoursConfigurations { get; set; }
        public bool NotShowMap { get; set; }

        public bool HoursPackage { get; set; }

        public int MinExtraHoursToExport { get; set; }

        public bool AllowMobileMovement { get; set; }
        public bool AllowPortalMovement { get; set; }
        public bool AllowTeleworkMovement { get; set; }
        public bool AllowDrag { get; set; }

        public bool NotAllowRemoveSendPosition { get; set; }

        public bool NeedToSendDetails { get; set; }
        /// <summary>
        /// Kept as text rather than as a numeric offset; it starts null because it has no
        /// initializer.
        /// </summary>
        public string GmtTime { get; set; }

        public bool RequiredApprovalMovementsOutsideSchedule { get; set; }
        public bool RejectedMovementsOutsideScheduleCreateMovementOnSchedule { get; set; }

        public bool AllowOfflineMovements { get; set; }

        public bool SendDriveStatus { get; set; }

        /// <summary>
        /// The explicit false and 0 initializers from here on equal the language defaults and
        /// change nothing at runtime.
        /// </summary>
        public bool HoursPackageAutomaticallyApproved { get; set; } = false;

        public bool HoursPackageNegativeValues { get; set; } = false;

        /// <summary>
        /// Both day-to-use strings have no initializer and start null, unlike the numeric package
        /// fields around them.
        /// </summary>
        public string HourPackageDayToUse { get; set; }

        public string HourPackageDayToUseNegative { get; set; }

        public bool HourPackagePermitDiscountEffectiveWorkLessThanExpectedWork { get; set; } = false;

        public bool HourPackageUseAutomaticallyAbsences { get; set; } = false;

        public bool HourPackageUseAutomaticallyDelays { get; set; } = false;

        public bool HourPackagePermitDiscountFullDayOfAbsence { get; set; } = false;

        /// <summary>
        /// Daily and monthly caps also come in Negative counterparts further down; each one is an
        /// int that starts at 0.
        /// </summary>
        public int HourPackageMaxDayMinutes { get; set; } = 0;

        public int HourPackageMaxMonthMinutes { get; set; } = 0;

        public int HourPackageMaxMonthPass { get; set; } = 0;

        public int HourPackageMinDayMinutes { get; set; } = 0;

        public bool HourPackageFullDayHoliday { get; set; } = false;

        public bool HourPackageNotCountNightWork { get; set; } = false;

        public int HourPackageFirstToExtraHours { get; set; } = 0;

        public int HourPackageFirstToPackageHours { get; set; } = 0;

        /// <summary>
        /// Percentages are whole ints, so a value such as 12.5 cannot be stored; the default is 0.
        /// </summary>
        public int HoursPackagePercent { get; set; } = 0;
        public int HourPackageMaxQuarterPass { get; set; } = 0;

        public int HourPackageMaxDayMinutesNegative { get; set; } = 0;

        public int HourPackageMaxMonthMinutesNegative { get; set; } = 0;

        public int HourPackageNumberOfMinutesToAccumulateForEachExtraHours { get; set; } = 0;

        /// <summary>
        /// Another string with no initializer, so it starts null.
        /// </summary>
        public string HourPackageDaysToUseNumberOfMinutesToAccumulateForEachExtraHours { get; set; }

        public bool HourPackageOnlyUnroundedTimeOfExtraHoursCounts { get; set; } = false;

        /// <summary>
        /// The first, second and third hour percentages and the Saturday, Sunday and holiday ones
        /// are separate int fields that all start at 0.
        /// </summary>
        public int HourPackageFirstHourPercentage { get; set; } = 0;

        public int HourPackageSecondHourPercentage { get; set; } = 0;

        public int HourPackageThirdHourPercentage { get; set; } = 0;

        public int HourPackageSaturdayPercentage { get; set; } = 0;

        public int HourPackageSundayPercentage { get; set; } = 0;

        public int HourPackageHolidayPercentage { get; set; } = 0;

        public bool HourPackageNeedEmployeeJustification { get; set; } = false;

        /// <summary>
        /// The holiday fixed value and its minimum-time threshold are paired ints, and both stay 0
        /// until set.
        /// </summary>
        public int HourPackageHolidayFixedValue { get; set; } = 0;

        public int HourPackageHolidayMinTimeToUseFixedValue { get; set; } = 0;

        public bool PackageHourDay { get; set; } = false;

        public bool NeedToBeInZoneForMovimentsBeAccepted { get; set; } = false;
    }
}
