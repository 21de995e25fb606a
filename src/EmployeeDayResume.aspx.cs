/*
 * Serves four daily-summary report variants from one page, chosen by query-string flags: night
 * work, weekly, daily with extra hours, or simple. Page_Load reads the flags on every request.
 * HasReportFunction, loadLanguageResources and GenerateReport test them in the same order, so they
 * agree on one variant. Both buttons go through Consult, which checks access and dates and fills
 * employeesReport from the tree before calling GenerateData and then GenerateReport. The
 * recalculation button first recalculates the selected range. GenerateData keeps only two query
 * outputs, in result and selectedEmployees.
 */
using DevExpress.Data;
using DevExpress.Web.ASPxTreeList;
using DevExpress.XtraReports.UI;
using DevExpress.XtraReports.Web;
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using time.track.logic;
using time.track.logic.Resources.Localization;
using static time.track.utils.Shared;

public partial class EmployeeDayResume : BasePageExtended
{
    #region Controls

    protected UpdatePanel UpdatePanel1;
    protected DevExpress.Web.ASPxImage PageHeaderImage;
    protected DevExpress.Web.ASPxLabel PageHeaderLabel;
    protected DevExpress.Web.ASPxButton ASPxButton1;
    protected DevExpress.Web.ASPxButton ASPxButtonReport;
    protected DevExpress.Web.ASPxLabel ASPxLabel1;
    protected SelectionTree SelectionTree;
    protected DevExpress.Web.ASPxLabel ASPxLabel3;
    protected DevExpress.Web.ASPxDateEdit ASPxDateEdit1;
    protected DevExpress.Web.ASPxLabel ASPxLabel2;
    protected DevExpress.Web.ASPxDateEdit ASPxDateEdit2;
    /// <summary>
    /// Passed to ConsultData in GenerateData along with the location and justification checkboxes;
    /// none of the three changes which report class is built.
    /// </summary>
    protected DevExpress.Web.ASPxCheckBox ASPxCheckBoxShowMovementsDetailsInObservations;
    protected DevExpress.Web.ASPxCheckBox ASPxCheckBoxShowMovementsLocation;
    protected DevExpress.Web.ASPxCheckBox ASPxCheckBoxShowJustification;
    protected DevExpress.XtraReports.Web.ASPxWebDocumentViewer ASPxWebDocumentViewer1;

    #endregion

    //***********************************************
    //***********************************************
    //***********************************************
    #region page general methods

    private void Page_Load(object sender, System.EventArgs e)
    {
        // Checks general page access without a function id; the function for the requested variant
        // is checked afterwards by HasReportFunction.
        if (!ValidateUserAccess()) return;

        //the report type will be taken from the query string
        showExtraHours = SharedUtils.GetBool(Request.QueryString["extraHours"], true);
        nightWork = SharedUtils.GetBool(Request.QueryString["nightWork"], false);
        weekreport = SharedUtils.GetBool(Request.QueryString["weekreport"], false);

        // Because this runs before the function check, the header, menu and breadcrumb match the
        // requested variant even when the access alert is shown.
        loadLanguageResources();

        if (!HasReportFunction())
        {
            ShowAlertBox(Resx.YouAreNotAllowedToAccessThisPage, "Warning", TimeTrackLogic.Logic.EmployeeDetails.HomeUrl);
            return;
        }

        if (!IsCallback && !IsPostBack) //if it is the first time the page loads, the data is initialized
        {
            AddViewPageAudit("ReportDailySummary");
            // Restores the range last saved by GenerateData; EfectiveWork reads and writes the
            // same EmployeeDetails fields, so the range carries over between both pages.
            ASPxDateEdit1.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
            ASPxDateEdit2.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;
            InitData();
        }
    }

    //***********************************************

    private bool HasReportFunction()
    {
        //the function checked is the one of the report that will be generated
        if (nightWork)
            return TimeTrackLogic.Logic.FunctionExists(time.track.logic.Oids.idFunctionstimetrackPortalReportEmployeesNightWork);
        // The order of these checks decides the variant: with nightWork and weekreport both true,
        // only the night-work function is checked, which matches the report GenerateReport builds.
        if (weekreport)
            return TimeTrackLogic.Logic.FunctionExists(time.track.logic.Oids.idFunctionstimetrackPortalReportsDayResumeWeek);
        if (showExtraHours)
            return TimeTrackLogic.Logic.FunctionExists(time.track.logic.Oids.idFunctionstimetrackPortalReportsDayResume);
        // Reached only when all three flags are false, the simple-summary case, which requires no
        // function.
        return true;
    }

    //***********************************************

    private void loadLanguageResources()
    {
        //if the type of report to show is the one of night hours
        if (nightWork)
        {
            //ID
            PageHeaderLabel.Text = Resx.DayResumeWithNightHours;
            SetActiveMenuItems("ParentReports", "DayResumeWithNightHours");
        }
        else
        if (weekreport)
        {
            //ID
            PageHeaderLabel.Text = Resx.ReportDailySummary;
            // The weekly and extra-hours variants share this header text but mark different menu
            // items.
            SetActiveMenuItems("ParentReports", "ReportDayResumeWeek");
        }
        else if (showExtraHours)
        {
            //ID
            PageHeaderLabel.Text = Resx.ReportDailySummary;
            SetActiveMenuItems("ParentReports", "ReportDailySummary");
        }
        else
        {
            //ID
            PageHeaderLabel.Text = Resx.ReportSimpleDayResume;
            SetActiveMenuItems("ParentReports", "ReportSimpleDayResume");
        }

        // Uses the header text chosen in the branch above, so it must stay after that branch.
        UpdateBreadcrumbText(Resx.Reports, PageHeaderLabel.Text);
        
        ASPxLabel1.Text = Resx.Employees + ":";
        ASPxLabel3.Text = Resx.StartDate + ":";
        ASPxLabel2.Text = Resx.EndDate + ":";
        ASPxButtonReport.Text = Resx.SeeReport;
        ASPxCheckBoxShowMovementsLocation.Text = Resx.ShowOriginOfMovementsManualMAutomaticATerminalT;
        ASPxCheckBoxShowJustification.Text = Resx.JustifyAbsences;
    }

    //***********************************************

    protected void ASPxButtonRecalc_Click(object sender, EventArgs e)
    {
        // Takes the same path as the report button, except that GenerateData first recalculates
        // the data for the selected employees and range.
        Consult(true);
    }

    //***********************************************

    private void InitData()
    {
        //if the configuration is org maintenance the employee field will not be displayed
        if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
        {
            // Only the controls are hidden; Consult and GenerateData check the same role flag and
            // use the logged-in employee's id instead of the tree.
            SelectionTree.TreeDeps.Enabled = false;
            SelectionTree.TreeDeps.Visible = false;
            SelectionTree.DdNodes.Visible = false;
            ASPxLabel1.Visible = false;
        }

        
        //the result table is initialized with its structure for report generation
        result = new DataTable();
        // GenerateData replaces result and selectedEmployees with ConsultData's tables before
        // GenerateReport reads them, so these columns never reach a report.
        result.Columns.Add("idEmployee", typeof(string));
        result.Columns.Add("number", typeof(int));
        result.Columns.Add("name", typeof(string));
        result.Columns.Add("depName", typeof(string));
        result.Columns.Add("date", typeof(string));
        result.Columns.Add("weekDayName", typeof(string));
        result.Columns.Add("weekCalc", typeof(int));

        result.Columns.Add("movEntry1", typeof(string));
        result.Columns.Add("movExit1", typeof(string));
        result.Columns.Add("movEntry2", typeof(string));
        result.Columns.Add("movExit2", typeof(string));
        result.Columns.Add("movEntry3", typeof(string));
        result.Columns.Add("movExit3", typeof(string));
        result.Columns.Add("movEntry4", typeof(string));
        result.Columns.Add("movExit4", typeof(string));
        result.Columns.Add("movEntry5", typeof(string));
        result.Columns.Add("movExit5", typeof(string));

        result.Columns.Add("expectedHours", typeof(string));
        result.Columns.Add("efectiveHours", typeof(string));
        result.Columns.Add("extraHours", typeof(string));
        result.Columns.Add("late", typeof(string));
        result.Columns.Add("extraInfo", typeof(string));
        result.Columns.Add("absenceInfo", typeof(string));
        result.Columns.Add("hasErrors", typeof(string));
        result.Columns.Add("HoursExpectedWork", typeof(float));
        result.Columns.Add("HoursEfectiveWork", typeof(float));
        result.Columns.Add("HoursLateTime", typeof(float));
        result.Columns.Add("HoursExtra", typeof(float));


        //the selectedEmployees table is initialized with its structure for report generation
        selectedEmployees = new DataTable();
        selectedEmployees.Columns.Add("idEmployee", typeof(string));
        selectedEmployees.Columns.Add("number", typeof(string));
        selectedEmployees.Columns.Add("name", typeof(string));
        selectedEmployees.Columns.Add("depName", typeof(string));

        // The default source list on first load; Consult swaps in the tree selection for each run
        // and sets the field to null afterwards.
        employeesReport = TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees;
    }

    //***********************************************
    private void GenerateData(bool recalc)
    {
        try
        {
            // Saved before the recalculation and the query, so the range is kept even if either
            // throws.
            TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters = ASPxDateEdit1.Date;
            TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters = ASPxDateEdit2.Date;
            //the selected employees must be extracted
            var EmployeesReportList = new ArrayList();

            //if the configuration is org maintenance, the data queried will be that of the logged in employee
            if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
            {
                EmployeesReportList.Add(TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString());
            }
            else
            {
                // Rows are read by the column "idEmployees", the name Consult also gives its
                // table.
                for (int i = 0; i < employeesReport.Rows.Count; i++)
                    EmployeesReportList.Add(employeesReport.Rows[i]["idEmployees"].ToString());
            }


            // Recalculation runs before ConsultData, over the same employees and dates, so the
            // query comes after the recalculation has finished.
            if (recalc) TimeTrackLogic.Logic.Core.ReportRecalData(EmployeesReportList, ASPxDateEdit1.Date, ASPxDateEdit2.Date);
            
            //variables that will be used as parameters of the method "consultData" of the logicReportGeneral class
            DataTable Result = new DataTable();
            DataTable ResultEmployeesSelected = new DataTable();
            DataTable ResultAnnotations = new DataTable();
            DataTable ResultAbbreviations = new DataTable();
            DataTable ResultShowToleranceToWorked = new DataTable();
            DataTable ResultHeaders = new DataTable();
            DataTable ResultJustification = new DataTable();
            DataTable ResultJustificationTotal = new DataTable();
            DataTable ResultOvertime = new DataTable();
            DataTable ResultCompensations = new DataTable();
            // Three checkboxes feed this call: justification and movement details go among the
            // first flags, and movement location among the last. ShowAbsencesColor comes from the
            // parameters, and every other flag is false. Only Result and ResultEmployeesSelected
            // are kept afterwards.
            Reporting.logicReportGeneral.ConsultData(TimeTrackLogic.Logic, EmployeesReportList, ASPxDateEdit1.Date, ASPxDateEdit2.Date,
              TimeTrackLogic.Logic.Parameters.ParametersDto.ShowAbsencesColor,
              ASPxCheckBoxShowJustification.Checked, false, false, false, ASPxCheckBoxShowMovementsDetailsInObservations.Checked,
              ref Result, ref ResultAbbreviations, ref ResultShowToleranceToWorked, ref ResultHeaders,
              ref ResultJustificationTotal, ref ResultEmployeesSelected, ref ResultAnnotations, ref ResultJustification, ref ResultOvertime, ref ResultCompensations,
              false, false, ASPxCheckBoxShowMovementsLocation.Checked, false, false, false, false);


            result = Result;
            selectedEmployees = ResultEmployeesSelected;

            // Shown after a successful query; the report still runs.
            if (TimeTrackLogic.Logic.Parameters.ParametersDto.PortalUseDemo)
                ShowAlertBox(Resx.PortalInDemoModeTheDataPresentedMayNotComplyWithTheFiltersApplied, "Info");
        }
        catch (Exception ex)
        {
            // The exception is logged and passed on, so Consult does not go on to GenerateReport.
            Log.Error("", ex);
            throw;
        }
    }

    //***********************************************

    private void GenerateReport()
    {
        //only runs the report if there is data to print on it
        if (result == null || result.Rows.Count == 0)
        {
            // Hiding the viewer keeps an earlier report from staying on screen next to the no-data
            // alert.
            ASPxWebDocumentViewer1.Visible = false;
            ShowAlertBox(Resx.ThereArentDataToGenerateTheReport, "Info");
            return;
        }

        //it is checked if it is to print the report with the night hours
        //the report is opened
        CachedReportSourceWeb source;
        // Same precedence as HasReportFunction, so the report built always belongs to the function
        // that was checked.
        if (nightWork) //print night hours report
        {
            XtraReportEmployeesNightWork subReportNightWork = new XtraReportEmployeesNightWork(TimeTrackLogic.Logic);
            subReportNightWork.addData(selectedEmployees, result, ASPxDateEdit1.Date, ASPxDateEdit2.Date, TimeTrackLogic.Logic.Parameters.ParametersDto.CompanyName, "", TimeTrackLogic.BrandConfig);
            source = new CachedReportSourceWeb(subReportNightWork);
        }
        else
        if (weekreport) //print weekly report
        {
            // The weekly variant takes its title text through the constructor. The weekly and
            // extra-hours variants receive no company name, while the night-work and simple
            // variants do.
            EmplDayResumeMovs_WeekXtraReport subReport = new EmplDayResumeMovs_WeekXtraReport(TimeTrackLogic.Logic, Resx.DaillySummary);
            subReport.addData(selectedEmployees, result, ASPxDateEdit1.Date, ASPxDateEdit2.Date, "", TimeTrackLogic.BrandConfig);
            source = new CachedReportSourceWeb(subReport);
        } else
        if (showExtraHours) //print report with extra hours
        {
            EmplDayResumeMovsXtraReport subReport = new EmplDayResumeMovsXtraReport(TimeTrackLogic.Logic);
            subReport.addData(selectedEmployees, result, ASPxDateEdit1.Date, ASPxDateEdit2.Date, "", TimeTrackLogic.BrandConfig);
            source = new CachedReportSourceWeb(subReport);
        }
        else //print simple daily summary report
        {
            // Reached when all three flags are false; only this variant takes its title from
            // Resx.DailySummaryByEmployee.
            EmplDayResumeMovsWithoutExtraHoursXtraReport subReport = new EmplDayResumeMovsWithoutExtraHoursXtraReport(TimeTrackLogic.Logic);
            subReport.addData(selectedEmployees, result, ASPxDateEdit1.Date, ASPxDateEdit2.Date, TimeTrackLogic.Logic.Parameters.ParametersDto.CompanyName, Resx.DailySummaryByEmployee, TimeTrackLogic.BrandConfig);
            source = new CachedReportSourceWeb(subReport);
        }

        ASPxWebDocumentViewer1.Visible = true;
        ASPxWebDocumentViewer1.OpenReport(source);
    }

    #endregion

    //***********************************************
    //***********************************************
    //***********************************************
    #region buttons methods

    protected void ButtonGenerateReport_Click(object sender, System.EventArgs e)
    {
        // The report button runs without recalculation.
        Consult(false);
    }

    /// <summary>
    /// Returning from Page_Load does not stop ASP.NET from running click handlers, so the function
    /// check is repeated here, using the flags Page_Load has just re-read.
    /// </summary>
    private void Consult(bool recalc)
    {
        if (!HasReportFunction())
        {
            ShowAlertBox(Resx.YouAreNotAllowedToAccessThisPage, "Warning", TimeTrackLogic.Logic.EmployeeDetails.HomeUrl);
            return;
        }

        //if the start and end dates are incorrect, it shows error message
        if (ASPxDateEdit1.Date > ASPxDateEdit2.Date)
        {
            ShowAlertBox(Resx.TheStartDateMayNotExceedTheEndDate, "Error");
        }
        else
        {
            //create a table that will include the code, number, name and department of each selected employee
            var tbEmployees = new DataTable();
            // The column name "idEmployees" must match the one GenerateData reads from
            // employeesReport.
            tbEmployees.Columns.Add("idEmployees", typeof(string));
            tbEmployees.Columns.Add("number", typeof(int));
            tbEmployees.Columns.Add("name", typeof(string));
            tbEmployees.Columns.Add("department", typeof(string));

            try
            {
                if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
                {
                    // In this branch GenerateData ignores employeesReport and uses the logged-in
                    // employee's id.
                    GenerateData(recalc);
                    GenerateReport();
                }
                else
                {
                    // A selected node whose Id has no row in AllAuxTab.Employees is skipped; a
                    // repeated Id adds a repeated row.
                    foreach (TreeListNode n in SelectionTree.TreeDeps.GetSelectedNodes())
                    {
                        DataRow[] foundRows = TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees.Select(String.Format("idEmployees = '{0}'", ((time.track.logic.Dtos.TreeDto)n.DataItem).Id.ToString()));
                        if (foundRows.Length > 0)
                        {
                            // Convert.ToInt32 throws on a null or non-numeric number value; the
                            // catch below then hides the viewer and shows the no-data error.
                            tbEmployees.Rows.Add(((time.track.logic.Dtos.TreeDto)n.DataItem).Id.ToString(), Convert.ToInt32(foundRows[0]["number"]), foundRows[0]["name"].ToString(), foundRows[0]["department"].ToString());
                        }
                    }

                    //it must be ensure that there is at least one employee selected
                    if (tbEmployees.Rows.Count == 0)
                    {
                        ShowAlertBox(Resx.YouMustSelectAtLeastOneEmployee, "Warning");
                        return;
                    }

                    // employeesReport holds the selection only for this run and is cleared after
                    // the report opens; if GenerateData or GenerateReport throws, the clearing is
                    // skipped.
                    employeesReport = tbEmployees;
                    GenerateData(recalc);
                    GenerateReport();
                    tbEmployees = null;
                    employeesReport = null;
                }
            }
            catch (Exception ex)
            {
                // GenerateData logs the exceptions it rethrows, so those are logged twice.
                Log.Error("", ex);
                ASPxWebDocumentViewer1.Visible = false;
                ShowAlertBox(Resx.ThereArentDataToGenerateTheReport, "Error");
            }
        }
    }

    #endregion


}
