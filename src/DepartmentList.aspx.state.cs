/*
 * Sets the department list page's breadcrumb, active menu, header and button captions from the
 * localized resources, and keeps the localized delete, confirm, cancel and edit texts in page
 * fields.
 */
using time.track.logic.Resources.Localization;

public partial class DepartmentList
{
    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resx.Settings, Resx.Departments);
        SetActiveMenuItems("ParentSettings", "Departments");
        PageHeaderLabel.Text = Resx.Departments;
        ButtonNew.Text = Resx.New;
        ButtonSave.Text = Resx.Save;
        delete = Resx.Delete;
        yes = Resx.Confirm;
        no = Resx.Cancel;
        edit = Resx.Edit;
        deleteQ = Resx.DeleteQuestion;
        deleteSuccess = Resx.SuccessfullyDeleted;
        deleteError = Resx.ErrorDeleting;
        deleteError2 = Resx.ErrorDeleting;
    }
}
