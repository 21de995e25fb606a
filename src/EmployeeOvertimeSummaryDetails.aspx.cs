/*
 * Shows overtime records for the employees picked in a selection tree over a date range. Users
 * approve records and edit compensation, fundament and notes in a grid, and each change is saved
 * with an audit entry in four languages. The working table workRes2, its as-loaded copy
 * workRes2Original and the toggle flag selectAll2 are kept in session state, so every postback or
 * callback rebinds the grid from the session table. The refresh handler fills workRes2 from the
 * database and takes the snapshot. Row edits and the select/clear-all handler change only the
 * session table. The save handler compares each row with the snapshot to write audits and
 * approvals, then persists the row, so a refresh has to run before edits or saves have data to act
 * on.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using time.track.utils;
using time.track.logic;
using System.Web.Configuration;
using System.Web.UI;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using TimeLogic;
using System.Web.UI.WebControls;
using System.Net.Http;
using Shared = time.track.logic.Shared;

public partial class Employees_EmployeeOvertimeSummaryDetails : BasePageExtended
{
    /// <summary>
    /// Runs on every request. After the access check it sets the localized texts, then builds an
    /// empty table on the first GET or rebinds the session table on postbacks and callbacks so the
    /// grid has rows to work with.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Stops the whole page lifecycle here when the user lacks this function's permission; no
        // texts, audit or data are set up.
        if (!ValidateUserAccess(time.track.logic.Oids.idFunctionstimetrackPortalOvertimeSummaryDetails))
            return;
        // Called before the IsPostBack branch, so captions are set again on every postback and
        // callback as well as on the first load.
        loadLanguageResources();
        if (!IsCallback && !IsPostBack)
        {
            // Written only on the initial GET, so refreshes and grid callbacks do not log a page
            // view again.
            AddViewPageAudit("DetailsOvertimeSummary");

            LoadInitialData();
        }
        else
        {
            // Binding the session table here lets grid events such as RowUpdating and
            // HtmlRowPrepared find their rows on callbacks.
            ASPxGridViewSequentialScales.DataSource = workRes2;
            ASPxGridViewSequentialScales.DataBind();
        }
        
        
    }

    /// <summary>
    /// Sets the breadcrumb, the active menu entries, the grid's resource texts and the localized
    /// captions of labels and buttons from Resx.
    /// </summary>
    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resx.Time, Resx.OvertimeSummary);
        SetActiveMenuItems("ParentTime", "Details");

        ConfigureGridResources(ASPxGridViewSequentialScales);

        PageHeaderLabel.Text =Resx.OvertimeSummary;
        ASPxLabel1.Text = Resx.Employees + ":";
        ASPxButtonConsult.Text = Resx.Consult;
        ASPxLabel3.Text = Resx.StartDate + ":";
        ASPxLabel2.Text = Resx.EndDate + ":";
        ASPxButtonDeleteBreak.Text = Resx.SelectClearAll;
        ASPxButtonSave.Text = Resx.Save;
    }

    /// <summary>
    /// Creates the empty session table that the grid is bound to and restores the filter dates kept
    /// on EmployeeDetails.
    /// </summary>
    void LoadInitialData()
    {
        workRes2 = new DataTable();

        // The column order here must match the positional values passed to workRes2.Rows.Add in
        // ButtonRefreshData_Click: employee id, resume id, overtime id, number, name, department,
        // start, end, formatted hours, approved, compensation, fundament, notes, closed.
        workRes2.Columns.Add("idEmployee", typeof(string));
        workRes2.Columns.Add("idWorkResume", typeof(string));
        workRes2.Columns.Add("idWorkResumeExtraHours", typeof(string));
        workRes2.Columns.Add("number", typeof(string));
        workRes2.Columns.Add("name", typeof(string));
        workRes2.Columns.Add("depName", typeof(string));
        workRes2.Columns.Add("extraStart", typeof(DateTime));
        workRes2.Columns.Add("extraEnd", typeof(DateTime));
        // extraHours holds text built from a minute count, and the save handler splits it on ':'
        // to rebuild a time of day.
        workRes2.Columns.Add("extraHours", typeof(string));
        workRes2.Columns.Add("extraHoursApproved", typeof(bool));
        workRes2.Columns.Add("compensation", typeof(string));
        workRes2.Columns.Add("fundament", typeof(string));
        workRes2.Columns.Add("validationObs", typeof(string));
        workRes2.Columns.Add("closed", typeof(Boolean));
        // Filter dates live on EmployeeDetails rather than in the controls' own state, so the
        // range chosen at the last refresh is shown again when the page is opened anew.
        ASPxDateEdit1.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
        ASPxDateEdit2.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;


        // Starting as true makes the first select/clear-all click approve every row.
        selectAll2 = true;


    }
    /// <summary>
    /// Select/clear-all toggle: sets extraHoursApproved on every row of the session table to
    /// selectAll2, then flips the flag. Starting from true, one click approves all rows and the
    /// next clears them all. Only the session table changes; nothing reaches the database until
    /// Save.
    /// </summary>
    protected void ButtonDelete_Click(object sender, EventArgs e)
    {
        try
        {
            for (int i = 0; i < workRes2.Rows.Count; i++)
            {
                workRes2.Rows[i]["extraHoursApproved"] =  selectAll2;
                string idWorkResumeExtraHours = workRes2.Rows[i]["idWorkResumeExtraHours"].ToString();
                // Same hours parsing as in the save handler, for example "02:30" gives the time
                // 02:30:00 on 1800-01-01.
                string[] hourFtimeParts = workRes2.Rows[i]["extraHours"].ToString().Split(':');
                DateTime tFTime = new DateTime(1800, 1, 1, Convert.ToInt32(hourFtimeParts[0]),
                    Convert.ToInt32(hourFtimeParts[1]),
                    Convert.ToInt32(hourFtimeParts[1]), 0);
                if (hourFtimeParts.Length > 1)
                    tFTime = new DateTime(1800, 1, 1, Convert.ToInt32(hourFtimeParts[0]),
                    Convert.ToInt32(hourFtimeParts[1]),0);
                
                 
                
                

            }
        

            // Flipped after the loop so the next click does the opposite.
            selectAll2 = !selectAll2;
            ASPxGridViewSequentialScales.DataSource = workRes2;
            ASPxGridViewSequentialScales.DataBind();
        }
        catch (Exception ex)
        {
            time.track.utils.Shared.Log.Error("Error: " + ex.Message, ex);
        }

    }
    /// <summary>
    /// Redirects to ConsultSequentialScales.aspx.
    /// </summary>
    protected void Button1_Click(object sender, EventArgs e)
    {
        this.Page.Response.Redirect("ConsultSequentialScales.aspx");
    }
    /// <summary>
    /// Loads overtime for the selected employees between the two filter dates into the session
    /// table, snapshots it for auditing and binds the grid. It stores the dates on EmployeeDetails
    /// and writes a query audit in PT, EN, FR and ES before any data is read.
    /// </summary>
    protected void ButtonRefreshData_Click(object sender, EventArgs e)
    {
        TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters = ASPxDateEdit1.Date;
        TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters = ASPxDateEdit2.Date;
        string consultaReg = string.Format(Shared.Rm_GetString("ConsultMoviments", "PT"), Shared.Rm_GetString("OvertimeSummary", "PT"), SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
        string consultaRegEN = string.Format(Shared.Rm_GetString("ConsultMoviments", "EN"), Shared.Rm_GetString("OvertimeSummary", "EN"), SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
        string consultaRegFR = string.Format(Shared.Rm_GetString("ConsultMoviments", "FR"), Shared.Rm_GetString("OvertimeSummary", "FR"), SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
        string consultaRegES = string.Format(Shared.Rm_GetString("ConsultMoviments", "ES"), Shared.Rm_GetString("OvertimeSummary", "ES"), SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
        // Records the query under the same audit id that the save handler uses for changes, with
        // the current user's id and the source "Portal".
        TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", consultaReg, consultaRegEN, consultaRegFR, consultaRegES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
        try
        {
            // Earlier results are cleared even if the selection turns out empty below, so the
            // table is left without rows in that case.
            workRes2?.Rows.Clear();
            // dtnumbers is filled only to count the selected employees for the empty-selection
            // check below.
            DataTable dtnumbers = new DataTable();
            dtnumbers.Columns.Add("idEmployees", typeof(string));
            dtnumbers.Columns.Add("number", typeof(int));
            dtnumbers.Columns.Add("name", typeof(string));
            dtnumbers.Columns.Add("department", typeof(string));

            List<EmployeeReportDto> lstReport = SelectionTree.GetSelectedNodesReport();

            // Builds a comma-separated list of single-quoted ids, for example 'a1', 'b2', which
            // GetWorkResumeExtraHoursDetails receives as one string.
            string idEmp = string.Join(", ", lstReport.Select(x => string.Format("'{0}'", x.IdEmployees)));

            foreach (var r in lstReport)
            {
                dtnumbers.Rows.Add(r.IdEmployees.ToString(), r.Number, r.Name, r.DepartmentName);
            }

            // With no employee selected, a warning is shown and the handler returns before
            // querying, so the grid keeps its old binding.
            if (dtnumbers.Rows.Count == 0)
            {
                ShowAlertBox(Resx.YouMustSelectAtLeastOneEmployee, "Warning", "");
                return;
            }

            // The end bound is stretched to the last second of the chosen end day: an end date at
            // midnight becomes 23:59:59 of that day, so records on that day are included.
            var dtFields = TimeTrackLogic.Logic.DbMethods.GetWorkResumeExtraHoursDetails(idEmp, 
                this.ASPxDateEdit1.Date.Date, 
                this.ASPxDateEdit2.Date.Date.AddDays(1).AddSeconds(-1), false);


            foreach (DataRow dr in dtFields.Rows)
            {
                var idEmployee = dr["idEmployee"].ToString();
                var idWorkResume = dr["idWorkResume"].ToString();
                var idWorkResumeExtraHours = dr["idWorkResumeExtraHours"].ToString();
                var extraStart = Convert.ToDateTime(dr["extraStart"]);
                var extraEnd = Convert.ToDateTime(dr["extraEnd"]);
                var employeeNumber = Convert.ToInt32(dr["number"]);
                var employeeName = dr["emplName"].ToString();
                var departmentName = dr["depName"].ToString();
                var extraHoursApproved = Convert.ToBoolean(dr["extraHoursApproved"]);
                // HoursExtra is a count of minutes: 150 becomes TimeSpan.FromMinutes(150), 2 h 30
                // min, and is stored as text by TimeSpanToHourFormat.
                var hourFtime = Convert.ToInt32(dr["HoursExtra"]);
                var compensation = dr["compensation"].ToString();
                var fundament = dr["fundament"].ToString();
                var validationObs = dr["validationObs"].ToString();
                
                // closed falls back to false when GetBool cannot read the column value.
                workRes2.Rows.Add(idEmployee, idWorkResume, idWorkResumeExtraHours, employeeNumber,
                    employeeName, departmentName, extraStart, extraEnd, time.track.logic.Utils.TimeSpanToHourFormat(TimeSpan.FromMinutes(hourFtime)),extraHoursApproved,compensation,fundament,validationObs, SharedUtils.GetBool(dr["closed"], false));
            }

            // The rows as loaded, before any edit: Save compares the edited rows against them for the audit.
            workRes2Original = workRes2.Copy();

            ASPxGridViewSequentialScales.DataSource = workRes2;
            ASPxGridViewSequentialScales.DataBind();
        }
        catch (Exception ex)
        {
            time.track.utils.Shared.Log.Error("Error: " + ex.Message, ex);
        }
    }
    /// <summary>
    /// Applies an inline grid edit to the session table instead of a data source. The edit is
    /// cancelled on the grid, and the row is found by comparing number, name, start, end and hours
    /// text with the new values. Every row that matches is updated, so duplicate rows all receive
    /// the same values.
    /// </summary>
    protected void ASPxGridViewSequentialScales_RowUpdating(object sender, DevExpress.Web.Data.ASPxDataUpdatingEventArgs e)
    {
        // Closing the edit form and setting e.Cancel stop the grid from trying to write the row
        // itself; the session table is the only place the change lands.
        ASPxGridViewSequentialScales.CancelEdit();
        e.Cancel = true;
        for (int i = 0; i < workRes2.Rows.Count; i++)
        {
            if (workRes2.Rows[i]["number"].ToString() == e.NewValues["number"].ToString() &&
                workRes2.Rows[i]["name"].ToString() == e.NewValues["name"].ToString()  &&
                workRes2.Rows[i]["extraStart"].ToString() == e.NewValues["extraStart"].ToString() &&
                workRes2.Rows[i]["extraEnd"].ToString() == e.NewValues["extraEnd"].ToString()
                && workRes2.Rows[i]["extraHours"].ToString() == e.NewValues["extraHours"].ToString())
            {
                // Only approval, compensation, fundament and notes are copied. The compared key
                // fields keep their values, and a null editor value becomes an empty string so the
                // save handler's string comparisons with the snapshot stay consistent.
                workRes2.Rows[i]["extraHoursApproved"] = Convert.ToBoolean(e.NewValues["extraHoursApproved"]);
                if (e.NewValues["compensation"] == null)
                {
                    workRes2.Rows[i]["compensation"] = "";
                }
                else
                {
                    workRes2.Rows[i]["compensation"] = e.NewValues["compensation"].ToString();
                }

                if (e.NewValues["fundament"] == null)
                {
                    workRes2.Rows[i]["fundament"] = "";
                }
                else
                {
                    workRes2.Rows[i]["fundament"] = e.NewValues["fundament"].ToString();
                }

                if (e.NewValues["validationObs"] == null)
                {
                    workRes2.Rows[i]["validationObs"] = "";
                }
                else
                {
                    workRes2.Rows[i]["validationObs"] = e.NewValues["validationObs"].ToString();
                }

                



            }
        }



        
    }

    /// <summary>
    /// Persists every row of the session table. Closed rows only raise a warning and are skipped.
    /// For the other rows, changes against the snapshot are audited, new approvals may go through
    /// the approval check, tracking requests are handled for approved rows, and the row is written
    /// to the database.
    /// </summary>
    protected void ASPxButtonSave_Click(object sender, EventArgs e)
    {
        try
        {
            for (int i = 0; i < workRes2.Rows.Count; i++)
            {
                // A warning is shown for each closed row, and the loop then goes on with the
                // remaining rows.
                if (SharedUtils.GetBool(workRes2.Rows[i]["closed"], false))
                {
                    ShowAlertBox(Resx.ValidatedDayItIsNotPossibleToMakeChanges, "Warning", "");
                }
                else
                {
                    string idWorkResumeExtraHours = workRes2.Rows[i]["idWorkResumeExtraHours"].ToString();
                    string idEmployeeValidate = workRes2.Rows[i]["idEmployee"].ToString();
                    // Here the fallback is true, so a value GetBool cannot read counts as
                    // approved.
                    bool extraHoursApproved = SharedUtils.GetBool(workRes2.Rows[i]["extraHoursApproved"], true);
                    string validationObs = workRes2.Rows[i]["validationObs"].ToString();
                    string compensation = workRes2.Rows[i]["compensation"].ToString();
                    string fundament = workRes2.Rows[i]["fundament"].ToString();

                    // Rebuilds the hours text as a time on 1800-01-01, for example "01:45" gives
                    // 01:45:00. Hours must lie in 0 to 23 and minutes in 0 to 59, or the DateTime
                    // constructor throws and the outer catch ends the whole save.
                    string[] hourFtimeParts = workRes2.Rows[i]["extraHours"].ToString().Split(':');
                    DateTime tFTime = new DateTime(1800, 1, 1, Convert.ToInt32(hourFtimeParts[0]),
                        Convert.ToInt32(hourFtimeParts[1]),
                        Convert.ToInt32(hourFtimeParts[1]), 0);
                    if (hourFtimeParts.Length > 1)
                        tFTime = new DateTime(1800, 1, 1, Convert.ToInt32(hourFtimeParts[0]),
                        Convert.ToInt32(hourFtimeParts[1]), 0);
                   

                    // Errors in auditing and approval checking are logged here and do not stop
                    // this row from being persisted below.
                    try
                    {
                        // Finds the as-loaded version of the row by its overtime id through a
                        // DataTable filter expression. A row missing from the snapshot gets no
                        // audit and no approval check.
                        var foundRows = workRes2Original.Select(string.Format("idWorkResumeExtraHours = '{0}'", idWorkResumeExtraHours));
                        if (foundRows.Length > 0)
                        {
                            string auditRegPT = "";
                            string auditRegEN = "";
                            string auditRegFR = "";
                            string auditRegES = "";

                            bool extraHoursAproved = false;
                            try
                            {
                                // A snapshot value that cannot be converted is treated as not
                                // approved.
                                extraHoursAproved = Convert.ToBoolean(foundRows[0]["extraHoursApproved"]);
                            }
                            catch { extraHoursAproved = false; }
                            string validationOldObs = foundRows[0]["validationObs"].ToString();
                            string compensationOld = foundRows[0]["compensation"].ToString();
                            string fundamentoOld = foundRows[0]["fundament"].ToString();

                            // Each of the four checks below adds one localized "old value, new
                            // value" fragment per language only when that field changed. For
                            // example, an approval that moved from false to true adds the
                            // NotApproved and Approved texts to each language's string.
                            if (extraHoursAproved != extraHoursApproved)
                            {
                                string extraHoursAprovedLogPT =extraHoursAproved? Shared.Rm_GetString("Approved", "PT") : Shared.Rm_GetString("NotApproved", "PT");
                                string extraHoursAprovedLogEN = extraHoursAproved ? Shared.Rm_GetString("Approved", "EN") : Shared.Rm_GetString("NotApproved", "EN");
                                string extraHoursAprovedLogFR = extraHoursAproved ? Shared.Rm_GetString("Approved", "FR") : Shared.Rm_GetString("NotApproved", "FR");
                                string extraHoursAprovedLogES = extraHoursAproved ? Shared.Rm_GetString("Approved", "ES") : Shared.Rm_GetString("NotApproved", "ES");

                                string extraHoursApprovedPT = extraHoursApproved ? Shared.Rm_GetString("Approved", "PT") : Shared.Rm_GetString("NotApproved", "PT");
                                string extraHoursApprovedEN = extraHoursApproved ? Shared.Rm_GetString("Approved", "EN") : Shared.Rm_GetString("NotApproved", "EN");
                                string extraHoursApprovedFR = extraHoursApproved ? Shared.Rm_GetString("Approved", "FR") : Shared.Rm_GetString("NotApproved", "FR");
                                string extraHoursApprovedES = extraHoursApproved ? Shared.Rm_GetString("Approved", "ES") : Shared.Rm_GetString("NotApproved", "ES");

                                auditRegPT += string.Format(Shared.Rm_GetString("ApprovalOldValueNewValue", "PT"),
                                    extraHoursAprovedLogPT, extraHoursApprovedPT);
                                auditRegEN += string.Format(Shared.Rm_GetString("ApprovalOldValueNewValue", "EN"),
                                    extraHoursAprovedLogEN, extraHoursApprovedEN);
                                auditRegFR += string.Format(Shared.Rm_GetString("ApprovalOldValueNewValue", "FR"),
                                    extraHoursAprovedLogFR, extraHoursApprovedFR);
                                auditRegES += string.Format(Shared.Rm_GetString("ApprovalOldValueNewValue", "ES"),
                                    extraHoursAprovedLogES, extraHoursApprovedES);
                            }

                            if (compensationOld != compensation)
                            {
                                auditRegPT += string.Format(
                                    Shared.Rm_GetString("CompensantionOldValueNewValue", "PT"),
                                    compensationOld, compensation);
                                auditRegEN += string.Format(
                                    Shared.Rm_GetString("CompensantionOldValueNewValue", "EN"),
                                    compensationOld, compensation);
                                auditRegFR += string.Format(
                                    Shared.Rm_GetString("CompensantionOldValueNewValue", "FR"),
                                    compensationOld, compensation);
                                auditRegES += string.Format(
                                    Shared.Rm_GetString("CompensantionOldValueNewValue", "ES"),
                                    compensationOld, compensation);
                            }

                            if (fundamentoOld != fundament)
                            {
                                auditRegPT += string.Format(Shared.Rm_GetString("FundamentOldValueNewValue", "PT"),
                                            fundamentoOld, fundament);
                                auditRegEN += string.Format(Shared.Rm_GetString("FundamentOldValueNewValue", "EN"),
                                   fundamentoOld, fundament);
                                auditRegFR += string.Format(Shared.Rm_GetString("FundamentOldValueNewValue", "FR"),
                                    fundamentoOld, fundament);
                                auditRegES += string.Format(Shared.Rm_GetString("FundamentOldValueNewValue", "ES"),
                                    fundamentoOld, fundament);
                            }

                            if (validationOldObs != validationObs)
                            {
                                auditRegPT += string.Format(Shared.Rm_GetString("NotesOldValueNewValue", "PT"),
                                    validationOldObs, validationObs);
                                auditRegEN += string.Format(Shared.Rm_GetString("NotesOldValueNewValue", "EN"),
                                    validationOldObs, validationObs);
                                auditRegFR += string.Format(Shared.Rm_GetString("NotesOldValueNewValue", "FR"),
                                    validationOldObs, validationObs);
                                auditRegES += string.Format(Shared.Rm_GetString("NotesOldValueNewValue", "ES"),
                                    validationOldObs, validationObs);
                            }

                            // Only the PT string is tested; all four languages get fragments under
                            // the same conditions, so they are either all empty or all filled.
                            if (auditRegPT != "")
                            {
                                string auditRegistryPT = string.Format(
                                    Shared.Rm_GetString("TheEmployeeOvertimeRecordHasBeenChanged", "PT"),
                                    workRes2.Rows[i]["number"].ToString() + " - " + workRes2.Rows[i]["name"].ToString(),
                                    Convert.ToDateTime(workRes2.Rows[i]["extraStart"]).ToString("yyyy-MM-dd"), auditRegPT);
                                string auditRegistryEN = string.Format(
                                    Shared.Rm_GetString("TheEmployeeOvertimeRecordHasBeenChanged", "EN"),
                                    workRes2.Rows[i]["number"].ToString() + " - " + workRes2.Rows[i]["name"].ToString(),
                                    Convert.ToDateTime(workRes2.Rows[i]["extraStart"]).ToString("yyyy-MM-dd"), auditRegEN);
                                string auditRegistryFR = string.Format(
                                    Shared.Rm_GetString("TheEmployeeOvertimeRecordHasBeenChanged", "FR"),
                                    workRes2.Rows[i]["number"].ToString() + " - " + workRes2.Rows[i]["name"].ToString(),
                                    Convert.ToDateTime(workRes2.Rows[i]["extraStart"]).ToString("yyyy-MM-dd"), auditRegFR);
                                string auditRegistryES = string.Format(
                                    Shared.Rm_GetString("TheEmployeeOvertimeRecordHasBeenChanged", "ES"),
                                    workRes2.Rows[i]["number"].ToString() + " - " + workRes2.Rows[i]["name"].ToString(),
                                    Convert.ToDateTime(workRes2.Rows[i]["extraStart"]).ToString("yyyy-MM-dd"), auditRegES);

                                // One audit entry per changed row, naming the employee as "number
                                // - name" and the overtime day as yyyy-MM-dd of extraStart.
                                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", 
                                    auditRegistryPT, auditRegistryEN, auditRegistryFR, auditRegistryES, 
                                    TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

                                // Reached when approval went from false to true, because such a
                                // change always adds an audit fragment. Users without
                                // AdminApprovalBool go through CheckApprovedOrNot, whose result
                                // replaces the approval that is persisted below, and the outcome
                                // is then recorded with AddOrUpdateApprovals.
                                if (!extraHoursAproved && extraHoursApproved && !TimeTrackLogic.Logic.EmployeeDetails.User.AdminApprovalBool)
                                {
                                    extraHoursApproved = TimeTrackLogic.Logic.Core.CheckApprovedOrNot("extraHours" , idWorkResumeExtraHours, TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString(), idEmployeeValidate, TimeTrackLogic.Logic.EmployeeDetails.User.AutomaticApproval, false, true);
                                    TimeTrackLogic.Logic.Core.AddOrUpdateApprovals("extraHours", idWorkResumeExtraHours, TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString(), idEmployeeValidate, extraHoursApproved, true);
                                }
                            }   

                        }
                    }
                    catch
                    (Exception ex)
                    {
                        time.track.utils.Shared.Log.Error("", ex);
                    }

                    // Runs after the approval check, so it sees the value CheckApprovedOrNot may
                    // have changed.
                    if (extraHoursApproved)
                    {
                        TimeTrackLogic.Logic.Core.CheckTrackingRequests(idWorkResumeExtraHours, "extraHours", idEmployeeValidate, extraHoursApproved, false, "");
                    }

                    // Writes approval, notes, compensation, fundament and the rebuilt hours time
                    // for this overtime id.
                    TimeTrackLogic.Logic.DbMethods.ChangeWorkResumeExtraHoursDetailsApprovedAndComents(idWorkResumeExtraHours, extraHoursApproved, validationObs, compensation, fundament, tFTime);
                }
                



            }

            // Reached once the loop ends, including when some rows were closed and skipped.
            ShowAlertBox(Resx.DataSavedSuccessfully, "Success", "");

        }
        catch (Exception ex) 
        {
            time.track.utils.Shared.Log.Error("Error: " + ex.Message, ex);
            ShowAlertBox(Resx.ErrorSavingData, "Error", "");
        }
    }
    protected void ASPxGridViewSequentialScales_RowDeleting(object sender, DevExpress.Web.Data.ASPxDataDeletingEventArgs e)
    {

    }
    protected void ASPxGridViewSequentialScales_RowInserting(object sender, DevExpress.Web.Data.ASPxDataInsertingEventArgs e)
    {

    }

    /// <summary>
    /// For each data row, sets the checkbox in the "chk" template to the row's extraHoursApproved
    /// value and makes it visible. Non-data rows, or a missing TimeTrackLogic or EmployeeDetails,
    /// are left untouched.
    /// </summary>
    protected void ASPxGridViewSequentialScales_HtmlRowPrepared(object sender, DevExpress.Web.ASPxGridViewTableRowEventArgs e)
    {
        try
        {
            if (e.RowType != DevExpress.Web.GridViewRowType.Data ||
                this.TimeTrackLogic == null ||
                this.TimeTrackLogic.Logic == null ||
                this.TimeTrackLogic.Logic.EmployeeDetails == null)
                return;

            DevExpress.Web.ASPxGridView grid = sender as DevExpress.Web.ASPxGridView;


            DevExpress.Web.ASPxCheckBox cbAlterationApproved =
                (DevExpress.Web.ASPxCheckBox)grid.FindRowCellTemplateControl(e.VisibleIndex, null, "chk");
            // Unreadable values count as not approved here.
            var extraHoursAproved = SharedUtils.GetBool(grid.GetRowValues(e.VisibleIndex, "extraHoursApproved"), false);
            if (extraHoursAproved)
            {
                cbAlterationApproved.Checked = true;
            }
            else
            {
                cbAlterationApproved.Checked = false;
            }

            cbAlterationApproved.Visible = true;
        }
        catch (Exception ex)
        {
            // Errors in one row are logged at debug level only, so rendering goes on with the
            // other rows.
            time.track.utils.Shared.Log.Debug("error in ASPxGridView1_HtmlRowCreated:  " + ex.Message, ex);
           
        }
    }
}
