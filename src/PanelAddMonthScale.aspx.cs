/*
 * Backs a page for creating or editing a monthly plan, stored as a profile with an optional set of
 * linked departments. The first load checks access, then either fills the form from a cached
 * profile or starts a new one. The Profile and ProfileDepartmentList session entries carry that
 * state to the later save postback. On save, the form fields are copied onto Profile, the profile
 * is inserted or updated, and the department tree selection is reconciled against the department
 * links loaded when the page was bound.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Web;
using DevExpress.Web.ASPxTreeList;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using time.track.utils;
using Shared = time.track.logic.Shared;

public partial class PanelAddMonthScale : BasePageExtended
{
    /// <summary>
    /// Read from session state; "-1" drives the create path, and any other value is parsed as a
    /// profile GUID.
    /// </summary>
    public string IdProfile { get { return (string)Session["IdProfile"]; } set { Session.Add("IdProfile", value); } }

    /// <summary>
    /// Kept in session because the page object is rebuilt on every request; ButtonAdd_Click edits
    /// this instance, so the first load must have set it.
    /// </summary>
    public ProfileDto Profile
    {
        get => (ProfileDto)Session["Profile"];
        set => Session.Add("Profile", value);
    }

    /// <summary>
    /// Department links as stored when the page was first bound; saveProfileDepartments diffs the
    /// tree selection against this list, so it stays empty for new plans.
    /// </summary>
    public List<ProfileDepartmentDto> ProfileDepartmentList
    {
        get => (List<ProfileDepartmentDto>)Session["ProfileDepartmentList"];
        set => Session.Add("ProfileDepartmentList", value);
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            if (!ValidateUserAccess()) return;
            loadLanguageResources();
            // Setup runs only on the first plain request; callbacks and postbacks reuse what
            // session already holds.
            if (!IsCallback && !IsPostBack)
            {
                AddViewPageAudit("MonthlyPlan");
                // && binds tighter than ||, so a new plan ("-1") needs the create function, while
                // any other IdProfile, null included, needs the update function.
                if (!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalScalesCreate) && IdProfile == "-1" || !TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalScalesUpdate) && IdProfile != "-1")
                {
                    ShowAlertBox(Resx.YouAreNotAllowedToAccessThisPage, "Warning", TimeTrackLogic.Logic.EmployeeDetails.HomeUrl);
                    return;
                }
                ProfileDepartmentList = new List<ProfileDepartmentDto>();
                // An id that is not a GUID falls through, and the page treats it as a new plan.
                if (IdProfile != "-1" && IdProfile != null && Guid.TryParse(IdProfile, out var result))
                {
                    BindDetails(result);
                    return;
                }
                Profile = new ProfileDto
                {
                    IsNew = true
                };
            }
        }
        catch (Exception ex)
        {
            // Errors are only logged, and the page still renders with whatever was set before the
            // failure.
            Shared.Log.Error(ex.Message, ex);
        }
    }

    private void BindDetails(Guid idProfile)
    {
        // Looks the profile up in the enabled-profile list; an id not found leaves Profile null,
        // so a later save shows the change error.
        Profile = TimeTrackLogic.Logic.EmployeeDetails.ProfileEnabledList.Find(x => x.IdProfile == idProfile);
        if (Profile == null)
        {
            return;
        }
        ASPxTextBox1.Text = Profile.Name;
        ASPxTextBox2.Text = Profile.Description;
        ASPxTextBox3.Text = Profile.Code;
        ASPxCheckBoxAvailable.Checked = Profile.AvailableToAllDepartments;
        ASPxCheckBoxAtive.Checked = Profile.Enabled;
        // Department links are loaded only when the plan is limited to departments; otherwise
        // ProfileDepartmentList stays the empty list from Page_Load.
        if (!ASPxCheckBoxAvailable.Checked)
        {
            ProfileDepartmentList = TimeTrackLogic.Logic.Database.GetProfileDepartmentListDtoByProfile(Profile.IdProfile);
            if (ProfileDepartmentList != null && ProfileDepartmentList.Count > 0)
            {
                List<TreeDto> selection = new List<TreeDto>();
                Dictionary<Guid, string> departmentNamesById = TimeTrackLogic.Logic.AuxiliarTables.Departments.ToDictionary(d => d.IdDepartment, d => d.Name);
                // Links whose department is missing from the department table are dropped, so the
                // tree preselects only known departments.
                selection = (from pd in ProfileDepartmentList
                             where departmentNamesById.ContainsKey(pd.IdDepartment)
                             select new TreeDto
                             {
                                 Id = pd.IdDepartment,
                                 Name = departmentNamesById[pd.IdDepartment]
                             }).ToList();

                SelectionTree.SetCustomSelection(selection);
            }
        }
    }

    private void loadLanguageResources()
    {
        ASPxLabel1.Text = "*" + Resx.Name + ":";
        ASPxLabel2.Text = Resx.Description + ":";
        ASPxLabel3.Text = Resx.Code + ":";
        ASPxCheckBoxAtive.Text = Resx.ActiveM;
        ASPxCheckBoxAvailable.Text = Resx.availableToAllDepartments;
        ASPxLabelDepartamento.Text = Resx.Departments + ":";
        ButtonSave.Text = Resx.Save;
        ButtonBack.Text = Resx.Return;
    }

    protected void ButtonAdd_Click(object sender, EventArgs e)
    {
        // Only an exactly empty name is rejected; a name of spaces passes.
        if (ASPxTextBox1.Text.CompareTo(string.Empty) == 0)
        {
            ShowAlertBox(Resx.PleaseFillOutTheFieldOfAssignmentName, "Warning", "");
            return;
        }

        if (Profile == null)
        {
            ShowAlertBox(Resx.ErrorChangingMonthlyPlan, "Error", "");
            return;
        }

        Profile.Name = ASPxTextBox1.Text;
        Profile.Description = ASPxTextBox2.Text;
        Profile.Code = ASPxTextBox3.Text;
        Profile.AvailableToAllDepartments = ASPxCheckBoxAvailable.Checked;
        Profile.Enabled = ASPxCheckBoxAtive.Checked;

        if (Profile.IsNew)
        {
            if (TimeTrackLogic.Logic.Database.AddProfileDto(Profile))
            {
                saveProfileDepartments(Profile.IdProfile);
                Profile.IsNew = false;
                // The saved plan is also added to the in-memory profile lists, so other code
                // reading them sees it without a reload.
                TimeTrackLogic.Logic.EmployeeDetails.ProfileList.Add(Profile);
                TimeTrackLogic.Logic.AuxiliarTables.Profiles.Add(Profile);
                // The text boxes are cleared and a fresh plan replaces the saved one, so a second
                // save on this page inserts a separate plan.
                Profile = new ProfileDto
                {
                    IsNew = true
                };
                ProfileDepartmentList = new List<ProfileDepartmentDto>();
                ASPxTextBox1.Text = "";
                ASPxTextBox2.Text = "";
                ASPxTextBox3.Text = "";
                ShowAlertBox(Resx.MonthlyPlanSuccessfullyAdded, "Success", "");
            }
            else
            {
                ShowAlertBox(Resx.ErrorAddingMonthlyPlan, "Error", "");
            }
        }
        else if (TimeTrackLogic.Logic.Database.UpdateProfileDto(Profile))
        {
            saveProfileDepartments(Profile.IdProfile);
            // After an update, the alert sends the user back to the plan list page.
            ShowAlertBox(Resx.MonthlyPlanSuccessfullyChanged, "Success", "PanelEditMonthPlane.aspx");
        }
        else
        {
            ShowAlertBox(Resx.ErrorChangingMonthlyPlan, "Error", "");
        }
    }

    protected void ButtonBack_Click(object sender, EventArgs e)
    {
        Page.Response.Redirect("~/Schedules/PanelEditMonthPlane.aspx");
    }
    
    protected void ASPxCheckBoxAvailable_CheckedChanged(object sender, EventArgs e)
    {
        // The department dropdown is usable only while the plan is not open to all departments.
        SelectionTree.DdNodes.Enabled = !ASPxCheckBoxAvailable.Checked;
    }

    private void saveProfileDepartments(Guid idProfile)
    {
        // Node keys must be GUID strings, or new Guid throws.
        var selectedDepartmentIds = SelectionTree.TreeDeps.GetSelectedNodes()
            .Select(node => new Guid(node.Key))
            .ToList();

        // Example: stored links {A, B} and selection {B, C} add C and delete the link for A,
        // leaving B untouched; for a new plan the stored list is empty, so every selected
        // department is added.
        var newDepartments = selectedDepartmentIds
            .Where(id => !ProfileDepartmentList.Any(binding => binding.IdDepartment == id))
            .ToList();

        var departmentsToDelete = ProfileDepartmentList
            .Where(db => !selectedDepartmentIds.Contains(db.IdDepartment))
            .ToList();

        foreach (var idDepartment in newDepartments)
        {
            TimeTrackLogic.Logic.Database.AddProfileDepartmentDto(new ProfileDepartmentDto { IdDepartment = idDepartment, IdProfile = idProfile });
        }

        foreach (var departmentToDelete in departmentsToDelete)
        {
            TimeTrackLogic.Logic.Database.DeleteProfileDepartmentDto(departmentToDelete.IdProfileDepartments);
        }
    }
}
