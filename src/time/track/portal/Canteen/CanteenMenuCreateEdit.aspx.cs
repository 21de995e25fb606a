/*
 * Creates or edits one canteen menu. Page_Load reads the optional id from the query string, which
 * picks the mode: "-1" creates, any other value edits. On the first request it fills the weekday
 * combo box and default times, and in edit mode BindDetails copies the stored row into the
 * controls. On postback, ButtonAdd_Click validates the inputs and calls AddCanteenMenu or
 * EditCanteenMenu, depending on the same id. Any result of zero or more counts as success.
 */
using DevExpress.Web;
using System;
using System.Data;

namespace time.track.portal.Canteen
{
    public partial class CanteenMenuCreateEdit : BasePageExtended
    {
        /// <summary>
        /// Holds "-1" for a new menu, otherwise the key of the menu being edited. Each request
        /// builds a fresh page instance, so this value is reread from the query string in
        /// Page_Load. Page_Load runs before the save click handler, so a postback still knows which
        /// menu it is saving.
        /// </summary>
        public string id = "-1";

        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                //Validate access to the current Page;
                if (!ValidateUserAccess())
                    return;

                try
                {
                    // With no id parameter the field keeps "-1", so the page opens in create mode.
                    if (Request.QueryString["id"] != null)
                    {
                        id = Request.QueryString["id"].ToString();
                    }
                }
                catch (Exception ex)
                {
                    utils.Shared.Log.Error("Error getting id to add data to form: ", ex);
                    // If the id cannot be read, the page falls back to create mode instead of
                    // failing.
                    id = "-1";
                }

                loadLanguageResources();

                // Controls are filled only on the first GET. Refilling them on a postback would
                // overwrite the values the user just entered before the save handler reads them.
                if (!IsCallback && !IsPostBack)
                {
                    AddViewPageAudit("Menu");

                    // Weekday numbers run from 1 = Sunday to 7 = Saturday.
                    // CanteenMenuList.LoadInitData maps the stored value back to a name with the
                    // same numbering, so both lists must change together.
                    DataTable dayOfWeek = new DataTable();
                    dayOfWeek.Columns.Add("id", typeof(int));
                    dayOfWeek.Columns.Add("name", typeof(string));

                    dayOfWeek.Rows.Add(1, time.track.logic.Resources.Localization.Resx.Sunday);
                    dayOfWeek.Rows.Add(2, time.track.logic.Resources.Localization.Resx.Monday);
                    dayOfWeek.Rows.Add(3, time.track.logic.Resources.Localization.Resx.Tuesday);
                    dayOfWeek.Rows.Add(4, time.track.logic.Resources.Localization.Resx.Wednesday);
                    dayOfWeek.Rows.Add(5, time.track.logic.Resources.Localization.Resx.Thursday);
                    dayOfWeek.Rows.Add(6, time.track.logic.Resources.Localization.Resx.Friday);
                    dayOfWeek.Rows.Add(7, time.track.logic.Resources.Localization.Resx.Saturday);

                    ASPxComboBoxDayOfWeekUntilAllowReservation.ValueField = "id";
                    ASPxComboBoxDayOfWeekUntilAllowReservation.TextField = "name";
                    ASPxComboBoxDayOfWeekUntilAllowReservation.DataSource = dayOfWeek;
                    ASPxComboBoxDayOfWeekUntilAllowReservation.DataBind();

                    // Both time editors start at midnight today. BindDetails overwrites them when
                    // an existing menu is being edited.
                    ASPxTimeEditStartTime.DateTime = DateTime.Now.Date;
                    ASPxTimeEditEndTime.DateTime = DateTime.Now.Date;

                    if (id != "-1")
                    {
                        BindDetails(id);
                    }
                }


            }
            catch (Exception ex)
            {
                utils.Shared.Log.Error(ex.Message, ex);
            }
        }
        /// <summary>
        /// Loads the menu row for id and copies its columns into the form. If no row comes back,
        /// the controls keep their defaults. Only the first row is used.
        /// </summary>
        private void BindDetails(string id)
        {
            dtCanteenMenuCreateEdit = TimeTrackLogic.Logic.DbMethods.GetCanteenMenu(id);
            if (dtCanteenMenuCreateEdit != null && dtCanteenMenuCreateEdit.Rows.Count > 0)
            {
                string strPT = time.track.logic.Shared.Rm_GetString("Nationality", "PT") + " " + dtCanteenMenuCreateEdit.Rows[0]["name"].ToString();
                string strEN = time.track.logic.Shared.Rm_GetString("Nationality", "EN") + " " + dtCanteenMenuCreateEdit.Rows[0]["name"].ToString();
                string strFR = time.track.logic.Shared.Rm_GetString("Nationality", "FR") + " " + dtCanteenMenuCreateEdit.Rows[0]["name"].ToString();
                string strES = time.track.logic.Shared.Rm_GetString("Nationality", "ES") + " " + dtCanteenMenuCreateEdit.Rows[0]["name"].ToString();
                // Writes an audit entry before binding. It carries the menu name, prefixed with
                // the localized "Nationality" text for each of PT, EN, FR and ES, together with
                // the current user's id.
                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b856", strPT, strEN, strFR, strES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

                ASPxTextBoxName.Text = dtCanteenMenuCreateEdit.Rows[0]["name"].ToString();
                ASPxCheckonlyOnePlateType.Checked = Convert.ToBoolean(dtCanteenMenuCreateEdit.Rows[0]["onlyOnePlateType"]);
                ASPxCheckBoxallowSelectIndividualPlates.Checked = Convert.ToBoolean(dtCanteenMenuCreateEdit.Rows[0]["allowSelectIndividualPlates"]);
                ASPxTimeEditStartTime.DateTime = Convert.ToDateTime(dtCanteenMenuCreateEdit.Rows[0]["startTime"]);
                ASPxTimeEditEndTime.DateTime = Convert.ToDateTime(dtCanteenMenuCreateEdit.Rows[0]["endTime"]);
                ASPxCheckBoxReservationsNeedToBeInWeekBefore.Checked = Convert.ToBoolean(dtCanteenMenuCreateEdit.Rows[0]["reservationsNeedToBeInWeekBefore"]);
                ASPxSpinEditMinNumberDaysToMakeReservation.Value = Convert.ToInt32(dtCanteenMenuCreateEdit.Rows[0]["minNumberDaysToMakeReservation"]);

                ASPxSpinEditMinNumberOfDaysToCancel.Value = Convert.ToInt32(dtCanteenMenuCreateEdit.Rows[0]["minNumberOfDaysToCancel"]);
                // The stored weekday number is selected as text, for example 3 selects the Tuesday
                // item.
                ASPxComboBoxDayOfWeekUntilAllowReservation.Value = dtCanteenMenuCreateEdit.Rows[0]["dayOfWeekUntilAllowReservation"].ToString();

            }
        }
        private void loadLanguageResources()
        {
            UpdateBreadcrumbText(time.track.logic.Resources.Localization.Resx.Canteen, "Menu");
            SetActiveMenuItems("ParentCanteen", "CanteenMenu");
            PageHeaderLabel.Text = "Menu";
            ASPxLabelName.Text = "*" + time.track.logic.Resources.Localization.Resx.Name + ":";
            ButtonSave.Text = time.track.logic.Resources.Localization.Resx.Save;
            ButtonBack.Text = time.track.logic.Resources.Localization.Resx.Return;

        }

        protected void ButtonAdd_Click(object sender, EventArgs e)
        {
            // The name is the only required text field, and an empty name stops the save before
            // any database call.
            if (ASPxTextBoxName.Text.CompareTo(string.Empty) == 0)
            {
                ShowAlertBox(time.track.logic.Resources.Localization.Resx.PleaseFillOutTheFieldOfAssignmentName, "Warning", "");
                return;
            }
            // This default of 1 (Sunday) is saved when no weekday is selected. That is allowed
            // only while the "reservations need to be in week before" box is unchecked.
            int dayOfWeekUntilAllowReservation = 1;
            // When the week-before rule is on, a weekday is mandatory, so the handler warns and
            // returns without saving.
            if (ASPxCheckBoxReservationsNeedToBeInWeekBefore.Checked == true && (ASPxComboBoxDayOfWeekUntilAllowReservation.SelectedItem == null))
            {
                ShowAlertBox("Tem de escolher um dia da semana!", "Warning", "");
                return;
            }
            if (ASPxComboBoxDayOfWeekUntilAllowReservation.SelectedItem != null)
            {
                dayOfWeekUntilAllowReservation = Convert.ToInt32(ASPxComboBoxDayOfWeekUntilAllowReservation.SelectedItem.Value);
            }

            // The same id read in Page_Load decides between an insert and an update.
            if (id == "-1")
            {

                if (TimeTrackLogic.Logic.DbMethods.AddCanteenMenu(ASPxTextBoxName.Text, ASPxCheckonlyOnePlateType.Checked, ASPxCheckBoxallowSelectIndividualPlates.Checked, ASPxTimeEditStartTime.DateTime, ASPxTimeEditEndTime.DateTime, ASPxCheckBoxReservationsNeedToBeInWeekBefore.Checked, dayOfWeekUntilAllowReservation, Convert.ToInt32(ASPxSpinEditMinNumberDaysToMakeReservation.Value), Convert.ToInt32(ASPxSpinEditMinNumberOfDaysToCancel.Value)) >= 0)
                {
                    ShowAlertBox("Menu adicionado com sucesso!", "Success", "");
                    // After an add succeeds, only the name is cleared. The other settings stay on
                    // the form, so another menu with similar settings can be entered next.
                    ASPxTextBoxName.Text = "";
                }
                else
                {
                    ShowAlertBox("Erro ao adicionar Menu!", "Error", "");
                }
            }
            else
            {
                if (TimeTrackLogic.Logic.DbMethods.EditCanteenMenu(id, ASPxTextBoxName.Text, ASPxCheckonlyOnePlateType.Checked, ASPxCheckBoxallowSelectIndividualPlates.Checked, ASPxTimeEditStartTime.DateTime, ASPxTimeEditEndTime.DateTime, ASPxCheckBoxReservationsNeedToBeInWeekBefore.Checked, dayOfWeekUntilAllowReservation, Convert.ToInt32(ASPxSpinEditMinNumberDaysToMakeReservation.Value), Convert.ToInt32(ASPxSpinEditMinNumberOfDaysToCancel.Value)) >= 0)
                {
                    // A successful edit passes the list page as the alert's target URL. A
                    // successful add passes no URL.
                    ShowAlertBox("Menu editado com sucesso!", "Success", "CanteenMenuList.aspx");
                }
                else
                {
                    ShowAlertBox("Erro ao editar Menu!", "Error", "");
                }
            }
        }

        protected void ButtonBack_Click(object sender, EventArgs e)
        {
            Page.Response.Redirect("~/Canteen/CanteenMenuList.aspx");
        }
    }
}
