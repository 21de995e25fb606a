/*
 * Lists the commands queued for devices and lets the user delete the selected ones that are still
 * pending. Page_Load checks access and localizes the texts. On the first request it sets both
 * dates to today and loads an initial command table into movs. On every request it binds the grid
 * to movs when movs is set. ButtonImport_Click checks the device selection and the date order,
 * builds a quoted device list and queries again. ASPxButtonDeleteSelected_Click deletes the
 * selected rows whose done flag is false, then calls SearchData, which repeats the same query
 * without those checks.
 */
using DevExpress.Web;
using System;
using System.Data;
using time.track.logic;
using time.track.logic.Resources.Localization;

/// <summary>
/// Summary description for EmployeesDeviceComms
/// </summary>
public partial class EmployeesDeviceComms : BasePageExtended
{
    /// <summary>
    /// These strings are filled on every request by loadLanguageResources, so they hold the current
    /// language's text; nothing in this class reads them after that.
    /// </summary>
    public string delete;
    public string yes;
    public string no;
    protected string questionDelete = "";

    protected System.Web.UI.UpdatePanel UpdatePanel1;
    protected ASPxImage PageHeaderImage;
    protected ASPxLabel PageHeaderLabel;
    protected ASPxButton ButtonImport;
    protected ASPxLabel ASPxLabel1;
    protected ASPxDropDownEdit ASPxDropDownEdit1;
    protected ASPxLabel ASPxLabel5;
    protected ASPxDateEdit ASPxDateEdit1;
    protected ASPxLabel ASPxLabel2;
    protected ASPxDateEdit ASPxDateEdit2;
    protected ASPxLabel ASPxLabel3;
    protected ASPxRadioButtonList ASPxRadioButtonList;
    protected ASPxGridView ASPxGridView1;
    protected GenericExport btnExport;
    protected ASPxButton ASPxButtonDeleteSelected;

    /// <summary>
    /// If the access check fails, the method returns before any localization or binding happens, so
    /// the grid stays unbound for that request.
    /// </summary>
    private void Page_Load(object sender, EventArgs e)
    {
        //page load
        if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalDevicesSync))
            return;
        // Localization runs outside the first-load branch, so the label and radio texts are set
        // again on postbacks and callbacks as well.
        loadLanguageResources();

        //on first load
        if (!IsCallback && !IsPostBack)
        {
            //add vieww audit
            AddViewPageAudit("Comms");

            // Both pickers start on today, so the initial query covers a single day.
            ASPxDateEdit1.Date = DateTime.Now;
            ASPxDateEdit2.Date = DateTime.Now;

            //load initial data
            loadInitialData();
        }

        // Binding on every request keeps the grid filled during postbacks and callbacks, such as
        // paging or row selection, because movs is its only data source.
        if (movs != null)
        {
            //Grid Config                   
            ASPxGridView1.KeyFieldName = "idCommandsDevices";
            ASPxGridView1.DataSource = movs;
            ASPxGridView1.DataBind();
        }
    }

    private void loadLanguageResources()
    {
        //menu label
        UpdateBreadcrumbText(Resx.Devices, Resx.Comms);

        //sidebar menus
        SetActiveMenuItems("ParentDevices", "Comms"); //['Parent_Menu','Child_Menu']

        //Translate Grid columns
        ConfigureGridResources(ASPxGridView1);

        //Page Header
        PageHeaderLabel.Text = Resx.Comms;

        ASPxLabel1.Text = Resx.Devices + ":";
        ASPxLabel5.Text = Resx.StartDate + ":";
        ASPxLabel2.Text = Resx.EndDate + ":";
        ASPxLabel3.Text = Resx.Filter + ":";
        //Button
        ButtonImport.Text = Resx.Consult;
        ASPxButtonDeleteSelected.Text = Resx.Delete;

        questionDelete = Resx.WantDeleteSelectedRecords;
        delete = Resx.DeleteQuestion;
        yes = Resx.Confirm;
        no = Resx.Cancel;

        //update names
        for (int i = 0; i < ASPxRadioButtonList.Items.Count; i++)
        {
            // Values are compared as strings and only "5", "4" and "7" get new text; any other
            // item keeps its text. The same Value is later converted to an int and passed to
            // GetCommands as the filter, so changing these values changes the query.
            if (ASPxRadioButtonList.Items[i].Value.Equals("5"))
                ASPxRadioButtonList.Items[i].Text = Resx.All;

            else if (ASPxRadioButtonList.Items[i].Value.Equals("4"))
                ASPxRadioButtonList.Items[i].Text = Resx.ComConcluded;

            else if (ASPxRadioButtonList.Items[i].Value.Equals("7"))
                ASPxRadioButtonList.Items[i].Text = Resx.ComNotConcluded;
        }

        ASPxLabel1.Text = Resx.Devices + ":";
    }

    /// <summary>
    /// Fills the device list and runs a first query that passes a fixed identifier string and an
    /// empty device list, so its result does not depend on which devices are ticked.
    /// </summary>
    private void loadInitialData()
    {
        //Fill Comboboxes -----------------
        var chkListBox = (ASPxListBox)ASPxDropDownEdit1.FindControl("listBox");
        chkListBox.Items.Clear();

        chkListBox.DataSource = TimeTrackLogic.Logic.EmployeeDetails.DeviceEnabledWithoutSystemList;
        chkListBox.ValueField = "IdDevices";
        chkListBox.TextField = "name";
        chkListBox.DataBind();

        var dataLayer = TimeTrackLogic.Logic.DbMethods;

        // Convert.ToInt32 returns 0 for a null object, so the filter is 0 when no radio item is
        // selected.
        var filter = Convert.ToInt32(ASPxRadioButtonList.Value);

        var timeStart = ASPxDateEdit1.Date.Date;
        // Widens the end date to its last second: for day D the range runs from D 00:00:00 to D
        // 23:59:59, so choosing the same start and end day covers that whole day.
        var timeEnd = ASPxDateEdit2.Date.Date.AddDays(1).AddSeconds(-1);
        movs = dataLayer.GetCommands(filter, timeStart, timeEnd, "1b427d1e-48e0-43b4-b960-30020af78eaa", "", false, "", "");
    }

    protected void ButtonImport_Click(object sender, EventArgs e)
    {
        // Emptying the existing table first means a validation failure below leaves movs with no
        // rows instead of the previous results.
        if (movs != null)
            movs.Rows.Clear();

        try
        {
            //validacoes base
            string devicesFilter = "";

            var chkListBox = (ASPxListBox)ASPxDropDownEdit1.FindControl("listBox");
            if (chkListBox.SelectedItems.Count == 0)
            {
                ShowAlertBox(Resx.YouMustSelectADevice, "Error", "");
                return;
            }

            // Compares the full DateTime values; equal days pass, because the end of the range is
            // extended to the end of its day further down.
            if (ASPxDateEdit1.Date > ASPxDateEdit2.Date)
            {
                ShowAlertBox(Resx.TheStartDateIsGreaterThanTheEndDate, "Error", "");
                return;
            }

            //get devices list
            foreach (DevExpress.Web.ListEditItem x in chkListBox.SelectedItems)
            {
                if (x.Selected)
                {
                    if (devicesFilter != "") devicesFilter += ", ";
                    // Each selected value is wrapped in single quotes and joined with ", ". For
                    // example, devices A and B give "'A', 'B'". This string is passed to
                    // GetCommands as its device filter argument.
                    devicesFilter += string.Format("'{0}'", x.Value.ToString());
                }
            }

            //get result
            var dataLayer = TimeTrackLogic.Logic.DbMethods;

            var filter = Convert.ToInt32(ASPxRadioButtonList.Value);

            var timeStart = ASPxDateEdit1.Date.Date;
            var timeEnd = ASPxDateEdit2.Date.Date.AddDays(1).AddSeconds(-1);
            movs = dataLayer.GetCommands(filter, timeStart, timeEnd, "", "", false, devicesFilter, "");

            //Grid Config                   
            ASPxGridView1.DataSource = movs;
            ASPxGridView1.DataBind();

            // An info box appears both when the query returns null and when it returns an empty
            // table.
            if (movs == null || movs.Rows.Count == 0)
                ShowAlertBox(Resx.NoData, "Info", "");
        }
        catch (Exception ex)
        {
            // Exceptions are only logged, so the user gets no alert when the query fails.
            time.track.utils.Shared.Log.Error("Error doSomething in ReEmployeesListAllMovs: " + ex.Message, ex);
        }
    }

    protected void ASPxButtonDeleteSelected_Click(object sender, EventArgs e)
    {
        try
        {
            // A null movs means no command table has been loaded, so there are no rows whose done
            // flag could be checked.
            if (movs == null)
                return;

            // Returns the idCommandsDevices key of each row ticked in the grid.
            var ltIDs = ASPxGridView1.GetSelectedFieldValues("idCommandsDevices");

            if (ltIDs.Count == 0)
            {
                ShowAlertBox(Resx.YouMustChooseTheLineToDelete, "Warning", "");
                return;
            }

            foreach (var id in ltIDs)
            {
                // Finds the row in movs so its done flag can be read. An id that is missing from
                // movs gives an empty array and is skipped.
                DataRow[] dr = movs.Select(string.Format("idCommandsDevices = '{0}' ", id.ToString()));

                //check is done
                if (dr != null && dr.Length > 0 && !Convert.ToBoolean(dr[0]["done"]))
                {
                    // Passes the command id, the value 1, a message containing the current user's
                    // username, and an empty string.
                    TimeTrackLogic.Logic.DbMethods.DeleteCommand(id.ToString(), 1, string.Format("Registo eliminado pelo utilizador {0}", TimeTrackLogic.Logic.EmployeeDetails.User.Username), "");
                }
            }

            //atualizar dados
            SearchData();
        }
        catch (Exception ex)
        {
            time.track.utils.Shared.Log.Error("", ex);
        }
    }

    /// <summary>
    /// Works like ButtonImport_Click without the selection and date checks and without the no-data
    /// alert. With no devices ticked, devicesFilter stays empty.
    /// </summary>
    private void SearchData()
    {
        if (movs != null)
            movs.Rows.Clear();

        try
        {
            //validacoes base
            string devicesFilter = "";

            var chkListBox = (ASPxListBox)ASPxDropDownEdit1.FindControl("listBox");
            foreach (DevExpress.Web.ListEditItem x in chkListBox.SelectedItems)
            {
                if (x.Selected)
                {
                    if (devicesFilter != "") devicesFilter += ", ";
                    devicesFilter += string.Format("'{0}'", x.Value.ToString());
                }
            }

            //get result
            var dataLayer = TimeTrackLogic.Logic.DbMethods;

            var filter = Convert.ToInt32(ASPxRadioButtonList.Value);

            var timeStart = ASPxDateEdit1.Date.Date;
            var timeEnd = ASPxDateEdit2.Date.Date.AddDays(1).AddSeconds(-1);
            movs = dataLayer.GetCommands(filter, timeStart, timeEnd, "", "", false, devicesFilter, "");

            //Grid Config                   
            ASPxGridView1.DataSource = movs;
            ASPxGridView1.DataBind();
        }
        catch (Exception ex)
        {
            time.track.utils.Shared.Log.Error("Error doSomething in ReEmployeesListAllMovs: " + ex.Message, ex);
        }
    }
}
