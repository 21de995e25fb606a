<%@ Page Language="C#" AutoEventWireup="true" Inherits="Configuration" MasterPageFile="~/MasterPages/Site.Master" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxImage ID="PageHeaderImage" runat="server" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxButton ID="ButtonBack" runat="server" OnClick="ButtonBack_Click" />
    <dx:ASPxButton ID="ButtonSave" runat="server" OnClick="ButtonSave_Click" />
    <dx:ASPxPageControl ID="ASPxPageControl1" runat="server" />
    <dx:ContentControl ID="ContentControl1" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelCompanyName" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxCompanyName" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelNIF" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxNIF" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelCountry" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxCountry" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelAddress" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxAddress" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelPostalCode" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxPostalCode" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelCity" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxCity" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelEmail" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxEmail" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelPhone" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxPhone" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelFax" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxFax" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelLogo" runat="server" />
    <dx:ASPxCallbackPanel ID="ASPxCallbackPanel1" runat="server" OnCallback="ASPxCallbackPanel1_Callback"><PanelCollection><dx:PanelContent><dx:ASPxImage ID="ASPxImagePhoto" runat="server" /></dx:PanelContent></PanelCollection></dx:ASPxCallbackPanel>
    <dx:ASPxUploadControl ID="UploadControl" runat="server" OnFileUploadComplete="UploadControl_FileUploadComplete" />
    <dx:ContentControl ID="ContentControl5" runat="server" />
    <dx:ASPxSplitter ID="SplitterDataAnalysis" runat="server" />
    <dx:SplitterContentControl ID="SplitterContentControl3" runat="server" />
    <asp:Label ID="LabelAnalysis" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxAutomaticRecalc" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxAutoAnaliseMovs" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxAutomaticOutOnDayEnd" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxIgnoreMovimentsDateGreaterThanToday" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxMovsOnInit" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelTimeToCheckOnStart" runat="server" />
    <dx:ASPxSpinEdit ID="ASPxSpinEditTimeToCheckOnStart" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxIgnoreSecondsOfMovements" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelTimeBetweenMovs" runat="server" />
    <dx:ASPxSpinEdit ID="ASPxSpinEditTimeBetweenMovs" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelminimumWokTimeToCountMeal" runat="server" />
    <dx:ASPxSpinEdit ID="ASPxSpinEditminimumWokTimeToCountMeal" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelminimumWokTimeOnDayOffToCountMeal" runat="server" />
    <dx:ASPxSpinEdit ID="ASPxSpinEditminimumWokTimeOnDayOffToCountMeal" runat="server" />
    <asp:Label ID="LabelDataAnalysis" runat="server" />
    <dx:SplitterContentControl ID="SplitterContentControl1" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxroundEffectiveWork" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxroundEffectiveWorkUp" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelroundEffectiveWorkTime" runat="server" />
    <dx:ASPxSpinEdit ID="ASPxSpinEditroundEffectiveWorkTime" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelignoreAllMovimentsBetweenSeconds" runat="server" />
    <dx:ASPxSpinEdit ID="ASPxSpinEditignoreAllMovimentsBetweenSeconds" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxAccessTimeMovimentWithWorkCode" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxMovimentsAssiduity" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxhoursOnSaturdayCountDouble" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxtoleranceTimeDoesNotCountToEffectiveHours" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelTimeBetweenAccessMovs" runat="server" />
    <dx:ASPxSpinEdit ID="ASPxSpinEditTimeBetweenAccessMovs" runat="server" />
    <asp:Label ID="LabelTasks" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelTimeIgnoreTaskMovs" runat="server" />
    <dx:ASPxSpinEdit ID="ASPxSpinEditTimeIgnoreTaskMovs" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxAutomaticStartAssiduity" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxAutomaticCloseTask" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxMachinesSelectedInSectorsMovements" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxallowMultipleTasksSimultaneously" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxroundTaskWork" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxroundTaskWorkUp" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelroundTaskWorkTime" runat="server" />
    <dx:ASPxSpinEdit ID="ASPxSpinEditroundTaskWorkTime" runat="server" />
    <dx:ContentControl ID="ContentControl6" runat="server" />
    <dx:ASPxSplitter ID="ASPxSplitter1" runat="server" />
    <dx:SplitterContentControl ID="SplitterContentControl2" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxExtraHoursDiscountTolerancePeriod" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxremoveToleranceTimeFromExtraHours" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxFullEffectiveHours" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxmovementsInToleranceCountToWork" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxmovementsInBreakToleranceCountToWork" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxuseScheduleTimeIfMovementsInTolerancePeriod" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxIgnoreExtraHours" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxHiddeExtraHours" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxIgnoreHolidays" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxExtraTime3030" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxroundExtraHoursUp" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxRoundParamExtraHours" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelMinTimeForExtraHours" runat="server" />
    <dx:ASPxSpinEdit ID="ASPxSpinEditMinTimeForExtraHours" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelValueToDiscountFromExtraHours" runat="server" />
    <dx:ASPxSpinEdit ID="ASPxSpinEditValueToDiscountFromExtraHours" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelToleranceNightWork" runat="server" />
    <dx:ASPxSpinEdit ID="ASPxSpinEditToleranceNightWork" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelStartNightExtraHours" runat="server" />
    <dx:ASPxTimeEdit ID="ASPxTimeEditStartNightExtraHours" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelEndNightExtraHours" runat="server" />
    <dx:ASPxTimeEdit ID="ASPxTimeEditEndNightExtraHours" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelMaxExtraHoursWorkDays" runat="server" />
    <dx:ASPxSpinEdit ID="ASPxSpinEditMaxExtraHoursWorkDays" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelMaxExtraHoursNotWorkDays" runat="server" />
    <dx:ASPxSpinEdit ID="ASPxSpinEditMaxExtraHoursNotWorkDays" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelMaxExtraHoursWeek" runat="server" />
    <dx:ASPxSpinEdit ID="ASPxSpinEditMaxExtraHoursWeek" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelMaxExtraHoursMonth" runat="server" />
    <dx:ASPxSpinEdit ID="ASPxSpinEditMaxExtraHoursMonth" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelMaxExtraHoursYear" runat="server" />
    <dx:ASPxSpinEdit ID="ASPxSpinEditMaxExtraHoursYear" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxholidayAsNormalDayIfEmployeeHasSchedule" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelTimeToRemoveOnDayWithoutSchedule" runat="server" />
    <dx:ASPxSpinEdit ID="ASPxSpinEditTimeToRemoveOnDayWithoutSchedule" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelMinWorkTimeOnDayWithoutScheduleToRemoveTime" runat="server" />
    <dx:ASPxSpinEdit ID="ASPxSpinEditMinWorkTimeOnDayWithoutScheduleToRemoveTime" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxTypologyExtraHoursOnlyOnDaysWithoutSchedule" runat="server" />
    <asp:Label ID="Label1" runat="server" />
    <dx:SplitterContentControl ID="SplitterContentControl4" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxExtraHoursOnSaturdayGoesNormal" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxExtraHoursOnSundayGoesNormal" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxExtraHoursOnHolidaysGoesNormal" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxAllWorkingTimeOutsideTheSchedulePeriodIsConsideredExtraHours" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxWorkHoursOnlyInScheduleTime" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxTimeBeforeOrAfterScheduleAsDayOff" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxExtraHoursSundayFullTime" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxDiscountOneHourDinnerAfter20h" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxCompensatoryBreakCalculatedThroughRestHoursBetweenShifts" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelDoNotCountExtraHoursBefore" runat="server" />
    <dx:ASPxTimeEdit ID="ASPxTimeEditDoNotCountExtraHoursBefore" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelfirstDayOfProcessingExtraHoursUntilAndAfterLimit" runat="server" />
    <dx:ASPxSpinEdit ID="ASPxSpinEditfirstDayOfProcessingExtraHoursUntilAndAfterLimit" runat="server" />
    <dx:ContentControl ID="ContentControlPackageHours" runat="server" />
    <dx:ASPxSplitter ID="ASPxSplitter4" runat="server" />
    <dx:SplitterContentControl ID="SplitterContentControl9" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxUsePackageHours" runat="server" OnCheckedChanged="ASPxCheckBoxUsePackageHours_CheckedChanged" AutoPostBack="true" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxAutomaticallyApproved" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxNegativeValues" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxShowExtraHours" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelDaysToUsePackageHours" runat="server" />
    <dx:ASPxDropDownEdit ID="ASPxDropDownEdit1" runat="server"><DropDownWindowTemplate><dx:ASPxListBox ID="listBox" runat="server" SelectionMode="CheckColumn" /></DropDownWindowTemplate></dx:ASPxDropDownEdit>
    <dx:ASPxLabel ID="ASPxLabelDaysToUsePackageHoursNegative" runat="server" />
    <dx:ASPxDropDownEdit ID="ASPxDropDownEditDaysToUsePackageHoursNegative" runat="server"><DropDownWindowTemplate><dx:ASPxListBox ID="listBoxDaysToUsePackageHoursNegative" runat="server" SelectionMode="CheckColumn" /></DropDownWindowTemplate></dx:ASPxDropDownEdit>
    <dx:ASPxCheckBox ID="ASPxCheckBoxHourPackagePermitDiscountEffectiveWorkLessThanExpectedWork" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxAutomaticallyUsePackageHoursAbsences" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxAutomaticallyUsePackageHoursDelays" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxPermitDiscountFullDayOfAbsence" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxHourPackageNeedEmployeeJustification" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxHourPackageNotCountNightWork" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelHourPackageMinDayMinutes" runat="server" />
    <dx:ASPxSpinEdit ID="ASPxSpinEditHourPackageMinDayMinutes" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelHourPackageMaxDayMinutes" runat="server" />
    <dx:ASPxSpinEdit ID="ASPxSpinEditHourPackageMaxDayMinutes" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelHourPackageMaxDayMinutesNegative" runat="server" />
    <dx:ASPxSpinEdit ID="ASPxSpinEditHourPackageMaxDayMinutesNegative" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelHourPackageMaxMonthMinutes" runat="server" />
    <dx:ASPxSpinEdit ID="ASPxSpinEditHourPackageMaxMonthMinutes" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelHourPackageMaxMonthMinutesNegative" runat="server" />
    <dx:ASPxSpinEdit ID="ASPxSpinEditHourPackageMaxMonthMinutesNegative" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelHourPackageMaxMonthPass" runat="server" />
    <dx:ASPxSpinEdit ID="ASPxSpinEditHourPackageMaxMonthPass" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelHourPackageMaxQuarterPass" runat="server" />
    <dx:ASPxSpinEdit ID="ASPxSpinEditHourPackageMaxQuarterPass" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxUseRoundValues" runat="server" OnCheckedChanged="ASPxCheckBoxUseRoundValues_CheckedChanged" AutoPostBack="true" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxRoundLower" runat="server" OnCheckedChanged="ASPxCheckBoxRoundLower_CheckedChanged" AutoPostBack="true" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxRoundHigher" runat="server" OnCheckedChanged="ASPxCheckBoxRoundHigher_CheckedChanged" AutoPostBack="true" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxhourPackageRoundUp" runat="server" OnCheckedChanged="ASPxCheckBoxhourPackageRoundUp_CheckedChanged" AutoPostBack="true" />
    <dx:ASPxLabel ID="ASPxLabelRoundMinutes" runat="server" />
    <dx:ASPxComboBox ID="ASPxComboBoxRoundMinutes" runat="server" />
    <asp:Label ID="Label5" runat="server" />
    <dx:SplitterContentControl ID="SplitterContentControl10" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxHourPackageOnlyUnroundedTimeOfExtraHoursCounts" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelHourPackageNumberOfMinutesToAccumulateForEachExtraHours" runat="server" />
    <dx:ASPxSpinEdit ID="ASPxSpinEditHourPackageNumberOfMinutesToAccumulateForEachExtraHours" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelHourPackageDaysToUseNumberOfMinutesToAccumulateForEachExtraHours" runat="server" />
    <dx:ASPxDropDownEdit ID="ASPxDropDownEditHourPackageDaysToUseNumberOfMinutesToAccumulateForEachExtraHours" runat="server"><DropDownWindowTemplate><dx:ASPxListBox ID="listBoxHourPackageDaysToUseNumberOfMinutesToAccumulateForEachExtraHours" runat="server" SelectionMode="CheckColumn" /></DropDownWindowTemplate></dx:ASPxDropDownEdit>
    <dx:ASPxCheckBox ID="ASPxCheckBoxSundayDiferent" runat="server" OnCheckedChanged="ASPxCheckBoxSundayDiferent_CheckedChanged" AutoPostBack="true" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxSundayFullDay" runat="server" OnCheckedChanged="ASPxCheckBoxSundayFullDay_CheckedChanged" AutoPostBack="true" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxSundayHalfDay" runat="server" OnCheckedChanged="ASPxCheckBoxSundayHalfDay_CheckedChanged" AutoPostBack="true" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxSundayFixedValue" runat="server" OnCheckedChanged="ASPxCheckBoxSundayFixedValue_CheckedChanged" AutoPostBack="true" />
    <dx:ASPxLabel ID="ASPxLabelSundayFixedValue" runat="server" />
    <dx:ASPxSpinEdit ID="ASPxSpinEditSundayFixedValue" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxHolidayFullDay" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelHourPackageHolidayFixedValue" runat="server" />
    <dx:ASPxSpinEdit ID="ASPxSpinEditHourPackageHolidayFixedValue" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelHourPackageHolidayMinTimeToUseFixedValue" runat="server" />
    <dx:ASPxSpinEdit ID="ASPxSpinEditHourPackageHolidayMinTimeToUseFixedValue" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelHourPackageFirstToExtraHours" runat="server" />
    <dx:ASPxSpinEdit ID="ASPxSpinEditHourPackageFirstToExtraHours" runat="server" OnValueChanged="ASPxSpinEditHourPackageFirstToExtraHours_ValueChanged" AutoPostBack="true" />
    <dx:ASPxLabel ID="ASPxLabelHourPackageFirstToPackageHours" runat="server" />
    <dx:ASPxSpinEdit ID="ASPxSpinEditHourPackageFirstToPackageHours" runat="server" OnValueChanged="ASPxSpinEditHourPackageFirstToPackageHours_ValueChanged" AutoPostBack="true" />
    <dx:ASPxLabel ID="ASPxLabelHoursPackagePercent" runat="server" />
    <dx:ASPxSpinEdit ID="ASPxSpinEditHoursPackagePercent" runat="server" OnValueChanged="ASPxSpinEditHoursPackagePercent_ValueChanged" AutoPostBack="true" />
    <dx:ASPxLabel ID="ASPxLabelHourPackageFirstHourPercentage" runat="server" />
    <dx:ASPxSpinEdit ID="ASPxSpinEditHourPackageFirstHourPercentage" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelHourPackageSecondHourPercentage" runat="server" />
    <dx:ASPxSpinEdit ID="ASPxSpinEditHourPackageSecondHourPercentage" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelHourPackageThirdHourPercentage" runat="server" />
    <dx:ASPxSpinEdit ID="ASPxSpinEditHourPackageThirdHourPercentage" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelHourPackageSaturdayPercentage" runat="server" />
    <dx:ASPxSpinEdit ID="ASPxSpinEditHourPackageSaturdayPercentage" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelHourPackageSundayPercentage" runat="server" />
    <dx:ASPxSpinEdit ID="ASPxSpinEditHourPackageSundayPercentage" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelHourPackageHolidayPercentage" runat="server" />
    <dx:ASPxSpinEdit ID="ASPxSpinEditHourPackageHolidayPercentage" runat="server" />
    <asp:Label ID="LabelAbsences" runat="server" />
    <dx:ASPxGridView ID="ASPxGridViewReasons" runat="server" KeyFieldName="Id" OnRowInserting="ASPxGridViewReasons_RowInserting" OnRowDeleting="ASPxGridViewReasons_RowDeleting" OnRowUpdating="ASPxGridViewReasons_RowUpdating" OnRowValidating="ASPxGridViewReasons_RowValidating"><Columns><dx:GridViewCommandColumn Name="buttons" ShowNewButtonInHeader="true" ShowEditButton="true" ShowDeleteButton="true" ShowSelectCheckbox="true"></dx:GridViewCommandColumn><dx:GridViewDataComboBoxColumn FieldName="IdReasons" Caption="<%$ Resx:Reason %>"><PropertiesComboBox ValueField="IdReasons" TextField="Name" /></dx:GridViewDataComboBoxColumn><dx:GridViewDataTextColumn FieldName="NumberMinutes" Caption="<%$ Resx:Minutes %>" /></Columns></dx:ASPxGridView>
    <dx:ASPxButton ID="ASPxButtonReasonsDelete" runat="server" Text="<%$ Resx:Delete %>" OnClick="ASPxButtonReasonsDelete_Click" />
    <dx:ContentControl ID="ContentControl7" runat="server" />
    <dx:ASPxSplitter ID="ASPxSplitter2" runat="server" />
    <dx:SplitterContentControl ID="SplitterContentControl5" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxAbsenceInNotFullWork" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelToleranceAddAbsence" runat="server" />
    <dx:ASPxSpinEdit ID="ASPxSpinEditToleranceAddAbsence" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxDiscountAbsencesFromExpectedHours" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxFaultInCaseOfLateEntryOrEarlyExit" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxFaultInCaseOfLateEntryOrEarlyExitBreaks" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxFaultInCaseOfMissingFixedSchedule" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxToleranceCountToLateEntry" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxtoleranceCountToEarlyExit" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxBreakCountToLateTime" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxaddAbsenceIfNoBreakMovements" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxaddAbsenceIfBreakLongerThanDuration" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxaddAbsencesAndExtraHoursInExemptSchedules" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelMaxLate" runat="server" />
    <dx:ASPxSpinEdit ID="ASPxSpinEditMaxLate" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelnumberDaysToJustifyAbsences" runat="server" />
    <dx:ASPxSpinEdit ID="ASPxSpinEditnumberDaysToJustifyAbsences" runat="server" />
    <asp:Label ID="Label2" runat="server" />
    <dx:SplitterContentControl ID="SplitterContentControl6" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxAbsenceInNotApprove" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxAddMonthlyAbsence" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxAlwaysDiscountLateTime" runat="server" />
    <dx:ContentControl ID="ContentControlVacations" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelNumberDays" runat="server" />
    <dx:ASPxSpinEdit ID="ASPxSpinEditNumberDays" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelBreakStart" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxBreakStart" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelNumFuncMax" runat="server" />
    <dx:ASPxSpinEdit ID="ASPxSpinEditNumFuncMax" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxMarkVacations" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxDeleteDay" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxAllowEmployeesMark" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxDontAllowCancelApprovedVacations" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxDifferentColorsWhenMovements" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxAlertsWhenMovements" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelColorVacations" runat="server" />
    <dx:ASPxComboBox ID="ASPxComboBoxColorVacations" runat="server"><Items><dx:ListEditItem Text="White" Value="White" /><dx:ListEditItem Text="Black" Value="Black" /><dx:ListEditItem Text="Red" Value="Red" /><dx:ListEditItem Text="Green" Value="Green" /><dx:ListEditItem Text="Blue" Value="Blue" /><dx:ListEditItem Text="Yellow" Value="Yellow" /><dx:ListEditItem Text="Orange" Value="Orange" /><dx:ListEditItem Text="Gray" Value="Gray" /><dx:ListEditItem Text="LightGray" Value="LightGray" /><dx:ListEditItem Text="Purple" Value="Purple" /><dx:ListEditItem Text="Pink" Value="Pink" /><dx:ListEditItem Text="Brown" Value="Brown" /><dx:ListEditItem Text="LightBlue" Value="LightBlue" /><dx:ListEditItem Text="LightGreen" Value="LightGreen" /><dx:ListEditItem Text="LightYellow" Value="LightYellow" /></Items></dx:ASPxComboBox>
    <dx:ASPxLabel ID="ASPxLabelTextColorVacations" runat="server" />
    <dx:ASPxComboBox ID="ASPxComboBoxTextColorVacations" runat="server"><Items><dx:ListEditItem Text="White" Value="White" /><dx:ListEditItem Text="Black" Value="Black" /><dx:ListEditItem Text="Red" Value="Red" /><dx:ListEditItem Text="Green" Value="Green" /><dx:ListEditItem Text="Blue" Value="Blue" /><dx:ListEditItem Text="Yellow" Value="Yellow" /><dx:ListEditItem Text="Orange" Value="Orange" /><dx:ListEditItem Text="Gray" Value="Gray" /><dx:ListEditItem Text="LightGray" Value="LightGray" /><dx:ListEditItem Text="Purple" Value="Purple" /><dx:ListEditItem Text="Pink" Value="Pink" /><dx:ListEditItem Text="Brown" Value="Brown" /><dx:ListEditItem Text="LightBlue" Value="LightBlue" /><dx:ListEditItem Text="LightGreen" Value="LightGreen" /><dx:ListEditItem Text="LightYellow" Value="LightYellow" /></Items></dx:ASPxComboBox>
    <dx:ASPxLabel ID="ASPxLabelBackColorVacationsWhenMovements" runat="server" />
    <dx:ASPxComboBox ID="ASPxComboBoxColorVacationsWhenMovements" runat="server"><Items><dx:ListEditItem Text="White" Value="White" /><dx:ListEditItem Text="Black" Value="Black" /><dx:ListEditItem Text="Red" Value="Red" /><dx:ListEditItem Text="Green" Value="Green" /><dx:ListEditItem Text="Blue" Value="Blue" /><dx:ListEditItem Text="Yellow" Value="Yellow" /><dx:ListEditItem Text="Orange" Value="Orange" /><dx:ListEditItem Text="Gray" Value="Gray" /><dx:ListEditItem Text="LightGray" Value="LightGray" /><dx:ListEditItem Text="Purple" Value="Purple" /><dx:ListEditItem Text="Pink" Value="Pink" /><dx:ListEditItem Text="Brown" Value="Brown" /><dx:ListEditItem Text="LightBlue" Value="LightBlue" /><dx:ListEditItem Text="LightGreen" Value="LightGreen" /><dx:ListEditItem Text="LightYellow" Value="LightYellow" /></Items></dx:ASPxComboBox>
    <dx:ASPxLabel ID="ASPxLabelTextColorVacationsWhenMovements" runat="server" />
    <dx:ASPxComboBox ID="ASPxComboBoxTextColorVacationsWhenMovements" runat="server"><Items><dx:ListEditItem Text="White" Value="White" /><dx:ListEditItem Text="Black" Value="Black" /><dx:ListEditItem Text="Red" Value="Red" /><dx:ListEditItem Text="Green" Value="Green" /><dx:ListEditItem Text="Blue" Value="Blue" /><dx:ListEditItem Text="Yellow" Value="Yellow" /><dx:ListEditItem Text="Orange" Value="Orange" /><dx:ListEditItem Text="Gray" Value="Gray" /><dx:ListEditItem Text="LightGray" Value="LightGray" /><dx:ListEditItem Text="Purple" Value="Purple" /><dx:ListEditItem Text="Pink" Value="Pink" /><dx:ListEditItem Text="Brown" Value="Brown" /><dx:ListEditItem Text="LightBlue" Value="LightBlue" /><dx:ListEditItem Text="LightGreen" Value="LightGreen" /><dx:ListEditItem Text="LightYellow" Value="LightYellow" /></Items></dx:ASPxComboBox>
    <dx:ASPxCheckBox ID="ASPxCheckBoxOptionHalfDay" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxDismarkVacations" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxdefaultShowPopupsVacations" runat="server" />
    <asp:Label ID="Label4" runat="server" />
    <dx:ASPxGridView ID="ASPxGridView1" runat="server" KeyFieldName="IdVacationsConfiguration" OnRowInserting="ASPxGridView1_RowInserting" OnRowDeleting="ASPxGridView1_RowDeleting" OnRowUpdating="ASPxGridView1_RowUpdating" OnRowValidating="ASPxGridView1_RowValidating"><Columns><dx:GridViewCommandColumn Name="buttons" ShowNewButtonInHeader="true" ShowEditButton="true" ShowDeleteButton="true" ShowSelectCheckbox="true"></dx:GridViewCommandColumn><dx:GridViewDataTextColumn FieldName="FirstYear" Caption="<%$ Resx:YearBegin %>" /><dx:GridViewDataTextColumn FieldName="LastYear" Caption="<%$ Resx:YearEnd %>" /><dx:GridViewDataTextColumn FieldName="NumberDaysToAdd" Caption="<%$ Resx:DaysToAddRemove %>" /><dx:GridViewDataTextColumn FieldName="TwoDayForEachMonthOfWork" Caption="<%$ Resx:TwoDaysPerMonth %>" /><dx:GridViewDataTextColumn FieldName="OneDayForEachMonthOfWork" Caption="<%$ Resx:OneDayPerMonth %>" /></Columns></dx:ASPxGridView>
    <dx:ASPxButton ID="ASPxButtonDeleteVacations" runat="server" Text="<%$ Resx:Delete %>" OnClick="ASPxButtonDeleteVacations_Click" />
    <dx:ContentControl ID="ContentControl4" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelSendServerEmails" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxSendServerEmails" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelPortSend" runat="server" />
    <dx:ASPxSpinEdit ID="ASPxSpinEditPortSend" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxUseSmtp" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxSendEmailsHtml" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxSslSend" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelTimeSend" runat="server" />
    <dx:ASPxSpinEdit ID="ASPxSpinEditTimeSend" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxSendCredentials" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelLoginSend" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxLoginSend" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelPassword" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxPassword" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelEmailSend" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxEmailSend" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelNameSend" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxNameSend" runat="server" />
    <asp:Label ID="Label6" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelEmailTest" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxEmailTest" runat="server" />
    <dx:ASPxButton ID="ASPxButtonTestSendEmail" runat="server" Text="<%$ Resx:SendEmail %>" OnClick="ASPxButtonTestSendEmail_Click" />
    <dx:ContentControl ID="ContentControlMobile" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxNeedToBeInZoneForMovimentsBeAccepted" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxUseLocalTime" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxshowDetailedInformationInOutMobileMovements" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxIgnoreCoordinates" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxAllowTaskMode" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxallowCanteenMode" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxAllowMultiSelect" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxAllowSelectAllEmployeesInMobileMultipleMovements" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxrequiredObservationOnMobile" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxautomaticMovements" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxAutomaticTaskMovements" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxautomaticMovementsInBackGround" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelminimumDistanceCheckAutomaticMovements" runat="server" />
    <dx:ASPxSpinEdit ID="ASPxSpinEditminimumDistanceCheckAutomaticMovements" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelminimumTimeCheckAutomaticMovements" runat="server" />
    <dx:ASPxSpinEdit ID="ASPxSpinEditminimumTimeCheckAutomaticMovements" runat="server" />
    <dx:ContentControl ID="ContentControl8" runat="server" />
    <dx:ASPxSplitter ID="ASPxSplitter3" runat="server" />
    <dx:SplitterContentControl ID="SplitterContentControl7" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxApprovalByLevels" runat="server" OnCheckedChanged="ASPxCheckBoxApprovalByLevels_CheckedChanged" AutoPostBack="true" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxApprovalLevelUp" runat="server" OnCheckedChanged="ASPxCheckBoxApprovalLevelUp_CheckedChanged" AutoPostBack="true" />
    <dx:ASPxLabel ID="ASPxLabelNumberDaysToLevelUpApproval" runat="server" />
    <dx:ASPxSpinEdit ID="ASPxSpinEditNumberDaysToLevelUpApproval" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxRequiredNumberOfApprovals" runat="server" OnCheckedChanged="ASPxCheckBoxRequiredNumberOfApprovals_CheckedChanged" AutoPostBack="true" />
    <dx:ASPxLabel ID="ASPxLabelNumberRequiredApprovals" runat="server" />
    <dx:ASPxSpinEdit ID="ASPxSpinEditNumberRequiredApprovals" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxApprovalVacationsRequired" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxApprovalByLevelsVacations" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxApprovalOlderVacationsRequired" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxApprovalAbsencesRequired" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxApprovalByLevelsAbsences" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxApprovalMovimentsRequired" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxApprovalByLevelsMoviments" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxApprovalExtraHoursRequired" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxApprovalByLevelsExtraHours" runat="server" />
    <asp:Label ID="Label3" runat="server" />
    <dx:SplitterContentControl ID="SplitterContentControl8" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxRequiredApprovalMovementsOutsideSchedule" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxRejectedMovementsOutsideScheduleCreateMovementOnSchedule" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxNeedApprovedBySuperior" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxAutomaticApproveSystemFaults" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxNeedTaskManagementSectorsMovementsApproval" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxneedMobileTaskManagementMovementsApproval" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelautomaticallyApproveTaskManagementMovementsAfterXDays" runat="server" />
    <dx:ASPxSpinEdit ID="ASPxSpinEditautomaticallyApproveTaskManagementMovementsAfterXDays" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxApprovalNewEmployeesRequired" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxApprovalEditEmployeesRequired" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxApprovalDeleteEmployeesRequired" runat="server" />
    <dx:ContentControl ID="ContentControl2" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxUseMonitor" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelIpServer" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxIpServer" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxSendToCloud" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxAllDaysInReports" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxShowExpectedHoursInAllReportDays" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelDescription" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxDescription" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxonlyShowToRolesOnlyIsDataDaysWithErrors" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelGmtTime" runat="server" />
    <dx:ASPxComboBox ID="ASPxComboBoxGmtTime" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelDefaultSchedule" runat="server" />
    <dx:ASPxComboBox ID="ASPxComboBoxDefaultSchedule" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxLoginAD" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxshowActiveDirectoryLoginPage" runat="server" />
    <dx:ASPxLabel ID="ASPxLabeldefaultDomainName" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxdefaultDomainName" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxShowAbsencesColor" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxshowBlankSpacesInOddMovements" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelBackColor" runat="server" />
    <dx:ASPxComboBox ID="ASPxComboBoxColor" runat="server"><Items><dx:ListEditItem Text="White" Value="White" /><dx:ListEditItem Text="Black" Value="Black" /><dx:ListEditItem Text="Red" Value="Red" /><dx:ListEditItem Text="Green" Value="Green" /><dx:ListEditItem Text="Blue" Value="Blue" /><dx:ListEditItem Text="Yellow" Value="Yellow" /><dx:ListEditItem Text="Orange" Value="Orange" /><dx:ListEditItem Text="Gray" Value="Gray" /><dx:ListEditItem Text="LightGray" Value="LightGray" /><dx:ListEditItem Text="Purple" Value="Purple" /><dx:ListEditItem Text="Pink" Value="Pink" /><dx:ListEditItem Text="Brown" Value="Brown" /><dx:ListEditItem Text="LightBlue" Value="LightBlue" /><dx:ListEditItem Text="LightGreen" Value="LightGreen" /><dx:ListEditItem Text="LightYellow" Value="LightYellow" /></Items></dx:ASPxComboBox>
    <dx:ASPxLabel ID="ASPxLabelTextColor" runat="server" />
    <dx:ASPxComboBox ID="ASPxComboBoxTextColor" runat="server"><Items><dx:ListEditItem Text="White" Value="White" /><dx:ListEditItem Text="Black" Value="Black" /><dx:ListEditItem Text="Red" Value="Red" /><dx:ListEditItem Text="Green" Value="Green" /><dx:ListEditItem Text="Blue" Value="Blue" /><dx:ListEditItem Text="Yellow" Value="Yellow" /><dx:ListEditItem Text="Orange" Value="Orange" /><dx:ListEditItem Text="Gray" Value="Gray" /><dx:ListEditItem Text="LightGray" Value="LightGray" /><dx:ListEditItem Text="Purple" Value="Purple" /><dx:ListEditItem Text="Pink" Value="Pink" /><dx:ListEditItem Text="Brown" Value="Brown" /><dx:ListEditItem Text="LightBlue" Value="LightBlue" /><dx:ListEditItem Text="LightGreen" Value="LightGreen" /><dx:ListEditItem Text="LightYellow" Value="LightYellow" /></Items></dx:ASPxComboBox>
    <dx:ASPxLabel ID="ASPxLabelCorFeriados" runat="server" />
    <dx:ASPxComboBox ID="ASPxComboBoxCorFeriados" runat="server"><Items><dx:ListEditItem Text="White" Value="White" /><dx:ListEditItem Text="Black" Value="Black" /><dx:ListEditItem Text="Red" Value="Red" /><dx:ListEditItem Text="Green" Value="Green" /><dx:ListEditItem Text="Blue" Value="Blue" /><dx:ListEditItem Text="Yellow" Value="Yellow" /><dx:ListEditItem Text="Orange" Value="Orange" /><dx:ListEditItem Text="Gray" Value="Gray" /><dx:ListEditItem Text="LightGray" Value="LightGray" /><dx:ListEditItem Text="Purple" Value="Purple" /><dx:ListEditItem Text="Pink" Value="Pink" /><dx:ListEditItem Text="Brown" Value="Brown" /><dx:ListEditItem Text="LightBlue" Value="LightBlue" /><dx:ListEditItem Text="LightGreen" Value="LightGreen" /><dx:ListEditItem Text="LightYellow" Value="LightYellow" /></Items></dx:ASPxComboBox>
    <dx:ASPxLabel ID="ASPxLabelTextoFeriados" runat="server" />
    <dx:ASPxComboBox ID="ASPxComboBoxTextoFeriados" runat="server"><Items><dx:ListEditItem Text="White" Value="White" /><dx:ListEditItem Text="Black" Value="Black" /><dx:ListEditItem Text="Red" Value="Red" /><dx:ListEditItem Text="Green" Value="Green" /><dx:ListEditItem Text="Blue" Value="Blue" /><dx:ListEditItem Text="Yellow" Value="Yellow" /><dx:ListEditItem Text="Orange" Value="Orange" /><dx:ListEditItem Text="Gray" Value="Gray" /><dx:ListEditItem Text="LightGray" Value="LightGray" /><dx:ListEditItem Text="Purple" Value="Purple" /><dx:ListEditItem Text="Pink" Value="Pink" /><dx:ListEditItem Text="Brown" Value="Brown" /><dx:ListEditItem Text="LightBlue" Value="LightBlue" /><dx:ListEditItem Text="LightGreen" Value="LightGreen" /><dx:ListEditItem Text="LightYellow" Value="LightYellow" /></Items></dx:ASPxComboBox>
    <dx:ASPxLabel ID="ASPxLabelExceptionsBackColor" runat="server" />
    <dx:ASPxComboBox ID="ASPxComboBoxExceptionsBackColor" runat="server"><Items><dx:ListEditItem Text="White" Value="White" /><dx:ListEditItem Text="Black" Value="Black" /><dx:ListEditItem Text="Red" Value="Red" /><dx:ListEditItem Text="Green" Value="Green" /><dx:ListEditItem Text="Blue" Value="Blue" /><dx:ListEditItem Text="Yellow" Value="Yellow" /><dx:ListEditItem Text="Orange" Value="Orange" /><dx:ListEditItem Text="Gray" Value="Gray" /><dx:ListEditItem Text="LightGray" Value="LightGray" /><dx:ListEditItem Text="Purple" Value="Purple" /><dx:ListEditItem Text="Pink" Value="Pink" /><dx:ListEditItem Text="Brown" Value="Brown" /><dx:ListEditItem Text="LightBlue" Value="LightBlue" /><dx:ListEditItem Text="LightGreen" Value="LightGreen" /><dx:ListEditItem Text="LightYellow" Value="LightYellow" /></Items></dx:ASPxComboBox>
    <dx:ASPxLabel ID="ASPxLabelExceptionsTextColor" runat="server" />
    <dx:ASPxComboBox ID="ASPxComboBoxExceptionsTextColor" runat="server"><Items><dx:ListEditItem Text="White" Value="White" /><dx:ListEditItem Text="Black" Value="Black" /><dx:ListEditItem Text="Red" Value="Red" /><dx:ListEditItem Text="Green" Value="Green" /><dx:ListEditItem Text="Blue" Value="Blue" /><dx:ListEditItem Text="Yellow" Value="Yellow" /><dx:ListEditItem Text="Orange" Value="Orange" /><dx:ListEditItem Text="Gray" Value="Gray" /><dx:ListEditItem Text="LightGray" Value="LightGray" /><dx:ListEditItem Text="Purple" Value="Purple" /><dx:ListEditItem Text="Pink" Value="Pink" /><dx:ListEditItem Text="Brown" Value="Brown" /><dx:ListEditItem Text="LightBlue" Value="LightBlue" /><dx:ListEditItem Text="LightGreen" Value="LightGreen" /><dx:ListEditItem Text="LightYellow" Value="LightYellow" /></Items></dx:ASPxComboBox>
    <dx:ASPxLabel ID="ASPxLabelApprovalsBackColor" runat="server" />
    <dx:ASPxComboBox ID="ASPxComboBoxApprovalsBackColor" runat="server"><Items><dx:ListEditItem Text="White" Value="White" /><dx:ListEditItem Text="Black" Value="Black" /><dx:ListEditItem Text="Red" Value="Red" /><dx:ListEditItem Text="Green" Value="Green" /><dx:ListEditItem Text="Blue" Value="Blue" /><dx:ListEditItem Text="Yellow" Value="Yellow" /><dx:ListEditItem Text="Orange" Value="Orange" /><dx:ListEditItem Text="Gray" Value="Gray" /><dx:ListEditItem Text="LightGray" Value="LightGray" /><dx:ListEditItem Text="Purple" Value="Purple" /><dx:ListEditItem Text="Pink" Value="Pink" /><dx:ListEditItem Text="Brown" Value="Brown" /><dx:ListEditItem Text="LightBlue" Value="LightBlue" /><dx:ListEditItem Text="LightGreen" Value="LightGreen" /><dx:ListEditItem Text="LightYellow" Value="LightYellow" /></Items></dx:ASPxComboBox>
    <dx:ASPxLabel ID="ASPxLabelApprovalsTextColor" runat="server" />
    <dx:ASPxComboBox ID="ASPxComboBoxApprovalsTextColor" runat="server"><Items><dx:ListEditItem Text="White" Value="White" /><dx:ListEditItem Text="Black" Value="Black" /><dx:ListEditItem Text="Red" Value="Red" /><dx:ListEditItem Text="Green" Value="Green" /><dx:ListEditItem Text="Blue" Value="Blue" /><dx:ListEditItem Text="Yellow" Value="Yellow" /><dx:ListEditItem Text="Orange" Value="Orange" /><dx:ListEditItem Text="Gray" Value="Gray" /><dx:ListEditItem Text="LightGray" Value="LightGray" /><dx:ListEditItem Text="Purple" Value="Purple" /><dx:ListEditItem Text="Pink" Value="Pink" /><dx:ListEditItem Text="Brown" Value="Brown" /><dx:ListEditItem Text="LightBlue" Value="LightBlue" /><dx:ListEditItem Text="LightGreen" Value="LightGreen" /><dx:ListEditItem Text="LightYellow" Value="LightYellow" /></Items></dx:ASPxComboBox>
    <dx:ASPxLabel ID="ASPxLabelFirstDay" runat="server" />
    <dx:ASPxSpinEdit ID="ASPxSpinEditFirstDay" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelNumberDaysToPass" runat="server" />
    <dx:ASPxSpinEdit ID="ASPxSpinEditNumberDaysToPass" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxMovimentApplication" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelDaysMov" runat="server" />
    <dx:ASPxSpinEdit ID="ASPxSpinEditDaysMov" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxNeedTwoFactors" runat="server" OnCheckedChanged="ASPxCheckBoxNeedTwoFactors_CheckedChanged" AutoPostBack="true" />
    <dx:ASPxLabel ID="ASPxLabelMaxMinutes" runat="server" />
    <dx:ASPxSpinEdit ID="ASPxSpinEditMaxMinutes" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxCodeAuth" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxCodeAuthSms" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelcustomReportHeaderText" runat="server" />
    <dx:ASPxMemo ID="ASPxMemocustomReportHeaderText" runat="server" />
    <%-- The info panel the code shows with showPanelInfo() on every load: its infoTemplates, the codes the header text takes. --%>
    <div id="panelInfo" hidden><%= infoTemplates %></div>
    <script>function showPanelInfo() { document.getElementById('panelInfo').hidden = false; }</script>
    <dx:ASPxCheckBox ID="ASPxCheckBoxrequiredMaterialRequestOptions" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxshowEmployeesDepartmentInAllReports" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxshowRhNumberInsteadNumberOnReports" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelnumberOfMonthsToKeepInEticadataTasksIntegration" runat="server" />
    <dx:ASPxSpinEdit ID="ASPxSpinEditnumberOfMonthsToKeepInEticadataTasksIntegration" runat="server" />
    <dx:ASPxLabel ID="ASPxLabeldateOfNextProofOfLife" runat="server" />
    <dx:ASPxDateEdit ID="ASPxDateEditdateOfNextProofOfLife" runat="server" />
    <dx:ContentControl ID="ContentControl3" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelRegular" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxRegular" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxPortalDemo" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxExtraHoursAssiduity" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxallowToSendWarningsToAll" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxemployeesOnlyEditWarningsCreatedByThem" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxonlyAppearWarningsCreatedAndSentToEmployee" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxshowEmployeeNameOnWarningsOfDashboard" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxBirthdayDash" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxThreeBirthday" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxShowBirthdayInformation" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxNoEditNone" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxShowBallon" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxDataNasc" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckDataGenre" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxDataCivil" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxDataIdentification" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxDataDataIdentification" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxCityIdentification" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxNif" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxSecurity" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxPassport" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxNumDependentes" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxNumChilds" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxNationality" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxHabilitations" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxNib" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxAddress" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxPostalCode" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxCity" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxPersonalPhone" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxMobilePhone" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxPersonalEmail" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxEmergencyName" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxEmergencyContact" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxSecondEmergencyContact" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxSecondNameContact" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxAlertWidget" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxNewsWidget" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxportalShowWidgetOccupationZones" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxMovimentWidget" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxOcupationWidget" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxContingentWidget" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxPortalShowWidgetDevices" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxPortalShowWidgetMail" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxPortalShowWidgetAudit" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxPortalShowWidgetComms" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxPortalShowWidgetOccupationDevice" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxPortalShowWidgetExceptions" runat="server" />
</asp:Content>
