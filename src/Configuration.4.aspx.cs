/*
 * Drives the hour-package section of a configuration page, where server-side checkbox and
 * spin-edit handlers keep dependent controls enabled or disabled and keep mutually exclusive
 * options from being checked together. updateFields is the one place that derives every Enabled
 * state from the current checks, with UsePackageHours as the master switch and the Sunday and
 * rounding checks as nested switches. A grid of per-reason minute settings follows a
 * write-then-mirror pattern: persist through TimeTrackLogic.Logic.Database, apply the same change
 * to HourPackageReasonConfigurationList, cancel the grid's own operation and rebind. Three spin
 * edits for splitting extra time also exclude one another by value.
 */
using DevExpress.Web;
using time.track.logic;
using time.track.logic.Dtos;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using time.track.logic.Resources.Localization;
using static time.track.utils.Shared;

public partial class Configuration : BasePageExtended
{
    /// <summary>
    /// HTML-formatted help text listing markup tokens: paired tokens such as %b%XXX%b2% wrap the
    /// text between them, while %br% stands alone. Entries are joined with &lt;br/&gt; so each
    /// shows on its own line.
    /// </summary>
    public string infoTemplates = "%br% - Quebra de linha <br/>" +
                              "%b%XXX%b2%  - Negrito <br/>" +
                              "%i%XXX%i2% - Itálico <br/>" +
                              "%u%XXX%u2% - Sublinhado";

    /// <summary>
    /// Only Enabled is set here, never Checked, so a disabled option keeps whatever value it had.
    /// With UsePackageHours off, every dependent control is disabled regardless of the Sunday and
    /// rounding checks. With it on, SundayDiferent checked and SundayFixedValue unchecked, for
    /// example, gives three enabled Sunday boxes and a disabled Sunday fixed-value spin. A control
    /// added to one branch must be added to the other, or it keeps a stale Enabled state when the
    /// switch flips.
    /// </summary>
    void updateFields()
    {
        try
        {
            if (ASPxCheckBoxUsePackageHours.Checked)
            {
                ASPxCheckBoxAutomaticallyUsePackageHoursDelays.Enabled = true;
                ASPxCheckBoxAutomaticallyUsePackageHoursAbsences.Enabled = true;
                ASPxCheckBoxShowExtraHours.Enabled = true;
                ASPxCheckBoxPermitDiscountFullDayOfAbsence.Enabled = true;
                ASPxDropDownEdit1.Enabled = true;
                ASPxCheckBoxAutomaticallyUsePackageHoursAbsences.Enabled = true;
                ASPxCheckBoxSundayDiferent.Enabled = true;
                ASPxCheckBoxHourPackagePermitDiscountEffectiveWorkLessThanExpectedWork.Enabled = true;
                ASPxCheckBoxUseRoundValues.Enabled = true;
                ASPxCheckBoxAutomaticallyApproved.Enabled = true;
                ASPxCheckBoxNegativeValues.Enabled = true;
                ASPxSpinEditHourPackageMinDayMinutes.Enabled = true;
                ASPxSpinEditHourPackageMaxDayMinutes.Enabled = true;
                ASPxSpinEditHourPackageMaxMonthMinutes.Enabled = true;
                ASPxSpinEditHourPackageMaxMonthPass.Enabled = true;
                ASPxSpinEditHourPackageMaxQuarterPass.Enabled = true;
                ASPxCheckBoxHolidayFullDay.Enabled = true;
                ASPxCheckBoxHourPackageNotCountNightWork.Enabled = true;
                ASPxSpinEditHourPackageFirstToExtraHours.Enabled = true;
                ASPxSpinEditHourPackageFirstToPackageHours.Enabled = true;
                ASPxSpinEditHoursPackagePercent.Enabled = true;
                ASPxSpinEditHourPackageNumberOfMinutesToAccumulateForEachExtraHours.Enabled = true;
                ASPxCheckBoxHourPackageOnlyUnroundedTimeOfExtraHoursCounts.Enabled = true;
                ASPxSpinEditHourPackageMaxDayMinutesNegative.Enabled = true;
                ASPxSpinEditHourPackageMaxMonthMinutesNegative.Enabled = true;
                ASPxSpinEditHourPackageFirstHourPercentage.Enabled = true;
                ASPxSpinEditHourPackageSecondHourPercentage.Enabled = true;
                ASPxSpinEditHourPackageThirdHourPercentage.Enabled = true;
                ASPxSpinEditHourPackageSaturdayPercentage.Enabled = true;
                ASPxSpinEditHourPackageSundayPercentage.Enabled = true;
                ASPxSpinEditHourPackageHolidayPercentage.Enabled = true;
                ASPxCheckBoxHourPackageNeedEmployeeJustification.Enabled = true;
                ASPxSpinEditHourPackageHolidayFixedValue.Enabled = true;
                ASPxSpinEditHourPackageHolidayMinTimeToUseFixedValue.Enabled = true;


                // The Sunday modes depend on SundayDiferent, and the fixed-value amount also
                // depends on SundayFixedValue, so that spin edit needs both checks set.
                if (ASPxCheckBoxSundayDiferent.Checked)
                {
                    ASPxCheckBoxSundayFullDay.Enabled = true;
                    ASPxCheckBoxSundayHalfDay.Enabled = true;
                    ASPxCheckBoxSundayFixedValue.Enabled = true;

                    if (ASPxCheckBoxSundayFixedValue.Checked)
                    {
                        ASPxSpinEditSundayFixedValue.Enabled = true;
                    }
                    else
                    {
                        ASPxSpinEditSundayFixedValue.Enabled = false;
                    }
                }
                else
                {
                    ASPxCheckBoxSundayFullDay.Enabled = false;
                    ASPxCheckBoxSundayHalfDay.Enabled = false;
                    ASPxCheckBoxSundayFixedValue.Enabled = false;
                    ASPxSpinEditSundayFixedValue.Enabled = false;
                }

                // The three rounding modes and the minute step are editable only while rounding is
                // on.
                if (ASPxCheckBoxUseRoundValues.Checked)
                {
                    ASPxCheckBoxRoundLower.Enabled = true;
                    ASPxCheckBoxRoundHigher.Enabled = true;
                    ASPxCheckBoxhourPackageRoundUp.Enabled = true;
                    ASPxComboBoxRoundMinutes.Enabled = true;
                }
                else
                {
                    ASPxCheckBoxRoundLower.Enabled = false;
                    ASPxCheckBoxRoundHigher.Enabled = false;
                    ASPxCheckBoxhourPackageRoundUp.Enabled = false;
                    ASPxComboBoxRoundMinutes.Enabled = false;
                }




            }
            else
            {

                // The nested Sunday and rounding controls are disabled directly here, because
                // their parent checks are not consulted in this branch.
                ASPxDropDownEdit1.Enabled = false;
                ASPxCheckBoxAutomaticallyUsePackageHoursAbsences.Enabled = false;
                ASPxCheckBoxSundayDiferent.Enabled = false;
                ASPxCheckBoxSundayFullDay.Enabled = false;
                ASPxCheckBoxSundayHalfDay.Enabled = false;
                ASPxCheckBoxSundayFixedValue.Enabled = false;
                ASPxCheckBoxUseRoundValues.Enabled = false;
                ASPxCheckBoxHourPackagePermitDiscountEffectiveWorkLessThanExpectedWork.Enabled = false;
                ASPxCheckBoxPermitDiscountFullDayOfAbsence.Enabled = false;
                ASPxCheckBoxAutomaticallyApproved.Enabled = false;
                ASPxCheckBoxNegativeValues.Enabled = false;
                ASPxCheckBoxRoundLower.Enabled = false;
                ASPxCheckBoxRoundHigher.Enabled = false;
                ASPxCheckBoxhourPackageRoundUp.Enabled = false;
                ASPxSpinEditSundayFixedValue.Enabled = false;
                ASPxSpinEditHourPackageMinDayMinutes.Enabled = false;
                ASPxSpinEditHourPackageMaxDayMinutes.Enabled = false;
                ASPxSpinEditHourPackageMaxMonthMinutes.Enabled = false;
                ASPxSpinEditHourPackageMaxMonthPass.Enabled = false;
                ASPxSpinEditHourPackageMaxQuarterPass.Enabled = false;
                ASPxComboBoxRoundMinutes.Enabled = false;
                ASPxCheckBoxAutomaticallyUsePackageHoursDelays.Enabled = false;
                ASPxCheckBoxAutomaticallyUsePackageHoursAbsences.Enabled = false;
                ASPxCheckBoxShowExtraHours.Enabled = false;
                ASPxCheckBoxHolidayFullDay.Enabled = false;
                ASPxCheckBoxHourPackageNotCountNightWork.Enabled = false;
                ASPxSpinEditHourPackageFirstToExtraHours.Enabled = false;
                ASPxSpinEditHourPackageFirstToPackageHours.Enabled = false;
                ASPxSpinEditHoursPackagePercent.Enabled = false;
                ASPxSpinEditHourPackageNumberOfMinutesToAccumulateForEachExtraHours.Enabled = false;
                ASPxCheckBoxHourPackageOnlyUnroundedTimeOfExtraHoursCounts.Enabled = false;
                ASPxSpinEditHourPackageMaxDayMinutesNegative.Enabled = false;
                ASPxSpinEditHourPackageMaxMonthMinutesNegative.Enabled = false;
                ASPxSpinEditHourPackageFirstHourPercentage.Enabled = false;
                ASPxSpinEditHourPackageSecondHourPercentage.Enabled = false;
                ASPxSpinEditHourPackageThirdHourPercentage.Enabled = false;
                ASPxSpinEditHourPackageSaturdayPercentage.Enabled = false;
                ASPxSpinEditHourPackageSundayPercentage.Enabled = false;
                ASPxSpinEditHourPackageHolidayPercentage.Enabled = false;
                ASPxCheckBoxHourPackageNeedEmployeeJustification.Enabled = false;
                ASPxSpinEditHourPackageHolidayFixedValue.Enabled = false;
                ASPxSpinEditHourPackageHolidayMinTimeToUseFixedValue.Enabled = false;
            }
        }
        catch (Exception ex)
        {
            // Failures are logged with an empty message and otherwise ignored, which can leave the
            // controls only partly updated.
            Shared.Log.Error("", ex);
        }

    }

    /// <summary>
    /// Turning the master switch on refreshes the Enabled states and then calls buildListBox;
    /// turning it off only disables the dependents.
    /// </summary>
    protected void ASPxCheckBoxUsePackageHours_CheckedChanged(object sender, EventArgs e)
    {
        updateFields();
        if (ASPxCheckBoxUsePackageHours.Checked)
        {
            buildListBox();
        }

    }

    /// <summary>
    /// Runs on both checking and unchecking, so the Sunday options follow either change.
    /// </summary>
    protected void ASPxCheckBoxSundayDiferent_CheckedChanged(object sender, EventArgs e)
    {
        updateFields();
    }

    /// <summary>
    /// The three Sunday modes act as a radio group: checking one clears the other two and then
    /// refreshes the Enabled states so the fixed-value spin follows. Clearing a box runs nothing,
    /// so all three can end up unchecked.
    /// </summary>
    protected void ASPxCheckBoxSundayFullDay_CheckedChanged(object sender, EventArgs e)
    {
        if (ASPxCheckBoxSundayFullDay.Checked)
        {
            ASPxCheckBoxSundayHalfDay.Checked = false;
            ASPxCheckBoxSundayFixedValue.Checked = false;
            updateFields();
        }
    }

    /// <summary>
    /// Only the checked case calls updateFields, so unchecking this box leaves the Sunday
    /// fixed-value spin's Enabled state unchanged until another handler refreshes it.
    /// </summary>
    protected void ASPxCheckBoxSundayFixedValue_CheckedChanged(object sender, EventArgs e)
    {
        if (ASPxCheckBoxSundayFixedValue.Checked)
        {
            ASPxCheckBoxSundayFullDay.Checked = false;
            ASPxCheckBoxSundayHalfDay.Checked = false;
            updateFields();
        }
    }

    protected void ASPxCheckBoxSundayHalfDay_CheckedChanged(object sender, EventArgs e)
    {
        if (ASPxCheckBoxSundayHalfDay.Checked)
        {
            ASPxCheckBoxSundayFullDay.Checked = false;
            ASPxCheckBoxSundayFixedValue.Checked = false;
            updateFields();
        }
    }

    /// <summary>
    /// Runs on both directions so the rounding sub-options follow the check.
    /// </summary>
    protected void ASPxCheckBoxUseRoundValues_CheckedChanged(object sender, EventArgs e)
    {
        updateFields();
    }

    /// <summary>
    /// The three rounding modes exclude one another the same way as the Sunday modes, but without a
    /// refresh, since none of them controls another control's Enabled state.
    /// </summary>
    protected void ASPxCheckBoxRoundLower_CheckedChanged(object sender, EventArgs e)
    {
        if (ASPxCheckBoxRoundLower.Checked)
        {
            ASPxCheckBoxRoundHigher.Checked = false;
            ASPxCheckBoxhourPackageRoundUp.Checked = false;
        }
    }

    protected void ASPxCheckBoxRoundHigher_CheckedChanged(object sender, EventArgs e)
    {
        if (ASPxCheckBoxRoundHigher.Checked)
        {
            ASPxCheckBoxRoundLower.Checked = false;
            ASPxCheckBoxhourPackageRoundUp.Checked = false;
        }
    }

    protected void ASPxCheckBoxhourPackageRoundUp_CheckedChanged(object sender, EventArgs e)
    {
        if (ASPxCheckBoxhourPackageRoundUp.Checked)
        {
            ASPxCheckBoxRoundHigher.Checked = false;
            ASPxCheckBoxRoundLower.Checked = false;
        }
    }

    #region Reasons HourPackage

    protected void ASPxGridViewReasons_RowInserting(object sender, DevExpress.Web.Data.ASPxDataInsertingEventArgs e)
    {
        // IdReasons is unboxed straight to Guid, and NumberMinutes goes through its text into
        // Convert.ToInt32, so "30" becomes 30 while text that is not a whole number throws.
        // RowValidating checks only for null.
        var configuration = new HourPackageReasonConfigurationDto()
        {
            IdReasons = (Guid)e.NewValues["IdReasons"],
            NumberMinutes = Convert.ToInt32(e.NewValues["NumberMinutes"].ToString())
        };

        // The database write comes first, then the list the grid is bound to; cancelling keeps the
        // grid from inserting into that source itself, and CancelEdit closes the form.
        TimeTrackLogic.Logic.Database.AddHourPackageReasonConfigurationDto(configuration);
        HourPackageReasonConfigurationList.Add(configuration);

        e.Cancel = true;
        ASPxGridViewReasons.CancelEdit();
        BindGridView();
    }

    protected void ASPxGridViewReasons_RowDeleting(object sender, DevExpress.Web.Data.ASPxDataDeletingEventArgs e)
    {
        // Rows are keyed by the configuration's own Id, not by IdReasons.
        var idToDelete = (Guid)e.Keys["Id"];
        HourPackageReasonConfigurationDto holiday = HourPackageReasonConfigurationList.FirstOrDefault(x => x.Id == idToDelete);
        // An id missing from the list deletes nothing, but the grid is still cancelled and
        // rebound.
        if (holiday != null)
        {
            TimeTrackLogic.Logic.Database.DeleteHourPackageReasonConfigurationDto(idToDelete);
            HourPackageReasonConfigurationList.Remove(holiday);
        }

        e.Cancel = true;
        BindGridView();
    }

    protected void ASPxGridViewReasons_RowUpdating(object sender, DevExpress.Web.Data.ASPxDataUpdatingEventArgs e)
    {
        var id = (Guid)e.Keys["Id"];
        // The cached item is updated in place before it is persisted; an unknown id writes
        // nothing, yet the edit form still closes.
        var configuration = HourPackageReasonConfigurationList.FirstOrDefault(x => x.Id == id);

        if (configuration != null)
        {
            configuration.IdReasons = (Guid)e.NewValues["IdReasons"];
            configuration.NumberMinutes = Convert.ToInt32(e.NewValues["NumberMinutes"].ToString());

            TimeTrackLogic.Logic.Database.UpdateHourPackageReasonConfigurationDto(configuration);

        }

        e.Cancel = true;
        ASPxGridViewReasons.CancelEdit();
        BindGridView();
    }

    protected void ASPxGridViewReasons_RowValidating(object sender, DevExpress.Web.Data.ASPxDataValidationEventArgs e)
    {
        // Both checks always run, so a row missing both fields gets two column errors, and
        // RowError holds both sentences appended in order, each naming its column caption.
        if (e.NewValues["IdReasons"] == null)
        {
            e.Errors[ASPxGridViewReasons.Columns["IdReasons"]] = "Campo obrigatório";
            e.RowError += "O campo '" + ASPxGridViewReasons.Columns["IdReasons"].Caption + "' é obrigatório. ";

        }

        if (e.NewValues["NumberMinutes"] == null)
        {
            e.Errors[ASPxGridViewReasons.Columns["NumberMinutes"]] = "Campo obrigatório";
            e.RowError += "O campo '" + ASPxGridViewReasons.Columns["NumberMinutes"].Caption + "' é obrigatório. ";

        }

    }

    protected void ASPxButtonReasonsDelete_Click(object sender, EventArgs e)
    {
        try
        {
            var listSelectedID = ASPxGridViewReasons.GetSelectedFieldValues("Id");

            if (listSelectedID.Count == 0)
            {
                ShowAlertBox(Resx.YouHaveToChooseALineToDelete, "Warning");
            }
            else
            {
                foreach (var item in listSelectedID)
                {
                    var id = item.ToString();

                    // Each selected key goes through its text into Guid.Parse, so any value whose
                    // text is a Guid is accepted.
                    Guid idToDelete = Guid.Parse(id);
                    // Ids not found in the list are skipped silently, and the success alert after
                    // the loop appears regardless of how many rows were actually deleted.
                    HourPackageReasonConfigurationDto holiday = HourPackageReasonConfigurationList.FirstOrDefault(x => x.Id == idToDelete);
                    if (holiday != null)
                    {
                        TimeTrackLogic.Logic.Database.DeleteHourPackageReasonConfigurationDto(idToDelete);
                        HourPackageReasonConfigurationList.Remove(holiday);
                    }
                }

                ShowAlertBox(Resx.SuccessfullyDeleted, "Success");
                BindGridView();
            }
        }
        catch (Exception ex)
        {
            // An exception partway through leaves the earlier deletions in place and skips both
            // the alert and the rebind.
            Shared.Log.Error("Error delete Training! ", ex);
        }
    }
  

    #endregion

    /// <summary>
    /// The three split fields exclude one another by value: setting this one to 60, for example,
    /// sets FirstToPackageHours and HoursPackagePercent to 0. Setting any of them to 0 leaves the
    /// others unchanged, so all three can be zero at once.
    /// </summary>
    protected void ASPxSpinEditHourPackageFirstToExtraHours_ValueChanged(object sender, EventArgs e)
    {
        // Convert.ToInt32 turns a null Value into 0, so clearing this field does not reset the
        // other two.
        if (Convert.ToInt32(ASPxSpinEditHourPackageFirstToExtraHours.Value) > 0)
        {
            ASPxSpinEditHourPackageFirstToPackageHours.Value = 0;
            ASPxSpinEditHoursPackagePercent.Value = 0;
        }
    }

    /// <summary>
    /// This handler tests its own percent value and zeroes the other two split fields.
    /// </summary>
    protected void ASPxSpinEditHoursPackagePercent_ValueChanged(object sender, EventArgs e)
    {
        if (Convert.ToInt32( ASPxSpinEditHoursPackagePercent.Value) > 0)
        {
            ASPxSpinEditHourPackageFirstToExtraHours.Value = 0;
            ASPxSpinEditHourPackageFirstToPackageHours.Value = 0;
        }
    }

    /// <summary>
    /// This handler tests its own package-hours value and zeroes the other two split fields.
    /// </summary>
    protected void ASPxSpinEditHourPackageFirstToPackageHours_ValueChanged(object sender, EventArgs e)
    {
        // As with the other two handlers, a value that converts to 0 falls through and changes
        // nothing.
        if (Convert.ToInt32(ASPxSpinEditHourPackageFirstToPackageHours.Value) > 0)
        {
            ASPxSpinEditHourPackageFirstToExtraHours.Value = 0;
            ASPxSpinEditHoursPackagePercent.Value = 0;
        }
    }
}
