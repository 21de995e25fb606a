/*
 * Shows the state of tasks per sector for the departments picked in a selection tree, with a done
 * flag that can be edited. Consult builds a quoted id list from the tree, queries the database and
 * stores the table in dtTaskManagementSectors. Later postbacks rebind from that table, and the
 * first load clears it. Editing a row writes only the done flag and then runs the query again.
 */
using time.track.logic.Dtos;
using DevExpress.Web;
using DevExpress.Web.Data;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using time.track.logic;
using time.track.logic.Resources.Localization;
using static time.track.utils.Shared;

public partial class TaskManagement_TaskManagementSectors : BasePageExtended
{
    /// <summary>
    /// This default is replaced by the localized Resx.Movements each time the page loads.
    /// </summary>
    protected string textMoviments = "Movimentos";

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalMovimentsUpdate, TimeTrackLogic?.fLicence?.ModuleTaskManagement)) { return; }

        // Unlike the profile list, the texts here are reloaded on every request.
        loadLanguageResources();

        EditTask = true;

        if (!IsCallback && !IsPostBack)
        {
            AddViewPageAudit("EditMovements");
            // Clearing the table keeps the grid empty until Consult is pressed.
            dtTaskManagementSectors = null;
        }
        else
        {
            if (dtTaskManagementSectors != null)
            {
                // Rebinding from the stored table keeps rows and keys available to grid callbacks
                // without querying again.
                ASPxGridView1.DataSource = dtTaskManagementSectors;
                ASPxGridView1.DataBind();
            }
        }
    }

    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resx.TaskManagement, "Estado das tarefas por setores");
        SetActiveMenuItems("ParentTaskManagement", "TaskManagementSectorsState");

        ConfigureGridResources(ASPxGridView1);

        PageHeaderLabel.Text = "Estado das tarefas por setores";
        ASPxButtonConsult.Text = Resx.Consult;
        textMoviments = Resx.Movements;
    }

    protected void ButtonConsult_Click(object sender, EventArgs e)
    {
        refreshData();
    }

    public void refreshData()
    {
        try
        {
            // The selected movement id is cleared whenever the data is reloaded.
            idTaskManagementEmployeesOrMachinesMovements = "";

            //Criar lista separada por virgulas
            string treeDeps = "";
            // Builds a quoted, comma-separated id list: nodes A and B give "'A', 'B'", and no
            // selection gives an empty string, which is passed on unchanged.
            foreach (var node in SelectionTree.TreeDeps.GetSelectedNodes())
            {
                if (treeDeps != "") treeDeps += ", ";
                treeDeps += string.Format("'{0}'", ((TreeDto)node.DataItem).Id.ToString());
            }

            dtTaskManagementSectors = TimeTrackLogic.Logic.DbMethods.GetTaskManagementSectorsDetails(treeDeps);

            ASPxGridView1.DataSource = dtTaskManagementSectors;
            ASPxGridView1.DataBind();
        }
        catch (Exception ex)
        {
            // Errors are logged at debug level only, and the grid keeps what it showed before.
            Log.Debug("Error loadData TaskManagementSectors: " + ex.Message, ex);
        }
    }

    protected void ImageButtonEditPanel_Command(object sender, CommandEventArgs e)
    {
        try
        {
            // The row's command argument is stored for the panel that the client-side showPanel
            // script opens.
            idTaskManagementEmployeesOrMachinesMovements = e.CommandArgument.ToString();

            ScriptManager.RegisterStartupScript(this, GetType(), "showPanel", "showPanel();", true);
        }
        catch (Exception ex)
        {
            Log.Error("", ex);
        }
    }

    protected void ASPxGridView1_RowUpdating(object sender, ASPxDataUpdatingEventArgs e)
    {
        // Both the edit form and the grid's own update are cancelled, because the flag is written
        // straight to the database using the first key value.
        ASPxGridView1.CancelEdit();
        e.Cancel = true;

        // Convert.ToBoolean returns false for a null value, so an empty done cell saves false.
        TimeTrackLogic.Logic.DbMethods.UpdateTaskManagementSectorsDone(e.Keys[0].ToString(), Convert.ToBoolean(e.NewValues["done"]));

        refreshData();
    }

    protected void ASPxGridView1_RowDeleting(object sender, ASPxDataDeletingEventArgs e)
    {
    }

    protected void ASPxGridView1_RowInserting(object sender, ASPxDataInsertingEventArgs e)
    {
    }
}
