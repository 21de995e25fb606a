/*
 * Shows the department hierarchy in a tree list and lets the user rename, re-parent and delete
 * departments. On the first GET, a session copy of the departments is built. Later edit, delete
 * and drag events change only that session copy. Nothing reaches the database until Save. Save
 * works out what changed by comparing the session copy with the shared department lists, deletes
 * or updates those records, and refreshes the cached employee and department data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DevExpress.Web;
using DevExpress.Web.ASPxTreeList;
using time.track.framework;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using static time.track.utils.Shared;

public partial class DepartmentList : BasePageExtended
{
    protected UpdatePanel UpdatePanel1;
    protected ASPxImage PageHeaderImage;
    protected ASPxLabel PageHeaderLabel;
    protected ASPxButton ButtonNew;
    protected ASPxButton ButtonSave;
    protected ASPxTreeList ASPxTreeList1;

    public string delete = null;
    public string yes = null;
    public string no = null;
    public string edit = null;
    public string deleteQ = null;
    public string deleteSuccess = null;
    public string deleteError = null;
    public string deleteError2 = null;
    /// <summary>
    /// Session-backed working copy keyed "DepartmentsList". It stays null until the first
    /// non-postback load fills it. Every later request reads the same instance, so edits pile up
    /// across callbacks.
    /// </summary>
    public List<DepartmentDto> DepartmentsList
    {
        get { return (List<DepartmentDto>)Session["DepartmentsList"]; }
        set { Session.Add("DepartmentsList", value); }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // Without read permission, the method stops before anything is loaded or bound.
            if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalConfigurationsDepartmentsRead))
            {
                return;
            }

            if (!IsCallback && !IsPostBack)
            {
                AddViewPageAudit("Departments");

                loadLanguageResources();

                if (!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalConfigurationsDepartmentsCreate))
                {
                    ButtonNew.Visible = false;
                }

                // Projects into new DepartmentDto objects, so edits to the session copy don't
                // change the shared DepartmentList entries until Save copies them back.
                DepartmentsList = TimeTrackLogic.Logic.EmployeeDetails.DepartmentList.Select(x => new DepartmentDto { IdDepartment = x.IdDepartment, IdFather = x.IdFather, Name = x.Name, Description = x.Description, Code = x.Code, Css = x.Css, CreatedAt = x.CreatedAt, UpdatedAt = x.UpdatedAt, DeletedAt = x.DeletedAt }).ToList();
                // The root department is displayed under the company name instead of its stored
                // name.
                DepartmentsList.Where(x => x.IdDepartment == time.track.logic.Oids.idDepartment).ToList().ForEach(x => x.Name = TimeTrackLogic.Logic.Parameters.ParametersDto.CompanyName);
            }

            // Rebinds on every request, including callbacks, so the tree always reflects the
            // current session copy.
            BindGridView();
        }
        catch (Exception ex)
        {
            time.track.utils.Shared.Log.Error(ex.Message, ex);
        }
    }

    private void BindGridView()
    {
        ASPxTreeList1.DataSource = DepartmentsList;
        ASPxTreeList1.DataBind();
        ASPxTreeList1.ExpandAll();
    }

    protected void ASPxTreeList1_ProcessDragNode(object sender, TreeListNodeDragEventArgs e)
    {
        // Drags of the node with this one fixed id are swallowed without changing its parent.
        if (e.Node["IdDepartment"].ToString() == "623e6c22-5f51-469d-851e-818b95d5bf33")
        {
            e.Handled = true;
            return;
        }

        // Dropping at the top level has no parent key, so the node is attached to the root
        // department instead.
        if (e.NewParentNode["IdDepartment"] != null)
        {
            e.Node["IdFather"] = e.NewParentNode["IdDepartment"];
        }
        else
        {
            e.Node["IdFather"] = time.track.logic.Oids.idDepartment;
        }
        // Marks the drag as handled so the control skips its own default move processing.
        e.Handled = true;
    }

    protected void ASPxTreeList_NodeUpdating(object sender, DevExpress.Web.Data.ASPxDataUpdatingEventArgs e)
    {
        // Guid.Parse throws if the key is not a GUID. An unknown id just leaves the session copy
        // unchanged.
        DepartmentDto updated = DepartmentsList.FirstOrDefault(x => x.IdDepartment == Guid.Parse(e.Keys["IdDepartment"].ToString()));
        if (updated != null)
        {
            // Cleared fields are stored as empty strings, not null.
            updated.Name = e.NewValues["Name"] == null ? string.Empty : e.NewValues["Name"].ToString();
            updated.Description = e.NewValues["Description"] == null ? string.Empty : e.NewValues["Description"].ToString();
            updated.Code = e.NewValues["Code"] == null ? string.Empty : e.NewValues["Code"].ToString();
            updated.Css = e.NewValues["Css"] == null ? string.Empty : e.NewValues["Css"].ToString();
        }
        // Cancelling stops the control from writing to its data source, and CancelEdit closes the
        // inline editor.
        e.Cancel = true;
        ASPxTreeList1.CancelEdit();
    }

    protected void ASPxTreeList_NodeDeleting(object sender, DevExpress.Web.Data.ASPxDataDeletingEventArgs e)
    {
        // Only the session copy loses the node. The database delete happens later in
        // ButtonSave_Click.
        DepartmentsList.RemoveAll(x => x.IdDepartment == Guid.Parse(e.Keys["IdDepartment"].ToString()));
        e.Cancel = true;
    }

    protected void tlData_HtmlRowPrepared(object sender, TreeListHtmlRowEventArgs e)
    {
        ASPxTreeList thisTreeList = sender as ASPxTreeList;
        if (e.RowKind == TreeListRowKind.Data)
        {
            // Top-level nodes have no parent, so they get an empty nodeParent attribute.
            TreeListNode parentNode = thisTreeList.FindNodeByKeyValue(e.NodeKey).ParentNode;
            e.Row.Attributes.Add("nodeParent", parentNode == null ? string.Empty : parentNode.Key);
        }
    }

    protected void ButtonNew_Click(object sender, EventArgs e)
    {
        Page.Response.Redirect("~/Configurations/DepartmentDetails.aspx");
    }

    protected void ButtonSave_Click(object sender, EventArgs e)
    {
        if (!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalConfigurationsDepartmentsUpdate))
        {
            ShowAlertBox(Resx.YouAreNotAllowedToAccessThisPage, "Warning", TimeTrackLogic.Logic.EmployeeDetails.HomeUrl);
            return;
        }

        // ToDictionary throws if the session list holds duplicate ids.
        Dictionary<Guid, DepartmentDto> editedDictionary = DepartmentsList.ToDictionary(x => x.IdDepartment);
        // For example, if the shared list holds root, A, B and C and the session copy holds root,
        // A and C, then only B is deleted. The root is never deleted.
        List<DepartmentDto> forDeletion = TimeTrackLogic.Logic.EmployeeDetails.DepartmentList.Where(o => o.IdDepartment != time.track.logic.Oids.idDepartment && !editedDictionary.ContainsKey(o.IdDepartment)).ToList();
        // Takes only departments whose edited copy differs from the stored object, so unchanged
        // rows cause no database write.
        List<DepartmentDto> forUpdate = TimeTrackLogic.Logic.AuxiliarTables.Departments
                                   .Where(o => editedDictionary.ContainsKey(o.IdDepartment) && !SharedUtils.AreObjectsEqual(o, editedDictionary[o.IdDepartment]))
                                   .Select(o => editedDictionary[o.IdDepartment])
                                   .ToList();

        foreach (DepartmentDto deleted in forDeletion)
        {
            // Employees are moved to the default department and user links are removed before the
            // department row itself is deleted. The two in-memory lists are then pruned to match.
            TimeTrackLogic.Logic.Database.SetDefaultDepartmentToEmployees(deleted.IdDepartment);
            TimeTrackLogic.Logic.Database.DeleteUserDepartment(null, deleted.IdDepartment);
            TimeTrackLogic.Logic.Database.DeleteDepartmentDto(deleted.IdDepartment);
            TimeTrackLogic.Logic.AuxiliarTables.Departments.RemoveAll(x => x.IdDepartment == deleted.IdDepartment);
            TimeTrackLogic.Logic.EmployeeDetails.DepartmentList.RemoveAll(x => x.IdDepartment == deleted.IdDepartment);
        }

        foreach (DepartmentDto updated in forUpdate)
        {
            DepartmentDto original = TimeTrackLogic.Logic.AuxiliarTables.Departments
                                       .FirstOrDefault(x => x.IdDepartment == updated.IdDepartment);
            if (original != null)
            {
                // The root shows the company name here, which is not its own name.
                if (original.IdDepartment != time.track.logic.Oids.idDepartment)
                    original.Name = updated.Name;
                original.Description = updated.Description;
                original.Code = updated.Code;
                original.Css = updated.Css;
                // Parent changes from drag-and-drop are saved here together with the text fields.
                original.IdFather = updated.IdFather;
                TimeTrackLogic.Logic.Database.UpdateDepartmentDto(original);
            }
        }

        // Reloads the employee and department caches so the rebind below and other pages see the
        // saved state.
        RefreshEmployeesDepartmentsData(false, true);

        BindGridView();
        ShowAlertBox("Departamentos atualizados com sucesso", "success", string.Empty);
    }
}
