/*
 * Lists pending vacation requests for the employees chosen in a selection tree and lets the user
 * approve or delete them, one row at a time through row buttons or in bulk through the grid's
 * selected rows. loadGrid merges one query per employee into a DataTable held in session and adds
 * three computed columns. When approval by levels is on, it uses those columns to mark rows the
 * current user may not act on. ASPxGridView1_HtmlRowPrepared reads the same columns to choose
 * which icons and buttons each row shows. Each action checks its guards, writes to the database,
 * audits in four languages, optionally recalculates the day, updates tracking requests, sends
 * alerts and then rebuilds the grid.
 */
using DevExpress.Web;
using DevExpress.XtraReports.UI;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using time.track.logic;
using time.track.logic.Dtos;
using Localization = time.track.logic.Resources.Localization;
using static time.track.utils.Shared;


public partial class ApproveVacationsAdmin : BasePageExtended
{
    /// <summary>
    /// Backed by the session, so the table built by loadGrid survives postbacks and callbacks. The
    /// command handlers look up rows in it by idVacations, so it must hold the rows the grid last
    /// showed. It is null until loadGrid first finds a non-empty result.
    /// </summary>
    public DataTable dtVacationsAdmin { get { return (DataTable)Session["dtVacationsAdmin"]; } set { Session.Add("dtVacationsAdmin", value); } }

    /// <summary>
    /// These localized strings and the two question fields are refilled by loadLanguageResources on
    /// every request, because plain fields do not persist between requests.
    /// </summary>
    public string delete;
    public string yes;
    public string no;
    protected string questionApprove = "";
    protected string questionDelete = "";

    /// <summary>
    /// Runs on every request. If the access check fails it returns before anything is bound.
    /// Resources load each time; the page-view audit is written only on the first, non-postback
    /// load. The grid is rebound to the session table on every round trip, so selection, row
    /// templates and command buttons work against the rows loadGrid last produced.
    /// </summary>
    private void Page_Load(object sender, EventArgs e)
    {
        if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalApproveVacationsAdmin))
            return;

        loadLanguageResources();
        if (!IsCallback && !IsPostBack)
        {
            //GRAVAR NA AUDITORIA
            string pageNameAuditoriaPT = string.Format(Shared.Rm_GetString("ViewPage", "PT"), Shared.Rm_GetString("ApproveVacation", "PT"));
            string pageNameAuditoriaEN = string.Format(Shared.Rm_GetString("ViewPage", "EN"), Shared.Rm_GetString("ApproveVacation", "EN"));
            string pageNameAuditoriaFR = string.Format(Shared.Rm_GetString("ViewPage", "FR"), Shared.Rm_GetString("ApproveVacation", "FR"));
            string pageNameAuditoriaES = string.Format(Shared.Rm_GetString("ViewPage", "ES"), Shared.Rm_GetString("ApproveVacation", "ES"));
            // Both the page view and a consult (ASPxButtonConsult_Click) are recorded with this
            // same audit identifier, each with a message in PT, EN, FR and ES.
            TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", pageNameAuditoriaPT, pageNameAuditoriaEN, pageNameAuditoriaFR, pageNameAuditoriaES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
        }
        // idVacations is the key that GetSelectedFieldValues and the DataTable.Select lookups in
        // the handlers depend on.
        ASPxGridView1.KeyFieldName = "idVacations";
        this.ASPxGridView1.DataSource = dtVacationsAdmin;
        this.ASPxGridView1.DataBind();
    }

    private void loadLanguageResources()
    {
        // Sets the breadcrumb, the active menu entries, grid texts, labels and the confirmation
        // texts in the current culture.
        UpdateBreadcrumbText(Localization.Resx.AbsencesVacations, Localization.Resx.ApproveVacationsAdministrator);
        SetActiveMenuItems("ParentAbsencesVacations", "ApproveVacationsAdministrator");

        ConfigureGridResources(this.ASPxGridView1);
        this.PageHeaderLabel.Text = Localization.Resx.ApproveVacationsAdministrator;
        this.ASPxLabelDepartamento.Text = Localization.Resx.Employees + ":";
        this.ASPxButton2.Text = Localization.Resx.Consult;
        this.ASPxButtonApproveSelected.Text = Localization.Resx.ApproveSelected;
        this.ASPxButtonDeleteSelected.Text = Localization.Resx.DeleteSelected;
        this.questionApprove = Localization.Resx.WantApproveSelectedRecords;
        this.questionDelete = Localization.Resx.WantDeleteSelectedRecords;
        this.delete = Localization.Resx.YouWillFailTheRequestForVacationIntendsToContinue;
        yes = Localization.Resx.Confirm;
        no = Localization.Resx.Cancel;
    }

    /// <summary>
    /// Returns the requests one employee still has to get approved. loadGrid calls it once per
    /// selected employee and merges the results.
    /// </summary>
    private DataTable GetEmployeeVacationsToApprove(string idEmployee)
    {
        return TimeTrackLogic.Logic.DbMethods.GetVacationsToApproveAdmin(idEmployee);
    }

    /// <summary>
    /// Sets each row's state icon and action buttons from the row's approved, alreadyApproved and
    /// alreadyApprovedByLower values. The template controls are looked up before the row type is
    /// checked. Only data rows go on to use them.
    /// </summary>
    protected void ASPxGridView1_HtmlRowPrepared(object sender, ASPxGridViewTableRowEventArgs e)
    {
        ASPxGridView gvTeste = (sender as ASPxGridView);

        System.Web.UI.WebControls.ImageButton mImageButtonAprovar = (System.Web.UI.WebControls.ImageButton)this.ASPxGridView1.FindRowCellTemplateControl(e.VisibleIndex, ASPxGridView1.Columns["alterarEstado"] as GridViewDataColumn, "ButtonAprovar");
        System.Web.UI.WebControls.ImageButton mImageButtonRecusar = (System.Web.UI.WebControls.ImageButton)this.ASPxGridView1.FindRowCellTemplateControl(e.VisibleIndex, ASPxGridView1.Columns["alterarEstado"] as GridViewDataColumn, "ButtonRecusar");
        System.Web.UI.WebControls.Image mImageNotApproved = (System.Web.UI.WebControls.Image)gvTeste.FindRowCellTemplateControl(e.VisibleIndex, null, "ImageNotApproved");
        System.Web.UI.WebControls.Image mImageApproved = (System.Web.UI.WebControls.Image)gvTeste.FindRowCellTemplateControl(e.VisibleIndex, null, "ImageApproved");
        System.Web.UI.WebControls.Image mImageAlreadyApproved = (System.Web.UI.WebControls.Image)gvTeste.FindRowCellTemplateControl(e.VisibleIndex, null, "ImageAlreadyApproved");


        // Header, group and other non-data rows stop here, as does any row when the logic context
        // or employee details are not available.
        if (e.RowType != DevExpress.Web.GridViewRowType.Data || TimeTrackLogic == null || TimeTrackLogic.Logic == null || TimeTrackLogic.Logic.EmployeeDetails == null)
            return;

        // A row marked alreadyApproved by loadGrid shows only the already-approved icon and no
        // buttons; this is how level rules hide actions from the current user.
        if (Convert.ToBoolean(e.GetValue("alreadyApproved")))
        {
            mImageAlreadyApproved.Visible = true; mImageNotApproved.Visible = false;
            mImageApproved.Visible = false; mImageButtonAprovar.Visible = false; mImageButtonRecusar.Visible = false;
            return;
        }

        // Icon choice: an approved row shows the approved icon. A pending row that a lower level
        // already approved shows the already-approved icon. Any other pending row shows the
        // not-approved icon.
        bool alreadyApprovedByLower = Convert.ToBoolean(e.GetValue("alreadyApprovedByLower"));
        bool approved = Convert.ToBoolean(e.GetValue("approved"));
        if (approved)
        {
            mImageNotApproved.Visible = false;
            mImageAlreadyApproved.Visible = false;
        }
        else
        {
            if (alreadyApprovedByLower)
            {
                mImageApproved.Visible = false; mImageNotApproved.Visible = false;
            }
            else
            {
                mImageApproved.Visible = false; mImageAlreadyApproved.Visible = false;
            }
        }

        //Não tem funções
        if (mImageButtonAprovar == null || mImageButtonRecusar == null)
            return;
        // Adds a browser confirm prompt before the approve postback; cancelling it returns false
        // and no command is sent.
        mImageButtonAprovar.Attributes.Add("onclick", "return confirm('" + Localization.Resx.YouWillApproveTheRequestForVacationIntendsToContinue + "');");
        // Approved rows lose both buttons. The read-only role and the own-request rule below hide
        // only the approve button, so delete stays available there.
        if (approved)
        {
            mImageButtonAprovar.Visible = false;
            mImageButtonRecusar.Visible = false;
        }

        var idEmployees = (e.GetValue("idEmployees")).ToString();

        // A role flagged OnlyIsDataBool never gets the approve button; ButtonAprovar_Command and
        // the bulk approve skip these users too.
        if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
        {
            mImageButtonAprovar.Visible = false; return;
        }

        // Without automatic approval, a user cannot approve their own request. This compares the
        // logged employee's id with the row's idEmployees as strings.
        if (!TimeTrackLogic.Logic.EmployeeDetails.User.AutomaticApproval)
        {
            if (TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString() == idEmployees)
            {
                mImageButtonAprovar.Visible = false; return;
            }
        }
    }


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
    /// Approves one request from a row button. The first ';'-separated part of CommandArgument is
    /// the idVacations. Its row in the session table supplies the employee, the name and the
    /// startDate. The same guards the row UI applies are checked again on the server, so a stale or
    /// crafted postback cannot bypass them. Any exception is logged and the grid is not reloaded.
    /// </summary>
    protected void ButtonAprovar_Command(object sender, System.Web.UI.WebControls.CommandEventArgs e)
    {
        try
        {
            string idVacations = e.CommandArgument.ToString().Split(';')[0];
            // The id is quoted, so the filter compares it as a string; no matching row means
            // nothing happens.
            DataRow[] dr = dtVacationsAdmin.Select("idVacations = '" + idVacations + "'");
            if (dr != null && dr.Length > 0)
            {
                string idEmployees = dr[0]["idEmployees"].ToString();

                // alreadyApproved may be missing if the table came from somewhere other than
                // loadGrid, so the column is checked first.
                if (dr[0].Table.Columns.Contains("alreadyApproved") && Convert.ToBoolean(dr[0]["alreadyApproved"]))
                    return;

                if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
                    return;

                //nunca pode aprovar as proprias faltas
                if (!TimeTrackLogic.Logic.EmployeeDetails.User.AutomaticApproval)
                {
                    if (TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString() == idEmployees)
                        return;
                }

                // Only startDate is used. The lock check, the audit text and the recalculation all
                // cover that single day, not the whole vacation span.
                DateTime dateTeste = Convert.ToDateTime(dr[0]["startDate"]);
                // The request is blocked if the day is locked for that employee. It is also
                // blocked if the request is the user's own and the employee-side lock is set.
                // Either case shows a warning and changes nothing.
                if (TimeTrackLogic.Logic.DbMethods.CheckIfDayIsLocked(idEmployees, dateTeste) || (idEmployees == TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString() && TimeTrackLogic.Logic.DbMethods.CheckIfDayIsLockedToEmployees(idEmployees, dateTeste)))
                {
                    ShowAlertBox(Localization.Resx.ValidatedDayItIsNotPossibleToMakeChanges, "Warning", string.Empty);
                    return;
                }

                // Writes the approval. The steps after it assume it has already been stored.
                TimeTrackLogic.Logic.DbMethods.updateVacationsApprovedAdmin(idVacations, "", true);

                // The audit has its own try, so a failed audit write is only logged and the
                // recalculation, tracking and alerts still run.
                try
                {
                    string name = dr[0]["name"].ToString();
                    string pageNameAuditoriaPT = string.Format(Shared.Rm_GetString("ApprovedHolidaysForEmployee0WithDate1", "PT"), name, dateTeste.ToString("yyyy-MM-dd"));
                    string pageNameAuditoriaEN = string.Format(Shared.Rm_GetString("ApprovedHolidaysForEmployee0WithDate1", "EN"), name, dateTeste.ToString("yyyy-MM-dd"));
                    string pageNameAuditoriaFR = string.Format(Shared.Rm_GetString("ApprovedHolidaysForEmployee0WithDate1", "FR"), name, dateTeste.ToString("yyyy-MM-dd"));
                    string pageNameAuditoriaES = string.Format(Shared.Rm_GetString("ApprovedHolidaysForEmployee0WithDate1", "ES"), name, dateTeste.ToString("yyyy-MM-dd"));
                    TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b857", pageNameAuditoriaPT, pageNameAuditoriaEN, pageNameAuditoriaFR, pageNameAuditoriaES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
                }
                catch (Exception ex)
                {
                    Log.Error("", ex);
                }

                // When AutomaticRecalcData is on, only startDate..startDate is recalculated; for
                // example, a request starting on 2024 03 10 recalculates just that day.
                if (TimeTrackLogic.Logic.Parameters.ParametersDto.AutomaticRecalcData)
                    TimeTrackLogic.Logic.Core.RecalcData(null, idEmployees, dateTeste, dateTeste, false);
                
                // The true,false pair here and the false,true pair in the delete paths are the
                // only differences between the approve and delete calls to CheckTrackingRequests.
                TimeTrackLogic.Logic.Core.CheckTrackingRequests(idVacations, "vacations", idEmployees, true, false, TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString());
                // Two alerts with different identifiers are raised with the Approved text and a
                // link to the employee's vacations for the start year.
                TimeTrackLogic.Logic.Core.needToSendAlert(idEmployees, "f2c5c798-6c3f-45f2-b943-00db280ca1a1", dateTeste, "", "", "", "", "", idVacations, Localization.Resx.Approved, "AbsencesVacations/Vacations.aspx?idEmployee=" + idEmployees + "&year=" + dateTeste.Year.ToString(), "", TimeTrackLogic.PortalUrl, Localization.Resx.Vacations, "", -1);
                TimeTrackLogic.Logic.Core.needToSendAlert(idEmployees, "48dedf33-5a46-4842-a112-01c15a3f46bb", dateTeste, "", "", "", "", "", idVacations, Localization.Resx.Approved, "AbsencesVacations/Vacations.aspx?idEmployee=" + idEmployees + "&year=" + dateTeste.Year.ToString(), "", TimeTrackLogic.PortalUrl, Localization.Resx.Vacations, "", -1);
                
                
                // Rebuilds the table from the database. If the tree selection is now empty,
                // loadGrid clears the rows and returns with a warning before rebinding.
                loadGrid();
            }

        }
        catch (Exception ex)
        {
            Log.Error("Error aprove vacations", ex);
        }
    }

    /// <summary>
    /// Deletes one request from a row button. Unlike approval, it checks no role, own-request or
    /// locked-day rule before deleting.
    /// </summary>
    protected void ButtonRecusar_Command(object sender, System.Web.UI.WebControls.CommandEventArgs e)
    {
        try
        {
            string idVacations = e.CommandArgument.ToString().Split(';')[0];
            DataRow[] dr = dtVacationsAdmin.Select("idVacations = '" + idVacations + "'");
            if (dr != null && dr.Length > 0)
            {
                string idEmployees = dr[0]["idEmployees"].ToString();

                // startDate is set only inside the audit try. If reading the name or date fails,
                // the current time is used for the recalculation and the alerts.
                DateTime startDate = DateTime.Now;
                try
                {
                    string name = dr[0]["name"].ToString();
                    startDate = Convert.ToDateTime(dr[0]["startDate"]);
                    string pageNameAuditoriaPT = string.Format(Shared.Rm_GetString("EliminatedHolidaysForTheOfficial0WithDate1", "PT"), name, startDate.ToString("yyyy-MM-dd"));
                    string pageNameAuditoriaEN = string.Format(Shared.Rm_GetString("EliminatedHolidaysForTheOfficial0WithDate1", "EN"), name, startDate.ToString("yyyy-MM-dd"));
                    string pageNameAuditoriaFR = string.Format(Shared.Rm_GetString("EliminatedHolidaysForTheOfficial0WithDate1", "FR"), name, startDate.ToString("yyyy-MM-dd"));
                    string pageNameAuditoriaES = string.Format(Shared.Rm_GetString("EliminatedHolidaysForTheOfficial0WithDate1", "ES"), name, startDate.ToString("yyyy-MM-dd"));
                    TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b858", pageNameAuditoriaPT, pageNameAuditoriaEN, pageNameAuditoriaFR, pageNameAuditoriaES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
                }
                catch (Exception ex)
                {
                    Log.Error("", ex);
                }

                // The record is deleted after the audit is written, so the audit reads the row
                // values before they go away.
                TimeTrackLogic.Logic.DbMethods.delEmployeeVacations(idEmployees, idVacations);

                if (TimeTrackLogic.Logic.Parameters.ParametersDto.AutomaticRecalcData)
                    TimeTrackLogic.Logic.Core.RecalcData(null, idEmployees, startDate, startDate, false);

                TimeTrackLogic.Logic.Core.CheckTrackingRequests(idVacations, "vacations", idEmployees, false, true, TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString());
                TimeTrackLogic.Logic.Core.needToSendAlert(idEmployees, "f2c5c798-6c3f-45f2-b943-00db280ca1a1", startDate, "", "", "", "", "", idVacations, Localization.Resx.Disapproved, "AbsencesVacations/Vacations.aspx?idEmployee=" + idEmployees + "&year=" + startDate.Year.ToString(), "", TimeTrackLogic.PortalUrl, Localization.Resx.Vacations, "", -1);
                TimeTrackLogic.Logic.Core.needToSendAlert(idEmployees, "48dedf33-5a46-4842-a112-01c15a3f46bb", startDate, "", "", "", "", "", idVacations, Localization.Resx.Disapproved, "AbsencesVacations/Vacations.aspx?idEmployee=" + idEmployees + "&year=" + startDate.Year.ToString(), "", TimeTrackLogic.PortalUrl, Localization.Resx.Vacations, "", -1);
                // Delete raises a third alert type in addition to the two used on approval, all
                // with the Disapproved text.
                TimeTrackLogic.Logic.Core.needToSendAlert(idEmployees, "08d8268f-7d1f-4cc5-9380-0238302a9f21", startDate, "", "", "", "", "", idVacations, Localization.Resx.Disapproved, "AbsencesVacations/Vacations.aspx?idEmployee=" + idEmployees + "&year=" + startDate.Year.ToString(), "", TimeTrackLogic.PortalUrl, Localization.Resx.Vacations, "", -1);
                loadGrid();
            }

        }
        catch (Exception ex)
        {
            Log.Error("Error refuse vacations", ex);
        }
    }



    /// <summary>
    /// Writes an audit entry that includes the text of the tree's dropdown, then builds the grid
    /// for the current selection.
    /// </summary>
    protected void ASPxButtonConsult_Click(object sender, EventArgs e)
    {
        string pageNameAuditoriaPT = string.Format(Shared.Rm_GetString("ConsultContacts", "PT"), Shared.Rm_GetString("ApproveVacation", "PT"), this.SelectionTree.DdNodes.Text);
        string pageNameAuditoriaEN = string.Format(Shared.Rm_GetString("ConsultContacts", "EN"), Shared.Rm_GetString("ApproveVacation", "EN"), this.SelectionTree.DdNodes.Text);
        string pageNameAuditoriaFR = string.Format(Shared.Rm_GetString("ConsultContacts", "FR"), Shared.Rm_GetString("ApproveVacation", "FR"), this.SelectionTree.DdNodes.Text);
        string pageNameAuditoriaES = string.Format(Shared.Rm_GetString("ConsultContacts", "ES"), Shared.Rm_GetString("ApproveVacation", "ES"), this.SelectionTree.DdNodes.Text);
        TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", pageNameAuditoriaPT, pageNameAuditoriaEN, pageNameAuditoriaFR, pageNameAuditoriaES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
        loadGrid();
    }

    /// <summary>
    /// Rebuilds the session table for every employee selected in the tree. It then adds the
    /// computed columns and, under level-based approval, works out which pending rows the current
    /// user may act on. Finally it binds the grid. Errors in the level step show an info alert but
    /// the grid is still bound. Other errors are only logged.
    /// </summary>
    private void loadGrid()
    {
        // Clears the rows in place, so the same table object and any columns added earlier are
        // reused. When the table is still null, the first non-empty employee result becomes the
        // session table.
        dtVacationsAdmin?.Rows.Clear();

        try
        {
            //get selected employee
            if(this.SelectionTree.TreeDeps.GetSelectedNodes().Count==0)
            {
                ShowAlertBox(Localization.Resx.YouMustSelectAtLeastOneEmployee, "Warning", string.Empty);
                return;
            }
            //get data
            foreach (var employeeReport in SelectionTree.GetSelectedNodesReport())
            {
                // Results are merged. The first non-empty table is kept, and rows from later
                // employees are copied into it with ImportRow. Employees with no rows add nothing.
                Guid idEmployee = employeeReport.IdEmployees;
                var dtVacationsAdmin1 = GetEmployeeVacationsToApprove(idEmployee.ToString());
                if (dtVacationsAdmin1 != null && dtVacationsAdmin1.Rows.Count > 0)
                {
                    if (dtVacationsAdmin == null)
                        dtVacationsAdmin = dtVacationsAdmin1;
                    else
                    {
                        foreach (DataRow dr in dtVacationsAdmin1.Rows)
                        {
                            dtVacationsAdmin.ImportRow(dr);
                        }
                    }
                    
                }
            }

            //guarantee the column alreadyApproved to know if the vacations day was already approved before
            if (!dtVacationsAdmin.Columns.Contains("alreadyApproved"))
            {
                // Added only when missing. Since the table lives in session, later loads reuse the
                // column. Default false means every row starts as actionable and not approved by a
                // lower level.
                DataColumn dynamicColumn = new DataColumn("alreadyApproved", typeof(Boolean));
                dynamicColumn.DefaultValue = false;
                dtVacationsAdmin.Columns.Add(dynamicColumn);

            }

            //guarantee the column alreadyApprovedByLower to know if the vacations day was already approved before, but is waiting for a upper approval
            if (!dtVacationsAdmin.Columns.Contains("alreadyApprovedByLower"))
            {
                DataColumn dynamicColumn = new DataColumn("alreadyApprovedByLower", typeof(Boolean));
                dynamicColumn.DefaultValue = false;
                dtVacationsAdmin.Columns.Add(dynamicColumn);

            }

            //guarantee the column nameApprovals to know if the vacations day already have approvals, to get the employeeName and if an employee make more than one approval to get only the first
            if (!dtVacationsAdmin.Columns.Contains("nameApprovals"))
            {
                // Holds short approver names joined with "; ", built in the loops below; it starts
                // empty.
                DataColumn dynamicColumn = new DataColumn("nameApprovals", typeof(String));
                dynamicColumn.DefaultValue = "";
                dtVacationsAdmin.Columns.Add(dynamicColumn);
            }
            // The level step runs only when approval by levels is enabled both globally and for
            // vacations, and the user's role is not OnlyIsDataBool. Otherwise alreadyApproved
            // stays false on every row.
            try
            {
                //calculate the levels of approval to know if an employee can show the approve and reject buttons
                if (TimeTrackLogic.Logic.Parameters.ParametersDto.ApprovalByLevels && TimeTrackLogic.Logic.Parameters.ParametersDto.ApprovalByLevelsVacations && !TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
                {
                    // Only pending rows get the level decision. Approved rows further down only
                    // get their approver names filled in.
                    DataRow[] drArray = dtVacationsAdmin.Select("approved = 'False' ");
                    if (drArray != null && drArray.Length > 0)
                    {
                        // The current user's descendants are fetched once per load. Each one
                        // carries a level, used below as the distance of that employee from the
                        // current user.
                        DataTable subordinates = TimeTrackLogic.Logic.DbMethods.GetEmployeeDescendants(TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString());
                        foreach (DataRow drw in drArray)
                        {
                            // Starts true. It becomes false only when the current user is found to
                            // be the approver the request is waiting for. Rows where it stays true
                            // are marked alreadyApproved, which hides their buttons and blocks
                            // approval.
                            bool candShowButtons = true;
                            
                            //get the level of approval of the current employee
                            DataTable employeeApproved = TimeTrackLogic.Logic.DbMethods.GetApprovalsById(drw["idVacations"].ToString());
                            // Without any approval record, the time counted for level raising
                            // starts at the vacation startDate. Otherwise the first approval's
                            // createdAt replaces it.
                            DateTime createdAt = Convert.ToDateTime(drw["startDate"]);
                            int levelOfApproval = 0;

                            if (employeeApproved != null && employeeApproved.Rows.Count > 0)
                            {
                                // Only the first approval row supplies the current level and its
                                // creation time.
                                levelOfApproval = Convert.ToInt32(employeeApproved.Rows[0]["levelOfApproval"]);
                                createdAt = Convert.ToDateTime(employeeApproved.Rows[0]["createdAt"]);

                                // A non-empty approver list in the first approval row marks the
                                // request as already approved by a lower level. Names are then
                                // collected from every approval row.
                                if (employeeApproved.Rows[0]["idEmployeesWhoApproved"].ToString() != "")
                                {
                                    drw["alreadyApprovedByLower"] = true;
                                    foreach (var row in employeeApproved.Rows)
                                    {
                                        foreach (var id in ((DataRow)row)["idEmployeesWhoApproved"].ToString().Split(';'))
                                        {
                                            var employeeDT = TimeTrackLogic.Logic.DbMethods.getEmployee(id, false);
                                            if (employeeDT != null && employeeDT.Rows.Count > 0)
                                            {
                                                // Names are shortened to first and last word, so
                                                // "Ana Maria Silva" becomes "Ana Silva". A one-word
                                                // name is kept whole, and entries are joined with ";
                                                // ".
                                                var temp = employeeDT.Rows[0]["name"].ToString();
                                                var temp2 = temp.Split(' ');
                                                if (temp2.Length > 1)
                                                    drw["nameApprovals"] = drw["nameApprovals"]?.ToString() + (drw["nameApprovals"].ToString() == "" ? temp2[0] + " " + temp2[temp2.Length - 1] : "; " + temp2[0] + " " + temp2[temp2.Length - 1]);
                                                else
                                                    drw["nameApprovals"] = drw["nameApprovals"]?.ToString() + (drw["nameApprovals"].ToString() == "" ? temp : "; " + temp);
                                            }
                                        }
                                    }
                                }

                            }

                            //get the level of approval of the current subordinate
                            int subLevelOfApproval = 0;
                            // subLevelOfApproval stays 0 when the request's employee is not among
                            // the current user's descendants.
                            if (subordinates != null)
                            {
                                foreach (DataRow drs in subordinates.Rows)
                                {
                                    if (drs["idEmployees"].ToString() == drw["idEmployees"].ToString())
                                    {
                                        subLevelOfApproval = Convert.ToInt32(drs["level"]);
                                        break;
                                    }
                                }
                            }

                            //See if the logged employee must see the approval buttons or not
                            if (subLevelOfApproval > levelOfApproval)
                            {
                                // The user acts when the request's employee is exactly one level
                                // deeper than the levels already approved. For example,
                                // levelOfApproval 1 and subLevelOfApproval 2 make candShowButtons
                                // false.
                                if (subLevelOfApproval == (levelOfApproval + 1))
                                {
                                    candShowButtons = false;
                                }
                                else if(TimeTrackLogic.Logic.Parameters.ParametersDto.ApprovalLevelUp)
                                {
                                    // With ApprovalLevelUp, each full period of
                                    // NumberDaysRaiseApprovalLevel days since createdAt raises the
                                    // approved level by one. Example: level 0, subordinate level
                                    // 3, period 5, created 12 days ago. At days 12 the level
                                    // becomes 1; at days 7 it becomes 2, which matches, so the
                                    // buttons show; at days 2 the loop would stop.
                                    for (int days = (int)(DateTime.Now - createdAt).TotalDays; days > TimeTrackLogic.Logic.Parameters.ParametersDto.NumberDaysRaiseApprovalLevel; days -= TimeTrackLogic.Logic.Parameters.ParametersDto.NumberDaysRaiseApprovalLevel)
                                    {
                                        levelOfApproval++;
                                        if (subLevelOfApproval == (levelOfApproval + 1))
                                        {
                                            candShowButtons = false;
                                            break;
                                        }
                                    }
                                }
                            }

                            // An admin with no level relation to the employee can still act, but
                            // only while the request has no approvals yet.
                            if (TimeTrackLogic.Logic.EmployeeDetails.Role.IsAdmin && candShowButtons && subLevelOfApproval == 0 && drw["nameApprovals"].ToString() == "")
                                candShowButtons = false;

                            if (candShowButtons)
                                drw["alreadyApproved"] = true;
                        }
                    }

                    //Get approvals that have been approved by the admin of by the person itself
                    drArray = dtVacationsAdmin.Select("approved = 'True' ");
                    // For approved rows only the approver names are collected, with the same
                    // shortening as above.
                    if (drArray != null && drArray.Length > 0)
                    {
                        foreach (DataRow drw in drArray)
                        {
                            DataTable employeeApproved = TimeTrackLogic.Logic.DbMethods.GetApprovalsById(drw["idVacations"].ToString());
                            if (employeeApproved != null && employeeApproved.Rows.Count > 0)
                            {
                                foreach (var row in employeeApproved.Rows)
                                {
                                    foreach (var id in ((DataRow)row)["idEmployeesWhoApproved"].ToString().Split(';'))
                                    {
                                        // Empty pieces from the split, such as from a trailing ';'
                                        // or an empty list, are skipped before the employee
                                        // lookup.
                                        if(!string.IsNullOrEmpty(id))
                                        {
                                            var employeeDT = TimeTrackLogic.Logic.DbMethods.getEmployee(id, false);
                                            if (employeeDT != null && employeeDT.Rows.Count > 0)
                                            {
                                                var temp = employeeDT.Rows[0]["name"].ToString();
                                                var temp2 = temp.Split(' ');
                                                if (temp2.Length > 1)
                                                    drw["nameApprovals"] = drw["nameApprovals"]?.ToString() + (drw["nameApprovals"].ToString() == "" ? temp2[0] + " " + temp2[temp2.Length - 1] : "; " + temp2[0] + " " + temp2[temp2.Length - 1]);
                                                else
                                                    drw["nameApprovals"] = drw["nameApprovals"]?.ToString() + (drw["nameApprovals"].ToString() == "" ? temp : "; " + temp);
                                            }
                                            
                                        }
                                        
                                    }
                                    
                                }
                            }
                        }
                    }
                }
            }
             catch(Exception ex)
            {
                // A failure in the level or name step leaves partially filled columns. The grid is
                // still bound below with whatever was computed.
                ShowAlertBox(Localization.Resx.DontExistDataForSelectedEmployeesAndInterval, "Info", string.Empty);
                Log.Error("", ex);
            }

            //Show the data
            ASPxGridView1.DataSource = dtVacationsAdmin;
            // The data source is set before KeyFieldName and DataBind, and the session table is
            // the same object Page_Load binds on later requests.
            this.ASPxGridView1.KeyFieldName = "idVacations";
            ASPxGridView1.DataBind();

            // Rows.Count reflects the merged result after clearing. Zero means none of the
            // selected employees had requests.
            if (dtVacationsAdmin.Rows.Count == 0)
                ShowAlertBox(Localization.Resx.NoDataForEmployeesSelected, "Info", string.Empty);
        }
        catch (Exception ex2)
        {
            // This also catches the case where no table was ever stored, since the column checks
            // need a non-null table. The error is only logged, and no alert is shown.
            Log.Error("GetTable erro:" + ex2);

        }
    }

    /// <summary>
    /// Approves every selected row with the same checks as ButtonAprovar_Command. Rows that fail a
    /// check are skipped with continue. A locked day shows a warning and goes on to the next row.
    /// Unlike the single approve, the audit is not in its own try, so any exception stops the loop,
    /// skips the remaining rows and skips the reload.
    /// </summary>
    protected void ASPxButtonApproveSelected_Click(object sender, EventArgs e)
    {
        try
        {
            // Returns the idVacations key of each selected row. Each value is then looked up in
            // the session table.
            List<object> values = ASPxGridView1.GetSelectedFieldValues("idVacations");

            if (values.Count == 0)
            {
                ShowAlertBox(Localization.Resx.YouMustSelectAtLeastOneEmployee, "Warning", string.Empty);
                return;
            }

            foreach (var value in values)
            {
                // A selected id missing from the session table is skipped without a message.
                DataRow[] dr = dtVacationsAdmin.Select(string.Format("idVacations = '{0}'", value.ToString()));
                if (dr.Length > 0)
                {
                    string idVacations = value.ToString();
                    string idEmployees = dr[0]["idEmployees"].ToString();

                    if (dr[0].Table.Columns.Contains("alreadyApproved") && Convert.ToBoolean(dr[0]["alreadyApproved"]))
                        continue;

                    if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
                        continue;

                    //nunca pode aprovar as proprias faltas
                    if (!TimeTrackLogic.Logic.EmployeeDetails.User.AutomaticApproval)
                    {
                        if (TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString() == idEmployees)
                        {
                            continue;
                        }
                    }

                    string name = dr[0]["name"].ToString();
                    DateTime dateTeste = Convert.ToDateTime(dr[0]["startDate"]);
                    if (TimeTrackLogic.Logic.DbMethods.CheckIfDayIsLocked(idEmployees, dateTeste)||(idEmployees==TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString() && TimeTrackLogic.Logic.DbMethods.CheckIfDayIsLockedToEmployees(idEmployees, dateTeste)))
                    {
                        ShowAlertBox(Localization.Resx.ValidatedDayItIsNotPossibleToMakeChanges, "Warning", string.Empty);
                        continue;
                    }

                    TimeTrackLogic.Logic.DbMethods.updateVacationsApprovedAdmin(idVacations, "", true);

                    // Here the recalculation runs before the audit, while the single approve
                    // writes the audit first.
                    if (TimeTrackLogic.Logic.Parameters.ParametersDto.AutomaticRecalcData)
                        TimeTrackLogic.Logic.Core.RecalcData(null, idEmployees, dateTeste, dateTeste, false);

                    string pageNameAuditoriaPT = string.Format(Shared.Rm_GetString("ApprovedHolidaysForEmployee0WithDate1", "PT"), name, dateTeste.ToString("yyyy-MM-dd"));
                    string pageNameAuditoriaEN = string.Format(Shared.Rm_GetString("ApprovedHolidaysForEmployee0WithDate1", "EN"), name, dateTeste.ToString("yyyy-MM-dd"));
                    string pageNameAuditoriaFR = string.Format(Shared.Rm_GetString("ApprovedHolidaysForEmployee0WithDate1", "FR"), name, dateTeste.ToString("yyyy-MM-dd"));
                    string pageNameAuditoriaES = string.Format(Shared.Rm_GetString("ApprovedHolidaysForEmployee0WithDate1", "ES"), name, dateTeste.ToString("yyyy-MM-dd"));
                    TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b857", pageNameAuditoriaPT, pageNameAuditoriaEN, pageNameAuditoriaFR, pageNameAuditoriaES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

                    
                    TimeTrackLogic.Logic.Core.CheckTrackingRequests(idVacations, "vacations", idEmployees, true, false, TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString());
                    TimeTrackLogic.Logic.Core.needToSendAlert(idEmployees, "f2c5c798-6c3f-45f2-b943-00db280ca1a1", dateTeste, "", "", "", "", "", idVacations, Localization.Resx.Approved, "AbsencesVacations/Vacations.aspx?idEmployee=" + idEmployees + "&year=" + dateTeste.Year.ToString(), "", TimeTrackLogic.PortalUrl, Localization.Resx.Vacations, "", -1);
                    TimeTrackLogic.Logic.Core.needToSendAlert(idEmployees, "48dedf33-5a46-4842-a112-01c15a3f46bb", dateTeste, "", "", "", "", "", idVacations, Localization.Resx.Approved, "AbsencesVacations/Vacations.aspx?idEmployee=" + idEmployees + "&year=" + dateTeste.Year.ToString(), "", TimeTrackLogic.PortalUrl, Localization.Resx.Vacations, "", -1);
                 
                }
                    

            }
            loadGrid();

        }
        catch (Exception ex)
        {
            Log.Error("", ex);
        }
    }

    /// <summary>
    /// Deletes every selected row. No role, own-request or lock check is made. Each row is audited,
    /// deleted, recalculated for its start day and given the three Disapproved alerts, and the grid
    /// is rebuilt after the loop.
    /// </summary>
    protected void ASPxButtonDeleteSelected_Click(object sender, EventArgs e)
    {
        try
        {
            List<object> values = ASPxGridView1.GetSelectedFieldValues("idVacations");

            if(values.Count==0)
            {
                ShowAlertBox(Localization.Resx.YouMustSelectAtLeastOneEmployee, "Warning", string.Empty);
                return;
            }

            foreach(var value in values)
            {
                DataRow[] dr = dtVacationsAdmin.Select(string.Format("idVacations = '{0}'", value.ToString()));
                if(dr.Length>0)
                {
                    string idVacations = value.ToString();
                    string idEmployees = dr[0]["idEmployees"].ToString();

                    string name = dr[0]["name"].ToString();
                    DateTime dateTeste = Convert.ToDateTime(dr[0]["startDate"]);
                    string pageNameAuditoriaPT = string.Format(Shared.Rm_GetString("EliminatedHolidaysForTheOfficial0WithDate1", "PT"), name, dateTeste.ToString("yyyy-MM-dd"));
                    string pageNameAuditoriaEN = string.Format(Shared.Rm_GetString("EliminatedHolidaysForTheOfficial0WithDate1", "EN"), name, dateTeste.ToString("yyyy-MM-dd"));
                    string pageNameAuditoriaFR = string.Format(Shared.Rm_GetString("EliminatedHolidaysForTheOfficial0WithDate1", "FR"), name, dateTeste.ToString("yyyy-MM-dd"));
                    string pageNameAuditoriaES = string.Format(Shared.Rm_GetString("EliminatedHolidaysForTheOfficial0WithDate1", "ES"), name, dateTeste.ToString("yyyy-MM-dd"));
                    TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b858", pageNameAuditoriaPT, pageNameAuditoriaEN, pageNameAuditoriaFR, pageNameAuditoriaES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

                    // The audit above must succeed first. If it throws, this row and all later
                    // ones are left undeleted and the grid is not reloaded.
                    TimeTrackLogic.Logic.DbMethods.delEmployeeVacations(idEmployees, idVacations);

                    if (TimeTrackLogic.Logic.Parameters.ParametersDto.AutomaticRecalcData)
                        TimeTrackLogic.Logic.Core.RecalcData(null, idEmployees, dateTeste, dateTeste, false);

                    TimeTrackLogic.Logic.Core.CheckTrackingRequests(idVacations, "vacations", idEmployees, false, true, TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString());
                    TimeTrackLogic.Logic.Core.needToSendAlert(idEmployees, "f2c5c798-6c3f-45f2-b943-00db280ca1a1", dateTeste, "", "", "", "", "", idVacations, Localization.Resx.Disapproved, "AbsencesVacations/Vacations.aspx?idEmployee=" + idEmployees + "&year=" + dateTeste.Year.ToString(), "", TimeTrackLogic.PortalUrl, Localization.Resx.Vacations, "", -1);
                    TimeTrackLogic.Logic.Core.needToSendAlert(idEmployees, "48dedf33-5a46-4842-a112-01c15a3f46bb", dateTeste, "", "", "", "", "", idVacations, Localization.Resx.Disapproved, "AbsencesVacations/Vacations.aspx?idEmployee=" + idEmployees + "&year=" + dateTeste.Year.ToString(), "", TimeTrackLogic.PortalUrl, Localization.Resx.Vacations, "", -1);
                    TimeTrackLogic.Logic.Core.needToSendAlert(idEmployees, "08d8268f-7d1f-4cc5-9380-0238302a9f21", dateTeste, "", "", "", "", "", idVacations, Localization.Resx.Disapproved, "AbsencesVacations/Vacations.aspx?idEmployee=" + idEmployees + "&year=" + dateTeste.Year.ToString(), "", TimeTrackLogic.PortalUrl, Localization.Resx.Vacations, "", -1);
                    
                }

            }
            loadGrid();
        }
        catch (Exception ex)
        {
            Log.Error("", ex);
        }
    }
}
