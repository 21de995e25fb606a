/*
 * Turns the configuration form into a saved settings object in one pass of ButtonSave_Click. Three
 * multi-select lists are first flattened into strings, then the hour-bank fields and the overtime
 * step are checked, and only after that is the live TimeTrackLogic.Logic.Parameters.ParametersDto
 * deep-copied and overwritten control by control. The page fields companyPhoto and
 * sessionPhotoPath decide whether a logo picture is written into the picture store alongside the
 * settings. The closing steps must keep their order: SaveParameters with the old and new objects,
 * then LoadParameters, then SetSendToCloud reading the reloaded value. An alert is shown at each
 * exit, whether a warning or a success.
 */
using time.track.logic.Resources.Localization;
using System;
using System.Configuration;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Drawing;
using DevExpress.Web;
using time.track.logic.Dtos;
using time.track.framework;
using time.track.logic;

    public partial class Configuration : BasePageExtended
    {
        /// <summary>
        /// Validates the hour-bank fields and the overtime step, copies every control into a copy
        /// of the current settings, then saves, reloads and pushes the cloud flag. An empty
        /// required hour-bank field stops the save before anything is written.
        /// </summary>
        protected void ButtonSave_Click(object sender, EventArgs e)
        {
            // Selected values are joined with a trailing ";". For example, picking 1 and 3 gives
            // "1;3;". With nothing picked the value stored is "0", never an empty string.
            string pickedShifts = string.Empty;
            // The list box sits inside the drop-down template, so it has to be found by its ID. If
            // it is not found, the field falls back to "0".
            ASPxListBox lb = (ASPxListBox)ASPxDropDownEdit1.FindControl("listBox");
            // FindControl returns null when no child with this ID exists in the drop-down
            // template. In that case the loop is skipped and the stored value becomes "0", just as
            // if nothing had been picked, so a renamed list box saves no error and no selection.
            if (lb != null)
            {
                // Items are appended in the order SelectedItems yields them. Each item's Value
                // must be non-null, because ToString is called on it directly.
                foreach (var li in lb.SelectedItems)
                {
                    // Every value keeps its own ";" terminator. For example, picking 2, 5 and 7
                    // gives "2;5;7;", and splitting that on ";" yields "2", "5", "7" and a
                    // trailing empty entry.
                    pickedShifts += li.Value.ToString() + ";";
                }
            }
            if (string.IsNullOrEmpty(pickedShifts))
            {
                // "0" carries no ";", so a reader splitting on ";" gets the single entry "0"
                // rather than an empty list.
                pickedShifts = "0";
            }

            // Built the same way as the shift list: ";"-terminated, with "0" when nothing is
            // picked.
            string HourPackageDayToUseNegative = string.Empty;
            // Looked up by its own ID inside the negative-days drop-down. As with the first list,
            // a missing control stores "0" without any message.
            ASPxListBox lb2 = (ASPxListBox)ASPxDropDownEditDaysToUsePackageHoursNegative.FindControl(
                "listBoxDaysToUsePackageHoursNegative");
            if (lb2 != null)
            {
                foreach (var li in lb2.SelectedItems)
                {
                    // For example, picking 1 and 6 gives "1;6;".
                    HourPackageDayToUseNegative += li.Value.ToString() + ";";
                }
            }
            if (string.IsNullOrEmpty(HourPackageDayToUseNegative))
            {
                HourPackageDayToUseNegative = "0";
            }

            // Follows the same ";"-terminated, "0"-when-empty format as the lists above.
            string HourPackageDaysToUseNumberOfMinutesToAccumulateForEachExtraHours = string.Empty;
            // Found inside its own drop-down by ID, so the control ID and this string must change
            // together.
            ASPxListBox lb3 = (ASPxListBox)
                ASPxDropDownEditHourPackageDaysToUseNumberOfMinutesToAccumulateForEachExtraHours.FindControl(
                    "listBoxHourPackageDaysToUseNumberOfMinutesToAccumulateForEachExtraHours");
            if (lb3 != null)
            {
                foreach (var li in lb3.SelectedItems)
                {
                    // For example, a single pick of 4 gives "4;", and nothing picked gives "0"
                    // below.
                    HourPackageDaysToUseNumberOfMinutesToAccumulateForEachExtraHours +=
                        li.Value.ToString() + ";";
                }
            }
            if (string.IsNullOrEmpty(HourPackageDaysToUseNumberOfMinutesToAccumulateForEachExtraHours))
            {
                HourPackageDaysToUseNumberOfMinutesToAccumulateForEachExtraHours = "0";
            }

            #region Hour Package

            // Gathers one "</br> - label" line for each missing hour-bank field, so a single alert
            // lists all of them.
            string RequiredTime = "";

            // One flag per required field, each set to true when that field's Text is empty. The
            // required-field checks run whether or not the hour-bank checkbox
            // ASPxCheckBoxUsePackageHours is ticked, so these boxes must be filled even when the
            // hour bank is off.
            var emptyField = false;
            // Each field's highlight is cleared before it is checked. Without this, a field fixed
            // since the last post would keep its red border.
            ASPxSpinEditHourPackageMaxDayMinutes.CssClass = "";
            // Only emptiness of the Text is tested here. Text that is present but not a whole
            // number passes this check and is parsed later by Convert.ToInt32, which throws at
            // that point.
            if (string.IsNullOrEmpty(ASPxSpinEditHourPackageMaxDayMinutes.Text))
            {
                // Each missing field appends one line. For example, if only the day maximum and
                // the percent are empty, the alert reads the RequiredFields label, a colon, then
                // two "</br> - " lines with the two labels.
                RequiredTime += "</br> - " + Resx.MaximumTimeToCountPerDayMinutes;
                // The CSS class is set on the server control, so the red border appears on the
                // page returned by this post and stays until a later save clears it.
                ASPxSpinEditHourPackageMaxDayMinutes.CssClass = "fieldBorderStyle";
                emptyField = true;
            }

            var emptyField1 = false;
            ASPxSpinEditHourPackageMaxMonthMinutes.CssClass = "";
            // Checked the same way as the day maximum: cleared first, then marked only when the
            // Text is empty.
            if (string.IsNullOrEmpty(ASPxSpinEditHourPackageMaxMonthMinutes.Text))
            {
                RequiredTime += "</br> - " + Resx.MaximumAmountPerMonthMinutes;
                ASPxSpinEditHourPackageMaxMonthMinutes.CssClass = "fieldBorderStyle";
                emptyField1 = true;
            }

            var emptyField2 = false;
            ASPxSpinEditHourPackageMaxMonthPass.CssClass = "";
            // The minutes that carry over to the next month are required like the other limits,
            // even if the monthly limit itself is zero.
            if (string.IsNullOrEmpty(ASPxSpinEditHourPackageMaxMonthPass.Text))
            {
                RequiredTime += "</br> - " + Resx.MinutesThatGoToNextMonth;
                ASPxSpinEditHourPackageMaxMonthPass.CssClass = "fieldBorderStyle";
                emptyField2 = true;
            }

            var emptyField3 = false;
            ASPxSpinEditSundayFixedValue.CssClass = "";
            // This field is required even when the Sunday fixed-value checkbox is not ticked,
            // because the check does not look at ASPxCheckBoxSundayFixedValue.
            if (string.IsNullOrEmpty(ASPxSpinEditSundayFixedValue.Text))
            {
                RequiredTime += "</br> - " + Resx.FixedAmountToUseOnSundayMinutes;
                ASPxSpinEditSundayFixedValue.CssClass = "fieldBorderStyle";
                emptyField3 = true;
            }

            var emptyField4 = false;
            ASPxSpinEditHourPackageMinDayMinutes.CssClass = "";
            if (string.IsNullOrEmpty(ASPxSpinEditHourPackageMinDayMinutes.Text))
            {
                RequiredTime += "</br> - " + Resx.TimeMinToCountPerDayMinutes;
                ASPxSpinEditHourPackageMinDayMinutes.CssClass = "fieldBorderStyle";
                emptyField3 = true;
            }

            var emptyField5 = false;
            ASPxSpinEditHourPackageFirstToExtraHours.CssClass = "";
            // The two "first to" fields and the percent below follow the same clear-then-mark
            // pattern and feed the same alert text.
            if (string.IsNullOrEmpty(ASPxSpinEditHourPackageFirstToExtraHours.Text))
            {
                RequiredTime += "</br> - " + Resx.HourPackageFirstToExtraHours;
                ASPxSpinEditHourPackageFirstToExtraHours.CssClass = "fieldBorderStyle";
                emptyField5 = true;
            }

            var emptyField6 = false;
            ASPxSpinEditHourPackageFirstToPackageHours.CssClass = "";
            if (string.IsNullOrEmpty(ASPxSpinEditHourPackageFirstToPackageHours.Text))
            {
                RequiredTime += "</br> - " + Resx.HourPackageFirstToPackageHours;
                ASPxSpinEditHourPackageFirstToPackageHours.CssClass = "fieldBorderStyle";
                emptyField6 = true;
            }

            var emptyField7 = false;
            ASPxSpinEditHoursPackagePercent.CssClass = "";
            // Only emptiness is checked. A percent outside 0 to 100 passes and is saved as
            // entered.
            if (string.IsNullOrEmpty(ASPxSpinEditHoursPackagePercent.Text))
            {
                RequiredTime += "</br> - " + Resx.HoursPackagePercent;
                ASPxSpinEditHoursPackagePercent.CssClass = "fieldBorderStyle";
                emptyField7 = true;
            }

            var emptyField8 = false;
            ASPxSpinEditHourPackageMaxQuarterPass.CssClass = "";
            // The last required field. The fields read later in this method without a required
            // check are stored as 0 when empty.
            if (string.IsNullOrEmpty(ASPxSpinEditHourPackageMaxQuarterPass.Text))
            {
                RequiredTime += "</br> - " + Resx.HourPackageMaxQuarterPass;
                ASPxSpinEditHourPackageMaxQuarterPass.CssClass = "fieldBorderStyle";
                emptyField8 = true;
            }

            // Non-short-circuit OR, so every flag is evaluated. Because this return happens before
            // the copy and save, a missing field leaves the stored settings untouched.
            if (emptyField | emptyField1 | emptyField2 | emptyField3 | emptyField4 | emptyField5 | emptyField6 |
                emptyField7 | emptyField8)
            {
                // The "warning" type is used for missing fields, while the overtime-step problems
                // below use "Error".
                ShowAlertBox(
                    Resx.RequiredFields + ":" + RequiredTime, "warning", "");
                // Returning here throws away the three list strings built above. The highlighted
                // borders set in this request are kept, so the user sees which boxes to fill.
                return; //Required Fields
            }
            #endregion

            // Convert.ToInt32 on a null object value yields 0, so an empty spin edit is caught by
            // the check below.
            int minTimeForExtraHoursHidden = Convert.ToInt32(ASPxSpinEditMinTimeForExtraHours.Value);

            // Zero or negative values are replaced with 1 and the save continues. A zero here
            // would also make the modulo below throw.
            if (minTimeForExtraHoursHidden <= 0)
            {
                // The save is not stopped. The success alert at the end is still shown in the same
                // request, so this request calls ShowAlertBox more than once.
                ShowAlertBox(Resx.TheNumberOfMinutesOfExtraTimeMustBeGreaterThan0, "Error",
                    "");
                // With 1 in place, the divisor check below passes, because 60 % 1 is 0, and only
                // this error alert is raised, not the second one.
                minTimeForExtraHoursHidden = 1; //Don't save wrong data
            }

            // Both branches below assign it, so it is always set before it is copied into
            // newParams.
            int minTimeForExtraHours;

            // Only whole divisors of 60 are kept, so the step always fits evenly into an hour: 1,
            // 2, 3, 4, 5, 6, 10, 12, 15, 20, 30 or 60. For example, 7 gives 60 % 7 = 4, so 1 is
            // stored. The alert is shown, but the rest of the settings are still saved.
            if (60 % minTimeForExtraHoursHidden == 0 && minTimeForExtraHoursHidden <= 60)
            {
                // For example, 15 gives 60 % 15 = 0 and 15 is within the limit, so 15 is stored.
                minTimeForExtraHours = minTimeForExtraHoursHidden;
            }
            else
            {
                // For example, 90 gives 60 % 90 = 60, which is not 0, so 1 is stored instead of
                // 90.
                minTimeForExtraHours = 1; //Don't save wrong data
                ShowAlertBox(
                    Resx.ErrorSavingExtraTimeTheValueMustBeMultipleAndLessThan60,
                    "Error", "");
            }


            //Copy dto to local variable
            ParameterSettings newParams = SharedUtils.DeepCopy(TimeTrackLogic.Logic.Parameters.ParametersDto);

            // The logo file is written only when a new image is held in this field. Otherwise
            // CompanyLogo keeps the copied value.
            if (companyPhoto != null)
            {
                // Only the file name is stored, not the session path.
                newParams.CompanyLogo = Path.GetFileName(sessionPhotoPath);
                // The logo goes through the same picture store as employee photos, keyed by this
                // fixed identifier.
                TimeTrackLogic.Logic.DbMethods.saveEmployeeProfilePicture(Utils.Bitmap2Bytes(companyPhoto), newParams.CompanyLogo,
                    "99999999-9999-9999-9999-999999999999");
            }

            // The logo has already been written by this point. If any conversion below throws, the
            // new picture stays stored while the settings stay unchanged. Text fields are copied
            // as typed, with no trimming or format check.
            newParams.CompanyName = ASPxTextBoxCompanyName.Text;
            newParams.CompanyNIF = ASPxTextBoxNIF.Text;
            newParams.CompanyAddress = ASPxTextBoxAddress.Text;
            newParams.CompanyZipCode = ASPxTextBoxPostalCode.Text;
            newParams.CompanyCity = ASPxTextBoxCity.Text;
            newParams.CompanyPhone = ASPxTextBoxPhone.Text;
            newParams.CompanyFax = ASPxTextBoxFax.Text;
            newParams.CompanyCountry = ASPxTextBoxCountry.Text;
            newParams.CompanyEmail = ASPxTextBoxEmail.Text;
            // Each checkbox maps straight to a boolean setting. An unticked box stores false, and
            // nothing is inherited from the old settings.
            newParams.IgnoreHolidays = ASPxCheckBoxIgnoreHolidays.Checked;
            newParams.AutomaticOutOnDayEnd = ASPxCheckBoxAutomaticOutOnDayEnd.Checked;
            newParams.HiddeExtraHoursOnDayWithSchedule = ASPxCheckBoxHiddeExtraHours.Checked;
            // Spin values read through Value become 0 when null, so an emptied box is saved as 0.
            newParams.TimeBetweenMovs = Convert.ToInt32(ASPxSpinEditTimeBetweenMovs.Value);
            newParams.MinTimeForExtraHours = minTimeForExtraHours;
            newParams.AlwaysDiscountLateTime = ASPxCheckBoxAlwaysDiscountLateTime.Checked;
            // Only the time-of-day part of these DateTime values is meaningful for the night
            // window.
            newParams.ExtraHourNightShift = ASPxTimeEditStartNightExtraHours.DateTime;
            newParams.ExtraHourNightShiftEnd = ASPxTimeEditEndNightExtraHours.DateTime;
            // If Value holds a fractional number, Convert.ToInt32 rounds it to the nearest
            // integer, with halves going to the even neighbour. So 2.5 becomes 2 and 3.5 becomes
            // 4. This applies to every spin edit read through Value in this method.
            newParams.TimeToCheckOnStart = Convert.ToInt32(ASPxSpinEditTimeToCheckOnStart.Value);
            newParams.RoundParamExtraHours = ASPxCheckBoxRoundParamExtraHours.Checked;
            // The server address is stored as free text. No address or host format is checked
            // here.
            newParams.IpServer = ASPxTextBoxIpServer.Text;
            newParams.AutomaticAnalyseMovs = ASPxCheckBoxAutoAnaliseMovs.Checked;
            newParams.RoundExtraHours = ASPxCheckBoxExtraTime3030.Checked;
            newParams.CheckMovsOnInit = ASPxCheckBoxMovsOnInit.Checked;
            newParams.AutomaticRecalcData = ASPxCheckBoxAutomaticRecalc.Checked;
            newParams.ExtraHoursDiscountTolerancePeriod = ASPxCheckBoxExtraHoursDiscountTolerancePeriod.Checked;
            newParams.AbsenceInNotFullWork = ASPxCheckBoxAbsenceInNotFullWork.Checked;
            newParams.IgnoreExtraHours = ASPxCheckBoxIgnoreExtraHours.Checked;
            newParams.FaultInCaseOfLateEntryOrEarlyExit = ASPxCheckBoxFaultInCaseOfLateEntryOrEarlyExit.Checked;
            newParams.FaultInCaseOfLateEntryOrEarlyExitBreaks = ASPxCheckBoxFaultInCaseOfLateEntryOrEarlyExitBreaks
                .Checked;
            newParams.ToleranceCountToLateEntry = ASPxCheckBoxToleranceCountToLateEntry.Checked;
            newParams.ToleranceCountToEarlyExit = ASPxCheckBoxtoleranceCountToEarlyExit.Checked;
            newParams.BreakCountToLateTime = ASPxCheckBoxBreakCountToLateTime.Checked;
            newParams.AllDaysInReports = ASPxCheckBoxAllDaysInReports.Checked;
            newParams.DiscountOneHourDinnerAfter20h = ASPxCheckBoxDiscountOneHourDinnerAfter20h.Checked;
            newParams.DiscountAbsencesFromExpectedHours = ASPxCheckBoxDiscountAbsencesFromExpectedHours.Checked;
            // An emptied box saves 0 here, as with the other Value reads.
            newParams.MaxLateMonth = Convert.ToInt32(ASPxSpinEditMaxLate.Value);
            newParams.ShowAbsencesColor = ASPxCheckBoxShowAbsencesColor.Checked;
            newParams.ShowBlankSpacesInOddMovements = ASPxCheckBoxshowBlankSpacesInOddMovements.Checked;
            newParams.NeedApprovedBySuperior = ASPxCheckBoxNeedApprovedBySuperior.Checked;
            newParams.FaultInCaseOfMissingFixedSchedule = ASPxCheckBoxFaultInCaseOfMissingFixedSchedule.Checked;
            // The day, non-work-day, week, month and year limits are stored independently. No
            // check ties one limit to another, for example week against day.
            newParams.MaxExtraHoursWorkDays = Convert.ToInt32(ASPxSpinEditMaxExtraHoursWorkDays.Value);
            newParams.MaxExtraHoursNotWorkDays = Convert.ToInt32(ASPxSpinEditMaxExtraHoursNotWorkDays.Value);
            newParams.MaxExtraHoursWeek = Convert.ToInt32(ASPxSpinEditMaxExtraHoursWeek.Value);
            newParams.MaxExtraHoursMonth = Convert.ToInt32(ASPxSpinEditMaxExtraHoursMonth.Value);
            newParams.MaxExtraHoursYear = Convert.ToInt32(ASPxSpinEditMaxExtraHoursYear.Value);
            // Only the time of day is meaningful for this cut-off, as with the night window above.
            newParams.DoNotCountExtraHoursBefore = ASPxTimeEditDoNotCountExtraHoursBefore.DateTime;
            newParams.ExtraHoursSundayFullTime = ASPxCheckBoxExtraHoursSundayFullTime.Checked;
            newParams.ApprovalByLevels = ASPxCheckBoxApprovalByLevels.Checked;
            // The day count and the approval count below are saved as entered, even when their
            // controlling checkboxes are unticked.
            newParams.NumberDaysRaiseApprovalLevel = Convert.ToInt32(ASPxSpinEditNumberDaysToLevelUpApproval.Value);
            newParams.RequiredNumberOfApprovals = ASPxCheckBoxRequiredNumberOfApprovals.Checked;
            newParams.NumberOfApprovals = Convert.ToInt32(ASPxSpinEditNumberRequiredApprovals.Value);
            newParams.ApprovalVacationsRequired = ASPxCheckBoxApprovalVacationsRequired.Checked;
            newParams.ApprovalAbsencesRequired = ASPxCheckBoxApprovalAbsencesRequired.Checked;
            newParams.ApprovalMovimentsRequired = ASPxCheckBoxApprovalMovimentsRequired.Checked;
            newParams.ApprovalExtraHoursRequired = ASPxCheckBoxApprovalExtraHoursRequired.Checked;
            newParams.ApprovalNewEmployeesRequired = ASPxCheckBoxApprovalNewEmployeesRequired.Checked;
            newParams.ApprovalEditEmployeesRequired = ASPxCheckBoxApprovalEditEmployeesRequired.Checked;
            newParams.ApprovalDeleteEmployeesRequired = ASPxCheckBoxApprovalDeleteEmployeesRequired.Checked;
            newParams.TimeBetweenAccessMovs = Convert.ToInt32(ASPxSpinEditTimeBetweenAccessMovs.Value);
            newParams.AutomaticApproveSystemFaults = ASPxCheckBoxAutomaticApproveSystemFaults.Checked;
            newParams.WorkHoursOnlyInScheduleTime = ASPxCheckBoxWorkHoursOnlyInScheduleTime.Checked;
            newParams.ApprovalLevelUp = ASPxCheckBoxApprovalLevelUp.Checked;
            newParams.AbsenceInNotApprove = ASPxCheckBoxAbsenceInNotApprove.Checked;
            newParams.AccessTimeMovimentWithWorkCode = ASPxCheckBoxAccessTimeMovimentWithWorkCode.Checked;
            newParams.TimeIgnoreTaskMovs = Convert.ToInt32(ASPxSpinEditTimeIgnoreTaskMovs.Value);
            newParams.AutomaticCloseTask = ASPxCheckBoxAutomaticCloseTask.Checked;
            newParams.FullEffectiveHours = ASPxCheckBoxFullEffectiveHours.Checked;
            newParams.IgnoreMovimentsDateGreaterThanToday = ASPxCheckBoxIgnoreMovimentsDateGreaterThanToday.Checked;
            // With no schedule selected, an empty string is stored rather than null.
            newParams.DefaultSchedule = ASPxComboBoxDefaultSchedule.SelectedItem != null
                ? ASPxComboBoxDefaultSchedule.SelectedItem.Value.ToString()
                : "";
            // With no selection, the Windows time zone ID "GMT Standard Time" is stored.
            newParams.GmtTime =
                ASPxComboBoxGmtTime.SelectedItem != null
                    ? ASPxComboBoxGmtTime.SelectedItem.Value.ToString()
                    : "GMT Standard Time";
            newParams.IgnoreSecondsOfMovements = ASPxCheckBoxIgnoreSecondsOfMovements.Checked;
            newParams.NeedToBeInZoneForMovimentsBeAccepted = ASPxCheckBoxNeedToBeInZoneForMovimentsBeAccepted.Checked;
            newParams.LoginAD = ASPxCheckBoxLoginAD.Checked;
            // This value is saved with the others and then pushed again through SetSendToCloud
            // after the reload, so both paths end up with the same flag.
            newParams.SendToCloud = ASPxCheckBoxSendToCloud.Checked;
            newParams.UseMonitor = ASPxCheckBoxUseMonitor.Checked;
            newParams.ApprovalByLevelsVacations = ASPxCheckBoxApprovalByLevelsVacations.Checked;
            newParams.ApprovalByLevelsAbsences = ASPxCheckBoxApprovalByLevelsAbsences.Checked;
            newParams.ApprovalByLevelsMoviments = ASPxCheckBoxApprovalByLevelsMoviments.Checked;
            newParams.TypologyExtraHoursOnlyOnDaysWithoutSchedule = ASPxCheckBoxTypologyExtraHoursOnlyOnDaysWithoutSchedule
                .Checked;
            newParams.AddMonthlyAbsence = ASPxCheckBoxAddMonthlyAbsence.Checked;
            // The control and property names differ here. The mapping shown is the one that takes
            // effect, so renaming either side must keep it.
            newParams.MaxAbsencesWorkDays = Convert.ToInt32(ASPxSpinEditToleranceAddAbsence.Value);
            newParams.TimeMovementsClassifiedWithWorkCode = ASPxCheckBoxMovimentsAssiduity.Checked;
            newParams.DescriptionToAppearInDaysWithoutSchedule = ASPxTextBoxDescription.Text;
            newParams.MovimentsDashboardShowOnlyLastMov = ASPxCheckBoxMovimentApplication.Checked;
            newParams.MovimentsDashBoardNumberDays = Convert.ToInt32(ASPxSpinEditDaysMov.Value);
            // The start day and the day count for changing period have no range check, so any
            // integer the spin edit allows is saved.
            newParams.StartDayOfPeriod = Convert.ToInt32(ASPxSpinEditFirstDay.Value);
            newParams.NumberOfDaysToChangePeriod = Convert.ToInt32(ASPxSpinEditNumberDaysToPass.Value);
            newParams.SmtpServer = ASPxTextBoxSendServerEmails.Text;
            // An empty port box stores 0, because a null Value converts to 0.
            newParams.SmtpPort = Convert.ToInt32(ASPxSpinEditPortSend.Value);
            newParams.SmtpRelay = ASPxCheckBoxUseSmtp.Checked;
            newParams.SendEmailsInHtml = ASPxCheckBoxSendEmailsHtml.Checked;
            newParams.SmtpSsl = ASPxCheckBoxSslSend.Checked;
            newParams.SmtpUseCredentials = ASPxCheckBoxSendCredentials.Checked;
            // The login is stored even when the credentials checkbox is unticked. Only the
            // password below keeps its old value when its box is blank.
            newParams.SmtpLogin = ASPxTextBoxLoginSend.Text;
            // A blank password box keeps the stored password, so the box can be left empty when
            // other SMTP settings change. It also means the password cannot be cleared from here.
            newParams.SmtpPassword = ASPxTextBoxPassword.Text == ""
                ? newParams.SmtpPassword
                : ASPxTextBoxPassword.Text;
            // The timeout is saved as an integer, with 0 when the box is empty.
            newParams.SmtpTimeout = Convert.ToInt32(ASPxSpinEditTimeSend.Value);
            newParams.SmtpEmail = ASPxTextBoxEmailSend.Text;
            newParams.SmtpName = ASPxTextBoxNameSend.Text;
            newParams.Need2FA = ASPxCheckBoxNeedTwoFactors.Checked;
            // The 2FA minute limit and the two delivery checkboxes are stored independently. Both
            // email and SMS can be ticked at once, or neither.
            newParams.NumberMinutes2FA = Convert.ToInt32(ASPxSpinEditMaxMinutes.Value);
            newParams.Send2FAByEmail = ASPxCheckBoxCodeAuth.Checked;
            newParams.Send2FABySMS = ASPxCheckBoxCodeAuthSms.Checked;
            newParams.LimitDepartmentVacations = Convert.ToInt32(ASPxSpinEditNumFuncMax.Value);
            // The chosen colour is read from the combo's BackColor and stored as an HTML colour
            // string, such as "#FF0000" or a named colour.
            newParams.WeekendsBackColor = ColorTranslator.ToHtml(ASPxComboBoxColor.BackColor);
            // Same BackColor-to-HTML conversion as the weekend background above.
            newParams.WeekendsTextColor = ColorTranslator.ToHtml(ASPxComboBoxTextColor.BackColor);
            newParams.HolidaysBackColor = ColorTranslator.ToHtml(ASPxComboBoxCorFeriados.BackColor);
            newParams.HolidaysTextColor = ColorTranslator.ToHtml(ASPxComboBoxTextoFeriados.BackColor);
            // The pattern is stored as text and is not compiled here, so an invalid expression is
            // saved as is.
            newParams.PortalPasswordRegex = ASPxTextBoxRegular.Text;
            newParams.PortalUseDemo = ASPxCheckBoxPortalDemo.Checked;
            newParams.PortalHideExtraHours = ASPxCheckBoxExtraHoursAssiduity.Checked;
            newParams.PortalHalfDayVacations = ASPxCheckBoxOptionHalfDay.Checked;
            newParams.PortalUnmarkVacations = ASPxCheckBoxDismarkVacations.Checked;
            newParams.PortalShowBirthdays = ASPxCheckBoxBirthdayDash.Checked;
            newParams.PortalShow3NamesBirthday = ASPxCheckBoxThreeBirthday.Checked;
            // From here on, each portal personal-data field has its own auto-approve checkbox,
            // copied one to one.
            newParams.PortalOnlyViewPersonalData = ASPxCheckBoxNoEditNone.Checked;
            newParams.PortalDateBirthAutomaticApprove = ASPxCheckBoxDataNasc.Checked;
            newParams.PortalGenderAutomaticApprove = ASPxCheckDataGenre.Checked;
            newParams.PortalMaritalStatusAutomaticApprove = ASPxCheckBoxDataCivil.Checked;
            newParams.PortalIdentityTicketAutomaticApprove = ASPxCheckBoxDataIdentification.Checked;
            newParams.PortalIdentityTicketDateAutomaticApprove = ASPxCheckBoxDataDataIdentification.Checked;
            newParams.PortalIdentityTicketCityAutomaticApprove = ASPxCheckBoxCityIdentification.Checked;
            newParams.PortalFiscalNumberAutomaticApprove = ASPxCheckBoxNif.Checked;
            newParams.PortalSocialSecurityAutomaticApprove = ASPxCheckBoxSecurity.Checked;
            newParams.PortalPassportNumberAutomaticApprove = ASPxCheckBoxPassport.Checked;
            newParams.PortalDependenceNumberAutomaticApprove = ASPxCheckBoxNumDependentes.Checked;
            newParams.PortalNumberOfChildsAutomaticApprove = ASPxCheckBoxNumChilds.Checked;
            newParams.PortalNationalityAutomaticApprove = ASPxCheckBoxNationality.Checked;
            newParams.PortalAcademicDegreeAutomaticApprove = ASPxCheckBoxHabilitations.Checked;
            newParams.PortalNibAutomaticApprove = ASPxCheckBoxNib.Checked;
            newParams.PortalAddressAutomaticApprove = ASPxCheckBoxAddress.Checked;
            newParams.PortalPostalCodeAutomaticApprove = ASPxCheckBoxPostalCode.Checked;
            newParams.PortalCityAutomaticApprove = ASPxCheckBoxCity.Checked;
            newParams.PortalPersonalHousePhoneAutomaticApprove = ASPxCheckBoxPersonalPhone.Checked;
            newParams.PortalPersonalMobilePhoneAutomaticApprove = ASPxCheckBoxMobilePhone.Checked;
            newParams.PortalPersonalEmailAutomaticApprove = ASPxCheckBoxPersonalEmail.Checked;
            newParams.PortalEmergencyName1AutomaticApprove = ASPxCheckBoxEmergencyName.Checked;
            newParams.PortalEmergencyPhone1AutomaticApprove = ASPxCheckBoxEmergencyContact.Checked;
            newParams.PortalEmergencyName2AutomaticApprove = ASPxCheckBoxSecondNameContact.Checked;
            newParams.PortalEmergencyPhone2AutomaticApprove = ASPxCheckBoxSecondEmergencyContact.Checked;
            newParams.PortalShowInfoHumanResources = ASPxCheckBoxShowBallon.Checked;
            newParams.PortalShowWidgetAlerts = ASPxCheckBoxAlertWidget.Checked;
            newParams.PortalShowWidgetNews = ASPxCheckBoxNewsWidget.Checked;
            newParams.PortalShowWidgetMoviments = ASPxCheckBoxMovimentWidget.Checked;
            newParams.PortalShowWidgetOccupation = ASPxCheckBoxOcupationWidget.Checked;
            newParams.PortalShowWidgetContingents = ASPxCheckBoxContingentWidget.Checked;
            newParams.ApprovalOlderVacationsRequired = ASPxCheckBoxApprovalOlderVacationsRequired.Checked;
            newParams.AutomaticStartAssiduity = ASPxCheckBoxAutomaticStartAssiduity.Checked;
            newParams.ExtraHoursOnSundayGoesNormal = ASPxCheckBoxExtraHoursOnSundayGoesNormal.Checked;
            newParams.PortalShowWidgetDevices = ASPxCheckBoxPortalShowWidgetDevices.Checked;
            newParams.PortalShowWidgetMail = ASPxCheckBoxPortalShowWidgetMail.Checked;
            newParams.PortalShowWidgetAudit = ASPxCheckBoxPortalShowWidgetAudit.Checked;
            newParams.PortalShowWidgetComms = ASPxCheckBoxPortalShowWidgetComms.Checked;
            // The exception and approval colours use the same BackColor conversion as the weekend
            // colours.
            newParams.ExceptionsBackColor = ColorTranslator.ToHtml(ASPxComboBoxExceptionsBackColor.BackColor);
            newParams.ExceptionsTextColor = ColorTranslator.ToHtml(ASPxComboBoxExceptionsTextColor.BackColor);
            newParams.ExtraHoursOnSaturdayGoesNormal = ASPxCheckBoxExtraHoursOnSaturdayGoesNormal.Checked;
            newParams.ExtraHoursOnHolidaysGoesNormal = ASPxCheckBoxExtraHoursOnHolidaysGoesNormal.Checked;
            newParams.ApprovalsBackColor = ColorTranslator.ToHtml(ASPxComboBoxApprovalsBackColor.BackColor);
            newParams.ApprovalsTextColor = ColorTranslator.ToHtml(ASPxComboBoxApprovalsTextColor.BackColor);
            newParams.UseLocalTime = ASPxCheckBoxUseLocalTime.Checked;
            newParams.AllowTaskMode = ASPxCheckBoxAllowTaskMode.Checked;
            newParams.AllowMultiSelect = ASPxCheckBoxAllowMultiSelect.Checked;
            newParams.CompensatoryBreakCalculatedThroughRestHoursBetweenShifts =
                ASPxCheckBoxCompensatoryBreakCalculatedThroughRestHoursBetweenShifts.Checked;
            // Stored as an integer from the spin edit, with no upper bound checked here.
            newParams.ValueToDiscountFromExtraHours = Convert.ToInt32(ASPxSpinEditValueToDiscountFromExtraHours.Value);
            newParams.IgnoreCoordinates = ASPxCheckBoxIgnoreCoordinates.Checked;
            newParams.RequiredApprovalMovementsOutsideSchedule = ASPxCheckBoxRequiredApprovalMovementsOutsideSchedule
                .Checked;
            newParams.ApprovalByLevelsExtraHours = ASPxCheckBoxApprovalByLevelsExtraHours.Checked;
            newParams.RejectedMovementsOutsideScheduleCreateMovementOnSchedule =
                ASPxCheckBoxRejectedMovementsOutsideScheduleCreateMovementOnSchedule.Checked;
            newParams.PortalShowWidgetOccupationDevice = ASPxCheckBoxPortalShowWidgetOccupationDevice.Checked;
            newParams.AllWorkingTimeOutsideTheSchedulePeriodIsConsideredExtraHours =
                ASPxCheckBoxAllWorkingTimeOutsideTheSchedulePeriodIsConsideredExtraHours.Checked;
            // An empty box stores 0 for the night-work tolerance.
            newParams.ToleranceNightWork = Convert.ToInt32(ASPxSpinEditToleranceNightWork.Value);
            newParams.TimeToRemoveOnDayWithoutSchedule =
                Convert.ToInt32(ASPxSpinEditTimeToRemoveOnDayWithoutSchedule.Value);
            newParams.MinWorkTimeOnDayWithoutScheduleToRemoveTime =
                Convert.ToInt32(ASPxSpinEditMinWorkTimeOnDayWithoutScheduleToRemoveTime.Value);
            newParams.MachinesSelectedInSectorsMovements = ASPxCheckBoxMachinesSelectedInSectorsMovements.Checked;
            newParams.RoundExtraHoursUp = ASPxCheckBoxroundExtraHoursUp.Checked;
            newParams.HolidayAsNormalDayIfEmployeeHasSchedule =
                ASPxCheckBoxholidayAsNormalDayIfEmployeeHasSchedule.Checked;
            newParams.OnlyShowToRolesOnlyIsDataDaysWithErrors =
                ASPxCheckBoxonlyShowToRolesOnlyIsDataDaysWithErrors.Checked;
            newParams.PortalShowWidgetExceptions = ASPxCheckBoxPortalShowWidgetExceptions.Checked;
            newParams.NeedTaskManagementSectorsMovementsApproval =
                ASPxCheckBoxNeedTaskManagementSectorsMovementsApproval.Checked;
            newParams.NeedMobileTaskManagementMovementsApproval =
                ASPxCheckBoxneedMobileTaskManagementMovementsApproval.Checked;
            newParams.AutomaticallyApproveTaskManagementMovementsAfterXDays =
                Convert.ToInt32(ASPxSpinEditautomaticallyApproveTaskManagementMovementsAfterXDays.Value);
            newParams.TimeBeforeOrAfterScheduleAsDayOff =
                ASPxCheckBoxTimeBeforeOrAfterScheduleAsDayOff.Checked;
            newParams.RequiredObservationOnMobile = ASPxCheckBoxrequiredObservationOnMobile.Checked;
            newParams.AllowCanteenMode = ASPxCheckBoxallowCanteenMode.Checked;
            newParams.AddAbsenceIfNoBreakMovements =
                ASPxCheckBoxaddAbsenceIfNoBreakMovements.Checked;
            newParams.AutomaticMovements =
                ASPxCheckBoxautomaticMovements.Checked;
            newParams.AutomaticMovementsInBackGround =
                ASPxCheckBoxautomaticMovementsInBackGround.Checked;
            // The distance and time thresholds for automatic movements are stored even when
            // automatic movements are off.
            newParams.MinimumDistanceCheckAutomaticMovements =
                Convert.ToInt32(ASPxSpinEditminimumDistanceCheckAutomaticMovements.Value);
            newParams.MinimumTimeCheckAutomaticMovements =
                Convert.ToInt32(ASPxSpinEditminimumTimeCheckAutomaticMovements.Value);
            // The extra parentheses do not change anything. The Value converts as in the other
            // spin reads.
            newParams.MinimumWokTimeToCountMeal =
                Convert.ToInt32((ASPxSpinEditminimumWokTimeToCountMeal.Value));
            newParams.MinimumWokTimeOnDayOffToCountMeal =
                Convert.ToInt32((ASPxSpinEditminimumWokTimeOnDayOffToCountMeal.Value));
            newParams.AddAbsenceIfBreakLongerThanDuration =
                ASPxCheckBoxaddAbsenceIfBreakLongerThanDuration.Checked;
            // The memo text goes in verbatim, including any line breaks the user typed.
            newParams.CustomReportHeaderText =
                ASPxMemocustomReportHeaderText.Text;
            newParams.AutomaticTaskMovements =
                ASPxCheckBoxAutomaticTaskMovements.Checked;
            newParams.MovementsInToleranceCountToWork =
                ASPxCheckBoxmovementsInToleranceCountToWork.Checked;
            newParams.ShowExpectedHoursInAllReportDays =
                ASPxCheckBoxShowExpectedHoursInAllReportDays.Checked;
            newParams.MovementsInBreakToleranceCountToWork =
                ASPxCheckBoxmovementsInBreakToleranceCountToWork.Checked;
            newParams.AllowSelectAllEmployeesInMobileMultipleMovements =
                ASPxCheckBoxAllowSelectAllEmployeesInMobileMultipleMovements.Checked;
            newParams.AddAbsencesAndExtraHoursInExemptSchedules =
                ASPxCheckBoxaddAbsencesAndExtraHoursInExemptSchedules.Checked;
            // A value of 0 is stored when the box is empty, as with the other integer fields.
            newParams.NumberOfMonthsToKeepInEticadataTasksIntegration =
                Convert.ToInt32(ASPxSpinEditnumberOfMonthsToKeepInEticadataTasksIntegration.Value);
            // The seconds window is stored as entered, and an empty box gives 0.
            newParams.IgnoreAllMovimentsBetweenSeconds =
                Convert.ToInt32(ASPxSpinEditignoreAllMovimentsBetweenSeconds.Value);
            newParams.ShowDetailedInformationInOutMobileMovements =
                ASPxCheckBoxshowDetailedInformationInOutMobileMovements.Checked;
            newParams.UseScheduleTimeIfMovementsInTolerancePeriod =
                ASPxCheckBoxuseScheduleTimeIfMovementsInTolerancePeriod.Checked;
            newParams.RemoveToleranceTimeFromExtraHours = ASPxCheckBoxremoveToleranceTimeFromExtraHours.Checked;
            newParams.RoundEffectiveWork = ASPxCheckBoxroundEffectiveWork.Checked;
            newParams.RoundEffectiveWorkUp = ASPxCheckBoxroundEffectiveWorkUp.Checked;
            // Unlike the overtime step, these rounding steps are not limited to divisors of 60.
            // Any integer is saved, for example 7.
            newParams.RoundEffectiveWorkTime = Convert.ToInt32(ASPxSpinEditroundEffectiveWorkTime.Value);
            newParams.RoundTaskWork = ASPxCheckBoxroundTaskWork.Checked;
            newParams.RoundTaskWorkUp = ASPxCheckBoxroundTaskWorkUp.Checked;
            newParams.RoundTaskWorkTime = Convert.ToInt32(ASPxSpinEditroundTaskWorkTime.Value);
            newParams.AllowToSendWarningsToAll = ASPxCheckBoxallowToSendWarningsToAll.Checked;
            newParams.ShowActiveDirectoryLoginPage = ASPxCheckBoxshowActiveDirectoryLoginPage.Checked;
            // Read from Date, so only the calendar date of the editor is used.
            newParams.DateOfNextProofOfLife = ASPxDateEditdateOfNextProofOfLife.Date;
            newParams.ShowRhNumberInsteadNumberOnReports = ASPxCheckBoxshowRhNumberInsteadNumberOnReports.Checked;
            newParams.EmployeesOnlyEditWarningsCreatedByThem =
                ASPxCheckBoxemployeesOnlyEditWarningsCreatedByThem.Checked;
            newParams.OnlyAppearWarningsCreatedAndSentToEmployee =
                ASPxCheckBoxonlyAppearWarningsCreatedAndSentToEmployee.Checked;
            // Stored as free text. Nothing checks it against the Active Directory login setting
            // above.
            newParams.DefaultDomainName = ASPxTextBoxdefaultDomainName.Text;
            newParams.ToleranceTimeDoesNotCountToEffectiveHours =
                ASPxCheckBoxtoleranceTimeDoesNotCountToEffectiveHours.Checked;
            newParams.PortalShowWidgetOccupationZones = ASPxCheckBoxportalShowWidgetOccupationZones.Checked;
            newParams.ShowBirthdayInformation = ASPxCheckBoxShowBirthdayInformation.Checked;
            newParams.ShowEmployeesDepartmentInAllReports =
                ASPxCheckBoxshowEmployeesDepartmentInAllReports.Checked;
            newParams.AllowMultipleTasksSimultaneously = ASPxCheckBoxallowMultipleTasksSimultaneously.Checked;
            newParams.RequiredMaterialRequestOptions = ASPxCheckBoxrequiredMaterialRequestOptions.Checked;
            newParams.DefaultShowPopupsVacations = ASPxCheckBoxdefaultShowPopupsVacations.Checked;
            // The justification day count and the first processing day below are saved as entered,
            // with 0 for empty boxes.
            newParams.NumberDaysToJustifyAbsences =
                Convert.ToInt32(ASPxSpinEditnumberDaysToJustifyAbsences.Value);
            newParams.FirstDayOfProcessingExtraHoursUntilAndAfterLimit =
                Convert.ToInt32(ASPxSpinEditfirstDayOfProcessingExtraHoursUntilAndAfterLimit.Value);
            newParams.HoursOnSaturdayCountDouble = ASPxCheckBoxhoursOnSaturdayCountDouble.Checked;
            newParams.ShowEmployeeNameOnWarningsOfDashboard =
                ASPxCheckBoxshowEmployeeNameOnWarningsOfDashboard.Checked;
            // Vacation settings. Colours use the same BackColor-to-HTML conversion as above.
            newParams.VacationsDays = Convert.ToInt32(ASPxSpinEditNumberDays.Value);
            // The control and property names differ here and for VacationsCode below. The mapping
            // shown is the one that takes effect.
            newParams.DiscountVacationsIfWork = ASPxCheckBoxDeleteDay.Checked;
            newParams.VacationsWithoutSchedule = ASPxCheckBoxMarkVacations.Checked;
            newParams.VacationsTextColor = ColorTranslator.ToHtml(ASPxComboBoxTextColorVacations.BackColor);
            newParams.VacationsBackColor = ColorTranslator.ToHtml(ASPxComboBoxColorVacations.BackColor);
            // The vacation code is taken from the text box named ASPxTextBoxBreakStart.
            newParams.VacationsCode = ASPxTextBoxBreakStart.Text;
            newParams.AllowEmployeesChangeBackVacations = ASPxCheckBoxAllowEmployeesMark.Checked;
            newParams.VacationsDifferentColorsWhenMovements =
                ASPxCheckBoxDifferentColorsWhenMovements.Checked;
            newParams.VacationsAlertsWhenMovements = ASPxCheckBoxAlertsWhenMovements.Checked;
            newParams.VacationsTextColorWhenMovements = ColorTranslator.ToHtml(
                ASPxComboBoxTextColorVacationsWhenMovements.BackColor);
            newParams.VacationsBackColorWhenMovements = ColorTranslator.ToHtml(
                ASPxComboBoxColorVacationsWhenMovements.BackColor);
            newParams.DontAllowCancelApprovedVacations = ASPxCheckBoxDontAllowCancelApprovedVacations.Checked;
            // The required hour-bank checks earlier ran regardless of this flag.
            newParams.UseHourPackage = ASPxCheckBoxUsePackageHours.Checked;
            // The fallbacks 60, 120 and 420 are never reached here, because the required-field
            // check has already returned when this text is empty. They only matter if that check
            // changes.
            newParams.HourPackageMaxDayMinutes = String.IsNullOrEmpty(ASPxSpinEditHourPackageMaxDayMinutes.Text) ? 60 : Convert.ToInt32(ASPxSpinEditHourPackageMaxDayMinutes.Text);
            // These parse the Text, not the Value. Text that is not a plain integer in the current
            // culture makes Convert.ToInt32 throw here, before SaveParameters runs, so the
            // settings are not saved.
            newParams.HourPackageMaxMonthMinutes = String.IsNullOrEmpty(ASPxSpinEditHourPackageMaxMonthMinutes.Text) ? 120 : Convert.ToInt32(ASPxSpinEditHourPackageMaxMonthMinutes.Text);
            newParams.HourPackageMaxMonthPass = String.IsNullOrEmpty(ASPxSpinEditHourPackageMaxMonthPass.Text) ? 420 : Convert.ToInt32(ASPxSpinEditHourPackageMaxMonthPass.Text);
            newParams.HourPackageUseAutomaticallyAbsences =
                ASPxCheckBoxAutomaticallyUsePackageHoursAbsences.Checked;
            newParams.HourPackageUseAutomaticallyDelays =
                ASPxCheckBoxAutomaticallyUsePackageHoursDelays.Checked;
            newParams.HourPackageDifferentValueSunday =
                ASPxCheckBoxSundayDiferent.Checked;
            newParams.HourPackageFullDaySunday =
                ASPxCheckBoxSundayFullDay.Checked;
            newParams.HourPackageHalfDaySunday =
                ASPxCheckBoxSundayHalfDay.Checked;
            newParams.HourPackageFixedValueSunday =
                ASPxCheckBoxSundayFixedValue.Checked;
            // This field is also required above, so the 0 fallback applies only if that check is
            // dropped.
            newParams.HourPackageFixedValueSundayMinutes =
                String.IsNullOrEmpty(ASPxSpinEditSundayFixedValue.Text) ? 0 : Convert.ToInt32(ASPxSpinEditSundayFixedValue.Text);
            // Covered by the required check. An empty Text therefore never reaches the 0 fallback.
            newParams.HourPackageMinDayMinutes =
                String.IsNullOrEmpty(ASPxSpinEditHourPackageMinDayMinutes.Text) ? 0 : Convert.ToInt32(ASPxSpinEditHourPackageMinDayMinutes.Text);
            newParams.HourPackageRoundValues =
                ASPxCheckBoxUseRoundValues.Checked;
            // Read from the combo text, so the selected item's text must be a plain integer, such
            // as "15".
            newParams.HourPackageRoundValuesBlock =
                Convert.ToInt32(ASPxComboBoxRoundMinutes.Text);
            // Round-lower and round-higher are stored independently, so both can be true or both
            // false.
            newParams.HourPackageRoundLower =
                ASPxCheckBoxRoundLower.Checked;
            newParams.HourPackageRoundHigher =
                ASPxCheckBoxRoundHigher.Checked;
            newParams.HourPackagePermitDiscountFullDayOfAbsence =
                ASPxCheckBoxPermitDiscountFullDayOfAbsence.Checked;
            // Stored in the ";"-terminated form, or "0" when no days are picked.
            newParams.HourPackageDayToUse = pickedShifts;
            // Stored in the same ";"-terminated form, or "0".
            newParams.HourPackageDayToUseNegative = HourPackageDayToUseNegative;
            newParams.HourPackageDaysToUseNumberOfMinutesToAccumulateForEachExtraHours =
                HourPackageDaysToUseNumberOfMinutesToAccumulateForEachExtraHours;
            newParams.HoursPackageAutomaticallyApproved =
                ASPxCheckBoxAutomaticallyApproved.Checked;
            newParams.HourPackageShowExtraHours =
                ASPxCheckBoxShowExtraHours.Checked;
            newParams.HoursPackageNegativeValues =
                ASPxCheckBoxNegativeValues.Checked;
            newParams.HourPackageFullDayHoliday =
                ASPxCheckBoxHolidayFullDay.Checked;
            newParams.HourPackagePermitDiscountEffectiveWorkLessThanExpectedWork =
                ASPxCheckBoxHourPackagePermitDiscountEffectiveWorkLessThanExpectedWork.Checked;
            newParams.HourPackageNotCountNightWork =
                ASPxCheckBoxHourPackageNotCountNightWork.Checked;
            // These four fields are covered by the required check. The fields below it are
            // optional, and an empty box is stored as 0.
            newParams.HourPackageFirstToExtraHours =
                String.IsNullOrEmpty(ASPxSpinEditHourPackageFirstToExtraHours.Text) ? 0 : Convert.ToInt32(ASPxSpinEditHourPackageFirstToExtraHours.Text);
            // Parsed from Text like the other hour-bank fields, so non-integer text throws here.
            newParams.HourPackageFirstToPackageHours =
                String.IsNullOrEmpty(ASPxSpinEditHourPackageFirstToPackageHours.Text) ? 0 : Convert.ToInt32(ASPxSpinEditHourPackageFirstToPackageHours.Text);
            newParams.HoursPackagePercent =
                String.IsNullOrEmpty(ASPxSpinEditHoursPackagePercent.Text) ? 0 : Convert.ToInt32(ASPxSpinEditHoursPackagePercent.Text);
            newParams.HourPackageMaxQuarterPass =
                String.IsNullOrEmpty(ASPxSpinEditHourPackageMaxQuarterPass.Text) ? 0 : Convert.ToInt32(ASPxSpinEditHourPackageMaxQuarterPass.Text);
            // Optional field: an empty box is stored as 0.
            newParams.HourPackageNumberOfMinutesToAccumulateForEachExtraHours =
                String.IsNullOrEmpty(ASPxSpinEditHourPackageNumberOfMinutesToAccumulateForEachExtraHours.Text) ? 0 : Convert.ToInt32(ASPxSpinEditHourPackageNumberOfMinutesToAccumulateForEachExtraHours.Text);
            // The negative day and month limits are optional. An empty box stores 0.
            newParams.HourPackageMaxDayMinutesNegative =
                String.IsNullOrEmpty(ASPxSpinEditHourPackageMaxDayMinutesNegative.Text) ? 0 : Convert.ToInt32(ASPxSpinEditHourPackageMaxDayMinutesNegative.Text);
            newParams.HourPackageMaxMonthMinutesNegative =
                String.IsNullOrEmpty(ASPxSpinEditHourPackageMaxMonthMinutesNegative.Text) ? 0 : Convert.ToInt32(ASPxSpinEditHourPackageMaxMonthMinutesNegative.Text);
            // The first, second and third hour percentages and the day-type percentages below have
            // no 0 to 100 range check, so values such as 150 are saved as entered.
            newParams.HourPackageFirstHourPercentage =
                String.IsNullOrEmpty(ASPxSpinEditHourPackageFirstHourPercentage.Text) ? 0 : Convert.ToInt32(ASPxSpinEditHourPackageFirstHourPercentage.Text);
            newParams.HourPackageSecondHourPercentage =
                String.IsNullOrEmpty(ASPxSpinEditHourPackageSecondHourPercentage.Text) ? 0 : Convert.ToInt32(ASPxSpinEditHourPackageSecondHourPercentage.Text);
            newParams.HourPackageThirdHourPercentage =
                String.IsNullOrEmpty(ASPxSpinEditHourPackageThirdHourPercentage.Text) ? 0 : Convert.ToInt32(ASPxSpinEditHourPackageThirdHourPercentage.Text);
            newParams.HourPackageSaturdayPercentage =
                String.IsNullOrEmpty(ASPxSpinEditHourPackageSaturdayPercentage.Text) ? 0 : Convert.ToInt32(ASPxSpinEditHourPackageSaturdayPercentage.Text);
            newParams.HourPackageSundayPercentage =
                String.IsNullOrEmpty(ASPxSpinEditHourPackageSundayPercentage.Text) ? 0 : Convert.ToInt32(ASPxSpinEditHourPackageSundayPercentage.Text);
            newParams.HourPackageHolidayPercentage =
                String.IsNullOrEmpty(ASPxSpinEditHourPackageHolidayPercentage.Text) ? 0 : Convert.ToInt32(ASPxSpinEditHourPackageHolidayPercentage.Text);
            newParams.HourPackageNeedEmployeeJustification = ASPxCheckBoxHourPackageNeedEmployeeJustification.Checked;
            // Optional field: an empty box is stored as 0.
            newParams.HourPackageHolidayFixedValue =
                String.IsNullOrEmpty(ASPxSpinEditHourPackageHolidayFixedValue.Text) ? 0 :
                Convert.ToInt32(ASPxSpinEditHourPackageHolidayFixedValue.Text);
            // The minimum time for the holiday fixed value is optional and defaults to 0 when
            // empty.
            newParams.HourPackageHolidayMinTimeToUseFixedValue =
                String.IsNullOrEmpty(ASPxSpinEditHourPackageHolidayMinTimeToUseFixedValue.Text) ? 0 : Convert.ToInt32(ASPxSpinEditHourPackageHolidayMinTimeToUseFixedValue.Text);
            // This is the last value copied into newParams before the save and reload that follow.
            newParams.HourPackageRoundUp = ASPxCheckBoxhourPackageRoundUp.Checked;

            #region Save/Load

            // Receives both the current settings and the modified copy. This is why the edits were
            // made on a deep copy rather than on ParametersDto itself.
            TimeTrackLogic.Logic.Parameters.SaveParameters(TimeTrackLogic.Logic.Parameters.ParametersDto, newParams);
            // Reloads the settings so ParametersDto reflects what was just saved.
            TimeTrackLogic.Logic.LoadParameters(TimeTrackLogic.PicturesPath);
            // Reads SendToCloud from the reloaded settings, so this must run after LoadParameters.
            TimeTrackLogic.Logic.DbMethods.SetSendToCloud(TimeTrackLogic.Logic.Parameters.ParametersDto.SendToCloud);

            #endregion

            // Shown even when an overtime-step error alert was raised earlier, because that case
            // saves 1 and carries on.
            ShowAlertBox(Resx.DataSavedSuccessfully, "Success", "");
        }
    }
