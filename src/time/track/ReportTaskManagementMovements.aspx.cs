/*
 * Builds a task-movements report for a chosen date range and set of employees and shows it in a
 * document viewer. Page_Load checks access and localizes labels; on the first request it seeds the
 * dates from the saved filters and calls InitData to create empty tables and take the full
 * employee list. The button handler checks the dates, sets employeesReport to the chosen employees
 * unless the user is limited to their own data, and then calls GenerateData and GenerateReport in
 * that order. GenerateData queries each employee through AddEmployeeTaskMovements to fill the
 * shared result table, and GenerateReport passes that table to the report.
 */
using System;
using DevExpress.Web;
using DevExpress.XtraReports.UI;
using Oids = time.track.logic.Oids;
using Shared = time.track.utils.Shared;
using DataLayer;
using DevExpress.XtraReports.Web;
using System.Data;
using ValuesResx = time.track.logic.Resources.Localization.Resx;
using time.track.logic;
using time.track.logic.Dtos;


namespace time.track
{
    public partial class ReportTaskManagementMovements : BasePageExtended
    {
        /// <summary>
        /// Access is checked against a function id only, with no licence flag; a denied user
        /// returns before any label or data is set up.
        /// </summary>
        private void Page_Load(object sender, EventArgs e)
        {
            if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalReportsMoviments))
            {
                return;
            }
            loadLanguageResources();
            // InitData runs only on the first full load, so its tables and employee list must
            // survive into the postback that the button raises.
            if (!IsCallback && !IsPostBack)
            {
                AddViewPageAudit("ReportMoviments");
                // The dates come from filters kept on the employee details; GenerateData writes
                // the chosen dates back there on each run.
                ASPxDateEdit1.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
                ASPxDateEdit2.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;
                InitData();
            }
        }

        private void loadLanguageResources()
        {
            UpdateBreadcrumbText(ValuesResx.TaskManagement, ValuesResx.ReportMoviments);
            SetActiveMenuItems("ParentTaskManagement", "ReportTaskManagementMovements");
            PageHeaderLabel.Text = ValuesResx.ReportMoviments;
            ASPxLabel1.Text = ValuesResx.Employees + ":";
            ASPxLabel3.Text = ValuesResx.StartDate + ":";
            ASPxLabel2.Text = ValuesResx.EndDate + ":";
            ASPxButtonReport.Text = ValuesResx.GenerateReport;
        }

        private void InitData()
        {
            // For a user limited to their own data the employee tree and its label are hidden,
            // because GenerateData then ignores any selection.
            if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
            {
                this.SelectionTree.TreeDeps.Enabled = false;
                this.SelectionTree.TreeDeps.Visible = false;
                this.SelectionTree.DdNodes.Visible = false;
                ASPxLabel1.Visible = false;
            }

            // AddEmployeeTaskMovements adds rows to this table by position, so the column order
            // here must match the order of its object arrays.
            result = new DataTable();
            result.Columns.Add("idEmployee", typeof(string));
            result.Columns.Add("number", typeof(int));
            result.Columns.Add("name", typeof(string));
            result.Columns.Add("depName", typeof(string));
            result.Columns.Add("date", typeof(string));
            result.Columns.Add("time", typeof(string));
            result.Columns.Add("mtName", typeof(string));
            result.Columns.Add("taskname", typeof(string));
            result.Columns.Add("deviceName", typeof(string));
            result.Columns.Add("justification", typeof(string));

            // Unlike result, this table keeps the employee number as a string.
            selectedEmployees = new DataTable();
            selectedEmployees.Columns.Add("idEmployee", typeof(string));
            selectedEmployees.Columns.Add("number", typeof(string));
            selectedEmployees.Columns.Add("name", typeof(string));
            selectedEmployees.Columns.Add("depName", typeof(string));

            // This full employee list is what GenerateData walks unless the button handler
            // replaces it with the selected employees.
            employeesReport = TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees;
        }

        private void GenerateData()
        {
            try
            {
                // No date check happens here; ButtonGenerateReport_Click rejects a start date
                // after the end date before this is called.
                TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters = ASPxDateEdit1.Date;
                TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters = ASPxDateEdit2.Date;

                // Both tables are rebuilt on every run so rows from an earlier report are not
                // carried over; their columns must stay matched with InitData.
                result = new DataTable();
                result.Columns.Add("idEmployee", typeof(string));
                result.Columns.Add("number", typeof(int));
                result.Columns.Add("name", typeof(string));
                result.Columns.Add("depName", typeof(string));
                result.Columns.Add("date", typeof(string));
                result.Columns.Add("time", typeof(string));
                result.Columns.Add("mtName", typeof(string));
                result.Columns.Add("taskname", typeof(string));
                result.Columns.Add("deviceName", typeof(string));
                result.Columns.Add("justification", typeof(string));

                selectedEmployees = new DataTable();
                selectedEmployees.Columns.Add("idEmployee", typeof(string));
                selectedEmployees.Columns.Add("number", typeof(string));
                selectedEmployees.Columns.Add("name", typeof(string));
                selectedEmployees.Columns.Add("depName", typeof(string));


                if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
                {
                    // A user limited to their own data only ever gets their own movements,
                    // whatever employee list is held.
                    AddEmployeeTaskMovements(TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString());
                }
                else
                {
                    // Each employee costs one database query; the list must have an "idEmployees"
                    // column, which the button handler's selection table also uses.
                    for (int j = 0; j < employeesReport.Rows.Count; j++)
                    {
                        string idEmployee = employeesReport.Rows[j]["idEmployees"].ToString();
                        AddEmployeeTaskMovements(idEmployee);
                    }
                }
            }
            catch (Exception ex)
            {
                Shared.Log.Error("",ex);
            }
        }

        /// <summary>
        /// Errors are logged and swallowed per employee, so one failing query leaves that employee
        /// out while the loop in GenerateData carries on with the rest.
        /// </summary>
        private void AddEmployeeTaskMovements(string idEmployee)
        {
            try
            {
                DateTime startDate1 = ASPxDateEdit1.Date;
                startDate1 = startDate1.Date;
                DateTime endDate2 = ASPxDateEdit2.Date;
                endDate2 = endDate2.Date;
                endDate2 = endDate2.AddDays(1);
                // The end bound is one second before the midnight after the end date, so 5 May to
                // 5 May queries 5 May 00:00:00 through 23:59:59.
                var resultTasks = TimeTrackLogic.Logic.DbMethods.GetLastEmployeeMovimentsWorkCodeFrominterval(idEmployee, startDate1, endDate2.AddSeconds(-1));

                // A null query result is treated as an employee with no movements, and nothing is
                // added.
                if (resultTasks != null)
                {
                    for (int i = 0; i < resultTasks.Rows.Count; i++)
                    {
                        // These string copies are kept only to fill selectedEmployees on the
                        // employee's first row.
                        string number = resultTasks.Rows[i]["number"].ToString();
                        string name = resultTasks.Rows[i]["name"].ToString();
                        string dep = resultTasks.Rows[i]["depName"].ToString();




                        // The "date" value fills both the date and time columns; the report is
                        // left to format each part.
                        result.Rows.Add(new Object[] { resultTasks.Rows[i]["idEmployees"], resultTasks.Rows[i]["number"],
                            resultTasks.Rows[i]["name"], resultTasks.Rows[i]["depName"], resultTasks.Rows[i]["date"], resultTasks.Rows[i]["date"]
                            ,resultTasks.Rows[i]["mtName"].ToString(), resultTasks.Rows[i]["taskName"].ToString(), resultTasks.Rows[i]["deviceName"],
                              resultTasks.Rows[i]["justification"]});

                        // Each employee is added to selectedEmployees once, on their first
                        // movement, so employees with no movements in the range are not listed.
                        if (selectedEmployees.Select("idEmployee = '" + idEmployee + "'").Length == 0)
                        {
                            // The row is keyed by the idEmployee that was passed in, not by the
                            // idEmployees value in the query row.
                            selectedEmployees.Rows.Add(new Object[] { idEmployee, number, name, dep });
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Shared.Log.Error("",ex);
            }

        }

        /// <summary>
        /// Reads result as left by the most recent GenerateData call; it is never reset between
        /// requests other than in that method and InitData.
        /// </summary>
        private void GenerateReport()
        {
            // An empty result hides the viewer so an earlier report is not left showing beside the
            // alert.
            if (result == null || result.Rows.Count == 0)
            {
                ASPxWebDocumentViewer1.Visible = false;
                ShowAlertBox(ValuesResx.ThereArentDataToGenerateTheReport, "Info", "");
                return;
            }
           
            // The date range is worked out again from the editors with the same midnight and
            // minus-one-second bounds as the query, so the report shows the range that was
            // searched.
            var report = new XtraReportTaskManagementMovements(TimeTrackLogic.Logic);
            DateTime startDate1 = ASPxDateEdit1.Date;
            startDate1 = startDate1.Date;
            DateTime endDate2 = ASPxDateEdit2.Date;
            endDate2 = endDate2.Date;
            endDate2 = endDate2.AddDays(1);
            report.addData(result, startDate1, endDate2.AddSeconds(-1), TimeTrackLogic.BrandConfig);
            ASPxWebDocumentViewer1.Visible = true;
            // The report is wrapped in a cached source before it is opened in the viewer.
            CachedReportSourceWeb cachedReportSource = new CachedReportSourceWeb(report);
            ASPxWebDocumentViewer1.OpenReport(cachedReportSource);
        }

        protected void ButtonGenerateReport_Click(object sender, EventArgs e)
        {
            // Equal start and end dates pass this check and give a one-day report.
            if (ASPxDateEdit1.Date > ASPxDateEdit2.Date)
            {
                ShowAlertBox(ValuesResx.TheStartDateMayNotExceedTheEndDate, "Error", "");
                return;
            }

            // This local table hides the field of the same name and uses its own column names,
            // which match the shape GenerateData reads from employeesReport.
            var selectedEmployees = new DataTable();
            selectedEmployees.Columns.Add("idEmployees", typeof(string));
            selectedEmployees.Columns.Add("number", typeof(int));
            selectedEmployees.Columns.Add("name", typeof(string));
            selectedEmployees.Columns.Add("department", typeof(string));

            try
            {
                // A restricted user skips the selection tree, and employeesReport keeps whatever
                // InitData gave it.
                if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
                {
                    GenerateData();
                    GenerateReport();

                }
                else
                {
                    // Each selected node in the tree becomes one row; its id is turned into a
                    // string to match the "idEmployees" column GenerateData reads.
                    foreach (var itemRow in this.SelectionTree.GetSelectedNodesReport())
                    {
                            selectedEmployees.Rows.Add(new Object[] {  itemRow.IdEmployees.ToString(), itemRow.Number, itemRow.Name, itemRow.DepartmentName });
                    }
                    // With nothing selected the method warns and returns before any query, and the
                    // viewer keeps whatever it was showing.
                    if (selectedEmployees.Rows.Count == 0)
                    {
                        ShowAlertBox(ValuesResx.YouMustSelectAtLeastOneEmployee, "Warning", "");
                        return;
                    }
                    // The selection replaces the employee list only for this run and is cleared
                    // afterwards, so a later run must pick employees again.
                    employeesReport = selectedEmployees;
                    GenerateData();
                    GenerateReport();
                    selectedEmployees = null;
                    employeesReport = null;

                }
            }
            catch (Exception ex)
            {
                // Any failure is only logged, so the user sees no message and the viewer stays as
                // it was.
                Shared.Log.Error("",ex);
            }
        }
    }
}
