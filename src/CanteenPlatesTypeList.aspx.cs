/*
 * Shows canteen plate types as a drag-and-drop tree and holds edits in a DataTable that persists
 * across postbacks and callbacks until a save writes its rows back. Page_Load loads the table from
 * the database only on the first request. Later requests rebind the tree to the held table, so
 * drags and renames work on that table. Deletes also call the database at once. Saving sends each
 * row's id, parent and name to the edit method and reloads when at least one row succeeds. A
 * static web method lets script delete a type by id when the session holds an employee.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Script.Serialization;
using System.Web.Services;
using System.Web.UI;
using System.Web.UI.WebControls;
using DevExpress.Web;
using DevExpress.Web.ASPxTreeList;
using DevExpress.Web.Data;
using log4net;
using Newtonsoft.Json;
using time.track.logic;
using time.track.utils;

public partial class CanteenPlatesTypeList : BasePageExtended
{
    public String delete, yes, no, edit, deleteQ, deleteSuccess, deleteError, deleteError2;
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // When the access check fails, the method returns before any data is loaded or bound.
            if (!this.ValidateUserAccess())
            {
                return;
            }
            loadLanguageResources();

            // Only the first request audits the view and reads from the database; later requests
            // must not reload, or pending edits in the held table would be lost.
            if (!IsCallback && !IsPostBack)
            {
                AddViewPageAudit("PlatesType");
                LoadData();
                
            }
            if (IsCallback || IsPostBack)
            {
                // Rebinding on every callback and postback gives the tree its nodes before the
                // drag, update and delete events look them up.
                if (dtCanteenPlatesType != null)
                {
                    ASPxTreeList1.DataSource = dtCanteenPlatesType;
                    ASPxTreeList1.DataBind();
                    ASPxTreeList1.ExpandAll();
                }
            }
        }
        catch (Exception ex)
        {
            time.track.utils.Shared.Log.Error(ex.Message, ex);
        }
    }

    private void LoadData()
    {
        dtCanteenPlatesType = TimeTrackLogic.Logic.DbMethods.GetCanteenPlatesType("");
        // A key on the first column lets the update and delete handlers find rows by id with
        // Rows.Find.
        dtCanteenPlatesType.PrimaryKey = new DataColumn[] { dtCanteenPlatesType.Columns[0] };
        DataRow[] foundRows;
        // The row with this fixed id is the one dropped nodes get as parent at the root, so it is
        // removed and is not shown as a node itself.
        foundRows = dtCanteenPlatesType.Select("id = 'f218c7c4-a0dc-44e6-9b59-e14d0fc546f0'");

        if (foundRows.Length != 0)
            dtCanteenPlatesType.Rows.Remove(foundRows[0]);

        ASPxTreeList1.DataSource = dtCanteenPlatesType;
        ASPxTreeList1.DataBind();
        ASPxTreeList1.ExpandAll();
    }

    protected void ASPxTreeList1_ProcessDragNode(object sender, TreeListNodeDragEventArgs e)
    {
        // For example, dropping a node under node X sets its idFather to X's id, while dropping it
        // at the root, where the new parent has no id, sets the fixed root id.
        if (e.NewParentNode["id"] != null)
        {
            e.Node["idFather"] = e.NewParentNode["id"];
        }
        else
        {
            e.Node["idFather"] = "f218c7c4-a0dc-44e6-9b59-e14d0fc546f0"; //empty one for root
        }

        // Marking the event handled skips the tree's built-in move.
        e.Handled = true;
    }

    protected void ASPxTreeList_NodeUpdating(object sender, ASPxDataUpdatingEventArgs e)
    {
        // Only the name is copied into the held table, and the database is written on save.
        // Cancelling stops the tree's own update, and CancelEdit closes the editor.
        dtCanteenPlatesType.Rows.Find(e.Keys["id"])["name"] = e.NewValues["name"];
        e.Cancel = true;
        ASPxTreeList1.CancelEdit();
    }

    protected void ASPxTreeList_NodeDeleting(object sender, ASPxDataDeletingEventArgs e)
    {
        // The row is found before the database delete so it can be removed from the held table
        // afterwards. Cancel stops the tree's built-in delete.
        DataRow rowDelete = dtCanteenPlatesType.Rows.Find(e.Keys["id"]);
        TimeTrackLogic.Logic.DbMethods.DeleteCanteenPlatesType(e.Keys["id"].ToString());
        dtCanteenPlatesType.Rows.Remove(rowDelete);
        e.Cancel = true;
    }

    protected void tlData_HtmlRowPrepared(object sender, TreeListHtmlRowEventArgs e)
    {
        ASPxTreeList tlData = sender as ASPxTreeList;
        if (e.RowKind == TreeListRowKind.Data)
        {
            TreeListNode node = tlData.FindNodeByKeyValue(e.NodeKey);
            TreeListNode parent = node.ParentNode;
            // Client script can read each data row's parent key from this attribute; top-level
            // nodes get an empty value.
            e.Row.Attributes.Add("nodeParent", parent == null ? string.Empty : parent.Key);
        }
    }

    public static void reloadTree(TreeListNode pNode, DataTable dt)
    {
        String id, father, name;
        // Nodes are walked depth first, each row added before its children, so a parent's row
        // always precedes its descendants in dt.
        if (pNode.HasChildren)
        {
            id = pNode.GetValue("id").ToString();
            name = pNode.GetValue("name").ToString();
            father = pNode.GetValue("idFather").ToString();
            dt.Rows.Add(id ,name, father);

            foreach (TreeListNode cNode in pNode.ChildNodes)
            {
                reloadTree(cNode, dt);
            }
        }
        else
        {
            id = pNode.GetValue("id").ToString();
            name = pNode.GetValue("name").ToString();
            father = pNode.GetValue("idFather").ToString();
            dt.Rows.Add(id, name, father);
        }
    }

    protected void ButtonNew_Click(object sender, EventArgs e)
    {
        this.Page.Response.Redirect("~/Canteen/CanteenPlatesTypeCreateEdit.aspx");
    }

    protected void ImageCanteenPlatesTypeList_Command(Object sender, CommandEventArgs e)
    {
        String id = e.CommandArgument.ToString();
        Response.Redirect("~/Canteen/CanteenPlatesTypeCreateEdit.aspx?id=" + id);
    }

    [WebMethod]
    [System.Web.Script.Services.ScriptMethod]
    public static int DeleteDepartment(string id)
    {
        var timeTrackLogic = (TimeLogic.TimeTrack)System.Web.HttpContext.Current.Session["timeTrackLogic"];
        // Returns 0 when the session has no logic object or no employee details.
        if (timeTrackLogic?.Logic?.EmployeeDetails == null)
        {
            return 0;
        }

        CanteenPlatesTypeList dep = new CanteenPlatesTypeList();
        return dep.deleteCanteenPlatesType(id);
    }

    public int deleteCanteenPlatesType(string id)
    {
        int idDepartment = TimeTrackLogic.Logic.DbMethods.DeleteCanteenPlatesType(id);

        // LoadData binds to ASPxTreeList1, so a tree object is created first on this page
        // instance.
        ASPxTreeList1 = new ASPxTreeList();
        LoadData();

        return  idDepartment;
    }

    protected void ButtonSave_Click(object sender, EventArgs e)
    {
        DataTable dtData = new DataTable();
        dtData.Columns.Add("id", typeof(String));
        dtData.Columns.Add("name", typeof(String));
        dtData.Columns.Add("idFather", typeof(String));

        foreach (TreeListNode node in ASPxTreeList1.Nodes)
        {
            if (ASPxTreeList1.Nodes.Count > 0)
            {
                reloadTree(node, dtData);
            }
            else
            {
                String id = node.GetValue("id").ToString();
                String name = node.GetValue("name").ToString();
                String father = node.GetValue("idFather").ToString();
                dtData.Rows.Add(id, name, father);
            }
        }

        // rs counts rows whose edit returned more than -1; for example, with five rows of which
        // two return -1, rs is 3 and the success path runs.
        long rs = 0;

        if (dtCanteenPlatesType != null && dtCanteenPlatesType.Rows.Count > 0)
        {
            for (int line = 0; line < dtCanteenPlatesType.Rows.Count; line++)
            {
                if (TimeTrackLogic.Logic.DbMethods.EditCanteenPlatesType(dtCanteenPlatesType.Rows[line]["id"].ToString(),
                                     dtCanteenPlatesType.Rows[line]["idFather"].ToString(),
                                     dtCanteenPlatesType.Rows[line]["name"].ToString()) > -1)
                {
                    rs++;
                }
            }
        }

        if (rs == 0)
        {
            ShowAlertBox("Erro ao guardar tipos de pratos!", "error", "");
        }
        else
        {
            // Reloading from the database makes the held table and tree match what was saved.
            LoadData();
            ASPxTreeList1.DataSource = dtCanteenPlatesType;
            ASPxTreeList1.DataBind();
            ASPxTreeList1.ExpandAll();
            ShowAlertBox("Tipos de pratos atualizados com sucesso!", "success", "");
        }
    }
}
