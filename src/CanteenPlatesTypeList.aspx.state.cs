/*
 * Keeps the plate types list table in the session and sets the page's texts. loadLanguageResources
 * fills the breadcrumb, the active menu, the header and buttons, and the strings used by the edit
 * and delete prompts. The page title is a fixed text rather than a resource.
 */
using System;
using System.Collections;
using System.Data;
using time.track.logic.Resources.Localization;

public partial class CanteenPlatesTypeList
{
    protected DataTable dtCanteenPlatesType
    {
        get { return (DataTable)Session["dtCanteenPlatesType"]; }
        set { Session["dtCanteenPlatesType"] = value; }
    }

    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resx.Canteen, "Tipos de prato");
        SetActiveMenuItems("ParentCanteen", "PlatesTypes");
        PageHeaderLabel.Text = "Tipos de prato";
        ButtonNew.Text = Resx.New;
        ButtonSave.Text = Resx.Save;
        delete = Resx.Delete;
        yes = Resx.Confirm;
        no = Resx.Cancel;
        edit = Resx.Edit;
        deleteQ = Resx.AreYouSureYouWantToDeleteTheSelectedRecord;
        deleteSuccess = Resx.SuccessfullyDeleted;
        deleteError = Resx.ErrorDeleting;
        deleteError2 = Resx.ErrorDeleting;
    }
}
