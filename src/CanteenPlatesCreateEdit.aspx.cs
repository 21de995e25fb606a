/*
 * Creates or edits one canteen plate, chosen by the id query value, where "-1" means a new plate.
 * Access is checked on every load and again on save, against a create function for new plates and
 * an update function for existing ones. On the first load of an existing plate, its row is read, a
 * system audit entry is written in four languages, and the name box and type tree are filled.
 * Saving sends the name and the focused tree node's id to the add or edit call.
 */
using log4net;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using time.track.utils;
using Shared = time.track.utils.Shared;

public partial class CanteenPlatesCreateEdit : BasePageExtended
{
    /// <summary>
    /// Set to "-1" on each request because ASP.NET builds a new page instance per request;
    /// Page_Load replaces it from the query string before anything reads it.
    /// </summary>
    public string id = "-1";

    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            if (!ValidateUserAccess()) return;

            try
            {
                if (Request.QueryString["id"] != null)
                {
                    id = Request.QueryString["id"];
                }
            }
            catch (Exception ex)
            {
                Shared.Log.Error("Error getting id to add data to form: ", ex);
                id = "-1";
            }

            loadLanguageResources();

            // A create right is needed when id is "-1" and an update right otherwise; without it,
            // the alert sends the user to the employee's home URL and the page stops loading.
            if ((!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesNationalitiesCreate) && id == "-1")
                || (!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesNationalitiesUpdate) && id != "-1"))
            {
                ShowAlertBox(Resx.YouAreNotAllowedToAccessThisPage, "Warning", TimeTrackLogic.Logic.EmployeeDetails.HomeUrl);
                return;
            }

            if (!IsCallback && !IsPostBack)
            {
                AddViewPageAudit("Plates");

                if (id != "-1")
                {
                    BindDetails(id);
                }
            }
        }
        catch (Exception ex)
        {
            Shared.Log.Error(ex.Message, ex);
        }
    }

    private void BindDetails(String id)
    {
        // The second argument is left empty and only the first returned row is used; when no row
        // comes back, the form stays blank.
        dtCanteenPlatesCreateEdit = TimeTrackLogic.Logic.DbMethods.GetCanteenPlates(id, "");

        if (dtCanteenPlatesCreateEdit != null && dtCanteenPlatesCreateEdit.Rows.Count > 0)
        {
            // Each language's text is the "Nationality" resource in that language followed by the
            // plate name, giving one string per language for the audit call.
            string detailsPt = string.Format(time.track.logic.Shared.Rm_GetString("Nationality", "PT") + " {0}", dtCanteenPlatesCreateEdit.Rows[0]["name"].ToString());
            string detailsEn = string.Format(time.track.logic.Shared.Rm_GetString("Nationality", "EN") + " {0}", dtCanteenPlatesCreateEdit.Rows[0]["name"].ToString());
            string detailsFr = string.Format(time.track.logic.Shared.Rm_GetString("Nationality", "FR") + " {0}", dtCanteenPlatesCreateEdit.Rows[0]["name"].ToString());
            string detailsEs = string.Format(time.track.logic.Shared.Rm_GetString("Nationality", "ES") + " {0}", dtCanteenPlatesCreateEdit.Rows[0]["name"].ToString());

            TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b856", detailsPt, detailsEn, detailsFr, detailsEs,
            TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

            ASPxTextBoxName.Text = dtCanteenPlatesCreateEdit.Rows[0]["name"].ToString();
            // Guid.Parse throws when idCanteenPlatesType is not a GUID, and Page_Load's outer
            // catch then logs the error.
            SelectionTree.SetFocusedNode(Guid.Parse(dtCanteenPlatesCreateEdit.Rows[0]["idCanteenPlatesType"].ToString()), dtCanteenPlatesCreateEdit.Rows[0]["plateType"].ToString());
        }
    }

    private void loadLanguageResources()
    {
        //Load page breadcrumb text
        UpdateBreadcrumbText(Resx.Canteen, "Pratos");

        //Set mark that this item is active
        SetActiveMenuItems("ParentCanteen", "Plates");

        //Load header labels
        PageHeaderLabel.Text = "Pratos";

        //Load labels texts
        ASPxLabelName.Text = "*" + Resx.Name + ":";

        //Load buttons text
        ButtonSave.Text = Resx.Save;
        ButtonBack.Text = Resx.Return;
    }

    protected void ButtonAdd_Click(object sender, EventArgs e)
    {
        // Only an exactly empty name is stopped here.
        if (ASPxTextBoxName.Text.CompareTo(string.Empty) == 0)
        {
            ShowAlertBox(Resx.PleaseFillOutTheFieldOfAssignmentName, "Error", "");
            return;
        }

        // Repeats the Page_Load rights check, so a save posted without the needed right writes
        // nothing.
        if ((!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesNationalitiesCreate) && id == "-1")
            || (!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesNationalitiesUpdate) && id != "-1"))
        {
            ShowAlertBox(Resx.YouAreNotAllowedToAccessThisPage, "Warning", TimeTrackLogic.Logic.EmployeeDetails.HomeUrl);
            return;
        }

        // Used as the first argument of the add and edit calls when no tree node has focus.
        string idDepartment = "f218c7c4-a0dc-44e6-9b59-e14d0fc546f0";
        TreeDto selectedNode = SelectionTree.GetFocusedNode();
        if (selectedNode != null)
        {
            idDepartment = selectedNode.Id.ToString();
        }

        if (id == "-1")
        {
            var result = TimeTrackLogic.Logic.DbMethods.AddCanteenPlates(idDepartment, ASPxTextBoxName.Text);

            if (result >= 0)
            {
                ShowAlertBox("Prato adicionado com sucesso!", "Success", "");
                // Clearing the name after an add readies the form for the next plate while id
                // stays "-1"; an edit success instead leaves through the alert's target URL, the
                // list page.
                ASPxTextBoxName.Text = "";
            }
            else
            {
                ShowAlertBox("Erro ao adicionar prato!", "Error", "");
            }
        }
        else
        {
            var result = TimeTrackLogic.Logic.DbMethods.EditCanteenPlates(id, idDepartment, ASPxTextBoxName.Text);

            if (result >= 0)
            {
                ShowAlertBox("Prato editado com sucesso!", "Success", "CanteenPlatesList.aspx");
            }
            else
            {
                ShowAlertBox("Erro ao editar prato!", "Error", "");
            }
        }
    }

    protected void ButtonBack_Click(object sender, EventArgs e)
    {
        Page.Response.Redirect("~/Canteen/CanteenPlatesList.aspx");
    }
}
