/*
 * Sets up automatic clockings for the employees whose ids are in the session list idsValues. Every
 * load sets the captions. The first display also sets the dates and the four movement types.
 * Saving validates the period, type and week days, then adds one record per employee and reports
 * whether every add succeeded.
 */
using System;
using System.Linq;
using time.track.logic;
using time.track.logic.Dtos;
using Localization = time.track.logic.Resources.Localization.Resx;

namespace time.track_portal.EmployeesDataAssignment
{
    public partial class PanelAutomaticInOut : BasePageExtended
    {
        /// <summary>
        /// Gives the selected employees an automatic clocking. A first load records a view audit,
        /// defaults both dates to today and fills the movement type combo.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!ValidateUserAccess())
                return;

            // Captions are set on every request, postbacks included, not only on the first.
            loadLanguageResources();

            if (!this.IsCallback && !this.IsPostBack)
            {
                AddViewPageAudit("AutomaticInsAndOuts");
                // Only the date part is used later, so the time of day carried by DateTime.Now has
                // no effect.
                ASPxDateEdit1.Date = DateTime.Now;
                ASPxDateEdit2.Date = DateTime.Now;
                // Each item's value is an Oids Guid, which ButtonSave_Click casts back from
                // SelectedItem.Value.
                ASPxComboBoxType.Items.Add(Localization.EntryWork, Oids.idMovimentsTypeEntryWork);
                ASPxComboBoxType.Items.Add(Localization.ExitToPause, Oids.idMovimentsTypeExitForBreak);
                ASPxComboBoxType.Items.Add(Localization.EntryBreak, Oids.idMovimentsTypeEntryAfterBreak);
                ASPxComboBoxType.Items.Add(Localization.ExitWork, Oids.idMovimentsTypeExitWork);
            }
        }

        private void loadLanguageResources()
        {
            ASPxLabel1.Text = Localization.StartDate + ":";
            ASPxLabel2.Text = Localization.EndDate + ":";
            ASPxLabel3.Text = Localization.Time + ":";
            ASPxLabel4.Text = Localization.MovementType + ":";
            ASPxLabel5.Text = Localization.DaysToRepeat + ":";
            // Items are addressed by position, so the markup must list seven items with Sunday
            // first.
            ASPxCheckBoxListDays.Items[0].Text = Localization.Sunday;
            ASPxCheckBoxListDays.Items[1].Text = Localization.Monday;
            ASPxCheckBoxListDays.Items[2].Text = Localization.Tuesday;
            ASPxCheckBoxListDays.Items[3].Text = Localization.Wednesday;
            ASPxCheckBoxListDays.Items[4].Text = Localization.Thursday;
            ASPxCheckBoxListDays.Items[5].Text = Localization.Friday;
            ASPxCheckBoxListDays.Items[6].Text = Localization.Saturday;
            ButtonSave.Text = Localization.Confirm;
        }

        /// <summary>
        /// Adds one active automatic clocking to each selected employee: the movement type at the
        /// time on the ticked week days (1 Sunday … 7 Saturday, as CheckAutomaticInsOuts reads
        /// them) of the period, run from its first day on.
        /// </summary>
        protected void ButtonSave_Click(object sender, EventArgs e)
        {
            // .Date drops the time, so comparisons and stored dates are whole days.
            DateTime startDate = ASPxDateEdit1.Date.Date;
            DateTime endDate = ASPxDateEdit2.Date.Date;

            // Equal dates pass and give a one-day period.
            if (startDate > endDate)
            {
                ShowAlertBox(Localization.StartingDateMustBePriorToEndDate, AlertBoxTypes.Error, "");
                return;
            }
            // A missing type or no ticked day stops the save before any employee is touched.
            if (ASPxComboBoxType.SelectedItem == null || ASPxCheckBoxListDays.SelectedValues.Length == 0)
            {
                ShowAlertBox(Localization.YouMustCompleteAllTheData, AlertBoxTypes.Warning, "");
                return;
            }

            // Each result is ANDed into saved, so one failed add turns the whole report into an
            // error. The loop keeps going, and the records already added for other employees stay.
            // An empty idsValues adds nothing and still reports success, because saved starts
            // true.
            bool saved = true;
            foreach (string idEmployees in idsValues)
            {
                EmployeeAutomaticInOutDto automaticInOut = new EmployeeAutomaticInOutDto();
                automaticInOut.IdEmployee = Guid.Parse(idEmployees);
                automaticInOut.Active = true;
                automaticInOut.BeginDate = startDate;
                automaticInOut.EndDate = endDate;
                // LastRun is set to the day before BeginDate, so day N as BeginDate gives LastRun
                // day N−1 and the first day still counts as not yet run.
                automaticInOut.LastRun = startDate.AddDays(-1);
                // Only hours and minutes are kept, in 24-hour form; for example, 14:05:30 is
                // stored as "14:05".
                automaticInOut.Time = ASPxTimeEdit1.DateTime.ToString("HH:mm");
                automaticInOut.MovimentType = (Guid)ASPxComboBoxType.SelectedItem.Value;
                // Ticked values are joined with commas, so ticking Monday and Friday gives "2,6".
                automaticInOut.DaysToRepeat = string.Join(",", ASPxCheckBoxListDays.SelectedValues.Select(x => x.ToString()));
                saved &= TimeTrackLogic.Logic.Database.AddEmployeeAutomaticInOutDto(automaticInOut);
            }

            if (saved)
                ShowAlertBox(Localization.DataSavedSuccessfully, AlertBoxTypes.Info, "");
            else
                ShowAlertBox(Localization.ErrorSavingData, AlertBoxTypes.Error, "");
        }
    }
}
