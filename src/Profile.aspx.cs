/*
 * Edits one profile (role): its name, its description, its own-data-only flag and the functions it
 * grants, which are shown as checkable nodes in a tree. On first load the query string picks the
 * mode: idCopy copies an existing role, a missing idRoles creates one, and otherwise idRoles edits
 * that role. The working role and its original functions are kept in session. Save either inserts
 * the role plus one function link per checked node, or updates the role and applies only the
 * difference between the original functions and the current checks. The tree must be built before
 * BindProfile so the checks have nodes to land on.
 */
using DevExpress.Web;
using log4net;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using time.track.framework;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using time.track.utils;
using Shared = time.track.logic.Shared;

public partial class Profile : BasePageExtended
{
    #region Properties
    /// <summary>
    /// Kept in session so the role loaded on first view is still there when Save posts back; each
    /// page instance uses its own slot, keyed through view state.
    /// </summary>
    private RoleDto RoleOfProfile
    {
        get { return (RoleDto)Session[PageSessionKey("RoleOfProfile")]; }
        set { Session[PageSessionKey("RoleOfProfile")] = value; }
    }

    /// <summary>
    /// Holds the functions the role had when the page was first shown, and only BindProfile fills
    /// it. The update path of Save compares the tree against it, so it must be loaded before an
    /// existing role is saved.
    /// </summary>
    private List<FunctionDto> FunctionsOfProfile
    {
        get { return (List<FunctionDto>)Session[PageSessionKey("FunctionsOfProfile")]; }
        set { Session[PageSessionKey("FunctionsOfProfile")] = value; }
    }
    #endregion

    #region Page Load
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!ValidateUserAccess())
        {
            // Exit Page_Load to prevent further processing
            return;
        }

        // Everything below runs once per visit. Later postbacks use the role and functions kept in
        // session instead of re-reading the role here.
        if (!IsCallback && !IsPostBack)
        {
            AddViewPageAudit("Profile");
            loadLanguageResources();
            // The tree is filled before any BindProfile call, because binding only checks nodes
            // that already exist.
            loadTreeProfile();
            bool newProfile = false;
            if (Request.QueryString["idRoles"] == null)
            {
                newProfile = true;
            }

            // idCopy is tested first, so a request that carries both idCopy and idRoles is handled
            // as a copy.
            if (Request.QueryString["idCopy"] != null)
            {
                // A query value that is not a GUID makes this constructor throw a FormatException.
                Guid idRoles = new Guid(Request.QueryString["idCopy"]);
                RoleOfProfile = SharedUtils.DeepClone(TimeTrackLogic.Logic.AuxiliarTables.Roles.FirstOrDefault(x => x.IdRoles == idRoles));
                RoleOfProfile.Name += " - " + Resx.Copy;
                // Binding happens while IdRoles still holds the source role's id, so the tree is
                // checked with the source role's functions and the copy starts with the same
                // permissions. Only after that is the clone marked as new.
                BindProfile();
                RoleOfProfile.IsNew = true;
                RoleOfProfile.IdRoles = new Guid();
            }
            else if (newProfile)
            {
                RoleOfProfile = new RoleDto();
                RoleOfProfile.IsNew = true;
            }
            else
            {
                Guid idRoles = new Guid(Request.QueryString["idRoles"]);
                // The role comes from the in-memory Roles list and is not re-read from the
                // database.
                RoleOfProfile = TimeTrackLogic.Logic.AuxiliarTables.Roles.FirstOrDefault(x => x.IdRoles == idRoles);
                BindProfile();
            }
        }
    }

    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resx.Settings, Resx.Profiles);
        SetActiveMenuItems("ParentSettings", "Profiles");
        PageHeaderLabel.Text = Resx.Profile;
        ASPxLabelname.Text = Resx.Name + ":";
        ASPxLabelDescription.Text = Resx.Description + ":";
        ASPxLabel9.Text = Resx.Profile + ":";
        ButtonAdd.Text = Resx.Save;
        ASPxButtonBack.Text = Resx.Return;
        ASPxCheckBoxOnlyIsData.Text = Resx.SeeYourDataOnly;
    }

    private void loadTreeProfile()
    {
        ASPxTreeView1.Nodes.Clear();
        foreach (var func in TimeTrackLogic.Logic.AuxiliarTables.Functions)
        {
            string name = func.Name;
            // The resource lookup is keyed by the function's id string. A missing or empty entry
            // keeps the function's own Name, so functions without a translation still appear.
            string index = Resx.ResourceManager.GetString(func.IdFunctions.ToString());
            if (index != "" && index != null)
            {
                name = index;
            }
            // The node's Name holds the function id. BindProfile matches on it and Save parses it
            // back into a Guid.
            TreeViewNode node = new TreeViewNode(name, func.IdFunctions.ToString());
            ASPxTreeView1.Nodes.Add(node);
        }
    }
    #endregion

    #region Properties Profile
    protected void ASPxComboboxRoles_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Rebuilding the tree clears every check, since the nodes are recreated unchecked.
        loadTreeProfile();
    }

    protected void BindProfile()
    {
        if (RoleOfProfile != null)
        {
            TextBoxName.Text = RoleOfProfile.Name;
            TextBoxDescription.Text = RoleOfProfile.Description;
            // Only the value 1 checks the box; 0 or any other number leaves it unchecked.
            ASPxCheckBoxOnlyIsData.Checked = RoleOfProfile.OnlyIsData == 1 ? true : false;

            FunctionsOfProfile = TimeTrackLogic.Logic.Database.GetFunctionListDto(RoleOfProfile.IdRoles);
            foreach (var function in FunctionsOfProfile)
            {
                // Nodes are searched by the id stored as each node's Name. A function with no
                // matching node is skipped.
                TreeViewNode node = ASPxTreeView1.Nodes.Find(x => x.Name == function.IdFunctions.ToString());
                if (node != null)
                {
                    node.Checked = true;
                }
            }
        }
    }
    #endregion

    #region Buttons Actions
    protected void ButtonSaveProfile_Click(object sender, EventArgs e)
    {
        try
        {
            bool errors = false;
            string message = "";
            TextBoxName.CssClass = "";
            // Only the name is required. The message gains one line per missing field, and the CSS
            // class marks the empty box; the class was reset above so that a corrected field loses
            // the mark.
            if (TextBoxName.Text == "")
            {
                message += "</br> - " + Resx.Name;
                TextBoxName.CssClass = "fieldBorderStyle";
                errors = true;
            }
            if (errors)
            {
                ShowAlertBox(Resx.RequiredFields + ":" + message, "warning", "");
                return;
            }

            // The mode is worked out again from the query string, which is still present on the
            // postback.
            bool newProfile = false;
            if (Request.QueryString["idRoles"] == null)
            {
                newProfile = true;
            }

            bool copyProfile = false;
            if (Request.QueryString["idCopy"] != null)
            {
                copyProfile = true;
            }


            // Form values are copied onto the session role before either branch, so both insert
            // and update send the edited fields.
            RoleOfProfile.Name = TextBoxName.Text;
            RoleOfProfile.Description = TextBoxDescription.Text;
            RoleOfProfile.OnlyIsData = ASPxCheckBoxOnlyIsData.Checked == true ? 1 : 0;

            // Create Profile
            if (newProfile || copyProfile)
            {
                // A copy is inserted the same way as a new profile. Function links are written
                // only when the role insert reports success, one row per checked node.
                if (TimeTrackLogic.Logic.Database.AddRoleDto(RoleOfProfile))
                {
                    var items = ASPxTreeView1.Nodes.Where(x => x.Checked).ToList();
                    foreach (var item in items)
                    {
                        FunctionRoleDto functionRoleDto = new FunctionRoleDto();
                        functionRoleDto.IdFunctions = new Guid(item.Name); ;
                        functionRoleDto.IdRoles = RoleOfProfile.IdRoles;
                        TimeTrackLogic.Logic.Database.AddFunctionRoleDto(functionRoleDto);
                    }
                    // Adding the role to the shared Roles list lets ListProfile, which binds from
                    // that list, show it.
                    TimeTrackLogic.Logic.AuxiliarTables.Roles.Add(RoleOfProfile);
                    ShowAlertBox(Resx.PermissionsAddedWithSuccess, "success", "ListProfile.aspx");
                }
                else
                {
                    ShowAlertBox(Resx.ErrorAddingNewPermissions, "error", "");
                }
            }
            // Update Profile
            else
            {
                // Update Role Profile
                if (TimeTrackLogic.Logic.Database.UpdateRoleDto(RoleOfProfile))
                {
                    // The tree is compared against the functions loaded at first view. Example:
                    // original {A, B} and checked {B, C} give addedNodes {C} and removedNodes {A},
                    // so one link is inserted, one is deleted, and B is untouched.
                    var selectedIds = new HashSet<Guid>(FunctionsOfProfile.Select(b => b.IdFunctions));

                    // Nodes Check Add
                    var addedNodes = ASPxTreeView1.Nodes
                        .Where(x => x.Checked && !selectedIds.Contains(new Guid(x.Name)))
                        .Select(x => new Guid(x.Name))
                        .ToList();

                    // Nodes UnCheck Remove
                    var removedNodes = ASPxTreeView1.Nodes
                        .Where(x => !x.Checked && selectedIds.Contains(new Guid(x.Name)))
                        .Select(x => new Guid(x.Name))
                        .ToList();

                    // Add Function Role
                    foreach (var nodeId in addedNodes)
                    {
                        FunctionRoleDto functionRoleDto = new FunctionRoleDto()
                        {
                            IdFunctions = nodeId,
                            IdRoles = RoleOfProfile.IdRoles
                        };
                        TimeTrackLogic.Logic.Database.AddFunctionRoleDto(functionRoleDto);
                    }

                    // Remove Function Role
                    if (removedNodes.Count > 0)
                    {
                        // All function-role rows are read once and searched in memory for each
                        // removed function. A row that matches both the function and this role is
                        // deleted; if none matches, that function is skipped.
                        var functionsRoles = TimeTrackLogic.Logic.Database.GetAllFunctionRoleDto();
                        foreach (var item in removedNodes)
                        {
                            var functionRole = functionsRoles.FirstOrDefault(x => x.IdFunctions == item && x.IdRoles == RoleOfProfile.IdRoles);
                            if (functionRole != null)
                            {
                                TimeTrackLogic.Logic.Database.DeleteFunctionRoleDto(functionRole.IdFunctionsRoles);
                            }
                        }
                    }
                    ShowAlertBox(Resx.PermissionSuccessfullyUpdated, "success", "ListProfile.aspx");
                }
                else
                {
                    ShowAlertBox(Resx.FailedToUpdatePermissions, "error", "");
                }
            }
        }
        catch (Exception ex)
        {
            // Errors are logged and the user is shown an error alert.
            Shared.Log.Error("Erro in updating role: " + ex);
            // The update-failure text is shown here even when the branch that threw was an insert,
            // for example when a node name is not a GUID.
            ShowAlertBox(Resx.FailedToUpdatePermissions, "error", "");
        }
    }

    protected void ButtonBack_Click(object sender, EventArgs e)
    {
        Response.Redirect("~/Users/ListProfile.aspx");
    }
    #endregion
}
