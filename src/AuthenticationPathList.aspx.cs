/*
 * Lists authentication paths in a DevExpress grid, lets the user delete them and leads to
 * AuthenticationPathDetails.aspx for creating or editing. On the first request it checks access to
 * the path function, records an audit, sets texts and loads all paths from the database into
 * session; later postbacks and callbacks rebind the grid from that session list. A deletion goes
 * through the database and then reloads the list.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using time.track.logic;
using time.track.logic.Resources.Localization;
using time.track.logic.Dtos;
using static time.track.utils.Shared;
using DevExpress.Web;

public class AuthenticationPathList : BasePageExtended
{
    protected UpdatePanel UpdatePanel1;
    protected ASPxImage PageHeaderImage;
    protected ASPxLabel PageHeaderLabel;
    protected ASPxButton ButtonNew;
    protected ASPxGridView ASPxGridView1;
    protected GridViewCommandColumnCustomButton seeButton;
    protected GridViewCommandColumnCustomButton deleteButton;
    protected GenericExport btnExport;

    public List<AuthenticationPathDto> AuthenticationPathListDto
    {
        get => (List<AuthenticationPathDto>)Session["AuthenticationPathListDto"];
        set => Session.Add("AuthenticationPathListDto", value);
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // Any exception here is logged with its message and swallowed, so the page still
            // renders.
            if (!ValidateUserAccess(Oids.idFunctionsPortalAccessAuthenticationPath)) return;
            
            if (!IsCallback && !IsPostBack)
            {
                AddViewPageAudit("AuthenticationProcess");
                loadLanguageResources();
                LoadData();
            }
            else
            {
                BindGridView();
            }
            
            // Set JavaScript properties for grid interaction
            ASPxGridView1.JSProperties["cpEditRedirectUrl"] = "AuthenticationPathDetails.aspx?id=";
        }
        catch (Exception ex)
        {
            Shared.Log.Error(ex.Message, ex);
        }
    }

    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resx.Devices, Resx.AuthenticationProcess);
        SetActiveMenuItems("ParentDevices", "AuthenticationPath");

        PageHeaderLabel.Text = Resx.AuthenticationProcess;
        ButtonNew.Text = Resx.New;

        ConfigureGridResources(ASPxGridView1);
    }

    private void BindGridView()
    {
        ASPxGridView1.DataSource = AuthenticationPathListDto;
        ASPxGridView1.DataBind();
    }

    private void LoadData()
    {
        AuthenticationPathListDto = TimeTrackLogic.Logic.Database.GetAllAuthenticationPathDto();
        BindGridView();
    }

    protected void ButtonNew_Click(object sender, EventArgs e)
    {
        // No id query parameter here, unlike the edit URL given to the grid.
        Page.Response.Redirect("~/Devices/AuthenticationPathDetails.aspx");
    }

    protected void ASPxGridView1_RowDeleting(object sender, DevExpress.Web.Data.ASPxDataDeletingEventArgs e)
    {
        // Cancelling stops the grid from removing the row from its own data source; the row is
        // deleted through the database and the grid is refilled by LoadData instead.
        e.Cancel = true;
        var idAuthenticationPath = Guid.Parse(e.Keys["IdAuthenticationPath"].ToString());

        try
        {
            if (TimeTrackLogic.Logic.Database.DeleteAuthenticationPathDto(idAuthenticationPath))
            {
                ShowAlertBox(Resx.DeviceDeletedSuccessfully, "Success");
                // Reloading refreshes both the session list and the grid; on failure the stored
                // list stays as it was.
                LoadData();
            }
            else
            {
                ShowAlertBox(Resx.ErrorDeleting, "Error");
            }
        }
        catch (Exception ex)
        {
            Shared.Log.Error("Error delete device: " + ex.Message, ex);
            ShowAlertBox(Resx.ErrorDeleting, "Error");
        }
    }
}
