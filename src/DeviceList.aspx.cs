/*
 * Lists the configured devices in a grid and lets users with the update permission queue remote
 * commands for them: restart, import movements, import users, and a per-user mobile movement
 * import. Every command goes through AddCommandsDeviceDto, so this page only records requests and
 * then shows a confirmation alert. Page_Load checks read access and sets up texts and the New
 * button once, then rebinds the grid on every request. Deletion writes to the database first and,
 * on success, removes the device from the shared cached DeviceList before rebinding.
 */
using System;
using System.Data;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using DevExpress.Web;
using time.track.framework;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using static time.track.utils.Shared;

public class DeviceList : BasePageExtended
{
    protected UpdatePanel UpdatePanel1;
    protected ASPxImage PageHeaderImage;
    protected ASPxLabel PageHeaderLabel;
    protected ASPxButton ASPxButtonImportMobileMovements;
    protected ASPxButton ButtonNew;
    protected ASPxGridView ASPxGridView1;
    protected GridViewCommandColumnCustomButton editButton;
    protected GridViewCommandColumnCustomButton deleteButton;
    protected GenericExport btnExport;

    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // Without read access the method returns before binding, so the grid gets no data on
            // this request.
            if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalConfigurationsDevicesRead))
            {
                return;
            }

            // The audit entry, texts and button visibility are set only on the first GET; later
            // requests rely on view state for them.
            if (!IsCallback && !IsPostBack)
            {
                AddViewPageAudit("Devices");

                loadLanguageResources();

                if (!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalConfigurationsDevicesCreate))
                {
                    ButtonNew.Visible = false;
                }
            }

            // Rebinds on postbacks and callbacks as well, because the data source is assigned in
            // code and the grid needs rows to page, sort and delete against.
            BindGridView();

            // The URL ends with an empty idDevice value, so the client script that reads
            // cpEditRedirectUrl has to append the device id.
            ASPxGridView1.JSProperties["cpEditRedirectUrl"] = "DeviceDetails.aspx?idDevice=";
        }
        catch (Exception ex)
        {
            time.track.utils.Shared.Log.Error(ex.Message, ex);
        }
    }

    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resx.Devices, Resx.Devices);
        SetActiveMenuItems("ParentDevices", "Devices");
        PageHeaderLabel.Text = Resx.Devices;
        ButtonNew.Text = Resx.New;

        ConfigureGridResources(ASPxGridView1, Oids.idFunctionstimetrackPortalConfigurationsDevicesUpdate);
    }

    private void BindGridView()
    {
        // Leaves out the device whose id is Oids.idDevices, the same id that the mobile movement
        // import queues its commands against, so that entry gets no row of its own.
        ASPxGridView1.DataSource = TimeTrackLogic.Logic.EmployeeDetails.DeviceList.Where(x => x.IdDevices != Oids.idDevices).ToList();
        ASPxGridView1.DataBind();
    }

    protected void ButtonNew_Click(object sender, EventArgs e)
    {
        Page.Response.Redirect("~/Devices/DeviceDetails.aspx");
    }
    protected void ImageRestartDevice_Command(object sender, System.Web.UI.WebControls.CommandEventArgs e)
    {
        // Each command handler checks the update permission and returns silently, without any
        // alert, when it is missing.
        if (!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalConfigurationsDevicesUpdate))
        {
            return;
        }

        // CommandArgument must hold a device GUID; Guid.Parse throws otherwise, and this handler
        // has no try block around it.
        TimeTrackLogic.Logic.Core.AddCommandsDeviceDto(Guid.Parse(e.CommandArgument.ToString()), time.track.logic.Oids.idCommandsRestart, Resx.Restart, "");

        ShowAlertBox(Resx.InformationSavedDatabase, "Info", string.Empty);
    }
    protected void ASPxButtonImportMobileMovements_Click(object sender, EventArgs e)
    {
        if (!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalConfigurationsDevicesUpdate))
        {
            return;
        }

        // Queues one command per enabled user, all addressed to Oids.idDevices, with the user's
        // name in the description and the idUsers value as the parameter. A null or empty table
        // queues nothing, yet the confirmation alert is still shown.
        DataTable dt = TimeTrackLogic.Logic.DbMethods.GetAllUsersEnable();
        if (dt != null)
        {
            if (dt.Rows.Count > 0)
            {
                foreach (DataRow row in dt.Rows)
                {
                    TimeTrackLogic.Logic.Core.AddCommandsDeviceDto(Oids.idDevices, Oids.idCommandsImportMobileMovements, "Importar movimentos mobile do utilizador: " + row["employeeName"]?.ToString(), row["idUsers"].ToString());
                }
            }
        }

        ShowAlertBox(Resx.InformationSavedDatabase, "Info", string.Empty);
    }
    protected void ImageImportMovements_Command(object sender, System.Web.UI.WebControls.CommandEventArgs e)
    {
        if (!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalConfigurationsDevicesUpdate))
        {
            return;
        }

        TimeTrackLogic.Logic.Core.AddCommandsDeviceDto(Guid.Parse(e.CommandArgument.ToString()), time.track.logic.Oids.idCommandsGetMovements, "Importar movimentos do terminal", "false");

        ShowAlertBox(Resx.InformationSavedDatabase, "Info", string.Empty);
    }
    protected void ImageImportEmployees_Command(object sender, System.Web.UI.WebControls.CommandEventArgs e)
    {
        if (!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalConfigurationsDevicesUpdate))
        {
            return;
        }

        TimeTrackLogic.Logic.Core.AddCommandsDeviceDto(Guid.Parse(e.CommandArgument.ToString()), time.track.logic.Oids.idCommandsGetUsers, "Importar utilizadores do terminal", "15|true|true");

        ShowAlertBox(Resx.InformationSavedDatabase, "Info", string.Empty);
    }
    protected void ASPxGridView1_RowDeleting(object sender, DevExpress.Web.Data.ASPxDataDeletingEventArgs e)
    {
        // Cancelling first stops the grid from attempting its own delete on the list data source;
        // it stays cancelled even when the permission check below returns.
        e.Cancel = true;

        if (!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalConfigurationsDevicesUpdate))
        {
            return;
        }

        Guid deviceId = Guid.Parse(e.Keys["IdDevices"].ToString());

        try
        {
            bool success = TimeTrackLogic.Logic.Database.DeleteDeviceDto(deviceId);

            if (success)
            {
                // The shared cached list is pruned only after the database delete reports success,
                // so a false result or an exception leaves the device in the grid.
                TimeTrackLogic.Logic.EmployeeDetails.DeviceList.RemoveAll(x => x.IdDevices == deviceId);
                ShowAlertBox(Resx.DeviceDeletedSuccessfully, "Success");
                BindGridView(); // Refresh grid after deletion
            }
            else
            {
                ShowAlertBox(Resx.ErrorDeleting, "Error");
            }
        }
        catch (Exception ex)
        {
            time.track.utils.Shared.Log.Error("Error delete device: " + ex.Message, ex);
            ShowAlertBox(Resx.ErrorDeleting, "Error");
        }
    }
}
