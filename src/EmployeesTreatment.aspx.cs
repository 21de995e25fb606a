/*
 * Lets users load per-employee, per-day time records over a date range into a grid, colour them,
 * and edit them inline. RefreshData works out the employee ids, either the user's own id or the
 * checked nodes of the selection tree. It can recalculate first, then calls
 * logicReportGeneral.ConsultData and keeps the result in dtResultTreatment, which is rebound to
 * the grid on every postback and callback. A row save goes to gridExceptionList_RowUpdating, which
 * finds the row in dtResultTreatment by idWorkResume, writes each changed column through
 * DbMethods, hands changed clock times to ProcessMovements, and then may recalculate and reloads
 * the data. The image-button commands store the clicked day, employee and item in the page's edit
 * fields and open the matching client-side panel.
 */
using System;
using System.Collections;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using DevExpress.Web;
using DevExpress.Web.ASPxTreeList;
using DevExpress.Web.Data;
using Reporting;
using time.track.logic.Dtos;
using TimeLogic;
using time.track.logic.Resources.Localization;
using static time.track.utils.Shared;
using time.track.logic;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class EmployeesTreatment : BasePageExtended
{
    /// <summary>
    /// Control references for the markup: SelectionTree supplies the employees to consult, the two
    /// date edits give the start and end of the range, and gridExceptionList shows and edits the
    /// results.
    /// </summary>
    protected UpdatePanel UpdatePanel1;
    protected ASPxImage PageHeaderImage;
    protected ASPxLabel PageHeaderLabel;
    protected ASPxButton ASPxButtonConsult;
    protected ASPxLabel ASPxLabel1;
    protected SelectionTree SelectionTree;
    protected ASPxLabel ASPxLabel3;
    protected ASPxDateEdit ASPxDateEdit1;
    protected ASPxLabel ASPxLabel2;
    protected ASPxDateEdit ASPxDateEdit2;
    protected ASPxGridView gridExceptionList;
    protected ASPxButton ASPxButtonRecalc;

    /// <summary>
    /// Default captions for the four panel types; loadLanguageResources replaces them with the
    /// localized texts on every request, so these values only hold if that step is skipped.
    /// </summary>
    protected string textAbsences = "Ausências";
    protected string textVacations = "Férias";
    protected string textMoviments = "Movimentos";
    protected string textApprovals = "Aprovações";


    /// <summary>
    /// Runs on every request, including grid callbacks; access is checked first and nothing else
    /// runs when it fails.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalEmployeesTreatment))
        {
            return;
        }
        // Labels and captions are set on every request, not only the first, so callbacks render
        // localized text too.
        loadLanguageResources();
        EditTask = false;

        // The first GET only restores the saved date range and leaves the grid unbound until
        // Consult is clicked.
        if (!IsCallback && !IsPostBack)
        {
            AddViewPageAudit("Treating");
            LoadInitialData();
        }
        else
        {
            // Always rebind the grid to ensure data persistence in callbacks
            gridExceptionList.DataSource = dtResultTreatment;
            // Without this rebind, callback work such as GetDataRow in HtmlRowCreated and the edit
            // form would have no rows to read.
            gridExceptionList.DataBind();
        }
    }
    /// <summary>
    /// Fills the breadcrumb, active menu, grid texts, header, button and filter labels, and the
    /// panel captions from the Resx resources.
    /// </summary>
    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resx.Time, Resx.Treating);

        SetActiveMenuItems("ParentTime", "Treating");
        ConfigureGridResources(gridExceptionList);

        PageHeaderLabel.Text = Resx.Treating;

        ASPxButtonConsult.Text = Resx.Consult;

        ASPxLabel1.Text = Resx.Employees + ":";
        ASPxLabel3.Text = Resx.StartDate + ":";
        ASPxLabel2.Text = Resx.EndDate + ":";

        textAbsences = Resx.Absences;
        textVacations = Resx.Vacations;
        textMoviments = Resx.Movements;
        textApprovals = Resx.Approvals;
    }

    /// <summary>
    /// Starts with an empty result table, and restores the date range that RefreshData saved in
    /// EmployeeDetails, so a later visit reopens on the last range consulted.
    /// </summary>
    private void LoadInitialData()
    {
        dtResultTreatment = new DataTable();

        ASPxDateEdit1.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
        ASPxDateEdit2.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;
    }

    protected void ButtonRefreshData_Click(object sender, EventArgs e)
    {
        RefreshData(false);
    }

    /// <summary>
    /// CommandArgument has the form "date;idEmployee;idException;isClosed"; the first three parts
    /// are stored in the page's edit fields whatever the flag says.
    /// </summary>
    protected void ImageButtonAbsencesPanel_Command(object sender, CommandEventArgs e)
    {
        var idCommand = e.CommandArgument.ToString().Split(';');
        dateEmployeeEdit = Convert.ToDateTime(idCommand[0]);
        idEmployeeEdit = (idCommand[1].Trim());
        idExceptionTrated = (idCommand[2].Trim());
        bool isClosed = Convert.ToBoolean(idCommand[3]);

        // The absences panel opens only for a day that is not closed; for a closed day the fields
        // are still updated but no script is registered.
        if (isClosed == false)
        {
            ScriptManager.RegisterStartupScript(this, this.GetType(), "showPanel", "showPanel();", true);

        }
    }

    /// <summary>
    /// For vacations the order is "date;idEmployee;isNew;idException", so the flag is the third
    /// part here, not the fourth as in the absences and movements handlers.
    /// </summary>
    protected void ImageButtonVacationsPanel_Command(object sender, CommandEventArgs e)
    {
        var idCommand = e.CommandArgument.ToString().Split(';');
        dateEmployeeEdit = Convert.ToDateTime(idCommand[0]);
        idEmployeeEdit = (idCommand[1].Trim());
        bool isNew = Convert.ToBoolean(idCommand[2]);
        idExceptionTrated = (idCommand[3].Trim());

        // The panel opens only when the flag is false; a missing part or a non-boolean flag throws
        // from the Split index or Convert.ToBoolean.
        if (isNew == false)
        {
            ScriptManager.RegisterStartupScript(this, this.GetType(), "showPanelVacations", "showPanelVacations();", true);
        }
    }

    /// <summary>
    /// Uses the same "date;idEmployee;idException;isClosed" layout as the absences handler and
    /// opens the movements panel only for an open day.
    /// </summary>
    protected void ImageButtonMovimentsPanel_Command(object sender, CommandEventArgs e)
    {
        var idCommand = e.CommandArgument.ToString().Split(';');
        dateEmployeeEdit = Convert.ToDateTime(idCommand[0]);
        idEmployeeEdit = (idCommand[1].Trim());
        idExceptionTrated = (idCommand[2].Trim());
        bool isClosed = Convert.ToBoolean(idCommand[3]);

        if (isClosed == false)
        {
            ScriptManager.RegisterStartupScript(this, this.GetType(), "showPanelMoviments", "showPanelMoviments();", true);
        }
    }

    /// <summary>
    /// Uses the vacations layout "date;idEmployee;isNew;idException" and opens the approvals panel
    /// only when the flag is false.
    /// </summary>
    protected void ImageButtonApprovalsPanel_Command(object sender, CommandEventArgs e)
    {
        var idCommand = e.CommandArgument.ToString().Split(';');
        dateEmployeeEdit = Convert.ToDateTime(idCommand[0]);
        idEmployeeEdit = (idCommand[1].Trim());
        bool isNew = Convert.ToBoolean(idCommand[2]);
        idExceptionTrated = (idCommand[3].Trim());

        if (isNew == false)
        {
            ScriptManager.RegisterStartupScript(this, this.GetType(), "showPanelApprovals", "showPanelApprovals();", true);
        }
    }

    /// <summary>
    /// Rebuilds dtResultTreatment for the selected employees and date range and rebinds the grid;
    /// with recalc true, the stored data for that range is recalculated first.
    /// </summary>
    protected void RefreshData(bool recalc)
    {
        try
        {
            // The range is saved before any check, so LoadInitialData restores it even when the
            // consult stops for lack of employees.
            TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters = ASPxDateEdit1.Date;
            TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters = ASPxDateEdit2.Date;

            ArrayList arrayIds = new ArrayList();
            // Users whose role has OnlyIsDataBool set see only their own records, and the tree
            // selection is ignored.
            if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
            {
                arrayIds.Add(TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString());
            }
            else
            {
                // Checked tree nodes are kept only when their Id matches a row in the Employees
                // table, so nodes that are not employees add nothing.
                foreach (TreeListNode treeNode in SelectionTree.TreeDeps.GetSelectedNodes())
                {
                    var test = ((TreeDto)treeNode.DataItem);
                    //test so adds employees to consult (for now)
                    if (TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees.Select(string.Format("idEmployees = '{0}'", test.Id.ToString())).Length != 0)
                    {
                        arrayIds.Add(test.Id.ToString());
                    }
                }
            }

            // With no ids the warning is shown and the grid keeps its previous data and binding.
            if (arrayIds.Count == 0)
            {
                ShowAlertBox(Resx.YouMustSelectAtLeastOneEmployee, "Warning");
                return;
            }

            // Recalculation runs before the consult, so the grid reflects the recalculated values.
            if (recalc == true)
            {
                TimeTrackLogic.Logic.Core.ReportRecalData(arrayIds, ASPxDateEdit1.Date, ASPxDateEdit2.Date);
            }

            var dtResults = new DataTable();
            var cachedReports = new DataTable();
            var cachedReportsEmp = new DataTable();
            var cachedReportsDep = new DataTable();
            var calDays = new DataTable();
            var empType = new DataTable();
            var cachedReportIdSum = new DataTable();
            var cachedReportsSpecial = new DataTable();
            var resumeDaysSum = new DataTable();
            var resumeDaysDetail = new DataTable();

            // ConsultData fills the ten tables passed by reference; this page keeps only
            // dtResults, which becomes the grid source and the table that RowUpdating searches.
            logicReportGeneral.ConsultData(TimeTrackLogic.Logic, arrayIds, ASPxDateEdit1.Date, ASPxDateEdit2.Date, TimeTrackLogic.Logic.Parameters.ParametersDto.ShowAbsencesColor, false, false, false, false, false,
                                            ref dtResults, ref cachedReports, ref cachedReportsEmp, ref cachedReportsDep, ref calDays, ref empType, ref cachedReportIdSum, ref cachedReportsSpecial, ref resumeDaysSum, ref resumeDaysDetail, true, false, false, false, false, false, false);
            dtResultTreatment = dtResults;

            gridExceptionList.Visible = true;
            gridExceptionList.DataSource = dtResultTreatment;
            gridExceptionList.DataBind();

            // In demo mode the rows are still shown, together with a notice that they may not
            // match the filters.
            if (TimeTrackLogic.Logic.Parameters.ParametersDto.PortalUseDemo == true)
            {
                ShowAlertBox(Resx.PortalInDemoModeTheDataPresentedMayNotComplyWithTheFiltersApplied, "Info");
            }

            arrayIds = null;
        }
        catch (Exception exc)
        {
            // The log text begins with the source line of the first frame of the exception's stack
            // trace, which is 0 when no debug symbols are loaded.
            Log.Error(new StackTrace(exc, true).GetFrame(0).GetFileLineNumber().ToString() + " RefreshData: " + exc.Message, exc);
            ShowAlertBox(Resx.ErrorProcessingInformation, "Error");
        }
    }

    /// <summary>
    /// Same as the Consult button, except that the stored data for the range is recalculated before
    /// it is read.
    /// </summary>
    protected void ASPxButtonRecalc_Click(object sender, EventArgs e)
    {
        RefreshData(true);
    }

    /// <summary>
    /// Colours each data row from its backColor and textColor columns; header, group and other row
    /// types are left alone.
    /// </summary>
    protected void gridExceptionList_HtmlRowCreated(object sender, ASPxGridViewTableRowEventArgs e)
    {
        try
        {
            // Also bails out when the logic object or the employee details are not there, so a row
            // render never touches a null reference.
            if (e.RowType != GridViewRowType.Data || TimeTrackLogic == null || TimeTrackLogic.Logic == null || TimeTrackLogic.Logic.EmployeeDetails == null)
            {
                return;
            }

            ASPxGridView grd = sender as ASPxGridView;
            if (e.VisibleIndex >= 0)
            {
                var dtRow = grd.GetDataRow(e.VisibleIndex);
                if (dtRow != null)
                {
                    // Both colours must be present; a row with only one of them keeps the default
                    // styling.
                    if (dtRow["backColor"].ToString() != "" && dtRow["textColor"].ToString() != "")
                    {
                        for (int i = 0; i < e.Row.Cells.Count; i++)
                        {
                            // Each value is parsed into a Color and written back out as HTML, so
                            // any format ColorTranslator accepts works; a value it cannot parse
                            // throws, is logged below, and stops the styling of that row.
                            e.Row.Cells[i].Style.Add("color", ColorTranslator.ToHtml(ColorTranslator.FromHtml(dtRow["textColor"].ToString())));
                            e.Row.Cells[i].Style.Add("background-color", ColorTranslator.ToHtml(ColorTranslator.FromHtml(dtRow["backColor"].ToString())));

                        }
                    }
                }
            }
        }
        catch (Exception exc)
        {
            Log.Error(new StackTrace(exc, true).GetFrame(0).GetFileLineNumber().ToString() + " ", exc);
        }
    }

    /// <summary>
    /// Saves one edited grid row. The grid's own update is cancelled and each column whose value
    /// changed is written to the database through DbMethods, with the row looked up in
    /// dtResultTreatment.
    /// </summary>
    protected void gridExceptionList_RowUpdating(object sender, DevExpress.Web.Data.ASPxDataUpdatingEventArgs e)
    {
        // The edit form closes and e.Cancel skips the grid's built-in update, so only the calls
        // below persist anything and the final RefreshData shows the result.
        this.gridExceptionList.CancelEdit();
        e.Cancel = true;

        try
        {
            var idWorkResume = e.Keys["idWorkResume"].ToString();
            // The key from the grid is matched against dtResultTreatment; when no row matches,
            // nothing is saved and the grid is not reloaded.
            var dtRows = dtResultTreatment.Select(string.Format("idWorkResume = '{0}'", idWorkResume));

            if (dtRows != null && dtRows.Length != 0)
            {
                var idEmployee = dtRows[0]["idEmployee"].ToString();
                var employeeName = dtRows[0]["name"].ToString();
                var idHoursPackageResume = dtRows[0]["idHoursPackageResume"].ToString();
                var date = Convert.ToDateTime(dtRows[0]["date"].ToString());
                var exists = Convert.ToBoolean(dtRows[0]["exists"].ToString());
                var closed = Convert.ToBoolean(dtRows[0]["closed"].ToString());
                var closedToEmployees = Convert.ToBoolean(dtRows[0]["closedToEmployees"].ToString());
                var startOfDay = Convert.ToDateTime(dtRows[0]["startOfDay"].ToString());
                var endOfDay = Convert.ToDateTime(dtRows[0]["endOfDay"].ToString());

                // A row with exists false has no stored work-resume record for that day. One is
                // created with the row's id, and the day's start and end are taken from the
                // schedule for that date when there is one.
                if (exists == false)
                {

                    var idEmp = Guid.Parse(idEmployee);
                    var wr = new WorkResumeDto()
                    {
                        IdWorkResume = Guid.Parse(idWorkResume),
                        IdEmployee = idEmp,
                        Date = date,
                        Day = date.Day,
                        Month = date.Month,
                        Year = date.Year,
                        IsNew = true,
                        ExtraHoursAproved = !TimeTrackLogic.Logic.Parameters.ParametersDto.ApprovalExtraHoursRequired
                    };

                    TimeTrackLogic.Logic.Database.AddWorkResumeDto(wr);
                    ScheduleDto sch = TimeTrackLogic.Logic.Core.GetScheduleFromDate(idEmp, date);
                    if (sch != null)
                    {
                        startOfDay = sch.StartOfDay;
                        endOfDay = sch.EndOfDay;
                    }
                }

                // Closing the day is handled first. When the day is now closed, the data is
                // reloaded and every other change in the same save is dropped. Reopening continues
                // with the other fields.
                if (e.OldValues["closed"].ToString() != e.NewValues["closed"].ToString())
                {
                    TimeTrackLogic.Logic.DbMethods.changeWorkResumeClosedState(idWorkResume, Convert.ToBoolean(e.NewValues["closed"]));
                    if (Convert.ToBoolean(e.NewValues["closed"]) == true)
                    {
                        RefreshData(false);
                        return;
                    }
                }

                // The same rule applies to closedToEmployees. The local flag takes the new value,
                // so the check below sees what was just saved.
                if (e.OldValues["closedToEmployees"].ToString() != e.NewValues["closedToEmployees"].ToString())
                {
                    TimeTrackLogic.Logic.DbMethods.ChangeWorkResumeClosedToEmployeesState(idWorkResume, Convert.ToBoolean(e.NewValues["closedToEmployees"]));
                    closedToEmployees = Convert.ToBoolean(e.NewValues["closedToEmployees"]);
                    if (closedToEmployees == true)
                    {
                        RefreshData(false);
                        return;
                    }
                }

                // Reached with closedToEmployees true only when that flag was already set before
                // this save. In that case the user may not change their own day, though other
                // employees' days can still be edited.
                if (closedToEmployees == true)
                {
                    if (idEmployee == TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString())
                    {
                        ShowAlertBox(Resx.ValidatedDayItIsNotPossibleToMakeChanges, "Warning");
                        return;
                    }
                }

                bool needToRecalc = false;

                // A cleared cell comes back as null and becomes "", which ProcessMovements treats
                // as removing the clock time.
                var movEntry1 = (e.NewValues["movEntry1"] == null ? "" : e.NewValues["movEntry1"].ToString());
                var movExit1 = (e.NewValues["movExit1"] == null ? "" : e.NewValues["movExit1"].ToString());
                var movEntry2 = (e.NewValues["movEntry2"] == null ? "" : e.NewValues["movEntry2"].ToString());
                var movExit2 = (e.NewValues["movExit2"] == null ? "" : e.NewValues["movExit2"].ToString());
                var movEntry3 = (e.NewValues["movEntry3"] == null ? "" : e.NewValues["movEntry3"].ToString());
                var movExit3 = (e.NewValues["movExit3"] == null ? "" : e.NewValues["movExit3"].ToString());
                var movEntry4 = (e.NewValues["movEntry4"] == null ? "" : e.NewValues["movEntry4"].ToString());
                var movExit4 = (e.NewValues["movExit4"] == null ? "" : e.NewValues["movExit4"].ToString());
                var movEntry5 = (e.NewValues["movEntry5"] == null ? "" : e.NewValues["movEntry5"].ToString());
                var movExit5 = (e.NewValues["movExit5"] == null ? "" : e.NewValues["movExit5"].ToString());

                // Each clock-time cell is paired with the stored time it replaces: movEntry1 with
                // m1, movExit1 with m2, on up to movExit5 with m10. Only changed cells are
                // processed, in the order shown.
                if (e.OldValues["movEntry1"].ToString() != movEntry1)
                {
                    ProcessMovements(idEmployee, employeeName, movEntry1, date, startOfDay, endOfDay, e.OldValues["movEntry1"].ToString(), Convert.ToDateTime(dtRows[0]["m1"]), ref needToRecalc);
                }

                if (e.OldValues["movExit1"].ToString() != movExit1)
                {
                    ProcessMovements(idEmployee, employeeName, movExit1, date, startOfDay, endOfDay, e.OldValues["movExit1"].ToString(), Convert.ToDateTime(dtRows[0]["m2"]), ref needToRecalc);
                }

                if (e.OldValues["movEntry2"].ToString() != movEntry2)
                {
                    ProcessMovements(idEmployee, employeeName, movEntry2, date, startOfDay, endOfDay, e.OldValues["movEntry2"].ToString(), Convert.ToDateTime(dtRows[0]["m3"]), ref needToRecalc);
                }

                if (e.OldValues["movExit2"].ToString() != movExit2)
                {
                    ProcessMovements(idEmployee, employeeName, movExit2, date, startOfDay, endOfDay, e.OldValues["movExit2"].ToString(), Convert.ToDateTime(dtRows[0]["m4"]), ref needToRecalc);
                }

                if (e.OldValues["movEntry3"].ToString() != movEntry3)
                {
                    ProcessMovements(idEmployee, employeeName, movEntry3, date, startOfDay, endOfDay, e.OldValues["movEntry3"].ToString(), Convert.ToDateTime(dtRows[0]["m5"]), ref needToRecalc);
                }

                if (e.OldValues["movExit3"].ToString() != movExit3)
                {
                    ProcessMovements(idEmployee, employeeName, movExit3, date, startOfDay, endOfDay, e.OldValues["movExit3"].ToString(), Convert.ToDateTime(dtRows[0]["m6"]), ref needToRecalc);
                }

                if (e.OldValues["movEntry4"].ToString() != movEntry4)
                {
                    ProcessMovements(idEmployee, employeeName, movEntry4, date, startOfDay, endOfDay, e.OldValues["movEntry4"].ToString(), Convert.ToDateTime(dtRows[0]["m7"]), ref needToRecalc);
                }

                if (e.OldValues["movExit4"].ToString() != movExit4)
                {
                    ProcessMovements(idEmployee, employeeName, movExit4, date, startOfDay, endOfDay, e.OldValues["movExit4"].ToString(), Convert.ToDateTime(dtRows[0]["m8"]), ref needToRecalc);
                }

                if (e.OldValues["movEntry5"].ToString() != movEntry5)
                {
                    ProcessMovements(idEmployee, employeeName, movEntry5, date, startOfDay, endOfDay, e.OldValues["movEntry5"].ToString(), Convert.ToDateTime(dtRows[0]["m9"]), ref needToRecalc);
                }

                if (e.OldValues["movExit5"].ToString() != movExit5)
                {
                    ProcessMovements(idEmployee, employeeName, movExit5, date, startOfDay, endOfDay, e.OldValues["movExit5"].ToString(), Convert.ToDateTime(dtRows[0]["m10"]), ref needToRecalc);
                }

                // A manual extra-hours value is stored as a time of day on 1800-01-01. For
                // example, "02:15" becomes 1800-01-01 02:15 with the manual flag on, while "" or
                // "00:00" turns the flag off and stores midnight.
                if (e.OldValues["extraHoursManualValue"].ToString() != e.NewValues["extraHoursManualValue"].ToString())
                {
                    if (e.NewValues["extraHoursManualValue"].ToString() == "" || e.NewValues["extraHoursManualValue"].ToString() == "00:00")
                    {
                        TimeTrackLogic.Logic.DbMethods.changeWorkResumeExtraHoursManual(idWorkResume, false, new DateTime(1800, 1, 1, 0, 0, 0));
                    }
                    else
                    {
                        var time = e.NewValues["extraHoursManualValue"].ToString().Split(':');
                        TimeTrackLogic.Logic.DbMethods.changeWorkResumeExtraHoursManual(idWorkResume, true, new DateTime(1800, 1, 1, Convert.ToInt32(time[0]), Convert.ToInt32(time[1]), 0));
                    }

                    needToRecalc = true;
                }

                // The hours-package balance is handled only when both the old and the new value
                // are non-null and they differ.
                if (e.OldValues["packageHoursBalanceDayManual"] != null && e.NewValues["packageHoursBalanceDayManual"] != null && e.OldValues["packageHoursBalanceDayManual"].ToString() != e.NewValues["packageHoursBalanceDayManual"].ToString())
                {
                    // With no resume id on the row ("" or "-1"), an existing record for that
                    // employee and day is looked up; when none is found, one is inserted.
                    if (idHoursPackageResume == "" || idHoursPackageResume == "-1")
                    {
                        DataTable dtHPD = TimeTrackLogic.Logic.DbMethods.GetHoursPackageResumeDay(idEmployee, date);
                        if (dtHPD != null && dtHPD.Rows.Count > 0)
                        {
                            idHoursPackageResume = dtHPD.Rows[0]["idHoursPackageResume"].ToString();
                        }
                        else
                        {
                            var dt = TimeTrackLogic.Logic.DbMethods.getEmployee(idEmployee);
                            // The global approval and justification settings apply unless the
                            // employee row has differentPackageHoursConfigurations set. In that
                            // case matching name/value rows from getEmployeesPackageHours override
                            // them.
                            var hoursPackageAutomaticallyApproved = TimeTrackLogic.Logic.Parameters.ParametersDto.HoursPackageAutomaticallyApproved;
                            var hourPackageNeedEmployeeJustification = TimeTrackLogic.Logic.Parameters.ParametersDto.HourPackageNeedEmployeeJustification;

                            try
                            {
                                if (Convert.ToBoolean(dt.Rows[0]["differentPackageHoursConfigurations"]) == true)
                                {
                                    var dtHPEmp = TimeTrackLogic.Logic.DbMethods.getEmployeesPackageHours(idEmployee);
                                    if (dtHPEmp != null && dtHPEmp.Rows.Count > 0)
                                    {
                                        for (int i = 0; i < dtHPEmp.Rows.Count; i++)
                                        {
                                            switch (dtHPEmp.Rows[i]["name"].ToString())
                                            {
                                                case "hoursPackageAutomaticallyApproved":
                                                    {
                                                        hoursPackageAutomaticallyApproved = Convert.ToBoolean(dtHPEmp.Rows[i]["value"]);
                                                        break;
                                                    }

                                                case "hourPackageNeedEmployeeJustification":
                                                    {
                                                        hourPackageNeedEmployeeJustification = Convert.ToBoolean(dtHPEmp.Rows[i]["value"]);
                                                        break;
                                                    }
                                            }
                                        }
                                    }
                                }
                            }
                            catch (Exception exc)
                            {
                                // When reading the per-employee settings fails, the error is
                                // logged and the global values are used for the insert.
                                Log.Error(new StackTrace(exc, true).GetFrame(0).GetFileLineNumber().ToString() + " differentPackageHoursConfigurations error", exc);
                            }

                            idHoursPackageResume = TimeTrackLogic.Logic.DbMethods.InsertHoursPackageResume(idEmployee, (short)0, date, hoursPackageAutomaticallyApproved, "28e78659-e182-484f-9a16-3db0aaffd012", true); //28e78659-e182-484f-9a16-3db0aaffd012 = manual     
                        }                        
                    }

                    // When the insert returns "" or "-1", the manual balance is not saved and no
                    // recalculation is requested for it.
                    if (idHoursPackageResume != "" && idHoursPackageResume != "-1")
                    {
                        var timeValue = e.NewValues["packageHoursBalanceDayManual"].ToString();
                        // A zero or empty balance clears the manual value and unlocks the record;
                        // any other value stores it in minutes and locks the record.
                        if (timeValue == "" || timeValue == "00:00" || timeValue == "-00:00")
                        {
                            TimeTrackLogic.Logic.DbMethods.UpdateHoursPackageResumeManual(idHoursPackageResume, false, 0);
                            TimeTrackLogic.Logic.DbMethods.UpdateHoursPackageResumeLocked(idHoursPackageResume, false);
                        }
                        else
                        {
                            var time = timeValue.Split(':');
                            // The minus sign is stripped from both parts and applied again
                            // afterwards, because "-00:30" would otherwise lose its sign once the
                            // hour parses to 0. For example, "-01:30" gives 1*60+30 = 90 and then
                            // -90.
                            var LHHoursPackageBalance = (System.Convert.ToInt32(time[0].Replace("-", "")) * 60 + System.Convert.ToInt32(time[1].Replace("-", "")));

                            if (timeValue.Contains("-")) //se valor original for negativo então voltar a transformar em negativo
                            {
                                LHHoursPackageBalance *= -1;
                            }

                            TimeTrackLogic.Logic.DbMethods.UpdateHoursPackageResumeManual(idHoursPackageResume, true, LHHoursPackageBalance);
                            TimeTrackLogic.Logic.DbMethods.UpdateHoursPackageResumeLocked(idHoursPackageResume, true);
                        }

                        needToRecalc = true;
                    }
                }

                // The effective-work-hours flag and value are saved separately and do not set
                // needToRecalc.
                if (e.OldValues["efectiveWorkHoursManual"].ToString() != e.NewValues["efectiveWorkHoursManual"].ToString())
                {
                    TimeTrackLogic.Logic.DbMethods.ChangeWorkResumeEfectiveWorkHoursManual(idWorkResume, Convert.ToBoolean(e.NewValues["efectiveWorkHoursManual"]));
                }

                if (e.OldValues["efectiveWorkHoursManualValue"].ToString() != e.NewValues["efectiveWorkHoursManualValue"].ToString())
                {
                    // An empty value is stored as midnight on 1800-01-01; "07:45" becomes
                    // 1800-01-01 07:45.
                    if (e.NewValues["efectiveWorkHoursManualValue"].ToString() == "")
                    {
                        TimeTrackLogic.Logic.DbMethods.ChangeWorkResumeEfectiveWorkHoursManualValue(idWorkResume, new DateTime(1800, 1, 1, 0, 0, 0));
                    }
                    else
                    {
                        var time = e.NewValues["efectiveWorkHoursManualValue"].ToString().Split(':');
                        TimeTrackLogic.Logic.DbMethods.ChangeWorkResumeEfectiveWorkHoursManualValue(idWorkResume, new DateTime(1800, 1, 1, Convert.ToInt32(time[0]), Convert.ToInt32(time[1]), 0));
                    }
                }

                // Null is treated as "" on both sides, so clearing empty observations does not
                // count as a change.
                var observationsOld = e.OldValues["observations"] == null ? "" : e.OldValues["observations"].ToString();
                var observations = e.NewValues["observations"] == null ? "" : e.NewValues["observations"].ToString();
                if (observationsOld != observations)
                {
                    TimeTrackLogic.Logic.DbMethods.ChangeWorkResumeObservations(idWorkResume, observations);
                }

                // Recalculation covers only the edited day for that employee, and only when a
                // movement, extra-hours or package change asked for it and AutomaticRecalcData is
                // on.
                if (needToRecalc == true && TimeTrackLogic.Logic.Parameters.ParametersDto.AutomaticRecalcData == true)
                {
                    TimeTrackLogic.Logic.Core.RecalcData(null, idEmployee, date, SharedUtils.GetEndDay( date), true, null, null); //para que ja apareçam logo os cálculos feitos          
                }

                // The grid is reloaded after every save that gets this far, so it shows the values
                // now in the database.
                RefreshData(false);
            }
        }
        catch (Exception exc)
        {
            Log.Error(new StackTrace(exc, true).GetFrame(0).GetFileLineNumber().ToString() + " gridExceptionList_RowUpdating: " + exc.Message, exc);
        }
    }

    /// <summary>
    /// Applies one changed clock time for an employee on a date. movetime is the new "HH:mm" text,
    /// or "" to clear it; oldValue and oldDate identify the movement it replaces. needToRecalc is
    /// set when anything is ignored or a new movement is submitted.
    /// </summary>
    private void ProcessMovements(string idEmployee, string name, string movetime, DateTime date, DateTime startOfDay, DateTime endOfDay, string oldValue, DateTime oldDate, ref bool needToRecalc)
    {
        try
        {
            TimeSpan ts = new TimeSpan();
            // A non-empty value that TimeSpan cannot parse is dropped without any message, and
            // nothing is changed.
            if (movetime == "" || TimeSpan.TryParse(movetime, out ts))
            {
                // A locked day blocks every change. A day locked to employees blocks only the
                // user's own records.
                if (TimeTrackLogic.Logic.DbMethods.CheckIfDayIsLocked(idEmployee, date) == true ||
                    (idEmployee == TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString() && TimeTrackLogic.Logic.DbMethods.CheckIfDayIsLockedToEmployees(idEmployee, date) == true))
                {
                    ShowAlertBox(Resx.ValidatedDayItIsNotPossibleToMakeChanges, "Warning");
                    return;
                }

                // The movement being replaced is found by its stored timestamp and marked as
                // ignored rather than removed. needToRecalc is set only when it is found.
                if (oldValue != "")
                {
                    DataTable changeMovements = TimeTrackLogic.Logic.DbMethods.GetMoviment(idEmployee, oldDate);
                    if (changeMovements != null && changeMovements.Rows.Count > 0)
                    {
                        TimeTrackLogic.Logic.DbMethods.setMovimentIgnored(changeMovements.Rows[0]["idMoviments"].ToString(), true);
                        needToRecalc = true;
                    }
                }

                if (movetime != "")
                {
                    // The parsed time is added to today's date and then passed to
                    // SharedUtils.CorrectDate with the row's day bounds.
                    var dateRetrun = SharedUtils.CorrectDate(DateTime.Now.Date.Add(ts), startOfDay, endOfDay);  //adicionar os timespan a data de hoje e não exata de dia pois a data exata pode nao estar nos parametros atuais (dias antigos fecham as invalidas e tem horarios antes do startofday mas depois do inicio do dia calendario)

                    // When the same timestamp already exists for this employee, no audit entry or
                    // movement is added and needToRecalc is not set by this branch.
                    if (TimeTrackLogic.Logic.Core.IsDuplicatedMoviment(dateRetrun, idEmployee, false) == false)
                    {
                        const string motiveCode = "47dbbf47-5a16-4c7b-85eb-f85f88e83cce"; //manual substitution
                        const string deviceCode = "1b427d1e-48e0-43b4-b960-30020af78eaa"; //portal

                        // The same audit text is built in four languages, each filled with the
                        // timestamp and the employee's name.
                        string msg = string.Format(Shared.Rm_GetString("AddedMovementOnDateForEmployee", "PT"), dateRetrun.ToString("yyyy-MM-dd HH:mm:ss"), name);
                        string msgEn = string.Format(Shared.Rm_GetString("AddedMovementOnDateForEmployee", "EN"), dateRetrun.ToString("yyyy-MM-dd HH:mm:ss"), name);
                        string msgFr = string.Format(Shared.Rm_GetString("AddedMovementOnDateForEmployee", "FR"), dateRetrun.ToString("yyyy-MM-dd HH:mm:ss"), name);
                        string msgEs = string.Format(Shared.Rm_GetString("AddedMovementOnDateForEmployee", "ES"), dateRetrun.ToString("yyyy-MM-dd HH:mm:ss"), name);

                        TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b855", msg, msgEn, msgFr, msgEs, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal"); //movimento substituto manual

                        // Users with AdminApprovalBool set always add approved movements; for
                        // others, CheckApprovedOrNot decides.
                        bool approved = true;
                        if (TimeTrackLogic.Logic.EmployeeDetails.User.AdminApprovalBool == false)
                        {
                            approved = TimeTrackLogic.Logic.Core.CheckApprovedOrNot("moviments", "-1", TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString(), idEmployee, TimeTrackLogic.Logic.EmployeeDetails.User.AutomaticApproval, true, true); //por defeito todos os Movimentos aprovados
                        }

                        string idMovement = TimeTrackLogic.Logic.DbMethods.addMoviment(dateRetrun, idEmployee, motiveCode, deviceCode, "", TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "", "0", "", "", approved, true, false, true);

                        // addMoviment returns "0" or "-1" when nothing was added, so approvals and
                        // tracking requests are skipped then, though recalculation is still
                        // requested.
                        if (idMovement != "0" && idMovement != "-1")
                        {
                            // An unapproved movement also creates or updates an approval entry for
                            // the employee.
                            if (approved == false)
                            {
                                TimeTrackLogic.Logic.Core.AddOrUpdateApprovals("moviments", idEmployee, TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString(), idEmployee, approved, true);
                            }

                            TimeTrackLogic.Logic.Core.CheckTrackingRequests(idMovement, "moviments", idEmployee, approved, false);
                        }

                        needToRecalc = true;
                    }
                }
            }
        }
        catch (Exception exc)
        {
            // Errors are logged only; the caller still goes on with the remaining columns and the
            // refresh.
            Log.Error(new StackTrace(exc, true).GetFrame(0).GetFileLineNumber().ToString() + " ProcessMovements: ", exc);
        }
    }

    protected void gridExceptionList_RowDeleting(object sender, ASPxDataDeletingEventArgs e)
    {

    }
}
