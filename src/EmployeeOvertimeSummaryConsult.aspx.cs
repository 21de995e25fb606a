/*
 * Code-behind for a page that lists overtime records for selected employees over a date range,
 * lets the user approve them and edit their notes in a grid, and saves the changes with audit
 * entries. ButtonRefreshData_Click fills the shared table workRes from the database and keeps a
 * copy in workResOriginal. Grid edits and the select/clear button change only workRes.
 * ASPxButtonSave_Click then compares each row with that copy to write audit text, runs the
 * approval checks and persists the row. So a refresh must come before edits and save, because the
 * copy is the baseline for the audit.
 */
using DataLayer;
using DevExpress.Web;
using System;
using System.Linq;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using time.track.logic;

using time.track.utils;
using Shared = time.track.logic.Shared;

public partial class Employees_EmployeeOvertimeSummaryConsult : BasePageExtended
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // If the user lacks access to this function, the method returns before any resources are
        // loaded or the grid is bound.
        if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalOvertimeSummaryConsult))
            return;

        loadLanguageResources();

        // On the first plain request an empty table is built. On every postback or callback,
        // workRes is bound to the grid again so that grid events such as row updating and row
        // rendering can find their rows. This relies on workRes still holding the rows loaded by
        // an earlier request.
        if (!IsCallback && !IsPostBack) {
            AddViewPageAudit("ConsultOvertimeSummary");
            LoadInitialData();
        }
        else
        {
            ASPxGridViewSequentialScales.DataSource = workRes;
            ASPxGridViewSequentialScales.DataBind();
        }
    }

    /// <summary>
    /// Sets the breadcrumb, the active menu and all visible labels and button captions from the
    /// localized resources. It runs on every request that passes the access check.
    /// </summary>
    private void loadLanguageResources()
    {

        // Breadcrums
        UpdateBreadcrumbText(time.track.logic.Resources.Localization.Resx.Time, time.track.logic.Resources.Localization.Resx.OvertimeSummary);
        SetActiveMenuItems("ParentTime", "Consult");
        ConfigureGridResources(ASPxGridViewSequentialScales);

        // Page Header 
        PageHeaderLabel.Text = time.track.logic.Resources.Localization.Resx.OvertimeSummary;

        // Filters
        ASPxLabel1.Text = time.track.logic.Resources.Localization.Resx.Employees + ":";
        ASPxButtonConsult.Text = time.track.logic.Resources.Localization.Resx.Consult;
        ASPxLabel3.Text = time.track.logic.Resources.Localization.Resx.StartDate + ":";
        ASPxLabel2.Text = time.track.logic.Resources.Localization.Resx.EndDate + ":";

        ASPxButtonSave.Text = time.track.logic.Resources.Localization.Resx.Save;
        ASPxButtonDeleteBreak.Text = time.track.logic.Resources.Localization.Resx.SelectClearAll;

    }

    /// <summary>
    /// Defines the schema that ButtonRefreshData_Click fills. The column order must match the
    /// positional values passed to Rows.Add in that method. It also seeds the date filters from the
    /// values kept in EmployeeDetails.
    /// </summary>
    private void LoadInitialData()
    {
        workRes = new DataTable();
        workRes.Columns.Add("idEmployee", typeof(string));
        workRes.Columns.Add("idWorkResume", typeof(string));
        workRes.Columns.Add("number", typeof(string));
        workRes.Columns.Add("name", typeof(string));
        workRes.Columns.Add("depName", typeof(string));
        workRes.Columns.Add("date", typeof(string));
        workRes.Columns.Add("mov1", typeof(string));
        workRes.Columns.Add("mov2", typeof(string));
        workRes.Columns.Add("extraHours", typeof(string));
        workRes.Columns.Add("extraHoursAproved", typeof(bool));
        workRes.Columns.Add("compensation", typeof(string));
        workRes.Columns.Add("fundament", typeof(string));
        workRes.Columns.Add("validationObs", typeof(string));
        workRes.Columns.Add("extraHoursOriginalValue", typeof(string));
        workRes.Columns.Add("extraHoursManualValue", typeof(string));
        workRes.Columns.Add("extraHoursToDisplay", typeof(string));
        workRes.Columns.Add("closed", typeof(bool));

        // Clone copies only the columns, so the baseline stays empty until data is loaded.
        workResOriginal = workRes.Clone();

        ASPxDateEdit1.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;

        ASPxDateEdit2.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;
        // Starting at true means the first click of the select/clear button marks every row as
        // approved.
        selectAll = true;
    }

    /// <summary>
    /// Sets extraHoursAproved on every row to selectAll, then flips the flag, so clicks alternate
    /// between select all and clear all. Closed rows are changed too, but Save skips them.
    /// </summary>
    protected void ButtonDelete_Click(object sender, EventArgs e)
    {
        try
        {
            for (int r = 0; r < workRes.Rows.Count; r++)
            {
                workRes.Rows[r]["extraHoursAproved"] = selectAll;
            }
            selectAll = !selectAll;


            // Rebinds so the checkbox column redraws with the new values. Nothing is written to
            // the database until Save.
            ASPxGridViewSequentialScales.DataSource = workRes;
            ASPxGridViewSequentialScales.DataBind();

        }
        catch (Exception ex)
        {
            time.track.utils.Shared.Log.Error("Error: " + ex.Message, ex);
        }
    }

    protected void Button1_Click(object sender, EventArgs e)
    {
        this.Page.Response.Redirect("ConsultSequentialScales.aspx");
    }

    protected void ButtonRefreshData_Click(object sender, EventArgs e)
    {
        // Stores the chosen dates so they are used as the filter defaults the next time
        // LoadInitialData runs.
        TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters = ASPxDateEdit1.Date;
        TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters = ASPxDateEdit2.Date;

        // Builds the same consult audit message in four languages. The placeholders receive the
        // page name, the text of the selected tree nodes, and the two dates as typed.
        string auditPT = string.Format(Shared.Rm_GetString("ConsultMoviments", "PT"),
                                      Shared.Rm_GetString("OvertimeSummary", "PT"),
                                      SelectionTree.DdNodes.Text,
                                      ASPxDateEdit1.Text,
                                      ASPxDateEdit2.Text);

        string auditEN = string.Format(Shared.Rm_GetString("ConsultMoviments", "EN"),
                                      Shared.Rm_GetString("OvertimeSummary", "EN"),
                                      SelectionTree.DdNodes.Text,
                                      ASPxDateEdit1.Text,
                                      ASPxDateEdit2.Text);

        string auditFR = string.Format(Shared.Rm_GetString("ConsultMoviments", "FR"),
                                      Shared.Rm_GetString("OvertimeSummary", "FR"),
                                      SelectionTree.DdNodes.Text,
                                      ASPxDateEdit1.Text,
                                      ASPxDateEdit2.Text);

        string auditES = string.Format(Shared.Rm_GetString("ConsultMoviments", "ES"),
                                      Shared.Rm_GetString("OvertimeSummary", "ES"),
                                      SelectionTree.DdNodes.Text,
                                      ASPxDateEdit1.Text,
                                      ASPxDateEdit2.Text);

        // Writes the consult audit before the query runs, so it is recorded even when no employee
        // is selected or the load fails.
        TimeTrackLogic.Logic.Core.addSystemAudit(
            "4a6e396f-1d89-4f5d-b315-097aa408b859",
            auditPT, auditEN, auditFR, auditES,
            TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(),
            "Portal"
        );

        try
        {
            // Clears the previous results first. The guard skips the clear when the table was
            // never created.
            workRes?.Rows.Clear();
            DataTable dt = new DataTable();
            dt.Columns.Add("idEmployees", typeof(string));
            dt.Columns.Add("number", typeof(int));
            dt.Columns.Add("name", typeof(string));
            dt.Columns.Add("department", typeof(string));
            var employeesList = SelectionTree.GetSelectedNodesReport();
            // Builds a quoted, comma-separated id list for the query filter. For example, two
            // employees with ids a and b give 'a', 'b'.
            var employeesFilter = string.Join(", ", employeesList.Select(x => string.Format("'{0}'", x.IdEmployees)));
            // Adicionar linhas ao DataTable a partir da lista de objetos
            foreach (var obj in employeesList)
            {
                dt.Rows.Add(
                    obj.IdEmployees.ToString(),
                    obj.Number,
                    obj.Name,
                    obj.DepartmentName
                );
            }

            // The table dt serves only to count the selected employees. With none selected, a
            // warning is shown and nothing is queried.
            if (dt.Rows.Count == 0)
            {
                this.ShowAlertBox(time.track.logic.Resources.Localization.Resx.YouMustSelectAtLeastOneEmployee, "Warning", "");
                return;
            }

            DataLayer.DataLayer db = TimeTrackLogic.Logic.DbMethods;
            // The end bound is the last second of the chosen end day. An end date D becomes D at
            // 23:59:59, so that day's records are included.
            DateTime beginDate = ASPxDateEdit1.Date.Date, endDate = ASPxDateEdit2.Date.Date.AddDays(1).AddSeconds(-1);

            // Only records with overtime are requested. All the other restricting options are
            // turned off.
            DataTable result = db.GetWorkResume(beginDate, endDate, filterEmployees: employeesFilter, onlyMissingClocks: false, onlyWithMovements: false, onlyWithExtraHours: true, onlyWithLate: false, onlyWithEarllyLeave: false, onlyWithAbsenteeism: false);

            foreach (DataRow row in result.Rows)
            {
                string idEmployee = row["idEmployee"].ToString();
                string idWorkResume = row["idWorkResume"].ToString();
                DateTime d = Convert.ToDateTime(row["date"]);
                int number = Convert.ToInt32(row["number"]);
                string employeeName = row["emplName"].ToString();
                string departamentName = row["depName"].ToString();

                TimeTrackLogic.Logic.Core.GetHolidayFromWorkResume(row, d, idEmployee);

                bool aproved = Convert.ToBoolean(row["extraHoursAproved"]);

                // The overtime columns hold whole minutes. They are later turned into TimeSpans
                // for display.
                int extraHoursInt = Convert.ToInt32(row["HoursExtra"]);

                string compensation = row["compensation"].ToString();
                string fundament = row["fundament"].ToString();
                string validationObs = row["validationObs"].ToString();

                int extraHoursOriginalValue = Convert.ToInt32(row["HoursExtraOriginal"]);
                int extraHoursManualValue = Convert.ToInt32(row["HoursExtraManual"]);
                string extraHoursToDisplay = row["extraHoursToDisplay"].ToString();

                // Adds values in the column order set in LoadInitialData. The two movement columns
                // are left empty. Each minute count is formatted as hours, so 150 becomes a
                // TimeSpan of 2 hours 30 minutes before formatting. A null closed value is treated
                // as false.
                workRes.Rows.Add(idEmployee, idWorkResume, number, employeeName, departamentName, Utils.DateTimeToStringToShowToUser(d), "", "", Utils.TimeSpanToHourFormat(TimeSpan.FromMinutes(extraHoursInt)), aproved, compensation, fundament, validationObs, Utils.TimeSpanToHourFormat(TimeSpan.FromMinutes(extraHoursOriginalValue)), Utils.TimeSpanToHourFormat(TimeSpan.FromMinutes(extraHoursManualValue)), extraHoursToDisplay, SharedUtils.GetBool(row["closed"], false));

            }

            // Unlike Clone, Copy keeps the data, so this snapshot is the per-row baseline Save
            // uses to find what changed.
            workResOriginal = workRes.Copy();

            ASPxGridViewSequentialScales.DataSource = workRes;
            ASPxGridViewSequentialScales.DataBind();

        }
        catch (Exception ex)
        {
            time.track.utils.Shared.Log.Error("Error: " + ex.Message, ex);
        }
    }

    /// <summary>
    /// Grid edits are applied only to the in-memory row. Cancelling the edit and the event keeps
    /// the grid from running its own update, and the change stays in workRes until Save.
    /// </summary>
    protected void ASPxGridViewSequentialScales_RowUpdating(object sender, DevExpress.Web.Data.ASPxDataUpdatingEventArgs e)
    {
        ASPxGridViewSequentialScales.CancelEdit();
        e.Cancel = true;
        // The key is idWorkResume. If no row matches, the edit is dropped silently.
        var rows = workRes.Select("idWorkResume = '" + e.Keys[0] + "'");

        if (rows == null || rows.Length == 0)
        {
            return;
        }

        DataRow row = rows[0];

        row["extraHoursAproved"] = Convert.ToBoolean(e.NewValues["extraHoursAproved"]);
        // Null inputs become empty strings. This keeps them equal to an empty original in Save's
        // comparisons, so no audit line is written for them.
        if (e.NewValues["compensation"] == null)
            row["compensation"] = "";
        else
            row["compensation"] = e.NewValues["compensation"].ToString();

        if (e.NewValues["fundament"] == null)
            row["fundament"] = "";
        else
            row["fundament"] = e.NewValues["fundament"].ToString();

        if (e.NewValues["validationObs"] == null)
            row["validationObs"] = "";
        else
            row["validationObs"] = e.NewValues["validationObs"].ToString();

        // The manual value is stored only if it parses as a TimeSpan, and it is stored as entered,
        // not as parsed. Text that does not parse leaves the previous value in place.
        if (e.NewValues["extraHoursManualValue"] != null && TimeSpan.TryParse(e.NewValues["extraHoursManualValue"].ToString(), out TimeSpan result))
            row["extraHoursManualValue"] = e.NewValues["extraHoursManualValue"];

    }

    /// <summary>
    /// For each data row, the templated checkbox named chk is synced with the row's
    /// extraHoursAproved value. A missing or null value shows as unchecked.
    /// </summary>
    protected void ASPxGridViewSequentialScales_HtmlRowPrepared(object sender, ASPxGridViewTableRowEventArgs e)
    {
        try
        {
            // Header, footer and other non-data rows are skipped, as are renders where the session
            // logic objects are not available.
            if (e.RowType != DevExpress.Web.GridViewRowType.Data || TimeTrackLogic == null || TimeTrackLogic.Logic == null || TimeTrackLogic.Logic.EmployeeDetails == null)
                return;

            var grid = sender as ASPxGridView;

            ASPxCheckBox chk = (ASPxCheckBox)grid.FindRowCellTemplateControl(e.VisibleIndex, null, "chk");


            if (SharedUtils.GetBool(grid.GetRowValues(e.VisibleIndex, "extraHoursAproved"), false))
                chk.Checked = true;
            else
                chk.Checked = false;

            chk.Visible = true;

        }
        catch (Exception ex)
        {
            // Failures here, such as a row without the chk template, are logged at debug level
            // only, and rendering continues.
            time.track.utils.Shared.Log.Debug("error in ASPxGridView1_HtmlRowCreated:  " + ex.Message, ex);
        }
    }
    
    /// <summary>
    /// Saves every row of workRes in one pass. Rows marked closed are skipped with a warning. For
    /// the others, changes against workResOriginal are audited, approval rules run when approval is
    /// newly granted, and the approval flag, comments and manual overtime are written.
    /// </summary>
    protected void ASPxButtonSave_Click(object sender, EventArgs e)
    {
        try
        {
            if (workRes.Rows.Count == 0 || workRes == null)
            {
                this.ShowAlertBox(time.track.logic.Resources.Localization.Resx.ThereIsNoDataToSave, "Error","");
                return;
            }

            bool someRowsNotApproved = false;

            // Each closed row shows its own warning and is skipped, so several closed rows give
            // several warnings.
            for (int r = 0; r < workRes.Rows.Count; r++)
            {
                // Verificar se a row está readonly
                if (SharedUtils.GetBool(workRes.Rows[r]["closed"], false))
                {
                    this.ShowAlertBox(time.track.logic.Resources.Localization.Resx.ValidatedDayItIsNotPossibleToMakeChanges, "Warning","");
                    continue;
                }


                string idWorkResume = workRes.Rows[r]["idWorkResume"].ToString();
                string idEmployee = workRes.Rows[r]["idEmployee"].ToString();

                // A value that cannot be converted to a boolean counts as not approved.
                bool extraHours = false;
                try
                {
                    extraHours = Convert.ToBoolean(workRes.Rows[r]["extraHoursAproved"]);
                }
                catch (Exception ex)
                {
                    extraHours = false;
                }

                string validationObs = workRes.Rows[r]["validationObs"].ToString();
                string compensation = workRes.Rows[r]["compensation"].ToString();
                string fundament = workRes.Rows[r]["fundament"].ToString();

                // Rows with no baseline match skip the audit and approval checks but are still
                // saved below.
                var rowOriginals = workResOriginal.Select("idWorkResume = '" + idWorkResume + "'");

                if (rowOriginals.Length > 0)
                {
                    string auditOldValuesPT = "";
                    string auditOldValuesEN = "";
                    string auditOldValuesFR = "";
                    string auditOldValuesES = "";

                    bool aprovedOriginal = false;
                    try
                    {
                        aprovedOriginal = Convert.ToBoolean(rowOriginals[0]["extraHoursAproved"]);
                    }
                    catch (Exception ex)
                    {
                        aprovedOriginal = false;
                    }
                    string validationObsOrignal = rowOriginals[0]["validationObs"].ToString();
                    string compensationOriginal = rowOriginals[0]["compensation"].ToString();
                    string fundamentOriginal = rowOriginals[0]["fundament"].ToString();

                    // Each changed field adds its own old/new fragment to all four language
                    // strings under the same condition, so the four strings are always either all
                    // empty or all filled.
                    if (aprovedOriginal != extraHours)
                    {
                        var aprovedStr = aprovedOriginal ? Shared.Rm_GetString("Approved", "PT") : Shared.Rm_GetString("NotApproved", "PT");
                        var aprovedStrEN = aprovedOriginal ? Shared.Rm_GetString("Approved", "EN") : Shared.Rm_GetString("NotApproved", "EN");
                        var aprovedStrFR = aprovedOriginal ? Shared.Rm_GetString("Approved", "FR") : Shared.Rm_GetString("NotApproved", "FR");
                        var aprovedStrES = aprovedOriginal ? Shared.Rm_GetString("Approved", "ES") : Shared.Rm_GetString("NotApproved", "ES");

                        var apStr = extraHours ? Shared.Rm_GetString("Approved", "PT") : Shared.Rm_GetString("NotApproved", "PT");
                        var apStrEN = extraHours ? Shared.Rm_GetString("Approved", "EN") : Shared.Rm_GetString("NotApproved", "EN");
                        var apStrFR = extraHours ? Shared.Rm_GetString("Approved", "FR") : Shared.Rm_GetString("NotApproved", "FR");
                        var apStrES = extraHours ? Shared.Rm_GetString("Approved", "ES") : Shared.Rm_GetString("NotApproved", "ES");

                        auditOldValuesPT += string.Format(Shared.Rm_GetString("ApprovalOldValueNewValue", "PT"), aprovedStr, apStr);
                        auditOldValuesEN += string.Format(Shared.Rm_GetString("ApprovalOldValueNewValue", "EN"), aprovedStrEN, apStrEN);
                        auditOldValuesFR += string.Format(Shared.Rm_GetString("ApprovalOldValueNewValue", "FR"), aprovedStrFR, apStrFR);
                        auditOldValuesES += string.Format(Shared.Rm_GetString("ApprovalOldValueNewValue", "ES"), aprovedStrES, apStrES);
                    }

                    if (compensationOriginal != compensation)
                    {
                        auditOldValuesPT += string.Format(Shared.Rm_GetString("CompensantionOldValueNewValue", "PT"), compensationOriginal, compensation);
                        auditOldValuesEN += string.Format(Shared.Rm_GetString("CompensantionOldValueNewValue", "EN"), compensationOriginal, compensation);
                        auditOldValuesFR += string.Format(Shared.Rm_GetString("CompensantionOldValueNewValue", "FR"), compensationOriginal, compensation);
                        auditOldValuesES += string.Format(Shared.Rm_GetString("CompensantionOldValueNewValue", "ES"), compensationOriginal, compensation);
                    }
                    if (fundamentOriginal != fundament)
                    {
                        auditOldValuesPT += string.Format(Shared.Rm_GetString("FundamentOldValueNewValue", "PT"), fundamentOriginal, fundament);
                        auditOldValuesEN += string.Format(Shared.Rm_GetString("FundamentOldValueNewValue", "EN"), fundamentOriginal, fundament);
                        auditOldValuesFR += string.Format(Shared.Rm_GetString("FundamentOldValueNewValue", "FR"), fundamentOriginal, fundament);
                        auditOldValuesES += string.Format(Shared.Rm_GetString("FundamentOldValueNewValue", "ES"), fundamentOriginal, fundament);
                    }
                    if (validationObsOrignal != validationObs)
                    {
                        auditOldValuesPT += string.Format(Shared.Rm_GetString("NotesOldValueNewValue", "PT"), validationObsOrignal, validationObs);
                        auditOldValuesEN += string.Format(Shared.Rm_GetString("NotesOldValueNewValue", "EN"), validationObsOrignal, validationObs);
                        auditOldValuesFR += string.Format(Shared.Rm_GetString("NotesOldValueNewValue", "FR"), validationObsOrignal, validationObs);
                        auditOldValuesES += string.Format(Shared.Rm_GetString("NotesOldValueNewValue", "ES"), validationObsOrignal, validationObs);
                    }

                    // Only the Portuguese text is tested, because the four strings change
                    // together. The date column holds display text, and it is converted back to
                    // yyyy-MM-dd for the audit message.
                    if (auditOldValuesPT != "")
                    {
                        string auditPT = string.Format(Shared.Rm_GetString("TheEmployeeOvertimeRecordHasBeenChanged", "PT"), workRes.Rows[r]["number"].ToString() + " - " + workRes.Rows[r]["name"].ToString(), Convert.ToDateTime(workRes.Rows[r]["date"]).ToString("yyyy-MM-dd"), auditOldValuesPT);
                        string auditEN = string.Format(Shared.Rm_GetString("TheEmployeeOvertimeRecordHasBeenChanged", "EN"), workRes.Rows[r]["number"].ToString() + " - " + workRes.Rows[r]["name"].ToString(), Convert.ToDateTime(workRes.Rows[r]["date"]).ToString("yyyy-MM-dd"), auditOldValuesEN);
                        string auditFR = string.Format(Shared.Rm_GetString("TheEmployeeOvertimeRecordHasBeenChanged", "FR"), workRes.Rows[r]["number"].ToString() + " - " + workRes.Rows[r]["name"].ToString(), Convert.ToDateTime(workRes.Rows[r]["date"]).ToString("yyyy-MM-dd"), auditOldValuesFR);
                        string auditES = string.Format(Shared.Rm_GetString("TheEmployeeOvertimeRecordHasBeenChanged", "ES"), workRes.Rows[r]["number"].ToString() + " - " + workRes.Rows[r]["name"].ToString(), Convert.ToDateTime(workRes.Rows[r]["date"]).ToString("yyyy-MM-dd"), auditOldValuesES);

                        TimeTrackLogic.Logic.Core.addSystemAudit(
                            "4a6e396f-1d89-4f5d-b315-097aa408b859",
                            auditPT, auditEN, auditFR, auditES,
                            TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(),
                            "Portal"
                        );
                    }

                    // Only a change from not approved to approved, by a user without admin
                    // approval, goes through the approval workflow. CheckApprovedOrNot may turn
                    // extraHours back to false before the approval record is written.
                    if (!aprovedOriginal && extraHours && !TimeTrackLogic.Logic.EmployeeDetails.User.AdminApprovalBool)
                    {
                        extraHours = TimeTrackLogic.Logic.Core.CheckApprovedOrNot("extraHours", idWorkResume, TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString(), idEmployee, automaticApproval: TimeTrackLogic.Logic.EmployeeDetails.User.AutomaticApproval, insert: false, isToApprove: true);

                        int result = TimeTrackLogic.Logic.Core.AddOrUpdateApprovals("extraHours", idWorkResume, TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString(), idEmployee, extraHours, true);
                        // A result of -2, or a result of 1 with approval refused, marks the save
                        // as having records that still need another approval.
                        if (result == -2 || (result == 1 && extraHours == false))
                        {
                            someRowsNotApproved = true;
                        }

                    }
                }

                // Tracking requests are checked only for rows that end up approved, after any
                // downgrade above.
                if (extraHours)
                {
                    TimeTrackLogic.Logic.Core.CheckTrackingRequests(idWorkResume, "extraHours", idEmployee, extraHours, false, "");
                }

                // The approval flag and comments are saved for every non-closed row, whether or
                // not they changed.
                TimeTrackLogic.Logic.DbMethods.changeWorkResumeExtraHoursApprovedAndComents(idWorkResume, extraHours, validationObs, compensation, fundament);

                // An empty or "00:00" manual value turns the manual override off. The date part
                // 1800-01-01 only carries a time of day.
                if (workRes.Rows[r]["extraHoursManualValue"].ToString() == "" || workRes.Rows[r]["extraHoursManualValue"].ToString() == "00:00")
                {
                    TimeTrackLogic.Logic.DbMethods.changeWorkResumeExtraHoursManual(idWorkResume, false, new DateTime(1800, 1, 1, 0, 0, 0));
                }
                else
                {
                    // For example, "02:30" splits into 02 and 30, giving 1800-01-01 02:30:00. A
                    // value without a colon uses zero minutes.
                    string[] hours = workRes.Rows[r]["extraHoursManualValue"].ToString().Split(':');
                    TimeTrackLogic.Logic.DbMethods.changeWorkResumeExtraHoursManual(idWorkResume, true, new DateTime(1800, 1, 1, Convert.ToInt32(hours[0]), Convert.ToInt32(hours.Length > 1 ? hours[1] : "0"), 0));
                }
            }

            // The pending-approval warning and the success message can both appear, because
            // success is shown even when some rows were skipped or not approved.
            if (someRowsNotApproved)
            {
                this.ShowAlertBox(time.track.logic.Resources.Localization.Resx.ThereAreRecordsThatHaveNotBeenApprovedBecauseTheyRequireAnotherApproval, "Warning", "");
            }

            this.ShowAlertBox(time.track.logic.Resources.Localization.Resx.DataSavedSuccessfully, "Success", "");
        }
        catch (Exception ex)
        {
            // An exception stops the loop, so rows saved before the failing row stay saved and
            // later rows are not processed.
            time.track.utils.Shared.Log.Error("Error: " + ex.Message, ex);
            this.ShowAlertBox(time.track.logic.Resources.Localization.Resx.ErrorSavingData, "Error", "");
        }
    }
}
