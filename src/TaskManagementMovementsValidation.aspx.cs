/*
 * Lists work-day summaries over a chosen date range, with each day's clock times, tasks and paired
 * hours, and lets the user mark a day as validated for export or clear that mark. Page_Load checks
 * access, sets captions, restores the saved filter dates on a first visit, and rebinds whatever
 * table loadGrid last stored in dtTaskManagementMovementsValidation. loadGrid reads summaries and
 * task movements for the chosen employees and turns each summary into one row of that table. The
 * row buttons and both bulk buttons call ChangeWorkResumeValidatedForExport and then loadGrid.
 * ASPxGridView1_HtmlRowPrepared reads the stored flag to choose which row button shows.
 */
using DevExpress.Utils;
using DevExpress.Web;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources;
using static time.track.utils.Shared;
using Localization = time.track.logic.Resources.Localization;

public partial class TaskManagementMovementsValidation : BasePageExtended
{
    /// <summary>
    /// Confirmation texts, set from localization resources by loadLanguageResources on every load.
    /// </summary>
    public string refuse;
    public string delete;
    public string yes;
    public string no;
    
    private void Page_Load(object sender, EventArgs e)
    {
        // Without access to this function the page stops here, before captions are set or the grid
        // is bound.
        if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalTaskManagementValidatedForExport))
            return;

        loadLanguageResources();

        // Filters and role-based visibility are set only on a first, non-callback request, so
        // later postbacks keep what the user changed.
        if (!IsCallback && !IsPostBack)
        {
            //load filtros
            ASPxDateEdit1.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
            ASPxDateEdit2.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;

            //INICIALIZAR ROLE DATA
            if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
            {
                // With Role.OnlyIsDataBool set, loadGrid uses only the employee's own id, so the
                // employee picker and both bulk buttons are hidden.
                SelectionTree.DdNodes.Visible = false;
                ASPxLabelDepartamento.Visible = false;

                ASPxButtonApproveSelected.Visible = false;
                ASPxButtonDeleteSelected.Visible = false;
            }
        }

        // The table built by loadGrid is rebound whenever it is set, so the grid has data on
        // requests that do not run loadGrid.
        if (dtTaskManagementMovementsValidation != null)
        {
            ASPxGridView1.KeyFieldName = "idWorkResume";
            ASPxGridView1.DataSource = dtTaskManagementMovementsValidation;
            ASPxGridView1.DataBind();
        }
    }

    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Localization.Resx.TaskManagement, "Validar movimentos para exportação");
        SetActiveMenuItems("ParentTaskManagement", "ValidatedForExport");

        ConfigureGridResources(ASPxGridView1);

        PageHeaderLabel.Text = "Validar movimentos para exportação";
        ASPxLabelDepartamento.Text = Localization.Resx.Employees + ":";

        ASPxButton2.Text = Localization.Resx.Consult;

        ASPxLabel3.Text = Localization.Resx.StartDate + ":";
        ASPxLabel2.Text = Localization.Resx.EndDate + ":";


        delete = Localization.Resx.DeleteQuestion;
        refuse = Localization.Resx.YouWillFailTheRequestForMissingIntendsToContinue;
        yes = Localization.Resx.Confirm;
        no = Localization.Resx.Cancel;
    }

    protected void ASPxGridView1_HtmlRowPrepared(object sender, DevExpress.Web.ASPxGridViewTableRowEventArgs e)
    {
        // Both row buttons are looked up in this row's Validate column template.
        ImageButton imgSave = (ImageButton)ASPxGridView1.FindRowCellTemplateControl(e.VisibleIndex, ASPxGridView1.Columns["Validate"] as GridViewDataColumn, "ButtonAprovar");
        ImageButton cleanSave = (ImageButton)ASPxGridView1.FindRowCellTemplateControl(e.VisibleIndex, ASPxGridView1.Columns["Validate"] as GridViewDataColumn, "ButtonRecusar");

        // Non-data rows, or a missing employee context, leave the buttons as they are.
        if (e.RowType != GridViewRowType.Data || TimeTrackLogic == null || TimeTrackLogic.Logic == null || TimeTrackLogic.Logic.EmployeeDetails == null)
        {
            return;
        }

        // A DBNull flag turns into an empty string, so such rows skip Convert.ToBoolean and get
        // the approve button; only a true flag shows the refuse button.
        if (!string.IsNullOrEmpty(e.GetValue("validatedForExport").ToString()) && Convert.ToBoolean(e.GetValue("validatedForExport")))
        {
            imgSave.Visible = false;
            cleanSave.Visible = true;
        }
        else
        {
            imgSave.Visible = true;
            cleanSave.Visible = false;
        }
    }

    protected void ButtonAprovar_Command(object sender, CommandEventArgs e)
    {
        // CommandArgument is passed as the work summary id; the flag is set to true and the grid
        // is reloaded, so the row then shows the refuse button.
        TimeTrackLogic.Logic.DbMethods.ChangeWorkResumeValidatedForExport(e.CommandArgument.ToString(), true);
        loadGrid();
    }

    protected void ButtonRecusar_Command(object sender, CommandEventArgs e)
    {
        // Clears the flag for that id, after which the reloaded row shows the approve button
        // again.
        TimeTrackLogic.Logic.DbMethods.ChangeWorkResumeValidatedForExport(e.CommandArgument.ToString(), false);
        loadGrid();
    }

    #region Change grid and consult

    protected void ASPxButtonConsult_Click(object sender, EventArgs e)
    {
        loadGrid();
    }

    /// <summary>
    /// Rebuilds the grid table from scratch: it saves the filter dates, picks the employee ids,
    /// reads summaries and movements for the range, and adds one row per summary.
    /// </summary>
    private void loadGrid()
    {
        //UPDATE EMPLOYEE DETAILS

        TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters = ASPxDateEdit1.Date;
        // Both filter dates are saved to EmployeeDetails, and Page_Load reads them back to prefill
        // the date pickers on a first visit.
        TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters = ASPxDateEdit2.Date;

        // The table is replaced on each call; Rows.Add below fills these columns positionally, in
        // this order.
        dtTaskManagementMovementsValidation = new DataTable();
        dtTaskManagementMovementsValidation.Columns.Add("idWorkResume", typeof(string));
        dtTaskManagementMovementsValidation.Columns.Add("idEmployees", typeof(string));
        dtTaskManagementMovementsValidation.Columns.Add("number", typeof(string));
        dtTaskManagementMovementsValidation.Columns.Add("name", typeof(string));
        dtTaskManagementMovementsValidation.Columns.Add("department", typeof(string));
        dtTaskManagementMovementsValidation.Columns.Add("date", typeof(string));
        dtTaskManagementMovementsValidation.Columns.Add("mov1", typeof(string));
        dtTaskManagementMovementsValidation.Columns.Add("mov2", typeof(string));
        dtTaskManagementMovementsValidation.Columns.Add("mov3", typeof(string));
        dtTaskManagementMovementsValidation.Columns.Add("mov4", typeof(string));
        dtTaskManagementMovementsValidation.Columns.Add("mov5", typeof(string));
        dtTaskManagementMovementsValidation.Columns.Add("mov6", typeof(string));
        dtTaskManagementMovementsValidation.Columns.Add("mov7", typeof(string));
        dtTaskManagementMovementsValidation.Columns.Add("mov8", typeof(string));
        dtTaskManagementMovementsValidation.Columns.Add("mov9", typeof(string));
        dtTaskManagementMovementsValidation.Columns.Add("mov10", typeof(string));
        dtTaskManagementMovementsValidation.Columns.Add("tasks", typeof(string));
        dtTaskManagementMovementsValidation.Columns.Add("total", typeof(string));
        // The only non-string column, read by ASPxGridView1_HtmlRowPrepared to choose the row
        // button.
        dtTaskManagementMovementsValidation.Columns.Add("validatedForExport", typeof(bool));


        string ids = "";
        if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
        {
            // ids holds quoted employee ids; here it holds only this employee's own id.
            ids = "'" + TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString() + "'";
        }
        else
        {
            if (SelectionTree.TreeDeps.GetSelectedNodes().Count == 0)
            {
                // With no employee selected, the method warns and returns without rebinding the
                // grid.
                ShowAlertBox(Localization.Resx.YouMustSelectAtLeastOneEmployee, "Warning", "");
                return;
            }

            ids = SelectionTree.GetSelectedIdEmployeesList();
        }


        // The end date becomes the last second of that day, so a range ending on day D covers D up
        // to 23:59:59.
        DataTable dtWorkResume  = TimeTrackLogic.Logic.DbMethods.GetWorkResume(ASPxDateEdit1.Date.Date, ASPxDateEdit2.Date.Date.AddDays(1).AddSeconds(-1), "",  ids, false, false, false, false, false, false);

        // With no summaries, the empty table is still bound below, which clears the grid.
        if (dtWorkResume != null && dtWorkResume.Rows.Count > 0)
        {
            // Movements for the whole range are read once and then filtered in memory for each
            // summary row.
            DataTable dtTask = TimeTrackLogic.Logic.DbMethods.GetTaskManagementMovements(ids, ASPxDateEdit1.Date.Date, ASPxDateEdit2.Date.Date.AddDays(1).AddSeconds(-1));

            foreach (DataRow dr in dtWorkResume.Rows)
            {
                DateTime start = Convert.ToDateTime(dr["startOfDay"].ToString());
                DateTime end = Convert.ToDateTime(dr["endOfDay"].ToString());

                // A summary's movements are those of its employee between its startOfDay and
                // endOfDay, with both bounds written in yyyy-MM-dd HH:mm:ss form.
                DataRow[] workParts = dtTask.Select(string.Format("idEmployees = '{0}' AND date >= '{1:yyyy-MM-dd HH:mm:ss}' AND date <= '{2:yyyy-MM-dd HH:mm:ss}'",
                                                                   dr["idEmployees"], start, end));

                string[] movs = new string[10];
                string tasks = "";

                TimeSpan totalHours = new TimeSpan();
                DateTime lastMovement = new DateTime();
                // At most ten movements fill mov1 to mov10; any further ones are neither shown nor
                // counted in the total.
                for (int i = 0; i < workParts.Length && i < 10; i++)
                {
                    DateTime mov = Convert.ToDateTime(workParts[i]["date"]);
                    // A movement that is not approved gets a (P) suffix after its time, e.g. 12:00
                    // (P).
                    string approved = Convert.ToBoolean(workParts[i]["approved"]) ? "" : " (P)";

                    movs[i] = mov.ToString("HH:mm") + approved;

                    // A task is skipped when its text already appears anywhere in the joined list;
                    // distinct tasks are separated by ' | '.
                    if (!tasks.Contains(workParts[i]["task"].ToString()))
                    {
                        tasks += string.IsNullOrEmpty(tasks) ? workParts[i]["task"].ToString() : " | " + workParts[i]["task"].ToString();
                    }
                    // Movements pair up in order: an even index opens a span and the next odd
                    // index closes it. For 08:00, 12:00, 13:00, 17:00 the total is 4h + 4h = 8h,
                    // and an unpaired last movement adds nothing.
                    if ((i) % 2 == 1)
                    {
                        totalHours = totalHours.Add(mov - lastMovement);
                    }
                    else
                    {
                        lastMovement = mov;
                    }
                }

                // The whole hours are shown, so a total of 25h shows as 25:00.
                dtTaskManagementMovementsValidation.Rows.Add(dr["idWorkResume"].ToString(), dr["idEmployees"].ToString(), dr["number"].ToString(), dr["name"].ToString(), dr["department"].ToString(),
                                        Convert.ToDateTime(dr["date"]).ToString("yyyy-MM-dd"),
                                          movs[0], movs[1], movs[2], movs[3], movs[4], movs[5], movs[6], movs[7], movs[8], movs[9],
                                          tasks, Utils.TimeSpanToHourFormat(totalHours),
                                          Convert.ToBoolean(dr["validatedForExport"]));
            }
        }

        // Selection is kept per key, so idWorkResume is what the bulk buttons read back from the
        // selected rows.
        ASPxGridView1.DataSource = dtTaskManagementMovementsValidation;
        ASPxGridView1.KeyFieldName = "idWorkResume";
        ASPxGridView1.DataBind();
    }


    #endregion


    protected void ASPxButtonApproveSelected_Click(object sender, EventArgs e)
    {
        try
        {
            // Selected values come back as objects, and the foreach casts each one to string,
            // which matches the string idWorkResume column.
            List<object> selectedRows = ASPxGridView1.GetSelectedFieldValues("idWorkResume");
            if (selectedRows.Count == 0)
            {
                ShowAlertBox(Localization.Resx.YouMustSelectAtLeastOneEmployee, "Warning", "");
                return;
            }

            foreach (string id in selectedRows)
            {
                TimeTrackLogic.Logic.DbMethods.ChangeWorkResumeValidatedForExport(id, true);
            }

            // Reloading once after all updates shows the new flags on every affected row.
            loadGrid();
        }
        catch (Exception ex)
        {
            // Any failure, even part way through the loop, is only logged: rows already updated
            // stay updated and no message is shown.
            Log.Error("", ex);
        }
    }

    protected void ASPxButtonDeleteSelected_Click(object sender, EventArgs e)
    {
        try
        {
            List<object> selectedRows = ASPxGridView1.GetSelectedFieldValues("idWorkResume");
            if (selectedRows.Count == 0)
            {
                ShowAlertBox(Localization.Resx.YouMustSelectAtLeastOneEmployee, "Warning", "");
                return;
            }

            foreach (string id in selectedRows)
            {
                // This clears the validated-for-export flag on each selected summary; no row is
                // removed.
                TimeTrackLogic.Logic.DbMethods.ChangeWorkResumeValidatedForExport(id, false);
            }

            loadGrid();
        }
        catch (Exception ex)
        {
            Log.Error("", ex);
        }
    }
}
