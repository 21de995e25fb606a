/*
 * Lets a user create a plate type or edit an existing one, storing a name and a parent chosen in a
 * tree. Page_Load reads the id from the query string and leaves "-1" for create mode. On the first
 * request in edit mode, BindDetails fills the name box and focuses the parent node.
 * ButtonAdd_Click then uses the same id to choose between an insert and an update.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DevExpress.Web;
using DevExpress.Web.Data;
using DevExpress.XtraReports.UI;
using Newtonsoft.Json;
using time.track.logic;
using time.track.utils;

public partial class CanteenPlatesTypeCreateEdit : BasePageExtended
{
    /// <summary>
    /// "-1" means create mode; any other value is the query-string id of the record being edited.
    /// Page_Load sets it on every request, and Page_Load runs before the click handler reads it.
    /// </summary>
    public string id = "-1";

    protected void Page_Load(object sender, EventArgs e)
    {

        try
        {
            if (!this.ValidateUserAccess())
            {
                return;
            }
            loadLanguageResources();

            try
            {
                // A missing id keeps create mode; a present one is used exactly as given, with no
                // format check.
                if (Request.QueryString["id"] != null)
                {
                    id = Request.QueryString["id"];
                }
            }
            catch (Exception ex)
            {
                time.track.utils.Shared.Log.Error("Error getting id to add data to form: ", ex);
                id = "-1";
            }

            // Binding runs only on the first request, so values the user changes in the name box
            // and tree are not overwritten on postback.
            if (!IsCallback && !IsPostBack)
            {
                AddViewPageAudit("PlatesType");
                if (id != "-1")
                {
                    BindDetails(id);
                }
            }
        }
        catch (Exception ex)
        {
            time.track.utils.Shared.Log.Error(ex.Message, ex);
        }
    }

    private void BindDetails(String id)
    {
        dtCanteenPlatesTypeDetails = TimeTrackLogic.Logic.DbMethods.GetCanteenPlatesType(id);
        // A null or empty lookup binds nothing and leaves the form blank, as in create mode.
        if (dtCanteenPlatesTypeDetails != null && dtCanteenPlatesTypeDetails.Rows.Count != 0)
        {
            string oldValuePT = string.Format(time.track.logic.Shared.Rm_GetString("Department", "PT") + " {0}", dtCanteenPlatesTypeDetails.Rows[0]["name"].ToString());
            string oldValueEN = string.Format(time.track.logic.Shared.Rm_GetString("Department", "EN") + " {0}", dtCanteenPlatesTypeDetails.Rows[0]["name"].ToString());
            string oldValueFR = string.Format(time.track.logic.Shared.Rm_GetString("Department", "FR") + " {0}", dtCanteenPlatesTypeDetails.Rows[0]["name"].ToString());
            string oldValueES = string.Format(time.track.logic.Shared.Rm_GetString("Department", "ES") + " {0}", dtCanteenPlatesTypeDetails.Rows[0]["name"].ToString());
            // Writes an audit entry holding the record's current name, prefixed with a localized
            // label in each of PT, EN, FR and ES, and tagged with the logged-in user's id.
            TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b856", oldValuePT, oldValueEN, oldValueFR, oldValueES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
            

            // This is the default label for the focused node. It is kept when the parent id is the
            // fixed root value or when the parent lookup returns no row.
            var TreeDtoFather = time.track.logic.Resources.Localization.Resx.AllM;
            ASPxTextBoxName.Text = dtCanteenPlatesTypeDetails.Rows[0]["name"].ToString();
            var sFatherId = dtCanteenPlatesTypeDetails.Rows[0]["idFather"].ToString();
            if (sFatherId != "f218c7c4-a0dc-44e6-9b59-e14d0fc546f0")
            {
                var dtFather = TimeTrackLogic.Logic.DbMethods.GetCanteenPlatesType(sFatherId);
                if (dtFather != null && dtFather.Rows.Count > 0)
                {
                    TreeDtoFather = dtFather.Rows[0]["name"].ToString();
                }
            }
            // Guid.Parse throws if idFather is not a GUID string; Page_Load catches and logs the
            // exception, leaving the name box already filled.
            SelectionTree.SetFocusedNode(Guid.Parse(sFatherId), TreeDtoFather);
        }
    }

    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(time.track.logic.Resources.Localization.Resx.Canteen, "Tipos de prato");
        SetActiveMenuItems("ParentCanteen", "PlatesTypes");

        PageHeaderLabel.Text = "Tipos de pratos";

        ButtonSave.Text = time.track.logic.Resources.Localization.Resx.Save;
        ButtonBack.Text = time.track.logic.Resources.Localization.Resx.Return;
    }

    protected void ButtonAdd_Click(object sender, EventArgs e)
    {
        // Only an exactly empty name is rejected; a name made of spaces passes.
        if (ASPxTextBoxName.Text.CompareTo(string.Empty) == 0)
        {
            ShowAlertBox(time.track.logic.Resources.Localization.Resx.PleaseFillOutTheFieldOfAssignmentName, "Warning", "");
            return;
        }

        // With no focused node, the save uses the same fixed value that BindDetails checks, which
        // later maps back to the AllM label.
        string idFather = "f218c7c4-a0dc-44e6-9b59-e14d0fc546f0";
        var node = SelectionTree.GetFocusedNode();
        if (node != null)
            idFather = node.Id.ToString();

        if (id == "-1")
        {
            // Any non-negative return counts as success.
            if (TimeTrackLogic.Logic.DbMethods.AddCanteenPlatesType(
                    idFather, 
                    ASPxTextBoxName.Text)
                >= 0)
            {
                ShowAlertBox("Tipo de prato adicionado com sucesso!", "Success", "");
                // After an insert the page stays in create mode, so the name is emptied for the
                // next entry and the stored plate-type tree list is set to null.
                ASPxTextBoxName.Text = "";
                TimeTrackLogic.Logic.EmployeeDetails.TreeCanteenPlatesTypeList = null;
            }
            else
            {
                ShowAlertBox("Erro ao adicionar tipo de prato!", "Error", "");
            }
        }
        else
        {
            if (TimeTrackLogic.Logic.DbMethods.EditCanteenPlatesType(
                    id, 
                    idFather, 
                    ASPxTextBoxName.Text) 
                >= 0)
            {
                // The edit path passes the list page to ShowAlertBox, while the insert path passes
                // an empty string.
                ShowAlertBox("Tipo de prato editado com sucesso!", "Success", "CanteenPlatesTypeList.aspx");
            }
            else
            {
                ShowAlertBox("Erro ao editar tipo de prato", "Error", "");
            }
        }
    }

    protected void ButtonBack_Click(object sender, EventArgs e)
    {
        this.Page.Response.Redirect("~/Canteen/CanteenPlatesTypeList.aspx");
    }
}
