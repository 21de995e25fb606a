/*
 * Builds a daily summary report of each employee's entries, exits and expected, effective, extra
 * and late hours over a date range. Page_Load checks access, sets the labels and, on the first
 * request, seeds the dates and prepares empty tables, defaulting the employee source to all
 * employees. The click handler fills the employeesReport field from the selected tree nodes.
 * GenerateData then queries logicReportTaskManagementDayResume.ConsultData, sorts the rows and
 * drops employees with no rows. GenerateReport shows the result in the web viewer. Users limited
 * to their own data skip the tree and get a report for themselves alone.
 */
using DevExpress.Web;
using DevExpress.Web.ASPxTreeList;
using DevExpress.XtraReports.Web;
using System;
using System.Collections;
using System.Data;
using System.Web.UI;
using Reporting;
using time.track;
using time.track.logic;
using time.track.logic.Dtos;
using static time.track.utils.Shared;
using time.track.logic.Resources.Localization;

public partial class ReportTaskManagementDayResume : BasePageExtended
{
    #region events
    private void Page_Load(object sender, EventArgs e)
    {
        #region UserValidation
        // When the access check fails the handler returns before labels or data are set up.
        if (!ValidateUserAccess(licenceToCheck: TimeTrackLogic?.fLicence?.ModuleTaskManagement))
            return;
        #endregion UserValidation

        loadLanguageResources();

        if (!IsCallback && !IsPostBack)
        {
            AddViewPageAudit("ReportDailySummary");
            // The date editors are seeded only on the first request, so postbacks keep the dates
            // the user entered.
            ASPxDateEdit1.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
            ASPxDateEdit2.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;

            InitData();
        }
    }

    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resx.TaskManagement, Resx.ReportDailySummary);
        SetActiveMenuItems("ParentTaskManagement", "ReportTaskManagementDayResume");

        PageHeaderLabel.Text = Resx.ReportDailySummary;
        ASPxLabel1.Text = Resx.Employees + ":";
        ASPxLabel3.Text = Resx.StartDate + ":";
        ASPxLabel2.Text = Resx.EndDate + ":";
        ASPxButtonReport.Text = Resx.GenerateReport;

    }
    #endregion events

    #region methods
    private void InitData()
    {
        // Users limited to their own data cannot pick employees, so the tree, its dropdown and its
        // label are hidden; the click handler skips the tree for them as well.
        if(TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
        {
            this.SelectionTree.TreeDeps.Enabled = false;
            this.SelectionTree.TreeDeps.Visible = false;
            this.SelectionTree.DdNodes.Visible = false;
            ASPxLabel1.Visible = false;
        }

        // This schema only holds until the first report, because GenerateData replaces the field
        // with the table ConsultData returns.
        result = new System.Data.DataTable();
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

        selectedEmployees = new System.Data.DataTable();
        selectedEmployees.Columns.Add("idEmployee", typeof(string));
        selectedEmployees.Columns.Add("number", typeof(string));
        selectedEmployees.Columns.Add("name", typeof(string));
        selectedEmployees.Columns.Add("depName", typeof(string));

        // This default covers every employee; the click handler replaces it with the selected
        // employees before calling GenerateData.
        employeesReport = TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees;
    }

    private void GenerateData()
    {
        try
        {

            // The filters are saved before any query, so the chosen range persists even when the
            // query later fails.
            TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters = ASPxDateEdit1.Date;
            TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters = ASPxDateEdit2.Date;

            ArrayList employeeArrayList = new ArrayList();

            string empsList = "";

            if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
            {

                // The selected list gets a single row for the current user, and the department
                // text is left empty.
                employeeArrayList.Add(TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString());

                DataTable employeeA = TimeTrackLogic.Logic.DbMethods.getEmployee(TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString(), false);

                if (employeeA != null && employeeA.Rows.Count > 0)
                {
                    // The number is converted to int but stored in a string column, so the table
                    // keeps it as text.
                    selectedEmployees.Rows.Add(
                        new object[]
                        {
                        TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString(),
                        Convert.ToInt32(employeeA.Rows[0]["number"]),
                        employeeA.Rows[0]["name"].ToString(),
                        ""
                        });
                }
            }
            else
            {

                // Every employee in employeesReport is added to the query list and to the selected
                // list. For ids 5 and 9, empsList becomes '5', '9'.
                for (int i = 0; i < employeesReport.Rows.Count; i++)
                {
                    employeeArrayList.Add(employeesReport.Rows[i]["idEmployees"].ToString());
                    if (empsList != "")
                    {
                        empsList += ", ";
                    }
                    empsList += string.Format("'{0}'", employeesReport.Rows[i]["idEmployees"].ToString());

                    selectedEmployees.Rows.Add(
                    new object[]
                    {
                        employeesReport.Rows[i]["idEmployees"].ToString(),
                        Convert.ToInt32(employeesReport.Rows[i]["number"]),
                        employeesReport.Rows[i]["name"].ToString(),
                        ""
                    });
                }
            }
            DataTable result = new System.Data.DataTable();
            // ConsultData fills the local result through a ref parameter; this local hides the
            // result field until the assignment at the end.
            Reporting.logicReportTaskManagementDayResume.ConsultData(TimeTrackLogic.Logic, empsList, ASPxDateEdit1.Date, ASPxDateEdit2.Date, ref result);

            DataView dv = result.DefaultView;
            // Sorting the default view and calling ToTable materializes the rows in ascending
            // employee number order.
            dv.Sort = "number";
            result = dv.ToTable();

            try
            {
                // Rows are removed from a copy because removing rows from the collection being
                // enumerated would throw.
                DataTable newDataTable = selectedEmployees.Copy();
                foreach (DataRow dr in selectedEmployees.Rows)
                {
                    // The result table names its id column idEmployees, while the selected table
                    // uses idEmployee; an employee with no result rows is dropped from the report.
                    if (result.Select(string.Format("idEmployees = '{0}' ", dr["idEmployee"])).Length == 0)
                    {
                        DataRow[] row = newDataTable.Select(string.Format("idEmployee = '{0}'", dr["idEmployee"]));
                        if (row.Length > 0)
                        {
                            newDataTable.Rows.Remove(row[0]);
                        }
                    }
                }

                selectedEmployees = newDataTable;
            }
            catch (Exception ex)
            {
                // If pruning fails, the error is logged and selectedEmployees keeps its unpruned
                // rows, but the sorted result is still stored below.
                Log.Error("", ex);
            }

            // The field is set only after sorting and pruning, so GenerateReport reads the final
            // table.
            this.result = result;
        }
        catch (Exception ex)
        {
            Log.Error("", ex);
        }
    }

    private void GenerateReport()
    {
        // A null or empty result hides the viewer and shows an info alert instead of an empty
        // report.
        if (result == null || result.Rows.Count == 0)
        {
            ASPxWebDocumentViewer1.Visible = false;
            ShowAlertBox(Resx.ThereArentDataToGenerateTheReport, "Info", "");
            return;
        }
        XtraReportReportTaskManagementDayResume report = new XtraReportReportTaskManagementDayResume(TimeTrackLogic.Logic);
        // The company name from the parameters and the localized title go into the report header
        // along with the two tables and the date range.
        report.addData(selectedEmployees, result, ASPxDateEdit1.Date, ASPxDateEdit2.Date, TimeTrackLogic.Logic.Parameters.ParametersDto.CompanyName,Resx.DaillySummary,TimeTrackLogic.BrandConfig);

        ASPxWebDocumentViewer1.Visible = true;
        CachedReportSourceWeb source = new CachedReportSourceWeb(report);
        ASPxWebDocumentViewer1.OpenReport(source);
    }

    protected void ButtonGenerateReport_Click(object sender, EventArgs e)
    {
        // Only a start later than the end is rejected; equal dates produce a single-day report.
        if (ASPxDateEdit1.Date > ASPxDateEdit2.Date)
        {
            ShowAlertBox(Resx.TheStartDateMayNotExceedTheEndDate, "Error", "");

            return;
        }

        // This local hides the employeesReport field and uses the column names GenerateData reads
        // from it.
        DataTable employeesReport = new DataTable();

        employeesReport.Columns.Add("idEmployees", typeof(string));
        employeesReport.Columns.Add("number", typeof(int));
        employeesReport.Columns.Add("name", typeof(string));
        employeesReport.Columns.Add("department", typeof(string));
        try
        {
            // For self-only users the field keeps the value from InitData, and GenerateData
            // ignores it in that branch.
            if(TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
            {
                GenerateData();
                GenerateReport();
                return;
            }

            // Selected node ids are matched against the full employee table; nodes that are not
            // employees, such as department nodes, add no row.
            foreach (TreeListNode tln in this.SelectionTree.TreeDeps.GetSelectedNodes())
            {
                var rows = TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees.Select(string.Format("idEmployees = '{0}'", ((TreeDto)tln.DataItem).Id.ToString()));

                if (rows.Length > 0)
                {
                    employeesReport.Rows.Add(((TreeDto)tln.DataItem).Id.ToString(), Convert.ToInt32(rows[0]["number"]), rows[0]["name"].ToString(), rows[0]["department"].ToString());
                }
            }
            if (employeesReport.Rows.Count == 0)
            {
                ShowAlertBox(Resx.YouMustSelectAtLeastOneEmployee, "Warning", "");
                return;
            }

            // The field must be set before GenerateData, which reads the employee list from the
            // field and not from a parameter.
            this.employeesReport = employeesReport;
            GenerateData();
            GenerateReport();
            employeesReport = null;
            // Both the local and the field are cleared after the report, so a later GenerateData
            // call needs a new selection.
            this.employeesReport = null;
        }
        catch (Exception ex)
        {
            Log.Error("", ex);
        }
    }
    #endregion methods
}
