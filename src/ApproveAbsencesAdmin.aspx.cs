/*
 * Lets a user with the approve-absences function list pending absences for employees picked in a
 * selection tree, then approve or delete them one at a time or in bulk. A consult runs GetTable,
 * which gathers each employee's pending absences into one DataTable kept in session state. When
 * approval by levels is on, it also flags each row by how it relates to the current user's level.
 * Page_Load rebinds the grid from that session table on every request, HtmlRowPrepared shows or
 * hides each row's icons and buttons from the flags, and every approve or delete path writes an
 * audit entry, updates the database, recalculates, sends alerts and then rebuilds the table.
 */
using DevExpress.Web;

using log4net;

using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Web.UI;
using System.Web.UI.WebControls;

using time.track.logic;
using time.track.logic.Resources.Localization;

using static time.track.logic.Shared;
using static time.track.logic.Utils;

/// <summary>
/// Code-behind for the page. Page_Load and the event handlers below all read and write the single
/// session table held by dtAllAbsencesToApprove.
/// </summary>
public class ApproveAbsencesAdmin : BasePageExtended {
    /// <summary>
    /// Session-backed result table that is shared between requests of the same session. It is null
    /// until the first consult that finds rows, and Session.Add replaces any table already stored
    /// under this key.
    /// </summary>
    public DataTable dtAllAbsencesToApprove { get { return (DataTable)Session["dtAllAbsencesToApprove"]; } set { Session.Add("dtAllAbsencesToApprove", value); } }

    /// <summary>
    /// Confirmation texts, filled by loadLanguageResources on every request before the page
    /// renders.
    /// </summary>
    protected string questionApprove = "";
    protected string questionDelete = "";
    /// <summary>
    /// Localized texts for a delete warning and its confirm and cancel labels, also set on every
    /// request.
    /// </summary>
    public string delete, yes, no;

    protected UpdatePanel UpdatePanel1;
    protected ASPxImage PageHeaderImage;
    protected ASPxLabel PageHeaderLabel;
    protected ASPxButton ASPxButton2;
    protected ASPxLabel ASPxLabelDepartamento;
    protected SelectionTree SelectionTree;
    protected ASPxGridView ASPxGridView1;
    protected GenericExport btnExport;
    protected ASPxButton ASPxButtonApproveSelected;
    protected ASPxButton ASPxButtonDeleteSelected;

    /// <summary>
    /// Runs on every request, including postbacks and callbacks. It stops at once when access to
    /// the approve-absences function is denied.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e) {
        if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalApproveAbsences)) return;

        loadLanguageResources();

        // The page-view audit entry is written in four languages, and only on the first plain GET,
        // not on postbacks or callbacks.
        if (!IsCallback && !IsPostBack) {
            string viewPagePT = string.Format(Rm_GetString("ViewPage", "PT"), Rm_GetString("ApproveAbsences", "PT"));
            string viewPageEN = string.Format(Rm_GetString("ViewPage", "EN"), Rm_GetString("ApproveAbsences", "EN"));
            string viewPageFR = string.Format(Rm_GetString("ViewPage", "FR"), Rm_GetString("ApproveAbsences", "FR"));
            string viewPageES = string.Format(Rm_GetString("ViewPage", "ES"), Rm_GetString("ApproveAbsences", "ES"));
            TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", viewPagePT, viewPageEN, viewPageFR, viewPageES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
        }

        // Binding from the session table on every request gives the row commands and the selection
        // handlers the same grid rows, keyed by idAbsences, that were shown before the postback.
        // Before any consult the source is null.
        ASPxGridView1.KeyFieldName = "idAbsences";
        ASPxGridView1.DataSource = dtAllAbsencesToApprove;
        ASPxGridView1.DataBind();
    }

    /// <summary>
    /// Sets breadcrumb, menu, grid, label and button texts, and the confirmation strings, from the
    /// current culture's resources.
    /// </summary>
    void loadLanguageResources() {
        UpdateBreadcrumbText(Resx.AbsencesVacations, Resx.ApproveAbsencesAdministrator);
        SetActiveMenuItems("ParentAbsencesVacations", "ApproveAbsencesAdministrator");

        ConfigureGridResources(ASPxGridView1);

        PageHeaderLabel.Text = Resx.ApproveAbsencesAdministrator;
        ASPxLabelDepartamento.Text = Resx.Employees + ":";
        ASPxButton2.Text = Resx.Consult;

        ASPxButtonApproveSelected.Text = Resx.ApproveSelected;
        ASPxButtonDeleteSelected.Text = Resx.DeleteSelected;

        questionApprove = Resx.WantApproveSelectedRecords;
        questionDelete = Resx.WantDeleteSelectedRecords;
        delete = Resx.YouWillFailTheRequestForMissingIntendsToContinue;
        yes = Resx.Confirm;
        no = Resx.Cancel;
    }

    /// <summary>
    /// Rebuilds the session table from the employees selected in the tree. It then adds the flag
    /// columns, and when approval by levels is enabled it marks each row's approval state and the
    /// names of its approvers before rebinding the grid. Any exception outside the inner approvals
    /// block is only logged.
    /// </summary>
    void GetTable() {
        // Reuses the existing table object: emptying it stops results from a previous consult
        // mixing with this one, and the added columns survive for the next run.
        dtAllAbsencesToApprove?.Rows.Clear();
        try {
            // With no employee selected, the user is warned and the old rows stay cleared.
            if (SelectionTree.TreeDeps.GetSelectedNodes().Count == 0) {
                ShowAlertBox(Resx.YouMustSelectAtLeastOneEmployee, "Warning");
                return;
            }
            DataTable dtAbsencesTemp;
            // Each selected employee is queried separately, and the results are merged into one
            // table.
            foreach (var employee in SelectionTree.GetSelectedNodesReport()) {
                var idEmployee = employee.IdEmployees;
                dtAbsencesTemp = GetEmployeeAbsencesToApprove(idEmployee.ToString());
                if (dtAbsencesTemp != null && dtAbsencesTemp.Rows.Count != 0) {
                    // On the first consult with results, the first non-empty employee table
                    // becomes the session table. Every later table, and every later consult,
                    // copies rows into it with ImportRow.
                    if (dtAllAbsencesToApprove == null) {
                        dtAllAbsencesToApprove = dtAbsencesTemp;
                    }
                    else {
                        foreach (DataRow row in dtAbsencesTemp.Rows)
                            dtAllAbsencesToApprove.ImportRow(row);
                    }
                }
            }

            // If nothing was found, the method returns before the flag columns are added and
            // before the grid is rebound.
            if (dtAllAbsencesToApprove == null || dtAllAbsencesToApprove.Rows.Count == 0) {
                ShowAlertBox(Resx.DontExistDataForSelectedEmployeesAndInterval, "Info");
                return;
            }

            // Adds the three computed columns only once. Rows already in the table take each
            // column's default, false or an empty string.
            if (!dtAllAbsencesToApprove.Columns.Contains("alreadyApproved")) {
                DataColumn column = new DataColumn("alreadyApproved", typeof(bool)) { DefaultValue = false };
                dtAllAbsencesToApprove.Columns.Add(column);
            }

            if (!dtAllAbsencesToApprove.Columns.Contains("alreadyApprovedByLower")) {
                DataColumn column = new DataColumn("alreadyApprovedByLower", typeof(bool)) { DefaultValue = false };
                dtAllAbsencesToApprove.Columns.Add(column);
            }

            if (!dtAllAbsencesToApprove.Columns.Contains("nameApprovals")) {
                DataColumn column = new DataColumn("nameApprovals", typeof(string)) { DefaultValue = "" };
                dtAllAbsencesToApprove.Columns.Add(column);
            }

            #region Approvals
            try {
                // Level-based marking needs both approval-by-levels parameters to be on and the
                // user not to have a data-only role. Otherwise every row keeps alreadyApproved
                // false, so it stays actionable.
                if (
                        TimeTrackLogic.Logic.Parameters.ParametersDto.ApprovalByLevels &&
                        TimeTrackLogic.Logic.Parameters.ParametersDto.ApprovalByLevelsAbsences &&
                        !TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool
                    ) {

                    // Only rows still unapproved go through the level comparison. Approved rows
                    // are handled further down and only get their approver names filled.
                    var unapprovedRow = dtAllAbsencesToApprove.Select("approved = 'False' ");
                    if (unapprovedRow != null && unapprovedRow.Length != 0) {

                        // Loads the employees below the current user, each with a level column.
                        // That level is the user's approval level for that employee.
                        var dtDepartEmpl = TimeTrackLogic.Logic.DbMethods.GetEmployeeDescendants(TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString());

                        foreach (var item in unapprovedRow) {
                            var addButton = true;

                            // Verify if someone already approved
                            var dtAlreadyApproved = TimeTrackLogic.Logic.DbMethods.GetApprovalsById(item["idAbsences"].ToString());
                            // The date used for level escalation is the absence start by default,
                            // and the first approval's creation time once an approval exists.
                            DateTime date = Convert.ToDateTime(item["startDate"]);

                            // Stays 0 when no approval row exists. Otherwise it takes the
                            // levelOfApproval of the first approval row.
                            int levelTypeApproval = 0;
                            if (dtAlreadyApproved != null && dtAlreadyApproved.Rows.Count > 0) {
                                levelTypeApproval = Convert.ToInt32(dtAlreadyApproved.Rows[0]["levelOfApproval"]);
                                date = Convert.ToDateTime(dtAlreadyApproved.Rows[0]["createdAt"]);
                                // A non-empty approver list on the first approval row means a
                                // lower level has already approved. That flag makes
                                // HtmlRowPrepared show the already-approved image.
                                if (dtAlreadyApproved.Rows[0]["idEmployeesWhoApproved"].ToString() != "") {
                                    item["alreadyApprovedByLower"] = true;

                                    // Every approval row may hold several approver ids separated
                                    // by semicolons. Each id is looked up, and its name is
                                    // appended to nameApprovals.
                                    foreach (var approvals in dtAlreadyApproved.Rows) {
                                        foreach (var approvalsWho in ((DataRow)approvals)["idEmployeesWhoApproved"].ToString().Split(';')) {
                                            DataTable dtName = TimeTrackLogic.Logic.DbMethods.getEmployee(approvalsWho, false);
                                            if (dtName != null && dtName.Rows.Count > 0) {
                                                var nameApprovals = dtName.Rows[0]["name"].ToString();
                                                // Names are shortened to the first and last word: "A
                                                // B C" becomes "A C", while a one-word name is kept
                                                // whole. Entries are joined with "; ", so two
                                                // approvers give "A C; D E".
                                                var nameSplitted = nameApprovals.Split(' ');
                                                if (nameSplitted.Length > 1) {
                                                    item["nameApprovals"] += item["nameApprovals"].ToString() == "" ? nameSplitted[0] + " " + nameSplitted[nameSplitted.Length - 1] : "; " + nameSplitted[0] + " " + nameSplitted[nameSplitted.Length - 1];
                                                }
                                                else {
                                                    item["nameApprovals"] += item["nameApprovals"].ToString() == "" ? nameApprovals : "; " + nameApprovals;
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            // Verify my level of approval
                            int levelTypeApprovalAdmin = 0;
                            // Stays 0 when the row's employee is not among the user's descendants.
                            if (dtDepartEmpl != null)
                                foreach (DataRow row in dtDepartEmpl.Rows) {
                                    if (row["idEmployees"].ToString() == item["idEmployees"].ToString()) {
                                        levelTypeApprovalAdmin = Convert.ToInt32(row["level"]);
                                        break;
                                    }
                                }

                            // The user may act only when their level is exactly one above the
                            // current approval level. Reaching that clears addButton, and a row
                            // whose addButton stays true is later marked alreadyApproved and
                            // cannot be approved here.
                            if (levelTypeApprovalAdmin > levelTypeApproval) {
                                if (levelTypeApprovalAdmin == levelTypeApproval + 1) {
                                    addButton = false;
                                }
                                else if (TimeTrackLogic.Logic.Parameters.ParametersDto.ApprovalLevelUp) {
                                    // With level-up enabled, the approval level rises by one for
                                    // each full NumberDaysRaiseApprovalLevel period beyond the
                                    // first. For example, with a period of 5, 12 days elapsed,
                                    // approval level 0 and user level 3: i=12 gives level 1, i=7
                                    // gives level 2, and now 3 == 2+1, so the row becomes
                                    // actionable. At i=2 the loop would stop anyway.
                                    for (int i = (int)(DateTime.Now - date).TotalDays; i > TimeTrackLogic.Logic.Parameters.ParametersDto.NumberDaysRaiseApprovalLevel; i -= TimeTrackLogic.Logic.Parameters.ParametersDto.NumberDaysRaiseApprovalLevel) {
                                        levelTypeApproval += 1;
                                        if (levelTypeApprovalAdmin == levelTypeApproval + 1) {
                                            addButton = false;
                                            break;
                                        }
                                    }
                                }
                            }

                            // An admin role keeps the row actionable when the employee is outside
                            // the user's hierarchy (level 0) and nobody has approved it yet.
                            if (TimeTrackLogic.Logic.EmployeeDetails.Role.IsAdmin && addButton && levelTypeApprovalAdmin == 0 && item["nameApprovals"].ToString() == "") {
                                addButton = false;
                            }

                            // alreadyApproved here means the row waits on another level. The grid
                            // then shows only the status image, and bulk approval skips the row.
                            if (addButton) {
                                item["alreadyApproved"] = true;
                            }
                        }
                    }

                    // Check if some case don't have already approved
                    var approvedRow = dtAllAbsencesToApprove.Select("approved = 'True' ");
                    // Approved rows only collect approver names, with the same shortening and "; "
                    // joining as above. Empty ids from the split are skipped here.
                    if (approvedRow != null && approvedRow.Length != 0) {
                        foreach (var item in approvedRow) {

                            var dtAlreadyApproved = TimeTrackLogic.Logic.DbMethods.GetApprovalsById(item["idAbsences"].ToString());
                            if (dtAlreadyApproved != null && dtAlreadyApproved.Rows.Count > 0) {
                                foreach (var approvals in dtAlreadyApproved.Rows) {
                                    foreach (var approvalsWho in ((DataRow)approvals)["idEmployeesWhoApproved"].ToString().Split(';')) {
                                        if (!string.IsNullOrEmpty(approvalsWho)) {
                                            DataTable dtName = TimeTrackLogic.Logic.DbMethods.getEmployee(approvalsWho, false);
                                            if (dtName != null && dtName.Rows.Count > 0) {
                                                var nameApprovals = dtName.Rows[0]["name"].ToString();
                                                var nameSplitted = nameApprovals.Split(' ');
                                                if (nameSplitted.Length > 1) {
                                                    item["nameApprovals"] += item["nameApprovals"].ToString() == "" ? nameSplitted[0] + " " + nameSplitted[nameSplitted.Length - 1] : "; " + nameSplitted[0] + " " + nameSplitted[nameSplitted.Length - 1];
                                                }
                                                else {
                                                    item["nameApprovals"] += item["nameApprovals"].ToString() == "" ? nameApprovals : "; " + nameApprovals;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e2) {
                // Any failure while marking levels is logged and shows an info alert. The table is
                // still bound with whatever flags were set before the failure.
                ShowAlertBox(Resx.DontExistDataForSelectedEmployeesAndInterval, "Info");
                Log.Error("", e2);
            }
            #endregion


            // Rebinding after the flags are set lets HtmlRowPrepared read alreadyApproved,
            // alreadyApprovedByLower and approved for each row.
            ASPxGridView1.DataSource = dtAllAbsencesToApprove;
            ASPxGridView1.KeyFieldName = "idAbsences";
            ASPxGridView1.DataBind();

            if (dtAllAbsencesToApprove.Rows.Count == 0)
                ShowAlertBox(Resx.NoDataForEmployeesSelected, "Info");
        }
        catch (Exception ex) { Log.Error("GetTable erro:" + ex); }
    }

    /// <summary>
    /// Fetches one employee's absences pending admin approval. The employee id is passed as a
    /// string.
    /// </summary>
    DataTable GetEmployeeAbsencesToApprove(string idEmployee) => TimeTrackLogic.Logic.DbMethods.GetAbsencesToApproveAdmin(idEmployee);

    /// <summary>
    /// Sets each data row's status image and action buttons from the row's flags and the current
    /// user's role. Exceptions are passed to the logic's exception logger.
    /// </summary>
    protected void ASPxGridView1_HtmlRowPrepared(object sender, ASPxGridViewTableRowEventArgs e) {
        try {
            var temp = sender as ASPxGridView;
            // Both action buttons live in the cell template of the alterarEstado column, and the
            // status images are looked up in the row's templates.
            ImageButton buttonApprove = (ImageButton)ASPxGridView1.FindRowCellTemplateControl(e.VisibleIndex, (GridViewDataColumn)ASPxGridView1.Columns["alterarEstado"], "ButtonAprovar");
            ImageButton buttonRefuse = (ImageButton)ASPxGridView1.FindRowCellTemplateControl(e.VisibleIndex, (GridViewDataColumn)ASPxGridView1.Columns["alterarEstado"], "ButtonRecusar");
            Image imageNotApproved = (Image)temp.FindRowCellTemplateControl(e.VisibleIndex, null, "ImageNotApproved");
            Image imageApproved = (Image)temp.FindRowCellTemplateControl(e.VisibleIndex, null, "ImageApproved");
            Image imageAlreadyApproved = (Image)temp.FindRowCellTemplateControl(e.VisibleIndex, null, "ImageAlreadyApproved");

            // Header, footer and other non-data rows, or a missing session logic object, leave the
            // templates untouched.
            if (e.RowType != GridViewRowType.Data || TimeTrackLogic == null || TimeTrackLogic.Logic == null || TimeTrackLogic.Logic.EmployeeDetails == null)
                return;

            // A row waiting on another level shows only the already-approved image and no buttons
            // at all. The return skips every later rule.
            if (Convert.ToBoolean(e.GetValue("alreadyApproved"))) {
                imageAlreadyApproved.Visible = true;
                imageNotApproved.Visible = false;
                imageApproved.Visible = false;
                buttonApprove.Visible = false;
                buttonRefuse.Visible = false;
                return;
            }

            // Exactly one of the three images stays visible. Approved wins over approved-by-lower,
            // and not-approved is shown when neither flag is set.
            bool appByLower = Convert.ToBoolean(e.GetValue("alreadyApprovedByLower"));
            bool approved = Convert.ToBoolean(e.GetValue("approved"));

            if (approved) {
                imageNotApproved.Visible = false;
                imageAlreadyApproved.Visible = false;
            }
            else if (appByLower) {
                imageApproved.Visible = false;
                imageNotApproved.Visible = false;
            }
            else {
                imageApproved.Visible = false;
                imageAlreadyApproved.Visible = false;
            }

            // When a template does not contain the buttons, only the images are adjusted.
            if (buttonApprove == null || buttonRefuse == null)
                return;

            // Adds a browser confirm dialog. Returning false from it cancels the postback.
            buttonApprove.Attributes.Add("onclick", "return confirm('" + Resx.YouWillApproveTheApplicationForMissingIntendsToContinue + "');");

            // Approved rows hide both approve and refuse, and the rules below can only hide more.
            if (approved) {
                buttonApprove.Visible = false;
                buttonRefuse.Visible = false;
            }

            string idEmpl = e.GetValue("idEmployee").ToString();

            // A data-only role never sees the approve button. Without automatic approval, a user
            // also cannot approve their own absence, though refuse stays visible.
            if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
                buttonApprove.Visible = false;
            else if (!TimeTrackLogic.Logic.EmployeeDetails.User.AutomaticApproval) {
                if (TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString() == idEmpl)
                    buttonApprove.Visible = false;
            }
        }
        catch (Exception ex) {
            TimeTrackLogic.Logic.LogExceptions("", ex, MethodBase.GetCurrentMethod().Name);
        }
    }

    /// <summary>
    /// Approves the single absence whose id is the first semicolon-separated part of the command
    /// argument. It uses the row in the session table to get the employee, reason and date.
    /// </summary>
    protected void ButtonAprovar_Command(object sender, CommandEventArgs e) {
        try {
            var id = e.CommandArgument.ToString().Split(';')[0];
            // A row missing from the session table makes the command do nothing.
            var rowsAbsences = dtAllAbsencesToApprove.Select("idAbsences = '" + id + "'");
            if (rowsAbsences != null && rowsAbsences.Length != 0) {
                var idEmployee = rowsAbsences[0]["idEmployee"].ToString();
                var idReason = rowsAbsences[0]["idReasons"].ToString();
                DateTime date = DateTime.Now;
                #region Auditoria
                // The lock check sits inside this try. A failure in it or in the audit is only
                // logged, so the approval still runs, with date left at the current time if
                // startDate could not be converted.
                try {
                    var nameEmployee = rowsAbsences[0]["nameEmployee"].ToString();
                    date = Convert.ToDateTime(rowsAbsences[0]["startDate"]);
                    // The action is blocked when the day is locked for the employee, or when the
                    // row is the user's own and the day is locked to employees.
                    if (TimeTrackLogic.Logic.DbMethods.CheckIfDayIsLocked(idEmployee, date) ||
                        idEmployee == TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString() && TimeTrackLogic.Logic.DbMethods.CheckIfDayIsLockedToEmployees(idEmployee, date)) {
                        ShowAlertBox(Resx.ValidatedDayItIsNotPossibleToMakeChanges, "Warning");
                        return;
                    }

                    // The audit text is built in four languages from the employee name, the date
                    // as yyyy-MM-dd and the reason name.
                    string approvedAPT = string.Format(Rm_GetString("ApprovedAbsenceForEmployee0WithDate1OfType2", "PT"), nameEmployee, date.ToString("yyyy-MM-dd"), rowsAbsences[0]["nameReason"]);
                    string approvedAEN = string.Format(Rm_GetString("ApprovedAbsenceForEmployee0WithDate1OfType2", "EN"), nameEmployee, date.ToString("yyyy-MM-dd"), rowsAbsences[0]["nameReason"]);
                    string approvedAFR = string.Format(Rm_GetString("ApprovedAbsenceForEmployee0WithDate1OfType2", "FR"), nameEmployee, date.ToString("yyyy-MM-dd"), rowsAbsences[0]["nameReason"]);
                    string approvedAES = string.Format(Rm_GetString("ApprovedAbsenceForEmployee0WithDate1OfType2", "ES"), nameEmployee, date.ToString("yyyy-MM-dd"), rowsAbsences[0]["nameReason"]);
                    TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b857", approvedAPT, approvedAEN, approvedAFR, approvedAES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
                }
                catch (Exception ex) {
                    Log.Error("", ex);
                }
                #endregion

                //  Aproved = 1
                TimeTrackLogic.Logic.DbMethods.updateAbsencesApprovedAdmin(id, true, "", idReason);
                // Recalculation covers only the absence's start date.
                if (TimeTrackLogic.Logic.Parameters.ParametersDto.AutomaticRecalcData)
                    TimeTrackLogic.Logic.Core.RecalcData(null, idEmployee, date, date);
                // Passes true for the approved flag and false for the deleted flag; the refuse
                // paths pass them the other way round.
                TimeTrackLogic.Logic.Core.CheckTrackingRequests(id, "absences", idEmployee, true, false, TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString());

                // Two alerts with different identifiers carry the same Approved text and a link to
                // the employee's absence page for that date.
                TimeTrackLogic.Logic.Core.needToSendAlert(idEmployee, "f2c5c798-6c3f-45f2-b943-00db280ca1a1", date, "", "", "", "", "", id, Resx.Approved,
                    $"AbsencesVacations/FormConsultAbsences.aspx?idEmployee={idEmployee}&date={date:yyyy-MM-dd}", "", TimeTrackLogic.PortalUrl, Resx.Absence, rowsAbsences[0]["nameReason"].ToString());

                TimeTrackLogic.Logic.Core.needToSendAlert(idEmployee, "b73c72d0-0f94-44cd-8a1c-74c43cf1f3fc", date, "", "", "", "", "", id, Resx.Approved,
                    $"AbsencesVacations/FormConsultAbsences.aspx?idEmployee={idEmployee}&date={date:yyyy-MM-dd}", "", TimeTrackLogic.PortalUrl, Resx.Absence, rowsAbsences[0]["nameReason"].ToString());

                // Rebuilds the table and grid from the database, so the approved row's new state
                // shows on the next render.
                loadGrid();
            }
        }
        catch (Exception ex) {
            Log.Error("Error aprove absence", ex);
        }
    }

    /// <summary>
    /// Mirrors ButtonAprovar_Command, but it deletes the absence instead of approving it, and its
    /// audit entries and alerts say Disapproved.
    /// </summary>
    protected void ButtonRecusar_Command(object sender, CommandEventArgs e) {
        try {
            var id = e.CommandArgument.ToString().Split(';')[0];
            // The lookup uses the idAbsences value taken from the command argument.
            var rowsAbsences = dtAllAbsencesToApprove.Select("idAbsences = '" + id + "'");
            if (rowsAbsences != null && rowsAbsences.Length != 0) {
                var idEmployee = rowsAbsences[0]["idEmployee"].ToString();
                DateTime date = DateTime.Now;
                #region Auditoria
                try {
                    var nameEmployee = rowsAbsences[0]["nameEmployee"].ToString();
                    date = Convert.ToDateTime(rowsAbsences[0]["startDate"]);
                    // The same lock rule as approval applies. When locked, the user is warned and
                    // nothing is deleted.
                    if (TimeTrackLogic.Logic.DbMethods.CheckIfDayIsLocked(idEmployee, date) ||
                        idEmployee == TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString() && TimeTrackLogic.Logic.DbMethods.CheckIfDayIsLockedToEmployees(idEmployee, date)) {
                        ShowAlertBox(Resx.ValidatedDayItIsNotPossibleToMakeChanges, "Warning");
                        return;
                    }

                    string deletedAPT = string.Format(Rm_GetString("DeletedAbsenceForEmployee0WithDate1OfType2", "PT"), nameEmployee, date.ToString("yyyy-MM-dd"), rowsAbsences[0]["nameReason"]);
                    string deletedAEN = string.Format(Rm_GetString("DeletedAbsenceForEmployee0WithDate1OfType2", "EN"), nameEmployee, date.ToString("yyyy-MM-dd"), rowsAbsences[0]["nameReason"]);
                    string deletedAFR = string.Format(Rm_GetString("DeletedAbsenceForEmployee0WithDate1OfType2", "FR"), nameEmployee, date.ToString("yyyy-MM-dd"), rowsAbsences[0]["nameReason"]);
                    string deletedAES = string.Format(Rm_GetString("DeletedAbsenceForEmployee0WithDate1OfType2", "ES"), nameEmployee, date.ToString("yyyy-MM-dd"), rowsAbsences[0]["nameReason"]);
                    TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b858", deletedAPT, deletedAEN, deletedAFR, deletedAES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
                }
                catch (Exception ex) {
                    Log.Error("", ex);
                }
                #endregion

                // Deletes the absence row for this employee and absence id.
                TimeTrackLogic.Logic.DbMethods.delEmployeeAbsences(idEmployee, id);
                if (TimeTrackLogic.Logic.Parameters.ParametersDto.AutomaticRecalcData)
                    TimeTrackLogic.Logic.Core.RecalcData(null, idEmployee, date, date);
                // Flags are reversed from approval: not approved, deleted.
                TimeTrackLogic.Logic.Core.CheckTrackingRequests(id, "absences", idEmployee, false, true, TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString());

                TimeTrackLogic.Logic.Core.needToSendAlert(idEmployee, "f2c5c798-6c3f-45f2-b943-00db280ca1a1", date, "", "", "", "", "", id,
                    Resx.Disapproved, $"AbsencesVacations/FormConsultAbsences.aspx?idEmployee={idEmployee}&date={date:yyyy-MM-dd}", "", TimeTrackLogic.PortalUrl, Resx.Absence,
                    rowsAbsences[0]["nameReason"].ToString());

                TimeTrackLogic.Logic.Core.needToSendAlert(idEmployee, "b73c72d0-0f94-44cd-8a1c-74c43cf1f3fc", date, "", "", "", "", "", id,
                    Resx.Disapproved, $"AbsencesVacations/FormConsultAbsences.aspx?idEmployee={idEmployee}&date={date:yyyy-MM-dd}", "", TimeTrackLogic.PortalUrl, Resx.Absence,
                    rowsAbsences[0]["nameReason"].ToString());

                // Reloads so the deleted absence disappears from the grid.
                loadGrid();
            }
        }
        catch (Exception ex) {
            Log.Error("Error refuse absence", ex);
        }

    }

    /// <summary>
    /// Writes an audit entry using the tree dropdown's text, then runs the consult.
    /// </summary>
    protected void ASPxButtonConsult_Click(object sender, EventArgs e) {
        // Each language's entry combines the page name and the current dropdown text.
        string ConsultOkPT = string.Format(Rm_GetString("ConsultContacts", "PT"), Rm_GetString("ApproveAbsences", "PT"), SelectionTree.DdNodes.Text);
        string ConsultOkEN = string.Format(Rm_GetString("ConsultContacts", "EN"), Rm_GetString("ApproveAbsences", "EN"), SelectionTree.DdNodes.Text);
        string ConsultOkFR = string.Format(Rm_GetString("ConsultContacts", "FR"), Rm_GetString("ApproveAbsences", "FR"), SelectionTree.DdNodes.Text);
        string ConsultOkES = string.Format(Rm_GetString("ConsultContacts", "ES"), Rm_GetString("ApproveAbsences", "ES"), SelectionTree.DdNodes.Text);

        // Uses the same audit identifier as the page-view entry in Page_Load.
        TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", ConsultOkPT, ConsultOkEN, ConsultOkFR, ConsultOkES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

        loadGrid();
    }

    /// <summary>
    /// Every reload path, both after actions and on consult, goes through GetTable.
    /// </summary>
    void loadGrid() => GetTable();
    /// <summary>
    /// Approves every selected grid row that passes the checks, then reloads once at the end. An
    /// exception stops the remaining rows and skips the reload; it is only logged.
    /// </summary>
    protected void ASPxButtonApproveSelected_Click(object sender, EventArgs e) {
        try {
            // The values come from the grid's key field, so they are absence ids, not employee
            // ids.
            List<object> idEmplList = ASPxGridView1.GetSelectedFieldValues("idAbsences");
            if (idEmplList.Count == 0) {
                ShowAlertBox(Resx.YouMustSelectAtLeastOneEmployee, "Warning");
                return;
            }

            // Ids with no matching session row are skipped without a message.
            foreach (var item in idEmplList) {
                var rowsAbsences = dtAllAbsencesToApprove.Select(string.Format("idAbsences = '{0}'", item.ToString()));
                if (rowsAbsences.Length != 0) {
                    var id = item.ToString();
                    var idEmployee = rowsAbsences[0]["idEmployees"].ToString();

                    // This mirrors the row rules: data-only roles cannot approve, and rows waiting
                    // on another approval level are skipped.
                    if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool || Convert.ToBoolean(rowsAbsences[0]["alreadyApproved"]))
                        continue;

                    // Matches the grid rule: without automatic approval, a user's own absences are
                    // skipped.
                    if (!TimeTrackLogic.Logic.EmployeeDetails.User.AutomaticApproval) {
                        if (TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString() == idEmployee)
                            continue;
                    }
                    var idReason = rowsAbsences[0]["idReasons"].ToString();
                    var nameEmployee = rowsAbsences[0]["nameEmployee"].ToString();
                    DateTime date = Convert.ToDateTime(rowsAbsences[0]["startDate"]);

                    // A locked day shows a warning and skips only this row; the rest of the
                    // selection still runs.
                    if (TimeTrackLogic.Logic.DbMethods.CheckIfDayIsLocked(idEmployee, date) ||
                        idEmployee == TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString() && TimeTrackLogic.Logic.DbMethods.CheckIfDayIsLockedToEmployees(idEmployee, date)) {
                        ShowAlertBox(Resx.ValidatedDayItIsNotPossibleToMakeChanges, "Warning");
                        continue;
                    }

                    // Unlike the single approve, the audit here is outside any inner try, so a
                    // failure in it ends the whole batch.
                    string approvedAPT = string.Format(Rm_GetString("ApprovedAbsenceForEmployee0WithDate1OfType2", "PT"), nameEmployee, date.ToString("yyyy-MM-dd"), rowsAbsences[0]["nameReason"].ToString());
                    string approvedAEN = string.Format(Rm_GetString("ApprovedAbsenceForEmployee0WithDate1OfType2", "EN"), nameEmployee, date.ToString("yyyy-MM-dd"), rowsAbsences[0]["nameReason"].ToString());
                    string approvedAFR = string.Format(Rm_GetString("ApprovedAbsenceForEmployee0WithDate1OfType2", "FR"), nameEmployee, date.ToString("yyyy-MM-dd"), rowsAbsences[0]["nameReason"].ToString());
                    string approvedAES = string.Format(Rm_GetString("ApprovedAbsenceForEmployee0WithDate1OfType2", "ES"), nameEmployee, date.ToString("yyyy-MM-dd"), rowsAbsences[0]["nameReason"].ToString());
                    TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b857", approvedAPT, approvedAEN, approvedAFR, approvedAES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

                    //  Aproved = 1
                    TimeTrackLogic.Logic.DbMethods.updateAbsencesApprovedAdmin(id, true, "", idReason);
                    // Recalculation and tracking follow the same order and flags as the single
                    // approve.
                    if (TimeTrackLogic.Logic.Parameters.ParametersDto.AutomaticRecalcData)
                        TimeTrackLogic.Logic.Core.RecalcData(null, idEmployee, date, date);
                    TimeTrackLogic.Logic.Core.CheckTrackingRequests(id, "absences", idEmployee, true, false, TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString());

                    // The same two approval alerts are sent for each approved row.
                    TimeTrackLogic.Logic.Core.needToSendAlert(idEmployee, "f2c5c798-6c3f-45f2-b943-00db280ca1a1", date, "", "", "", "", "", id, Resx.Approved,
                        $"AbsencesVacations/FormConsultAbsences.aspx?idEmployee={idEmployee}&date={date:yyyy-MM-dd}", "", TimeTrackLogic.PortalUrl, Resx.Absence,
                        rowsAbsences[0]["nameReason"].ToString());

                    TimeTrackLogic.Logic.Core.needToSendAlert(idEmployee, "b73c72d0-0f94-44cd-8a1c-74c43cf1f3fc", date, "", "", "", "", "", id, Resx.Approved,
                        $"AbsencesVacations/FormConsultAbsences.aspx?idEmployee={idEmployee}&date={date:yyyy-MM-dd}", "", TimeTrackLogic.PortalUrl, Resx.Absence,
                        rowsAbsences[0]["nameReason"].ToString());
                }
            }

            // Reloads after the loop, showing every approval made in this batch.
            loadGrid();
        }
        catch (Exception ex) {
            // The exception is logged with no alert to the user.
            Log.Error("", ex);
        }
    }

    /// <summary>
    /// Deletes every selected row whose day is not locked. Unlike bulk approve, it has no role,
    /// alreadyApproved or own-absence checks.
    /// </summary>
    protected void ASPxButtonDeleteSelected_Click(object sender, EventArgs e) {
        try {
            // Selected key values are absence ids, and an empty selection only shows a warning.
            List<object> idEmplList = ASPxGridView1.GetSelectedFieldValues("idAbsences");
            if (idEmplList.Count == 0) {
                ShowAlertBox(Resx.YouMustSelectAtLeastOneEmployee, "Warning");
                return;
            }

            // Each id is resolved against the session table; ids with no row are skipped.
            foreach (var item in idEmplList) {
                var rowsAbsences = dtAllAbsencesToApprove.Select(string.Format("idAbsences = '{0}'", item.ToString()));
                if (rowsAbsences.Length != 0) {
                    var id = item.ToString();
                    var idEmployee = rowsAbsences[0]["idEmployees"].ToString();
                    var idReason = rowsAbsences[0]["idReasons"].ToString();
                    var nameEmployee = rowsAbsences[0]["nameEmployee"].ToString();
                    DateTime date = Convert.ToDateTime(rowsAbsences[0]["startDate"]);

                    // A locked day skips the row with a warning and moves on.
                    if (TimeTrackLogic.Logic.DbMethods.CheckIfDayIsLocked(idEmployee, date) ||
                        idEmployee == TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString() && TimeTrackLogic.Logic.DbMethods.CheckIfDayIsLockedToEmployees(idEmployee, date)) {
                        ShowAlertBox(Resx.ValidatedDayItIsNotPossibleToMakeChanges, "Warning");
                        continue;
                    }

                    string deletedAPT = string.Format(Rm_GetString("DeletedAbsenceForEmployee0WithDate1OfType2", "PT"), nameEmployee, date.ToString("yyyy-MM-dd"), rowsAbsences[0]["nameReason"].ToString());
                    string deletedAEN = string.Format(Rm_GetString("DeletedAbsenceForEmployee0WithDate1OfType2", "EN"), nameEmployee, date.ToString("yyyy-MM-dd"), rowsAbsences[0]["nameReason"].ToString());
                    string deletedAFR = string.Format(Rm_GetString("DeletedAbsenceForEmployee0WithDate1OfType2", "FR"), nameEmployee, date.ToString("yyyy-MM-dd"), rowsAbsences[0]["nameReason"].ToString());
                    string deletedAES = string.Format(Rm_GetString("DeletedAbsenceForEmployee0WithDate1OfType2", "ES"), nameEmployee, date.ToString("yyyy-MM-dd"), rowsAbsences[0]["nameReason"].ToString());
                    TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b858", deletedAPT, deletedAEN, deletedAFR, deletedAES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

                    // The same delete, recalculation, tracking and alert sequence as the single
                    // refuse command runs for each row.
                    TimeTrackLogic.Logic.DbMethods.delEmployeeAbsences(idEmployee, id);
                    if (TimeTrackLogic.Logic.Parameters.ParametersDto.AutomaticRecalcData)
                        TimeTrackLogic.Logic.Core.RecalcData(null, idEmployee, date, date);
                    TimeTrackLogic.Logic.Core.CheckTrackingRequests(id, "absences", idEmployee, false, true, TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString());

                    TimeTrackLogic.Logic.Core.needToSendAlert(idEmployee, "f2c5c798-6c3f-45f2-b943-00db280ca1a1", date, "", "", "", "", "", id,
                        Resx.Disapproved, $"AbsencesVacations/FormConsultAbsences.aspx?idEmployee={idEmployee}&date={date:yyyy-MM-dd}", "", TimeTrackLogic.PortalUrl, Resx.Absence,
                        rowsAbsences[0]["nameReason"].ToString());

                    TimeTrackLogic.Logic.Core.needToSendAlert(idEmployee, "b73c72d0-0f94-44cd-8a1c-74c43cf1f3fc", date, "", "", "", "", "", id,
                        Resx.Disapproved, $"AbsencesVacations/FormConsultAbsences.aspx?idEmployee={idEmployee}&date={date:yyyy-MM-dd}", "", TimeTrackLogic.PortalUrl, Resx.Absence,
                        rowsAbsences[0]["nameReason"].ToString());
                }
            }

            // The grid is rebuilt once after all deletions.
            loadGrid();
        }
        catch (Exception ex) {
            // Any exception ends the batch and skips the reload; it is only logged.
            Log.Error("", ex);
        }
    }
}
