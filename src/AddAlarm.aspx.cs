/*
 * Builds the form that creates or edits one alarm. The idAlarm query value decides the mode, with
 * "-1" meaning a new alarm. On the first request the page checks the create or update right, fills
 * the device list and the seven-day list, and sets the time and date to now. When editing, it then
 * overwrites the form from the stored row. Saving checks the same rights again, joins the selected
 * days and devices into delimited strings and passes every field to AddOrUpdateAlarm, whose "-1"
 * result counts as failure.
 */
using time.track.logic;
using time.track.logic.Resources.Localization;
using static time.track.utils.Shared;
using DevExpress.Web;
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class AddAlarm : BasePageExtended
{
    /// <summary>
    /// Holds the alarm id as text. It stays "-1" for a new alarm and is read again from the query
    /// string on every request, postbacks included, so the save handler sees the same mode as the
    /// first load.
    /// </summary>
    public string idAlarm = "-1";
    public string infoTemplates = "";
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // When ValidateUserAccess returns false the load stops here, before the query value is
            // read.
            if (!ValidateUserAccess())
            {
                return;
            }

            try
            {
                if (Request.QueryString["idAlarm"] != null)
                {
                    idAlarm = Request.QueryString["idAlarm"];
                }
            }
            catch (Exception exception)
            {
                Shared.Log.Error("Error getting idAlarm to add data to form: ", exception);
                // If the read fails, the page falls back to new-alarm mode.
                idAlarm = "-1";
            }

            // Runs on every request, postbacks included, so the labels and buttons get their
            // localized text each time.
            loadLanguageResources();

            if (!IsCallback && !IsPostBack)
            {
                AddViewPageAudit("Buzzer");

                // The right needed depends on the mode: create when idAlarm is "-1", update
                // otherwise. Without it the alert carries the user's HomeUrl and the rest of the
                // setup is skipped.
                if ((!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalConfigurationsBuzzerCreate) && idAlarm == "-1")
                    || (!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalConfigurationsBuzzerUpdate) && idAlarm != "-1"))
                {
                    ShowAlertBox(Resx.YouAreNotAllowedToAccessThisPage, "Warning", TimeTrackLogic.Logic.EmployeeDetails.HomeUrl);
                    return;
                }

                // The device list sits inside the drop-down editor, so it is reached with
                // FindControl. It is bound only on the first load and keyed by IdDevices.
                ASPxListBox listbox = (ASPxListBox)ASPxDropDownEdit1.FindControl("listBox");
                listbox.Items.Clear();
                listbox.DataSource = TimeTrackLogic.Logic.EmployeeDetails.DeviceEnabledWithoutSystemList;
                listbox.ValueField = "IdDevices";
                listbox.TextField = "name";
                listbox.DataBind();

                // A new alarm starts at the current time and date; BindDetails replaces these when
                // editing.
                ASPxTimeEditTime.DateTime = DateTime.Now;
                ASPxDateEditDate.Date = DateTime.Now;

                // This must run before BindDetails, which selects day items by index 0 to 6 and so
                // needs the seven items to exist.
                GetDaysToRepeat();

                if (idAlarm != "-1")
                {
                    BindDetails(idAlarm);
                }
            }
        }
        catch (Exception exception)
        {
            Shared.Log.Error("", exception);
        }
    }
    /// <summary>
    /// Fills the day list with ids 1 (Sunday) to 7 (Saturday), selects all seven and shows every
    /// name in the drop-down text. It does nothing once the list holds seven items, so later calls
    /// from the repeat checkbox keep the current selection.
    /// </summary>
    private void GetDaysToRepeat()
    {
        try
        {
            ASPxListBox listbox = (ASPxListBox)ASPxDropDownEditDaysToRepeat.FindControl("listBoxDaysToRepeat");
            if (listbox != null && listbox.Items.Count < 7)
            {
                listbox.Items.Clear();

                DataTable table = new DataTable();
                table.Columns.Add("id", typeof(string));
                table.Columns.Add("name", typeof(string));

                table.Rows.Add(1, Resx.Sunday);
                table.Rows.Add(2, Resx.Monday);
                table.Rows.Add(3, Resx.Tuesday);
                table.Rows.Add(4, Resx.Wednesday);
                table.Rows.Add(5, Resx.Thursday);
                table.Rows.Add(6, Resx.Friday);
                table.Rows.Add(7, Resx.Saturday);


                listbox.DataSource = table;
                listbox.ValueField = "id";
                listbox.TextField = "name";
                listbox.DataBind();

                listbox.SelectAll();

                // The names are separated by "; " and end with ";". BindDetails writes a partial
                // selection in the same style.
                ASPxDropDownEditDaysToRepeat.Text = Resx.Sunday + "; " + Resx.Monday + "; " + Resx.Tuesday + "; " + Resx.Wednesday + "; " + Resx.Thursday + "; " + Resx.Friday + "; " + Resx.Saturday + ";";
            }
        }
        catch (Exception exception)
        {
            Shared.Log.Error("", exception);
        }
    }
    /// <summary>
    /// Loads one alarm row and copies its fields into the form. A null or empty result leaves the
    /// defaults set in Page_Load.
    /// </summary>
    private void BindDetails(string idAlarm)
    {
        DataTable dtBuzzer = dtAlarm = TimeTrackLogic.Logic.DbMethods.getAlarmByID(idAlarm);

        if (dtBuzzer != null && dtBuzzer.Rows.Count > 0)
        {
            ASPxTextBoxName.Text = dtBuzzer.Rows[0]["name"].ToString();

            // The row holds only a time of day, so it is joined to today's date to get a value
            // Convert.ToDateTime can parse. For example, a stored 08:30 becomes today's date
            // followed by " 08:30", and the editor shows 08:30.
            string timeAlarm = DateTime.Now.ToString("yyyy-MM-dd") + " " + dtBuzzer.Rows[0]["time"]?.ToString();

            ASPxTimeEditTime.Value = Convert.ToDateTime(timeAlarm);
            ASPxDateEditDate.Date = Convert.ToDateTime(dtBuzzer.Rows[0]["date"]);
            ASPxCheckBoxEnable.Checked = Convert.ToBoolean(dtBuzzer.Rows[0]["active"]);
            ASPxCheckBoxRepeat.Checked = Convert.ToBoolean(dtBuzzer.Rows[0]["repeat"]);
            ASPxSpinEditSecondsToPlay.Value = Convert.ToInt32(dtBuzzer.Rows[0]["secondsToPlay"]);
            ASPxSpinEditRelay.Value = Convert.ToInt32(dtBuzzer.Rows[0]["relay"]);
            ASPxCheckBoxAllDevices.Checked = Convert.ToBoolean(dtBuzzer.Rows[0]["allDevices"]);
            // A repeating alarm uses the day list and ignores the date, so only one of the two
            // editors is enabled.
            ASPxDropDownEditDaysToRepeat.Enabled = ASPxCheckBoxRepeat.Checked;
            ASPxDateEditDate.Enabled = !ASPxCheckBoxRepeat.Checked;

            // Days are stored as the digits 1 to 7, the same ids the save handler joins, and each
            // digit found selects its item. For example, "2;4;6;" selects items at indexes 1, 3
            // and 5 and shows the Monday, Wednesday and Friday names, each followed by "; ".
            string daysToRepeat = dtBuzzer.Rows[0]["daysToRepeat"].ToString();
            ASPxListBox list = (ASPxListBox)ASPxDropDownEditDaysToRepeat.FindControl("listBoxDaysToRepeat");
            string daystoRepeatStr = string.Empty;

            if (list != null)
            {
                if (daysToRepeat.Contains("1"))
                {
                    list.Items[0].Selected = true;
                    daystoRepeatStr += Resx.Sunday + "; ";
                }
                else
                {
                    list.Items[0].Selected = false;
                }

                if (daysToRepeat.Contains("2"))
                {
                    list.Items[1].Selected = true;
                    daystoRepeatStr += Resx.Monday + "; ";
                }
                else
                {
                    list.Items[1].Selected = false;
                }

                if (daysToRepeat.Contains("3"))
                {
                    list.Items[2].Selected = true;
                    daystoRepeatStr += Resx.Tuesday + "; ";
                }
                else
                {
                    list.Items[2].Selected = false;
                }

                if (daysToRepeat.Contains("4"))
                {
                    list.Items[3].Selected = true;
                    daystoRepeatStr += Resx.Wednesday + "; ";
                }
                else
                {
                    list.Items[3].Selected = false;
                }

                if (daysToRepeat.Contains("5"))
                {
                    list.Items[4].Selected = true;
                    daystoRepeatStr += Resx.Thursday + "; ";
                }
                else
                {
                    list.Items[4].Selected = false;
                }

                if (daysToRepeat.Contains("6"))
                {
                    list.Items[5].Selected = true;
                    daystoRepeatStr += Resx.Friday + "; ";
                }
                else
                {
                    list.Items[5].Selected = false;
                }

                if (daysToRepeat.Contains("7"))
                {
                    list.Items[6].Selected = true;
                    daystoRepeatStr += Resx.Saturday + "; ";
                }
                else
                {
                    list.Items[6].Selected = false;
                }
            }


            ASPxDropDownEditDaysToRepeat.Text = daystoRepeatStr;

            // Each device item whose value occurs in the stored id string is selected, and its
            // name is added to the drop-down text.
            string devicesIds = dtBuzzer.Rows[0]["devicesIds"].ToString();
            ASPxListBox ltsDevices = (ASPxListBox)ASPxDropDownEdit1.FindControl("listBox");
            string devicesNames = string.Empty;

            if (ltsDevices != null)
            {
                foreach (ListEditItem item in ltsDevices.Items)
                {
                    if (devicesIds.Contains(item.Value.ToString()))
                    {
                        item.Selected = true;
                        devicesNames += item.Text + "; ";
                    }
                    else
                    {
                        item.Selected = false;
                    }
                }
            }

            ASPxDropDownEdit1.Text = devicesNames;
        }
    }
    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resx.Settings, Resx.Buzzer);
        SetActiveMenuItems("ParentSettings", "Buzzer");
        PageHeaderLabel.Text = Resx.Buzzer;

        ASPxLabelName.Text = "*" + Resx.Name + ":";
        ASPxCheckBoxEnable.Text = Resx.ActiveF;
        ASPxLabelTime.Text = Resx.Hour;
        ASPxLabel6.Text = Resx.Date;
        ASPxCheckBoxRepeat.Text = Resx.Repeat;
        ASPxLabelDaysToRepeat.Text = Resx.DaysToRepeat;
        ASPxLabelRelay.Text = Resx.Relay;
        ASPxLabelDevices.Text = Resx.Devices;
        ASPxLabelSecondsToPlay.Text = Resx.RingingTimeS;
        ButtonSave.Text = Resx.Save;
        ButtonBack.Text = Resx.Return;
    }
    /// <summary>
    /// Page_Load has already set idAlarm from the query string, so the rights check below uses the
    /// same mode as the first load.
    /// </summary>
    protected void ButtonAdd_Click(object sender, EventArgs e)
    {
        if ((!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalConfigurationsBuzzerCreate) && idAlarm == "-1")
            || (!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalConfigurationsBuzzerUpdate) && idAlarm != "-1"))
        {
            ShowAlertBox(Resx.YouAreNotAllowedToAccessThisPage, "Warning", TimeTrackLogic.Logic.EmployeeDetails.HomeUrl);
            return;
        }

        // Only an empty name is rejected; a name made of spaces passes.
        if (ASPxTextBoxName.Text.CompareTo(string.Empty) == 0)
        {
            ShowAlertBox(Resx.PleaseFillOutTheFieldOfAssignmentName);
            return;
        }

        // Selected day ids are joined with ";" after each one, so Monday and Friday give "2;6;".
        // With nothing selected the string stays empty.
        string daysChecked = string.Empty;
        ASPxListBox list = (ASPxListBox)ASPxDropDownEditDaysToRepeat.FindControl("listBoxDaysToRepeat");

        if (list != null)
        {
            foreach (ListEditItem item in list.SelectedItems)
            {
                daysChecked += item.Value.ToString() + ";";
            }
        }

        // Device ids are joined with ";" before each one, so devices a and b give ";a;b", the
        // opposite placement to the day string.
        string devices = "";
        ASPxListBox ltsDevices = (ASPxListBox)ASPxDropDownEdit1.FindControl("listBox");

        foreach (ListEditItem item in ltsDevices.SelectedItems)
        {
            devices += ";" + item.Value.ToString();
        }

        // Active and repeat are sent as 1 or 0, the time as the editor's text and the date as a
        // DateTime. The all-devices flag goes as a bool beside the device string. Any result other
        // than "-1" counts as success.
        if (TimeTrackLogic.Logic.DbMethods.AddOrUpdateAlarm(idAlarm, ASPxTextBoxName.Text, ASPxTimeEditTime.Text, ASPxDateEditDate.Date, ASPxCheckBoxEnable.Checked ? 1 : 0, ASPxCheckBoxRepeat.Checked ? 1 : 0, daysChecked, Convert.ToInt32(ASPxSpinEditSecondsToPlay.Value), ASPxCheckBoxAllDevices.Checked, devices, Convert.ToInt32(ASPxSpinEditRelay.Value)) != "-1")
        {
            // On success the alert targets ListAlarm.aspx. On failure no target is given and the
            // entered values stay on the form.
            if (idAlarm != "-1")
            {
                ShowAlertBox(Resx.BuzzerUpdateSuccessfully, "Success", "ListAlarm.aspx");
            }
            else
            {
                ShowAlertBox(Resx.BuzzerAddedSuccessfully, "Success", "ListAlarm.aspx");
            }
        }
        else
        {
            if (idAlarm != "-1")
            {
                ShowAlertBox(Resx.ErrorUpdateBuzzer, "Error");
            }
            else
            {
                ShowAlertBox(Resx.ErrorAddBuzzer, "Error");
            }
        }
    }
    protected void ButtonBack_Click(object sender, EventArgs e)
    {
        Page.Response.Redirect("~/Configurations/ListAlarm.aspx");
    }
    /// <summary>
    /// Toggling repeat swaps which of the date and day editors is enabled, then fills the day list
    /// if it does not yet hold seven items.
    /// </summary>
    protected void ASPxCheckBoxRepeat_CheckedChanged(object sender, EventArgs e)
    {
        try
        {
            ASPxDropDownEditDaysToRepeat.Enabled = ASPxCheckBoxRepeat.Checked;
            ASPxDateEditDate.Enabled = !ASPxCheckBoxRepeat.Checked;

            GetDaysToRepeat();
        }
        catch (Exception exception)
        {
            Shared.Log.Error("", exception);
        }
    }

    protected void listBoxDaysToRepeat_SelectedIndexChanged(object sender, EventArgs e)
    {

    }
}
