/*
 * Shows today's tasks and movements for the sectors the user picks, and lets the user start,
 * pause, leave or close them from grid row buttons. Page_Load checks access and sets the localized
 * texts. On first load it fills the sector list with every available sector selected and queries
 * the grid; later requests rebind from the cached table dtTaskManagementSectorsMovementsSimple.
 * Each row button posts a ';'-separated command argument, which its handler splits and turns into
 * calls on TimeTrackLogic.Logic.DbMethods before refreshData reloads the table. HtmlRowCreated
 * uses each row's type column to choose which buttons show and how the row is shaded.
 */
using DevExpress.Web;
using System;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.SessionState;
using time.track.logic;
using time.track.logic.Resources.Localization;
using static time.track.utils.Shared;
using System.Data;
using System.Web.Script.Serialization;
using System.Diagnostics;
using System.Net.Mail;

public partial class TaskManagement_TaskManagementSectorsMovementsSimple : BasePageExtended
{
    protected System.Web.UI.UpdatePanel UpdatePanel1;
    protected ASPxImage PageHeaderImage;
    protected ASPxLabel PageHeaderLabel;
    protected ASPxButton ASPxButtonConsult;
    protected ASPxLabel ASPxLabelSectors;
    protected ASPxDropDownEdit ASPxDropDownEdit1;
    protected ASPxLabel ASPxLabelobservations;
    protected ASPxMemo ASPxMemoobservations;
    protected ASPxGridView ASPxGridView1;
    protected GenericExport btnExport;

    /// <summary>
    /// Default texts; loadLanguageResources overwrites textMoviments, yes and no from Resx on every
    /// request, and sets delete again to the same text.
    /// </summary>
    protected string textMoviments = "Movimentos";
    public string delete = "Tem a certeza que pretende finalizar a tarefa neste setor?";
    public string yes = "Sim";
    public string no = "Não";

    protected void Page_Load(object sender, EventArgs e)
    {            
        // Stops the whole load, rebinding included, when the user lacks the function or the
        // task-management licence module.
        if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalTaskManagementSectorsMovementsSimple, TimeTrackLogic?.fLicence?.ModuleTaskManagement)) return;

        loadLanguageResources();

        // Set on every request, before the first-load branch.
        EditTask = true;

            if (!IsCallback && !IsPostBack)
            {
                AddViewPageAudit("EditMovements");
                // Clears the cached table left from an earlier visit, so a failing first query
                // leaves nothing stale for later postbacks to rebind.
                dtTaskManagementSectorsMovementsSimple = null;
            LoadInitialData();
            }
            else
            {
                // Postbacks and callbacks rebind from the cached table instead of querying again,
                // so grid actions work on the rows from the last refreshData; it stays null until
                // a query succeeds.
                if (dtTaskManagementSectorsMovementsSimple != null)
                {
                    ASPxGridView1.DataSource = dtTaskManagementSectorsMovementsSimple;
                    ASPxGridView1.DataBind();
                }
            }           
    }

    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resx.TaskManagement, "Dashboard movimentos de setores");
        SetActiveMenuItems("ParentTaskManagement", "TaskManagementSectorsMovementsSimple");
        ConfigureGridResources(ASPxGridView1);

        PageHeaderLabel.Text = "Dashboard movimentos de setores";
        ASPxButtonConsult.Text = Resx.Consult;
        textMoviments = Resx.Movements;
        delete = "Tem a certeza que pretende finalizar a tarefa neste setor?";
        yes = Resx.Confirm;
        no = Resx.Cancel;
    }

    private void LoadInitialData()
    {
        // The list box sits inside the drop-down's template, so it is found by id rather than
        // through a field.
        ASPxListBox listBox = (ASPxListBox)ASPxDropDownEdit1.FindControl("listBox");
        
        GetSectors();
        
        listBox.Items.Clear();
        listBox.DataSource = _dtSectors;
        listBox.ValueField = "idSectors";
        listBox.TextField = "name";
        listBox.DataBind();

        // Every sector starts selected, so the first refreshData covers all sectors the user may
        // see.
        listBox.SelectAll();

        string selected = "";

        // Builds the drop-down text as names joined by ';', for example sectors A and B give
        // "A;B"; rows whose id equals the compared value are left out of the text, though
        // SelectAll has still selected them.
        for (int i = 0; i < _dtSectors.Rows.Count; i++)
        {
            if (_dtSectors.Rows[i]["idSectors"].ToString() != "00000000-0000-0000-0000-000000000000")
            {
                selected += selected == "" ? _dtSectors.Rows[i]["name"].ToString() : ";" + _dtSectors.Rows[i]["name"].ToString();
            }
        }

        ASPxDropDownEdit1.Text = selected;

        refreshData();
    }

    /// <summary>
    /// Fills _dtSectors, which LoadInitialData binds right after: every sector when the user has
    /// AllSectorsAvailable, otherwise only the sectors linked to the user's id.
    /// </summary>
    private void GetSectors()
    {
        //Apanha os setores disponíveis para o utilizador
        if (TimeTrackLogic.Logic.EmployeeDetails.User.AllSectorsAvailable)
        {
            _dtSectors = TimeTrackLogic.Logic.DbMethods.GetSectors();
        }
        else
        {
            _dtSectors = TimeTrackLogic.Logic.DbMethods.GetUsersSectors(TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString());
        }
    }

    protected void ButtonConsult_Click(object sender, EventArgs e)
    {
        refreshData();
    }

    public void refreshData()
    {
        try
        {
            // Cleared on each refresh, before any early return.
            idTaskManagementEmployeesOrMachinesMovements = "";
            // The query window is the current day, from 00:00:00 to 23:59:59, that is the next
            // midnight minus one second.
            DateTime startDate = DateTime.Now.Date;
            DateTime endDate = DateTime.Now.Date.AddDays(1).AddSeconds(-1);

            string idSectors = "";

            ASPxListBox listBox = (ASPxListBox)ASPxDropDownEdit1.FindControl("listBox");

            // With nothing selected the method warns and returns, leaving the cached table and the
            // grid as they were.
            if (listBox.SelectedItems.Count == 0)
            {
                ShowAlertBox(Resx.PleaseSelectASector, "Warning", "");
                return;
            }

            // Builds a comma-separated list of quoted ids, for example ids a and b'c give 'a',
            // 'b''c'.
            foreach (ListEditItem item in listBox.SelectedItems)
            {
                idSectors += idSectors == "" ? ToSqlStringLiteral(item.Value.ToString()) : ", " + ToSqlStringLiteral(item.Value.ToString()); ;
            }

            // The query also takes the user's ShowAllTasks flag and the current employee's id; its
            // result becomes the cache that Page_Load rebinds from.
            dtTaskManagementSectorsMovementsSimple = TimeTrackLogic.Logic.DbMethods.GetSectorsTasksAndMovements(idSectors, startDate, endDate, TimeTrackLogic.Logic.EmployeeDetails.User.ShowAllTasks, TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString());

            ASPxGridView1.DataSource = dtTaskManagementSectorsMovementsSimple;
            ASPxGridView1.DataBind();
        }
        catch (Exception ex)
        {
            // Failures are only logged at debug level; the grid keeps its previous data and no
            // alert is shown.
            Log.Debug("Error loadData TaskManagementSectorsMovementsSimple: " + ex.Message, ex);
        }
    }
 

    /// <summary>
    /// Runs for each row the grid creates: decides which of the four template buttons in the Editar
    /// column stay visible and styles every cell by the row's type.
    /// </summary>
    protected void ASPxGridView1_HtmlRowCreated(object sender, ASPxGridViewTableRowEventArgs e)
    {
        System.Web.UI.WebControls.ImageButton imageButtonEntryMovement = (System.Web.UI.WebControls.ImageButton)((DevExpress.Web.ASPxGridView)sender).FindRowCellTemplateControl(e.VisibleIndex, (GridViewDataColumn)((DevExpress.Web.ASPxGridView)sender).Columns["Editar"], "ImageButtonEntryMovement");
        System.Web.UI.WebControls.ImageButton imageButtonExitMovement = (System.Web.UI.WebControls.ImageButton)((DevExpress.Web.ASPxGridView)sender).FindRowCellTemplateControl(e.VisibleIndex, (GridViewDataColumn)((DevExpress.Web.ASPxGridView)sender).Columns["Editar"], "ImageButtonExitMovement");
        System.Web.UI.WebControls.ImageButton imageButtonBreakMovement = (System.Web.UI.WebControls.ImageButton)((DevExpress.Web.ASPxGridView)sender).FindRowCellTemplateControl(e.VisibleIndex, (GridViewDataColumn)((DevExpress.Web.ASPxGridView)sender).Columns["Editar"], "ImageButtonBreakMovement");
        System.Web.UI.WebControls.ImageButton imageButtonEndTask = (System.Web.UI.WebControls.ImageButton)((DevExpress.Web.ASPxGridView)sender).FindRowCellTemplateControl(e.VisibleIndex, (GridViewDataColumn)((DevExpress.Web.ASPxGridView)sender).Columns["Editar"], "ImageButtonEndTask");

        // Rows without the template yield no entry button and stop here, before any other button
        // is touched.
        if (imageButtonEntryMovement == null) return;
        if (e.RowType != GridViewRowType.Data || TimeTrackLogic == null || TimeTrackLogic.Logic == null || TimeTrackLogic.Logic.EmployeeDetails == null) return;

        // Users without AllowCloseTasks never see the end-task button, whatever the row type.
        if (!TimeTrackLogic.Logic.EmployeeDetails.User.AllowCloseTasks)
        {
            imageButtonEndTask.Visible = false;
        }

        int type = Convert.ToInt32(e.GetValue("type"));

        // Type 0 rows keep only the exit and break buttons, on a #fdf5a9 background.
        if (type == 0)
        {
            imageButtonEntryMovement.Visible = false;
            imageButtonEndTask.Visible = false;

            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Style.Add("color", ColorTranslator.ToHtml(Color.Black));
                e.Row.Cells[i].Style.Add("background-color", "#fdf5a9");
                e.Row.Cells[i].Style.Add("text-align", "center");
            }

            return;
        }

        // Type 1 rows keep only the entry button, on a #f3dcc7 background.
        if (type == 1)
        {
            imageButtonExitMovement.Visible = false;
            imageButtonBreakMovement.Visible = false;
            imageButtonEndTask.Visible = false;

            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Style.Add("color", ColorTranslator.ToHtml(Color.Black));
                e.Row.Cells[i].Style.Add("background-color", "#f3dcc7");
                e.Row.Cells[i].Style.Add("text-align", "center");
            }

            return;
        }

        // Any other type keeps the entry and end-task buttons; the background is #f3dcc7 when
        // totalMovs is above 0 and #e9f4db otherwise.
        imageButtonExitMovement.Visible = false;
        imageButtonBreakMovement.Visible = false;

        for (int i = 0; i < e.Row.Cells.Count; i++)
        {
            e.Row.Cells[i].Style.Add("color", ColorTranslator.ToHtml(Color.Black));
            if (Convert.ToInt32(e.GetValue("totalMovs")) > 0)
            {
                e.Row.Cells[i].Style.Add("background-color", "#f3dcc7");
            }
            else
            {
                e.Row.Cells[i].Style.Add("background-color", "#e9f4db");
            }

            e.Row.Cells[i].Style.Add("text-align", "center");
        }
    }

    /// <summary>
    /// Argument fields as this handler uses them: [0] goes to the sector queries, [1] identifies
    /// the task in the sector, [2] is a movement id, and [4] equal to "1" selects the first branch.
    /// </summary>
    protected void ImageButtonEntryMovement_Command(object sender, CommandEventArgs e)
    {
        try
        {
            string[] arg = e.CommandArgument.ToString().Split(';');

            // In this branch the movement in field 2 has its on-break flag cleared, and new
            // movements are written for the employee and for the machines that
            // GetMachinesOnBreakByEmployees returns.
            if(arg[4] == "1")
            {
                var dtMachine = TimeTrackLogic.Logic.DbMethods.GetMachinesOnBreakByEmployees(TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString(), arg[1], arg[0]);

                TimeTrackLogic.Logic.DbMethods.UpdateTaskManagementEmployeesOrMachinesMovementsOnBreak(arg[2], false);

                DateTime now = DateTime.Now;

                // Exactly one machine that cannot work without an employee is folded into the
                // employee's own movement; any other count, or a machine that can work alone, gets
                // separate movements below.
                if (dtMachine != null && dtMachine.Rows.Count == 1 && !Convert.ToBoolean(dtMachine.Rows[0]["canWorkWithoutEmployee"]))
                {
                    // Start and end are both now minus one second; the approval argument is the
                    // negation of NeedTaskManagementSectorsMovementsApproval.
                    TimeTrackLogic.Logic.DbMethods.NewOrUpdateTaskManagementMoviment("-1", arg[1], TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString(), dtMachine.Rows[0]["idMachines"].ToString(), arg[0], TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString(), TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString(), now.AddSeconds(-1), now.AddSeconds(-1), "false", false, !TimeTrackLogic.Logic.Parameters.ParametersDto.NeedTaskManagementSectorsMovementsApproval, DateTime.Now.Date, DateTime.Now.Date, DateTime.Now.Date, ASPxMemoobservations.Text);
                }
                else
                {
                    // Employee movement with no machine, dated one second before the machine
                    // movements that the loop below writes at now.
                    TimeTrackLogic.Logic.DbMethods.NewOrUpdateTaskManagementMoviment("-1", arg[1], TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString(), "", arg[0], TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString(), TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString(), now.AddSeconds(-1), now.AddSeconds(-1), "false", false, !TimeTrackLogic.Logic.Parameters.ParametersDto.NeedTaskManagementSectorsMovementsApproval, DateTime.Now.Date, DateTime.Now.Date, DateTime.Now.Date, ASPxMemoobservations.Text);

                    if (dtMachine != null && dtMachine.Rows.Count > 0)
                    {
                        foreach (DataRow r in dtMachine.Rows)
                        {
                            TimeTrackLogic.Logic.DbMethods.UpdateTaskManagementEmployeesOrMachinesMovementsOnBreak(r["idTaskManagementEmployeesOrMachinesMovements"].ToString(), false);

                            TimeTrackLogic.Logic.DbMethods.NewOrUpdateTaskManagementMoviment("-1", arg[1], "", r["idMachines"].ToString(), arg[0], TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString(), TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString(), now, now, "false", false, !TimeTrackLogic.Logic.Parameters.ParametersDto.NeedTaskManagementSectorsMovementsApproval, DateTime.Now.Date, DateTime.Now.Date, DateTime.Now.Date, ASPxMemoobservations.Text);
                        }
                    }
                }

                ShowAlertBox("Movimento adicionado com sucesso!", "Success", "");

                refreshData();

                return;
            }

            // If the sector has available machines, the two ids are kept in idSectorsMovements and
            // idTaskManagementSectors and the client script showPanel runs instead of a movement
            // being written here.
            var dt = TimeTrackLogic.Logic.DbMethods.GetMachinesBySectorAvailable(arg[0]);

            if (dt.Rows.Count > 0)
            {
                idSectorsMovements = arg[0];
                idTaskManagementSectors = arg[1];

                ScriptManager.RegisterStartupScript(this, this.GetType(), "showPanel", "showPanel();", true);
                return;
            }

            //verificar se existem movimentos em aberto
            var dtTaskManagementEmployeesOrMachinesMovements = TimeTrackLogic.Logic.DbMethods.GetTaskManagementEmployeesOrMachinesMovements(TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString(), "", arg[1], arg[0]);
            // A non-empty result ends the handler with a warning, so this path adds no second
            // movement for the same employee, task and sector.
            if (dtTaskManagementEmployeesOrMachinesMovements != null && dtTaskManagementEmployeesOrMachinesMovements.Rows.Count > 0)
            {
                ShowAlertBox("Já tem um movimento para esta tarefa, neste setor!", "Warning", "");
                return;
            }

            // Passes "-1" where BreakOrExitMovement passes the existing movement id from field 2;
            // start and end are both now.
            TimeTrackLogic.Logic.DbMethods.NewOrUpdateTaskManagementMoviment("-1", arg[1], TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString(), "", arg[0], TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString(), TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString(), DateTime.Now, DateTime.Now, "false", false, !TimeTrackLogic.Logic.Parameters.ParametersDto.NeedTaskManagementSectorsMovementsApproval, DateTime.Now.Date, DateTime.Now.Date, DateTime.Now.Date, ASPxMemoobservations.Text);

            ShowAlertBox("Movimento adicionado com sucesso!", "Success", "");

            refreshData();
        }
        catch (Exception ex)
        {
            // Any failure is logged with an empty message; no alert is shown and the grid is not
            // refreshed.
            Log.Error("", ex);
        }
    }

    /// <summary>
    /// Exit and break both go through BreakOrExitMovement and differ only in the onBreak flag.
    /// </summary>
    protected void ImageButtonExitMovement_Command(object sender, CommandEventArgs e)
    {
        string[] arg = e.CommandArgument.ToString().Split(';');

        BreakOrExitMovement(arg, false);
    }

    protected void ImageButtonBreakMovement_Command(object sender, CommandEventArgs e)
    {
        string[] arg = e.CommandArgument.ToString().Split(';');

        BreakOrExitMovement(arg, true);
    }

    /// <summary>
    /// Here field 4 is the movement's start time and field 3 fills the employee slot of the update.
    /// If TimeIgnoreTaskMovs is above 0 and the movement started less than that many minutes ago,
    /// it is deleted instead of closed. For example, with 5 minutes, a start at 10:00 and now
    /// 10:03, 10:05 &gt; 10:03, so the movement is deleted.
    /// </summary>
    private void BreakOrExitMovement(string[] arg, bool onBreak)
    {
        if (TimeTrackLogic.Logic.Parameters.ParametersDto.TimeIgnoreTaskMovs > 0)
        {
            DateTime dt = Convert.ToDateTime(arg[4]);

            if (dt.AddMinutes(TimeTrackLogic.Logic.Parameters.ParametersDto.TimeIgnoreTaskMovs) > DateTime.Now)
            {
                TimeTrackLogic.Logic.DbMethods.DeleteTaskManagementEmployeesOrMachinesMovementsById(arg[2]);

                var dtTaskManagementEmployeesOrMachinesMovementsMachines = TimeTrackLogic.Logic.DbMethods.GetMachinesStartedByEmployees(TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString(), arg[1], arg[0]);
                if (dtTaskManagementEmployeesOrMachinesMovementsMachines != null && dtTaskManagementEmployeesOrMachinesMovementsMachines.Rows.Count > 0)
                {
                    foreach (DataRow d in dtTaskManagementEmployeesOrMachinesMovementsMachines.Rows)
                    {
                        // Each machine movement gets the same tolerance test against its own
                        // startDate; older ones are kept.
                        if (Convert.ToDateTime(d["startDate"].ToString()).AddMinutes(TimeTrackLogic.Logic.Parameters.ParametersDto.TimeIgnoreTaskMovs) > DateTime.Now)
                        {
                            TimeTrackLogic.Logic.DbMethods.DeleteTaskManagementEmployeesOrMachinesMovementsById(d["idTaskManagementEmployeesOrMachinesMovements"].ToString());
                        }
                    }
                }

                ShowAlertBox("Movimentos dentro do período da tolerância, foram ignorados!", "Warning", "");

                refreshData();
                return;
            }
        }

        // Otherwise the movement in field 2 is written with now in both date slots, "true" where
        // the entry handler passes "false", and onBreak telling a break from an exit.
        TimeTrackLogic.Logic.DbMethods.NewOrUpdateTaskManagementMoviment(arg[2], arg[1], arg[3], "", arg[0], TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString(), TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString(), DateTime.Now, DateTime.Now, "true", onBreak, !TimeTrackLogic.Logic.Parameters.ParametersDto.NeedTaskManagementSectorsMovementsApproval, DateTime.Now.Date, DateTime.Now.Date, DateTime.Now.Date, ASPxMemoobservations.Text);

        ShowAlertBox("Movimento adicionado com sucesso!", "Success", "");

        refreshData();
    }

    protected void ImageButtonEndTask_Command(object sender, CommandEventArgs e)
    {
        string[] arg = e.CommandArgument.ToString().Split(';');

        try
        {
            // The task can be closed only when this query returns a table with no rows; it covers
            // the last ten years up to now and uses quoted sector and task ids. A null result also
            // ends in the warning branch.
            var dtTaskManagementSectorsMovementsOpen = TimeTrackLogic.Logic.DbMethods.GetTaskManagementEmployeesOrMachinesMovementsBySectorsAndTask(ToSqlStringLiteral(arg[0]), ToSqlStringLiteral(arg[1]), DateTime.Now.AddYears(-10), DateTime.Now, true);
            if (dtTaskManagementSectorsMovementsOpen != null && dtTaskManagementSectorsMovementsOpen.Rows.Count == 0)
            {
                // A return of 0 or more counts as success; only a negative value reports an error.
                if (TimeTrackLogic.Logic.DbMethods.UpdateTaskManagementSectorsDone(arg[2], true) >= 0)
                {
                    ShowAlertBox("Tarefa finalizada com sucesso!", "Success", "");
                    refreshData();
                }
                else
                {
                    ShowAlertBox("Erro ao finalizar tarefa!", "Error", "");
                }
            }
            else
            {
                ShowAlertBox("Ainda existem movimentos abertos nesta tarefa, para este setor!", "Warning", "");
            }
        }
        catch (Exception ex)
        {
            Log.Error("Error delete alert: " + ex.Message, ex);
        }
    }

    /// <summary>
    /// Wraps the value in single quotes and doubles any inner quote, for example ab'c becomes
    /// 'ab''c'; null gives a pair of quotes with nothing between.
    /// </summary>
    private static string ToSqlStringLiteral(string value)
    {
        return "'" + (value ?? "").Replace("'", "''") + "'";
    }
}
