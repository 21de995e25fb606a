/*
 * Creates and edits one task record through a DevExpress web form. Page_Load checks module access,
 * takes idTaskManagement from the query string ("-1" means a new task) and sets the localized
 * labels. On the first request it fills the lookup combos and check lists, then BindDetails copies
 * the stored row into the controls. ButtonAdd_Click validates the input, saves the main task,
 * rebuilds one sub-task per ticked machine, syncs the sector links and writes a four-language
 * audit entry. The row kept in dtTask and the icon name, bytes and URL fields are shared by
 * loading, the upload and delete-photo handlers, and the save.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using DevExpress.Web;

using time.track.logic;
using time.track.utils;
using time.track.logic.Dtos;
using System.Drawing;
using Utils = time.track.logic.Utils;
using logic = time.track.logic;
using static time.track.utils.Shared;

public partial class TaskManagement_TaskManagementDetails : BasePageExtended
{
    /// <summary>
    /// "-1" marks a new task. Any other value is passed to the data layer as the task id. After a
    /// successful create, ButtonAdd_Click replaces it with the id that the save returned.
    /// </summary>
    public string idTaskManagement = "-1";
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // When the access check fails, the method returns before the labels, lists or record
            // are loaded. The licence flag is read with null-conditional access, so a missing
            // licence object passes null to the check instead of throwing.
            if (!ValidateUserAccess(null, TimeTrackLogic?.fLicence?.ModuleTaskManagement))
            {
                return;
            }

            // A failure while reading the query string is logged and falls back to "-1", so the
            // page opens as an empty new-task form instead of failing.
            try
            {
                if (Request.QueryString["idTaskManagement"] != null)
                {
                    idTaskManagement = Request.QueryString["idTaskManagement"];
                }

            }
            catch (Exception error)
            {
                Log.Error("Error getting idTaskManagement to add data to form: ", error);
                idTaskManagement = "-1";
            }

            // Label texts are set on every request, including postbacks and callbacks. The data
            // binding below runs only on the first plain request.
            loadLanguageResources();
            // Binding only on the first request lets the click handlers read the user's current
            // selections on a postback. Rebinding here would reset the items before those handlers
            // run.
            if (!IsCallback && !IsPostBack)
            {
                // The page-view audit is recorded once per first load, not on every postback or
                // callback.
                AddViewPageAudit("Task");

                //Bind Task profiles
                ASPxComboBoxProfile.ValueField = "IdTaskManagementProfile";
                ASPxComboBoxProfile.TextField = "Name";
                ASPxComboBoxProfile.DataSource = TimeTrackLogic.Logic.AuxiliarTables.TaskManagementProfiles;
                ASPxComboBoxProfile.DataBind();

                //Get all enabled machines for checkbox list
                TimeTrackLogic.Logic.DbMethods.getAllMachinesEnabled();

                //Bind Task Units
                ASPxComboBoxUnit.DataSource = TimeTrackLogic.Logic.AuxiliarTables.TaskManagementUnits;
                ASPxComboBoxUnit.TextField = "Name";
                ASPxComboBoxUnit.ValueField = "IdTaskManagementUnits";
                ASPxComboBoxUnit.DataBind();

                //Bind Task Types
                DataTable dtIndexType = new DataTable();
                dtIndexType.Columns.Add("id", typeof(System.Int32));
                dtIndexType.Columns.Add("name", typeof(System.String));
                dtIndexType.Rows.Add(0, "Manual");
                dtIndexType.Rows.Add(1, "Dias");
                dtIndexType.Rows.Add(2, "Meses anteriores");

                ASPxComboBoxIndexType.DataSource = dtIndexType;
                ASPxComboBoxIndexType.TextField = "name";
                ASPxComboBoxIndexType.ValueField = "id";
                ASPxComboBoxIndexType.DataBind();

                //Bind Centro de custos
                ASPxComboBoxCostCenter.DataSource = TimeTrackLogic.Logic.DbMethods.GetAllCentrosCusto(TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString());
                ASPxComboBoxCostCenter.TextField = "name";
                ASPxComboBoxCostCenter.ValueField = "idCostCenter";
                ASPxComboBoxCostCenter.DataBind();

                //Bind Máquinas
                ASPxCheckBoxListMachines.DataSource = TimeTrackLogic.Logic.DbMethods.getAllMachinesEnabled();
                ASPxCheckBoxListMachines.TextField = "name";
                ASPxCheckBoxListMachines.ValueField = "idMachines";
                ASPxCheckBoxListMachines.DataBind();

                //Bind Sectores
                ASPxCheckBoxListSectors.DataSource = TimeTrackLogic.Logic.DbMethods.GetSectors("", -1);
                ASPxCheckBoxListSectors.TextField = "name";
                ASPxCheckBoxListSectors.ValueField = "idSectors";
                ASPxCheckBoxListSectors.DataBind();

                // The time edit starts at midnight today. Only the hour, minute and second are
                // used when saving, so the default expected time is 00:00:00.
                ASPxTimeEditExpectedHours.DateTime = DateTime.Now.Date;

                // The default code is "11". The save rejects only the exact strings "0" through
                // "10" as codes.
                ASPxTextBoxCode.Text = "11";
                ASPxTextBoxcodeAuxiliar.Text = "";

                // The icon fields are cleared so that a new form starts without an icon.
                // BindDetails refills them when an existing task is opened.
                iconFileName = "";
                iconFileBytes = null;
                iconPath = "";

                // An existing task loads its stored row. A new task starts with every enabled
                // machine ticked, so saving it creates one sub-task per machine unless the user
                // unticks some.
                if (idTaskManagement != "-1")
                {
                    BindDetails(idTaskManagement);
                }
                else
                {
                    ASPxCheckBoxListMachines.SelectAll();
                }
            }
        }
        catch (Exception ex)
        {
            // Any failure during the load is logged, and the page renders with whatever was bound
            // before the exception.
            Log.Error(ex.Message, ex);
        }
    }

    /// <summary>
    /// Loads the task row into dtTask, which ButtonAdd_Click later compares with the edited values
    /// to build the change audit. Only the first row is used. A null or empty result leaves every
    /// control at the defaults set in Page_Load.
    /// </summary>
    private void BindDetails(string idTaskManagement)
    {
        dtTask = TimeTrackLogic.Logic.DbMethods.getTaskManagementById(idTaskManagement);
        if (dtTask != null)
        {
            if(dtTask.Rows.Count > 0)
            {
                ASPxComboBoxIndexType.Value = dtTask.Rows[0]["taskManagementIndexType"].ToString();
                ASPxTextBoxIndexValue.Text = dtTask.Rows[0]["taskManagementIndexValue"].ToString();
                ASPxTextBoxName.Text = dtTask.Rows[0]["name"].ToString();
                ASPxTextBoxNameDevice.Text = dtTask.Rows[0]["nameDevice"].ToString();
                // When no abbreviation is stored, the name is used, cut to 24 characters. For
                // example, a 30-character name shows only its first 24 characters; a 10-character
                // name is used whole.
                if(ASPxTextBoxNameDevice.Text == "")
                {
                    ASPxTextBoxNameDevice.Text = (ASPxTextBoxName.Text.Length > 24) ? ASPxTextBoxName.Text.Substring(0, 24) : ASPxTextBoxName.Text;
                }
                ASPxTextBoxCode.Text = dtTask.Rows[0]["code"].ToString();
                ASPxTextBoxcodeAuxiliar.Text = dtTask.Rows[0]["codeAuxiliar"].ToString();

                ASPxTextBoxCard.Text = dtTask.Rows[0]["card"].ToString();
                ASPxTextBoxBarcodeNumber.Text = dtTask.Rows[0]["barcodeNumber"].ToString();
                ASPxTextBoxObservations.Text = dtTask.Rows[0]["observations"].ToString();
                
                // The time edit shows only the time-of-day part of the stored value. The save
                // later rebuilds it on a fixed date.
                ASPxTimeEditExpectedHours.DateTime = Convert.ToDateTime(dtTask.Rows[0]["expectedHours"]);
                ASPxCheckBoxActive.Checked = Convert.ToBoolean(dtTask.Rows[0]["active"]);

                ASPxComboBoxProfile.Value = dtTask.Rows[0]["idTaskManagementProfile"].ToString();

                // An empty value or the all-zero GUID string counts as "no unit", and the first
                // unit in the list is selected instead. The save writes that same all-zero string
                // when no unit value is present.
                if (dtTask.Rows[0]["idTaskManagementUnits"].ToString() != "" && dtTask.Rows[0]["idTaskManagementUnits"].ToString() != "00000000-0000-0000-0000-000000000000")
                {
                    ASPxComboBoxUnit.Value = dtTask.Rows[0]["idTaskManagementUnits"].ToString();
                }
                else
                {
                    ASPxComboBoxUnit.SelectedIndex = 0;
                }

                ASPxSpinEditMinEmployees.Value = Convert.ToInt32(dtTask.Rows[0]["minNumberEmployees"]);
                ASPxSpinEditMaxEmployees.Value = Convert.ToInt32(dtTask.Rows[0]["maxNumberEmployees"]);

                // Each child row names one machine, and its checkbox is ticked. A machine that is
                // missing from the enabled list stays unticked. Its sub-task is then not recreated
                // on save, because the save deletes all sub-tasks and rebuilds them only from
                // ticked machines.
                DataTable dtTaskManagementChildrens = TimeTrackLogic.Logic.DbMethods.getTaskManagementChildrens(idTaskManagement);
                if (dtTaskManagementChildrens != null && dtTaskManagementChildrens.Rows.Count > 0)
                {
                    for (int i = 0; i < dtTaskManagementChildrens.Rows.Count; i++)
                    {
                        string idMachine = dtTaskManagementChildrens.Rows[i]["idMachine"].ToString();
                        // Values are compared as strings, and the search stops at the first
                        // matching item.
                        for (int j = 0; j < ASPxCheckBoxListMachines.Items.Count; j++)
                        {
                            if (ASPxCheckBoxListMachines.Items[j].Value.ToString() == idMachine)
                            {
                                ASPxCheckBoxListMachines.Items[j].Selected = true;
                                break;
                            }
                        }
                    }
                }

                ASPxComboBoxCostCenter.Value = dtTask.Rows[0]["idCostCenter"].ToString();

                // Stored sector links tick their checkboxes in the same way as the machines above.
                // Sectors without a link stay unticked.
                DataTable dtTaskManagementSectors = TimeTrackLogic.Logic.DbMethods.GetTaskManagementSectors(idTaskManagement);
                if (dtTaskManagementSectors != null && dtTaskManagementSectors.Rows.Count > 0)
                {
                    for (int i = 0; i < dtTaskManagementSectors.Rows.Count; i++)
                    {
                        string idSectors = dtTaskManagementSectors.Rows[i]["idSectors"].ToString();
                        for (int j = 0; j < ASPxCheckBoxListSectors.Items.Count; j++)
                        {
                            if (ASPxCheckBoxListSectors.Items[j].Value.ToString() == idSectors)
                            {
                                ASPxCheckBoxListSectors.Items[j].Selected = true;
                                break;
                            }
                        }
                    }
                }

                //Bind icon photo
                iconFileName = dtTask.Rows[0]["iconName"].ToString();
                // A DBNull value in the database becomes null. The icon is rendered only when both
                // a file name and bytes are present.
                iconFileBytes = dtTask.Rows[0]["iconBytes"] != DBNull.Value ? (byte[])dtTask.Rows[0]["iconBytes"] : null;

                if (iconFileName != "" && iconFileBytes != null)
                {
                    try
                    {
                        bool success;
                        // The stored bytes are scaled and written to the icons folder under the
                        // bare file name. The URL built from IconsUrl below then points at that
                        // written file.
                        Bitmap bitMap = Utils.ScaleImage(Utils.Bytes2Bitmap(iconFileBytes), out success);

                        // GetFileName drops any directory part kept in the stored name, so the
                        // write always lands directly inside IconsPath.
                        string iconFileOnly = System.IO.Path.GetFileName(iconFileName);
                        string folder = System.IO.Path.Combine(TimeTrackLogic.IconsPath, iconFileOnly);
                        bitMap.Save(folder);

                        Guid guid;
                        string guidString;

                        // A random query value is added to the icon URL. The Base64 form of the 16
                        // GUID bytes is 24 characters ending in "==". Removing "=" and "+" leaves
                        // at most 22. Because the value changes on each load, the browser requests
                        // the freshly written file instead of reusing a cached image with the same
                        // name.
                        guid = Guid.NewGuid();
                        guidString = Convert.ToBase64String(guid.ToByteArray());
                        guidString = guidString.Replace("=", "");
                        guidString = guidString.Replace("+", "");
                        iconPath = TimeTrackLogic.IconsUrl + iconFileOnly + "?r=" + guidString;

                        ASPxImagePhoto.ImageUrl = iconPath;
                    }
                    catch (Exception error)
                    {
                        // A failure to scale or write the icon is only logged. The form still
                        // loads, and the photo stays blank.
                        Log.Error("Error creating pictures directory or save file!", error);
                    }
                }
                // Get Taskmanagement Employee for selection on SelectionTree
                Guid g = new Guid();
                string IdEmployee = dtTask.Rows[0]["idEmployees"].ToString();
                if (!string.IsNullOrEmpty(IdEmployee) && Guid.TryParse(IdEmployee, out g))
                {
                    EmployeeAggregateDto emp = TimeTrackLogic.Logic.EmployeeDetails.EmployeeList.FirstOrDefault(x => x.IdEmployees == g);
                    if (emp != null)
                    {
                        SelectionTree.SetFocusedNode(g, emp.Name);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sets the breadcrumb, the active menu entries and all label and button texts from the
    /// localized resources. Field labels get a trailing colon.
    /// </summary>
    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(logic.Resources.Localization.Resx.TaskManagement, logic.Resources.Localization.Resx.Tasks);
        SetActiveMenuItems("ParentTaskManagement", "Tasks");

        PageHeaderLabel.Text = logic.Resources.Localization.Resx.Tasks;
        ButtonSave.Text = logic.Resources.Localization.Resx.Save;
        ButtonBack.Text = logic.Resources.Localization.Resx.Return;

        ASPxLabelCode.Text = logic.Resources.Localization.Resx.Code + ":";
        ASPxLabelName.Text = logic.Resources.Localization.Resx.Name + ":";
        ASPxLabelUnit.Text = logic.Resources.Localization.Resx.Units + ":";
        ASPxLabelMinEmployees.Text = logic.Resources.Localization.Resx.MinOfEmployees + ":";
        ASPxLabelBarcodeNumber.Text = logic.Resources.Localization.Resx.Barcode + ":";
        ASPxLabelNameDevice.Text = logic.Resources.Localization.Resx.Abbreviation + ":";
        ASPxLabelCostCenter.Text = logic.Resources.Localization.Resx.CostCenter + ":";
        ASPxLabelIndexType.Text = logic.Resources.Localization.Resx.Index + ":";
        ASPxLabelMaxEmployees.Text = logic.Resources.Localization.Resx.MaxOfEmployees + ":";
        ASPxButtonGenerateBarcode.Text = logic.Resources.Localization.Resx.GenerateBarcode;
        ASPxLabelExpectedHours.Text = logic.Resources.Localization.Resx.ExpectedHours + ":";
        ASPxLabelProfile.Text = logic.Resources.Localization.Resx.Profile + ":";
        ASPxLabelIndexValue.Text = logic.Resources.Localization.Resx.IndexValue + ":";
        ASPxLabelObservations.Text = logic.Resources.Localization.Resx.Observations + ":";
        ASPxCheckBoxActive.Text = logic.Resources.Localization.Resx.ActiveF;
        ASPxLabelCard.Text = logic.Resources.Localization.Resx.Card + ":";
        ASPxLabelMachines.Text = logic.Resources.Localization.Resx.Machines + ":";
    }

    /// <summary>
    /// Steps run in this order: required fields, reserved code, duplicate code, main save, change
    /// comparison and removal of the old sub-tasks (edit only), machine sub-tasks, sector sync,
    /// then the result message and audit. A validation failure returns before anything is written.
    /// </summary>
    protected void ButtonAdd_Click(object sender, EventArgs e)
    {
        try
        {
            bool invalid = false;
            bool invalid1 = false;
            bool invalid2 = false;
            bool invalid3 = false;
            bool invalid5 = false;
            string fieldsvalue = "";

            // Each control's highlight is cleared first, so a field fixed since the last attempt
            // loses its border. Each missing field gets fieldBorderStyle and one line in the
            // message. For example, an empty name and no profile produce a two-line list.
            ASPxTextBoxName.CssClass = "";
            if (ASPxTextBoxName.Text == "")
            {
                fieldsvalue += ("</br> - " + logic.Resources.Localization.Resx.Name);
                ASPxTextBoxName.CssClass = "fieldBorderStyle";
                invalid = true;
            }

            ASPxTextBoxCode.CssClass = "";
            if (ASPxTextBoxCode.Text == "")
            {
                fieldsvalue += ("</br> - " + logic.Resources.Localization.Resx.Code);
                ASPxTextBoxCode.CssClass = "fieldBorderStyle";
                invalid1 = true;
            }

            ASPxComboBoxUnit.CssClass = "";
            // Unit, cost centre and profile are required through SelectedItem. The index type is
            // not checked.
            if (ASPxComboBoxUnit.SelectedItem == null)
            {
                fieldsvalue += ("</br> - " + logic.Resources.Localization.Resx.Units);
                ASPxComboBoxUnit.CssClass = "fieldBorderStyle";
                invalid3 = true;
            }

            ASPxComboBoxCostCenter.CssClass = "";
            if (ASPxComboBoxCostCenter.SelectedItem == null)
            {
                fieldsvalue += ("</br> - " + logic.Resources.Localization.Resx.CostCenter);
                ASPxComboBoxCostCenter.CssClass = "fieldBorderStyle";
                invalid2 = true;
            }

            ASPxComboBoxProfile.CssClass = "";
            if (ASPxComboBoxProfile.SelectedItem == null)
            {
                fieldsvalue += ("</br> - " + logic.Resources.Localization.Resx.Profile);
                ASPxComboBoxProfile.CssClass = "fieldBorderStyle";
                invalid5 = true;
            }

            // If any field is missing, a single warning lists all of them and nothing is saved.
            if (invalid || invalid1 || invalid3 || invalid2 || invalid5)
            {
                ShowAlertBox(logic.Resources.Localization.Resx.RequiredFields + ":" + fieldsvalue, "warning", "");
            }
            else
            {
                string name = ASPxTextBoxName.Text;
                string nameDevice = ASPxTextBoxNameDevice.Text;
                string code = ASPxTextBoxCode.Text;
                // The active checkbox is stored as 1 or 0. The change comparison below also uses
                // these values as text.
                int active = (ASPxCheckBoxActive.Checked == true) ? 1 : 0;
                string profile = ASPxComboBoxProfile.Value.ToString();
                // Save as Guid.Empty if no unit is selected
                string unit = (ASPxComboBoxUnit.Value != null) ? ASPxComboBoxUnit.Value.ToString() : "00000000-0000-0000-0000-000000000000";

                string barcode = ASPxTextBoxBarcodeNumber.Text;
                int idTaskManagementIndexType = Convert.ToInt32(ASPxComboBoxIndexType.Value);
                // A dot is turned into a comma before parsing, so "2.5" is passed as "2,5". Empty
                // text gives 0 without calling the parser, and GetDouble is given 0 as its
                // fallback.
                double taskManagementIndexValue = (ASPxTextBoxIndexValue.Text != "") ? SharedUtils.GetDouble(ASPxTextBoxIndexValue.Text.Replace(".", ","), 0) : 0;

                // Only the time of day is kept, on the fixed date 2000-01-01. For example,
                // 08:30:15 entered today becomes 2000-01-01 08:30:15.
                DateTime expectedHours = new DateTime(2000, 1, 1, ASPxTimeEditExpectedHours.DateTime.Hour, ASPxTimeEditExpectedHours.DateTime.Minute, ASPxTimeEditExpectedHours.DateTime.Second);
                int minEmployees = Convert.ToInt32(ASPxSpinEditMinEmployees.Value);
                int maxEmployees = Convert.ToInt32(ASPxSpinEditMaxEmployees.Value);

                string card = ASPxTextBoxCard.Text;

                // Change descriptions in four languages. They are filled only when an existing
                // task is edited.
                string descriptionPT = "";
                string descriptionEN = "";
                string descriptionFR = "";
                string descriptionES = "";

                // The check compares exact strings, so only "0" through "10" written this way hit
                // the warning, and nothing is saved.
                if (code == "0" || code == "1" || code == "2" || code == "3" || code == "4" || code == "5" || code == "6" || code == "7" || code == "8" || code == "9" || code == "10")
                {
                    ShowAlertBox(logic.Resources.Localization.Resx.YouCanNotChooseTaskCodeBelow10TheyAreReservedForAttendance, "Warning", "");
                    return;
                }

                // Check if any other task exists with the same code
                DataTable dtTaskManagement = TimeTrackLogic.Logic.DbMethods.getTaskManagementByCode(code);
                // Only the first row with the same code is checked. If its id equals this page's
                // id, it is the task being edited and the save continues. A new task has id "-1",
                // so any match blocks it.
                if (dtTaskManagement != null && dtTaskManagement.Rows.Count > 0 && dtTaskManagement.Rows[0]["idTaskManagement"].ToString() != idTaskManagement)
                {
                    ShowAlertBox(logic.Resources.Localization.Resx.TheCodeForThisTaskAlreadyExistsChooseAnother, "Warning", "");
                    return;
                }

                // Get the SelectionTree value
                TreeDto sn = SelectionTree.GetFocusedNode();

                // Add new Task, returning new ID to idTaskManagement
                string save = TimeTrackLogic.Logic.DbMethods.AddOrUpdateTaskManagement(
                    idTaskManagement,
                    code,
                    name,
                    profile,
                    active,
                    barcode,
                    "",
                    "",
                    unit,
                    minEmployees,
                    maxEmployees,
                    idTaskManagementIndexType,
                    taskManagementIndexValue,
                    ASPxComboBoxCostCenter.Value.ToString(),
                    nameDevice,
                    ASPxTextBoxObservations.Text,
                    expectedHours,
                    card,
                    iconFileName,
                    iconFileBytes,
                    ASPxTextBoxcodeAuxiliar.Text,
                    sn?.Id.ToString() ?? ""
                    );


                // save holds the value returned by the main AddOrUpdateTaskManagement call, and
                // "-1" counts as failure. The two empty strings in that call sit in the positions
                // where each machine sub-task passes the parent id and the machine id.
                DataTable dtTaskManagementSectors = null;
                bool isNew = idTaskManagement == "-1";
                // On create, the id returned by the save becomes this page's id. The machine and
                // sector steps below then attach to the new task, and the audit step uses isNew
                // to take the "created" branch.
                if(idTaskManagement == "-1")
                {
                    // If the create failed, save is "-1", so idTaskManagement stays "-1" and the
                    // machine and sector steps below are skipped.
                    idTaskManagement = save;
                }
                else
                {
                    // Exactly eight fields are compared with the row kept in dtTask: code, name,
                    // active, barcode, minimum and maximum employees, observations and card. Each
                    // difference appends the ChangedField text, formatted with the field label,
                    // the old value and the new value. Edits to other fields, such as the unit or
                    // cost centre, add nothing to the description.
                    if (dtTask.Rows[0]["code"].ToString() != code)
                    {
                        descriptionPT += string.Format(logic.Shared.Rm_GetString("ChangedField", "PT"), logic.Shared.Rm_GetString("Code", "PT"), dtTask.Rows[0]["code"].ToString(), code);
                        descriptionEN += string.Format(logic.Shared.Rm_GetString("ChangedField", "EN"), logic.Shared.Rm_GetString("Code", "EN"), dtTask.Rows[0]["code"].ToString(), code);
                        descriptionFR += string.Format(logic.Shared.Rm_GetString("ChangedField", "FR"), logic.Shared.Rm_GetString("Code", "FR"), dtTask.Rows[0]["code"].ToString(), code);
                        descriptionES += string.Format(logic.Shared.Rm_GetString("ChangedField", "ES"), logic.Shared.Rm_GetString("Code", "ES"), dtTask.Rows[0]["code"].ToString(), code);
                    }

                    if (dtTask.Rows[0]["name"].ToString() != name)
                    {
                        descriptionPT += string.Format(logic.Shared.Rm_GetString("ChangedField", "PT"), logic.Shared.Rm_GetString("Name", "PT"), dtTask.Rows[0]["name"].ToString(), name);
                        descriptionEN += string.Format(logic.Shared.Rm_GetString("ChangedField", "EN"), logic.Shared.Rm_GetString("Name", "EN"), dtTask.Rows[0]["name"].ToString(), name);
                        descriptionFR += string.Format(logic.Shared.Rm_GetString("ChangedField", "FR"), logic.Shared.Rm_GetString("Name", "FR"), dtTask.Rows[0]["name"].ToString(), name);
                        descriptionES += string.Format(logic.Shared.Rm_GetString("ChangedField", "ES"), logic.Shared.Rm_GetString("Name", "ES"), dtTask.Rows[0]["name"].ToString(), name);
                    }

                    if (dtTask.Rows[0]["active"].ToString() != active.ToString())
                    {
                        descriptionPT += string.Format(logic.Shared.Rm_GetString("ChangedField", "PT"), logic.Shared.Rm_GetString("ActiveM", "PT"), dtTask.Rows[0]["active"].ToString(), active.ToString());
                        descriptionEN += string.Format(logic.Shared.Rm_GetString("ChangedField", "EN"), logic.Shared.Rm_GetString("ActiveM", "EN"), dtTask.Rows[0]["active"].ToString(), active.ToString());
                        descriptionFR += string.Format(logic.Shared.Rm_GetString("ChangedField", "FR"), logic.Shared.Rm_GetString("ActiveM", "FR"), dtTask.Rows[0]["active"].ToString(), active.ToString());
                        descriptionES += string.Format(logic.Shared.Rm_GetString("ChangedField", "ES"), logic.Shared.Rm_GetString("ActiveM", "ES"), dtTask.Rows[0]["active"].ToString(), active.ToString());
                    }

                    if (dtTask.Rows[0]["barcodeNumber"].ToString() != barcode)
                    {
                        descriptionPT += string.Format(logic.Shared.Rm_GetString("ChangedField", "PT"), logic.Shared.Rm_GetString("Barcode", "PT"), dtTask.Rows[0]["barcodeNumber"].ToString(), barcode);
                        descriptionEN += string.Format(logic.Shared.Rm_GetString("ChangedField", "EN"), logic.Shared.Rm_GetString("Barcode", "EN"), dtTask.Rows[0]["barcodeNumber"].ToString(), barcode);
                        descriptionFR += string.Format(logic.Shared.Rm_GetString("ChangedField", "FR"), logic.Shared.Rm_GetString("Barcode", "FR"), dtTask.Rows[0]["barcodeNumber"].ToString(), barcode);
                        descriptionES += string.Format(logic.Shared.Rm_GetString("ChangedField", "ES"), logic.Shared.Rm_GetString("Barcode", "ES"), dtTask.Rows[0]["barcodeNumber"].ToString(), barcode);
                    }

                    if (dtTask.Rows[0]["minNumberEmployees"].ToString() != minEmployees.ToString())
                    {
                        descriptionPT += string.Format(logic.Shared.Rm_GetString("ChangedField", "PT"), logic.Shared.Rm_GetString("MinOfEmployees", "PT"), dtTask.Rows[0]["minNumberEmployees"].ToString(), minEmployees.ToString());
                        descriptionEN += string.Format(logic.Shared.Rm_GetString("ChangedField", "EN"), logic.Shared.Rm_GetString("MinOfEmployees", "EN"), dtTask.Rows[0]["minNumberEmployees"].ToString(), minEmployees.ToString());
                        descriptionFR += string.Format(logic.Shared.Rm_GetString("ChangedField", "FR"), logic.Shared.Rm_GetString("MinOfEmployees", "FR"), dtTask.Rows[0]["minNumberEmployees"].ToString(), minEmployees.ToString());
                        descriptionES += string.Format(logic.Shared.Rm_GetString("ChangedField", "ES"), logic.Shared.Rm_GetString("MinOfEmployees", "ES"), dtTask.Rows[0]["minNumberEmployees"].ToString(), minEmployees.ToString());
                    }

                    if (dtTask.Rows[0]["maxNumberEmployees"].ToString() != maxEmployees.ToString())
                    {
                        descriptionPT += string.Format(logic.Shared.Rm_GetString("ChangedField", "PT"), logic.Shared.Rm_GetString("MaxOfEmployees", "PT"), dtTask.Rows[0]["maxNumberEmployees"].ToString(), maxEmployees.ToString());
                        descriptionEN += string.Format(logic.Shared.Rm_GetString("ChangedField", "EN"), logic.Shared.Rm_GetString("MaxOfEmployees", "EN"), dtTask.Rows[0]["maxNumberEmployees"].ToString(), maxEmployees.ToString());
                        descriptionFR += string.Format(logic.Shared.Rm_GetString("ChangedField", "FR"), logic.Shared.Rm_GetString("MaxOfEmployees", "FR"), dtTask.Rows[0]["maxNumberEmployees"].ToString(), maxEmployees.ToString());
                        descriptionES += string.Format(logic.Shared.Rm_GetString("ChangedField", "ES"), logic.Shared.Rm_GetString("MaxOfEmployees", "ES"), dtTask.Rows[0]["maxNumberEmployees"].ToString(), maxEmployees.ToString());
                    }

                    if (dtTask.Rows[0]["observations"].ToString() != ASPxTextBoxObservations.Text)
                    {
                        descriptionPT += string.Format(logic.Shared.Rm_GetString("ChangedField", "PT"), logic.Shared.Rm_GetString("Observations", "PT"), dtTask.Rows[0]["observations"].ToString(), ASPxTextBoxObservations.Text);
                        descriptionEN += string.Format(logic.Shared.Rm_GetString("ChangedField", "EN"), logic.Shared.Rm_GetString("Observations", "EN"), dtTask.Rows[0]["observations"].ToString(), ASPxTextBoxObservations.Text);
                        descriptionFR += string.Format(logic.Shared.Rm_GetString("ChangedField", "FR"), logic.Shared.Rm_GetString("Observations", "FR"), dtTask.Rows[0]["observations"].ToString(), ASPxTextBoxObservations.Text);
                        descriptionES += string.Format(logic.Shared.Rm_GetString("ChangedField", "ES"), logic.Shared.Rm_GetString("Observations", "ES"), dtTask.Rows[0]["observations"].ToString(), ASPxTextBoxObservations.Text);
                    }

                    if (dtTask.Rows[0]["card"].ToString() != card)
                    {
                        descriptionPT += string.Format(logic.Shared.Rm_GetString("ChangedField", "PT"), logic.Shared.Rm_GetString("Card", "PT"), dtTask.Rows[0]["card"].ToString(), card);
                        descriptionEN += string.Format(logic.Shared.Rm_GetString("ChangedField", "EN"), logic.Shared.Rm_GetString("Card", "EN"), dtTask.Rows[0]["card"].ToString(), card);
                        descriptionFR += string.Format(logic.Shared.Rm_GetString("ChangedField", "FR"), logic.Shared.Rm_GetString("Card", "FR"), dtTask.Rows[0]["card"].ToString(), card);
                        descriptionES += string.Format(logic.Shared.Rm_GetString("ChangedField", "ES"), logic.Shared.Rm_GetString("Card", "ES"), dtTask.Rows[0]["card"].ToString(), card);
                    }

                    // On edit, all existing sub-tasks are deleted, so afterwards the ticked
                    // machines define the full set. This runs even when the main save returned
                    // "-1", because idTaskManagement is not "-1" on edit.
                    TimeTrackLogic.Logic.DbMethods.deleteTaskManagementChildrens(idTaskManagement);

                    // The existing sector links are read before the sync loop, so the loop adds
                    // only missing links and deletes only unticked ones that exist.
                    dtTaskManagementSectors = TimeTrackLogic.Logic.DbMethods.GetTaskManagementSectors(idTaskManagement);
                }

                //Add machine childrens
                if (idTaskManagement != "-1")
                {
                    // A failure on one machine stops the remaining machines and marks the save
                    // as failed. The sector step still runs.
                    try
                    {
                        for (int j = 0; j < ASPxCheckBoxListMachines.SelectedItems.Count; j++)
                        {
                            string idMachines = ASPxCheckBoxListMachines.SelectedItems[j].Value.ToString();
                            DataTable dtMachine = TimeTrackLogic.Logic.DbMethods.getMachineById(idMachines);
                            if (dtMachine != null && dtMachine.Rows.Count > 0)
                            {
                                // Sub-task values are derived from the parent and the machine. For
                                // example, parent code "25", name "Cut" and machine code "3", name
                                // "Press" give code "253" and name "Cut - Press". The card and
                                // icon come from the machine row.
                                string codeC = code + "" + dtMachine.Rows[0]["code"]?.ToString();
                                string nameC = name + " - " + dtMachine.Rows[0]["name"]?.ToString();
                                string nameDeviceC = nameDevice + " - " + dtMachine.Rows[0]["nameDevice"]?.ToString();
                                string barcodeC = codeC;
                                string cardC = dtMachine.Rows[0]["card"].ToString();

                                // The first loop cuts the code to 12 characters in a single pass,
                                // and the second pads it with leading zeros. For example, "253"
                                // becomes "000000000253" before the check-digit helper runs.
                                while (barcodeC.Length > 12)
                                {
                                    barcodeC = barcodeC.Substring(0, 12);
                                }
                                while (barcodeC.Length < 12)
                                {
                                    barcodeC = "0" + barcodeC;
                                }

                                // Unlike the generate-barcode button, the helper's full result is
                                // stored here, without removing the first character.
                                barcodeC = Utils.calculateBarcodeCheckDigit(barcodeC);
                                // Each sub-task is created with id "-1", since the old ones were
                                // deleted. The return value of this call is not checked.
                                TimeTrackLogic.Logic.DbMethods.AddOrUpdateTaskManagement(
                                    "-1",
                                    codeC,
                                    nameC,
                                    profile,
                                    Convert.ToInt32(active),
                                    barcodeC,
                                    idTaskManagement,
                                    idMachines,
                                    unit,
                                    minEmployees,
                                    maxEmployees,
                                    idTaskManagementIndexType,
                                    taskManagementIndexValue,
                                    ASPxComboBoxCostCenter.Value.ToString(),
                                    nameDeviceC,
                                    ASPxTextBoxObservations.Text,
                                    expectedHours,
                                    cardC,
                                    dtMachine.Rows[0]["iconName"].ToString(),
                                    dtMachine.Rows[0]["iconBytes"] != DBNull.Value ? (byte[])dtMachine.Rows[0]["iconBytes"] : null,
                                    "",
                                    sn?.Id.ToString() ?? ""
                                    );
                            }
                        }
                    }
                    catch (Exception error)
                    {
                        Log.Error("", error);
                        save = "-1";
                    }

                    //Save Sectors
                    try
                    {
                        // The loop goes through every sector, not only the ticked ones. A ticked
                        // sector without a link is added with 0 as the last argument, and an
                        // unticked sector with a link is deleted. On create,
                        // dtTaskManagementSectors is null, so every ticked sector is added and
                        // none are deleted.
                        for (int j = 0; j < ASPxCheckBoxListSectors.Items.Count; j++)
                        {
                            string idSector = ASPxCheckBoxListSectors.Items[j].Value.ToString();
                            // The filter quotes the sector id inside a DataTable.Select expression
                            // on the idSectors column.
                            bool exists = (dtTaskManagementSectors != null && dtTaskManagementSectors.Select("idSectors = '" + idSector + "'").Length > 0);

                            if (ASPxCheckBoxListSectors.Items[j].Selected)
                            {
                                if (!exists)
                                {
                                    TimeTrackLogic.Logic.DbMethods.AddTaskManagementSectors(idTaskManagement, idSector, 0);
                                }
                            }
                            else
                            {
                                if (exists)
                                {
                                    TimeTrackLogic.Logic.DbMethods.DeleteTaskManagementSectors(idTaskManagement, idSector);
                                }
                            }
                        }
                    }
                    catch (Exception error)
                    {
                        Log.Error("", error);
                    }
                }

                // Success depends on the main task save and the machine sub-tasks. Errors from
                // sectors were logged above and do not change this outcome.
                if (save != "-1")
                {
                    // RefreshCostCenterTasksData runs only after a successful save, before the
                    // audit and the success message.
                    RefreshCostCenterTasksData(true);

                    // After a successful create, idTaskManagement already holds the new id, so
                    // isNew decides the branch. The "created" audit below is reached only for
                    // new tasks.
                    if (!isNew)
                    {
                        // The change audit is the TaskChanged text followed by the collected
                        // differences. If none of the eight compared fields changed, only the
                        // prefix is written.
                        string descrPT = string.Format("{0}", logic.Shared.Rm_GetString("TaskChanged", "PT") + " " + descriptionPT);
                        string descrEN = string.Format("{0}", logic.Shared.Rm_GetString("TaskChanged", "EN") + " " + descriptionEN);
                        string descrFR = string.Format("{0}", logic.Shared.Rm_GetString("TaskChanged", "FR") + " " + descriptionFR);
                        string descrES = string.Format("{0}", logic.Shared.Rm_GetString("TaskChanged", "ES") + " " + descriptionES);
                        // The change and create audit calls use different fixed identifiers. Both
                        // record the current user's id and the "Portal" source.
                        TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b857", descrPT, descrEN, descrFR, descrES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
                        // Success messages pass the list page as the third argument. Warnings and
                        // errors pass an empty string.
                        ShowAlertBox(logic.Resources.Localization.Resx.TaskUpdateSuccessfully, "Success", "TaskManagementList.aspx");
                    }
                    else
                    {
                        // This branch needs the profile and unit to have a selected item, which the
                        // required-field checks above ensure. The index type is optional and may
                        // have none.
                        string descrPT = string.Format("{0}", logic.Shared.Rm_GetString("TaskCreated", "PT") + " " + name + " ; " + code + " ; " + active + " ; " + barcode + " ; " + minEmployees + " ; " + maxEmployees + " ; " + nameDevice + " ; " + expectedHours + " ; " + ASPxComboBoxProfile.SelectedItem.Text + " ; " + ASPxComboBoxUnit.SelectedItem.Text + " ; " + ASPxComboBoxIndexType.SelectedItem?.Text + ";" + card);
                        string descrEN = string.Format("{0}", logic.Shared.Rm_GetString("TaskCreated", "EN") + " " + name + " ; " + code + " ; " + active + " ; " + barcode + " ; " + minEmployees + " ; " + maxEmployees + " ; " + nameDevice + " ; " + expectedHours + " ; " + ASPxComboBoxProfile.SelectedItem.Text + " ; " + ASPxComboBoxUnit.SelectedItem.Text + " ; " + ASPxComboBoxIndexType.SelectedItem?.Text + ";" + card);
                        string descrFR = string.Format("{0}", logic.Shared.Rm_GetString("TaskCreated", "FR") + " " + name + " ; " + code + " ; " + active + " ; " + barcode + " ; " + minEmployees + " ; " + maxEmployees + " ; " + nameDevice + " ; " + expectedHours + " ; " + ASPxComboBoxProfile.SelectedItem.Text + " ; " + ASPxComboBoxUnit.SelectedItem.Text + " ; " + ASPxComboBoxIndexType.SelectedItem?.Text + ";" + card);
                        string descrES = string.Format("{0}", logic.Shared.Rm_GetString("TaskCreated", "ES") + " " + name + " ; " + code + " ; " + active + " ; " + barcode + " ; " + minEmployees + " ; " + maxEmployees + " ; " + nameDevice + " ; " + expectedHours + " ; " + ASPxComboBoxProfile.SelectedItem.Text + " ; " + ASPxComboBoxUnit.SelectedItem.Text + " ; " + ASPxComboBoxIndexType.SelectedItem?.Text + ";" + card);
                        // The create audit lists name, code, active, barcode, minimum, maximum,
                        // abbreviation, expected time, profile, unit and index type separated by "
                        // ; ", followed by ";" and the card. The index-type text may be empty.
                        TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b855", descrPT, descrEN, descrFR, descrES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
                        ShowAlertBox(logic.Resources.Localization.Resx.TaskAddedSuccessfully, "Success", "TaskManagementList.aspx");
                    }
                }
                else
                {
                    // The failure message is chosen by isNew. For example, a failed machine
                    // sub-task while editing shows ErrorUpdateTask even though the main task was
                    // saved.
                    if (!isNew)
                    {
                        ShowAlertBox(logic.Resources.Localization.Resx.ErrorUpdateTask, "Error", "");
                    }
                    else
                    {
                        ShowAlertBox(logic.Resources.Localization.Resx.ErrorAddTask, "Error", "");
                    }
                }
            }

        }
        catch (Exception error)
        {
            // Any unexpected exception is logged with an empty message, and no alert is shown to
            // the user.
            Log.Error("", error);
        }
    }

    protected void ButtonBack_Click(object sender, EventArgs e)
    {
        // Leaves the page without saving.
        Page.Response.Redirect("~/TaskManagement/TaskManagementList.aspx");
    }

    /// <summary>
    /// Builds a barcode from a code made only of digits. For example, "123456" is padded to
    /// "000000123456", passed to the check-digit helper, and shown with the helper result's first
    /// character removed. A code that is empty or has any non-digit clears the barcode box.
    /// </summary>
    protected void ASPxButtonGenerateBarcode_Click(object sender, EventArgs e)
    {
        if (System.Text.RegularExpressions.Regex.IsMatch(ASPxTextBoxCode.Text, @"^\d+$"))
        {
            string barcode = ASPxTextBoxCode.Text;
            while (barcode.Length > 12)
            {
                barcode = barcode.Substring(0, 12);
            }
            while (barcode.Length < 12)
            {
                barcode = "0" + barcode;
            }

            barcode = Utils.calculateBarcodeCheckDigit(barcode);
            ASPxTextBoxBarcodeNumber.Text = barcode.Remove(0, 1);
        }
        else
        {
            ASPxTextBoxBarcodeNumber.Text = "";
        }
    }

    protected void ASPxButtonDeletePhoto_Click(object sender, EventArgs e)
    {
        // The icon bytes become an empty array and the name becomes empty, and the save sends
        // these values. On reload, BindDetails treats the empty name as having no icon.
        iconFileBytes = new byte[0];
        iconFileName = "";
        iconPath = "";
        ASPxImagePhoto.ImageUrl = iconPath;
        ASPxImagePhoto.DataBind();
    }

    /// <summary>
    /// Stores the bare file name and the original uploaded bytes for the later save; nothing is
    /// written to the database here. A scaled copy is written to the icons folder for the preview.
    /// The preview URL is returned through CallbackData so the client-side upload control can show
    /// it.
    /// </summary>
    protected void UploadControl_FileUploadComplete(object sender, FileUploadCompleteEventArgs e)
    {
        iconFileName = System.IO.Path.GetFileName(e.UploadedFile.FileName);
        iconFileBytes = e.UploadedFile.FileBytes;

        string folder = System.IO.Path.Combine(TimeTrackLogic.IconsPath, iconFileName);
        // The scaled copy is always saved in JPEG format under the uploaded file name, whatever
        // the file's extension.
        Utils.ScaleImage(new System.Drawing.Bitmap(System.Drawing.Image.FromStream(e.UploadedFile.FileContent)), out _).Save(folder, System.Drawing.Imaging.ImageFormat.Jpeg);

        Guid guid;
        string guidString;

        // Same cache-busting query value as in BindDetails, so each upload gets a new preview URL
        // even when the file name repeats.
        guid = Guid.NewGuid();
        guidString = Convert.ToBase64String(guid.ToByteArray());
        guidString = guidString.Replace("=", "");
        guidString = guidString.Replace("+", "");
        iconPath = TimeTrackLogic.IconsUrl + iconFileName + "?r=" + guidString;

        ASPxImagePhoto.ImageUrl = iconPath;
        ASPxImagePhoto.DataBind();

        e.CallbackData = iconPath;
    }
}
