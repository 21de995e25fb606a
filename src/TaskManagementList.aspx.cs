/*
 * Shows the current user's task management records in a grid and lets them switch a task between
 * enabled and disabled. Page_Load checks the module licence and the user's access, then sets
 * labels. On the first request, LoadInitData queries the tasks, adds two display columns and binds
 * the grid. On callbacks and postbacks, the grid is rebound from the table kept in
 * sessionDataTableTaskManagement rather than queried again. The enable and disable handlers update
 * the record, reload the table, write an audit entry in four languages and refresh cost center
 * task data.
 */
using DevExpress.Web.Data;
using System;
using System.Data.Common;
using System.Web.UI.WebControls;
using time.track.logic;
using time.track.utils;
using resx = time.track.logic.Resources.Localization.Resx;
using Shared = time.track.utils.Shared;

public partial class TaskManagement_TaskManagementList : BasePageExtended
{
    /// <summary>
    /// Localized confirm-dialog texts, set by loadLanguageResources on each request that passes the
    /// access check.
    /// </summary>
    public String delete, yes, no;

    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // The null-conditional chain yields null when the logic or licence object is missing,
            // and that null is passed to ValidateUserAccess as is.
            bool? taskManagementModuleRequired = TimeTrackLogic?.fLicence?.ModuleTaskManagement; // Verifica se o módulo está ativo
            // Returning here skips labels, data binding and the JavaScript property, so a denied
            // user gets an unpopulated page.
            if (!ValidateUserAccess(null, taskManagementModuleRequired)) // Verifica se o direito de acesso é permitido
            {
                return;
            }

            loadLanguageResources(); // load label resources


            // Only the first non-callback GET audits the view and queries the database.
            if (!IsCallback && !IsPostBack)
            {
                AddViewPageAudit("Task");

                LoadInitData();
            }
            else
            {
                // If no table has been stored yet, the grid stays unbound on this request.
                if (sessionDataTableTaskManagement != null) // Check if the session data is available
                {
                    ASPxGridView1.DataSource = sessionDataTableTaskManagement; // Assign data source
                    ASPxGridView1.DataBind(); // Rebind to restore grid state
                }
            }

            //passagem de informações para o javascript via server side 
            ASPxGridView1.JSProperties["cpEditRedirectUrl"] = "TaskManagementDetails.aspx?idTaskManagement=";
        }
        catch (Exception ex)
        {
            // Exceptions are logged and swallowed, so the page still renders with whatever was set
            // up before the failure.
            Shared.Log.Error(ex.Message, ex);
        }
    }

    /// <summary>
    /// Runs on every request, including callbacks, so breadcrumb, menu, grid texts and dialog
    /// strings are always set.
    /// </summary>
    private void loadLanguageResources()
    {
        //Load Labels
        UpdateBreadcrumbText(
                    resx.TaskManagement,
                    resx.Tasks
                );
        SetActiveMenuItems("ParentTaskManagement", "Tasks");
        ConfigureGridResources(ASPxGridView1);
        PageHeaderLabel.Text = resx.Tasks;
        ButtonNew.Text = resx.New;
        delete = resx.DeleteQuestion;
        yes = resx.Confirm;
        no = resx.Cancel;
    }
    
    private void LoadInitData()
    {

        // Refetches the full list and replaces the stored table; the current checkbox state and
        // the user's id are passed through.
        sessionDataTableTaskManagement = TimeTrackLogic.Logic.DbMethods.getAllTaskManagement("", ASPxCheckBoxDisable.Checked, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), true, false, false);
        // These two derived columns exist only for display and are filled row by row below.
        sessionDataTableTaskManagement.Columns.Add("activeText", typeof(string));
        sessionDataTableTaskManagement.Columns.Add("indexName", typeof(string));
        for (int x = 0; x < sessionDataTableTaskManagement.Rows.Count; x++)
        {
            // Comparing via ToString matches both an integer 1 and a string "1"; any other value,
            // including DBNull, gets the negative label.
            if (sessionDataTableTaskManagement.Rows[x]["active"].ToString() == "1")
            {
                sessionDataTableTaskManagement.Rows[x]["activeText"] = "Sim";
            }
            else
            {
                sessionDataTableTaskManagement.Rows[x]["activeText"] = "Não";
            }

            // Index type 0, 1 and 2 map to fixed labels; for example, 2 gives "Meses anteriores",
            // while 3 or DBNull gives an empty string.
            if (sessionDataTableTaskManagement.Rows[x]["taskManagementIndexType"].ToString() == "0")
            {
                sessionDataTableTaskManagement.Rows[x]["indexName"] = "Manual";
            }
            else if (sessionDataTableTaskManagement.Rows[x]["taskManagementIndexType"].ToString() == "1")
            {
                sessionDataTableTaskManagement.Rows[x]["indexName"] = "Dias";
            }
            else if (sessionDataTableTaskManagement.Rows[x]["taskManagementIndexType"].ToString() == "2")
            {
                sessionDataTableTaskManagement.Rows[x]["indexName"] = "Meses anteriores";
            }
            else
            {
                sessionDataTableTaskManagement.Rows[x]["indexName"] = "";
            }
        }
        ASPxGridView1.DataSource = sessionDataTableTaskManagement;
        ASPxGridView1.DataBind();
        
    }

    protected void ButtonNew_Click(object sender, EventArgs e)
    {
        Page.Response.Redirect("~/TaskManagement/TaskManagementDetails.aspx");
        
    }

    protected void ImageButtonEnable_Command(object sender, System.Web.UI.WebControls.CommandEventArgs e)
    {
        // The argument must carry the id and name separated by ';'; for example, "42;Report" gives
        // id "42" and name "Report".
        string[] eargs = e.CommandArgument.ToString().Split(';');
        string id = eargs[0];

        string taskName = eargs[1];
        try
        {
            // The enable handler passes 1 and the disable handler passes 0; any non-negative
            // result counts as success.
            int r = TimeTrackLogic.Logic.DbMethods.deleteTaskManagement(id, 1);
            if (r >= 0)
            {
                // Reloading before auditing means the grid shows the new state even if the audit
                // call throws.
                LoadInitData();
                // Each language's message is the localized task word, the task name and the
                // localized status word joined by spaces.
                string pt = string.Format(time.track.logic.Shared.Rm_GetString("Task", "PT") + " {0} {1}", eargs[1], time.track.logic.Shared.Rm_GetString("ActiveF", "PT"));
                string en = string.Format(time.track.logic.Shared.Rm_GetString("Task", "EN") + " {0} {1}", eargs[1], time.track.logic.Shared.Rm_GetString("ActiveF", "EN"));
                string fr = string.Format(time.track.logic.Shared.Rm_GetString("Task", "FR") + " {0} {1}", eargs[1], time.track.logic.Shared.Rm_GetString("ActiveF", "FR"));
                string es = string.Format(time.track.logic.Shared.Rm_GetString("Task", "ES") + " {0} {1}", eargs[1], time.track.logic.Shared.Rm_GetString("ActiveF", "ES"));
                // The disable handler passes the same identifier string, with its own status
                // texts.
                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b857", pt, en, fr, es,
                    TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
                RefreshCostCenterTasksData(true, false);
            }
            else
            {
                Shared.Log.Error("Error enable task " + r.ToString());
            }
        }
        catch (Exception ex)
        {
            Shared.Log.Error("Error enable task: " + taskName, ex);
        }
    }
    /// <summary>
    /// Mirrors the enable handler, passing 0 and using the DisableF texts.
    /// </summary>
    protected void ImageButtonDisable_Command(object sender, System.Web.UI.WebControls.CommandEventArgs e)
    {
        string[] eargs = e.CommandArgument.ToString().Split(';');
        string id = eargs[0];

        string taskName = eargs[1];
        try
        {
            int r = TimeTrackLogic.Logic.DbMethods.deleteTaskManagement(id, 0);
            if (r >= 0)
            {
                LoadInitData();
                string pt = string.Format(time.track.logic.Shared.Rm_GetString("Task", "PT") + " {0} {1}", eargs[1], time.track.logic.Shared.Rm_GetString("DisableF", "PT"));
                string en = string.Format(time.track.logic.Shared.Rm_GetString("Task", "EN") + " {0} {1}", eargs[1], time.track.logic.Shared.Rm_GetString("DisableF", "EN"));
                string fr = string.Format(time.track.logic.Shared.Rm_GetString("Task", "FR") + " {0} {1}", eargs[1], time.track.logic.Shared.Rm_GetString("DisableF", "FR"));
                string es = string.Format(time.track.logic.Shared.Rm_GetString("Task", "ES") + " {0} {1}", eargs[1], time.track.logic.Shared.Rm_GetString("DisableF", "ES"));
                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b857", pt, en, fr, es,
                    TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
                RefreshCostCenterTasksData(true, false);
            }
            else
            {
                Shared.Log.Error("Error disable task " + r.ToString());
            }
        }
        catch (Exception ex)
        {
            Shared.Log.Error("Error disable task: " + taskName, ex);
        }
    }

    protected void ASPxGridView1_HtmlRowCreated(object sender, DevExpress.Web.ASPxGridViewTableRowEventArgs e)
    {

        // Only data rows are processed, and rows are skipped while any part of the logic chain is
        // null.
        if (e.RowType != DevExpress.Web.GridViewRowType.Data || TimeTrackLogic==null || TimeTrackLogic.Logic==null || TimeTrackLogic.Logic.EmployeeDetails==null) { return; }

        System.Web.UI.WebControls.Image ImageEnable = (System.Web.UI.WebControls.Image)ASPxGridView1.FindRowCellTemplateControl(e.VisibleIndex, null, "ImageEnable");
        System.Web.UI.WebControls.Image ImageDisable = (System.Web.UI.WebControls.Image)ASPxGridView1.FindRowCellTemplateControl(e.VisibleIndex, null, "ImageDisable");


        // Both images are hidden first so that exactly one ends up visible per row.
        ImageEnable.Visible = false;
        ImageDisable.Visible = false;
        // The cast requires the active column to hold a boxed int; any other type throws
        // InvalidCastException.
        if ((int)ASPxGridView1.GetRowValues(e.VisibleIndex, "active") == 1)
        {
            ImageEnable.Visible = true;
        }
        else
        {
            ImageDisable.Visible = true;
        }
    }

    /// <summary>
    /// Re-queries so the new checkbox state takes effect in the grid.
    /// </summary>
    protected void ASPxCheckBoxDisable_CheckedChanged(object sender, EventArgs e)
    {
        LoadInitData();
    }
}
