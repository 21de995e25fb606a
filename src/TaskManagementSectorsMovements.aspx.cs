/*
 * Lists task movements for chosen sectors, a date range and departments from a selection tree, and
 * lets the user approve or reject each one. On first load it fills a sector list box inside a
 * drop-down, selects every sector, sets both dates to today and clears the stored table. Consult
 * turns the selections into quoted lists, queries the database and stores the result in
 * dtTaskManagementSectorsMovements, which later postbacks rebind. Row creation shows one state
 * image and the button that flips it. Approve and reject write the flag and run the query again.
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

public partial class TaskManagement_TaskManagementSectorsMovements : BasePageExtended
{
    /// <summary>
    /// This default is replaced by the localized Resx.Movements each time the page loads.
    /// </summary>
    protected string textMoviments = "Movimentos";


    protected void Page_Load(object sender, EventArgs e)
    {
        if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalMovimentsUpdate, TimeTrackLogic?.fLicence?.ModuleTaskManagement)) { return; }

        loadLanguageResources();

        EditTask = true;

        if (!IsCallback && !IsPostBack)
        {
            AddViewPageAudit("EditMovements");
            dtTaskManagementSectorsMovements = null;
            // The sector list and dates are filled only on the first load.
            LoadInitialData();
            //Verify show button function access
            if (!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalMovimentsUpdateAddMoviment))
            {
                // Users without the add-movement function do not see the New button.
                ASPxButtonNew.Visible = false;
            }
        }
        else
        {
            if (dtTaskManagementSectorsMovements != null)
            {
                // Rebinding from the stored table keeps rows and their template buttons available
                // to postbacks without querying again.
                ASPxGridView1.DataSource = dtTaskManagementSectorsMovements;
                ASPxGridView1.DataBind();
            }
        }
    }

    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resx.TaskManagement, "Movimentos de tarefas por setores");
        SetActiveMenuItems("ParentTaskManagement", "TaskManagementSectorsMovements");

        ConfigureGridResources(ASPxGridView1);

        PageHeaderLabel.Text = "Movimentos de tarefas por setores";
        ASPxButtonConsult.Text = Resx.Consult;
        ASPxButtonNew.Text = Resx.New;
        textMoviments = Resx.Movements;
    }

    private void LoadInitialData()
    {
        //Obter listbox dos setores
        ASPxListBox listBox = (ASPxListBox)ASPxDropDownEdit1.FindControl("listBox");

        //Carregar setores
        if (TimeTrackLogic.Logic.EmployeeDetails.User.AllSectorsAvailable)
        {
            // Users flagged with all sectors get the full sector list, and everyone else gets only
            // the sectors linked to their user id.
            _dtSectors = TimeTrackLogic.Logic.DbMethods.GetSectors("", -1);
        }
        else
        {
            _dtSectors = TimeTrackLogic.Logic.DbMethods.GetUsersSectors(TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString());
        }

        //Atribuir setores ao listbox
        listBox.Items.Clear();
        // refreshData reads each selected item's Value, which is the idSectors column, and shows
        // the name.
        listBox.DataSource = _dtSectors;
        listBox.ValueField = "idSectors";
        listBox.TextField = "name";
        listBox.DataBind();

        //Selecionar todos os itens da listBox
        listBox.SelectAll();

        //Data todos os dias
        ASPxDateEditStartDate.Date = DateTime.Now;
        // Both dates are today, so the default range is a single day.
        ASPxDateEditEndDate.Date = DateTime.Now;

        //Selecionar as sectores selecionadas no filtro geral de setores
        string sectorsName = "";
        // Joins sector names with ";" for the drop-down text, skipping rows whose id is the empty
        // Guid; rows X and Y give "X;Y".
        for (int count = 0; count < _dtSectors.Rows.Count; count++)
        {
            if (_dtSectors.Rows[count]["idSectors"].ToString() != "00000000-0000-0000-0000-000000000000")
            {
                sectorsName += sectorsName == "" ? _dtSectors.Rows[count]["name"].ToString() : ";" + _dtSectors.Rows[count]["name"].ToString();
            }
        }
        ASPxDropDownEdit1.Text = sectorsName;
    }

    protected void ButtonConsult_Click(object sender, EventArgs e)
    {
        refreshData();
    }

    public void refreshData()
    {
        try
        {
            idTaskManagementEmployeesOrMachinesMovements = "";

            DateTime startDate = ASPxDateEditStartDate.Date.Date;
            // The range is widened to the last second of the end day, so an end day D becomes D
            // 23:59:59 and includes that whole day.
            DateTime endDate = ASPxDateEditEndDate.Date.Date.AddDays(1d).AddSeconds(-1.0);

            string sectors = "";
            //Obter listbox dos setores
            ASPxListBox listBox = (ASPxListBox)ASPxDropDownEdit1.FindControl("listBox");
            // With no sector selected, a warning is shown, no query runs and the grid keeps its
            // previous rows.
            if (listBox.SelectedItems.Count == 0)
            {
                ShowAlertBox(Resx.PleaseSelectASector, "Warning");
                return;
            }

            foreach (ListEditItem item in listBox.SelectedItems)
            {
                // Builds the same quoted, comma-separated form as treeDeps, for example "'S1',
                // 'S2'".
                sectors += sectors == "" ? string.Format("'{0}'", item.Value.ToString()) : string.Format(", '{0}'", item.Value.ToString());
            }

            //Criar lista separada por virgulas
            string treeDeps = "";
            foreach (var node in SelectionTree.TreeDeps.GetSelectedNodes())
            {
                if (treeDeps != "") treeDeps += ", ";
                treeDeps += string.Format("'{0}'", ((TreeDto)node.DataItem).Id.ToString());
            }

            dtTaskManagementSectorsMovements = TimeTrackLogic.Logic.DbMethods.GetTaskManagementEmployeesOrMachinesMovementsBySectorsAndTask(sectors, treeDeps, startDate, endDate, false);

            ASPxGridView1.DataSource = dtTaskManagementSectorsMovements;
            ASPxGridView1.DataBind();
        }
        catch (Exception ex)
        {
            // Errors are logged at debug level only, and the grid keeps what it showed before.
            Log.Debug("Error loadData TaskManagementSectorsMovements: " + ex.Message, ex);
        }
    }

    protected void ASPxGridView1_HtmlRowCreated(object sender, ASPxGridViewTableRowEventArgs e)
    {
        ASPxGridView g = sender as ASPxGridView;

        //Procurar controlos
        Image _imageNotApproved = (Image)g.FindRowCellTemplateControl(e.VisibleIndex, null, "ImageNotApproved");
        Image _imageApproved = (Image)g.FindRowCellTemplateControl(e.VisibleIndex, null, "ImageApproved");
        ImageButton _ButtonAprovar = (ImageButton)ASPxGridView1.FindRowCellTemplateControl(e.VisibleIndex, (GridViewDataColumn)ASPxGridView1.Columns["alterarEstado"], "ButtonAprovar");
        ImageButton _ButtonRecusar = (ImageButton)ASPxGridView1.FindRowCellTemplateControl(e.VisibleIndex, (GridViewDataColumn)ASPxGridView1.Columns["alterarEstado"], "ButtonRecusar");


        //Margem de segurança, caso o visible index seja o -1
        if (e.RowType != GridViewRowType.Data || TimeTrackLogic == null || TimeTrackLogic.Logic == null || TimeTrackLogic.Logic.EmployeeDetails == null)
        {
            // Non-data rows, such as a visible index of -1, and a missing logic or employee
            // context leave the row unchanged.
            return;
        }

        //Respetivo aprovado mostra a imagem e o outro esconde a imagem.
        if (Convert.ToBoolean(e.GetValue("approved")))
        {
            // An approved row hides the not-approved image and the approve button, leaving the
            // reject button to undo it.
            _imageNotApproved.Visible = false;
            _ButtonAprovar.Visible = false;
        }
        else
        {
            // A row that is not approved hides the approved image and the reject button, so only
            // approve is offered.
            _imageApproved.Visible = false;
            _ButtonRecusar.Visible = false;
        }
    }

    protected void ASPxButtonNew_Click(object sender, EventArgs e)
    {
        try
        {
            // The client-side showPanelNew script opens the panel for a new movement after the
            // postback.
            ScriptManager.RegisterStartupScript(this, GetType(), "showPanelNew", "showPanelNew();", true);
        }
        catch (Exception ex)
        {
            Log.Error("", ex);
        }
    }

    protected void ImageButtonEditPanel_Command(object sender, CommandEventArgs e)
    {
        try
        {
            // The row's command argument is stored for the panel that showPanel opens.
            idTaskManagementEmployeesOrMachinesMovements = e.CommandArgument.ToString();

            ScriptManager.RegisterStartupScript(this, GetType(), "showPanel", "showPanel();", true);
        }
        catch (Exception ex)
        {
            Log.Error("", ex);
        }
    }

    protected void ButtonAprovar_Command(object sender, CommandEventArgs e)
    {
        // The row is marked approved, and the query is run again so the images and buttons reflect
        // the new state.
        TimeTrackLogic.Logic.DbMethods.UpdateTaskManagementEmployeesOrMachinesMovementsApproved(e.CommandArgument.ToString(), true);

        refreshData();
    }

    protected void ButtonRecusar_Command(object sender, CommandEventArgs e)
    {
        // The row is marked not approved, and the query is run again with the current filters.
        TimeTrackLogic.Logic.DbMethods.UpdateTaskManagementEmployeesOrMachinesMovementsApproved(e.CommandArgument.ToString(), false);

        refreshData();
    }
}
