/*
 * Lists task-sector validation rows in a grid and marks each one as approved or still pending.
 * Page_Load checks access and sets the texts. The first load queries
 * GetTaskManagementSectorsValidation with the two option checkboxes and caches the result in
 * sessionDataTableTaskManagement; later postbacks rebind from that cache, and changing either
 * checkbox queries again. HtmlRowPrepared switches two images per row from hasTasksToApprove.
 */
using DevExpress.Web;
using System;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.SessionState;
using time.track.logic;
using DataTable = System.Data.DataTable;
using System.Drawing.Printing;
using static time.track.utils.Shared;
using System.Threading.Tasks;
using System.Web.Script.Serialization;
using time.track.logic.Resources.Localization;

public partial class TaskManagement_TaskManagementSectorsValidation : BasePageExtended
{
    public string delete;
    public string yes;
    public string no;

    protected System.Web.UI.UpdatePanel UpdatePanel1;
    protected ASPxImage PageHeaderImage;
    protected ASPxLabel PageHeaderLabel;
    protected ASPxCheckBox ASPxCheckBoxShowApproved;
    protected ASPxCheckBox ASPxCheckBoxShowAll;
    protected ASPxGridView ASPxGridView1;
    protected GridViewCommandColumnCustomButton editButton;
    protected GenericExport btnExport;

    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // If access fails, the method returns before the grid is bound or cpEditRedirectUrl is
            // set.
            if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalTaskManagementTaskManagementSectorsValidation, TimeTrackLogic?.fLicence?.ModuleTaskManagement)) return;

            loadLanguageResources();

            if (!IsCallback && !IsPostBack)
            {
                AddViewPageAudit("Task");
                LoadInitData();
            }
            else
            {
                //Quando faz load de uma pagina data session é nulo.
                if (sessionDataTableTaskManagement != null)
                {
                    ASPxGridView1.DataSource = sessionDataTableTaskManagement;
                    ASPxGridView1.DataBind();
                }
            }

            // Set on every request so the client side always has it; the value ends in "?id=" so
            // that an appended id completes the edit page address.
            ASPxGridView1.JSProperties["cpEditRedirectUrl"] = "TaskManagementSectorsValidationEdit.aspx?id=";
        }
        catch (Exception ex)
        {
            Log.Error(ex.Message, ex);
        }
    }

    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resx.TaskManagement, "Folha Validação de Tarefas");
        SetActiveMenuItems("ParentTaskManagement", "TaskManagementSectorsValidation");
        ConfigureGridResources(ASPxGridView1);

        PageHeaderLabel.Text = "Folha Validação de Tarefas";

        delete = Resx.DeleteQuestion;
        yes = Resx.Confirm;
        no = Resx.Cancel;

    }
        

    private void LoadInitData()
    {
        // Without the options function the checkboxes are hidden, but their Checked values are
        // still passed to the query below.
        if (!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalTaskManagementTaskManagementSectorsValidationOptions))
        {
            ASPxCheckBoxShowApproved.Visible = false;
            ASPxCheckBoxShowAll.Visible = false;
        }

        sessionDataTableTaskManagement = TimeTrackLogic.Logic.DbMethods.GetTaskManagementSectorsValidation(ASPxCheckBoxShowApproved.Checked, ASPxCheckBoxShowAll.Checked);

        ASPxGridView1.DataSource = sessionDataTableTaskManagement;
        ASPxGridView1.DataBind();
    }

    /// <summary>
    /// Both checkboxes reload through LoadInitData, which also replaces the cached table.
    /// </summary>
    protected void ASPxCheckBoxShowApproved_CheckedChanged(object sender, EventArgs e)
    {
        LoadInitData();
    }

    protected void ASPxCheckBoxShowAll_CheckedChanged(object sender, EventArgs e)
    {
        LoadInitData();
    }

    protected void ASPxGridView1_HtmlRowPrepared(object sender, ASPxGridViewTableRowEventArgs e)
    {
        ASPxGridView grid = sender as ASPxGridView;

        if (e.RowType != GridViewRowType.Data || TimeTrackLogic == null || TimeTrackLogic.Logic == null || TimeTrackLogic.Logic.EmployeeDetails == null) return;

        // The images are looked up with a null column, so the search is not tied to a single
        // column.
        var ImageNotApproved = ((System.Web.UI.WebControls.Image)grid.FindRowCellTemplateControl(e.VisibleIndex, (GridViewDataColumn)null, "ImageNotApproved"));
        var ImageApproved = ((System.Web.UI.WebControls.Image)grid.FindRowCellTemplateControl(e.VisibleIndex, (GridViewDataColumn)null, "ImageApproved"));

        // A row with nothing left to approve shows only the approved image; any other row shows
        // only the not-approved image.
        if (!Convert.ToBoolean(e.GetValue("hasTasksToApprove")))
        {
            ImageNotApproved.Visible = false;
            ImageApproved.Visible = true;
        }
        else
        {
            ImageNotApproved.Visible = true;
            ImageApproved.Visible = false;
        }
    }
}
