/*
 * Edits a single machine record. On the first request it reads the machine whose id comes in the
 * idMachines query string and fills the form. A save sends the form values, plus the current icon
 * name and bytes, to AddOrUpdateMachines, where an id of "-1" means a new machine. The icon state
 * (iconFileName, iconFileBytes, iconPath) is shared by loading, uploading, deleting the photo and
 * saving, so whichever of these ran last decides what icon gets stored. After a successful save, a
 * text describing the change is built in four languages and written to the system audit, and a
 * success alert naming MachinesList.aspx is shown.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using time.track.logic;
using Resources = time.track.logic.Resources;

public partial class TaskManagement_MachinesDetails : BasePageExtended
{
    /// <summary>
    /// Id of the machine being edited, taken from the query string. "-1" means a new machine; it
    /// steers Page_Load, the duplicate-code check and the add-versus-update branches of the save.
    /// </summary>
    public string idMachines = "-1";
    /// <summary>
    /// Access is checked first against the licence's task-management module flag, and when it is
    /// denied nothing else runs. Labels are localized on every request, but data is bound only on
    /// the first non-callback load, so postbacks keep the values the user typed. Any exception is
    /// logged and the page still renders.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            bool? allowAccess = TimeTrackLogic?.fLicence?.ModuleTaskManagement;
            if (!base.ValidateUserAccess(null, allowAccess)) return;

            try
            {
                // Without the query key the id stays "-1" and the page opens as an empty form for
                // a new machine.
                if (Request.QueryString["idMachines"] != null)
                    idMachines = Request.QueryString["idMachines"];
            }
            catch (Exception ex)
            {
                time.track.utils.Shared.Log.Error("Error getting idMachines to add data to form: ", ex);
                // Any failure reading the query string drops the page back into new-machine mode.
                this.idMachines = "-1";
            }

            this.loadLanguageResources();

            if (!this.IsCallback && !this.IsPostBack)
            {
                base.AddViewPageAudit("Machines");
                // The icon state is cleared before binding. A new machine therefore starts with no
                // icon unless one is uploaded, and an edited one shows only the icon read from its
                // row.
                iconFileName = "";
                iconFileBytes = null;
                iconPath = "";

                if (this.idMachines != "-1")
                {
                    this.BindDetails(this.idMachines);
                }
            }
        }
        catch (Exception ex)
        {
            time.track.utils.Shared.Log.Error(ex.Message, ex);
        }
    }

    /// <summary>
    /// Fills the form from the first row returned for the id; when no row comes back the form stays
    /// empty. dtTask is also what the save handler reads with Rows[0] to list changed fields for
    /// the audit, so it has to hold the stored values when an update is saved.
    /// </summary>
    private void BindDetails(string idMachines)
    {
        this.dtTask = TimeTrackLogic.Logic.DbMethods.getMachineById(idMachines);
        if (this.dtTask != null && this.dtTask.Rows.Count > 0)
        {
            this.ASPxTextBoxCode.Text = dtTask.Rows[0]["code"].ToString();
            this.ASPxTextBoxName.Text = dtTask.Rows[0]["name"].ToString();
            this.ASPxTextBoxNameDevice.Text = dtTask.Rows[0]["nameDevice"].ToString();
            // The price is converted to a whole number for the spin editor. If the column holds a
            // decimal or double, Convert.ToInt32 rounds halves to even, so 12.5 becomes 12.
            this.ASPxSpinEditPrice.Value = Convert.ToInt32(dtTask.Rows[0]["price"]);
            this.ASPxCheckBoxActive.Checked = Convert.ToBoolean(dtTask.Rows[0]["active"]);
            this.ASPxCheckBoxCanWorkWithoutEmployee.Checked = Convert.ToBoolean(dtTask.Rows[0]["canWorkWithoutEmployee"]);
            this.ASPxTextBoxCard.Text = dtTask.Rows[0]["card"].ToString();
            this.ASPxTextBoxSerialNumber.Text = dtTask.Rows[0]["serialNumber"].ToString();

            // An empty abbreviation is filled from the name, cut to its first 24 characters. A
            // 30-character name gives its first 24 characters, while "Lathe" is used as is.
            if (this.ASPxTextBoxNameDevice.Text == "")
            {
                this.ASPxTextBoxNameDevice.Text = this.ASPxTextBoxName.Text.Length > 24 ? this.ASPxTextBoxName.Text.Substring(0, 24) : this.ASPxTextBoxName.Text;
            }

            iconFileName = dtTask.Rows[0]["iconName"].ToString();
            // A database NULL in iconBytes becomes null. Together with an empty iconName, this
            // skips rebuilding the image file.
            iconFileBytes = dtTask.Rows[0]["iconBytes"] != DBNull.Value ? (byte[])dtTask.Rows[0]["iconBytes"] : null;

            if (iconFileName != "" && iconFileBytes != null)
            {
                try
                {
                    bool imageSaveError;
                    // Rebuilds the stored icon as a scaled file in the icons folder so it can be
                    // served by URL. Path.GetFileName keeps only the file part of the stored name,
                    // so the file lands directly in IconsPath.
                    Bitmap iconPhoto = Utils.ScaleImage(Utils.Bytes2Bitmap(iconFileBytes), out imageSaveError);
                    string iconName = Path.GetFileName(iconFileName);
                    string fileFullName = Path.Combine(TimeTrackLogic.IconsPath, iconName);
                    iconPhoto.Save(fileFullName);

                    // Base64 of a 16-byte GUID is 24 characters ending in "=="; dropping "=" and
                    // "+" leaves a random token of at most 22 characters. Appended as the r query
                    // value, it gives each load a new URL, so the browser fetches the fresh file
                    // instead of a cached one with the same name.
                    string guid = Convert.ToBase64String(System.Guid.NewGuid().ToByteArray()).Replace("=", "").Replace("+", "");
                    iconPath = TimeTrackLogic.IconsUrl + iconName + "?r=" + guid;

                    this.ASPxImagePhoto.ImageUrl = iconPath;
                }
                catch (Exception ex)
                {
                    // A failure here only loses the preview; the form fields set above are already
                    // filled.
                    time.track.utils.Shared.Log.Error("Error creating pictures directory or save file!", ex);
                }
            }
        }
    }

    /// <summary>
    /// Sets the breadcrumb, the active menu entries and all captions from the localization
    /// resources. Page_Load calls it on every request, postbacks included.
    /// </summary>
    private void loadLanguageResources()
    {
        base.UpdateBreadcrumbText(Resources.Localization.Resx.TaskManagement, Resources.Localization.Resx.Machine);

        base.SetActiveMenuItems("ParentTaskManagement", "Machines");
        this.PageHeaderLabel.Text = Resources.Localization.Resx.Machine;
        this.ButtonSave.Text = Resources.Localization.Resx.Save;
        this.ButtonBack.Text = Resources.Localization.Resx.Return;
        this.ASPxLabelName.Text = Resources.Localization.Resx.Name + ":";
        this.ASPxLabelCode.Text = Resources.Localization.Resx.Code + ":";
        this.ASPxLabelCard.Text = Resources.Localization.Resx.Card + ":";
        this.ASPxLabelNameDevice.Text = Resources.Localization.Resx.Abbreviation + ":";
        this.ASPxLabelPrice.Text = Resources.Localization.Resx.Price + ":";
        this.ASPxCheckBoxActive.Text = Resources.Localization.Resx.ActiveF;
        this.ASPxLabelSerialNumber.Text = Resources.Localization.Resx.SerialNumber;
        this.ASPxCheckBoxCanWorkWithoutEmployee.Text = Resources.Localization.Resx.CanWorkWithoutEmployee;

    }

    /// <summary>
    /// Validates the form, checks that the code is unique, then saves and audits. Each failed check
    /// shows a warning and returns before anything is written. Exceptions are logged with an empty
    /// message and no alert is shown.
    /// </summary>
    protected void ButtonAdd_Click(object sender, EventArgs e)
    {

        try
        {
            // CompareTo(string.Empty) == 0 holds only for empty text, so a name made of spaces
            // passes this check.
            if (this.ASPxTextBoxName.Text.CompareTo(string.Empty) == 0)
            {
                base.ShowAlertBox(Resources.Localization.Resx.PleaseFillOutTheFieldOfAssignmentName, "Warning", "");
                return;
            }

            string code = this.ASPxTextBoxCode.Text;
            string name = this.ASPxTextBoxName.Text;
            string nameDevice= this.ASPxTextBoxNameDevice.Text;

            // The active flag is sent and audited as 1 or 0.
            int iActive = this.ASPxCheckBoxActive.Checked == true ? 1 : 0;
            string price = this.ASPxSpinEditPrice.Value.ToString();
            string card = this.ASPxTextBoxCard.Text;

            // Uniqueness is checked against the full machine list held in memory. When that list
            // is null or empty, no check runs.
            DataTable dtMachine = TimeTrackLogic.Logic.DbMethods.getAllMachines();
            if (dtMachine != null && dtMachine.Rows.Count > 0)
            {
                if (this.idMachines == "-1")
                {
                    // Doubling each single quote escapes it for the DataTable filter syntax: the
                    // code O'K becomes the filter code = 'O''K'.
                    DataRow[] drMachineFilter = dtMachine.Select(string.Format("code = '{0}'", code?.Replace("'", "''")));
                    if (drMachineFilter != null && drMachineFilter.Length > 0)
                    {
                        base.ShowAlertBox(Resources.Localization.Resx.TheCodeForThisMachineAlreadyExistsChooseAnother, "Warning", "");
                        return;
                    }
                }
                else
                {
                    // When editing, the machine's own row is excluded, so saving with its
                    // unchanged code does not count as a duplicate.
                    DataRow[] drMachineFilter = dtMachine.Select(string.Format("code = '{0}' AND idMachines <> '{1}'", code?.Replace("'", "''"), this.idMachines?.Replace("'", "''")));
                    if (drMachineFilter != null && drMachineFilter.Length > 0)
                    {
                        base.ShowAlertBox(Resources.Localization.Resx.TheCodeForThisMachineAlreadyExistsChooseAnother, "Warning", "");
                        return;
                    }
                }
            }
            // The same call adds or updates depending on idMachines; a return value of "-1" is
            // taken as failure and anything else as success. The current icon state is passed
            // along, so an upload or photo deletion done on this page is stored here.
            if (TimeTrackLogic.Logic.DbMethods.AddOrUpdateMachines(this.idMachines, code, name, price, Convert.ToInt32(iActive), nameDevice, card, this.ASPxTextBoxSerialNumber.Text, iconFileName, iconFileBytes, this.ASPxCheckBoxCanWorkWithoutEmployee.Checked) != "-1")
            {
                #region "SYSTEM AUDIT"

                // For an update, each language text lists only the fields whose stored value in
                // dtTask differs from the new one. Each entry is formatted by the ChangedField
                // resource with the field label, the old value and the new value. Only code, name,
                // active, abbreviation, price, card and serial number are compared; the icon and
                // the can-work-without-employee flag are saved but not listed.
                if (this.idMachines != "-1")
                {
                    string logPT = "";
                    string resAssocPT = "PT";

                    // Example: changing the code from M01 to M02 appends one ChangedField entry
                    // with the Code label, "M01" and "M02". Fields that match append nothing, so
                    // an unchanged save yields only the MachineChanged prefix.
                    if (this.dtTask.Rows[0]["code"].ToString() != code) logPT += string.Format(Shared.Rm_GetString("ChangedField", resAssocPT), Shared.Rm_GetString("Code", resAssocPT), this.dtTask.Rows[0]["code"].ToString(), code);
                    if (this.dtTask.Rows[0]["name"].ToString() != name) logPT += string.Format(Shared.Rm_GetString("ChangedField", resAssocPT), Shared.Rm_GetString("Name", resAssocPT), this.dtTask.Rows[0]["name"].ToString(), name);
                    if (this.dtTask.Rows[0]["active"].ToString() != iActive.ToString()) logPT += string.Format(Shared.Rm_GetString("ChangedField", resAssocPT), Shared.Rm_GetString("ActiveM", resAssocPT), this.dtTask.Rows[0]["active"].ToString(), iActive.ToString());
                    if (this.dtTask.Rows[0]["nameDevice"].ToString() != nameDevice) logPT += string.Format(Shared.Rm_GetString("ChangedField", resAssocPT), Shared.Rm_GetString("deviceName1", resAssocPT), this.dtTask.Rows[0]["nameDevice"].ToString(), nameDevice);
                    if (this.dtTask.Rows[0]["price"].ToString() != price) logPT += string.Format(Shared.Rm_GetString("ChangedField", resAssocPT), Shared.Rm_GetString("Price", resAssocPT), this.dtTask.Rows[0]["price"].ToString(), price);
                    if (this.dtTask.Rows[0]["card"].ToString() != this.ASPxTextBoxCard.Text) logPT += string.Format(Shared.Rm_GetString("ChangedField", resAssocPT), Shared.Rm_GetString("Card", resAssocPT), this.dtTask.Rows[0]["card"].ToString(), this.ASPxTextBoxCard.Text);
                    if (this.dtTask.Rows[0]["serialNumber"].ToString() != this.ASPxTextBoxSerialNumber.Text) logPT += string.Format(Shared.Rm_GetString("ChangedField", resAssocPT), Shared.Rm_GetString("SerialNumber", resAssocPT), this.dtTask.Rows[0]["serialNumber"].ToString(), this.ASPxTextBoxSerialNumber.Text);

                    string LogPT = string.Format("{0}", Shared.Rm_GetString("MachineChanged", resAssocPT) + " " + logPT);

                    //EN
                    string logEN = "";
                    // resAssocPT is reused as the language key; from here on it selects the
                    // English resources, then French and Spanish below.
                    resAssocPT = "EN";

                    if (this.dtTask.Rows[0]["code"].ToString() != code) logEN += string.Format(Shared.Rm_GetString("ChangedField", resAssocPT), Shared.Rm_GetString("Code", resAssocPT), this.dtTask.Rows[0]["code"].ToString(), code);
                    if (this.dtTask.Rows[0]["name"].ToString() != name) logEN += string.Format(Shared.Rm_GetString("ChangedField", resAssocPT), Shared.Rm_GetString("Name", resAssocPT), this.dtTask.Rows[0]["name"].ToString(), name);
                    if (this.dtTask.Rows[0]["active"].ToString() != iActive.ToString()) logEN += string.Format(Shared.Rm_GetString("ChangedField", resAssocPT), Shared.Rm_GetString("ActiveM", resAssocPT), this.dtTask.Rows[0]["active"].ToString(), iActive.ToString());
                    if (this.dtTask.Rows[0]["nameDevice"].ToString() != nameDevice) logEN += string.Format(Shared.Rm_GetString("ChangedField", resAssocPT), Shared.Rm_GetString("deviceName1", resAssocPT), this.dtTask.Rows[0]["nameDevice"].ToString(), nameDevice);
                    if (this.dtTask.Rows[0]["price"].ToString() != price) logEN += string.Format(Shared.Rm_GetString("ChangedField", resAssocPT), Shared.Rm_GetString("Price", resAssocPT), this.dtTask.Rows[0]["price"].ToString(), price);
                    if (this.dtTask.Rows[0]["card"].ToString() != this.ASPxTextBoxCard.Text) logEN += string.Format(Shared.Rm_GetString("ChangedField", resAssocPT), Shared.Rm_GetString("Card", resAssocPT), this.dtTask.Rows[0]["card"].ToString(), this.ASPxTextBoxCard.Text);
                    if (this.dtTask.Rows[0]["serialNumber"].ToString() != this.ASPxTextBoxSerialNumber.Text) logEN += string.Format(Shared.Rm_GetString("ChangedField", resAssocPT), Shared.Rm_GetString("SerialNumber", resAssocPT), this.dtTask.Rows[0]["serialNumber"].ToString(), this.ASPxTextBoxSerialNumber.Text);


                    string LogEN = string.Format("{0}", Shared.Rm_GetString("MachineChanged", resAssocPT) + " " + logEN);

                    //FR
                    string logFR = "";
                    resAssocPT = "FR";

                    if (this.dtTask.Rows[0]["code"].ToString() != code) logFR += string.Format(Shared.Rm_GetString("ChangedField", resAssocPT), Shared.Rm_GetString("Code", resAssocPT), this.dtTask.Rows[0]["code"].ToString(), code);
                    if (this.dtTask.Rows[0]["name"].ToString() != name) logFR += string.Format(Shared.Rm_GetString("ChangedField", resAssocPT), Shared.Rm_GetString("Name", resAssocPT), this.dtTask.Rows[0]["name"].ToString(), name);
                    if (this.dtTask.Rows[0]["active"].ToString() != iActive.ToString()) logFR += string.Format(Shared.Rm_GetString("ChangedField", resAssocPT), Shared.Rm_GetString("ActiveM", resAssocPT), this.dtTask.Rows[0]["active"].ToString(), iActive.ToString());
                    if (this.dtTask.Rows[0]["nameDevice"].ToString() != nameDevice) logFR += string.Format(Shared.Rm_GetString("ChangedField", resAssocPT), Shared.Rm_GetString("deviceName1", resAssocPT), this.dtTask.Rows[0]["nameDevice"].ToString(), nameDevice);
                    if (this.dtTask.Rows[0]["price"].ToString() != price) logFR += string.Format(Shared.Rm_GetString("ChangedField", resAssocPT), Shared.Rm_GetString("Price", resAssocPT), this.dtTask.Rows[0]["price"].ToString(), price);
                    if (this.dtTask.Rows[0]["card"].ToString() != this.ASPxTextBoxCard.Text) logFR += string.Format(Shared.Rm_GetString("ChangedField", resAssocPT), Shared.Rm_GetString("Card", resAssocPT), this.dtTask.Rows[0]["card"].ToString(), this.ASPxTextBoxCard.Text);
                    if (this.dtTask.Rows[0]["serialNumber"].ToString() != this.ASPxTextBoxSerialNumber.Text) logFR += string.Format(Shared.Rm_GetString("ChangedField", resAssocPT), Shared.Rm_GetString("SerialNumber", resAssocPT), this.dtTask.Rows[0]["serialNumber"].ToString(), this.ASPxTextBoxSerialNumber.Text);


                    string LogFR = string.Format("{0}", Shared.Rm_GetString("MachineChanged", resAssocPT) + " " + logFR);

                    //ES
                    string logES = "";
                    resAssocPT = "ES";

                    if (this.dtTask.Rows[0]["code"].ToString() != code) logES += string.Format(Shared.Rm_GetString("ChangedField", resAssocPT), Shared.Rm_GetString("Code", resAssocPT), this.dtTask.Rows[0]["code"].ToString(), code);
                    if (this.dtTask.Rows[0]["name"].ToString() != name) logES += string.Format(Shared.Rm_GetString("ChangedField", resAssocPT), Shared.Rm_GetString("Name", resAssocPT), this.dtTask.Rows[0]["name"].ToString(), name);
                    if (this.dtTask.Rows[0]["active"].ToString() != iActive.ToString()) logES += string.Format(Shared.Rm_GetString("ChangedField", resAssocPT), Shared.Rm_GetString("ActiveM", resAssocPT), this.dtTask.Rows[0]["active"].ToString(), iActive.ToString());
                    if (this.dtTask.Rows[0]["nameDevice"].ToString() != nameDevice) logES += string.Format(Shared.Rm_GetString("ChangedField", resAssocPT), Shared.Rm_GetString("deviceName1", resAssocPT), this.dtTask.Rows[0]["nameDevice"].ToString(), nameDevice);
                    if (this.dtTask.Rows[0]["price"].ToString() != price) logES += string.Format(Shared.Rm_GetString("ChangedField", resAssocPT), Shared.Rm_GetString("Price", resAssocPT), this.dtTask.Rows[0]["price"].ToString(), price);
                    if (this.dtTask.Rows[0]["card"].ToString() != this.ASPxTextBoxCard.Text) logES += string.Format(Shared.Rm_GetString("ChangedField", resAssocPT), Shared.Rm_GetString("Card", resAssocPT), this.dtTask.Rows[0]["card"].ToString(), this.ASPxTextBoxCard.Text);
                    if (this.dtTask.Rows[0]["serialNumber"].ToString() != this.ASPxTextBoxSerialNumber.Text) logES += string.Format(Shared.Rm_GetString("ChangedField", resAssocPT), Shared.Rm_GetString("SerialNumber", resAssocPT), this.dtTask.Rows[0]["serialNumber"].ToString(), this.ASPxTextBoxSerialNumber.Text);


                    string LogES = string.Format("{0}", Shared.Rm_GetString("MachineChanged", resAssocPT) + " " + logES);

                    // The four texts go to the audit together with the current user's id and
                    // "Portal" as the source, and the success alert follows.
                    TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b857", LogPT, LogEN, LogFR, LogES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

                    base.ShowAlertBox(Resources.Localization.Resx.MachineUpdatedSuccessfully, "Success", "MachinesList.aspx");
                }
                else
                {
                    // For a new machine, the audit text is the MachineCreated resource followed by
                    // the saved values in the order name, code, active, abbreviation, price, card
                    // and serial number. For example: "... Press ; P1 ; 1 ; Press ; 10;C7;SN9".
                    string PT = string.Format("{0}", Shared.Rm_GetString("MachineCreated", "PT") + " " + name + " ; " + code + " ; " + iActive.ToString() + " ; " + nameDevice + " ; " + price + ";" + card + ";" + this.ASPxTextBoxSerialNumber.Text);
                    string EN = string.Format("{0}", Shared.Rm_GetString("MachineCreated", "EN") + " " + name + " ; " + code + " ; " + iActive.ToString() + " ; " + nameDevice + " ; " + price + ";" + card + ";" + this.ASPxTextBoxSerialNumber.Text);
                    string FR = string.Format("{0}", Shared.Rm_GetString("MachineCreated", "FR") + " " + name + " ; " + code + " ; " + iActive.ToString() + " ; " + nameDevice + " ; " + price + ";" + card + ";" + this.ASPxTextBoxSerialNumber.Text);
                    string ES = string.Format("{0}", Shared.Rm_GetString("MachineCreated", "ES") + " " + name + " ; " + code + " ; " + iActive.ToString() + " ; " + nameDevice + " ; " + price + ";" + card + ";" + this.ASPxTextBoxSerialNumber.Text);
                    TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b855", PT, EN, FR, ES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

                    base.ShowAlertBox(Resources.Localization.Resx.MachineAddedSuccessfully, "Success", "MachinesList.aspx");
                }

                #endregion
            }
            else
            {
                // A failed save keeps the user on the form, with an error alert that matches add
                // or update.
                if (this.idMachines != "-1")
                {
                    base.ShowAlertBox(Resources.Localization.Resx.ErrorUpdatingMachine, "Error", "");
                }
                else
                {
                    base.ShowAlertBox(Resources.Localization.Resx.ErrorAddingMachine, "Error", "");
                }
            }

        }
        catch (Exception ex)
        {
            time.track.utils.Shared.Log.Error("", ex);
        }
    }

    /// <summary>
    /// Leaves without saving, so form values and icon changes not yet saved are not stored.
    /// </summary>
    protected void ButtonBack_Click(object sender, EventArgs e)
    {
        this.Page.Response.Redirect("~/TaskManagement/MachinesList.aspx");
    }

    protected void ASPxButtonDeletePhoto_Click(object sender, EventArgs e)
    {
        // Clears the icon only in page state: the record keeps its icon until the next save, which
        // then sends an empty byte array and an empty name. The file already written to the icons
        // folder is left in place.
        this.iconFileBytes = new byte[0];
        this.iconFileName = "";
        this.iconPath = "";
        this.ASPxImagePhoto.ImageUrl = this.iconPath;
        this.ASPxImagePhoto.DataBind();
    }

    /// <summary>
    /// Runs when an upload finishes. The bytes are kept for the next save, and a scaled copy is
    /// written to the icons folder as JPEG under the uploaded file name. The new cache-busted URL
    /// is shown in the image and returned to the client as CallbackData.
    /// </summary>
    protected void UploadControl_FileUploadComplete(object sender, DevExpress.Web.FileUploadCompleteEventArgs e)
    {
        // Path.GetFileName drops any client-side folder part, so the file is written directly into
        // IconsPath; a second upload with the same name overwrites the first.
        this.iconFileName = Path.GetFileName(e.UploadedFile.FileName);
        this.iconFileBytes = e.UploadedFile.FileBytes;

        string fileFullName = Path.Combine(TimeTrackLogic.IconsPath, iconFileName);
        bool imageSaveError;
        Bitmap iconPhoto = Utils.ScaleImage(new Bitmap(System.Drawing.Image.FromStream(e.UploadedFile.FileContent)), out imageSaveError);
        iconPhoto.Save(fileFullName, ImageFormat.Jpeg);

        Guid guid = Guid.NewGuid();
        string guidBase64 = Convert.ToBase64String(guid.ToByteArray());
        guidBase64 = guidBase64.Replace("=", "");
        guidBase64 = guidBase64.Replace("+", "");
        iconPath = TimeTrackLogic.IconsUrl + iconFileName + "?r=" + guidBase64;
        this.ASPxImagePhoto.ImageUrl = iconPath;
        this.ASPxImagePhoto.DataBind();

        e.CallbackData = iconPath;
    }
}
