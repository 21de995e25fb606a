/*
 * Shows package-hour records that still need justification and lets the user mark them as
 * justified or not justified, one row at a time or in bulk. The loaded rows are kept in a
 * DataTable in session state (dtPackageHours). GetTable fills it either for the signed-in employee
 * alone, when the role is data-only, or for each employee picked in the selection tree, and
 * Page_Load rebinds the grid to it on every request. The row and bulk actions find the record in
 * that session table and refuse days that are locked. They then write the justification flag
 * together with the row's notes, add a four-language audit entry and reload through loadGrid.
 * Editing a row changes only the notes in the session table, so the database gets them when that
 * record is next justified or rejected.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using DevExpress.Web;
using DevExpress.Web.ASPxTreeList;
using log4net;
using time.track.logic;
using time.track.logic.Resources.Localization;
using time.track.utils;
using Shared = time.track.logic.Shared;

public partial class PackageHoursToJustificationByEmployee : BasePageExtended
{
    /// <summary>
    /// Confirmation texts for the bulk actions. They are empty until loadGrid's sibling
    /// loadLanguageResources fills them from resources, which Page_Load does on every request after
    /// the access check passes.
    /// </summary>
    protected string questionApprove = "";
    protected string questionDelete = "";

    protected void Page_Load(object sender, EventArgs e)
    {            
        // The second argument is the licence flag. On cloud installs it is always true. Otherwise
        // it is the licence's package-hours module flag, which falls back to false when the logic
        // object or licence is null. If the check fails, the page stops here before any resources
        // are loaded or the grid is bound.
        if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalPackageHoursToJustificationByEmployee, !(TimeTrackLogic?.IsCloud() ?? false) ? (TimeTrackLogic?.fLicence?.ModulePackageHours ?? false) : true))
            return;
        // Runs on every request, including callbacks and postbacks, so labels and confirmation
        // texts are set before any event handler runs.
        loadLanguageResources();
        // The page-view audit and the data-only setup happen only on a first, non-callback,
        // non-postback request.
        if (!IsCallback & !IsPostBack) { 
            #region Audit

            string lbl1 = String.Format(Shared.Rm_GetString("ViewPage", "PT"), Shared.Rm_GetString("ApprovePackageHours", "PT"));
            string lbl2 = String.Format(Shared.Rm_GetString("ViewPage", "EN"), Shared.Rm_GetString("ApprovePackageHours", "EN"));
            string lbl3 = String.Format(Shared.Rm_GetString("ViewPage", "FR"), Shared.Rm_GetString("ApprovePackageHours", "FR"));
            string lbl4 = String.Format(Shared.Rm_GetString("ViewPage", "ES"), Shared.Rm_GetString("ApprovePackageHours", "ES"));
            // The consult action writes its audit entry with this same first key.
            TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", lbl1, lbl2, lbl3, lbl4, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

            #endregion

            // Data-only users see only their own records. The employee tree, its label and the
            // consult button are hidden, and the grid loads straight away for the current
            // employee.
            if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
            {
                SelectionTree.DdNodes.Visible = false;
                ASPxLabelDepartamento.Visible = false;
                ASPxButton2.Visible = false;
                loadGrid();
            }
        }

        // Binding from the session table on every request keeps the grid's rows and keys available
        // to the later event handlers. The key field must stay idHoursPackageResume, because the
        // selection and Select lookups below all use that column.
        ASPxGridView1.KeyFieldName = "idHoursPackageResume";
        ASPxGridView1.DataSource = dtPackageHours;
        ASPxGridView1.DataBind();
    }

    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resx.Time, Resx.PackageHoursToJustify);
        SetActiveMenuItems("ParentTime", "PackageHoursToJustify");
        ConfigureGridResources(ASPxGridView1);

            PageHeaderLabel.Text = Resx.PackageHoursToJustify;
            ASPxLabelDepartamento.Text = Resx.Employees + ":";
            ASPxButton2.Text = Resx.Consult;
            ASPxButtonApproveSelected.Text = Resx.JustifySelected;
            ASPxButtonDeleteSelected.Text = Resx.DeleteSelected;

        questionApprove = Resx.AreYouSureYouWantToJustifyTheSelectedRecords;
        questionDelete = Resx.WantDeleteSelectedRecords;
    }

    /// <summary>
    /// Rebuilds the session table and binds it to the grid, then returns it. When the user is not
    /// data-only and no tree node is selected, it warns and returns the table with its rows cleared
    /// and without rebinding.
    /// </summary>
    private DataTable GetTable()
    {
        // Clears the existing session table in place (skipped when it is null), so stale rows
        // never survive a reload.
        dtPackageHours?.Rows.Clear();

        try
        {
            if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
            {
                var idEmployee = TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees;

                dtPackageHours = GetEmployeePackageHours(idEmployee.ToString());
            }
            else
            {
                if (SelectionTree.TreeDeps.GetSelectedNodes().Count == 0)
                {
                    ShowAlertBox(Resx.YouMustSelectAtLeastOneEmployee, "Warning", "");
                    return dtPackageHours;
                }

                foreach (TreeListNode node in SelectionTree.TreeDeps.GetSelectedNodes())
                {
                    // Only selected nodes whose id matches a row in the auxiliary Employees table
                    // are loaded; all other selected nodes are skipped.
                    if (TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees.Select($"idEmployees = '{((time.track.logic.Dtos.TreeDto)node.DataItem).Id.ToString()}'").Length != 0)
                    {
                        DataTable tb = GetEmployeePackageHours(((time.track.logic.Dtos.TreeDto)node.DataItem).Id.ToString());

                        // The first non-empty result, or a result that comes while the table is
                        // still empty, is copied to become the session table, schema included.
                        // Later results are appended by ItemArray, which works because every table
                        // comes from GetEmployeePackageHours with the same column layout. Example:
                        // if employee A returns 0 rows and B returns 3, B's copy replaces A's, and
                        // C's rows are then appended.
                        if (dtPackageHours == null || dtPackageHours.Rows.Count == 0)
                        {
                            dtPackageHours = tb.Copy();
                        }
                        else
                        {
                            foreach (DataRow row in tb.Rows)
                            {
                                dtPackageHours.Rows.Add(row.ItemArray);
                            }
                        }
                    }
                }
            }

            ASPxGridView1.DataSource = dtPackageHours;
            ASPxGridView1.KeyFieldName = "idHoursPackageResume";
            ASPxGridView1.DataBind();

            // An info alert, not a warning, when the selected employees have no records.
            if (dtPackageHours.Rows.Count == 0)
            {
                ShowAlertBox(Resx.NoDataForEmployeesSelected, "Info", "");
            }
        }
        catch (Exception ex)
        {
            // Errors are only logged. The caller still gets whatever the session table holds at
            // that point.
            time.track.utils.Shared.Log.Error("GetTable erro:" + ex);
        }

        return dtPackageHours;
    }

    /// <summary>
    /// Fetches one employee's records from 1 January 2010 up to now. It then adds a text column
    /// totalHours, which renders the minute count in total as hours:minutes for the grid.
    /// </summary>
    private DataTable GetEmployeePackageHours(string idEmployee)
    {
        DataTable tb = TimeTrackLogic.Logic.DbMethods.GetHoursPackageToJustificationByEmployee(idEmployee, new DateTime(2010, 1, 1), DateTime.Now);
        tb.Columns.Add("totalHours", typeof(string));

        if (tb != null)
        {
            foreach (DataRow dr in tb.Rows)
            {
                TimeSpan ts = TimeSpan.FromMinutes(Convert.ToInt32(dr["total"]));
                // Hours are the truncated absolute total hours, padded to at least two digits and
                // not wrapped at 24. Minutes come from the minutes component. Example: 135 gives
                // "02:15", and 1500 gives "25:00".
                dr["totalHours"] = ((int)Math.Abs(ts.TotalHours)).ToString("00") + ":" + ts.ToString(@"mm");

                // The custom TimeSpan format drops the sign, so negatives get it prefixed here.
                // Example: -90 minutes gives TotalHours -1.5, which becomes "01:30" and then
                // "-01:30".
                if (ts.TotalMinutes < 0)
                {
                    dr["totalHours"] = "-" + dr["totalHours"]?.ToString();
                }
            }
        }

        return tb;
    }

    #region Eventos Gridview

    /// <summary>
    /// For each data row, finds the approve and reject image buttons in the alterarEstado template
    /// column. It adds a browser confirm dialog to each, so the server Command fires only if the
    /// user confirms.
    /// </summary>
    protected void ASPxGridView1_HtmlRowPrepared(object sender, ASPxGridViewTableRowEventArgs e)
    {
        ImageButton btnMatchedPair = (ImageButton)ASPxGridView1.FindRowCellTemplateControl(e.VisibleIndex, ASPxGridView1.Columns["alterarEstado"] as GridViewDataColumn, "ButtonAprovar");
        ImageButton btnMissingPair = (ImageButton)ASPxGridView1.FindRowCellTemplateControl(e.VisibleIndex, ASPxGridView1.Columns["alterarEstado"] as GridViewDataColumn, "ButtonRecusar");

        if (e.RowType == GridViewRowType.Data && TimeTrackLogic != null && TimeTrackLogic.Logic != null && TimeTrackLogic.Logic.EmployeeDetails != null)
        {
            // Rows whose template lacks either button are left without confirmation.
            if (btnMatchedPair == null || btnMissingPair == null)
                return;

            btnMatchedPair.Attributes.Add("onclick", "return confirm('" + Resx.YouWillApproveThePackageHoursDoYouWantToContinue + "');");
            btnMissingPair.Attributes.Add("onclick", "return confirm('" + Resx.YouWillRejectTheRequestOfPackageHoursIntendsToContinue + "');");
        }

    }

    #endregion

    #region Methods

    protected void ASPxComboBox1_SelectedIndexChanged(object sender, EventArgs e)
    {
    }

    protected void ASPxComboBoxYear_SelectedIndexChanged(object sender, EventArgs e)
    {

    }

    protected void ASPxComboBoxMonth_SelectedIndexChanged(object sender, EventArgs e)
    {

    }

    protected void ASPxComboBoxEmployee_SelectedIndexChanged(object sender, EventArgs e)
    {

    }

    protected void ImageButtonDelete_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {

    }

    protected void ImageButtonEdit_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {

    }

    protected void ButtonNew_Click(object sender, EventArgs e)
    {

    }

    /// <summary>
    /// Aprovar pedido de Horas Pacote
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void ButtonAprovar_Command(object sender, CommandEventArgs e)
    {
        // The command argument is split on ';' and only the first part, the record id, is used.
        // The id is looked up in the session table rather than the database.
        try
        {
            string[] command = e.CommandArgument.ToString().Split(';');
            string idHPResume = command[0];

            // Single quotes are doubled so the id stays a literal inside the Select filter. If no
            // row matches, the grid is reloaded and nothing is written.
            DataRow[] dr = dtPackageHours.Select($"idHoursPackageResume = '{idHPResume.Replace("'", "''")}'");
            if (dr == null || dr.Length == 0)
            {
                loadGrid();
                return;
            }

            string idEmployee = dr[0]["idEmployee"].ToString();
            DateTime date = Convert.ToDateTime(dr[0]["date"]);

            // A change is refused when the day is locked, or when the record is the current user's
            // own and the day is locked to employees.
            if (TimeTrackLogic.Logic.DbMethods.CheckIfDayIsLocked(idEmployee, date)
                || (idEmployee == TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString() && TimeTrackLogic.Logic.DbMethods.CheckIfDayIsLockedToEmployees(idEmployee, date)))
            {
                ShowAlertBox(Resx.ValidatedDayItIsNotPossibleToMakeChanges, "Warning", "");
                return;
            }

            //Mark as Justified
            TimeTrackLogic.Logic.DbMethods.UpdateHoursPackageResumeJustificationAndNotesByEmployee(idHPResume, true, dr[0]["notesByEmployee"].ToString());

            // The justification is already written here, so an audit failure is only logged and
            // the grid still reloads.
            try
            {
                string number = dr[0]["number"].ToString();

                #region audit

                // The audit date uses the day only, while the bulk actions include the time of
                // day.
                string lbl1 = string.Format(Shared.Rm_GetString("PackageHoursToJustificationByEmployeed", "PT"), number, date.ToString("yyyy-MM-dd"));
                string lbl2 = string.Format(Shared.Rm_GetString("PackageHoursToJustificationByEmployeed", "EN"), number, date.ToString("yyyy-MM-dd"));
                string lbl3 = string.Format(Shared.Rm_GetString("PackageHoursToJustificationByEmployeed", "FR"), number, date.ToString("yyyy-MM-dd"));
                string lbl4 = string.Format(Shared.Rm_GetString("PackageHoursToJustificationByEmployeed", "ES"), number, date.ToString("yyyy-MM-dd"));
                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b857", lbl1, lbl2, lbl3, lbl4, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

                #endregion

            }
            catch (Exception ex)
            {
                time.track.utils.Shared.Log.Error("", ex);
            }

            // Reloads from the database so the grid shows the new state.
            loadGrid();
        }
        catch (Exception ex)
        {
            time.track.utils.Shared.Log.Error("Error aprove package hours", ex);
        }
    }

    /// <summary>
    /// Recusar pedido de Horas Pacote
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void ButtonRecusar_Command(object sender, CommandEventArgs e)
    {
        // Same flow as ButtonAprovar_Command, but it writes false and audits under the
        // not-approved text and key.
        try
        {
            string[] command = e.CommandArgument.ToString().Split(';');
            string idHPResume = command[0];

            DataRow[] dr = dtPackageHours.Select("idHoursPackageResume = '" + idHPResume.Replace("'", "''") + "'");
            if (dr == null || dr.Length == 0)
            {
                loadGrid();
                return;
            }

            string idEmployee = dr[0]["idEmployee"].ToString();
            DateTime date = Convert.ToDateTime(dr[0]["date"]);

            if (TimeTrackLogic.Logic.DbMethods.CheckIfDayIsLocked(idEmployee, date)
                || (idEmployee == TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString() && TimeTrackLogic.Logic.DbMethods.CheckIfDayIsLockedToEmployees(idEmployee, date)))
            {
                ShowAlertBox(Resx.ValidatedDayItIsNotPossibleToMakeChanges, "Warning", "");
                return;
            }

            //Mark as Not Justified
            TimeTrackLogic.Logic.DbMethods.UpdateHoursPackageResumeJustificationAndNotesByEmployee(idHPResume, false, dr[0]["notesByEmployee"].ToString());

            try
            {
                string number = dr[0]["number"].ToString();

                #region audit

                string lbl1 = string.Format(Shared.Rm_GetString("PackageHoursNotApproved", "PT"), number, date.ToString("yyyy-MM-dd"));
                string lbl2 = string.Format(Shared.Rm_GetString("PackageHoursNotApproved", "EN"), number, date.ToString("yyyy-MM-dd"));
                string lbl3 = string.Format(Shared.Rm_GetString("PackageHoursNotApproved", "FR"), number, date.ToString("yyyy-MM-dd"));
                string lbl4 = string.Format(Shared.Rm_GetString("PackageHoursNotApproved", "ES"), number, date.ToString("yyyy-MM-dd"));
                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b858", lbl1, lbl2, lbl3, lbl4, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

                #endregion

            }
            catch (Exception ex)
            {
                time.track.utils.Shared.Log.Error("", ex);
            }

            loadGrid();
        }
        catch (Exception ex)
        {
            time.track.utils.Shared.Log.Error("Error aprove package hours", ex);
        }
    }

    /// <summary>
    /// Audits the consult under the page-view key, including the tree's displayed selection text,
    /// and then loads the grid.
    /// </summary>
    protected void ASPxButtonConsult_Click(object sender, EventArgs e)
    {
        string lbl1 = string.Format(Shared.Rm_GetString("ConsultContacts", "PT"), Shared.Rm_GetString("ApprovePackageHours", "PT"), SelectionTree.DdNodes.Text);
        string lbl2 = string.Format(Shared.Rm_GetString("ConsultContacts", "EN"), Shared.Rm_GetString("ApprovePackageHours", "EN"), SelectionTree.DdNodes.Text);
        string lbl3 = string.Format(Shared.Rm_GetString("ConsultContacts", "FR"), Shared.Rm_GetString("ApprovePackageHours", "FR"), SelectionTree.DdNodes.Text);
        string lbl4 = string.Format(Shared.Rm_GetString("ConsultContacts", "ES"), Shared.Rm_GetString("ApprovePackageHours", "ES"), SelectionTree.DdNodes.Text);
        TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", lbl1, lbl2, lbl3, lbl4, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

        loadGrid();
    }

    /// <summary>
    /// The returned table is discarded. Callers rely only on GetTable's side effects on the session
    /// table and the grid.
    /// </summary>
    private void loadGrid()
    {
        GetTable();
    }

    /// <summary>
    /// Aprovar registados selecionados por user
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void ASPxButtonApproveSelected_Click(object sender, EventArgs e)
    {
        // Takes the ids of the rows selected in the grid. An empty selection shows the same
        // warning that GetTable uses when no employee is selected.
        try
        {
            var selectedRows = ASPxGridView1.GetSelectedFieldValues("idHoursPackageResume");

            if (selectedRows.Count == 0)
            {
                ShowAlertBox(Resx.YouMustSelectAtLeastOneEmployee, "Warning", "");
                return;
            }

            foreach (var item in selectedRows)
            {
                DataRow[] rows = dtPackageHours.Select($"idHoursPackageResume = '{item.ToString()}'");

                // Selected ids that are not in the session table are skipped.
                if (rows.Length == 0) continue;

                string idHPResume = item.ToString();
                string idEmployee = rows[0]["idEmployee"].ToString();

                // Users without automatic approval cannot justify their own records. Those records
                // are skipped with no alert, and the loop carries on.
                if (TimeTrackLogic.Logic.EmployeeDetails.User.AutomaticApproval == false && TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString() == idEmployee)
                {
                    //Nao posso verificar os dias da propria pessoa
                    continue;
                }

                DateTime date = Convert.ToDateTime(rows[0]["date"]);

                if (TimeTrackLogic.Logic.DbMethods.CheckIfDayIsLocked(idEmployee, date)
                    || (idEmployee == TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString() && TimeTrackLogic.Logic.DbMethods.CheckIfDayIsLockedToEmployees(idEmployee, date)))
                {
                    // Each locked record raises its own alert, and the loop continues with the
                    // remaining selections.
                    ShowAlertBox(Resx.ValidatedDayItIsNotPossibleToMakeChanges, "Warning", "");
                    continue;
                }

                //Mark as Justified
                TimeTrackLogic.Logic.DbMethods.UpdateHoursPackageResumeJustificationAndNotesByEmployee(idHPResume, true, rows[0]["notesByEmployee"].ToString());

                #region audit

                string lbl1 = string.Format(Shared.Rm_GetString("PackageHoursToJustificationByEmployeed", "PT"), rows[0]["number"].ToString(), date.ToString("yyyy-MM-dd HH:mm:ss"));
                string lbl2 = string.Format(Shared.Rm_GetString("PackageHoursToJustificationByEmployeed", "EN"), rows[0]["number"].ToString(), date.ToString("yyyy-MM-dd HH:mm:ss"));
                string lbl3 = string.Format(Shared.Rm_GetString("PackageHoursToJustificationByEmployeed", "FR"), rows[0]["number"].ToString(), date.ToString("yyyy-MM-dd HH:mm:ss"));
                string lbl4 = string.Format(Shared.Rm_GetString("PackageHoursToJustificationByEmployeed", "ES"), rows[0]["number"].ToString(), date.ToString("yyyy-MM-dd HH:mm:ss"));
                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b857", lbl1, lbl2, lbl3, lbl4, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

                #endregion

            }

            // A single reload after the whole loop, not one per record.
            loadGrid();
        }

        catch (Exception ex)
        {
            time.track.utils.Shared.Log.Error("", ex);
        }
    }

    /// <summary>
    /// Marca os selecionados no gridview por user como nao aprovados 
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void ASPxButtonDeleteSelected_Click(object sender, EventArgs e)
    {
        // Mirrors the bulk approve but writes false. Unlike the approve, it has no own-record
        // check, so users can mark their own records as not justified unless the day is locked.
        try
        {
            var selectedRows = ASPxGridView1.GetSelectedFieldValues("idHoursPackageResume");

            if (selectedRows.Count == 0)
            {
                ShowAlertBox(Resx.YouMustSelectAtLeastOneEmployee, "Warning", "");
                return;
            }

            foreach (var item in selectedRows)
            {
                DataRow[] rows = dtPackageHours.Select($"idHoursPackageResume = '{item.ToString()}'");

                if (rows.Length == 0) continue;

                string idHPResume = item.ToString();
                string idEmployee = rows[0]["idEmployee"].ToString();

                DateTime date = Convert.ToDateTime(rows[0]["date"]);

                if (TimeTrackLogic.Logic.DbMethods.CheckIfDayIsLocked(idEmployee, date)
                    || (idEmployee == TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString() && TimeTrackLogic.Logic.DbMethods.CheckIfDayIsLockedToEmployees(idEmployee, date)))
                {
                    ShowAlertBox(Resx.ValidatedDayItIsNotPossibleToMakeChanges, "Warning", "");
                    continue;
                }

                //Mark as Not Justified
                TimeTrackLogic.Logic.DbMethods.UpdateHoursPackageResumeJustificationAndNotesByEmployee(idHPResume, false, rows[0]["notesByEmployee"].ToString());

                #region audit

                string lbl1 = String.Format(Shared.Rm_GetString("PackageHoursNotApproved", "PT"), rows[0]["number"].ToString(), date.ToString("yyyy-MM-dd HH:mm:ss"));
                string lbl2 = String.Format(Shared.Rm_GetString("PackageHoursNotApproved", "EN"), rows[0]["number"].ToString(), date.ToString("yyyy-MM-dd HH:mm:ss"));
                string lbl3 = String.Format(Shared.Rm_GetString("PackageHoursNotApproved", "FR"), rows[0]["number"].ToString(), date.ToString("yyyy-MM-dd HH:mm:ss"));
                string lbl4 = String.Format(Shared.Rm_GetString("PackageHoursNotApproved", "ES"), rows[0]["number"].ToString(), date.ToString("yyyy-MM-dd HH:mm:ss"));
                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b858", lbl1, lbl2, lbl3, lbl4, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

                #endregion

            }

            loadGrid();
        }

        catch (Exception ex)
        {
            time.track.utils.Shared.Log.Error("", ex);
        }
    }
    #endregion

    #region Events grid

    /// <summary>
    /// Cancels the grid's own update and leaves edit mode. The only effect is to copy the new notes
    /// into the matching session row, stopping at the first key match; an unknown key changes
    /// nothing. The database receives these notes only when that record is justified or rejected
    /// before the next reload.
    /// </summary>
    protected void ASPxGridView1_RowUpdating(object sender, DevExpress.Web.Data.ASPxDataUpdatingEventArgs e)
    {
        ASPxGridView1.CancelEdit();
        e.Cancel = true;

        for (int i = 0; i < dtPackageHours.Rows.Count; i++)
        {
            if (dtPackageHours.Rows[i]["idHoursPackageResume"].ToString() == e.Keys[0].ToString())
            {
                dtPackageHours.Rows[i]["notesByEmployee"] = e.NewValues["notesByEmployee"];
                return;
            }
        }
    }

    protected void ASPxGridView1_RowDeleting(object sender, DevExpress.Web.Data.ASPxDataDeletingEventArgs e)
    {

    }

    protected void ASPxGridView1_RowInserting(object sender, DevExpress.Web.Data.ASPxDataInsertingEventArgs e)
    {

    }
    #endregion
}
