/*
 * Builds the actual-work report: on first load it restores the saved date range and sets up empty
 * result tables, and on the report button it collects employee ids, queries the reporting layer
 * and shows the result in the document viewer. ButtonGenerateReport_Click checks the dates and
 * fills employeesReport from the tree selection, unless the role limits the user to their own
 * data. It then calls GenerateData and GenerateReport in that order. GenerateData writes the
 * chosen dates back to EmployeeDetails and replaces the fields result and selectedEmployees, which
 * GenerateReport then reads. The extra-hours checkbox sets both a query flag and which report
 * class is built.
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

public class EfectiveWork : BasePageExtended
{
    #region Controls

    protected UpdatePanel UpdatePanel1;
    protected DevExpress.Web.ASPxImage PageHeaderImage;
    protected DevExpress.Web.ASPxLabel PageHeaderLabel;
    protected DevExpress.Web.ASPxButton ASPxButtonReport;
    protected DevExpress.Web.ASPxLabel ASPxLabel1;
    protected SelectionTree SelectionTree;
    protected DevExpress.Web.ASPxLabel ASPxLabel3;
    protected DevExpress.Web.ASPxDateEdit ASPxDateEdit1;
    protected DevExpress.Web.ASPxLabel ASPxLabel2;
    protected DevExpress.Web.ASPxDateEdit ASPxDateEdit2;
    /// <summary>
    /// Its checked state is read twice in one run: as a flag passed to ConsultData in GenerateData,
    /// and to choose the report class in GenerateReport.
    /// </summary>
    protected DevExpress.Web.ASPxCheckBox ASPxCheckBoxParamExtraHours;
    protected DevExpress.XtraReports.Web.ASPxWebDocumentViewer ASPxWebDocumentViewer1;

    #endregion

    //***********************************************
    //***********************************************
    //***********************************************
    #region page general methods

    private void Page_Load(object sender, System.EventArgs e)
    {

        // When ValidateUserAccess rejects this function id, setup stops here, so not even the
        // labels or breadcrumb are set.
        if (!ValidateUserAccess(time.track.logic.Oids.idFunctionstimetrackPortalReportsDayResume)) return;

        loadLanguageResources();

        if (!IsCallback && !IsPostBack) //if it is the first time the page loads, the data is initialized
        {
            AddViewPageAudit("ActualWork");
            // Restores the range saved by the last GenerateData call. EmployeeDayResume reads and
            // writes the same two EmployeeDetails fields, so the range carries over between both
            // pages.
            ASPxDateEdit1.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
            ASPxDateEdit2.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;
            InitData();
        }
    }

    //***********************************************

    private void loadLanguageResources()
    {
        // Runs on every request, postbacks included, because Page_Load calls it before the
        // first-load check.
        UpdateBreadcrumbText(Resx.Reports, Resx.ActualWork);
        SetActiveMenuItems("ParentReports", "ActualWork");

        //ID
        PageHeaderLabel.Text = Resx.ActualWork;
        ASPxLabel1.Text = Resx.Employees + ":";
        ASPxLabel3.Text = Resx.StartDate + ":";
        ASPxLabel2.Text = Resx.EndDate + ":";
        ASPxButtonReport.Text = Resx.SeeReport;
        ASPxCheckBoxParamExtraHours.Text = Resx.PresentExtraCaraterizedHours;
    }

    //***********************************************

    private void InitData()
    {
        //if the configuration is org maintenance the employee field will not be displayed
        if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
        {
            // Only the controls are hidden here; GenerateData and ButtonGenerateReport_Click check
            // the same role flag and use the logged-in employee's id instead of the tree
            // selection.
            SelectionTree.TreeDeps.Enabled = false;
            SelectionTree.TreeDeps.Visible = false;
            SelectionTree.DdNodes.Visible = false;
            ASPxLabel1.Visible = false;

        }
        //the result table is initialized with its structure for report generation

        result = new DataTable();
        // GenerateData overwrites result and selectedEmployees with the tables from ConsultData
        // before GenerateReport reads them, so editing these columns does not change what the
        // report receives.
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

        // On first load the full employee table is the default source list; the click handler
        // swaps in the tree selection for each run and sets the field back to null afterwards.
        employeesReport = TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees;
    }

    //***********************************************

    private void GenerateData()
    {
        try
        {
            // The dates are saved before the query, so they are kept even if ConsultData then
            // throws; Page_Load restores them on the next first visit.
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
                // Rows are read by the column "idEmployees", so any table assigned to
                // employeesReport, such as the one built in ButtonGenerateReport_Click, must use
                // that column name.
                for (int i = 0; i < employeesReport.Rows.Count; i++)
                    EmployeesReportList.Add(employeesReport.Rows[i]["idEmployees"].ToString());
            }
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
            // Of the ten tables passed by ref, only Result and ResultEmployeesSelected are kept;
            // the others are dropped when the method returns. Apart from ShowAbsencesColor and the
            // extra-hours checkbox, every flag is passed as false.
            Reporting.logicReportGeneral.ConsultData(TimeTrackLogic.Logic, EmployeesReportList, ASPxDateEdit1.Date, ASPxDateEdit2.Date,
              TimeTrackLogic.Logic.Parameters.ParametersDto.ShowAbsencesColor,
              false, false, false, false, false,
              ref Result, ref ResultAbbreviations, ref ResultShowToleranceToWorked, ref ResultHeaders,
              ref ResultJustificationTotal, ref ResultEmployeesSelected, ref ResultAnnotations, ref ResultJustification, ref ResultOvertime, ref ResultCompensations,
              false, ASPxCheckBoxParamExtraHours.Checked, false, false, false, false, false);


            result = Result;
            selectedEmployees = ResultEmployeesSelected;

            // The data is already stored at this point; the demo alert is shown in addition, and
            // the report still runs.
            if (TimeTrackLogic.Logic.Parameters.ParametersDto.PortalUseDemo)
                ShowAlertBox(Resx.PortalInDemoModeTheDataPresentedMayNotComplyWithTheFiltersApplied, "Info");
        }
        catch (Exception ex)
        {
            // The exception is logged and passed on, so the caller does not go on to
            // GenerateReport.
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
            // Hiding the viewer keeps a report from an earlier run from staying on screen next to
            // the no-data alert.
            ASPxWebDocumentViewer1.Visible = false;
            ShowAlertBox(Resx.ThereArentDataToGenerateTheReport, "Info");
            return;
        }

        //the report is opened

        if (ASPxCheckBoxParamExtraHours.Checked) //if the parameter extra hours is active then the calculations must be done and print the extra hours variables
        {
            // This variant also receives the company name; the variant without extra hours gets
            // only the tables, dates, title and brand config.
            XtraReportEfectiveWorkWithParamExtraHours subReport = new XtraReportEfectiveWorkWithParamExtraHours(TimeTrackLogic.Logic);
            subReport.addData(selectedEmployees, result, ASPxDateEdit1.Date, ASPxDateEdit2.Date, TimeTrackLogic.Logic.Parameters.ParametersDto.CompanyName, Resx.ActualWork, TimeTrackLogic.BrandConfig);
            ASPxWebDocumentViewer1.Visible = true;
            // The built report is wrapped in CachedReportSourceWeb for the viewer; each click
            // builds and opens a new report instance.
            CachedReportSourceWeb source = new CachedReportSourceWeb(subReport);
            ASPxWebDocumentViewer1.OpenReport(source);  
        }
        else //print the report without the extra hours parameters
        {
            EmplEfectiveWorkXtraReport subReport = new EmplEfectiveWorkXtraReport(TimeTrackLogic.Logic);
            subReport.addData(selectedEmployees, result, ASPxDateEdit1.Date, ASPxDateEdit2.Date, Resx.ActualWork, TimeTrackLogic.BrandConfig);
            ASPxWebDocumentViewer1.Visible = true;
            CachedReportSourceWeb source = new CachedReportSourceWeb(subReport);
            ASPxWebDocumentViewer1.OpenReport(source);
        }
    }

    #endregion


    //***********************************************
    //***********************************************
    //***********************************************
    #region buttons methods

    protected void ButtonGenerateReport_Click(object sender, System.EventArgs e)
    {
        //if the start and end dates are incorrect, it shows error message
        if (ASPxDateEdit1.Date > ASPxDateEdit2.Date)
        {
            // Equal start and end dates pass this check.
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
                    // In this branch GenerateData ignores employeesReport and queries only the
                    // logged-in employee's id.
                    GenerateData();
                    GenerateReport();
                }
                else
                {
                    // Each selected node's Id is looked up in AllAuxTab.Employees. A node whose Id
                    // matches no employee row is skipped, and a repeated Id adds a repeated row.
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
                    // skipped and the field keeps the selection.
                    employeesReport = tbEmployees;
                    GenerateData();
                    GenerateReport();
                    tbEmployees = null;
                    employeesReport = null;
                }
            }
            catch (Exception ex)
            {
                // GenerateData logs and rethrows its own exceptions, so an error raised there is
                // logged twice.
                Log.Error("", ex);
                ASPxWebDocumentViewer1.Visible = false;
                ShowAlertBox(Resx.ThereArentDataToGenerateTheReport, "Error");
            }
        }
    }

    #endregion
}
