/*
 * Lists portal users with their roles in a DevExpress grid and supports inline editing and
 * deletion. Page_Load checks access and applies localized text. On the first request it builds the
 * list through GetData; on postbacks and callbacks it rebinds the grid from the list held in
 * session. GetData loads users, drops two reserved accounts and users without an enabled employee,
 * merges employee display info, sorts and binds. The delete and update handlers write through the
 * database layer, cancel the grid's own data operation, then call GetData to reload.
 */
using DevExpress.Web;
using DevExpress.Web.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using time.track.logic;
using time.track.logic.Resources.Localization;
using static time.track.logic.Utils;
using time.track.utils;
using static time.track.utils.Shared;
using time.track.utils.ViewModels;

public partial class UserList : BasePageExtended
{
    /// <summary>
    /// The list is kept in session under "UserDtoList" so later requests can rebind without
    /// querying; the getter returns null until GetData has run in this session.
    /// </summary>
    public List<UserListViewModel> UserDtoList
    {
        get { return (List<UserListViewModel>)Session["UserDtoList"]; }
        set { Session.Add("UserDtoList", value); }
    }

    private void Page_Load(object sender, EventArgs e)
    {
        // When access validation fails the method returns at once, so no resources, data binding
        // or redirect URL are set.
        if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalConfigurationUsers)) return;

        loadLanguageResources();
        // Postbacks and callbacks rebind from the session list instead of reloading, so the grid
        // still has a data source while paging or editing.
        if (!IsCallback && !IsPostBack)
        {
            AddViewPageAudit("UserList");

            if (!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalConfigurationUsersCreate))
            {
                ButtonNew.Visible = false;
            }

            GetData();
        }
        else
            BindGridView();
        // Set on every request, so the client-side property is present after callbacks as well as
        // on first load.
        ASPxGridView1.JSProperties["cpEditRedirectUrl"] = "UserDetails.aspx?id=";
    }

    private void GetData()
    {
        UserDtoList = ViewModelFactory.CreateMany(TimeTrackLogic.Logic.Database.GetUserWithRoleListDto());
        UserDtoList.RemoveAll(x => x.IdUsers == Oids.idUsers || x.IdUsers == Oids.idUsersLP);//remove admin sistema e user LP
        // A user stays only if some enabled employee has the same id as its IdEmployee; a user
        // with no matching employee is dropped.
        UserDtoList.RemoveAll(x => !TimeTrackLogic.Logic.EmployeeDetails.EmployeeEnabledList.Any(emp => emp.Employee.IdEmployees == x.IdEmployee));

        EmployeeInfoMerger.MergeEmployeeDisplayInfo(UserDtoList, TimeTrackLogic.Logic.EmployeeDetails.EmployeeList);
        // Orders ascending by Number, using Number's own CompareTo.
        UserDtoList.Sort((x, y) => x.Number.CompareTo(y.Number));

        BindGridView();
    }

    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resx.Settings, Resx.Users);
        SetActiveMenuItems("ParentSettings", "UserList");
        PageHeaderLabel.Text = Resx.Users;
        ButtonNew.Text = Resx.New;

        ConfigureGridResources(ASPxGridView1, Oids.idFunctionstimetrackPortalConfigurationUsersUpdate, Oids.idFunctionstimetrackPortalConfigurationUsersDelete);
    }

    private void BindGridView()
    {
        // The roles combo column is found by FieldName "IdRoles" and gets the role table as its
        // options before binding; if there is no such column, binding goes ahead without it.
        GridViewDataComboBoxColumn rolesColumn = ASPxGridView1.Columns.OfType<GridViewDataComboBoxColumn>().FirstOrDefault(c => c.FieldName == "IdRoles");
        if (rolesColumn != null)
            rolesColumn.PropertiesComboBox.DataSource = TimeTrackLogic.Logic.AuxiliarTables.Roles;

        ASPxGridView1.DataSource = UserDtoList;
        ASPxGridView1.DataBind();
    }

    protected void ASPxGridView1_RowDeleting(object sender, ASPxDataDeletingEventArgs e)
    {
        // Cancelling stops the grid from running its own delete; deletion happens through
        // DeleteUserDto, and GetData reloads the list.
        e.Cancel = true;

        try
        {
            Guid id;
            // A key that does not parse as a Guid shows the delete error. The two reserved ids get
            // a warning and are never deleted.
            if (Guid.TryParse(e.Keys["IdUsers"].ToString(), out id))
            {
                if (id == Oids.idUsers || id == Oids.idUsersLP)
                {
                    ShowAlertBox("Não é possível eliminar o administrador de sistema!", "Warning");
                    return;
                }

                TimeTrackLogic.Logic.Database.DeleteUserDto(id);

                ShowAlertBox(Resx.SuccessfullyDeleted, "Success");
                GetData();
            }
            else
                ShowAlertBox(Resx.ErrorDeleting, "Error");
        }
        catch (Exception ex)
        {
            Log.Error("Error delete: " + ex.Message, ex);
            ShowAlertBox(Resx.ErrorDeleting, "Error");
        }
    }

    protected void ButtonNew_Click(object sender, EventArgs e)
    {
        Response.Redirect("~/Users/UserDetails.aspx");
    }

    protected void ASPxGridView1_RowUpdating(object sender, ASPxDataUpdatingEventArgs e)
    { 
        // Unlike the delete handler, the key is cast straight to Guid rather than parsed.
        var id = (Guid)e.Keys["IdUsers"];
        var user = TimeTrackLogic.Logic.Database.GetUserDto(id);

        if (user != null)
        {
            // Username is read without a null check and is required by RowValidating. Each later
            // field is overwritten only when a new value is present. AdminApproval is stored as an
            // int, so true becomes 1 and false becomes 0.
            user.Username = e.NewValues["Username"].ToString();

            if (e.NewValues["UsernameAD"] != null)
                user.UsernameAD = e.NewValues["UsernameAD"].ToString();

            if (e.NewValues["Active"] != null)
                user.Active = SharedUtils.GetBool(e.NewValues["Active"]);

            if (e.NewValues["AutomaticApproval"] != null)
                user.AutomaticApproval = SharedUtils.GetBool(e.NewValues["AutomaticApproval"]);

            if (e.NewValues["AdminApproval"] != null)
                user.AdminApproval = Convert.ToInt32(SharedUtils.GetBool(e.NewValues["AdminApproval"]));

            if (e.NewValues["ChangePasswordNextLogin"] != null)
                user.ChangePasswordNextLogin = SharedUtils.GetBool(e.NewValues["ChangePasswordNextLogin"]);

            if (e.NewValues["Need2FA"] != null)
                user.Need2FA = SharedUtils.GetBool(e.NewValues["Need2FA"]);

            if (e.NewValues["AllReasonsAvailable"] != null)
                user.AllReasonsAvailable = SharedUtils.GetBool(e.NewValues["AllReasonsAvailable"]);

            if (e.NewValues["AllScalesAvailable"] != null)
                user.AllScalesAvailable = SharedUtils.GetBool(e.NewValues["AllScalesAvailable"]);


            TimeTrackLogic.Logic.Database.UpdateUserDto(user);

            if (e.NewValues["IdRoles"] != null)
            {
                Guid idRole;
                if (Guid.TryParse(e.NewValues["IdRoles"].ToString(), out idRole))
                {
                    var role = TimeTrackLogic.Logic.AuxiliarTables.Roles.FirstOrDefault(x => x.IdRoles == idRole);

                    var userRole = TimeTrackLogic.Logic.Database.GetUserRoleByUserDto(user.IdUsers);
                    // The user's role row is written only when the chosen role differs from the
                    // stored one.
                    if (userRole.IdRoles != idRole)
                    {
                        userRole.IdRoles = idRole;

                        TimeTrackLogic.Logic.Database.UpdateUserRoleDto(userRole);
                    }
                }
            }
        }

        // These steps run even when no user was found: the grid's own update is cancelled, the
        // edit form is closed, and the list is reloaded from the database.
        e.Cancel = true;

        ASPxGridView1.CancelEdit();

        GetData();
    }

    protected void ASPxGridView1_RowValidating(object sender, ASPxDataValidationEventArgs e)
    {
        // Username and IdRoles must both have values before RowUpdating runs.
        ValidateRequiredFields((ASPxGridView)sender, e, new []{"Username", "IdRoles"});
    }
}
