/*
 * Drives an ASP.NET Web Forms page built on DevExpress controls that creates or edits one device
 * record. Whether the page creates or edits depends only on whether the query string carries
 * idDevice. On the first request, Page_Load checks permissions, labels the controls, fills the
 * brand combo and, when editing, copies the cached DeviceDto into the form. A brand change calls
 * BindComboBoxModel, which filters the models, gives each an image, and keeps the filtered list in
 * session so every later request can rebind the model combo from it. ButtonAdd_Click validates the
 * form, copies it into a DeviceDto, derives the device type from the chosen model through
 * GetDeviceType, saves through the database layer and then updates the in-memory device lists.
 */
using DevExpress.Web;
using System;
using System.Collections.Generic;
using System.Linq;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using time.track.utils;
using Shared = time.track.logic.Shared;

public partial class DeviceDetails : BasePageExtended
{
    #region Vars

    /// <summary>
    /// Stored in the user's session under a fixed key rather than on the page, so the value
    /// outlives postbacks and is shared by every page of that session that uses the same key;
    /// Session.Add replaces any earlier value under that key. It is read only by configOptions,
    /// which compares it as a string against exact lowercase, hyphenated GUID texts.
    /// </summary>
    public string IdDevicesType
    {
        get { return (string)Session["IdDevicesType"]; }
        set { Session.Add("IdDevicesType", value); }
    }

    /// <summary>
    /// Holds the brand-filtered model list in session so Page_Load can rebind the model combo on
    /// each postback and callback without filtering again. BindComboBoxModel sets it, and the brand
    /// change handler sets it to null when no brand is selected. The list is new, but its items are
    /// the same objects as in AuxiliarTables.DeviceTypeModels, so changes made to them show up
    /// there as well.
    /// </summary>
    public List<DeviceTypeModelDto> ModelList
    {
        get { return (List<DeviceTypeModelDto>)Session["ModelList"]; }
        set { Session.Add("ModelList", value); }
    }
    #endregion

    #region Events
    /// <summary>
    /// Runs on every request. The first GET request does the one-time setup, and every request ends
    /// by rebinding the model combo from session. Any exception is logged with its message and
    /// swallowed, so the page still renders with whatever setup finished before the failure.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // Read permission is checked on every request, including postbacks and callbacks. When
            // it fails, the method returns before anything else, including the model combo rebind
            // below.
            if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalConfigurationsDevicesRead))
                return;

            // The setup below runs once, on the first GET request. Postbacks keep control values
            // through the page's own state, and rebinding here would overwrite what the user
            // typed.
            if (!IsCallback && !IsPostBack)
            {
                // A missing idDevice key means create mode. Any value at all, even an empty or
                // malformed one, means edit mode, and malformed values are handled further down.
                bool wantToCreate = Request.QueryString["idDevice"] == null;

                //check if have access
                if ((TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalConfigurationsDevicesCreate) == false && wantToCreate) ||
                    (TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalConfigurationsDevicesUpdate) == false && !wantToCreate))
                {
                    // Create mode needs the create function and edit mode needs the update
                    // function. The check is repeated in ButtonAdd_Click because a save postback
                    // never passes through this first-load branch.
                    ShowAlertBox(Resx.YouAreNotAllowedToAccessThisPage, "Warning", TimeTrackLogic.Logic.EmployeeDetails.HomeUrl);
                    return;
                }

                //apply language resources
                loadLanguageResources();

                //add audit in page
                AddViewPageAudit("Devices");

                //load data
                loadData();

                //get details
                if (!wantToCreate)
                {
                    // This runs after loadData, so the brand combo already has its items when
                    // BindDetails sets its value.
                    Guid idDevice;

                    // TryParse keeps a malformed id from throwing. Such an id is reported instead
                    // of ending in the outer catch.
                    if (Guid.TryParse(Request.QueryString["idDevice"], out idDevice))
                    {
                        // The device is looked up in the cached list for the logged-in employee,
                        // not fetched from the database. An id that parses but is not in that list
                        // gives null, and BindDetails then leaves the form empty.
                        DeviceDto device = TimeTrackLogic.Logic.EmployeeDetails.DeviceList.FirstOrDefault(x => x.IdDevices == idDevice);
                        BindDetails(device);
                    }
                    else
                    {
                        // The message text is hard-coded here, unlike the resource strings used
                        // elsewhere. The third argument is a page name, while the other calls in
                        // this file pass an empty string or a home URL there.
                        ShowAlertBox("O id não é válido!", "Warning", "DeviceList.aspx");
                        return;
                    }
                }
            }

            // This runs on every request, because the first-load branch is skipped on postbacks
            // and callbacks, and the brand handler only binds the models when the brand changes.
            // ModelList is null until a brand has been bound, so a fresh create page skips this
            // step.
            if (ModelList != null)
            {
                this.ASPxComboBoxModel.DataSource = this.ModelList;
                this.ASPxComboBoxModel.DataBind();
            }
        }
        catch (Exception ex)
        {
            // Only the message and the exception are logged. The user sees no alert, and the page
            // goes on with a partial setup.
            Shared.Log.Error(ex.Message, ex);
        }
    }

    /// <summary>
    /// Gives every known brand a logo path and binds the brand combo. It also hides the fleet
    /// controls when BrandConfig is on. It is called only from the first-load branch of Page_Load.
    /// </summary>
    private void loadData()
    {
        //set image for device brands
        foreach (var deviceBrand in TimeTrackLogic.Logic.AuxiliarTables.DeviceTypeBrands)
        {
            // The ImageUrl is written onto the brand objects in the shared AuxiliarTables list.
            // Because the assignment compiles inside foreach, the items are reference types, so
            // each write changes the shared object. A brand whose id matches none of these
            // constants keeps whatever ImageUrl it had before.
            if (deviceBrand.IdDevicesTypeBrand == Oids.idDevicesTypeBrandAnviz)//Anviz
            {
                deviceBrand.ImageUrl = "~/Content/images/png/Devices/brand/anviz.png";
            }
            else if (deviceBrand.IdDevicesTypeBrand == Oids.idDevicesTypeBrandHikivision)
            {//Hikivision
                deviceBrand.ImageUrl = "~/Content/images/png/Devices/brand/hikivision.png";
            }
            else if (deviceBrand.IdDevicesTypeBrand == Oids.idDevicesTypeBrandKimaldi)
            {//Kimaldi
                deviceBrand.ImageUrl = "~/Content/images/png/Devices/brand/kimaldi.png";
            }
            else if (deviceBrand.IdDevicesTypeBrand == Oids.idDevicesTypeBrandOthers)
            {//Outros
                deviceBrand.ImageUrl = "~/Content/images/png/Devices/brand/outros.png";
            }
            else if (deviceBrand.IdDevicesTypeBrand == Oids.idDevicesTypeBrandSuprema)
            {//Suprema
                deviceBrand.ImageUrl = "~/Content/images/png/Devices/brand/suprema.png";
            }
            else if (deviceBrand.IdDevicesTypeBrand == Oids.idDevicesTypeBrandVirdi)
            {//Virdi
                deviceBrand.ImageUrl = "~/Content/images/png/Devices/brand/virdi.png";
            }
            else if (deviceBrand.IdDevicesTypeBrand == Oids.idDevicesTypeBrandZK)
            {//ZK
                deviceBrand.ImageUrl = "~/Content/images/png/Devices/brand/zkteco.png";
            }
        }

        // With ValueType set to Guid, the combo's Value comes back as a boxed Guid, which is why
        // ButtonAdd_Click can unbox it with a direct (Guid) cast.
        this.ASPxComboBoxBrand.ValueField = "IdDevicesTypeBrand";
        this.ASPxComboBoxBrand.TextField = "Name";
        this.ASPxComboBoxBrand.ImageUrlField = "ImageUrl";
        this.ASPxComboBoxBrand.ValueType = typeof(Guid);
        ASPxComboBoxBrand.DataSource = TimeTrackLogic.Logic.AuxiliarTables.DeviceTypeBrands;
        ASPxComboBoxBrand.DataBind();

        // Config flag de branch e esconder flag de frota
        if (TimeTrackLogic.BrandConfig)
        {
            // These controls are only hidden. ButtonAdd_Click still reads the fleet text boxes and
            // the checkbox and writes them to the device, whether or not they are visible.
            this.ASPxLabelfleetURL.Visible = false;
            this.ASPxTextBoxfleetURL.Visible = false;
            this.ASPxLabelfleetU.Visible = false;
            this.ASPxTextBoxfleetU.Visible = false;
            this.ASPxLabelfleetP.Visible = false;
            this.ASPxTextBoxfleetP.Visible = false;
            this.ASPxLabelfleetImei.Visible = false;
            this.ASPxTextBoxfleetImei.Visible = false;
            this.ASPxCheckBoxfleetActive.Visible = false;
        }
    }

    /// <summary>
    /// Copies a cached device into the form controls. A null device leaves every control unchanged,
    /// so a page opened with an unknown id looks like an empty create form while still saving in
    /// edit mode.
    /// </summary>
    private void BindDetails(DeviceDto device)
    {
        if (device != null)
        {
            this.ASPxTextBoxName.Text = device.Name;
            this.ASPxTextBoxLocation.Text = device.Location;
            this.ASPxTextBoxNumber.Text = device.Number.ToString();
            this.ASPxCheckBoxEnable.Checked = device.Enable;
            this.ASPxCheckBoxTimeDevice.Checked = device.IsTimeDevice;
            this.ASPxCheckBoxAccessDevice.Checked = device.IsAccessDevice;

            // This selects the matching item only when a brand with that Guid is among the items
            // loadData bound. Otherwise SelectedItem stays null, and the model combo is neither
            // filled nor set.
            this.ASPxComboBoxBrand.Value = device.IdDevicesTypeBrand;

            if (ASPxComboBoxBrand.SelectedItem != null)
            {
                // The models must be bound before the model value is set on the next line, so the
                // value can match an item. This also sets ModelList in session for later requests.
                // Calling .Value is safe here because a null brand id would have left SelectedItem
                // null.
                BindComboBoxModel(device.IdDevicesTypeBrand.Value);

                this.ASPxComboBoxModel.Value = device.IdDevicesTypeModel;
            }

            this.ASPxTextBoxIP.Text = device.IpAddress;
            // Port and Number are shown as plain text. On save they are parsed back with TryParse,
            // and anything below 1 is rejected.
            this.ASPxTextBoxPort.Text = device.Port.ToString();

            this.ASPxTextBoxSerialNumber.Text = device.SerialNumber;
            this.ASPxTextBoxL.Text = device.CommunicationLogin;
            this.ASPxTextBoxCommunicationPassword.Text = device.CommunicationPassword;

            this.ASPxCheckBoxADMS.Checked = device.IsAdms;
            // The two integer mode flags are mapped to checkboxes only for the value 1. Any other
            // stored number, such as 2, shows as unchecked and is saved back as 0.
            this.ASPxCheckBoxClientMode.Checked = device.AnvizMode == 1;
            this.ASPxCheckBoxServerMode.Checked = device.SupremaMode == 1;
            this.ASPxCheckBoxImportFP.Checked = device.ImportFingerPrints;
            this.ASPxCheckBoxImportFaces.Checked = device.ImportFaces;
            this.ASPxCheckBoxDeleteMovimentsAfterImport.Checked = device.DeleteMovimentsAfterImport;

            this.ASPxCheckBoxfleetActive.Checked = device.FleetActive;

            // The spin edits take the stored integers directly. On save, Convert.ToInt32 turns
            // their values back into ints.
            this.ASPxSpinEditTimezone.Value = device.DeviceTimeZone;
            this.ASPxSpinEditValueAddInSummerTime.Value = device.ValueAddInSummerTime;
            this.ASPxSpinEdittimezonePushDevices.Value = device.TimezonePushDevices;
            this.ASPxCheckBoxTimeAndAccessMovementDefinedInDevice.Checked = device.TimeAndAccessMovementDefinedInDevice;
            this.ASPxCheckBoxExclusiveTaskDevice.Checked = device.ExclusiveTaskDevice;

            // The fleet fields are filled even when BrandConfig has hidden their controls.
            this.ASPxTextBoxfleetURL.Text = device.FleetURL;
            this.ASPxTextBoxfleetU.Text = device.FleetUsername;
            this.ASPxTextBoxfleetP.Text = device.FleetPassword;
            this.ASPxTextBoxfleetImei.Text = device.FleetImei;

        }
    }

    /// <summary>
    /// Sets the localized texts for the breadcrumb, header, buttons, labels, checkboxes and model
    /// combo column captions. It runs only on the first request, before loadData.
    /// </summary>
    private void loadLanguageResources()
    {
        //styles and titles
        this.UpdateBreadcrumbText(Resx.Devices, Resx.Devices);
        // The menu keys are fixed strings. They must match the menu item names used by
        // SetActiveMenuItems in the base page.
        this.SetActiveMenuItems("ParentDevices", "Devices");

        //labels and global elements
        this.PageHeaderLabel.Text = Resx.Devices;

        //buttons
        this.ButtonSave.Text = Resx.Save;

        //labels
        this.ASPxLabelName.Text = "*" + Resx.Name + ":";
        // A leading asterisk marks the fields that ButtonAdd_Click requires: name, number, brand,
        // model, port and serial number. Location has no asterisk and is never validated. IP is
        // validated on save even though its label is not set here.
        this.ASPxLabelLocation.Text = Resx.Localization + ":";
        this.ASPxLabelNumber.Text = "*" + Resx.Number + ":";
        this.ASPxCheckBoxEnable.Text = Resx.ActiveM;

        this.ASPxCheckBoxTimeDevice.Text = Resx.AssiduityDevice;
        this.ASPxCheckBoxAccessDevice.Text = Resx.AccessDevice;

        //buttons
        this.ButtonBack.Text = Resx.Back;

        //comboBoxes
        this.ASPxLabelDeviceBrand.Text = "*" + Resx.DeviceBrand + ":";
        this.ASPxLabelDeviceModel.Text = "*" + Resx.DeviceModel + ":";

        //textboxes
        this.ASPxLabelPort.Text = "*" + Resx.Port + ":";
        this.ASPxLabelSerialNumber.Text = "*" + Resx.SerialNumber + ":";
        this.ASPxLabelCommunicationPassword.Text = Resx.PasswordCommunication + ":";

        this.ASPxCheckBoxClientMode.Text = Resx.ClientMode;
        this.ASPxCheckBoxServerMode.Text = Resx.ServerMode;

        this.ASPxCheckBoxImportFP.Text = Resx.ImportFingerprints;
        this.ASPxCheckBoxImportFaces.Text = Resx.ImportFaces;
        this.ASPxCheckBoxDeleteMovimentsAfterImport.Text = Resx.DeleteDeviceMovesAfterEachImport;
        this.ASPxCheckBoxTimeAndAccessMovementDefinedInDevice.Text = Resx.MovementClassificationDefinedInTheDevice;
        this.ASPxCheckBoxExclusiveTaskDevice.Text = Resx.ExclusiveTaskDevice;

        //header in columns
        this.ASPxComboBoxModel.Columns[0].Caption = Resx.Reference;
        // Columns are indexed by position, so the model combo needs at least two columns. With
        // fewer, this throws, and Page_Load's catch then skips the audit, loadData and the detail
        // binding.
        this.ASPxComboBoxModel.Columns[1].Caption = Resx.Name;
    }

    /// <summary>
    /// Handles the save button for both create and edit. It runs required-field checks, then the
    /// permission check, then copies the form into a DTO, then range checks, and then adds or
    /// updates. Each failing check shows a warning and returns at once, so the user sees only the
    /// first problem.
    /// </summary>
    protected void ButtonAdd_Click(object sender, EventArgs e)
    {
        //validations
        if (this.ASPxTextBoxName.Text.CompareTo(string.Empty) == 0)
        {
            // CompareTo(string.Empty) == 0 is true only for an empty string, so a name made only
            // of spaces passes this check and the ones that follow.
            ShowAlertBox(Resx.PleaseFillOutTheFieldOfAssignmentName, "Warning", "");
            return;
        }
        if (this.ASPxTextBoxIP.Text.CompareTo(string.Empty) == 0)
        {
            ShowAlertBox(Resx.YouHaveToFillInTheIp, "Warning", "");
            return;
        }
        if (this.ASPxTextBoxPort.Text.CompareTo(string.Empty) == 0)
        {
            ShowAlertBox(Resx.YouHaveToFillInThePort, "Warning", "");
            return;
        }
        if (this.ASPxTextBoxNumber.Text.CompareTo(string.Empty) == 0)
        {
            ShowAlertBox(Resx.YouHaveToFillInTheNumber, "Warning", "");
            return;
        }
        if (this.ASPxTextBoxSerialNumber.Text.CompareTo(string.Empty) == 0)
        {
            ShowAlertBox(Resx.YouHaveToFillInTheSerialNumber, "Warning", "");
            return;
        }
        // The brand and model checks also guarantee that SelectedItem is non-null later on, which
        // the (Guid) casts and GetDeviceType rely on.
        if (this.ASPxComboBoxBrand.SelectedItem == null)
        {
            ShowAlertBox(Resx.YouHaveToFillInTheDeviceBrand, "Warning", "");
            return;
        }
        if (this.ASPxComboBoxModel.SelectedItem == null)
        {
            ShowAlertBox(Resx.YouHaveToFillInTheDeviceModel, "Warning", "");
            return;
        }

        // Create or edit mode is worked out again from the query string, which stays the same
        // across postbacks. After a successful create, further saves on the same page therefore
        // create more devices.
        bool wantToCreate = Request.QueryString["idDevice"] == null;

        //check if have access
        if ((TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalConfigurationsDevicesCreate) == false && wantToCreate) ||
            (TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalConfigurationsDevicesUpdate) == false && !wantToCreate))
        {
            // This repeats the first-load permission rule on the server at save time. Redirecting
            // to the home URL sends the user off the page.
            ShowAlertBox(Resx.YouAreNotAllowedToAccessThisPage, "Warning", TimeTrackLogic.Logic.EmployeeDetails.HomeUrl);
            return;
        }

        //get device for update operation if we want to update
        var device = wantToCreate ? new DeviceDto() :
            TimeTrackLogic.Logic.EmployeeDetails.DeviceList.FirstOrDefault(x => x.IdDevices == Guid.Parse(Request.QueryString["idDevice"]));

        // In edit mode, device is the object held in EmployeeDetails.DeviceList, so these
        // assignments change that cached object directly. The cached copy keeps the form values
        // even if a later range check fails or the database update returns false.
        device.Name = this.ASPxTextBoxName.Text;
        device.Location = this.ASPxTextBoxLocation.Text;
        // Text that is not a number becomes 0. For example "abc" gives 0, which the Number < 1
        // check below then rejects with the terminal number message.
        device.Number = int.TryParse(this.ASPxTextBoxNumber.Text, out int number) ? number : 0;
        device.Enable = this.ASPxCheckBoxEnable.Checked;
        device.IsTimeDevice = this.ASPxCheckBoxTimeDevice.Checked;
        device.IsAccessDevice = this.ASPxCheckBoxAccessDevice.Checked;
        // This unboxes the Guid produced by the combo's ValueType. The same value is written again
        // below under a SelectedItem guard.
        device.IdDevicesTypeBrand = (Guid)this.ASPxComboBoxBrand.Value;
        device.IpAddress = this.ASPxTextBoxIP.Text;
        // A port that is not a number also becomes 0. So "http" and "0" both end at the
        // ThePortHasToBeANumber alert, and so does a negative port such as "-5".
        device.Port = int.TryParse(this.ASPxTextBoxPort.Text, out int port) ? port : 0;
        device.SerialNumber = this.ASPxTextBoxSerialNumber.Text;
        device.CommunicationLogin = this.ASPxTextBoxL.Text;
        device.CommunicationPassword = this.ASPxTextBoxCommunicationPassword.Text;
        device.IsAdms = this.ASPxCheckBoxADMS.Checked;
        // Each checkbox becomes the integer 1 or 0, mirroring the == 1 test in BindDetails.
        device.AnvizMode = ASPxCheckBoxClientMode.Checked ? 1 : 0;
        device.SupremaMode = ASPxCheckBoxServerMode.Checked ? 1 : 0;
        device.ImportFingerPrints = ASPxCheckBoxImportFP.Checked;
        device.ImportFaces = ASPxCheckBoxImportFaces.Checked;
        device.DeleteMovimentsAfterImport = ASPxCheckBoxDeleteMovimentsAfterImport.Checked;
        device.FleetActive = ASPxCheckBoxfleetActive.Checked;

        // A null spin value converts to 0. A fractional value is rounded to the nearest integer,
        // with halves going to the even neighbour, so 2.5 becomes 2 and 3.5 becomes 4.
        device.DeviceTimeZone = Convert.ToInt32(this.ASPxSpinEditTimezone.Value);
        device.ValueAddInSummerTime = Convert.ToInt32(this.ASPxSpinEditValueAddInSummerTime.Value);
        device.TimezonePushDevices = Convert.ToInt32(this.ASPxSpinEdittimezonePushDevices.Value);
        device.TimeAndAccessMovementDefinedInDevice = ASPxCheckBoxTimeAndAccessMovementDefinedInDevice.Checked;
        device.ExclusiveTaskDevice = ASPxCheckBoxExclusiveTaskDevice.Checked;

        // The fleet fields are saved from the text boxes even when BrandConfig hid them. In that
        // case they hold whatever BindDetails loaded, or empty text on create.
        device.FleetURL = ASPxTextBoxfleetURL.Text;
        device.FleetUsername = ASPxTextBoxfleetU.Text;
        device.FleetPassword = ASPxTextBoxfleetP.Text;
        device.FleetImei = ASPxTextBoxfleetImei.Text;

        //device type
        device.Type = GetDeviceType();

        //Erro que por vezes atualiza o dispositivo na db para o iClock
        if (device.Type == Oids.idDevicesType)
        {
            // GetDeviceType returns idDevicesType both for its first group of models and for any
            // model it does not recognise. This replacement means neither case is ever saved with
            // that value: both are stored as idDevicesTypeZKiFace.
            device.Type = Oids.idDevicesTypeZKiFace;
        }

        if (ASPxComboBoxBrand.SelectedItem != null)
        {
            device.IdDevicesTypeBrand = (Guid)this.ASPxComboBoxBrand.Value;
        }

        if (ASPxComboBoxModel.SelectedItem != null)
        {
            // This is the only place the model Guid is copied from the form. Like the brand, it
            // unboxes the Guid set by ValueType in BindComboBoxModel.
            device.IdDevicesTypeModel = (Guid)this.ASPxComboBoxModel.Value;
        }

        //validations
        if (device.Port < 1)
        {
            // The range checks come after the DTO has been filled, because they read the parsed
            // values. Port must be at least 1, and no upper limit is checked, so 70000 passes.
            ShowAlertBox(Resx.ThePortHasToBeANumber, "Warning", "");
            return;
        }

        if (device.Number < 1)
        {
            // The terminal number must be at least 1. For example, "0" or a value that failed to
            // parse is stopped here before any database call.
            ShowAlertBox(Resx.TheFieldTerminalNumberCantBeLessThan1, "Warning", "");
            return;
        }

        //ADD AND UPDATE
        if (wantToCreate)
        {
            // The database call decides success. Only then is the same DTO reference added to both
            // in-memory lists, so both lists hold one shared object for the new device.
            if (TimeTrackLogic.Logic.Database.AddDeviceDto(device))
            {
                //update local list
                TimeTrackLogic.Logic.EmployeeDetails.DeviceList.Add(device);

                //update auxiliar table
                TimeTrackLogic.Logic.AuxiliarTables.Devices.Add(device);

                //clear all inputs
                this.ASPxTextBoxName.Text = "";
                // Only the name, IP and serial number are cleared. Brand, model, port, number and
                // the checkboxes keep their values for the next entry, and the page stays open
                // because the redirect argument is empty.
                this.ASPxTextBoxIP.Text = "";
                this.ASPxTextBoxSerialNumber.Text = "";

                //show alert box
                ShowAlertBox(Resx.DeviceSuccessfullyAdded, "Success", "");
            }
            else
            {
                //show alert box
                ShowAlertBox(Resx.ErrorAddingDevice, "Error", "");
            }
        }
        else
        {
            // On success, the shared Devices table is refreshed. The alert then sends the user
            // back to the device list, while a failure keeps the form open.
            if (TimeTrackLogic.Logic.Database.UpdateDeviceDto(device))
            {
                //update local object
                var localDivice = TimeTrackLogic.Logic.AuxiliarTables.Devices.FirstOrDefault(d => d.IdDevices == device.IdDevices);

                //if is not null, update custom fields
                if (localDivice != null)
                {
                    // UpdateFrom copies the saved values onto the auxiliary table's own object for
                    // this id. A device missing from that table is skipped and nothing is added.
                    localDivice.UpdateFrom(device);
                }

                //show alert box
                ShowAlertBox(Resx.SuccessfullyModifiedDevice, "Success", "DeviceList.aspx");
            }
            else
            {
                //show alert box
                ShowAlertBox(Resx.ErrorModifiedDevice, "Error", "");
            }
        }
    }

    /// <summary>
    /// Redirect(string) ends the current response, so no code after this call runs in this request.
    /// The "~" is resolved against the application root.
    /// </summary>
    protected void ButtonBack_Click(object sender, EventArgs e)
    {
        this.Page.Response.Redirect("~/Devices/DeviceList.aspx");
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// Sets which communication fields can be edited for the device type held in the IdDevicesType
    /// session value. When doChanges is true, it also overwrites their values with fixed defaults,
    /// so false only changes the Enabled states and keeps what the user entered. A null or unlisted
    /// type matches no case and changes nothing.
    /// </summary>
    private void configOptions(bool doChanges)
    {
        switch (IdDevicesType)
        {
            //default Attendence
            case "bf77c7a5-301c-41d2-bd5f-1ffae2229e33": //ASFR1200
            case "1425918c-d245-47c5-be23-9cae40e31862": //ASFR1500
            case "304014cd-fdd7-4996-ad41-fdcd0e1455f0": //ASRPEH2
            case "00df803b-453f-489a-a052-68c4a76d2991": //ASPFFP01
            case "00df803b-453f-489a-a052-68c4a76d2992": //ASPFFD07
            case "7d2495a1-fa23-40a0-a1f2-5f387ebd768b": //ASF09
            case "57da021f-b2a9-4104-93c2-f4a38d73524b": //ASTRULA06
            case "2c15c7ac-8fbc-4f47-8f47-c18269bfcf03": //ASTRULA12
            case "dfb2ae7d-5e68-4949-80b5-27b790528e3f": //ASMB700
            case "6ad93fd3-90c9-4534-a679-41b10616f713": //ASMB800
            case "d43e88a2-0717-401e-a640-96aa4d337ab8": //ASDTFP05
                // Each group below follows the same pattern: the Enabled state is always applied,
                // and the value is reset only under doChanges. In this group of eleven types,
                // login and password are disabled and cleared, ADMS stays enabled, both mode
                // checkboxes are disabled and unchecked, and fingerprint import is enabled and
                // checked.
                if (doChanges)
                {
                    this.ASPxTextBoxPort.Text = "4370";
                }
                this.ASPxTextBoxL.Enabled = false;
                if (doChanges)
                {
                    this.ASPxTextBoxL.Text = "";
                }
                this.ASPxTextBoxCommunicationPassword.Enabled = false;
                if (doChanges)
                {
                    this.ASPxTextBoxCommunicationPassword.Text = "";
                }
                // ADMS is enabled here but its value is left alone. Its CheckedChanged handler
                // later switches the port between its two fixed values.
                this.ASPxCheckBoxADMS.Enabled = true;
                this.ASPxCheckBoxClientMode.Enabled = false;
                if (doChanges)
                {
                    this.ASPxCheckBoxClientMode.Checked = false;
                }
                this.ASPxCheckBoxServerMode.Enabled = false;
                if (doChanges)
                {
                    this.ASPxCheckBoxServerMode.Checked = false;
                }
                this.ASPxCheckBoxImportFP.Enabled = true;
                if (doChanges)
                {
                    this.ASPxCheckBoxImportFP.Checked = true;
                }
                break;
            //Biometric
            case "f6af72fb-4bc6-4e94-a056-e1c89efebdfd":    //AS160
            case "60124f46-0695-47be-a207-6082c344fb71":    //AS260
                if (doChanges)
                {
                    // For these two types, ADMS is turned off and only the client mode checkbox is
                    // enabled, and its checked value is left untouched. Server mode is disabled
                    // and unchecked, and fingerprint import is enabled and checked.
                    this.ASPxTextBoxPort.Text = "5010";
                }
                this.ASPxTextBoxL.Enabled = false;
                if (doChanges)
                {
                    this.ASPxTextBoxL.Text = "";
                }
                this.ASPxTextBoxCommunicationPassword.Enabled = false;
                if (doChanges)
                {
                    this.ASPxTextBoxCommunicationPassword.Text = "";
                }
                this.ASPxCheckBoxADMS.Enabled = false;
                if (doChanges)
                {
                    this.ASPxCheckBoxADMS.Checked = false;
                }
                this.ASPxCheckBoxClientMode.Enabled = true;
                this.ASPxCheckBoxServerMode.Enabled = false;
                if (doChanges)
                {
                    this.ASPxCheckBoxServerMode.Checked = false;
                }
                this.ASPxCheckBoxImportFP.Enabled = true;
                if (doChanges)
                {
                    this.ASPxCheckBoxImportFP.Checked = true;
                }
                break;
            //card
            case "5d317201-bb42-4227-a37d-781d55cb125f":    //ASC31
                if (doChanges)
                {
                    // This single type is the only one that enables the login and password boxes,
                    // clearing them under doChanges so the user must enter new credentials. Every
                    // checkbox, fingerprint import included, is disabled and unchecked.
                    this.ASPxTextBoxPort.Text = "80";
                }
                this.ASPxTextBoxL.Enabled = true;
                if (doChanges)
                {
                    this.ASPxTextBoxL.Text = "";
                }
                this.ASPxTextBoxCommunicationPassword.Enabled = true;
                if (doChanges)
                {
                    this.ASPxTextBoxCommunicationPassword.Text = "";
                }
                this.ASPxCheckBoxADMS.Enabled = false;
                if (doChanges)
                {
                    this.ASPxCheckBoxADMS.Checked = false;
                }
                this.ASPxCheckBoxClientMode.Enabled = false;
                if (doChanges)
                {
                    this.ASPxCheckBoxClientMode.Checked = false;
                }
                this.ASPxCheckBoxServerMode.Enabled = false;
                if (doChanges)
                {
                    this.ASPxCheckBoxServerMode.Checked = false;
                }
                this.ASPxCheckBoxImportFP.Enabled = false;
                if (doChanges)
                {
                    this.ASPxCheckBoxImportFP.Checked = false;
                }
                break;
            //Contagem de pessoas
            case "ff856601-7068-4aaf-b59e-fefa5654e9d3":    //ASTCC01
                if (doChanges)
                {
                    // For this single type, login, password, ADMS and both mode checkboxes are
                    // disabled and reset, and fingerprint import is the only checkbox left enabled
                    // and checked.
                    this.ASPxTextBoxPort.Text = "5005";
                }
                this.ASPxTextBoxL.Enabled = false;
                if (doChanges)
                {
                    this.ASPxTextBoxL.Text = "";
                }
                this.ASPxTextBoxCommunicationPassword.Enabled = false;
                if (doChanges)
                {
                    this.ASPxTextBoxCommunicationPassword.Text = "";
                }
                this.ASPxCheckBoxADMS.Enabled = false;
                if (doChanges)
                {
                    this.ASPxCheckBoxADMS.Checked = false;
                }
                this.ASPxCheckBoxClientMode.Enabled = false;
                if (doChanges)
                {
                    this.ASPxCheckBoxClientMode.Checked = false;
                }
                this.ASPxCheckBoxServerMode.Enabled = false;
                if (doChanges)
                {
                    this.ASPxCheckBoxServerMode.Checked = false;
                }
                this.ASPxCheckBoxImportFP.Enabled = true;
                if (doChanges)
                {
                    this.ASPxCheckBoxImportFP.Checked = true;
                }
                break;
            //Suprema
            case "784a4bb1-4c4b-43e6-8207-e575c8643e46": //GRBCFP160
            case "f34daccb-5441-495d-a9e5-67ad7234d0d5": //GRIN01
            case "c0598826-2bcd-49a3-84e3-e143a55d1c3b": //GRZS922
            case "4691422f-76b5-423b-a221-bfbc28aa8830": //GRS080C
            case "0e0d5693-15e4-41fe-8d58-5fce70077ef5": //GRA300
            case "8ee29a9c-3c15-434b-a35b-41405b338530": //GRFA1
            case "fd056a54-eed3-4ea0-97b9-da7e9734b6c9": //GRFF202
            case "8413ca58-45f0-411b-b85b-19c57ab09faf": //GRBC200
            case "ea4d23bd-b9a6-46c1-ad5e-083a0860bb6a": //GRF800
            case "4ce6cb71-bf6e-4301-b08b-95d424592084": //GRK0100
            case "6e18502a-e9b0-4f3d-b271-7c69b9cac668": //GRBC100
                // The default port depends on the exact type within this group of eleven. The
                // first listed value gives 51211, the two compared next give 1470, and the other
                // eight give 1471.
                if (IdDevicesType == "784a4bb1-4c4b-43e6-8207-e575c8643e46") //GRBCFP160
                {
                    if (doChanges)
                    {
                        this.ASPxTextBoxPort.Text = "51211";
                    }
                }
                else if (IdDevicesType == "0e0d5693-15e4-41fe-8d58-5fce70077ef5" || IdDevicesType == "8ee29a9c-3c15-434b-a35b-41405b338530")//GRA300 || GRFA1
                {
                    if (doChanges)
                    {
                        this.ASPxTextBoxPort.Text = "1470";
                    }
                }
                else
                {
                    if (doChanges)
                    {
                        this.ASPxTextBoxPort.Text = "1471";
                    }
                }
                this.ASPxTextBoxL.Enabled = false;
                if (doChanges)
                {
                    this.ASPxTextBoxL.Text = "";
                }
                this.ASPxTextBoxCommunicationPassword.Enabled = false;
                if (doChanges)
                {
                    this.ASPxTextBoxCommunicationPassword.Text = "";
                }
                this.ASPxCheckBoxADMS.Enabled = false;
                if (doChanges)
                {
                    this.ASPxCheckBoxADMS.Checked = false;
                }
                this.ASPxCheckBoxClientMode.Enabled = false;
                if (doChanges)
                {
                    this.ASPxCheckBoxClientMode.Checked = false;
                }
                // Server mode is enabled here without being reset, so its checked state stays as
                // bound or as the user left it. Client mode and ADMS are disabled and unchecked.
                this.ASPxCheckBoxServerMode.Enabled = true;
                this.ASPxCheckBoxImportFP.Enabled = true;
                if (doChanges)
                {
                    this.ASPxCheckBoxImportFP.Checked = true;
                }
                break;
        }
    }

    /// <summary>
    /// Filters the shared model table to the given brand, keeping only rows whose DeviceType flag
    /// is false. It then gives each kept model an image path and binds the result to the model
    /// combo. The list is saved in session so Page_Load can rebind it on later requests. A brand
    /// with no matching models binds an empty combo, and saving then stops at the model required
    /// check.
    /// </summary>
    private void BindComboBoxModel(Guid IdDevicesTypeBrand)
    {

        //this list will be everything that the brand has and isn't from devices (relógio de ponto)
        this.ModelList = TimeTrackLogic.Logic.AuxiliarTables.DeviceTypeModels.Where(x => x.DeviceType == false && x.IdDevicesTypeBrand == IdDevicesTypeBrand).ToList();

        //here I will separate  them
        foreach (var model in ModelList)
        {
            //ZKteco
            if (model.IdDevicesTypeModel == Oids.idDevicesTypeModelASFR1200)//ASFR1200
            {
                // The models are checked against these constants in order, and the first equal one
                // sets the image. As with the brands, ImageUrl is written onto objects shared with
                // AuxiliarTables.DeviceTypeModels.
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/ASFR1200.png";
            }
            else if (model.IdDevicesTypeModel == Oids.idDevicesTypeModelASFR1500)//ASFR1500
            {
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/ASFR1500.png";
            }
            else if (model.IdDevicesTypeModel == Oids.idDevicesTypeModelASRPEH2)//ASRPEH2
            {
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/ASRPEH2.png";
            }
            else if (model.IdDevicesTypeModel == Oids.idDevicesTypeModelASPFFP01)//ASPFFP01
            {
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/ASPFFP01.png";
            }
            else if (model.IdDevicesTypeModel == Oids.idDevicesTypeModelASPFFD07)//ASPFFD07
            {
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/ASPFFD07.png";
            }
            else if (model.IdDevicesTypeModel == Oids.idDevicesTypeModelASFP1022)//ASFP1022
            {
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/ASFP1022.png";
            }
            else if (model.IdDevicesTypeModel == Oids.idDevicesTypeModelASMA300)//ASMA300
            {
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/ASMA300.png";
            }
            else if (model.IdDevicesTypeModel == Oids.idDevicesTypeModelASMA500)//ASMA500
            {
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/ASMA500.png";
            }
            else if (model.IdDevicesTypeModel == Oids.idDevicesTypeModelASF09)//ASF09
            {
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/ASF09.png";
            }
            else if (model.IdDevicesTypeModel == Oids.idDevicesTypeModelASTF1700)//ASTF1700
            {
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/ASTF1700.png";
            }
            else if (model.IdDevicesTypeModel == Oids.idDevicesTypeModelAS160)//AS160
            {
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/AS160.png";
            }
            else if (model.IdDevicesTypeModel == Oids.idDevicesTypeModelAS260)//AS260
            {
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/AS260.png";
            }
            else if (model.IdDevicesTypeModel == Oids.idDevicesTypeModelAS460)//AS460
            {
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/AS460.png";
            }
            else if (model.IdDevicesTypeModel == Oids.idDevicesTypeModelASC31)//ASC31
            {
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/ASC31.png";
            }
            else if (model.IdDevicesTypeModel == Oids.idDevicesTypeModelASC32)//ASC32
            {
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/ASC32.png";
            }
            else if (model.IdDevicesTypeModel == Oids.idDevicesTypeModelASC33)//ASC33
            {
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/ASC33.png";
            }
            else if (model.IdDevicesTypeModel == Oids.idDevicesTypeModelASMB700)//ASMB700
            {
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/ASMB700.png";
            }
            else if (model.IdDevicesTypeModel == Oids.idDevicesTypeModelASMB800)//ASMB800
            {
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/ASMB800.png";
            }
            else if (model.IdDevicesTypeModel == Oids.idDevicesTypeModelASTRULA06)//ASTRULA06
            {
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/ASTRULA06.png";
            }
            else if (model.IdDevicesTypeModel == Oids.idDevicesTypeModelASTRULA12)//ASTRULA12
            {
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/ASTRULA12.png";
            }
            else if (model.IdDevicesTypeModel == Oids.idDevicesTypeModelASTLULA03)//ASTLULA03
            {
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/ASTLULA03.png";
            }
            else if (model.IdDevicesTypeModel == Oids.idDevicesTypeModelACCR10E)//ACCR10E
            {
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/ACCR10E.png";
            }
            else if (model.IdDevicesTypeModel == Oids.idDevicesTypeModelACCR10M)//ACCR10M
            {
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/ACCR10M.png";
            }
            else if (model.IdDevicesTypeModel == Oids.idDevicesTypeModelACCR10MW)//ACCR10MW
            {
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/ACCR10MW.png";
            }
            else if (model.IdDevicesTypeModel == Oids.idDevicesTypeModelAC9500)//AC9500
            {
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/AC9500.png";
            }
            else if (model.IdDevicesTypeModel == Oids.idDevicesTypeModelAC4500)//AC4500
            {
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/AC4500.png";
            }
            else if (model.IdDevicesTypeModel == Oids.idDevicesTypeModelACS20R)//ACS20R
            {
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/ACS20R.png";
            }
            else if (model.IdDevicesTypeModel == Oids.idDevicesTypeModelASTDFP05)//ASTDFP05
            {
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/ASTDFP05.png";
            }
            else if (model.IdDevicesTypeModel == Oids.idDevicesTypeModelGRSC403)//GRSC403
            {
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/GRSC403.png";
            }
            else if (model.IdDevicesTypeModel == Oids.idDevicesTypeModelGRBCFP160)//GRBCFP160
            {
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/GRBCFP160.png";
            }
            else if (model.IdDevicesTypeModel == Oids.idDevicesTypeModelGRA300)//GRA300
            {
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/GRA300.png";
            }
            else if (model.IdDevicesTypeModel == Oids.idDevicesTypeModelGRIN01)//GRIN01
            {
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/GRIN01.png";
            }
            else if (model.IdDevicesTypeModel == Oids.idDevicesTypeModelGRF101)//GRF101
            {
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/GRF101.png";
            }
            else if (model.IdDevicesTypeModel == Oids.idDevicesTypeModelGRFA1)//GRFA1
            {
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/GRFA1.png";
            }
            else if (model.IdDevicesTypeModel == Oids.idDevicesTypeModelGRFF202)//GRFF202
            {
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/GRFF202.png";
            }
            else if (model.IdDevicesTypeModel == Oids.idDevicesTypeModelGRZS922)//GRZS922
            {
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/GRZS922.png";
            }
            else if (model.IdDevicesTypeModel == Oids.idDevicesTypeModelGRS080C)//GRS080C
            {
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/GRS080C.png";
            }
            else if (model.IdDevicesTypeModel == Oids.idDevicesTypeModelGRA300W)//GRA300W
            {
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/GRA300W.png";
            }
            else if (model.IdDevicesTypeModel == Oids.idDevicesTypeModelGRA350)//GRA350
            {
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/GRA350.png";
            }
            else if (model.IdDevicesTypeModel == Oids.idDevicesTypeModelGRD200)//GRD200
            {
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/GRD200.png";
            }
            else if (model.IdDevicesTypeModel == Oids.idDevicesTypeModelGRWP01)//GRWP01
            {
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/GRWP01.png";
            }
            else if (model.IdDevicesTypeModel == Oids.idDevicesTypeModelGRBL00)//GRBL00
            {
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/GRBL00.png";
            }
            else if (model.IdDevicesTypeModel == Oids.idDevicesTypeModelGRBLN2)//GRBLN2
            {
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/GRBLN2.png";
            }
            else if (model.IdDevicesTypeModel == Oids.idDevicesTypeModelGRBT00)//GRBT00
            {
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/GRBT00.png";
            }
            else if (model.IdDevicesTypeModel == Oids.idDevicesTypeModelGRBTA2)//GRBTA2
            {
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/GRBTA2.png";
            }
            else if (model.IdDevicesTypeModel == Oids.idDevicesTypeModelGRBT02)//GRBT02
            {
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/GRBT02.png";
            }
            else if (model.IdDevicesTypeModel == Oids.idDevicesTypeModelGRBTL2)//GRBTL2
            {
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/GRBTL2.png";
            }
            else if (model.IdDevicesTypeModel == Oids.idDevicesTypeModelGBBEP0)//GBBEP0
            {
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/GBBEP0.png";
            }
            else if (model.IdDevicesTypeModel == Oids.idDevicesTypeModelGBBEW0)//GBBEW0
            {
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/GBBEW0.png";
            }
            else if (model.IdDevicesTypeModel == Oids.idDevicesTypeModelGBBEW2)//GBBEW2
            {
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/GBBEW2.png";
            }
            else if (model.IdDevicesTypeModel == Oids.idDevicesTypeModelGBBEP2)//GBBEP2
            {
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/GBBEP2.png";
            }
            else if (model.IdDevicesTypeModel == Oids.idDevicesTypeModelGBBER2)//GBBER2
            {
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/GBBER2.png";
            }
            else if (model.IdDevicesTypeModel == Oids.idDevicesTypeModelGRXP00)//GRXP00
            {
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/GRXP00.png";
            }
            else if (model.IdDevicesTypeModel == Oids.idDevicesTypeModelGRXP02)//GRXP02
            {
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/GRXP02.png";
            }
            else if (model.IdDevicesTypeModel == Oids.idDevicesTypeModelGRXPS2)//GRXPS2
            {
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/GRXPS2.png";
            }
            else if (model.IdDevicesTypeModel == Oids.idDevicesTypeModelGRXPD2)//GRXPD2
            {
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/GRXPD2.png";
            }
            else if (model.IdDevicesTypeModel == Oids.idDevicesTypeModelGRFS00)//GRFS00
            {
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/GRFS00.png";
            }
            else if (model.IdDevicesTypeModel == Oids.idDevicesTypeModelGRFS02)//GRFS02
            {
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/GRFS02.png";
            }
            else if (model.IdDevicesTypeModel == Oids.idDevicesTypeModelGRFL00)//GRFL00
            {
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/GRFL00.png";
            }
            else if (model.IdDevicesTypeModel == Oids.idDevicesTypeModelGRBM00)//GRBM00
            {
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/GRBM00.png";
            }
            else if (model.IdDevicesTypeModel == Oids.idDevicesTypeModelGRBMP2)//GRBMP2
            {
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/GRBMP2.png";
            }
            else if (model.IdDevicesTypeModel == Oids.idDevicesTypeModelGRAC500)//GRAC500
            {
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/GRAC500.png";
            }
            else if (model.IdDevicesTypeModel == Oids.idDevicesTypeModelGRAC510)//GRAC510
            {
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/GRAC510.png";
            }
            else if (model.IdDevicesTypeModel == Oids.idDevicesTypeModelGRAC200)//GRAC200
            {
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/GRAC200.png";
            }
            else if (model.IdDevicesTypeModel == Oids.idDevicesTypeModelGRAC210)//GRAC210
            {
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/GRAC210.png";
            }
            else if (model.IdDevicesTypeModel == Oids.idDevicesTypeModelGRAC220)//GRAC220
            {
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/GRAC220.png";
            }
            else if (model.IdDevicesTypeModel == Oids.idDevicesTypeModelGRFOH02)//GRFOH02
            {
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/GRFOH02.png";
            }
            else if (model.IdDevicesTypeModel == Oids.idDevicesTypeModelACPB02)//ACPB02
            {
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/ACPB02.png";
            }
            else if (model.IdDevicesTypeModel == Oids.idDevicesTypeModelASTLPR01)//ASTLPR01
            {
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/ASTLPR01.png";
            }
            else if (model.IdDevicesTypeModel == Oids.idDevicesTypeModelASTLPR02)//ASTLPR02
            {
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/ASTLPR02.png";
            }
            else if (model.IdDevicesTypeModel == Oids.idDevicesTypeModelASTLPR03)//ASTLPR03
            {
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/ASTLPR03.png";
            }
            else if (model.IdDevicesTypeModel == Oids.idDevicesTypeModelASTPCC01)//ASTPCC01
            {
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/ASTPCC01.png";
            }
            else if (model.IdDevicesTypeModel == Oids.idDevicesTypeModelASTPCC02)//ASTPCC02
            {
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/ASTPCC02.png";
            }
            else if (model.IdDevicesTypeModel == Oids.idDevicesTypeModelGRATRBC)//GRATRBC
            {
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/GRATRBC.png";
            }
            else if (model.IdDevicesTypeModel == Oids.idDevicesTypeModelACAR014)//ACAR014
            {
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/ACAR014.png";
            }
            else if (model.IdDevicesTypeModel == Oids.idDevicesTypeModelNG)//NG
            {
                // This model reuses the image file of the branch just above, so two different
                // models show the same picture.
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/ACAR014.png";
            }
            else if (model.IdDevicesTypeModel == Oids.idDevicesTypeModelT58)//T58
            {
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/T58.png";
            }
            else if (model.IdDevicesTypeModel == Oids.idDevicesTypeModelGRBC200)//GRBC200
            {
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/GRBC200.png";
            }
            else if (model.IdDevicesTypeModel == Oids.idDevicesTypeModelGRF800)//GRF800
            {
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/GRF800.png";
            }
            else if (model.IdDevicesTypeModel == Oids.idDevicesTypeModelGRFF210)//GRFF210
            {
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/GRFF210.png";
            }
            else if (model.IdDevicesTypeModel == Oids.idDevicesTypeModelGRK0100)//GRK0100
            {
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/GRK0100.png";
            }
            else if (model.IdDevicesTypeModel == Oids.idDevicesTypeModelGRBC100)//GRBC100
            {
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/GRBC100.png";
            }
            else if (model.IdDevicesTypeModel == Oids.idDevicesTypeModelGRFT100)//GRFT100
            {
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/GRFT100.png";
            }
            else if (model.IdDevicesTypeModel == Oids.idDevicesTypeModelQMPP102 || model.IdDevicesTypeModel == Oids.idDevicesTypeModelQMPP103)//QMPP102 || QMPP103
            {
                // Two model constants map to one image here, and the next few branches use file
                // names that differ from their model constants.
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/QMPP102.png";
            }
            else if (model.IdDevicesTypeModel == Oids.idDevicesTypeModelPCBoxTV)//PCboxTV
            {
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/QMPTV1.png";
            }
            else if (model.IdDevicesTypeModel == Oids.idDevicesTypeModelSpeedFaceRFID)//SpeedFaceRFID
            {
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/ASPFFP02.png";
            }
            else if (model.IdDevicesTypeModel == Oids.idDevicesTypeModelMobile)//Mobile
            {
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/mobile.png";
            }
            else if (model.IdDevicesTypeModel == Oids.idDevicesTypeModelGRF220)//GRF220
            {
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/GRF220.png";
            }
            else if (model.IdDevicesTypeModel == Oids.idDevicesTypeModelASPPFXPRO)//ASPPFXPRO
            {
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/ASPPFXPRO.png";
            }
            else if (model.IdDevicesTypeModel == Oids.idDevicesTypeModelEFace10)//EFace10
            {
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/GREF10WE.png";
            }
            else
            {
                // A model matching no constant gets the same image file as one of the listed
                // models, so new models added to the table still show a picture without any change
                // here.
                model.ImageUrl = "~/Content/Images/png/Devices/96x96/GRFF210.png";
            }
        }

        // ValueType Guid makes ASPxComboBoxModel.Value a boxed Guid, which the cast in
        // ButtonAdd_Click depends on. The value and text fields must match the DTO property names
        // used here.
        this.ASPxComboBoxModel.ValueField = "IdDevicesTypeModel";
        this.ASPxComboBoxModel.ImageUrlField = "ImageUrl";
        this.ASPxComboBoxModel.TextField = "Name";
        this.ASPxComboBoxModel.ValueType = typeof(Guid);
        ASPxComboBoxModel.DataSource = ModelList;
        ASPxComboBoxModel.DataBind();
    }

    /// <summary>
    /// Runs when the brand combo's value changes. It rebinds the model combo for the new brand, or
    /// empties it when no brand is selected.
    /// </summary>
    protected void ASPxComboBoxBrand_ValueChanged(object sender, EventArgs e)
    {
        if (this.ASPxComboBoxBrand.SelectedItem != null && this.ASPxComboBoxBrand.SelectedItem.Value != null)
        {
            // The value goes through ToString and Guid.Parse rather than a direct cast, which also
            // works because the combo's values are Guids.
            BindComboBoxModel(Guid.Parse(this.ASPxComboBoxBrand.SelectedItem.Value.ToString()));
        }
        else
        {
            // Clearing the session list stops Page_Load from rebinding stale models on the next
            // request. Binding a null DataSource empties the combo's items.
            ModelList = null;

            ASPxComboBoxModel.DataSource = null;
            ASPxComboBoxModel.DataBind();
        }
    }

    /// <summary>
    /// Gets device type based on model
    /// </summary>
    /// <returns></returns>
    protected Guid GetDeviceType()
    {
        // Starts from the general device type, which is returned when the model matches no group.
        // ButtonAdd_Click then replaces that result before saving.
        Guid deviceType = Oids.idDevicesType;

        // This reads SelectedItem without a null check, so callers must make sure a model is
        // selected; ButtonAdd_Click checks this before calling.
        if (ASPxComboBoxModel.SelectedItem.Value != null)
        {
            Guid model = Guid.Parse(ASPxComboBoxModel.SelectedItem.Value.ToString());

            // The groups are tested in order, and the first one containing the model decides the
            // type. A model listed in more than one group therefore always gets the earlier
            // group's type. This first group returns the same default value as an unmatched model.
            if (model == Oids.idDevicesTypeModelASFR1200 || model == Oids.idDevicesTypeModelASFR1500 || model == Oids.idDevicesTypeModelASRPEH2 || model == Oids.idDevicesTypeModelASTLULA03 || model == Oids.idDevicesTypeModelACCR10E || model == Oids.idDevicesTypeModelACCR10M || model == Oids.idDevicesTypeModelACCR10MW || model == Oids.idDevicesTypeModelAC9500 || model == Oids.idDevicesTypeModelAC4500 || model == Oids.idDevicesTypeModelACS20R || model == Oids.idDevicesTypeModelGRFOH02 || model == Oids.idDevicesTypeModelACS20R || model == Oids.idDevicesTypeModelACS20R)//relógios de ponto
            {
                deviceType = Oids.idDevicesType;
            }
            else if (model == Oids.idDevicesTypeModelASMA300 || model == Oids.idDevicesTypeModelASTF1700)
            {
                deviceType = Oids.idDevicesTypeZKBioRFID;
            }
            else if (model == Oids.idDevicesTypeModelGRSC403)
            {
                deviceType = Oids.idDevicesTypeZKRFID;
            }
            else if (model == Oids.idDevicesTypeModelASFP1022 || model == Oids.idDevicesTypeModelASF09 || model == Oids.idDevicesTypeModelGRBCFP160 || model == Oids.idDevicesTypeModelGRIN01 || model == Oids.idDevicesTypeModelGRZS922 || model == Oids.idDevicesTypeModelGRS080C || model == Oids.idDevicesTypeModelGRBC200 || model == Oids.idDevicesTypeModelGRF800 || model == Oids.idDevicesTypeModelGRK0100 || model == Oids.idDevicesTypeModelGRBC100 || model == Oids.idDevicesTypeModelGRF220)
            {
                deviceType = Oids.idDevicesTypeZKiClock;
            }
            else if (model == Oids.idDevicesTypeModelASMB700 || model == Oids.idDevicesTypeModelASMB800 || model == Oids.idDevicesTypeModelGRA300 || model == Oids.idDevicesTypeModelGRFA1 || model == Oids.idDevicesTypeModelGRFF202 || model == Oids.idDevicesTypeModelGRFF210 || model == Oids.idDevicesTypeModelASPFFP01 || model == Oids.idDevicesTypeModelSpeedFaceRFID || model == Oids.idDevicesTypeModelASPPFXPRO || model == Oids.idDevicesTypeModelEFace10)
            {
                deviceType = Oids.idDevicesTypeZKiFace;
            }
            else if (model == Oids.idDevicesTypeModelASMA500 || model == Oids.idDevicesTypeModelAS160 || model == Oids.idDevicesTypeModelAS260 || model == Oids.idDevicesTypeModelAS460)
            {
                deviceType = Oids.idDevicesTypeZKInbio;
            }
            else if (model == Oids.idDevicesTypeModelASC31 || model == Oids.idDevicesTypeModelASC32 || model == Oids.idDevicesTypeModelASC33)
            {
                deviceType = Oids.idDevicesTypeZKC3;
            }
            else if (model == Oids.idDevicesTypeModelASTRULA06 || model == Oids.idDevicesTypeModelASTRULA12)
            {
                deviceType = Oids.idDevicesTypeUHF;
            }
            else if (model == Oids.idDevicesTypeModelASFR1200 || model == Oids.idDevicesTypeModelASPFFD07 || model == Oids.idDevicesTypeModelASTDFP05)
            {
                // Because of the first-match rule, a model that also appears in an earlier branch
                // never reaches this one.
                deviceType = Oids.idDevicesTypeZkUniversal;
            }
            else if (model == Oids.idDevicesTypeModelGRA300W || model == Oids.idDevicesTypeModelGRA350 || model == Oids.idDevicesTypeModelGRD200 || model == Oids.idDevicesTypeModelGRWP01)
            {
                deviceType = Oids.idDevicesTypeAnviz;
            }
            else if (model == Oids.idDevicesTypeModelGRBL00)
            {
                deviceType = Oids.idDevicesTypeSupremaBiolite;
            }
            else if (model == Oids.idDevicesTypeModelGRBT00)
            {
                deviceType = Oids.idDevicesTypeSupremaBiostation;
            }
            else if (model == Oids.idDevicesTypeModelGBBEP0)
            {
                deviceType = Oids.idDevicesTypeSupremaBioEntry;
            }
            else if (model == Oids.idDevicesTypeModelGBBEW0)
            {
                deviceType = Oids.idDevicesTypeSupremaBioEntryW;
            }
            else if (model == Oids.idDevicesTypeModelGRBT02) //NOVO
            {
                deviceType = Oids.idDevicesTypeSupremaBiostation2;
            }
            else if (model == Oids.idDevicesTypeModelGRFS00)
            {
                deviceType = Oids.idDevicesTypeSupremaFacestation;
            }
            else if (model == Oids.idDevicesTypeModelGRXP00)
            {
                deviceType = Oids.idDevicesTypeSupremaXPass;
            }
            else if (model == Oids.idDevicesTypeModelGRBLN2 || model == Oids.idDevicesTypeModelGRBTA2 || model == Oids.idDevicesTypeModelGRBTL2 || model == Oids.idDevicesTypeModelGBBEW2 || model == Oids.idDevicesTypeModelGBBEP2 || model == Oids.idDevicesTypeModelGBBER2 || model == Oids.idDevicesTypeModelGRXP02 || model == Oids.idDevicesTypeModelGRXPS2 || model == Oids.idDevicesTypeModelGRXPD2 || model == Oids.idDevicesTypeModelGRFS02 || model == Oids.idDevicesTypeModelGRFL00)//NOVO
            {
                deviceType = Oids.idDevicesTypeSuprema2;
            }
            else if (model == Oids.idDevicesTypeModelGRAC500 || model == Oids.idDevicesTypeModelGRAC510 || model == Oids.idDevicesTypeModelGRAC200 || model == Oids.idDevicesTypeModelGRAC210 || model == Oids.idDevicesTypeModelGRAC220)
            {
                deviceType = Oids.idDevicesTypeVirdi;
            }
            else if (model == Oids.idDevicesTypeModelACPB02)
            {
                deviceType = Oids.idDevicesTypeKimaldi;
            }
            else if (model == Oids.idDevicesTypeModelASTLPR01 || model == Oids.idDevicesTypeModelASTLPR02 || model == Oids.idDevicesTypeModelASTLPR03)
            {
                deviceType = Oids.idDevicesTypeLPR;
            }
            else if (model == Oids.idDevicesTypeModelASTPCC01 || model == Oids.idDevicesTypeModelASTPCC02)
            {
                deviceType = Oids.idDevicesTypeCountPeople;
            }
            else if (model == Oids.idDevicesTypeModelGRATRBC)
            {
                deviceType = Oids.idDevicesTypeTaskDevice;
            }
            else if (model == Oids.idDevicesTypeModelACAR014 || model == Oids.idDevicesTypeModelACAR014)
            {
                deviceType = Oids.idDevicesTypeKMTronic;
            }
            else if (model == Oids.idDevicesTypeModelT58)
            {
                deviceType = Oids.idDevicesTypeT58;
            }
            else if (model == Oids.idDevicesTypeModelGRFT100)
            {
                deviceType = Oids.idDevicesTypeZKPatrol;
            }
            else if (model == Oids.idDevicesTypeModelQMPP102 || model == Oids.idDevicesTypeModelQMPP103)//LedPanel
            {
                deviceType = Oids.idDevicesTypeLedPanel;
            }
            else if (model == Oids.idDevicesTypeModelNG)//NG
            {
                deviceType = Oids.idDevicesTypeNG;
            }
            else if (model == Oids.idDevicesTypeModelPCBoxTV)//PCboxTV
            {
                deviceType = Oids.idDevicesTypePCboxTV;
            }
            else if (model == Oids.idDevicesTypeModelMobile)//Mobile
            {
                deviceType = Oids.idDevicesTypeMobile;
            }
        }

        // For example, a model in the licence plate group returns idDevicesTypeLPR, while an
        // unknown model returns the default set at the top.
        return deviceType;
    }

    #endregion

    /// <summary>
    /// Runs when the server raises the ADMS checkbox's change event. It replaces the port text with
    /// one of two fixed values, one for checked and one for unchecked, so a port the user typed is
    /// lost. The same unchecked value is the port default in configOptions' first group.
    /// </summary>
    protected void ASPxCheckBoxADMS_CheckedChanged(object sender, EventArgs e)
    {
        if (this.ASPxCheckBoxADMS.Checked)
        {
            this.ASPxTextBoxPort.Text = "8085";
        }
        else
        {
            this.ASPxTextBoxPort.Text = "4370";
        }
    }
}
