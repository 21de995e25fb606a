/*
 * Creates or edits one department. A missing idDepartment query value means a new record, and
 * HasRight checks the matching right both on first load and again on save. An existing department
 * is looked up in the in-memory DepartmentList and shown with its parent focused in SelectionTree;
 * Oids.idDepartment is the parent used when none is chosen. Saving writes to the database first
 * and only then changes the cached lists and calls RefreshEmployeesDepartmentsData. A failed
 * update puts the old values back on the cached object.
 */
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using static time.track.utils.Shared;
using System;
using System.Linq;

public partial class DepartmentDetails : BasePageExtended
{
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            if (!ValidateUserAccess())
            {
                return;
            }

            if (!IsCallback && !IsPostBack)
            {
                // The mode depends only on whether the query parameter exists at all, not on its
                // value.
                var newRecord = Request.QueryString["idDepartment"] == null;

                if (!HasRight(newRecord))
                {
                    return;
                }

                loadLanguageResources();

                AddViewPageAudit("Departments");

                if (!newRecord)
                {
                    // A value that is not a Guid shows a warning that targets DepartmentList.aspx.
                    // A valid Guid with no matching department gives null, which BindDetails
                    // ignores, so the form stays blank.
                    if (Guid.TryParse(Request.QueryString["idDepartment"], out Guid idDepartment))
                    {
                        var department = TimeTrackLogic.Logic.EmployeeDetails.DepartmentList.FirstOrDefault(
                             x => x.IdDepartment == idDepartment
                        );
                        BindDetails(department);
                    }
                    else
                    {
                        ShowAlertBox("O id não é válido!", "Warning", "DepartmentList.aspx");
                    }
                }
            }
        }
        catch (Exception exception)
        {
            Shared.Log.Error(exception.Message, exception);
        }
    }
    private void BindDetails(DepartmentDto departmentDto)
    {
        if (departmentDto != null)
        {
            // The parent label defaults to the AllM text. It stays that way when the parent is
            // Oids.idDepartment or is not found in the list.
            string departmentName = Resx.AllM;

            ASPxTextBoxName.Text = departmentDto.Name;
            ASPxTextBoxDescription.Text = departmentDto.Description;
            ASPxTextBoxCode.Text = departmentDto.Code;
            ASPxTextBoxCss.Text = departmentDto.Css;

            if (departmentDto.IdFather != Oids.idDepartment)
            {
                var department = TimeTrackLogic.Logic.EmployeeDetails.DepartmentList.FirstOrDefault(
                    x => x.IdDepartment == departmentDto.IdFather
                );

                if (department != null)
                {
                    departmentName = department.Name;
                }
            }

            SelectionTree.SetFocusedNode((Guid)departmentDto.IdFather, departmentName);
        }
    }
    /// <summary>
    /// Creating needs the create right and editing needs the update right. Without it the alert
    /// sends the user to their home page and false is returned.
    /// </summary>
    private bool HasRight(bool newRecord)
    {
        if ((!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalConfigurationsDepartmentsCreate) &&
            newRecord)
            || (!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalConfigurationsDepartmentsUpdate) &&
            !newRecord))
        {
            ShowAlertBox(
                Resx.YouAreNotAllowedToAccessThisPage, 
                "Warning", 
                TimeTrackLogic.Logic.EmployeeDetails.HomeUrl
            );
            return false;
        }
        return true;
    }

    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resx.Settings, Resx.Departments);
        SetActiveMenuItems("ParentSettings", "Departments");
        PageHeaderLabel.Text = Resx.Departments;
        ASPxLabelName.Text = "*" + Resx.Name + ":";
        ASPxLabelDescription.Text = Resx.Description + ":";
        ASPxLabelCode.Text = Resx.Code + ":";
        ButtonSave.Text = Resx.Save;
        ASPxLabelDepartment.Text = Resx.Department + ":";
        ButtonBack.Text = Resx.Return;
    }
    protected void ButtonAdd_Click(object sender, EventArgs e)
    {
        // The name is checked before the rights, and only an empty string is rejected.
        if (ASPxTextBoxName.Text.CompareTo(string.Empty) == 0)
        {
            ShowAlertBox(Resx.PleaseFillOutTheFieldOfAssignmentName);
            return;
        }

        var newRecord = Request.QueryString["idDepartment"] == null;

        if (!HasRight(newRecord))
        {
            return;
        }

        // When editing, this is the very object held in DepartmentList, so the assignments below
        // change the cached entry directly.
        var departmentDto = newRecord ? new DepartmentDto() : TimeTrackLogic.Logic.EmployeeDetails.DepartmentList.FirstOrDefault(
            x => x.IdDepartment == Guid.Parse(Request.QueryString["idDepartment"]));

        TreeDto focusedNode = SelectionTree.GetFocusedNode();

        // With no node focused in the tree, the department is placed under Oids.idDepartment.
        var idFather = focusedNode != null ? focusedNode.Id : Oids.idDepartment;

        // Choosing the department itself as its parent is refused before any field is changed.
        if (departmentDto.IdDepartment == idFather)
        {
            ShowAlertBox("Não é possível um departamento ser pai de ele próprio!", "Warning");
            return;
        }

        // Snapshot of the current values, used to undo the in-place changes if the database update
        // fails.
        var oldName = departmentDto.Name;
        var oldDescription = departmentDto.Description;
        var oldCode = departmentDto.Code;
        var oldCss = departmentDto.Css;
        var oldIdFather = departmentDto.IdFather;

        departmentDto.Name = ASPxTextBoxName.Text;
        departmentDto.Description = ASPxTextBoxDescription.Text;
        departmentDto.Code = ASPxTextBoxCode.Text;
        departmentDto.Css = ASPxTextBoxCss.Text;
        departmentDto.IdFather = idFather;

        if (newRecord)
        {
            if (TimeTrackLogic.Logic.Database.AddDepartmentDto(departmentDto))
            {
                // The new department joins both cached lists only after the insert succeeds.
                TimeTrackLogic.Logic.EmployeeDetails.DepartmentList.Add(departmentDto);
                TimeTrackLogic.Logic.AuxiliarTables.Departments.Add(departmentDto);

                RefreshEmployeesDepartmentsData(false, true);

                ShowAlertBox(Resx.DataSavedSuccessfully, "Success");
                // The page stays on the form with name, description and code cleared so another
                // department can be entered.
                ASPxTextBoxName.Text = "";
                ASPxTextBoxDescription.Text = "";
                ASPxTextBoxCode.Text = "";
            }
            else
            {
                ShowAlertBox(Resx.ErrorAddingDepartment, "Error");
            }
        }
        else
        {
            if (TimeTrackLogic.Logic.Database.UpdateDepartmentDto(departmentDto))
            {
                // AuxiliarTables.Departments is searched by id and its entry is updated field by
                // field. If no entry is found, only the DepartmentList object carries the change.
                var department = TimeTrackLogic.Logic.AuxiliarTables.Departments.FirstOrDefault(
                    x => x.IdDepartment == departmentDto.IdDepartment);

                if (department != null)
                {
                    department.Name = departmentDto.Name;
                    department.Description = departmentDto.Description;
                    department.Code = departmentDto.Code;
                    department.Css = departmentDto.Css;
                    department.IdFather = departmentDto.IdFather;
                }

                RefreshEmployeesDepartmentsData(false, true);

                ShowAlertBox(Resx.DepartmentsChangedSuccessfully, "Success", "DepartmentList.aspx");
            }
            else
            {
                // Without this restore, the cached object would keep values that the database
                // update did not save.
                departmentDto.Name = oldName;
                departmentDto.Description = oldDescription;
                departmentDto.Code = oldCode;
                departmentDto.Css = oldCss;
                departmentDto.IdFather = oldIdFather;
                ShowAlertBox(Resx.ErrorChangingDepartment, "Error");
            }
        }
    }
    protected void ButtonBack_Click(object sender, EventArgs e)
    {
        Page.Response.Redirect("~/Configurations/DepartmentList.aspx");
    }
}
