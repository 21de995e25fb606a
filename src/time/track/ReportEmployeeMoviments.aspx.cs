/*
 * Lists raw clock movements per employee over a date range in a DevExpress report viewer. On the
 * first load, Page_Load restores the last range and InitData prepares defaults. The report button
 * validates the dates, resets idLastEmployee, collects the chosen employees into employeesReport,
 * and runs GenerateData and then GenerateReport. GenerateData rebuilds result and
 * selectedEmployees and calls AddEmployeeMovements once per employee, which queries and appends
 * that employee's movements. GenerateReport hands result to EmplTratedMovsXtraReport. Failures are
 * logged and not rethrown at each of these levels.
 */
using DevExpress.Utils;
using DevExpress.Web;
using DevExpress.Web.ASPxTreeList;
using DevExpress.XtraReports.Web;
using time.track.logic.Dtos;
using System;
using System.Data;
using System.Web.UI.WebControls;
using time.track.logic.Resources.Localization;
using time.track.logic;
using DataLayer;

namespace time.track
{
    public partial class ReportEmployeeMoviments : BasePageExtended
    {

        /// <summary>
        /// Runs per request. Access and captions are handled each time, and dates and defaults only
        /// on the first non-postback, non-callback load.
        /// </summary>
        private void Page_Load(object sender, EventArgs e)
        {
            // Access is checked against the movements-report function id, and nothing else runs if
            // it fails.
            if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalReportsMoviments))
                return;
            
            // Runs before the first-load check so captions persist across postbacks.
            loadLanguageResources();

            if (!IsCallback && !IsPostBack)
            {
                AddViewPageAudit("ReportMoviments");
                // The range shown is the one GenerateData last stored in EmployeeDetails.
                ASPxDateEdit1.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
                ASPxDateEdit2.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;
                InitData();
            }
        }

        /// <summary>
        /// Breadcrumb and menu entries sit under the employees section here; captions come from
        /// Resx with colons appended.
        /// </summary>
        private void loadLanguageResources()
        {
            UpdateBreadcrumbText(Resx.Employees, Resx.ReportMoviments);
            SetActiveMenuItems("ParentEmployees", "ReportMoviments");

            PageHeaderLabel.Text = Resx.ReportMoviments;
            ASPxLabel1.Text = Resx.Employees + ":";
            ASPxLabel3.Text = Resx.StartDate + ":";
            ASPxLabel2.Text = Resx.EndDate + ":";
            ASPxButtonReport.Text = Resx.GenerateReport;
        }

        /// <summary>
        /// Hides the selection controls for own-data users and loads an initial movements table
        /// plus the default employee source.
        /// </summary>
        private void InitData()
        {
            if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
            {
                SelectionTree.TreeDeps.Enabled = false;
                SelectionTree.TreeDeps.Visible = false;
                SelectionTree.DdNodes.Visible = false;
                ASPxLabel1.Visible = false;
            }

            // Fills result with an initial query for the editors' dates. GenerateData later
            // discards it and builds a new table.
            result = TimeTrackLogic.Logic.DbMethods.GetLastEmployeeMovimentsFrominterval("2f890c23-f934-4b95-ad6d-8a7cbda52b22", ASPxDateEdit1.Date, ASPxDateEdit2.Date, true);

            selectedEmployees = new DataTable();
            selectedEmployees.Columns.Add("idEmployee", typeof(string));
            selectedEmployees.Columns.Add("number", typeof(string));
            selectedEmployees.Columns.Add("name", typeof(string));
            selectedEmployees.Columns.Add("depName", typeof(string));

            // The default source is all employees. Tree users get their selection assigned by the
            // click handler before GenerateData reads it.
            employeesReport = TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees;
        }

        /// <summary>
        /// Saves the range, recreates result and selectedEmployees, and appends movements for each
        /// employee in turn.
        /// </summary>
        private void GenerateData()
        {
            try
            {
                // Stored first so the next first load restores this range even if later steps
                // fail.
                TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters = ASPxDateEdit1.Date;
                TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters = ASPxDateEdit2.Date;

                result?.Rows.Clear();
                result = new DataTable();

                // The column order must match the positional Rows.Add in AddEmployeeMovements.
                result.Columns.Add("idEmployee", typeof(string));
                result.Columns.Add("number", typeof(int));
                result.Columns.Add("name", typeof(string));
                result.Columns.Add("depName", typeof(string));
                result.Columns.Add("date", typeof(string));
                result.Columns.Add("time", typeof(string));
                result.Columns.Add("mtName", typeof(string));
                result.Columns.Add("deviceName", typeof(string));
                result.Columns.Add("justification", typeof(string));

                // Rebuilt on each run; AddEmployeeMovements adds its rows.
                selectedEmployees = new DataTable();
                selectedEmployees.Columns.Add("idEmployee", typeof(string));
                selectedEmployees.Columns.Add("number", typeof(string));
                selectedEmployees.Columns.Add("name", typeof(string));
                selectedEmployees.Columns.Add("depName", typeof(string));

                // Own-data users query only themselves. Otherwise each row of employeesReport
                // supplies an idEmployees value, so that column must exist.
                if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
                {
                    AddEmployeeMovements(TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString());
                }
                else
                {
                    for (int i = 0; i < employeesReport.Rows.Count; i++)
                    {
                        string idEmployee = employeesReport.Rows[i]["idEmployees"].ToString();
                        AddEmployeeMovements(idEmployee);
                    }
                }
            }
            catch (Exception e)
            {
                // The exception is only logged, so GenerateReport still runs with whatever rows
                // were appended.
                time.track.utils.Shared.Log.Error("", e);
            }
        }

        /// <summary>
        /// Queries one employee's movements and appends them to result. Its own catch means one
        /// failing employee does not stop the others.
        /// </summary>
        private void AddEmployeeMovements(string idEmployee)
        {
            try
            {
                // The range covers whole days. The start is cut to midnight, and the end becomes
                // one second before the next midnight, so an end date at 00:00 still includes
                // movements up to 23:59:59 of that day.
                var dt = TimeTrackLogic.Logic.DbMethods.GetLastEmployeeMovimentsFrominterval(idEmployee, ASPxDateEdit1.Date.Date, ASPxDateEdit2.Date.Date.AddDays(1).AddSeconds(-1), true);

                if (dt != null)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        string num = dt.Rows[i]["number"].ToString();
                        string name = dt.Rows[i]["name"].ToString();
                        string depName = dt.Rows[i]["depName"].ToString();

                        // Values are positional and follow the column order built in GenerateData.
                        // The source date value goes into both the date and the time columns.
                        result.Rows.Add(dt.Rows[i]["idEmployees"], dt.Rows[i]["number"], dt.Rows[i]["name"],
                            dt.Rows[i]["depName"], dt.Rows[i]["date"], dt.Rows[i]["date"], dt.Rows[i]["mtName"].ToString(), dt.Rows[i]["deviceName"], dt.Rows[i]["justification"]);

                        if (idLastEmployee != idEmployee)
                        {
                            selectedEmployees.Rows.Add(idEmployee, num, name, depName);
                        }
                    }

                    // Updated only when the query returned a table, and compared in the check
                    // above on later calls.
                    idLastEmployee = idEmployee;
                }
            }
            catch (Exception e)
            {
                time.track.utils.Shared.Log.Error("", e);
            }
        }

        /// <summary>
        /// Hides the viewer with a no-data notice when result is null or empty; otherwise it opens
        /// the movements report.
        /// </summary>
        private void GenerateReport()
        {
            if (result == null || result.Rows.Count == 0)
            {
                ASPxWebDocumentViewer1.Visible = false;
                ShowAlertBox(Resx.ThereArentDataToGenerateTheReport, "Info", "");
            }
            else
            {
                EmplTratedMovsXtraReport report = new EmplTratedMovsXtraReport(TimeTrackLogic.Logic);
                // Passes the same whole-day range used by the query, so the report's range matches
                // its rows.
                report.addData(result, ASPxDateEdit1.Date.Date, ASPxDateEdit2.Date.Date.AddDays(1).AddSeconds(-1), TimeTrackLogic.BrandConfig);
                ASPxWebDocumentViewer1.Visible = true;
                CachedReportSourceWeb src = new CachedReportSourceWeb(report);
                this.ASPxWebDocumentViewer1.OpenReport(src);
            }
        }

        /// <summary>
        /// Validates the range, prepares state, and runs GenerateData and GenerateReport in that
        /// order.
        /// </summary>
        protected void ButtonGenerateReport_Click(object sender, EventArgs e)
        {
            // A start after the end is rejected before any query; equal dates give one day.
            if (ASPxDateEdit1.Date > ASPxDateEdit2.Date)
            {
                ShowAlertBox(Resx.TheStartDateMayNotExceedTheEndDate, "Error", "");
                return;
            }

            // Cleared before each run so the first employee processed is not treated as the last
            // one.
            idLastEmployee = "";

            // GenerateData reads idEmployees from these rows, so the column name must stay as it
            // is.
            DataTable reportEmployees = new DataTable();
            reportEmployees.Columns.Add("idEmployees", typeof(string));
            reportEmployees.Columns.Add("number", typeof(int));
            reportEmployees.Columns.Add("name", typeof(string));
            reportEmployees.Columns.Add("department", typeof(string));

            try
            {
                if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
                {
                    GenerateData();
                    GenerateReport();
                }
                else
                {
                    // The selection already yields employee DTOs, so no lookup in the employee
                    // table is needed.
                    foreach (EmployeeReportDto emp in SelectionTree.GetSelectedNodesReport())
                    {
                        reportEmployees.Rows.Add(emp.IdEmployees.ToString(), emp.Number, emp.Name, emp.DepartmentName);
                    }

                    if (reportEmployees.Rows.Count == 0)
                    {
                        ShowAlertBox(Resx.YouMustSelectAtLeastOneEmployee, "Warning", "");
                        return;
                    }

                    // Assigned just before GenerateData, which iterates it, and cleared after the
                    // report is opened.
                    employeesReport = reportEmployees;
                    GenerateData();
                    GenerateReport();
                    reportEmployees = null;
                    employeesReport = null;
                }
            }
            catch (Exception ex)
            {
                // Only logged: no alert is shown and the viewer keeps its current state.
                time.track.utils.Shared.Log.Error("", ex);
            }
        }
    }
}
