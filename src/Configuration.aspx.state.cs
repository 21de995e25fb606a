/*
 * Holds the settings page's state and its load logic. The upload callback and the save click run
 * on different requests, so the picked logo and its path live in the session, while the plain
 * fields last one request. loadData copies the values of the parameters DTO into their controls
 * and fills the schedule and time zone lists those combos choose from. It then loads the vacation
 * and hour package reason configuration lists and runs two follow-up steps. SelectDays marks the
 * days stored as ";"-separated values in the list boxes inside three drop-downs.
 */
using System;
using System.Data;
using System.Linq;
using DevExpress.Web;
using time.track.logic;
using time.track.logic.Resources.Localization;

public partial class Configuration
{
    /// <summary>
    /// The logo picked by the upload callback, kept until the save click writes it.
    /// </summary>
    protected System.Drawing.Bitmap companyPhoto
    {
        // The getter and setter cast to and from one session slot, so the bitmap stored by one
        // request is the one a later request reads. A slot never set reads as null.
        get { return (System.Drawing.Bitmap)Session["ConfigurationCompanyPhoto"]; }
        set { Session["ConfigurationCompanyPhoto"] = value; }
    }

    /// <summary>
    /// The photo path has its own session key next to the bitmap, for the same reason, and is null
    /// until a value is stored.
    /// </summary>
    protected string sessionPhotoPath
    {
        get { return (string)Session["ConfigurationPhotoPath"]; }
        set { Session["ConfigurationPhotoPath"] = value; }
    }

    /// <summary>
    /// Plain fields, unlike the two properties above, hold values only for the current request and
    /// start empty on each postback.
    /// </summary>
    protected string photoFileName;

    /// <summary>
    /// dtRoundMinutes is likewise a per-request field, and nothing here stores it in the session.
    /// </summary>
    protected DataTable dtRoundMinutes;

    /// <summary>
    /// Marks Settings &gt; Parameters as the breadcrumb and active menu item, and sets the header
    /// and both button texts from resources for the current language.
    /// </summary>
    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resx.Settings, Resx.Parameters);
        SetActiveMenuItems("ParentSettings", "Parameters");
        PageHeaderLabel.Text = Resx.Parameters;
        ButtonSave.Text = Resx.Save;
        ButtonBack.Text = Resx.Return;
    }

    /// <summary>
    /// Shows the stored settings in the controls that ButtonSave_Click reads back.
    /// </summary>
    private void loadData()
    {
        // Every control below is filled from this one DTO. Most controls carry their parameter's
        // name, but several do not, so the pairings noted below must be kept when the page or its
        // save code changes.
        ParameterSettings parameters = TimeTrackLogic.Logic.Parameters.ParametersDto;

        // The schedules are bound and the time zones added before DefaultSchedule and GmtTime are
        // assigned further down, so those values have items to select. IdSchedules is the stored
        // value and Name the shown text.
        ASPxComboBoxDefaultSchedule.ValueField = "IdSchedules";
        ASPxComboBoxDefaultSchedule.TextField = "Name";
        ASPxComboBoxDefaultSchedule.DataSource = TimeTrackLogic.Logic.AuxiliarTables.Schedules;
        ASPxComboBoxDefaultSchedule.DataBind();
        // Each zone shows its DisplayName but stores its Id, so GmtTime is expected to hold a
        // TimeZoneInfo Id.
        foreach (TimeZoneInfo zone in TimeZoneInfo.GetSystemTimeZones())
        {
            ASPxComboBoxGmtTime.Items.Add(zone.DisplayName, zone.Id);
        }

        // The company fields map one to one onto text boxes, with NIF holding CompanyNIF and
        // PostalCode holding CompanyZipCode.
        ASPxTextBoxCompanyName.Text = parameters.CompanyName;
        ASPxTextBoxNIF.Text = parameters.CompanyNIF;
        ASPxTextBoxAddress.Text = parameters.CompanyAddress;
        ASPxTextBoxPostalCode.Text = parameters.CompanyZipCode;
        ASPxTextBoxCity.Text = parameters.CompanyCity;
        ASPxTextBoxPhone.Text = parameters.CompanyPhone;
        ASPxTextBoxFax.Text = parameters.CompanyFax;
        ASPxTextBoxCountry.Text = parameters.CompanyCountry;
        ASPxTextBoxEmail.Text = parameters.CompanyEmail;
        ASPxCheckBoxIgnoreHolidays.Checked = parameters.IgnoreHolidays;
        ASPxCheckBoxAutomaticOutOnDayEnd.Checked = parameters.AutomaticOutOnDayEnd;
        // HiddeExtraHours holds HiddeExtraHoursOnDayWithSchedule, a shortened name.
        ASPxCheckBoxHiddeExtraHours.Checked = parameters.HiddeExtraHoursOnDayWithSchedule;
        // Spin edits take the numeric parameters through Value, check boxes the booleans through
        // Checked and text boxes the strings through Text.
        ASPxSpinEditTimeBetweenMovs.Value = parameters.TimeBetweenMovs;
        ASPxSpinEditMinTimeForExtraHours.Value = parameters.MinTimeForExtraHours;
        ASPxCheckBoxAlwaysDiscountLateTime.Checked = parameters.AlwaysDiscountLateTime;
        // The start and end of night extra hours are DateTime values shown in time editors, which
        // display their time of day.
        ASPxTimeEditStartNightExtraHours.DateTime = parameters.ExtraHourNightShift;
        ASPxTimeEditEndNightExtraHours.DateTime = parameters.ExtraHourNightShiftEnd;
        ASPxSpinEditTimeToCheckOnStart.Value = parameters.TimeToCheckOnStart;
        ASPxCheckBoxRoundParamExtraHours.Checked = parameters.RoundParamExtraHours;
        ASPxTextBoxIpServer.Text = parameters.IpServer;
        // AutoAnaliseMovs holds AutomaticAnalyseMovs, MovsOnInit holds CheckMovsOnInit and
        // AutomaticRecalc holds AutomaticRecalcData.
        ASPxCheckBoxAutoAnaliseMovs.Checked = parameters.AutomaticAnalyseMovs;
        // ASPxCheckBoxExtraTime3030 is the box for RoundExtraHours, not for a parameter of its own
        // name.
        ASPxCheckBoxExtraTime3030.Checked = parameters.RoundExtraHours;
        ASPxCheckBoxMovsOnInit.Checked = parameters.CheckMovsOnInit;
        ASPxCheckBoxAutomaticRecalc.Checked = parameters.AutomaticRecalcData;
        ASPxCheckBoxExtraHoursDiscountTolerancePeriod.Checked = parameters.ExtraHoursDiscountTolerancePeriod;
        ASPxCheckBoxAbsenceInNotFullWork.Checked = parameters.AbsenceInNotFullWork;
        ASPxCheckBoxIgnoreExtraHours.Checked = parameters.IgnoreExtraHours;
        ASPxCheckBoxFaultInCaseOfLateEntryOrEarlyExit.Checked = parameters.FaultInCaseOfLateEntryOrEarlyExit;
        ASPxCheckBoxFaultInCaseOfLateEntryOrEarlyExitBreaks.Checked = parameters.FaultInCaseOfLateEntryOrEarlyExitBreaks;
        ASPxCheckBoxToleranceCountToLateEntry.Checked = parameters.ToleranceCountToLateEntry;
        ASPxCheckBoxtoleranceCountToEarlyExit.Checked = parameters.ToleranceCountToEarlyExit;
        ASPxCheckBoxBreakCountToLateTime.Checked = parameters.BreakCountToLateTime;
        ASPxCheckBoxAllDaysInReports.Checked = parameters.AllDaysInReports;
        ASPxCheckBoxDiscountOneHourDinnerAfter20h.Checked = parameters.DiscountOneHourDinnerAfter20h;
        ASPxCheckBoxDiscountAbsencesFromExpectedHours.Checked = parameters.DiscountAbsencesFromExpectedHours;
        // MaxLate shows MaxLateMonth, the monthly value.
        ASPxSpinEditMaxLate.Value = parameters.MaxLateMonth;
        ASPxCheckBoxShowAbsencesColor.Checked = parameters.ShowAbsencesColor;
        ASPxCheckBoxshowBlankSpacesInOddMovements.Checked = parameters.ShowBlankSpacesInOddMovements;
        ASPxCheckBoxNeedApprovedBySuperior.Checked = parameters.NeedApprovedBySuperior;
        ASPxCheckBoxFaultInCaseOfMissingFixedSchedule.Checked = parameters.FaultInCaseOfMissingFixedSchedule;
        // The extra hour limits per work day, non-work day, week, month and year each have their
        // own spin edit.
        ASPxSpinEditMaxExtraHoursWorkDays.Value = parameters.MaxExtraHoursWorkDays;
        ASPxSpinEditMaxExtraHoursNotWorkDays.Value = parameters.MaxExtraHoursNotWorkDays;
        ASPxSpinEditMaxExtraHoursWeek.Value = parameters.MaxExtraHoursWeek;
        ASPxSpinEditMaxExtraHoursMonth.Value = parameters.MaxExtraHoursMonth;
        ASPxSpinEditMaxExtraHoursYear.Value = parameters.MaxExtraHoursYear;
        ASPxTimeEditDoNotCountExtraHoursBefore.DateTime = parameters.DoNotCountExtraHoursBefore;
        ASPxCheckBoxExtraHoursSundayFullTime.Checked = parameters.ExtraHoursSundayFullTime;
        ASPxCheckBoxApprovalByLevels.Checked = parameters.ApprovalByLevels;
        // NumberDaysToLevelUpApproval holds NumberDaysRaiseApprovalLevel, and
        // NumberRequiredApprovals, two lines down, holds NumberOfApprovals.
        ASPxSpinEditNumberDaysToLevelUpApproval.Value = parameters.NumberDaysRaiseApprovalLevel;
        ASPxCheckBoxRequiredNumberOfApprovals.Checked = parameters.RequiredNumberOfApprovals;
        ASPxSpinEditNumberRequiredApprovals.Value = parameters.NumberOfApprovals;
        // Each approval-required flag has its own box: vacations, absences, movements, extra
        // hours, and new, edited and deleted employees.
        ASPxCheckBoxApprovalVacationsRequired.Checked = parameters.ApprovalVacationsRequired;
        ASPxCheckBoxApprovalAbsencesRequired.Checked = parameters.ApprovalAbsencesRequired;
        ASPxCheckBoxApprovalMovimentsRequired.Checked = parameters.ApprovalMovimentsRequired;
        ASPxCheckBoxApprovalExtraHoursRequired.Checked = parameters.ApprovalExtraHoursRequired;
        ASPxCheckBoxApprovalNewEmployeesRequired.Checked = parameters.ApprovalNewEmployeesRequired;
        ASPxCheckBoxApprovalEditEmployeesRequired.Checked = parameters.ApprovalEditEmployeesRequired;
        ASPxCheckBoxApprovalDeleteEmployeesRequired.Checked = parameters.ApprovalDeleteEmployeesRequired;
        // TimeBetweenAccessMovs is the access counterpart of TimeBetweenMovs above, in a separate
        // spin edit.
        ASPxSpinEditTimeBetweenAccessMovs.Value = parameters.TimeBetweenAccessMovs;
        ASPxCheckBoxAutomaticApproveSystemFaults.Checked = parameters.AutomaticApproveSystemFaults;
        ASPxCheckBoxWorkHoursOnlyInScheduleTime.Checked = parameters.WorkHoursOnlyInScheduleTime;
        ASPxCheckBoxApprovalLevelUp.Checked = parameters.ApprovalLevelUp;
        ASPxCheckBoxAbsenceInNotApprove.Checked = parameters.AbsenceInNotApprove;
        ASPxCheckBoxAccessTimeMovimentWithWorkCode.Checked = parameters.AccessTimeMovimentWithWorkCode;
        ASPxSpinEditTimeIgnoreTaskMovs.Value = parameters.TimeIgnoreTaskMovs;
        ASPxCheckBoxAutomaticCloseTask.Checked = parameters.AutomaticCloseTask;
        ASPxCheckBoxFullEffectiveHours.Checked = parameters.FullEffectiveHours;
        ASPxCheckBoxIgnoreMovimentsDateGreaterThanToday.Checked = parameters.IgnoreMovimentsDateGreaterThanToday;
        // DefaultSchedule selects one of the schedules bound above by its IdSchedules value.
        ASPxComboBoxDefaultSchedule.Value = parameters.DefaultSchedule;
        // GmtTime selects the zone, among the items added above, whose Id equals it.
        ASPxComboBoxGmtTime.Value = parameters.GmtTime;
        ASPxCheckBoxIgnoreSecondsOfMovements.Checked = parameters.IgnoreSecondsOfMovements;
        ASPxCheckBoxNeedToBeInZoneForMovimentsBeAccepted.Checked = parameters.NeedToBeInZoneForMovimentsBeAccepted;
        // LoginAD, SendToCloud and UseMonitor are shown as stored. The ApprovalByLevels boxes
        // after them split level approval into vacations, absences and moviments.
        ASPxCheckBoxLoginAD.Checked = parameters.LoginAD;
        ASPxCheckBoxSendToCloud.Checked = parameters.SendToCloud;
        ASPxCheckBoxUseMonitor.Checked = parameters.UseMonitor;
        ASPxCheckBoxApprovalByLevelsVacations.Checked = parameters.ApprovalByLevelsVacations;
        ASPxCheckBoxApprovalByLevelsAbsences.Checked = parameters.ApprovalByLevelsAbsences;
        ASPxCheckBoxApprovalByLevelsMoviments.Checked = parameters.ApprovalByLevelsMoviments;
        ASPxCheckBoxTypologyExtraHoursOnlyOnDaysWithoutSchedule.Checked = parameters.TypologyExtraHoursOnlyOnDaysWithoutSchedule;
        ASPxCheckBoxAddMonthlyAbsence.Checked = parameters.AddMonthlyAbsence;
        // ToleranceAddAbsence shows MaxAbsencesWorkDays, and MovimentsAssiduity on the next line
        // shows TimeMovementsClassifiedWithWorkCode.
        ASPxSpinEditToleranceAddAbsence.Value = parameters.MaxAbsencesWorkDays;
        ASPxCheckBoxMovimentsAssiduity.Checked = parameters.TimeMovementsClassifiedWithWorkCode;
        // Description holds DescriptionToAppearInDaysWithoutSchedule.
        ASPxTextBoxDescription.Text = parameters.DescriptionToAppearInDaysWithoutSchedule;
        // MovimentApplication holds MovimentsDashboardShowOnlyLastMov, and DaysMov on the next
        // line holds MovimentsDashBoardNumberDays.
        ASPxCheckBoxMovimentApplication.Checked = parameters.MovimentsDashboardShowOnlyLastMov;
        ASPxSpinEditDaysMov.Value = parameters.MovimentsDashBoardNumberDays;
        ASPxSpinEditFirstDay.Value = parameters.StartDayOfPeriod;
        ASPxSpinEditNumberDaysToPass.Value = parameters.NumberOfDaysToChangePeriod;
        // In the SMTP block, SendServerEmails holds SmtpServer, PortSend holds SmtpPort, UseSmtp
        // holds SmtpRelay, SslSend holds SmtpSsl and TimeSend holds SmtpTimeout. The Login, Email
        // and Name boxes hold the matching Smtp values.
        ASPxTextBoxSendServerEmails.Text = parameters.SmtpServer;
        ASPxSpinEditPortSend.Value = parameters.SmtpPort;
        ASPxCheckBoxUseSmtp.Checked = parameters.SmtpRelay;
        ASPxCheckBoxSendEmailsHtml.Checked = parameters.SendEmailsInHtml;
        ASPxCheckBoxSslSend.Checked = parameters.SmtpSsl;
        ASPxCheckBoxSendCredentials.Checked = parameters.SmtpUseCredentials;
        ASPxTextBoxLoginSend.Text = parameters.SmtpLogin;
        ASPxSpinEditTimeSend.Value = parameters.SmtpTimeout;
        ASPxTextBoxEmailSend.Text = parameters.SmtpEmail;
        ASPxTextBoxNameSend.Text = parameters.SmtpName;
        // In the two-factor block, MaxMinutes holds NumberMinutes2FA, CodeAuth holds
        // Send2FAByEmail and CodeAuthSms holds Send2FABySMS.
        ASPxCheckBoxNeedTwoFactors.Checked = parameters.Need2FA;
        ASPxSpinEditMaxMinutes.Value = parameters.NumberMinutes2FA;
        ASPxCheckBoxCodeAuth.Checked = parameters.Send2FAByEmail;
        ASPxCheckBoxCodeAuthSms.Checked = parameters.Send2FABySMS;
        // NumFuncMax is the control for LimitDepartmentVacations.
        ASPxSpinEditNumFuncMax.Value = parameters.LimitDepartmentVacations;
        // Color and TextColor hold the weekend colours, and CorFeriados and TextoFeriados hold the
        // holiday background and text colours.
        ASPxComboBoxColor.Value = parameters.WeekendsBackColor;
        ASPxComboBoxTextColor.Value = parameters.WeekendsTextColor;
        ASPxComboBoxCorFeriados.Value = parameters.HolidaysBackColor;
        ASPxComboBoxTextoFeriados.Value = parameters.HolidaysTextColor;
        // Regular holds PortalPasswordRegex as text, and PortalDemo holds PortalUseDemo.
        ASPxTextBoxRegular.Text = parameters.PortalPasswordRegex;
        ASPxCheckBoxPortalDemo.Checked = parameters.PortalUseDemo;
        // ExtraHoursAssiduity holds PortalHideExtraHours, OptionHalfDay holds
        // PortalHalfDayVacations, DismarkVacations holds PortalUnmarkVacations, BirthdayDash holds
        // PortalShowBirthdays and ThreeBirthday holds PortalShow3NamesBirthday.
        ASPxCheckBoxExtraHoursAssiduity.Checked = parameters.PortalHideExtraHours;
        ASPxCheckBoxOptionHalfDay.Checked = parameters.PortalHalfDayVacations;
        ASPxCheckBoxDismarkVacations.Checked = parameters.PortalUnmarkVacations;
        ASPxCheckBoxBirthdayDash.Checked = parameters.PortalShowBirthdays;
        ASPxCheckBoxThreeBirthday.Checked = parameters.PortalShow3NamesBirthday;
        // NoEditNone holds PortalOnlyViewPersonalData. Each box after it holds the automatic
        // approval flag of one personal data field.
        ASPxCheckBoxNoEditNone.Checked = parameters.PortalOnlyViewPersonalData;
        ASPxCheckBoxDataNasc.Checked = parameters.PortalDateBirthAutomaticApprove;
        ASPxCheckDataGenre.Checked = parameters.PortalGenderAutomaticApprove;
        ASPxCheckBoxDataCivil.Checked = parameters.PortalMaritalStatusAutomaticApprove;
        ASPxCheckBoxDataIdentification.Checked = parameters.PortalIdentityTicketAutomaticApprove;
        ASPxCheckBoxDataDataIdentification.Checked = parameters.PortalIdentityTicketDateAutomaticApprove;
        ASPxCheckBoxCityIdentification.Checked = parameters.PortalIdentityTicketCityAutomaticApprove;
        ASPxCheckBoxNif.Checked = parameters.PortalFiscalNumberAutomaticApprove;
        ASPxCheckBoxSecurity.Checked = parameters.PortalSocialSecurityAutomaticApprove;
        ASPxCheckBoxPassport.Checked = parameters.PortalPassportNumberAutomaticApprove;
        ASPxCheckBoxNumDependentes.Checked = parameters.PortalDependenceNumberAutomaticApprove;
        ASPxCheckBoxNumChilds.Checked = parameters.PortalNumberOfChildsAutomaticApprove;
        ASPxCheckBoxNationality.Checked = parameters.PortalNationalityAutomaticApprove;
        ASPxCheckBoxHabilitations.Checked = parameters.PortalAcademicDegreeAutomaticApprove;
        ASPxCheckBoxNib.Checked = parameters.PortalNibAutomaticApprove;
        ASPxCheckBoxAddress.Checked = parameters.PortalAddressAutomaticApprove;
        ASPxCheckBoxPostalCode.Checked = parameters.PortalPostalCodeAutomaticApprove;
        ASPxCheckBoxCity.Checked = parameters.PortalCityAutomaticApprove;
        ASPxCheckBoxPersonalPhone.Checked = parameters.PortalPersonalHousePhoneAutomaticApprove;
        ASPxCheckBoxMobilePhone.Checked = parameters.PortalPersonalMobilePhoneAutomaticApprove;
        ASPxCheckBoxPersonalEmail.Checked = parameters.PortalPersonalEmailAutomaticApprove;
        ASPxCheckBoxEmergencyName.Checked = parameters.PortalEmergencyName1AutomaticApprove;
        ASPxCheckBoxEmergencyContact.Checked = parameters.PortalEmergencyPhone1AutomaticApprove;
        ASPxCheckBoxSecondNameContact.Checked = parameters.PortalEmergencyName2AutomaticApprove;
        ASPxCheckBoxSecondEmergencyContact.Checked = parameters.PortalEmergencyPhone2AutomaticApprove;
        // ShowBallon holds PortalShowInfoHumanResources. The Widget boxes after it hold the
        // PortalShowWidget flags.
        ASPxCheckBoxShowBallon.Checked = parameters.PortalShowInfoHumanResources;
        ASPxCheckBoxAlertWidget.Checked = parameters.PortalShowWidgetAlerts;
        ASPxCheckBoxNewsWidget.Checked = parameters.PortalShowWidgetNews;
        ASPxCheckBoxMovimentWidget.Checked = parameters.PortalShowWidgetMoviments;
        ASPxCheckBoxOcupationWidget.Checked = parameters.PortalShowWidgetOccupation;
        ASPxCheckBoxContingentWidget.Checked = parameters.PortalShowWidgetContingents;
        ASPxCheckBoxApprovalOlderVacationsRequired.Checked = parameters.ApprovalOlderVacationsRequired;
        ASPxCheckBoxAutomaticStartAssiduity.Checked = parameters.AutomaticStartAssiduity;
        ASPxCheckBoxExtraHoursOnSundayGoesNormal.Checked = parameters.ExtraHoursOnSundayGoesNormal;
        ASPxCheckBoxPortalShowWidgetDevices.Checked = parameters.PortalShowWidgetDevices;
        ASPxCheckBoxPortalShowWidgetMail.Checked = parameters.PortalShowWidgetMail;
        ASPxCheckBoxPortalShowWidgetAudit.Checked = parameters.PortalShowWidgetAudit;
        ASPxCheckBoxPortalShowWidgetComms.Checked = parameters.PortalShowWidgetComms;
        // The exception and approval colour combos are named after their parameters, unlike the
        // weekend and holiday combos above.
        ASPxComboBoxExceptionsBackColor.Value = parameters.ExceptionsBackColor;
        ASPxComboBoxExceptionsTextColor.Value = parameters.ExceptionsTextColor;
        ASPxCheckBoxExtraHoursOnSaturdayGoesNormal.Checked = parameters.ExtraHoursOnSaturdayGoesNormal;
        ASPxCheckBoxExtraHoursOnHolidaysGoesNormal.Checked = parameters.ExtraHoursOnHolidaysGoesNormal;
        ASPxComboBoxApprovalsBackColor.Value = parameters.ApprovalsBackColor;
        ASPxComboBoxApprovalsTextColor.Value = parameters.ApprovalsTextColor;
        ASPxCheckBoxUseLocalTime.Checked = parameters.UseLocalTime;
        ASPxCheckBoxAllowTaskMode.Checked = parameters.AllowTaskMode;
        ASPxCheckBoxAllowMultiSelect.Checked = parameters.AllowMultiSelect;
        ASPxCheckBoxCompensatoryBreakCalculatedThroughRestHoursBetweenShifts.Checked = parameters.CompensatoryBreakCalculatedThroughRestHoursBetweenShifts;
        ASPxSpinEditValueToDiscountFromExtraHours.Value = parameters.ValueToDiscountFromExtraHours;
        ASPxCheckBoxIgnoreCoordinates.Checked = parameters.IgnoreCoordinates;
        ASPxCheckBoxRequiredApprovalMovementsOutsideSchedule.Checked = parameters.RequiredApprovalMovementsOutsideSchedule;
        ASPxCheckBoxApprovalByLevelsExtraHours.Checked = parameters.ApprovalByLevelsExtraHours;
        ASPxCheckBoxRejectedMovementsOutsideScheduleCreateMovementOnSchedule.Checked = parameters.RejectedMovementsOutsideScheduleCreateMovementOnSchedule;
        ASPxCheckBoxPortalShowWidgetOccupationDevice.Checked = parameters.PortalShowWidgetOccupationDevice;
        ASPxCheckBoxAllWorkingTimeOutsideTheSchedulePeriodIsConsideredExtraHours.Checked = parameters.AllWorkingTimeOutsideTheSchedulePeriodIsConsideredExtraHours;
        ASPxSpinEditToleranceNightWork.Value = parameters.ToleranceNightWork;
        ASPxSpinEditTimeToRemoveOnDayWithoutSchedule.Value = parameters.TimeToRemoveOnDayWithoutSchedule;
        ASPxSpinEditMinWorkTimeOnDayWithoutScheduleToRemoveTime.Value = parameters.MinWorkTimeOnDayWithoutScheduleToRemoveTime;
        ASPxCheckBoxMachinesSelectedInSectorsMovements.Checked = parameters.MachinesSelectedInSectorsMovements;
        ASPxCheckBoxroundExtraHoursUp.Checked = parameters.RoundExtraHoursUp;
        ASPxCheckBoxholidayAsNormalDayIfEmployeeHasSchedule.Checked = parameters.HolidayAsNormalDayIfEmployeeHasSchedule;
        ASPxCheckBoxonlyShowToRolesOnlyIsDataDaysWithErrors.Checked = parameters.OnlyShowToRolesOnlyIsDataDaysWithErrors;
        ASPxCheckBoxPortalShowWidgetExceptions.Checked = parameters.PortalShowWidgetExceptions;
        ASPxCheckBoxNeedTaskManagementSectorsMovementsApproval.Checked = parameters.NeedTaskManagementSectorsMovementsApproval;
        ASPxCheckBoxneedMobileTaskManagementMovementsApproval.Checked = parameters.NeedMobileTaskManagementMovementsApproval;
        // From here on, many controls carry their parameter's name in lower camel case after the
        // control prefix.
        ASPxSpinEditautomaticallyApproveTaskManagementMovementsAfterXDays.Value = parameters.AutomaticallyApproveTaskManagementMovementsAfterXDays;
        ASPxCheckBoxTimeBeforeOrAfterScheduleAsDayOff.Checked = parameters.TimeBeforeOrAfterScheduleAsDayOff;
        ASPxCheckBoxrequiredObservationOnMobile.Checked = parameters.RequiredObservationOnMobile;
        ASPxCheckBoxallowCanteenMode.Checked = parameters.AllowCanteenMode;
        ASPxCheckBoxaddAbsenceIfNoBreakMovements.Checked = parameters.AddAbsenceIfNoBreakMovements;
        ASPxCheckBoxautomaticMovements.Checked = parameters.AutomaticMovements;
        ASPxCheckBoxautomaticMovementsInBackGround.Checked = parameters.AutomaticMovementsInBackGround;
        // Minimum distance and minimum time for automatic movements come first, then the minimum
        // work time that counts a meal on work days and on days off.
        ASPxSpinEditminimumDistanceCheckAutomaticMovements.Value = parameters.MinimumDistanceCheckAutomaticMovements;
        ASPxSpinEditminimumTimeCheckAutomaticMovements.Value = parameters.MinimumTimeCheckAutomaticMovements;
        ASPxSpinEditminimumWokTimeToCountMeal.Value = parameters.MinimumWokTimeToCountMeal;
        ASPxSpinEditminimumWokTimeOnDayOffToCountMeal.Value = parameters.MinimumWokTimeOnDayOffToCountMeal;
        ASPxCheckBoxaddAbsenceIfBreakLongerThanDuration.Checked = parameters.AddAbsenceIfBreakLongerThanDuration;
        // A memo control holds the report header text, so the value can span several lines.
        ASPxMemocustomReportHeaderText.Text = parameters.CustomReportHeaderText;
        ASPxCheckBoxAutomaticTaskMovements.Checked = parameters.AutomaticTaskMovements;
        ASPxCheckBoxmovementsInToleranceCountToWork.Checked = parameters.MovementsInToleranceCountToWork;
        ASPxCheckBoxShowExpectedHoursInAllReportDays.Checked = parameters.ShowExpectedHoursInAllReportDays;
        ASPxCheckBoxmovementsInBreakToleranceCountToWork.Checked = parameters.MovementsInBreakToleranceCountToWork;
        ASPxCheckBoxAllowSelectAllEmployeesInMobileMultipleMovements.Checked = parameters.AllowSelectAllEmployeesInMobileMultipleMovements;
        ASPxCheckBoxaddAbsencesAndExtraHoursInExemptSchedules.Checked = parameters.AddAbsencesAndExtraHoursInExemptSchedules;
        ASPxSpinEditnumberOfMonthsToKeepInEticadataTasksIntegration.Value = parameters.NumberOfMonthsToKeepInEticadataTasksIntegration;
        ASPxSpinEditignoreAllMovimentsBetweenSeconds.Value = parameters.IgnoreAllMovimentsBetweenSeconds;
        ASPxCheckBoxshowDetailedInformationInOutMobileMovements.Checked = parameters.ShowDetailedInformationInOutMobileMovements;
        ASPxCheckBoxuseScheduleTimeIfMovementsInTolerancePeriod.Checked = parameters.UseScheduleTimeIfMovementsInTolerancePeriod;
        ASPxCheckBoxremoveToleranceTimeFromExtraHours.Checked = parameters.RemoveToleranceTimeFromExtraHours;
        // Effective work rounding and task work rounding each have an on flag, an up flag and a
        // time spin edit.
        ASPxCheckBoxroundEffectiveWork.Checked = parameters.RoundEffectiveWork;
        ASPxCheckBoxroundEffectiveWorkUp.Checked = parameters.RoundEffectiveWorkUp;
        ASPxSpinEditroundEffectiveWorkTime.Value = parameters.RoundEffectiveWorkTime;
        ASPxCheckBoxroundTaskWork.Checked = parameters.RoundTaskWork;
        ASPxCheckBoxroundTaskWorkUp.Checked = parameters.RoundTaskWorkUp;
        ASPxSpinEditroundTaskWorkTime.Value = parameters.RoundTaskWorkTime;
        ASPxCheckBoxallowToSendWarningsToAll.Checked = parameters.AllowToSendWarningsToAll;
        ASPxCheckBoxshowActiveDirectoryLoginPage.Checked = parameters.ShowActiveDirectoryLoginPage;
        // The next proof-of-life value goes into a date editor through Date.
        ASPxDateEditdateOfNextProofOfLife.Date = parameters.DateOfNextProofOfLife;
        ASPxCheckBoxshowRhNumberInsteadNumberOnReports.Checked = parameters.ShowRhNumberInsteadNumberOnReports;
        ASPxCheckBoxemployeesOnlyEditWarningsCreatedByThem.Checked = parameters.EmployeesOnlyEditWarningsCreatedByThem;
        ASPxCheckBoxonlyAppearWarningsCreatedAndSentToEmployee.Checked = parameters.OnlyAppearWarningsCreatedAndSentToEmployee;
        ASPxTextBoxdefaultDomainName.Text = parameters.DefaultDomainName;
        ASPxCheckBoxtoleranceTimeDoesNotCountToEffectiveHours.Checked = parameters.ToleranceTimeDoesNotCountToEffectiveHours;
        ASPxCheckBoxportalShowWidgetOccupationZones.Checked = parameters.PortalShowWidgetOccupationZones;
        ASPxCheckBoxShowBirthdayInformation.Checked = parameters.ShowBirthdayInformation;
        ASPxCheckBoxshowEmployeesDepartmentInAllReports.Checked = parameters.ShowEmployeesDepartmentInAllReports;
        ASPxCheckBoxallowMultipleTasksSimultaneously.Checked = parameters.AllowMultipleTasksSimultaneously;
        ASPxCheckBoxrequiredMaterialRequestOptions.Checked = parameters.RequiredMaterialRequestOptions;
        ASPxCheckBoxdefaultShowPopupsVacations.Checked = parameters.DefaultShowPopupsVacations;
        // NumberDaysToJustifyAbsences and FirstDayOfProcessingExtraHoursUntilAndAfterLimit are
        // spin edits, and HoursOnSaturdayCountDouble is a flag.
        ASPxSpinEditnumberDaysToJustifyAbsences.Value = parameters.NumberDaysToJustifyAbsences;
        ASPxSpinEditfirstDayOfProcessingExtraHoursUntilAndAfterLimit.Value = parameters.FirstDayOfProcessingExtraHoursUntilAndAfterLimit;
        ASPxCheckBoxhoursOnSaturdayCountDouble.Checked = parameters.HoursOnSaturdayCountDouble;
        ASPxCheckBoxshowEmployeeNameOnWarningsOfDashboard.Checked = parameters.ShowEmployeeNameOnWarningsOfDashboard;
        // In the vacation block, NumberDays holds VacationsDays, DeleteDay holds
        // DiscountVacationsIfWork, MarkVacations holds VacationsWithoutSchedule, and
        // AllowEmployeesMark holds AllowEmployeesChangeBackVacations.
        ASPxSpinEditNumberDays.Value = parameters.VacationsDays;
        ASPxCheckBoxDeleteDay.Checked = parameters.DiscountVacationsIfWork;
        ASPxCheckBoxMarkVacations.Checked = parameters.VacationsWithoutSchedule;
        ASPxComboBoxTextColorVacations.Value = parameters.VacationsTextColor;
        ASPxComboBoxColorVacations.Value = parameters.VacationsBackColor;
        // BreakStart is the text box for VacationsCode, whatever its name suggests.
        ASPxTextBoxBreakStart.Text = parameters.VacationsCode;
        ASPxCheckBoxAllowEmployeesMark.Checked = parameters.AllowEmployeesChangeBackVacations;
        ASPxCheckBoxDifferentColorsWhenMovements.Checked = parameters.VacationsDifferentColorsWhenMovements;
        ASPxCheckBoxAlertsWhenMovements.Checked = parameters.VacationsAlertsWhenMovements;
        // Vacation colours used when there are movements have their own pair of combos, separate
        // from the normal vacation colours above.
        ASPxComboBoxTextColorVacationsWhenMovements.Value = parameters.VacationsTextColorWhenMovements;
        ASPxComboBoxColorVacationsWhenMovements.Value = parameters.VacationsBackColorWhenMovements;
        ASPxCheckBoxDontAllowCancelApprovedVacations.Checked = parameters.DontAllowCancelApprovedVacations;
        // UsePackageHours holds UseHourPackage. Most controls that follow keep their parameter's
        // HourPackage name.
        ASPxCheckBoxUsePackageHours.Checked = parameters.UseHourPackage;
        // The daily and monthly maximums, stored under Minutes names, and the month pass limit
        // each use a spin edit.
        ASPxSpinEditHourPackageMaxDayMinutes.Value = parameters.HourPackageMaxDayMinutes;
        ASPxSpinEditHourPackageMaxMonthMinutes.Value = parameters.HourPackageMaxMonthMinutes;
        ASPxSpinEditHourPackageMaxMonthPass.Value = parameters.HourPackageMaxMonthPass;
        ASPxCheckBoxAutomaticallyUsePackageHoursAbsences.Checked = parameters.HourPackageUseAutomaticallyAbsences;
        ASPxCheckBoxAutomaticallyUsePackageHoursDelays.Checked = parameters.HourPackageUseAutomaticallyDelays;
        // SundayDiferent holds HourPackageDifferentValueSunday. The full day, half day and fixed
        // value boxes follow, and the fixed value minutes come in the spin edit after them.
        ASPxCheckBoxSundayDiferent.Checked = parameters.HourPackageDifferentValueSunday;
        ASPxCheckBoxSundayFullDay.Checked = parameters.HourPackageFullDaySunday;
        ASPxCheckBoxSundayHalfDay.Checked = parameters.HourPackageHalfDaySunday;
        ASPxCheckBoxSundayFixedValue.Checked = parameters.HourPackageFixedValueSunday;
        ASPxSpinEditSundayFixedValue.Value = parameters.HourPackageFixedValueSundayMinutes;
        ASPxSpinEditHourPackageMinDayMinutes.Value = parameters.HourPackageMinDayMinutes;
        // UseRoundValues holds HourPackageRoundValues, and the block size, round lower and round
        // higher choices follow it.
        ASPxCheckBoxUseRoundValues.Checked = parameters.HourPackageRoundValues;
        // The block number is assigned in its string form rather than as a number, e.g. 15 becomes
        // "15".
        ASPxComboBoxRoundMinutes.Value = parameters.HourPackageRoundValuesBlock.ToString();
        ASPxCheckBoxRoundLower.Checked = parameters.HourPackageRoundLower;
        ASPxCheckBoxRoundHigher.Checked = parameters.HourPackageRoundHigher;
        ASPxCheckBoxPermitDiscountFullDayOfAbsence.Checked = parameters.HourPackagePermitDiscountFullDayOfAbsence;
        // The three day lists are stored as ";"-terminated value strings and shown in list boxes
        // inside templated drop-downs. Each call names the drop-down and the id of its inner list
        // box.
        SelectDays(ASPxDropDownEdit1, "listBox", parameters.HourPackageDayToUse);
        SelectDays(ASPxDropDownEditDaysToUsePackageHoursNegative, "listBoxDaysToUsePackageHoursNegative", parameters.HourPackageDayToUseNegative);
        SelectDays(ASPxDropDownEditHourPackageDaysToUseNumberOfMinutesToAccumulateForEachExtraHours, "listBoxHourPackageDaysToUseNumberOfMinutesToAccumulateForEachExtraHours", parameters.HourPackageDaysToUseNumberOfMinutesToAccumulateForEachExtraHours);
        // HoursPackageAutomaticallyApproved and HoursPackageNegativeValues use the Hours prefix,
        // unlike most of this block.
        ASPxCheckBoxAutomaticallyApproved.Checked = parameters.HoursPackageAutomaticallyApproved;
        ASPxCheckBoxShowExtraHours.Checked = parameters.HourPackageShowExtraHours;
        ASPxCheckBoxNegativeValues.Checked = parameters.HoursPackageNegativeValues;
        ASPxCheckBoxHolidayFullDay.Checked = parameters.HourPackageFullDayHoliday;
        ASPxCheckBoxHourPackagePermitDiscountEffectiveWorkLessThanExpectedWork.Checked = parameters.HourPackagePermitDiscountEffectiveWorkLessThanExpectedWork;
        ASPxCheckBoxHourPackageNotCountNightWork.Checked = parameters.HourPackageNotCountNightWork;
        // HourPackageFirstToExtraHours and HourPackageFirstToPackageHours get separate spin edits.
        // The percentage, quarter pass and accumulation values follow them.
        ASPxSpinEditHourPackageFirstToExtraHours.Value = parameters.HourPackageFirstToExtraHours;
        ASPxSpinEditHourPackageFirstToPackageHours.Value = parameters.HourPackageFirstToPackageHours;
        // HoursPackagePercent also uses the Hours prefix. The first, second and third hour,
        // Saturday, Sunday and holiday percentages each follow in their own spin edit.
        ASPxSpinEditHoursPackagePercent.Value = parameters.HoursPackagePercent;
        ASPxSpinEditHourPackageMaxQuarterPass.Value = parameters.HourPackageMaxQuarterPass;
        ASPxSpinEditHourPackageNumberOfMinutesToAccumulateForEachExtraHours.Value = parameters.HourPackageNumberOfMinutesToAccumulateForEachExtraHours;
        // The negative package limits per day and month mirror the positive ones above, in
        // separate spin edits.
        ASPxSpinEditHourPackageMaxDayMinutesNegative.Value = parameters.HourPackageMaxDayMinutesNegative;
        ASPxSpinEditHourPackageMaxMonthMinutesNegative.Value = parameters.HourPackageMaxMonthMinutesNegative;
        ASPxSpinEditHourPackageFirstHourPercentage.Value = parameters.HourPackageFirstHourPercentage;
        ASPxSpinEditHourPackageSecondHourPercentage.Value = parameters.HourPackageSecondHourPercentage;
        ASPxSpinEditHourPackageThirdHourPercentage.Value = parameters.HourPackageThirdHourPercentage;
        ASPxSpinEditHourPackageSaturdayPercentage.Value = parameters.HourPackageSaturdayPercentage;
        ASPxSpinEditHourPackageSundayPercentage.Value = parameters.HourPackageSundayPercentage;
        ASPxSpinEditHourPackageHolidayPercentage.Value = parameters.HourPackageHolidayPercentage;
        ASPxCheckBoxHourPackageNeedEmployeeJustification.Checked = parameters.HourPackageNeedEmployeeJustification;
        ASPxSpinEditHourPackageHolidayFixedValue.Value = parameters.HourPackageHolidayFixedValue;
        ASPxSpinEditHourPackageHolidayMinTimeToUseFixedValue.Value = parameters.HourPackageHolidayMinTimeToUseFixedValue;
        // hourPackageRoundUp is a flag separate from the RoundLower and RoundHigher boxes above.
        ASPxCheckBoxhourPackageRoundUp.Checked = parameters.HourPackageRoundUp;

        // Both configuration lists are read from the database on each call, not from
        // ParametersDto.
        VacationConfigurationList = TimeTrackLogic.Logic.Database.GetAllVacationConfigurationDto();
        HourPackageReasonConfigurationList = TimeTrackLogic.Logic.Database.GetAllHourPackageReasonConfigurationDto();

        // These two steps run after every control holds its stored value, so they work on the
        // loaded settings rather than on control defaults.
        EnableDisable2FA();
        updateFields();
    }

    /// <summary>
    /// Selects the days of a ";"-terminated list ("0" = none) in the list box of a drop-down.
    /// </summary>
    private void SelectDays(ASPxDropDownEdit dropDown, string listBoxId, string days)
    {
        // FindControl looks up the id inside the drop-down. When nothing is found, the method
        // returns and leaves the drop-down as it was.
        ASPxListBox listBox = (ASPxListBox)dropDown.FindControl(listBoxId);
        if (listBox == null) return;
        // A null list is treated as empty. For "1;3;", Split gives "1", "3" and a trailing empty
        // part, so the items with values 1 and 3 are chosen.
        var picked = (days ?? "").Split(';');
        foreach (ListEditItem item in listBox.Items)
        {
            // Every item is set, so selections from an earlier load are cleared. Item values are
            // compared as strings after ToString.
            item.Selected = picked.Contains(item.Value.ToString());
        }
        // The drop-down text is rebuilt from the selected items in list order, each text followed
        // by ";". Items shown as A and B give "A;B;", and no selection gives an empty text.
        dropDown.Text = string.Concat(listBox.Items.Cast<ListEditItem>().Where(x => x.Selected).Select(x => x.Text + ";"));
    }
}
