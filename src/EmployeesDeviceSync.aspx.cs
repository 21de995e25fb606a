/*
 * Queues device commands that either send employees to the selected devices or delete them from
 * those devices. On the first request Page_Load loads every employee into _dtAllEmployees and a
 * copy into _dtEmployees, which the grid binds to on every request. The consult button writes an
 * audit entry in four languages, and RefreshGridView then rebuilds _dtEmployees from
 * _dtAllEmployees, filtered by the selected departments and sorted by number. Grid row edits
 * change only the privilege column in _dtEmployees. ButtonSync_Click reads its rows from
 * _dtEmployees, so an edited privilege is the value written into the queued command.
 */
using DataLayer;
using DevExpress.Web;
using DevExpress.Web.Data;
using System;
using System.Data;
using System.Linq;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using time.track.utils;

/// <summary>
/// Summary description for EmployeesDeviceSync
/// </summary>
public partial class EmployeesDeviceSync : BasePageExtended
{
    protected System.Web.UI.UpdatePanel UpdatePanel1;
    protected ASPxImage PageHeaderImage;
    protected ASPxLabel PageHeaderLabel;
    protected ASPxButton Button1;
    protected ASPxButton ASPxButtonConsult;
    protected ASPxLabel ASPxLabel000;
    protected SelectionTree SelectionTree;
    protected ASPxLabel ASPxLabel1;
    protected ASPxDropDownEdit ASPxDropDownEdit1;
    protected ASPxCheckBox ASPxCheckBoxDelete;
    protected ASPxCheckBox ASPxCheckBoxSendPassword;
    protected ASPxCheckBox ASPxCheckBoxSendCard;
    protected ASPxCheckBox ASPxCheckBoxSendFingerPrint;
    protected ASPxCheckBox ASPxCheckBoxSendFace;
    protected ASPxCheckBox ASPxCheckBoxSendVisibleLight;
    protected ASPxCheckBox ASPxCheckBoxSendBioPhoto;
    protected ASPxCheckBox ASPxCheckBoxSendPalm;
    protected ASPxGridView ASPxGridView1;
    protected GenericExport btnExport;

    /// <summary>
    /// Returns localized labels for use outside this class. textFaceVisibleLight appends " v2" to
    /// the face text, and textBiophoto is a fixed string that is not localized.
    /// </summary>
    public string textPassword
    {
        get { return Resx.Password; }
    }

    public string textCard
    {
        get { return Resx.Card; }
    }

    public string textFP
    {
        get { return Resx.Fingerprint; }
    }

    public string textFace
    {
        get { return Resx.Face; }
    }

    public string textFaceVisibleLight
    {
        get { return Resx.Face + " v2"; }
    }

    public string textBiophoto
    {
        get { return "Biophoto"; }
    }

    public string textPalm
    {
        get { return Resx.Palm; }
    }

    private void Page_Load(object sender, EventArgs e)
    {
        //page load
        if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalDevicesSync))
            return;
        loadLanguageResources();

        //on first load
        if (!IsCallback && !IsPostBack)
        {
            //add vieww audit
            AddViewPageAudit("DeviceSynchronization");

            // Cleared before loading, so that it holds a null table while loadInitialData runs.
            _dtAllEmployees = null;

            //load initial data
            loadInitialData();

            _dtAllEmployees = TimeTrackLogic.Logic.DbMethods.GetEmployeesDetailAccess();
            // Copy gives _dtEmployees its own rows, so filtering and privilege edits on it leave
            // _dtAllEmployees as the full source for later refreshes.
            _dtEmployees = _dtAllEmployees.Copy();
        }

        //Grid Config                   
        ASPxGridView1.KeyFieldName = "idEmployees";
        // The grid is rebound on every request because _dtEmployees is its only data source.
        ASPxGridView1.DataSource = _dtEmployees;
        ASPxGridView1.DataBind();
    }

    private void loadLanguageResources()
    {
        //menu label
        UpdateBreadcrumbText(Resx.Devices, Resx.EmployeesOnDevices);

        //sidebar menus
        SetActiveMenuItems("ParentDevices", "EmployeesOnDevices"); //['Parent_Menu','Child_Menu']

        //Translate Grid columns
        ConfigureGridResources(ASPxGridView1);

        //Page Header
        PageHeaderLabel.Text = Resx.EmployeesOnDevices;

        ASPxLabel000.Text = Resx.Department + ":";

        //Button
        Button1.Text = Resx.Synchronize;

        ASPxLabel1.Text = Resx.Devices + ":";

        //CheckBox
        ASPxCheckBoxDelete.Text = Resx.Delete;
        ASPxCheckBoxSendPassword.Text = Resx.SendPasswords;
        ASPxCheckBoxSendCard.Text = Resx.SendCards;
        ASPxCheckBoxSendFingerPrint.Text = Resx.SendFingerprints;
        ASPxCheckBoxSendFace.Text = Resx.SendFaces;
        ASPxCheckBoxSendVisibleLight.Text = Resx.SendFacesV2;
        ASPxCheckBoxSendPalm.Text = Resx.SendPalms;
        ASPxCheckBoxSendBioPhoto.Text = Resx.SendPhotos;

        //Consultar
        ASPxButtonConsult.Text = Resx.Consult;
    }

    /// <summary>
    /// Only fills the device list. The employee data is loaded separately in Page_Load.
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
    }

    private void RefreshGridView()
    {
        var filterColumns = "";
        // Builds one condition per selected department, joined with OR. For example, departments X
        // and Y give "idDepartment = 'X' OR idDepartment = 'Y'".
        foreach (var node in SelectionTree.TreeDeps.GetSelectedNodes())
        {
            if (filterColumns != "") filterColumns += " OR ";

            filterColumns += string.Format("idDepartment = '{0}'", ((TreeDto)node.DataItem).Id.ToString());
        }

        //apply filter
        _dtEmployees = Utils.FilterTable(_dtAllEmployees, filterColumns);

        //order by
        var dv = _dtEmployees.DefaultView;
        // Sorts by employee number; ToTable then produces a new table in that order, which
        // replaces _dtEmployees.
        dv.Sort = "number";
        _dtEmployees = dv.ToTable();

        ASPxGridView1.DataSource = _dtEmployees;
        ASPxGridView1.KeyFieldName = "idEmployees";
        ASPxGridView1.DataBind();
    }

    protected void ButtonSync_Click(object sender, EventArgs e)
    {
        var chkListBox = (ASPxListBox)ASPxDropDownEdit1.FindControl("listBox");
        // At least one device and at least one employee must be selected, otherwise a warning is
        // shown and no command is queued.
        if (chkListBox.SelectedItems.Count == 0)
        {
            ShowAlertBox(Resx.YouMustSelectADevice, "Warning", "");
            return;
        }

        var listaTrab = ASPxGridView1.GetSelectedFieldValues("idEmployees");
        if (listaTrab.Count == 0)
        {
            ShowAlertBox(Resx.YouMustSelectAtLeastOneEmployee, "Warning", "");
            return;
        }

        //get devices list
        foreach (ListEditItem x in chkListBox.SelectedItems)
        {
            // Devices that are ticked but missing from EmployeeDetails.DeviceList are skipped
            // without any message.
            var idDevices = Guid.Parse(x.Value.ToString());
            if (TimeTrackLogic.Logic.EmployeeDetails.DeviceList.FirstOrDefault(y => y.IdDevices == idDevices) == null)
                continue;

            foreach (object y in listaTrab)
            {
                var idEmployees = Guid.Parse(y.ToString());

                // Reads the employee's data from the in-memory _dtEmployees, so privilege edits
                // made in the grid are used here. Ids that are not in the table are skipped.
                DataRow[] dr = _dtEmployees.Select("idEmployees = '" + idEmployees.ToString() + "'");
                if (dr.Length > 0)
                {
                    var number = Convert.ToInt32(dr[0]["number"]);
                    var privilege = Convert.ToInt32(dr[0]["privilege"]);
                    var password = Convert.ToBoolean(dr[0]["password"]);
                    var card = Convert.ToBoolean(dr[0]["card"]);
                    var fingerPrint = Convert.ToBoolean(dr[0]["fingerPrint"]);
                    var face = Convert.ToBoolean(dr[0]["face"]);
                    var faceVisibleLight = true;
                    var biophoto = Convert.ToBoolean(dr[0]["face"]);

                    // When the delete box is ticked, a delete command carrying only the employee
                    // number is queued; otherwise a send command is queued for each device and
                    // employee pair.
                    if (ASPxCheckBoxDelete.Checked)
                    {
                        //delete user
                        TimeTrackLogic.Logic.Core.AddCommandsDeviceDto(idDevices, Oids.idCommandsDeleteUsers, string.Format("Eliminar utilizador número {0} do terminal", number), number.ToString());
                    }
                    else
                    {
                        // The payload has 16 pipe-separated fields: number, five credential flags,
                        // privilege, the literal 15, biophoto, then the seven checkbox states.
                        // Booleans format as True or False, so employee 12 might give
                        // "12|True|False|…|False".
                        TimeTrackLogic.Logic.Core.AddCommandsDeviceDto(idDevices, Oids.idCommandsSendUser, string.Format("Enviar utilizador número {0} para o terminal", number),
                        string.Format("{0}|{1}|{2}|{3}|{4}|{5}|{6}|{7}|{8}|{9}|{10}|{11}|{12}|{13}|{14}|{15}", number, password, card, fingerPrint, face
                        , faceVisibleLight, privilege, 15, biophoto
                        , ASPxCheckBoxSendPassword.Checked, ASPxCheckBoxSendCard.Checked, ASPxCheckBoxSendFingerPrint.Checked
                        , ASPxCheckBoxSendFace.Checked, ASPxCheckBoxSendPalm.Checked, ASPxCheckBoxSendVisibleLight.Checked
                        , ASPxCheckBoxSendBioPhoto.Checked));
                    }
                }
            }
        }

        // The success box is shown even if some devices or employees were skipped above.
        ShowAlertBox(Resx.ProcessFinished, "Success", "");
    }

    protected void ASPxButtonConsult_Click(object sender, EventArgs e)
    {
        // Builds the same audit text in four languages from resource templates, filled with the
        // selected department text and the device dropdown text.
        var portugues = string.Format(time.track.logic.Shared.Rm_GetString("ConsultEmployeesDeviceSync", "PT"), time.track.logic.Shared.Rm_GetString("DeviceSynchronization", "PT"), SelectionTree.DdNodes.Text, ASPxDropDownEdit1.Text, time.track.logic.Shared.Rm_GetString("ConvertCardNumber", "PT"), time.track.logic.Shared.Rm_GetString("Delete", "PT"));
        var english = string.Format(time.track.logic.Shared.Rm_GetString("ConsultEmployeesDeviceSync", "EN"), time.track.logic.Shared.Rm_GetString("DeviceSynchronization", "EN"), SelectionTree.DdNodes.Text, ASPxDropDownEdit1.Text, time.track.logic.Shared.Rm_GetString("ConvertCardNumber", "EN"), time.track.logic.Shared.Rm_GetString("Delete", "EN"));
        var french = string.Format(time.track.logic.Shared.Rm_GetString("ConsultEmployeesDeviceSync", "FR"), time.track.logic.Shared.Rm_GetString("DeviceSynchronization", "FR"), SelectionTree.DdNodes.Text, ASPxDropDownEdit1.Text, time.track.logic.Shared.Rm_GetString("ConvertCardNumber", "FR"), time.track.logic.Shared.Rm_GetString("Delete", "FR"));
        var spanish = string.Format(time.track.logic.Shared.Rm_GetString("ConsultEmployeesDeviceSync", "ES"), time.track.logic.Shared.Rm_GetString("DeviceSynchronization", "ES"), SelectionTree.DdNodes.Text, ASPxDropDownEdit1.Text, time.track.logic.Shared.Rm_GetString("ConvertCardNumber", "ES"), time.track.logic.Shared.Rm_GetString("Delete", "ES"));
        TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", portugues, english, french, spanish, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

        // The audit entry is written before the grid is refreshed, so each consult is recorded
        // even when the filter matches no employees.
        RefreshGridView();
    }

    //alterar o valor da coluna digitada na grid
    protected void ASPxGridView1_RowUpdating(object sender, ASPxDataUpdatingEventArgs e)
    {
        // Cancelling both the edit and the event stops the grid from writing the change itself;
        // the only change kept is the one made below.
        ASPxGridView1.CancelEdit();
        e.Cancel = true;

        DataRow[] dr = _dtEmployees.Select(string.Format("idEmployees = '{0}'", e.Keys["idEmployees"].ToString()));
        // A null new privilege leaves the row unchanged. Otherwise the value is stored as a string
        // in the privilege column.
        if (dr.Length > 0 && e.NewValues["privilege"] != null)
        {
            dr[0]["privilege"] = e.NewValues["privilege"].ToString();
        }
    }
}
