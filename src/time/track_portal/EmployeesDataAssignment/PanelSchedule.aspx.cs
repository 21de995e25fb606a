using System;
using time.track.logic;
using Localization = time.track.logic.Resources.Localization.Resx;

namespace time.track_portal.EmployeesDataAssignment
{
    public partial class PanelSchedule : BasePageExtended
    {
        /// <summary>
        /// Gives the selected employees one daily plan for a period. A first load records a view
        /// audit, defaults both dates to today and fills the daily plan combo.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!ValidateUserAccess())
                return;

            loadLanguageResources();

            if (!this.IsCallback && !this.IsPostBack)
            {
                AddViewPageAudit("SchedulesPanel");
                ASPxDateEdit1.Date = DateTime.Now;
                ASPxDateEdit2.Date = DateTime.Now;
                ASPxComboBoxSchedule.DataSource = TimeTrackLogic.Logic.EmployeeDetails.ScheduleEnabledList;
                ASPxComboBoxSchedule.ValueField = "IdSchedules";
                ASPxComboBoxSchedule.TextField = "Name";
                ASPxComboBoxSchedule.DataBind();
            }
        }

        private void loadLanguageResources()
        {
            ASPxLabel1.Text = Localization.StartDate + ":";
            ASPxLabel2.Text = Localization.EndDate + ":";
            ASPxLabel3.Text = Localization.DailyPlan + ":";
            ButtonSave.Text = Localization.Confirm;
        }

        /// <summary>
        /// Gives each selected employee the daily plan on each day of the period, both dates
        /// included, as ChangeWorkPlane does for one day: the day's change is updated when there
        /// is one, else one is added, confirmed, from the plan in force that day.
        /// </summary>
        protected void ButtonSave_Click(object sender, EventArgs e)
        {
            DateTime startDate = ASPxDateEdit1.Date.Date;
            DateTime endDate = ASPxDateEdit2.Date.Date;

            if (startDate > endDate)
            {
                ShowAlertBox(Localization.StartingDateMustBePriorToEndDate, AlertBoxTypes.Error, "");
                return;
            }
            if (ASPxComboBoxSchedule.SelectedItem == null)
            {
                ShowAlertBox(Localization.YouMustCompleteAllTheData, AlertBoxTypes.Warning, "");
                return;
            }

            string newIdSchedule = ASPxComboBoxSchedule.SelectedItem.Value.ToString();
            bool saved = true;
            foreach (string idEmployees in idsValues)
            {
                for (DateTime day = startDate; day <= endDate; day = day.AddDays(1))
                {
                    string oldIdSchedule = TimeTrackLogic.Logic.Core.GetScheduleFromDate(Guid.Parse(idEmployees), day).IdSchedules.ToString();
                    var change = TimeTrackLogic.Logic.DbMethods.GetEmployeeScheduleChangeFromDate(idEmployees, day);
                    if (change != null && change.Rows.Count > 0)
                        saved &= TimeTrackLogic.Logic.DbMethods.UpdateSchedulesChanges(change.Rows[0]["idSchedulesChange"].ToString(), day, idEmployees, newIdSchedule, oldIdSchedule, string.Empty, 1) == 0;
                    else
                        saved &= TimeTrackLogic.Logic.DbMethods.addSchedulesChanges(day, idEmployees, newIdSchedule, oldIdSchedule, string.Empty, 1) != "-1";
                }
            }

            if (saved)
                ShowAlertBox(Localization.ChangeWasSuccessful, AlertBoxTypes.Info, "");
            else
                ShowAlertBox(Localization.ErrorMakeTheChange, AlertBoxTypes.Error, "");
        }
    }
}
