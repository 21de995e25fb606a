/*
 * Lists canteen plates in a grid, filtered by the departments selected in the tree, and deletes
 * them by row. LoadInitData stores the query result in dtCanteenPlates, and later postbacks and
 * callbacks rebind the grid from it. Consult and a successful delete run LoadInitData again, while
 * New and edit both lead to the create/edit page.
 */
using DevExpress.Web;
using log4net;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using time.track.logic;
using time.track.logic.Dtos;
using static time.track.logic.Enums;
using time.track.logic.Resources.Localization;
using time.track.utils;
using Shared = time.track.utils.Shared;


public partial class CanteenPlatesList : BasePageExtended
{
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            if (!ValidateUserAccess()) return;

            loadLanguageResources();

            if (!IsCallback && !IsPostBack)
            {
                AddViewPageAudit("CanteenPlatesList");

                LoadInitData();
            }
            if (IsCallback || IsPostBack)
            {
                if (dtCanteenPlates != null)
                {
                    ASPxGridView1.DataSource = dtCanteenPlates;
                    ASPxGridView1.DataBind();
                }
            }
            // Sent to the client-side grid on every request; the value ends with "id=" so the row
            // key can be appended for editing.
            ASPxGridView1.JSProperties["cpEditRedirectUrl"] = "CanteenPlatesCreateEdit.aspx?id=";
        }
        catch (Exception ex)
        {
            Shared.Log.Error(ex.Message, ex);
        }
    }

    private void loadLanguageResources()
    {
        //Load page breadcrumb text
        UpdateBreadcrumbText(Resx.Canteen, "Pratos");

        //Set mark that this item is active
        SetActiveMenuItems("ParentCanteen", "Plates");

        //Set Grid atributes
        ConfigureGridResources(ASPxGridView1);

        //Page header labels
        PageHeaderLabel.Text = "Pratos";

        //Buttons
        ButtonNew.Text = Resx.New;
    }

    private void LoadInitData()
    {
        // Builds a quoted, comma-separated id list: nodes A then B give "'A', 'B'". The loop stops
        // at the root node but keeps the ids added before it, so a root met first or an empty
        // selection leaves "" as the filter.
        string idDep = "";
        foreach (DevExpress.Web.ASPxTreeList.TreeListNode node in SelectionTree.TreeDeps.GetSelectedNodes())
        {
            if (((TreeDto)node.DataItem).Id.ToString() == "f218c7c4-a0dc-44e6-9b59-e14d0fc546f0")
            {
                break;//nao faz nada caso seja seleccionada a raíz pois significa que quer listar todos os dados
            }
            idDep += (idDep == "" ? "'" + ((TreeDto)node.DataItem).Id.ToString() + "'" : ", '" + ((TreeDto)node.DataItem).Id.ToString() + "'");
        }

        dtCanteenPlates = TimeTrackLogic.Logic.DbMethods.GetCanteenPlates("", idDep);

        ASPxGridView1.DataSource = dtCanteenPlates;
        ASPxGridView1.DataBind();
    }

    protected void ButtonNew_Click(object sender, EventArgs e)
    {
        Page.Response.Redirect("~/Canteen/CanteenPlatesCreateEdit.aspx");
    }

    protected void ASPxGridView1_RowDeleting(object sender, DevExpress.Web.Data.ASPxDataDeletingEventArgs e)
    {
        // Cancelling stops the grid's own delete, so the row is removed only by
        // DeleteCanteenPlates; a success then reloads the list from the database.
        e.Cancel = true;
        string id = e.Keys["id"].ToString();

        try
        {
            if (TimeTrackLogic.Logic.DbMethods.DeleteCanteenPlates(id) >= 0)
            {
                ShowAlertBox("Prato eliminado com sucesso!", "Success", "");
                LoadInitData();
            }
            else
            {
                ShowAlertBox("Erro ao eliminar prato!", "Error", "");
            }
        }
        catch (Exception ex)
        {
            // Exceptions from the delete call are logged with the plate id, and no alert is shown.
            Shared.Log.Error("Error delete cost center: " + id, ex);
        }
    }

    protected void ASPxButtonConsult_Click(object sender, EventArgs e)
    {
        LoadInitData();
    }
}
