/*
 * Shows a user the movements of the employees picked in a selection tree and lets them approve or
 * reject those movements, either one row at a time or as a selected batch. loadGrid builds the
 * shared table dtApproveMovimentsAdmin from one query per employee and adds the helper columns
 * alreadyApproved, alreadyApprovedByLower, nameApprovals and zone. ASPxGridView1_HtmlRowPrepared
 * and the batch approve handler then read those columns to decide which icons, buttons and rows
 * apply. Every approve or reject path checks that the day is not locked, writes an audit entry in
 * four languages, updates the movement, can recalculate that day, runs the tracking check and two
 * alerts, and reloads the grid.
 */
using DevExpress.Utils;
using DevExpress.Web;
using log4net;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using static time.track.utils.Shared;
using static time.track.logic.Shared;
using static DataLayer.DataLayer;
using static System.Collections.Specialized.BitVector32;

public partial class ApproveMovimentsAdmin : BasePageExtended
{
    /// <summary>
    /// Filled from resources in loadLanguageResources on every request, so it holds text only after
    /// that method has run.
    /// </summary>
    protected String questionApprove = "";
    protected String questionDelete = "";
    /// <summary>
    /// Starts with a fixed label that loadLanguageResources replaces with the localized
    /// Resx.Movements text on every request.
    /// </summary>
    protected String textMoviments = "Movimentos";
    /// <summary>
    /// delete, yes and no are public and are set together in loadLanguageResources from the
    /// localized confirmation resources.
    /// </summary>
    public String delete;
    public String yes;
    public String no;

    protected global::System.Web.UI.UpdatePanel UpdatePanel1;
    protected global::DevExpress.Web.ASPxImage PageHeaderImage;
    protected global::DevExpress.Web.ASPxLabel PageHeaderLabel;
    protected global::DevExpress.Web.ASPxButton ASPxButtonNew;
    protected global::DevExpress.Web.ASPxButton ASPxButton2;
    protected global::DevExpress.Web.ASPxLabel ASPxLabelDepartamento;
    protected global::SelectionTree SelectionTree;
    protected global::DevExpress.Web.ASPxGridView ASPxGridView1;
    protected global::GenericExport btnExport;
    protected global::DevExpress.Web.ASPxButton ASPxButtonApproveSelected;
    protected global::DevExpress.Web.ASPxButton ASPxButtonDeleteSelected;

    /// <summary>
    /// Runs on every request, including postbacks and callbacks, and ends by binding the grid to
    /// whatever dtApproveMovimentsAdmin holds at that point.
    /// </summary>
    private void Page_Load(object sender, EventArgs e)
    {
        // When access to this function is refused, the method returns at once, so no resources are
        // loaded and the grid is not bound.
        if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalApproveMovimentsAdmin)) return;

        // Resources are loaded before the first-request check, so the localized texts are applied
        // on postbacks and callbacks as well.
        loadLanguageResources();

        if (!IsCallback && !IsPostBack)
        {
            String logPt = String.Format(Rm_GetString("ViewPage", "PT"), Rm_GetString("ApproveMovements", "PT"));
            String logEn = String.Format(Rm_GetString("ViewPage", "EN"), Rm_GetString("ApproveMovements", "EN"));
            String logFr = String.Format(Rm_GetString("ViewPage", "FR"), Rm_GetString("ApproveMovements", "FR"));
            String logEs = String.Format(Rm_GetString("ViewPage", "ES"), Rm_GetString("ApproveMovements", "ES"));
            // The view audit is written only on the first GET request. The same audit id is reused
            // by the consult button.
            Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", logPt, logEn, logFr, logEs, EmployeeDetails.User.IdUsers.ToString(), "Portal");

            // Clearing the table on the first load makes the grid start empty until the user
            // presses the consult button.
            dtApproveMovimentsAdmin = null;
        }

        // The key field is set before binding so that the grid can map selected rows back to
        // idMoviments, which the batch handlers need.
        ASPxGridView1.KeyFieldName = "idMoviments";
        ASPxGridView1.DataSource = dtApproveMovimentsAdmin;

        // Binding again on each postback gives the grid its rows for row events, selection lookups
        // and paging. The rows come from the table kept between requests, not from a new query.
        ASPxGridView1.DataBind();
    }

    /// <summary>
    /// Applies the localized breadcrumb, the active menu item, the grid texts, the labels, the
    /// button captions and the question strings. It is called on every request by Page_Load.
    /// </summary>
    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resx.Time, Resx.ApproveMovementsAdministrator);
        SetActiveMenuItems("ParentTime", "ApproveMovementsAdministrator");

        // ConfigureGridResources is given the grid before any of the page labels are set.
        ConfigureGridResources(ASPxGridView1);

        PageHeaderLabel.Text = Resx.ApproveMovementsAdministrator;

        ASPxLabelDepartamento.Text = Resx.Employees + ":";

        ASPxButton2.Text = Resx.Consult;

        textMoviments = Resx.Movements;

        ASPxButtonApproveSelected.Text = Resx.ApproveSelected;
        ASPxButtonDeleteSelected.Text = Resx.DeleteSelected;

        questionApprove = Resx.WantApproveSelectedRecords;
        questionDelete = Resx.WantDeleteSelectedRecords;

        // delete uses the warning resource that asks whether to continue failing the movement, and
        // yes and no hold the confirm and cancel captions.
        delete = Resx.YouWillFailTheMovimentIntendsToContinue;
        yes = Resx.Confirm;
        no = Resx.Cancel;
    }

    /// <summary>
    /// Sets the status icons and the approve and reject buttons for each data row from the flags
    /// that loadGrid wrote into the row. This handler never changes the data itself.
    /// </summary>
    protected void ASPxGridView1_HtmlRowPrepared(object sender, ASPxGridViewTableRowEventArgs e)
    {
        ASPxGridView grid = sender as ASPxGridView;

        // The buttons sit in the template of the alterarEstado column. The lookups run before the
        // row type check, and the results are checked for null further down.
        ImageButton ButtonAprovar = (ImageButton)ASPxGridView1.FindRowCellTemplateControl(e.VisibleIndex, (GridViewDataColumn)ASPxGridView1.Columns["alterarEstado"], "ButtonAprovar");
        ImageButton ButtonRecusar = (ImageButton)ASPxGridView1.FindRowCellTemplateControl(e.VisibleIndex, (GridViewDataColumn)ASPxGridView1.Columns["alterarEstado"], "ButtonRecusar");

        // The status images are looked up with a null column, which searches the templates of the
        // whole row.
        Image ImageNotApproved = (Image)grid.FindRowCellTemplateControl(e.VisibleIndex, null, "ImageNotApproved");
        Image ImageApproved = (Image)grid.FindRowCellTemplateControl(e.VisibleIndex, null, "ImageApproved");
        Image ImageAlreadyApproved = (Image)grid.FindRowCellTemplateControl(e.VisibleIndex, null, "ImageAlreadyApproved");

        // Header, footer and group rows stop here, so everything below reads values of real data
        // rows only.
        if (e.RowType != GridViewRowType.Data) return;

        // Without the logic context and its employee details, the row keeps the default visibility
        // from its template.
        if (TimeTrackLogic == null || TimeTrackLogic.Logic == null || TimeTrackLogic.Logic.EmployeeDetails == null) return; 

        // When loadGrid set alreadyApproved, only the ImageAlreadyApproved icon is shown and both
        // buttons are hidden. Nothing else runs for that row.
        if (Convert.ToBoolean(e.GetValue("alreadyApproved")) == true)
        {
            ImageAlreadyApproved.Visible = true;
            ImageNotApproved.Visible = false;
            ImageApproved.Visible = false;

            if (ButtonAprovar != null) ButtonAprovar.Visible = false;
            if (ButtonRecusar != null) ButtonRecusar.Visible = false;
            return;
        }

        // alreadyApprovedByLower is set by loadGrid when the movement's approval record already
        // lists approvers. Rows from other sources fall back to the column default, false.
        bool alreadyApproved = Convert.ToBoolean(e.GetValue("alreadyApprovedByLower"));

        bool approved = Convert.ToBoolean(e.GetValue("approved"));

        // Each branch hides two of the three icons and leaves the remaining one at the visibility
        // its template gives it. Approved keeps ImageApproved, approved by a lower level keeps
        // ImageAlreadyApproved, and otherwise ImageNotApproved stays.
        if (approved)
        {
            ImageNotApproved.Visible = false;
            ImageAlreadyApproved.Visible = false;
        }
        else
        {
            if (alreadyApproved)
            {
                //Já foi aprovado pelo nível inferior
                ImageApproved.Visible = false;
                ImageNotApproved.Visible = false;
            }
            else
            {
                // This branch is reached when the movement is neither approved nor approved by a
                // lower level, so only the not-approved icon is left alone.
                ImageApproved.Visible = false;
                ImageAlreadyApproved.Visible = false;
            }
        }

        // The icons are set above before this check, so rows whose template has no buttons still
        // show the correct status.
        if (ButtonAprovar == null || ButtonRecusar == null) return;

        // Clicking approve first opens a browser confirm built from the localized text. Returning
        // false from the onclick cancels the postback.
        ButtonAprovar.Attributes.Add("onclick", "return confirm('" + Resx.YouWillApproveTheMovimentIntendsToContinue + "');");

        // A movement that is already approved cannot be approved or rejected again from the row.
        if (approved)
        {
            ButtonAprovar.Visible = false;
            ButtonRecusar.Visible = false;
        }

        // Reads the idEmployee column of the row. loadGrid matches the employee against the
        // descendants using a different column, idEmployees.
        string idEmployees = e.GetValue("idEmployee").ToString();

        //Se só tem permissões de aceitar lote,  não pode aceitar ou recusar individualmente
        if (EmployeeDetails.Role.OnlyIsDataBool)
        {
            ButtonAprovar.Visible = false;
            ButtonRecusar.Visible = false;
            return;
        }

        // Only the approve button is hidden here. A user without automatic approval can still
        // reject their own movement.
        if (!EmployeeDetails.User.AutomaticApproval) // Nao esta a aprovar automaticamente
        {
            // Verifica se o funcionario nao é ele proprio, se for nao pode aprovar
            if (EmployeeDetails.Employee.IdEmployees.ToString() == idEmployees)
                ButtonAprovar.Visible = false;
        }
    }

    /// <summary>
    /// This handler and the three empty click handlers after it run no code, so their events change
    /// nothing on the page.
    /// </summary>
    protected void ASPxComboBoxEmployee_SelectedIndexChanged(object sender, EventArgs e)
    {
    }

    protected void ImageButtonDelete_Click(object sender, ImageClickEventArgs e)
    {

    }

    protected void ImageButtonEdit_Click(object sender, ImageClickEventArgs e)
    {

    }

    protected void ButtonNew_Click(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Approves one movement from its row button. The command argument is read as
    /// "idMoviments;idEmployees;name;date", and the method ends by reloading the grid through
    /// loadGrid.
    /// </summary>
    protected void ButtonAprovar_Command(object sender, System.Web.UI.WebControls.CommandEventArgs e)
    {
        try
        {
            // The first two parts are read outside the inner try. If the argument has fewer than
            // two parts, the outer catch logs the error and nothing is approved.
            string[] values = e.CommandArgument.ToString().Split(';');

            string idMoviments = values[0];
            string idEmployees = values[1];
            // The current time is used as the date when the date part is missing or cannot be
            // parsed. That date is then used for the recalculation and the alert links.
            DateTime date = DateTime.Now;

            // The lock check and the audit share this try. If the name or the date part fails,
            // both are skipped, the error is logged, and the approval still goes ahead.
            try
            {
                string employeeName = values[2];

                date = Convert.ToDateTime(values[3]);

                // The day is refused when it is locked for everyone. It is also refused when the
                // movement belongs to the current user and the day is locked for employees. The
                // return here leaves the whole handler.
                if (DbMethods.CheckIfDayIsLocked(idEmployees, date) ||
                    (idEmployees == EmployeeDetails.Employee.IdEmployees.ToString() && DbMethods.CheckIfDayIsLockedToEmployees(idEmployees, date)))
                {
                    ShowAlertBox(Resx.ValidatedDayItIsNotPossibleToMakeChanges);
                    return;
                }

                String logPt = String.Format(Rm_GetString("ApprovedMovementForEmployee0WithDate1", "PT"), employeeName, date.ToString("yyyy-MM-dd HH:mm:ss"));
                String logEn = String.Format(Rm_GetString("ApprovedMovementForEmployee0WithDate1", "EN"), employeeName, date.ToString("yyyy-MM-dd HH:mm:ss"));
                String logFr = String.Format(Rm_GetString("ApprovedMovementForEmployee0WithDate1", "FR"), employeeName, date.ToString("yyyy-MM-dd HH:mm:ss"));
                String logEs = String.Format(Rm_GetString("ApprovedMovementForEmployee0WithDate1", "ES"), employeeName, date.ToString("yyyy-MM-dd HH:mm:ss"));
                // The audit message gets the employee name and the date formatted as yyyy-MM-dd
                // HH:mm:ss in each of the four languages.
                Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b857", logPt, logEn, logFr, logEs, EmployeeDetails.User.IdUsers.ToString(), "Portal");
            }
            catch (Exception exc)
            { Shared.Log.Error("", exc); }

            // The approval is written before the recalculation, the tracking check and the alerts,
            // so those steps see the movement as approved.
            DbMethods.updateMovimentApprovedAdmin(idMoviments, true);

            //Whenever updating a movement on the ApproveMovimentsAdmin page, it would be necessary to update the respective day
            if (TimeTrackLogic.Logic.Parameters.ParametersDto.AutomaticRecalcData)
                Core.RecalcData(null, idEmployees, date, date);

            //Validate by tracking
            Core.CheckTrackingRequests(idMoviments, "moviments", idEmployees, true, false, EmployeeDetails.Employee.IdEmployees.ToString());

            //Added for alerts
            Core.needToSendAlert(idEmployees, "f2c5c798-6c3f-45f2-b943-00db280ca1a1", date, "", "", "", "", "", idMoviments, Resx.Approved, "Attendance/EmployeeMovements.aspx?idEmployee=" + idEmployees + "&date=" + date.ToString("yyyy-MM-dd"), String.Empty, TimeTrackLogic.PortalUrl, Resx.Movement);
            Core.needToSendAlert(idEmployees, "9b2888f4-b719-4c9c-9201-3964eab4e3e6", date, "", "", "", "", "", idMoviments, Resx.Approved, "Attendance/EmployeeMovements.aspx?idEmployee=" + idEmployees + "&date=" + date.ToString("yyyy-MM-dd"), String.Empty, TimeTrackLogic.PortalUrl, Resx.Movement);

            // loadGrid queries the selected employees again, so the approved row refreshes with
            // its new state.
            loadGrid();
        }
        catch(Exception exc)
        {
            Shared.Log.Error("Error aprove moviments", exc);
        }
    }

    /// <summary>
    /// Rejects one movement by marking it ignored. It reads the same
    /// "idMoviments;idEmployees;name;date" command argument, follows the same lock and audit rules,
    /// and ends by reloading the grid.
    /// </summary>
    protected void ButtonRecusar_Command(object sender, System.Web.UI.WebControls.CommandEventArgs e)
    {
        try
        {
            string[] values = e.CommandArgument.ToString().Split(';');

            string idMoviments = values[0];
            string idEmployees = values[1];
            // As with approval, an unreadable date part leaves the current time as the date and
            // skips the lock check.
            DateTime date = DateTime.Now;

            try
            {
                string employeeName = values[2];

                date = Convert.ToDateTime(values[3]);

                if (DbMethods.CheckIfDayIsLocked(idEmployees, date) ||
                    (idEmployees == EmployeeDetails.Employee.IdEmployees.ToString() && DbMethods.CheckIfDayIsLockedToEmployees(idEmployees, date)))
                {
                    ShowAlertBox(Resx.ValidatedDayItIsNotPossibleToMakeChanges);
                    return;
                }

                String logPt = String.Format(Rm_GetString("DeletedMoveForEmployee0WithDate1", "PT"), employeeName, date.ToString("yyyy-MM-dd HH:mm:ss"));
                String logEn = String.Format(Rm_GetString("DeletedMoveForEmployee0WithDate1", "EN"), employeeName, date.ToString("yyyy-MM-dd HH:mm:ss"));
                String logFr = String.Format(Rm_GetString("DeletedMoveForEmployee0WithDate1", "FR"), employeeName, date.ToString("yyyy-MM-dd HH:mm:ss"));
                String logEs = String.Format(Rm_GetString("DeletedMoveForEmployee0WithDate1", "ES"), employeeName, date.ToString("yyyy-MM-dd HH:mm:ss"));
                Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b858", logPt, logEn, logFr, logEs, EmployeeDetails.User.IdUsers.ToString(), "Portal");
            }
            catch (Exception exc)
            { Shared.Log.Error("", exc); }
            
            // The follow-up call runs only when setMovimentIgnored returns zero or more. It
            // receives the current grid table, which still contains the rejected row.
            if (DbMethods.setMovimentIgnored(idMoviments, true) >= 0)
            {
                // Recalculation, the tracking check and the alerts below run whatever
                // setMovimentIgnored returned.
                Core.CheckRejectedMovementsOutsideScheduleCreateMovementOnSchedule(idEmployees, idMoviments, dtApproveMovimentsAdmin);
            }

            //Whenever updating a movement on the ApproveMovimentsAdmin page, it would be necessary to update the respective day
            if (TimeTrackLogic.Logic.Parameters.ParametersDto.AutomaticRecalcData)
                Core.RecalcData(null, idEmployees, date, date);

            // The flags are false,true here and true,false on the approve paths, which tells the
            // tracking check which of the two actions was taken.
            Core.CheckTrackingRequests(idMoviments, "moviments", idEmployees, false, true, EmployeeDetails.Employee.IdEmployees.ToString());

            // Alertas
            Core.needToSendAlert(idEmployees, "f2c5c798-6c3f-45f2-b943-00db280ca1a1", date, "", "", "", "", "", idMoviments, Resx.Disapproved, "Attendance/EmployeeMovements.aspx?idEmployee=" + idEmployees + "&date=" + date.ToString("yyyy-MM-dd"), String.Empty, TimeTrackLogic.PortalUrl, Resx.Movement);
            Core.needToSendAlert(idEmployees, "9b2888f4-b719-4c9c-9201-3964eab4e3e6", date, "", "", "", "", "", idMoviments, Resx.Disapproved, "Attendance/EmployeeMovements.aspx?idEmployee=" + idEmployees + "&date=" + date.ToString("yyyy-MM-dd"), String.Empty, TimeTrackLogic.PortalUrl, Resx.Movement);

            loadGrid();
        }
        catch (Exception exc)
        {
            Shared.Log.Error("Error refuse moviments", exc);
        }
    }

    /// <summary>
    /// Writes a consult audit that includes the text of the tree selection and then builds the
    /// grid.
    /// </summary>
    protected void ASPxButtonConsult_Click(object sender, EventArgs e)
    {
        String logPt = String.Format(Rm_GetString("ConsultContacts", "PT"), Rm_GetString("ApproveMovements", "PT"), SelectionTree.DdNodes.Text);
        String logEn = String.Format(Rm_GetString("ConsultContacts", "EN"), Rm_GetString("ApproveMovements", "EN"), SelectionTree.DdNodes.Text);
        String logFr = String.Format(Rm_GetString("ConsultContacts", "FR"), Rm_GetString("ApproveMovements", "FR"), SelectionTree.DdNodes.Text);
        String logEs = String.Format(Rm_GetString("ConsultContacts", "ES"), Rm_GetString("ApproveMovements", "ES"), SelectionTree.DdNodes.Text);
        Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", logPt, logEn, logFr, logEs, EmployeeDetails.User.IdUsers.ToString(), "Portal");

        loadGrid();
    }

    /// <summary>
    /// Rebuilds dtApproveMovimentsAdmin for the employees selected in the tree. It merges their
    /// movements, adds the helper columns, applies the approval-by-level rules, resolves zone
    /// names, and binds the grid.
    /// </summary>
    private void loadGrid()
    {
        // The rows are cleared first so that the first employee with movements triggers the Copy
        // branch below. Copy replaces the table and drops the helper columns of the previous load,
        // which are added again further down.
        dtApproveMovimentsAdmin?.Rows.Clear();

        try
        {
            // With no selected node, the alert is shown and the method returns before the binding
            // at its end. The grid keeps its earlier binding while the table rows are already
            // cleared.
            if (SelectionTree.TreeDeps.GetSelectedNodes().Count == 0)
            {
                ShowAlertBox(Resx.YouMustSelectAtLeastOneEmployee);
                return;
            }

            foreach (EmployeeReportDto emp in SelectionTree.GetSelectedNodesReport())
            {
                // The fixed range from 2000-01-01 to 2100-01-01 asks for each employee's movements
                // with no practical date limit.
                DataTable EmployeeMoviments = DbMethods.GetLastEmployeeMovimentsFromintervalToApproveAdmin(emp.IdEmployees.ToString(), new DateTime(2000, 1, 1, 0, 0, 0), new DateTime(2100, 1, 1, 0, 0, 0));

                if (EmployeeMoviments != null && EmployeeMoviments.Rows.Count > 0)
                {
                    // The first employee with rows supplies the schema through Copy, and the rows
                    // of later employees are imported into it. For example, employees with 3, 0
                    // and 2 rows give a table of 5 rows.
                    if (dtApproveMovimentsAdmin == null || dtApproveMovimentsAdmin.Rows.Count == 0)
                    {
                        dtApproveMovimentsAdmin = EmployeeMoviments.Copy();
                    }
                    else
                    {
                        // mais do que um funcionario, entao junta as tabelas                    
                        foreach (DataRow dtRow in EmployeeMoviments.Rows) dtApproveMovimentsAdmin.ImportRow(dtRow);
                    }
                }
            }

            // Each helper column is added only when missing and gets a default, so rows copied or
            // imported without it read false or "" rather than DBNull.
            if (!dtApproveMovimentsAdmin.Columns.Contains("alreadyApproved"))
            {
                DataColumn colAlreadyApproved = new DataColumn("alreadyApproved", typeof(bool));
                colAlreadyApproved.DefaultValue = false;
                dtApproveMovimentsAdmin.Columns.Add(colAlreadyApproved);
            }

            if (!dtApproveMovimentsAdmin.Columns.Contains("alreadyApprovedByLower"))
            {
                DataColumn colAlreadyApprovedByLower = new DataColumn("alreadyApprovedByLower", typeof(bool));
                colAlreadyApprovedByLower.DefaultValue = false;
                dtApproveMovimentsAdmin.Columns.Add(colAlreadyApprovedByLower);
            }

            if (!dtApproveMovimentsAdmin.Columns.Contains("nameApprovals"))
            {
                DataColumn colNameApprovals = new DataColumn("nameApprovals", typeof(string));
                colNameApprovals.DefaultValue = "";
                dtApproveMovimentsAdmin.Columns.Add(colNameApprovals);
            }

            try
            {
                // The level rules apply only when approval by levels is on for movements and the
                // role can do more than batch approval. Otherwise the helper columns keep their
                // defaults.
                if (TimeTrackLogic.Logic.Parameters.ParametersDto.ApprovalByLevels &&
                    TimeTrackLogic.Logic.Parameters.ParametersDto.ApprovalByLevelsMoviments &&
                    !EmployeeDetails.Role.OnlyIsDataBool)

                {
                    // The filter compares approved to the text 'False', which is how
                    // DataTable.Select expresses a boolean in its filter syntax.
                    DataRow[] dtNotApprovedMoviments = dtApproveMovimentsAdmin.Select($"approved = 'False' ");

                    if (dtNotApprovedMoviments != null && dtNotApprovedMoviments.Length > 0)
                    {
                        // The descendants are fetched once for all rows. Each descendant row
                        // carries the employee id and the level below the current user.
                        DataTable myDescendants = DbMethods.GetEmployeeDescendants(EmployeeDetails.Employee.IdEmployees.ToString());

                        foreach (DataRow dr in dtNotApprovedMoviments)
                        {
                            // allowApprove starts true, and the level checks below can only switch
                            // it off.
                            bool allowApprove = true;

                            DataTable dtApprovals = DbMethods.GetApprovalsById(dr["idMoviments"].ToString());
                            DateTime whenApprove = Convert.ToDateTime(dr["date"]);

                            // approveLevel stays 0 and whenApprove stays the movement date when
                            // the movement has no approval record yet.
                            int approveLevel = 0;

                            // Only the first approval row supplies the level and the creation time
                            // used for the time-based level raise.
                            if (dtApprovals != null && dtApprovals.Rows.Count > 0)
                            {
                                approveLevel = Convert.ToInt32(dtApprovals.Rows[0]["levelOfApproval"]);
                                whenApprove = Convert.ToDateTime(dtApprovals.Rows[0]["createdAt"]);

                                // An empty approver list in the first approval row means no
                                // approver is recorded, so the row is not marked as approved by a
                                // lower level.
                                if (dtApprovals.Rows[0]["idEmployeesWhoApproved"].ToString() != "")
                                {
                                    dr["alreadyApprovedByLower"] = true;

                                    // The approvers of every approval row are collected, with
                                    // their ids split on ';'.
                                    foreach (DataRow drA in dtApprovals.Rows)
                                    {
                                        foreach (string employee in drA["idEmployeesWhoApproved"].ToString().Split(';'))
                                        {
                                            DataTable dtEmployee = DbMethods.getEmployee(employee, false);
                                            if (dtEmployee != null && dtEmployee.Rows.Count > 0)
                                            {
                                                string name = dtEmployee.Rows[0]["name"].ToString();

                                                // Names are shortened to their first and last word.
                                                // For example, "A B C" becomes "A C", and a one-word
                                                // name is kept whole.
                                                string[] nameSplit = name.Split(' ');

                                                // For unapproved rows the names are joined with "; "
                                                // and no trailing separator, for example "A C; D F".
                                                if (nameSplit.Length > 1)
                                                    dr["nameApprovals"] = dr["nameApprovals"]?.ToString() + (dr["nameApprovals"].ToString() == "" ? nameSplit[0] + " " + nameSplit[nameSplit.Length - 1] : "; " + nameSplit[0] + " " + nameSplit[nameSplit.Length - 1]);
                                                else
                                                    dr["nameApprovals"] = dr["nameApprovals"]?.ToString() + (dr["nameApprovals"].ToString() == "" ? name : "; " + name);
                                            }
                                        }
                                    }
                                }
                            }

                            // level stays 0 when the row's employee is not among the current
                            // user's descendants.
                            int level = 0;

                            if (myDescendants != null)
                            {
                                foreach (DataRow drDescendants in myDescendants.Rows)
                                {
                                    if (drDescendants["idEmployees"].ToString() == dr["idEmployees"].ToString())
                                    {
                                        level = Convert.ToInt32(drDescendants["level"]);
                                        break;
                                    }
                                }
                            }

                            // When the employee sits more than one level below the recorded
                            // approval level, the level-up rule can still switch allowApprove off.
                            // When the employee sits exactly one level below, it is switched off
                            // at once.
                            if (level > approveLevel)
                            {
                                if (level == approveLevel + 1)
                                {
                                    allowApprove = false;
                                }
                                else
                                {
                                    //Vai permitir autorizar se a opção de subir de nivel de aprovação for activa e se tiver passado algum tempo
                                    if (TimeTrackLogic.Logic.Parameters.ParametersDto.ApprovalLevelUp)
                                    {
                                        // Each full period of NumberDaysRaiseApprovalLevel days
                                        // after whenApprove raises approveLevel by one. With level
                                        // 3, approveLevel 0, a period of 5 days and 12 days
                                        // passed, the level goes to 1, then to 2 with 7 days left,
                                        // and 3 equals 2+1, so allowApprove becomes false. With 8
                                        // days passed it stops at 1 and allowApprove stays true.
                                        for (int daysPassed = (int)(DateTime.Now - whenApprove).TotalDays;
                                            daysPassed > TimeTrackLogic.Logic.Parameters.ParametersDto.NumberDaysRaiseApprovalLevel;
                                            daysPassed -= TimeTrackLogic.Logic.Parameters.ParametersDto.NumberDaysRaiseApprovalLevel)
                                        {
                                            approveLevel += 1;

                                            if (level == approveLevel + 1)
                                            {
                                                allowApprove = false;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }

                            //Se for admin e já tiver pessoas que aprovaram o registo, então permite aprovar
                            if(EmployeeDetails.Role.IsAdmin && allowApprove)
                            {
                                // For an admin, a row at level 0 with no recorded approver names
                                // has allowApprove switched off.
                                if (level == 0 && dr["nameApprovals"].ToString() == "")
                                {
                                    allowApprove = false;
                                }
                            }

                            // When allowApprove is still true, alreadyApproved is set. The row
                            // handler then shows ImageAlreadyApproved and hides both buttons, and
                            // the batch approve skips the row.
                            if (allowApprove)
                            {
                                //Se já pode autorizar
                                dr["alreadyApproved"] = true;
                            }
                        }
                    }

                    //Metodo para saber quem é que já aprovou
                    DataRow[] dtApprovedMoviments = dtApproveMovimentsAdmin.Select($"approved = 'True' ");

                    // For approved rows, only the approver names are gathered and the flags are
                    // left unchanged.
                    if (dtApprovedMoviments != null && dtApprovedMoviments.Length > 0)
                    {
                        foreach (DataRow dr in dtApprovedMoviments)
                        {
                            DataTable dtApprovals = DbMethods.GetApprovalsById(dr["idMoviments"].ToString());

                            if (dtApprovals != null && dtApprovals.Rows.Count > 0)
                            {
                                foreach (DataRow drA in dtApprovals.Rows)
                                {
                                    // Unlike the unapproved branch, empty ids produced by the
                                    // split are skipped here.
                                    foreach (string employee in drA["idEmployeesWhoApproved"].ToString().Split(';'))
                                    {
                                        if(!string.IsNullOrEmpty(employee))
                                        {
                                            DataTable dtEmployee = DbMethods.getEmployee(employee, false);
                                            if (dtEmployee != null && dtEmployee.Rows.Count > 0)
                                            {
                                                string name = dtEmployee.Rows[0]["name"].ToString();

                                                string[] nameSplit = name.Split(' ');

                                                // Each name here is followed by "; ", so two
                                                // approvers give "A C; D F; " with a trailing
                                                // separator.
                                                if (nameSplit.Length > 1)
                                                    dr["nameApprovals"] = dr["nameApprovals"]?.ToString() + nameSplit[0] + " " + nameSplit[nameSplit.Length - 1] + "; ";
                                                else
                                                    dr["nameApprovals"] = dr["nameApprovals"]?.ToString() + name + "; ";
                                            }
                                        }                                        
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // An error in the level rules shows an info alert and is logged. Zone resolution
                // and binding still run with the flags set up to that point.
                ShowAlertBox(Resx.DontExistDataForSelectedEmployeesAndInterval, "Info");
                Shared.Log.Error("", exc);
            }

            // The zones are loaded once and used as a lookup for every row of the table.
            DataTable dtZones = DbMethods.GetZones("", false);

            // The zone column holds the zone name for display. It is added without a default, so
            // rows with no match keep DBNull.
            if (!dtApproveMovimentsAdmin.Columns.Contains("zone")) { dtApproveMovimentsAdmin.Columns.Add("zone", typeof(string)); }

            // The zone updates are collected into one statement batch and run once after the loop.
            string updateQuery = "";

            for (int i = 0; i < dtApproveMovimentsAdmin.Rows.Count; i++)
            {
                // Nothing about zones is changed when there are no zones.
                if(dtZones != null && dtZones.Rows.Count>0)
                {
                    string idZone = dtApproveMovimentsAdmin.Rows[i]["idZones"].ToString();
                    string latitude = dtApproveMovimentsAdmin.Rows[i]["latitude"].ToString();
                    string longitude = dtApproveMovimentsAdmin.Rows[i]["longitude"].ToString();

                    // A stored idZones value only looks up the zone name, and nothing is written
                    // back for it.
                    if (!string.IsNullOrEmpty(idZone))
                    {
                        // The zone id is placed inside the filter between quotes, because the
                        // filter is a DataTable.Select expression.
                        DataRow[] drZone = dtZones.Select("idZones = '" + idZone + "'");

                        if (drZone != null && drZone.Length > 0)
                        {
                            dtApproveMovimentsAdmin.Rows[i]["zone"] = drZone[0]["name"].ToString();
                        }
                    }
                    else if(!string.IsNullOrEmpty(latitude) && !string.IsNullOrEmpty(longitude) && latitude != "0" && longitude != "0")
                    {
                        // The coordinates are sent only when both are non-empty and neither is the
                        // text "0". The returned zone id is then written back to the movement.
                        string newIdZone = Core.CheckActualEmployeeZone(dtApproveMovimentsAdmin.Rows[i]["idEmployees"].ToString(), latitude, longitude, false);
                        Guid guidZone = Guid.Empty;
                        Guid idMovimentsGuid;

                        // A zone id that parses but matches no loaded zone leaves both the display
                        // name and the stored value unchanged.
                        if (Guid.TryParse(newIdZone, out guidZone))
                        {
                            DataRow[] drZone = dtZones.Select("idZones = '" + guidZone + "'");

                            if (drZone != null && drZone.Length > 0)
                            {
                                dtApproveMovimentsAdmin.Rows[i]["zone"] = drZone[0]["name"].ToString();
                                if (Guid.TryParse(dtApproveMovimentsAdmin.Rows[i]["idMoviments"].ToString(), out idMovimentsGuid))
                                    updateQuery += $"UPDATE Moviments SET idZones = '{guidZone}' WHERE idMoviments = '{idMovimentsGuid}'; ";
                            }
                        }
                        else
                        {
                            // When no zone id can be parsed, the movement's idZones is set to
                            // Guid.Empty, and that write only happens when the movement id parses
                            // as a Guid.
                            if (Guid.TryParse(dtApproveMovimentsAdmin.Rows[i]["idMoviments"].ToString(), out idMovimentsGuid))
                                updateQuery += $"UPDATE Moviments SET idZones = '{Guid.Empty}' WHERE idMoviments = '{idMovimentsGuid}'; ";
                        }
                    }
                }
            }

            // The batch runs only when at least one update was queued.
            if(updateQuery != "")
            {
                DbMethods.ExecuteQueries(updateQuery, false);
            }

            // An info alert is shown when none of the selected employees has movements.
            if (dtApproveMovimentsAdmin.Rows.Count == 0)
            {
                ShowAlertBox(Resx.NoDataForEmployeesSelected, "Info");
            }
        }
        catch (Exception e)
        {
            Shared.Log.Error("GetTable erro:" + e);
        }

        // The binding runs after both catch blocks, so the grid shows whatever the table holds
        // even when building it failed part way.
        ASPxGridView1.DataSource = dtApproveMovimentsAdmin;
        ASPxGridView1.KeyFieldName = "idMoviments";
        ASPxGridView1.DataBind();
    }

    /// <summary>
    /// Approves every selected row that passes the checks, using the table from the last load
    /// rather than a command argument, and then reloads the grid.
    /// </summary>
    protected void ASPxButtonApproveSelected_Click(object sender, EventArgs e)
    {
        try
        { 
            // The selection comes back as the idMoviments key values. Each value is looked up in
            // the current table to find its employee, date and name.
            List<Object> values = ASPxGridView1.GetSelectedFieldValues("idMoviments");

            if (values.Count == 0)
            {
                ShowAlertBox(Resx.YouMustSelectAtLeastOneEmployee);
                return;
            }

            foreach (var value in values)
            {
                // A selected id that is no longer in the table returns no rows and is skipped.
                DataRow[] drMovs = dtApproveMovimentsAdmin.Select($"idMoviments = '{value.ToString()}'");

                if (drMovs.Length > 0)
                {
                    string idMoviments = value.ToString();
                    string idEmployees = drMovs[0]["idEmployee"].ToString();
                    DateTime date = Convert.ToDateTime(drMovs[0]["date"]);

                    // Rows the level rules marked as not for this user are skipped.
                    if (drMovs[0].Table.Columns.Contains("alreadyApproved") && drMovs[0]["alreadyApproved"] is bool notForUser && notForUser)
                        continue;

                    // Without automatic approval, the user's own movements are skipped without any
                    // message.
                    if (!EmployeeDetails.User.AutomaticApproval) // Nao esta a aprovar automaticamente
                    {
                        // Verifica se o funcionario nao é ele proprio, se for nao pode aprovar
                        if (EmployeeDetails.Employee.IdEmployees.ToString() == idEmployees)
                            continue;
                    }

                    // A locked day shows the alert and continues with the next selected row, so
                    // the other movements are still approved.
                    if (DbMethods.CheckIfDayIsLocked(idEmployees, date) ||
                        (idEmployees == EmployeeDetails.Employee.IdEmployees.ToString() && DbMethods.CheckIfDayIsLockedToEmployees(idEmployees, date)))
                    {
                        ShowAlertBox(Resx.ValidatedDayItIsNotPossibleToMakeChanges);
                        continue;
                    }

                    try
                    {
                        string employeeName = drMovs[0]["name"].ToString();

                        String logPt = String.Format(Rm_GetString("ApprovedMovementForEmployee0WithDate1", "PT"), employeeName, date.ToString("yyyy-MM-dd HH:mm:ss"));
                        String logEn = String.Format(Rm_GetString("ApprovedMovementForEmployee0WithDate1", "EN"), employeeName, date.ToString("yyyy-MM-dd HH:mm:ss"));
                        String logFr = String.Format(Rm_GetString("ApprovedMovementForEmployee0WithDate1", "FR"), employeeName, date.ToString("yyyy-MM-dd HH:mm:ss"));
                        String logEs = String.Format(Rm_GetString("ApprovedMovementForEmployee0WithDate1", "ES"), employeeName, date.ToString("yyyy-MM-dd HH:mm:ss"));
                        Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b857", logPt, logEn, logFr, logEs, EmployeeDetails.User.IdUsers.ToString(), "Portal");
                    }
                    catch (Exception exc)
                    { Shared.Log.Error("", exc); }

                    // Here the date was parsed outside any inner try. A bad date stops the whole
                    // batch through the outer catch, and the grid is not reloaded.
                    DbMethods.updateMovimentApprovedAdmin(idMoviments, true);

                    //Whenever updating a movement on the ApproveMovimentsAdmin page, it would be necessary to update the respective day
                    if (TimeTrackLogic.Logic.Parameters.ParametersDto.AutomaticRecalcData)
                        Core.RecalcData(null, idEmployees, date, date);

                    Core.CheckTrackingRequests(idMoviments, "moviments", idEmployees, true, false, EmployeeDetails.Employee.IdEmployees.ToString());

                    // Alertas
                    Core.needToSendAlert(idEmployees, "f2c5c798-6c3f-45f2-b943-00db280ca1a1", date, "", "", "", "", "", idMoviments, Resx.Approved, "Attendance/EmployeeMovements.aspx?idEmployee=" + idEmployees + "&date=" + date.ToString("yyyy-MM-dd"), String.Empty, TimeTrackLogic.PortalUrl, Resx.Movement);
                    Core.needToSendAlert(idEmployees, "9b2888f4-b719-4c9c-9201-3964eab4e3e6", date, "", "", "", "", "", idMoviments, Resx.Approved, "Attendance/EmployeeMovements.aspx?idEmployee=" + idEmployees + "&date=" + date.ToString("yyyy-MM-dd"), String.Empty, TimeTrackLogic.PortalUrl, Resx.Movement);
                }
            }

            // The grid is reloaded once, after all selected rows have been processed.
            loadGrid();
        }
        catch (Exception exc)
        {
            Shared.Log.Error("", exc);
        }
    }

    /// <summary>
    /// Rejects every selected row by marking it ignored, in the same order of steps as the single
    /// reject, and then reloads the grid.
    /// </summary>
    protected void ASPxButtonDeleteSelected_Click(object sender, EventArgs e)
    {
        try
        {
            List<Object> values = ASPxGridView1.GetSelectedFieldValues("idMoviments");

            if (values.Count == 0)
            {
                ShowAlertBox(Resx.YouMustSelectAtLeastOneEmployee);
                return;
            }

            foreach (var value in values)
            {
                DataRow[] drMovs = dtApproveMovimentsAdmin.Select($"idMoviments = '{value.ToString()}'");

                if (drMovs.Length > 0)
                {

                    string idMoviments = value.ToString();
                    string idEmployees = drMovs[0]["idEmployee"].ToString();

                    // The current time stays as the date when the date or the name cannot be read,
                    // and the lock check is skipped for that row.
                    DateTime date = DateTime.Now;

                    try
                    {
                        string employeeName = drMovs[0]["name"].ToString();

                        date = Convert.ToDateTime(drMovs[0]["date"]);

                        if (DbMethods.CheckIfDayIsLocked(idEmployees, date) ||
                            (idEmployees == EmployeeDetails.Employee.IdEmployees.ToString() && DbMethods.CheckIfDayIsLockedToEmployees(idEmployees, date)))
                        {
                            ShowAlertBox(Resx.ValidatedDayItIsNotPossibleToMakeChanges);
                            // The continue inside the try moves on to the next selected id, so a
                            // locked day skips only that movement.
                            continue;
                        }

                        String logPt = String.Format(Rm_GetString("DeletedMoveForEmployee0WithDate1", "PT"), employeeName, date.ToString("yyyy-MM-dd HH:mm:ss"));
                        String logEn = String.Format(Rm_GetString("DeletedMoveForEmployee0WithDate1", "EN"), employeeName, date.ToString("yyyy-MM-dd HH:mm:ss"));
                        String logFr = String.Format(Rm_GetString("DeletedMoveForEmployee0WithDate1", "FR"), employeeName, date.ToString("yyyy-MM-dd HH:mm:ss"));
                        String logEs = String.Format(Rm_GetString("DeletedMoveForEmployee0WithDate1", "ES"), employeeName, date.ToString("yyyy-MM-dd HH:mm:ss"));
                        Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b858", logPt, logEn, logFr, logEs, EmployeeDetails.User.IdUsers.ToString(), "Portal");
                    }
                    catch (Exception exc)
                    { Shared.Log.Error("", exc); }

                    // The follow-up for rejected movements gets the whole grid table, including
                    // rows rejected earlier in this same loop.
                    if (DbMethods.setMovimentIgnored(idMoviments, true) >= 0)
                    {
                        Core.CheckRejectedMovementsOutsideScheduleCreateMovementOnSchedule(idEmployees, idMoviments, dtApproveMovimentsAdmin);
                    }

                    //Whenever updating a movement on the ApproveMovimentsAdmin page, it would be necessary to update the respective day
                    if (TimeTrackLogic.Logic.Parameters.ParametersDto.AutomaticRecalcData)
                        Core.RecalcData(null, idEmployees, date, date);

                    Core.CheckTrackingRequests(idMoviments, "moviments", idEmployees, false, true, EmployeeDetails.Employee.IdEmployees.ToString());

                    // Alertas
                    Core.needToSendAlert(idEmployees, "f2c5c798-6c3f-45f2-b943-00db280ca1a1", date, "", "", "", "", "", idMoviments, Resx.Disapproved, "Attendance/EmployeeMovements.aspx?idEmployee=" + idEmployees + "&date=" + date.ToString("yyyy-MM-dd"), String.Empty, TimeTrackLogic.PortalUrl, Resx.Movement);
                    Core.needToSendAlert(idEmployees, "9b2888f4-b719-4c9c-9201-3964eab4e3e6", date, "", "", "", "", "", idMoviments, Resx.Disapproved, "Attendance/EmployeeMovements.aspx?idEmployee=" + idEmployees + "&date=" + date.ToString("yyyy-MM-dd"), String.Empty, TimeTrackLogic.PortalUrl, Resx.Movement);
                }
            }

            loadGrid();
        }
        catch (Exception exc)
        {
            Shared.Log.Error("", exc);
        }
    }

    /// <summary>
    /// Stores the chosen movement id in idMovimentsEdit for the edit panel before the client script
    /// opens the panel.
    /// </summary>
    protected void ImageButtonEditPanel_Command(object sender, System.Web.UI.WebControls.CommandEventArgs e)
    {
        //Seleciona o movimento e abre o painel de edição
        idMovimentsEdit = e.CommandArgument.ToString();

        // RegisterStartupScript adds the call to the response so the browser runs showPanelNew
        // after the update. The type and key pair registers it only once per response.
        ScriptManager.RegisterStartupScript(this, this.GetType(), "showPanelNew", "showPanelNew();", true);
    }

    /// <summary>
    /// Sets today's date as the default for a new movement and then asks the browser to open the
    /// add-movements panel.
    /// </summary>
    protected void ASPxButtonNew_Click(object sender, EventArgs e)
    {
        dateEmployeeEdit = DateTime.Now;

        ScriptManager.RegisterStartupScript(this, this.GetType(), "showPanelAddMovements", "showPanelAddMovements();", true);
    }
}
