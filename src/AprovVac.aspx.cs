/*
 * Lists, for the employees picked in the selection tree and the year in the combo box, each
 * employee's vacation days (used against total) and two flags showing whether every vacation entry
 * of that year is approved. The user can then approve or reject all of one employee's vacations
 * for that year. GetTable builds the rows and caches them in session as dtWorkResume, and
 * Page_Load rebinds that cache on every postback. Approve and reject update the database, update
 * each vacation's tracking requests, send alerts, then rebuild the table. The details button saves
 * the employee and year in session before redirecting, and the next first load of this page
 * restores that year and resets both values.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Web.UI.WebControls;
using time.track.logic;
using time.track.logic.Dtos;
using static time.track.utils.Shared;
using TimeLogic;
using DevExpress.Web;
using DevExpress.XtraPrinting;
using Image = System.Web.UI.WebControls.Image;
using Shared = time.track.logic.Shared;


public partial class WorkFlow_AprovVac : BasePageExtended
{
    /// <summary>
    /// Session-backed; returns null when never set. ImageButtonDetails_Command sets it and
    /// Page_Load resets it to "0".
    /// </summary>
    public string idEmpVacSel { get { return (string)Session["idEmpVacSel"]; } set { Session.Add("idEmpVacSel", value); } }
    /// <summary>
    /// Returns 0 when the session entry is missing, so callers never see null.
    /// </summary>
    public int yearVacSel { get { return Session["yearVacSel"] == null ? 0 : (int)Session["yearVacSel"]; } set { Session.Add("yearVacSel", value); } }
    /// <summary>
    /// Grid table built by GetTable. It is cleared on first load so a table from an earlier visit
    /// is not rebound.
    /// </summary>
    public DataTable dtWorkResume { get { return (DataTable)Session["AprovVac_dtWorkResume"]; } set { Session.Add("AprovVac_dtWorkResume", value); } }

    private DataTable vacs;

protected void Page_Load(object sender, EventArgs e)
	{
		// When the access check fails, everything else in Page_Load is skipped, including resource
		// loading and binding.
		if(!ValidateUserAccess(Oids.idFunctionstimetrackPortalVacationsApproveGroup)) return;
		loadLanguageResources();

		if(!IsCallback && !IsPostBack) {
				
            AddViewPageAudit("ApproveVacation");

            // Drops any cached table before InitData so a fresh visit starts with an empty grid.
            dtWorkResume = null;
			InitData();
			try
			{
			    // Set only when the user left through the details button. The year is restored
			    // once, then both values are reset so later loads keep the default year.
			    // IndexOfValue gives -1 when the year is not in the list, and any exception here
			    // is swallowed.
			    if (idEmpVacSel != null && idEmpVacSel != "0")
			    {
			        ASPxComboBoxYear.SelectedIndex = ASPxComboBoxYear.Items.IndexOfValue(yearVacSel.ToString());
			        idEmpVacSel = "0";
			        yearVacSel = 0;
			    }
			}
			catch
			{
			    // ignored
			}
        }

		// Rebinds the cached table on each postback so the grid has its rows to raise row commands
		// and build row templates from, without querying the database again.
		if (IsPostBack && dtWorkResume != null) { 
			ASPxGridView1.KeyFieldName = "idEmployee";
			ASPxGridView1.DataSource = dtWorkResume;
			ASPxGridView1.DataBind();
		}

	}

	void loadLanguageResources()
	{
		// Use the simplified approach for page title and breadcrumbs with icon
		UpdateBreadcrumbText(time.track.logic.Resources.Localization.Resx.AbsencesVacations, time.track.logic.Resources.Localization.Resx.ApproveVacation);
		
		// Set active menu items using the simplified helper method
		SetActiveMenuItems("ParentAbsencesVacations", "ApproveVacation");
		
		// Configure grid using the simplified helper method
        ConfigureGridResources(ASPxGridView1);

		// Page header
		PageHeaderLabel.Text = time.track.logic.Resources.Localization.Resx.ApproveVacation;
		
        // Labels
        ASPxLabelDepartamento.Text = time.track.logic.Resources.Localization.Resx.Employees + ":";
        // Label text gets a trailing colon appended to the localized word.
        ASPxLabelYear.Text = time.track.logic.Resources.Localization.Resx.Year + ":";
        
        // Buttons
        ASPxButtonConsult.Text = time.track.logic.Resources.Localization.Resx.Consult;
	}


    private void InitData()
    {
        ASPxComboBoxYear.Items.Clear();
        ASPxComboBoxYear.Items.AddRange(TimeTrackLogic.Logic.Parameters.Years);

        // Picks the eleventh entry of the year list; which year that is depends on
        // Parameters.Years.
        ASPxComboBoxYear.SelectedIndex = 10;

        // Users whose role has OnlyIsDataBool set cannot see the employee tree or its dropdown;
        // all other users can.
        if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
        {
            SelectionTree.TreeDeps.Visible = false;
            ASPxLabelDepartamento.Visible = false;
            SelectionTree.DdNodes.Visible = false;
        }
        else
        {
            SelectionTree.TreeDeps.Visible = true;
            ASPxLabelDepartamento.Visible = true;
            SelectionTree.DdNodes.Visible = true;
        }

    }

    /// <summary>
    /// Builds one row per selected employee who has a vacation resume for the chosen year. Each row
    /// holds the id, the name, used days and total days as strings, and the app and val flags.
    /// </summary>
    private DataTable GetTable()
    {
        vacs = new DataTable();
        
        var table = new DataTable();
        table.Columns.Add("idEmployee", typeof(string));
        table.Columns.Add("emplName", typeof(string));
        table.Columns.Add("nDiasMarcados", typeof(string));
        table.Columns.Add("totalDias", typeof(string));
        table.Columns.Add("app", typeof(bool));
        table.Columns.Add("val", typeof(bool));

        // Requires a selected year item; SelectedItem is null otherwise and this line throws.
        var year = Convert.ToInt32(ASPxComboBoxYear.SelectedItem.Value);

        foreach (var emp in SelectionTree.GetSelectedNodesReport())
        {
            var idEmployees = emp.IdEmployees.ToString();
            
            // Skips the current user's own employee unless their user has AutomaticApproval.
            if (TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString() == idEmployees && !TimeTrackLogic.Logic.EmployeeDetails.User.AutomaticApproval) continue; //não pode aprovar as próprias

            

            vacs = TimeTrackLogic.Logic.DbMethods.GetEmployeeYearVacationsResume(idEmployees, year);

            var emplTable = TimeTrackLogic.Logic.DbMethods.getEmployee(idEmployees, false);

            bool val, app;
            string name, nDiasMarcados, totalDias;

	        // Employees with no resume row for the year get no grid row.
	        if (vacs == null || vacs.Rows.Count <= 0) continue;
	        
	        name = emplTable.Rows[0]["name"].ToString();
	        
	        // Missing or non-numeric values default to 0.
	        double total = SharedUtils.GetDouble(vacs.Rows[0]["total"], 0);
	        double used = SharedUtils.GetDouble(vacs.Rows[0]["used"], 0);
	        double older = SharedUtils.GetDouble(vacs.Rows[0]["older"], 0);
	        // Carried-over days count only when olderApproved is true. Example: total 22, used 10,
	        // older 3 gives totalDias "25" and nDiasMarcados "10" when approved, and "22" and "10"
	        // when not.
	        if (!Convert.ToBoolean(vacs.Rows[0]["olderApproved"])) older = 0;

	        var totalTotal = total + older;

	        nDiasMarcados = used.ToString();
	        totalDias = totalTotal.ToString();
	                
	        var vacTableAll = TimeTrackLogic.Logic.DbMethods.GetEmployeeAllVacationsYear(idEmployees, year);
	        
	        // With no vacation table both flags are false. Otherwise they start true and any
	        // single row with a false flag turns them false. An empty table therefore leaves both
	        // true.
	        if (vacTableAll == null)
	        {
	            val = false;
	            app = false;
	        }
	        else
	        {
	            val = true;
	            app = true;
	            for (int i = 0; i < vacTableAll.Rows.Count; i++)
	            {
	                try
	                {
	                    // Example: rows (approvedBySuperior true, approved false) and (true, true)
	                    // give app true and val false. A row that fails conversion is logged and
	                    // leaves the flags as they were.
	                    if (!Convert.ToBoolean(vacTableAll.Rows[i]["approvedBySuperior"]))
	                        app = false;
	                    if (!Convert.ToBoolean(vacTableAll.Rows[i]["approved"]))
	                        val = false;
	                }
	                catch (Exception ex)
	                {
	                    Log.Error("", ex);
	                }
	            }
	        }


	        // Values follow the column order above, so app comes before val.
	        table.Rows.Add(idEmployees, name, nDiasMarcados, totalDias, app, val);
	        table.PrimaryKey = new[] {table.Columns["idEmployee"]};
	        
	    }
        if(table.Rows.Count == 0)
            ShowAlertBox(time.track.logic.Resources.Localization.Resx.NoDataForEmployeesSelected, "Info", "");

        // Cached so Page_Load can rebind on later postbacks.
        dtWorkResume = table;

        return table;
    }

    /// <summary>
    /// Always rebuilds from the database and replaces the session cache through GetTable.
    /// </summary>
    protected void refreshDataView()
    {
        DataTable dt;

        dt = GetTable();

        ASPxGridView1.DataSource = dt;
        ASPxGridView1.KeyFieldName = "idEmployee";
        ASPxGridView1.DataBind();

    }

    /// <summary>
    /// The valImg and appImg columns show localized Yes/No, comparing the value text
    /// case-insensitively. Any other value keeps its default text.
    /// </summary>
    protected void GridView_CustomColumnDisplayText(object sender, ASPxGridViewColumnDisplayTextEventArgs e)
    {
        switch (e.Column.Name)
        {
            case "valImg":
                if (e.Value.ToString().ToLower() == "false")
                    e.DisplayText = time.track.logic.Resources.Localization.Resx.No;
                if (e.Value.ToString().ToLower() == "true")
                    e.DisplayText = time.track.logic.Resources.Localization.Resx.Yes;
                break;
            case "appImg":
                if (e.Value.ToString().ToLower() == "false")
                    e.DisplayText = time.track.logic.Resources.Localization.Resx.No;
                if (e.Value.ToString().ToLower() == "true")
                    e.DisplayText = time.track.logic.Resources.Localization.Resx.Yes;
                break;
        }
    }

    protected void ASPxGridView1_HtmlRowCreated(object sender, ASPxGridViewTableRowEventArgs e)
    {
       try
        {

            // Acts only on data rows, and only when the logic object and its employee details are
            // loaded.
            if (e.RowType != GridViewRowType.Data || this.TimeTrackLogic == null ||(this.TimeTrackLogic!=null && this.TimeTrackLogic.Logic == null) || (this.TimeTrackLogic!=null && this.TimeTrackLogic.Logic!=null && this.TimeTrackLogic.Logic.EmployeeDetails == null)) return;

            var grid = sender as ASPxGridView;
            // All four template controls are read as Image, including the two approve/reject
            // buttons. A missing control raises an exception that the catch below swallows.
            var ImageNotApp = (Image)grid.FindRowCellTemplateControl(e.VisibleIndex, null, "ImageNotApp");
            var ImageApp = (Image)grid.FindRowCellTemplateControl(e.VisibleIndex, null, "ImageApp");
            var ibAppAux = (Image)grid.FindRowCellTemplateControl(e.VisibleIndex, null, "ImageButtonApp");
            var ibNotAppAux = (Image)grid.FindRowCellTemplateControl(e.VisibleIndex, null, "ImageButtonNotApp");

            ibAppAux.ToolTip = time.track.logic.Resources.Localization.Resx.Approve;
            ibNotAppAux.ToolTip = time.track.logic.Resources.Localization.Resx.Reject;

            ImageNotApp.Visible = false;
            ImageApp.Visible = false;

            // boolV comes from the app column and appByMe from the val column; both default to
            // false.
            var boolV = SharedUtils.GetBool(grid.GetRowValues(e.VisibleIndex, "app"), false);
            var appByMe = SharedUtils.GetBool(grid.GetRowValues(e.VisibleIndex, "val"), false);

            // When both flags are true, the row shows the approved image and offers only the
            // reject button. Otherwise it shows the not-approved image, hides reject, and leaves
            // the approve button as the template set it.
            if (appByMe & boolV)
            {
                ImageApp.Visible = true;
                ibAppAux.Visible = false;
                ibNotAppAux.Visible = true;
            }
            else
            {
                ImageNotApp.Visible = true;
                ibNotAppAux.Visible = false;
            }

        }
        catch
        {
            // ignored
        }
    }

    
    #region ImageButton

    protected void ButtonLoad_Click(object sender, EventArgs e)
    {
        refreshDataView();
    }

    /// <summary>
    /// CommandArgument holds the row's idEmployee.
    /// </summary>
    protected void ImageButtonApp_Command(object sender, CommandEventArgs e)
    {
        var idEmpl = e.CommandArgument.ToString();
        
        var year = Convert.ToInt32(ASPxComboBoxYear.SelectedItem.Value);

        // Approves with both flags true; the reject handler passes both false.
        TimeTrackLogic.Logic.DbMethods.approvVacsByAdmin(idEmpl, year, true, true);
       
        // Runs after the database update so the tracking requests match the new state.
        HandleTrackingRequest(idEmpl, year, true);
        
        // Both alerts link to the employee's vacation page for the selected year through the query
        // string.
        TimeTrackLogic.Logic.Core.needToSendAlert(idEmpl, "f2c5c798-6c3f-45f2-b943-00db280ca1a1", DateTime.Now, "", "", "", "", "", "", time.track.logic.Resources.Localization.Resx.Approved, "AbsencesVacations/Vacations.aspx?idEmployee=" + idEmpl + "&year=" + year, "", TimeTrackLogic.PortalUrl, time.track.logic.Resources.Localization.Resx.Vacations, "", -1); //Colaborador - Férias aprovadas
        TimeTrackLogic.Logic.Core.needToSendAlert(idEmpl, "48dedf33-5a46-4842-a112-01c15a3f46bb", DateTime.Now, "", "", "", "", "", "", time.track.logic.Resources.Localization.Resx.Approved, "AbsencesVacations/Vacations.aspx?idEmployee=" + idEmpl + "&year=" + year, "", TimeTrackLogic.PortalUrl, time.track.logic.Resources.Localization.Resx.Vacations, "", -1); //Superior - Férias aprovadas por mim
        
        // Reloads so the grid shows the changed flags.
        refreshDataView();
    }

    
    #endregion

    #region ImageButton
    protected void ImageButtonNotApp_Command(object sender, CommandEventArgs e)
    {
        var idEmpl = e.CommandArgument.ToString();

        var year = Convert.ToInt32(ASPxComboBoxYear.SelectedItem.Value);

        // Applies the rejection to all of the employee's vacations for the year.
        TimeTrackLogic.Logic.DbMethods.approvVacsByAdmin(idEmpl, year, false, false);
       
        HandleTrackingRequest(idEmpl, year, false);

        TimeTrackLogic.Logic.Core.needToSendAlert(idEmpl, "f2c5c798-6c3f-45f2-b943-00db280ca1a1", DateTime.Now, "", "", "", "", "", "", time.track.logic.Resources.Localization.Resx.Disapproved, "AbsencesVacations/Vacations.aspx?idEmployee=" + idEmpl + "&year=" + year, "", TimeTrackLogic.PortalUrl, time.track.logic.Resources.Localization.Resx.Vacations, "", -1); //Colaborador - Férias desaprovadas
        TimeTrackLogic.Logic.Core.needToSendAlert(idEmpl, "48dedf33-5a46-4842-a112-01c15a3f46bb", DateTime.Now, "", "", "", "", "", "", time.track.logic.Resources.Localization.Resx.Disapproved, "AbsencesVacations/Vacations.aspx?idEmployee=" + idEmpl + "&year=" + year, "", TimeTrackLogic.PortalUrl, time.track.logic.Resources.Localization.Resx.Vacations, "", -1); //Superior - Férias Desaprovadas por mim
        // Rejection sends a third alert beyond the two that approval sends, with the same text and
        // link.
        TimeTrackLogic.Logic.Core.needToSendAlert(idEmpl, "08d8268f-7d1f-4cc5-9380-0238302a9f21", DateTime.Now, "", "", "", "", "", "", time.track.logic.Resources.Localization.Resx.Disapproved, "AbsencesVacations/Vacations.aspx?idEmployee=" + idEmpl + "&year=" + year, "", TimeTrackLogic.PortalUrl, time.track.logic.Resources.Localization.Resx.Vacations, "", -1); //RH - Férias Desaprovadas por mim
        
        refreshDataView();
    }
    #endregion

    /// <summary>
    /// For each vacation row of the year, passes approved and its negation to
    /// CheckTrackingRequests, with the current user's employee id. A null or empty table does
    /// nothing.
    /// </summary>
    public void HandleTrackingRequest(string idEmployees, int year, bool approved)
    {
        var dt = TimeTrackLogic.Logic.DbMethods.GetEmployeeAllVacationsYear(idEmployees, year);

        if (dt == null || dt.Rows.Count <= 0) return;

        foreach (DataRow row in dt.Rows)
        {
            TimeTrackLogic.Logic.Core.CheckTrackingRequests(row["idVacations"].ToString(),"vacations", idEmployees, approved, !approved, TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString());
        }
        
    }

    #region ImageButton
    protected void ImageButtonDetails_Command(object sender, CommandEventArgs e)
    {
        var idEmpl = e.CommandArgument.ToString();
        
        var employee = TimeTrackLogic.Logic.DbMethods.getEmployee(idEmpl, false);
        
        if (employee is {Rows.Count: > 0})
        {
            employee.Rows[0]["idDepartment"].ToString();
            
        }

        // Stores the employee and year in session, which Page_Load reads when the user comes back.
        var year = Convert.ToInt32(ASPxComboBoxYear.SelectedItem.Value);
        idEmpVacSel = idEmpl;
        yearVacSel = year;
        
        // Redirect ends the current request, so nothing after it runs.
        Page.Response.Redirect("../AbsencesVacations/Vacations.aspx");
    }

    #endregion

    /// <summary>
    /// Changing the year rebuilds the grid from the database.
    /// </summary>
    protected void ASPxComboBoxYear_SelectedIndexChanged(object sender, EventArgs e)
    {
        refreshDataView();
    }


    protected void ASPxButtonConsult_Click(object sender, EventArgs e)
    {
        // The audit text is built in four languages from the page name, the dropdown text and the
        // year text.
        var ptStringDetail = string.Format(time.track.logic.Shared.Rm_GetString("ConsultVacationsApprove", "PT"), time.track.logic.Shared.Rm_GetString("ApproveVacation", "PT"), SelectionTree.DdNodes.Text, ASPxComboBoxYear.SelectedItem.Text);
        var enStringDetail = string.Format(time.track.logic.Shared.Rm_GetString("ConsultVacationsApprove", "EN"), time.track.logic.Shared.Rm_GetString("ApproveVacation", "EN"), SelectionTree.DdNodes.Text, ASPxComboBoxYear.SelectedItem.Text);
        var frStringDetail = string.Format(time.track.logic.Shared.Rm_GetString("ConsultVacationsApprove", "FR"), time.track.logic.Shared.Rm_GetString("ApproveVacation", "FR"), SelectionTree.DdNodes.Text, ASPxComboBoxYear.SelectedItem.Text);
        var esStringDetail = string.Format(time.track.logic.Shared.Rm_GetString("ConsultVacationsApprove", "ES"), time.track.logic.Shared.Rm_GetString("ApproveVacation", "ES"), SelectionTree.DdNodes.Text, ASPxComboBoxYear.SelectedItem.Text);

        // The audit is written before the selection check, so a consult with nothing selected is
        // still audited.
        TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", ptStringDetail, enStringDetail, frStringDetail, esStringDetail, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

        // Without a selected node the grid keeps its previous data.
        if (SelectionTree.TreeDeps.GetSelectedNodes().Count == 0)
        {
            ShowAlertBox(time.track.logic.Resources.Localization.Resx.YouMustSelectAtLeastOneEmployee, "Warning", "");
            return;
        }

        refreshDataView();

    }

    /// <summary>
    /// Recalculates, then refreshes, the vacation resume of every selected employee for the chosen
    /// year, then reloads the grid. Calc must run before refresh for the same employee.
    /// </summary>
    protected void ASPxButtonRecalc_Click(object sender, EventArgs e)
    {
        if (SelectionTree.TreeDeps.GetSelectedNodes().Count == 0)
        {
            ShowAlertBox(time.track.logic.Resources.Localization.Resx.YouMustSelectAtLeastOneEmployee, "Warning", "");
            return;
        }

        List<EmployeeReportDto> empls = SelectionTree.GetSelectedNodesReport();

        var year = Convert.ToInt32(ASPxComboBoxYear.SelectedItem.Value);

        foreach (var empl in empls)
        {

            TimeTrackLogic.Logic.Core.CalcVacationsResume(empl.IdEmployees.ToString(), year);
            TimeTrackLogic.Logic.Core.RefreshVacationsResume(empl.IdEmployees.ToString(), year, "-1");
        }

        refreshDataView();

    }

}
