/*
 * Holds every global setting as a plain auto-property with no logic or validation, so a setting's
 * declared type alone decides what it holds without a row. Bools start false, ints 0, DateTimes at
 * DateTime.MinValue and strings at "" rather than null. The properties are declared in
 * alphabetical order of name. EmployeeParameters matches global values to employee settings by
 * property name and exact type, so renaming or retyping a setting here stops that copy without any
 * error.
 */
using System;

namespace time.track.logic
{
    /// <summary>
    /// The global settings, one per row of the Parameters table. A row's name is the setting's name
    /// with a lower-case first letter (e.g. "smtpServer"); its value is the text of the setting
    /// (numbers and dates in the invariant culture, dates as "yyyy-MM-dd HH:mm:ss", flags as
    /// True/False or 1/0). A setting without a row keeps the default of its type.
    /// </summary>
    public class ParameterSettings
    {
        /// <summary>
        /// With no row, this flag and every other bool here is false.
        /// </summary>
        public bool AbsenceInNotApprove { get; set; }
        public bool AbsenceInNotFullWork { get; set; }
        public bool AccessTimeMovimentWithWorkCode { get; set; }
        public bool AddAbsenceIfBreakLongerThanDuration { get; set; }
        public bool AddAbsenceIfNoBreakMovements { get; set; }
        public bool AddAbsencesAndExtraHoursInExemptSchedules { get; set; }
        public bool AddFullDayAbsenceOnMaxLate { get; set; }
        public bool AddMonthlyAbsence { get; set; }
        public bool AllDaysInReports { get; set; }
        public bool AllWorkingTimeOutsideTheSchedulePeriodIsConsideredExtraHours { get; set; }
        public bool AllowCanteenMode { get; set; }
        public bool AllowEmployeesChangeBackVacations { get; set; }
        public bool AllowMultiSelect { get; set; }
        public bool AllowMultipleTasksSimultaneously { get; set; }
        public bool AllowSelectAllEmployeesInMobileMultipleMovements { get; set; }
        public bool AllowTaskMode { get; set; }
        public bool AllowToSendWarningsToAll { get; set; }
        public bool AlwaysDiscountLateTime { get; set; }
        /// <summary>
        /// The Approval...Required flags are independent bools; nothing here makes one imply
        /// another.
        /// </summary>
        public bool ApprovalAbsencesRequired { get; set; }
        /// <summary>
        /// ApprovalByLevels and its Absences, ExtraHours, Moviments and Vacations variants are
        /// separate flags, not derived from one another.
        /// </summary>
        public bool ApprovalByLevels { get; set; }
        public bool ApprovalByLevelsAbsences { get; set; }
        public bool ApprovalByLevelsExtraHours { get; set; }
        public bool ApprovalByLevelsMoviments { get; set; }
        public bool ApprovalByLevelsVacations { get; set; }
        public bool ApprovalDeleteEmployeesRequired { get; set; }
        public bool ApprovalEditEmployeesRequired { get; set; }
        public bool ApprovalExtraHoursRequired { get; set; }
        public bool ApprovalLevelUp { get; set; }
        public bool ApprovalMovimentsRequired { get; set; }
        public bool ApprovalNewEmployeesRequired { get; set; }
        public bool ApprovalOlderVacationsRequired { get; set; }
        public bool ApprovalVacationsRequired { get; set; }
        /// <summary>
        /// Colour settings are plain strings with no format check here.
        /// </summary>
        public string ApprovalsBackColor { get; set; } = "";
        public string ApprovalsTextColor { get; set; } = "";
        public bool AutomaticAnalyseMovs { get; set; }
        public bool AutomaticApproveSystemFaults { get; set; }
        public bool AutomaticCloseTask { get; set; }
        public bool AutomaticMovements { get; set; }
        public bool AutomaticMovementsInBackGround { get; set; }
        public bool AutomaticOutOnDayEnd { get; set; }
        public bool AutomaticRecalcData { get; set; }
        public bool AutomaticStartAssiduity { get; set; }
        public bool AutomaticTaskMovements { get; set; }
        /// <summary>
        /// An int read in the invariant culture; it is 0 when no row exists, and nothing here
        /// rejects negatives.
        /// </summary>
        public int AutomaticallyApproveTaskManagementMovementsAfterXDays { get; set; }
        public bool BreakCountToLateTime { get; set; }
        public bool CheckMovsOnInit { get; set; }
        public string CompanyAddress { get; set; } = "";
        public string CompanyCity { get; set; } = "";
        public string CompanyCountry { get; set; } = "";
        public string CompanyEmail { get; set; } = "";
        public string CompanyFax { get; set; } = "";
        /// <summary>
        /// CompanyLogo is kept as text like the other company fields; nothing here checks its form.
        /// </summary>
        public string CompanyLogo { get; set; } = "";
        public string CompanyNIF { get; set; } = "";
        public string CompanyName { get; set; } = "";
        public string CompanyPhone { get; set; } = "";
        public string CompanyZipCode { get; set; } = "";
        public bool CompensatoryBreakCalculatedThroughRestHoursBetweenShifts { get; set; }
        public string CustomReportHeaderText { get; set; } = "";
        /// <summary>
        /// Without a row this is DateTime.MinValue, 0001-01-01 00:00:00, which is earlier than any
        /// real date it is compared with.
        /// </summary>
        public DateTime DateOfNextProofOfLife { get; set; }
        public string DefaultDomainName { get; set; } = "";
        /// <summary>
        /// DefaultSchedule is a string, not a Guid, so whatever reads it must parse it.
        /// </summary>
        public string DefaultSchedule { get; set; } = "";
        public bool DefaultShowPopupsVacations { get; set; }
        public string DescriptionToAppearInDaysWithoutSchedule { get; set; } = "";
        public bool DiscountAbsencesFromExpectedHours { get; set; }
        public bool DiscountOneHourDinnerAfter20h { get; set; }
        public bool DiscountVacationsIfWork { get; set; }
        /// <summary>
        /// Same MinValue default: with no row, every date is on or after it.
        /// </summary>
        public DateTime DoNotCountExtraHoursBefore { get; set; }
        public bool DontAllowCancelApprovedVacations { get; set; }
        public bool EmployeesOnlyEditWarningsCreatedByThem { get; set; }
        public string ExceptionsBackColor { get; set; } = "";
        public string ExceptionsTextColor { get; set; } = "";
        /// <summary>
        /// ExtraHourNightShift and ExtraHourNightShiftEnd are full DateTimes saved as yyyy-MM-dd
        /// HH:mm:ss; nothing here requires the end to follow the start.
        /// </summary>
        public DateTime ExtraHourNightShift { get; set; }
        public DateTime ExtraHourNightShiftEnd { get; set; }
        public bool ExtraHoursDiscountTolerancePeriod { get; set; }
        public bool ExtraHoursOnHolidaysGoesNormal { get; set; }
        public bool ExtraHoursOnSaturdayGoesNormal { get; set; }
        public bool ExtraHoursOnSundayGoesNormal { get; set; }
        public bool ExtraHoursSundayFullTime { get; set; }
        public bool FaultInCaseOfLateEntryOrEarlyExit { get; set; }
        public bool FaultInCaseOfLateEntryOrEarlyExitBreaks { get; set; }
        public bool FaultInCaseOfMissingFixedSchedule { get; set; }
        public int FirstDayOfProcessingExtraHoursUntilAndAfterLimit { get; set; }
        public bool FullEffectiveHours { get; set; }
        /// <summary>
        /// GmtTime is held as text rather than as a number or TimeSpan.
        /// </summary>
        public string GmtTime { get; set; } = "";
        public bool HiddeExtraHoursOnDayWithSchedule { get; set; }
        public bool HolidayAsNormalDayIfEmployeeHasSchedule { get; set; }
        public string HolidaysBackColor { get; set; } = "";
        public string HolidaysTextColor { get; set; } = "";
        /// <summary>
        /// These three HourPackage settings are strings although their neighbours are ints, so each
        /// reader has to parse them itself.
        /// </summary>
        public string HourPackageDayToUse { get; set; } = "";
        public string HourPackageDayToUseNegative { get; set; } = "";
        public string HourPackageDaysToUseNumberOfMinutesToAccumulateForEachExtraHours { get; set; } = "";
        public bool HourPackageDifferentValueSunday { get; set; }
        /// <summary>
        /// Percentage settings are plain ints: nothing here bounds them, so 0, 150 or -5 are all
        /// kept as given.
        /// </summary>
        public int HourPackageFirstHourPercentage { get; set; }
        public int HourPackageFirstToExtraHours { get; set; }
        public int HourPackageFirstToPackageHours { get; set; }
        public bool HourPackageFixedValueSunday { get; set; }
        public int HourPackageFixedValueSundayMinutes { get; set; }
        public bool HourPackageFullDayHoliday { get; set; }
        public bool HourPackageFullDaySunday { get; set; }
        public bool HourPackageHalfDaySunday { get; set; }
        public int HourPackageHolidayFixedValue { get; set; }
        public int HourPackageHolidayMinTimeToUseFixedValue { get; set; }
        public int HourPackageHolidayPercentage { get; set; }
        /// <summary>
        /// The day and month maximums, each with a Negative twin, are four unrelated ints here;
        /// nothing checks one against another.
        /// </summary>
        public int HourPackageMaxDayMinutes { get; set; }
        public int HourPackageMaxDayMinutesNegative { get; set; }
        public int HourPackageMaxMonthMinutes { get; set; }
        public int HourPackageMaxMonthMinutesNegative { get; set; }
        public int HourPackageMaxMonthPass { get; set; }
        public int HourPackageMaxQuarterPass { get; set; }
        public int HourPackageMinDayMinutes { get; set; }
        public bool HourPackageNeedEmployeeJustification { get; set; }
        public bool HourPackageNotCountNightWork { get; set; }
        public int HourPackageNumberOfMinutesToAccumulateForEachExtraHours { get; set; }
        public bool HourPackagePermitDiscountEffectiveWorkLessThanExpectedWork { get; set; }
        public bool HourPackagePermitDiscountFullDayOfAbsence { get; set; }
        /// <summary>
        /// HourPackageRoundHigher, HourPackageRoundLower and HourPackageRoundUp are independent
        /// flags; nothing in this class stops more than one being true at once.
        /// </summary>
        public bool HourPackageRoundHigher { get; set; }
        public bool HourPackageRoundLower { get; set; }
        public bool HourPackageRoundUp { get; set; }
        public bool HourPackageRoundValues { get; set; }
        /// <summary>
        /// An int beside the HourPackageRoundValues flag; its value is kept even when the flag is
        /// false.
        /// </summary>
        public int HourPackageRoundValuesBlock { get; set; }
        public int HourPackageSaturdayPercentage { get; set; }
        public int HourPackageSecondHourPercentage { get; set; }
        public bool HourPackageShowExtraHours { get; set; }
        public int HourPackageSundayPercentage { get; set; }
        public int HourPackageThirdHourPercentage { get; set; }
        public bool HourPackageUseAutomaticallyAbsences { get; set; }
        public bool HourPackageUseAutomaticallyDelays { get; set; }
        public bool HoursOnSaturdayCountDouble { get; set; }
        public bool HoursPackageAutomaticallyApproved { get; set; }
        public bool HoursPackageNegativeValues { get; set; }
        public int HoursPackagePercent { get; set; }
        /// <summary>
        /// Spelled as the setting is named; the row name is built from this spelling, so correcting
        /// it would no longer match the existing row.
        /// </summary>
        public int IgnoreAllMovimentsBetweenSeconds { get; set; }
        public bool IgnoreCoordinates { get; set; }
        public bool IgnoreExtraHours { get; set; }
        public bool IgnoreHolidays { get; set; }
        public bool IgnoreMovimentsDateGreaterThanToday { get; set; }
        public bool IgnoreSecondsOfMovements { get; set; }
        /// <summary>
        /// IpServer is a string; no address format is checked here.
        /// </summary>
        public string IpServer { get; set; } = "";
        public int LimitDepartmentVacations { get; set; }
        public bool LoginAD { get; set; }
        public bool MachinesSelectedInSectorsMovements { get; set; }
        /// <summary>
        /// The Max and Min limits below are separate ints; nothing here checks that a minimum stays
        /// below its maximum.
        /// </summary>
        public int MaxAbsencesWorkDays { get; set; }
        public int MaxExtraHoursMonth { get; set; }
        public int MaxExtraHoursNotWorkDays { get; set; }
        public int MaxExtraHoursWeek { get; set; }
        public int MaxExtraHoursWorkDays { get; set; }
        public int MaxExtraHoursYear { get; set; }
        public int MaxLateMonth { get; set; }
        public int MinExtraHoursWorkDays { get; set; }
        public int MinTimeForExtraHours { get; set; }
        public int MinWorkTimeOnDayWithoutScheduleToRemoveTime { get; set; }
        public int MinimumDistanceCheckAutomaticMovements { get; set; }
        public int MinimumTimeCheckAutomaticMovements { get; set; }
        public int MinimumWokTimeOnDayOffToCountMeal { get; set; }
        public int MinimumWokTimeToCountMeal { get; set; }
        public bool MovementsInBreakToleranceCountToWork { get; set; }
        public bool MovementsInToleranceCountToWork { get; set; }
        public int MovimentsDashBoardNumberDays { get; set; }
        public bool MovimentsDashboardShowOnlyLastMov { get; set; }
        /// <summary>
        /// Need2FA, Send2FAByEmail and Send2FABySMS are separate flags, and no rule here links
        /// them.
        /// </summary>
        public bool Need2FA { get; set; }
        public bool NeedApprovedBySuperior { get; set; }
        public bool NeedMobileTaskManagementMovementsApproval { get; set; }
        public bool NeedTaskManagementSectorsMovementsApproval { get; set; }
        public bool NeedToBeInZoneForMovimentsBeAccepted { get; set; }
        public int NumberDaysRaiseApprovalLevel { get; set; }
        public int NumberDaysToJustifyAbsences { get; set; }
        public int NumberMinutes2FA { get; set; }
        /// <summary>
        /// NumberOfApprovals is an int kept apart from the RequiredNumberOfApprovals flag; neither
        /// checks the other here.
        /// </summary>
        public int NumberOfApprovals { get; set; }
        public int NumberOfDaysToChangePeriod { get; set; }
        public int NumberOfMonthsToKeepInEticadataTasksIntegration { get; set; }
        public bool OnlyAppearWarningsCreatedAndSentToEmployee { get; set; }
        public bool OnlyShowToRolesOnlyIsDataDaysWithErrors { get; set; }
        /// <summary>
        /// Each Portal...AutomaticApprove flag is its own bool, false when its row is missing.
        /// </summary>
        public bool PortalAcademicDegreeAutomaticApprove { get; set; }
        public bool PortalAddressAutomaticApprove { get; set; }
        public bool PortalCityAutomaticApprove { get; set; }
        public bool PortalDateBirthAutomaticApprove { get; set; }
        public bool PortalDependenceNumberAutomaticApprove { get; set; }
        public bool PortalEmergencyName1AutomaticApprove { get; set; }
        public bool PortalEmergencyName2AutomaticApprove { get; set; }
        public bool PortalEmergencyPhone1AutomaticApprove { get; set; }
        public bool PortalEmergencyPhone2AutomaticApprove { get; set; }
        public bool PortalFiscalNumberAutomaticApprove { get; set; }
        public bool PortalGenderAutomaticApprove { get; set; }
        public bool PortalHalfDayVacations { get; set; }
        public bool PortalHideExtraHours { get; set; }
        public bool PortalIdentityTicketAutomaticApprove { get; set; }
        public bool PortalIdentityTicketCityAutomaticApprove { get; set; }
        public bool PortalIdentityTicketDateAutomaticApprove { get; set; }
        public bool PortalMaritalStatusAutomaticApprove { get; set; }
        public bool PortalNationalityAutomaticApprove { get; set; }
        public bool PortalNibAutomaticApprove { get; set; }
        public bool PortalNumberOfChildsAutomaticApprove { get; set; }
        public bool PortalOnlyViewPersonalData { get; set; }
        public bool PortalPassportNumberAutomaticApprove { get; set; }
        /// <summary>
        /// PortalPasswordRegex is stored as plain text; it is not compiled or checked here.
        /// </summary>
        public string PortalPasswordRegex { get; set; } = "";
        public bool PortalPersonalEmailAutomaticApprove { get; set; }
        public bool PortalPersonalHousePhoneAutomaticApprove { get; set; }
        public bool PortalPersonalMobilePhoneAutomaticApprove { get; set; }
        public bool PortalPostalCodeAutomaticApprove { get; set; }
        public bool PortalShow3NamesBirthday { get; set; }
        public bool PortalShowBirthdays { get; set; }
        public bool PortalShowInfoHumanResources { get; set; }
        public bool PortalShowWidgetAlerts { get; set; }
        public bool PortalShowWidgetAudit { get; set; }
        public bool PortalShowWidgetComms { get; set; }
        public bool PortalShowWidgetContingents { get; set; }
        public bool PortalShowWidgetDevices { get; set; }
        public bool PortalShowWidgetExceptions { get; set; }
        public bool PortalShowWidgetMail { get; set; }
        /// <summary>
        /// The PortalShowWidget... flags are one bool each, all false without a row.
        /// </summary>
        public bool PortalShowWidgetMoviments { get; set; }
        public bool PortalShowWidgetNews { get; set; }
        public bool PortalShowWidgetOccupation { get; set; }
        public bool PortalShowWidgetOccupationDevice { get; set; }
        public bool PortalShowWidgetOccupationZones { get; set; }
        public bool PortalSocialSecurityAutomaticApprove { get; set; }
        public bool PortalUnmarkVacations { get; set; }
        public bool PortalUseDemo { get; set; }
        public bool RejectedMovementsOutsideScheduleCreateMovementOnSchedule { get; set; }
        public bool RemoveToleranceTimeFromExtraHours { get; set; }
        public bool RequiredApprovalMovementsOutsideSchedule { get; set; }
        public bool RequiredMaterialRequestOptions { get; set; }
        public bool RequiredNumberOfApprovals { get; set; }
        public bool RequiredObservationOnMobile { get; set; }
        /// <summary>
        /// RoundEffectiveWork, RoundEffectiveWorkTime and RoundEffectiveWorkUp are a flag, an int
        /// and a flag that this class does not tie together; the same shape repeats for
        /// RoundTaskWork.
        /// </summary>
        public bool RoundEffectiveWork { get; set; }
        public int RoundEffectiveWorkTime { get; set; }
        public bool RoundEffectiveWorkUp { get; set; }
        public bool RoundExtraHours { get; set; }
        public bool RoundExtraHoursUp { get; set; }
        public bool RoundParamExtraHours { get; set; }
        public bool RoundTaskWork { get; set; }
        public int RoundTaskWorkTime { get; set; }
        public bool RoundTaskWorkUp { get; set; }
        public bool ScheduleEntryAndExitHourFixed { get; set; }
        public bool Send2FAByEmail { get; set; }
        public bool Send2FABySMS { get; set; }
        public bool SendEmailsInHtml { get; set; }
        public bool SendToCloud { get; set; }
        public bool ShowAbsencesColor { get; set; }
        public bool ShowActiveDirectoryLoginPage { get; set; }
        public bool ShowBirthdayInformation { get; set; }
        public bool ShowBlankSpacesInOddMovements { get; set; }
        public bool ShowDetailedInformationInOutMobileMovements { get; set; }
        public bool ShowEmployeeNameOnWarningsOfDashboard { get; set; }
        public bool ShowEmployeesDepartmentInAllReports { get; set; }
        public bool ShowExpectedHoursInAllReportDays { get; set; }
        public bool ShowRhNumberInsteadNumberOnReports { get; set; }
        /// <summary>
        /// The Smtp settings are read like any other row; SmtpPassword is an ordinary string
        /// property holding whatever text its row has.
        /// </summary>
        public string SmtpEmail { get; set; } = "";
        public string SmtpLogin { get; set; } = "";
        public string SmtpName { get; set; } = "";
        public string SmtpPassword { get; set; } = "";
        /// <summary>
        /// SmtpPort and SmtpTimeout are 0 when no row exists; nothing here supplies another
        /// default.
        /// </summary>
        public int SmtpPort { get; set; }
        public bool SmtpRelay { get; set; }
        public string SmtpServer { get; set; } = "";
        public bool SmtpSsl { get; set; }
        public int SmtpTimeout { get; set; }
        public bool SmtpUseCredentials { get; set; }
        /// <summary>
        /// StartDayOfPeriod is 0 without a row and has no range check here.
        /// </summary>
        public int StartDayOfPeriod { get; set; }
        public bool SundayFaultsFD { get; set; }
        public bool TasksAreExportedAsEmployees { get; set; }
        public bool TimeBeforeOrAfterScheduleAsDayOff { get; set; }
        /// <summary>
        /// TimeBetweenAccessMovs and TimeBetweenMovs are separate ints, each 0 without a row.
        /// </summary>
        public int TimeBetweenAccessMovs { get; set; }
        public int TimeBetweenMovs { get; set; }
        public int TimeIgnoreTaskMovs { get; set; }
        public bool TimeMovementsClassifiedWithWorkCode { get; set; }
        public int TimeToCheckOnStart { get; set; }
        public int TimeToRemoveOnDayWithoutSchedule { get; set; }
        public bool ToleranceCountToEarlyExit { get; set; }
        public bool ToleranceCountToLateEntry { get; set; }
        public int ToleranceForAssigningTasksToEmployees { get; set; }
        public int ToleranceNightWork { get; set; }
        public bool ToleranceTimeDoesNotCountToEffectiveHours { get; set; }
        public bool TypologyExtraHoursOnlyOnDaysWithoutSchedule { get; set; }
        public bool UseHourPackage { get; set; }
        public bool UseLocalTime { get; set; }
        public bool UseMonitor { get; set; }
        public bool UseScheduleTimeIfMovementsInTolerancePeriod { get; set; }
        public bool VacationsAlertsWhenMovements { get; set; }
        public string VacationsBackColor { get; set; } = "";
        public string VacationsBackColorWhenMovements { get; set; } = "";
        /// <summary>
        /// VacationsCode is text, kept apart from VacationsDays, which is an int.
        /// </summary>
        public string VacationsCode { get; set; } = "";
        public int VacationsDays { get; set; }
        public bool VacationsDifferentColorsWhenMovements { get; set; }
        public string VacationsTextColor { get; set; } = "";
        public string VacationsTextColorWhenMovements { get; set; } = "";
        public bool VacationsWithoutSchedule { get; set; }
        public int ValueToDiscountFromExtraHours { get; set; }
        public string WeekendsBackColor { get; set; } = "";
        public string WeekendsTextColor { get; set; } = "";
        public bool WorkHoursOnlyInScheduleTime { get; set; }
    }
}
