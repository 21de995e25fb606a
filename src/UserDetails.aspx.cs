/*
 * Creates or edits a portal user account, along with its role and its assigned absence reasons,
 * sectors, service scales, departments, devices and cost centers. Page_Load checks access and
 * localizes the labels on every request. On the first request only, it fills the pick lists
 * through LoadInitialData and then, in edit mode, lets BindDetails mark the stored values; that
 * order matters because BindDetails selects items by value in lists that must already be filled.
 * Whether the "id" query-string value is present decides create versus update, both in Page_Load
 * and in ButtonSave_Click. Saving validates the form and writes the user record; only if that
 * write succeeds does it sync each assignment table by adding selected ids missing from the
 * database and deleting stored rows that are no longer selected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using time.track.logic;
using System.Web.UI;
using DevExpress.Web;
using System.Text.RegularExpressions;
using Resources = time.track.logic.Resources;

public partial class UserDetails : BasePageExtended
{
    protected UpdatePanel UpdatePanel1;
    protected ASPxImage PageHeaderImage;
    protected ASPxLabel PageHeaderLabel;
    protected ASPxButton ButtonBack;
    protected ASPxButton ButtonSave;
    protected ASPxLabel ASPxLabelEmployee;
    /// <summary>
    /// Employee tree: its focused node is the employee a new user is linked to, and in edit mode it
    /// is locked on the stored employee.
    /// </summary>
    protected SelectionTree SelectionTree;
    protected ASPxCheckBox ASPxCheckBoxActive;
    protected ASPxCheckBox ASPxCheckBoxAdminApproval;
    protected ASPxCheckBox ASPxCheckBoxAutomaticApproval;
    protected ASPxLabel ASPxLabelRoles;
    protected ASPxComboBox ASPxComboBoxRoles;
    protected ASPxLabel ASPxLabelDepartments;
    /// <summary>
    /// Department tree, filled from the user's departments and read back on save unless the role is
    /// admin or data-only.
    /// </summary>
    protected SelectionTree SelectionTree1;
    protected ASPxLabel ASPxLabelDevices;
    /// <summary>
    /// Drop-down editor whose inner list box, with the id "listBox", holds the device choices.
    /// </summary>
    protected ASPxDropDownEdit ASPxDropDownEdit1;
    protected ASPxLabel ASPxLabel;
    protected ASPxTextBox ASPxTextBox;
    protected ASPxLabel ASPxLabelAD;
    protected ASPxTextBox ASPxTextBoxAD;
    protected ASPxCheckBox ASPxCheckBoxNeed2FA;
    protected ASPxLabel ASPxLabelP;
    protected ASPxTextBox ASPxTextBoxP;
    protected ASPxLabel ASPxLabelRP;
    protected ASPxTextBox ASPxTextBoxRP;
    protected ASPxCheckBox ASPxCheckBoxChangePasswordNextLogin;
    protected ASPxCheckBox ASPxCheckBoxAllReasonsAvailable;
    protected ASPxLabel ASPxLabelReason;
    protected ASPxDropDownEdit ASPxDropDownEditUserReason;
    protected ASPxCheckBox ASPxCheckBoxallScalesAvailable;
    protected ASPxLabel ASPxLabelUsersScales;
    protected ASPxDropDownEdit ASPxDropDownEditUsersScales;
    protected System.Web.UI.WebControls.Label LabelTasks;
    protected ASPxCheckBox ASPxCheckBoxallSectorsAvailable;
    protected ASPxLabel ASPxLabelUsersSectors;
    protected ASPxDropDownEdit ASPxDropDownEditUsersSectors;
    protected ASPxLabel ASPxLabelCostCenter;
    /// <summary>
    /// Cost center tree, synced on save for every role.
    /// </summary>
    protected SelectionTree SelectionTree2;
    protected ASPxCheckBox ASPxCheckBoxAllowCloseTasks;
    protected ASPxCheckBox ASPxCheckBoxshowAllTasks;
    protected ASPxCheckBox ASPxCheckBoxshowAllSectorOnSectorsAddMovements;
    protected ASPxCheckBox ASPxCheckBoxnotAppearOnSectorsAddMovements;

    /// <summary>
    /// Access is validated before anything else. Labels are set on every request. Lists and stored
    /// values are loaded only on the first non-callback request, so a postback does not overwrite
    /// what the user changed in the form.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!ValidateUserAccess())
            return;

        loadLanguageResources();

        if (!IsCallback && !IsPostBack)
        {
            // A missing "id" means create mode. Any present value, even an empty one, means update
            // mode, and that value must then parse as a Guid below.
            bool isCreate = Request.QueryString["id"] == null;

            // Adding a user needs the create function and editing one needs the update function; a
            // caller holding only the other one gets the not-allowed alert and a redirect home.
            if ((TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalConfigurationUsersCreate) && isCreate) ||
                (TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalConfigurationUsersUpdate) && !isCreate))
            {
                AddViewPageAudit("UserDetails");
                LoadInitialData();

                if (isCreate)
                {
                    // With no stored user, the three checkbox handlers are called directly to
                    // match each list's enabled state to its checkbox default; they read only the
                    // checkbox, so null sender and args are fine.
                    ASPxCheckBoxallScalesAvailable_CheckedChanged(null, null);
                    ASPxCheckBoxallSectorsAvailable_CheckedChanged(null, null);
                    ASPxCheckBoxAllReasonsAvailable_CheckedChanged(null, null);
                }
                else
                {
                    Guid idUser;
                    // A malformed id and a valid id with no matching user both end in an alert
                    // that redirects to UserList.aspx, so the form is never bound in either case.
                    if (Guid.TryParse(Request.QueryString["id"], out idUser))
                    {
                        var userDetailsDto = TimeTrackLogic.Logic.Database.GetUserDto(idUser);
                        if (userDetailsDto == null)
                        {
                            ShowAlertBox("Utilizador não encontrado!", "Warning", "UserList.aspx");
                            return;
                        }
                        // Runs after LoadInitialData because it selects stored ids among items
                        // that LoadInitialData bound.
                        BindDetails(userDetailsDto);
                    }
                    else
                    {
                        ShowAlertBox("O id não é válido!", "Warning", "UserList.aspx");
                    }
                }
            }
            else
            {
                ShowAlertBox(Resources.Localization.Resx.YouAreNotAllowedToAccessThisPage, "Warning", TimeTrackLogic.Logic.EmployeeDetails.HomeUrl);
            }
        }
    }

    /// <summary>
    /// Fills the role combo box and four list boxes that sit inside drop-down editors, finding each
    /// list box by its id with FindControl. The reason, sector and scale lists are skipped when not
    /// found, but the device list is used without a null check, so it has to exist in the markup.
    /// </summary>
    private void LoadInitialData()
    {
        // ToList makes a new list, so the RemoveAll below changes only the choices shown here and
        // not the shared Roles collection.
        var roles = TimeTrackLogic.Logic.AuxiliarTables.Roles.ToList();

        // Only an administrator is offered the admin role; for anyone else it is taken out of the
        // choices.
        if (!TimeTrackLogic.Logic.EmployeeDetails.Role.IsAdmin)
            roles.RemoveAll(x => x.IdRoles == Oids.idRolesAdmin);

        ASPxComboBoxRoles.DataSource = roles;
        ASPxComboBoxRoles.DataBind();


        var dropReason = (ASPxListBox)ASPxDropDownEditUserReason.FindControl("ASPxListBoxUserReason");
        if (dropReason != null)
        {
            dropReason.Items.Clear();
            dropReason.DataSource = TimeTrackLogic.Logic.EmployeeDetails.ReasonList;
            dropReason.DataBind();
        }

        var dropSector = (ASPxListBox)ASPxDropDownEditUsersSectors.FindControl("ASPxListBoxUsersSectors");
        if (dropSector != null)
        {
            dropSector.Items.Clear();
            dropSector.DataSource = TimeTrackLogic.Logic.Database.GetAllSectorDto();
            dropSector.DataBind();
        }

        var dropScale = (ASPxListBox)ASPxDropDownEditUsersScales.FindControl("ASPxListBoxUsersScales");
        if (dropScale != null)
        {
            dropScale.Items.Clear();
            dropScale.DataSource = TimeTrackLogic.Logic.Database.GetAllScaleServiceDto();
            dropScale.DataBind();
        }

        // Devices come from DeviceEnabledWithoutSystemList, the same source whose item values
        // BindDetails and the save handler match by device id.
        var dropTasks = (ASPxListBox)ASPxDropDownEdit1.FindControl("listBox");
        dropTasks.Items.Clear();
        dropTasks.DataSource = TimeTrackLogic.Logic.EmployeeDetails.DeviceEnabledWithoutSystemList;
        dropTasks.DataBind();
    }

    /// <summary>
    /// Sets the breadcrumb, the active menu entries and every visible caption from the localized
    /// resources. It runs on each request, postbacks included.
    /// </summary>
    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resources.Localization.Resx.Settings, Resources.Localization.Resx.Users);
        SetActiveMenuItems("ParentSettings", "UserList");

        PageHeaderLabel.Text = Resources.Localization.Resx.Users;

        ButtonBack.Text = Resources.Localization.Resx.Back;
        ButtonSave.Text = Resources.Localization.Resx.Save;

        ASPxLabelEmployee.Text = Resources.Localization.Resx.Employee;
        ASPxLabelDepartments.Text = Resources.Localization.Resx.Departments;
        ASPxLabelRoles.Text = Resources.Localization.Resx.Permissions;
        ASPxLabel.Text = Resources.Localization.Resx.Username;
        // The AD username caption is the localized username text with " AD" appended, e.g.
        // "Username" becomes "Username AD".
        ASPxLabelAD.Text = Resources.Localization.Resx.Username + " AD";
        ASPxLabelP.Text = Resources.Localization.Resx.Password;
        ASPxLabelRP.Text = Resources.Localization.Resx.ConfirmationOfTheNewPassword;
        ASPxLabelReason.Text = Resources.Localization.Resx.ReasonsForAbsence;
        ASPxLabelUsersSectors.Text = Resources.Localization.Resx.Sector;
        ASPxLabelUsersScales.Text = Resources.Localization.Resx.ServiceScales;
        ASPxLabelDevices.Text = Resources.Localization.Resx.Devices;
        ASPxLabelCostCenter.Text = Resources.Localization.Resx.CostCenters;

        ASPxCheckBoxNeed2FA.Text = Resources.Localization.Resx.NeedTwoFactorAuth;
        ASPxCheckBoxAutomaticApproval.Text = Resources.Localization.Resx.AutomaticApproval;
        ASPxCheckBoxChangePasswordNextLogin.Text = Resources.Localization.Resx.ChangePasswordForNextUse;
        ASPxCheckBoxActive.Text = Resources.Localization.Resx.ActiveM;
        ASPxCheckBoxAdminApproval.Text = Resources.Localization.Resx.AdminPermissionsForApproval;
        ASPxCheckBoxAllReasonsAvailable.Text = Resources.Localization.Resx.AllReasonsAvailable;
        ASPxCheckBoxallSectorsAvailable.Text = Resources.Localization.Resx.AllSectorsAvailable;
        ASPxCheckBoxallScalesAvailable.Text = Resources.Localization.Resx.AllAvailableServiceSchedules;
        ASPxCheckBoxAllowCloseTasks.Text = Resources.Localization.Resx.AllowCompletingTasksMobileApplication;
        ASPxCheckBoxshowAllTasks.Text = Resources.Localization.Resx.ViewAllTasksMobileApp;
        ASPxCheckBoxshowAllSectorOnSectorsAddMovements.Text = Resources.Localization.Resx.DisplayAllSectorsOnTheAddSectorMovementsPage;
        ASPxCheckBoxnotAppearOnSectorsAddMovements.Text = Resources.Localization.Resx.NotAppearingInTheEmployeeListOnTheAddSectorMovementsPage;
    }

    /// <summary>
    /// Copies a stored user into the form. The employee tree is focused on the user's employee and
    /// then disabled, so the linked employee cannot be changed while editing. Each list with an
    /// "all available" checkbox loads stored selections only when that checkbox is off.
    /// </summary>
    private void BindDetails(UserDto userDetailsDto)
    {
        var selectedRoleDto = TimeTrackLogic.Logic.Database.GetRoleByUserDto(userDetailsDto.IdUsers);

        SelectionTree.SetFocusedNode(userDetailsDto.IdEmployees);
        SelectionTree.TreeDeps.Enabled = false;
        // The role comes from a separate lookup by user id, and the combo box is set by role id.
        ASPxComboBoxRoles.Value = selectedRoleDto.IdRoles;
        SelectionTree1.SetTreeFromEmployeesDepartments(
            TimeTrackLogic.Logic.Database.GetDepartmentListDtoByUser(
                userDetailsDto.IdUsers, false
                )
            );
        // AdminApproval is stored as an integer: 1 checks the box and any other value leaves it
        // unchecked; saving writes back 1 or 0.
        ASPxCheckBoxAdminApproval.Checked = userDetailsDto.AdminApproval == 1;
        ASPxCheckBoxAutomaticApproval.Checked = userDetailsDto.AutomaticApproval;
        ASPxTextBox.Text = userDetailsDto.Username;
        ASPxTextBoxAD.Text = userDetailsDto.UsernameAD;
        ASPxCheckBoxNeed2FA.Checked = userDetailsDto.Need2FA;
        // Both password boxes start empty, so leaving them empty on save keeps the stored password
        // unchanged.
        ASPxTextBoxP.Text = string.Empty;
        ASPxTextBoxRP.Text = string.Empty;
        ASPxCheckBoxChangePasswordNextLogin.Checked = userDetailsDto.ChangePasswordNextLogin;
        ASPxCheckBoxActive.Checked = userDetailsDto.Active;

        ASPxCheckBoxAllReasonsAvailable.Checked = userDetailsDto.AllReasonsAvailable;
        var dropReason = (ASPxListBox)ASPxDropDownEditUserReason.FindControl("ASPxListBoxUserReason");
        if (dropReason != null)
        {
            // When all reasons are allowed, the list is disabled and no stored selection is
            // loaded. Otherwise it is enabled, and each stored reason id selects the item with
            // that value; ids with no matching item are skipped without notice.
            if (!ASPxCheckBoxAllReasonsAvailable.Checked)
            {
                dropReason.Enabled = true;

                var selectedReasons = TimeTrackLogic.Logic.Database.GetReasonListDtoByUser(
                    userDetailsDto.IdUsers);

                if (selectedReasons != null)
                {
                    // The list is cleared of selections only when the lookup returns a list; a
                    // null result leaves the current selection as it is.
                    dropReason.UnselectAll();
                    foreach (var reason in selectedReasons)
                    {
                        ListEditItem item = dropReason.Items.FindByValue(reason.IdReasons);
                        if (item != null)
                            item.Selected = true;
                    }
                }
            }
            else
            {
                dropReason.Enabled = false;
            }
        }

        ASPxCheckBoxallSectorsAvailable.Checked = userDetailsDto.AllSectorsAvailable;
        var dropSector = (ASPxListBox)ASPxDropDownEditUsersSectors.FindControl("ASPxListBoxUsersSectors");
        if (dropSector != null)
        {
            // Same pattern as reasons: stored sector ids are selected only when "all sectors" is
            // unchecked.
            if (!ASPxCheckBoxallSectorsAvailable.Checked)
            {
                dropSector.Enabled = true;

                var selectedSectors = TimeTrackLogic.Logic.Database.GetSectorListDtoByUser(
                    userDetailsDto.IdUsers);

                if (selectedSectors != null)
                {
                    dropSector.UnselectAll();
                    foreach (var sector in selectedSectors)
                    {
                        ListEditItem item = dropSector.Items.FindByValue(sector.IdSectors);
                        if (item != null)
                            item.Selected = true;
                    }
                }
            }
            else
            {
                dropSector.Enabled = false;
            }
        }

        ASPxCheckBoxallScalesAvailable.Checked = userDetailsDto.AllScalesAvailable;
        var dropScale = (ASPxListBox)ASPxDropDownEditUsersScales.FindControl("ASPxListBoxUsersScales");
        if (dropScale != null)
        {
            // Same pattern for service scales, matched on Id_ScalesServices.
            if (!ASPxCheckBoxallScalesAvailable.Checked)
            {
                dropScale.Enabled = true;

                var selectedScales = TimeTrackLogic.Logic.Database.GetScaleServiceListDtoByUser(
                    userDetailsDto.IdUsers);

                if (selectedScales != null)
                {
                    dropScale.UnselectAll();
                    foreach (var scale in selectedScales)
                    {
                        ListEditItem item = dropScale.Items.FindByValue(scale.Id_ScalesServices);
                        if (item != null)
                            item.Selected = true;
                    }
                }
            }
            else
            {
                dropScale.Enabled = false;
            }
        }

        // Devices have no "all" checkbox, so stored device selections are always loaded when the
        // list box is found.
        var dropDevice = (ASPxListBox)ASPxDropDownEdit1.FindControl("listBox");
        if (dropDevice != null)
        {
            var selectedDevices = TimeTrackLogic.Logic.Database.GetUserDeviceListDtoByUser(
                userDetailsDto.IdUsers);

            if (selectedDevices != null)
            {
                dropDevice.UnselectAll();
                foreach (var device in selectedDevices)
                {
                    ListEditItem item = dropDevice.Items.FindByValue(device.IdDevices);
                    if (item != null)
                        item.Selected = true;
                }
            }
        }

        // Builds the cost center tree from the user's stored cost centers, using the same false
        // argument as the department tree above.
        SelectionTree2.SetTreeFromEmployeesCostCenter(
         TimeTrackLogic.Logic.Database.GetCostCenterListDtoByUser(
                userDetailsDto.IdUsers, false
                )
            );

        ASPxCheckBoxAllowCloseTasks.Checked = userDetailsDto.AllowCloseTasks;
        ASPxCheckBoxshowAllTasks.Checked = userDetailsDto.ShowAllTasks;
        ASPxCheckBoxshowAllSectorOnSectorsAddMovements.Checked = userDetailsDto.ShowAllSectorOnSectorsAddMovements;
        ASPxCheckBoxnotAppearOnSectorsAddMovements.Checked = userDetailsDto.NotAppearOnSectorsAddMovements;
    }

    /// <summary>
    /// Checks run in this order: a role is chosen, the username is filled in, both password boxes
    /// are filled in on create, the passwords match, and a new password fits the configured
    /// pattern. Each failed check shows an alert. After the user record is written, each assignment
    /// table is synced against the form.
    /// </summary>
    protected void ButtonSave_Click(object sender, EventArgs e)
    {
        if (ASPxComboBoxRoles.SelectedItem == null)
        {
            ShowAlertBox(Resources.Localization.Resx.YouHaveToChooseAPermission, "Warning");
            return;
        }

        if (string.IsNullOrEmpty(ASPxTextBox.Text))
        {
            ShowAlertBox(Resources.Localization.Resx.TheUsernameFieldIsRequired, "Warning");
            return;
        }


        bool isCreate = Request.QueryString["id"] == null;
        if (isCreate)
        {
            if (string.IsNullOrEmpty(ASPxTextBoxP.Text) || string.IsNullOrEmpty(ASPxTextBoxRP.Text))
            {
                ShowAlertBox(Resources.Localization.Resx.ThePasswordDoesNotMeetTheMinimumSecurityRequirements, "Warning");
                return;
            }
        }

        if ((string.IsNullOrEmpty(ASPxTextBoxP.Text) && !string.IsNullOrEmpty(ASPxTextBoxRP.Text))
        || (!string.IsNullOrEmpty(ASPxTextBoxP.Text) && string.IsNullOrEmpty(ASPxTextBoxRP.Text)))
        {
            ShowAlertBox(Resources.Localization.Resx.ThePasswordsDoNotMatch, "Warning");
        }

        // Any difference stops the save, including one box filled and the other empty. For
        // example, "abc" against "" fails here.
        if (ASPxTextBoxP.Text != ASPxTextBoxRP.Text)
        {
            ShowAlertBox(Resources.Localization.Resx.ThePasswordsDoNotMatch, "Warning");
            return;
        }

        // The pattern comes from the portal parameters and is applied only when a new password was
        // typed; on update, empty boxes skip it and keep the old password.
        if (!string.IsNullOrEmpty(ASPxTextBoxP.Text) && !Regex.IsMatch(ASPxTextBoxP.Text, TimeTrackLogic.Logic.Parameters.ParametersDto.PortalPasswordRegex))
        {
            ShowAlertBox(Resources.Localization.Resx.ThePasswordDoesNotMeetTheMinimumSecurityRequirements, "Warning");
            return;
        }

        // On create, an employee must be focused in the tree; with none focused, the handler
        // returns without any alert.
        TreeDto selectedNode = SelectionTree.GetFocusedNode();
        if (isCreate && selectedNode == null)
            return;

        // Guid.Parse throws on a malformed id. Page_Load shows an alert for such ids instead of
        // binding the form.
        Guid idUser = (isCreate ? Guid.Empty : Guid.Parse(Request.QueryString["id"]));

        // Update loads the stored record so that fields not on this form keep their values. Create
        // builds a new dto marked IsNew, taking the name and employee id from the focused node.
        var userDto = (isCreate == false
            ? TimeTrackLogic.Logic.Database.GetUserDto(idUser)
            : new UserDto
            {
                IsNew = true,
                Name = selectedNode.Name,
                IdEmployees = selectedNode.Id
            });

        if (!string.IsNullOrEmpty(ASPxTextBoxP.Text))
        {
            // The stored password becomes the value returned by SharedUtils.GetMd5Hash. When the
            // box is empty, the dto's existing password is left as it is.
            userDto.Password = SharedUtils.GetMd5Hash(ASPxTextBoxP.Text);
        }
        userDto.AdminApproval = ASPxCheckBoxAdminApproval.Checked ? 1 : 0;
        userDto.AutomaticApproval = ASPxCheckBoxAutomaticApproval.Checked;
        userDto.Username = ASPxTextBox.Text;
        // The ?? keeps null out of UsernameAD; an unfilled box is stored as an empty string.
        userDto.UsernameAD = ASPxTextBoxAD.Text ?? String.Empty;
        userDto.Need2FA = ASPxCheckBoxNeed2FA.Checked;
        userDto.ChangePasswordNextLogin = ASPxCheckBoxChangePasswordNextLogin.Checked;
        userDto.Active = ASPxCheckBoxActive.Checked;

        userDto.AllReasonsAvailable = ASPxCheckBoxAllReasonsAvailable.Checked;
        // Selected reason ids are gathered before the user write. When all reasons are allowed,
        // the list box is not read and the list stays empty. Values that are not already a Guid
        // are converted through ToString and Guid.Parse, which throws on text that is not a Guid.
        var reasonIds = new List<Guid>();
        var dropReason = (ASPxListBox)ASPxDropDownEditUserReason.FindControl("ASPxListBoxUserReason");
        if (dropReason != null && !userDto.AllReasonsAvailable)
        {
            foreach (ListEditItem item in dropReason.Items)
            {
                if (item.Selected && item.Value != null)
                    reasonIds.Add(item.Value is Guid ? (Guid)item.Value : Guid.Parse(item.Value.ToString()));
            }
        }

        userDto.AllSectorsAvailable = ASPxCheckBoxallSectorsAvailable.Checked;
        var sectorIds = new List<Guid>();
        var dropSector = (ASPxListBox)ASPxDropDownEditUsersSectors.FindControl("ASPxListBoxUsersSectors");
        if (dropSector != null && !userDto.AllSectorsAvailable)
        {
            foreach (ListEditItem item in dropSector.Items)
            {
                if (item.Selected && item.Value != null)
                    sectorIds.Add(item.Value is Guid ? (Guid)item.Value : Guid.Parse(item.Value.ToString()));
            }
        }

        userDto.AllScalesAvailable = ASPxCheckBoxallScalesAvailable.Checked;
        var scaleIds = new List<Guid>();
        var dropScale = (ASPxListBox)ASPxDropDownEditUsersScales.FindControl("ASPxListBoxUsersScales");
        if (dropScale != null && !userDto.AllScalesAvailable)
        {
            foreach (ListEditItem item in dropScale.Items)
            {
                if (item.Selected && item.Value != null)
                    scaleIds.Add(item.Value is Guid ? (Guid)item.Value : Guid.Parse(item.Value.ToString()));
            }
        }

        // Device ids are gathered no matter which role is chosen; the role decides later whether
        // they are used.
        var deviceIds = new List<Guid>();
        var dropDevice = (ASPxListBox)ASPxDropDownEdit1.FindControl("listBox");
        if (dropDevice != null)
        {
            foreach (ListEditItem item in dropDevice.Items)
            {
                if (item.Selected && item.Value != null)
                    deviceIds.Add(item.Value is Guid ? (Guid)item.Value : Guid.Parse(item.Value.ToString()));
            }
        }

        userDto.AllowCloseTasks = ASPxCheckBoxAllowCloseTasks.Checked;
        userDto.ShowAllTasks = ASPxCheckBoxshowAllTasks.Checked;
        userDto.ShowAllSectorOnSectorsAddMovements = ASPxCheckBoxshowAllSectorOnSectorsAddMovements.Checked;
        userDto.NotAppearOnSectorsAddMovements = ASPxCheckBoxnotAppearOnSectorsAddMovements.Checked;

        // The assignment rows below are written only when this returns true. On create, the dto is
        // built without IdUsers, so those rows depend on the value AddUserDto leaves in
        // userDto.IdUsers.
        bool success = (isCreate
            ? TimeTrackLogic.Logic.Database.AddUserDto(userDto)
            : TimeTrackLogic.Logic.Database.UpdateUserDto(userDto));

        if (success)
        {
            // The combo box value may be a Guid or its text form; both end up as a Guid. An admin
            // role, or one whose OnlyIsDataBool is set, gets no department or device rows below.
            Guid idRole = (ASPxComboBoxRoles.Value is Guid ? (Guid)ASPxComboBoxRoles.Value : Guid.Parse(ASPxComboBoxRoles.Value.ToString()));
            var selectedRole = TimeTrackLogic.Logic.AuxiliarTables.Roles.FirstOrDefault(x => x.IdRoles == idRole);
            bool isAdminOrOnlyDataRole = selectedRole.OnlyIsDataBool || selectedRole.IsAdmin;

            // A user-role row is added when none exists, updated only when the role changed, and
            // left alone otherwise.
            var userRoleDto = TimeTrackLogic.Logic.Database.GetUserRoleByUserDto(userDto.IdUsers);
            if (userRoleDto == null)
            {
                userRoleDto = new UserRoleDto { IdRoles = idRole, IdUsers = userDto.IdUsers };
                TimeTrackLogic.Logic.Database.AddUserRoleDto(userRoleDto);
            }
            else if (userRoleDto.IdRoles != idRole)
            {
                userRoleDto.IdRoles = idRole;
                TimeTrackLogic.Logic.Database.UpdateUserRoleDto(userRoleDto);
            }

            // Reason
            var oldReasons = TimeTrackLogic.Logic.Database.GetUserReasonListDtoByUser(userDto.IdUsers);

            // With all reasons allowed, every stored reason row for the user is removed by one
            // DeleteUserReason call with null, and the call is skipped when there are none.
            if (userDto.AllReasonsAvailable)
            {
                if (oldReasons != null && oldReasons.Count > 0)
                    TimeTrackLogic.Logic.Database.DeleteUserReason(userDto.IdUsers, null);
            }
            else
            {
                // Syncs the stored rows with the selection. For example, selected {A, B} against
                // stored {B, C} adds A, deletes the row for C and leaves B alone. Rows are added
                // by reason id but deleted by their own row id, IdUsersReasons.
                var selectedIds = new HashSet<Guid>(reasonIds);
                var dbIds = new HashSet<Guid>((oldReasons ?? new List<UserReasonDto>()).Select(r => r.IdReasons));

                // Adicionar (in selected but not in db)
                foreach (var idToAdd in selectedIds.Except(dbIds))
                {
                    var newUserReason = new UserReasonDto
                    {
                        IdUsers = userDto.IdUsers,
                        IdReasons = idToAdd
                    };
                    TimeTrackLogic.Logic.Database.AddUserReasonDto(newUserReason);
                }

                // Remover (in db but not in selected)
                var idsToRemove = (oldReasons ?? new List<UserReasonDto>())
                    .Where(r => !selectedIds.Contains(r.IdReasons))
                    .Select(r => r.IdUsersReasons);

                // ToList works out the full set of row ids once, before any delete call is made.
                foreach (var idToRemove in idsToRemove.ToList())
                    TimeTrackLogic.Logic.Database.DeleteUserReasonDto(idToRemove);
            }

            // Sector
            var oldSectors = TimeTrackLogic.Logic.Database.GetUserSectorListDtoByUser(userDto.IdUsers);

            // Same as reasons: "all sectors" removes every stored sector row in one call.
            if (userDto.AllSectorsAvailable)
            {
                if (oldSectors != null && oldSectors.Count > 0)
                    TimeTrackLogic.Logic.Database.DeleteUserSector(userDto.IdUsers, null);
            }
            else
            {
                var selectedSectorSet = new HashSet<Guid>(sectorIds ?? Enumerable.Empty<Guid>());
                var oldSectorSet = new HashSet<Guid>((oldSectors ?? new List<UserSectorDto>()).Select(s => s.IdSectors));

                // This check only skips the add loop. With nothing selected, the loop below still
                // deletes every stored sector row.
                if (selectedSectorSet.Count > 0)
                {
                    foreach (var idToAdd in selectedSectorSet.Except(oldSectorSet))
                    {
                        TimeTrackLogic.Logic.Database.AddUserSectorDto(new UserSectorDto
                        {
                            IdUsers = userDto.IdUsers,
                            IdSectors = idToAdd
                        });
                    }
                }

                foreach (var idToRemove in (oldSectors ?? new List<UserSectorDto>())
                                              .Where(s => !selectedSectorSet.Contains(s.IdSectors))
                                              .Select(s => s.IdUsersSectors).ToList())
                {
                    TimeTrackLogic.Logic.Database.DeleteUserSectorDto(idToRemove);
                }
            }

            // Scale
            var originalScales = TimeTrackLogic.Logic.Database.GetUserScaleListDtoByUser(userDto.IdUsers);

            if (userDto.AllScalesAvailable)
            {
                if (originalScales != null && originalScales.Count > 0)
                    TimeTrackLogic.Logic.Database.DeleteUserScale(userDto.IdUsers, null);
            }
            else
            {
                var selectedScaleSet = new HashSet<Guid>(scaleIds ?? Enumerable.Empty<Guid>());
                var originalScaleSet = new HashSet<Guid>((originalScales ?? new List<UserScaleDto>()).Select(sc => sc.Id_ScalesServices));

                // Scales follow the same add-and-delete rule; deletion goes by the row id Id, not
                // by Id_ScalesServices.
                foreach (var idToAdd in selectedScaleSet.Except(originalScaleSet))
                    TimeTrackLogic.Logic.Database.AddUserScaleDto(new UserScaleDto { IdUsers = userDto.IdUsers, Id_ScalesServices = idToAdd });

                foreach (var idToRemove in (originalScales ?? new List<UserScaleDto>())
                                              .Where(sc => !selectedScaleSet.Contains(sc.Id_ScalesServices))
                                              .Select(sc => sc.Id).ToList())
                    TimeTrackLogic.Logic.Database.DeleteUserScaleDto(idToRemove);
            }

            // Dep
            List<Guid> selectedNodes = SelectionTree1.GetSelectedNodes();
            var originalDeps = TimeTrackLogic.Logic.Database.GetUserDepartmentListDtoByUser(userDto.IdUsers);
            // For an admin or data-only role, the selection counts as empty. Nothing is added, and
            // the delete loop removes every stored department row; for example, stored {D1, D2}
            // leaves none.
            var selectedDeptIds = isAdminOrOnlyDataRole
                ? Enumerable.Empty<Guid>()
                : new HashSet<Guid>(selectedNodes);

            var originalDeptIds = new HashSet<Guid>((originalDeps ?? new List<UserDepartmentDto>()).Select(d => d.IdDepartment));

            foreach (var idToAdd in selectedDeptIds.Except(originalDeptIds))
                TimeTrackLogic.Logic.Database.AddUserDepartmentDto(new UserDepartmentDto { IdUsers = userDto.IdUsers, IdDepartment = idToAdd });

            // Department rows are deleted by IdUsersDepartment, the row's own id.
            foreach (var d in(originalDeps ?? new List<UserDepartmentDto>()).Where(d => !selectedDeptIds.Contains(d.IdDepartment)).ToList())
                TimeTrackLogic.Logic.Database.DeleteUserDepartmentDto(d.IdUsersDepartment);

            // Device
            var originalDevices = TimeTrackLogic.Logic.Database.GetUserDeviceListDtoByUser(userDto.IdUsers);
            // Devices use the same role rule as departments: for an admin or data-only role, all
            // stored device rows are removed and none are added.
            var selectedDeviceSet = isAdminOrOnlyDataRole
                ? Enumerable.Empty<Guid>()
                : new HashSet<Guid>(deviceIds ?? Enumerable.Empty<Guid>());

            var originalDeviceSet = new HashSet<Guid>((originalDevices ?? new List<UserDeviceDto>())
                                                        .Select(sc => sc.IdDevices));

            foreach (var idToAdd in selectedDeviceSet.Except(originalDeviceSet))
                TimeTrackLogic.Logic.Database.AddUserDeviceDto(new UserDeviceDto { IdUsers = userDto.IdUsers, IdDevices = idToAdd });
            foreach (var d in (originalDevices ?? new List<UserDeviceDto>())
                                .Where(sc => !selectedDeviceSet.Contains(sc.IdDevices))
                                .ToList())
                TimeTrackLogic.Logic.Database.DeleteUserDeviceDto(d.IdUsersDevices);


            List<Guid> selectedNodes2 = SelectionTree2.GetSelectedNodes();
            var originalCostCenters = TimeTrackLogic.Logic.Database.GetUserCostCenterListDtoByUser(userDto.IdUsers);
            // Cost centers ignore the role and are always synced with the second tree's selection.
            var selectedCostCenterIds = new HashSet<Guid>(selectedNodes2);
            var originalCostCenterIds = new HashSet<Guid>((originalCostCenters ?? new List<UserCostCenterDto>()).Select(x => x.IdCostCenter));

            foreach (var idToAdd in selectedCostCenterIds.Except(originalCostCenterIds))
                TimeTrackLogic.Logic.Database.AddUserCostCenterDto(new UserCostCenterDto { IdUsers = userDto.IdUsers, IdCostCenter = idToAdd });

            foreach (var d in (originalCostCenters ?? new List<UserCostCenterDto>()).Where(d => !selectedCostCenterIds.Contains(d.IdCostCenter)).ToList())
                TimeTrackLogic.Logic.Database.DeleteUserCostCenterDto(d.IdUsersCostCenter);

            // Both success alerts redirect to UserList.aspx. On failure there is no redirect, so
            // the form stays open with what was entered.
            if (isCreate)
                ShowAlertBox(Resources.Localization.Resx.UserAddedSuccessfully, "Success", "UserList.aspx");
            else
                ShowAlertBox(Resources.Localization.Resx.UserUpdatedSuccessfully, "Success", "UserList.aspx");
        }
        else
        {
            if (isCreate)
                ShowAlertBox(Resources.Localization.Resx.ErrorAddingUser, "Error");
            else
                ShowAlertBox(Resources.Localization.Resx.ErrorUpdatingUser, "Error");
        }
    }

    /// <summary>
    /// Leaves without saving; nothing on the form is written.
    /// </summary>
    protected void ButtonBack_Click(object sender, EventArgs e)
    {
        Page.Response.Redirect("UserList.aspx");
    }

    /// <summary>
    /// Makes the scale list editable only while "all scales" is unchecked. Page_Load calls this
    /// directly, and it reads only the checkbox.
    /// </summary>
    protected void ASPxCheckBoxallScalesAvailable_CheckedChanged(object sender, EventArgs e)
    {
        var dropScale = (ASPxListBox)ASPxDropDownEditUsersScales.FindControl("ASPxListBoxUsersScales");
        if (dropScale != null)
        {
            dropScale.Enabled = !ASPxCheckBoxallScalesAvailable.Checked;
        }
    }

    /// <summary>
    /// Makes the sector list editable only while "all sectors" is unchecked.
    /// </summary>
    protected void ASPxCheckBoxallSectorsAvailable_CheckedChanged(object sender, EventArgs e)
    {
        var dropSector = (ASPxListBox)ASPxDropDownEditUsersSectors.FindControl("ASPxListBoxUsersSectors");
        if (dropSector != null)
        {
            dropSector.Enabled = !ASPxCheckBoxallSectorsAvailable.Checked;
        }
    }

    /// <summary>
    /// Makes the reason list editable only while "all reasons" is unchecked.
    /// </summary>
    protected void ASPxCheckBoxAllReasonsAvailable_CheckedChanged(object sender, EventArgs e)
    {
        var dropReason = (ASPxListBox)ASPxDropDownEditUserReason.FindControl("ASPxListBoxUserReason");
        if (dropReason != null)
        {
            dropReason.Enabled = !ASPxCheckBoxAllReasonsAvailable.Checked;
        }
    }

    /// <summary>
    /// Choosing the admin role, or a role whose OnlyIsDataBool is true, disables the department
    /// tree and clears its selection and drop-down text, to match the save handler, which stores no
    /// departments for such roles. Any other role, or a value that does not parse as a Guid,
    /// enables the tree again.
    /// </summary>
    protected void ASPxComboBoxRoles_SelectedIndexChanged(object sender, EventArgs e)
    {
        bool enableDeps = true;

        if (ASPxComboBoxRoles.SelectedItem != null
            && Guid.TryParse(ASPxComboBoxRoles.SelectedItem.Value.ToString(), out Guid idRole))
        {
            if (idRole == Oids.idRolesAdmin ||
                (TimeTrackLogic.Logic.AuxiliarTables.Roles.FirstOrDefault(x => x.IdRoles == idRole).OnlyIsDataBool == true))
            {
                enableDeps = false;

                SelectionTree1.TreeDeps.UnselectAll(false);
                SelectionTree1.DdNodes.Text = string.Empty;
            }
        }

        SelectionTree1.TreeDeps.Enabled = enableDeps;
    }
}
