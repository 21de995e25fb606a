/*
 * Lists the stored profiles (roles) in a grid and sends the user to Profile.aspx to create, edit
 * or copy one. Page_Load checks access, sets the localized texts and the view audit on the first
 * request only, and binds the grid on every request. Edit and copy pass the role id in the idRoles
 * or idCopy query value, which Profile.aspx reads.
 */
using System;
using System.Data;
using System.Linq;
using DevExpress.Web;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using time.track.utils;

public partial class ListProfile : BasePageExtended
{
    #region Page Load
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!ValidateUserAccess())
        {
            // Exit Page_Load to prevent further processing
            return;
        }

        // Labels and the audit entry are set only on the first GET. Postbacks and grid callbacks
        // skip them.
        if (!IsCallback && !IsPostBack)
        {
            loadLanguageResources();
            // Audit: Page View
            AddViewPageAudit("Profiles");
        }
        // This call sits outside the first-load check because the grid's data source is not kept
        // between requests. Callbacks need it rebound.
        BindGridView();
    }

    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resx.Settings, Resx.Profiles);
        SetActiveMenuItems("ParentSettings", "Profiles");
        ButtonNew.Text = Resx.New;
        PageHeaderLabel.Text = Resx.Profiles;
        ConfigureGridResources(GridViewEditService);
    }

    protected void ButtonNew_Click1(object sender, EventArgs e)
    {
        Response.Redirect("~/Users/Profile.aspx");
    }

    private void BindGridView()
    {
        // The administrator role is filtered out of the in-memory Roles list. KeyFieldName then
        // ties each row to its IdRoles.
        GridViewEditService.DataSource = TimeTrackLogic.Logic.AuxiliarTables.Roles.Where(x => x.IdRoles != Oids.idRolesAdmin).ToList<RoleDto>();
        GridViewEditService.KeyFieldName = "IdRoles";
        GridViewEditService.DataBind();
    }

    protected void ImageEditProfile_Command(object sender, System.Web.UI.WebControls.CommandEventArgs e)
    {
        Response.Redirect("~/Users/Profile.aspx?idRoles=" + e.CommandArgument.ToString());
    }

    protected void ImageButtonCopy_Command(object sender, System.Web.UI.WebControls.CommandEventArgs e)
    {
        Response.Redirect("~/Users/Profile.aspx?idCopy=" + e.CommandArgument.ToString());
    }
    #endregion
}
