/*
 * Declares one protected field for each web control that a page class derived from
 * BasePageExtended works with, grouped by section comments from company data through portal
 * settings. No field is assigned here, so each stays null until ASP.NET Web Forms sets it, which
 * it does for a protected field whose name and type match a control declared with that ID in the
 * page's markup. Code in the class reads and changes each control, and its current value, through
 * these fields during the page life cycle. A Page object is created per request, so the fields
 * keep nothing between requests. Values survive postbacks only through each control's own view
 * state and posted form data.
 */
using DataLayer;
using DevExpress.Utils;
using DevExpress.Web;
using log4net;
using System.Configuration;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class Configuration : BasePageExtended {

    /// <summary>
    /// An ASP.NET AJAX UpdatePanel: an asynchronous postback from a control inside it re-renders
    /// only the panel's contents, and the panel fails with an InvalidOperationException if the page
    /// has no ScriptManager.
    /// </summary>
    protected UpdatePanel UpdatePanel1;
    /// <summary>
    /// ASPxImage shows whatever its ImageUrl points to, so changing that URL from code changes the
    /// picture on the next render.
    /// </summary>
    protected ASPxImage PageHeaderImage;
    protected ASPxLabel PageHeaderLabel;
    /// <summary>
    /// ASPxButton posts the page back by default, so the whole page life cycle, including Load,
    /// runs again before any server Click handler. Code that fills the editors on Load must check
    /// IsPostBack, or it overwrites the user's input before that input is read.
    /// </summary>
    protected ASPxButton ButtonBack;
    protected ASPxButton ButtonSave;
    /// <summary>
    /// ASPxPageControl shows one tab page at a time, and ContentControl, the type of each section's
    /// first field below, is the DevExpress container for a tab page's content. Controls on tabs
    /// that are not visible still exist as server objects, so their fields are set whichever tab is
    /// active.
    /// </summary>
    protected ASPxPageControl ASPxPageControl1;

    // Company
    protected ContentControl ContentControl1;
    /// <summary>
    /// Labels and text boxes alternate through this section. A label only displays text, and the
    /// value comes from the text box's Text property as a plain string, so any trimming, length
    /// limit or format rule has to be applied by the code that reads it.
    /// </summary>
    protected ASPxLabel ASPxLabelCompanyName;
    protected ASPxTextBox ASPxTextBoxCompanyName;
    protected ASPxLabel ASPxLabelNIF;
    protected ASPxTextBox ASPxTextBoxNIF;
    protected ASPxLabel ASPxLabelCountry;
    protected ASPxTextBox ASPxTextBoxCountry;
    protected ASPxLabel ASPxLabelAddress;
    protected ASPxTextBox ASPxTextBoxAddress;
    protected ASPxLabel ASPxLabelPostalCode;
    protected ASPxTextBox ASPxTextBoxPostalCode;
    protected ASPxLabel ASPxLabelCity;
    protected ASPxTextBox ASPxTextBoxCity;
    protected ASPxLabel ASPxLabelEmail;
    protected ASPxTextBox ASPxTextBoxEmail;
    protected ASPxLabel ASPxLabelPhone;
    protected ASPxTextBox ASPxTextBoxPhone;
    protected ASPxLabel ASPxLabelFax;
    protected ASPxTextBox ASPxTextBoxFax;
    protected ASPxLabel ASPxLabelLogo;
    /// <summary>
    /// ASPxImage has no upload behaviour of its own, so an image sent through the upload control
    /// below appears here only after code sets ImageUrl to where that file was stored.
    /// </summary>
    protected ASPxImage ASPxImagePhoto;
    /// <summary>
    /// ASPxUploadControl sends the chosen file to the server and raises FileUploadComplete there,
    /// with the uploaded file in the event arguments. The control does not keep the file, so
    /// anything that must persist has to be saved during that event.
    /// </summary>
    protected ASPxUploadControl UploadControl;

    // Data analysis
    protected ContentControl ContentControl5;
    /// <summary>
    /// ASPxSplitter divides its area into panes, and SplitterContentControl is the container for
    /// one pane's content. The fields after each SplitterContentControl follow it only in
    /// declaration order here; which pane a control actually sits in is decided by the markup, not
    /// by this class.
    /// </summary>
    protected ASPxSplitter SplitterDataAnalysis;
    protected SplitterContentControl SplitterContentControl3;
    /// <summary>
    /// This is the standard System.Web.UI.WebControls.Label, rendered as a span, not the DevExpress
    /// ASPxLabel used for most captions. Both expose Text, but their styling members differ, so
    /// code that restyles captions must use each type's own properties.
    /// </summary>
    protected Label LabelAnalysis;
    /// <summary>
    /// ASPxCheckBox exposes Checked as a bool. When AllowGrayed is enabled it can also be in an
    /// indeterminate state, which CheckState reports and Checked does not.
    /// </summary>
    protected ASPxCheckBox ASPxCheckBoxAutomaticRecalc;
    protected ASPxCheckBox ASPxCheckBoxAutoAnaliseMovs;
    protected ASPxCheckBox ASPxCheckBoxAutomaticOutOnDayEnd;
    protected ASPxCheckBox ASPxCheckBoxIgnoreMovimentsDateGreaterThanToday;
    protected ASPxCheckBox ASPxCheckBoxMovsOnInit;
    protected ASPxLabel ASPxLabelTimeToCheckOnStart;
    /// <summary>
    /// ASPxSpinEdit holds a decimal: Number returns it as decimal, and Value returns it as object,
    /// which is null when the editor is empty and AllowNull is on. Code that casts Value straight
    /// to a numeric type must handle that null.
    /// </summary>
    protected ASPxSpinEdit ASPxSpinEditTimeToCheckOnStart;
    protected ASPxCheckBox ASPxCheckBoxIgnoreSecondsOfMovements;
    protected ASPxLabel ASPxLabelTimeBetweenMovs;
    /// <summary>
    /// Reading a spin edit into an int depends on the conversion when the editor allows fractions.
    /// For example, Convert.ToInt32 on 3.5 gives 4 and on 2.5 gives 2, because it rounds half to
    /// even, while an (int) cast gives 3 and 2.
    /// </summary>
    protected ASPxSpinEdit ASPxSpinEditTimeBetweenMovs;
    protected ASPxLabel ASPxLabelminimumWokTimeToCountMeal;
    protected ASPxSpinEdit ASPxSpinEditminimumWokTimeToCountMeal;
    protected ASPxLabel ASPxLabelminimumWokTimeOnDayOffToCountMeal;
    protected ASPxSpinEdit ASPxSpinEditminimumWokTimeOnDayOffToCountMeal;
    protected Label LabelDataAnalysis;
    protected SplitterContentControl SplitterContentControl1;
    protected ASPxCheckBox ASPxCheckBoxroundEffectiveWork;
    protected ASPxCheckBox ASPxCheckBoxroundEffectiveWorkUp;
    protected ASPxLabel ASPxLabelroundEffectiveWorkTime;
    protected ASPxSpinEdit ASPxSpinEditroundEffectiveWorkTime;
    protected ASPxLabel ASPxLabelignoreAllMovimentsBetweenSeconds;
    /// <summary>
    /// A spin edit's MinValue and MaxValue bound what the user can enter, and none of these field
    /// declarations sets them. Any range that a stored setting relies on has to come from the
    /// markup or be checked where the value is read.
    /// </summary>
    protected ASPxSpinEdit ASPxSpinEditignoreAllMovimentsBetweenSeconds;
    protected ASPxCheckBox ASPxCheckBoxAccessTimeMovimentWithWorkCode;
    protected ASPxCheckBox ASPxCheckBoxMovimentsAssiduity;
    protected ASPxCheckBox ASPxCheckBoxhoursOnSaturdayCountDouble;
    protected ASPxCheckBox ASPxCheckBoxtoleranceTimeDoesNotCountToEffectiveHours;
    protected ASPxLabel ASPxLabelTimeBetweenAccessMovs;
    protected ASPxSpinEdit ASPxSpinEditTimeBetweenAccessMovs;
    protected Label LabelTasks;
    protected ASPxLabel ASPxLabelTimeIgnoreTaskMovs;
    protected ASPxSpinEdit ASPxSpinEditTimeIgnoreTaskMovs;
    protected ASPxCheckBox ASPxCheckBoxAutomaticStartAssiduity;
    protected ASPxCheckBox ASPxCheckBoxAutomaticCloseTask;
    protected ASPxCheckBox ASPxCheckBoxMachinesSelectedInSectorsMovements;
    protected ASPxCheckBox ASPxCheckBoxallowMultipleTasksSimultaneously;
    protected ASPxCheckBox ASPxCheckBoxroundTaskWork;
    protected ASPxCheckBox ASPxCheckBoxroundTaskWorkUp;
    protected ASPxLabel ASPxLabelroundTaskWorkTime;
    protected ASPxSpinEdit ASPxSpinEditroundTaskWorkTime;

    // Extra hours
    protected ContentControl ContentControl6;
    protected ASPxSplitter ASPxSplitter1;
    protected SplitterContentControl SplitterContentControl2;
    protected ASPxCheckBox ASPxCheckBoxExtraHoursDiscountTolerancePeriod;
    protected ASPxCheckBox ASPxCheckBoxremoveToleranceTimeFromExtraHours;
    protected ASPxCheckBox ASPxCheckBoxFullEffectiveHours;
    protected ASPxCheckBox ASPxCheckBoxmovementsInToleranceCountToWork;
    protected ASPxCheckBox ASPxCheckBoxmovementsInBreakToleranceCountToWork;
    protected ASPxCheckBox ASPxCheckBoxuseScheduleTimeIfMovementsInTolerancePeriod;
    protected ASPxCheckBox ASPxCheckBoxIgnoreExtraHours;
    protected ASPxCheckBox ASPxCheckBoxHiddeExtraHours;
    protected ASPxCheckBox ASPxCheckBoxIgnoreHolidays;
    protected ASPxCheckBox ASPxCheckBoxExtraTime3030;
    protected ASPxCheckBox ASPxCheckBoxroundExtraHoursUp;
    protected ASPxCheckBox ASPxCheckBoxRoundParamExtraHours;
    protected ASPxLabel ASPxLabelMinTimeForExtraHours;
    protected ASPxSpinEdit ASPxSpinEditMinTimeForExtraHours;
    protected ASPxLabel ASPxLabelValueToDiscountFromExtraHours;
    protected ASPxSpinEdit ASPxSpinEditValueToDiscountFromExtraHours;
    protected ASPxLabel ASPxLabelToleranceNightWork;
    protected ASPxSpinEdit ASPxSpinEditToleranceNightWork;
    protected ASPxLabel ASPxLabelStartNightExtraHours;
    /// <summary>
    /// ASPxTimeEdit keeps its value as a DateTime, so a date travels along with the time the user
    /// picks, and comparing two such values directly compares the dates too. Comparing TimeOfDay
    /// avoids that. With a start of 22:00 and an end of 06:00, start is later than end, so a simple
    /// start &lt;= t &lt;= end test never matches a range that wraps past midnight.
    /// </summary>
    protected ASPxTimeEdit ASPxTimeEditStartNightExtraHours;
    protected ASPxLabel ASPxLabelEndNightExtraHours;
    protected ASPxTimeEdit ASPxTimeEditEndNightExtraHours;
    protected ASPxLabel ASPxLabelMaxExtraHoursWorkDays;
    protected ASPxSpinEdit ASPxSpinEditMaxExtraHoursWorkDays;
    protected ASPxLabel ASPxLabelMaxExtraHoursNotWorkDays;
    protected ASPxSpinEdit ASPxSpinEditMaxExtraHoursNotWorkDays;
    protected ASPxLabel ASPxLabelMaxExtraHoursWeek;
    protected ASPxSpinEdit ASPxSpinEditMaxExtraHoursWeek;
    protected ASPxLabel ASPxLabelMaxExtraHoursMonth;
    protected ASPxSpinEdit ASPxSpinEditMaxExtraHoursMonth;
    protected ASPxLabel ASPxLabelMaxExtraHoursYear;
    protected ASPxSpinEdit ASPxSpinEditMaxExtraHoursYear;
    protected ASPxCheckBox ASPxCheckBoxholidayAsNormalDayIfEmployeeHasSchedule;
    protected ASPxLabel ASPxLabelTimeToRemoveOnDayWithoutSchedule;
    protected ASPxSpinEdit ASPxSpinEditTimeToRemoveOnDayWithoutSchedule;
    protected ASPxLabel ASPxLabelMinWorkTimeOnDayWithoutScheduleToRemoveTime;
    protected ASPxSpinEdit ASPxSpinEditMinWorkTimeOnDayWithoutScheduleToRemoveTime;
    protected ASPxCheckBox ASPxCheckBoxTypologyExtraHoursOnlyOnDaysWithoutSchedule;
    protected Label Label1;
    protected SplitterContentControl SplitterContentControl4;
    protected ASPxCheckBox ASPxCheckBoxExtraHoursOnSaturdayGoesNormal;
    protected ASPxCheckBox ASPxCheckBoxExtraHoursOnSundayGoesNormal;
    protected ASPxCheckBox ASPxCheckBoxExtraHoursOnHolidaysGoesNormal;
    protected ASPxCheckBox ASPxCheckBoxAllWorkingTimeOutsideTheSchedulePeriodIsConsideredExtraHours;
    protected ASPxCheckBox ASPxCheckBoxWorkHoursOnlyInScheduleTime;
    protected ASPxCheckBox ASPxCheckBoxTimeBeforeOrAfterScheduleAsDayOff;
    protected ASPxCheckBox ASPxCheckBoxExtraHoursSundayFullTime;
    protected ASPxCheckBox ASPxCheckBoxDiscountOneHourDinnerAfter20h;
    protected ASPxCheckBox ASPxCheckBoxCompensatoryBreakCalculatedThroughRestHoursBetweenShifts;
    protected ASPxLabel ASPxLabelDoNotCountExtraHoursBefore;
    /// <summary>
    /// Same DateTime-based editor as the pair above, so the same TimeOfDay comparison applies when
    /// this value is checked against another time.
    /// </summary>
    protected ASPxTimeEdit ASPxTimeEditDoNotCountExtraHoursBefore;
    protected ASPxLabel ASPxLabelfirstDayOfProcessingExtraHoursUntilAndAfterLimit;
    protected ASPxSpinEdit ASPxSpinEditfirstDayOfProcessingExtraHoursUntilAndAfterLimit;

    // Package hours
    protected ContentControl ContentControlPackageHours;
    protected ASPxSplitter ASPxSplitter4;
    protected SplitterContentControl SplitterContentControl9;
    protected ASPxCheckBox ASPxCheckBoxUsePackageHours;
    protected ASPxCheckBox ASPxCheckBoxAutomaticallyApproved;
    protected ASPxCheckBox ASPxCheckBoxNegativeValues;
    protected ASPxCheckBox ASPxCheckBoxShowExtraHours;
    protected ASPxLabel ASPxLabelDaysToUsePackageHours;
    /// <summary>
    /// ASPxDropDownEdit has no item list of its own: it pairs a text box with a drop-down window
    /// whose content comes from a template. Its Text and Value hold whatever that content writes
    /// back, so the format stored there must match how it is parsed on save.
    /// </summary>
    protected ASPxDropDownEdit ASPxDropDownEdit1;
    protected ASPxLabel ASPxLabelDaysToUsePackageHoursNegative;
    /// <summary>
    /// Same drop-down editor type as ASPxDropDownEdit1, so its text is equally free-form until
    /// parsed.
    /// </summary>
    protected ASPxDropDownEdit ASPxDropDownEditDaysToUsePackageHoursNegative;
    protected ASPxCheckBox ASPxCheckBoxHourPackagePermitDiscountEffectiveWorkLessThanExpectedWork;
    protected ASPxCheckBox ASPxCheckBoxAutomaticallyUsePackageHoursAbsences;
    protected ASPxCheckBox ASPxCheckBoxAutomaticallyUsePackageHoursDelays;
    protected ASPxCheckBox ASPxCheckBoxPermitDiscountFullDayOfAbsence;
    protected ASPxCheckBox ASPxCheckBoxHourPackageNeedEmployeeJustification;
    protected ASPxCheckBox ASPxCheckBoxHourPackageNotCountNightWork;
    protected ASPxLabel ASPxLabelHourPackageMinDayMinutes;
    protected ASPxSpinEdit ASPxSpinEditHourPackageMinDayMinutes;
    protected ASPxLabel ASPxLabelHourPackageMaxDayMinutes;
    protected ASPxSpinEdit ASPxSpinEditHourPackageMaxDayMinutes;
    protected ASPxLabel ASPxLabelHourPackageMaxDayMinutesNegative;
    protected ASPxSpinEdit ASPxSpinEditHourPackageMaxDayMinutesNegative;
    protected ASPxLabel ASPxLabelHourPackageMaxMonthMinutes;
    protected ASPxSpinEdit ASPxSpinEditHourPackageMaxMonthMinutes;
    protected ASPxLabel ASPxLabelHourPackageMaxMonthMinutesNegative;
    protected ASPxSpinEdit ASPxSpinEditHourPackageMaxMonthMinutesNegative;
    protected ASPxLabel ASPxLabelHourPackageMaxMonthPass;
    protected ASPxSpinEdit ASPxSpinEditHourPackageMaxMonthPass;
    protected ASPxLabel ASPxLabelHourPackageMaxQuarterPass;
    protected ASPxSpinEdit ASPxSpinEditHourPackageMaxQuarterPass;
    protected ASPxCheckBox ASPxCheckBoxUseRoundValues;
    protected ASPxCheckBox ASPxCheckBoxRoundLower;
    protected ASPxCheckBox ASPxCheckBoxRoundHigher;
    protected ASPxCheckBox ASPxCheckBoxhourPackageRoundUp;
    protected ASPxLabel ASPxLabelRoundMinutes;
    /// <summary>
    /// ASPxComboBox returns the selected item's value as object through Value. That value is null,
    /// and SelectedIndex is -1, when nothing is selected. If DropDownStyle allows typing, Text may
    /// not match any item.
    /// </summary>
    protected ASPxComboBox ASPxComboBoxRoundMinutes;
    protected Label Label5;
    protected SplitterContentControl SplitterContentControl10;
    protected ASPxCheckBox ASPxCheckBoxHourPackageOnlyUnroundedTimeOfExtraHoursCounts;
    protected ASPxLabel ASPxLabelHourPackageNumberOfMinutesToAccumulateForEachExtraHours;
    protected ASPxSpinEdit ASPxSpinEditHourPackageNumberOfMinutesToAccumulateForEachExtraHours;
    protected ASPxLabel ASPxLabelHourPackageDaysToUseNumberOfMinutesToAccumulateForEachExtraHours;
    protected ASPxDropDownEdit ASPxDropDownEditHourPackageDaysToUseNumberOfMinutesToAccumulateForEachExtraHours;
    protected ASPxCheckBox ASPxCheckBoxSundayDiferent;
    /// <summary>
    /// Each ASPxCheckBox is independent, and nothing in these declarations makes these checkboxes
    /// mutually exclusive. If only one of them may be checked at a time, client script or the
    /// reading code has to enforce it.
    /// </summary>
    protected ASPxCheckBox ASPxCheckBoxSundayFullDay;
    protected ASPxCheckBox ASPxCheckBoxSundayHalfDay;
    protected ASPxCheckBox ASPxCheckBoxSundayFixedValue;
    protected ASPxLabel ASPxLabelSundayFixedValue;
    protected ASPxSpinEdit ASPxSpinEditSundayFixedValue;
    protected ASPxCheckBox ASPxCheckBoxHolidayFullDay;
    protected ASPxLabel ASPxLabelHourPackageHolidayFixedValue;
    protected ASPxSpinEdit ASPxSpinEditHourPackageHolidayFixedValue;
    protected ASPxLabel ASPxLabelHourPackageHolidayMinTimeToUseFixedValue;
    protected ASPxSpinEdit ASPxSpinEditHourPackageHolidayMinTimeToUseFixedValue;
    protected ASPxLabel ASPxLabelHourPackageFirstToExtraHours;
    protected ASPxSpinEdit ASPxSpinEditHourPackageFirstToExtraHours;
    protected ASPxLabel ASPxLabelHourPackageFirstToPackageHours;
    protected ASPxSpinEdit ASPxSpinEditHourPackageFirstToPackageHours;
    protected ASPxLabel ASPxLabelHoursPackagePercent;
    protected ASPxSpinEdit ASPxSpinEditHoursPackagePercent;
    protected ASPxLabel ASPxLabelHourPackageFirstHourPercentage;
    protected ASPxSpinEdit ASPxSpinEditHourPackageFirstHourPercentage;
    protected ASPxLabel ASPxLabelHourPackageSecondHourPercentage;
    protected ASPxSpinEdit ASPxSpinEditHourPackageSecondHourPercentage;
    protected ASPxLabel ASPxLabelHourPackageThirdHourPercentage;
    protected ASPxSpinEdit ASPxSpinEditHourPackageThirdHourPercentage;
    protected ASPxLabel ASPxLabelHourPackageSaturdayPercentage;
    protected ASPxSpinEdit ASPxSpinEditHourPackageSaturdayPercentage;
    protected ASPxLabel ASPxLabelHourPackageSundayPercentage;
    protected ASPxSpinEdit ASPxSpinEditHourPackageSundayPercentage;
    protected ASPxLabel ASPxLabelHourPackageHolidayPercentage;
    protected ASPxSpinEdit ASPxSpinEditHourPackageHolidayPercentage;

    // Absence reasons
    protected Label LabelAbsences;
    /// <summary>
    /// ASPxGridView takes its rows from DataSource or DataSourceID. The grid does not keep its data
    /// in view state, so a DataSource assigned in code has to be assigned again on each request,
    /// before the grid handles its callbacks.
    /// </summary>
    protected ASPxGridView ASPxGridViewReasons;
    /// <summary>
    /// A GridViewCommandColumnCustomButton adds a button to a grid command column. Clicking it
    /// raises the grid's CustomButtonCallback on the server, where ButtonID names the button and
    /// VisibleIndex the row. During that callback only the grid re-renders, so changes made to
    /// other controls are not sent to the browser.
    /// </summary>
    protected GridViewCommandColumnCustomButton deleteReasonButton;
    protected ASPxButton ASPxButtonReasonsDelete;

    // Absences
    protected ContentControl ContentControl7;
    protected ASPxSplitter ASPxSplitter2;
    protected SplitterContentControl SplitterContentControl5;
    protected ASPxCheckBox ASPxCheckBoxAbsenceInNotFullWork;
    protected ASPxLabel ASPxLabelToleranceAddAbsence;
    protected ASPxSpinEdit ASPxSpinEditToleranceAddAbsence;
    protected ASPxCheckBox ASPxCheckBoxDiscountAbsencesFromExpectedHours;
    protected ASPxCheckBox ASPxCheckBoxFaultInCaseOfLateEntryOrEarlyExit;
    protected ASPxCheckBox ASPxCheckBoxFaultInCaseOfLateEntryOrEarlyExitBreaks;
    protected ASPxCheckBox ASPxCheckBoxFaultInCaseOfMissingFixedSchedule;
    protected ASPxCheckBox ASPxCheckBoxToleranceCountToLateEntry;
    protected ASPxCheckBox ASPxCheckBoxtoleranceCountToEarlyExit;
    protected ASPxCheckBox ASPxCheckBoxBreakCountToLateTime;
    protected ASPxCheckBox ASPxCheckBoxaddAbsenceIfNoBreakMovements;
    protected ASPxCheckBox ASPxCheckBoxaddAbsenceIfBreakLongerThanDuration;
    protected ASPxCheckBox ASPxCheckBoxaddAbsencesAndExtraHoursInExemptSchedules;
    protected ASPxLabel ASPxLabelMaxLate;
    protected ASPxSpinEdit ASPxSpinEditMaxLate;
    protected ASPxLabel ASPxLabelnumberDaysToJustifyAbsences;
    protected ASPxSpinEdit ASPxSpinEditnumberDaysToJustifyAbsences;
    protected Label Label2;
    protected SplitterContentControl SplitterContentControl6;
    protected ASPxCheckBox ASPxCheckBoxAbsenceInNotApprove;
    protected ASPxCheckBox ASPxCheckBoxAddMonthlyAbsence;
    protected ASPxCheckBox ASPxCheckBoxAlwaysDiscountLateTime;

    // Vacations
    protected ContentControl ContentControlVacations;
    protected ASPxLabel ASPxLabelNumberDays;
    protected ASPxSpinEdit ASPxSpinEditNumberDays;
    protected ASPxLabel ASPxLabelBreakStart;
    /// <summary>
    /// A plain text box rather than a spin or time editor, so its content reaches code as an
    /// unvalidated string, and any number or time in it has to be parsed there. TimeSpan.TryParse,
    /// for instance, returns false for an empty string instead of throwing.
    /// </summary>
    protected ASPxTextBox ASPxTextBoxBreakStart;
    protected ASPxLabel ASPxLabelNumFuncMax;
    protected ASPxSpinEdit ASPxSpinEditNumFuncMax;
    protected ASPxCheckBox ASPxCheckBoxMarkVacations;
    protected ASPxCheckBox ASPxCheckBoxDeleteDay;
    protected ASPxCheckBox ASPxCheckBoxAllowEmployeesMark;
    protected ASPxCheckBox ASPxCheckBoxDontAllowCancelApprovedVacations;
    protected ASPxCheckBox ASPxCheckBoxDifferentColorsWhenMovements;
    protected ASPxCheckBox ASPxCheckBoxAlertsWhenMovements;
    protected ASPxLabel ASPxLabelColorVacations;
    /// <summary>
    /// The selected value of each color combo box comes back as an object taken from its items.
    /// Code that turns it into a color has to agree with the form those item values take.
    /// </summary>
    protected ASPxComboBox ASPxComboBoxColorVacations;
    protected ASPxLabel ASPxLabelTextColorVacations;
    protected ASPxComboBox ASPxComboBoxTextColorVacations;
    protected ASPxLabel ASPxLabelBackColorVacationsWhenMovements;
    protected ASPxComboBox ASPxComboBoxColorVacationsWhenMovements;
    protected ASPxLabel ASPxLabelTextColorVacationsWhenMovements;
    protected ASPxComboBox ASPxComboBoxTextColorVacationsWhenMovements;
    protected ASPxCheckBox ASPxCheckBoxOptionHalfDay;
    protected ASPxCheckBox ASPxCheckBoxDismarkVacations;
    protected ASPxCheckBox ASPxCheckBoxdefaultShowPopupsVacations;
    protected Label Label4;
    /// <summary>
    /// A second grid with its own custom button. Each grid raises its own CustomButtonCallback, so
    /// deleteButton and deleteReasonButton are handled separately even if their ButtonIDs match.
    /// </summary>
    protected ASPxGridView ASPxGridView1;
    protected GridViewCommandColumnCustomButton deleteButton;
    protected ASPxButton ASPxButtonDeleteVacations;

    // Email
    protected ContentControl ContentControl4;
    protected ASPxLabel ASPxLabelSendServerEmails;
    protected ASPxTextBox ASPxTextBoxSendServerEmails;
    protected ASPxLabel ASPxLabelPortSend;
    protected ASPxSpinEdit ASPxSpinEditPortSend;
    protected ASPxCheckBox ASPxCheckBoxUseSmtp;
    protected ASPxCheckBox ASPxCheckBoxSendEmailsHtml;
    protected ASPxCheckBox ASPxCheckBoxSslSend;
    protected ASPxLabel ASPxLabelTimeSend;
    protected ASPxSpinEdit ASPxSpinEditTimeSend;
    protected ASPxCheckBox ASPxCheckBoxSendCredentials;
    protected ASPxLabel ASPxLabelLoginSend;
    protected ASPxTextBox ASPxTextBoxLoginSend;
    protected ASPxLabel ASPxLabelPassword;
    protected ASPxTextBox ASPxTextBoxPassword;
    protected ASPxLabel ASPxLabelEmailSend;
    protected ASPxTextBox ASPxTextBoxEmailSend;
    protected ASPxLabel ASPxLabelNameSend;
    protected ASPxTextBox ASPxTextBoxNameSend;
    protected Label Label6;
    protected ASPxLabel ASPxLabelEmailTest;
    protected ASPxTextBox ASPxTextBoxEmailTest;
    /// <summary>
    /// Another postback button, so the IsPostBack rule for Load applies. Its handler sees only the
    /// values the editors hold in that same postback, whether or not they were saved.
    /// </summary>
    protected ASPxButton ASPxButtonTestSendEmail;

    // Mobile
    protected ContentControl ContentControlMobile;
    protected ASPxCheckBox ASPxCheckBoxNeedToBeInZoneForMovimentsBeAccepted;
    protected ASPxCheckBox ASPxCheckBoxUseLocalTime;
    protected ASPxCheckBox ASPxCheckBoxshowDetailedInformationInOutMobileMovements;
    protected ASPxCheckBox ASPxCheckBoxIgnoreCoordinates;
    protected ASPxCheckBox ASPxCheckBoxAllowTaskMode;
    protected ASPxCheckBox ASPxCheckBoxallowCanteenMode;
    protected ASPxCheckBox ASPxCheckBoxAllowMultiSelect;
    protected ASPxCheckBox ASPxCheckBoxAllowSelectAllEmployeesInMobileMultipleMovements;
    protected ASPxCheckBox ASPxCheckBoxrequiredObservationOnMobile;
    protected ASPxCheckBox ASPxCheckBoxautomaticMovements;
    protected ASPxCheckBox ASPxCheckBoxAutomaticTaskMovements;
    protected ASPxCheckBox ASPxCheckBoxautomaticMovementsInBackGround;
    protected ASPxLabel ASPxLabelminimumDistanceCheckAutomaticMovements;
    protected ASPxSpinEdit ASPxSpinEditminimumDistanceCheckAutomaticMovements;
    protected ASPxLabel ASPxLabelminimumTimeCheckAutomaticMovements;
    protected ASPxSpinEdit ASPxSpinEditminimumTimeCheckAutomaticMovements;

    // Approvals
    protected ContentControl ContentControl8;
    protected ASPxSplitter ASPxSplitter3;
    protected SplitterContentControl SplitterContentControl7;
    protected ASPxCheckBox ASPxCheckBoxApprovalByLevels;
    protected ASPxCheckBox ASPxCheckBoxApprovalLevelUp;
    protected ASPxLabel ASPxLabelNumberDaysToLevelUpApproval;
    protected ASPxSpinEdit ASPxSpinEditNumberDaysToLevelUpApproval;
    protected ASPxCheckBox ASPxCheckBoxRequiredNumberOfApprovals;
    protected ASPxLabel ASPxLabelNumberRequiredApprovals;
    protected ASPxSpinEdit ASPxSpinEditNumberRequiredApprovals;
    protected ASPxCheckBox ASPxCheckBoxApprovalVacationsRequired;
    protected ASPxCheckBox ASPxCheckBoxApprovalByLevelsVacations;
    protected ASPxCheckBox ASPxCheckBoxApprovalOlderVacationsRequired;
    protected ASPxCheckBox ASPxCheckBoxApprovalAbsencesRequired;
    protected ASPxCheckBox ASPxCheckBoxApprovalByLevelsAbsences;
    protected ASPxCheckBox ASPxCheckBoxApprovalMovimentsRequired;
    protected ASPxCheckBox ASPxCheckBoxApprovalByLevelsMoviments;
    protected ASPxCheckBox ASPxCheckBoxApprovalExtraHoursRequired;
    protected ASPxCheckBox ASPxCheckBoxApprovalByLevelsExtraHours;
    protected Label Label3;
    protected SplitterContentControl SplitterContentControl8;
    protected ASPxCheckBox ASPxCheckBoxRequiredApprovalMovementsOutsideSchedule;
    protected ASPxCheckBox ASPxCheckBoxRejectedMovementsOutsideScheduleCreateMovementOnSchedule;
    protected ASPxCheckBox ASPxCheckBoxNeedApprovedBySuperior;
    protected ASPxCheckBox ASPxCheckBoxAutomaticApproveSystemFaults;
    protected ASPxCheckBox ASPxCheckBoxNeedTaskManagementSectorsMovementsApproval;
    protected ASPxCheckBox ASPxCheckBoxneedMobileTaskManagementMovementsApproval;
    protected ASPxLabel ASPxLabelautomaticallyApproveTaskManagementMovementsAfterXDays;
    protected ASPxSpinEdit ASPxSpinEditautomaticallyApproveTaskManagementMovementsAfterXDays;
    protected ASPxCheckBox ASPxCheckBoxApprovalNewEmployeesRequired;
    protected ASPxCheckBox ASPxCheckBoxApprovalEditEmployeesRequired;
    protected ASPxCheckBox ASPxCheckBoxApprovalDeleteEmployeesRequired;

    // General
    protected ContentControl ContentControl2;
    protected ASPxCheckBox ASPxCheckBoxUseMonitor;
    protected ASPxLabel ASPxLabelIpServer;
    protected ASPxTextBox ASPxTextBoxIpServer;
    protected ASPxCheckBox ASPxCheckBoxSendToCloud;
    protected ASPxCheckBox ASPxCheckBoxAllDaysInReports;
    protected ASPxCheckBox ASPxCheckBoxShowExpectedHoursInAllReportDays;
    protected ASPxLabel ASPxLabelDescription;
    protected ASPxTextBox ASPxTextBoxDescription;
    protected ASPxCheckBox ASPxCheckBoxonlyShowToRolesOnlyIsDataDaysWithErrors;
    protected ASPxLabel ASPxLabelGmtTime;
    protected ASPxComboBox ASPxComboBoxGmtTime;
    protected ASPxLabel ASPxLabelDefaultSchedule;
    /// <summary>
    /// Like the other combo boxes, this one returns null through Value until an item is chosen.
    /// Anything read from it must allow for no selection.
    /// </summary>
    protected ASPxComboBox ASPxComboBoxDefaultSchedule;
    protected ASPxCheckBox ASPxCheckBoxLoginAD;
    protected ASPxCheckBox ASPxCheckBoxshowActiveDirectoryLoginPage;
    protected ASPxLabel ASPxLabeldefaultDomainName;
    protected ASPxTextBox ASPxTextBoxdefaultDomainName;
    protected ASPxCheckBox ASPxCheckBoxShowAbsencesColor;
    protected ASPxCheckBox ASPxCheckBoxshowBlankSpacesInOddMovements;
    protected ASPxLabel ASPxLabelBackColor;
    protected ASPxComboBox ASPxComboBoxColor;
    protected ASPxLabel ASPxLabelTextColor;
    protected ASPxComboBox ASPxComboBoxTextColor;
    protected ASPxLabel ASPxLabelCorFeriados;
    protected ASPxComboBox ASPxComboBoxCorFeriados;
    protected ASPxLabel ASPxLabelTextoFeriados;
    protected ASPxComboBox ASPxComboBoxTextoFeriados;
    protected ASPxLabel ASPxLabelExceptionsBackColor;
    protected ASPxComboBox ASPxComboBoxExceptionsBackColor;
    protected ASPxLabel ASPxLabelExceptionsTextColor;
    protected ASPxComboBox ASPxComboBoxExceptionsTextColor;
    protected ASPxLabel ASPxLabelApprovalsBackColor;
    protected ASPxComboBox ASPxComboBoxApprovalsBackColor;
    protected ASPxLabel ASPxLabelApprovalsTextColor;
    protected ASPxComboBox ASPxComboBoxApprovalsTextColor;
    protected ASPxLabel ASPxLabelFirstDay;
    protected ASPxSpinEdit ASPxSpinEditFirstDay;
    protected ASPxLabel ASPxLabelNumberDaysToPass;
    protected ASPxSpinEdit ASPxSpinEditNumberDaysToPass;
    protected ASPxCheckBox ASPxCheckBoxMovimentApplication;
    protected ASPxLabel ASPxLabelDaysMov;
    protected ASPxSpinEdit ASPxSpinEditDaysMov;
    protected ASPxCheckBox ASPxCheckBoxNeedTwoFactors;
    protected ASPxLabel ASPxLabelMaxMinutes;
    protected ASPxSpinEdit ASPxSpinEditMaxMinutes;
    protected ASPxCheckBox ASPxCheckBoxCodeAuth;
    protected ASPxCheckBox ASPxCheckBoxCodeAuthSms;
    protected ASPxLabel ASPxLabelcustomReportHeaderText;
    /// <summary>
    /// ASPxMemo renders a multi-line textarea, and browsers submit textarea line breaks as CR LF,
    /// so a two-line entry reaches Text as "a\r\nb". Code that splits or measures the text should
    /// allow for both characters.
    /// </summary>
    protected ASPxMemo ASPxMemocustomReportHeaderText;
    protected ASPxCheckBox ASPxCheckBoxrequiredMaterialRequestOptions;
    protected ASPxCheckBox ASPxCheckBoxshowEmployeesDepartmentInAllReports;
    protected ASPxCheckBox ASPxCheckBoxshowRhNumberInsteadNumberOnReports;
    protected ASPxLabel ASPxLabelnumberOfMonthsToKeepInEticadataTasksIntegration;
    protected ASPxSpinEdit ASPxSpinEditnumberOfMonthsToKeepInEticadataTasksIntegration;
    protected ASPxLabel ASPxLabeldateOfNextProofOfLife;
    /// <summary>
    /// ASPxDateEdit returns null through Value when no date is chosen. Code that reads the Date
    /// property instead must be able to tell an empty editor from a real date.
    /// </summary>
    protected ASPxDateEdit ASPxDateEditdateOfNextProofOfLife;

    // Portal
    protected ContentControl ContentControl3;
    protected ASPxLabel ASPxLabelRegular;
    protected ASPxTextBox ASPxTextBoxRegular;
    protected ASPxCheckBox ASPxCheckBoxPortalDemo;
    protected ASPxCheckBox ASPxCheckBoxExtraHoursAssiduity;
    protected ASPxCheckBox ASPxCheckBoxallowToSendWarningsToAll;
    protected ASPxCheckBox ASPxCheckBoxemployeesOnlyEditWarningsCreatedByThem;
    protected ASPxCheckBox ASPxCheckBoxonlyAppearWarningsCreatedAndSentToEmployee;
    protected ASPxCheckBox ASPxCheckBoxshowEmployeeNameOnWarningsOfDashboard;
    protected ASPxCheckBox ASPxCheckBoxBirthdayDash;
    protected ASPxCheckBox ASPxCheckBoxThreeBirthday;
    protected ASPxCheckBox ASPxCheckBoxShowBirthdayInformation;
    protected ASPxCheckBox ASPxCheckBoxNoEditNone;
    protected ASPxCheckBox ASPxCheckBoxShowBallon;
    /// <summary>
    /// These portal checkboxes are read one by one like the rest. Each has its own Checked value,
    /// and none reads another, so a checkbox added here has an effect only once code reads it.
    /// </summary>
    protected ASPxCheckBox ASPxCheckBoxDataNasc;
    protected ASPxCheckBox ASPxCheckDataGenre;
    protected ASPxCheckBox ASPxCheckBoxDataCivil;
    protected ASPxCheckBox ASPxCheckBoxDataIdentification;
    protected ASPxCheckBox ASPxCheckBoxDataDataIdentification;
    protected ASPxCheckBox ASPxCheckBoxCityIdentification;
    protected ASPxCheckBox ASPxCheckBoxNif;
    protected ASPxCheckBox ASPxCheckBoxSecurity;
    protected ASPxCheckBox ASPxCheckBoxPassport;
    protected ASPxCheckBox ASPxCheckBoxNumDependentes;
    protected ASPxCheckBox ASPxCheckBoxNumChilds;
    protected ASPxCheckBox ASPxCheckBoxNationality;
    protected ASPxCheckBox ASPxCheckBoxHabilitations;
    protected ASPxCheckBox ASPxCheckBoxNib;
    protected ASPxCheckBox ASPxCheckBoxAddress;
    protected ASPxCheckBox ASPxCheckBoxPostalCode;
    protected ASPxCheckBox ASPxCheckBoxCity;
    protected ASPxCheckBox ASPxCheckBoxPersonalPhone;
    protected ASPxCheckBox ASPxCheckBoxMobilePhone;
    protected ASPxCheckBox ASPxCheckBoxPersonalEmail;
    protected ASPxCheckBox ASPxCheckBoxEmergencyName;
    protected ASPxCheckBox ASPxCheckBoxEmergencyContact;
    protected ASPxCheckBox ASPxCheckBoxSecondEmergencyContact;
    protected ASPxCheckBox ASPxCheckBoxSecondNameContact;
    protected ASPxCheckBox ASPxCheckBoxAlertWidget;
    protected ASPxCheckBox ASPxCheckBoxNewsWidget;
    protected ASPxCheckBox ASPxCheckBoxportalShowWidgetOccupationZones;
    protected ASPxCheckBox ASPxCheckBoxMovimentWidget;
    protected ASPxCheckBox ASPxCheckBoxOcupationWidget;
    protected ASPxCheckBox ASPxCheckBoxContingentWidget;
    protected ASPxCheckBox ASPxCheckBoxPortalShowWidgetDevices;
    protected ASPxCheckBox ASPxCheckBoxPortalShowWidgetMail;
    protected ASPxCheckBox ASPxCheckBoxPortalShowWidgetAudit;
    protected ASPxCheckBox ASPxCheckBoxPortalShowWidgetComms;
    protected ASPxCheckBox ASPxCheckBoxPortalShowWidgetOccupationDevice;
    /// <summary>
    /// Every field is protected, so the page class that ASP.NET generates from the markup, which
    /// derives from this class, can assign it. A private field would stay null.
    /// </summary>
    protected ASPxCheckBox ASPxCheckBoxPortalShowWidgetExceptions;
}
